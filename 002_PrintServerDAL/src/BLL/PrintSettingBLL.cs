/*
 * Hands print-setting calls to PrintSettingDAL unchanged. Each setting belongs to a modality by
 * ModalityID, and DeleteByModalityID removes settings by that ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrintServer.DAL;
using PrintServer.Model;
namespace PrintServer.BLL
{
	/// <summary>
	/// 业务逻辑类:PrintSettingBLL 打印设置
	/// </summary>
	public static class PrintSettingBLL
	{
		/// <summary>
		/// Takes modality, film size and print type together, the same three values a PrintSetting
		/// carries, so a caller can test them before choosing Add or Update.
		/// </summary>
		public static bool Exists(int ModalityID, string filmsize, string printtype)
		{
			return PrintSettingDAL.Exists(ModalityID, filmsize, printtype);
		}

		public static bool Add(PrintSetting model)
		{
			return PrintSettingDAL.Add(model);
		}

		public static bool Update(PrintSetting model)
		{
			return PrintSettingDAL.Update(model);
		}

		public static bool DeleteByModalityID(int ModalityID)
		{
			return PrintSettingDAL.DeleteByModalityID(ModalityID);
		}

		/// <summary>
		/// 联合 Modality 查询，条件中可用 Modality.列 与 PrintSetting.列
		/// </summary>
		public static List<PrintSetting> GetListArray(string strWhere)
		{
			return PrintSettingDAL.GetListArray(strWhere);
		}
	}
}
