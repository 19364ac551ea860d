/*
 * Stores and reads objects in a MySQL table named tbl_object, using the connection and helpers of
 * a shared RelationDatabase. Writes build SQL text with String.Format, pass strings through
 * Escape, and send the picture as a JPEG blob parameter. Add runs on the caller's open connection
 * and transaction, while Update and ReDateByNow open the connection themselves when it is closed.
 * Each row-returning read opens the connection if closed, fills a DataTable through ExecQuery,
 * closes it again, then turns each row into a DbObject with one column mapping and hands it the
 * database through SetDatabase. Paged variants keep rows from start up to but not including end,
 * and each count method runs the same filter as a list method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MySql.Data.MySqlClient;

namespace LevelDatabase
{
    /// <summary>
    /// 操作MySql的通用对象表
    /// </summary>
    public class MySqlObjectTable : IObjectTable
    {
        /// <summary>
        /// Shared database whose dbCon every method here uses; it is also handed to each object
        /// added or built here through SetDatabase.
        /// </summary>
        RelationDatabase database;

        /// <summary>
        /// Only keeps the given database; nothing is opened or checked here, so a null db fails
        /// only at the first call that reads dbCon.
        /// </summary>
        public MySqlObjectTable(RelationDatabase db)
        {
            database = db;
        }

        /// <summary>
        /// MySqlHelper.EscapeString escapes quotes and backslashes so the text stays inside the
        /// single-quoted literals the commands build. Null comes back as null, and String.Format
        /// then writes it as empty text, so a null Name is stored as ''.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Inserts one row for dbObject under category and returns true once the insert has run; it
        /// never returns false, because a failure is rethrown instead. The command runs on
        /// database.dbCon without opening it, so the caller must already have that connection open
        /// with tr begun on it.
        /// </summary>
        public bool Add(DbCategory category, DbObject dbObject, DbTransaction tr)
        {
            bool success = false;

            byte[] imageData = null;

            // A missing picture leaves imageData null, which the blob parameter sends as NULL; the
            // readers turn that back into a null Image.
            if (dbObject.Image != null)
            {
                MemoryStream ms = new MemoryStream();

                // The picture is always re-encoded as JPEG whatever its source format, so an image
                // with transparency is stored without it.
                dbObject.Image.Save(ms, ImageFormat.Jpeg);

                imageData = ms.ToArray();
            }

            // The cast gives null when dbCon is not a MySqlConnection, and CreateCommand below
            // then throws, which reaches the catch and is rethrown.
            MySqlConnection cn = database.dbCon as MySqlConnection;

            try
            {
                using (MySqlCommand cmd = cn.CreateCommand())
                {
                    // tr is expected to be a MySqlTransaction begun on this same connection.
                    cmd.Transaction = tr as MySqlTransaction;

                    int limit = 0;

                    // objectlimit is written as 1 for true and 0 for false; the readers parse it
                    // back by running Convert.ToBoolean on the column's text.
                    if (dbObject.Limit)
                    {
                        limit = 1;
                    }
                    else
                    {
                        limit = 0;
                    }

                    //String.Format是string类的一个静态方法，它的第一个参数是格式控制串(Format control string
                    cmd.CommandText = String.Format("INSERT INTO tbl_object (name,image,category_id,objectlimit,ver,description,guid,date,eId1,eId2,tag1,tag2) VALUES ('{0}',@Blob,'{2}',{3},'{4}','{5}','{6}','{7}',{8},{9},'{10}','{11}')",
                        Escape(dbObject.Name), "@Blob", category.Guid.ToString(), limit, Escape(dbObject.Version), Escape(dbObject.Description), dbObject.Guid.ToString(), dbObject.Date.ToString("yyyy-MM-dd"), dbObject.ExData.Eid1, dbObject.ExData.Eid2, Escape(dbObject.ExData.Tag1), Escape(dbObject.ExData.Tag2));

                    // The command text keeps @Blob as a literal parameter name. The "@Blob" format
                    // argument only fills index 1, which the text never uses, so indexes 2 to 11
                    // line up with the columns. The date goes in as yyyy-MM-dd, so the time of day
                    // is dropped: an object dated in the afternoon keeps only its calendar day.
                    MySqlParameter blob = new MySqlParameter("@Blob", MySqlDbType.Blob);

                    blob.Value = imageData;

                    cmd.Parameters.Add(blob);

                    // Any error from here on reaches the catch before success is set, so true
                    // always means the row was written.
                    cmd.ExecuteNonQuery();

                    //给索引号赋值
                    dbObject.SetDatabase(database);
                }

                success = true;
            }
            catch (Exception e)
            {
                throw e;
            }

            return success;
        }

        /// <summary>
        /// 返回对象的数量
        /// </summary>
        /// <returns></returns>
        public int Count(Parent parent)
        {
            // Counts the objects whose category_id equals parent.Guid. It fetches only their guid
            // column and counts the rows on the client; a parent with no objects gives 0.
            if (database.dbCon.State == ConnectionState.Closed)
            {
                database.dbCon.Open();
            }

            DataTable dt = database.ExecQuery(String.Format("select guid from tbl_object where category_id ='{0}'", parent.Guid.ToString()));

            // The connection is closed right after the fill, whether or not this method opened it;
            // the filled DataTable stays readable after that.
            if (database.dbCon.State == ConnectionState.Open)
            {
                database.dbCon.Close();
            }

            return dt.Rows.Count;
        }

        /// <summary>
        /// Works like Count(parent) but over the whole table, so it equals the length of the list
        /// GetAll returns.
        /// </summary>
        public int Count()
        {
            if (database.dbCon.State == ConnectionState.Closed)
            {
                database.dbCon.Open();
            }

            DataTable dt = database.ExecQuery(String.Format("select guid from tbl_object"));

            if (database.dbCon.State == ConnectionState.Open)
            {
                database.dbCon.Close();
            }

            return dt.Rows.Count;
        }

        /// <summary>
        /// Rewrites name, category, limit, version, description, picture and the extra fields of
        /// the row whose guid is family.Guid, but leaves date untouched; ReDateByNow is what
        /// changes the date. It opens the connection if closed, runs without a transaction and
        /// closes the connection before returning.
        /// </summary>
        public bool Update(DbObject family)
        {
            int limit = 0;
            if (family.Limit == true)
                limit = 1;

            // As in Add, a connection that is not a MySqlConnection makes cn null, and the State
            // check then throws.
            MySqlConnection cn = database.dbCon as MySqlConnection;
            if (cn.State == ConnectionState.Closed)
                cn.Open();

            using (MySqlCommand cmd = cn.CreateCommand())
            {
                // "@Blob" only fills index 5, which the text skips, so {6} to {10} stay aligned
                // with their columns. category_id is taken from family.ParentId, so moving an
                // object means changing its parent id before calling this.
                cmd.CommandText = String.Format("UPDATE tbl_object SET name='{0}',category_id='{1}',objectlimit={2},ver='{3}',description='{4}',image=@Blob,eId1={6},eId2={7},tag1='{8}',tag2='{9}' WHERE guid='{10}'",
                    Escape(family.Name), family.ParentId.ToString(), limit, Escape(family.Version), Escape(family.Description), "@Blob", family.ExData.Eid1, family.ExData.Eid2, Escape(family.ExData.Tag1), Escape(family.ExData.Tag2), family.Guid.ToString());

                MySqlParameter blob = new MySqlParameter("@Blob", MySqlDbType.Blob);

                byte[] imageData = null;

                // A null Image writes NULL over any stored picture, so updating an object that has
                // no picture clears the column.
                if (family.Image != null)
                {
                    MemoryStream ms = new MemoryStream();

                    family.Image.Save(ms, ImageFormat.Jpeg);

                    imageData = ms.ToArray();
                }

                blob.Value = imageData;

                cmd.Parameters.Add(blob);

                // An UPDATE reports a row count, which is 0 when no row has that guid, so this
                // returns true even when nothing matched; false comes only from a result of -1.
                // The connection is closed first on both paths.
                if (cmd.ExecuteNonQuery() != -1)
                {
                    if (cn.State == ConnectionState.Open)
                        cn.Close();

                    return true;
                }
                else
                {
                    if (cn.State == ConnectionState.Open)
                        cn.Close();

                    return false;
                }
            }
        }

        /// <summary>
        /// Sets the row's date to today's calendar day as yyyy-MM-dd text, so two calls on the same
        /// day store the same value. family.Guid is formatted in its default form, the same text
        /// Add stores in the guid column.
        /// </summary>
        public void ReDateByNow(DbObject family)
        {
            string dateStr = DateTime.Now.ToString("yyyy-MM-dd");

            MySqlConnection cn = database.dbCon as MySqlConnection;
            if (cn.State == ConnectionState.Closed)
                cn.Open();

            using (MySqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE tbl_object SET date='{0}' WHERE guid='{1}'", dateStr, family.Guid);

                cmd.ExecuteNonQuery();
            }

            if (cn.State == ConnectionState.Open)
                cn.Close();
        }

        /// <summary>
        /// Looks up one object by guid. It returns null when the table is null or no row matches;
        /// otherwise it rebuilds the object from the first row.
        /// </summary>
        public DbObject this[Guid id]
        {
            get
            {
                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                DataTable dt = database.ExecQuery("select * from tbl_object where guid = '" + id.ToString() + "'");

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }

                // The rows are read after the connection is closed, which works because the
                // DataTable already holds all the values.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // A row whose image is NULL yields an object without a picture.
                    Image img = dt.Rows[0]["image"] == DBNull.Value ? null : new Bitmap(new MemoryStream((byte[])dt.Rows[0]["image"]));
                    // Name, version and description are trimmed of surrounding whitespace, while
                    // the tags below are taken as stored.
                    DbObject item = new DbObject(dt.Rows[0]["name"].ToString().Trim(), img, new Guid(dt.Rows[0]["guid"].ToString()));

                    // Convert.ToBoolean parses the column's text, so the value must read as "True"
                    // or "False" in any case; other text such as "1" throws.
                    item.Limit = Convert.ToBoolean(dt.Rows[0]["objectlimit"].ToString());
                    item.Version = dt.Rows[0]["ver"].ToString().Trim();
                    // The date column's text is parsed by Convert.ToDateTime under the current
                    // culture.
                    item.SetDate(Convert.ToDateTime(dt.Rows[0]["date"].ToString()));                
                    item.Description = dt.Rows[0]["description"].ToString().Trim();
                    // category_id must hold a parseable Guid; a NULL reads as empty text, and new
                    // Guid("") throws.
                    item.SetParentId(new Guid(dt.Rows[0]["category_id"].ToString()));

                    //启用数据库操作，由于有图像，使用数据库操作会引起异常
                    item.SetDatabase(database);

                    // A NULL eId1 reads as empty text and is skipped, leaving Eid1 at the value
                    // DbObject starts with. Any other text must parse as an Int32, or
                    // Convert.ToInt32 throws.
                    if (dt.Rows[0]["eId1"].ToString() != "")
                        item.ExData.Eid1 = Convert.ToInt32(dt.Rows[0]["eId1"].ToString());
                    if (dt.Rows[0]["eId2"].ToString() != "")
                        item.ExData.Eid2 = Convert.ToInt32(dt.Rows[0]["eId2"].ToString());
                    // A NULL tag becomes an empty string, because DBNull.ToString returns "".
                    item.ExData.Tag1 = dt.Rows[0]["tag1"].ToString();
                    item.ExData.Tag2 = dt.Rows[0]["tag2"].ToString();

                    return item;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the object from the first row whose name equals the escaped name, or null. When
        /// several objects share a name, only one of them comes back. A null name concatenates as
        /// empty text, so the query looks for name = ''.
        /// </summary>
        public DbObject this[string name]
        {
            get
            {
                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                DataTable dt = database.ExecQuery("select * from tbl_object where name = '" + Escape(name) + "'");

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Same row mapping as the guid lookup: a NULL image gives no picture, and
                    // other bytes are decoded into a Bitmap.
                    Image img = dt.Rows[0]["image"] == DBNull.Value ? null : new Bitmap(new MemoryStream((byte[])dt.Rows[0]["image"]));
                    DbObject item = new DbObject(dt.Rows[0]["name"].ToString().Trim(), img, new Guid(dt.Rows[0]["guid"].ToString()));

                    item.Limit = Convert.ToBoolean(dt.Rows[0]["objectlimit"].ToString());
                    item.Version = dt.Rows[0]["ver"].ToString().Trim();
                    item.SetDate(Convert.ToDateTime(dt.Rows[0]["date"].ToString()));
                    item.Description = dt.Rows[0]["description"].ToString().Trim();
                    item.SetParentId(new Guid(dt.Rows[0]["category_id"].ToString()));

                    //启用数据库操作，由于有图像，使用数据库操作会引起异常
                    item.SetDatabase(database);

                    if (dt.Rows[0]["eId1"].ToString() != "")
                        item.ExData.Eid1 = Convert.ToInt32(dt.Rows[0]["eId1"].ToString());
                    if (dt.Rows[0]["eId2"].ToString() != "")
                        item.ExData.Eid2 = Convert.ToInt32(dt.Rows[0]["eId2"].ToString());
                    item.ExData.Tag1 = dt.Rows[0]["tag1"].ToString();
                    item.ExData.Tag2 = dt.Rows[0]["tag2"].ToString();

                    return item;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns every object in parent's category. An empty category or a null table gives an
        /// empty list, never null, and any row that fails to convert throws to the caller.
        /// </summary>
        public List<DbObject> this[Parent parent]
        {
            get
            {
                List<DbObject> item = new List<DbObject>();

                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                DataTable dt = database.ExecQuery("select * from tbl_object where category_id = '" + parent.Guid.ToString() + "'");

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }


                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The MemoryStream stays undisposed beneath the Bitmap, because GDI+ needs
                        // a stream-built Bitmap's stream to remain open for as long as the Bitmap
                        // is used.
                        Image img = dt.Rows[i]["image"] == DBNull.Value ? null : new Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject family = new DbObject(dt.Rows[i]["name"].ToString().Trim(), img, new Guid(dt.Rows[i]["guid"].ToString()));

                        family.Limit = Convert.ToBoolean(dt.Rows[i]["objectlimit"].ToString());
                        family.Version = dt.Rows[i]["ver"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(dt.Rows[i]["date"].ToString()));
                        family.Description = dt.Rows[i]["description"].ToString().Trim();
                        family.SetParentId(new Guid(dt.Rows[i]["category_id"].ToString()));

                        //启用数据库操作，由于有图像，使用数据库操作会引起异常
                        family.SetDatabase(database);

                        if (dt.Rows[i]["eId1"].ToString() != "")
                            family.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eId1"].ToString());
                        if (dt.Rows[i]["eId2"].ToString() != "")
                            family.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eId2"].ToString());
                        family.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();

                        item.Add(family);
                    }
                }

                return item;
            }
        }

        /// <summary>
        /// Returns the whole table, and each row's picture is decoded into a Bitmap, so the time
        /// and memory this takes grow with the number of stored images.
        /// </summary>
        public List<DbObject> GetAll()
        {
            List<DbObject> item = new List<DbObject>();

            if (database.dbCon.State == ConnectionState.Closed)
            {
                database.dbCon.Open();
            }

            // The query has no WHERE or ORDER BY, so the rows come back in whatever order the
            // database returns them.
            DataTable dt = database.ExecQuery("select * from tbl_object");

            if (database.dbCon.State == ConnectionState.Open)
            {
                database.dbCon.Close();
            }


            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Image img = dt.Rows[i]["image"] == DBNull.Value ? null : new Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                    DbObject family = new DbObject(dt.Rows[i]["name"].ToString().Trim(), img, new Guid(dt.Rows[i]["guid"].ToString()));

                    family.Limit = Convert.ToBoolean(dt.Rows[i]["objectlimit"].ToString());
                    family.Version = dt.Rows[i]["ver"].ToString().Trim();
                    family.SetDate(Convert.ToDateTime(dt.Rows[i]["date"].ToString()));
                    family.Description = dt.Rows[i]["description"].ToString().Trim();
                    family.SetParentId(new Guid(dt.Rows[i]["category_id"].ToString()));

                    //启用数据库操作，由于有图像，使用数据库操作会引起异常
                    family.SetDatabase(database);

                    if (dt.Rows[i]["eId1"].ToString() != "")
                        family.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eId1"].ToString());
                    if (dt.Rows[i]["eId2"].ToString() != "")
                        family.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eId2"].ToString());
                    family.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                    family.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();

                    item.Add(family);
                }
            }

            return item;
        }

        /// <summary>
        /// Deletes the row with family.Guid through ExecuteCommand inside tr. True means only that
        /// the command ran without throwing, not that a row existed. On any exception the shared
        /// connection is closed if open, and false is returned.
        /// </summary>
        public bool Remove(DbObject family, DbTransaction tr)
        {
            try
            {
                database.ExecuteCommand("DELETE FROM tbl_object WHERE guid ='" + family.Guid.ToString() + "'", tr);

                return true;
            }
            catch
            {
                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }

                return false;
            }

        }

        /// <summary>
        /// Returns the same rows as this[parent], cut on the client to indexes from start up to but
        /// not including the smaller of end and the row count. With 25 rows, start 10 and end 20
        /// give rows 10 to 19; end 30 gives rows 10 to 24; start 25 or more gives an empty list. No
        /// ORDER BY is sent, so page edges depend on the order the database returns.
        /// </summary>
        public List<DbObject> this[Parent parent, int start, int end]
        {
            get
            {
                List<DbObject> item = new List<DbObject>();

                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                // The whole category, images included, is fetched on every page request before the
                // cut.
                DataTable dt = database.ExecQuery("select * from tbl_object where category_id = '" + parent.Guid.ToString() + "'");

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }


                if (dt != null)
                {
                    // A negative start reads dt.Rows[-1] and throws, and this indexer has no
                    // catch, so the exception reaches the caller.
                    for (int i = start; i < (dt.Rows.Count > end ? end : dt.Rows.Count); i++)
                    {
                        Image img = dt.Rows[i]["image"] == DBNull.Value ? null : new Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject family = new DbObject(dt.Rows[i]["name"].ToString().Trim(), img, new Guid(dt.Rows[i]["guid"].ToString()));

                        family.Limit = Convert.ToBoolean(dt.Rows[i]["objectlimit"].ToString());
                        family.Version = dt.Rows[i]["ver"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(dt.Rows[i]["date"].ToString().Trim()));
                        family.Description = dt.Rows[i]["description"].ToString().Trim();
                        family.SetParentId(new Guid(dt.Rows[i]["category_id"].ToString().Trim()));

                        //启用数据库操作，由于有图像，使用数据库操作会引起异常
                        family.SetDatabase(database);

                        if (dt.Rows[i]["eId1"].ToString() != "")
                            family.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eId1"].ToString());
                        if (dt.Rows[i]["eId2"].ToString() != "")
                            family.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eId2"].ToString());
                        family.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();

                        item.Add(family);
                    }
                }

                return item;
            }
        }

        /// <summary>
        /// 根据构件名称查询构件表
        /// </summary>
        /// <param name="familyName">查询条件-构件名称</param>
        /// <returns></returns>
        public List<DbObject> SearchFamily(string familyName, int start, int end)
        {
            // Any failure inside the try, including a row that fails to convert, is caught here.
            // The connection is closed and the objects built before the failure are returned, so
            // an error shows up as a short or empty list rather than an exception.
            List<DbObject> item = new List<DbObject>();

            try
            {
                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                // LIKE with % on both sides matches names that contain familyName anywhere. An
                // empty or null familyName becomes '%%' and matches every row whose name is not
                // NULL.
                DataTable dt = database.ExecQuery(String.Format(@"select * from tbl_object where name like '%{0}%' ", Escape(familyName)));

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }


                if (dt != null)
                {
                    // Same cut as the paged indexer: with 7 matches, start 5 and end 10 return
                    // only rows 5 and 6.
                    for (int i = start; i < (dt.Rows.Count > end ? end : dt.Rows.Count); i++)
                    {
                        Image img = dt.Rows[i]["image"] == DBNull.Value ? null : new Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject family = new DbObject(dt.Rows[i]["name"].ToString().Trim(), img, new Guid(dt.Rows[i]["guid"].ToString()));

                        family.Limit = Convert.ToBoolean(dt.Rows[i]["objectlimit"].ToString());
                        family.Version = dt.Rows[i]["ver"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(dt.Rows[i]["date"].ToString().Trim()));
                        family.Description = dt.Rows[i]["description"].ToString().Trim();
                        family.SetParentId(new Guid(dt.Rows[i]["category_id"].ToString().Trim()));

                        //启用数据库操作，由于有图像，使用数据库操作会引起异常
                        family.SetDatabase(database);

                        if (dt.Rows[i]["eId1"].ToString() != "")
                            family.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eId1"].ToString());
                        if (dt.Rows[i]["eId2"].ToString() != "")
                            family.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eId2"].ToString());
                        family.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();

                        item.Add(family);
                    }
                }
            }
            catch
            {
                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }
            }

            return item;
        }

        /// <summary>
        /// Unpaged form of the name search. It uses the same LIKE filter, and failures are
        /// swallowed the same way, returning whatever was built before the error.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName)
        {
            List<DbObject> item = new List<DbObject>();

            try
            {
                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                DataTable dt = database.ExecQuery(String.Format(@"select * from tbl_object where name like '%{0}%' ", Escape(familyName)));

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }


                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Image img = dt.Rows[i]["image"] == DBNull.Value ? null : new Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject family = new DbObject(dt.Rows[i]["name"].ToString().Trim(), img, new Guid(dt.Rows[i]["guid"].ToString().Trim()));

                        family.Limit = Convert.ToBoolean(dt.Rows[i]["objectlimit"].ToString());
                        family.Version = dt.Rows[i]["ver"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(dt.Rows[i]["date"].ToString()));
                        family.Description = dt.Rows[i]["description"].ToString().Trim();
                        family.SetParentId(new Guid(dt.Rows[i]["category_id"].ToString().Trim()));

                        //启用数据库操作，由于有图像，使用数据库操作会引起异常
                        family.SetDatabase(database);

                        if (dt.Rows[i]["eId1"].ToString() != "")
                            family.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eId1"].ToString());
                        if (dt.Rows[i]["eId2"].ToString() != "")
                            family.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eId2"].ToString());
                        family.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();

                        item.Add(family);
                    }
                }
            }
            catch
            {
                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }
            }

            return item;
        }

        /// <summary>
        /// Counts the matches of the same LIKE filter the name searches use, giving the total for
        /// paging through SearchFamily(familyName, start, end). Any failure gives 0.
        /// </summary>
        public int SearchFamilyCount(string familyName)
        {
            List<DbObject> item = new List<DbObject>();

            int count = 0;

            try
            {
                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                DataTable dt = database.ExecQuery(String.Format(@"select * from tbl_object where name like '%{0}%' ", Escape(familyName)));

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }


                if (dt != null)
                {
                    // A null table leaves count at 0.
                    count = dt.Rows.Count;
                }
            }
            catch
            {
                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }
            }

            return count;
        }

        /// <summary>
        /// Paged search on the date column. Both days are sent as yyyy-MM-dd text, so the times in
        /// startTime and endTime are dropped: a start at 18:00 still includes its whole day. Both
        /// ends are inclusive when the column holds whole days, as Add and ReDateByNow write.
        /// Failures are swallowed as in the name search.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime, int start, int end)
        {
            List<DbObject> item = new List<DbObject>();

            try
            {
                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                // The comparison is made on the day strings passed in, so a startTime later than
                // endTime matches no rows and yields an empty list.
                DataTable dt = database.ExecQuery(String.Format(@"select * from tbl_object where date>='{0}' and date<='{1}'",
                    startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd")));

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }


                if (dt != null)
                {
                    // Rows from start up to but not including the smaller of end and the match
                    // count; with 3 matches, start 0 and end 10 return all 3.
                    for (int i = start; i < (dt.Rows.Count > end ? end : dt.Rows.Count); i++)
                    {
                        Image img = dt.Rows[i]["image"] == DBNull.Value ? null : new Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject family = new DbObject(dt.Rows[i]["name"].ToString().Trim(), img, new Guid(dt.Rows[i]["guid"].ToString()));

                        family.Limit = Convert.ToBoolean(dt.Rows[i]["objectlimit"].ToString());
                        family.Version = dt.Rows[i]["ver"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(dt.Rows[i]["date"].ToString().Trim()));
                        family.Description = dt.Rows[i]["description"].ToString().Trim();
                        family.SetParentId(new Guid(dt.Rows[i]["category_id"].ToString().Trim()));

                        //启用数据库操作，由于有图像，使用数据库操作会引起异常
                        family.SetDatabase(database);

                        if (dt.Rows[i]["eId1"].ToString() != "")
                            family.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eId1"].ToString());
                        if (dt.Rows[i]["eId2"].ToString() != "")
                            family.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eId2"].ToString());
                        family.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();

                        item.Add(family);
                    }
                }
            }
            catch
            {
                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }
            }

            return item;
        }

        /// <summary>
        /// Unpaged form of the date-range search, with the same inclusive day bounds and the same
        /// swallowing of failures.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime)
        {
            List<DbObject> item = new List<DbObject>();

            try
            {
                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                DataTable dt = database.ExecQuery(String.Format(@"select * from tbl_object where date>='{0}' and date<='{1}'",
                    startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd")));

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }


                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Image img = dt.Rows[i]["image"] == DBNull.Value ? null : new Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject family = new DbObject(dt.Rows[i]["name"].ToString().Trim(), img, new Guid(dt.Rows[i]["guid"].ToString().Trim()));

                        family.Limit = Convert.ToBoolean(dt.Rows[i]["objectlimit"].ToString());
                        family.Version = dt.Rows[i]["ver"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(dt.Rows[i]["date"].ToString()));
                        family.Description = dt.Rows[i]["description"].ToString().Trim();
                        family.SetParentId(new Guid(dt.Rows[i]["category_id"].ToString().Trim()));

                        //启用数据库操作，由于有图像，使用数据库操作会引起异常
                        family.SetDatabase(database);

                        if (dt.Rows[i]["eId1"].ToString() != "")
                            family.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eId1"].ToString());
                        if (dt.Rows[i]["eId2"].ToString() != "")
                            family.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eId2"].ToString());
                        family.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();

                        item.Add(family);
                    }
                }
            }
            catch
            {
                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }
            }

            return item;
        }

        /// <summary>
        /// Counts the rows in the same inclusive day range the date searches use, for paging
        /// through SearchFamily(startTime, endTime, start, end). Any failure gives 0.
        /// </summary>
        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            List<DbObject> item = new List<DbObject>();

            int count = 0;

            try
            {
                if (database.dbCon.State == ConnectionState.Closed)
                {
                    database.dbCon.Open();
                }

                DataTable dt = database.ExecQuery(String.Format(@"select * from tbl_object where date>='{0}' and date<='{1}'",
                    startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd")));

                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }


                if (dt != null)
                {
                    count = dt.Rows.Count;
                }
            }
            catch
            {
                if (database.dbCon.State == ConnectionState.Open)
                {
                    database.dbCon.Close();
                }
            }

            return count;
        }
    }
}
