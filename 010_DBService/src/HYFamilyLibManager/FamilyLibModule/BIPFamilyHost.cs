/*
 * Provides a database wrapper that builds a MySQL connection string from values in a config file,
 * a Revit external command that shows a configuration dialog over another process's window, and a
 * list box that discards one window message. BimServerDB keeps one DbConnection in a protected
 * field, and every instance method except DataReaderToDataTable goes through it. Callers open that
 * connection, run commands or queries (optionally inside a transaction from StartTransaction),
 * then close it. ExecQuery reads rows through a data reader and copies them into a DataTable with
 * DataReaderToDataTable. TestConnect is static and uses its own short-lived connection, reporting
 * the outcome through message boxes.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace HYFamilyLibManager.FamilyLibModule
{
    /// <summary>
    /// List box whose window procedure drops messages with id 0x0201 before the base class sees
    /// them, so the control never reacts to that message; every other message is handled normally.
    /// </summary>
    public class ListBoxExtend : System.Windows.Forms.ListBox
    {
        public ListBoxExtend()
        {
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == 0x0201)
            {
                return;
            }
            base.WndProc(ref m);
        }
    }
}

namespace DBService
{
    /// <summary>
    /// Database access object whose instance methods all work on the shared connection field, which
    /// must be assigned before use.
    /// </summary>
    public class BimServerDB : DataBase.IDatabase
    {
        /// <summary>
        /// Computed once, when the type is initialised, from the application root path.
        /// </summary>
        public static string ConfigName = Assist.AssistFunc.GetAppRootPath() + "\\ProjectConfig";
        public static BimServerDB Default
        {
            get
            {
                // Each access to Default re-reads all five settings and builds a new instance, so
                // nothing is cached between calls.
                string server = XmlUtils.GetDataFromConfigFile(ConfigName, "server", "Default");
                string userName = XmlUtils.GetDataFromConfigFile(ConfigName, "userName", "Default");
                string pwd = XmlUtils.GetDataFromConfigFile(ConfigName, "userPwd", "Default");
                string port = XmlUtils.GetDataFromConfigFile(ConfigName, "port", "Default");
                string database = XmlUtils.GetDataFromConfigFile(ConfigName, "database", "Default");
                try
                {
                    // With server=db1, port=3306, database=lib, user u and password p, this yields
                    // "server=db1;Port=3306;database=lib;User Id=u;password=p".
                    string connStr = string.Format("server={0};Port={1};database={2};User Id={3};password={4}",
                        server, port, database, userName, pwd);
                   return new MySqlDB(connStr);
                }
                catch (Exception err)
                {
                    // Only the original error's message is kept, appended to the prefix text.
                    throw new Exception("服务器数据库连接失败，请检查配置:" + err.Message);
                }
            }
        }

        /// <summary>
        /// Stays null until a caller or derived class assigns it; the methods below dereference it
        /// without checking.
        /// </summary>
        protected DbConnection conn = null;
        public DbConnection Connection
        {
            get
            {
                return conn;
            }
            set
            {
                conn = value;
            }
        }
        /// <summary>
        /// 打开指定的数据库连接
        /// </summary>
        public void Open()
        {
            try
            {
                // Any failure, including a null connection, is rethrown as a plain Exception
                // carrying the original message.
                conn.Open();
            }
            catch (Exception err)
            {
                throw new Exception("数据库打开失败，请重新进行设置" + err.Message);

            }
        }

        /// <summary>
        /// 开启事务
        /// </summary>
        /// <returns></returns>
        public DbTransaction StartTransaction()
        {
            // BeginTransaction needs an open connection, so a closed one is opened first; only the
            // Closed state is checked, and other states pass through unchanged.
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }

            return conn.BeginTransaction();
        }
        /// <summary>
        /// 提交事务
        /// </summary>
        /// <param name="tr"></param>
        public void CommitTransaction(DbTransaction tr)
        {
            // Reopens a closed connection before committing; the transaction passed in must come
            // from StartTransaction on this same connection.
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }
            tr.Commit();
        }
        /// <summary>
        /// 回滚事务
        /// </summary>
        /// <param name="tr"></param>
        public void RollbackTransaction(DbTransaction tr)
        {
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }
            tr.Rollback();
        }
        /// <summary>
        /// 执行指定的命令
        /// </summary>
        /// <param name="sql"></param>
        public bool ExecuteCommand(string sql)
        {
            try
            {
                // Runs without a transaction; the method returns true whenever execution succeeds
                // and otherwise rethrows.
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception err)
            {
                throw err;

            }
        }

        /// <summary>
        /// 执行指定的命令
        /// </summary>
        /// <param name="sql"></param>
        public bool ExecuteCommand(string sql, DbTransaction tr)
        {
            try
            {
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                // Attaching the transaction makes the statement part of the unit that
                // CommitTransaction or RollbackTransaction later ends.
                cmd.Transaction = tr;
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception err)
            {
                throw err;

            }
        }


        /// <summary>
        /// 执行指定的查询语句
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public DataTable ExecQuery(string sqlStr)
        {
            try
            {
                DataTable dt = new DataTable();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sqlStr;
                    cmd.CommandType = CommandType.Text;
                    // Unlike the transaction methods, this does not open the connection, so it
                    // must already be open.
                    IDataReader reader = cmd.ExecuteReader();

                    // The conversion swallows its own errors, so reaching the Dispose call does
                    // not prove every row was read.
                    dt = DataReaderToDataTable(reader);
                    reader.Dispose();
                    return dt;
                }
            }
            catch (Exception err)
            {
                throw err;
            }

        }
        /// <summary>
        /// 将DataReader转换为DataTable。
        /// </summary>
        /// <param name="dataReader"></param>
        /// <returns></returns>
        public DataTable DataReaderToDataTable(IDataReader dataReader)
        {
            DataTable dt = new DataTable();
            // The schema table has one row per result column, giving its name and CLR data type.
            DataTable dt2 = dataReader.GetSchemaTable();
            try
            {
                // The 1-based counter is shifted back by one, so three schema rows produce columns
                // for rows 0, 1 and 2.
                for (int i = 1; i <= dt2.Rows.Count; i++)
                {
                    // The DataType value is a type name such as "System.Int32", which is turned
                    // back into a Type for the column.
                    dt.Columns.Add(dt2.Rows[i - 1]["ColumnName"].ToString(), Type.GetType(dt2.Rows[i - 1]["DataType"].ToString()));

                }
                while (dataReader.Read())
                {
                    DataRow dr = dt.NewRow();
                    for (int iCol = 0; iCol < dt2.Rows.Count; iCol++)
                    {
                        // Values are copied by ordinal position, so column order in the table
                        // matches the reader's; DBNull values are stored as they are.
                        dr[iCol] = dataReader[iCol];
                    }
                    dt.Rows.Add(dr);
                    dr = null;
                }
                dt2 = null;
                return dt;
            }
            catch (Exception)
            {
                // On any exception the caller receives the columns and rows added before the
                // failure, with no sign that an error occurred.
                return dt;

            }
        }


        /// <summary>
        /// 测试数据库连接
        /// </summary>
        /// <param name="server"></param>
        /// <param name="dbName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="port"></param>
        /// <param name="isSqlServer">是否是Sqlserver连接，默认是MySql</param>
        /// <returns></returns>
        public static bool TestConnect(string server, string dbName, string userName, string password, string port, bool isSqlServer = false)
        {
            // The SQL Server connection string has no port, so the port argument is used only in
            // the MySQL branch.
            if (isSqlServer)
            {
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
                try
                {
                   
                        string connStr = String.Format("server={0};database={1};User ID={2};Password={3}", server, dbName, userName, password);
                        conn.ConnectionString = connStr;
                        conn.Open();
                        conn.Close();
                        conn.Dispose();
                        return true;
                  
                }
                catch (Exception err)
                {
                    if (err.GetType() == typeof(MySql.Data.MySqlClient.MySqlException))
                    {
                        MySql.Data.MySqlClient.MySqlException ex = err as MySql.Data.MySqlClient.MySqlException;
                        if (ex.Number == 1042)
                        {
                            MessageBox.Show("指定了错误的服务器，请确定服务器名称输入或者服务已开启");
                            return false;
                        }
                        if (ex.Number == 1045)
                        {
                            MessageBox.Show("访问被数据库拒绝，可能由于用户名或密码设置错误");
                            return false;
                        }
                    }
                    MessageBox.Show("发生错误，错误原因:" + err.Message);
                    return false;

                }
            }
            else
            {

                try
                {
                    MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection();
                    // The format indices are reordered: {3} is the user, {4} the password and {2}
                    // the database. With pooling=false, Close really ends the session instead of
                    // returning it to a pool.
                    string connStr = String.Format("server={0};port={1}; user id={3}; password={4}; database={2}; pooling=false; CharSet=utf8", server, port, dbName, userName, password);
                    conn.ConnectionString = connStr;
                    conn.Open();
                    conn.Close();
                    conn.Dispose();
                    return true;

                }
                catch (Exception err)
                {
                    // The exact type comparison matches only MySqlException itself. Per the
                    // messages shown, 1042 means the server could not be reached and 1045 means
                    // access was refused; any other error shows a generic message with its text.
                    if (err.GetType() == typeof(MySql.Data.MySqlClient.MySqlException))
                    {
                        MySql.Data.MySqlClient.MySqlException ex = err as MySql.Data.MySqlClient.MySqlException;
                        if (ex.Number == 1042)
                        {
                            MessageBox.Show("指定了错误的服务器，请确定服务器名称输入或者服务已开启");
                            return false;
                        }
                        if (ex.Number == 1045)
                        {
                            MessageBox.Show("访问被数据库拒绝，可能由于用户名或密码设置错误");
                            return false;
                        }
                    }
                    MessageBox.Show("发生错误，错误原因:" + err.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Closes the shared connection; the object stays usable, and Open can be called again
        /// later.
        /// </summary>
        public void Close()
        {
            conn.Close();
        }
    }

    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command; it only shows a
    /// dialog and makes no model changes.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdDbConfig : Autodesk.Revit.UI.IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData cmdData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            try
            {

                // Only the first matching process's main window becomes the dialog owner; if no
                // process has that name, nothing is shown.
                Process[] processes = System.Diagnostics.Process.GetProcessesByName("HyArchMan");
                if (processes.Length != 0)
                {
                    ZalreNor.WinForm.WindowHandle hanler = new ZalreNor.WinForm.WindowHandle(processes[0].MainWindowHandle);

                    DlgConfig dlg = new DlgConfig();
                    dlg.ShowDialog(hanler);
                }
            }
            catch
            {
            }
            // Every error is swallowed above, so the command reports success even when the dialog
            // could not be shown.
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
