/*
 * Maps rows of the mydbproject table to project objects that hold a name, an information text and
 * three model file paths, which the property grid labels as building, structural and
 * plumbing/HVAC/electrical models. Static loaders query by id, by one of the three paths, or for
 * all rows, build instances through the constructor and then set mId and mDatabase, which the
 * instance methods later reach through Database and Id. The database methods open the connection
 * only when it is closed, run their SQL, close it again, and on an exception close it and rethrow.
 * Paths are stored with forward slashes, and the path lookups apply the same conversion before
 * comparing.
 */
namespace DBService
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using MySql.Data.MySqlClient;

    /// <summary>
    /// A project record with add, update and remove overrides of DbObject. Its lookups pull linked
    /// users from the mydbprojectuser table and per-kind element lists from the other Db classes.
    /// </summary>
    public class DbProject : global::DBService.DbObject
    {
        
        /// <summary>
        /// The Editor attribute gives the property grid a file-picker button for this value. The
        /// three path properties differ only in their labels and backing fields.
        /// </summary>
        [global::System.ComponentModel.Description("建筑模型")]
        [global::System.ComponentModel.DisplayName("建筑模型")]
        [global::System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [global::System.ComponentModel.Category("属性")]
        public string RacFilePath
        {
            get
            {
                return this.MyRacFilePath;
            }
            set
            {
                this.MyRacFilePath = value;
            }
        }
        
        [global::System.ComponentModel.Description("结构模型")]
        [global::System.ComponentModel.DisplayName("结构模型")]
        [global::System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [global::System.ComponentModel.Category("属性")]
        public string RstFilePath
        {
            get
            {
                return this.MyRstFilePath;
            }
            set
            {
                this.MyRstFilePath = value;
            }
        }
        
        [global::System.ComponentModel.Description("水暖电模型")]
        [global::System.ComponentModel.DisplayName("水暖电模型")]
        [global::System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [global::System.ComponentModel.Category("属性")]
        public string RmeFilePath
        {
            get
            {
                return this.MyRmeFilePath;
            }
            set
            {
                this.MyRmeFilePath = value;
            }
        }
        
        /// <summary>
        /// Name and Infomation pass straight through to their fields. AddToDb and UpdateToDb escape
        /// them before writing.
        /// </summary>
        [global::System.ComponentModel.DisplayName("名称")]
        [global::System.ComponentModel.Description("项目名称")]
        [global::System.ComponentModel.Category("属性")]
        public string Name
        {
            get
            {
                return this.MyName;
            }
            set
            {
                this.MyName = value;
            }
        }
        
        [global::System.ComponentModel.DisplayName("信息")]
        [global::System.ComponentModel.Description("项目信息")]
        [global::System.ComponentModel.Category("属性")]
        public string Infomation
        {
            get
            {
                return this.MyInfomation;
            }
            set
            {
                this.MyInfomation = value;
            }
        }
        
        /// <summary>
        /// Paths are kept exactly as given here, backslashes included. Conversion to forward
        /// slashes happens only when writing or looking up.
        /// </summary>
        public DbProject(string name, string infomation, string racPath, string rstPath, string rmePath)
        {
            RacFilePath = "";
            RstFilePath = "";
            RmeFilePath = "";
            MyName = name;
            MyInfomation = infomation;
            RacFilePath = racPath;
            RstFilePath = rstPath;
            RmeFilePath = rmePath;
        }
        
        /// <summary>
        /// Reads the user ids linked to this project from mydbprojectuser, then loads each user
        /// through DbUser.GetFromDB against BimServerDB.Default rather than this project's own
        /// Database. Returns null if the query yields no table and an empty list if the project has
        /// no linked users. Id must already be set by a loader or by AddToDb.
        /// </summary>
        public List<DbUser> GetAllUser()
        {
            List<DbUser> userList = new List<DbUser>();
            try
            {
                // Opening only when Closed lets a caller that already opened the connection reuse
                // it, but the close after the query shuts it in either case.
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                // Id is an integer formatted straight into the SQL, so it needs no quoting or
                // escaping.
                string cmd = string.Format("select MyDbUserId from mydbprojectuser where MyDbProjectId = {0}", Id);
                DataTable dt = Database.ExecQuery(cmd);
                // The connection is closed before the per-user loop, so the user loads run while
                // this connection is closed.
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                if (dt == null)
                {
                    return null;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Convert.ToInt32 throws on a DBNull id. The exception lands in the catch
                    // below and is rethrown.
                    int tmpId = Convert.ToInt32(dt.Rows[i]["MyDbUserId"]);
                    userList.Add(DbUser.GetFromDB(tmpId, BimServerDB.Default));
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
            return userList;
        }
        
        /// <summary>
        /// Same flow as GetAllUser, but keeps only link rows whose MyDISCINEByMyDisciplineTypeId
        /// equals 0.
        /// </summary>
        public List<DbUser> GetAllArchEngineer()
        {
            List<DbUser> userList = new List<DbUser>();
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                string cmd = string.Format("select MyDbUserId from mydbprojectuser where MyDbProjectId = {0} and MyDISCINEByMyDisciplineTypeId = {1}", Id, 0);
                DataTable dt = Database.ExecQuery(cmd);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                if (dt == null)
                {
                    return null;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int tmpId = Convert.ToInt32(dt.Rows[i]["MyDbUserId"]);
                    userList.Add(DbUser.GetFromDB(tmpId, BimServerDB.Default));
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
            return userList;
        }
        
        /// <summary>
        /// Same flow as GetAllUser, but keeps only link rows whose MyDISCINEByMyDisciplineTypeId
        /// equals 1.
        /// </summary>
        public List<DbUser> GetAllMEPEngineer()
        {
            List<DbUser> userList = new List<DbUser>();
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                string cmd = string.Format("select MyDbUserId from mydbprojectuser where MyDbProjectId = {0} and MyDISCINEByMyDisciplineTypeId = {1}", Id, 1);
                DataTable dt = Database.ExecQuery(cmd);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                if (dt == null)
                {
                    if (Database.Connection.State == ConnectionState.Open)
                    {
                        Database.Connection.Close();
                    }
                    return null;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int tmpId = Convert.ToInt32(dt.Rows[i]["MyDbUserId"]);
                    userList.Add(DbUser.GetFromDB(tmpId, BimServerDB.Default));
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
            return userList;
        }
        
        /// <summary>
        /// Same flow as GetAllUser, but keeps only link rows whose MyDISCINEByMyDisciplineTypeId
        /// equals 2.
        /// </summary>
        public List<DbUser> GetAllStructureEngineer()
        {
            List<DbUser> userList = new List<DbUser>();
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                string cmd = string.Format("select MyDbUserId from mydbprojectuser where MyDbProjectId = {0} and MyDISCINEByMyDisciplineTypeId = {1}", Id, 2);
                DataTable dt = Database.ExecQuery(cmd);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                if (dt == null)
                {
                    return null;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int tmpId = Convert.ToInt32(dt.Rows[i]["MyDbUserId"]);
                    userList.Add(DbUser.GetFromDB(tmpId, BimServerDB.Default));
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
            return userList;
        }
        
        /// <summary>
        /// Finds the project whose stored model path matches the given Revit document. For a
        /// workshared document the central file name is used, so every local copy resolves to the
        /// same project; otherwise the document's own path is used. An empty path yields null
        /// without any query. The path is tried as the rac path, then the rme path, then the rst
        /// path, and the first match wins. Errors are shown in a message box and null is returned
        /// instead of throwing.
        /// </summary>
        public static DbProject GetProjectByCurrentDoc(Autodesk.Revit.DB.Document doc)
        {
            DbProject project = null;
            try
            {
                string path = "";
                // The central file name is used only when it is non-empty; otherwise the code
                // falls back to the document path.
                if (Assist.RevitVersionFuncs.GetWorksharingCentralFilename(doc) != "")
                {
                    path = Assist.RevitVersionFuncs.GetWorksharingCentralFilename(doc);
                }
                else
                {
                    path = doc.PathName;
                }
                if (path != "")
                {
                    BimServerDB database = BimServerDB.Default;
                    // The raw path is passed here because each GetFromDbBy method converts the
                    // backslashes itself.
                    project = DbProject.GetFromDbByRacPath(path, database);
                    if (project == null)
                    {
                        project = DbProject.GetFromDbByRmePath(path, database);
                    }
                    if (project == null)
                    {
                        project = DbProject.GetFromDbByRstPath(path, database);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return project;
        }
        
        /// <summary>
        /// This method and the six ToModify methods below each delegate to GetByProject on their
        /// element class, passing this project. RemoveFromDb calls all seven.
        /// </summary>
        public List<DbElementForRemove> ElementForRemove()
        {
            return DbElementForRemove.GetByProject(this);
        }
        
        public List<DbSlab> SlabToModify()
        {
            return DbSlab.GetByProject(this);
        }
        
        public List<DbBeam> BeamToModify()
        {
            return DbBeam.GetByProject(this);
        }
        
        public List<DbColumn> ColumnToModify()
        {
            return DbColumn.GetByProject(this);
        }
        
        public List<DbDitch> DitchToModify()
        {
            return DbDitch.GetByProject(this);
        }
        
        public List<DbOpening> OpeningToModify()
        {
            return DbOpening.GetByProject(this);
        }
        
        public List<DbWall> WallToModify()
        {
            return DbWall.GetByProject(this);
        }
        
        /// <summary>
        /// Loads one project by primary key and returns null when no row matches. The result is
        /// bound to db, so later UpdateToDb and RemoveFromDb calls use the same database object.
        /// </summary>
        public static DbProject GetFromDB(int id, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string cmd = string.Format("select * from mydbproject where Id = '{0}'", id);
                DataTable dt = db.ExecQuery(cmd);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // A missing table and zero rows both give null. If several rows came back, only
                // the first is used.
                if (dt == null || dt.Rows.Count <= 0)
                {
                    return null;
                }
                // Convert.ToString turns a DBNull column into an empty string, so NULL names or
                // paths load as "".
                string name = Convert.ToString(dt.Rows[0]["MyName"]);
                string infomation = Convert.ToString(dt.Rows[0]["MyInfomation"]);
                string racPath = Convert.ToString(dt.Rows[0]["MyRacFilePath"]);
                string rstPath = Convert.ToString(dt.Rows[0]["MyRstFilePath"]);
                string rmePath = Convert.ToString(dt.Rows[0]["MyRmeFilePath"]);
                DbProject project = new DbProject(name, infomation, racPath, rstPath, rmePath);
                // mId and mDatabase are set after construction because the constructor takes only
                // the five text values.
                project.mId = id;
                project.mDatabase = db;
                return project;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }
        
        /// <summary>
        /// Looks up a project by its stored rac path. For example, C:\Proj\A.rvt becomes
        /// C:/Proj/A.rvt, is escaped, and must equal MyRacFilePath exactly. A null racPath throws
        /// inside WritePathString, and the exception is rethrown with the connection closed.
        /// </summary>
        public static DbProject GetFromDbByRacPath(string racPath, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string cmd = string.Format("select * from mydbproject where MyRacFilePath = '{0}'", EscapeSql(WritePathString(racPath)));
                DataTable dt = db.ExecQuery(cmd);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null||dt.Rows.Count<=0)
                {
                    return null;
                }
                int id = Convert.ToInt32(dt.Rows[0]["Id"]);
                string name = Convert.ToString(dt.Rows[0]["MyName"]);
                string infomation = Convert.ToString(dt.Rows[0]["MyInfomation"]);
                string rstPath = Convert.ToString(dt.Rows[0]["MyRstFilePath"]);
                string rmePath = Convert.ToString(dt.Rows[0]["MyRmeFilePath"]);
                // The returned object keeps the caller's racPath string, not the column value, so
                // its RacFilePath may still contain backslashes.
                DbProject project = new DbProject(name, infomation, racPath, rstPath, rmePath);
                project.mId = id;
                project.mDatabase = db;
                return project;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }
        
        /// <summary>
        /// Same as GetFromDbByRacPath, but matches MyRstFilePath, and the returned object keeps the
        /// caller's rstPath.
        /// </summary>
        public static DbProject GetFromDbByRstPath(string rstPath, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string cmd = string.Format("select * from mydbproject where MyRstFilePath = '{0}'", EscapeSql(WritePathString(rstPath)));
                DataTable dt = db.ExecQuery(cmd);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null || dt.Rows.Count <= 0)
                {
                    return null;
                }
                int id = Convert.ToInt32(dt.Rows[0]["Id"]);
                string name = Convert.ToString(dt.Rows[0]["MyName"]);
                string infomation = Convert.ToString(dt.Rows[0]["MyInfomation"]);
                string racPath = Convert.ToString(dt.Rows[0]["MyRacFilePath"]);
                string rmePath = Convert.ToString(dt.Rows[0]["MyRmeFilePath"]);
                DbProject project = new DbProject(name, infomation, racPath, rstPath, rmePath);
                project.mId = id;
                project.mDatabase = db;
                return project;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }
        
        /// <summary>
        /// Same as GetFromDbByRacPath, but matches MyRmeFilePath, and the returned object keeps the
        /// caller's rmePath.
        /// </summary>
        public static DbProject GetFromDbByRmePath(string rmePath, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string cmd = string.Format("select * from mydbproject where MyRmeFilePath = '{0}'", EscapeSql(WritePathString(rmePath)));
                DataTable dt = db.ExecQuery(cmd);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null || dt.Rows.Count <= 0)
                {
                    return null;
                }
                int id = Convert.ToInt32(dt.Rows[0]["Id"]);
                string name = Convert.ToString(dt.Rows[0]["MyName"]);
                string infomation = Convert.ToString(dt.Rows[0]["MyInfomation"]);
                string racPath = Convert.ToString(dt.Rows[0]["MyRacFilePath"]);
                string rstPath = Convert.ToString(dt.Rows[0]["MyRstFilePath"]);
                DbProject project = new DbProject(name, infomation, racPath, rstPath, rmePath);
                project.mId = id;
                project.mDatabase = db;
                return project;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }
        
        /// <summary>
        /// 获取所有项目
        /// </summary>
        public static List<DbProject> GetFromDB(DataBase.IDatabase db)
        {
            // Returns every row of mydbproject as a project bound to db. The result is null if the
            // query yields no table and an empty list if the table has no rows.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                List<DbProject> dbProjectList = new List<DbProject>();
                string cmd = string.Format("select * from mydbproject");
                DataTable dt = db.ExecQuery(cmd);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null)
                {
                    return null;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dt.Rows[i]["Id"]);
                    string name = Convert.ToString(dt.Rows[i]["MyName"]);
                    string infomation = Convert.ToString(dt.Rows[i]["MyInfomation"]);
                    string racPath = Convert.ToString(dt.Rows[i]["MyRacFilePath"]);
                    string rstPath = Convert.ToString(dt.Rows[i]["MyRstFilePath"]);
                    string rmePath = Convert.ToString(dt.Rows[i]["MyRmeFilePath"]);
                    DbProject project = new DbProject(name, infomation, racPath, rstPath, rmePath);
                    project.mId = id;
                    project.mDatabase = db;
                    dbProjectList.Add(project);
                }
                return dbProjectList;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }
        /// <summary>
        /// Replaces each backslash with a forward slash, so D:\Models\B.rvt becomes D:/Models/B.rvt
        /// and written and looked-up paths compare alike. A null argument throws
        /// NullReferenceException, which is why AddToDb and UpdateToDb test for null before
        /// calling.
        /// </summary>
        public static string WritePathString(string path)
        {
            return path.Replace("\\", "/");
        }
        
        /// <summary>
        /// MySqlHelper.EscapeString escapes quotes and backslashes so values can sit inside the
        /// single-quoted literals of the formatted SQL. Null stays null, and string.Format renders
        /// a null argument as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }
        
        /// <summary>
        /// Inserts this project as a new row, then reads the generated key into mId and binds the
        /// object to db. Null paths are written as empty strings.
        /// </summary>
        public override void AddToDb(DataBase.IDatabase db)
        {
            try
            {
                string rac = "";
                string rst = "";
                string rme = "";
                if (RacFilePath != null)
                    rac = WritePathString(RacFilePath);
                if (RstFilePath != null)
                    rst = WritePathString(RstFilePath);
                if (RmeFilePath != null)
                    rme = WritePathString(RmeFilePath);
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                string cmd = string.Format("insert into mydbproject (MyName,MyInfomation,MyRacFilePath,MyRstFilePath,MyRmeFilePath) values ('{0}','{1}','{2}','{3}','{4}')", EscapeSql(Name), EscapeSql(Infomation), EscapeSql(rac), EscapeSql(rst), EscapeSql(rme));
                // The insert and the last_insert_id query must run on the same open connection,
                // because MySQL reports the last generated id per connection. Closing between them
                // could return 0 or an unrelated id.
                db.ExecuteCommand(cmd);
                cmd = string.Format("select last_insert_id() as lastId");
                DataTable dt = db.ExecQuery(cmd);
                // Reads the first column of the first row. If the query returned no table, the
                // NullReferenceException goes to the catch below and is rethrown after the
                // connection is closed.
                this.mId = Convert.ToInt32(dt.Rows[0][0]);
                this.mDatabase = db;
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }
        
        /// <summary>
        /// Overwrites all five columns of the row with this Id, using the Database the object was
        /// loaded or added with. It therefore needs a prior loader call or AddToDb. Null paths are
        /// written as empty strings.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                string rac = "";
                string rst = "";
                string rme = "";
                if (RacFilePath != null)
                    rac = WritePathString(RacFilePath);
                if (RstFilePath != null)
                    rst = WritePathString(RstFilePath);
                if (RmeFilePath != null)
                    rme = WritePathString(RmeFilePath);
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                string cmd = string.Format("update mydbproject set MyName = '{0}',MyInfomation = '{1}' ,MyRacFilePath = '{2}',MyRstFilePath = '{3}',MyRmeFilePath = '{4}' where Id = {5}", EscapeSql(Name), EscapeSql(Infomation), EscapeSql(rac), EscapeSql(rst), EscapeSql(rme), Id);
                Database.ExecuteCommand(cmd);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
        }
        
        /// <summary>
        /// Deletes the project row first, then loads and removes dependent records in a fixed
        /// order: elements for removal, slabs, beams, columns, ditches, openings, walls. The lists
        /// are fetched with this object, whose Id stays set after its row is deleted. An exception
        /// partway stops the sequence, and everything removed before it stays deleted.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                string cmd = string.Format("delete from mydbproject where Id = {0}", Id);
                Database.ExecuteCommand(cmd);
                // The connection is closed before the dependent removals, and each of those runs
                // through its own RemoveFromDb.
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                List<DbElementForRemove> eleForRemove = ElementForRemove();
                foreach (DbElementForRemove ele in eleForRemove)
                {
                    ele.RemoveFromDb();
                }
                List<DbSlab> slab = SlabToModify();
                foreach (DbSlab ele in slab)
                {
                    ele.RemoveFromDb();
                }
                List<DbBeam> beam = BeamToModify();
                foreach (DbBeam ele in beam)
                {
                    ele.RemoveFromDb();
                }
                List<DbColumn> col = ColumnToModify();
                foreach (DbColumn ele in col)
                {
                    ele.RemoveFromDb();
                }
                List<DbDitch> dit = DitchToModify();
                foreach (DbDitch ele in dit)
                {
                    ele.RemoveFromDb();
                }
                List<DbOpening> op = OpeningToModify();
                foreach (DbOpening ele in op)
                {
                    ele.RemoveFromDb();
                }
                List<DbWall> wll = WallToModify();
                foreach (DbWall ele in wll)
                {
                    ele.RemoveFromDb();
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
        }
        
        /// <summary>
        /// Returns Name, so list controls and messages that call ToString show the project name.
        /// The result is null when no name was set.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
        
        /// <summary>
        /// Backing fields for the properties above. Their names match the mydbproject columns that
        /// the loaders read.
        /// </summary>
        private string MyRacFilePath;
        
        private string MyRstFilePath;
        
        private string MyRmeFilePath;
        
        private string MyName;
        
        private string MyInfomation;
    }
}
