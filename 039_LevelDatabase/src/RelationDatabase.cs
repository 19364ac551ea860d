/*
 * Base class for library databases whose data is reached through four tables supplied by
 * subclasses: subjects, categories, objects and object files. Static helpers find a library path
 * from the registry, the INI file or the assembly location, and open SQLite, SQL Server or MySQL
 * instances. Export creates a SQLite file from a stored empty database and lets a comparison
 * dialog choose what that file imports from this database. Import, UpdateFamilyFile and
 * DownloadFamily copy objects and their files from a source into the database Import is called on.
 * Compare and FillTree build TreeView hierarchies by matching each category's ParentId to its
 * parent node's Guid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBService;

namespace LevelDatabase
{
    /// <summary>
    /// Subclasses supply the four tables below, which every copy and tree-building routine in this
    /// class goes through.
    /// </summary>
    public abstract class RelationDatabase : Database, IDatabase
    {
        public const string dbFolder = "FamilyLib";
        public const string dbExName = ".db";
        /// <summary>
        /// The SQL Server library's object table.
        /// </summary>
        public virtual string DbTableName => "object";
        protected string mName;
        public abstract ISubjectTable SubjectTable { get; }
        public abstract ICategoryTable CategoryTable { get; }
        public abstract IObjectTable ObjectTable { get; }
        public abstract IObjectFileTable ObjectFileTable { get; }
        public String Name
        {
            get { return mName; }
        }
        protected RelationDatabase()
        {
            // Starts empty, and nothing in this class assigns mName again, so Name stays empty
            // unless a subclass sets it.
            mName = "";
        }
        public static string GetDefLibPath()
        {
            // Drops the file name, then the assembly's own folder, then appends IMLibrary. For
            // example, an assembly at C:\App\bin\x.dll gives C:\App\IMLibrary. A location with
            // fewer than two backslashes makes Substring throw.
            var c = System.Reflection.Assembly.GetExecutingAssembly().Location;
            var i = c.LastIndexOf("\\");
            var u = c.Substring(0, i);
            var p = u.LastIndexOf("\\");
            return u.Substring(0, p)
                   + "\\IMLibrary";
        }
        public static string GetRegistData(string revitVer)
        {
            // HKEY_LOCAL_MACHINE\SOFTWARE\HY\LibraryPath\libPath
            var rtv = "";
            try
            {
                var k = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE", false)
                                        .OpenSubKey(@"HY", false)
                                        .OpenSubKey(@"LibraryPath", false);
                // Picks the subkey under LibraryPath whose name is numerically largest and above
                // 1, falling back to 2023 when none qualifies. For example, subkeys 2021 and 2024
                // select 2024.
                double ver = 1;
                var key = "2023";
                foreach (var vkey in k.GetSubKeyNames())
                {
                    if (Convert.ToDouble(vkey) > ver)
                    {
                        ver = Convert.ToDouble(vkey);
                        key = vkey;
                    }
                }

                // The libPath value under the version subkey is joined to FamilyLib with no
                // separator, so the stored value must end with a backslash to form a folder path.
                rtv = k.OpenSubKey(key, false)
                      .OpenSubKey(revitVer, false)
                      .GetValue("libPath").ToString() + @"FamilyLib";
                return rtv;
            }
            catch
            {
                return rtv;
            }
        }
        public static string GetIniData(string revitVer)
        {
            var rtv = "";
            try
            {
                // Any exception from reading the INI file or probing the folder becomes an empty
                // string. This is the same value ReadPath returns when it finds nothing.
                return PathIni.ReadPath(revitVer);
            }
            catch
            {
                return rtv;
            }
        }
        public static string GetDefFamilyLibPath()
        {
            var c = System.Reflection.Assembly.GetExecutingAssembly().Location;
            var i = c.LastIndexOf("\\");
            var u = c.Substring(0, i);
            var p = u.LastIndexOf("\\");
            return u.Substring(0, p)
                   + "\\IMLibrary";
        }
        /// <summary>
        /// 通过sqlite获取数据库信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="ver"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static SqliteDatabase GetSqliteDB(string fileName, string ver)
        {
            // Prefers the INI-configured FamilyLib folder and falls back to the IMLibrary folder
            // beside the assembly's parent folder.
            var tmp = GetIniData(ver);
            if (tmp == "")
            {
                tmp = GetDefFamilyLibPath();
                if (tmp == "")
                {
                    throw new Exception(tmp + "的路径下不存在或不可访问帐套库.");
                }
            }

            // The file name is joined with a backslash. A missing or unreachable file throws
            // instead of returning null.
            var dbfile = new FileInfo(tmp + @"\" + fileName);
            if (dbfile.Exists)
            {
                return new SqliteDatabase(dbfile.FullName);
            }
            else
            {
                throw new Exception("库文件不存在或者无法访问.");
            }
        }
        public static RelationDatabase GetSqlServerDb(string configFileName, string dbName)
        {
            // Address, user name and password are read from the ConnectFile folder under the
            // application root, in the DBServer section.
            var xml = global::Assist.AssistFunc.GetAppRootPath() + @"\IMLibrary\ConnectFile\";
            var addr = DBService.XmlUtils.GetDataFromConfigFile(xml,
                        "SqlServerAdd", "DBServer");
            var urname = DBService.XmlUtils.GetDataFromConfigFile(xml,
                        "SqlServerUrName", "DBServer");
            var pwd = DBService.XmlUtils.GetDataFromConfigFile(xml,
                        "SqlServerPwd", "DBServer");
            // The three values become a ConnectData, which the overload below turns into a
            // database bound to dbName.
            ConnectData cd = new ConnectData(addr, urname, pwd);
            return GetSqlServerDb(cd, dbName);
        }
        /// <summary>
        /// 通过连接SqlServer获取数据库信息
        /// </summary>
        /// <param name="cd"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public static SqlServerDatabase GetSqlServerDb(ConnectData cd, string dbName)
        {
            return new SqlServerDatabase(dbName, cd);
        }
        public static RelationDatabase GetMySqlDb(string configFileName, string dbName)
        {
            // Reads the address, user name and password with the same keys as GetSqlServerDb, then
            // passes them to the MySQL overload.
            var xml = global::Assist.AssistFunc.GetAppRootPath() + @"\IMLibrary\ConnectFile\";
            var addr = DBService.XmlUtils.GetDataFromConfigFile(xml,
                        "SqlServerAdd", "DBServer");
            var urname = DBService.XmlUtils.GetDataFromConfigFile(xml,
                        "SqlServerUrName", "DBServer");
            var pwd = DBService.XmlUtils.GetDataFromConfigFile(xml,
                        "SqlServerPwd", "DBServer");
            ConnectData cd = new ConnectData(addr, urname, pwd);
            return GetMySqlDb(cd, dbName);
        }
        /// <summary>
        /// 通过连接MySql获取数据库信息
        /// </summary>
        /// <param name="cd"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public static MySqlDatabase GetMySqlDb(ConnectData cd, string dbName)
        {
            return new MySqlDatabase(dbName, cd);
        }
        /// <summary>
        /// 导出(将体代数据库的数据导入到家族库)
        /// </summary>
        /// <param name="fileName">要导出为的文件路径</param>
        /// <returns></returns>
        public bool Export(string fileName)
        {


            try
            {
                byte[] arr;
                // The template bytes come from UsrConfig. They are written only when the target
                // file does not exist yet; an existing file is opened as it is.
                arr = UsrConfig.GetObject(UsrConfig.MULTI_REVIT_EMPTY_DB_FILE_BYTE_REVIT2018)
                    as byte[];

                if (!new FileInfo(fileName).Exists)
                {
                    WriteFile(arr, fileName);
                }
                // From here on the new SQLite file is the target and this database is the source.
                // The dialog compares the two, and its CategoryList holds the selection passed to
                // Import.
                SqliteDatabase tmp = new SqliteDatabase(fileName);
                DlgCompare dlg = new DlgCompare(tmp, this);
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    if (tmp.Import(this, dlg.CategoryList))
                    {
                        // On success the new file is kept and true is returned.
                        return true;
                    }
                    else
                    {
                        // The database is disposed first, so its handle is released before the
                        // file is deleted.
                        tmp.Dispose();
                        new FileInfo(fileName).Delete();
                        return false;
                    }
                }
                else
                {
                    // Cancelling also deletes the file, even one that existed before Export was
                    // called.
                    tmp.Dispose();
                    new FileInfo(fileName).Delete();
                    MessageBox.Show("用户已取消执行.");
                    return false;
                }

            }
            catch (Exception)
            {
                // Any exception is reported only as false, with no message.
                return false;
            }


        }
        public static bool WriteFile(byte[] pReadByte, string fileName)
        {
            FileStream pFileStream = null;
            try
            {
                // OpenOrCreate does not truncate, so an existing longer file keeps its trailing
                // bytes after the write.
                pFileStream = new FileStream(fileName, FileMode.OpenOrCreate);
                pFileStream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch (Exception)
            {
                // Any failure, such as a null array, returns false, and by then the file may
                // already have been created.
                return false;
            }
            finally
            {
                if (pFileStream != null)
                    pFileStream.Close();
            }
            return true;
        }
        /// <summary>
        /// 将数据导入
        /// </summary>
        /// <param name="newDB"></param>
        /// <param name="categoryList"></param>
        /// <returns></returns>
        public bool Import(RelationDatabase newDB,
                           List<CategoryForAdd> categoryList)
        {

            // Each pair is one category's object count and name. One ProgressStep per object
            // follows, so categories with 3 and 5 objects give 8 steps.
            List<KeyValuePair<Int32, string>> keys = new List<KeyValuePair<int, string>>();

            foreach (var c in categoryList)
            {
                KeyValuePair<Int32, string> kv = new KeyValuePair<Int32, string>(c.FamilyList.Count,
                                                                                c.Category.Name);
                keys.Add(kv);
            }

            var pw = new MyProgressBar(keys, "正在导出族,请稍后...", true);

            try
            {
                foreach (var c in categoryList)
                {
                    try
                    {
                        // Adding the category is attempted for every entry and any exception is
                        // swallowed, so a failed category insert does not stop its objects from
                        // being copied.
                        CategoryTable.Add(c.Category);
                    }
                    catch (Exception)
                    {
                    }
                    foreach (var v in c.FamilyList)
                    {
                        if (v.Add)
                        {
                            // Failures on one object, including from the lookups or the copy
                            // helpers, are swallowed so the rest of the batch continues.
                            try
                            {
                                // The name is looked up first. A hit means the object may already
                                // be here, so the Guid then decides between updating and adding.
                                DbObject dbfamily = ObjectTable[v.dbObject.Name];
                                if (dbfamily != null)
                                {
                                    DbObject exitFamily = ObjectTable[v.dbObject.Guid];
                                    // Updates only when the name and Guid lookups find the same
                                    // local object and the local Date is older than the incoming
                                    // one. A newer or equal local copy is left alone, and a Guid
                                    // held by a different local object skips the item.
                                    if (exitFamily != null && dbfamily.Equals(exitFamily) && dbfamily.Date < v.dbObject.Date)
                                    {
                                        UpdateFamilyFile(newDB, this, v.dbObject, AppConfig.IM_FAMILYMANAGER_ENGINE);
                                    }
                                    else if (exitFamily == null)
                                    {
                                        // The name exists locally but the Guid does not, so the
                                        // incoming object is added as a new entry.
                                        DownloadFamily(newDB, this, v.dbObject, AppConfig.IM_FAMILYMANAGER_ENGINE);
                                    }
                                }
                                else
                                {
                                    // No local object has this name. If one has the same Guid, the
                                    // user may rename that local object to the incoming name
                                    // instead of adding a duplicate Guid.
                                    DbObject tempfam = ObjectTable[v.dbObject.Guid];
                                    if (tempfam != null)
                                    {
                                        if (MessageBox.Show("体代的族 " + tempfam.Name + " 与本地的族 " + v + " 的 GUID值相同.要将 " + v + " 改名为 '" + v.dbObject.Name + "'吗?", "问题", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                        {
                                            // This only renames the local object; the incoming
                                            // object is not added in this branch.
                                            tempfam.Rename(v.dbObject.Name);
                                        }
                                    }
                                    else
                                    {
                                        // Neither the name nor the Guid is known here, so the
                                        // object and its file are added.
                                        DownloadFamily(newDB, this, v.dbObject, AppConfig.IM_FAMILYMANAGER_ENGINE);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // Progress advances once per object, including objects with Add cleared.
                        // The import stops with false only when the step fails and the bar reports
                        // it was stopped.
                        if (!pw.ProgressStep(1) && pw.IsStoped)
                        {
                            pw.Dispose();
                            MessageBox.Show("执行操作被中止.");
                            return false;
                        }
                    }
                }
                pw.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                // Reached only by errors outside the per-object handlers. The bar is disposed
                // before the exception is rethrown.
                if (pw != null)
                {
                    pw.Dispose();
                }
                throw ex;
            }
        }
        /// <summary>
        /// 从体代中下载族
        /// </summary>
        /// <param name="newDB"></param>
        /// <param name="tagDB"></param>
        /// <param name="family"></param>
        /// <param name="exeName"></param>
        public static void UpdateFamilyFile(RelationDatabase newDB,
                                            RelationDatabase tagDB,
                                            DbObject family,
                                            string exeName)
        {
            try
            {
                // Fetches the object's file from the source for the given engine name, then
                // replaces the file stored in the target.
                FileInfo file = newDB.ObjectFileTable[family, exeName];

                tagDB.ObjectFileTable.Replace(family, file);  //先更新文件

                tagDB.ObjectTable.Update(family);   //更新文件不会修改Date,所以还要修改修改日期
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and not rethrown, so Import moves on exactly as
                // after a successful update.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 从体代中下载族
        /// </summary>
        /// <param name="newDB"></param>
        /// <param name="tagDB"></param>
        /// <param name="family"></param>
        /// <param name="exeName"></param>
        public static void DownloadFamily(RelationDatabase newDB,
                                          RelationDatabase tagDB,
                                          DbObject family,
                                          String exeName)
        {
            // The file is fetched before the try, so an error here propagates with no rollback and
            // no file deletion.
            FileInfo file = newDB.ObjectFileTable[family, exeName];


            DbTransaction dbTransaction = null;
            try
            {
                // The category is read from the source by the object's ParentId and passed to
                // ObjectTable.Add together with the object.
                DbCategory category = newDB.CategoryTable[family.ParentId];

                // The object row and its file are written in one transaction, so a failure leaves
                // neither behind.
                dbTransaction = tagDB.StartTransaction();

                tagDB.ObjectTable.Add(category, family, dbTransaction);

                tagDB.ObjectFileTable.Add(family, file, dbTransaction);

                tagDB.CommitTransaction(dbTransaction);
            }
            catch (Exception ex)
            {
                // Rolls back and rethrows; Import's per-object handler then swallows the
                // exception.
                tagDB.RollbackTransaction(dbTransaction);
                throw ex;
            }
            finally
            {
                // The fetched file is deleted whatever the outcome, so the FileInfo from the
                // source table is only usable during this call.
                file.Delete();
                if (dbTransaction != null)
                    dbTransaction.Dispose();
            }
        }
        /// <summary>
        /// 将newDB库中数据转换XML信息并显示到tv中
        /// </summary>
        /// <param name="newDb"></param>
        /// <param name="tv"></param>
        public void Compare(RelationDatabase newDb, TreeView tv)
        {
            // The view is cleared first, so calling Compare again replaces the earlier tree.
            tv.Nodes.Clear();

            List<DbCategory> allCategorys = newDb.CategoryTable.GetAll();

            // Only the first subject of newDb becomes the root, and an empty subject list throws.
            DbSubject sub = newDb.SubjectTable.AllSubject()[0];

            TreeNode Troot = new TreeNode(sub.ToString());
            Troot.Name = sub.Name;
            Troot.Tag = sub;

            // Here this is the database being compared against, and newDb is the one whose extra
            // objects are offered.
            RecursionNode(Troot, allCategorys, this, newDb);
            tv.Nodes.Add(Troot);
            tv.ExpandAll();
        }
        /// <summary>
        /// 将数据转换成XML信息[添加根目录方法]
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="dbs"></param>
        public static void FillTree(TreeView tree, List<RelationDatabase> dbs)
        {
            try
            {
                tree.Nodes.Clear();
                // Adds one root per database, in list order; FillThirdNode adds each root to the
                // tree as soon as it is built.
                for (int i = 0; i < dbs.Count(); i++)
                {
                    FillThirdNode(dbs[i], tree);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 将数据转换成XML信息[#用于添加类型到树]
        /// </summary>
        /// <param name="db"></param>
        /// <param name="tree"></param>
        private static void FillThirdNode(RelationDatabase db, TreeView tree)
        {
            try
            {
                List<DbCategory> allCategorys = db.CategoryTable.GetAll();


                // As in Compare, only the first subject becomes the root. Category nodes here
                // carry the DbCategory itself rather than a CategoryForAdd.
                DbSubject sub = db.SubjectTable.AllSubject()[0];

                TreeNode Troot = new TreeNode(sub.ToString());
                Troot.Name = sub.Name;
                Troot.Tag = sub;

                copyRecursionNode(Troot, allCategorys);
                tree.Nodes.Add(Troot);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 面板递归树
        /// </summary>
        /// <param name="n"></param>
        /// <param name="allCategorys"></param>
        private static void copyRecursionNode(TreeNode n,
                                              List<DbCategory> allCategorys)
        {
            //查找所有的第几级子类型目录
            foreach (DbCategory c in allCategorys)
            {
                // Every call scans the whole list for children whose ParentId equals this node's
                // Guid. The parent links must form a tree, because a category that is its own
                // ancestor would recurse without end.
                if (n.Tag is DbCategory) //在"分类"类型下创建
                {
                    if (c.ParentId == ((DbCategory)n.Tag).Guid)
                    {
                        TreeNode tn = new TreeNode(c.ToString());
                        tn.Name = c.Name;
                        tn.Tag = c;
                        // Category nodes use image 1, and categories with Limit set are drawn in
                        // red.
                        tn.ImageIndex = 1;
                        if (c.Limit)
                        {
                            tn.ForeColor = System.Drawing.Color.Red;
                        }

                        // Children are filled before the node is attached, so each subtree is
                        // complete when it is added.
                        copyRecursionNode(tn, allCategorys);
                        n.Nodes.Add(tn);
                    }
                }
                else if (n.Tag is DbSubject) //在"专业"类型下创建
                {
                    var temp = (DbSubject)n.Tag;
                    if (c.ParentId == temp.Guid)
                    {
                        TreeNode tn1 = new TreeNode(c.ToString());
                        tn1.Name = c.Name;
                        tn1.Tag = c;
                        tn1.ImageIndex = 1;
                        if (c.Limit)
                        {
                            tn1.ForeColor = System.Drawing.Color.Red;
                        }

                        copyRecursionNode(tn1, allCategorys);
                        n.Nodes.Add(tn1);
                    }
                }
            }
        }
        /// <summary>
        /// 用于对比时的数据显示
        /// </summary>
        /// <param name="n"></param>
        /// <param name="allCategorys"></param>
        /// <param name="db"></param>
        /// <param name="newdb"></param>
        private static void RecursionNode(TreeNode n,
                                          List<DbCategory> allCategorys,
                                          RelationDatabase db,
                                          RelationDatabase newdb)
        {

            // Follows the same ParentId-to-Guid walk as copyRecursionNode, but tags each category
            // node with a CategoryForAdd, which is the tag type the next level checks for.
            foreach (DbCategory c in allCategorys)
            {
                if (n.Tag is CategoryForAdd)
                {
                    if (c.ParentId == ((CategoryForAdd)n.Tag).Category.Guid)
                    {
                        List<DbObject> thisDbList = db.ObjectTable[c];
                        // Except uses DbObject's equality to keep only the newdb objects missing
                        // from this database's list for the same category. For example, newdb
                        // holding A, B, C and db holding B leaves A and C, each starting with Add
                        // true.
                        List<DbObject> modelDbList = newdb.ObjectTable[c].Except(thisDbList).ToList();
                        CategoryForAdd cfa = new CategoryForAdd(c);
                        foreach (var obj in modelDbList)
                        {
                            cfa.FamilyList.Add(new ObjectForAdd(obj));
                        }

                        TreeNode tn = new TreeNode(c.ToString());
                        tn.Name = c.Name;
                        tn.Tag = cfa;

                        RecursionNode(tn, allCategorys, db, newdb);
                        n.Nodes.Add(tn);
                    }
                }
                else if (n.Tag is DbSubject)
                {
                    var temp = (DbSubject)n.Tag;
                    if (c.ParentId == temp.Guid)
                    {
                        List<DbObject> thisDbList = db.ObjectTable[c];
                        List<DbObject> modelDbList = newdb.ObjectTable[c].Except(thisDbList).ToList();
                        CategoryForAdd cfa = new CategoryForAdd(c);
                        foreach (var obj in modelDbList)
                        {
                            cfa.FamilyList.Add(new ObjectForAdd(obj));
                        }

                        TreeNode tn1 = new TreeNode(c.ToString());
                        tn1.Name = c.Name;
                        tn1.Tag = cfa;

                        RecursionNode(tn1, allCategorys, db, newdb);
                        n.Nodes.Add(tn1);
                    }
                }
            }
        }
    }
}
