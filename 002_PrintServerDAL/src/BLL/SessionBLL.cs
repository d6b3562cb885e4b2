/*
 * Passes print-session calls straight to SessionDAL, with single-row changes keyed by SessionUID.
 * GetModels is the only method with its own logic: it turns GetList's DataSet into Session
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrintServer.DAL;
using PrintServer.Model;
namespace PrintServer.BLL
{
	/// <summary>
	/// 业务逻辑类:SessionBLL 打印任务
	/// </summary>
	public static class SessionBLL
	{
		public static bool Exists(string SessionUID)
		{
			return SessionDAL.Exists(SessionUID);
		}

		public static bool Add(Session model)
		{
			return SessionDAL.Add(model);
		}

		public static bool Update(Session model)
		{
			return SessionDAL.Update(model);
		}

		public static bool Delete(string SessionUID)
		{
			return SessionDAL.Delete(SessionUID);
		}

		public static bool UpdatePrintStatus(string sessionUID, string status)
		{
			return SessionDAL.UpdatePrintStatus(sessionUID, status);
		}

		public static bool UpdateDelFlag(string sessionUID, bool isDel)
		{
			return SessionDAL.UpdateDelFlag(sessionUID, isDel);
		}

		public static DataSet GetList(string strWhere)
		{
			return SessionDAL.GetList(strWhere);
		}

		public static DataSet GetList(int top, string strWhere)
		{
			return SessionDAL.GetList(top, strWhere);
		}

		/// <summary>
		/// 获得实体列表 (条件后可带 order by)
		/// </summary>
		public static List<Session> GetModels(string strWhere)
		{
			// Each row of the first table goes through SessionDAL.DataRowToModel in query order. A
			// condition that matches nothing gives an empty list, not null.
			List<Session> sessions = new List<Session>();
			foreach (DataRow row in SessionDAL.GetList(strWhere).Tables[0].Rows)
			{
				sessions.Add(SessionDAL.DataRowToModel(row));
			}
			return sessions;
		}
	}
}
