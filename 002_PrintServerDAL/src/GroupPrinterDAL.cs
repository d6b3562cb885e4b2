/*
 * Static data access for the GroupPrinter table, which links a GroupID to a printer name, built on
 * the DbHelperSQL helper with OleDbParameter objects. Each method assembles SQL in a
 * StringBuilder, fills parameters from its arguments or a Model.GroupPrinter, and hands both to
 * DbHelperSQL; the write methods return true when at least one row was affected. Reads come back
 * three ways: as a DataSet (GetList), as one model mapped by DataRowToModel (GetModel), or as a
 * list mapped row by row from a data reader by ReaderBind (GetListArray). Methods taking strWhere
 * append that text after WHERE as given, and a blank string drops the WHERE clause entirely. No
 * state is kept between calls.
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
	/// 数据访问类:GroupPrinterDAL
	/// </summary>
	public class GroupPrinterDAL
	{


		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public static bool Exists(int GroupPrinterID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from GroupPrinter");
			strSql.Append(" where GroupPrinterID=@GroupPrinterID");
			// OleDbCommand binds parameters by their order in the collection, not by name, so
			// every parameter array in this class lists its entries in the order their
			// placeholders appear in the SQL text.
			OleDbParameter[] parameters = {
					new OleDbParameter("@GroupPrinterID", OleDbType.Integer,4)			};
			parameters[0].Value = GroupPrinterID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public static bool Exists(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from GroupPrinter");
			// A null strWhere makes Trim throw NullReferenceException; an empty or whitespace-only
			// one counts the whole table.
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
		public static bool Add(Model.GroupPrinter model)
		{
			// GroupPrinterID is not in the column list, so whatever value the model holds there is
			// not written.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into GroupPrinter(");
			strSql.Append("GroupID,Printer)");
			strSql.Append(" values (");
			strSql.Append("@GroupID,@Printer)");
			OleDbParameter[] parameters = {
					new OleDbParameter("@GroupID", OleDbType.Integer,4),
					new OleDbParameter("@Printer", OleDbType.VarWChar,50)};
			parameters[0].Value = model.GroupID;
			parameters[1].Value = model.Printer;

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
		public static bool Update(Model.GroupPrinter model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update GroupPrinter set ");
			strSql.Append("GroupID=@GroupID,");
			strSql.Append("Printer=@Printer");
			// The row is picked by GroupPrinterID, and both GroupID and Printer are overwritten;
			// if no row has that ID nothing changes and false is returned.
			strSql.Append(" where GroupPrinterID=@GroupPrinterID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@GroupID", OleDbType.Integer,4),
					new OleDbParameter("@Printer", OleDbType.VarWChar,50),
					new OleDbParameter("@GroupPrinterID", OleDbType.Integer,4)};
			parameters[0].Value = model.GroupID;
			parameters[1].Value = model.Printer;
			parameters[2].Value = model.GroupPrinterID;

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
		public static bool Delete(int GroupPrinterID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from GroupPrinter ");
			strSql.Append(" where GroupPrinterID=@GroupPrinterID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@GroupPrinterID", OleDbType.Integer,4)			};
			parameters[0].Value = GroupPrinterID;

			int rows=DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
			// false only means no row had that ID, not that the statement failed.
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
		/// 批量删除数据
		/// </summary>
		public static bool Delete(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from GroupPrinter ");
			// With a blank strWhere the WHERE clause is left off and every row in GroupPrinter is
			// deleted.
			if(strWhere.Trim()!=string.Empty)
			{
				strSql.Append(" where  ");
				strSql.Append(strWhere);
			}
			int rows=DbHelperSQL.ExecuteSql(strSql.ToString());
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
		/// Removes every printer link of one group in a single statement; a group with no links
		/// gives false, so false here is not an error signal.
		/// </summary>
		public static bool DeleteByGroupID(int GroupID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from GroupPrinter ");
			strSql.Append(" where GroupID=@GroupID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@GroupID", OleDbType.Integer,4)			};
			parameters[0].Value = GroupID;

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
		/// 批量删除数据
		/// </summary>
		public static bool DeleteList(string GroupPrinterIDlist )
		{
			StringBuilder strSql=new StringBuilder();
			// Example: "3, 7" splits into "3" and " 7", giving the placeholder list
			// "@GroupPrinterID0,@GroupPrinterID1" bound to the integers 3 and 7 after trimming.
			string[] ids = GroupPrinterIDlist.Split(',');
			OleDbParameter[] parameters = new OleDbParameter[ids.Length];
			StringBuilder names = new StringBuilder();
			for (int i = 0; i < ids.Length; i++)
			{
				if (i > 0)
				{
					names.Append(",");
				}
				names.Append("@GroupPrinterID" + i);
				parameters[i] = new OleDbParameter("@GroupPrinterID" + i, OleDbType.Integer, 4);
				// int.Parse throws FormatException on any entry that is not an integer, including
				// the empty entries produced by "", "3,,7" or a trailing comma, and the delete is
				// then never sent.
				parameters[i].Value = int.Parse(ids[i].Trim());
			}
			strSql.Append("delete from GroupPrinter ");
			// Only the generated placeholder names are spliced into the SQL; the ID values
			// themselves stay in parameters.
			strSql.Append(" where GroupPrinterID in (" + names.ToString() + ")  ");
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
		public static PrintServer.Model.GroupPrinter GetModel(int GroupPrinterID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 GroupPrinterID,GroupID,Printer from GroupPrinter ");
			strSql.Append(" where GroupPrinterID=@GroupPrinterID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@GroupPrinterID", OleDbType.Integer,4)			};
			parameters[0].Value = GroupPrinterID;

			Model.GroupPrinter model=new Model.GroupPrinter();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// top 1 limits the result to one row; when nothing matches, null is returned rather
			// than an empty model.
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
		public static PrintServer.Model.GroupPrinter DataRowToModel(DataRow row)
		{
			PrintServer.Model.GroupPrinter model=new PrintServer.Model.GroupPrinter();
			// A null row yields a model with default field values instead of null.
			if (row != null)
			{
				// DBNull.ToString() is empty, so the != "" test is what skips database NULLs here;
				// the null check alone does not. The DataRow indexer throws ArgumentException if a
				// column is missing from the row.
				if(row["GroupPrinterID"]!=null && row["GroupPrinterID"].ToString()!="")
				{
					model.GroupPrinterID=int.Parse(row["GroupPrinterID"].ToString());
				}
				if(row["GroupID"]!=null && row["GroupID"].ToString()!="")
				{
					model.GroupID=int.Parse(row["GroupID"].ToString());
				}
				// Printer has no empty-string test, so a NULL Printer becomes "".
				if(row["Printer"]!=null)
				{
					model.Printer=row["Printer"].ToString();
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
			strSql.Append("select GroupPrinterID,GroupID,Printer");
			strSql.Append(" FROM GroupPrinter ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static List<PrintServer.Model.GroupPrinter> GetListArray(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select GroupPrinterID,GroupID,Printer");
			strSql.Append(" FROM GroupPrinter ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			List<PrintServer.Model.GroupPrinter> groupPrinters = new List<PrintServer.Model.GroupPrinter>();

			// The using block disposes the reader even if ReaderBind throws; the empty parameter
			// array is passed because any filter is already in the SQL text.
			using(IDataReader dr = DbHelperSQL.ExecuteReader(strSql.ToString(), new OleDbParameter[]{}))
			{
				while(dr.Read())
				{
					groupPrinters.Add(ReaderBind(dr));
				}
			}
			return groupPrinters;                      
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static PrintServer.Model.GroupPrinter ReaderBind(IDataReader dataReader)
		{
			PrintServer.Model.GroupPrinter model=new PrintServer.Model.GroupPrinter();
			object value; 
			value = dataReader["GroupPrinterID"];
			// (int)value is an unboxing cast, so it works only when the provider returns the
			// column as Int32; another numeric type throws InvalidCastException. DBNull leaves the
			// field at its default.
			if(value != null && value != DBNull.Value)
			{
				model.GroupPrinterID=(int)value;
			}
			value = dataReader["GroupID"];
			if(value != null && value != DBNull.Value)
			{
				model.GroupID=(int)value;
			}
			// A NULL Printer reads as "" because DBNull.ToString() is empty.
			model.Printer=dataReader["Printer"].ToString();
			return model;
		}

		/// <summary>
		/// 获取记录总数
		/// </summary>
		public static int GetRecordCount(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) FROM GroupPrinter ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			object count = DbHelperSQL.GetSingle(strSql.ToString());
			// A null result from GetSingle is reported as 0; otherwise Convert.ToInt32 accepts
			// whatever numeric type the count arrives as.
			if (count == null)
			{
				return 0;
			}
			else
			{
				return Convert.ToInt32(count);
			}
		}

	}
}
