/*
 * Reads and writes rows of the Modality table through OLE DB parameters and the shared DbHelperSQL
 * helper. Each operation is a static method, and no state is kept between calls. Add and Update
 * build their SQL from a Modality model. Reads turn a DataRow (DataRowToModel) or an open
 * IDataReader (ReaderBind) into a model, and the list methods append a caller-supplied filter
 * after a where keyword. AETitle has CR-LF pairs and NUL characters stripped and is trimmed both
 * before it is written and after it is read, so every path yields the same title.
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
    /// 数据访问类:Modality
    /// </summary>
    public class ModalityDAL
    {


        #region  Method

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(int ModalityID)
        {
            // The count(1) query returns a single number, and the result of DbHelperSQL.Exists for
            // it is returned unchanged.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from Modality");
            strSql.Append(" where ModalityID=@ModalityID");
            OleDbParameter[] parameters = {
					new OleDbParameter("@ModalityID", OleDbType.Integer,4)			};
            parameters[0].Value = ModalityID;

            return DbHelperSQL.Exists(strSql.ToString(), parameters);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(PrintServer.Model.Modality model)
        {
            // This cleans the caller's own model in place, so the caller sees the stripped title
            // after the call, and a null AETitle throws here before any SQL runs. Example: "
            // CT01\r\n\0" loses the CR-LF pair, then the NUL, then the leading space, giving
            // "CT01".
            model.AETitle = model.AETitle.Replace("\r\n", string.Empty).Replace("\0", string.Empty).Trim();
            StringBuilder strSql = new StringBuilder();
            // ModalityID is absent from the column list, so the insert supplies no value for it.
            strSql.Append("insert into Modality(");
            strSql.Append("IP,AETitle,Status,Description,lut,clut)");
            strSql.Append(" values (");
            strSql.Append("@IP,@AETitle,@Status,@Description,@lut,@clut)");
            // The six parameters follow the placeholders of the values list from left to right.
            // IP, AETitle, Status and Description carry declared sizes of 20, 20, 50 and 120,
            // while lut and clut carry none.
            OleDbParameter[] parameters = {
					new OleDbParameter("@IP", OleDbType.VarWChar,20),
					new OleDbParameter("@AETitle", OleDbType.VarWChar,20),
					new OleDbParameter("@Status", OleDbType.VarWChar,50),
					new OleDbParameter("@Description", OleDbType.VarWChar,120),
					new OleDbParameter("@lut", OleDbType.VarWChar),
					new OleDbParameter("@clut", OleDbType.VarWChar)};
            parameters[0].Value = model.IP;
            parameters[1].Value = model.AETitle.Replace("\0","");
            parameters[2].Value = model.Status;
            parameters[3].Value = model.Description;
            parameters[4].Value = model.Lut;
            parameters[5].Value = model.CLut;  
            // The row count from ExecuteSql decides the result: true when at least one row was
            // inserted, false for zero.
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
        /// 更新一条数据
        /// </summary>
        public static bool Update(PrintServer.Model.Modality model)
        {
            // This is the same in-place cleanup as in Add, so the model and the stored AETitle
            // agree after the call.
            model.AETitle = model.AETitle.Replace("\r\n", string.Empty).Replace("\0", string.Empty).Trim();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Modality set ");
            strSql.Append("IP=@IP,");
            strSql.Append("AETitle=@AETitle,");
            strSql.Append("Status=@Status,");
            strSql.Append("Description=@Description,");
            strSql.Append("lut=@lut,");
            strSql.Append("clut=@clut");
            // ModalityID only picks the row and is never overwritten. An ID with no row changes
            // nothing, and the method returns false.
            strSql.Append(" where ModalityID=@ModalityID");
            OleDbParameter[] parameters = {
					new OleDbParameter("@IP", OleDbType.VarWChar,20),
					new OleDbParameter("@AETitle", OleDbType.VarWChar,20),
					new OleDbParameter("@Status", OleDbType.VarWChar,50),
					new OleDbParameter("@Description", OleDbType.VarWChar,120),
					new OleDbParameter("@lut", OleDbType.VarWChar),
					new OleDbParameter("@clut", OleDbType.VarWChar),
					new OleDbParameter("@ModalityID", OleDbType.Integer,4)
                                        };
            // OLE DB binds by position, so the order is the order of the SQL.
            parameters[0].Value = model.IP;
            parameters[1].Value = model.AETitle;
            parameters[2].Value = model.Status;
            parameters[3].Value = model.Description;
            parameters[4].Value = model.Lut;
            parameters[5].Value = model.CLut;
            // ModalityID is filled last because its placeholder is the last one in the statement.
            parameters[6].Value = model.ModalityID;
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
        /// 更新LUT值
        /// </summary>
        public static bool UpdateLUT(int modalityID,string lut)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Modality set ");
            strSql.Append("lut=@lut");     
            // Only lut travels as a parameter. The int ID is formatted into the SQL text, so
            // modalityID 7 gives " where ModalityID=7".
            strSql.Append(" where ModalityID="+modalityID);
            OleDbParameter[] parameters = {
					new OleDbParameter("@lut", OleDbType.VarWChar)};
            // A null lut is stored as an empty string instead of being passed as null.
            parameters[0].Value = lut ?? string.Empty;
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
        /// 更新CLUT值
        /// </summary>
        public static bool UpdateCLUT(int modalityID, string clut)
        {
            // This mirrors UpdateLUT for the clut column alone, so the row's other columns keep
            // their values.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Modality set ");
            strSql.Append("clut=@clut");
            strSql.Append(" where ModalityID=" + modalityID);
            OleDbParameter[] parameters = {
					new OleDbParameter("@clut", OleDbType.VarWChar)};
            // As in UpdateLUT, a null clut becomes an empty string, which clears the column.
            parameters[0].Value = clut ?? string.Empty;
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
        /// 删除一条数据
        /// </summary>
        public static bool Delete(int ModalityID)
        {

            // This statement touches only the Modality table. PrintSetting rows keyed on the same
            // ID are removed separately by PrintSettingDAL.DeleteByModalityID.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from Modality ");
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
        public static bool DeleteList(string ModalityIDlist)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from Modality ");
            // The list is placed between the parentheses exactly as given, so it must already be
            // comma-separated IDs such as "3,5,8". The result is true if any of them matched a
            // row.
            strSql.Append(" where ModalityID in (" + ModalityIDlist + ")  ");
            int rows = DbHelperSQL.ExecuteSql(strSql.ToString());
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
        public static PrintServer.Model.Modality GetModel(int ModalityID)
        {

            StringBuilder strSql = new StringBuilder();
            // top 1 keeps at most one row, and only that first row is mapped.
            strSql.Append("select  top 1 ModalityID,IP,AETitle,Status,Description,lut,clut from Modality ");
            strSql.Append(" where ModalityID=@ModalityID");
            OleDbParameter[] parameters = {
					new OleDbParameter("@ModalityID", OleDbType.Integer,4)			};
            parameters[0].Value = ModalityID;

            PrintServer.Model.Modality model = new PrintServer.Model.Modality();
            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            // An unknown ID yields null rather than an empty model, so callers must test for null.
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
        public static PrintServer.Model.Modality DataRowToModel(DataRow row)
        {
            // A null row gives back a blank model. A DBNull field is not null, so it passes the
            // checks below, and its ToString yields an empty string.
            PrintServer.Model.Modality model = new PrintServer.Model.Modality();
            if (row != null)
            {
                // Comparing the text with "" keeps a DBNull ID from reaching int.Parse, so the ID
                // stays at its default.
                if (row["ModalityID"] != null && row["ModalityID"].ToString() != "")
                {
                    // Parsing the text form accepts whatever numeric type the provider returns; 12
                    // as a number or as text both give 12.
                    model.ModalityID = int.Parse(row["ModalityID"].ToString());
                }
                if (row["IP"] != null)
                {
                    model.IP = row["IP"].ToString();
                }
                if (row["lut"] != null)
                {
                    model.Lut = row["lut"].ToString();
                }
                if (row["clut"] != null)
                {
                    model.CLut = row["clut"].ToString();
                }
                if (row["AETitle"] != null)
                {
                    model.AETitle = row["AETitle"].ToString().Replace("\0", string.Empty);
                }
                if (row["Status"] != null)
                {
                    model.Status = row["Status"].ToString();
                }
                if (row["Description"] != null)
                {
                    model.Description = row["Description"].ToString();
                }
                // This runs after every field is set so the title matches what Add and Update
                // store; "MR1 \r\n" becomes "MR1".
                model.AETitle = model.AETitle.Replace("\r\n", string.Empty).Replace("\0", string.Empty).Trim();
            }
            return model;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ModalityID,IP,AETitle,Status,Description,lut ,clut");
            strSql.Append(" FROM Modality ");
            // strWhere is appended as raw SQL after where. An empty or whitespace-only filter
            // returns every row, and a null filter throws at Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<PrintServer.Model.Modality> GetListArray(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ModalityID,IP,AETitle,Status,Description,lut,clut ");
            strSql.Append(" FROM Modality ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            List<PrintServer.Model.Modality> modalities = new List<PrintServer.Model.Modality>();
            // The using block closes the reader even if ReaderBind throws partway. The list is
            // returned only after the last row has been read.
            using (IDataReader dr = DbHelperSQL.ExecuteReader(strSql.ToString()))
            {
                while (dr.Read())
                {
                    modalities.Add(ReaderBind(dr));

                }
            }
            return modalities;
        }


        /// <summary>
        /// Maps the reader's current row to a model. Unlike DataRowToModel, it casts ModalityID
        /// straight to int, so the column must arrive as a 32-bit integer. DBNull text fields
        /// become empty strings through ToString.
        /// </summary>
        public static PrintServer.Model.Modality ReaderBind(IDataReader dataReader)
        {
            PrintServer.Model.Modality model = new PrintServer.Model.Modality();
            object value;
            value = dataReader["ModalityID"];
            if (value != null && value != DBNull.Value)
            {
                model.ModalityID = (int)value;
            }
            model.IP = dataReader["IP"].ToString();
            model.Lut = dataReader["lut"].ToString();
            model.CLut = dataReader["clut"].ToString();
            model.AETitle = dataReader["AETitle"].ToString().Replace("\0", "");
            model.Status = dataReader["Status"].ToString();
            model.Description = dataReader["Description"].ToString();
            model.AETitle = model.AETitle.Replace("\r\n", string.Empty).Replace("\0", string.Empty).Trim();
            return model;
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public static DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            // A Top of zero or less drops the top clause and returns every matching row; Top 5
            // yields "select  top 5 ModalityID,...".
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            strSql.Append(" ModalityID,IP,AETitle,Status,Description,lut,clut ");
            strSql.Append(" FROM Modality ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            // order by is always appended, so filedOrder must name at least one column, for
            // example "ModalityID desc".
            strSql.Append(" order by " + filedOrder);
            return DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public static int GetRecordCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) FROM Modality ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            // A null from GetSingle maps to 0. Otherwise Convert.ToInt32 accepts whichever numeric
            // type the count arrives as.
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
        #endregion  Method
    }
}
