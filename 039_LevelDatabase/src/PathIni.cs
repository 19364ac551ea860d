/*
 * Finds the family library folder for a version string by reading a shared INI file. It then
 * checks that the folder actually holds a database file.
 */
using HY.Common.Base;
using System;
using System.Linq;
using System.IO;

namespace LevelDatabase
{
    public class PathIni
    {
        private static String IniFileDir()
        {
            // The INI file sits under the machine-wide common application data folder, so every
            // user on the machine reads the same settings.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) , @"HY");
        }
        public static string ReadPath(string verNO)
        {
            var rtv = "";
            var dir = Path.Combine(IniFileDir(), @"Common", @"Common.ini");
            // Only the four listed version strings are read. Any other string leaves rtv empty,
            // and the method returns an empty string.
            switch (verNO)
            {
                case "2018":
                    rtv = new INIClass(dir).IniReadValue("2018", "FamilyLib");
                    break;
                case "2020":
                    rtv = new INIClass(dir).IniReadValue("2020", "FamilyLib");
                    break;
                case "2022":
                    rtv = new INIClass(dir).IniReadValue("2022", "FamilyLib");
                    break;
                case "2024":
                    rtv = new INIClass(dir).IniReadValue("2024", "FamilyLib");
                    break;
            }

            if (rtv == "")
            {
                return "";
            }
            bool hasDatabase = false;
            // The configured value is a base path, and the library is its FamilyLib subfolder. For
            // example, "D:\Lib" becomes "D:\Lib\FamilyLib".
            string temp = Path.Combine(rtv, @"FamilyLib");
            if (!Directory.Exists(temp))
            {
                return "";
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(temp);
            foreach (FileInfo name in directoryInfo.GetFiles())
            {
                // This is a substring match, so a name such as x.db.bak also counts. One match is
                // enough.
                if (name.Name.Contains(".db"))
                {
                    hasDatabase = true;
                    break;
                }
            }

            if (hasDatabase)
            {
                return Path.Combine(rtv, @"FamilyLib");
            }
            else
            {
                return "";
            }
        }
    }
}
