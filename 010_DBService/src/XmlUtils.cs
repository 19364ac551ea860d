/*
 * Reads and writes two XML file layouts, both with a "configuration" root. The settings file has
 * one element per setting, each holding its value in a Value attribute. The data file has a
 * RoomInfos element with one child per room, named "Room_" plus the room's Guid. Every method
 * loads the whole file, edits it in memory and saves it back, so no state is kept between calls,
 * and the file must already exist with the expected elements. GetPathName and GetDataFileName
 * derive a folder and a data file name from a Revit document's PathName.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Xml;
using System.Windows.Forms;
using System.IO;


namespace DBService
{
    public class XmlUtils
    {
        /// <summary>
        /// 获取模型所在目录的路径
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string GetPathName(Document doc)
        {
            // Cuts at the last backslash: C:\proj\a.rvt gives C:\proj, and a path with no
            // backslash, including an empty one, gives an empty string.
            string fileName = doc.PathName;
            int pos = fileName.LastIndexOf("\\");
            return pos < 0 ? "" : fileName.Substring(0, pos);
        }

        /// <summary>
        /// Blanks the attribute on the first direct child of configuration with the given name; the
        /// attribute itself stays in place and the file is saved back.
        /// </summary>
        public static void ClearDataFromConfigFile(string fileName, string noodName,
            string attributeName)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(fileName);
                // SelectSingleNode("configuration") matches the root by name, and only its direct
                // children are searched, so a nested element with the same name is not found.
                XmlNodeList nodes = doc.SelectSingleNode("configuration").ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    if (node.Name == noodName)
                    {
                        node.Attributes[attributeName].Value = "";
                        break;
                    }
                }
            }
            catch
            {
            }
            doc.Save(fileName);
        }

        /// <summary>
        /// 从Xml配置文件中读取指定节点和属性的值
        /// </summary>
        /// <param name="fileName">配置文件名</param>
        /// <param name="noodName">节点名</param>
        /// <param name="attributeName">属性名</param>
        /// <returns>属性值</returns>
        public static string GetDataFromConfigFile(string fileName, string noodName, string attributeName)
        {
            // Returns an empty string when nothing matches, when the attribute or file is missing,
            // or on any other error; none of these can be told apart from a stored empty value.
            string Result = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlNodeList nodes = doc.SelectSingleNode("configuration").ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    if (node.Name == noodName)
                    {
                        Result = node.Attributes[attributeName].Value;
                        break;
                    }
                }
            }
            catch
            {
            }
            return Result;
        }

        /// <summary>
        /// Writes a new data file with empty Rooms, Components and RoomInfos elements under
        /// configuration, replacing any file of that name. The room methods below need this
        /// RoomInfos element to exist.
        /// </summary>
        public static void CreateDataFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();

            XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(node);

            XmlElement configuration = doc.CreateElement("", "configuration", "");


            XmlElement Rooms = doc.CreateElement("Rooms");
            XmlElement Components = doc.CreateElement("Components");
            XmlElement RoomInfos = doc.CreateElement("RoomInfos");

            configuration.AppendChild(Rooms);
            configuration.AppendChild(Components);
            configuration.AppendChild(RoomInfos);

            doc.AppendChild(configuration);
            doc.Save(fileName);
        }

        /// <summary>
        /// 获取与模型对应的数据文件名
        /// </summary>
        /// <param name="doc">模型</param>
        /// <returns>数据文件名</returns>
        public static string GetDataFileName(Document doc)
        {
            // An empty PathName yields just the extension ".folder".
            if (string.IsNullOrEmpty(doc.PathName))
                return ".folder";
            FileInfo FI = new FileInfo(doc.PathName);
            // Example: C:\proj\Tower.RVT gives Tower.folder, because the match ignores case. If
            // .rvt is absent or appears only before the last backslash, pos is not past pos1 and
            // the whole file name is kept, so C:\proj\model.bak gives model.bak.folder.
            int pos = FI.FullName.LastIndexOf(".rvt", StringComparison.OrdinalIgnoreCase);
            int pos1 = FI.FullName.LastIndexOf("\\");
            if (pos <= pos1)
                pos = FI.FullName.Length;

            return FI.FullName.Substring(pos1 + 1, pos - pos1 - 1) + ".folder";            
        }

        /// <summary>
        /// 得到节点名中"Room_"前缀后面的Guid字符串
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private static string GetRidofOfStr(string m)
        {
            try
            {
                // Splits at the first underscore, so "Room_" plus a Guid gives back the Guid text,
                // since the default Guid format has hyphens but no underscores. With no
                // underscore, sPos is -1 and the whole string is returned.
                int sPos = m.IndexOf("_");
                return m.Substring(sPos + 1, m.Length - sPos - 1);
            }
            catch (System.Exception ex)
            {
                // The message is shown and an empty string is returned, which Guid.Parse in the
                // readers then rejects.
                MessageBox.Show(ex.Message);
                return "";
            } 
        }

        /// <summary>
        /// 将房间信息添加到XML中
        /// </summary>
        /// <param name="fileName">数据文件名</param>
        /// <param name="info">房间信息</param>
        /// <returns>成功返回true, 否则返回false</returns>
        public static bool AddRoonInfo(string fileName, DbRoomInfo info)
        {
            // Appends without checking for an existing entry, so adding the same Guid twice leaves
            // two elements. RemoveRoomInfo, ReadRoomInfo(Guid) and UpdateRoomInfoToXML then act on
            // the first one, while the list overload returns both.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlNodeList nodes = doc.SelectSingleNode("configuration").ChildNodes;

                foreach (XmlNode node in nodes)
                {
                    if (node.Name == "RoomInfos")
                    {                        
                        XmlElement element = doc.CreateElement("Room_" + info.Guid.ToString());                       

                        element.SetAttribute("Name", info.Name);
                        element.SetAttribute("Height", info.Height.ToString());
                        element.SetAttribute("Number", info.Number);
                        element.SetAttribute("Function", info.Function);
                        element.SetAttribute("Material", info.Material);
                        element.SetAttribute("RoomId", info.RoomId.ToString());

                        node.AppendChild(element);
                        break;
                    }
                }
                doc.Save(fileName);
                // Returns true whenever load and save succeed, even if no RoomInfos element was
                // found and nothing was added; any failure shows a message box and returns false.
                return true;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }            
        }

        /// <summary>
        /// 根据房间Guid删除对应的房间信息
        /// </summary>
        /// <param name="id">房间Guid</param>
        /// <param name="fileName">数据文件名</param>
        public static void RemoveRoomInfo(Guid id, string fileName)
        {
            try
            {            
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlNodeList nodes = doc.SelectSingleNode("configuration").ChildNodes;

                foreach (XmlNode node in nodes)
                {
                    if (node.Name == "RoomInfos")
                    {
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                            // Only the first matching child is removed. Breaking right after
                            // RemoveChild also stops the loop from continuing over a child list it
                            // has just changed.
                            if (node1.Name == "Room_" + id.ToString())
                            {
                                node.RemoveChild(node1);
                                break;
                            }                            
                        }
                        break;
                    }
                }
                // The file is saved even when no entry matched, with its content unchanged;
                // failures are shown in a message box and not rethrown.
                doc.Save(fileName);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }            
        }

        /// <summary>
        /// 从XML中读取房间信息
        /// </summary>
        /// <param name="fileName">数据文件名</param>
        /// <returns>房间信息</returns>
        public static List<DbRoomInfo> ReadRoomInfo(string fileName)
        {
            List<DbRoomInfo> Result = new List<DbRoomInfo>();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(fileName);
                XmlNodeList nodes = xmlDoc.SelectSingleNode("configuration").ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    if (node.Name == "RoomInfos")
                    {
                        foreach (XmlNode node1 in node.ChildNodes)
                        {                            
                            // Every child of RoomInfos must have all six attributes. A missing
                            // attribute or an unparsable value throws, and the catch below then
                            // returns the rooms read so far, so the list can be partial.
                            string name = Convert.ToString(node1.Attributes["Name"].Value);
                            double Height = Convert.ToDouble(node1.Attributes["Height"].Value);
                            string Number = Convert.ToString(node1.Attributes["Number"].Value);
                            int RoomID = Convert.ToInt32(node1.Attributes["RoomId"].Value);
                            string Material = Convert.ToString(node1.Attributes["Material"].Value);
                            string Function = Convert.ToString(node1.Attributes["Function"].Value);

                            // The first constructor argument is always 0 here; the Guid comes from
                            // the element name rather than from an attribute.
                            DbRoomInfo room = new DbRoomInfo(0, RoomID, name, Number, Function, Material, Height);
                            room.Guid = Guid.Parse(GetRidofOfStr(node1.Name));
                            Result.Add(room);
                        }
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            
            return Result;
        }

        /// <summary>
        /// 读取指定Guid房间的房间信息
        /// </summary>
        /// <param name="id">房间Guid</param>
        /// <param name="fileName">数据文件名</param>
        /// <returns>房间信息</returns>
        public static DbRoomInfo ReadRoomInfo(Guid id, string fileName)
        {
            DbRoomInfo Result = null;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(fileName);
                XmlNodeList nodes = xmlDoc.SelectSingleNode("configuration").ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    if (node.Name == "RoomInfos")
                    {
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                            // Element names are compared exactly, so the Guid must be in the same
                            // default text format that AddRoonInfo wrote.
                            if (node1.Name == "Room_" + id.ToString())
                            {
                                string name = Convert.ToString(node1.Attributes["Name"].Value);
                                double Height = Convert.ToDouble(node1.Attributes["Height"].Value);
                                string Number = Convert.ToString(node1.Attributes["Number"].Value);
                                int RoomID = Convert.ToInt32(node1.Attributes["RoomId"].Value);
                                string Material = Convert.ToString(node1.Attributes["Material"].Value);
                                string Function = Convert.ToString(node1.Attributes["Function"].Value);

                                // As in the list overload, RoomId is passed on. If no entry
                                // matches, or an error occurs, the result is null.
                                Result = new DbRoomInfo(0, RoomID, name, Number, Function, Material, Height);
                                Result.Guid = Guid.Parse(GetRidofOfStr(node1.Name));
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// 将房间信息更新到XML中
        /// </summary>
        /// <param name="fileName">数据文件名</param>
        /// <param name="info">房间信息</param>
        public static void UpdateRoomInfoToXML(string fileName, DbRoomInfo info)
        {
            // Only an existing entry is updated; an unknown Guid leaves the content unchanged. The
            // entry keeps its element name, and only the six attributes are overwritten.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(fileName);
                XmlNodeList nodes = xmlDoc.SelectSingleNode("configuration").ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    if (node.Name == "RoomInfos")
                    {
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                            if (node1.Name == "Room_" + info.Guid.ToString())
                            {
                                node1.Attributes["Name"].Value = info.Name;
                                node1.Attributes["Height"].Value = info.Height.ToString();
                                node1.Attributes["Number"].Value = info.Number;
                                node1.Attributes["Function"].Value = info.Function;
                                node1.Attributes["Material"].Value = info.Material;
                                node1.Attributes["RoomId"].Value = info.RoomId.ToString();

                                break;
                            }
                        }
                        break;
                    }
                }
                // Saving comes after all edits, so an exception part-way, such as a missing
                // attribute, leaves the file untouched; errors are swallowed without any message,
                // unlike in the other room methods.
                xmlDoc.Save(fileName);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds the settings file used by the config methods: seven elements under configuration,
        /// each with a Value attribute, four blank and three preset. Any existing file of that name
        /// is replaced.
        /// </summary>
        public static void CreateConfigFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            
            XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(node);

            XmlElement configuration = doc.CreateElement("","configuration","");
            doc.AppendChild(configuration);

            XmlElement Database = doc.CreateElement("Database");

            XmlElement Server = doc.CreateElement("Server");
            XmlElement ID = doc.CreateElement("ID");
            XmlElement Passwd = doc.CreateElement("Passwd");

            XmlElement DataFolder = doc.CreateElement("DataFolder");
            XmlElement DoorGap = doc.CreateElement("DoorGap");
            XmlElement Reserved = doc.CreateElement("Reserved");

            Database.SetAttribute("Value", "");

            Server.SetAttribute("Value", "\\\\fileserver.example\\共享文件夹\\回迁数据库\\示例社区");
            ID.SetAttribute("Value", "test");
            Passwd.SetAttribute("Value", "<password>");

            DataFolder.SetAttribute("Value", "");
            DoorGap.SetAttribute("Value", "");
            Reserved.SetAttribute("Value", "");

            XmlNode node1 = configuration.AppendChild(Database);

            XmlNode node2= configuration.AppendChild(Server);
            XmlNode node3 = configuration.AppendChild(ID);
            XmlNode node4 = configuration.AppendChild(Passwd);
            XmlNode node5 = configuration.AppendChild(DataFolder);
            XmlNode node6 = configuration.AppendChild(DoorGap);
            XmlNode node7 = configuration.AppendChild(Reserved);

            configuration.AppendChild(node1);
            configuration.AppendChild(node2);
            configuration.AppendChild(node3);
            configuration.AppendChild(node4);
            configuration.AppendChild(node5);
            configuration.AppendChild(node6);
            configuration.AppendChild(node7);

            doc.Save(fileName);
        }

        /// <summary>
        /// Sets the attribute on the first direct child of configuration with the given name. The
        /// attribute must already exist, because setting Value on a missing one throws and the save
        /// is skipped; all errors, including a missing file, are swallowed without notice.
        /// </summary>
        public static void WriteConfigFile(string fileName, string noodName,
            string attributeName, string value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlNodeList nodes = doc.SelectSingleNode("configuration").ChildNodes;

                foreach (XmlNode node in nodes)
                {
                    if (node.Name == noodName)
                    {
                        node.Attributes[attributeName].Value = value;
                        break;
                    }
                }

                doc.Save(fileName);
            }
            catch
            {
            }
        }
    }
}
