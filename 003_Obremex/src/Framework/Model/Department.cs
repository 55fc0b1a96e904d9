using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：部门
    /// </summary>
    [Serializable]
    public class Department : Obremex.Framework.Model.Dummy.Department
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Department() : base() { }
    }
}
