/*
 * Runs a read query against a MySQL server chosen from the host machine's name and turns each row
 * into a dictionary of typed values. SqlQuery does nothing on desktop builds. Otherwise it
 * resolves the machine role, caches it in a static field and picks a connection string for that
 * role. It then opens a fresh connection, reads the rows and converts each column by its reported
 * .NET type into the SqlDBResult type that SqlDataBase also fills.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

using MySql.Data.MySqlClient;

namespace Tordalio
{
    public class MySqlDataBase
    {
        /// <summary>
        /// Read once per process from the environment. Only the exact text "true" counts, so a
        /// missing variable or "True" means a non-desktop build.
        /// </summary>
        private static readonly bool isDesktop = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true";

        private static string mySqlConnString = "";
        /// <summary>
        /// Cached machine role shared by all instances. It starts undefined, and once it is LIVE or
        /// TEST the name lookup in SqlQuery is skipped for the rest of the process. DEV and
        /// undefined are looked up again on every call.
        /// </summary>
        private static enWebserverMachine webserverMachine = enWebserverMachine.undefined;
        protected string ReadConnectionStrings()
        {
            return ConfigurationManager.ConnectionStrings["MyTordalioMySQLDB"].ConnectionString;
        }

        // aktuell NUR ZUR ABFRAGE NUTZEN !
        public SqlDBResult SqlQuery(string query, bool firstspirit = false)
        {

            // Success stays false and Data stays empty unless the reader finishes. That default is
            // what callers get on desktop builds, on DEV or undefined machines and when the query
            // fails.
            SqlDBResult sqlResult = new SqlDBResult();

            if (!isDesktop)
            {

                if (webserverMachine != enWebserverMachine.LIVE && webserverMachine != enWebserverMachine.TEST)
                {

                    // If COMPUTERNAME is not set, ExpandEnvironmentVariables returns the text
                    // unchanged, which is non-empty and falls to the DEV case.
                    string mn = Environment.ExpandEnvironmentVariables("%COMPUTERNAME%");

                    if (!string.IsNullOrEmpty(mn))
                    {
                        // Names map to roles by exact match, and any other name counts as DEV,
                        // which gets no connection string below.
                        switch (mn)
                        {
                            case "WIN01":
                                webserverMachine = enWebserverMachine.LIVE;
                                break;

                            case "DESDN16020":
                                webserverMachine = enWebserverMachine.TEST;
                                break;

                            default:
                                webserverMachine = enWebserverMachine.DEV;
                                break;
                        }
                    }
                }


                string mySqlConnString = "";

                if (webserverMachine == enWebserverMachine.LIVE)
                {
                    // The firstspirit flag matters only on LIVE, where it selects a second server
                    // and database; TEST ignores it.
                    if (firstspirit)
                    {
                        mySqlConnString = "Server=mysql01a.example; Uid=<FS_DB_USER>; Pwd=<FS_DB_PASSWORD>; Database=tordalio_fs; Port=3306";

                    }
                    else
                    {
                        mySqlConnString = "Server=203.0.113.56; Uid=<LIVE_DB_USER>; Pwd=<LIVE_DB_PASSWORD>; Database=tordalio01; Port=3306";
                    }

                }
                else if (webserverMachine == enWebserverMachine.TEST)
                {
                    mySqlConnString = "Server=10.1.1.155; Uid=<TEST_DB_USER>; Pwd=<TEST_DB_PASSWORD>; Database=tordalio01; Port=3306";


                }
                else
                {
                    mySqlConnString = "";
                }


                // An empty string means DEV or undefined: no connection is made and the default
                // failed result is returned.
                if (!string.IsNullOrEmpty(mySqlConnString))
                {

                    // A new connection is made on each call and closed after the try block, so
                    // nothing is kept between queries.
                    MySqlConnection conn = new MySqlConnection(mySqlConnString);
                    MySqlCommand cmd = conn.CreateCommand();

                    cmd.CommandText = query;

                    try
                    {
                        conn.Open();

                        using (MySqlDataReader myReader = cmd.ExecuteReader())
                        {
                            while (myReader.Read())
                            {

                                Dictionary<string, SqlDBResult.value> d = new Dictionary<string, SqlDBResult.value>();

                                for (int idx = 0; idx < myReader.FieldCount; idx++)
                                {

                                    // Every column starts as type Null with zero, empty-string and
                                    // false defaults; dt keeps its default DateTime unless the
                                    // column is a date.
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
                                        // The type checks are independent ifs. A column type that
                                        // none of them matches keeps type Null even though the
                                        // database value was not null. Strings are trimmed.
                                        if (fieldType == typeof(string))
                                        {
                                            val.s = myReader.GetString(idx).Trim();
                                            val.type = enSqlResType.Str;
                                        }

                                        if (fieldType == typeof(int))
                                        {
                                            val.i = myReader.GetInt32(idx);
                                            val.type = enSqlResType.Int;
                                        }

                                        // 64-bit and unsigned integers go through Convert.ToInt64,
                                        // are narrowed to int and stored as Int like 32-bit
                                        // columns.
                                        if (fieldType == typeof(long) || fieldType == typeof(uint) || fieldType == typeof(ulong))
                                        {
                                            val.i = (int)Convert.ToInt64(myReader.GetValue(idx));
                                            val.type = enSqlResType.Int;
                                        }

                                        if (fieldType == typeof(double))
                                        {
                                            val.d = myReader.GetDouble(idx);
                                            val.type = enSqlResType.Dbl;
                                        }

                                        if (fieldType == typeof(decimal))
                                        {
                                            val.d = (double)myReader.GetDecimal(idx);
                                            val.type = enSqlResType.Dbl;
                                        }

                                        if (fieldType == typeof(DateTime))
                                        {
                                            val.dt = myReader.GetDateTime(idx);
                                            val.type = enSqlResType.DateTime;
                                        }
                                        if (fieldType == typeof(bool))
                                        {
                                            val.b = myReader.GetBoolean(idx);
                                            val.type = enSqlResType.Bool;
                                        }
                                    }

                                    // When two columns share a name, only the first one in the row
                                    // is kept.
                                    if (!d.ContainsKey(fieldName))
                                    {
                                        d.Add(fieldName, val);
                                    }
                                }

                                sqlResult.Data.Add(d);
                            }

                            myReader.Close();

                            // Success is set only after every row has been read. A MySqlException
                            // skips this line and is logged together with the query text.
                            sqlResult.Success = true;
                        }
                    }
                    catch (MySqlException ex)
                    {
                        GlobalOptions.WriteLog("mySQL-Query Exception: " + ex.Message + "\r\n" + query);
                        sqlResult.Success = false;
                    }

                    conn.Close();
                }
            }
            return sqlResult;
        }


    }
}
