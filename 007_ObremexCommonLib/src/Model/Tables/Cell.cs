namespace Obremex.CommonLib.Model.Tables
{
	/// <summary>
	/// 表格的一个单元格：值（文字，或图片的字节）和值的类型
	/// </summary>
	public class Cell
	{
		/// <summary>
		/// value is untyped; check type before casting it.
		/// </summary>
		public object value { get; set; }
		public ValueType type { get; set; }
	}
}
