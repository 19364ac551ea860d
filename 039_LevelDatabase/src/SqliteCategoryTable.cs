using System;
using System.Data;
using System.Reflection;
using System.Data.Common;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

namespace LevelDatabase
{
    /// <summary>
    /// 构件类型表，存储结构构件类型、结构不构件类型和标准件类型
    /// </summary>
    public class SqliteCategoryTable : ICategoryTable
    {
        /// <summary>
        /// Shared connection owner; every command here runs on its dbCon, so the table is only
        /// usable while that database is open.
        /// </summary>
        SqliteDatabase db;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="db"></param>
        public SqliteCategoryTable(SqliteDatabase db)
        {
            this.db = db;
        }

        /// <summary>
        /// Doubling each single quote keeps a value inside its quoted SQL literal, e.g. O'Brien
        /// becomes O''Brien. A null stays null, and string.Format then writes it as an empty
        /// string, so a null name is stored as ''.
        /// </summary>
        static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 添加第一类型
        /// <para>第一类型应该预先定义，用户不应该添加</para>
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool Add(DbCategory category)
        {
            // A null Image leaves bs null, so the image column receives a null parameter value.
            Byte[] bs = null;
            if (category.Image != null)
            {
                MemoryStream ms = new MemoryStream();
                category.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                bs = ms.ToArray();
            }
            try
            {
                using (DbCommand command = db.dbCon.CreateCommand())
                {
                    // Limit is written as 1 or 0 inside a quoted literal, and the readers convert
                    // that column back to a bool.
                    int iLimit = 0;
                    if (category.Limit)
                        iLimit = 1;
                    else
                        iLimit = 0;
                    // Top-level insert: parentid is whatever the category already holds, and
                    // version and description are not written here, unlike the two-argument Add.
                    string insert = string.Format("insert into Resource(name,parentid,Limit,guid,image)"
                       + "values ('{0}','{1}','{2}','{3}',@I)", Escape(category.Name), category.ParentId.ToString(), iLimit,
                       category.Guid.ToString());
                    command.CommandText = insert;
                    // The SQLite parameter type is created by name from the assembly loaded in
                    // SqliteDatabase, with constructor arguments (name, value) binding the bytes
                    // to @I.
                    object para = db.Sqlite.CreateInstance(
        SqliteDatabase.SQLiteParameter, true, BindingFlags.CreateInstance, null,
        new object[] { "@I", bs }, null, new object[0]);
                    command.Parameters.Add(para);
                    command.ExecuteNonQuery();
                    // Attaching the database only after the insert succeeds keeps a failed
                    // category detached.
                    category.SetDatabase(db);
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("创建构件类型失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 添加第三类或第四类型
        /// <para>只能添加第三类和第四类型作为第一类型和第二类型的子类型</para>
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool Add(Parent parent, DbCategory category)
        {
            try
            {
                // Child insert: it stores version and description but no image, so the image
                // column stays empty until Update writes one.
                int iLimit = 0;
                if (category.Limit)
                    iLimit = 1;
                else
                    iLimit = 0;
                // ExecuteCommand returning -1 is treated as failure; any other count counts as
                // success.
                if (db.ExecuteCommand(string.Format("insert into Resource(name,parentid,Limit,guid,version,description)"
                        + "values ('{0}','{1}','{2}','{3}','{4}','{5}')", Escape(category.Name), parent.Guid.ToString(),iLimit,
                        category.Guid.ToString(), Escape(category.Version), Escape(category.Description))) == -1)
                {
                    return false;
                }
                else
                {
                    // The in-memory ParentId is set to the parent's Guid only after the row is
                    // written, keeping the object consistent with what was stored.
                    category.SetParentId(parent.Guid);
                    category.SetDatabase(db);
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("创建构件类型失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除类型
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool Remove(DbCategory category)
        {
            // A row is deleted only when both its guid and its stored parentid match the object,
            // so a category whose ParentId changed in memory without an Update deletes nothing and
            // false is returned.
            if (db.ExecuteCommand(string.Format("delete from Resource where  guid='{0}' and parentid='{1}'",
                category.Guid.ToString(), category.ParentId)) > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 更新类型
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool Update(DbCategory category)
        {
            try
            {
                int iLimit = 0;
                if (category.Limit)
                    iLimit = 1;
                else
                    iLimit = 0;
                using (DbCommand com = db.dbCon.CreateCommand())
                {
                    com.CommandText = string.Format("update Resource set name = '{0}',parentid='{1}',limit='{2}',Version='{3}',description='{4}',image={5} "
               + "where guid = '{6}'", Escape(category.Name), category.ParentId.ToString(), iLimit, Escape(category.Version),
               Escape(category.Description), "@I", category.Guid.ToString());
                    Byte[] bs = null;
                    object para;
                    if (category.Image != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        category.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        bs = ms.ToArray();
                    }
                    para = db.Sqlite.CreateInstance(
SqliteDatabase.SQLiteParameter, true, BindingFlags.CreateInstance, null,
new object[] { "@I", bs }, null, new object[0]);
                    com.Parameters.Add(para);
                    // ExecuteNonQuery returns the number of affected rows, so a guid with no
                    // matching row still gives true, because zero is not -1.
                    if (com.ExecuteNonQuery() != -1)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("更新构件类型失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 索引
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DbCategory this[Guid id]
        {
            get
            {
                // Column order is limit, name, guid, parentid, image, description, version; the
                // indexes 0 to 6 in the code below depend on it.
                DataTable source = db.ExecQuery(string.Format("select limit,name,guid,parentid,image,description,version from Resource where guid='{0}'",
                    id.ToString()));
                if (source != null && source.Rows.Count > 0)
                {
                    // The constructor's fresh Guid is overwritten by SetId below, so the returned
                    // object keeps its stored identity.
                    DbCategory category = new DbCategory(source.Rows[0][1].ToString().Trim(), new Guid(source.Rows[0][3].ToString()));
                    Byte[] imageBytes = source.Rows[0][4] as Byte[];                 
                    Image image = null;
                    if (imageBytes != null)
                    {
                        // The Bitmap is built over a MemoryStream; bytes that are not a valid
                        // image throw here, and this indexer has no catch.
                        image = new Bitmap(new MemoryStream(imageBytes));
                    }
                    else
                    {
                        // Same blank placeholder as DbCategory's field default, so Image is never
                        // null after a read.
                        image = new Bitmap(200, 200);
                    }                    
                    category.Image = image; 
                    category.SetId(new Guid(source.Rows[0][2].ToString()));
                    // The limit column is converted to a bool with Convert.ToBoolean, the inverse
                    // of the 1/0 written on insert.
                    category.Limit = Convert.ToBoolean(source.Rows[0][0]);
                    category.Description = source.Rows[0][5].ToString();
                    category.Version = source.Rows[0][6].ToString();
                    category.SetDatabase(db);
                    return category;
                }
                else return null;
            }
        }
        /// <summary>
        /// 通过类型名称索引获取类型
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public DbCategory this[string name]
        {
            get
            {
                DbCategory category = null;
                // Any failure, including bad image bytes or an unparsable Guid, is swallowed and
                // null is returned, as it is when no row matches.
                try
                {
                    DataTable source = db.ExecQuery(string.Format("select limit,name,guid,parentid,image,description,version from Resource where name='{0}'",
                    Escape(name)));
                    // Names are not required to be unique; when several rows match, only the first
                    // one the query returns is used.
                    if (source != null && source.Rows.Count > 0)
                    {
                        category = new DbCategory(source.Rows[0][1].ToString().Trim(), new Guid(source.Rows[0][3].ToString()));
                        Byte[] imageBytes = source.Rows[0][4] as Byte[];
                        Image image = null;
                        if(imageBytes!=null)
                        {                            
                            image = new Bitmap(new MemoryStream(imageBytes));                            
                        }
                        else
                        {
                            image = new Bitmap(200, 200);
                        }
                        category.Image = image;
                        category.SetId(new Guid(source.Rows[0][2].ToString()));
                        category.Limit = Convert.ToBoolean(source.Rows[0][0]);
                        category.Description = source.Rows[0][5].ToString();
                        category.Version = source.Rows[0][6].ToString();
                        category.SetDatabase(db);
                    }
                }
                catch (Exception)
                { }
                return category;
            }
        }
        /// <summary>
        /// 获取指定类型的子类型
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public List<DbCategory> this[Parent parent]
        {
            get
            {
                List<DbCategory> list = new List<DbCategory>();
                // Children are all rows whose parentid equals this parent's Guid; a parent without
                // children gives an empty list, never null.
                DataTable source = db.ExecQuery(string.Format("select limit,name,guid,parentid,image,description,version from Resource where parentid = '{0}'",
                   parent.Guid.ToString()));
                if (source != null && source.Rows.Count > 0)
                {
                    for (int i = 0; i < source.Rows.Count; i++)
                    {
                        DbCategory category = new DbCategory(source.Rows[i][1].ToString().Trim(), new Guid(source.Rows[i][3].ToString()));
                        Byte[] imageBytes = source.Rows[i][4] as Byte[];
                        Image image = null;
                        if (imageBytes != null)
                        {
                            image = new Bitmap(new MemoryStream(imageBytes));
                        }
                        else
                        {
                            image = new Bitmap(200, 200);
                        }
                        category.Image = image;
                        category.SetId(new Guid(source.Rows[i][2].ToString()));
                        category.Limit = Convert.ToBoolean(source.Rows[i][0]);
                        category.Description = source.Rows[i][5].ToString();
                        category.Version = source.Rows[i][6].ToString();
                        category.SetDatabase(db);
                        list.Add(category);
                    }
                }
                return list;
            }
        }
        /// <summary>
        /// 获取所有类型
        /// </summary>
        /// <returns></returns>
        public List<DbCategory> GetAll()
        {
            List<DbCategory> list = new List<DbCategory>();
            // Reads every row, top-level and child alike, into one flat list with no ordering
            // clause.
            DataTable source = db.ExecQuery("select limit,name,guid,parentid,image,description,version from Resource");
            if (source != null && source.Rows.Count > 0)
            {
                for (int i = 0; i < source.Rows.Count; i++)
                {
                    DbCategory category = new DbCategory(source.Rows[i][1].ToString().Trim(), new Guid(source.Rows[i][3].ToString()));
                    Byte[] imageBytes = source.Rows[i][4] as Byte[];                    
                    Image image = null;
                    if (imageBytes != null)
                    {
                        image = new Bitmap(new MemoryStream(imageBytes));
                    }
                    else
                    {
                        image = new Bitmap(200, 200);
                    }
                    category.Image = image;
                    category.SetId(new Guid(source.Rows[i][2].ToString()));
                    category.Limit = Convert.ToBoolean(source.Rows[i][0]);
                    category.Description = source.Rows[i][5].ToString();
                    category.Version = source.Rows[i][6].ToString();
                    category.SetDatabase(db);
                    list.Add(category);
                }
            }
            return list;
        }
    }
}
