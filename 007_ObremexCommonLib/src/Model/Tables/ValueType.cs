namespace Obremex.CommonLib.Model.Tables
{
	/// <summary>
	/// 单元格值的类型
	/// </summary>
	public enum ValueType
	{
		Text,
		Image
	}
}
