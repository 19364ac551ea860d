using System.IO;
using System.Reflection;
using System.Xml;
using LampUseFactorManager;

namespace WeldeRex
{
    /// <summary>
    /// The standard-room library's choice of database (local or server), which 034's DlgMain saves
    /// and reads again at start; no part held these members. The file sits beside the family
    /// library's settings: Configs\StandardRoom\standardroom_remote.config two folders above the
    /// assembly, one element StandardRoom with the type and its connection data.
    /// </summary>
    public partial class ConfigUtils
    {
        public static string GetStandardRoomConfigFileName()
        {
            string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string root = Path.GetDirectoryName(assemblyFolder);
            return Path.Combine(root, "Configs", "StandardRoom", "standardroom_remote.config");
        }

        public static void WriteStandardRoomXmlFile(string fileName, DbData data)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.AppendChild(xmldoc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement element = xmldoc.CreateElement("StandardRoom");
            element.SetAttribute("DatabaseType", data.DatabaseType.ToString());
            if (data is LocalDbData)
            {
                element.SetAttribute("databasePath", ((LocalDbData)data).DatabasePath);
            }
            else if (data is ServerDbData)
            {
                ConnectData connectData = ((ServerDbData)data).ConnectData;
                element.SetAttribute("IP", connectData.IP);
                element.SetAttribute("databaseAccount", connectData.UserName);
                element.SetAttribute("databasePassword", connectData.Password);
            }
            xmldoc.AppendChild(element);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            xmldoc.Save(fileName);
        }

        /// <summary>
        /// A bare file name is taken in the folder of GetStandardRoomConfigFileName. No file, or a
        /// type other than Local and Server, gives null.
        /// </summary>
        public static DbData ReadStandardRoomXmlFile(string fileName)
        {
            if (!Path.IsPathRooted(fileName))
            {
                fileName = Path.Combine(Path.GetDirectoryName(GetStandardRoomConfigFileName()), fileName);
            }
            if (!File.Exists(fileName))
            {
                return null;
            }
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(fileName);
            XmlElement element = xmldoc.DocumentElement;
            string type = element.GetAttribute("DatabaseType").Trim();
            if (type.Equals("Local"))
            {
                return new LocalDbData(element.GetAttribute("databasePath"));
            }
            if (type.Equals("Server"))
            {
                return new ServerDbData(element.GetAttribute("IP"), element.GetAttribute("databaseAccount"), element.GetAttribute("databasePassword"));
            }
            return null;
        }
    }
}
