/*
 * Provides the MySQL-backed FamilyLibDatabase. The constructor stores the connection settings and
 * database name, then builds a MySqlConnection from ConnStr. Each table property wraps this same
 * database object, so every table shares its one Connection. The static TestConnect checks whether
 * a set of credentials can open a connection at all.
 */
using System;
using System.Data.SqlClient;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Data.Common;
namespace WeldeRex
{
    public class MySqlDatabase:FamilyLibDatabase
    {
        ConnectData dbSetting;

        public ConnectData ConnectData {
            get { return dbSetting; }
        }
        public override string ConnStr {
            
            get
            {
                return string.Format("server={0};user id={1}; password={2}; database={3}; pooling=false; charset=utf8",
                   this.dbSetting.IP, this.dbSetting.UserName, this.dbSetting.Password, this.mName);
            }
        }
        public MySqlDatabase(string name,ConnectData cd)
        {
            this.dbSetting = cd;
            this.mName = name;
            // dbSetting and mName must be assigned before this point, because ConnStr reads both
            // when it is assigned on the next line.
            this.Connection = new MySqlConnection();
            this.Connection.ConnectionString = ConnStr;
        }

        public override ISubjectTable SubjectTable
        {
            // Each get creates a new table object and nothing is cached, so two reads return two
            // distinct wrappers over the same connection.
            get { return new MySqlSubjectTable(this); }
        }

        public override ICategoryTable CategoryTable
        {
            get { return new MySqlCategoryTable(this); }
        }

        public override ICategoryParamTable CategoryParamTable
        {
            get { return new MySqlCategoryParamTable(this); }
        }

        public override IFamilyTable FamilyTable
        {
            get { return new MySqlFamilyTable(this); }
        }

        public override IFamilyParamTable FamilyParamTable {
            get{return new MySqlFamilyParamTable(this);}
        }

        public override ITypeTable TypeTable {
            get { return new MyTypeTable(this); }
        }

        public override IFamilyFileTable FamilyFileTable {
            get { return new MySqlFamilyFileTable(this); }
        }

        public override IFamilyImgTable FamilyImgTable {
            get { return new MySqlFamilyImgTable(this); }
        }



        private static SqlConnection tempConn = new SqlConnection();
        /// <summary>
        /// Returns true only if Open and Close both complete on the shared static SqlConnection.
        /// Any exception, including a bad connection string, is swallowed and returns false.
        /// </summary>
        public static bool TestConnect(string server, string dbName, string uId, string pwd) {
            
            try {
                string upData = String.Format("server={0};user id={1}; password={2}; database={3}; pooling=false",
                   server, uId, pwd,dbName);
                tempConn.ConnectionString = upData;
                tempConn.Open();
                tempConn.Close();
                tempConn.Dispose();
                return true;
            }
            catch {
                return false;
            }
        }
    }
}
