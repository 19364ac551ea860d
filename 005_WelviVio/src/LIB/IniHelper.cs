/*
 * Reads and writes INI files through the kernel32 profile-string functions. Writers turn int and
 * double values into text with ToString, and readers go through GetSetting and then parse, so both
 * directions use the current culture. GetSetting falls back to the caller's default when the file
 * is missing or the lookup copies no characters. The static constructor fixes configFilePath under
 * Product.InstallLocation. The two version readers use that file, take the last four characters of
 * the stored text and parse them as an integer, with a built-in fallback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace WelviVio.LIB
{
    public static class IniHelper
    {
        static readonly string configFilePath;
        [DllImport("kernel32")]
        static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        /// <summary>
        /// 写入ini文件数据
        /// </summary>
        /// <param name="section">段落名</param>
        /// <param name="key">键名</param>
        /// <param name="value">值</param>
        /// <param name="filePath">文件路径</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteSetting(string section, string key, string value, string filePath)
        {
            WritePrivateProfileString(section, key, value, filePath);                                                                                           // section=配置节，key=键名，value=键值，path=路径
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteSetting(string section, string key, int value, string filePath)
        {
            WritePrivateProfileString(section, key, value.ToString(), filePath);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteSetting(string section, string key, double value, string filePath)
        {
            WritePrivateProfileString(section, key, value.ToString(), filePath);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSetting(string Section, string Key, string filePath, string valueDef = "")
        {
            if (!System.IO.File.Exists(filePath))
            {
                return valueDef;
            }

            // The buffer holds 12288 characters, and longer values come back cut to fit.
            int ibufSize = 12288;
            string retSTr = valueDef;
            StringBuilder temp = new StringBuilder(ibufSize);
            // The API is given "" as its own default and returns the count of characters copied. A
            // missing key and an empty value therefore both give 0 and leave valueDef in place.
            if (GetPrivateProfileString(Section, Key, "", temp, ibufSize, filePath) != 0)
            {
                retSTr = temp.ToString();
            }
            return retSTr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetIntSetting(string Section, string Key, string ConfigFile, int valueDef = 0)
        {
            string str = valueDef.ToString();
            str = GetSetting(Section, Key, ConfigFile, str);
            int iRe = valueDef;
            // The result is whatever TryParse writes, which is 0 for text that does not parse
            // rather than valueDef. A missing key or file still yields valueDef, because its text
            // parses back.
            int.TryParse(str, out iRe);
            return iRe;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDoubleSetting(string Section, string Key, string ConfigFile, double valueDef = 0)
        {
            string str = valueDef.ToString();
            str = GetSetting(Section, Key, ConfigFile, str);
            double iRe = valueDef;
            double.TryParse(str, out iRe);
            return iRe;
        }
        /// <summary>
        /// 获取最低版本
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetMinRevitVersionNum()
        {
            int minVersion = 2016;
            try
            {
                // The last four characters are parsed, so the default text, which ends in "2016",
                // gives 2016. Text shorter than four characters, or with a non-digit tail, throws,
                // and the catch returns 2016.
                string strVersion = GetSetting("Version", "MinSupportedVersion", configFilePath, "Autodesk Revit Architecture 2016");
                minVersion = int.Parse(strVersion.Substring(strVersion.Length - 4, 4));
            }
            catch
            {
                return minVersion;
            }
            return minVersion;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetMaxRevitVersionNum()
        {
            int maxVersion = 2020;
            try
            {
                // Works the same way as the minimum, with 2020 as both the default text's tail and
                // the fallback value.
                string strVersion = GetSetting("Version", "MaxSupportedVersion", configFilePath, "Autodesk Revit Architecture 2020");
                maxVersion = int.Parse(strVersion.Substring(strVersion.Length - 4, 4));
            }
            catch
            {
                return maxVersion;
            }
            return maxVersion;
        }
        static IniHelper()
        {
            // Runs once before the class is first used, so every version read uses this path under
            // Product.InstallLocation.
            configFilePath = System.IO.Path.Combine(Product.InstallLocation, "Revit_LauRunConfig.ini");
        }
    }
}
