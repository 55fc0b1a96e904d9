using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：产品
    /// </summary>
    [Serializable]
    public class Product : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// 注册码
        /// </summary>
        public string RegCode { get; set; }
        /// <summary>
        /// 主机
        /// </summary>
        public string Host { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Product()
            : base()
        {
        }
    }
}
