/*
 * Keeps a running count of printed sheets per film size in the [Counter] table. GetList reads the
 * counts back ordered by film size, and DeleteAll wipes them. Every call goes through DbHelperSQL,
 * which opens its own connection each time, so the update and insert in NewCount run as two
 * separate commands.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;
using Maticsoft.DBUtility;
namespace PrintServer.DAL
{
	/// <summary>
	/// 数据访问类:CounterDAL 每种胶片尺寸的打印张数 (Counter、Value 是保留字，须加方括号)
	/// </summary>
	public class CounterDAL
	{
		/// <summary>
		/// 该尺寸打印张数加一，没有记录时新增一条
		/// </summary>
		public static bool NewCount(string FilmSize)
		{
			OleDbParameter[] parameters = {
					new OleDbParameter("@FilmSize", OleDbType.VarWChar,50)};
			parameters[0].Value = FilmSize ?? string.Empty;
			int rows=DbHelperSQL.ExecuteSql("update [Counter] set [Value]=[Value]+1 where FilmSize=@FilmSize",parameters);
			// No row was updated, so this size has no count yet; the same parameter array is
			// reused to insert it with Value 1. For a new size, the first call inserts 1 and the
			// second updates it to 2.
			if (rows == 0)
			{
				rows=DbHelperSQL.ExecuteSql("insert into [Counter](FilmSize,[Value]) values (@FilmSize,1)",parameters);
			}
			return rows > 0;
		}

		/// <summary>
		/// 获得数据列表，列为 FilmSize、Value
		/// </summary>
		public static DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select FilmSize,[Value] FROM [Counter] ");
			// strWhere must not be null, since Trim is called on it; a blank value lists every
			// size.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			strSql.Append(" order by FilmSize");
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 清空计数
		/// </summary>
		public static bool DeleteAll()
		{
			// Returns false when the table was already empty.
			return DbHelperSQL.ExecuteSql("delete from [Counter]") > 0;
		}
	}
}
