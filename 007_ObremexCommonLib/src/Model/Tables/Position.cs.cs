/*
 * Holds a plain pair of integer x and y coordinates, both defaulting to zero.
 */
namespace Obremex.CommonLib.Model.Tables
{
	/// <summary>
	/// 坐标位置
	/// </summary>
	public class Position
	{
		public int x { get; set; }
		public int y { get; set; }
	}
}
