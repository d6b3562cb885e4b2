/*
 * Stores one X/Y print offset per printer in the Offset table. Add and Update send their values as
 * named parameters through DbHelperSQL. GetListArray appends a caller's raw condition after WHERE
 * when it is not blank, and turns each row into an Offset with ReaderBind. Update never inserts,
 * so a printer with no row yet needs Add.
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
	/// 数据访问类:OffsetDAL (每台打印机一条，Printer 为主键)
	/// </summary>
	public class OffsetDAL
	{
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static bool Add(Model.Offset model)
		{
			OleDbParameter[] parameters = {
					new OleDbParameter("@Printer", OleDbType.VarWChar,50),
					new OleDbParameter("@X", OleDbType.Integer,4),
					new OleDbParameter("@Y", OleDbType.Integer,4)};
			parameters[0].Value = model.Printer;
			parameters[1].Value = model.X;
			parameters[2].Value = model.Y;
			int rows=DbHelperSQL.ExecuteSql("insert into Offset(Printer,X,Y) values (@Printer,@X,@Y)",parameters);
			return rows > 0;
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static bool Update(Model.Offset model)
		{
			// The array follows the order the placeholders appear in the SQL: X, Y, then Printer.
			// DbHelperSQL.PrepareCommand copies each value by parameter name.
			OleDbParameter[] parameters = {
					new OleDbParameter("@X", OleDbType.Integer,4),
					new OleDbParameter("@Y", OleDbType.Integer,4),
					new OleDbParameter("@Printer", OleDbType.VarWChar,50)};
			parameters[0].Value = model.X;
			parameters[1].Value = model.Y;
			parameters[2].Value = model.Printer;
			// Returns false when no row has this Printer.
			int rows=DbHelperSQL.ExecuteSql("update Offset set X=@X,Y=@Y where Printer=@Printer",parameters);
			return rows > 0;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static List<PrintServer.Model.Offset> GetListArray(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select Printer,X,Y FROM Offset ");
			// strWhere must not be null, since Trim is called on it; a blank value returns every
			// printer's offset.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			List<PrintServer.Model.Offset> offsets = new List<PrintServer.Model.Offset>();
			using(IDataReader dr = DbHelperSQL.ExecuteReader(strSql.ToString()))
			{
				while(dr.Read())
				{
					offsets.Add(ReaderBind(dr));
				}
			}
			return offsets;
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static PrintServer.Model.Offset ReaderBind(IDataReader dataReader)
		{
			PrintServer.Model.Offset model=new PrintServer.Model.Offset();
			// A DBNull printer name becomes an empty string through ToString. The X and Y casts
			// need non-null Int32 values.
			model.Printer=dataReader["Printer"].ToString();
			model.X=(int)dataReader["X"];
			model.Y=(int)dataReader["Y"];
			return model;
		}
	}
}
