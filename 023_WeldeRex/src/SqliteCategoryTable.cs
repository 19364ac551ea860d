/*
 * Maps DbCategory objects to rows of the SQLite library's category table and back. Add inserts the
 * row through Insert, binds the category to this database, then writes its parameter definitions
 * through CategoryParamTable. A category and its parameters are therefore added together. Every
 * read goes through Select, which rebuilds each category from a row and turns stored JPEG bytes
 * back into a Bitmap. Guids travel as text in both directions, and Limit travels as 1 or 0.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace WeldeRex
{
    /// <summary>
    /// The categories of the SQLite library (FamilyLibCategory: Name, ParentGuid, Limit, Guid,
    /// KeyName, Image, Description, Version), as the SQL Server library keeps them; the preview is
    /// stored as JPEG bytes. Limit is a keyword in SQLite, so the column is named in quotes.
    /// </summary>
    public class SqliteCategoryTable : ICategoryTable
    {
        private FamilyLibDatabase db;
        /// <summary>
        /// Read by Select; Limit is quoted here as in every statement that names it.
        /// </summary>
        const string Columns = "Name,\"Limit\",Guid,ParentGuid,Image,Description,Version,KeyName";

        public SqliteCategoryTable(FamilyLibDatabase db)
        {
            this.db = db;
        }

        /// <summary>
        /// Null becomes DBNull, so a missing image is stored as SQL NULL; the text columns get
        /// empty strings before they reach this method.
        /// </summary>
        static void AddParameter(DbCommand cmd, string name, object value)
        {
            System.Data.Common.DbParameter p = cmd.CreateParameter();
            p.ParameterName = name;
            p.Value = value ?? (object)DBNull.Value;
            cmd.Parameters.Add(p);
        }

        /// <summary>
        /// Re-encodes to JPEG whatever the source format, so the stored preview is lossy; null
        /// yields null and thus a NULL column.
        /// </summary>
        static byte[] ImageBytes(Image image)
        {
            if (image == null)
            {
                return null;
            }
            MemoryStream ms = new MemoryStream();
            image.Save(ms, ImageFormat.Jpeg);
            return ms.ToArray();
        }

        bool Insert(DbCategory category, Guid parentId)
        {
            // Any failure is rethrown as a plain Exception that carries only the prefix and the
            // original message.
            try
            {
                using (DbCommand cmd = db.Connection.CreateCommand())
                {
                    cmd.CommandText = "INSERT INTO FamilyLibCategory (Name,ParentGuid,\"Limit\",Guid,KeyName,Image,Description,Version) VALUES(@Name,@ParentGuid,@Limit,@Guid,@KeyName,@Image,@Description,@Version)";
                    AddParameter(cmd, "@Name", category.Name ?? string.Empty);
                    AddParameter(cmd, "@ParentGuid", parentId.ToString());
                    AddParameter(cmd, "@Limit", category.Limit ? 1 : 0);
                    AddParameter(cmd, "@Guid", category.Guid.ToString());
                    AddParameter(cmd, "@KeyName", category.KeyName ?? string.Empty);
                    AddParameter(cmd, "@Image", ImageBytes(category.Image));
                    AddParameter(cmd, "@Description", category.Description ?? string.Empty);
                    AddParameter(cmd, "@Version", category.Version ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("导入构件信息失败，原因：" + ex.Message);
            }
        }

        public bool Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            // Uses the parent Guid already on the category; the other overload takes it from the
            // given parent instead.
            Insert(category, category.ParentId);
            category.SetDatabase(db);
            // Insert throws rather than returning false, so reaching this line means the row was
            // written; the method then returns true.
            db.CategoryParamTable.Add(category, cpdl);
            return true;
        }

        public bool Add(Parent parent, DbCategory category)
        {
            Insert(category, parent.Guid);
            // The parent is set only after the insert, so the category object is untouched if
            // Insert throws.
            category.SetParentId(parent.Guid);
            category.SetDatabase(db);
            // Writes the category's own definition list, where the other overload takes the list
            // as an argument.
            db.CategoryParamTable.Add(category, category.ParamDefinitionList);
            return true;
        }

        public bool Remove(DbCategory category)
        {
            using (DbCommand cmd = db.Connection.CreateCommand())
            {
                // Both Guid and ParentGuid must match the row. The result is true whether or not a
                // row was deleted, and parameter rows are left for CategoryParamTable.Remove.
                cmd.CommandText = "DELETE FROM FamilyLibCategory WHERE Guid = @Guid AND ParentGuid = @ParentGuid";
                AddParameter(cmd, "@Guid", category.Guid.ToString());
                AddParameter(cmd, "@ParentGuid", category.ParentId.ToString());
                cmd.ExecuteNonQuery();
                return true;
            }
        }

        public bool Update(DbCategory category)
        {
            try
            {
                using (DbCommand cmd = db.Connection.CreateCommand())
                {
                    // ParentGuid is among the columns set, so an update can also move the category
                    // under another parent.
                    cmd.CommandText = "UPDATE FamilyLibCategory SET Name = @Name, ParentGuid = @ParentGuid, \"Limit\" = @Limit, Version = @Version, Description = @Description, Image = @Image, KeyName = @KeyName WHERE Guid = @Guid";
                    AddParameter(cmd, "@Name", category.Name ?? string.Empty);
                    AddParameter(cmd, "@ParentGuid", category.ParentId.ToString());
                    AddParameter(cmd, "@Limit", category.Limit ? 1 : 0);
                    AddParameter(cmd, "@Version", category.Version ?? string.Empty);
                    AddParameter(cmd, "@Description", category.Description ?? string.Empty);
                    AddParameter(cmd, "@Image", ImageBytes(category.Image));
                    AddParameter(cmd, "@KeyName", category.KeyName ?? string.Empty);
                    AddParameter(cmd, "@Guid", category.Guid.ToString());
                    // False when no row carries the category's Guid.
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("修改构件信息失败，原因：" + ex.Message);
            }
        }

        List<DbCategory> Select(string where, string name, object value)
        {
            List<DbCategory> categoryList = new List<DbCategory>();
            using (DbCommand cmd = db.Connection.CreateCommand())
            {
                // The where clause is appended straight after the table name, so callers pass it
                // with a leading space, or empty for all rows.
                cmd.CommandText = "SELECT " + Columns + " FROM FamilyLibCategory" + where;
                if (name != null)
                {
                    AddParameter(cmd, name, value);
                }
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DbCategory category = new DbCategory(reader["Name"].ToString().Trim(), new Guid(reader["ParentGuid"].ToString()));
                        byte[] buf = reader["Image"] as byte[];
                        // A NULL image comes back as a blank 200 by 200 bitmap, so Image is never
                        // null after a read.
                        category.Image = buf != null ? new Bitmap(new MemoryStream(buf)) : new Bitmap(200, 200);
                        category.SetId(new Guid(reader["Guid"].ToString()));
                        // Limit holds 1 or 0 as written above; any nonzero value reads as true.
                        category.Limit = Convert.ToBoolean(reader["Limit"]);
                        category.Description = reader["Description"].ToString().Trim();
                        // Version is the one text column read without Trim.
                        category.Version = reader["Version"].ToString();
                        category.KeyName = reader["KeyName"].ToString().Trim();
                        category.SetDatabase(db);
                        categoryList.Add(category);
                    }
                }
            }
            return categoryList;
        }

        public List<DbCategory> this[Parent parent]
        {
            get { return Select(" WHERE ParentGuid = @ParentGuid", "@ParentGuid", parent.Guid.ToString()); }
        }

        public List<DbCategory> GetAll()
        {
            return Select("", null, null);
        }

        public DbCategory this[Guid id]
        {
            get
            {
                // Null when no row has the Guid.
                List<DbCategory> list = Select(" WHERE Guid = @Guid", "@Guid", id.ToString());
                return list.Count > 0 ? list[0] : null;
            }
        }

        public DbCategory this[string name]
        {
            get
            {
                // When several categories share the name, the first row the query returns wins.
                List<DbCategory> list = Select(" WHERE Name = @Name", "@Name", name ?? string.Empty);
                return list.Count > 0 ? list[0] : null;
            }
        }

        /// <summary>
        /// As the other libraries do, parentIsRoot is not read: the same result as the name-only lookup.
        /// </summary>
        public DbCategory this[string name, bool parentIsRoot]
        {
            get { return this[name]; }
        }
    }
}
