using System;
using System.Collections.Generic;
using System.Data;
using PrintServer.DAL;
using PrintServer.Model;
namespace PrintServer.BLL
{
	/// <summary>
	/// 业务逻辑类:CounterBLL 每种胶片尺寸的打印张数
	/// </summary>
	public static class CounterBLL
	{
		/// <summary>
		/// 该尺寸打印了一张
		/// </summary>
		public static bool NewCount(string filmSize)
		{
			return CounterDAL.NewCount(filmSize);
		}

		/// <summary>
		/// 列为 FilmSize、Value
		/// </summary>
		public static DataSet GetList(string strWhere)
		{
			return CounterDAL.GetList(strWhere);
		}

		/// <summary>
		/// 清空计数
		/// </summary>
		public static bool DeleteAll()
		{
			return CounterDAL.DeleteAll();
		}
	}
}
