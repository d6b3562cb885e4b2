/*
 * Links one printer, by name, to a group through GroupID; GroupPrinterID identifies the link row.
 */
using System;
namespace PrintServer.Model
{
	/// <summary>
	/// 实体类:GroupPrinter (组内的打印机)
	/// </summary>
	[Serializable]
	public class GroupPrinter
	{
		public int GroupPrinterID { get; set; }
		public int GroupID { get; set; }
		public string Printer { get; set; } = string.Empty;
	}
}
