/*
 * Stores family preview images as JPEG bytes in SQL Server tables keyed by the family Guid. Each
 * writer encodes a System.Drawing.Image to JPEG in memory, binds the bytes as a VarBinary
 * parameter and runs an INSERT or UPDATE on a SqlCommand made from the database's own connection;
 * a null image is written as a database null. Readers fetch the first matching row and decode its
 * bytes into a Bitmap. The large image lives in FamilyLargeCaptureImages, and the 2D image lives
 * in FamilyLargeCaptureImages2D or, when written through Add, in the Img2D column of the
 * large-image table.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using System.Data;
using System.IO;

namespace WeldeRex
{
    public class SqlserverFamilyImgTable:IFamilyImgTable
    {
        /// <summary>
        /// The SQL Server wrapper whose Connection creates every command here and whose ExecQuery
        /// and ExecuteCommand run the reads and the delete.
        /// </summary>
        SqlServerDatabase _database;

        public SqlserverFamilyImgTable(SqlServerDatabase db)
        {
            this._database =db;
        }

        public bool AddLargeImg(DbFamily family ,System.Drawing.Image img, DbTransaction tr)
        {           
            byte[] imgByte = null;            
            // With no image, imgByte stays null and a database null is passed as the Img
            // parameter value.
            if(img!=null)
            {
                MemoryStream ms = new MemoryStream();
                // Re-encoding as JPEG means these writers store JPEG bytes whatever format img
                // had, and the readers rely on Bitmap recognising them.
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                imgByte = ms.ToArray();
            }
            // Both casts assume a SQL Server provider: the connection must create SqlCommand
            // objects and tr must be a SqlTransaction or null, otherwise an InvalidCastException
            // is thrown before anything is written.
            using(SqlCommand cmd =(SqlCommand)this._database.Connection.CreateCommand())
            {
                cmd.Transaction = (SqlTransaction)tr;
                // Only the Guid is formatted into the text; the image travels as the @Img
                // parameter, so its bytes are never turned into SQL text.
                cmd.CommandText = string.Format("INSERT INTO FamilyLargeCaptureImages(Guid ,{1}) VALUES ('{0}',@{1});", family.Guid.ToString(), "Img");
                SqlParameter pa = new SqlParameter("Img", SqlDbType.VarBinary);
                pa.Value = (object)imgByte ?? DBNull.Value;
                cmd.Parameters.Add(pa);
                cmd.ExecuteNonQuery();
            }
            return true;
        }
        public bool Add2DImg(DbFamily family, System.Drawing.Image img, DbTransaction tr)
        {
            byte[] imgByte = null;
            if (img != null)
            {
                MemoryStream ms = new MemoryStream();
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                imgByte = ms.ToArray();
            }
            using (SqlCommand cmd = (SqlCommand)this._database.Connection.CreateCommand())
            {
                cmd.Transaction = (SqlTransaction)tr;
                // Same steps as AddLargeImg, but into FamilyLargeCaptureImages2D, the table that
                // Get2DImg and Update2DImg read and change.
                cmd.CommandText = string.Format("INSERT INTO FamilyLargeCaptureImages2D(Guid ,{1}) VALUES ('{0}',@{1});", family.Guid.ToString(), "Img");
                SqlParameter pa = new SqlParameter("Img", SqlDbType.VarBinary);
                pa.Value = (object)imgByte ?? DBNull.Value;
                cmd.Parameters.Add(pa);
                cmd.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// Writes both images into one row of FamilyLargeCaptureImages, the 2D one in its Img2D
        /// column. Either image can be null and is then stored as a database null. Get2DImg reads
        /// the separate 2D table, not this column.
        /// </summary>
        public bool Add(DbFamily family, System.Drawing.Image largeImg, Image twoDImg, DbTransaction tr)
        {
            byte[] imgByte = null;
            if (largeImg != null)
            {
                MemoryStream ms = new MemoryStream();
                largeImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                imgByte = ms.ToArray();
            }

            byte[] imgByte2D = null;
            if (twoDImg != null)
            {
                MemoryStream ms = new MemoryStream();
                twoDImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                imgByte2D = ms.ToArray();
            }

            using (SqlCommand cmd = (SqlCommand)this._database.Connection.CreateCommand())
            {
                cmd.Transaction = (SqlTransaction)tr;
                // {1} and {2} each appear twice, so the same text serves as both the column name
                // and the parameter name (@Img, @Img2D).
                cmd.CommandText = string.Format("INSERT INTO FamilyLargeCaptureImages(Guid ,{1}, {2}) VALUES ('{0}',@{1}, @{2});", family.Guid.ToString(), "Img", "Img2D");

                SqlParameter pa = new SqlParameter("Img", SqlDbType.VarBinary);
                pa.Value = (object)imgByte ?? DBNull.Value;
                cmd.Parameters.Add(pa);

                SqlParameter pa2 = new SqlParameter("Img2D", SqlDbType.VarBinary);
                pa2.Value = (object)imgByte2D ?? DBNull.Value;
                cmd.Parameters.Add(pa2);

                cmd.ExecuteNonQuery();
            }
            return true;
        }

        public Image GetLargeImg(DbFamily Family)
        {            
            System.Drawing.Image res = null;
            // Top 1 takes a single row when a Guid was inserted more than once; because there is
            // no ORDER BY, SQL Server decides which row that is.
            DataTable dtRes = this._database.ExecQuery(string.Format("select Top 1 Img from FamilyLargeCaptureImages where Guid ='{0}'", Family.Guid.ToString()));
            if (dtRes != null && dtRes.Rows.Count > 0)
            {
                // The column value is cast straight to byte[] and read through a MemoryStream;
                // with no table or no row the method returns null.
                res = new System.Drawing.Bitmap(new System.IO.MemoryStream((byte[])dtRes.Rows[0]["Img"]));
            }
            return res;
        }

        public Image Get2DImg(DbFamily Family)
        {
            System.Drawing.Image res = null;
            DataTable dtRes = this._database.ExecQuery(string.Format("select Top 1 Img from FamilyLargeCaptureImages2D where Guid ='{0}'", Family.Guid.ToString()));
            if (dtRes != null && dtRes.Rows.Count > 0)
            {
                res = new System.Drawing.Bitmap(new System.IO.MemoryStream((byte[])dtRes.Rows[0]["Img"]));
            }
            return res;
        }

        /// <summary>
        /// 更新大图
        /// </summary>
        public bool UpdateLargeImg(DbFamily family, System.Drawing.Image img)
        {
            using (SqlCommand cmd = (SqlCommand)this._database.Connection.CreateCommand())
            {
                // No transaction is set on this command, so the update runs on its own.
                cmd.CommandText = string.Format("UPDATE FamilyLargeCaptureImages Set {0} =@{0} where Guid = '{1}'", "Img", family.Guid.ToString());
                SqlParameter pa = new SqlParameter("Img", SqlDbType.VarBinary);
                byte[] imgByte = null;
                if (img != null)
                {
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imgByte = ms.ToArray();
                }
                pa.Value = (object)imgByte ?? DBNull.Value;
                cmd.Parameters.Add(pa);
                // ExecuteNonQuery gives the number of rows changed, so a Guid with no row yields 0
                // and still returns true; only -1 leads to false.
                int res = cmd.ExecuteNonQuery();
                if (res != -1)
                {
                    return true;
                }
                return false;
            }
        }

        public bool UpdateSmallImg(DbFamily family, System.Drawing.Image img) 
        {
            using (SqlCommand cmd = (SqlCommand)this._database.Connection.CreateCommand())
            {
                // Changes FamilySmallCaptureImages, a table that no method here inserts into; when
                // no row exists for the Guid, nothing changes and true is still returned.
                cmd.CommandText = string.Format("UPDATE FamilySmallCaptureImages Set {0} =@{0} where Guid = '{1}'", "Img", family.Guid.ToString());
                SqlParameter pa = new SqlParameter("Img", SqlDbType.VarBinary);
                byte[] imgByte = null;
                if (img != null)
                {
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imgByte = ms.ToArray();
                }
                pa.Value = (object)imgByte ?? DBNull.Value;
                cmd.Parameters.Add(pa);
                int res = cmd.ExecuteNonQuery();
                if (res != -1)
                {
                    return true;
                }
                return false;
            }
        }

        public bool Update2DImg(DbFamily family, System.Drawing.Image img)
        {
            using (SqlCommand cmd = (SqlCommand)this._database.Connection.CreateCommand())
            {
                // Same steps as UpdateLargeImg against FamilyLargeCaptureImages2D, the table that
                // Add2DImg fills; the Img2D column written by Add is not touched.
                cmd.CommandText = string.Format("UPDATE FamilyLargeCaptureImages2D Set {0} =@{0} where Guid = '{1}'", "Img", family.Guid.ToString());
                SqlParameter pa = new SqlParameter("Img", SqlDbType.VarBinary);
                byte[] imgByte = null;
                if (img != null)
                {
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imgByte = ms.ToArray();
                }
                pa.Value = (object)imgByte ?? DBNull.Value;
                cmd.Parameters.Add(pa);
                int res = cmd.ExecuteNonQuery();
                if (res != -1)
                {
                    return true;
                }
                return false;
            }
        }

        public bool Remove(DbFamily family, DbTransaction tr)
        {
            try
            {
                // Deletes only from FamilyLargeCaptureImages, on tr; rows for the same Guid in
                // FamilyLargeCaptureImages2D are left in place.
                this._database.ExecuteCommand("Delete from FamilyLargeCaptureImages where Guid ='" + family.Guid.ToString() + "';",tr);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
