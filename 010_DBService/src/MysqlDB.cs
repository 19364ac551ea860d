/*
 * Creates an unopened MySQL connection from the given connection string and stores it in conn.
 */
using DataBase;
using MySql.Data.MySqlClient;

namespace DBService
{
    public class MySqlDB : BimServerDB, IDatabase
    {
        public MySqlDB(string connectStr)
        {
            conn = new MySqlConnection();
            conn.ConnectionString = connectStr;
        }
    }
}
