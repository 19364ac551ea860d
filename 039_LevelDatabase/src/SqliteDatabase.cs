/*
 * Opens one SQLite connection for a database file and hands out table objects that share it. The
 * System.Data.SQLite assembly is loaded by name at runtime, and its connection and parameter types
 * are created by reflection from the type-name strings held here. Each table property returns a
 * new wrapper over this same connection, which stays open until Dispose closes it.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Reflection;
namespace LevelDatabase
{
    /// <summary>
    /// Sqlite数据库
    /// </summary>
    public class SqliteDatabase : RelationDatabase, IDisposable
    {
        /// <summary>
        /// 用特技名称获取数据库文件路径
        /// </summary>
        public static string SqlitePath => Path.Combine(GetAppRootPath(), "Newbase\\" + SqliteName);


        /// <summary>
        /// 根路径
        /// </summary>
        /// <returns></returns>
        public static string GetAppRootPath()
        {
            // The path is cut at the last two backslashes, giving the folder above the assembly's
            // own; e.g. C:\app\bin\x.dll becomes C:\app\bin and then C:\app. A path with fewer
            // than two backslashes makes Substring throw.
            string path = Assembly.GetExecutingAssembly().Location;
            int x = path.LastIndexOf("\\");
            string projectPath = path.Substring(0, x);
            x = projectPath.LastIndexOf("\\");
            return projectPath.Substring(0, x);
        }
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public override string ConnStr => "Data Source=" + mName + ";";

        /// <summary>
        /// 数据库名
        /// </summary>
        public static string SqliteName = "hPDS.db";
        /// <summary>
        /// 数据库连接器
        /// "System.Data.SQLite.SQLiteConnection"
        /// </summary>
        public static string SQLiteConnection = "System.Data.SQLite.SQLiteConnection";

        public static string SQLiteParameter = "System.Data.SQLite.SQLiteParameter";
        public Assembly Sqlite;
        public SqliteDatabase(string fileName)
        {
            // mName holds the file name, and ConnStr embeds it as the Data Source, so it must be
            // set before the connection is created.
            mName = fileName;
            Sqlite = Assembly.Load("System.Data.SQLite");
            // The SQLite types are created by name and never referenced at compile time, so a
            // missing assembly only fails here at runtime.
            object cnn = Sqlite.CreateInstance(
        SQLiteConnection, true, BindingFlags.CreateInstance, null,
        new object[] { this.ConnStr}, null,new object[0]);
            cnn.GetType().GetMethod("Open").Invoke(cnn, new object[0]);
            // The opened connection is kept as a DbConnection for the lifetime of this object;
            // commands in the table classes are created from it.
            dbCon = cnn as DbConnection;
        }
        /// <summary>
        /// 项目表
        /// </summary>
        public override ISubjectTable SubjectTable
        {
            get { return new SqliteSubjectTable(this); }
        }
        /// <summary>
        /// 构件类型表
        /// </summary>
        public override ICategoryTable CategoryTable
        {
            // Every access builds a new wrapper, so callers such as Parent.GetChildren that read
            // this property repeatedly get fresh objects over the same connection.
            get { return new SqliteCategoryTable(this); }
        }
        /// <summary>
        /// 构件表
        /// </summary>
        public override IObjectTable ObjectTable
        {
            get { return new SqliteObjectTable(this); }
        }
        /// <summary>
        /// 构建文件表
        /// </summary>
        public override IObjectFileTable ObjectFileTable
        {
            get { return new SqliteObjectFileTable(this); }
        }
        /// <summary>
        /// 复制数据库可供更新，更新结束后调用UpdateDatabase方法将更改更新到原数据库，并调用Dispose方法释放空间
        /// </summary>
        /// <returns></returns>
        public SqliteDatabase CopyForUpdate()
        {
            return null;
        }
        /// <summary>
        /// 释放空间
        /// </summary>
        public void Dispose()
        {
            // Closing before disposing releases the open file; any table wrapper used afterwards
            // will fail on this connection.
            dbCon.Close();
            dbCon.Dispose();
        }
    }
}
