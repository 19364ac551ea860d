/*
 * Maps categories to rows of FamilyLibCategory on SQL Server through inserts, an update, a delete
 * and several lookups that rebuild DbCategory objects. Images are stored as JPEG bytes in a
 * varbinary column; on read, a missing image becomes a blank 200x200 bitmap. Both Add overloads
 * insert the category row first and then pass its parameter definitions to db.CategoryParamTable,
 * so parameter rows follow the category row. Each object read or added gets SetDatabase(db), which
 * ties it to the same database.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace WeldeRex
{
    /// <summary>
    /// 构件表类
    /// </summary>
    public class SqlServerCategoryTable : ICategoryTable
    {
        private FamilyLibDatabase db;

        public SqlServerCategoryTable(FamilyLibDatabase db)
        {
            this.db = db;
        }

        /// <summary>
        /// Inserts the category under its own ParentId and then stores cpdl as its parameters. Any
        /// failure, including one in the parameter inserts, is rethrown as a new Exception whose
        /// message is a fixed prefix plus the original message. A category row already written
        /// stays in place if the parameter step fails.
        /// </summary>
        public bool Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            byte[] buf = null;
            if (category.Image != null)
            {
                // The JPEG encoding runs before the try block, so an encoding error reaches the
                // caller unwrapped.
                MemoryStream ms = new MemoryStream();
                category.Image.Save(ms, ImageFormat.Jpeg);
                buf = ms.ToArray();
            }
            try
            {
                using (SqlCommand cmd =
                    ((SqlConnection)db.Connection).CreateCommand())
                {
                    // Limit is written as 1 for true and 0 for false, and the digit is inlined as
                    // a quoted literal.
                    int limitbit = 0;
                    if (category.Limit == true)
                        limitbit = 1;
                    else
                        limitbit = 0;
                    // Format indices 0 and 4 are absent from the pattern, so Name and KeyName
                    // enter only as the @Name and @KeyName parameters. {5} expands to the text
                    // @Image, which binds the image as a parameter. ParentGuid, Limit and Guid are
                    // inlined as quoted text.
                    cmd.CommandText = string.Format("INSERT INTO FamilyLibCategory (Name,ParentGuid,Limit,Guid,KeyName,Image) VALUES(@Name,'{1}','{2}','{3}',@KeyName,{5})",
                        category.Name, category.ParentId.ToString(), limitbit, category.Guid.ToString(),
                        category.KeyName, "@Image");
                    cmd.Parameters.AddWithValue("@Name", (object)category.Name ?? string.Empty);
                    cmd.Parameters.AddWithValue("@KeyName", (object)category.KeyName ?? string.Empty);

                    SqlParameter photoParameter = new
                        SqlParameter("@Image", SqlDbType.VarBinary);
                    // A null Value would leave the parameter unsupplied; DBNull.Value stores SQL
                    // NULL when there is no image.
                    photoParameter.Value = (object)buf ?? DBNull.Value;
                    cmd.Parameters.Add(photoParameter);
                    cmd.ExecuteNonQuery();

                    // The object is linked to this database before its parameters are inserted.
                    category.SetDatabase(db);
                    db.CategoryParamTable.Add(category,cpdl);

                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("导入构件信息失败，原因：" + ex.Message);
            }
        }

        /// <summary>
        /// Performs the same insert as the other overload, with two differences: the parent comes
        /// from parent.Guid and the parameters from category.ParamDefinitionList. Here the JPEG
        /// encoding sits inside the try, so encoding errors are wrapped as well.
        /// </summary>
        public bool Add(Parent parent, DbCategory category)
        {
            try
            {
                using (SqlCommand cmd = ((SqlConnection)db.Connection).CreateCommand())
                {
                    int limitbit = 0;
                    if (category.Limit == true)
                        limitbit = 1;
                    else
                        limitbit = 0;
                    cmd.CommandText = string.Format("INSERT INTO FamilyLibCategory (Name,ParentGuid,Limit,Guid,KeyName,Image) VALUES(@Name,'{1}','{2}','{3}',@KeyName,{5})",
                        category.Name, parent.Guid.ToString(), limitbit, category.Guid.ToString(),
                        category.KeyName, "@Image");
                    cmd.Parameters.AddWithValue("@Name", (object)category.Name ?? string.Empty);
                    cmd.Parameters.AddWithValue("@KeyName", (object)category.KeyName ?? string.Empty);

                    SqlParameter imageParameter = new
                        SqlParameter("@Image", SqlDbType.VarBinary);
                    imageParameter.Value = DBNull.Value;
                    byte[] buf = null;
                    if (category.Image != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        category.Image.Save(ms, ImageFormat.Jpeg);
                        buf = ms.ToArray();
                        imageParameter.Value = buf;
                    }
                    cmd.Parameters.Add(imageParameter);
                    cmd.ExecuteNonQuery();

                    // ParentId changes only after the row is written, so if ExecuteNonQuery
                    // throws, the object keeps its old parent.
                    category.SetParentId(parent.Guid);

                    category.SetDatabase(db);
                    db.CategoryParamTable.Add(category, category.ParamDefinitionList);

                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("导入构件信息失败，原因：" + ex.Message);
            }
        }

        /// <summary>
        /// Matches on both Guid and ParentId, so a category whose ParentId differs from the stored
        /// ParentGuid deletes nothing. The method returns db.ExecuteCommand's result as it is.
        /// Parameter rows in FamilyLibCategoryParam are not touched here.
        /// </summary>
        public bool Remove(DbCategory category)
        {
            if (db.ExecuteCommand(string.Format("DELETE FROM FamilyLibCategory WHERE Guid = '{0}' AND ParentGuid = '{1}'",
                category.Guid.ToString(), category.ParentId)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Updates the row matched by both KeyName and Guid, so a KeyName changed on the object
        /// matches no row. The method returns true unless ExecuteNonQuery returns -1. Zero matched
        /// rows give 0 and therefore still return true.
        /// </summary>
        public bool Update(DbCategory category)
        {
            try
            {
                // Limit is converted to 1 or 0 the same way as in Add.
                int limitbit = 0;
                if (category.Limit == true)
                    limitbit = 1;
                else
                    limitbit = 0;
                using (SqlCommand cmd = ((SqlConnection)db.Connection).CreateCommand())
                {
                    // Format indices 0, 3, 4 and 6 are not used as text: those values are bound as
                    // parameters. {5} becomes @Image, and ParentGuid, Limit and Guid are inlined
                    // as quoted text.
                    cmd.CommandText = string.Format("UPDATE FamilyLibCategory SET Name = @Name, ParentGuid = '{1}', Limit = '{2}', Version = @Version, Description = @Description, Image = {5} WHere KeyName = @KeyName AND Guid = '{7}'",
                        category.Name, category.ParentId.ToString(),
                        limitbit, category.Version, category.Description, "@Image", category.KeyName, category.Guid.ToString());
                    cmd.Parameters.AddWithValue("@Name", (object)category.Name ?? string.Empty);
                    cmd.Parameters.AddWithValue("@Version", (object)category.Version ?? string.Empty);
                    cmd.Parameters.AddWithValue("@Description", (object)category.Description ?? string.Empty);
                    cmd.Parameters.AddWithValue("@KeyName", (object)category.KeyName ?? string.Empty);
                    SqlParameter imageParameter = new
                        SqlParameter("@Image", SqlDbType.VarBinary);
                    // With no image the parameter holds a null value.
                    imageParameter.Value = DBNull.Value;
                    byte[] buf = null;
                    if (category.Image != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        category.Image.Save(ms, ImageFormat.Jpeg);
                        buf = ms.ToArray();
                        imageParameter.Value = buf;
                    }
                    cmd.Parameters.Add(imageParameter);
                    if (cmd.ExecuteNonQuery() != -1)
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("修改构件信息失败，原因：" + ex.Message);
            }
        }

        /// <summary>
        /// Looks up one category by Guid and uses only the first row. It returns null when no row
        /// matches.
        /// </summary>
        public DbCategory this[Guid id]
        {
            get
            {
                DataTable dt = db.ExecQuery(string.Format("SELECT [Limit] ,[Guid] ,[ParentGuid] ,[Image],[Description],[Version],[KeyName],[Name] FROM FamilyLibCategory WHERE Guid = '{0}'", id.ToString()));
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The first constructor argument takes the Name column, added at the end of
                    // this SELECT.
                    DbCategory category = new DbCategory(dt.Rows[0]["Name"].ToString().Trim(), new Guid(dt.Rows[0][2].ToString()));
                    // Index 3 is the Image column in this SELECT, so buf is null when no image
                    // is stored.
                    Byte[] buf = dt.Rows[0][3] as Byte[];
                    Image image = null;
                    if (buf != null)
                    {
                        // The image is decoded from the stored bytes; bytes that are not a valid
                        // image make the Bitmap constructor throw.
                        image = new Bitmap(new MemoryStream(buf));
                    }
                    else
                    {
                        // A blank 200x200 bitmap stands in when no image is stored, so callers
                        // always get a non-null Image.
                        image = new Bitmap(200, 200);
                    }
                    category.Image = image;
                    // Column 1 holds the category's own Guid.
                    category.SetId(new Guid(dt.Rows[0][1].ToString()));
                    // Convert.ToBoolean reads the bit column; a DBNull value here would throw
                    // InvalidCastException.
                    category.Limit = Convert.ToBoolean(dt.Rows[0][0]);
                    category.Description = dt.Rows[0]["Description"].ToString();
                    category.Version = dt.Rows[0]["Version"].ToString();
                    category.SetDatabase(this.db);
                    category.KeyName = dt.Rows[0]["KeyName"].ToString();
                    return category;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Finds a category by exact name. Single quotes are doubled, so a'b is sent as a''b and
        /// matches the literal name. A null name searches for the empty string. When several rows
        /// share the name, the first returned row wins; no row gives null.
        /// </summary>
        public DbCategory this[string name]
        {
            get
            {
                DbCategory category = null;
                DataTable dt = db.ExecQuery(string.Format("SELECT [Limit] ,[Guid] ,[ParentGuid] ,[Image],[Description],[Version],[KeyName],[Name] FROM FamilyLibCategory WHERE Name = '{0}'", (name ?? string.Empty).Replace("'", "''")));
                if (dt != null && dt.Rows.Count > 0)
                {
                    category = new DbCategory(dt.Rows[0]["Name"].ToString().Trim(), new Guid(dt.Rows[0][2].ToString()));
                    Byte[] buf = dt.Rows[0][3] as Byte[];
                    Image image = null;
                    if (buf != null)
                    {
                        image = new Bitmap(new MemoryStream(buf));
                    }
                    else
                    {
                        image = new Bitmap(200, 200);
                    }
                    category.Image = image;
                    category.SetId(new Guid(dt.Rows[0][1].ToString()));
                    category.Limit = Convert.ToBoolean(dt.Rows[0][0]);
                    category.Description = dt.Rows[0]["Description"].ToString();
                    category.Version = dt.Rows[0]["Version"].ToString();
                    category.KeyName = dt.Rows[0]["KeyName"].ToString();
                    category.SetDatabase(this.db);
                }
                return category;
            }
        }

        /// <summary>
        /// parentIsRoot is not read, so this gives the same result as the single-argument name
        /// lookup.
        /// </summary>
        public DbCategory this[string name,bool parentIsRoot]
        {
            get
            {
                DbCategory category = null;
                DataTable dt = db.ExecQuery(string.Format("SELECT [Limit] ,[Guid] ,[ParentGuid] ,[Image],[Description],[Version],[KeyName],[Name] FROM FamilyLibCategory WHERE Name = '{0}'", (name ?? string.Empty).Replace("'", "''")));
                if (dt != null && dt.Rows.Count > 0)
                {
                    category = new DbCategory(dt.Rows[0]["Name"].ToString().Trim(), new Guid(dt.Rows[0][2].ToString()));
                    Byte[] buf = dt.Rows[0][3] as Byte[];
                    Image image = null;
                    if (buf != null)
                    {
                        image = new Bitmap(new MemoryStream(buf));
                    }
                    else
                    {
                        image = new Bitmap(200, 200);
                    }
                    category.Image = image;
                    category.SetId(new Guid(dt.Rows[0][1].ToString()));
                    category.Limit = Convert.ToBoolean(dt.Rows[0][0]);
                    category.Description = dt.Rows[0]["Description"].ToString();
                    category.Version = dt.Rows[0]["Version"].ToString();
                    category.KeyName = dt.Rows[0]["KeyName"].ToString();
                    category.SetDatabase(this.db);
                }
                return category;
            }
        }

        /// <summary>
        /// Returns every direct child of parent, or an empty list if there are none. Name comes
        /// first in this SELECT, so the positions shift against the single-row lookups: 1 is Limit,
        /// 2 is Guid, 3 is ParentGuid and 4 is Image.
        /// </summary>
        public List<DbCategory> this[Parent parent]
        {
            get
            {
                List<DbCategory> categoryList = new List<DbCategory>();
                DataTable dt = db.ExecQuery(string.Format("SELECT [Name],[Limit] ,[Guid] ,[ParentGuid] ,[Image],[Description],[Version],[KeyName] FROM FamilyLibCategory WHERE ParentGuid = '{0}'", parent.Guid.ToString()));
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DbCategory category = new DbCategory(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][3].ToString()));
                        Byte[] buf = dt.Rows[i][4] as Byte[];
                        Image image = null;
                        if (buf != null)
                        {
                            image = new Bitmap(new MemoryStream(buf));
                        }
                        else
                        {
                            image = new Bitmap(200, 200);
                        }
                        category.Image = image;
                        // Guid is passed to SetId while ParentGuid went to the constructor.
                        category.SetId(new Guid(dt.Rows[i][2].ToString()));
                        category.Limit = Convert.ToBoolean(dt.Rows[i][1]);
                        category.Description = dt.Rows[i]["Description"].ToString();
                        category.Version = dt.Rows[i]["Version"].ToString();
                        category.KeyName = dt.Rows[i]["KeyName"].ToString();
                        category.SetDatabase(this.db);

                        categoryList.Add(category);
                    }
                }
                return categoryList;
            }
        }

        /// <summary>
        /// Loads every category with the same column layout as the parent lookup. Unlike the other
        /// reads, it trims Description and KeyName.
        /// </summary>
        public List<DbCategory> GetAll()
        {
            List<DbCategory> categoryList = new List<DbCategory>();
            DataTable dt = db.ExecQuery("SELECT [Name],[Limit] ,[Guid] ,[ParentGuid] ,[Image],[Description],[Version],[KeyName] FROM FamilyLibCategory");
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DbCategory category = new DbCategory(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][3].ToString()));
                    Byte[] buf = dt.Rows[i][4] as Byte[];
                    Image image = null;
                    if (buf != null)
                    {
                        image = new Bitmap(new MemoryStream(buf));
                    }
                    else
                    {
                        image = new Bitmap(200, 200);
                    }
                    category.Image = image;
                    category.SetId(new Guid(dt.Rows[i][2].ToString()));
                    category.Limit = Convert.ToBoolean(dt.Rows[i][1]);
                    category.Description = dt.Rows[i]["Description"].ToString().Trim();
                    category.Version = dt.Rows[i]["Version"].ToString();
                    category.KeyName = dt.Rows[i]["KeyName"].ToString().Trim();
                    category.SetDatabase(this.db);

                    categoryList.Add(category);
                }
            }
            return categoryList;
        }
    }
}
