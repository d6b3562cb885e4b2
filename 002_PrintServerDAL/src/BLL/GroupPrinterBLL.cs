/*
 * Forwards calls on group-membership rows to GroupPrinterDAL without change. The two Delete
 * overloads work differently: the int one removes rows by group through DeleteByGroupID, and the
 * string one removes rows matching a raw SQL condition.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrintServer.DAL;
using PrintServer.Model;
namespace PrintServer.BLL
{
	/// <summary>
	/// 业务逻辑类:GroupPrinterBLL 组内的打印机
	/// </summary>
	public static class GroupPrinterBLL
	{
		public static bool Exists(string strWhere)
		{
			return GroupPrinterDAL.Exists(strWhere);
		}

		public static bool Add(GroupPrinter model)
		{
			return GroupPrinterDAL.Add(model);
		}

		/// <summary>
		/// 删除该组的全部打印机
		/// </summary>
		public static bool Delete(int GroupID)
		{
			return GroupPrinterDAL.DeleteByGroupID(GroupID);
		}

		/// <summary>
		/// 按条件删除
		/// </summary>
		public static bool Delete(string strWhere)
		{
			return GroupPrinterDAL.Delete(strWhere);
		}

		public static List<GroupPrinter> GetListArray(string strWhere)
		{
			return GroupPrinterDAL.GetListArray(strWhere);
		}
	}
}
