using System;
namespace PrintServer.Model
{
	/// <summary>
	/// 实体类:PrintSetting (设备每种胶片尺寸、打印类型所用的打印机和纸张)
	/// </summary>
	[Serializable]
	public class PrintSetting
	{
		public int PrintSettingID { get; set; }
		public int ModalityID { get; set; }
		public string FilmSize { get; set; } = string.Empty;
		public string Printer { get; set; } = string.Empty;
		public string Paper { get; set; } = string.Empty;
		public string PrintType { get; set; } = string.Empty;
		/// <summary>
		/// 设备的 IP_AETitle，由 GetListArray 联合 Modality 查出
		/// </summary>
		public string ModalityKey { get; set; } = string.Empty;
	}
}
