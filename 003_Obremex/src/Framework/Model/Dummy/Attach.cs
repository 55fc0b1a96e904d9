using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 对象: Attach（附件）
    /// </summary>
    [Serializable]
	public class Attach : Obremex.CommonLib.Architecture.ModelObject
	{
        /// <summary>
        /// 关联代码
        /// </summary>
		public  string BizCode{get; set;}
        /// <summary>
        /// 关联ID
        /// </summary>
		public  int BizId{get; set;}
        /// <summary>
        /// 文件路径
        /// </summary>
		public  string Filepath{get; set;}
        /// <summary>
        /// 文件大小
        /// </summary>
		public  long FileSize{get; set;}
        /// <summary>
        /// 文件名
        /// </summary>
		public  string Name{get; set;}

        /// <summary>
        /// 构造函数
        /// </summary>
		public Attach():base(){}
	}
}
