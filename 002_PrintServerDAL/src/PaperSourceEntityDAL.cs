/*
 * Static data access for the PaperSource table, whose rows tie a printer and a paper source to a
 * paper size, using the DbHelperSQL helper with OleDbParameter objects. The pair of Printer and
 * PaperSource acts as the key: the two-argument Exists, Update, Delete and the two-argument
 * GetModel all match on both, and Update can change only PaperSize. Each method builds its SQL in
 * a StringBuilder, binds positional parameters where it has arguments, and maps results through
 * DataRowToModel from a DataSet or through ReaderBind from a data reader. Methods taking strWhere
 * append it after WHERE as given, or omit WHERE when it is blank.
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
	/// 数据访问类:PaperSourceEntityDAL
	/// </summary>
	public class PaperSourceEntityDAL
	{
		/// <summary>
		/// Every member of the class is static, so no instance is needed to call any of them.
		/// </summary>
		public PaperSourceEntityDAL()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public static bool Exists(string printer, string paperSource)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from PaperSource");
			strSql.Append(" where printer=@printer and paperSource=@paperSource");
			// Parameter names here differ in case from those in the other methods, but since
			// OleDbCommand binds by position only their order in the array matters.
			OleDbParameter[] parameters = {
					new OleDbParameter("@printer", OleDbType.VarWChar),
					new OleDbParameter("@paperSource", OleDbType.VarWChar)			};
			parameters[0].Value = printer;
			parameters[1].Value = paperSource;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public static bool Exists(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [PaperSource]");
			// A blank strWhere counts the whole table; a null one makes Trim throw
			// NullReferenceException.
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
		public static bool Add(Model.PaperSourceEntity model)
		{
			// Add does no check on the Printer and PaperSource pair before inserting;
			// Exists(printer, paperSource) is the method that tests for it.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into [PaperSource](");
			strSql.Append("Printer,PaperSize,PaperSource)");
			strSql.Append(" values (");
			strSql.Append("@Printer,@PaperSize,@PaperSource)");
			OleDbParameter[] parameters = {
					new OleDbParameter("@Printer", OleDbType.VarWChar),
					new OleDbParameter("@PaperSize", OleDbType.VarWChar),
					new OleDbParameter("@PaperSource", OleDbType.VarWChar)};
			parameters[0].Value = model.Printer;
			parameters[1].Value = model.PaperSize;
			parameters[2].Value = model.PaperSource;

			int rows=DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static bool Update(Model.PaperSourceEntity model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update [PaperSource] set ");
			strSql.Append("PaperSize=@PaperSize");
			// Printer and PaperSource only select the row, so changing either of them needs Delete
			// followed by Add; the array order PaperSize, Printer, PaperSource follows the
			// placeholder order in the SQL.
			strSql.Append(" where Printer=@Printer and PaperSource=@PaperSource ");
			OleDbParameter[] parameters = {
					new OleDbParameter("@PaperSize", OleDbType.VarWChar),
					new OleDbParameter("@Printer", OleDbType.VarWChar),
					new OleDbParameter("@PaperSource", OleDbType.VarWChar)};
			parameters[0].Value = model.PaperSize;
			parameters[1].Value = model.Printer;
			parameters[2].Value = model.PaperSource;

			int rows=DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public static bool Delete(string Printer,string PaperSource)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [PaperSource] ");
			strSql.Append(" where Printer=@Printer and PaperSource=@PaperSource");
			OleDbParameter[] parameters = {
					new OleDbParameter("@Printer", OleDbType.VarWChar),
					new OleDbParameter("@PaperSource", OleDbType.VarWChar)			};
			parameters[0].Value = Printer;
			parameters[1].Value = PaperSource;

			// false means no row had that Printer and PaperSource pair.
			int rows=DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static PrintServer.Model.PaperSourceEntity GetModel(string Printer,string paperSource)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 Printer,PaperSize,PaperSource from [PaperSource] ");
			strSql.Append(" where Printer=@Printer and paperSource=@paperSource");
			OleDbParameter[] parameters = {
					new OleDbParameter("@Printer", OleDbType.VarWChar),
					new OleDbParameter("@paperSource", OleDbType.VarWChar)			};
			parameters[0].Value = Printer;
			parameters[1].Value = paperSource;

			PrintServer.Model.PaperSourceEntity model=new PrintServer.Model.PaperSourceEntity();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// One row at most is read because of top 1; no match returns null rather than an empty
			// model.
			if(ds.Tables[0].Rows.Count>0)
			{
				return DataRowToModel(ds.Tables[0].Rows[0]);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static PrintServer.Model.PaperSourceEntity GetModel(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 Printer,PaperSize,PaperSource from [PaperSource] ");
			// With a blank strWhere the query has neither WHERE nor ORDER BY, so it returns
			// whichever row the database yields first, or null on an empty table.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where  ");
				strSql.Append(strWhere);
			}
			PrintServer.Model.PaperSourceEntity model=new PrintServer.Model.PaperSourceEntity();
			DataSet ds=DbHelperSQL.Query(strSql.ToString());
			if(ds.Tables[0].Rows.Count>0)
			{
				return DataRowToModel(ds.Tables[0].Rows[0]);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static PrintServer.Model.PaperSourceEntity DataRowToModel(DataRow row)
		{
			PrintServer.Model.PaperSourceEntity model=new PrintServer.Model.PaperSourceEntity();
			// A null row gives a model whose three strings stay at their defaults; for a non-null
			// row a NULL column becomes "", since DBNull.ToString() is empty and the null checks
			// do not catch DBNull.
			if (row != null)
			{
				if(row["Printer"]!=null)
				{
					model.Printer=row["Printer"].ToString();
				}
				if(row["PaperSize"]!=null)
				{
					model.PaperSize=row["PaperSize"].ToString();
				}
				if(row["PaperSource"]!=null)
				{
					model.PaperSource=row["PaperSource"].ToString();
				}
			}
			return model;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			// Columns come back in the order Printer, PaperSource, PaperSize, unlike GetListArray
			// and GetModel, which matters to callers that read the DataTable by column index.
			strSql.Append("select Printer,PaperSource,PaperSize");
			strSql.Append(" FROM [PaperSource] ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static List<PrintServer.Model.PaperSourceEntity> GetListArray(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select Printer,PaperSize,PaperSource");
			strSql.Append(" FROM [PaperSource] ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			List<PrintServer.Model.PaperSourceEntity> paperSources = new List<PrintServer.Model.PaperSourceEntity>();

			// The using block disposes the reader even if ReaderBind throws, and ReaderBind is
			// called once for each row the reader advances to.
			using(IDataReader dr = DbHelperSQL.ExecuteReader(strSql.ToString(), new OleDbParameter[]{}))
			{
				while(dr.Read())
				{
					paperSources.Add(ReaderBind(dr));
				}
			}
			return paperSources;                      
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static  PrintServer.Model.PaperSourceEntity ReaderBind(IDataReader dataReader)
		{
			PrintServer.Model.PaperSourceEntity model=new PrintServer.Model.PaperSourceEntity();
			// Columns are read by name, so the column order of the SELECT does not matter here,
			// and NULL values become "".
			model.Printer=dataReader["Printer"].ToString();
			model.PaperSize=dataReader["PaperSize"].ToString();
			model.PaperSource=dataReader["PaperSource"].ToString();
            return model;
		}

		/// <summary>
		/// 获取记录总数
		/// </summary>
		public static int GetRecordCount(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) FROM [PaperSource] ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			// A null result from GetSingle is reported as 0; otherwise Convert.ToInt32 accepts
			// whatever numeric type the count arrives as.
			object count = DbHelperSQL.GetSingle(strSql.ToString());
			if (count == null)
			{
				return 0;
			}
			else
			{
				return Convert.ToInt32(count);
			}
		}
		#endregion  BasicMethod
	}
}
