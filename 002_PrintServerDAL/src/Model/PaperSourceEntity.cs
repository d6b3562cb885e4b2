/*
 * For one printer and paper size, the name of the paper source to use; all three strings start
 * empty.
 */
using System;
namespace PrintServer.Model
{
	/// <summary>
	/// 实体类:PaperSource (打印机某种纸张所用的纸盒)
	/// </summary>
	[Serializable]
	public class PaperSourceEntity
	{
		public string Printer { get; set; } = string.Empty;
		public string PaperSize { get; set; } = string.Empty;
		public string PaperSource { get; set; } = string.Empty;
	}
}
