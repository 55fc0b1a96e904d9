using System;
using Obremex.SCM.Model.Dummy;

namespace Obremex.SCM.Model
{
    /// <summary>
    /// 数据模型：SCM模块
    /// </summary>
    [Serializable]
    public class SCMMaterial : Obremex.SCM.Model.Dummy.SCMMaterial
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SCMMaterial() : base() { }

    }
}
