using System;
using Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.Model
{
    /// <summary>
    /// 数据模型：销售主模块
    /// </summary>
    [Serializable]
    public class Period:Obremex.Sale.Model.Dummy.Period
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Period() : base() { }
    }
}
