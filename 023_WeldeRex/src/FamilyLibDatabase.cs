/*
 * Locates, opens and copies family-library databases, and fills Windows Forms trees from their
 * category hierarchy. The static factories build a per-subject database name from a subject
 * constant plus a version string. The name is resolved as an SQLite file, under the configured
 * path or the default FamilyLib folder, or as a named database on SQL Server or MySQL. GetDb and
 * GetDbs read the family-library XML configuration to choose between these sources. Export, Import
 * and DownloadFamily move categories, families, files, images, parameters and type rows between
 * two instances through the abstract table properties. Compare and FillTree present the data for
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

using System.Security.Cryptography;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using DBService;

using Assist;

namespace WeldeRex
{
	/// <summary>
	/// Abstract base for one subject's family library. Concrete subclasses such as SqliteDatabase,
	/// SqlServerDatabase and MySqlDatabase supply the table objects. The static members here work
	/// only through those abstract tables.
	/// </summary>
	public abstract class FamilyLibDatabase : Database
	{
        #region 常量
        public const string dbFolder = @"FamilyLib";//数据库子文件夹名
        public const string ArchDbFileName = "Architecture";//建筑数据库名
        public const string HvacDbFileName = "HVAC";//暖通数据库名
        public const string ElectricDbFileName = "Electric";//电气数据库名
        public const string PlumbingDbFileName = "Plumbing";//给排水数据库名
        public const string SystemDbFileName = "System";//公共数据库名
        public const string ProjectDbFileName = "Project";//项目数据库名
        public const string CompanyDbFileName = "Company";//公司数据库名
        public const string MyCollectDbFileName = "MyCollect";//我的收藏数据库名
        public const string dbExName = ".db";//数据库结尾
        #endregion
		#region 实例变量
        /// <summary>
        /// Backing field for Name. The constructor sets it to an empty string.
        /// </summary>
        protected string mName;
        #endregion

        ///<summary>
        ///构造函数
        ///</summary>
        protected FamilyLibDatabase()
        {
            mName = "";
        }

        #region 虚成员
        ///<summary>
        ///类型明细表对象
        ///</summary>
        public abstract ISubjectTable SubjectTable
        {
            get;
        }
        ///<summary>
        ///类型表对象
        ///</summary>
        public abstract ICategoryTable CategoryTable
        {
            get;
        }
        ///<summary>
        ///类型参数表对象
        ///</summary>
        public abstract ICategoryParamTable CategoryParamTable
        {
            get;
        }
        ///<summary>
        ///族表对象
        ///</summary>
        public abstract IFamilyTable FamilyTable
        {
            get;
        }
        ///<summary>
        ///族参数表对象
        ///</summary>
        public abstract IFamilyParamTable FamilyParamTable
        {
            get;
        }
        ///<summary>
        ///类型表对象
        ///</summary>
        public abstract ITypeTable TypeTable
        {
            get;
        }
        ///<summary>
        ///族文件表对象
        ///</summary>
        public abstract IFamilyFileTable FamilyFileTable
        {
            get;
        }
        ///<summary>
        ///族图片表对象
        ///</summary>
        public abstract IFamilyImgTable FamilyImgTable
        {
            get;
        }
        #endregion

        ///<summary>
        ///名称
        ///</summary>
        public string Name
        {
            get { return mName; }
        }

        #region 插件公开静态成员
        ///<summary>
        ///获得用户数据库列表
        ///</summary>
        ///<param name="path">父目录</param>
        ///<param name="version">版本</param>
        public static List<FamilyLibDatabase> GetUserDbs(string path, string version)
        {
            // The five subjects are opened in a fixed order: Architecture, Electric, HVAC,
            // Plumbing, System. This overload creates a missing folder or file from embedded
            // resources, so it returns an instance for each of these subjects. Nothing is caught
            // here, so an I/O exception leaves this method and no list is returned.
            List<FamilyLibDatabase> list = new List<FamilyLibDatabase>();
            FamilyLibDatabase architecture = FamilyLibDatabase.GetSqliteDB(path, SubjectType.Architecture, version);
            if (architecture != null)
            {
                list.Add(architecture);
            }
            FamilyLibDatabase electric = FamilyLibDatabase.GetSqliteDB(path, SubjectType.Electric, version);
            if (electric != null)
            {
                list.Add(electric);
            }
            FamilyLibDatabase hvac = FamilyLibDatabase.GetSqliteDB(path, SubjectType.HVAC, version);
            if (hvac != null)
            {
                list.Add(hvac);
            }
            FamilyLibDatabase plumbing = FamilyLibDatabase.GetSqliteDB(path, SubjectType.Plumbing, version);
            if (plumbing != null)
            {
                list.Add(plumbing);
            }
            FamilyLibDatabase system = FamilyLibDatabase.GetSqliteDB(path, SubjectType.System, version);
            if (system != null)
            {
                list.Add(system);
            }
            return list;
        }
        ///<summary>
        ///获得本版系统数据库列表
        ///</summary>
        ///<param name="version">版本</param>
        public static List<FamilyLibDatabase> GetLocalSystemDb(string version)
        {
            // The single-subject lookup throws when System plus the version plus .db is missing
            // from the resolved folder. Because of that, the returned list either holds one
            // instance or the call fails.
            return new List<FamilyLibDatabase>() { GetSqliteDB(SubjectType.System, version) };
        }

        ///<summary>
        ///获得本版数据库列表
        ///</summary>
        ///<param name="version">版本</param>
        public static List<FamilyLibDatabase> GetLocalDbs(string version)
        {
            // There is no try here. The first subject whose file is missing throws out of the
            // method, so callers get either all five instances in this order or an exception.
            return new List<FamilyLibDatabase>()
            {
                (FamilyLibDatabase)GetSqliteDB(SubjectType.Architecture, version),
                (FamilyLibDatabase)GetSqliteDB(SubjectType.Electric, version),
                (FamilyLibDatabase)GetSqliteDB(SubjectType.HVAC, version), 
                (FamilyLibDatabase)GetSqliteDB(SubjectType.Plumbing, version),
                (FamilyLibDatabase)GetSqliteDB(SubjectType.System, version)
            };
        }
        ///<summary>
        ///获得项目SqlServer数据库
        ///</summary>
        ///<param name="configFileName">配置文件名称</param>
        ///<param name="dbName">数据库名称</param>
        public static FamilyLibDatabase GetSqlServerProjectDb(string configFileName, string dbName)
        {
            // Connection data always comes from the shared all-databases XML file under the
            // application root's Config\DataBases folder. It is read from the Attribute1 values of
            // the ServerAddress, UserName and PassWord entries. dbName is passed through
            // unchanged, so no version suffix is appended.
            string path = AssistFunc.GetAppRootPath() + @"\Config\DataBases\" + XmlFilesName.AllDatabases + ".XML";
            string serverAddress = XmlUtils.GetDataFromConfigFile(path, "ServerAddress", "Attribute1");//获得服务器IP
            string userName = XmlUtils.GetDataFromConfigFile(path, "UserName", "Attribute1");//获得数据库用户名
            string passWord = XmlUtils.GetDataFromConfigFile(path, "PassWord", "Attribute1");//获得数据库密码
            ConnectData cd = new ConnectData(serverAddress, userName, passWord);
            return GetSqlServerDB(dbName, cd);
        }

        ///<summary>
        ///获得项目MySql数据库
        ///</summary>
        ///<param name="configFileName">配置文件名称</param>
        ///<param name="dbName">数据库名称</param>
        public static FamilyLibDatabase GetMySqlProjectDb(string configFileName, string dbName)
        {
            // Reads the same three XML entries as the SQL Server variant, but opens a MySQL
            // database under exactly the name given.
            string path = AssistFunc.GetAppRootPath() + @"\Config\DataBases\" + XmlFilesName.AllDatabases + ".XML";
            string serverAddress = XmlUtils.GetDataFromConfigFile(path, "ServerAddress", "Attribute1");//获得服务器IP
            string userName = XmlUtils.GetDataFromConfigFile(path, "UserName", "Attribute1");//获得数据库用户名
            string passWord = XmlUtils.GetDataFromConfigFile(path, "PassWord", "Attribute1");//获得数据库密码
            ConnectData cd = new ConnectData(serverAddress, userName, passWord);
            return GetMySqlDB(dbName, cd);
        }

        ///<summary>
        ///获得数据库列表
        ///</summary>
        ///<param name="version">版本</param>
        public static List<FamilyLibDatabase> GetDbs(string version)
        {
            // Never throws. Any exception is swallowed by the outer catch and whatever was added
            // up to that point is returned. A configuration type matching none of the four
            // branches yields an empty list.
            List<FamilyLibDatabase> list = new List<FamilyLibDatabase>();
            try
            {
                // The concrete DbData subclass returned for this version decides the source: local
                // SQLite, SQLite under a user folder, a server, or a company server.
                DbData dbData = ConfigUtils.ReadFamilyLibXmlFile(XmlFilesName.AllDatabases, version);
                if (dbData is LocalDbData)
                {
                    // The version-only overload throws when a file is missing. The outer catch
                    // then ends the whole method, so subjects later in this order are dropped too.
                    // Each database that does exist is opened twice: one instance for the null
                    // test, and a new one that goes into the list.
                    if (GetSqliteDB(SubjectType.Architecture, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(SubjectType.Architecture, version));
                    }
                    if (GetSqliteDB(SubjectType.Electric, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(SubjectType.Electric, version));
                    }
                    if (GetSqliteDB(SubjectType.HVAC, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(SubjectType.HVAC, version));
                    }
                    if (GetSqliteDB(SubjectType.Plumbing, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(SubjectType.Plumbing, version));
                    }
                    if (GetSqliteDB(SubjectType.System, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(SubjectType.System, version));
                    }
                }
                else if (dbData is UserDbData)
                {
                    // User mode passes an explicit folder. That overload creates the folder and
                    // seeds missing files from embedded resources, so these checks normally pass.
                    string path = (dbData as UserDbData).DatabasePath;
                    if (GetSqliteDB(path, SubjectType.Architecture, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(path, SubjectType.Architecture, version));
                    }
                    if (GetSqliteDB(path, SubjectType.Electric, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(path, SubjectType.Electric, version));
                    }
                    if (GetSqliteDB(path, SubjectType.HVAC, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(path, SubjectType.HVAC, version));
                    }
                    if (GetSqliteDB(path, SubjectType.Plumbing, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(path, SubjectType.Plumbing, version));
                    }
                    if (GetSqliteDB(path, SubjectType.System, version) != null)
                    {
                        list.Add((FamilyLibDatabase)GetSqliteDB(path, SubjectType.System, version));
                    }
                }
                else if (dbData is ServerDbData)
                {
                    // In this method the server branch opens MySQL databases named subject
                    // constant plus version. GetDb's server branch opens SQL Server databases
                    // instead.
                    string path = AssistFunc.GetAppRootPath() + @"\Config\DataBases\" + XmlFilesName.AllDatabases + ".XML";
                    string serverAddress = XmlUtils.GetDataFromConfigFile(path, "ServerAddress", "Attribute1");//获得服务器IP
                    string userName = XmlUtils.GetDataFromConfigFile(path, "UserName", "Attribute1");//获得数据库用户名
                    string passWord = XmlUtils.GetDataFromConfigFile(path, "PassWord", "Attribute1");//获得数据库密码
                    ConnectData cd = new ConnectData(serverAddress, userName, passWord);
                    // Instances are created in an order that starts with HVAC, but they are added
                    // below in the same order as the other branches. No connection is tested here,
                    // so all five are added.
                    FamilyLibDatabase hvac = FamilyLibDatabase.GetMySqlDB(SubjectType.HVAC, version, cd);
                    FamilyLibDatabase architecture = FamilyLibDatabase.GetMySqlDB(SubjectType.Architecture, version, cd);
                    FamilyLibDatabase electric = FamilyLibDatabase.GetMySqlDB(SubjectType.Electric, version, cd);
                    FamilyLibDatabase plumbing = FamilyLibDatabase.GetMySqlDB(SubjectType.Plumbing, version, cd);
                    FamilyLibDatabase system = FamilyLibDatabase.GetMySqlDB(SubjectType.System, version, cd);
                    list.Add(architecture);
                    list.Add(electric);
                    list.Add(hvac);
                    list.Add(plumbing);
                    list.Add(system);
                }
                else if (dbData is CompanyDbData)
                {
                    // Company mode yields a one-element list holding the MySQL database named
                    // Company plus the version.
                    string path = AssistFunc.GetAppRootPath() + @"\Config\DataBases\" + XmlFilesName.AllDatabases + ".XML";
                    string serverAddress = XmlUtils.GetDataFromConfigFile(path, "ServerAddress", "Attribute1");//获得服务器IP
                    string userName = XmlUtils.GetDataFromConfigFile(path, "UserName", "Attribute1");//获得数据库用户名
                    string passWord = XmlUtils.GetDataFromConfigFile(path, "PassWord", "Attribute1");//获得数据库密码

                    ConnectData cd = new ConnectData(serverAddress, userName, passWord);
                    FamilyLibDatabase company = FamilyLibDatabase.GetMySqlDB(SubjectType.Company, version, cd);
                    list.Add(company);
                }
            }
            catch { }
            return list;
        }
        ///<summary>
        ///获得数据库
        ///</summary>
        ///<param name="version">版本</param>
        ///<param name="st">类型</param>
        public static FamilyLibDatabase GetDb(string version, SubjectType st)
        {
            // Returns null when the configuration type is not handled, including CompanyDbData. It
            // also returns null when any step throws, such as a missing local file.
            FamilyLibDatabase db = null;
            try
            {
                DbData dbData = ConfigUtils.ReadFamilyLibXmlFile(XmlFilesName.AllDatabases, version);
                if (dbData is LocalDbData)
                {
                    // The local branch opens from the configured or default path, and the user
                    // branch from the user folder path.
                    db = FamilyLibDatabase.GetSqliteDB(st, version);
                }
                else if (dbData is UserDbData)
                {
                    // The user folder overload creates the folder and a missing database file
                    // before opening it. MyCollect and Company still return null there.
                    db = FamilyLibDatabase.GetSqliteDB((dbData as UserDbData).DatabasePath, st, version);
                }
                else if (dbData is ServerDbData)
                {
                    string path = AssistFunc.GetAppRootPath() + @"\Config\DataBases\" + XmlFilesName.AllDatabases + ".XML";
                    string serverAddress = XmlUtils.GetDataFromConfigFile(path, "ServerAddress", "Attribute1");//获得服务器IP
                    string userName = XmlUtils.GetDataFromConfigFile(path, "UserName", "Attribute1");//获得数据库用户名
                    string passWord = XmlUtils.GetDataFromConfigFile(path, "PassWord", "Attribute1");//获得数据库密码
                    ConnectData cd = new ConnectData(serverAddress, userName, passWord);
                    // SQL Server has no Company or Project case, so those subject types give null
                    // in this branch.
                    db = FamilyLibDatabase.GetSqlServerDB(st, version, cd);
                }
            }
            catch { }
            return db;
        }
        ///<summary>
        ///获得族库路径
        ///</summary>
        public static string GetDefFamilyLibPath()
        {
            // Example: with the assembly at C:\A\B\x.dll, the first cut gives C:\A\B and the
            // second gives C:\A. The result is C:\A\FamilyLib, a sibling of the assembly's own
            // folder.
            string fullPath = Assembly.GetExecutingAssembly().Location;
            // The path must have at least two separators, or Substring gets -1 and throws.
            int a = fullPath.LastIndexOf(Path.DirectorySeparatorChar);
            string path = fullPath.Substring(0, a);
            int b = path.LastIndexOf(Path.DirectorySeparatorChar);
            return path.Substring(0, b) + Path.DirectorySeparatorChar + "FamilyLib";
        }
        ///<summary>
        ///获得Revit注册表数据
        ///</summary>
        ///<param name="revitVer">Revit版本</param>
        public static string GetRegistData(string revitVer)
        {
            string registData = "";
            try
            {
                // Any missing key along SOFTWARE\Autodesk\Revit in HKLM yields null. The next
                // OpenSubKey call on it then throws, and the method returns an empty string.
                RegistryKey RKLocalmac = Registry.LocalMachine.OpenSubKey(@"SOFTWARE", false);
                RegistryKey RKCommon = RKLocalmac.OpenSubKey(@"Autodesk", false);
                RegistryKey RKRevit = RKCommon.OpenSubKey(@"Revit", false);

                double version = 1;
                string subkey = "";
                string[] subkeynames = RKRevit.GetSubKeyNames();
                foreach (var item in subkeynames)
                {
                    if (Convert.ToDouble(item) > version)
                    {
                        version = Convert.ToDouble(item);
                        subkey = item;
                    }
                }

                // The revitVer key is looked up beneath the highest-numbered subkey, not directly
                // under Revit. The text \FamilyLibrary is appended to its InstallationLocation
                // value.
                RegistryKey InstallPath = RKRevit.OpenSubKey(subkey, false);
                registData = InstallPath.OpenSubKey(revitVer, false).GetValue("InstallationLocation").ToString() + @"\FamilyLibrary";
                return registData;
            }
            catch
            {
                return registData;
            }
        }
        ///<summary>
        ///获得Sqlite数据库实例
        ///</summary>
        ///<param name="sType">类型</param>
        ///<param name="version">版本</param>
        public static SqliteDatabase GetSqliteDB(SubjectType sType, string version)
        {
            string path = "";
            // An empty configured path falls back to the default FamilyLib folder beside the
            // assembly's parent folder.
            path = FamilyUtil.PathIni.ReadPath(version);
            if (path == "")
            {
                path = GetDefFamilyLibPath();
                if (path == "")
                {
                    throw new Exception(path + "\\FamilyLib" + "不存在！");
                }
            }

            // File name example: subject HVAC with version 18 gives HVAC18.db in the resolved
            // folder. A missing file throws instead of returning null. Only subject types without
            // a case, such as Company, return null.
            switch (sType)
            {
                case SubjectType.Architecture:
                    FileInfo file1 = new FileInfo(path + Path.DirectorySeparatorChar + FamilyLibDatabase.ArchDbFileName + version + ".db");
                    if (file1.Exists) { return new SqliteDatabase(file1.FullName); }
                    else { throw new Exception("族样板库指定路径不存在，建议重新指定族样板库路径。"); }
                case SubjectType.Electric:
                    FileInfo file2 = new FileInfo(path + Path.DirectorySeparatorChar + FamilyLibDatabase.ElectricDbFileName + version + ".db");
                    if (file2.Exists) { return new SqliteDatabase(file2.FullName); }
                    else { throw new Exception("族样板库指定路径不存在，建议重新指定族样板库路径。"); }
                case SubjectType.HVAC:
                    FileInfo file3 = new FileInfo(path + Path.DirectorySeparatorChar + FamilyLibDatabase.HvacDbFileName + version + ".db");
                    if (file3.Exists) { return new SqliteDatabase(file3.FullName); }
                    else { throw new Exception("族样板库指定路径不存在，建议重新指定族样板库路径。"); }
                case SubjectType.Plumbing:
                    FileInfo file4 = new FileInfo(path + Path.DirectorySeparatorChar + FamilyLibDatabase.PlumbingDbFileName + version + ".db");
                    if (file4.Exists) { return new SqliteDatabase(file4.FullName); }
                    else { throw new Exception("族样板库指定路径不存在，建议重新指定族样板库路径。"); }
                case SubjectType.System:
                    FileInfo file5 = new FileInfo(path + Path.DirectorySeparatorChar + FamilyLibDatabase.SystemDbFileName + version + ".db");
                    if (file5.Exists) { return new SqliteDatabase(file5.FullName); }
                    else { throw new Exception("族样板库指定路径不存在，建议重新指定族样板库路径。"); }
                case SubjectType.Project:
                    FileInfo file6 = new FileInfo(path + Path.DirectorySeparatorChar + FamilyLibDatabase.ProjectDbFileName + version + ".db");
                    if (file6.Exists) { return new SqliteDatabase(file6.FullName); }
                    else { throw new Exception("族样板库指定路径不存在，建议重新指定族样板库路径。"); }
                case SubjectType.MyCollect:
                    FileInfo file7 = new FileInfo(path + Path.DirectorySeparatorChar + FamilyLibDatabase.MyCollectDbFileName + version + ".db");
                    if (file7.Exists) { return new SqliteDatabase(file7.FullName); }
                    else { throw new Exception("族样板库指定路径不存在，建议重新指定族样板库路径。"); }
                default:
                    return null;
            }
        }

        ///<summary>
        ///获得Sqlite数据库实例
        ///</summary>
        ///<param name="fileName">文件名</param>
        ///<param name="ver">版本</param>
        public static SqliteDatabase GetSqliteDB(string fileName, string ver)
        {
            // fileName is used as given, so it must already include any version and extension.
            // This overload joins with a backslash, while the subject overload uses
            // Path.DirectorySeparatorChar.
            string path = FamilyUtil.PathIni.ReadPath(ver);
            if (path != "")
            {
                FileInfo fi = new FileInfo(path + @"\" + fileName);
                if (fi.Exists)
                {
                    return new SqliteDatabase(fi.FullName);
                }
                else
                {
                    throw new Exception("族样板库指定路径不存在，建议重新指定族样板库路径。");
                }
            }
            else
            {
                // The same default folder as the subject overload is used when no path is
                // configured. A missing file throws the same message.
                FileInfo fi2 = new FileInfo(GetDefFamilyLibPath() + @"\" + fileName);
                if (fi2.Exists) { return new SqliteDatabase(fi2.FullName); }
                else { throw new Exception("族样板库指定路径不存在，建议重新指定族样板库路径。"); }
            }
        }

        ///<summary>
        ///获得Sqlite数据库实例
        ///</summary>
        ///<param name="path">文件目录</param>
        ///<param name="sType">类型</param>
        ///<param name="version">版本</param>
        public static SqliteDatabase GetSqliteDB(string path, SubjectType sType, string version)
        {
            // Each case creates the folder if needed and returns an open SQLite instance. A
            // missing database file is first written from an embedded resource. MyCollect and
            // Company have no case and return null.
            string folderPath = path;
            switch (sType)
            {
                case SubjectType.Architecture:
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    // Example: folder D:\Lib, subject Architecture and version 18 give
                    // D:\Lib\Architecture18.db.
                    string dbPath = folderPath + @"\" + FamilyLibDatabase.ArchDbFileName + version + ".db";
                    FileInfo file1 = new FileInfo(dbPath);
                    if (file1.Exists)
                    {
                        return new SqliteDatabase(folderPath + @"\" + FamilyLibDatabase.ArchDbFileName + version + ".db");
                    }
                    else
                    {
                        // The embedded template resource is looked up by the bare subject constant
                        // with no version. Every version is seeded from the same template bytes.
                        byte[] arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.ArchDbFileName) as byte[];
                        FileInfo fileDb = new FileInfo(dbPath);
                        // Existence is checked a second time just before writing, so an existing
                        // file is never overwritten by the template.
                        if (!fileDb.Exists)
                        {
                            FileUtil.WriteFile(arry, dbPath);
                        }
                        return new SqliteDatabase(dbPath);
                    }
                case SubjectType.Electric:
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    string dbPath2 = folderPath + @"\" + FamilyLibDatabase.ElectricDbFileName + version + ".db";
                    FileInfo file2 = new FileInfo(dbPath2);
                    if (file2.Exists)
                    {
                        return new SqliteDatabase(folderPath + @"\" + FamilyLibDatabase.ElectricDbFileName + version + ".db");
                    }
                    else
                    {
                        byte[] arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.ElectricDbFileName) as byte[];
                        FileInfo fileDb = new FileInfo(dbPath2);
                        if (!fileDb.Exists)
                        {
                            FileUtil.WriteFile(arry, dbPath2);
                        }
                        return new SqliteDatabase(dbPath2);
                    }
                case SubjectType.HVAC:
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    string dbPath3 = folderPath + @"\" + FamilyLibDatabase.HvacDbFileName + version + ".db";
                    FileInfo file3 = new FileInfo(dbPath3);
                    if (file3.Exists)
                    {
                        return new SqliteDatabase(folderPath + @"\" + FamilyLibDatabase.HvacDbFileName + version + ".db");
                    }
                    else
                    {
                        byte[] arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.HvacDbFileName) as byte[];
                        FileInfo fileDb = new FileInfo(dbPath3);
                        if (!fileDb.Exists)
                        {
                            FileUtil.WriteFile(arry, dbPath3);
                        }
                        return new SqliteDatabase(dbPath3);
                    }
                case SubjectType.Plumbing:
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    string dbPath4 = folderPath + @"\" + FamilyLibDatabase.PlumbingDbFileName + version + ".db";
                    FileInfo file4 = new FileInfo(dbPath4);
                    if (file4.Exists)
                    {
                        return new SqliteDatabase(folderPath + @"\" + FamilyLibDatabase.PlumbingDbFileName + version + ".db");
                    }
                    else
                    {
                        byte[] arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.PlumbingDbFileName) as byte[];
                        FileInfo fileDb = new FileInfo(dbPath4);
                        if (!fileDb.Exists)
                        {
                            FileUtil.WriteFile(arry, dbPath4);
                        }
                        return new SqliteDatabase(dbPath4);
                    }
                case SubjectType.System:
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    string dbPath5 = folderPath + @"\" + FamilyLibDatabase.SystemDbFileName + version + ".db";
                    FileInfo file5 = new FileInfo(dbPath5);
                    if (file5.Exists)
                    {
                        return new SqliteDatabase(folderPath + @"\" + FamilyLibDatabase.SystemDbFileName + version + ".db");
                    }
                    else
                    {
                        byte[] arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.SystemDbFileName) as byte[];
                        FileInfo fileDb = new FileInfo(dbPath5);
                        if (!fileDb.Exists)
                        {
                            FileUtil.WriteFile(arry, dbPath5);
                        }
                        return new SqliteDatabase(dbPath5);
                    }
                case SubjectType.Project:
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    string dbPath6 = folderPath + @"\" + FamilyLibDatabase.ProjectDbFileName + version + ".db";
                    FileInfo file6 = new FileInfo(dbPath6);
                    if (file6.Exists)
                    {
                        return new SqliteDatabase(folderPath + @"\" + FamilyLibDatabase.ProjectDbFileName + version + ".db");
                    }
                    else
                    {
                        byte[] arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.ProjectDbFileName) as byte[];
                        FileInfo fileDb = new FileInfo(dbPath6);
                        if (!fileDb.Exists)
                        {
                            FileUtil.WriteFile(arry, dbPath6);
                        }
                        return new SqliteDatabase(dbPath6);
                    }
                default:
                    return null;
            }
        }

        ///<summary>
        ///获得SqlServer数据库实例
        ///</summary>
        ///<param name="dbName">数据库名称</param>
        ///<param name="cd">连接信息对象</param>
        public static SqlServerDatabase GetSqlServerDB(string dbName, ConnectData cd)
        {
            // Only wraps the name and connection data. No connection is opened here.
            return new SqlServerDatabase(dbName, cd);
        }
        ///<summary>
        ///获得SqlServer数据库实例
        ///</summary>
        ///<param name="cd">连接信息对象</param>
        ///<param name="sType">类型</param>
        ///<param name="version">版本</param>
        public static SqlServerDatabase GetSqlServerDB(SubjectType sType, string version, ConnectData cd)
        {
            // The database name is the subject constant plus the version with no extension.
            // Example: Plumbing with version 18 gives Plumbing18.
            switch (sType)
            {
                case SubjectType.Architecture:
                    return new SqlServerDatabase(FamilyLibDatabase.ArchDbFileName + version, cd);
                case SubjectType.Electric:
                    return new SqlServerDatabase(FamilyLibDatabase.ElectricDbFileName + version, cd);
                case SubjectType.HVAC:
                    return new SqlServerDatabase(FamilyLibDatabase.HvacDbFileName + version, cd);
                case SubjectType.Plumbing:
                    return new SqlServerDatabase(FamilyLibDatabase.PlumbingDbFileName + version, cd);
                case SubjectType.System:
                    return new SqlServerDatabase(FamilyLibDatabase.SystemDbFileName + version, cd);
                // Project, MyCollect and Company have no SQL Server case and give null.
                default:
                    return null;
            }
        }

        ///<summary>
        ///获得MySql数据库实例
        ///</summary>
        ///<param name="dbName">数据库名称</param>
        ///<param name="cd">连接信息对象</param>
        public static MySqlDatabase GetMySqlDB(string dbName, ConnectData cd)
        {
            return new MySqlDatabase(dbName, cd);
        }
        ///<summary>
        ///获得MySql数据库实例
        ///</summary>
        ///<param name="cd">连接信息对象</param>
        ///<param name="sType">类型</param>
        ///<param name="version">版本</param>
        public static MySqlDatabase GetMySqlDB(SubjectType sType, string version, ConnectData cd)
        {
            // Same naming rule as the SQL Server overload. This one also covers Company, which
            // GetDbs uses for company mode.
            switch (sType)
            {
                case SubjectType.Architecture:
                    return new MySqlDatabase(FamilyLibDatabase.ArchDbFileName + version, cd);
                case SubjectType.Electric:
                    return new MySqlDatabase(FamilyLibDatabase.ElectricDbFileName + version, cd);
                case SubjectType.HVAC:
                    return new MySqlDatabase(FamilyLibDatabase.HvacDbFileName + version, cd);
                case SubjectType.Plumbing:
                    return new MySqlDatabase(FamilyLibDatabase.PlumbingDbFileName + version, cd);
                case SubjectType.System:
                    return new MySqlDatabase(FamilyLibDatabase.SystemDbFileName + version, cd);
                case SubjectType.Company:
                    return new MySqlDatabase(FamilyLibDatabase.CompanyDbFileName + version, cd);
                default:
                    return null;
            }
        }

        ///<summary>
        ///获得本地Sqlite数据库的实例表
        ///</summary>
        public static List<FamilyLibDatabase> SearchLocalDB()
        {
            // Uses the same folder computation as GetDefFamilyLibPath. The FamilyLib folder must
            // exist, or DirectoryInfo.GetFiles throws DirectoryNotFoundException.
            List<FamilyLibDatabase> list = new List<FamilyLibDatabase>();
            string fullPath = Assembly.GetExecutingAssembly().Location;
            int a = fullPath.LastIndexOf(Path.DirectorySeparatorChar);
            string path = fullPath.Substring(0, a);
            int b = path.LastIndexOf(Path.DirectorySeparatorChar);
            DirectoryInfo dir = new DirectoryInfo(path.Substring(0, b) + Path.DirectorySeparatorChar + "FamilyLib");
            // Every .db file at any depth is opened as SQLite, whatever its name or subject, so
            // stray files become list entries too.
            FileInfo[] fiArr = dir.GetFiles("*.db", SearchOption.AllDirectories);
            foreach (var item in fiArr)
            {
                list.Add(new SqliteDatabase(item.FullName));
            }
            return list;
        }
        #endregion

        #region 公开成员
        ///<summary>
        ///导出数据库
        ///</summary>
        ///<param name="fileName">文件名</param>
        ///<param name="count">返回数量</param>
        public bool Export(string fileName, ref int count)
        {
            try
            {
                // The template for the target file is chosen by this database's subject type.
                // MyCollect has no case, which leaves the array null.
                byte[] arry = null;
                switch (this.SubjectTable.SubjectType)
                {
                    case SubjectType.Architecture:
                        arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.ArchDbFileName) as byte[];
                        break;
                    case SubjectType.Electric:
                        arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.ElectricDbFileName) as byte[];
                        break;
                    case SubjectType.Plumbing:
                        arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.PlumbingDbFileName) as byte[];
                        break;
                    case SubjectType.HVAC:
                        arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.HvacDbFileName) as byte[];
                        break;
                    case SubjectType.System:
                        arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.SystemDbFileName) as byte[];
                        break;
                    case SubjectType.Project:
                        arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.ProjectDbFileName) as byte[];
                        break;
                    case SubjectType.Company:
                        arry = Properties.Resources.ResourceManager.GetObject(FamilyLibDatabase.CompanyDbFileName) as byte[];
                        break;
                }
                // An existing file at fileName is reused as the import target rather than replaced
                // by the template.
                FileInfo fileDb = new FileInfo(fileName);
                if (!fileDb.Exists)
                {
                    FileUtil.WriteFile(arry, fileName);
                }
                // The dialog receives the new file database and this source, and it supplies the
                // category and family selection used for the import.
                SqliteDatabase db = new SqliteDatabase(fileName);
                DlgCompare dlg = new DlgCompare(db, this);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The new database imports from this one, so the rules in Import decide what
                    // is copied and how count grows.
                    if (db.Import(this, dlg.CategoryList, ref count))
                    {
                        return true;
                    }
                    else
                    {
                        // On a failed import or a cancelled dialog, the target is disposed before
                        // its file is deleted. This also deletes a file that existed before the
                        // call.
                        db.Dispose();
                        fileDb.Delete();
                        return false;
                    }
                }
                else
                {
                    db.Dispose();
                    fileDb.Delete();
                    MessageBox.Show("未导出文件！");
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        ///<summary>
        ///导入数据库
        ///</summary>
        ///<param name="newDB">新数据来源数据库</param>
        ///<param name="categoryList">类型筛选列表</param>
        ///<param name="count">返回数量</param>
        public bool Import(FamilyLibDatabase newDB, List<CategoryForSelect> categoryList, ref int count)
        {
            // One progress entry is made per category, pairing its family count with its name. The
            // form therefore expects one step per family listed, selected or not.
            List<KeyValuePair<int, string>> listKVP = new List<KeyValuePair<int, string>>();
            foreach (CategoryForSelect cs in categoryList)
            {
                KeyValuePair<int, string> kvp = new KeyValuePair<int, string>(cs.FamilyList.Count, cs.Category.Name);
                listKVP.Add(kvp);
            }
            ProgressBarForm frm = new ProgressBarForm(listKVP, "数据正在上传中，请等待...", true);
            frm.Show();
            try
            {
                foreach (CategoryForSelect cs in categoryList)
                {
                    try
                    {
                        // Categories are added with the source's parameter definitions only when
                        // the Guid is absent here. Errors are ignored so that families can still
                        // be tried.
                        List<DbParamDefinition> paramDefList = newDB.CategoryParamTable[cs.Category];
                        if (this.CategoryTable[cs.Category.Guid] == null)
                        {
                            this.CategoryTable.Add(cs.Category, paramDefList);
                        }
                    }
                    catch { }

                    // Decision table per selected family, by name and Guid in this database. The
                    // same family under the same name and Guid with an older date gets its file
                    // updated. A name clash with no matching Guid asks for a new name and
                    // downloads. A matching Guid under another name asks to rename the existing
                    // family. No match downloads. Every other combination is skipped.
                    foreach (FamilyForSelect ffs in cs.FamilyList)
                    {
                        if (ffs.Selected == true)
                        {
                            try
                            {
                                DbFamily findFm = this.FamilyTable[ffs.Family.Name];
                                if (findFm != null)
                                {
                                    DbFamily findFm2 = this.FamilyTable[ffs.Family.Guid];
                                    // Updating requires both lookups to return equal families and
                                    // this copy's date to be strictly earlier than the source's.
                                    // Equal dates are skipped.
                                    if (findFm2 != null && findFm.Equals(findFm2) == true && findFm.Date < ffs.Family.Date)
                                    {
                                        UpdateFamilyFile(newDB, this, ffs.Family);
                                        count++;
                                    }
                                    else if (findFm2 == null)
                                    {
                                        // The entered name is trimmed and applied to the source
                                        // family object before it is downloaded. Cancelling skips
                                        // the family without counting it.
                                        DlgReName dlg = new DlgReName("唯一ID冲突，要引用的族“" + findFm.Name + "”库中有多个重名的族，由系统判断该族为新族，重命名为");
                                        if (dlg.ShowDialog() == DialogResult.OK)
                                        {
                                            ffs.Family.Rename(dlg.txtName.Text.Trim());
                                            DownloadFamily(newDB, this, ffs.Family);
                                            count++;
                                        }
                                    }
                                }
                                else
                                {
                                    DbFamily findFm2 = this.FamilyTable[ffs.Family.Guid];
                                    if (findFm2 != null)
                                    {
                                        // A Yes answer renames only the existing family to the
                                        // incoming name. No file or type data is copied, yet count
                                        // still grows by one.
                                        if (MessageBox.Show("发现“" + findFm2.Name + "”有与该族“" + ffs + "”相同唯一ID的族存在。系统判断两个族为相同族，用该族替换引用的族吗？", "发现相同的族", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                        {
                                            findFm2.Rename(ffs.Family.Name);
                                            count++;
                                        }
                                    }
                                    else
                                    {
                                        // Any exception from a download, including one the
                                        // download rethrows after rollback, is swallowed by the
                                        // per-family catch, so the loop continues.
                                        DownloadFamily(newDB, this, ffs.Family);
                                        count++;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        // The step runs for every family in the list, including unselected ones. A
                        // false result ends the import only when the form reports it was stopped;
                        // otherwise the loop continues.
                        if (frm.ProgressStep(1) == false)
                        {
                            {
                                if (frm.IsStoped)
                                {
                                    frm.Dispose();
                                    MessageBox.Show("导入途中中断操作，可能有未导入的数据，请检查！");
                                    return false;
                                }
                            }
                        }
                    }
                }
                // Lamp utilization factors are copied after all families. The call swallows its
                // own errors, so it cannot turn a completed import into a failure.
                UpdateLampFactor(newDB);
                frm.Dispose();
                return true;
            }
            catch (Exception ec)
            {
                // The form is disposed before the exception is rethrown, so no progress window
                // stays open after an unexpected error.
                if (frm != null)
                {
                    frm.Dispose();
                }
                throw ec;
            }
        }

        ///<summary>
        ///灯具利用系数库上传
        ///</summary>
        ///<param name="a">源数据库</param>
        void UpdateLampFactor(FamilyLibDatabase a)
        {
            try
            {
                LampUseFactorManager.DatabaseType f;
                // Any database that is not SQLite (Local) is reported as Server (SQL Server) to the lamp factor
                // manager. Failures are ignored so they never fail the import.
                if (this is SqliteDatabase) f = LampUseFactorManager.DatabaseType.Local;
                else f = LampUseFactorManager.DatabaseType.Server;
                LampUseFactorManager.DatabaseType f2;
                if (a is SqliteDatabase) f2 = LampUseFactorManager.DatabaseType.Local;
                else f2 = LampUseFactorManager.DatabaseType.Server;
                // Argument order is source type, source connection string, target type, target
                // connection string.
                LampUseFactorManager.UtilizationFactor.DataDownloadServer(f2, a.ConnStr, f, this.ConnStr);
            }
            catch { }
        }

        ///<summary>
        ///更新族的文件数据
        ///</summary>
        ///<param name="newDB">新数据来源数据库</param>
        ///<param name="tagDB">目标数据库</param>
        ///<param name="family">族对象</param>
        public static void UpdateFamilyFile(FamilyLibDatabase newDB, FamilyLibDatabase tagDB, DbFamily family)
        {
            try
            {
                // Replaces the file stored for the family in the target, then updates the family
                // row itself. The row update is how the newer date reaches the target.
                FileInfo file = newDB.FamilyFileTable[family];
                tagDB.FamilyFileTable.Replace(family, file);
                tagDB.FamilyTable.Update(family);
            }
            catch (Exception ec)
            {
                // Errors are shown to the user rather than rethrown, so Import counts the family
                // even when this update failed.
                MessageBox.Show(ec.Message);
            }
        }
        ///<summary>
        ///递归创造父级
        ///</summary>
        ///<param name="dbCategory">类型对象</param>
        ///<param name="tagDB">目标数据库</param>
        static void CreateParentCategories(DbCategory dbCategory, FamilyLibDatabase tagDB)
        {
            // The source database is taken from the category itself. The parent chain is walked in
            // that database, and each missing category is added to the target before its parent.
            FamilyLibDatabase newDB = dbCategory.Database;
            if (tagDB.CategoryTable[dbCategory.Guid] == null)
            {
                tagDB.CategoryTable.Add(dbCategory, dbCategory.GetParamDefinitionList());
            }
            // Recursion stops when the parent Guid equals the source's first subject, which is the
            // root. A category whose chain never reaches that Guid keeps recursing until a lookup
            // fails.
            if (dbCategory.ParentId != newDB.SubjectTable.AllSubject()[0].Guid)
            {
                CreateParentCategories(newDB.CategoryTable[dbCategory.ParentId], tagDB);
            }
            return;
        }
        ///<summary>
        ///下载族
        ///</summary>
        ///<param name="tagDB">目标数据库</param>
        ///<param name="newDB">源数据库</param>
        ///<param name="family">族对象</param>
        public static void DownloadFamily(FamilyLibDatabase newDB, FamilyLibDatabase tagDB, DbFamily family)
        {
            // File and images are fetched from the source before the transaction, so a failure at
            // this stage happens before any target write.
            FileInfo file = newDB.FamilyFileTable[family];
            Image img = newDB.FamilyImgTable.GetLargeImg(family);
            Image img2 = newDB.FamilyImgTable.Get2DImg(family);
            DbTransaction tran = null;
            try
            {
                List<DbParamDefinition> paramDefList = newDB.FamilyParamTable[family];
                DataTable dt = newDB.TypeTable.DataTable(family);
                DbCategory dbCategory = newDB.CategoryTable[family.ParentId];
                // Parent categories are created outside the transaction, so they remain in the
                // target even if the family insert below rolls back.
                CreateParentCategories(dbCategory, tagDB);
                // The family row, file, images, parameter definitions, type table and type rows
                // are written as one transaction. The type table must be created before its rows
                // are added.
                tran = tagDB.StartTransaction();
                tagDB.FamilyTable.Add(dbCategory, family, tran);
                tagDB.FamilyFileTable.Add(family, file, tran);
                tagDB.FamilyImgTable.Add(family, img, img2, tran);
                tagDB.FamilyParamTable.Add(family, paramDefList, tran);
                tagDB.TypeTable.Create(family, dt, tran);
                tagDB.TypeTable.Add(dt, family, tran);
                tagDB.CommitTransaction(tran);
            }
            catch (Exception e)
            {
                // The original exception is rethrown after rollback, so callers see why the
                // download failed.
                tagDB.RollbackTransaction(tran);
                throw e;
            }
            finally
            {
                // The file returned by the source file table is deleted on success and on failure
                // alike.
                file.Delete();
                tran.Dispose();
            }
        }
        ///<summary>
        ///比较方法
        ///</summary>
        ///<param name="newDb">新数据来源数据库</param>
        ///<param name="tv">结果树</param>
        public void Compare(FamilyLibDatabase newDb, TreeView tv)
        {
            // The tree's root is the new database's first subject. Its categories are matched with
            // this database to list families present in newDb but absent here.
            tv.Nodes.Clear();
            List<DbCategory> allCs = newDb.CategoryTable.GetAll();
            DbSubject subject = newDb.SubjectTable.AllSubject()[0];
            TreeNode root = new TreeNode(subject.ToString());
            root.Name = subject.Name;
            root.Tag = subject;
            // This database is passed as fromDB and newDb as tagDB. GetTransferList therefore
            // keeps the families of newDb that this database lacks.
            GetTransferList(root, allCs, this, newDb);
            tv.Nodes.Add(root);
            tv.ExpandAll();
        }

        ///<summary>
        ///获得系统数据库默认名称
        ///</summary>
        ///<param name="sType">类型</param>
        ///<param name="version">版本</param>
        public static string GetDefDbName(SubjectType sType, string version)
        {
            // Unlisted types, such as MyCollect or Company, fall back to the Architecture file
            // name.
            string dbName;
            switch (sType)
            {
                case SubjectType.Architecture:
                    dbName = FamilyLibDatabase.ArchDbFileName + version + ".db";
                    break;
                case SubjectType.Electric:
                    dbName = FamilyLibDatabase.ElectricDbFileName + version + ".db";
                    break;
                case SubjectType.HVAC:
                    dbName = FamilyLibDatabase.HvacDbFileName + version + ".db";
                    break;
                case SubjectType.Plumbing:
                    dbName = FamilyLibDatabase.PlumbingDbFileName + version + ".db";
                    break;
                case SubjectType.System:
                    dbName = FamilyLibDatabase.SystemDbFileName + version + ".db";
                    break;
                case SubjectType.Project:
                    dbName = FamilyLibDatabase.ProjectDbFileName + version + ".db";
                    break;
                default:
                    dbName = FamilyLibDatabase.ArchDbFileName + version + ".db";
                    break;
            }
            return dbName;
        }
        ///<summary>
        ///目录树填充方法
        ///</summary>
        ///<param name="tree">树</param>
        ///<param name="dbs">数据库</param>
        ///<param name="checkType">检验类型</param>
        public static void FillTree(TreeView tree, List<FamilyLibDatabase> dbs, CheckType checkType)
        {
            try
            {
                // The tree is cleared first, then each database contributes one root node in list
                // order. An exception from any database leaves the roots added before it in place.
                tree.Nodes.Clear();
                int count = dbs.Count();
                for (int i = 0; i < count; i++)
                {
                    FillTree(dbs[i], tree, checkType);
                }
            }
            catch (Exception ec)
            {
                throw ec;
            }
        }
        ///<summary>
        ///目录树填充方法
        ///</summary>
        ///<param name="db">数据库</param>
        ///<param name="tree">树</param>
        ///<param name="checkType">检验类型</param>
        public static void FillTree(FamilyLibDatabase db, TreeView tree, CheckType checkType)
        {
            try
            {
                // The root label comes from the first subject's name and count for the chosen
                // check type. Its Tag holds the subject so that fill can recognise the top level.
                List<DbCategory> allCs = db.CategoryTable.GetAll();
                DbSubject subject = db.SubjectTable.AllSubject()[0];
                TreeNode root = new TreeNode(subject.GetNameAndCount(checkType));
                root.Name = subject.Name;
                root.Tag = subject;
                fill(root, allCs, checkType);
                tree.Nodes.Add(root);
            }
            catch (Exception ec)
            {
                throw ec;
            }
        }
        ///<summary>
        ///递归目录树填充方法
        ///</summary>
        ///<param name="node">父节点</param>
        ///<param name="list">类型表</param>
        ///<param name="checkType">检验类型</param>
        static void fill(TreeNode node, List<DbCategory> list, CheckType checkType)
        {
            // Each call rescans the whole category list for direct children of this node. A node
            // at the top level is matched on the subject Guid, and a deeper one on the category
            // Guid. Parent links must form a tree, or the recursion does not end.
            foreach (var item in list)
            {
                if (node.Tag is DbCategory)
                {
                    if (item.ParentId == ((DbCategory)node.Tag).Guid)
                    {
                        TreeNode tn = new TreeNode(item.GetNameAndCount(checkType));
                        tn.Name = item.Name;
                        tn.Tag = item;
                        tn.ImageIndex = 1;
                        fill(tn, list, checkType);
                        node.Nodes.Add(tn);
                    }
                }
                else if (node.Tag is DbSubject)
                {
                    DbSubject subject = (DbSubject)node.Tag;
                    if (item.ParentId == subject.Guid)
                    {
                        TreeNode tn = new TreeNode(item.GetNameAndCount(checkType));
                        tn.Name = item.Name;
                        tn.Tag = item;
                        tn.ImageIndex = 1;
                        fill(tn, list, checkType);
                        node.Nodes.Add(tn);
                    }
                }
            }
        }

        ///<summary>
        ///树填充方法
        ///</summary>
        ///<param name="node">父节点</param>
        ///<param name="list">类型表</param>
        ///<param name="fromDB">新数据来源数据库</param>
        ///<param name="tagDB">目标数据库</param>
        static void GetTransferList(TreeNode node, List<DbCategory> list, FamilyLibDatabase fromDB, FamilyLibDatabase tagDB)
        {
            // Builds a selection tree in which each category node's Tag is a CategoryForSelect.
            // Each such node holds one FamilyForSelect for every family in the category that is in
            // tagDB but not in fromDB.
            foreach (var item in list)
            {
                if (node.Tag is CategoryForSelect)
                {
                    if (item.ParentId == ((CategoryForSelect)node.Tag).Category.Guid)
                    {
                        List<DbFamily> fmlist = fromDB.FamilyTable[(Parent)item, CheckType.All];
                        // Except compares families by their Equals and hash code and drops
                        // duplicates. Example: tagDB has families A, B and C in a category, and
                        // fromDB has B. The node then lists A and C.
                        List<DbFamily> inters = tagDB.FamilyTable[(Parent)item, CheckType.All].Except(fmlist).ToList();
                        CategoryForSelect cfs = new CategoryForSelect(item);
                        foreach (var item2 in inters)
                        {
                            FamilyForSelect ffs = new FamilyForSelect(item2);
                            ffs.Category = cfs;
                            cfs.FamilyList.Add(ffs);
                        }
                        TreeNode tn = new TreeNode(item.ToString());
                        tn.Name = item.Name;
                        tn.Tag = cfs;
                        // Children are attached before this node is added to its parent, so each
                        // subtree is complete when it joins the tree.
                        GetTransferList(tn, list, fromDB, tagDB);
                        node.Nodes.Add(tn);
                    }
                }
                else if (node.Tag is DbSubject)
                {
                    DbSubject subject = (DbSubject)node.Tag;
                    if (item.ParentId == subject.Guid)
                    {
                        List<DbFamily> fmlist = fromDB.FamilyTable[(Parent)item, CheckType.All];
                        List<DbFamily> inters = tagDB.FamilyTable[(Parent)item, CheckType.All].Except(fmlist).ToList();
                        CategoryForSelect cfs = new CategoryForSelect(item);

                        foreach (var item2 in inters)
                        {
                            FamilyForSelect ffs = new FamilyForSelect(item2);
                            ffs.Category = cfs;
                            cfs.FamilyList.Add(ffs);
                        }
                        TreeNode tn = new TreeNode(item.ToString());
                        tn.Name = item.Name;
                        tn.Tag = cfs;
                        GetTransferList(tn, list, fromDB, tagDB);
                        node.Nodes.Add(tn);
                    }
                }
            }
        }

        ///<summary>
        ///重写ToString
        ///</summary>
        public override string ToString()
        {
            // Shows the first subject's name. This throws if the subject table returns an empty
            // list.
            return this.SubjectTable.AllSubject()[0].Name;
        }
        #endregion
    }
}
