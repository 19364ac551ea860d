/*
 * Maps DbObject instances to rows of the SQLite table T_QXK and back, using the SqliteDatabase it
 * is given for connections, commands, queries and transactions. The write methods (Add, Update,
 * ReDateByNow, Remove) build SQL text with most values spliced in. Only the JPEG image bytes, and
 * the date on insert, go in as driver parameters, and those parameters are created by reflection.
 * Every read path runs a SELECT and turns each returned row into a DbObject with the same column
 * mapping, decoding the image, parsing the Guid columns and attaching the shared database. Paged
 * reads turn a start/end pair into LIMIT end-start OFFSET start, and the count methods load the
 * matching rows and return how many came back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;


namespace LevelDatabase
{
    /// <summary>
    /// Implements IObjectTable over one SqliteDatabase. Objects handed out or inserted are bound
    /// back to that same database through SetDatabase.
    /// </summary>
    public class SqliteObjectTable : IObjectTable
    {
        /// <summary>
        /// Shared database wrapper. Its dbCon is used to create commands directly, and its
        /// ExecQuery, ExecuteCommand and StartTransaction helpers are used for the other
        /// statements.
        /// </summary>
        private SqliteDatabase db;

        public SqliteObjectTable(SqliteDatabase db)
        {
            this.db = db;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; for example
        /// it's becomes it''s. Null stays null, and string.Format writes null as an empty string,
        /// so a null field is stored as ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts one row for dbObject under category, inside the caller's transaction tr.
        /// Failures reach the caller as exceptions. On success the object is bound to this
        /// database.
        /// </summary>
        public bool Add(DbCategory category, DbObject dbObject, DbTransaction tr)
        {
            bool res = false;
            // The image is stored as JPEG bytes; a null Image leaves the parameter null so the
            // column is stored as NULL, which the readers map back to a null image.
            byte[] image = null;
            if (dbObject.Image != null)
            {
                MemoryStream mema = new MemoryStream();
                dbObject.Image.Save(mema, ImageFormat.Jpeg);
                image = mema.ToArray();
            }
            try
            {
                using (DbCommand cmd = db.dbCon.CreateCommand())
                {
                    cmd.Transaction = tr;
                    // The boolean Limit flag is written as the integer 1 or 0.
                    int Limit = 0;
                    if (dbObject.Limit)
                    {
                        Limit = 1;
                    }
                    else
                    {
                        Limit = 0;
                    }
                    // Placeholder order is not positional: the Date column takes {7} (the literal
                    // @Date parameter name) and the Guid column takes {6} (the object's Guid).
                    // Image and Date are left unquoted so SQLite sees them as parameter names.
                    // ParentId is set from the category's Guid, and Guids use the default
                    // hyphenated text form that the lookups compare against.
                    cmd.CommandText = string.Format(@"INSERT INTO T_QXK(Name, Image, ParentId, Limit, Version, Description, Date, Guid, Eid1, Eid2, Tag1, Tag2)VALUES('{0}', {1},'{2}', {3}, '{4}', '{5}',{7}, '{6}', '{8}', '{9}', '{10}', '{11}')",
                                       EscapeSql(dbObject.Name), "@Image", category.Guid.ToString(),
                                       Limit, EscapeSql(dbObject.Version),
                                       EscapeSql(dbObject.Description), dbObject.Guid.ToString(), "@Date",
                                       dbObject.ExData.Eid1, dbObject.ExData.Eid2, EscapeSql(dbObject.ExData.Tag1), EscapeSql(dbObject.ExData.Tag2));
                    // Builds the driver's parameter type, named by SqliteDatabase.SQLiteParameter,
                    // through reflection with a (name, value) constructor so the image bytes bind
                    // to @Image as a blob.
                    object sqlimage = db.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@Image", image }, null, null);
                    cmd.Parameters.Add(sqlimage);
                    // Binds dbObject.Date to @Date as a typed value rather than as formatted text.
                    object sqldate = db.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@Date", dbObject.Date }, null, null);
                    cmd.Parameters.Add(sqldate);
                    cmd.ExecuteNonQuery();
                    // The object is bound to the database only after the insert has run without
                    // throwing.
                    dbObject.SetDatabase(db);
                }
                res = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Loads every row under the parent and returns the row count, so the cost grows with the
        /// number of children.
        /// </summary>
        public int Count(Parent parent)
        {
            return db.ExecQuery(string.Format("SELECT * FROM T_QXK WHERE ParentId = '{0}' ", parent.Guid.ToString())).Rows.Count;
        }

        /// <summary>
        /// Counts the whole table by loading all of its rows.
        /// </summary>
        public int Count()
        {
            return db.ExecQuery(string.Format("SELECT * FROM T_QXK ")).Rows.Count;
        }

        /// <summary>
        /// Rewrites name, parent, Limit, version, description, image and the Eid/Tag fields of the
        /// row whose Guid matches. Date and Guid are left as they are; ReDateByNow touches Date
        /// separately. The command runs without a transaction.
        /// </summary>
        public bool Update(DbObject family)
        {
            int Limit = 0;

            // Limit stays 0 unless the flag is set, matching the 1/0 encoding used by Add.
            if (family.Limit)
            {
                Limit = 1;
            }


            using (DbCommand sp1 = db.dbCon.CreateCommand())
            {
                // Image is bound through the literal @Image parameter below. All other values are
                // spliced in as text, with the string fields passed through EscapeSql.
                sp1.CommandText = string.Format
                    (@"UPDATE T_QXK SET Name = '{0}', 
                        ParentId = '{1}', 
                        Limit = {2},Version = '{3}',
                        Description = '{4}', 
                        Image = @Image,
                        Eid1 = '{6}', 
                        Eid2 = '{7}', 
                        Tag1 = '{8}', 
                        Tag2 = '{9}' 
                        WHERE Guid = '{10}'",
                        EscapeSql(family.Name),
                        family.ParentId.ToString(),
                        Limit,
                        EscapeSql(family.Version),
                        EscapeSql(family.Description),
                        "@Image",
                        family.ExData.Eid1, family.ExData.Eid2, EscapeSql(family.ExData.Tag1), EscapeSql(family.ExData.Tag2),
                        family.Guid.ToString());
                // Same JPEG encoding as Add, so a null Image clears the stored image to NULL.
                byte[] image = null;
                if (family.Image != null)
                {
                    MemoryStream mema = new MemoryStream();
                    family.Image.Save(mema, ImageFormat.Jpeg);
                    image = mema.ToArray();
                }
                object sqlimage = db.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { "@Image", image }, null, null);
                sp1.Parameters.Add(sqlimage);
                // Only a result of -1 is treated as failure, so an update that matches zero rows
                // still returns true.
                if (sp1.ExecuteNonQuery() != -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Stamps the row with the current local time as text in yyyy-MM-dd HH:mm:ss form. The
        /// SQLite date() function used by the date searches can read this form, and that function
        /// keeps only the day.
        /// </summary>
        public void ReDateByNow(DbObject family)
        {
            string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            using (DbCommand sp1 = db.dbCon.CreateCommand())
            {

                // Matches by the object's Guid text; if no row matches, nothing changes and no
                // error is raised.
                sp1.CommandText = string.Format(@"UPDATE T_QXK SET Date = '{0}' WHERE Guid = '{1}' ", date, family.Guid.ToString());
                sp1.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Fetches the object with the given Guid, or null when no row matches.
        /// </summary>
        public DbObject this[Guid id]
        {
            get
            {
                // Guid.ToString() gives the same default hyphenated form that Add writes, so plain
                // text equality finds the row.
                DataTable ele = db.ExecQuery("SELECT * FROM T_QXK WHERE Guid = " + "'" + id.ToString() + "'" + " ;");
                if (ele != null && ele.Rows.Count > 0)
                {
                    // A NULL Image column gives a null image. Otherwise the bytes are decoded
                    // through a MemoryStream that is left open, which a Bitmap built from a stream
                    // needs for as long as it lives.
                    Image image = Convert.IsDBNull(ele.Rows[0]["Image"]) ? null : new Bitmap(new MemoryStream((byte[])ele.Rows[0]["Image"]));
                    // Name is trimmed of surrounding whitespace before it is used to build the
                    // object. Version and Description are trimmed the same way below.
                    DbObject dbfamily = new DbObject(ele.Rows[0]["Name"].ToString().Trim(), image, new Guid(ele.Rows[0]["Guid"].ToString()));
                    dbfamily.Limit = Convert.ToBoolean(ele.Rows[0]["Limit"].ToString());
                    dbfamily.Version = ele.Rows[0]["Version"].ToString().Trim();
                    // Date is parsed with the current culture from the column's text form.
                    dbfamily.SetDate(Convert.ToDateTime(ele.Rows[0]["Date"].ToString()));
                    dbfamily.Description = ele.Rows[0]["Description"].ToString().Trim();
                    // ParentId must hold valid Guid text; an empty or malformed value throws here,
                    // and the indexers let that exception reach the caller.
                    dbfamily.SetParentId(new Guid(ele.Rows[0]["ParentId"].ToString()));
                    dbfamily.SetDatabase(db);
                    // A NULL or empty Eid column turns into an empty string, so the assignment is
                    // skipped and ExData keeps whatever Eid1 value DbObject starts with.
                    if (ele.Rows[0]["Eid1"].ToString() != "")
                    {
                        dbfamily.ExData.Eid1 = System.Convert.ToInt32(ele.Rows[0]["Eid1"].ToString());
                    }
                    if (ele.Rows[0]["Eid2"].ToString() != "")
                    {
                        dbfamily.ExData.Eid2 = System.Convert.ToInt32(ele.Rows[0]["Eid2"].ToString());
                    }
                    // Tags are copied untrimmed; a NULL column becomes an empty string.
                    dbfamily.ExData.Tag1 = ele.Rows[0]["Tag1"].ToString();
                    dbfamily.ExData.Tag2 = ele.Rows[0]["Tag2"].ToString();

                    return dbfamily;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match. With duplicate names only the first row the query
        /// returns is used, and no ORDER BY fixes which one that is. Returns null when no row has
        /// that name.
        /// </summary>
        public DbObject this[string name]
        {
            get
            {
                // The name is escaped so embedded quotes still match, for example it's is sent as
                // it''s.
                DataTable ele = db.ExecQuery("SELECT * FROM T_QXK WHERE Name = " + "'" + EscapeSql(name) + "'" + " ;");
                if (ele != null && ele.Rows.Count > 0)
                {
                    Image image = Convert.IsDBNull(ele.Rows[0]["Image"]) ? null : new Bitmap(new MemoryStream((byte[])ele.Rows[0]["Image"]));
                    DbObject dbfamily = new DbObject(ele.Rows[0]["Name"].ToString().Trim(), image, new Guid(ele.Rows[0]["Guid"].ToString()));
                    dbfamily.Limit = Convert.ToBoolean(ele.Rows[0]["Limit"].ToString());
                    dbfamily.Version = ele.Rows[0]["Version"].ToString().Trim();
                    dbfamily.SetDate(Convert.ToDateTime(ele.Rows[0]["Date"].ToString()));
                    dbfamily.Description = ele.Rows[0]["Description"].ToString().Trim();
                    dbfamily.SetParentId(new Guid(ele.Rows[0]["ParentId"].ToString()));
                    dbfamily.SetDatabase(db);
                    if (ele.Rows[0]["Eid1"].ToString() != "")
                    {
                        dbfamily.ExData.Eid1 = System.Convert.ToInt32(ele.Rows[0]["Eid1"].ToString());
                    }
                    if (ele.Rows[0]["Eid2"].ToString() != "")
                    {
                        dbfamily.ExData.Eid2 = System.Convert.ToInt32(ele.Rows[0]["Eid2"].ToString());
                    }
                    dbfamily.ExData.Tag1 = ele.Rows[0]["Tag1"].ToString();
                    dbfamily.ExData.Tag2 = ele.Rows[0]["Tag2"].ToString();
                    return dbfamily;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns every object whose ParentId equals the parent's Guid, in whatever order SQLite
        /// scans them, and an empty list when there are none.
        /// </summary>
        public List<DbObject> this[Parent parent]
        {
            get
            {
                List<DbObject> dbfamilys = new List<DbObject>();
                // Unlike the two single-object indexers, this one returns an empty list rather
                // than null when nothing matches.
                DataTable ele = db.ExecQuery("SELECT * FROM T_QXK WHERE ParentId = " + "'" + parent.Guid.ToString() + "'" + " ;");
                if (ele != null)
                {
                    for (int i = 0; i < ele.Rows.Count; i++)
                    {
                        Image image = Convert.IsDBNull(ele.Rows[i]["Image"]) ? null : new Bitmap(new MemoryStream((byte[])ele.Rows[i]["Image"]));
                        DbObject dbfamily = new DbObject(ele.Rows[i]["Name"].ToString().Trim(), image, new Guid(ele.Rows[i]["Guid"].ToString()));
                        dbfamily.Limit = Convert.ToBoolean(ele.Rows[i]["Limit"].ToString());
                        dbfamily.Version = ele.Rows[i]["Version"].ToString().Trim();
                        dbfamily.SetDate(Convert.ToDateTime(ele.Rows[i]["Date"].ToString()));
                        dbfamily.Description = ele.Rows[i]["Description"].ToString().Trim();
                        dbfamily.SetParentId(new Guid(ele.Rows[i]["ParentId"].ToString()));
                        dbfamily.SetDatabase(db);

                        if (ele.Rows[i]["Eid1"].ToString() != "")
                        {
                            dbfamily.ExData.Eid1 = System.Convert.ToInt32(ele.Rows[i]["Eid1"].ToString());
                        }
                        if (ele.Rows[i]["Eid2"].ToString() != "")
                        {
                            dbfamily.ExData.Eid2 = System.Convert.ToInt32(ele.Rows[i]["Eid2"].ToString());
                        }
                        dbfamily.ExData.Tag1 = ele.Rows[i]["Tag1"].ToString();
                        dbfamily.ExData.Tag2 = ele.Rows[i]["Tag2"].ToString();

                        dbfamilys.Add(dbfamily);
                    }

                }
                return dbfamilys;
            }
        }

        /// <summary>
        /// Paged form of the parent indexer. start is the zero-based first row and end is
        /// exclusive.
        /// </summary>
        public List<DbObject> this[Parent parent, int start, int end]{
            get
            {
                List<DbObject> dbfamilys = new List<DbObject>();
                // For example start = 10 and end = 30 gives limit 20 offset 10, that is rows 10 to
                // 29. If end is less than start the limit is negative, which SQLite reads as no
                // upper bound. Without an ORDER BY, page boundaries follow SQLite's scan order.
                DataTable ele = db.ExecQuery("SELECT * FROM T_QXK WHERE ParentId = " + "'" + parent.Guid.ToString() + "'" + " limit " + (end - start).ToString() + " offset " + start.ToString());
                if (ele != null)
                {
                    for (int i = 0; i < ele.Rows.Count; i++)
                    {
                        Image image = Convert.IsDBNull(ele.Rows[i]["Image"]) ? null : new Bitmap(new MemoryStream((byte[])ele.Rows[i]["Image"]));
                        DbObject dbfamily = new DbObject(ele.Rows[i]["Name"].ToString().Trim(), image, new Guid(ele.Rows[i]["Guid"].ToString()));
                        dbfamily.Limit = Convert.ToBoolean(ele.Rows[i]["Limit"].ToString());
                        dbfamily.Version = ele.Rows[i]["Version"].ToString().Trim();
                        dbfamily.SetDate(Convert.ToDateTime(ele.Rows[i]["Date"].ToString()));
                        dbfamily.Description = ele.Rows[i]["Description"].ToString().Trim();
                        dbfamily.SetParentId(new Guid(ele.Rows[i]["ParentId"].ToString()));
                        dbfamily.SetDatabase(db);
                        if (ele.Rows[i]["Eid1"].ToString() != "")
                        {
                            dbfamily.ExData.Eid1 = System.Convert.ToInt32(ele.Rows[i]["Eid1"].ToString());
                        }
                        if (ele.Rows[i]["Eid2"].ToString() != "")
                        {
                            dbfamily.ExData.Eid2 = System.Convert.ToInt32(ele.Rows[i]["Eid2"].ToString());
                        }
                        dbfamily.ExData.Tag1 = ele.Rows[i]["Tag1"].ToString();
                        dbfamily.ExData.Tag2 = ele.Rows[i]["Tag2"].ToString();
                        dbfamilys.Add(dbfamily);
                    }

                }
                return dbfamilys;
            }
        }

        /// <summary>
        /// Despite the name, reads at most the first 20 rows of the table, in scan order.
        /// </summary>
        public List<DbObject> GetAll()
        {
            List<DbObject> dbfamilys = new List<DbObject>();
            DataTable ele = db.ExecQuery("SELECT * FROM T_QXK LIMIT 20;");
            if (ele != null)
            {
                for (int i = 0; i < ele.Rows.Count; i++)
                {
                    Image image = Convert.IsDBNull(ele.Rows[i]["Image"]) ? null : new Bitmap(new MemoryStream((byte[])ele.Rows[i]["Image"]));
                    // Here and in the search methods the Guid text is trimmed before parsing, so
                    // padding around a stored Guid is tolerated.
                    DbObject dbfamily = new DbObject(ele.Rows[i]["Name"].ToString().Trim(), image, new Guid(ele.Rows[i]["Guid"].ToString().Trim()));
                    dbfamily.Limit = Convert.ToBoolean(ele.Rows[i]["Limit"].ToString());
                    dbfamily.Version = ele.Rows[i]["Version"].ToString().Trim();
                    dbfamily.SetDate(Convert.ToDateTime(ele.Rows[i]["Date"].ToString()));
                    dbfamily.Description = ele.Rows[i]["Description"].ToString().Trim();
                    dbfamily.SetParentId(new Guid(ele.Rows[i]["ParentId"].ToString().Trim()));
                    dbfamily.SetDatabase(db);
                    if (ele.Rows[i]["Eid1"].ToString() != "")
                    {
                        dbfamily.ExData.Eid1 = System.Convert.ToInt32(ele.Rows[i]["Eid1"].ToString());
                    }
                    if (ele.Rows[i]["Eid2"].ToString() != "")
                    {
                        dbfamily.ExData.Eid2 = System.Convert.ToInt32(ele.Rows[i]["Eid2"].ToString());
                    }
                    dbfamily.ExData.Tag1 = ele.Rows[i]["Tag1"].ToString();
                    dbfamily.ExData.Tag2 = ele.Rows[i]["Tag2"].ToString();
                    dbfamilys.Add(dbfamily);
                }

            }
            return dbfamilys;
        }

        /// <summary>
        /// Deletes the row with the object's Guid inside transaction tr. Returns false if the
        /// command throws and true otherwise, including when no row matched.
        /// </summary>
        public bool Remove(DbObject family, DbTransaction tr)
        {
            try
            {
                db.ExecuteCommand("DELETE FROM T_QXK WHERE Guid = " + "'" + family.Guid.ToString() + "'" + " ;", tr);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 族名：familyName，查询范围：start~end
        /// </summary>

        public List<DbObject> SearchFamily(string familyName, int start, int end)
        {
            // Results are collected here. Any exception after this point, such as from a malformed
            // Guid or date in a row, is swallowed and the objects built so far are returned.
            List<DbObject> dbfamilys = new List<DbObject>();
            // The transaction is used only to run the read and is disposed in the finally block
            // without a commit.
            DbTransaction transaction = db.StartTransaction();
            try
            {
                // Substring match on Name: familyName is wrapped in % wildcards, and only quotes
                // are escaped, so a % or _ inside familyName also acts as a wildcard. An empty
                // familyName matches every non-NULL name. The paging works as in the parent
                // indexer: start = 0 and end = 15 gives limit 15 offset 0.
                DataTable ele = db.ExecQuery("select * from T_QXK where Name like '%" + EscapeSql(familyName) + "%' limit " + (end - start).ToString() + " offset " + start.ToString(), transaction);
                if (ele != null)
                {
                    for (int i = 0; i < ele.Rows.Count; i++)
                    {
                        // Rows are mapped exactly as in the indexers, one DbObject per row, in
                        // result order.
                        Image image = Convert.IsDBNull(ele.Rows[i]["Image"]) ? null : new Bitmap(new MemoryStream((byte[])ele.Rows[i]["Image"]));
                        DbObject dbfamily = new DbObject(ele.Rows[i]["Name"].ToString().Trim(), image, new Guid(ele.Rows[i]["Guid"].ToString().Trim()));
                        dbfamily.Limit = Convert.ToBoolean(ele.Rows[i]["Limit"].ToString());
                        dbfamily.Version = ele.Rows[i]["Version"].ToString().Trim();
                        dbfamily.SetDate(Convert.ToDateTime(ele.Rows[i]["Date"].ToString()));
                        dbfamily.Description = ele.Rows[i]["Description"].ToString().Trim();
                        dbfamily.SetParentId(new Guid(ele.Rows[i]["ParentId"].ToString().Trim()));
                        dbfamily.SetDatabase(db);
                        if (ele.Rows[i]["Eid1"].ToString() != "")
                        {
                            dbfamily.ExData.Eid1 = System.Convert.ToInt32(ele.Rows[i]["Eid1"].ToString());
                        }
                        if (ele.Rows[i]["Eid2"].ToString() != "")
                        {
                            dbfamily.ExData.Eid2 = System.Convert.ToInt32(ele.Rows[i]["Eid2"].ToString());
                        }
                        dbfamily.ExData.Tag1 = ele.Rows[i]["Tag1"].ToString();
                        dbfamily.ExData.Tag2 = ele.Rows[i]["Tag2"].ToString();
                        dbfamilys.Add(dbfamily);
                    }
                }
            }
            catch
            {

            }
            finally
            {
                transaction.Dispose();
            }
            return dbfamilys;
        }

        /// <summary>
        /// Unpaged version of the name search; returns every row whose Name contains familyName, or
        /// what was built before an exception stopped the loop.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName)
        {
            List<DbObject> dbfamilys = new List<DbObject>();
            DbTransaction transaction = db.StartTransaction();
            try
            {
                // Same LIKE pattern as the paged overload, without LIMIT/OFFSET, so its total
                // equals the full match set that the paged calls step through.
                DataTable ele = db.ExecQuery("select * from T_QXK where Name like '%" + EscapeSql(familyName) + "%' ;", transaction);
                if (ele != null)
                {
                    for (int i = 0; i < ele.Rows.Count; i++)
                    {
                        Image image = Convert.IsDBNull(ele.Rows[i]["Image"]) ? null : new Bitmap(new MemoryStream((byte[])ele.Rows[i]["Image"]));
                        DbObject dbfamily = new DbObject(ele.Rows[i]["Name"].ToString().Trim(), image, new Guid(ele.Rows[i]["Guid"].ToString().Trim()));
                        dbfamily.Limit = Convert.ToBoolean(ele.Rows[i]["Limit"].ToString());
                        dbfamily.Version = ele.Rows[i]["Version"].ToString().Trim();
                        dbfamily.SetDate(Convert.ToDateTime(ele.Rows[i]["Date"].ToString()));
                        dbfamily.Description = ele.Rows[i]["Description"].ToString().Trim();
                        dbfamily.SetParentId(new Guid(ele.Rows[i]["ParentId"].ToString().Trim()));
                        dbfamily.SetDatabase(db);
                        if (ele.Rows[i]["Eid1"].ToString() != "")
                        {
                            dbfamily.ExData.Eid1 = System.Convert.ToInt32(ele.Rows[i]["Eid1"].ToString());
                        }
                        if (ele.Rows[i]["Eid2"].ToString() != "")
                        {
                            dbfamily.ExData.Eid2 = System.Convert.ToInt32(ele.Rows[i]["Eid2"].ToString());
                        }
                        dbfamily.ExData.Tag1 = ele.Rows[i]["Tag1"].ToString();
                        dbfamily.ExData.Tag2 = ele.Rows[i]["Tag2"].ToString();
                        dbfamilys.Add(dbfamily);
                    }
                }
            }
            catch
            {

            }
            finally
            {
                transaction.Dispose();
            }
            return dbfamilys;
        }

        /// <summary>
        /// Counts the rows the unpaged name search would return by loading them and reading
        /// Rows.Count. Returns 0 if the query throws.
        /// </summary>
        public int SearchFamilyCount(string familyName)
        {
            List<DbObject> dbfamilys = new List<DbObject>();
            DbTransaction transaction = db.StartTransaction();
            int count = 0;
            try
            {
                // Uses the same filter as SearchFamily(string), so callers can size pages against
                // it.
                DataTable ele = db.ExecQuery("select * from T_QXK where Name like '%" + EscapeSql(familyName) + "%' ;", transaction);
                if (ele != null)
                {
                    count = ele.Rows.Count;
                }
            }
            catch
            {

            }
            finally
            {
                transaction.Dispose();
            }
            return count;
        }

        /// <summary>
        /// 按时间从startTime日期到endTime日期 查询 范围为：start~end
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime, int start, int end)
        {
            // Same pattern as the name search: one read-only transaction that is disposed without
            // a commit, a swallowed exception, and the partial list returned.
            List<DbObject> dbfamilys = new List<DbObject>();
            DbTransaction transaction = db.StartTransaction();
            try
            {
                // date(Date) cuts the stored timestamp down to yyyy-MM-dd, and both bounds are
                // formatted the same way. BETWEEN compares the texts inclusively, so all of
                // endTime's day is included and the times of day in startTime and endTime are
                // ignored. Dates date() cannot read give NULL and are left out. ORDER BY Name
                // keeps the pages in a fixed order: start = 20 and end = 40 gives the 21st to 40th
                // matches by name.
                DataTable ele = db.ExecQuery(string.Format("select * FROM T_QXK WHERE date(Date) BETWEEN '{0}' AND '{1}' ORDER BY Name limit {2} offset {3};", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd"), (end - start).ToString(), start.ToString()), transaction);
                if (ele != null)
                {
                    for (int i = 0; i < ele.Rows.Count; i++)
                    {
                        Image image = Convert.IsDBNull(ele.Rows[i]["Image"]) ? null : new Bitmap(new MemoryStream((byte[])ele.Rows[i]["Image"]));
                        DbObject dbfamily = new DbObject(ele.Rows[i]["Name"].ToString().Trim(), image, new Guid(ele.Rows[i]["Guid"].ToString().Trim()));
                        dbfamily.Limit = Convert.ToBoolean(ele.Rows[i]["Limit"].ToString());
                        dbfamily.Version = ele.Rows[i]["Version"].ToString().Trim();
                        dbfamily.SetDate(Convert.ToDateTime(ele.Rows[i]["Date"].ToString()));
                        dbfamily.Description = ele.Rows[i]["Description"].ToString().Trim();
                        dbfamily.SetParentId(new Guid(ele.Rows[i]["ParentId"].ToString().Trim()));
                        //设置数据库
                        dbfamily.SetDatabase(db);
                        if (ele.Rows[i]["Eid1"].ToString() != "")
                        {
                            dbfamily.ExData.Eid1 = System.Convert.ToInt32(ele.Rows[i]["Eid1"].ToString());
                        }
                        if (ele.Rows[i]["Eid2"].ToString() != "")
                        {
                            dbfamily.ExData.Eid2 = System.Convert.ToInt32(ele.Rows[i]["Eid2"].ToString());
                        }
                        dbfamily.ExData.Tag1 = ele.Rows[i]["Tag1"].ToString();
                        dbfamily.ExData.Tag2 = ele.Rows[i]["Tag2"].ToString();
                        dbfamilys.Add(dbfamily);
                    }
                }
            }
            catch
            {

            }
            finally
            {
                transaction.Dispose();
            }
            return dbfamilys;
        }

        /// <summary>
        /// Returns every object whose stored day falls between the two dates inclusive, ordered by
        /// Name.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime)
        {
            List<DbObject> dbfamilys = new List<DbObject>();
            DbTransaction transaction = db.StartTransaction();
            try
            {
                // Same date filter as the paged overload without LIMIT/OFFSET, so it yields the
                // full set that the paged calls slice.
                DataTable ele = db.ExecQuery(string.Format("select * FROM T_QXK WHERE date(Date) BETWEEN '{0}' AND '{1}' ORDER BY Name;", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd")), transaction);
                if (ele != null)
                {
                    for (int i = 0; i < ele.Rows.Count; i++)
                    {
                        Image image = Convert.IsDBNull(ele.Rows[i]["Image"]) ? null : new Bitmap(new MemoryStream((byte[])ele.Rows[i]["Image"]));
                        DbObject dbfamily = new DbObject(ele.Rows[i]["Name"].ToString().Trim(), image, new Guid(ele.Rows[i]["Guid"].ToString().Trim()));
                        dbfamily.Limit = Convert.ToBoolean(ele.Rows[i]["Limit"].ToString());
                        dbfamily.Version = ele.Rows[i]["Version"].ToString().Trim();
                        dbfamily.SetDate(Convert.ToDateTime(ele.Rows[i]["Date"].ToString()));
                        dbfamily.Description = ele.Rows[i]["Description"].ToString().Trim();
                        dbfamily.SetParentId(new Guid(ele.Rows[i]["ParentId"].ToString().Trim()));
                        dbfamily.SetDatabase(db);
                        if (ele.Rows[i]["Eid1"].ToString() != "")
                        {
                            dbfamily.ExData.Eid1 = System.Convert.ToInt32(ele.Rows[i]["Eid1"].ToString());
                        }
                        if (ele.Rows[i]["Eid2"].ToString() != "")
                        {
                            dbfamily.ExData.Eid2 = System.Convert.ToInt32(ele.Rows[i]["Eid2"].ToString());
                        }
                        dbfamily.ExData.Tag1 = ele.Rows[i]["Tag1"].ToString();
                        dbfamily.ExData.Tag2 = ele.Rows[i]["Tag2"].ToString();
                        dbfamilys.Add(dbfamily);
                    }
                }
            }
            catch
            {

            }
            finally
            {
                transaction.Dispose();
            }
            return dbfamilys;
        }

        /// <summary>
        /// Counts the rows the unpaged date search returns, by loading them. Returns 0 on any
        /// exception.
        /// </summary>
        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            List<DbObject> dbfamilys = new List<DbObject>();
            DbTransaction transaction = db.StartTransaction();
            int count = 0;
            try
            {
                // Same query text as SearchFamily(DateTime, DateTime); the ORDER BY has no effect
                // on the count.
                DataTable ele = db.ExecQuery(string.Format("select * FROM T_QXK WHERE date(Date) BETWEEN '{0}' AND '{1}' ORDER BY Name;", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd")), transaction);
                if (ele != null)
                {
                    count = ele.Rows.Count;
                }
            }
            catch
            {

            }
            finally
            {
                transaction.Dispose();
            }
            return count;
        }
    }
}
