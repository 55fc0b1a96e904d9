using System;

namespace Obremex.SCM.Model.Dummy
{
    /// <summary>
    /// 数据模型：SCM模块
    /// </summary>
    [Serializable]
    public class SCMModule : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// Module名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Module号
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 类目ID
        /// </summary>
        public int CategoryId { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public SCMModule() : base() { }
    }
}
