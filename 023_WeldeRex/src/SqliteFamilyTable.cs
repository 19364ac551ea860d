/*
 * Stores and reads family records in a SQLite database reached through a SqliteDatabase. Writes
 * build SQL text with string.Format from StringTable entries and pass text values through Escape.
 * Image bytes and the date are bound as provider parameters, which are created by reflection from
 * the SQLite assembly the database object holds. Every read runs a query through ExecQuery and
 * passes the rows to ToFamilyList, which rebuilds DbFamily objects bound to the same database.
 * Counts are the number of rows a query returns, and Remove deletes a family and its related
 * records in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data.Common;
using System.Data;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace WeldeRex
{
    public class SqliteFamilyTable : IFamilyTable
    {
        /// <summary>
        /// Shared database wrapper. It supplies the connection, the reflected SQLite assembly, the
        /// query helpers and the sibling tables that Remove clears.
        /// </summary>
        SqliteDatabase _db;
        public SqliteFamilyTable(SqliteDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil. A null passes through as null, and string.Format renders a null
        /// argument as an empty string.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts one family under the given category inside the caller's transaction. It returns
        /// true on success and rethrows any failure, so callers see either true or an exception.
        /// </summary>
        public bool Add(DbCategory category,DbFamily family,DbTransaction tr)
        {
            string keyname = family.KeyName;
            // A family with a null or empty key name inherits the category's key name, and that
            // name is what gets written to the row.
            if (string.IsNullOrEmpty(keyname))
            {
                keyname = category.KeyName;
            }
            bool added = false;
            byte[] up = null;
            // The image is stored as JPEG bytes. With no image, up stays null and the blob
            // parameter is bound with a null value.
            if (family.Image != null)
            {
                MemoryStream memory = new MemoryStream();
                family.Image.Save(memory, ImageFormat.Jpeg);
                up = memory.ToArray();
            }
            try
            {
                using (DbCommand cmd = _db.Connection.CreateCommand())
                {
                    cmd.Transaction = tr;
                    // The Limit flag is written as the integer 1 or 0.
                    int type = 0;
                    if (family.Limit)
                    {
                        type = 1;
                    }
                    else
                    {
                        type = 0;
                    }
                    // The same StringTable entries used to name the blob and date parameters below
                    // are also placed into the SQL text, so the text and the parameter names
                    // match. The Check value goes in as a bool, and the last argument is the
                    // literal 0.
                    cmd.CommandText = string.Format(StringTable.qian(34352), Escape(family.Name), StringTable.qian(28790), category.Guid.ToString(), type, Escape(family.Version), Escape(family.Description), family.Guid.ToString(), StringTable.qian(34872), Escape(keyname), family.ExData.Eid1, family.ExData.Eid2, Escape(family.ExData.Tag1), Escape(family.ExData.Tag2), family.Check, 0);
                    // The parameter type comes from the SQLite assembly through reflection, using
                    // a name and value constructor. This one carries the image bytes.
                    object sqlPara = _db.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, BindingFlags.CreateInstance, null, new object[] { StringTable.qian(28790), up }, null, null);
                    cmd.Parameters.Add(sqlPara);
                    // The date is bound as a parameter here, while Update writes dates as
                    // formatted text.
                    sqlPara = _db.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, BindingFlags.CreateInstance, null, new object[] { StringTable.qian(34872), family.Date }, null, null);
                    cmd.Parameters.Add(sqlPara);
                    cmd.ExecuteNonQuery();
                    // This runs only after the insert succeeds. The in-memory key name is then
                    // set to the key name that was written to the row.
                    family.KeyName = keyname;
                    // Binds the in-memory family to this database so later calls on it reach the
                    // same store.
                    family.SetDatabase(_db);
                }
                added = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return added;
        }

        /// <summary>
        /// Counts families by check state. It returns the number of rows the query yields, and 0
        /// when ExecQuery returns null.
        /// </summary>
        public int Count(CheckType checkType)
        {
            string cmdtext = "";
            if (checkType == CheckType.All)
            {
                cmdtext = string.Format(StringTable.qian(34886));
            }
            else if (checkType == CheckType.Checked)
            {
                // The filtered variants pass 1 as the value of the check flag in the query.
                cmdtext = string.Format(StringTable.qian(34954),1);
            }
            else
            {
                cmdtext = string.Format(StringTable.qian(35062), 1);
            }
            DataTable dt = _db.ExecQuery(cmdtext);
            if (dt != null)
            {
                return dt.Rows.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Works like the parameterless Count, but also restricts the rows by the parent's Guid.
        /// </summary>
        public int Count(Parent parent, CheckType checkType)
        {
            string cmdtext = "";
            if (checkType == CheckType.All)
            {
                cmdtext = string.Format(StringTable.qian(35172), parent.Guid.ToString());
            }
            else if(checkType==CheckType.Checked)
            {
                cmdtext = string.Format(StringTable.qian(35286), parent.Guid.ToString(), 1);
            }
            else
            {
                cmdtext = string.Format(StringTable.qian(35436), parent.Guid.ToString(), 1);
            }
            DataTable dt = _db.ExecQuery(cmdtext);
            if (dt != null)
            {
                return dt.Rows.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Rewrites the row matched by the family's Guid, which is the last format argument, from
        /// every current field, including Count and UseDate. The bool flags become 1 or 0 first.
        /// </summary>
        public bool Update(DbFamily family)
        {
            int limit = 0;
            if (family.Limit)
            {
                limit = 1;
            }
            int check = 0;
            if (family.Check)
            {
                check = 1;
            }
            using (DbCommand cmd = _db.Connection.CreateCommand())
            {
                // Date and UseDate are written as text in the StringTable format 11958.
                // ReDateByNow uses that format too.
                cmd.CommandText = string.Format(StringTable.qian(35588), Escape(family.Name), family.ParentId.ToString(), limit, Escape(family.Version), Escape(family.Description), StringTable.qian(28790), Escape(family.KeyName), family.ExData.Eid1, family.ExData.Eid2, Escape(family.ExData.Tag1), Escape(family.ExData.Tag2), family.Date.ToString(StringTable.qian(11958)), check, family.Count, family.UseDate.ToString(StringTable.qian(11958)), family.Guid.ToString());
                byte[] data = null;
                if (family.Image != null)
                {
                    MemoryStream memory = new MemoryStream();
                    family.Image.Save(memory, ImageFormat.Jpeg);
                    data = memory.ToArray();
                }
                // The image is rebound on every update. A family without an image sends a null
                // blob.
                object param = _db.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter, true, BindingFlags.CreateInstance, null, new object[] { StringTable.qian(28790), data }, null, null);
                cmd.Parameters.Add(param);
                // Any affected-row count other than -1 counts as success, including 0 when no row
                // matched the Guid.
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
        /// Sets the stored date of the family's row to the current local time, formatted the same
        /// way as Update. The in-memory DbFamily is left unchanged.
        /// </summary>
        public void ReDateByNow(DbFamily family)
        {
            string now = DateTime.Now.ToString(StringTable.qian(11958));
            using (DbCommand cmd = _db.Connection.CreateCommand())
            {
                cmd.CommandText = string.Format(StringTable.qian(36136), now, family.Guid.ToString());
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Looks a family up by Guid and returns the first matching row, or null when nothing
        /// matches.
        /// </summary>
        public DbFamily this[Guid id]
        {
            get
            {
                DataTable dt = _db.ExecQuery(StringTable.qian(36252) + id.ToString() + StringTable.qian(4548));
                if(dt!=null && dt.Rows.Count > 0)
                {
                    return ToFamilyList(dt)[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Looks a family up by name, escaped, and returns the first match, or null.
        /// </summary>
        public DbFamily this[string name]
        {
            get
            {
                DataTable dt = _db.ExecQuery(StringTable.qian(36340) + Escape(name) + StringTable.qian(4548));
                if (dt != null && dt.Rows.Count > 0)
                {
                    return ToFamilyList(dt)[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Lists a parent's families, optionally filtered by check state. It returns an empty list
        /// rather than null when there are no rows.
        /// </summary>
        public List<DbFamily> this[Parent parent, CheckType checkType]
        {
            get
            {
                string cmdtext = "";
                if (checkType == CheckType.All)
                {
                    cmdtext = string.Format(StringTable.qian(36440), parent.Guid.ToString());
                }
                else if (checkType == CheckType.Checked)
                {
                    cmdtext = string.Format(StringTable.qian(36546), parent.Guid.ToString(), 1);
                }
                else
                {
                    cmdtext = string.Format(StringTable.qian(36686), parent.Guid.ToString(), 1);
                }
                DataTable dt = _db.ExecQuery(cmdtext);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return ToFamilyList(dt);
                }
                else
                {
                    return new List<DbFamily>();
                }
            }
        }

        /// <summary>
        /// Turns each result row into a DbFamily attached to this database. A row without
        /// thumbnail bytes gets a null image.
        /// </summary>
        private List<DbFamily> ToFamilyList(DataTable dt)
        {
            List<DbFamily> familys = new List<DbFamily>();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Rows without blob bytes, such as a database NULL, give null from the as cast
                    // and leave the image null.
                    byte[] imgBytes = dt.Rows[i][StringTable.qian(13892)] as byte[];
                    Image img = null;
                    if (imgBytes != null)
                    {
                        MemoryStream ms = new MemoryStream(imgBytes);
                        img = new Bitmap(ms);
                    }
                    // The name is trimmed and the Guid is parsed from the row's text, so a
                    // malformed Guid column throws.
                    DbFamily family = new DbFamily(dt.Rows[i][StringTable.qian(13914)].ToString().Trim(), img, new Guid(dt.Rows[i][StringTable.qian(13938)].ToString()));
                    // Convert.ToBoolean on the column text accepts only True or False in any case.
                    // A column holding 1 would throw here.
                    family.Limit = Convert.ToBoolean(dt.Rows[i][StringTable.qian(9944)].ToString());
                    family.Version = dt.Rows[i][StringTable.qian(5664)].ToString().Trim();
                    family.SetDate(Convert.ToDateTime(dt.Rows[i][StringTable.qian(2072)].ToString()));
                    family.Description = dt.Rows[i][StringTable.qian(5638)].ToString().Trim();
                    family.SetParentId(new Guid(dt.Rows[i][StringTable.qian(13950)].ToString()));
                    family.KeyName = dt.Rows[i][StringTable.qian(5682)].ToString();
                    family.SetDatabase(_db);
                    // Eid1 and Eid2 are parsed only when the column text is non-empty. Otherwise
                    // they keep whatever DbFamily starts with.
                    if (dt.Rows[i][StringTable.qian(13970)].ToString() != "")
                    {
                        family.ExData.Eid1 = Convert.ToInt32(dt.Rows[i][StringTable.qian(13970)].ToString());
                    }
                    if (dt.Rows[i][StringTable.qian(13982)].ToString() != "")
                    {
                        family.ExData.Eid2 = Convert.ToInt32(dt.Rows[i][StringTable.qian(13982)].ToString());
                    }
                    family.ExData.Tag1 = dt.Rows[i][StringTable.qian(13994)].ToString();
                    family.ExData.Tag2 = dt.Rows[i][StringTable.qian(14006)].ToString();
                    // Check and Count are unboxed directly, so the provider must return them as
                    // bool and int exactly.
                    family.Check = (bool)dt.Rows[i][StringTable.qian(14018)];
                    family.Count = (int)dt.Rows[i][StringTable.qian(14032)];
                    // UseDate is set only when the column has text, which leaves families that
                    // were never used at their default.
                    if (dt.Rows[i][StringTable.qian(14046)].ToString() != "")
                    {
                        family.SetUseDate(Convert.ToDateTime(dt.Rows[i][StringTable.qian(14046)].ToString()));
                    }
                    familys.Add(family);
                }
            }
            return familys;
        }

        /// <summary>
        /// Returns one page of a parent's families. The query receives the span end - start and the
        /// start index: with start 20 and end 50, it gets 30 and 20.
        /// </summary>
        public List<DbFamily> this[Parent parent, int start, int end,CheckType checkType]
        {
            get
            {
                string cmdtext = "";
                if (checkType == CheckType.All)
                {
                    cmdtext = string.Format(StringTable.qian(36828), parent.Guid.ToString(), (end - start), start);
                }
                else if (checkType == CheckType.Checked)
                {
                    cmdtext = string.Format(StringTable.qian(36974), parent.Guid.ToString(), 1, (end - start), start);
                }
                else
                {
                    cmdtext = string.Format(StringTable.qian(37158), parent.Guid.ToString(), 1, (end - start), start);
                }
                DataTable dt = _db.ExecQuery(cmdtext);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return ToFamilyList(dt);
                }
                else
                {
                    return new List<DbFamily>();
                }
            }
        }

        /// <summary>
        /// Returns every family row, or an empty list.
        /// </summary>
        public List<DbFamily> GetAll()
        {
            DataTable dt = _db.ExecQuery(StringTable.qian(37344));
            if(dt!=null && dt.Rows.Count > 0)
            {
                return ToFamilyList(dt);
            }
            else
            {
                return new List<DbFamily>();
            }
        }

        /// <summary>
        /// Deletes the family row, then its files, images, parameters and type data, all under one
        /// transaction. The commit runs only after every step succeeds.
        /// </summary>
        public bool Remove(DbFamily family)
        {
            DbTransaction tr = _db.StartTransaction();
            try
            {

                _db.ExecuteCommand(StringTable.qian(37402) + family.Guid.ToString() + StringTable.qian(4548), tr);
                _db.FamilyFileTable.Remove(family, tr);
                _db.FamilyImgTable.Remove(family, tr);
                _db.FamilyParamTable.Remove(family, tr);
                _db.TypeTable.Drop(family, tr);
                tr.Commit();
                return true;
            }
            catch (Exception e)
            {
                // Any failure rolls back all of the steps, shows the message to the user and
                // returns false. No exception reaches the caller.
                tr.Rollback();
                MessageBox.Show(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Searches by escaped name and returns one page. The page span end - start and the start
        /// value are appended as text, for example start 0 and end 25 append 25 and 0.
        /// </summary>
        public List<DbFamily> SearchFamily(string familyName,int start,int end)
        {
                DataTable dt = _db.ExecQuery(StringTable.qian(37486) + Escape(familyName) + StringTable.qian(16620) + (end - start).ToString() + StringTable.qian(16642) + start.ToString());
                if (dt != null && dt.Rows.Count > 0)
                {
                    return ToFamilyList(dt);
                }
                else
                {
                    return new List<DbFamily>();
                }
        }

        /// <summary>
        /// Runs the same name search without paging, and returns an empty list when nothing is
        /// found.
        /// </summary>
        public List<DbFamily> SearchFamily(string familyName)
        {
                DataTable dt = _db.ExecQuery(StringTable.qian(37486) + Escape(familyName) + StringTable.qian(17012));
                if (dt != null && dt.Rows.Count > 0)
                {
                    return ToFamilyList(dt);
                }
                else
                {
                    return new List<DbFamily>();
                }
        }

        /// <summary>
        /// Builds a filter from several keys. keys[0] must exist, so an empty list throws. Each
        /// later key is wrapped on both sides by the same separator entry, and every key is
        /// escaped.
        /// </summary>
        public List<DbFamily> SearchFamily(List<string> keys)
        {
            string filter = StringTable.qian(14562) + Escape(keys[0]);
            for (int i = 1; i < keys.Count; i++)
            {
                filter += StringTable.qian(14570) + Escape(keys[i]) + StringTable.qian(14570);
            }
            filter += StringTable.qian(4548);
            DataTable dt = _db.ExecQuery(StringTable.qian(37596) + filter);
            if (dt != null && dt.Rows.Count > 0)
            {
                return ToFamilyList(dt);
            }
            else
            {
                return new List<DbFamily>();
            }
        }

        /// <summary>
        /// Runs the unpaged name search and returns its row count, so the count and the search
        /// results agree.
        /// </summary>
        public int SearchFamilyCount(string familyName)
        {
            DataTable dt = _db.ExecQuery(StringTable.qian(37486) + Escape(familyName) + StringTable.qian(17012));
            if (dt != null)
            {
                return dt.Rows.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Searches between two times formatted with StringTable format 17646, and applies paging
        /// as end - start and start.
        /// </summary>
        public List<DbFamily> SearchFamily(DateTime startTime,DateTime endTime,int start,int end)
        {
            DataTable dt = _db.ExecQuery(string.Format(StringTable.qian(37692), startTime.ToString(StringTable.qian(17646)), endTime.ToString(StringTable.qian(17646)), (end - start).ToString(), start.ToString()));
            if(dt != null && dt.Rows.Count > 0)
            {
                return ToFamilyList(dt);
            }
            else
            {
                return new List<DbFamily>();
            }
        }

        /// <summary>
        /// Runs the same date-range search without paging.
        /// </summary>
        public List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime)
        {
            DataTable dt = _db.ExecQuery(string.Format(StringTable.qian(37866), startTime.ToString(StringTable.qian(17646)), endTime.ToString(StringTable.qian(17646))));
            if (dt != null && dt.Rows.Count > 0)
            {
                return ToFamilyList(dt);
            }
            else
            {
                return new List<DbFamily>();
            }
        }

        /// <summary>
        /// Counts the rows of the unpaged date search, and returns 0 when the query yields null.
        /// </summary>
        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            DataTable dt = _db.ExecQuery(string.Format(StringTable.qian(37866), startTime.ToString(StringTable.qian(17646)), endTime.ToString(StringTable.qian(17646))));
            if(dt!=null)
            {
                return dt.Rows.Count;
            }
            else
            {
                return 0;
            }
        }
    }
}
