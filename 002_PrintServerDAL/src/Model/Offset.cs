/*
 * A printer's print shift in X and Y as integers, keyed by printer name.
 */
using System;
namespace PrintServer.Model
{
	/// <summary>
	/// 实体类:Offset (打印机的打印偏移)
	/// </summary>
	[Serializable]
	public class Offset
	{
		public string Printer { get; set; } = string.Empty;
		public int X { get; set; }
		public int Y { get; set; }
	}
}
