// Stands in for the Microsoft Jet OLE DB provider (OleDbConnection, OleDbCommand, OleDbDataAdapter on an Access
// file): runs the Jet SQL the program sends on a SQLite file through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace JetOleDb
{
    /// <summary>
    /// Connection string keys: Data Source (the database file) and Schema Script (the SQL that creates the
    /// file when it is absent); |DataDirectory| is replaced by the AppDomain's DataDirectory.
    /// </summary>
    public class JetConnection : IDisposable
    {
        private static readonly object createLock = new object();
        private readonly string dataSource;
        private readonly string schemaScript;
        internal SqliteConnection Sqlite;

        static JetConnection()
        {
            SqliteFunction.RegisterFunction(typeof(NowFunction));
            SqliteFunction.RegisterFunction(typeof(DateDiffFunction));
        }

        public JetConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            dataSource = GetPath(builder, "Data Source");
            schemaScript = GetPath(builder, "Schema Script");
        }

        private static string GetPath(DbConnectionStringBuilder builder, string key)
        {
            object value;
            if (!builder.TryGetValue(key, out value))
                return null;
            string dir = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            return value.ToString().Replace("|DataDirectory|", dir).Replace('\\', Path.DirectorySeparatorChar);
        }

        public void Open()
        {
            if (dataSource == null)
                throw new ArgumentException("The connection string has no Data Source.");
            lock (createLock)
            {
                if (!File.Exists(dataSource) && schemaScript != null)
                    Create();
            }
            Sqlite = new SqliteConnection("Data Source=" + dataSource);
            Sqlite.Open();
        }

        private void Create()
        {
            string script = File.ReadAllText(schemaScript);
            try
            {
                using (SqliteConnection connection = new SqliteConnection("Data Source=" + dataSource))
                {
                    connection.Open();
                    using (SqliteCommand cmd = new SqliteCommand(script, connection))
                        cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                // a half-made file would never be made again
                File.Delete(dataSource);
                throw;
            }
        }

        /// <summary>
        /// "Tables" (restriction 2: table name) and "Columns" (2: table name, 3: column name), names matched
        /// without regard to case as Jet does.
        /// </summary>
        public DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            JetCommand cmd = new JetCommand(collectionName == "Columns"
                ? "select @table as TABLE_NAME, name as COLUMN_NAME from pragma_table_info(@table) where @column is null or name = @column collate nocase"
                : "select name as TABLE_NAME from sqlite_master where type = 'table' and name = @table collate nocase", this);
            cmd.Parameters["@table"] = restrictionValues[2];
            cmd.Parameters["@column"] = restrictionValues.Length > 3 ? restrictionValues[3] : null;
            return cmd.Read();
        }

        public void Close()
        {
            if (Sqlite != null)
                Sqlite.Dispose();
            Sqlite = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// Parameters are bound by name. Readers are read to the end at once, so they outlive the connection.
    /// </summary>
    public class JetCommand : IDisposable
    {
        public JetCommand(string commandText, JetConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
            Parameters = new Dictionary<string, object>();
        }

        public string CommandText { get; set; }

        public JetConnection Connection { get; set; }

        public Dictionary<string, object> Parameters { get; private set; }

        private SqliteCommand Prepare()
        {
            SqliteCommand cmd = new SqliteCommand(JetSql.Translate(CommandText), Connection.Sqlite);
            foreach (KeyValuePair<string, object> p in Parameters)
                cmd.Parameters.Add(new SqliteParameter(p.Key, p.Value ?? DBNull.Value));
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Prepare())
                return cmd.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand cmd = Prepare())
                return JetSql.JetValue(cmd.ExecuteScalar());
        }

        public IDataReader ExecuteReader()
        {
            return Read().CreateDataReader();
        }

        internal DataTable Read()
        {
            using (SqliteCommand cmd = Prepare())
            using (SqliteDataReader reader = cmd.ExecuteReader())
                return JetSql.Load(reader);
        }

        public void Dispose()
        {
        }
    }

    public class JetDataAdapter
    {
        private readonly JetCommand selectCommand;

        public JetDataAdapter(JetCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public int Fill(DataSet dataSet)
        {
            DataTable table = selectCommand.Read();
            table.TableName = "Table" + (dataSet.Tables.Count == 0 ? string.Empty : dataSet.Tables.Count.ToString());
            dataSet.Tables.Add(table);
            return table.Rows.Count;
        }
    }

    /// <summary>
    /// What SQLite does not take as Jet writes it. [Name], True/False, LTRIM/RTRIM it takes as they are;
    /// Now() and DATEDIFF are the functions below.
    /// </summary>
    internal static class JetSql
    {
        private static readonly Regex top = new Regex(@"^\s*select\s+top\s+(\d+)\s", RegexOptions.IgnoreCase);
        private static readonly Regex literal = new Regex("'(?:[^']|'')*'");
        private static readonly Regex plusAfter = new Regex(@"^\s*\+");
        private static readonly Regex plusBefore = new Regex(@"\+\s*$");

        internal static string Translate(string sql)
        {
            // select top N a from t where b  ->  select a from t where b limit N
            Match m = top.Match(sql);
            if (m.Success)
                sql = "select " + sql.Substring(m.Length) + " limit " + m.Groups[1].Value;

            // + beside a text literal joins text: a + '_' + b  ->  a || '_' || b
            StringBuilder sb = new StringBuilder();
            int pos = 0;
            foreach (Match lit in literal.Matches(sql))
            {
                string part = sql.Substring(pos, lit.Index - pos);
                if (pos > 0)
                    part = plusAfter.Replace(part, " ||");
                sb.Append(plusBefore.Replace(part, "|| ")).Append(lit.Value);
                pos = lit.Index + lit.Length;
            }
            string rest = sql.Substring(pos);
            sb.Append(pos > 0 ? plusAfter.Replace(rest, " ||") : rest);
            return sb.ToString();
        }

        /// <summary>
        /// Jet has no 64-bit integers: its counters, Long columns and count() come back as Int32.
        /// </summary>
        internal static object JetValue(object value)
        {
            if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                return (int)(long)value;
            return value;
        }

        private static Type JetType(Type type)
        {
            return type == typeof(long) ? typeof(int) : type;
        }

        /// <summary>
        /// A column name found in two joined tables is given as Table.Column, as Jet names it.
        /// </summary>
        internal static DataTable Load(SqliteDataReader reader)
        {
            int count = reader.FieldCount;
            string[] names = new string[count];
            Type[] types = new Type[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = reader.GetName(i);
                types[i] = JetType(reader.GetFieldType(i));
            }
            DataTable schema = null;
            for (int i = 0; i < count; i++)
            {
                if (Array.FindAll(names, n => string.Equals(n, reader.GetName(i), StringComparison.OrdinalIgnoreCase)).Length > 1)
                {
                    schema = schema ?? reader.GetSchemaTable();
                    names[i] = schema.Rows[i]["BaseTableName"] + "." + reader.GetName(i);
                }
            }

            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] values = new object[count];
                reader.GetValues(values);
                for (int i = 0; i < count; i++)
                {
                    values[i] = JetValue(values[i]);
                    // a column whose values differ in type (SQLite allows it) is typed object
                    if (values[i] != DBNull.Value && values[i].GetType() != types[i])
                        types[i] = rows.Count == 0 ? values[i].GetType() : typeof(object);
                }
                rows.Add(values);
            }

            DataTable table = new DataTable();
            for (int i = 0; i < count; i++)
                table.Columns.Add(names[i], types[i]);
            foreach (object[] values in rows)
                table.Rows.Add(values);
            return table;
        }
    }

    [SqliteFunction(Name = "NOW", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class NowFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// DATEDIFF('D' or 'h', from, to): like Jet, counts the midnights or whole hours passed between the
    /// two times, so DATEDIFF('h', '10:59', '11:01') is 1.
    /// </summary>
    [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateDiffFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[1] is DBNull || args[2] is DBNull)
                return DBNull.Value;
            DateTime from = ToDate(args[1]);
            DateTime to = ToDate(args[2]);
            switch (args[0].ToString().ToLowerInvariant())
            {
                case "d":
                    return (long)(to.Date - from.Date).TotalDays;
                case "h":
                    return (long)(to.Date.AddHours(to.Hour) - from.Date.AddHours(from.Hour)).TotalHours;
            }
            throw new NotSupportedException("DATEDIFF interval " + args[0]);
        }

        private static DateTime ToDate(object value)
        {
            return value is DateTime ? (DateTime)value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
        }
    }
}
