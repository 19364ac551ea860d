/*
 * Stores DbObject records in one SQL Server table, with the image kept as JPEG bytes, the parent's
 * Guid in father, and rows addressed by their guid text. Writes build SQL text with quote-doubled
 * values plus an @image parameter and run it on the RelationDatabase connection. Reads run select
 * * through db.ExecQuery and turn each row back into a DbObject, which is then bound to the same
 * RelationDatabase through SetDatabase. Counts, paging and searches all fetch the full matching
 * rows and count or slice them in memory.
 */
using System;
using System.IO;
using System.Data.Common;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace LevelDatabase
{
    public class SqlServerObjectTable : IObjectTable
    {
        /// <summary>
        /// Shared by every method: it supplies the connection (dbCon), the table name spliced into
        /// each statement, and the ExecQuery and ExecuteCommand helpers.
        /// </summary>
        private RelationDatabase db;

        public SqlServerObjectTable(RelationDatabase db)
        {
            this.db = db;
        }

        /// <summary>
        /// Doubles each single quote so a value placed between quotes stays one SQL string literal,
        /// for example O'Neil becomes O''Neil. A null input returns null, and string.Format then
        /// writes it as an empty string, so a null name is stored as ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts one row for dbObject under category, inside tr when one is given. Any failure
        /// reaches the caller as an exception, so whenever the method returns, it returns true.
        /// </summary>
        public bool Add(DbCategory category, DbObject dbObject, DbTransaction tr)
        {
            bool ret = false;
           // The image is re-encoded as JPEG whatever format it had, and this happens before the
           // command is built, so an encoding error is thrown before anything reaches the
           // database.
           byte[] ImageData = null;
           if (dbObject.Image != null)
           {
               MemoryStream ms = new MemoryStream();
               dbObject.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
               ImageData = ms.ToArray();
           }
            try
            {
                // The cast only succeeds when the connection is a SqlConnection, and the command
                // is disposed when the block ends.
                using (SqlCommand cmd = (SqlCommand)db.dbCon.CreateCommand())
                {
                    // tr has to be a SqlTransaction on the same connection, or null; any other
                    // DbTransaction type throws InvalidCastException here.
                    cmd.Transaction =(SqlTransaction)tr;
                   // limit is written as 1 for true and 0 for false, and the readers below turn it
                   // back into a bool.
                   int ilimit = 0;
                   if (dbObject.Limit)
                   {
                       ilimit = 1;
                   }
                   else
                   {
                       ilimit = 0;
                   }

                    // The image goes in through the @image parameter, not through the format
                    // arguments. Placeholder {1} does not appear in the template, so the "@image"
                    // argument below is never used. The time column gets Date in the same fixed
                    // format that ReDateByNow uses.
                    cmd.CommandText =string.Format("insert into " + db.DbTableName + "(name,image,father,limit,version,description,guid,time,eid1,eid2,tag1,tag2) values('{0}',@image,'{2}',{3},'{4}','{5}','{6}','{7}',{8},{9},'{10}','{11}')",EscapeSql(dbObject.Name)
                       , "@image", category.Guid.ToString(), ilimit, EscapeSql(dbObject.Version)
                       , EscapeSql(dbObject.Description), dbObject.Guid.ToString(), dbObject.Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                       ,dbObject.ExData.Eid1,dbObject.ExData.Eid2,EscapeSql(dbObject.ExData.Tag1),EscapeSql(dbObject.ExData.Tag2));
                    SqlParameter parImage = new SqlParameter("@image", SqlDbType.VarBinary);
                    // With no image, DBNull is sent so the column is stored as NULL, and on read
                    // that gives an item without a picture.
                    parImage.Value = (object)ImageData ?? DBNull.Value;
                    cmd.Parameters.Add(parImage);
                    cmd.ExecuteNonQuery();
                    // The object is bound to this database only after the insert ran without
                    // throwing.
                    dbObject.SetDatabase(db);
                }
                ret = true;
            }
            catch(Exception ex)
            {
                throw ex;
            }
            return ret;
           
        }


        /// <summary>
        /// Reads the name of every row whose father equals the parent's Guid and counts the
        /// returned rows on the client, so the result is 0 for a parent with no children.
        /// </summary>
        public int Count(Parent parent)
        {
            return db.ExecQuery(string.Format("select name from " + db.DbTableName + " where father='{0}'", parent.Guid.ToString())).Rows.Count;
        }

        public int Count()
        {
            // Counts every row in the table by loading all names.
            return db.ExecQuery(string.Format("select name from " + db.DbTableName)).Rows.Count;

        }
        /// <summary>
        /// Rewrites every column of the row with family's guid except guid and time, without a
        /// transaction. The stored time changes only through ReDateByNow.
        /// </summary>
        public bool Update(DbObject family)
        {
            int limit = 0;
            if (family.Limit)
            {
                limit = 1;
            }
            using (SqlCommand cmd = (SqlCommand)db.dbCon.CreateCommand())
            {
                // father is taken from family.ParentId, so this call is also how an item moves to
                // another parent.
                cmd.CommandText = string.Format(@"update " + db.DbTableName + @" set name='{0}'
            ,father='{1}',limit={2},version='{3}' ,description='{4}',image=@image,eid1={5},eid2={6},tag1='{7}',tag2='{8}'
            where guid='{9}'", EscapeSql(family.Name)
            , family.ParentId.ToString(), limit, EscapeSql(family.Version)
            , EscapeSql(family.Description),  family.ExData.Eid1, family.ExData.Eid2, EscapeSql(family.ExData.Tag1), EscapeSql(family.ExData.Tag2),family.Guid.ToString());
                SqlParameter parImage = new SqlParameter("@image", SqlDbType.VarBinary);
                byte[] ImageData = null;
                if (family.Image != null)
                {
                    MemoryStream ms = new MemoryStream();
                    family.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    ImageData = ms.ToArray();
                }
                // A null Image writes NULL, which clears any stored picture, so callers must keep
                // Image loaded to preserve it.
                parImage.Value = (object)ImageData ?? DBNull.Value;
                cmd.Parameters.Add(parImage);
                // For an UPDATE, ExecuteNonQuery returns the number of affected rows. A guid that
                // matches no row gives 0, and the method still returns true.
                if (cmd.ExecuteNonQuery() != -1)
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
        /// Sets only the time column of family's row to the current local clock time. The in-memory
        /// family keeps its old Date unless the caller reloads it.
        /// </summary>
        public void ReDateByNow(DbObject family)
        {
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            using (SqlCommand cmd = (SqlCommand)db.dbCon.CreateCommand())
            {
                cmd.CommandText = string.Format(@"update " + db.DbTableName + @" set time='{0}' where guid='{1}'", time, family.Guid.ToString());
                cmd.ExecuteNonQuery();
            }
        }




        /// <summary>
        /// Looks up one item by Guid and returns null when no row matches or ExecQuery returns
        /// null.
        /// </summary>
        public DbObject this[Guid id]
        {
            get
            {
                // The Guid's default ToString form is the same text that Add and Update store in
                // guid, so an equality match finds the row.
                DataTable dt = db.ExecQuery("select * from " + db.DbTableName + " where guid='" + id.ToString() + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    // A row whose image is NULL gives an item without a picture. A blob that is
                    // not a readable image makes the Bitmap constructor throw.
                    System.Drawing.Image iTemp = dt.Rows[0]["image"] == DBNull.Value ? null : new System.Drawing.Bitmap(new MemoryStream((byte[])dt.Rows[0]["image"]));
                    DbObject temp = new DbObject(dt.Rows[0]["name"].ToString().Trim(), iTemp, new Guid(dt.Rows[0]["guid"].ToString()));
                    // Convert.ToBoolean on a string accepts only True or False text, so this
                    // relies on the limit column coming back as a boolean value rather than as 1
                    // or 0.
                    temp.Limit = Convert.ToBoolean(dt.Rows[0]["limit"].ToString());
                    temp.Version = dt.Rows[0]["version"].ToString().Trim();
                    // Convert.ToDateTime parses the text form of the time column with the current
                    // culture.
                    temp.SetDate(Convert.ToDateTime(dt.Rows[0]["time"].ToString()));
                    temp.Description = dt.Rows[0]["description"].ToString().Trim();
                    temp.SetParentId(new Guid(dt.Rows[0]["father"].ToString()));
                    temp.SetDatabase(db);
                    // A NULL column turns into an empty string through ToString, so a NULL eid
                    // leaves ExData's value untouched instead of failing Convert.ToInt32.
                    if (dt.Rows[0]["eid1"].ToString() != "")
                    {
                        temp.ExData.Eid1 = Convert.ToInt32(dt.Rows[0]["eid1"].ToString());
                    }
                    if (dt.Rows[0]["eid2"].ToString() != "")
                    {
                        temp.ExData.Eid2 = Convert.ToInt32(dt.Rows[0]["eid2"].ToString());
                    }
                    // Tags are copied without Trim, and a NULL tag becomes an empty string. Name,
                    // version and description are trimmed.
                    temp.ExData.Tag1 = dt.Rows[0]["tag1"].ToString();
                    temp.ExData.Tag2 = dt.Rows[0]["tag2"].ToString();
                    return temp;
                }
                return null;
               
            }
        }

        /// <summary>
        /// Exact name match. When several rows share the name, the first row the server returns is
        /// used; no ORDER BY is given, so that choice is not fixed.
        /// </summary>
        public DbObject this[string name]
        {
            get
            {
                // Quotes in name are doubled so the name compares as one literal.
                DataTable dt = db.ExecQuery("select * from " + db.DbTableName + " where name='" + EscapeSql(name) + "'");
                if (dt != null && dt.Rows.Count > 0)
                { 
                    System.Drawing.Image iTemp = dt.Rows[0]["image"] == DBNull.Value ? null : new System.Drawing.Bitmap(new MemoryStream((byte[])dt.Rows[0]["image"]));
                    DbObject temp = new DbObject(dt.Rows[0]["name"].ToString().Trim(), iTemp, new Guid(dt.Rows[0]["guid"].ToString()));
                    temp.Limit =Convert.ToBoolean(dt.Rows[0]["limit"].ToString());
                    temp.Version= dt.Rows[0]["version"].ToString().Trim();
                    temp.SetDate( Convert.ToDateTime(dt.Rows[0]["time"].ToString()));
                    temp.Description= dt.Rows[0]["description"].ToString().Trim();
                    temp.SetParentId(new Guid(dt.Rows[0]["father"].ToString()));
                    temp.SetDatabase(db);
                    if (dt.Rows[0]["eid1"].ToString() != "")
                    {
                        temp.ExData.Eid1 = Convert.ToInt32(dt.Rows[0]["eid1"].ToString());
                    }
                    if (dt.Rows[0]["eid2"].ToString() != "")
                    {
                        temp.ExData.Eid2 = Convert.ToInt32(dt.Rows[0]["eid2"].ToString());
                    }
                    temp.ExData.Tag1 = dt.Rows[0]["tag1"].ToString();
                    temp.ExData.Tag2 = dt.Rows[0]["tag2"].ToString();
                    return temp;
                }
                return null;
            }
            
        }



        /// <summary>
        /// Returns every direct child of parent, or an empty list when there are none. Each row's
        /// image is decoded into a Bitmap as it is read.
        /// </summary>
        public List<DbObject> this[Parent parent]
        {
            get
            {
                List<DbObject> Tems = new List<DbObject>();
                DataTable dt = db.ExecQuery("select * from " + db.DbTableName + " where father='" + parent.Guid.ToString() + "'");
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        System.Drawing.Image iTemp = dt.Rows[i]["image"] == DBNull.Value ? null : new System.Drawing.Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject temp = new DbObject( dt.Rows[i]["name"].ToString().Trim(), iTemp, new Guid(dt.Rows[i]["guid"].ToString()));
                        temp.Limit = Convert.ToBoolean(dt.Rows[i]["limit"].ToString());
                        temp.Version = dt.Rows[i]["version"].ToString().Trim();
                        temp.SetDate( Convert.ToDateTime(dt.Rows[i]["time"].ToString()));
                        temp.Description = dt.Rows[i]["description"].ToString().Trim();
                        temp.SetParentId(new Guid(dt.Rows[i]["father"].ToString()));
                        temp.SetDatabase(db);
                        if (dt.Rows[i]["eid1"].ToString() != "")
                        {
                            temp.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eid1"].ToString());
                        }
                        if (dt.Rows[i]["eid2"].ToString() != "")
                        {
                            temp.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eid2"].ToString());
                        }
                        temp.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        temp.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();
                        Tems.Add(temp);  
                    }
                   
                }
                return Tems;
            }
        }



        /// <summary>
        /// Loads and decodes the whole table, images included, into one list. The list is empty
        /// when ExecQuery returns null.
        /// </summary>
        public List<DbObject> GetAll()
        {
            List<DbObject> Tems = new List<DbObject>();
            DataTable dt = db.ExecQuery("select * from " + db.DbTableName);
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    System.Drawing.Image iTemp = dt.Rows[i]["image"] == DBNull.Value ? null : new System.Drawing.Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                    DbObject temp = new DbObject( dt.Rows[i]["name"].ToString().Trim(), iTemp, new Guid(dt.Rows[i]["guid"].ToString()));
                    temp.Limit = Convert.ToBoolean(dt.Rows[i]["limit"].ToString());
                    temp.Version = dt.Rows[i]["version"].ToString().Trim();
                    temp.SetDate( Convert.ToDateTime(dt.Rows[i]["time"].ToString()));
                    temp.Description = dt.Rows[i]["description"].ToString().Trim();
                    temp.SetParentId(new Guid(dt.Rows[i]["father"].ToString()));
                    temp.SetDatabase(db);
                    if (dt.Rows[i]["eid1"].ToString() != "")
                    {
                        temp.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eid1"].ToString());
                    }
                    if (dt.Rows[i]["eid2"].ToString() != "")
                    {
                        temp.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eid2"].ToString());
                    }
                    temp.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                    temp.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();
                    Tems.Add(temp);
                }

            }
            return Tems;
        }



        /// <summary>
        /// Deletes the row with family's guid, inside tr, through the database helper. Any
        /// exception is turned into a false result rather than rethrown.
        /// </summary>
        public bool Remove(DbObject family, DbTransaction tr)
        {
            try
            {
                db.ExecuteCommand("delete from " + db.DbTableName + " where guid='" + family.Guid.ToString() + "'",tr);
                return true;
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// Returns one page of parent's children, taken from the full child list fetched on every
        /// call.
        /// </summary>
        public List<DbObject> this[Parent parent, int start, int end]
        {
            get
            {
                List<DbObject> Tems = new List<DbObject>();
                DataTable dt = db.ExecQuery("select * from " + db.DbTableName + " where father='" + parent.Guid.ToString() + "'");
                if (dt != null)
                {
                    // Rows from start up to end, with end exclusive, are kept and end is capped at
                    // the row count. With 25 children, start 10 and end 20 give indexes 10 to 19,
                    // ten items; start 20 and end 30 give 20 to 24, five items. When start is at
                    // or past the cap, the list is empty. A negative start throws, because this
                    // indexer does not catch.
                    for (int i = start; i < ((dt.Rows.Count > end) ? end : dt.Rows.Count); i++)
                    {
                        System.Drawing.Image iTemp = dt.Rows[i]["image"] == DBNull.Value ? null : new System.Drawing.Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject temp = new DbObject( dt.Rows[i]["name"].ToString().Trim(), iTemp, new Guid(dt.Rows[i]["guid"].ToString()));
                        temp.Limit = Convert.ToBoolean(dt.Rows[i]["limit"].ToString());
                        temp.Version = dt.Rows[i]["version"].ToString().Trim();
                        temp.SetDate( Convert.ToDateTime(dt.Rows[i]["time"].ToString().Trim()));
                        temp.Description = dt.Rows[i]["description"].ToString().Trim();
                        temp.SetParentId(new Guid(dt.Rows[i]["father"].ToString().Trim()));
                        temp.SetDatabase(db);
                        if (dt.Rows[i]["eid1"].ToString() != "")
                        {
                            temp.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eid1"].ToString());
                        }
                        if (dt.Rows[i]["eid2"].ToString() != "")
                        {
                            temp.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eid2"].ToString());
                        }
                        temp.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        temp.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();
                        Tems.Add(temp);  
                    }
                    
                }
                return Tems;
            }
        }


        /// <summary>
        /// Paged substring search on name that uses the same start/end slicing as the paged parent
        /// indexer, for example 25 matches with start 0 and end 10 give the first ten.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName, int start, int end)
        {
            List<DbObject> Tems = new List<DbObject>();
            try
            {
                // Only quotes are escaped, so % or _ in familyName still act as LIKE wildcards. An
                // empty familyName gives '%%', which matches every non-NULL name.
                DataTable dt = db.ExecQuery("select * from " + db.DbTableName + " where name like '%" + EscapeSql(familyName) + "%'");
                if (dt != null)
                {
                    for (int i = start; i < ((dt.Rows.Count > end) ? end : dt.Rows.Count); i++)
                    {
                        System.Drawing.Image iTemp = dt.Rows[i]["image"] == DBNull.Value ? null : new System.Drawing.Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject temp = new DbObject( dt.Rows[i]["name"].ToString().Trim(), iTemp, new Guid(dt.Rows[i]["guid"].ToString()));
                        temp.Limit = Convert.ToBoolean(dt.Rows[i]["limit"].ToString());
                        temp.Version = dt.Rows[i]["version"].ToString().Trim();
                        temp.SetDate( Convert.ToDateTime(dt.Rows[i]["time"].ToString().Trim()));
                        temp.Description = dt.Rows[i]["description"].ToString().Trim();
                        temp.SetParentId(new Guid(dt.Rows[i]["father"].ToString().Trim()));
                        temp.SetDatabase(db);
                        if (dt.Rows[i]["eid1"].ToString() != "")
                        {
                            temp.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eid1"].ToString());
                        }
                        if (dt.Rows[i]["eid2"].ToString() != "")
                        {
                            temp.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eid2"].ToString());
                        }
                        temp.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        temp.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();
                        Tems.Add(temp);  
                    }
                    
                }
            }
            catch
            {
                
            }
            // Any exception is swallowed, so a failure partway through returns only the items
            // built before it, and an early failure returns an empty list.
            return Tems;
        }



        /// <summary>
        /// Unpaged form of the name search: every row whose name contains familyName, in server
        /// order.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName)
        {
            List<DbObject> Tems = new List<DbObject>();
            try
            {
                DataTable dt = db.ExecQuery("select * from " + db.DbTableName + " where name like '%" + EscapeSql(familyName) + "%'");
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        System.Drawing.Image iTemp = dt.Rows[i]["image"] == DBNull.Value ? null : new System.Drawing.Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject temp = new DbObject( dt.Rows[i]["name"].ToString().Trim(), iTemp, new Guid(dt.Rows[i]["guid"].ToString().Trim()));
                        temp.Limit = Convert.ToBoolean(dt.Rows[i]["limit"].ToString());
                        temp.Version = dt.Rows[i]["version"].ToString().Trim();
                        temp.SetDate( Convert.ToDateTime(dt.Rows[i]["time"].ToString()));
                        temp.Description = dt.Rows[i]["description"].ToString().Trim();
                        temp.SetParentId(new Guid(dt.Rows[i]["father"].ToString().Trim()));
                        temp.SetDatabase(db);
                        if (dt.Rows[i]["eid1"].ToString() != "")
                        {
                            temp.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eid1"].ToString());
                        }
                        if (dt.Rows[i]["eid2"].ToString() != "")
                        {
                            temp.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eid2"].ToString());
                        }
                        temp.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        temp.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();
                        Tems.Add(temp);
                    }
                }
            }
            catch
            {
                
            }
            return Tems;
        }



        /// <summary>
        /// Counts the same matches as SearchFamily(familyName) by loading the full rows. It is
        /// meant to size the pages requested from the paged overload, and it returns 0 on any
        /// error.
        /// </summary>
        public int SearchFamilyCount(string familyName)
        {
            int count = 0;
            try
            {
                DataTable dt = db.ExecQuery("select * from " + db.DbTableName + " where name like '%" + EscapeSql(familyName) + "%'");
                if (dt != null)
                {
                     count = dt.Rows.Count;
                }
            }
            catch
            {

            }
            return count;
        }



        /// <summary>
        /// Paged search on the time column. Both bounds are exclusive, so a row stamped exactly at
        /// startTime or endTime is left out.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime, int start, int end)
        {
            List<DbObject> Tems = new List<DbObject>();
            try
            {
                // Both bounds are formatted as text and compared on the server against the time
                // column. This pattern differs from the one Add and ReDateByNow write, so the
                // server has to convert both sides for the comparison to work.
                DataTable dt = db.ExecQuery(string.Format("select * from " + db.DbTableName + " where time > '{0}' and time <'{1}'", startTime.ToString("yyyy/MM/dd HH:mm:ss +0800"), endTime.ToString("yyyy/MM/dd HH:mm:ss +0800")));
                if (dt != null)
                {
                    for (int i = start; i < ((dt.Rows.Count > end) ? end : dt.Rows.Count); i++)
                    {
                        System.Drawing.Image iTemp = dt.Rows[i]["image"] == DBNull.Value ? null : new System.Drawing.Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject temp = new DbObject( dt.Rows[i]["name"].ToString().Trim(), iTemp, new Guid(dt.Rows[i]["guid"].ToString()));
                        temp.Limit = Convert.ToBoolean(dt.Rows[i]["limit"].ToString());
                        temp.Version = dt.Rows[i]["version"].ToString().Trim();
                        temp.SetDate( Convert.ToDateTime(dt.Rows[i]["time"].ToString().Trim()));
                        temp.Description = dt.Rows[i]["description"].ToString().Trim();
                        temp.SetParentId(new Guid(dt.Rows[i]["father"].ToString().Trim()));
                        temp.SetDatabase(db);
                        if (dt.Rows[i]["eid1"].ToString() != "")
                        {
                            temp.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eid1"].ToString());
                        }
                        if (dt.Rows[i]["eid2"].ToString() != "")
                        {
                            temp.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eid2"].ToString());
                        }
                        temp.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        temp.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();
                        Tems.Add(temp);  
                    }
                    
                }
            }
            catch
            {
                
            }
            return Tems;
        }



        /// <summary>
        /// Unpaged form of the time-range search, with the same exclusive bounds; errors give an
        /// empty or partial list.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime)
        {
            List<DbObject> Tems = new List<DbObject>();
            try
            {
                DataTable dt = db.ExecQuery(string.Format("select * from " + db.DbTableName + " where time > '{0}' and time <'{1}'", startTime.ToString("yyyy/MM/dd HH:mm:ss +0800"), endTime.ToString("yyyy/MM/dd HH:mm:ss +0800")));
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        System.Drawing.Image iTemp = dt.Rows[i]["image"] == DBNull.Value ? null : new System.Drawing.Bitmap(new MemoryStream((byte[])dt.Rows[i]["image"]));
                        DbObject temp = new DbObject( dt.Rows[i]["name"].ToString().Trim(), iTemp, new Guid(dt.Rows[i]["guid"].ToString().Trim()));
                        temp.Limit = Convert.ToBoolean(dt.Rows[i]["limit"].ToString());
                        temp.Version = dt.Rows[i]["version"].ToString().Trim();
                        temp.SetDate( Convert.ToDateTime(dt.Rows[i]["time"].ToString()));
                        temp.Description = dt.Rows[i]["description"].ToString().Trim();
                        temp.SetParentId(new Guid(dt.Rows[i]["father"].ToString().Trim()));
                        temp.SetDatabase(db);
                        if (dt.Rows[i]["eid1"].ToString() != "")
                        {
                            temp.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eid1"].ToString());
                        }
                        if (dt.Rows[i]["eid2"].ToString() != "")
                        {
                            temp.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eid2"].ToString());
                        }
                        temp.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                        temp.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();
                        Tems.Add(temp);
                    }
                }
            }
            catch
            {
                
            }
            return Tems;
        }



        /// <summary>
        /// Counts the rows that SearchFamily(startTime, endTime) would return, by loading them all,
        /// and gives 0 when the query fails.
        /// </summary>
        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            int count = 0;
            try
            {
                DataTable dt = db.ExecQuery(string.Format("select * from " + db.DbTableName + " where time > '{0}' and time <'{1}'", startTime.ToString("yyyy/MM/dd HH:mm:ss +0800"), endTime.ToString("yyyy/MM/dd HH:mm:ss +0800")));
                if (dt != null)
                {
                    count = dt.Rows.Count;
                }
            }
            catch
            {

            }
            return count;
        }
    }
}
