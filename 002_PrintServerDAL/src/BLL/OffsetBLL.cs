/*
 * Forwards print-offset calls to OffsetDAL. Update only changes an existing printer's row and
 * returns false when there is none, so Add creates the row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrintServer.DAL;
using PrintServer.Model;
namespace PrintServer.BLL
{
	/// <summary>
	/// 业务逻辑类:OffsetBLL 打印机的打印偏移
	/// </summary>
	public static class OffsetBLL
	{
		public static bool Add(Offset model)
		{
			return OffsetDAL.Add(model);
		}

		public static bool Update(Offset model)
		{
			return OffsetDAL.Update(model);
		}

		public static List<Offset> GetListArray(string strWhere)
		{
			return OffsetDAL.GetListArray(strWhere);
		}
	}
}
