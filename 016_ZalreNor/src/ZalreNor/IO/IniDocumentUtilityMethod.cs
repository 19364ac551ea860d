using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ZalreNor.IO
{
    /// <summary>
    /// 对.ini工具集合
    /// </summary>
    public static class IniDocumentUtilityMethod
    {
        /// <summary>
        /// 写入ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="filePath"></param>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// 读取ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <param name="retVal"></param>
        /// <param name="size"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// 写入ini文件
        /// </summary>
        /// <param name="section">节</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="filePath">ini文件的绝对路径</param>
        public static void WriteSetting(string section, string key, string value, string filePath)
        {
            // Through the Win32 profile API, a null key deletes the key and a null value deletes
            // the entry.
            WritePrivateProfileString(section, key, value, filePath);
        }

        /// <summary>
        /// 写入ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="filePath"></param>
        public static void WriteSetting(string section, string key, int value, string filePath)
        {
            WritePrivateProfileString(section, key, value.ToString(), filePath);
        }

        /// <summary>
        /// 写入ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="filePath"></param>
        public static void WriteSetting(string section, string key, double value, string filePath)
        {
            // double.ToString() uses the current culture, so the decimal separator can be a comma
            // and may not parse back the same way on another machine.
            WritePrivateProfileString(section, key, value.ToString(), filePath);
        }

        /// <summary>
        /// 从ini文件中读取值
        /// </summary>
        /// <param name="Section">节</param>
        /// <param name="Key">键</param>
        /// <param name="filePath">ini文件的绝对路径</param>
        /// <param name="valueDef">如果没有找到返回的值</param>
        /// <returns>得到某个ini某节某个的值</returns>
        public static string GetSetting(string Section, string Key, string filePath, string valueDef = "")
        {
            // A missing file returns the default immediately, before any API call.
            if (File.Exists(filePath) == false)
            {
                return valueDef;
            }

            // This is a 12 KB buffer. Longer values come back truncated to size-1 characters.
            const int defaultMaxStringSize = 1024 * 12;

            string result = valueDef;
            StringBuilder sb = new StringBuilder(defaultMaxStringSize);
            // The API default is empty, so a key that is present but empty also returns valueDef.
            if (GetPrivateProfileString(Section, Key, string.Empty, sb, defaultMaxStringSize, filePath) > 0)
            {
                result = sb.ToString();
            }

            return result;
        }

        /// <summary>
        /// 从ini文件中读取Int值
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="ConfigFile"></param>
        /// <param name="valueDef"></param>
        /// <returns></returns>
        public static int GetIntSetting(string Section, string Key, string ConfigFile, int valueDef = 0)
        {
            string sTemp = valueDef.ToString();
            sTemp = IniDocumentUtilityMethod.GetSetting(Section, Key, ConfigFile, sTemp);

            int res = valueDef;
            // TryParse sets res to 0 on failure, so unparseable text gives 0 rather than valueDef.
            int.TryParse(sTemp, out res);
            return res;
        }

        /// <summary>
        /// 从ini文件中读取浮点值
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="ConfigFile"></param>
        /// <param name="valueDef"></param>
        /// <returns></returns>
        public static double GetDoubleSetting(string Section, string Key, string ConfigFile, double valueDef = 0.0)
        {
            string sTemp = valueDef.ToString();
            sTemp = IniDocumentUtilityMethod.GetSetting(Section, Key, ConfigFile, sTemp);

            double res = valueDef;
            // A failed parse gives 0.0, not valueDef. Parsing uses the current culture, like the
            // write.
            double.TryParse(sTemp, out res);
            return res;
        }
    }
}
