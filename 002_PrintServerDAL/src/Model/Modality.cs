using System;
namespace PrintServer.Model
{
	/// <summary>
	/// 实体类:Modality (设备)
	/// </summary>
	[Serializable]
	public class Modality
	{
		public int ModalityID { get; set; }
		public string IP { get; set; } = string.Empty;
		public string AETitle { get; set; } = string.Empty;
		public string Status { get; set; } = string.Empty;
		public string Description { get; set; } = string.Empty;
		/// <summary>
		/// 灰度 LUT 名称
		/// </summary>
		public string Lut { get; set; } = string.Empty;
		/// <summary>
		/// 彩色 LUT 名称
		/// </summary>
		public string CLut { get; set; } = string.Empty;

		/// <summary>
		/// 下拉框中显示的文字
		/// </summary>
		public override string ToString()
		{
			return IP + "_" + AETitle;
		}
	}
}
