using System;
using System.Data.Common;
using System.IO;
using System.Reflection;

namespace LevelDatabase
{
    /// <summary>
    /// Objects the family manager ships with: the empty library file a new export starts from.
    /// </summary>
    public static class UsrConfig
    {
        /// <summary>
        /// Key of the empty SQLite library (bytes of the file).
        /// </summary>
        public const string MULTI_REVIT_EMPTY_DB_FILE_BYTE_REVIT2018 = "MULTI_REVIT_EMPTY_DB_FILE_BYTE_REVIT2018";

        /// <summary>
        /// The shipped script that lays out an empty library: Data/LevelDatabase.sqlite.sql under
        /// the install root.
        /// </summary>
        public static string EmptyLibraryScript =>
            Path.Combine(global::Assist.AssistFunc.GetAppRootPath(), "Data", "LevelDatabase.sqlite.sql");

        /// <summary>
        /// The object under key, or null for a key it doesn't know.
        /// </summary>
        public static object GetObject(string key)
        {
            if (key != MULTI_REVIT_EMPTY_DB_FILE_BYTE_REVIT2018)
            {
                return null;
            }
            string file = Path.Combine(Path.GetTempPath(), "EmptyLib_" + Guid.NewGuid().ToString("N") + ".db");
            try
            {
                Assembly sqlite = Assembly.Load("System.Data.SQLite");
                using (DbConnection cnn = (DbConnection)Activator.CreateInstance(sqlite.GetType(SqliteDatabase.SQLiteConnection), "Data Source=" + file + ";"))
                {
                    cnn.Open();
                    using (DbCommand cmd = cnn.CreateCommand())
                    {
                        cmd.CommandText = File.ReadAllText(EmptyLibraryScript);
                        cmd.ExecuteNonQuery();
                    }
                }
                return File.ReadAllBytes(file);
            }
            finally
            {
                try { File.Delete(file); } catch { }
            }
        }
    }
}
