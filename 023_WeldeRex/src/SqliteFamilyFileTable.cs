/*
 * Stores each family's file bytes in the FamilyFile table under the family GUID and reads them
 * back, pairing them with the Name column of the Family table. Writes build commands on the shared
 * SqliteDatabase connection and bind byte arrays through SQLite parameter objects created by
 * reflection from its Sqlite assembly. Add and Remove join a caller's transaction and leave commit
 * or rollback to the caller, while both Replace overloads open, commit or roll back their own.
 * Reads either extract one file to the temp folder or load every stored file into memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;

namespace WeldeRex
{
    public class SqliteFamilyFileTable : IFamilyFileTable
    {
        private SqliteDatabase sqliteDb;
        public SqliteFamilyFileTable(SqliteDatabase db)
        {
            sqliteDb = db;
        }
        public bool Add(DbFamily family, FileInfo fi, DbTransaction tr)
        {
            byte[] image = Assist.FileUtil.ReadFile(fi.FullName);
            try
            {
                using (DbCommand command = sqliteDb.Connection.CreateCommand())
                {
                    // The caller owns tr and nothing here commits, so the new row stays pending
                    // until the caller commits.
                    command.Transaction = tr;
                    // The GUID is written into the SQL text while the bytes are bound through
                    // @FileBuffer; the second format argument matches no placeholder.
                    command.CommandText = string.Format("insert into FamilyFile" +
                        @" (GUID,FileBuffer) values ('{0}',@FileBuffer)", family.Guid.ToString(), "@FileBuffer");
                    // The parameter is built with its (name, value) constructor from the SQLite
                    // assembly; the true argument makes the type-name lookup ignore case.
                    Object param = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                        , true, BindingFlags.CreateInstance
                        , null
                        , new Object[] { "@FileBuffer", image }, null, new Object[] { });
                    command.Parameters.Add(param);
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors go on to the caller, so the method either returns true or throws and
                // never returns false.
                throw ex;
            }
        }
        public bool Remove(DbFamily family, DbTransaction tr)
        {
            try
            {
                sqliteDb.ExecuteCommand("Delete from FamilyFile where GUID='" + family.Guid.ToString() + "';", tr);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public FileInfo this[DbFamily family]
        {
            get 
            {
                // The temp path is cut after its last backslash, so "C:\Temp\" stays "C:\Temp\";
                // with no backslash the index is -1 and the prefix becomes empty.
                string strTempPath = Path.GetTempPath();
                int index = strTempPath.LastIndexOf("\\");
                strTempPath = strTempPath.Substring(0, index + 1);
                FileInfo retVal = null;
                DataTable dt1 = this.sqliteDb.ExecQuery("select FileBuffer from FamilyFile where GUID='" + family.Guid.ToString() + "';");
                DataTable dt2 = this.sqliteDb.ExecQuery("select Name from Family where GUID='" + family.Guid.ToString() + "';");
                // A GUID with no FamilyFile or Family row returns null.
                if (dt1 != null && dt2!=null && dt1.Rows.Count > 0 && dt2.Rows.Count > 0)
                {
                    byte[] buffer = (byte[])dt1.Rows[0][0];
                    // The file is named after the family, so Name "Door" gives "C:\Temp\Door.rfa";
                    // only the first row of each query is used.
                    string fileFullName = strTempPath +dt2.Rows[0][0].ToString()+ ".rfa";
                    Assist.FileUtil.WriteFile(buffer, fileFullName);
                    retVal = new FileInfo(fileFullName);
                }
                return retVal;
             }
        }

        public bool Replace(DbFamily family, FileInfo fi)
        {
            byte[] buffer = Assist.FileUtil.ReadFile(fi.FullName);
            // Unlike Add, this overload runs in its own transaction, which is committed on success
            // and rolled back and disposed on failure.
            DbTransaction tr = this.sqliteDb.StartTransaction();
            try
            {
                using (DbCommand command = sqliteDb.Connection.CreateCommand())
                {
                    command.Transaction = tr;
                    command.CommandText = string.Format(@"update FamilyFile" +
                        @" set FileBuffer=@FileBuffer where GUID='{1}'", "@FileBuffer", family.Guid.ToString());
                    Object param = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                        , true, BindingFlags.CreateInstance
                        , null
                        , new Object[] { "@FileBuffer", buffer }, null, new Object[] { });
                    command.Parameters.Add(param);
                    command.ExecuteNonQuery();
                }
                tr.Commit();
                return true;
            }
            catch (Exception ex)
            {
                tr.Rollback();
                tr.Dispose();
                throw ex;
            }
        }
        public Dictionary<string, Dictionary<string, byte[]>> GetAllFileInfos()
        {
            Dictionary<string, Dictionary<string, byte[]>> fileInfos =
                new Dictionary<string, Dictionary<string, byte[]>>();
            DataTable dt = sqliteDb.ExecQuery("select FileBuffer,GUID from FamilyFile;");
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string guid = (string)dt.Rows[i]["GUID"];
                    // Each inner dictionary holds exactly one entry, mapping the family name to
                    // the file bytes.
                    Dictionary<string, byte[]> fileInfo = new Dictionary<string, byte[]>();
                    byte[] imgBuffer = null;
                    imgBuffer = (byte[])dt.Rows[i]["FileBuffer"];
                    // One Name query runs for each file row. A GUID with no Family row makes
                    // Rows[0] throw, and a repeated GUID makes the outer Add throw
                    // ArgumentException.
                    DataTable dtName = sqliteDb.ExecQuery("select Name from Family where GUID='" + guid.Replace("'", "''") + "';");
                    fileInfo.Add((string)dtName.Rows[0][0], imgBuffer);
                    fileInfos.Add(guid, fileInfo);
                }
            }
            return fileInfos;
        }
        public bool Replace(string guid, byte[] fileBytes)
        {
            DbTransaction tr = this.sqliteDb.StartTransaction();
            try
            {
                using (DbCommand command = sqliteDb.Connection.CreateCommand())
                {
                    command.Transaction = tr;
                    // Here both the GUID and the bytes are bound as parameters, so the GUID text
                    // is never placed into the SQL.
                    command.CommandText = @"update FamilyFile" +
                        @" set FileBuffer=@FileBuffer where GUID=@GUID";
                    Object param = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                        , true, BindingFlags.CreateInstance
                        , null
                        , new Object[] { "@FileBuffer", fileBytes }, null, new Object[] { });
                    command.Parameters.Add(param);
                    Object guidParam = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                        , true, BindingFlags.CreateInstance
                        , null
                        , new Object[] { "@GUID", guid }, null, new Object[] { });
                    command.Parameters.Add(guidParam);
                    command.ExecuteNonQuery();
                }
                tr.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // The transaction is rolled back before the exception is rethrown, which leaves
                // FileBuffer unchanged.
                tr.Rollback();
                throw ex;
            }
        }
    }
}
