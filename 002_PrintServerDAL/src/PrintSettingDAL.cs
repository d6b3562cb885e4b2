/*
 * Reads and writes rows of the PrintSetting table, each of which ties a modality to a film size,
 * print type, printer and paper. It uses the same static DbHelperSQL pattern as ModalityDAL. A
 * setting is found either by its own PrintSettingID or by the triple ModalityID, film size and
 * print type, and Update matches on that triple, not on the ID. GetListArray joins each setting to
 * its Modality row, and ReaderBind maps the joined row, adding a key built from the modality's IP
 * and AETitle. Writes return true when at least one row changed.
 */
using System;
using System.Data;
using System.Text;
using System.Data.OleDb;
using Maticsoft.DBUtility;
using PrintServer.Model;
using System.Collections.Generic;
namespace PrintServer.DAL
{
	/// <summary>
	/// 数据访问类:PrintSetting
	/// </summary>
	public class PrintSettingDAL
	{


		#region  Method

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public static bool Exists(int PrintSettingID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from PrintSetting");
			strSql.Append(" where PrintSettingID=@PrintSettingID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@PrintSettingID", OleDbType.Integer,4)			};
			parameters[0].Value = PrintSettingID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(int ModalityID, string filmsize, string printtype)
        {
            // This tests the same triple that Update uses in its where clause, so a true result
            // means such a row existed at query time.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from PrintSetting");
            strSql.Append(" where ModalityID=@ModalityID and filmsize=@filmsize and printtype=@printtype");
            // filmsize and printtype carry no declared length here, unlike the sized parameters in
            // Add and Update.
            OleDbParameter[] parameters = {
					new OleDbParameter("@ModalityID", OleDbType.Integer,4),
                    new OleDbParameter("@filmsize", OleDbType.VarWChar),
                    new OleDbParameter("@printtype", OleDbType.VarWChar)};
            parameters[0].Value = ModalityID;
            parameters[1].Value = filmsize;
            parameters[2].Value = printtype;
            return DbHelperSQL.Exists(strSql.ToString(), parameters);
        }
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static bool Add(PrintServer.Model.PrintSetting model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into PrintSetting(");
			// PrintSettingID is left out of the column list, so the insert supplies no value for
			// it.
			strSql.Append("ModalityID,FilmSize,Printer,Paper,PrintType)");
			strSql.Append(" values (");
			strSql.Append("@ModalityID,@FilmSize,@Printer,@Paper,@PrintType)");
			OleDbParameter[] parameters = {
					new OleDbParameter("@ModalityID", OleDbType.Integer,4),
					new OleDbParameter("@FilmSize", OleDbType.VarWChar,20),
					new OleDbParameter("@Printer", OleDbType.VarWChar,50),
					new OleDbParameter("@Paper", OleDbType.VarWChar,50),
                    new OleDbParameter("@PrintType", OleDbType.VarWChar,20)};
			parameters[0].Value = model.ModalityID;
			parameters[1].Value = model.FilmSize;
			parameters[2].Value = model.Printer;
			parameters[3].Value = model.Paper;
            parameters[4].Value = model.PrintType;

			// The result is true when at least one row was inserted, false for zero.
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
		public static bool Update(PrintServer.Model.PrintSetting model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update PrintSetting set ");
			strSql.Append("Printer=@Printer,");
			strSql.Append("Paper=@Paper");
			// The row is picked by ModalityID, FilmSize and PrintType, so only Printer and Paper
			// change, and model.PrintSettingID is never read. Every row sharing the triple is
			// updated and counts towards rows.
			strSql.Append(" where ModalityID=@ModalityID and FilmSize=@FilmSize and PrintType=@PrintType");
			OleDbParameter[] parameters = {
					new OleDbParameter("@Printer", OleDbType.VarWChar,50),
					new OleDbParameter("@Paper", OleDbType.VarWChar,50),
					new OleDbParameter("@ModalityID", OleDbType.Integer,4),
					new OleDbParameter("@FilmSize", OleDbType.VarWChar,20),
                    new OleDbParameter("@PrintType", OleDbType.VarWChar,20)};
			// Values follow the placeholders from left to right: first the two set columns, then
			// the three where terms.
			parameters[0].Value = model.Printer;
			parameters[1].Value = model.Paper;
			parameters[2].Value = model.ModalityID;
			parameters[3].Value = model.FilmSize;
            parameters[4].Value = model.PrintType;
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
		public static bool Delete(int PrintSettingID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from PrintSetting ");
			strSql.Append(" where PrintSettingID=@PrintSettingID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@PrintSettingID", OleDbType.Integer,4)			};
			parameters[0].Value = PrintSettingID;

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
        public static bool DeleteByModalityID(int ModalityID)
        {

            // Removes every setting of one modality at once. False means no setting referenced
            // that ID.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from PrintSetting ");
            strSql.Append(" where ModalityID=@ModalityID");
            OleDbParameter[] parameters = {
					new OleDbParameter("@ModalityID", OleDbType.Integer,4)			};
            parameters[0].Value = ModalityID;

            int rows = DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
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
		public static bool DeleteList(string PrintSettingIDlist )
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from PrintSetting ");
			// The ID list is inserted verbatim and must already read like "2,4,9".
			strSql.Append(" where PrintSettingID in ("+PrintSettingIDlist + ")  ");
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
		/// 得到一个对象实体
		/// </summary>
		public static PrintServer.Model.PrintSetting GetModel(int PrintSettingID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 PrintSettingID,ModalityID,FilmSize,Printer,Paper,PrintType from PrintSetting ");
			strSql.Append(" where PrintSettingID=@PrintSettingID");
			OleDbParameter[] parameters = {
					new OleDbParameter("@PrintSettingID", OleDbType.Integer,4)			};
			parameters[0].Value = PrintSettingID;

			PrintServer.Model.PrintSetting model=new PrintServer.Model.PrintSetting();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// An unknown ID yields null rather than the empty model built above.
			if (ds.Tables[0].Rows.Count > 0)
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
		public static PrintServer.Model.PrintSetting DataRowToModel(DataRow row)
		{
			PrintServer.Model.PrintSetting model=new PrintServer.Model.PrintSetting();
			if (row != null)
			{
				// Both ID fields are parsed only when their text is non-empty, so a DBNull leaves
				// that ID at its default.
				if(row["PrintSettingID"]!=null && row["PrintSettingID"].ToString()!="")
				{
					model.PrintSettingID=int.Parse(row["PrintSettingID"].ToString());
				}
				if(row["ModalityID"]!=null && row["ModalityID"].ToString()!="")
				{
					model.ModalityID=int.Parse(row["ModalityID"].ToString());
				}
				if(row["FilmSize"]!=null)
				{
					model.FilmSize=row["FilmSize"].ToString();
				}
				if(row["Printer"]!=null)
				{
					model.Printer=row["Printer"].ToString();
				}
				if(row["Paper"]!=null)
				{
					model.Paper=row["Paper"].ToString();
				}
                if (row["PrintType"] != null)
                {
                    model.PrintType = row["PrintType"].ToString();
                }
			}
			return model;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static DataSet GetList(string strWhere)
		{
            StringBuilder strSql = new StringBuilder();
            // This column order differs from GetModel's select, which matters only to callers that
            // read the DataSet by position.
            strSql.Append("select PrintSettingID,ModalityID,PrintType,FilmSize,Printer,Paper ");
			strSql.Append(" FROM PrintSetting ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public static DataSet GetList(int Top,string strWhere,string filedOrder)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			if(Top>0)
			{
				// A Top of zero or less omits the clause, so all matching rows come back in
				// filedOrder.
				strSql.Append(" top "+Top.ToString());
			}
            strSql.Append(" PrintSettingID,ModalityID,PrintType,FilmSize,Printer,Paper ");
			strSql.Append(" FROM PrintSetting ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			// The order by clause is always appended, so filedOrder must name a column.
			strSql.Append(" order by " + filedOrder);
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 获取记录总数
		/// </summary>
		public static int GetRecordCount(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) FROM PrintSetting ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			// A null scalar maps to 0; any other value is converted with Convert.ToInt32.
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
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<PrintServer.Model.PrintSetting> GetListArray(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // Both tables are selected with *, so ModalityID appears twice, and ReaderBind reads
            // it as PrintSetting.ModalityID. modalitykey joins the space-trimmed IP and AETitle
            // with an underscore, so "host1" and "CT01" give "host1_CT01". The inner join drops
            // settings with no matching Modality row, and strWhere may name columns of either
            // table.
            strSql.Append("SELECT PrintSetting.*, Modality.*  , LTRIM(RTRIM(Modality.IP)) + '_' + LTRIM(RTRIM(Modality.AETitle)) AS modalitykey FROM Modality INNER JOIN PrintSetting ON Modality.ModalityID = PrintSetting.ModalityID  ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            List<PrintServer.Model.PrintSetting> printSettings = new List<PrintServer.Model.PrintSetting>();
            using (IDataReader dr = DbHelperSQL.ExecuteReader(strSql.ToString()))
            {
                while (dr.Read())
                {
                    printSettings.Add(ReaderBind(dr));

                }
            }
            return printSettings;
        }


        /// <summary>
        /// Expects the joined row from GetListArray. The ID columns are cast straight to int, and
        /// DBNull text columns become empty strings through ToString.
        /// </summary>
        public static  PrintServer.Model.PrintSetting ReaderBind(IDataReader dataReader)
        {
            PrintServer.Model.PrintSetting model = new PrintServer.Model.PrintSetting();
            object value; 
            value = dataReader["PrintSettingID"];
            if(value != null && value != DBNull.Value)
            {
            model.PrintSettingID=(int)value;
            }
            // The table prefix picks the PrintSetting copy of the duplicated ModalityID column in
            // the joined row.
            value = dataReader["PrintSetting.ModalityID"];
            if(value != null && value != DBNull.Value)
            {
            model.ModalityID=(int)value;
            }
            // The alias is written modalitykey in the query, so this lookup depends on the reader
            // matching column names without regard to case.
            value = dataReader["Modalitykey"];
            if (value != null && value != DBNull.Value)
            {
                model.ModalityKey = value.ToString();
            }
            // FilmSize, Printer, Paper and PrintType exist only in PrintSetting, so their plain
            // names are unambiguous in the joined row.
            model.FilmSize = dataReader["FilmSize"].ToString();
            model.Printer = dataReader["Printer"].ToString();
            model.Paper = dataReader["Paper"].ToString();
            model.PrintType = dataReader["PrintType"].ToString();
            return model;
        }

		#endregion  Method
	}
}
