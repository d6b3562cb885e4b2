/*
 * Reads and writes rows of the Session table through the DbHelperSQL helper. It builds SQL text in
 * StringBuilders and passes OleDb parameters for the single-record operations. Add, Update, Delete
 * and the status and flag updates report success as at least one affected row, while GetModel and
 * the GetList overloads return query results that DataRowToModel can turn into Session models. The
 * list and count methods put caller-supplied where text, and in one overload order text, straight
 * into the SQL. GetFilenames builds on GetList, and every member except it is static, so the class
 * keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.OleDb;
using Maticsoft.DBUtility;
using PrintServer.Model;
namespace PrintServer.DAL
{
	/// <summary>
	/// 数据访问类:Session
	/// </summary>
	public class SessionDAL
	{
		public SessionDAL()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public static bool Exists(string SessionUID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [Session]");
			strSql.Append(" where SessionUID=@SessionUID ");
			// SessionUID is bound as a parameter rather than spliced into the text, and the yes/no
			// answer comes from DbHelperSQL.Exists applied to the count(1) query.
			OleDbParameter[] parameters = {
					new OleDbParameter("@SessionUID", OleDbType.VarWChar,80)			};
			parameters[0].Value = SessionUID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
        public static bool Add(PrintServer.Model.Session model)
		{
			// Writes 20 columns. CreateDateTime and DelFlag are not in the column list, so a new
			// row gets whatever the table supplies for them, and Update is the only method here
			// that writes CreateDateTime.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into [Session](");
			strSql.Append("[SessionUID],[IP],[AETitle],[FilmSize],[Format],[Copies],[Orientation],[FileName],[Priority],[MediumType],[FilmDestination],[MagnificationType],[BoderDensity],[EmptyImageDensity],[MinDensity],[MaxDensity],[Trim],[ConfigurationInformation],[PrintStatus],[PrintType])");
			strSql.Append(" values (");
            strSql.Append("@SessionUID,@IP,@AETitle,@FilmSize,@Format,@Copies,@Orientation,@FileName,@Priority,@MediumType,@FilmDestination,@MagnificationType,@BoderDensity,@EmptyImageDensity,@MinDensity,@MaxDensity,@Trim,@ConfigurationInformation,@PrintStatus,@PrintType)");
			// OleDb binds parameters by position, not by name, so this array and the Value
			// assignments below must follow the same order as the placeholders in the values list.
			// Adding a column in only one place shifts every later value into the wrong column.
			OleDbParameter[] parameters = {
					new OleDbParameter("@SessionUID", OleDbType.VarWChar),
					new OleDbParameter("@IP", OleDbType.VarWChar),
					new OleDbParameter("@AETitle", OleDbType.VarWChar),
					new OleDbParameter("@FilmSize", OleDbType.VarWChar),
					new OleDbParameter("@Format", OleDbType.VarWChar),
					new OleDbParameter("@Copies", OleDbType.Integer),
					new OleDbParameter("@Orientation", OleDbType.VarWChar),
					new OleDbParameter("@FileName", OleDbType.VarWChar),
					new OleDbParameter("@Priority", OleDbType.VarWChar),
					new OleDbParameter("@MediumType", OleDbType.VarWChar),
					new OleDbParameter("@FilmDestination", OleDbType.VarWChar),
					new OleDbParameter("@MagnificationType", OleDbType.VarWChar),
					new OleDbParameter("@BoderDensity", OleDbType.VarWChar),
					new OleDbParameter("@EmptyImageDensity", OleDbType.VarWChar),
					new OleDbParameter("@MinDensity", OleDbType.VarWChar),
					new OleDbParameter("@MaxDensity", OleDbType.VarWChar),
					new OleDbParameter("@Trim", OleDbType.VarWChar),
					new OleDbParameter("@ConfigurationInformation", OleDbType.VarWChar),
                    new OleDbParameter("@PrintStatus", OleDbType.VarWChar),
                    new OleDbParameter("@PrintType", OleDbType.VarWChar)             
                                        };
			// Copies is the only parameter bound as an integer; every other value is sent as text.
			parameters[0].Value = model.SessionUID;
			parameters[1].Value = model.IP;
			parameters[2].Value = model.AETitle;
			parameters[3].Value = model.FilmSize;
			parameters[4].Value = model.Format;
			parameters[5].Value = model.Copies;
			parameters[6].Value = model.Orientation;
			parameters[7].Value = model.FileName;
			parameters[8].Value = model.Priority;
			parameters[9].Value = model.MediumType;
			parameters[10].Value = model.FilmDestination;
			parameters[11].Value = model.MagnificationType;
			parameters[12].Value = model.BoderDensity;
			parameters[13].Value = model.EmptyImageDensity;
			parameters[14].Value = model.MinDensity;
			parameters[15].Value = model.MaxDensity;
			parameters[16].Value = model.Trim;
			parameters[17].Value = model.ConfigurationInformation;
            parameters[18].Value = model.PrintStatus;
            parameters[19].Value = model.PrintType;

			// Returns true when at least one row was inserted.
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
        public static bool Update(PrintServer.Model.Session model)
		{
			// Rewrites every column except SessionUID and DelFlag for the row with the given key.
			// When no row has that key nothing is inserted and the method returns false.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update [Session] set ");
			strSql.Append("IP=@IP,");
			strSql.Append("AETitle=@AETitle,");
			strSql.Append("FilmSize=@FilmSize,");
			strSql.Append("Format=@Format,");
			strSql.Append("Copies=@Copies,");
			strSql.Append("Orientation=@Orientation,");
			strSql.Append("FileName=@FileName,");
			strSql.Append("CreateDateTime=@CreateDateTime,");
            strSql.Append("PrintType=@PrintType,");
            strSql.Append("Priority=@Priority,");
			strSql.Append("MediumType=@MediumType,");
			strSql.Append("FilmDestination=@FilmDestination,");
			strSql.Append("MagnificationType=@MagnificationType,");
			strSql.Append("BoderDensity=@BoderDensity,");
			strSql.Append("EmptyImageDensity=@EmptyImageDensity,");
			strSql.Append("MinDensity=@MinDensity,");
			strSql.Append("MaxDensity=@MaxDensity,");
			strSql.Append("Trim=@Trim ,");
			strSql.Append("ConfigurationInformation=@ConfigurationInformation,");
			strSql.Append("PrintStatus=@PrintStatus");
			strSql.Append(" where SessionUID=@SessionUID ");
			// Because binding is positional, @SessionUID comes last here to match the where clause
			// at the end of the statement; moving it to the front would bind the key value to IP.
			// CreateDateTime is typed as a date and Copies as an integer.
			OleDbParameter[] parameters = {
					new OleDbParameter("@IP", OleDbType.VarWChar,50),
					new OleDbParameter("@AETitle", OleDbType.VarWChar,50),
					new OleDbParameter("@FilmSize", OleDbType.VarWChar,50),
					new OleDbParameter("@Format", OleDbType.VarWChar,50),
					new OleDbParameter("@Copies", OleDbType.Integer,4),
					new OleDbParameter("@Orientation", OleDbType.VarWChar,50),
					new OleDbParameter("@FileName", OleDbType.VarWChar,250),
					new OleDbParameter("@CreateDateTime", OleDbType.DBDate),
					new OleDbParameter("@PrintType", OleDbType.VarWChar),
					new OleDbParameter("@Priority", OleDbType.VarWChar),
					new OleDbParameter("@MediumType", OleDbType.VarWChar),
					new OleDbParameter("@FilmDestination", OleDbType.VarWChar),
					new OleDbParameter("@MagnificationType", OleDbType.VarWChar),
					new OleDbParameter("@BoderDensity", OleDbType.VarWChar),
					new OleDbParameter("@EmptyImageDensity", OleDbType.VarWChar),
					new OleDbParameter("@MinDensity", OleDbType.VarWChar),
					new OleDbParameter("@MaxDensity", OleDbType.VarWChar),
					new OleDbParameter("@Trim", OleDbType.VarWChar),
					new OleDbParameter("@ConfigurationInformation", OleDbType.VarWChar),
                    new OleDbParameter("@PrintStatus", OleDbType.VarWChar),
                    new OleDbParameter("@SessionUID", OleDbType.VarWChar,80)             
                                        };
			parameters[0].Value = model.IP;
			parameters[1].Value = model.AETitle;
			parameters[2].Value = model.FilmSize;
			parameters[3].Value = model.Format;
			parameters[4].Value = model.Copies;
			parameters[5].Value = model.Orientation;
			parameters[6].Value = model.FileName;
			parameters[7].Value = model.CreateDateTime;
			parameters[8].Value = model.PrintType;
			parameters[9].Value = model.Priority;
			parameters[10].Value = model.MediumType;
			parameters[11].Value = model.FilmDestination;
			parameters[12].Value = model.MagnificationType;
			parameters[13].Value = model.BoderDensity;
			parameters[14].Value = model.EmptyImageDensity;
			parameters[15].Value = model.MinDensity;
			parameters[16].Value = model.MaxDensity;
			parameters[17].Value = model.Trim;
			parameters[18].Value = model.ConfigurationInformation;
            parameters[19].Value = model.PrintStatus;
            parameters[20].Value = model.SessionUID;

			// True only when a row with model.SessionUID existed and was changed.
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
		public static bool Delete(string SessionUID)
		{
			
			// Removes the row or rows matching one SessionUID; false means no row had that key.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [Session] ");
			strSql.Append(" where SessionUID=@SessionUID ");
			OleDbParameter[] parameters = {
					new OleDbParameter("@SessionUID", OleDbType.VarWChar,80)			};
			parameters[0].Value = SessionUID;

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
		public static bool DeleteList(string SessionUIDlist )
		{
			// SessionUIDlist is placed verbatim inside in ( ... ) with no parameters, so the
			// caller passes text values already formatted for SQL, e.g. 'a','b' gives where
			// SessionUID in ('a','b').
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [Session] ");
			strSql.Append(" where SessionUID in ("+SessionUIDlist + ")  ");
			// True if any listed row was deleted, even when some of the listed keys were not
			// found.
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
        public static PrintServer.Model.Session GetModel(string SessionUID)
		{
			
			StringBuilder strSql=new StringBuilder();
            // These are exactly the columns DataRowToModel reads; if one is removed from this
            // list, the row indexer there throws because the column is absent from the result.
            strSql.Append("select  top 1 SessionUID,IP,AETitle,PrintType,FilmSize,Format,Copies,Orientation,FileName,Priority,MediumType,FilmDestination,MagnificationType,BoderDensity,EmptyImageDensity,MinDensity,MaxDensity,Trim,ConfigurationInformation,CreateDateTime,PrintStatus from [Session] ");
			strSql.Append(" where SessionUID=@SessionUID ");
			OleDbParameter[] parameters = {
					new OleDbParameter("@SessionUID", OleDbType.VarWChar,80)			};
			parameters[0].Value = SessionUID;

            PrintServer.Model.Session model = new PrintServer.Model.Session();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// No matching row gives null rather than an empty model.
			if(ds.Tables[0].Rows.Count>0)
			{
				// Only the first row is converted, and top 1 already limits the result to one row.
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
        public static PrintServer.Model.Session DataRowToModel(DataRow row)
		{
            // A null row gives back a model with default property values.
            PrintServer.Model.Session model = new PrintServer.Model.Session();
			if (row != null)
			{
				// The DataRow indexer returns DBNull.Value, not null, for a database null, so
				// these checks pass for null columns and DBNull.ToString() turns them into empty
				// strings.
				if(row["SessionUID"]!=null)
				{
					model.SessionUID=row["SessionUID"].ToString().Trim();
				}


                if (row["PrintStatus"] != null)
                {
                    model.PrintStatus = row["PrintStatus"].ToString().Trim();
                }



                if (row["PrintType"] != null)
                {
                    model.PrintType = row["PrintType"].ToString().Trim();
                }




                if(row["IP"]!=null)
				{
					model.IP=row["IP"].ToString().Trim();
				}
				if(row["AETitle"]!=null)
				{
					model.AETitle=row["AETitle"].ToString().Trim();
				}
				if(row["FilmSize"]!=null)
				{
					model.FilmSize=row["FilmSize"].ToString().Trim();
				}
				if(row["Format"]!=null)
				{
					model.Format=row["Format"].ToString().Trim();
				}
				// Number and date columns also check for an empty string, which is what a database
				// null becomes after ToString(), so a null Copies keeps the model's default
				// instead of failing in int.Parse.
				if(row["Copies"]!=null && row["Copies"].ToString()!="")
				{
					model.Copies=int.Parse(row["Copies"].ToString());
				}
				if(row["Orientation"]!=null)
				{
					model.Orientation=row["Orientation"].ToString().Trim();
				}
				if(row["FileName"]!=null)
				{
					model.FileName=row["FileName"].ToString().Trim();
				}
				if(row["CreateDateTime"]!=null && row["CreateDateTime"].ToString()!="")
				{
					// The date goes through its string form, so it is written and parsed back in
					// the current culture's format.
					model.CreateDateTime=DateTime.Parse(row["CreateDateTime"].ToString());
				}
				if(row["Priority"]!=null)
				{
					model.Priority=row["Priority"].ToString().Trim();
				}
				if(row["MediumType"]!=null)
				{
					model.MediumType=row["MediumType"].ToString().Trim();
				}
				if(row["FilmDestination"]!=null)
				{
					model.FilmDestination=row["FilmDestination"].ToString().Trim();
				}
				if(row["MagnificationType"]!=null)
				{
					model.MagnificationType=row["MagnificationType"].ToString().Trim();
				}
				if(row["BoderDensity"]!=null)
				{
					model.BoderDensity=row["BoderDensity"].ToString().Trim();
				}
				if(row["EmptyImageDensity"]!=null)
				{
					model.EmptyImageDensity=row["EmptyImageDensity"].ToString().Trim();
				}
				if(row["MinDensity"]!=null)
				{
					model.MinDensity=row["MinDensity"].ToString().Trim();
				}
				if(row["MaxDensity"]!=null)
				{
					model.MaxDensity=row["MaxDensity"].ToString().Trim();
				}
				if(row["Trim"]!=null)
				{
					model.Trim=row["Trim"].ToString().Trim();
				}
				if(row["ConfigurationInformation"]!=null)
				{
					model.ConfigurationInformation=row["ConfigurationInformation"].ToString().Trim();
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
			// strWhere must not be null, because Trim() is called on it, and empty or blank text
			// means no filter. Otherwise the text follows where as given, e.g. "DelFlag=0".
			// DelFlag is returned here although DataRowToModel does not read it.
			strSql.Append("select SessionUID,IP,AETitle,PrintType,FilmSize,Format,Copies,Orientation,FileName,Priority,MediumType,FilmDestination,MagnificationType,BoderDensity,EmptyImageDensity,MinDensity,MaxDensity,Trim,ConfigurationInformation,PrintStatus,CreateDateTime,DelFlag ");
			strSql.Append(" FROM [Session] ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public static DataSet GetList(int top,string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			// Math.Abs makes a negative count positive, so a top of -5 reads the same as a top of
			// 5.
			strSql.Append("select top  "+System.Math.Abs(top) +" SessionUID,IP,AETitle,PrintType,FilmSize,Format,Copies,Orientation,FileName,Priority,MediumType,FilmDestination,MagnificationType,BoderDensity,EmptyImageDensity,MinDensity,MaxDensity,Trim,ConfigurationInformation,PrintStatus,CreateDateTime,DelFlag ");
			strSql.Append(" FROM [Session] ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}
		/// <summary>
		/// 获得查询分页数据
		/// </summary>
		public static DataSet GetList(int Top,string strWhere,string filedOrder)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			// A Top of zero or less leaves out the TOP clause and returns every matching row.
			if(Top>0)
			{
				strSql.Append(" top "+Top.ToString());
			}
			strSql.Append(" SessionUID,IP,AETitle,PrintType,FilmSize,Format,Copies,Orientation,FileName,Priority,MediumType,FilmDestination,MagnificationType,BoderDensity,EmptyImageDensity,MinDensity,MaxDensity,Trim,ConfigurationInformation,PrintStatus,CreateDateTime,DelFlag ");
			strSql.Append(" FROM [Session] ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			// filedOrder is required. It is appended after order by unchanged, e.g.
			// "CreateDateTime desc".
			strSql.Append(" order by " + filedOrder);
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 获取记录总数
		/// </summary>
		public static int GetRecordCount(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) FROM [Session] ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			// A null scalar result is reported as a count of 0.
			object count = DbHelperSQL.GetSingle(strSql.ToString());
			if (count == null)
			{
				return 0;
			}
			else
			{
				// Convert.ToInt32 accepts whatever numeric type the provider returns for count(1).
				return Convert.ToInt32(count);
			}
		}

		#endregion  BasicMethod

        /// <summary>
        /// Changes only PrintStatus for one session and returns false when no row has the given
        /// UID.
        /// </summary>
        public static bool UpdatePrintStatus(string sessionUID,string status)
        {
            StringBuilder strSql = new StringBuilder();
           strSql.Append("update [Session] set PrintStatus=@PrintStatus where SessionUID=@SessionUID" );
            OleDbParameter[] parameters = {
                    new OleDbParameter("@PrintStatus", OleDbType.VarWChar),
                    new OleDbParameter("@SessionUID", OleDbType.VarWChar,80)            };
            // Null arguments are replaced with empty strings before binding, so no null reaches
            // the parameter values.
            parameters[0].Value = status ?? string.Empty;
            parameters[1].Value = sessionUID ?? string.Empty;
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
        /// Sets DelFlag to 1 or 0 for one session. The GetList overloads return this column, so
        /// callers can filter on it through strWhere.
        /// </summary>
        public static bool UpdateDelFlag(string sessionUID, bool isDel)
        {
            StringBuilder strSql = new StringBuilder();
            int delFlag = 0; 
            if(isDel)
            {
                delFlag = 1;
            }
            else
            {
                delFlag=0;
            }

            // The flag is an int taken from the bool, so only 0 or 1 is written into the SQL text,
            // while the UID stays a parameter.
            strSql.Append("update [Session] set DelFlag=" + delFlag + "  where SessionUID=@SessionUID");
            OleDbParameter[] parameters = {
                    new OleDbParameter("@SessionUID", OleDbType.VarWChar,80)            };
            parameters[0].Value = sessionUID ?? string.Empty;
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
        /// Unlike the other members this is an instance method, so it needs a SessionDAL object
        /// even though it only calls the static GetList.
        /// </summary>
        public List<string> GetFilenames(string strWhere)
        {
            List<string> fileNames = new List<string>();
           
            DataSet ds = new DataSet();
            try
            {
                // Uses the same where rules as GetList, so a null strWhere throws inside the try
                // and the method returns an empty list.
                ds = GetList(strWhere);
                if (ds.Tables.Count == 0)
                {
                    return fileNames;
                }
                string fn;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    fn = string.Empty;
                    // Null file names are skipped. Others are trimmed and kept once each, in
                    // first-seen order, e.g. rows 'x ', 'y', 'x' give [x, y].
                    if (!dr.IsNull("FileName"))
                    {
                         fn = dr["FileName"].ToString().Trim();
                        if (!fileNames.Contains(fn))
                        {
                            fileNames.Add(fn);
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Any failure returns the names gathered before it, so the list may be partial and
                // the exception is not passed on.
                ex.ToString();
                return fileNames;
            }
            return fileNames;
        }

	}
}
