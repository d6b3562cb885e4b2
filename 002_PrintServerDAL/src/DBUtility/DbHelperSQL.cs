/*
 * Runs SQL against the database named in ConnectionStrings.config, using the JetOleDb connection,
 * command and adapter types. The connection string is read once, when the class is first used.
 * Each public method then builds a new connection, lets PrepareCommand open it and fill in the
 * parameters, runs one command, and disposes the connection on leaving. Exists builds on
 * GetSingle; the DAL classes call ExecuteSql, Query, ExecuteReader and Exists.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Xml;
using JetOleDb;
namespace Maticsoft.DBUtility
{
	/// <summary>
	/// 数据访问基础类(OLE DB)，每次调用打开一个连接
	/// </summary>
	public abstract class DbHelperSQL
	{
		/// <summary>
		/// 连接字符串，取自程序目录下的 ConnectionStrings.config
		/// </summary>
		public static string connectionString = GetConnectionString();

		/// <summary>
		/// Runs once from the static field initializer, so an exception from doc.Load surfaces as a
		/// TypeInitializationException on first use of the class. A missing file or a missing add
		/// element gives an empty string rather than an error.
		/// </summary>
		private static string GetConnectionString()
		{
			// The folder of the running executable, not the current directory, is used both for
			// DataDirectory and for finding the config file.
			string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
			// 连接字符串中的 |DataDirectory| 指程序目录
			AppDomain.CurrentDomain.SetData("DataDirectory", path);
			string file = Path.Combine(path, "ConnectionStrings.config");
			if (!File.Exists(file))
			{
				return string.Empty;
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			// Takes the first add element anywhere in the document whose name attribute is
			// ConnectionString. GetAttribute returns an empty string when that element has no
			// connectionString attribute.
			XmlElement add = doc.SelectSingleNode("//add[@name='ConnectionString']") as XmlElement;
			return add == null ? string.Empty : add.GetAttribute("connectionString");
		}

		/// <summary>
		/// 表中是否有该列
		/// </summary>
		public static bool ColumnExist(string tableName, string columnName)
		{
			using (JetConnection connection = new JetConnection(connectionString))
			{
				connection.Open();
				// The table counts as having the column when the schema query returns at least one
				// row.
				return connection.GetSchema("Columns", new string[] { null, null, tableName, columnName }).Rows.Count > 0;
			}
		}

		/// <summary>
		/// 是否有该表
		/// </summary>
		public static bool TableExist(string tableName)
		{
			using (JetConnection connection = new JetConnection(connectionString))
			{
				connection.Open();
				return connection.GetSchema("Tables", new string[] { null, null, tableName, "TABLE" }).Rows.Count > 0;
			}
		}

		/// <summary>
		/// 查询结果(第一行第一列)不为 0 即存在
		/// </summary>
		public static bool Exists(string strSql, params OleDbParameter[] cmdParms)
		{
			object result = GetSingle(strSql, cmdParms);
			// A null result, from no row or DBNull, means false. Otherwise the value's text must
			// parse as an int: a count(1) of 2 gives true, 0 gives false, and non-numeric text
			// throws FormatException.
			return result != null && int.Parse(result.ToString()) != 0;
		}

		/// <summary>
		/// 执行SQL语句，返回影响的记录数
		/// </summary>
		public static int ExecuteSql(string SQLString, params OleDbParameter[] cmdParms)
		{
			using (JetConnection connection = new JetConnection(connectionString))
			{
				JetCommand cmd = PrepareCommand(connection, SQLString, cmdParms);
				return cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// 执行查询，返回第一行第一列；无结果时返回 null
		/// </summary>
		public static object GetSingle(string SQLString, params OleDbParameter[] cmdParms)
		{
			using (JetConnection connection = new JetConnection(connectionString))
			{
				JetCommand cmd = PrepareCommand(connection, SQLString, cmdParms);
				object result = cmd.ExecuteScalar();
				// DBNull is folded into null so callers test a single value for no result.
				if (result == null || result == DBNull.Value)
				{
					return null;
				}
				return result;
			}
		}

		/// <summary>
		/// 执行查询，返回 DataSet
		/// </summary>
		public static DataSet Query(string SQLString, params OleDbParameter[] cmdParms)
		{
			using (JetConnection connection = new JetConnection(connectionString))
			{
				JetCommand cmd = PrepareCommand(connection, SQLString, cmdParms);
				DataSet ds = new DataSet();
				new JetDataAdapter(cmd).Fill(ds);
				return ds;
			}
		}

		/// <summary>
		/// 执行查询，返回 IDataReader (已读入内存，用后 Dispose)
		/// </summary>
		public static IDataReader ExecuteReader(string strSQL, params OleDbParameter[] cmdParms)
		{
			using (JetConnection connection = new JetConnection(connectionString))
			{
				JetCommand cmd = PrepareCommand(connection, strSQL, cmdParms);
				return cmd.ExecuteReader();
			}
		}

		private static JetCommand PrepareCommand(JetConnection conn, string cmdText, OleDbParameter[] cmdParms)
		{
			// The connection is opened here, so callers only create it inside using.
			conn.Open();
			JetCommand cmd = new JetCommand(cmdText, conn);
			foreach (OleDbParameter parameter in cmdParms)
			{
				// Parameters are matched by name and only their Value is copied, so the OleDbType
				// and size set by the DAL classes are not carried over. A call without parameters
				// gets an empty params array, and the loop does nothing.
				cmd.Parameters[parameter.ParameterName] = parameter.Value;
			}
			return cmd;
		}
	}
}
