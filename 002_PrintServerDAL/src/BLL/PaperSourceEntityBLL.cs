/*
 * Forwards paper-source calls to PaperSourceEntityDAL without change. Delete picks rows by printer
 * and paper source name, while GetListArray takes a raw SQL condition and returns the matching
 * entities as a list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrintServer.DAL;
using PrintServer.Model;
namespace PrintServer.BLL
{
	/// <summary>
	/// 业务逻辑类:PaperSourceEntityBLL 打印机纸张所用的纸盒
	/// </summary>
	public static class PaperSourceEntityBLL
	{
		public static bool Add(PaperSourceEntity model)
		{
			return PaperSourceEntityDAL.Add(model);
		}

		public static bool Update(PaperSourceEntity model)
		{
			return PaperSourceEntityDAL.Update(model);
		}

		public static bool Delete(string Printer, string PaperSource)
		{
			return PaperSourceEntityDAL.Delete(Printer, PaperSource);
		}

		public static List<PaperSourceEntity> GetListArray(string strWhere)
		{
			return PaperSourceEntityDAL.GetListArray(strWhere);
		}
	}
}
