/*
 * Reads and writes application data through one of two back ends chosen by the build: a read-only
 * SQLite file on desktop builds, or a SQL Server database on the web server whose connection
 * string comes from the environment. SqlQuery reads rows from either back end and converts each
 * column into a typed value held by SqlDBResult. The insert and update methods build parameterized
 * statements from column/value pairs, work against SQL Server only, and report the outcome as an
 * integer code. The SQLite and OLE DB connections are opened lazily, kept in static fields and
 * shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace Tordalio
{
    /// <summary>
    /// Result of a read: Success, an ErrorMsg that SqlDataBase.SqlQuery uses as a progress trace,
    /// and Data holding one dictionary per row keyed by column name.
    /// </summary>
    public class SqlDBResult
    {
        /// <summary>
        /// Stays false until a query method sets it, so a freshly created result reads as failed.
        /// </summary>
        private bool success = false;
        public bool Success { get { return success; } set { success = value; } }
        public string ErrorMsg { get; set; }

        /// <summary>
        /// One column value, where type tells which field holds the data: i for Int, d for Dbl, s
        /// for Str, b for Bool and dt for DateTime; for Null none of them is meaningful. The SQL
        /// Server and SQLite readers also put a text form into s for most types.
        /// </summary>
        public struct value
        {
            public enSqlResType type;
            public int i;
            public double d;
            public string s;
            public bool b;
            public DateTime dt;
        }

        /// <summary>
        /// Starts as an empty list, so a failed or empty query yields zero rows rather than a null
        /// list, unless a caller replaces it through the setter.
        /// </summary>
        List<Dictionary<string, value>> data = new List<Dictionary<string, value>>();
        public List<Dictionary<string, value>> Data { get { return data; } set { data = value; } }
    }

    public class SqlDataBase
    {
        /// <summary>
        /// Same environment check as in MySqlDataBase, read once per process.
        /// </summary>
        private static readonly bool isDesktop = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true";

        /// <summary>
        /// Fixed at construction and decides which back end every method of this instance talks to.
        /// </summary>
        private enHost host;

        // *****************************************************
        // * prädefinierte Wildcards für SQL-Statements
        // *****************************************************

        public static string JokerN
        {
            get
            {
                // Multi-character wildcard for LIKE patterns: "ab" + JokerN matches any value that
                // starts with ab.
                return "%";
            }
        }

        public static string Joker1
        {
            get
            {
                // Single-character wildcard for LIKE: "a" + Joker1 + "c" matches abc or axc but
                // not abbc.
                return "_";
            }
        }


        public SqlDataBase()
        {
            host = isDesktop ? enHost.Desktop : enHost.WebSrv;
        }


        #region database connection SQLite + MsSQl

        /// <summary>
        /// Shared by all instances. It is created and opened on first access to the property and
        /// stays open until CloseConnection runs.
        /// </summary>
        static OleDbConnection accessDbConnection = null;
        private static OleDbConnection AccessDbConnection
        {
            get
            {
                if (accessDbConnection == null)
                {
                    // The file path comes from GlobalOptions. Mode=Share Deny Write keeps other
                    // processes from writing while this connection is open.
                    OleDbConnection a = new OleDbConnection("Data Source=" + GlobalOptions.PathToDataBase + ";Provider=Microsoft.Jet.OLEDB.4.0;Mode=Share Deny Write;Jet OLEDB:Create System database=False;Jet OLEDB:Database password=<ACCESS_DB_PASSWORD>;Persist Security Info=True");
                    a.Open();
                    accessDbConnection = a;
                    return accessDbConnection;
                }

                return accessDbConnection;

            }

        }

        /// <summary>
        /// Shared, lazily opened SQLite connection used by the desktop branch of SqlQuery;
        /// CloseConnection does not touch it.
        /// </summary>
        static SqliteConnection sqliteConnection = null;
        private static SqliteConnection SqliteConnection
        {
            get
            {
                if (sqliteConnection == null)
                {
                    // ReadOnly mode makes any write statement sent through SqlQuery on desktop
                    // fail, and that failure is logged like any other query error.
                    SqliteConnection a = new SqliteConnection(new SqliteConnectionStringBuilder("Data Source=" + GlobalOptions.PathToDataBase)
                    {
                        Mode = SqliteOpenMode.ReadOnly,
                        Password = GlobalOptions.SQLitePass
                    }.ToString());
                    // Initializes the native SQLite provider, which has to happen before the first
                    // Open.
                    SQLitePCL.Batteries.Init();
                    a.Open();
                    sqliteConnection = a;
                }
                return sqliteConnection;
            }
        }

        /// Function to close the connection.
        /// Should be called only when exiting the application.
        public static void CloseConnection()
        {
            // Only the OLE DB connection is released here. Resetting the field to null means the
            // property would open a new connection on its next access.
            if (accessDbConnection != null)
            {
                try
                {
                    accessDbConnection.Close();
                    accessDbConnection.Dispose();
                    accessDbConnection = null;
                }
                catch
                {
                    //Catch any exception, we can't do anything at this point, and anyway, the connection will be closed when the CLR will clean the memory.
                }
            }
        }
        #endregion database connection SQLite + MsSQl

        private string GetConnectionString()
        {
            // When the variable is not defined, ExpandEnvironmentVariables returns the text
            // unchanged. The result is therefore empty only if the variable exists with an empty
            // value.
            string m_Conn = Environment.ExpandEnvironmentVariables("%SQLAZURECONNSTR_TordalioData%");

            return m_Conn;
        }

        public SqlDBResult SqlQuery(string query, Dictionary<string, object> sqlParams = null)
        {
            // The returned event id ties the closing trace at the end of this method to this
            // opening one.
            int eventId = Logger.TraceSQL("SqlQuery started: " + query);
            SqlDBResult sqlResult = new SqlDBResult();

            string m_Conn = "";


            // SQLite-Datenbank (Desktop):
            if (host == enHost.Desktop)
            {
                // The shared SQLite connection is opened on first access inside this try, so a
                // failure to open is logged like a query error. Parameters are added under the
                // names given in sqlParams, which have to match the placeholders in the query
                // text.
                try
                {
                    SqliteCommand cmd = new SqliteCommand(query, SqliteConnection);

                    if (sqlParams != null)
                    {
                        foreach (KeyValuePair<string, object> sqlParam in sqlParams)
                        {
                            cmd.Parameters.Add(new SqliteParameter(sqlParam.Key, sqlParam.Value));
                        }
                    }
                    using (SqliteDataReader myReader = cmd.ExecuteReader())
                    {
                        // Row2Res returns a new result that replaces the one created above.
                        // Success is set here because Row2Res leaves it false.
                        sqlResult = SqlQuery_Row2Res(myReader);
                        myReader.Close();
                        sqlResult.Success = true;
                    }

                }
                catch (Exception ex)
                {
                    GlobalOptions.WriteLog("SQL-Query Exception: " + ex.Message + "\r\n" + query);
                    sqlResult.Success = false;
                }

            }

            // WEBSERVER-MSSQL AUS Tordalio Webseite
            sqlResult.ErrorMsg += "1/";

            // ErrorMsg is a trail of step markers, not a message. It starts null, and appending to
            // null works like appending to an empty string. A web query that returns two rows ends
            // with "1/2/3/4/5/6/7..", one that fails to open ends with "1/2/3/4/x", and an empty
            // connection string gives "1/2/CSe". Desktop results carry "1/" as well.
            if (host == enHost.WebSrv)
            {
                m_Conn = GetConnectionString();


                sqlResult.ErrorMsg += "2/";

                if (!string.IsNullOrEmpty(m_Conn))
                {
                    try
                    {
                        sqlResult.ErrorMsg += "3/";

                        // A new SQL Server connection is made on each call and disposed by the
                        // using block even when the query throws.
                        using (SqlConnection myConnection = new SqlConnection(m_Conn))
                        {
                            sqlResult.ErrorMsg += "4/";

                            myConnection.Open();

                            Console.WriteLine("Conn open");

                            sqlResult.ErrorMsg += "5/";

                            using (SqlCommand myCommand = new SqlCommand(query, myConnection))
                            {
                                if (sqlParams != null)
                                {
                                    foreach (KeyValuePair<string, object> sqlParam in sqlParams)
                                    {
                                        // AddWithValue infers each parameter's SQL type from its
                                        // .NET value.
                                        myCommand.Parameters.AddWithValue(sqlParam.Key, sqlParam.Value);
                                    }
                                }

                                sqlResult.ErrorMsg += "6/";

                                using (DbDataReader myReader = myCommand.ExecuteReader())
                                {
                                    sqlResult.ErrorMsg += "7";


                                    while (myReader.Read())
                                    {

                                        sqlResult.ErrorMsg += ".";

                                        // Same per-column conversion as SqlQuery_Row2Res, written
                                        // out inline here; unlike that method it also handles
                                        // decimal columns.
                                        Dictionary<string, SqlDBResult.value> d = new Dictionary<string, SqlDBResult.value>();

                                        for (int idx = 0; idx < myReader.FieldCount; idx++)
                                        {

                                            SqlDBResult.value val = new SqlDBResult.value();

                                            val.type = enSqlResType.Null;
                                            val.i = 0;
                                            val.d = 0;
                                            val.s = "";
                                            val.b = false;

                                            string fieldName = myReader.GetName(idx);
                                            Type fieldType = myReader.GetFieldType(idx);


                                            if (myReader.IsDBNull(idx))
                                            {
                                                val.type = enSqlResType.Null;
                                            }
                                            else
                                            {
                                                if (fieldType == typeof(string))
                                                {
                                                    val.s = myReader.GetString(idx).Trim();
                                                    val.type = enSqlResType.Str;
                                                }

                                                if (fieldType == typeof(int))
                                                {
                                                    val.i = myReader.GetInt32(idx);
                                                    val.s = val.i.ToString();
                                                    val.type = enSqlResType.Int;
                                                }

                                                if (fieldType == typeof(long))
                                                {
                                                    val.i = (int)myReader.GetInt64(idx);
                                                    val.s = val.i.ToString();
                                                    val.type = enSqlResType.Int;
                                                }

                                                if (fieldType == typeof(decimal))
                                                {
                                                    val.d = (double)myReader.GetDecimal(idx);
                                                    // The "#,#" format rounds to a whole number using
                                                    // the current culture's group separator and gives an
                                                    // empty string for 0. For example, 1234.56 gives
                                                    // "1,235" under an English culture, while d keeps
                                                    // the full value.
                                                    val.s = val.d.ToString("#,#");
                                                    val.type = enSqlResType.Dbl;
                                                }

                                                if (fieldType == typeof(double))
                                                {
                                                    val.d = myReader.GetDouble(idx);
                                                    val.s = val.d.ToString("#,#");
                                                    val.type = enSqlResType.Dbl;
                                                }
                                                if (fieldType == typeof(bool))
                                                {
                                                    val.b = myReader.GetBoolean(idx);
                                                    val.s = val.b ? "true" : "false";
                                                    val.type = enSqlResType.Bool;
                                                }

                                                if (fieldType == typeof(DateTime))
                                                {
                                                    DateTime dt = myReader.GetDateTime(idx);
                                                    val.dt = dt;
                                                    // The text form is year-month-day
                                                    // hour:minute:second, zero-padded in 24-hour time
                                                    // and independent of culture.
                                                    val.s = dt.Year.ToString("0000") + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00") + " " + dt.Hour.ToString("00") + ":" + dt.Minute.ToString("00") + ":" + dt.Second.ToString("00");
                                                    val.type = enSqlResType.DateTime;
                                                }

                                                if (fieldType == typeof(Guid))
                                                {
                                                    val.s = myReader.GetGuid(idx).ToString();
                                                    val.type = enSqlResType.Str;
                                                }

                                            }

                                            // When column names repeat, the first occurrence wins.
                                            if (!d.ContainsKey(fieldName))
                                            {
                                                d.Add(fieldName, val);
                                            }
                                        }

                                        sqlResult.Data.Add(d);
                                    }

                                    myReader.Close();
                                }
                            }
                            myConnection.Close();

                            Console.WriteLine("Done");
                        }
                        // Set only after the connection has been closed. Any exception, including
                        // a failed Open, is logged with the query and adds x to the trail.
                        sqlResult.Success = true;
                    }
                    catch (Exception ex)
                    {
                        GlobalOptions.WriteLog("SQL-Query Exception: " + ex.Message + "\r\n" + query);
                        sqlResult.Success = false;
                        sqlResult.ErrorMsg += "x";
                    }
                }
                else
                {
                    sqlResult.Success = false;
                    // Reached only when the environment variable is defined but empty (see
                    // GetConnectionString).
                    sqlResult.ErrorMsg += "CSe";
                }
            }

            Logger.TraceSQL(m: "SqlQuery done: ", eventId: eventId);
            return sqlResult;


        }


        /// <summary>
        /// Converts every remaining row of an open reader and is used by the SQLite branch. The
        /// returned result has Success false, so the caller sets it. There is no decimal branch
        /// here, so a decimal column keeps type Null and its default values.
        /// </summary>
        protected SqlDBResult SqlQuery_Row2Res(DbDataReader myReader)
        {
            SqlDBResult sqlResult = new SqlDBResult();

            while (myReader.Read())
            {

                Dictionary<string, SqlDBResult.value> d = new Dictionary<string, SqlDBResult.value>();

                for (int idx = 0; idx < myReader.FieldCount; idx++)
                {

                    SqlDBResult.value val = new SqlDBResult.value();

                    val.type = enSqlResType.Null;
                    val.i = 0;
                    val.d = 0;
                    val.s = "";
                    val.b = false;

                    string fieldName = myReader.GetName(idx);
                    Type fieldType = myReader.GetFieldType(idx);


                    // A column whose type matches none of the checks below keeps type Null even
                    // though it holds a value.
                    if (myReader.IsDBNull(idx))
                    {
                        val.type = enSqlResType.Null;
                    }
                    else
                    {
                        if (fieldType == typeof(string))
                        {
                            val.s = myReader.GetString(idx).Trim();
                            val.type = enSqlResType.Str;
                        }

                        if (fieldType == typeof(int))
                        {
                            val.i = myReader.GetInt32(idx);
                            val.s = val.i.ToString();
                            val.type = enSqlResType.Int;
                        }

                        if (fieldType == typeof(long))
                        {
                            // ACHTUNG: In SqLite wird alles, was wie Int aussieht, als LONG zurückgegeben => Cast auf Integer
                            val.i = (int)myReader.GetInt64(idx);
                            val.s = val.i.ToString();
                            val.type = enSqlResType.Int;
                        }


                        if (fieldType == typeof(double))
                        {
                            val.d = myReader.GetDouble(idx);
                            val.s = val.d.ToString("#,#");
                            val.type = enSqlResType.Dbl;
                        }
                        if (fieldType == typeof(bool))
                        {
                            val.b = myReader.GetBoolean(idx);
                            val.s = val.b ? "true" : "false";
                            val.type = enSqlResType.Bool;
                        }

                        if (fieldType == typeof(DateTime))
                        {
                            DateTime dt = myReader.GetDateTime(idx);
                            val.dt = dt;
                            val.s = dt.Year.ToString("0000") + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00") + " " + dt.Hour.ToString("00") + ":" + dt.Minute.ToString("00") + ":" + dt.Second.ToString("00");
                            val.type = enSqlResType.DateTime;
                        }

                        if (fieldType == typeof(Guid))
                        {
                            val.s = myReader.GetGuid(idx).ToString();
                            val.type = enSqlResType.Str;
                        }
                    }

                    if (!d.ContainsKey(fieldName))
                    {
                        d.Add(fieldName, val);
                    }
                }

                sqlResult.Data.Add(d);
            }



            return sqlResult;


        }



        /// <summary>
        /// Returns an integer code instead of a result: -10 off the web server, -20 for an empty
        /// table name or one outside the four allowed tables, -30 for no data, -40 for an empty
        /// connection string, and -1 if the statement throws. It returns 0 after an insert without
        /// identity column and the new identity value otherwise. A null data list throws at the
        /// Count check, outside the try.
        /// </summary>
        public int InsertQuery_WEB(string dbtable, List<KeyValuePair<string, string>> data, bool withIdentityCol) // Identity Column = Primary Key mit eigener Nummerierung
        {

            SqlDBResult sqlResult = new SqlDBResult();

            int resID = -1;
            bool doSql = true;

            string m_Conn = "";

            if (doSql && host != enHost.WebSrv)
            {
                doSql = false;
                resID = -10;
            }

            if (doSql)
            {
                // Only these four table names pass. The name is later placed into the statement
                // text inside brackets rather than passed as a parameter.
                if ((string.IsNullOrEmpty(dbtable))
                || (dbtable != "UserProjects" && dbtable != "ValidRequests" && dbtable != "WebServiceUser" && dbtable != "WarrActivation")
                )
                {
                    doSql = false;
                    resID = -20;
                }

            }

            if (doSql && data.Count == 0)
            {
                doSql = false;
                resID = -30;
            }

            if (doSql)
            {
                m_Conn = GetConnectionString();

                if (string.IsNullOrEmpty(m_Conn))
                {
                    doSql = false;
                    resID = -40;
                }

            }

            if (doSql)
            {
                string cols = "";
                string vals = "";
                string sql = "";
                List<SqlParameter> sqlParams = new List<SqlParameter>();

                try
                {
                    using (SqlConnection myConnection = new SqlConnection(m_Conn))
                    {
                        myConnection.Open();

                        // Each pair becomes a bracketed column and a numbered parameter, with null
                        // values sent as empty strings. For example, [("Name","A"),("Mail",null)]
                        // gives ([Name], [Mail]) VALUES (@p0, @p1) with @p1 set to "".
                        foreach (KeyValuePair<string, string> val in data)
                        {
                            string paramName = "@p" + sqlParams.Count;
                            cols = cols + ((cols != "") ? ", " : "") + "[" + val.Key + "]";
                            vals = vals + ((vals != "") ? ", " : "") + paramName;
                            sqlParams.Add(new SqlParameter(paramName, val.Value ?? ""));
                        }

                        if (!string.IsNullOrEmpty(cols) && !string.IsNullOrEmpty(vals))
                        {

                            // With withIdentityCol the batch ends in SELECT SCOPE_IDENTITY(), so
                            // ExecuteScalar returns the key this insert generated; without it the
                            // scalar result is not used.
                            sql = "  INSERT INTO [" + dbtable + "] (" + cols + ") VALUES (" + vals + "); " + (withIdentityCol ? "SELECT SCOPE_IDENTITY(); " : "");

                            SqlCommand myCommand = new SqlCommand(sql, myConnection);
                            myCommand.Parameters.AddRange(sqlParams.ToArray());

                            object identity = myCommand.ExecuteScalar();


                            if (withIdentityCol)
                            {
                                // SCOPE_IDENTITY yields a numeric value, which Convert.ToInt32
                                // turns into the int that is returned.
                                resID = Convert.ToInt32(identity);

                                Console.WriteLine("Primary-Key-ID des INSERT: {0}", resID);
                            }
                            else
                            {
                                resID = 0;
                            }

                        }

                        myConnection.Close();
                    }
                    sqlResult.Success = true;
                }
                catch (Exception ex)
                {
                    GlobalOptions.WriteLog("SQL-INSERT Exception: " + ex.Message + "\r\n" + sql);
                    sqlResult.Success = false;
                }
            }
            else
            {
                sqlResult.Success = false;
            }

            return resID;

        }

        /// <summary>
        /// Works like InsertQuery_WEB with the same return codes, except that the table name is not
        /// checked at all. -20 never occurs, and any name, even an empty one, goes into the
        /// statement.
        /// </summary>
        public int InsertQuery(string dbtable, List<KeyValuePair<string, string>> data, bool withIdentityCol) // Identity Column = Primary Key mit eigener Nummerierung
        {

            SqlDBResult sqlResult = new SqlDBResult();

            int resID = -1;
            bool doSql = true;

            string m_Conn = "";

            if (doSql && host != enHost.WebSrv)
            {
                doSql = false;
                resID = -10;
            }

            if (doSql && data.Count == 0)
            {
                doSql = false;
                resID = -30;
            }

            if (doSql)
            {
                m_Conn = GetConnectionString();

                if (string.IsNullOrEmpty(m_Conn))
                {
                    doSql = false;
                    resID = -40;
                }

            }


            if (doSql)
            {
                string cols = "";
                string vals = "";
                string sql = "";
                List<SqlParameter> sqlParams = new List<SqlParameter>();

                try
                {
                    using (SqlConnection myConnection = new SqlConnection(m_Conn))
                    {
                        myConnection.Open();

                        foreach (KeyValuePair<string, string> val in data)
                        {
                            string paramName = "@p" + sqlParams.Count;
                            cols = cols + ((cols != "") ? ", " : "") + "[" + val.Key + "]";
                            vals = vals + ((vals != "") ? ", " : "") + paramName;
                            sqlParams.Add(new SqlParameter(paramName, val.Value ?? ""));
                        }

                        if (!string.IsNullOrEmpty(cols) && !string.IsNullOrEmpty(vals))
                        {

                            sql = "  INSERT INTO [" + dbtable + "] (" + cols + ") VALUES (" + vals + "); " + (withIdentityCol ? "SELECT SCOPE_IDENTITY(); " : "");

                            SqlCommand myCommand = new SqlCommand(sql, myConnection);
                            myCommand.Parameters.AddRange(sqlParams.ToArray());

                            object identity = myCommand.ExecuteScalar();


                            if (withIdentityCol)
                            {
                                resID = Convert.ToInt32(identity);

                                Console.WriteLine("Primary-Key-ID des INSERT: {0}", resID);
                            }
                            else
                            {
                                resID = 0;
                            }

                        }

                        myConnection.Close();
                    }
                    sqlResult.Success = true;
                }
                catch (Exception ex)
                {
                    GlobalOptions.WriteLog("SQL-INSERT Exception: " + ex.Message + "\r\n" + sql);
                    sqlResult.Success = false;
                }
            }
            else
            {
                sqlResult.Success = false;
            }

            return resID;

        }

        /// <summary>
        /// Updates the rows of dbtable that match where. It returns 0 on success, -20 for an empty
        /// table name, -30 for no data, -40 for an empty connection string and -1 if the statement
        /// throws. Unlike the insert methods, it checks neither the host nor a list of allowed
        /// tables.
        /// </summary>
        public int UpdateQuery_WEB(string dbtable, List<KeyValuePair<string, string>> data, string where)
        {

            SqlDBResult sqlResult = new SqlDBResult();

            int resID = -1;
            bool doSql = true;

            string m_Conn = "";

            if (doSql && string.IsNullOrEmpty(dbtable))
            {
                doSql = false;
                resID = -20;
            }

            if (doSql && data.Count == 0)
            {
                doSql = false;
                resID = -30;
            }

            if (doSql)
            {
                m_Conn = GetConnectionString();

                if (string.IsNullOrEmpty(m_Conn))
                {
                    doSql = false;
                    resID = -40;
                }
            }

            if (doSql)
            {
                string cols = "";
                List<SqlParameter> sqlParams = new List<SqlParameter>();

                try
                {
                    using (SqlConnection myConnection = new SqlConnection(m_Conn))
                    {
                        myConnection.Open();

                        // Builds the SET list: [("A","x"),("B",null)] gives " [A] = @p0 ,  [B] =
                        // @p1 " with @p1 set to "".
                        foreach (KeyValuePair<string, string> val in data)
                        {
                            string paramName = "@p" + sqlParams.Count;
                            cols = ((cols != "") ? cols + ", " : "") + " [" + val.Key + "] = " + paramName + " ";
                            sqlParams.Add(new SqlParameter(paramName, val.Value ?? ""));
                        }

                        if (cols != "")
                        {

                            // The where argument is appended after WHERE exactly as given. cols is
                            // reused to hold the whole statement, so the catch logs either the SET
                            // list or the full UPDATE, depending on where the failure happened.
                            cols = " UPDATE [" + dbtable + "]  SET     " + cols + "  WHERE   " + where + "; ";

                            SqlCommand myCommand = new SqlCommand(cols, myConnection);
                            myCommand.Parameters.AddRange(sqlParams.ToArray());

                            myCommand.ExecuteNonQuery();

                            // The affected-row count from ExecuteNonQuery is not used, so 0 is
                            // returned even when no row matched.
                            resID = 0;

                        }

                        myConnection.Close();
                    }
                    sqlResult.Success = true;
                }
                catch (Exception ex)
                {
                    GlobalOptions.WriteLog("SQL-INSERT Exception: " + ex.Message + "\r\n" + cols);
                    sqlResult.Success = false;
                }
            }
            else
            {
                sqlResult.Success = false;
            }

            return resID;

        }

    }
}
