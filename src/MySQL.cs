/*
 * Opens and closes one MySqlConnection, using fixed static settings; the host comes from the
 * MYSQL_HOST environment variable when it is set. connect() must run before close(), because
 * close() uses the con field that connect() assigns. Server errors are written to Trace and
 * reported as false instead of being thrown.
 */
using System;
using System.Diagnostics;
using MySql.Data.MySqlClient;

namespace SlideShowConsole
{
    class MySQL
    {
        public MySqlConnection con;
        /// <summary>
        /// Read once, when the class is first used; a later change to the environment variable has
        /// no effect.
        /// </summary>
        private static string host = Environment.GetEnvironmentVariable("MYSQL_HOST") ?? "192.168.10.50";
        private static string user = "GUEST";
        private static string pass = "YOUR_DB_PASSWORD";
        private static string db = "SLIDESHOWPPT";
        private static string charset = "cp932";

        //データベースへ接続
        public bool connect()//データベースへ接続する
        {
            bool result;
            // The session starts in the "mysql" database, and the configured database is selected
            // after Open; pooling=false makes Close end the server session.
            string connStr = "server={0};user id={1}; password={2}; character set={3}; database=mysql; pooling=false";
            string dbconStr;
            dbconStr = String.Format(connStr, host, user, pass, charset);
            try
            {
                this.con = new MySqlConnection(dbconStr);
                this.con.Open();
                this.con.ChangeDatabase(db);
                result = true;
            }
            catch (MySqlException ex)
            {
                Trace.WriteLine("Error connecting to the server: " + ex.Message);
                result = false;
            }
            return result;
        }

        //データベースとの接続を閉じる
        public bool close()
        {
            try
            {
                // Only MySqlException is caught, so calling close() before connect() throws a
                // NullReferenceException from the null con.
                this.con.Close();
                return true;
            }
            catch (MySqlException ex)
            {
                Trace.WriteLine("Error connecting to the server: " + ex.Message);
                return false;
            }
        }
    }
}
