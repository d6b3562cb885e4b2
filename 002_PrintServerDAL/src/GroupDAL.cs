/*
 * Reads and writes printer groups in the [Group] table through DbHelperSQL. Exists and
 * GetListArray take a raw SQL condition and append it after WHERE when it is not blank. GetModel
 * reuses GetListArray and keeps only the first row. Add and Delete pass their values as parameters
 * and report success when at least one row is affected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using Maticsoft.DBUtility;
using PrintServer.Model;
namespace PrintServer.DAL
{
	/// <summary>
	/// 数据访问类:GroupDAL (表名 Group 是保留字，须加方括号)
	/// </summary>
	public class GroupDAL
	{
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public static bool Exists(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [Group]");
			// strWhere must not be null, since Trim is called on it. A blank or all-space value
			// leaves the count unfiltered, so Exists then reports whether any group exists at all.
			if(strWhere.Trim()!=string.Empty)
			{
				strSql.Append(" where ");
				strSql.Append(strWhere);
			}
			return DbHelperSQL.Exists(strSql.ToString());
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static bool Add(Model.Group model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into [Group](GroupName)");
			strSql.Append(" values (@GroupName)");
			OleDbParameter[] parameters = {
					new OleDbParameter("@GroupName", OleDbType.VarWChar,50)};
			parameters[0].Value = model.GroupName;

			// GroupID is not in the insert, so model.GroupID is ignored and the row's ID comes
			// from the table.
			int rows=DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
			return rows > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public static bool Delete(int GroupID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [Group] ");
			strSql.Append(" where GroupID=@GroupID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@GroupID", OleDbType.Integer,4)};
			parameters[0].Value = GroupID;

			// Returns false when no group has that GroupID.
			int rows=DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
			return rows > 0;
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static PrintServer.Model.Group GetModel(string strWhere)
		{
			// No order by is added, so with several matches the database decides which one comes
			// first.
			List<PrintServer.Model.Group> groups = GetListArray(strWhere);
			if (groups.Count > 0)
			{
				return groups[0];
			}
			return null;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static List<PrintServer.Model.Group> GetListArray(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select GroupID,GroupName");
			strSql.Append(" FROM [Group] ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			List<PrintServer.Model.Group> groups = new List<PrintServer.Model.Group>();
			using(IDataReader dr = DbHelperSQL.ExecuteReader(strSql.ToString()))
			{
				while(dr.Read())
				{
					PrintServer.Model.Group model = new PrintServer.Model.Group();
					// The direct cast needs GroupID to come back as a non-null Int32. GroupName
					// goes through ToString, so a DBNull name becomes an empty string.
					model.GroupID = (int)dr["GroupID"];
					model.GroupName = dr["GroupName"].ToString();
					groups.Add(model);
				}
			}
			return groups;
		}
	}
}
