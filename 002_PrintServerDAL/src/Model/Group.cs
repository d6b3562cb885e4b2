using System;
namespace PrintServer.Model
{
	/// <summary>
	/// 实体类:Group (打印机组)
	/// </summary>
	[Serializable]
	public class Group
	{
		public int GroupID { get; set; }
		public string GroupName { get; set; } = string.Empty;

		/// <summary>
		/// 下拉框中显示组名
		/// </summary>
		public override string ToString()
		{
			return GroupName;
		}
	}
}
