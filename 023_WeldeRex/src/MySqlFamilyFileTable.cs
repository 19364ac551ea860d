/*
 * Stores a family's file as a blob in the dbFamilies row whose GUID matches, and reads it back.
 * Add and Remove run inside a transaction the caller supplies and leave the connection state to
 * the caller. The indexer, both Replace overloads and GetAllFileInfos open the shared connection
 * if it is closed and close it when they finish. Both Replace overloads start their own
 * transaction, then commit it, or roll it back and rethrow. The indexer writes the blob to a
 * LibFileTemp folder beside the running assembly and returns a FileInfo for that copy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.IO;
using MySql.Data.MySqlClient;
using System.Data.Common;
using Assist;

namespace WeldeRex
{
    public class MySqlFamilyFileTable : IFamilyFileTable
    {
        private FamilyLibDatabase db;
        public MySqlFamilyFileTable(FamilyLibDatabase db) {
            this.db = db;
        }
        public void Update() { 
        }
        #region Add,Remove

        /// <summary>
        /// The caller must have opened the connection, since this method never opens it. If tr is
        /// not a MySqlTransaction, the `as` cast gives null and the update runs outside any
        /// transaction.
        /// </summary>
        public bool Add(DbFamily family, FileInfo fi,DbTransaction tr) {
            //更新文件信息
            byte[] data = FileUtil.ReadFile(fi.FullName);
            try
            {
                using (MySqlCommand myCommand = (db.Connection as MySqlConnection).CreateCommand())
                {
                    myCommand.Transaction = (tr as MySqlTransaction);
                    // The column written is always the literal File, while the placeholder is @
                    // plus DbConstant.FileCol, and the parameter built below carries that same
                    // name.
                    myCommand.CommandText = string.Format("Update dbFamilies Set File =@{1} Where GUID='{0}'",
                        family.Guid.ToString(), DbConstant.FileCol);
                    // Unlike the Replace overloads, this parameter is given an explicit size equal
                    // to the file's byte count.
                    MySqlParameter param = new MySqlParameter(DbConstant.FileCol, MySqlDbType.Blob, data.Length);
                    param.Value = data;
                    myCommand.Parameters.Add(param);
                    myCommand.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex) { throw ex; }
        }

        public bool Remove(DbFamily family,DbTransaction tr)
        {
            try
            {
                // The row is not deleted and the File blob stays in place; only FileSize is set to
                // -1, inside the caller's transaction.
                db.ExecuteCommand("Update dbFamilies Set FileSize = -1 Where GUID='" +
                    family.Guid.ToString() + "'", tr);
                return true;
            }
            catch (Exception ex) { throw ex; }
        }
        #endregion
        public System.IO.FileInfo this[DbFamily family] {
            get {
                if ((db.Connection as MySqlConnection).State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                //获取运行assembly地址
                string dirPath = Assembly.GetExecutingAssembly().Location;
                // Only a backslash is searched for. For "C:\lib\app.dll" the index is 6, and
                // Substring(0, 7) keeps "C:\lib\".
                int index = dirPath.LastIndexOf("\\");
                dirPath = dirPath.Substring(0, index + 1);
                FileInfo fi = null;
                // File and FileName are fetched by two separate queries on the same GUID.
                DataTable dt = db.ExecQuery("Select File FROM dbFamilies Where GUID='" +
                    family.Guid.ToString() + "'");

                DataTable fileName = db.ExecQuery("Select FileName FROM dbFamilies Where GUID='" +
                    family.Guid.ToString() + "'");

                // The DataTables are already filled at this point, so the connection can be closed
                // before the rows are read.
                if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // A GUID with no row returns null; a NULL File value makes the byte[] cast fail.
                if (dt != null&&fileName!=null&&dt.Rows.Count>0&&fileName.Rows.Count>0)
                {
                    byte[] data = (byte[])dt.Rows[0][0];
                    // With FileName "Wall" and the directory above, the blob is written to
                    // "C:\lib\LibFileTemp\Wall.rfa".
                    string fileFullPath = dirPath +"LibFileTemp\\"+fileName.Rows[0][0].ToString()+".rfa";
                    FileUtil.WriteFile(data, fileFullPath);
                    fi = new FileInfo(fileFullPath);
                }
                // This stays null when either query returned null or no rows.
                return fi;
            }
        }

        public bool Replace(DbFamily family, FileInfo fi)
        {
            //更新文件信息
            byte[] data = FileUtil.ReadFile(fi.FullName);

            if ((db.Connection as MySqlConnection).State == ConnectionState.Closed)
            {
                db.Connection.Open();
            }

            //添加事物处理机制
            DbTransaction tr = db.StartTransaction();
            try
            {
                using (MySqlCommand myCommand = (db.Connection as MySqlConnection).CreateCommand())
                {
                    myCommand.Transaction = (tr as MySqlTransaction);
                    myCommand.CommandText = string.Format("Update dbFamilies SET {0} =@{0} Where GUID='{1}'",
                        DbConstant.FileCol, family.Guid.ToString());
                    MySqlParameter param = new MySqlParameter(DbConstant.FileCol, MySqlDbType.Blob);
                    param.Value = data;
                    myCommand.Parameters.Add(param);
                    myCommand.ExecuteNonQuery();
                }

                // The connection is closed only after the commit, so the transaction ends before
                // the connection goes away.
                db.CommitTransaction(tr);
                if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                return true;
            }catch(Exception ex){
                db.RollbackTransaction(tr);
                if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        public Dictionary<string, Dictionary<string, byte[]>> GetAllFileInfos()
        {
            // The result maps each GUID to a one-entry dictionary that holds file name → file
            // bytes.
            Dictionary<string, Dictionary<string, byte[]>> dicData = new Dictionary<string, Dictionary<string, byte[]>>();
            if ((db.Connection as MySqlConnection).State == ConnectionState.Closed)
            {
                db.Connection.Open();
            }
            DataTable dt = db.ExecQuery("Select File,GUID FROM dbFamilies");
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The GUID column must come back as a string, or this cast throws.
                    string guid = (string)dt.Rows[i][1];
                    Dictionary<string, byte[]> dicFile = new Dictionary<string, byte[]>();
                    byte[] data = null;
                    // A NULL File value arrives as DBNull, and the byte[] cast throws
                    // InvalidCastException.
                    data = (byte[])dt.Rows[i][0];
                    // This runs one extra query per row. Rows[0] exists because the GUID was just
                    // read from the same table.
                    DataTable fileName = db.ExecQuery("Select Filename FROM dbFamilies Where GUID='" +
                        guid + "'");
                    dicFile.Add((string)fileName.Rows[0][0], data);
                    // A GUID that appears twice makes Dictionary.Add throw ArgumentException.
                    dicData.Add(guid, dicFile);
                }
            }
            if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
            {
                db.Connection.Close();
            }
            return dicData;
        }

        /// <summary>
        /// 替换文件，通过Guid和byte数据流替换,via IFamilyFileTable
        /// </summary>
        public bool Replace(string guid, byte[] fileBytes)
        {
            if ((db.Connection as MySqlConnection).State == ConnectionState.Closed)
            {
                db.Connection.Open();
            }

            //添加事物处理机制
            DbTransaction tr = db.StartTransaction();

            //更新文件信息
            try
            {
                using (MySqlCommand myCommand = (db.Connection as MySqlConnection).CreateCommand())
                {
                    myCommand.Transaction = (tr as MySqlTransaction);
                    // Unlike the other updates, the GUID is bound as the @guid parameter rather
                    // than formatted into the command text.
                    myCommand.CommandText = string.Format("Update dbFamilies SET {0} =@{0} Where GUID=@guid",
                        DbConstant.FileCol);
                    MySqlParameter param = new MySqlParameter(DbConstant.FileCol, MySqlDbType.Blob);
                    param.Value = fileBytes;
                    myCommand.Parameters.Add(param);
                    myCommand.Parameters.AddWithValue("@guid", guid);
                    myCommand.ExecuteNonQuery();
                }

                db.CommitTransaction(tr);
                if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                db.RollbackTransaction(tr);
                if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }
    }
}
