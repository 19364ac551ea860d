/*
 * Writes and reads a family's images as JPEG blobs in dbFamilies columns named by DbConstant,
 * matched on the row's GUID. The Add methods run inside the caller's transaction on a connection
 * the caller opened, and they neither open nor close it. The Get methods open the connection if it
 * is closed, query, close it, then decode the blob into a Bitmap. They return null when there is
 * no row or the data cannot be decoded. The Update methods open the connection, write without a
 * transaction and close it again. Remove marks the image size columns with -1.
 */
using System;
using System.Linq;
using System.Data;
using System.Drawing;
using System.IO;
using MySql.Data.MySqlClient;
using System.Data.Common;

namespace WeldeRex
{
    public class MySqlFamilyImgTable: IFamilyImgTable
    {
        private FamilyLibDatabase db;
        public MySqlFamilyImgTable(FamilyLibDatabase db) {
            this.db = db;
        }

        #region Add,Remove
        public bool AddLargeImg(DbFamily family, Image img,DbTransaction tr)
        {
            // A null img leaves bytes null, and that null is passed as the parameter value.
            byte[] bytes = null;
            
            if (img != null)
            {
                MemoryStream ms = new MemoryStream();
                // The image is re-encoded as JPEG whatever its source format was.
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                bytes = ms.ToArray();
            }
            // No Open is called here, so the connection must already be open. A tr that is not a
            // MySqlTransaction becomes null through `as`.
            using (MySqlCommand cmd = (db.Connection as MySqlConnection).CreateCommand())
            {
                //开启事物处理
                cmd.Transaction = (tr as MySqlTransaction);
                // The placeholder @ plus LargeImgCol matches the name of the parameter created
                // below, so the value binds to it.
                cmd.CommandText = string.Format("Update dbFamilies Set {0} = @{0} Where GUID='{1}'",
                    DbConstant.LargeImgCol, family.Guid.ToString());
                MySqlParameter param = new MySqlParameter(DbConstant.LargeImgCol, MySqlDbType.Blob);
                param.Value = bytes;
                cmd.Parameters.Add(param);
                cmd.ExecuteNonQuery();
            }
            // Returns true whenever the update completes; any database error propagates to the
            // caller.
            return true;
        }

        /// <summary>
        /// Follows the same steps as AddLargeImg, but targets TwoDImgCol.
        /// </summary>
        public bool Add2DImg(DbFamily family, Image img, DbTransaction tr)
        {
            byte[] bytes = null;

            if (img != null)
            {
                MemoryStream ms = new MemoryStream();
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                bytes = ms.ToArray();
            }
            using (MySqlCommand cmd = (db.Connection as MySqlConnection).CreateCommand())
            {
                //开启事物处理
                cmd.Transaction = (tr as MySqlTransaction);
                cmd.CommandText = string.Format("Update dbFamilies Set {0} = @{0} Where GUID='{1}'",
                    DbConstant.TwoDImgCol, family.Guid.ToString());
                MySqlParameter param = new MySqlParameter(DbConstant.TwoDImgCol, MySqlDbType.Blob);
                param.Value = bytes;
                cmd.Parameters.Add(param);
                cmd.ExecuteNonQuery();
            }
            return true;
        }
        /// <summary>
        /// Sets both image columns in a single UPDATE. Each image may be null on its own, and a
        /// null one is bound as null.
        /// </summary>
        public bool Add(DbFamily family, System.Drawing.Image largeImg, System.Drawing.Image twoDImg, DbTransaction tr)
        {
            byte[] bytesLargeImg = null;

            if (largeImg != null)
            {
                MemoryStream ms = new MemoryStream();
                largeImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                bytesLargeImg = ms.ToArray();
            }

            byte[] bytesTwoDImg=null;
            if (twoDImg != null)
            {
                MemoryStream ms = new MemoryStream();
                twoDImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                bytesTwoDImg = ms.ToArray();
            }
            using (MySqlCommand cmd = (db.Connection as MySqlConnection).CreateCommand())
            {
                //开启事物处理
                cmd.Transaction = (tr as MySqlTransaction);
                // Gives "Update dbFamilies Set X = @X,Y = @Y Where GUID='…'", with X as
                // LargeImgCol and Y as TwoDImgCol.
                cmd.CommandText = string.Format("Update dbFamilies Set {0} = @{0},{1} = @{1} Where GUID='{2}'",
                    DbConstant.LargeImgCol, DbConstant.TwoDImgCol, family.Guid.ToString());
                MySqlParameter param = new MySqlParameter(DbConstant.LargeImgCol, MySqlDbType.Blob);
                param.Value = bytesLargeImg;
                cmd.Parameters.Add(param);

                MySqlParameter param2 = new MySqlParameter(DbConstant.TwoDImgCol, MySqlDbType.Blob);
                param2.Value = bytesTwoDImg;
                cmd.Parameters.Add(param2);
                cmd.ExecuteNonQuery();
            }
            return true;
        }
        
        #endregion

