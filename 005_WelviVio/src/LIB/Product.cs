/*
 * Resolves the add-in's folders and file paths, reads and writes its settings in two INI files
 * through IniHelper, seeds per-user data files, and installs or removes Revit .addin manifests.
 * The bin and install folders come from the executing assembly's location. The read-only default
 * INI sits in the install folder, while the writable INI sits in a working folder whose path is
 * itself read from the default INI, so the default path has to resolve first. Most path and name
 * getters cache their first non-empty result in private static fields. Edition checks combine a
 * numeric SoftWareID with substring tests on the configured name, and discipline values are bit
 * masks indexed by DisciplineType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace WelviVio.LIB
{
    public static class Product
    {
        /// <summary>Millimetres in a foot, and the paper scale text sizes in mm are set at (1:1).</summary>
        public const double FEETTOMM = 304.8;
        public const double BASESCALE = 1.0;

        /// <summary>
        /// Values 1 to 4 are exactly the range ToEncryptType accepts; any other stored number is
        /// read back as Trial.
        /// </summary>
        public enum EncryptType
        {
            Trial = 1,
            Standalone = 2,
            Network = 3,
            Education = 4,
        }

        /// <summary>
        /// Members start at 1 and count up without gaps, so a member with value n owns bit n-1 of a
        /// discipline mask (Architecture is bit 0, Tunnel is bit 8). Appending a member widens
        /// disciplineCount and maxDisciplineValue on its own.
        /// </summary>
        public enum DisciplineType
        {
            Architecture = 1,
            HVAC,
            Drainage,
            Electric,
            Family,
            EDD,
            MEI,
            PC,
            Tunnel,
        }

        /// <summary>
        /// Cache fields: a null or empty value means not resolved yet. Each getter fills its field
        /// on first use and returns the same string afterwards, so later edits to the INI files are
        /// not seen for cached entries.
        /// </summary>
        private static string _InstallLocation = null;
        private static string _BinLocation = null;
        /// <summary>
        /// Static initializers run in textual order. This one calls InstallLocation, which in turn
        /// fills the bin and install caches declared just above. The next initializer calls
        /// WorkingLocation, which reads the default INI through DefaultConfigFile, so this field
        /// must stay above _ConfigFile or that lookup would be handed a null path.
        /// </summary>
        private static readonly string _DefaultConfigFile = Path.Combine(InstallLocation, "Default.ini");
        private static readonly string _ConfigFile = Path.Combine(WorkingLocation, "Default.ini");
        private static string _ProgramDataLocation = null;
        /// <summary>
        /// This initializer runs after _ConfigFile's, so the working folder cached while building
        /// _ConfigFile is reset here. The default INI is then read again on the next access.
        /// </summary>
        private static string _WorkingLocation = null;
        private static string _UserConfigFileName = null;
        private static string _UserConfigFile = null;
        private static string _DataSourceFileName = null;
        private static string _DataFamilySourceFileName = null;
        private static string _UserDataSourceFile = null;

        private static string _PipeStandardFileName = null;

        private static string _UserSharedParametersFile = null;

        /// <summary>
        /// 获取软件的安装位置（根目录）
        /// </summary>
        public static string InstallLocation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only a null field triggers the lookup. The install folder is the parent of the
                // bin folder: an assembly at D:\App\Bin\Lib.dll gives bin D:\App\Bin and install
                // D:\App.
                if (Product._InstallLocation == null)
                {
                    _InstallLocation = Path.GetDirectoryName(Product.BinLocation);
                }

                return Product._InstallLocation;
            }
        }

        /// <summary>
        /// 获取该软件的执行文件(DLL文件)位置（根目录）
        /// </summary>
        public static string BinLocation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_BinLocation))
                {
                    // The executing assembly's full file path is reduced to its folder on the next
                    // line. CopySpecAddInFile joins this folder with the Assembly value of each
                    // manifest it writes.
                    _BinLocation = Assembly.GetExecutingAssembly().Location;
                    _BinLocation = Path.GetDirectoryName(_BinLocation);
                }

                return Product._BinLocation;
            }
        }

        /// <summary>
        /// 获取该软件的数据文件（根目录）
        /// </summary>
        public static string DataLocation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Holds the source copies that Init and CopySpecAddInFile read from. It is not
                // cached and follows InstallLocation on each call.
                return Path.Combine(InstallLocation, "Data");
            }
        }

        /// <summary>
        /// 获取该软件的资源文件（根目录）
        /// </summary>
        public static string ResLocation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Path.Combine(InstallLocation, "Resources");
            }
        }

        /// <summary>
        /// 获取该软件的族文件（根目录）
        /// </summary>
        public static string FamilyLocation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Path.Combine(InstallLocation, "Resources", "Families");
            }
        }

        /// <summary>
        /// 获取族文件中图片的存储目录
        /// </summary>
        public static string FamilyImageLocation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Path.Combine(InstallLocation, "Resources", "Families" ,"Images");
            }
        }

        /// <summary>
        /// 获取默认的Ini配置文件
        /// </summary>
        public static string DefaultConfigFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Fixed at type initialization. Every edition, name, URL, template and file-name
                // setting in this class is read from this file, and none is written to it.
                return Product._DefaultConfigFile;
            }
        }

        #region 本地配置
        /// <summary>
        /// 获取配置文件
        /// </summary>
        public static string ConfigFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Sits in WorkingLocation and is the only file this class writes settings to:
                // trial values, lock type, encryption type, discipline value and the add-in
                // folder.
                return Product._ConfigFile;
            }
        }

        /// <summary>
        /// 获取配置文件名称
        /// </summary>
        public static string ConfigFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the full path, the same string as ConfigFile.
                return ConfigFile;
            }
        }

        /// <summary>
        /// 获取该软件的默认的程序数据位置（根目录）
        /// </summary>
        public static string ProgramDataLocation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_ProgramDataLocation))
                {
                    // Environment references such as %VAR%\Folder are expanded against the current
                    // process environment. If the setting is missing or empty the field stays
                    // empty, and the INI is read again on every call.
                    _ProgramDataLocation = Environment.ExpandEnvironmentVariables(IniHelper.GetSetting("Default", "ProgramDataLocation", DefaultConfigFile, ""));
                }

                return Product._ProgramDataLocation;
            }
        }

        /// <summary>
        /// 获取该软件的默认的工作位置（根目录）
        /// </summary>
        public static string WorkingLocation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_WorkingLocation))
                {
                    // Same caching rule as ProgramDataLocation. This folder anchors ConfigFile,
                    // UserDataLocation and the copies Init makes, so an empty setting would make
                    // them relative paths.
                    _WorkingLocation = Environment.ExpandEnvironmentVariables(IniHelper.GetSetting("Default", "WorkingLocation", DefaultConfigFile, ""));
                }

                return Product._WorkingLocation;
            }
        }
        #endregion

        #region 用户 设置位置

        /// <summary>
        /// 获取该软件的默认的用户数据位置（根目录）
        /// </summary>
        public static string UserDataLocation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Not cached; it follows whatever WorkingLocation returns.
                return Path.Combine(WorkingLocation, "UserData");
            }
        }

        /// <summary>
        /// 获取该软件的配置文件
        /// </summary>
        public static string UserConfigFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_UserConfigFileName))
                {
                    // Only the bare file name from the default INI; UserConfigFile joins it with
                    // UserDataLocation.
                    _UserConfigFileName = IniHelper.GetSetting("Data", "ConfigFileName", DefaultConfigFile, "");
                }
                return _UserConfigFileName;
            }
        }

        /// <summary>
        /// 获取该软件的配置文件
        /// </summary>
        public static string UserConfigFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_UserConfigFile))
                {
                    // Even when the name is empty, Path.Combine returns UserDataLocation itself.
                    // That is non-empty, so it is cached and never rebuilt.
                    _UserConfigFile = Path.Combine(UserDataLocation, UserConfigFileName);
                }
                return _UserConfigFile;
            }
        }

        /// <summary>
        /// 获取该程序的数据文件名（体现不同等级别的专业类型）
        /// </summary>
        public static string DataSourceFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_DataSourceFileName))
                {
                    // The same name is used for the source in DataLocation and the copy in
                    // UserDataLocation.
                    _DataSourceFileName = IniHelper.GetSetting("Data", "DataSourceFileName", DefaultConfigFile, "");
                }
                return _DataSourceFileName;
            }
        }

        /// <summary>
        /// 获取该程序的数据文件名（体现族类型）
        /// </summary>
        public static string DataFamilySourceFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_DataFamilySourceFileName))
                {
                    // Init copies this file into both the working folder and the user-data folder.
                    _DataFamilySourceFileName = IniHelper.GetSetting("Data", "DataFamilySourceFileName", DefaultConfigFile, "");
                }
                return _DataFamilySourceFileName;
            }
        }

        /// <summary>
        /// 获取用户的数据文件
        /// </summary>
        public static string UserDataSourceFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_UserDataSourceFile))
                {
                    _UserDataSourceFile = Path.Combine(UserDataLocation, DataSourceFileName);
                }
                return _UserDataSourceFile;
            }
        }

        /// <summary>
        /// 获取管道标准的文件名
        /// </summary>
        public static string PipeStandardFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_PipeStandardFileName))
                {
                    // The name is cached, but UserPipeStandardFile below rebuilds the full path on
                    // each call.
                    _PipeStandardFileName = IniHelper.GetSetting("Data", "PipeStandardFileName", DefaultConfigFile, "");
                }
                return _PipeStandardFileName;
            }
        }

        /// <summary>
        /// 获取用户的管道标准的文件
        /// </summary>
        public static string UserPipeStandardFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Init overwrites this target from DataLocation on every run.
                return Path.Combine(UserDataLocation, PipeStandardFileName);
            }
        }

        /// <summary>
        /// 获取该程序的参数文件名
        /// </summary>
        public static string SharedParametersFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Not cached, so the INI is read on each call. UserSharedParametersFile caches the
                // combined path instead.
                return IniHelper.GetSetting("Data", "SharedParametersFileName", DefaultConfigFile, "");
            }
        }

        /// <summary>
        /// 获取用户的参数文件
        /// </summary>
        public static string UserSharedParametersFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (string.IsNullOrEmpty(_UserSharedParametersFile))
                {
                    _UserSharedParametersFile = Path.Combine(UserDataLocation, SharedParametersFileName);
                }
                return _UserSharedParametersFile;
            }
        }
        #endregion

        #region 初始化文件条目

        /// <summary>
        /// 初始化配置文件
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Init()
        {
            // Folders are created first because File.Copy and XElement.Save do not create missing
            // directories. CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(WorkingLocation))
            {
                Directory.CreateDirectory(WorkingLocation);
            }

            if (!Directory.Exists(UserDataLocation))
            {
                Directory.CreateDirectory(UserDataLocation);
            }

            // An existing copy is left as it is. A missing source file makes File.Copy throw; Init
            // does not catch this, so the remaining steps are skipped and the exception reaches
            // the caller.
            if (!File.Exists(Path.Combine(WorkingLocation, DataFamilySourceFileName)))
            {
                File.Copy(Path.Combine(DataLocation, DataFamilySourceFileName),
                    Path.Combine(WorkingLocation, DataFamilySourceFileName));
            }

            if (!File.Exists(Path.Combine(UserDataLocation, DataFamilySourceFileName)))
            {
                File.Copy(Path.Combine(DataLocation, DataFamilySourceFileName),
                    Path.Combine(UserDataLocation, DataFamilySourceFileName));
            }

            if (!File.Exists(Path.Combine(UserDataLocation, DataSourceFileName)))
            {
                File.Copy(Path.Combine(DataLocation, DataSourceFileName),
                    Path.Combine(UserDataLocation, DataSourceFileName));
            }

            if (!File.Exists(Path.Combine(UserDataLocation, SharedParametersFileName)))
            {
                File.Copy(Path.Combine(DataLocation, SharedParametersFileName),
                    Path.Combine(UserDataLocation, SharedParametersFileName));
            }

            // Unlike the copies above, overwrite is true here. The user's pipe standard file is
            // replaced by the Data copy every time Init runs.
            File.Copy(Path.Combine(DataLocation, PipeStandardFileName), UserPipeStandardFile, true);

            // Runs last because it saves into UserDataLocation, which must already exist.
            CreateUserConfigFile();
            // True is the only return value; any failure surfaces as an exception instead.
            return true;
        }

        /// <summary>
        /// 创建默认的配置文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateUserConfigFile()
        {
            // Writes an XML file holding only an empty root element. An existing file is never
            // touched, so anything stored in it survives repeated Init calls.
            if (!File.Exists(UserConfigFile))
            {
                XElement xRoot = new XElement("HY_MEPAddIn");
                xRoot.Save(UserConfigFile);
            }
        }

        #endregion

        #region 软件基本信息
        /// <summary>
        /// 获取软件的类型
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSoftWareName()
        {
            // The fallback is used when the key is missing. The edition checks below upper-case
            // this name before testing it.
            return IniHelper.GetSetting("SoftWareInfo", "Name", DefaultConfigFile, "FENVEVEX-HVAC&PIPE");
        }

        /// <summary>
        /// 获取软件的版本
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSoftWareVer()
        {
            return IniHelper.GetSetting("SoftWareInfo", "Version", DefaultConfigFile, "V2013-01-23");
        }

        /// <summary>
        /// 获取软件的构建版本
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSoftWareBuildVer()
        {
            return IniHelper.GetSetting("SoftWareInfo", "BuildVersion", DefaultConfigFile, "V2013-01-23");
        }

        /// <summary>
        /// 保存锁
        /// </summary>
        /// <param name="type"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveEncryptType(int type)
        {
            // The int is cast without a range check, so any number is written. It is clamped only
            // when read back through GetEncryptType.
            Product.SaveEncryptType((Product.EncryptType)type);
        }

        /// <summary>
        /// 获取软件的类型
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetSoftWareType()
        {
            // Reads the same SoftWareType key that SaveEncryptType and GetEncryptType use, but
            // returns the raw number without clamping it to the EncryptType range.
            return IniHelper.GetIntSetting("SoftWareInfo", "SoftWareType", Product.ConfigFile, 1);
        }

        /// <summary>
        /// 保存软件的类型
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveSoftWareType(int type)
        {
            IniHelper.WriteSetting("SoftWareInfo", "SoftWareType", type, Product.ConfigFile);
        }

        #endregion


        #region 当前执行版本

        /// <summary>
        /// 是否为建筑版
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsArchitecture()
        {
            // The numeric ID from the default INI is tested first; -1 when absent matches no
            // edition. Only otherwise is the name tested. ToUpper changes only Latin letters, so
            // the Chinese words are compared as written.
            int nId = IniHelper.GetIntSetting("SoftWareInfo", "SoftWareID", Product.DefaultConfigFile, -1);
            if (1 == nId)
            {
                return true;
            }

            string strName = Product.GetSoftWareName().ToUpper();
            return strName.Contains("FENVEVEX-ARCHITECTURE") || strName.Contains("建筑版");
        }

        /// <summary>
        /// 是否为族领航版
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFamliyLeader()
        {
            int nId = IniHelper.GetIntSetting("SoftWareInfo", "SoftWareID", Product.DefaultConfigFile, -1);
            if (5 == nId)
            {
                return true;
            }

            string strName = Product.GetSoftWareName().ToUpper();
            // Any name containing FAMILY passes, which already covers the two longer English
            // strings.
            return strName.Contains("FENVEVEX-FAMILY LEADER") || strName.Contains("族领航版") || strName.Contains("FAMILY LEADER") || strName.Contains("FAMILY");
        }

        /// <summary>
        /// 是否为EDD版
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEDD()
        {
            int nId = IniHelper.GetIntSetting("SoftWareInfo", "SoftWareID", Product.DefaultConfigFile, -1);
            if (6 == nId)
            {
                return true;
            }

            string strName = Product.GetSoftWareName().ToUpper();
            // Any name containing EDD passes, so the longer strings add no extra matches.
            return strName.Contains("EDD扩展版") || strName.Contains("EDD EX") || strName.Contains("EDD") || strName.Contains("EDD版");
        }

        /// <summary>
        /// 是否为DEC版
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDec()
        {
            int nId = IniHelper.GetIntSetting("SoftWareInfo", "SoftWareID", Product.DefaultConfigFile, -1);
            if (7 == nId)
            {
                return true;
            }

            string strName = Product.GetSoftWareName().ToUpper();
            // A match needs only the letters DEC in that order anywhere in the upper-cased name.
            return strName.Contains("DEC") || strName.Contains("DEC STANDARD") || strName.Contains("DEC经典版");
        }

        /// <summary>
        /// 是否为MEI版
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMEI()
        {
            int nId = IniHelper.GetIntSetting("SoftWareInfo", "SoftWareID", Product.DefaultConfigFile, -1);
            if (20 == nId)
            {
                return true;
            }

            string strName = Product.GetSoftWareName().ToUpper();
            // Either the numeric ID 20 or one of these two substrings marks this edition.
            return strName.Contains("MEI_STANDARD") || strName.Contains("机电");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMEIPRO()
        {
            int nId = IniHelper.GetIntSetting("SoftWareInfo", "SoftWareID", Product.DefaultConfigFile, -1);
            if (21 == nId)
            {
                return true;
            }

            // Reads the SoftWareName key rather than the Name key used by GetSoftWareName, and
            // compares without upper-casing, so this match is case-sensitive. The empty fallback
            // matches nothing.
            string strName = IniHelper.GetSetting("SoftWareInfo", "SoftWareName", Product.DefaultConfigFile, "");
            return strName.Contains("MEI_PREMIUM");
        }

        /// <summary>
        /// 是否为RME版
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRME()
        {
            // Tests bits 1, 2 and 3 of the license value. With no SoftWareID, GetLicenseType
            // returns 2 (binary 10), bit 1 is set, and the result is true. Values 8 (1000) and 9
            // (1001) also set bit 3.
            int nId = Product.GetLicenseType();
            if (_CheckLicenseType(nId, 2) || _CheckLicenseType(nId, 3) || _CheckLicenseType(nId, 4))
            {
                return true;
            }

            string strName = Product.GetSoftWareName().ToUpper();
            // Accepts a name containing RME or the default name, but rejects any name containing
            // RMEX.
            return (strName.Contains("RME") || strName.Contains("FENVEVEX-HVAC&PIPE")) && !strName.Contains("RMEX");
        }

        /// <summary>
        /// 是否为PC版
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPC()
        {
            int nId = Product.GetLicenseType();
            // This is an exact comparison, unlike IsRME's bit tests. A value of 8 therefore also
            // makes IsRME true.
            if (8 == nId)
            {
                return true;
            }

            string strName = Product.GetSoftWareName().ToUpper();
            // Contains("PC") matches any name with those letters, including "FENVEVEX-PC".
            return strName.Contains("FENVEVEX-PC") || strName.Contains("PC");
        }

        /// <summary>
        /// 是否为人防版
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTunnel()
        {
            int nId = Product.GetLicenseType();
            // 9 is binary 1001, so bit 3 is set and IsRME returns true for the same value.
            if (9 == nId)
            {
                return true;
            }

            string strName = Product.GetSoftWareName().ToUpper();
            return strName.Contains("FENVEVEX-TUNNEL") || strName.Contains("人防");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int GetLicenseType()
        {
            // Defaults to 2 when the key is absent. Anything outside 0 to 31 (five bits) also
            // becomes 2; for example, 40 reads as 2.
            int nSoftWareID = IniHelper.GetIntSetting("SoftWareInfo", "SoftWareID", Product.DefaultConfigFile, 2);
            if (nSoftWareID < 0 || nSoftWareID > 31)
            {
                nSoftWareID = 2;
            }

            return nSoftWareID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool _CheckLicenseType(int nSoftWareID, int nFlagNum)
        {
            // Flag n tests bit n-1. For example, flag 3 on value 5 (binary 101) gives 5>>2 = 1, so
            // the result is true. Flags of 0 or below always return false.
            int nBitNum = nFlagNum - 1;
            if (nBitNum < 0)
            {
                return false;
            }

            return (1 == ((nSoftWareID >> nBitNum) & 1));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime GetLimitTime()
        {
            // A fixed calendar date; no setting changes it.
            return new DateTime(2014, 09, 30);
        }

        #endregion

        #region 软件配置文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveTrialExpirationType(int daysOrTimes = 0)
        {
            IniHelper.WriteSetting("SoftWareInfo", "TrialExpirationType", daysOrTimes, Product.ConfigFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetTrialExpirationType()
        {
            // All trial values live in the writable ConfigFile under SoftWareInfo and default to 0
            // when absent.
            return IniHelper.GetIntSetting("SoftWareInfo", "TrialExpirationType", Product.ConfigFile, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveTrialExecutionDays(int days)
        {
            IniHelper.WriteSetting("SoftWareInfo", "TrialExecutionDays", days, Product.ConfigFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetTrialExecutionDays()
        {
            return IniHelper.GetIntSetting("SoftWareInfo", "TrialExecutionDays", Product.ConfigFile, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveTrialExecutionCounter(int executionCounter)
        {
            IniHelper.WriteSetting("SoftWareInfo", "TrialExecutionCounter", executionCounter, Product.ConfigFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetTrialExecutionCounter()
        {
            // A negative stored count is read as 0, so callers never see a count below zero.
            int count = IniHelper.GetIntSetting("SoftWareInfo", "TrialExecutionCounter", Product.ConfigFile, 0);
            if (count < 0)
            {
                count = 0;
            }

            return count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetContactServer()
        {
            // The built-in fallback is used only when the key is missing from ConfigFile.
            return IniHelper.GetSetting("SoftWareInfo", "ContactServer", Product.ConfigFile, "192.168.0.15");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveContactServer(string contactServer)
        {
            IniHelper.WriteSetting("SoftWareInfo", "ContactServer", contactServer, Product.ConfigFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetLockType()
        {
            int lockType = 1;
            Int32.TryParse(IniHelper.GetSetting("SoftWareInfo", "LockType", Product.ConfigFile, "1"), out lockType);
            return lockType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveLockType(int lt)
        {
            IniHelper.WriteSetting("SoftWareInfo", "LockType", lt, Product.ConfigFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAuthorizationURL()
        {
            string url = "http://www.product-site.example/authorization";
            // A value in the default INI replaces the built-in default; the URL getters below
            // follow the same pattern.
            url = IniHelper.GetSetting("SoftWareInfo", "AuthorizationURL", Product.DefaultConfigFile, url);
            return url;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetEmailURL()
        {
            string url = "mailto:contact@product-site.example";
            url = IniHelper.GetSetting("SoftWareInfo", "EmailURL", Product.DefaultConfigFile, url);
            return url;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHomePageURL()
        {
            string url = "http://www.product-site.example";
            url = IniHelper.GetSetting("SoftWareInfo", "HomePageURL", Product.DefaultConfigFile, url);
            return url;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHYEDDPROPageURL()
        {
            string url = "http://www.addon-site.example";
            try
            {
                // Any exception from IniHelper is swallowed here and the built-in default is
                // returned. The other URL getters do not catch exceptions.
                url = IniHelper.GetSetting("SoftWareInfo", "HYEDDPROPageURL", Product.DefaultConfigFile, url);
            }
            catch
            {

            }
            return url;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTeachingVideoURL()
        {
            string url = "http://v.youku.com/v_show/id_XNzE3NDk2NTY0.html";
            url = IniHelper.GetSetting("SoftWareInfo", "TeachingVideoURL", Product.DefaultConfigFile, url);
            return url;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetOnlineServiceURL()
        {
            string url = "http://wpa.qq.com/msgrd?v=3&uin=12345678&site=qq&menu=yes";
            url = IniHelper.GetSetting("SoftWareInfo", "OnlineServiceURL", Product.DefaultConfigFile, url);
            return url;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetForumURL()
        {
            string url = "http://12345678.qzone.qq.com";
            url = IniHelper.GetSetting("SoftWareInfo", "ForumURL", Product.DefaultConfigFile, url);
            return url;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetTemplateName()
        {
            string ver = IniHelper.GetSetting("Default", "TemplateName", Product.DefaultConfigFile, "");
            char[] spliter = new char[] { ',' };
            // Comma-separated entries with empty ones dropped and spaces kept. "a,,b" gives [a,
            // b], "a, b" gives [a, " b"], and a missing key gives an empty array.
            return ver.Split(spliter, StringSplitOptions.RemoveEmptyEntries);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetTemplateFileName()
        {
            string ver = IniHelper.GetSetting("Default", "TemplateFileName", Product.DefaultConfigFile, "");
            char[] spliter = new char[] { ',' };
            return ver.Split(spliter, StringSplitOptions.RemoveEmptyEntries);
        }
        #endregion

        #region  当前执行版本
        /// <summary>
        /// Nine members give disciplineCount 9 and maxDisciplineValue (1&lt;&lt;9)-1 = 511, a mask
        /// covering bits 0 to 8.
        /// </summary>
        public static readonly int disciplineCount = Enum.GetValues(typeof(Product.DisciplineType)).Length;
        public static readonly int maxDisciplineValue = (1 << disciplineCount) - 1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetDisciplineValue()
        {
            // If any of these edition checks is true, the result is 1 (Architecture bit only) and
            // the stored value is not read. IsRME and IsDec are not part of this test.
            if (Product.IsArchitecture() || Product.IsFamliyLeader()
                || Product.IsEDD() || Product.IsMEI() || Product.IsMEIPRO()
                || Product.IsPC() || Product.IsTunnel())
            {
                return 1;
            }

            // Read from the writable ConfigFile, not the default INI used by the edition checks.
            // Unparsable text makes TryParse set 0, which is clamped to 2. The accepted range is 2
            // to 511, so a stored 1 also reads back as 2.
            string temp = IniHelper.GetSetting("SoftWareInfo", "SoftWareID", Product.ConfigFile, "1");
            int disciplineValue = 2;
            Int32.TryParse(temp, out disciplineValue);
            if ((disciplineValue < 2) || (disciplineValue > Product.maxDisciplineValue))
            {
                disciplineValue = 2;
            }

            return disciplineValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveDisciplineValue(int disciplineValue)
        {
            // Accepts 1 to 511; anything else is written as 2. For example, 0 or 600 is stored as
            // 2.
            if ((disciplineValue < 1) || (disciplineValue > Product.maxDisciplineValue))
            {
                disciplineValue = 2;
            }
            IniHelper.WriteSetting("SoftWareInfo", "SoftWareID", disciplineValue, Product.ConfigFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasDiscipline(int type, Product.DisciplineType dt)
        {
            // Tests bit dt-1 of the mask. Mask 6 (binary 110) with HVAC (2) checks bit 1 and
            // returns true; with Architecture (1) it checks bit 0 and returns false.
            int flag = (int)dt - 1;
            if (flag < 0)
            {
                return false;
            }
            return (1 == ((type >> flag) & 1));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SetDiscipline(ref int type, Product.DisciplineType dt, bool flag)
        {
            // The new mask is written through the ref parameter and also returned. For example,
            // type 1 with Drainage (3) and flag true gives 1 | 4 = 5; flag false on 5 gives 5 & ~4
            // = 1.
            int nFlag = (int)dt - 1;
            if (nFlag < 0)
            {
                return type;
            }

            if (nFlag < 0)
            {
                return type;
            }

            if (flag)
            {
                type = type | (1 << nFlag);
            }
            else
            {
                type = type & (~(1 << nFlag));
            }
            return type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Product.EncryptType ToEncryptType(int type)
        {
            // Any number outside 1 to 4 becomes Trial.
            if (type < 1 || type > 4)
            {
                type = 1;
            }

            return (Product.EncryptType)type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Product.EncryptType GetEncryptType()
        {
            // Unparsable text makes TryParse set 0, which ToEncryptType turns into Trial.
            string type = IniHelper.GetSetting("SoftWareInfo", "SoftWareType", Product.ConfigFile, "1");
            int TYPE = 1;
            Int32.TryParse(type, out TYPE);
            return ToEncryptType(TYPE);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveEncryptType(Product.EncryptType et)
        {
            int intEt = (int)et;
            // Stored as text; GetSoftWareType reads the same key back as an int.
            IniHelper.WriteSetting("SoftWareInfo", "SoftWareType", intEt.ToString(), Product.ConfigFile);
        }
        #endregion

        #region 管理 插件文件
        /// <summary>
        /// 获取Revit加载项文件名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetSourceAddInFile(bool beAddZero = false)
        {
            // Each entry is trimmed and ".addin" is appended unless it already ends that way, in
            // any letter case. "A, B.addin" gives [A.addin, B.addin], or [0A.addin, 0B.addin] when
            // beAddZero is true. An empty setting gives an empty array.
            string strFileName = IniHelper.GetSetting("SourceAddInFile", "FileNames", Product.DefaultConfigFile, "FENVEVEX-RME.Revit.addin");
            char[] spliter = new char[] { ',' };
            string[] temp = strFileName.Split(spliter, StringSplitOptions.RemoveEmptyEntries);
            string[] result = new string[temp.Count()];
            for (int i = 0; i < temp.Count(); i++)
            {
                string tempFileName = temp[i].Trim();
                if(!tempFileName.EndsWith(".addin", StringComparison.OrdinalIgnoreCase))
                {
                    tempFileName = tempFileName + ".addin";
                }

                if (beAddZero)
                {
                    // The "0" prefix matches the target names CopySpecAddInFile writes and the
                    // names DeleteOldAddInFile removes.
                    result[i] = tempFileName.Insert(0, "0");
                }
                else
                {
                    result[i] = tempFileName;
                }
            }

            temp = result;

            return temp;
        }

        /// <summary>
        /// 获取Revit加载项文件名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetHYArchSourceAddInFile()
        {
            // A raw split with no trimming and no extension added, unlike GetSourceAddInFile; the
            // RME variant below behaves the same way.
            string strFileName = IniHelper.GetSetting("SourceAddInFile", "FileNamesHYArch", Product.DefaultConfigFile, "FENVEVEX-RME.Revit.addin");
            char[] spliter = new char[] { ',' };
            return strFileName.Split(spliter, StringSplitOptions.RemoveEmptyEntries);
        }
        /// <summary>
        /// 获取Revit加载项文件名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetHYRMESourceAddInFile()
        {
            string strFileName = IniHelper.GetSetting("SourceAddInFile", "FileNamesRME", Product.DefaultConfigFile, "FENVEVEX-RME.Revit.addin");
            char[] spliter = new char[] { ',' };
            return strFileName.Split(spliter, StringSplitOptions.RemoveEmptyEntries);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BeStartingAtTheSameTime()
        {
            bool flag = false;
            // Only the exact text "1" counts as true. Because the fallback is "1", a missing key
            // also reads as true.
            if (IniHelper.GetSetting("CurrentClientInfo", "BeStartingAtTheSameTime", Product.ConfigFile, "1").Equals("1"))
            {
                flag = true;
            }
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveStartingAtTheSameTime(bool beSame)
        {
            string strVal = "0";
            if (beSame)
            {
                strVal = "1";
            }

            IniHelper.WriteSetting("CurrentClientInfo", "BeStartingAtTheSameTime", strVal, Product.ConfigFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BeJustStarting()
        {
            bool flag = false;
            // The fallback is "0", so a missing key reads as false here.
            if (IniHelper.GetSetting("CurrentClientInfo", "BeJustStarting", Product.ConfigFile, "0").Equals("1"))
            {
                flag = true;
            }
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveJustStarting(bool beSame)
        {
            string strVal = "0";
            if ( beSame)
            {
                strVal = "1";
            }

            IniHelper.WriteSetting("CurrentClientInfo", "BeJustStarting", strVal, Product.ConfigFile);
        }

        /// <summary>
        /// 获取Revit存储插件的位置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPlatformAddInFolder()
        {
            // Returns the path saved by SaveRevitAddInFolderPath, or empty text if none has been
            // saved.
            return IniHelper.GetSetting("CurrentClientInfo", "RevitAddInDirectory", Product.ConfigFile, "");
        }

        /// <summary>
        /// 获取Revit存储插件的所有位置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetPlatformAllAddInFolders()
        {
            return GetPlatformAllAddInFolders(GetPlatformAddInFolder());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<string> GetPlatformAllAddInFolders(string platformAddInFile)
        {
            List<string> allAddInFolders = new List<string>();
            // Fallback root, used when the stored path is empty or has no backslash after its
            // first character.
            string result = "C:\\ProgramData\\Autodesk\\Revit\\Addins\\";
            if (!string.IsNullOrEmpty(platformAddInFile))
            {
                // Everything after the last backslash is dropped: C:\X\Addins\2016 gives
                // C:\X\Addins\. A path ending in a backslash is kept whole as the root.
                int posAtLast = platformAddInFile.LastIndexOf('\\');
                if (posAtLast >= 1)
                {
                    result = platformAddInFile.Substring(0, posAtLast + 1);
                }
            }

            int minVer = IniHelper.GetMinRevitVersionNum();
            int maxVer = IniHelper.GetMaxRevitVersionNum();
            // One folder per version number is appended to the root. A range of 2016 to 2018 gives
            // ...\2016, ...\2017 and ...\2018; a minimum above the maximum gives an empty list.
            for (int i = minVer; i <= maxVer; i++)
            {
                allAddInFolders.Add(result + i.ToString());
            }

            return allAddInFolders;
        }

        /// <summary>
        /// 保存Revit插件路径
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveRevitAddInFolderPath(string folderPath)
        {
            IniHelper.WriteSetting("CurrentClientInfo", "RevitAddInDirectory", folderPath, Product.ConfigFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CopySpecAddInFile()
        {
            List<string> allAddInFolders = GetPlatformAllAddInFolders();
            foreach(string folder in allAddInFolders)
            {
                // Runs outside the try block. An existing folder is accepted, but a failure here
                // propagates and stops the whole copy.
                Directory.CreateDirectory(folder);

                // The source list is read again from the default INI for each version folder.
                string[] spFiles = Product.GetSourceAddInFile(false);
                foreach (string item in spFiles)
                {
                    try
                    {
                        string spTempFileName = item.Trim();
                        if (!spTempFileName.EndsWith(".addin", StringComparison.OrdinalIgnoreCase))
                        {
                            spTempFileName = spTempFileName + ".addin";
                        }

                        //源addin文件，在软件的Data文件夹里
                        string sourceAddinFile = Path.Combine(Product.DataLocation, spTempFileName);
                        // A name with no matching file in DataLocation is skipped without notice.
                        if (!File.Exists(sourceAddinFile))
                        {
                            continue;
                        }

                        //目标addin文件，在revit的platform中
                        string platformAddInFile = Path.Combine(
                            folder,
                            spTempFileName.Insert(0, "0"));

                        //获取到Location节点值
                        string binLocation = Product.BinLocation;

                        //操作addin文件
                        XElement eRoot = XElement.Load(sourceAddinFile);//加载文件
                        // The first Addin element's Assembly text is replaced by BinLocation
                        // joined with it, so a bare DLL name becomes an absolute path.
                        // Path.Combine returns an already rooted value unchanged. A missing
                        // element throws NullReferenceException, which is caught below, and that
                        // file is skipped.
                        XElement eChild = eRoot.Element("Addin").Element("Assembly");
                        string assembler = eChild.Value;
                        eChild.Value = Path.Combine(binLocation, assembler);

                        //保存文件
                        eRoot.Save(platformAddInFile);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Always returns true; errors for individual files are swallowed.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteOldAddInFile()
        {
            try
            {
                List<string> allAddInFolders = GetPlatformAllAddInFolders();
                foreach (string folder in allAddInFolders)
                {
                    // Fixed "0"-prefixed names are removed from each version folder. A single try
                    // block covers the whole loop, so the first failure ends all remaining
                    // deletions in every folder.
                    string file = folder + @"\0HY-RME.addin";
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }

                    file = folder + @"\0HY-RME.TH.addin";
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }

                    file = folder + @"\0HY-RME.ARCH.addin";
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }

                    file = folder + @"\0HY-RME.Revit.addin";
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }

                    file = folder + @"\0HY-RME.TunnelPro.Revit.addin";
                    if(File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
            }
            catch
            {

            }


        }

        /// <summary>
        /// 获取当前版本的addin文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetAddinFileList(string path, bool bl)
        {
            List<string> lstAddin = new List<string>();

            if (!Directory.Exists(path))
            {
                return lstAddin;
            }

            // A missing folder has already returned an empty list, so GetFiles only runs on an
            // existing directory.
            DirectoryInfo mDir = new DirectoryInfo(path);

            foreach (FileInfo NextFile in mDir.GetFiles())
            {
                // An ordinal, case-sensitive comparison, so a file ending in .ADDIN is not listed.
                // Only file names are returned, not full paths.
                if (NextFile.Extension.Equals(".addin"))
                {
                    string f = Path.GetFileName(NextFile.Name);

                    lstAddin.Add(f);
                }
            }

            return lstAddin;
        }

        /// <summary>
        ///当前版本的插件文件及暴露文件：blDel是true，删除当前版本的插件文件，反之删除非当前版本的暴露文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="blDel"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetOrDelAddinFile(string path, List<string> lstAddin, bool blDel)
        {
            // A missing or empty folder returns null rather than an empty list, so callers have to
            // check for null.
            List<string> lstFile = GetAddinFileList(path, true);

            if (lstFile.Count == 0)
            {
                return null;
            }

            // For folder files {a, b, c} and lstAddin {b, d}, this gives {b}, and the next line
            // gives {a, c}.
            List<string> lstIntersect = lstFile.Intersect(lstAddin).ToList();

            // Union followed by Except leaves the distinct folder files that are not named in
            // lstAddin.
            List<string> lstExcept = lstFile.Union(lstAddin).ToList().Except(lstAddin).ToList();

            List<string> lstAll = new List<string>();

            if (blDel == true)
            {
                lstAll.AddRange(lstIntersect);
            }
            else
            {
                lstAll.AddRange(lstExcept);
            }

            // Deletion errors are swallowed. The returned list holds every selected name,
            // including any whose deletion failed.
            foreach (string s in lstAll)
            {
                string f = Path.Combine(path, s);
                try
                {
                    if (File.Exists(f))
                    {
                        File.Delete(f);
                    }
                }
                catch
                {

                }
            }
            return lstAll;
        }

        /// <summary>
        /// 删除指定目录里的addin文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DelAddinFile(string path)
        {
            // The path is treated like the stored add-in directory: only the part through its last
            // backslash is kept, and version folders are appended. Every .addin file in each
            // folder is deleted, not only this product's. False is returned only when the version
            // range yields no folders.
            List<string> lstPath = GetPlatformAllAddInFolders(path);
            if (lstPath == null || lstPath.Count < 1)
            {
                return false;
            }

            foreach (string s in lstPath)
            {
                List<string> lstFile = GetAddinFileList(s, true);
                // A version folder with no .addin files is skipped, and the folders later in the
                // list are still visited.
                if (lstFile.Count == 0)
                {
                    continue;
                }

                foreach (string f in lstFile)
                {
                    string f2 = Path.Combine(s, f);
                    try
                    {
                        if (File.Exists(f2))
                        {
                            File.Delete(f2);
                        }
                    }
                    catch
                    {

                    }
                }
            }

            return true;
        }
     
        #endregion
    }
}
