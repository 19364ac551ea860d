/*
 * Creates a SqlConnection from the given connection string, stores it in the inherited conn field
 * and opens it during construction.
 */
using System.Data.SqlClient;
using DataBase;

namespace DBService
{
    /// <summary>
    /// 为开发人员提供的数据库访问工具包
    /// </summary>
    public class SqlServerDb:BimServerDB
    {
        public SqlServerDb(string connectStr)
        {
            conn = new SqlConnection();
            conn.ConnectionString = connectStr;
            this.Open();
        }     
    }

}