        /// <summary>
        /// Returns null when the query returns null, finds no row, or the blob cannot be decoded.
        /// </summary>
        public Image GetLargeImg(DbFamily Family) {
            if ((db.Connection as MySqlConnection).State == ConnectionState.Closed)
            {
                db.Connection.Open();
            }
            Image img = null;
            DataTable dt = db.ExecQuery(string.Format("Select {0} FROM dbFamilies Where GUID='{1}'",
                DbConstant.LargeImgCol, Family.Guid.ToString()));
            // The DataTable already holds the row, so the connection is closed before decoding.
            if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
            {
                db.Connection.Close();
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                try
                {
                    // For a NULL column, `as byte[]` yields null and new MemoryStream(null) throws
                    // ArgumentNullException, which the catch turns into null. The stream is left
                    // open because a Bitmap needs its source stream for as long as the image
                    // exists.
                    img = new Bitmap(new MemoryStream(
                        dt.Rows[0][DbConstant.LargeImgCol] as byte[]));
                }
                catch {
                    return null;
                }
            }
            return img;
        }

        /// <summary>
        /// Follows the same steps as GetLargeImg, but reads TwoDImgCol.
        /// </summary>
        public Image Get2DImg(DbFamily Family)
        {
            if ((db.Connection as MySqlConnection).State == ConnectionState.Closed)
            {
                db.Connection.Open();
            }
            Image img = null;
            DataTable dt = db.ExecQuery(string.Format("Select {0} FROM dbFamilies Where GUID='{1}'",
                DbConstant.TwoDImgCol, Family.Guid.ToString()));
            if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
            {
                db.Connection.Close();
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                try
                {
                    img = new Bitmap(new MemoryStream(
                        dt.Rows[0][DbConstant.TwoDImgCol] as byte[]));
                }
                catch
                {
                    return null;
                }
            }
            return img;
        }

        /// <summary>
        /// Opens the connection itself and writes without a transaction, unlike the Add methods.
        /// </summary>
        public bool UpdateLargeImg(DbFamily family, Image img)
        {
            if ((db.Connection as MySqlConnection).State == ConnectionState.Closed) {
                db.Connection.Open();
            }
            using (MySqlCommand myCommand = (db.Connection as MySqlConnection).CreateCommand())
            {
                myCommand.CommandText = string.Format("Update dbFamilies Set {0} =@{0} Where GUID='{1}'", 
                    DbConstant.LargeImgCol, family.Guid.ToString());
                MySqlParameter param = new MySqlParameter(DbConstant.LargeImgCol, MySqlDbType.Blob);
                byte[] bytes = null;
                if (img != null)
                {
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    bytes = ms.ToArray();
                }
                param.Value = bytes;
                myCommand.Parameters.Add(param);
                // ExecuteNonQuery returns the affected row count. An unknown GUID gives 0, which
                // is not -1, so the method still returns true.
                if (myCommand.ExecuteNonQuery() != -1)
                {
                    if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                    {
                        db.Connection.Close();
                    }
                    return true;
                }
                else {
                    if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                    {
                        db.Connection.Close();
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes SmallImgCol, a column that no Add or Get method in this class reads or writes.
        /// </summary>
        public bool UpdateSmallImg(DbFamily family, Image img)
        {
            if ((db.Connection as MySqlConnection).State == ConnectionState.Closed) {
                db.Connection.Open();
            }
            using (MySqlCommand myCommand = (db.Connection as MySqlConnection).CreateCommand())
            {
                myCommand.CommandText = string.Format("Update dbFamilies Set {0} =@{0} Where GUID='{1}'", 
                    DbConstant.SmallImgCol, family.Guid.ToString());
                MySqlParameter param = new MySqlParameter(DbConstant.SmallImgCol, MySqlDbType.Blob);
                byte[] bytes = null;
                if (img != null)
                {
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    bytes = ms.ToArray();
                }
                param.Value = bytes;
                myCommand.Parameters.Add(param);
                if (myCommand.ExecuteNonQuery() != -1)
                {
                    if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                    {
                        db.Connection.Close();
                    }
                    return true;
                }
                else
                {
                    if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                    {
                        db.Connection.Close();
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as UpdateLargeImg, but writes TwoDImgCol.
        /// </summary>
        public bool Update2DImg(DbFamily family, Image img)
        {
            if ((db.Connection as MySqlConnection).State == ConnectionState.Closed) {
                db.Connection.Open();
            }
            using (MySqlCommand myCommand = (db.Connection as MySqlConnection).CreateCommand())
            {
                myCommand.CommandText = string.Format("Update dbFamilies Set {0} =@{0} Where GUID='{1}'", 
                    DbConstant.TwoDImgCol, family.Guid.ToString());
                MySqlParameter param = new MySqlParameter(DbConstant.TwoDImgCol, MySqlDbType.Blob);
                byte[] bytes = null;
                if (img != null)
                {
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    bytes = ms.ToArray();
                }
                param.Value = bytes;
                myCommand.Parameters.Add(param);
                if (myCommand.ExecuteNonQuery() != -1)
                {
                    if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                    {
                        db.Connection.Close();
                    }
                    return true;
                }
                else
                {
                    if ((db.Connection as MySqlConnection).State == ConnectionState.Open)
                    {
                        db.Connection.Close();
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Sets LargeImgSize and TwoDImgSize to -1 inside the caller's transaction. The image blobs
        /// and the row itself are left in place.
        /// </summary>
        public bool Remove(DbFamily family,DbTransaction tr)
        {
            try
            {
                db.ExecuteCommand("Update dbFamilies Set LargeImgSize = -1,TwoDImgSize=-1"
                + " Where GUID='" +
                   family.Guid.ToString() + "'", tr);
                return true;
            }
            catch (Exception ex) { throw ex; }
        }
    }
}
