/*
 * Provides selection wrappers for categories and families, plus MySQL-backed tables that store
 * categories and each category's parameter definitions. Every table method opens the owning
 * database's connection if it is closed, runs a command or query, and on normal return leaves the
 * connection closed. Statement text comes from numbered CommonResource strings; string values are
 * escaped before being formatted in, while Guids and flags are formatted in directly. Category
 * reads map row columns by position onto a DbCategory, decode stored image bytes, and attach the
 * database. Adding a category writes its row first, then passes its parameter definitions to the
 * database's CategoryParamTable.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace WeldeRex
{
    /// <summary>
    /// 用于数据的选择，类似于树的节点，让用户选择
    /// </summary>
    public class CategoryForSelect
    {
        private List<FamilyForSelect> _FamilyList;
        private DbCategory _Parent;
        private DbCategory _Category;
        public List<FamilyForSelect> FamilyList
        {
            get { return _FamilyList; }
            set { _FamilyList = value; }
        }
        public DbCategory Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }
        public  DbCategory Category
        {
            get { return _Category; }
            set { _Category = value; }
        }
        /// <summary>
        /// The constructor sets only Category and an empty FamilyList. Parent stays null until it
        /// is assigned, and nothing here sets the Category back-reference of the FamilyForSelect
        /// entries added to FamilyList.
        /// </summary>
        public CategoryForSelect(DbCategory category)
        {
            this.Category = category;
            this.FamilyList = new List<FamilyForSelect>(); 
        }

        /// <summary>
        /// Display text is the wrapped category's Name, so Category must be non-null before the
        /// node is shown or converted to a string.
        /// </summary>
        public override string ToString()
        {
            return this.Category.Name;
        }
    }
    /// <summary>
    /// 用于族的选择，而且知道了自己是哪一个类别的
    /// </summary>

    public class FamilyForSelect
    {
        /// <summary>
        /// Back-reference to the owning category node. The constructor does not set it, so it stays
        /// null until it is assigned.
        /// </summary>
        private CategoryForSelect _Category;
        private DbFamily _Family;
        private bool _Selected ;

        public CategoryForSelect Category
        {
            get { return _Category; }
            set { _Category = value; }
        }
        public DbFamily Family
        {
            get { return _Family; }
            set { _Family = value; }
        }
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }
        /// <summary>
        /// New entries start with Selected = true, so a list built from fresh wrappers begins with
        /// every family marked selected.
        /// </summary>
        public FamilyForSelect(DbFamily family)
        {
            this.Family = family;
            this.Selected = true;
        }
        /// <summary>
        /// Display text is the family's Name; Family must be non-null here.
        /// </summary>
        public override string ToString()
        {
            return this.Family.Name;
        }
    }
    /// <summary>
    /// Declares no members.
    /// </summary>
    public class WeldeRex
    {
    }

    /// <summary>
    /// Stores parameter definitions keyed by a category's Guid, using the MySqlDatabase's
    /// Connection, ExecuteCommand and ExecQuery.
    /// </summary>
    public class MySqlCategoryParamTable : ICategoryParamTable
    {
        private MySqlDatabase db;
        public MySqlCategoryParamTable(MySqlDatabase db)
        {
            this.db = db;
        }

        /// <summary>
        /// Null passes through as null. Any other value goes through MySqlHelper.EscapeString, so a
        /// quote inside a value cannot end the literal in the formatted statement; for example, 10'
        /// pipe becomes 10\' pipe.
        /// </summary>
        private static string EscapeValue(string value)
        {
            return value == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        #region ICategoryParamTable 成员

        /// <summary>
        /// Runs one command per definition, in list order, all inside a single open/close of the
        /// connection. An empty list opens and closes the connection without running a command.
        /// There is no transaction, so an exception partway through leaves the earlier commands
        /// already executed. The boolean result of ExecuteCommand is not inspected.
        /// </summary>
        public void Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            if (this.db.Connection.State == ConnectionState.Closed)
            {
                this.db.Connection.Open();
            }
            for (int i = 0; i < cpdl.Count; i++)
            {
                // Placeholders are filled in this order: escaped name, category Guid, escaped
                // unit, escaped description.
                this.db.ExecuteCommand(string.Format(CommonResource.get(859), EscapeValue(cpdl[i].Name), category.Guid.ToString(), EscapeValue(cpdl[i].Unit), EscapeValue(cpdl[i].Description)));
            }
            if (this.db.Connection.State == ConnectionState.Open)
            {
                this.db.Connection.Close();
            }
        }

        /// <summary>
        /// Returns the definitions stored for the category, built from the query text 860, the
        /// category Guid and the trailing text 861. A null table yields an empty list.
        /// </summary>
        public List<DbParamDefinition> this[DbCategory category]
        {
            get
            {
                if (this.db.Connection.State == ConnectionState.Closed)
                {
                    this.db.Connection.Open();
                }
                List<DbParamDefinition> list = new List<DbParamDefinition>();
                DataTable dt = this.db.ExecQuery(CommonResource.get(860) + category.Guid.ToString() + CommonResource.get(861));
                // The connection can be closed before the rows are read because the DataTable
                // already holds the results in memory.
                if (this.db.Connection.State == ConnectionState.Open)
                {
                    this.db.Connection.Close();
                }
                if (dt != null)
                {
                   
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Columns 0, 1 and 2 are read as name, unit and description, each trimmed.
                        // Rows carry no parameter type or group, so these are fixed to
                        // ParameterType.Invalid and BuiltInParameterGroup.INVALID, with kind
                        // ParamDefinitionType.CaregoryParam.
                        DbParamDefinition cpd = new DbParamDefinition(dt.Rows[i][0].ToString().Trim(),Autodesk.Revit.DB.ParameterType.Invalid ,ParamDefinitionType.CaregoryParam ,Autodesk.Revit.DB.BuiltInParameterGroup.INVALID );
                        cpd.Unit = dt.Rows[i][1].ToString().Trim();
                        cpd.Description = dt.Rows[i][2].ToString().Trim();
                        list.Add(cpd);
                    }
                }
                return list;
            }
        }


        /// <summary>
        /// Builds its statement from text 862, the category Guid and the same trailing text 861
        /// used by the indexer query. The result of ExecuteCommand is not returned, so the caller
        /// cannot tell whether any row was affected.
        /// </summary>
        public void Remove(DbCategory category)
        {
            if (this.db.Connection.State == ConnectionState.Closed)
            {
                this.db.Connection.Open();
            }
            this.db.ExecuteCommand(CommonResource.get(862) + category.Guid.ToString() + CommonResource.get(861));
            if (this.db.Connection.State == ConnectionState.Open)
            {
                this.db.Connection.Close();
            }
        }
        #endregion
    }

    /// <summary>
    /// Category store on a FamilyLibDatabase, which also supplies the CategoryParamTable and
    /// SubjectTable this class uses.
    /// </summary>
    public class MySqlCategoryTable : ICategoryTable
    {
        private FamilyLibDatabase db;
        public MySqlCategoryTable(FamilyLibDatabase db)
        {
            this.db = db;
        }

        private static string EscapeValue(string value)
        {
            return value == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        #region ICategoryTable 成员

        /// <summary>
        /// Adds a category under its own ParentId. The call either returns true or throws; it never
        /// returns false.
        /// </summary>
        public bool Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            #region
            // The image is JPEG-encoded before the connection is opened. A null Image leaves
            // bImage null, so the blob parameter is sent with a null value.
            byte[] bImage = null;
            if (category.Image != null)
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                category.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                bImage = ms.ToArray();
            }
            #endregion
            try
            {
                MySql.Data.MySqlClient.MySqlConnection connection = (MySql.Data.MySqlClient.MySqlConnection)this.db.Connection;
                if (this.db.Connection.State == ConnectionState.Closed)
                {
                    this.db.Connection.Open();
                }
                using (MySql.Data.MySqlClient.MySqlCommand command=connection.CreateCommand())
                {
                    // Limit is stored as 1 for true and 0 for false.
                    int iLimit = 0;
                    if (category.Limit == true)
                    {
                        iLimit = 1;
                    }
                    else
                    {
                        iLimit = 0;
                    }
                    // Placeholders are filled in this order: escaped name, ParentId, limit flag,
                    // Guid, escaped KeyName, and the parameter name from resource 864. The image
                    // therefore travels as a bound parameter and is not embedded in the text.
                    command.CommandText = string.Format(CommonResource.get(863), EscapeValue(category.Name), category.ParentId.ToString(), iLimit, category.Guid.ToString(), EscapeValue(category.KeyName), CommonResource.get(864));
                    // The parameter name must be the same resource 864 string placed in the text,
                    // or the blob would not bind to its placeholder.
                    MySql.Data.MySqlClient.MySqlParameter param = new MySql.Data.MySqlClient.MySqlParameter(CommonResource.get(864), MySql.Data.MySqlClient.MySqlDbType.Blob);
                    param.Value = bImage;
                    command.Parameters.Add(param);
                    command.ExecuteNonQuery();
                    // The connection is closed once the category row is written. The definitions
                    // are then written through CategoryParamTable.Add, which does its own open and
                    // close.
                    if (this.db.Connection.State == ConnectionState.Open)
                    {
                        this.db.Connection.Close();
                    }
                    // The database is attached to the category object before its definitions are
                    // added.
                    category.SetDatabase(this.db);
                    this.db.CategoryParamTable.Add(category, cpdl);
                    return true;
                }
            }
            catch (Exception e)
            {
                if (this.db.Connection.State == ConnectionState.Open)
                {
                    this.db.Connection.Close(); 
                }
                // Any failure, including one from the parameter-table step, is rethrown as a plain
                // Exception carrying only the prefix text 865 and the original message; the
                // original type and stack trace are not kept. The category row may already be
                // written when the definitions fail.
                throw new Exception(CommonResource.get(865) + e.Message);
            }
        }

        /// <summary>
        /// Same write as the other Add, except that parent.Guid fills the parent placeholder and
        /// the definitions come from category.ParamDefinitionList. Like the other Add, it returns
        /// true or throws.
        /// </summary>
        public bool Add(Parent parent, DbCategory category)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection connection =(MySql.Data.MySqlClient.MySqlConnection)this.db.Connection;
                if (this.db.Connection.State == ConnectionState.Closed)
                {
                    this.db.Connection.Open();
                }
                using (MySql.Data.MySqlClient.MySqlCommand command=connection.CreateCommand())
                {
                    int iLimit = 0;
                    if (category.Limit == true)
                    {
                        iLimit = 1;
                    }
                    else
                    {
                        iLimit = 0;
                    }
                    command.CommandText = string.Format(CommonResource.get(863), EscapeValue(category.Name), parent.Guid.ToString(), iLimit, category.Guid.ToString(), EscapeValue(category.KeyName), CommonResource.get(864));
                    MySql.Data.MySqlClient.MySqlParameter param = new MySql.Data.MySqlClient.MySqlParameter(CommonResource.get(864), MySql.Data.MySqlClient.MySqlDbType.Blob);
                    byte[] bImage = null;
                    #region
                    // The parameter's Value is assigned only when an image exists; otherwise it
                    // keeps whatever value the MySqlParameter had on creation.
                    if (category.Image != null)
                    {
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        category.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        bImage = ms.ToArray();
                        param.Value = bImage;
                    }
                    #endregion
                    command.Parameters.Add(param);

                    command.ExecuteNonQuery();
                    if (this.db.Connection.State == ConnectionState.Open)
                    {
                        this.db.Connection.Close();
                    }
                    // The category's ParentId is updated only after the row is written, so a
                    // failed write leaves the in-memory object unchanged.
                    category.SetParentId(parent.Guid);
                    category.SetDatabase(this.db);
                    this.db.CategoryParamTable.Add(category, category.ParamDefinitionList);
                    return true;
                }
            }
            catch (Exception e)
            {
                if (this.db.Connection.State == ConnectionState.Open)
                {
                    this.db.Connection.Close();
                }
                throw new Exception(CommonResource.get(865) + e.Message);
            }
        }

        /// <summary>
        /// Formats text 866 with the category Guid and its ParentId and returns ExecuteCommand's
        /// boolean. Both branches close the connection before returning.
        /// </summary>
        public bool Remove(DbCategory category)
        {
            if (this.db.Connection.State == ConnectionState.Closed)
            {
                this.db.Connection.Open();
            }


            if (db.ExecuteCommand(string.Format(CommonResource.get(866), category.Guid.ToString(), category.ParentId)))
            {
                if (this.db.Connection.State == ConnectionState.Open)
                {
                    this.db.Connection.Close();
                }
                return true;
            }
            else
            {
                if (this.db.Connection.State == ConnectionState.Open)
                {
                    this.db.Connection.Close();
                }
                return false;
            }
           
        }

        /// <summary>
        /// Rewrites the stored fields of the category from the object, including the image as a
        /// blob parameter named by resource 864.
        /// </summary>
        public bool Update(DbCategory category)
        {
            try
            {
                int iLimit = 0;
                if (category.Limit == true)
                {
                    iLimit = 1;
                }
                else
                {
                    iLimit = 0;
                }
                MySql.Data.MySqlClient.MySqlConnection connection = (MySql.Data.MySqlClient.MySqlConnection)this.db.Connection;
                if (this.db.Connection.State == ConnectionState.Closed)
                {
                    this.db.Connection.Open();
                }
                using (MySql.Data.MySqlClient.MySqlCommand command = connection.CreateCommand())
                {
                  
                    // Placeholders are filled in this order: escaped name, ParentId, limit flag,
                    // escaped version, escaped description, blob parameter name, escaped KeyName,
                    // and the Guid last.
                    command.CommandText = string.Format(CommonResource.get(867), EscapeValue(category.Name), category.ParentId.ToString(), iLimit, EscapeValue(category.Version), EscapeValue(category.Description), CommonResource.get(864), EscapeValue(category.KeyName), category.Guid.ToString());
                    MySql.Data.MySqlClient.MySqlParameter param = new MySql.Data.MySqlClient.MySqlParameter(CommonResource.get(864), MySql.Data.MySqlClient.MySqlDbType.Blob);
                    byte[] bImage = null;
                    #region
                    if (category.Image != null)
                    {
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        category.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        bImage = ms.ToArray();
                        param.Value = bImage;
                    }
                    #endregion
                    command.Parameters.Add(param);
                    // Only a count of -1 gives false. A count of 0, for example when no row
                    // matched, still returns true.
                    if (command.ExecuteNonQuery() != -1)
                    {
                        if (this.db.Connection.State == ConnectionState.Open)
                        {
                            this.db.Connection.Close();
                        }
                        return true;
                    }
                    else
                    {
                        if (this.db.Connection.State == ConnectionState.Open)
                        {
                            this.db.Connection.Close();
                        }
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // If the error message contains text 868, the reason is replaced with text 869.
                // The reason is then rethrown after prefix 870. Here the connection is closed
                // without checking its state first.
                string reason = ex.Message;
                if (ex.Message.Contains(CommonResource.get(868)))
                {
                    reason = CommonResource.get(869);
                }
                this.db.Connection.Close();
                throw new Exception(CommonResource.get(870) + reason);
            }
        }
      
        /// <summary>
        /// Looks up one category by its id using query 871 and reads only the first row. Returns
        /// null when there is no row.
        /// </summary>
        public DbCategory this[Guid id]
        {
            get
            {
                if (this.db.Connection.State == ConnectionState.Closed)
                {
                    this.db.Connection.Open();
                }

                DataTable dt = this.db.ExecQuery(string.Format(CommonResource.get(871), id.ToString()));
                if (this.db.Connection.State == ConnectionState.Open)
                {
                    this.db.Connection.Close();
                }
                // This requires at least one subject: an empty subject list makes the [0] index
                // throw, even when the query found a row.
                DbSubject subject = this.db.SubjectTable.AllSubject()[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Column 1 supplies the name and column 2 the Guid passed to the constructor.
                    // Column 2 is the value that this[string, bool] compares against the subject
                    // Guid.
                    DbCategory category = new DbCategory(dt.Rows[0][1].ToString().Trim(), new Guid(dt.Rows[0][2].ToString()));

                    #region
                    // A NULL blob arrives as DBNull, so the as cast gives null. In that case a
                    // blank 200x200 bitmap is used instead of leaving Image null.
                    byte[] bImage = dt.Rows[0][4] as byte[];
                    System.Drawing.Image image = null;
                    if (bImage != null)
                    {
                        image = new System.Drawing.Bitmap(new System.IO.MemoryStream(bImage));
                    }
                    else
                    {
                        image = new System.Drawing.Bitmap(200, 200);
                    }
                    #endregion
                    category.Image = image;
                    // Column 3 becomes the id, column 0 the Limit flag, column 7 the description,
                    // column 8 the version and column 12 the KeyName.
                    category.SetId(new Guid(dt.Rows[0][3].ToString()));
                    // Convert.ToBoolean maps a stored 1 to true and 0 to false.
                    category.Limit=System.Convert.ToBoolean( dt.Rows[0][0]);
                    category.Description = dt.Rows[0][7].ToString();
                    category.Version = dt.Rows[0][8].ToString();
                    category.SetDatabase(this.db);
                    category.KeyName =dt.Rows[0][12].ToString();
                    return category;
                }
                else
                {
                    if (this.db.Connection.State == ConnectionState.Open)
                    {
                        this.db.Connection.Close();
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Looks up a category by escaped name with query 872. The column layout matches the Guid
        /// lookup, and only the first row is used. Returns null when nothing matches, and does not
        /// consult the subject table.
        /// </summary>
        public DbCategory this[string name]
        {
            get
            {
                if (this.db.Connection.State == ConnectionState.Closed)
                {
                    this.db.Connection.Open();
                }
                DbCategory category=null;
               
                DataTable dt = this.db.ExecQuery(string.Format(CommonResource.get(872), EscapeValue(name)));
                if (this.db.Connection.State == ConnectionState.Open)
                {
                    this.db.Connection.Close();
                }
               
                if (dt != null && dt.Rows.Count > 0)
                {
                     category = new DbCategory(dt.Rows[0][1].ToString().Trim(), new Guid(dt.Rows[0][2].ToString()));

                    #region
                    byte[] bImage = dt.Rows[0][4] as byte[];
                    System.Drawing.Image image = null;
                    if (bImage != null)
                    {
                        image = new System.Drawing.Bitmap(new System.IO.MemoryStream(bImage));
                    }
                    else
                    {
                        image = new System.Drawing.Bitmap(200, 200);
                    }
                    #endregion
                    category.Image = image;
                    category.SetId(new Guid(dt.Rows[0][3].ToString()));
                    category.Limit = System.Convert.ToBoolean(dt.Rows[0][0]);
                    category.Description = dt.Rows[0][7].ToString();
                    category.Version = dt.Rows[0][8].ToString();
                    category.KeyName=dt.Rows[0][12].ToString();
                    category.SetDatabase(this.db);
                   
                }
                return category;
            }
        }

        /// <summary>
        /// Uses the same name query, but walks every row and overwrites category each time, so the
        /// last qualifying row wins. With parentIsRoot set, only rows whose column 2 text equals
        /// the first subject's Guid qualify. Example: rows A (parent = subject) and B (another
        /// parent) give A when the flag is true and B when it is false. The result is null when no
        /// row qualifies.
        /// </summary>
        public DbCategory this[string name, bool parentIsRoot]
        {
            get
            {
                if (this.db.Connection.State == ConnectionState.Closed)
                {
                    this.db.Connection.Open();
                }

                DataTable dt = this.db.ExecQuery(string.Format(CommonResource.get(872), EscapeValue(name)));

                if (this.db.Connection.State == ConnectionState.Open)
                {
                    this.db.Connection.Close();
                }
                DbCategory category = null;
                DbSubject subject = this.db.SubjectTable.AllSubject()[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {

                        if (parentIsRoot)
                        {
                            // The comparison is on text, so the stored column must use the same
                            // format and letter case that Guid.ToString produces.
                            if (dt.Rows[i][2].ToString() != subject.Guid.ToString())
                            {
                                continue;
                            }
                        }
                        category = new DbCategory(dt.Rows[i][1].ToString().Trim(), new Guid(dt.Rows[i][2].ToString()));


                        #region
                        byte[] bImage = dt.Rows[i][4] as byte[];
                        System.Drawing.Image image = null;
                        if (bImage != null)
                        {
                            image = new System.Drawing.Bitmap(new System.IO.MemoryStream(bImage));
                        }
                        else
                        {
                            image = new System.Drawing.Bitmap(200, 200);
                        }
                        #endregion
                        category.Image = image;
                        category.SetId(new Guid(dt.Rows[i][3].ToString()));
                        category.Limit = System.Convert.ToBoolean(dt.Rows[i][0]);
                        category.Description = dt.Rows[i][7].ToString();
                        category.Version = dt.Rows[i][8].ToString();
                        category.KeyName = dt.Rows[i][12].ToString();                        
                        category.SetDatabase(this.db);
                    }
                }
                return category;
            }
        }

        /// <summary>
        /// Lists every category whose row matches the parent Guid in query 873. A null or empty
        /// table gives an empty list.
        /// </summary>
        public List<DbCategory> this[Parent parent]
        {
            get
            {
                if (this.db.Connection.State == ConnectionState.Closed)
                {
                    this.db.Connection.Open();
                }
                List<DbCategory> list = new List<DbCategory>();
                DataTable dt = this.db.ExecQuery(string.Format(CommonResource.get(873), parent.Guid.ToString()));
                if (this.db.Connection.State == ConnectionState.Open)
                {
                    this.db.Connection.Close();
                }
             
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Here the name comes from column 0 and Limit from column 1, the reverse
                        // of the single-category lookups. This mapping must stay in step with the
                        // column order that query 873 returns.
                        DbCategory category = new DbCategory(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][2].ToString()));

                        #region
                        byte[] bImage = dt.Rows[i][4] as byte[];
                        System.Drawing.Image image = null;
                        if (bImage != null)
                        {
                            image = new System.Drawing.Bitmap(new System.IO.MemoryStream(bImage));
                        }
                        else
                        {
                            image = new System.Drawing.Bitmap(200, 200);
                        }
                        #endregion
                        category.Image = image;
                        category.SetId(new Guid(dt.Rows[i][3].ToString()));
                        category.Limit = System.Convert.ToBoolean(dt.Rows[i][1]);
                        category.Description = dt.Rows[i][7].ToString();
                        category.Version = dt.Rows[i][8].ToString();
                        category.KeyName = dt.Rows[i][12].ToString() ;                       
                        category.SetDatabase(this.db);
                        list.Add(category);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Returns every category from query 874, using the same column layout as this[Parent]. A
        /// null or empty table gives an empty list.
        /// </summary>
        public List<DbCategory> GetAll()
        {
            if (this.db.Connection.State == ConnectionState.Closed)
            {
                this.db.Connection.Open();
            }
            List<DbCategory> list = new List<DbCategory>();
            DataTable dt = this.db.ExecQuery(CommonResource.get(874));
            if (this.db.Connection.State == ConnectionState.Open)
            {
                this.db.Connection.Close();
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DbCategory category = new DbCategory(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][2].ToString()));
                    #region
                    byte[] bImage = dt.Rows[i][4] as byte[];
                    System.Drawing.Image image = null;
                    if (bImage != null)
                    {
                        image = new System.Drawing.Bitmap(new System.IO.MemoryStream(bImage));
                    }
                    else
                    {
                        image = new System.Drawing.Bitmap(200, 200);
                    }
                    #endregion
                    category.Image = image;
                    category.SetId(new Guid(dt.Rows[i][3].ToString()));
                    category.Limit = System.Convert.ToBoolean(dt.Rows[i][1]);
                    // Unlike the other readers, this one trims Description and KeyName.
                    category.Description = dt.Rows[i][7].ToString().Trim();
                    category.Version = dt.Rows[i][8].ToString();
                    category.KeyName = dt.Rows[i][12].ToString().Trim();                 
                    category.SetDatabase(this.db);
                    list.Add(category);
                }
            }
            return list;
        }
        #endregion
    }
}
