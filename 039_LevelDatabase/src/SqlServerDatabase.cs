/*
 * Opens a SQL Server connection from a server address, login and database name, and hands out
 * table objects that all work through that one connection. The connection string is built from the
 * ConnectData and the inherited mName. The constructor opens the connection at once, so a bad
 * address or login throws during construction. Each table property creates a new wrapper on every
 * access, and all wrappers share this instance's dbCon.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;

namespace LevelDatabase
{
    public class SqlServerDatabase : RelationDatabase, IDisposable
    {
        private ConnectData cdata;

        public ConnectData ConnectData
        {
            get { return cdata; }
        }

        /// <summary>
        /// For example, server srv, database Levels and user u give "Data Source=srv;Initial
        /// Catalog=Levels;user id =u;password=...;".
        /// </summary>
        public override string ConnStr
        {
            get
            {
                return "Data Source=" + cdata.IP + ";" +
                "Initial Catalog=" + mName + ";" +
                "user id =" + cdata.UserName + ";" +
                "password=" + cdata.Password + ";";
            }
        }

        public SqlServerDatabase( string name, ConnectData cd )
        {
            this.cdata = cd;
            this.mName = name;
            // mName is assigned first because ConnStr reads it here.
            dbCon = new SqlConnection( ConnStr );
            this.dbCon.Open();
        }

        public override ISubjectTable SubjectTable
        {
            get { return new SqlServerSubjectTable( this ); }
        }

        public override ICategoryTable CategoryTable
        {
            get { return new SqlServerCategoryTable( this ); }
        }
        public override IObjectTable ObjectTable
        {
            get { return new SqlServerObjectTable( this ); }
        }

        public override IObjectFileTable ObjectFileTable
        {
            get { return new SqlServerObjectFileTable( this ); }
        }

        public void Download( string fileName )
        {

        }

        /// <summary>
        /// Uses its own short-lived connection, independent of any instance, and reports any
        /// exception thrown while opening as false.
        /// </summary>
        public static bool TestConnect( string server, string dbName, string uId, string pwd )
        {
            try
            {
                string connectionString = string.Format( "data source={0};Initial catalog={1}; user id={2}; password={3}", server, dbName, uId, pwd );
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = connectionString;
                conn.Open();
                conn.Close();
                conn.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Disposes the shared connection, after which commands from this instance's table wrappers
        /// fail.
        /// </summary>
        public void Dispose()
        {
            if ( dbCon != null )
            {
                dbCon.Dispose();
            }
        }
    }
}
