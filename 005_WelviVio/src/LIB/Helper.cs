/*
 * Wraps a single shared SQLite connection with query helpers, and keeps a separate OleDb access
 * path beside it. SQLiteDataBaseHelper builds SQL text from table names and values and passes it
 * to SQLiteDataOperate. SQLiteDataOperate keeps one data source, its connection string and one
 * open connection in static fields that every caller shares. Creating a helper with a path calls
 * SetDataSource, so a helper for another file reopens that shared connection, and every earlier
 * helper then queries the new file too. DataAccessOperate repeats the same static-connection
 * pattern through OleDb, with its own independent state.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.IO;

namespace WelviVio.LIB
{
    ///<summary>
    ///SQLite数据库帮助类
    ///</summary>
    public class SQLiteDataBaseHelper
    {
        private string filePath;

        /// <summary>
        /// 构造
        /// </summary>
        private SQLiteDataBaseHelper()
        {
            filePath = "";
        }

        /// <summary>
        /// 构造
        /// </summary>
        public SQLiteDataBaseHelper(string filePath)
        {
            this.filePath = "";
            this.filePath = filePath;
            // Opens the shared static connection, or keeps it when the path equals the current
            // one. Every instance queries through that one connection, so the last path set
            // applies to all instances.
            SQLiteDataOperate.SetDataSource(filePath);
        }

        /// <summary>
        /// Doubles each single quote so a value placed between quotes stays one string literal. For
        /// example, it's becomes it''s. A null value becomes an empty string, so a null name
        /// matches rows whose Name is ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public DataTable GetTableSchema(string tableName)
        {
            // The table name is inserted as is, without quoting or escaping. An empty table gives
            // an empty DataTable, and a failing query gives null through ExecQuery.
            return SQLiteDataOperate.ExecQuery("Select * From " + tableName);
        }

        public DataTable GetAllName(string tableName)
        {
            // The table must have both Name and UniqueId columns, or SQLite raises an error and
            // the result is null.
            return SQLiteDataOperate.ExecQuery("Select [Name],[UniqueId] From " + tableName);
        }

        public DataTable GetAllNameAndImage2DByCategory(string tableName, int type)
        {
            string sql = "";
            // A type of 0 means no category filter. Any other value becomes an integer filter; for
            // example, type 3 appends " Where [Category]=3".
            if (type == 0)
            {
                sql = "Select [Name],[UniqueId],[Image_Hit] From " + tableName;
            }
            else
            {
                sql = "Select [Name],[UniqueId],[Image_Hit] From " + tableName + " Where [Category]=" + type;
            }
            return SQLiteDataOperate.ExecQuery(sql);
        }

        public DataTable GetAllNameAndCategory(string tableName)
        {
            return SQLiteDataOperate.ExecQuery("Select [Name],[Category] From " + tableName);
        }

        public DataTable GetInfoById(string tableName, int id)
        {
            // The id is an int, so it is appended as a bare numeric literal with no quotes.
            return SQLiteDataOperate.ExecQuery("Select * From " + tableName + " Where [UniqueId]=" + id);
        }

        public DataTable GetInfoByName(string tableName, string name)
        {
            return SQLiteDataOperate.ExecQuery("Select * From " + tableName + " Where [Name]='" + EscapeSql(name) + "'");
        }

        public DataTable GetTableInfoByName(string tableName, string name)
        {
            string sql = "";
            // "All" or an empty string returns the whole table. A null name fails both checks, so
            // it reaches the else branch, where EscapeSql turns it into '' and it matches only
            // empty names.
            if (name == "All" || name == "")
            {
                sql = "Select * From " + tableName;
            }
            else
            {
                sql = "Select * From " + tableName + " Where [Name]='" + EscapeSql(name) + "'";
            }
            return SQLiteDataOperate.ExecQuery(sql);
        }

        public Boolean SetInfoById(string tableName, int id, string sqlcondition)
        {
            // sqlcondition is inserted verbatim as the SET clause. For example, "[Name]='x'" with
            // id 5 gives "Update T Set [Name]='x' Where UniqueId=5". Values inside that clause are
            // not escaped here. The result is true only when a row changed; a missing id and an
            // error both return false.
            return SQLiteDataOperate.ExecuteCommand("Update " + tableName + " Set " + sqlcondition + " Where UniqueId=" + id);
        }

        public DataTable GetCategoryInfoByName(string name)
        {
            // The escaped name is used twice. The query returns the UniqueId of the TypeInfo row
            // with that name, plus the ids of rows whose Base equals it, which are the direct
            // children. If no row has that name, the subselect yields NULL and only direct
            // matches, of which there are none, come back.
            string escaped = EscapeSql(name);
            return SQLiteDataOperate.ExecQuery("Select [UniqueId] from [TypeInfo] Where [Name]='" + escaped + "' Or [Base]=(Select [UniqueId] from [TypeInfo] Where [Name]='" + escaped + "')");
        }

        public DataTable GetAllNameAndParentId(string tableName)
        {
            return SQLiteDataOperate.ExecQuery("Select [Name],[ParentId] From " + tableName);
        }

        public DataTable GetInfoByParentId(string tableName, int parentId)
        {
            // Returns the child rows whose ParentId equals the given value. A parentId with no
            // children gives an empty table.
            return SQLiteDataOperate.ExecQuery("Select * From " + tableName + " Where [ParentId]=" + parentId);
        }

        public DataTable GetDBTable(string sql)
        {
            // Runs the caller's SQL unchanged, with the same null-on-error rule as ExecQuery.
            return SQLiteDataOperate.ExecQuery(sql);
        }

    }

    ///<summary>
    ///数据库连接，访问类
    ///</summary>
    public sealed class SQLiteDataOperate
    {
        private static string config_file = string.Empty;
        private static string data_source = string.Empty;
        private static string connection_string = string.Empty;
        /// <summary>
        /// This is the one connection behind every command. SetDataSource and SetDataSource2
        /// replace it, and it stays null until one of them runs.
        /// </summary>
        private static SQLiteConnection connection = null;

        ///<summary>
        ///风管数据库文件
        ///</summary>
        public static string DuctSpecTableName
        {
            get
            {
                return "SpecTable";
            }
        }

        ///<summary>
        ///水管数据库文件
        ///</summary>
        public static string PipeSpecTableName
        {
            get
            {
                return "PipeSpec";
            }
        }

        ///<summary>
        ///水族性质数据库文件
        ///</summary>
        public static string WaterPropTableName
        {
            get
            {
                return "WaterPropTable";
            }
        }

        ///<summary>
        ///材质数据库文件
        ///</summary>
        public static string MaterialTableName
        {
            get
            {
                return "MaterialTable";
            }
        }

        ///<summary>
        ///配置文件
        ///</summary>
        public static string ConfigFile
        {
            get
            {
                return config_file;
            }
            set
            {
                config_file = value;
            }
        }

        ///<summary>
        ///数据源地址
        ///</summary>
        public static string DataSource
        {
            get
            {
                return data_source;
            }
        }

        ///<summary>
        ///析构函数
        ///</summary>
        ~SQLiteDataOperate()
        {
            if (connection != null)
            {
                connection.Close();
            }
        }

        ///<summary>
        ///初始化
        ///</summary>
        public static void SetDataSource(string dataSource)
        {
            // The comparison is an exact string match. The same string returns early and keeps the
            // open connection, but an equivalent path spelled differently counts as new and
            // reopens the connection.
            if (dataSource == data_source)
            {
                return;
            }

            data_source = dataSource;
            // For example, data.db gives "Data Source=data.db;Version=3".
            connection_string = string.Format("Data Source={0};Version=3", dataSource);

            // The previous connection is closed before it is replaced, which releases its file. On
            // the first call the connection is null and this step is skipped.
            if (connection != null && connection.State != ConnectionState.Closed)
            {
                connection.Close();
            }

            connection = new SQLiteConnection(connection_string);
            connection.Open();
        }

        /// <summary>
        /// 只限程序内部使用，数据库只读
        /// </summary>
        /// <param name="fileName"></param>
        public static void SetDataSource2(string fileName)
        {
            // fileName is resolved against Product.DataLocation. Path.Combine returns fileName
            // unchanged if it is already rooted. Apart from that, this behaves like SetDataSource.
            string dataSource = Path.Combine(Product.DataLocation, fileName);

            if (dataSource == data_source)
            {
                return;
            }

            data_source = dataSource;
            connection_string = string.Format("Data Source={0};Version=3", dataSource);

            if (connection != null && connection.State != ConnectionState.Closed)
            {
                connection.Close();
            }

            connection = new SQLiteConnection(connection_string);
            connection.Open();
        }

        ///<summary>
        ///新命令
        ///</summary>
        public static SQLiteCommand NewCommand()
        {
            // The command binds to whichever connection is current when it is created. It stays on
            // that connection even if SetDataSource later replaces the connection.
            return new SQLiteCommand(connection);
        }

        /// <summary>
        /// Loads every row from a reader into a new DataTable. A SQLiteException returns null
        /// instead of propagating, so callers must check for null. Other exception types still
        /// propagate. A query with no rows gives an empty table, not null.
        /// </summary>
        public static DataTable ExecQuery(string sqlStr)
        {
            DataTable dt = new DataTable();
            using (SQLiteCommand mycommand = NewCommand())
            {
                try
                {
                    mycommand.CommandText = sqlStr;

                    mycommand.CommandType = CommandType.Text;
                    IDataReader dr = mycommand.ExecuteReader();
                    dt.Load(dr);
                    return dt;
                }
                catch (SQLiteException e)
                {
                    string str = e.Message;
                    return null;
                }
            }
        }

        /// <summary>
        /// ExecuteNonQuery must report at least one affected row for the result to be true. A
        /// statement that touches zero rows and any exception both give false, so callers cannot
        /// tell them apart.
        /// </summary>
        public static Boolean ExecuteCommand(string sqlStr)
        {
            using (SQLiteCommand mycommand = NewCommand())
            {
                try
                {
                    mycommand.CommandText = sqlStr;
                    mycommand.CommandType = CommandType.Text;

                    if (mycommand.ExecuteNonQuery() > 0)//更新已经存在的数据
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    string str = e.Message;
                    return false;
                }
            }
        }

        /// <summary>
        /// Reads column 0 of the first row as an int. No rows and a SQLiteException both give 0,
        /// the same as a real zero value.
        /// </summary>
        static internal int ExecScalarInt(string command)
        {
            using (SQLiteCommand mycommand = NewCommand())
            {
                try
                {
                    mycommand.CommandText = command;

                    SQLiteDataReader r = mycommand.ExecuteReader();

                    if (r.Read())
                    {
                        return r.GetInt32(0);
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (SQLiteException e)
                {
                    string info = e.Message;

                    return 0;
                }
            }
        }

        ///<summary>
        ///返回影响行数
        ///</summary>
        static internal int RowCount(string tableName)
        {
            // For example, RowCount("PipeSpec") runs "SELECT COUNT(*) FROM PipeSpec". A missing
            // table raises a SQLiteException, which ExecScalarInt turns into 0.
            return ExecScalarInt(string.Format("SELECT COUNT(*) FROM {0}", tableName));
        }

        ///<summary>
        ///删除某行
        ///</summary>
        static internal bool DeleteRow(string tableName, int uniqueId)
        {
            try
            {
                SQLiteCommand mycommand = new SQLiteCommand(connection);
                // uniqueId is formatted as an integer literal. The result is true only when at
                // least one row was removed.
                mycommand.CommandText =
                    string.Format("DELETE FROM {0} WHERE UniqueId={1}",
                    tableName,
                    uniqueId);

                return mycommand.ExecuteNonQuery() > 0;
            }
            catch (SQLiteException e)
            {
                string str = e.Message;
                return false;
            }
        }

        ///<summary>
        ///删除N行
        ///</summary>
        static internal bool DeleteRow(string tableName, int[] uniqueIds)
        {
            // Starting with the false term "WHERE 0" lets each id be appended as "or UniqueId=n"
            // without special-casing the first one. For example, {3,7} gives "WHERE 0 or
            // UniqueId=3 or UniqueId=7". An empty array leaves "WHERE 0", which deletes nothing
            // and returns false. A null array throws here, before the try block.
            System.Text.StringBuilder strWhere = new System.Text.StringBuilder("WHERE 0 ");
            for (int i = 0; i < uniqueIds.Length; i++)
            {
                strWhere.Append(string.Format("or UniqueId=" + "{0} ",
                    uniqueIds[i].ToString()));
            }
            try
            {
                SQLiteCommand mycommand = new SQLiteCommand(connection);

                mycommand.CommandText =
                    "DELETE FROM " + tableName + " " +
                    strWhere.ToString() + ";";

                return mycommand.ExecuteNonQuery() > 0;
            }
            catch (SQLiteException e)
            {
                string str = e.Message;

                return false;
            }
        }

        //获取表中记录数
        static internal int GetRecordCount(SQLiteCommand cmd)
        {
            // The count stays -1 when no row is read or SQLite raises an error.
            int iCount = -1;
            try
            {
                // changes() counts the rows changed by the most recent INSERT, UPDATE or DELETE on
                // this connection, not the rows in a table. So cmd must use that same connection
                // and run right after the change. The caller's CommandText is overwritten.
                cmd.CommandText = "select changes() as RCount ";
                SQLiteDataReader dataReader = cmd.ExecuteReader();
                if (dataReader.Read())
                {
                    iCount = Convert.ToInt32(dataReader[0]);
                }
                dataReader.Close();
            }
            catch (SQLiteException e)
            {
                string str = e.Message;
            }

            return iCount;
        }
    }

    ///<summary>
    ///仅限OleDb，过时
    ///</summary>
    public class DataAccessOperate
    {
        /// <summary>
        /// This state is separate from SQLiteDataOperate's, so the two classes can point at
        /// different files at the same time.
        /// </summary>
        private static string config_file = string.Empty;
        private static string data_source = string.Empty;
        private static string connection_string = string.Empty;
        private static OleDbConnection connection = null;

        ///<summary>
        ///配置文件
        ///</summary>
        public static string ConfigFile
        {
            get
            {
                return config_file;
            }
            set
            {
                config_file = value;
            }
        }

        ///<summary>
        ///数据源地址
        ///</summary>
        public static string DataSource
        {
            get
            {
                return data_source;
            }
        }

        ///<summary>
        ///析构函数
        ///</summary>
        ~DataAccessOperate()
        {
            if (connection != null)
            {
                connection.Close();
            }
        }

        #region v2.0
        //初始化
        public static void SetDataSource(string dataSource)
        {
            if (dataSource == data_source)
            {
                return;
            }

            data_source = dataSource;

            // The provider follows the operating system's bitness: ACE 12.0 on a 64-bit OS, Jet
            // 4.0 otherwise.
            if (Environment.Is64BitOperatingSystem)
            {
                connection_string = string.Format("Provider = Microsoft.ACE.OLEDB.12.0; Data Source = {0}", dataSource);
            }
            else
            {
                connection_string = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source = {0}", dataSource);
            }

            if (connection != null && connection.State != ConnectionState.Closed)
            {
                connection.Close();
            }

            connection = new OleDbConnection(connection_string);

            try
            {
                // data_source is already updated before Open runs. An open failure reaches the
                // caller.
                connection.Open();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //新命令
        public static OleDbCommand NewCommand()
        {
            // If SetDataSource has never run, connection is null and this throws.
            return connection.CreateCommand();
        }

        //查询数据，返回DataSet
        public static DataSet GetDataset(string sqlStr)
        {
            // Fills one table per result set. Any exception returns null.
            DataSet dataset = new DataSet();
            OleDbDataAdapter dataAdapter;
            try
            {
                dataAdapter = new OleDbDataAdapter(sqlStr, connection);
                dataAdapter.Fill(dataset);
                return dataset;
            }
            catch (Exception)
            {
                return null;
            }
        }

        //查询数据，返回DataTable
        public static DataTable GetDataTable(string sqlStr)
        {
            DataSet ds = new DataSet();
            OleDbDataAdapter dataAdapter;
            try
            {
                dataAdapter = new OleDbDataAdapter(sqlStr, connection);
                dataAdapter.Fill(ds);
                // Only the first table is returned. A statement that produces no result set gives
                // null.
                if (ds.Tables.Count > 0)
                {
                    return ds.Tables[0];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        //数据查询
        public static bool Query(string sqlStr)
        {
            // Despite its name, this runs ExecuteNonQuery. It returns true whenever nothing
            // throws, even if zero rows are affected, which differs from ExecuteCommand.
            OleDbCommand cmd = new OleDbCommand(sqlStr, connection);
            try
            {
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //查询并读取最开始的数据
        public static object GetSingle(string sqlStr)
        {
            OleDbCommand cmd = new OleDbCommand(sqlStr, connection);
            try
            {
                object o = cmd.ExecuteScalar();
                // An empty result (null) and a database NULL (DBNull) both come back as null. An
                // OleDbException is rewrapped as a plain Exception with the same message, and
                // other exceptions propagate unchanged.
                if (object.Equals(o, null) || object.Equals(o, System.DBNull.Value))
                {
                    return null;
                }
                else
                {
                    return o;
                }
            }
            catch (OleDbException e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
    }

}
