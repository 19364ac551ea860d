/*
 * Opens and holds one SQL Server connection for a named database and hands out table objects that
 * work through it. The constructor builds the connection string from the ConnectData fields and
 * the name and then opens the connection, so construction throws if the server cannot be reached.
 * Each table property returns a new wrapper around this database, so all the tables share that one
 * connection. TestConnect is a static check that opens and closes a connection built from the
 * given credentials.
 */
using Autodesk.Revit.DB;
using System.Data.Common;
using System.Data.SqlClient;

namespace WeldeRex
{
    /// <summary>
    /// SQLServer数据库类
    /// </summary>
    public class SqlServerDatabase : FamilyLibDatabase
    {
        #region 字段
        /// <summary>
        /// Connection details supplied at construction; ConnStr reads IP, UserName and Password
        /// from it on every access.
        /// </summary>
        private ConnectData cd;
        #endregion

        #region 属性
        /// <summary>
        /// 获取数据库连接信息
        /// </summary>
        public ConnectData ConnectData
        {
            get { return cd; }
        }

        /// <summary>
        /// 获取数据库连接字符串
        /// </summary>
        public override string ConnStr
        {
            // For example, IP s, name Lib, user u and password p give "Server=s;Initial
            // Catalog=Lib;...User ID=u;Password=p;...". The string also turns on
            // MultipleActiveResultSets, which lets several readers stay open on one connection,
            // and sets a 5-second connect timeout.
            get { return "Server=" + cd.IP + ";Initial Catalog=" +
                    mName + 
                    ";Persist Security Info=False;" + 
                    "User ID=" + cd.UserName + 
                    ";Password=" + cd.Password + 
                    ";MultipleActiveResultSets=true;Connection Timeout = 5"; }
        }
        #endregion

        /// <summary>
        /// SQLServer数据库类构造器
        /// </summary>
        /// <param name="name">数据库名称</param>
        /// <param name="cd">数据库连接信息</param>
        public SqlServerDatabase(string name, ConnectData cd)
        {
            this.cd = cd;
            this.mName = name;
            // The connection is opened here and kept open. The table classes cast it to
            // SqlConnection and create their commands on it.
            this.Connection = new SqlConnection(ConnStr);
            this.Connection.Open();
        }

        #region 属性
        public override ISubjectTable SubjectTable
        {
            // Each access creates a new wrapper object around this database.
            get { return new SqlServerSubjectTable(this); }
        }

        /// <summary>
        /// 构件表
        /// </summary>
        public override ICategoryTable CategoryTable
        {
            get { return new SqlServerCategoryTable(this); }
        }

        /// <summary>
        /// 构件参数表
        /// </summary>
        public override ICategoryParamTable CategoryParamTable
        {
            get { return new SqlServerCategoryParamTable(this); }
        }

        /// <summary>
        /// 族表
        /// </summary>
        public override IFamilyTable FamilyTable
        {
            get { return new SqlServerFamilyTable(this); }
        }

        /// <summary>
        /// 族参数表
        /// </summary>
        public override IFamilyParamTable FamilyParamTable
        {
            get { return new SqlServerFamilyParamTable(this); }
        }

        /// <summary>
        /// 族类型表
        /// </summary>
        public override ITypeTable TypeTable
        {
            get { return new TypeTable(this); }
        }

        /// <summary>
        /// 族文件表
        /// </summary>
        public override IFamilyFileTable FamilyFileTable
        {
            get { return new SqlServerFamilyFileTable(this); }
        }

        /// <summary>
        /// 族图像表
        /// </summary>
        public override IFamilyImgTable FamilyImgTable
        {
            get { return new SqlserverFamilyImgTable(this); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// One static connection object is shared by every TestConnect call.
        /// </summary>
        static SqlConnection conn = new SqlConnection();
        /// <summary>
        /// 测试连接
        /// </summary>
        /// <param name="server">服务器地址</param>
        /// <param name="dbName">数据库名称</param>
        /// <param name="uId">登录名</param>
        /// <param name="pwd">密码</param>
        /// <returns></returns>
        public static bool TestConnect(string server, string dbName, string uId, string pwd)
        {
            // Any exception, for example from a wrong server, login or database name, makes the
            // result false. Opening the connection waits at most 5 seconds.
            try
            {
                string str = "Server=" + server + ";Initial Catalog=" +
                     dbName +
                    ";Persist Security Info=False;" +
                    "User ID=" + uId +
                    ";Password=" + pwd +
                    ";MultipleActiveResultSets=true;Connection Timeout = 5";
                conn.ConnectionString = str;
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
        #endregion
    }
}
