/*
 * Forwards printer-group calls to GroupDAL without change. GetModel gives the first matching group
 * or null, and Exists and GetListArray take a raw SQL condition, which a blank string leaves out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrintServer.DAL;
using PrintServer.Model;
namespace PrintServer.BLL
{
	/// <summary>
	/// 业务逻辑类:GroupBLL 打印机组
	/// </summary>
	public static class GroupBLL
	{
		public static bool Exists(string strWhere)
		{
			return GroupDAL.Exists(strWhere);
		}

		public static bool Add(Group model)
		{
			return GroupDAL.Add(model);
		}

		public static bool Delete(int GroupID)
		{
			return GroupDAL.Delete(GroupID);
		}

		public static Group GetModel(string strWhere)
		{
			return GroupDAL.GetModel(strWhere);
		}

		public static List<Group> GetListArray(string strWhere)
		{
			return GroupDAL.GetListArray(strWhere);
		}
	}
}
