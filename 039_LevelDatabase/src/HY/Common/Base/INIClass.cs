using System;
using System.IO;

namespace HY.Common.Base
{
    /// <summary>
    /// Reads and writes values of an INI file: "[section]" lines open a section, "key=value" lines
    /// give values.
    /// </summary>
    public class INIClass
    {
        public string inipath;

        public INIClass(string INIPath)
        {
            inipath = INIPath;
        }

        /// <summary>
        /// The value of key in section, trimmed; "" when the file, the section or the key is not there.
        /// Section and key names compare without regard to case.
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(inipath))
            {
                return "";
            }
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(inipath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (inSection && eq > 0 && string.Equals(line.Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return "";
        }

        /// <summary>Writes value under key in section (Win32 profile rules, 005's IniHelper).</summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WelviVio.LIB.IniHelper.WriteSetting(Section, Key, Value, inipath);
        }

        public bool ExistINIFile()
        {
            return File.Exists(inipath);
        }
    }
}
