using System.Collections.Generic;

namespace Obremex.CommonLib.Model
{
	/// <summary>
	/// 字典项
	/// </summary>
	public class Dictionary
	{

		/// <summary>
		/// 键
		/// </summary>
		public string Key { get; set; }

		/// <summary>
		/// 名称
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// 值
		/// </summary>
		public string Value { get; set; }
		/// <summary>
		/// 描述
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// 扩展字段1
		/// </summary>
		public string ExtValue1 { get; set; }
		/// <summary>
		/// 扩展字段2
		/// </summary>
		public string ExtValue2 { get; set; }
		/// <summary>
		/// 扩展字段3
		/// </summary>
		public string ExtValue3 { get; set; }
	}
}
