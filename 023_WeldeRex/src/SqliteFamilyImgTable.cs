/*
 * Keeps JPEG-encoded images for each family in the FamilyImg table, keyed by the family GUID, with
 * LargeImg, TwoDImg and SmallImg columns. The Add methods insert rows under a caller's
 * transaction, the Update methods rewrite one column outside any transaction, and the Get methods
 * decode a stored column back into a Bitmap. Byte arrays are bound through SQLite parameter
 * objects created by reflection from the Sqlite assembly of the shared SqliteDatabase, while the
 * GUID is written into the SQL text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace WeldeRex
{
    public class SqliteFamilyImgTable : IFamilyImgTable
    {
        private SqliteDatabase sqliteDb;
        public SqliteFamilyImgTable(SqliteDatabase db)
        {
            sqliteDb = db;
        }
        /// <summary>
        /// Inserts a new row that holds only LargeImg. Calling this and Add2DImg for one family
        /// gives two rows with the same GUID unless the schema rejects it, and Get2DImg filters on
        /// a non-null TwoDImg to find the right one.
        /// </summary>
        public bool AddLargeImg(DbFamily family, Image img, System.Data.Common.DbTransaction tr)
        {
            byte[] buffer = null;
            // A null image leaves buffer null, and that null is bound as the column value.
            if (img != null)
            {
                MemoryStream memoryStream = new MemoryStream();
                // Images are re-encoded as JPEG whatever their source format, so the decoded
                // pixels can differ from the original.
                img.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                buffer = memoryStream.ToArray();
            }
            using (System.Data.Common.DbCommand command = this.sqliteDb.Connection.CreateCommand())
            {
                // tr comes from the caller, who decides when the insert is committed.
                command.Transaction = tr;
                command.CommandText = string.Format("insert into FamilyImg"
                    + @" (GUID,LargeImg) values ('{0}',@LargeImg)", family.Guid.ToString(), "@LargeImg");
                Object param = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                    , true, BindingFlags.CreateInstance
                    , null
                    , new Object[] { "@LargeImg", buffer }, null, new Object[] { });
                command.Parameters.Add(param);
                command.ExecuteNonQuery();
            }
            return true;
        }
        /// <summary>
        /// Mirrors AddLargeImg for the TwoDImg column and inserts its own separate row.
        /// </summary>
        public bool Add2DImg(DbFamily family, Image img, System.Data.Common.DbTransaction tr)
        {
            byte[] buffer = null;
            if (img != null)
            {
                MemoryStream memoryStream = new MemoryStream();
                img.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                buffer = memoryStream.ToArray();
            }
            using (System.Data.Common.DbCommand command = this.sqliteDb.Connection.CreateCommand())
            {
                command.Transaction = tr;
                command.CommandText = string.Format("insert into FamilyImg"
                    + @" (GUID,TwoDImg) values ('{0}',@TwoDImg)", family.Guid.ToString(), "@TwoDImg");
                Object param = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                    , true, BindingFlags.CreateInstance
                    , null
                    , new Object[] { "@TwoDImg", buffer }, null, new Object[] { });
                command.Parameters.Add(param);
                command.ExecuteNonQuery();
            }
            return true;
        }
        /// <summary>
        /// Writes both images into one row, so a family added this way has a single FamilyImg row
        /// for both Get methods.
        /// </summary>
        public bool Add(DbFamily family, Image largeImg, Image twoDImg, System.Data.Common.DbTransaction tr)
        {
            byte[] largeBuffer = null;
            if (largeImg != null)
            {
                MemoryStream memoryStream = new MemoryStream();
                largeImg.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                largeBuffer = memoryStream.ToArray();
            }
            byte[] twoDBuffer = null;
            if (twoDImg != null)
            {
                MemoryStream memoryStream = new MemoryStream();
                twoDImg.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                twoDBuffer = memoryStream.ToArray();
            }
            using (System.Data.Common.DbCommand command = sqliteDb.Connection.CreateCommand())
            {
                command.Transaction = tr;
                // The GUID is placed in the text as '{0}'; the two parameter-name arguments match
                // no placeholder, and only the parameters carry the bytes.
                command.CommandText = string.Format("insert into FamilyImg"
                    + @" (GUID,LargeImg,TwoDImg) values ('{0}',@LargeImg,@TwoDImg)", family.Guid.ToString(), "@LargeImg", "@TwoDImg");
                Object param1 = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                    , true, BindingFlags.CreateInstance
                    , null
                    , new Object[] { "@LargeImg", largeBuffer }, null, new Object[] { });
                command.Parameters.Add(param1);
                Object param2 = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                    , true, BindingFlags.CreateInstance
                    , null
                    , new Object[] { "@TwoDImg", twoDBuffer }, null, new Object[] { });
                command.Parameters.Add(param2);
                command.ExecuteNonQuery();
            }
            return true;
        }
        public Image GetLargeImg(DbFamily Family)
        {
            Image retImg = null;
            // No null filter is applied, so the first row for the GUID is read even when its
            // LargeImg is null.
            System.Data.DataTable dt = sqliteDb.ExecQuery(string.Format("select LargeImg from FamilyImg where GUID='{0}'"
                , Family.Guid.ToString()));
            if (dt != null && dt.Rows.Count > 0)
            {
                // Any failure, such as a null column failing the byte[] cast or bytes that are not
                // a valid image, gives null, the same result as when no row exists.
                try
                {
                    // The MemoryStream is left open because a Bitmap built from a stream needs
                    // that stream for its whole lifetime.
                    retImg = new Bitmap(new MemoryStream((byte[])dt.Rows[0]["LargeImg"]));
                }
                catch
                {
                    return null;
                }

            }
            return retImg;
        }
        public Image Get2DImg(DbFamily Family)
        {
            Image retImg = null;
            // Filtering out a null TwoDImg picks the row that carries the 2D image when a
            // large-image row for the same GUID also exists.
            System.Data.DataTable dt = sqliteDb.ExecQuery(string.Format("select TwoDImg from FamilyImg where GUID='{0}' and TwoDImg is not null"
                , Family.Guid.ToString()));
            if (dt != null && dt.Rows.Count > 0)
            {
                try
                {
                    retImg = new Bitmap(new MemoryStream((byte[])dt.Rows[0]["TwoDImg"]));
                }
                catch
                {
                    return null;
                }
            }
            return retImg;
        }
        /// <summary>
        /// Runs without a transaction and rewrites LargeImg on every row with this GUID.
        /// </summary>
        public bool UpdateLargeImg(DbFamily family, Image img)
        {
            using (System.Data.Common.DbCommand command = this.sqliteDb.Connection.CreateCommand())
            {
                // {1} selects the GUID; the first argument is not used by the format string.
                command.CommandText = string.Format("update FamilyImg set LargeImg=@LargeImg where GUID='{1}'", "@LargeImg", family.Guid.ToString());
                byte[] buffer = null;
                // Whether bytes are written depends on img; when img is null the column is set
                // to null.
                if (img != null)
                {
                    MemoryStream memoryStream = new MemoryStream();
                    img.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    buffer = memoryStream.ToArray();
                }
                Object param = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                    , true, BindingFlags.CreateInstance
                    , null
                    , new Object[] { "@LargeImg", buffer }, null, new Object[] { });
                command.Parameters.Add(param);
                // ExecuteNonQuery returns the number of affected rows, so an update that matches
                // no row gives 0 and still returns true.
                if (command.ExecuteNonQuery() != -1)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Follows the same steps as UpdateLargeImg but targets SmallImg, a column that no Add
        /// method in this class fills.
        /// </summary>
        public bool UpdateSmallImg(DbFamily family, Image img)
        {
            using (System.Data.Common.DbCommand command = this.sqliteDb.Connection.CreateCommand())
            {
                command.CommandText = string.Format("update FamilyImg set SmallImg=@SmallImg where GUID='{1}'", "@SmallImg", family.Guid.ToString());
                byte[] buffer = null;
                if (img != null)
                {
                    MemoryStream memoryStream = new MemoryStream();
                    img.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    buffer = memoryStream.ToArray();
                }
                Object param = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                    , true, BindingFlags.CreateInstance
                    , null
                    , new Object[] { "@SmallImg", buffer }, null, new Object[] { });
                command.Parameters.Add(param);
                if (command.ExecuteNonQuery() != -1)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Follows the same steps as UpdateLargeImg for the TwoDImg column, and also returns true
        /// when no row matches.
        /// </summary>
        public bool Update2DImg(DbFamily family, Image img)
        {
            using (System.Data.Common.DbCommand command = this.sqliteDb.Connection.CreateCommand())
            {
                command.CommandText = string.Format("update FamilyImg set TwoDImg=@TwoDImg where GUID='{1}'", "@TwoDImg", family.Guid.ToString());
                byte[] buffer = null;
                if (img != null)
                {
                    MemoryStream memoryStream = new MemoryStream();
                    img.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    buffer = memoryStream.ToArray();
                }
                Object param = sqliteDb.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter
                    , true, BindingFlags.CreateInstance
                    , null
                    , new Object[] { "@TwoDImg", buffer }, null, new Object[] { });
                command.Parameters.Add(param);
                if (command.ExecuteNonQuery() != -1)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Deletes every FamilyImg row for the GUID, including the separate rows left by
        /// AddLargeImg and Add2DImg, inside the caller's transaction. Errors are rethrown, so it
        /// never returns false.
        /// </summary>
        public bool Remove(DbFamily family, System.Data.Common.DbTransaction tr)
        {
            try
            {
                sqliteDb.ExecuteCommand("Delete from FamilyImg where GUID='" + family.Guid.ToString() + "';", tr);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
