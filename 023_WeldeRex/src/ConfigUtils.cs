/*
 * Keeps per-version database connection settings in one XML file located relative to the running
 * assembly. GetDbConfigFileName resolves that path and, when the file is absent, has
 * CreateFamilyLibXmlFile write a default document. ReadFamilyLibXmlFile and ReadUserData resolve
 * the path the same way, while WriteFamilyLibXmlFile takes the path from its caller. Each version
 * element holds seven child elements in a fixed order, and every reader and writer addresses them
 * by position: two selector entries choose which kind of source is active, and the other five hold
 * a path or an address with account and password. Each read or write loads the whole file, and
 * each write saves it back in full.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LampUseFactorManager;
using DBService;
using System.Windows;

namespace WeldeRex
{
    public partial class ConfigUtils
    {
        /// <summary>
        /// Goes two directory levels above the assembly file and appends
        /// Configs/FamilyLib/FamilyLibDataManager.xml. For an assembly at C:\App\bin\WeldeRex.dll,
        /// the first cut gives C:\App\bin, the second gives C:\App, and the result is
        /// C:\App\Configs\FamilyLib\FamilyLibDataManager.xml. The path is returned whether or not
        /// creating the default file succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDbConfigFileName()
        {
            string assemblyLocation = Assembly.GetExecutingAssembly().Location;
            // Assumes the assembly path holds at least two separators; with fewer, LastIndexOf
            // returns -1 and Substring throws.
            int lastConfig = assemblyLocation.LastIndexOf(Path.DirectorySeparatorChar);
            string substring1 = assemblyLocation.Substring(0, lastConfig);
            int twoLastConfig = substring1.LastIndexOf(Path.DirectorySeparatorChar);
            string DbConfigFilePath = Path.Combine(substring1.Substring(0, twoLastConfig), "Configs", "FamilyLib", "FamilyLibDataManager.xml");
            FileInfo fileInfo = new FileInfo(DbConfigFilePath);
            // Only a missing file is replaced by defaults; an existing file is returned untouched
            // even if its layout differs from the one the positional readers expect.
            if (!fileInfo.Exists)
            {
                CreateFamilyLibXmlFile(DbConfigFilePath);
            }
            return DbConfigFilePath;
        }
        /// <summary>
        /// Builds the default document: an XML declaration, a Versions root without namespace, and
        /// one element per version from v2018 to v2024. Every version gets the same seven children
        /// in this order: 0 LocalDbData, 1 LocalPathData, 2 UserDbData, 3 FamilyPartDbData, 4
        /// ServerDbData, 5 LocalProjectDbData, 6 CompanyDbData. Reading and writing use these
        /// indexes, so the append order below is part of the file format.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateFamilyLibXmlFile(string fileName)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                XmlNode xmlnode = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmldoc.AppendChild(xmlnode);
                XmlElement root = xmldoc.CreateElement("", "Versions", "");
                XmlElement v_2018 = xmldoc.CreateElement("v2018");
                XmlElement v_2019 = xmldoc.CreateElement("v2019");
                XmlElement v_2020 = xmldoc.CreateElement("v2020");
                XmlElement v_2021 = xmldoc.CreateElement("v2021");
                XmlElement v_2022 = xmldoc.CreateElement("v2022");
                XmlElement v_2023 = xmldoc.CreateElement("v2023");
                XmlElement v_2024 = xmldoc.CreateElement("v2024");
                //2018
                XmlElement LocalDbData_2018 = xmldoc.CreateElement("LocalDbData");
                // Selector default: the LocalDbData attribute "Local" makes ReadFamilyLibXmlFile
                // return the path in slot 1, which starts empty.
                LocalDbData_2018.SetAttribute("LocalDbData", "Local");
                XmlElement LocalPathData_2018 = xmldoc.CreateElement("LocalPathData");
                // Path and connection attributes are created empty so that later writes only
                // assign Value and never need to add an attribute.
                LocalPathData_2018.SetAttribute("databasePath", "");
                XmlElement UserDbData_2018 = xmldoc.CreateElement("UserDbData");
                UserDbData_2018.SetAttribute("databasePath", "");
                XmlElement FamilyPartDbData_2018 = xmldoc.CreateElement("FamilyPartDbData");
                FamilyPartDbData_2018.SetAttribute("IP", "");
                FamilyPartDbData_2018.SetAttribute("databaseAccount", "");
                FamilyPartDbData_2018.SetAttribute("databasePassword", "");
                XmlElement ServerDbData_2018 = xmldoc.CreateElement("ServerDbData");
                // Selector default "LocalProject" makes a ServerDbData read return a LocalDbData
                // built from the slot 5 path.
                ServerDbData_2018.SetAttribute("ServerDbData", "LocalProject");
                XmlElement LocalProjectDbData_2018 = xmldoc.CreateElement("LocalProjectDbData");
                LocalProjectDbData_2018.SetAttribute("databasePath", "");
                XmlElement CompanyDbData_2018 = xmldoc.CreateElement("CompanyDbData");
                CompanyDbData_2018.SetAttribute("IP", "");
                CompanyDbData_2018.SetAttribute("databaseAccount", "");
                CompanyDbData_2018.SetAttribute("databasePassword", "");
                // Appending in this order fixes the positional indexes 0 to 6 that the read and
                // write methods rely on.
                v_2018.AppendChild(LocalDbData_2018);
                v_2018.AppendChild(LocalPathData_2018);
                v_2018.AppendChild(UserDbData_2018);
                v_2018.AppendChild(FamilyPartDbData_2018);
                v_2018.AppendChild(ServerDbData_2018);
                v_2018.AppendChild(LocalProjectDbData_2018);
                v_2018.AppendChild(CompanyDbData_2018);
                //2019
                XmlElement LocalDbData_2019 = xmldoc.CreateElement("LocalDbData");
                LocalDbData_2019.SetAttribute("LocalDbData", "Local");
                XmlElement LocalPathData_2019 = xmldoc.CreateElement("LocalPathData");
                LocalPathData_2019.SetAttribute("databasePath", "");
                XmlElement UserDbData_2019 = xmldoc.CreateElement("UserDbData");
                UserDbData_2019.SetAttribute("databasePath", "");
                XmlElement FamilyPartDbData_2019 = xmldoc.CreateElement("FamilyPartDbData");
                FamilyPartDbData_2019.SetAttribute("IP", "");
                FamilyPartDbData_2019.SetAttribute("databaseAccount", "");
                FamilyPartDbData_2019.SetAttribute("databasePassword", "");
                XmlElement ServerDbData_2019 = xmldoc.CreateElement("ServerDbData");
                ServerDbData_2019.SetAttribute("ServerDbData", "LocalProject");
                XmlElement LocalProjectDbData_2019 = xmldoc.CreateElement("LocalProjectDbData");
                LocalProjectDbData_2019.SetAttribute("databasePath", "");
                XmlElement CompanyDbData_2019 = xmldoc.CreateElement("CompanyDbData");
                CompanyDbData_2019.SetAttribute("IP", "");
                CompanyDbData_2019.SetAttribute("databaseAccount", "");
                CompanyDbData_2019.SetAttribute("databasePassword", "");
                v_2019.AppendChild(LocalDbData_2019);
                v_2019.AppendChild(LocalPathData_2019);
                v_2019.AppendChild(UserDbData_2019);
                v_2019.AppendChild(FamilyPartDbData_2019);
                v_2019.AppendChild(ServerDbData_2019);
                v_2019.AppendChild(LocalProjectDbData_2019);
                v_2019.AppendChild(CompanyDbData_2019);
                //2020
                XmlElement LocalDbData_2020 = xmldoc.CreateElement("LocalDbData");
                LocalDbData_2020.SetAttribute("LocalDbData", "Local");
                XmlElement LocalPathData_2020 = xmldoc.CreateElement("LocalPathData");
                LocalPathData_2020.SetAttribute("databasePath", "");
                XmlElement UserDbData_2020 = xmldoc.CreateElement("UserDbData");
                UserDbData_2020.SetAttribute("databasePath", "");
                XmlElement FamilyPartDbData_2020 = xmldoc.CreateElement("FamilyPartDbData");
                FamilyPartDbData_2020.SetAttribute("IP", "");
                FamilyPartDbData_2020.SetAttribute("databaseAccount", "");
                FamilyPartDbData_2020.SetAttribute("databasePassword", "");
                XmlElement ServerDbData_2020 = xmldoc.CreateElement("ServerDbData");
                ServerDbData_2020.SetAttribute("ServerDbData", "LocalProject");
                XmlElement LocalProjectDbData_2020 = xmldoc.CreateElement("LocalProjectDbData");
                LocalProjectDbData_2020.SetAttribute("databasePath", "");
                XmlElement CompanyDbData_2020 = xmldoc.CreateElement("CompanyDbData");
                CompanyDbData_2020.SetAttribute("IP", "");
                CompanyDbData_2020.SetAttribute("databaseAccount", "");
                CompanyDbData_2020.SetAttribute("databasePassword", "");
                v_2020.AppendChild(LocalDbData_2020);
                v_2020.AppendChild(LocalPathData_2020);
                v_2020.AppendChild(UserDbData_2020);
                v_2020.AppendChild(FamilyPartDbData_2020);
                v_2020.AppendChild(ServerDbData_2020);
                v_2020.AppendChild(LocalProjectDbData_2020);
                v_2020.AppendChild(CompanyDbData_2020);
                //2021
                XmlElement LocalDbData_2021 = xmldoc.CreateElement("LocalDbData");
                LocalDbData_2021.SetAttribute("LocalDbData", "Local");
                XmlElement LocalPathData_2021 = xmldoc.CreateElement("LocalPathData");
                LocalPathData_2021.SetAttribute("databasePath", "");
                XmlElement UserDbData_2021 = xmldoc.CreateElement("UserDbData");
                UserDbData_2021.SetAttribute("databasePath", "");
                XmlElement FamilyPartDbData_2021 = xmldoc.CreateElement("FamilyPartDbData");
                FamilyPartDbData_2021.SetAttribute("IP", "");
                FamilyPartDbData_2021.SetAttribute("databaseAccount", "");
                FamilyPartDbData_2021.SetAttribute("databasePassword", "");
                XmlElement ServerDbData_2021 = xmldoc.CreateElement("ServerDbData");
                ServerDbData_2021.SetAttribute("ServerDbData", "LocalProject");
                XmlElement LocalProjectDbData_2021 = xmldoc.CreateElement("LocalProjectDbData");
                LocalProjectDbData_2021.SetAttribute("databasePath", "");
                XmlElement CompanyDbData_2021 = xmldoc.CreateElement("CompanyDbData");
                CompanyDbData_2021.SetAttribute("IP", "");
                CompanyDbData_2021.SetAttribute("databaseAccount", "");
                CompanyDbData_2021.SetAttribute("databasePassword", "");
                v_2021.AppendChild(LocalDbData_2021);
                v_2021.AppendChild(LocalPathData_2021);
                v_2021.AppendChild(UserDbData_2021);
                v_2021.AppendChild(FamilyPartDbData_2021);
                v_2021.AppendChild(ServerDbData_2021);
                v_2021.AppendChild(LocalProjectDbData_2021);
                v_2021.AppendChild(CompanyDbData_2021);
                //2022
                XmlElement LocalDbData_2022 = xmldoc.CreateElement("LocalDbData");
                LocalDbData_2022.SetAttribute("LocalDbData", "Local");
                XmlElement LocalPathData_2022 = xmldoc.CreateElement("LocalPathData");
                LocalPathData_2022.SetAttribute("databasePath", "");
                XmlElement UserDbData_2022 = xmldoc.CreateElement("UserDbData");
                UserDbData_2022.SetAttribute("databasePath", "");
                XmlElement FamilyPartDbData_2022 = xmldoc.CreateElement("FamilyPartDbData");
                FamilyPartDbData_2022.SetAttribute("IP", "");
                FamilyPartDbData_2022.SetAttribute("databaseAccount", "");
                FamilyPartDbData_2022.SetAttribute("databasePassword", "");
                XmlElement ServerDbData_2022 = xmldoc.CreateElement("ServerDbData");
                ServerDbData_2022.SetAttribute("ServerDbData", "LocalProject");
                XmlElement LocalProjectDbData_2022 = xmldoc.CreateElement("LocalProjectDbData");
                LocalProjectDbData_2022.SetAttribute("databasePath", "");
                XmlElement CompanyDbData_2022 = xmldoc.CreateElement("CompanyDbData");
                CompanyDbData_2022.SetAttribute("IP", "");
                CompanyDbData_2022.SetAttribute("databaseAccount", "");
                CompanyDbData_2022.SetAttribute("databasePassword", "");
                v_2022.AppendChild(LocalDbData_2022);
                v_2022.AppendChild(LocalPathData_2022);
                v_2022.AppendChild(UserDbData_2022);
                v_2022.AppendChild(FamilyPartDbData_2022);
                v_2022.AppendChild(ServerDbData_2022);
                v_2022.AppendChild(LocalProjectDbData_2022);
                v_2022.AppendChild(CompanyDbData_2022);
                //2023, 2024
                foreach (XmlNode child in v_2022.ChildNodes)
                {
                    // Copies each 2022 child deeply into 2023 and 2024. A separate clone is needed
                    // for each target because appending the original node would move it out of
                    // v2022 rather than share it. v2022 itself is not changed, so iterating its
                    // ChildNodes while appending elsewhere stays stable.
                    v_2023.AppendChild(child.CloneNode(true));
                    v_2024.AppendChild(child.CloneNode(true));
                }
                //
                root.AppendChild(v_2018);
                root.AppendChild(v_2019);
                root.AppendChild(v_2020);
                root.AppendChild(v_2021);
                root.AppendChild(v_2022);
                root.AppendChild(v_2023);
                root.AppendChild(v_2024);
                // The root is attached after all version elements are filled; the declaration
                // appended earlier stays the first node of the document.
                xmldoc.AppendChild(root);
                // Save writes to fileName without creating folders; any exception from building or
                // saving is caught below.
                xmldoc.Save(fileName);
            }
            catch (Exception ex)
            {
                // Errors are only shown to the user in a message box and not rethrown, so
                // GetDbConfigFileName still returns its path afterwards.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Loads the file at fileName, finds the version element, updates one selector and one
        /// value slot, then saves the whole document back. dbTypeStr picks the selector:
        /// "LocalDbData" writes the name of data.DatabaseType into slot 0, "ServerDbData" writes it
        /// into slot 4, and any other string leaves both selectors alone. The slot for the values
        /// is chosen by the runtime type of data, independent of dbTypeStr.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteFamilyLibXmlFile(string fileName, string version, string dbTypeStr, DbData data)
        {
            XmlDocument xmldoc = new XmlDocument();
            // XmlDocument keeps its default PreserveWhitespace of false, so indentation in the
            // file adds no whitespace nodes and the ChildNodes indexes below count the element
            // slots.
            xmldoc.Load(fileName);
            XmlNode root = xmldoc.SelectSingleNode("Versions");
            XmlNode determine_version = null;
            // Matching lowercases and trims the element name but not version, so version "2022"
            // matches v2022. The loop does not stop at a match, so the last matching element wins.
            foreach (XmlNode xmlNode in root.ChildNodes)
            {
                if (xmlNode.Name.Trim().ToLower().Equals("v" + version))
                    determine_version = xmlNode;
            }
            if (dbTypeStr == "LocalDbData")
            {
                determine_version.ChildNodes[0].Attributes[dbTypeStr].Value = data.DatabaseType.ToString();
            }
            else if (dbTypeStr == "ServerDbData")
            {
                determine_version.ChildNodes[4].Attributes[dbTypeStr].Value = data.DatabaseType.ToString();
            }

            // The type checks run in this order, and only the first that matches writes:
            // UserDbData to slot 2, ServerDbData to slot 3 (IP, account, password), CompanyDbData
            // to slot 6, LocalDbData to slot 1, LocalProjectDbData to slot 5.
            if (data is UserDbData)
            {
                determine_version.ChildNodes[2].Attributes["databasePath"].Value = ((UserDbData)data).DatabasePath;
            }
            else if (data is ServerDbData)
            {
                ServerDbData serverDbData = (ServerDbData)data;
                // ServerDbData values go into the element created as FamilyPartDbData, the same
                // slot that ReadFamilyLibXmlFile reads for "Server".
                XmlNode serverData = determine_version.ChildNodes[3];
                serverData.Attributes["IP"].Value = serverDbData.ConnectData.IP;
                serverData.Attributes["databaseAccount"].Value = serverDbData.ConnectData.UserName;
                serverData.Attributes["databasePassword"].Value = serverDbData.ConnectData.Password;
            }
            else if (data is CompanyDbData)
            {
                CompanyDbData serverDbData = (CompanyDbData)data;
                XmlNode serverData = determine_version.ChildNodes[6];
                serverData.Attributes["IP"].Value = serverDbData.ConnectData.IP;
                serverData.Attributes["databaseAccount"].Value = serverDbData.ConnectData.UserName;
                serverData.Attributes["databasePassword"].Value = serverDbData.ConnectData.Password;
            }
            else if (data is LocalDbData)
            {
                determine_version.ChildNodes[1].Attributes["databasePath"].Value = ((LocalDbData)data).DatabasePath;
            }
            else if (data is LocalProjectDbData)
            {
                determine_version.ChildNodes[5].Attributes["databasePath"].Value = ((LocalProjectDbData)data).DatabasePath;
            }
            // Saving rewrites the whole file, so other versions and slots are written back as they
            // were loaded.
            xmldoc.Save(fileName);
        }

        /// <summary>
        /// Returns the active source for one version and selector, or null when the version element
        /// is missing or the selector names an unknown kind. DbType "LocalDbData" reads the
        /// selector in slot 0 and "ServerDbData" reads the one in slot 4; any other DbType returns
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DbData ReadFamilyLibXmlFile(string DbType, string version)
        {
            string fileName = GetDbConfigFileName();
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(fileName);
            XmlNode root = xmldoc.SelectSingleNode("Versions");
            XmlNode determine_version = null;
            // Same version lookup as in WriteFamilyLibXmlFile: the last match wins, and only the
            // element name is lowercased.
            foreach (XmlNode xmlNode in root.ChildNodes)
            {
                if (xmlNode.Name.Trim().ToLower().Equals("v" + version))
                    determine_version = xmlNode;
            }
            if (determine_version == null)
                return null;
            if (DbType == "LocalDbData")
            {
                // The selector value is trimmed but compared case-sensitively: "Local" maps to
                // slot 1, "User" to slot 2, "Server" to slot 3, "Company" to slot 6, and anything
                // else to null. With the default file this yields a LocalDbData with an empty
                // path.
                string type = determine_version.ChildNodes[0].Attributes[DbType].Value.Trim();
                if (type.Equals("Local"))
                {
                    return new LocalDbData(determine_version.ChildNodes[1].Attributes["databasePath"].Value);
                }
                else if (type.Equals("User"))
                    return new UserDbData(determine_version.ChildNodes[2].Attributes["databasePath"].Value);
                else if (type.Equals("Server"))
                {
                    XmlNode serverlX = determine_version.ChildNodes[3];
                    return new ServerDbData(serverlX.Attributes["IP"].Value, serverlX.Attributes["databaseAccount"].Value, serverlX.Attributes["databasePassword"].Value);
                }
                else if (type.Equals("Company"))
                {
                    XmlNode serverlX = determine_version.ChildNodes[6];
                    return new CompanyDbData(serverlX.Attributes["IP"].Value, serverlX.Attributes["databaseAccount"].Value, serverlX.Attributes["databasePassword"].Value);
                }
                else
                    return null;
            }
            else if (DbType == "ServerDbData")
            {
                // Only "Server" (slot 3) and "LocalProject" are recognized here; any other
                // selector value returns null.
                string type = determine_version.ChildNodes[4].Attributes[DbType].Value.Trim();
                if (type.Equals("Server"))
                {
                    XmlNode serverlX = determine_version.ChildNodes[3];
                    return new ServerDbData(serverlX.Attributes["IP"].Value, serverlX.Attributes["databaseAccount"].Value, serverlX.Attributes["databasePassword"].Value);
                }
                else if (type.Equals("LocalProject"))
                {
                    // The LocalProject case builds a LocalDbData from the LocalProjectDbData path
                    // in slot 5, so callers receive the LocalDbData type for it.
                    return new LocalDbData(determine_version.ChildNodes[5].Attributes["databasePath"].Value);
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the user database path from slot 2 as a UserDbData, ignoring the selector in
        /// slot 0. It answers only for DbType "LocalDbData" and returns null for any other value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DbData ReadUserData(string DbType, string version)
        {
            string fileName = GetDbConfigFileName();
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(fileName);
            XmlNode root = xmldoc.SelectSingleNode("Versions");
            XmlNode determine_version = null;
            foreach (XmlNode xmlNode in root.ChildNodes)
            {
                if (xmlNode.Name.Trim().ToLower().Equals("v" + version))
                    determine_version = xmlNode;
            }
            if (DbType == "LocalDbData")
            {
                return new UserDbData(determine_version.ChildNodes[2].Attributes["databasePath"].Value);
            }
            else
                return null;
        }



    }
}
