/*
 * Stores family file content as binary in FamilyLibFamilyFile, keyed by FamilyGuid, and reads it
 * back. Add and Remove run inside a transaction passed in by the caller, while both Replace
 * overloads start their own transaction and commit it or roll it back. The indexer writes a
 * family's bytes to a RevitTemp folder beside the executing assembly, names the file after the
 * family's Name row, and returns it. GetAllFileInfos loads every stored file joined to its family
 * and groups the bytes by Guid and name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;

namespace WeldeRex
{
    /// <summary>
    /// 族文件表类
    /// </summary>
    public class SqlServerFamilyFileTable:IFamilyFileTable
    {
        private SqlServerDatabase db;

        public SqlServerFamilyFileTable(SqlServerDatabase db)
        {
            this.db = db;
        }

        public void Update()
        {
            
        }

        /// <summary>
        /// Reads the whole file into memory before the insert, and a read error there happens
        /// outside the try. The command joins tr, which must belong to db.Connection; nothing is
        /// committed here, so committing is left to the owner of tr.
        /// </summary>
        public bool Add(DbFamily family, FileInfo fi, DbTransaction tr)
        {
            byte[] buf = Assist.FileUtil.ReadFile(fi.FullName);
            try
            {
                using (SqlCommand cmd = ((SqlConnection)db.Connection).CreateCommand())
                {
                    cmd.Transaction = (SqlTransaction)tr;
                    // FamilyGuid is inlined as quoted text, and {1} expands to @Content so the
                    // bytes go in as a binary parameter.
                    cmd.CommandText = string.Format("INSERT INTO FamilyLibFamilyFile (FamilyGuid,Content) VALUES ('{0}',{1})",family.Guid.ToString(), "@Content");
                    SqlParameter conParameter = new
                        SqlParameter("@Content", DbType.Binary);
                    conParameter.Value = buf;
                    cmd.Parameters.Add(conParameter);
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
        /// Deletes every file row for the family within tr. The result of ExecuteCommand is
        /// ignored, so the method returns true whenever no exception is thrown.
        /// </summary>
        public bool Remove(DbFamily family, DbTransaction tr)
        {
            try
            {
                db.ExecuteCommand(
                    "DELETE FROM FamilyLibFamilyFile WHERE FamilyGuid = '" +
                    family.Guid.ToString() + "'",tr);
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
                // The folder is the assembly path cut after its last backslash. For example,
                // C:\a\b\x.dll gives C:\a\b\, so RevitTemp sits next to the assembly.
                string fileLocation = Assembly.GetExecutingAssembly().Location;
                int lastIndex = fileLocation.LastIndexOf(@"\");
                fileLocation = fileLocation.Substring(0, lastIndex + 1);

                FileInfo fi = null;
                DataTable dt = db.ExecQuery("SELECT Content FROM FamilyLibFamilyFile WHERE FamilyGuid = '" +
                    family.Guid.ToString() + "'");
                DataTable dt2 = db.ExecQuery("SELECT Name FROM FamilyLibFamily WHERE Guid = '" +
                    family.Guid.ToString() + "'");
                // A family with no file or no name row returns null.
                if (dt != null && dt2 != null && dt.Rows.Count > 0 && dt2.Rows.Count > 0)
                {
                    // Only the first row of each query is used. The file path is
                    // RevitTemp\<Name>.rfa, so two families with the same name map to the same
                    // path.
                    byte[] content = (byte[])dt.Rows[0][0];
                    string fullPath = fileLocation + @"RevitTemp\" + dt2.Rows[0][0].ToString() + ".rfa";
                    Assist.FileUtil.WriteFile(content, fullPath);
                    fi = new FileInfo(fullPath);
                }
                return fi;
            }
        }

        /// <summary>
        /// Commits on success. On failure the transaction is rolled back and the exception is
        /// rethrown.
        /// </summary>
        public bool Replace(DbFamily family, FileInfo fi)
        {
            // The file is read before the transaction starts, so a read failure leaves no
            // transaction open.
            byte[] buf = Assist.FileUtil.ReadFile(fi.FullName);
            DbTransaction tr = db.StartTransaction();
            try
            {
                using (SqlCommand cmd = ((SqlConnection)db.Connection).CreateCommand())
                {
                    cmd.Transaction = (SqlTransaction)tr;
                    cmd.CommandText = string.Format("UPDATE FamilyLibFamilyFile SET Content = {0} WHERE FamilyGuid = '{1}'",
                        "@Content", family.Guid.ToString());
                    SqlParameter conParameter = new
                        SqlParameter("@Content", DbType.Binary);
                    conParameter.Value = buf;
                    cmd.Parameters.Add(conParameter);
                    cmd.ExecuteNonQuery();
                }
                // Commit comes after the update; any exception before it reaches the rollback
                // below.
                tr.Commit();
                return true;
            }
            catch(Exception ex)
            {
                tr.Rollback();
                throw ex;
            }
            finally
            {
                // The transaction is disposed on every path, after either commit or rollback.
                tr.Dispose();
            }
        }

        /// <summary>
        /// The result maps each family Guid to a one-entry dictionary from family name to file
        /// bytes. The inner join drops file rows that have no matching family.
        /// </summary>
        public Dictionary<string, Dictionary<string, byte[]>> GetAllFileInfos()
        {
            Dictionary<string, Dictionary<string, byte[]>> dic =
                new Dictionary<string, Dictionary<string, byte[]>>();
            DataTable dt = 
                db.ExecQuery("SELECT FamilyLibFamilyFile.Content,FamilyLibFamilyFile.FamilyGuid"
                +" FROM FamilyLibFamilyFile INNER JOIN FamilyLibFamily ON"
                +" FamilyLibFamilyFile.FamilyGuid = FamilyLibFamily.Guid");
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The cast requires FamilyGuid to come back as a string. Each row triggers one
                    // more query to fetch the family name. Two file rows with the same FamilyGuid
                    // make dic.Add throw ArgumentException.
                    string guid = (string)dt.Rows[i][1];
                    Dictionary<string,byte[]> subDic =
                        new Dictionary<string,byte[]>();
                    byte[] buf = null;
                    buf = (byte[])dt.Rows[i][0];
                    DataTable dt1 = db.ExecQuery("SELECT Name FROM FamilyLibFamily WHERE Guid = '"+guid+"'");
                    subDic.Add((string)dt1.Rows[0][0],buf);
                    dic.Add(guid, subDic);
                }
            }
            return dic;
        }

        /// <summary>
        /// Works like the other Replace but takes raw bytes and binds the Guid as a parameter; a
        /// null guid is sent as an empty string. The affected-row count is not checked, so the
        /// method commits and returns true even when no row matched.
        /// </summary>
        public bool Replace(string guid, byte[] fileBytes)
        {
            DbTransaction tr = db.StartTransaction();
            try
            {
                using (SqlCommand cmd = ((SqlConnection)db.Connection).CreateCommand())
                {
                    cmd.Transaction = (SqlTransaction)tr;
                    cmd.CommandText = string.Format("UPDATE FamilyLibFamilyFile SET Content = {0} WHERE FamilyGuid = @FamilyGuid",
                        "@Content");
                    cmd.Parameters.AddWithValue("@FamilyGuid", (object)guid ?? string.Empty);
                    SqlParameter conParameter = new
                        SqlParameter("@Content", DbType.Binary);
                    conParameter.Value = fileBytes;
                    cmd.Parameters.Add(conParameter);
                    cmd.ExecuteNonQuery();
                }
                tr.Commit();
                return true;
            }
            catch (Exception ex)
            {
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
