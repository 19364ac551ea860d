/*
 * Stores a DbObject's file as a binary blob in SQLite and writes it back to disk, using
 * Assist.ReadFile and Assist.WriteFile for the file bytes. Every command runs on the connection of
 * the SqliteDatabase held in m_db. SQLite parameters are built by reflection from that database's
 * Sqlite assembly rather than by a typed constructor. Add and Remove run inside a transaction the
 * caller supplies and must commit, while Replace opens, commits or rolls back, and disposes its
 * own. The indexer copies the stored bytes to a file next to the executing assembly and returns
 * that file.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Reflection;
namespace LevelDatabase
{
    /// <summary>
    /// Sqlite数据库相关
    /// </summary>
    public class SqliteObjectFileTable : IObjectFileTable
    {
        /// <summary>
        /// Database wrapper this table uses for its connection, its queries and its
        /// reflection-loaded SQLite provider.
        /// </summary>
        SqliteDatabase m_db;
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqliteObjectFileTable(SqliteDatabase db)
        {
            m_db = db;
        }

        /// <summary>
        /// Reads the whole file into memory first, then writes it under the object's Guid. It
        /// returns true only when the statement runs; a failure is rethrown rather than reported as
        /// false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Add(DbObject family, FileInfo fi, DbTransaction tr)
        {
            byte[] fileBuffer = Assist.ReadFile(fi.FullName);
            try
            {
                using (DbCommand cmd = m_db.dbCon.CreateCommand())
                {
                    cmd.Transaction = tr;
                    // SQLite's "replace into" inserts the row or overwrites an existing row with
                    // the same key. The {0} slot receives the object's Guid string as the table
                    // name.
                    cmd.CommandText = string.Format("replace into {0}(guid, content) values(@guid, @content)",
                        family.Guid.ToString(),
                            FileTableName.objectFileTable);
                    // Builds a provider parameter through Assembly.CreateInstance, with ignoreCase
                    // set to true and the constructor arguments (name, value). The @guid parameter
                    // below is made the same way.
                    object o = m_db.Sqlite.CreateInstance(
                        SqliteDatabase.SQLiteParameter,
                        true,
                        BindingFlags.CreateInstance,
                        null,
                        new object[] {
                            "@content",
                            fileBuffer
                        }, null, new object[0]);
                    object guidParam = m_db.Sqlite.CreateInstance(
                        SqliteDatabase.SQLiteParameter,
                        true,
                        BindingFlags.CreateInstance,
                        null,
                        new object[] {
                            "@guid",
                            family.Guid.ToString()
                        }, null, new object[0]);

                    cmd.Parameters.Add(o);
                    cmd.Parameters.Add(guidParam);
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes every row of the Guid-named table within the caller's transaction. Any exception
        /// is swallowed and reported as false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Remove(DbObject family, DbTransaction tr)
        {
            try
            {
                m_db.ExecuteCommand("delete from " + family.Guid.ToString() + ";", tr);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null when either query yields no table or no rows. Otherwise it overwrites the
        /// extracted file on disk each time it is read.
        /// </summary>
        public FileInfo this[DbObject family, string exeName]
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                string ExecutiveUrl = Assembly.GetExecutingAssembly().Location;
                // Keeps the directory part including the trailing backslash, so "C:\app\Lib.dll"
                // becomes "C:\app\".
                int nLast = ExecutiveUrl.LastIndexOf("\\");
                ExecutiveUrl = ExecutiveUrl.Substring(0, nLast + 1);
                byte[] buffers = null;
                FileInfo fi = null;
                // Both queries read from the object's Guid-named table. Only the first row of each
                // is used; a null or empty result gives null.
                DataTable dt = m_db.ExecQuery("select content from " + family.Guid.ToString() + ";");
                DataTable dt2 = m_db.ExecQuery("select name from " + family.Guid.ToString() + ";");
                if (dt != null && dt2 != null && dt.Rows.Count > 0 && dt2.Rows.Count > 0)
                {
                    buffers = (byte[])dt.Rows[0][0];
                    // The file name is the first row's name plus "." and exeName; for a name of
                    // "door" and an exeName of "rfa", it is "door.rfa".
                    string guid = ExecutiveUrl + "\\" + dt2.Rows[0][0].ToString() + "." + exeName;
                    Assist.WriteFile(buffers, guid);
                    fi = new FileInfo(guid);
                }
                return fi;
            }
        }

        /// <summary>
        /// Updates only the content of the row whose guid matches, inside a transaction it owns. If
        /// no row matches, nothing changes and it still returns true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Replace(DbObject family, FileInfo fi)
        {
            byte[] fileBuffer = Assist.ReadFile(fi.FullName);
            DbTransaction tr = m_db.StartTransaction();
            try
            {
                using (DbCommand cmd = m_db.dbCon.CreateCommand())
                {
                    cmd.Transaction = tr;
                    cmd.CommandText = string.Format("update {0} set content=@content where guid = @guid",
                       FileTableName.objectFileTable, family.Guid.ToString());
                    object o = m_db.Sqlite.CreateInstance(
                        SqliteDatabase.SQLiteParameter,
                        true,
                        BindingFlags.CreateInstance,
                        null,
                        new object[] {
                            "@content",
                            fileBuffer
                        }, null, new object[0]);
                    object guidParam = m_db.Sqlite.CreateInstance(
                        SqliteDatabase.SQLiteParameter,
                        true,
                        BindingFlags.CreateInstance,
                        null,
                        new object[] {
                            "@guid",
                            family.Guid.ToString()
                        }, null, new object[0]);

                    cmd.Parameters.Add(o);
                    cmd.Parameters.Add(guidParam);
                    cmd.ExecuteNonQuery();
                }
                tr.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // Rolls back so a failed update leaves no partial change, then rethrows; the
                // finally block disposes the transaction on both paths.
                tr.Rollback();
                throw ex;
            }
            finally
            {
                tr.Dispose();
            }
        }
    }
}
