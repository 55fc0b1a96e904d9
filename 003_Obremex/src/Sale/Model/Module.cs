using System;
using Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.Model
{
    /// <summary>
    /// 数据模型：销售主模块
    /// </summary>
    [Serializable]
    public class Module:Obremex.Sale.Model.Dummy.Module
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Module() : base() { }
    }
}
