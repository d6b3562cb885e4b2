/*
 * Holds one received print session: the sender's IP and AE title, the film and layout settings,
 * the saved file name, and its PrintStatus. Every string property starts empty rather than null,
 * and PrintStatus starts as 未打印.
 */
using System;
namespace PrintServer.Model
{
	/// <summary>
	/// 实体类:Session (收到的一次打印)
	/// </summary>
	[Serializable]
	public class Session
	{
		public string SessionUID { get; set; } = string.Empty;
		public string IP { get; set; } = string.Empty;
		public string AETitle { get; set; } = string.Empty;
		public string FilmSize { get; set; } = string.Empty;
		public string Format { get; set; } = string.Empty;
		/// <summary>
		/// Defaults to 0 when never set.
		/// </summary>
		public int Copies { get; set; }
		public string Orientation { get; set; } = string.Empty;
		public string FileName { get; set; } = string.Empty;
		/// <summary>
		/// Nullable, so a session with no stored time keeps null instead of DateTime.MinValue.
		/// </summary>
		public DateTime? CreateDateTime { get; set; }
		public string PrintType { get; set; } = string.Empty;
		public string Priority { get; set; } = string.Empty;
		public string MediumType { get; set; } = string.Empty;
		public string FilmDestination { get; set; } = string.Empty;
		public string MagnificationType { get; set; } = string.Empty;
		public string BoderDensity { get; set; } = string.Empty;
		public string EmptyImageDensity { get; set; } = string.Empty;
		public string MinDensity { get; set; } = string.Empty;
		public string MaxDensity { get; set; } = string.Empty;
		public string Trim { get; set; } = string.Empty;
		public string ConfigurationInformation { get; set; } = string.Empty;
		/// <summary>
		/// 未打印、已打印、打印失败；新收到的为未打印，由 DoPrint 取出打印
		/// </summary>
		public string PrintStatus { get; set; } = "未打印";
	}
}
