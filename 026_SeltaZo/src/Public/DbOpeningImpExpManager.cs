/*
 * Writes a linked list of openings to an XML file and reads such a file back into opening objects.
 * Export builds a new document whose "Openings" root carries Version, an optional SelectModel,
 * DesignUser and DesignDate, then lets each opening fill its own "Opening" element. Import loads
 * the file, reads those root attributes into the instance fields, rejects any version other than
 * the one in m_strXmlVersion, and builds an opening plus a profile from each root child by
 * creating classes by name through reflection. Nodes with children become composite openings
 * holding child openings. SetDesignUser and SetOpenOperatorState only affect a later export, and
 * every failure shows a message box and returns false.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using Autodesk.Revit.DB;

using WelviVio.Controls;
using SeltaZo.DataEnum;
using SeltaZo.DbOpening;
using SeltaZo.OpeningProfile;

namespace SeltaZo.Public
{
    /// <summary>
    /// 洞口管理器导入导出管理器，用于导入和导出洞口数据
    /// </summary>
    public class DbOpeningImpExpManager
    {
        /// <summary>
        /// This format version is written to every exported root and must match exactly on import.
        /// </summary>
        private static string m_strXmlVersion;

        /// <summary>
        /// The same path is read by import and overwritten by export.
        /// </summary>
        private string   m_strFile;

        /// <summary>
        /// NewXml replaces this on export and InitLoadXmlRead replaces it on import, and the other
        /// private methods work on whichever document was built last.
        /// </summary>
        private XmlDocument m_xmlDoc;

        /// <summary>
        /// ImportOpeningByXml sets this before reading any node; the two Create…FromXmlNode methods
        /// depend on it and are called only after that point.
        /// </summary>
        private Assembly m_executingAssembly;

        /// <summary>
        /// Export writes this as the DesignUser attribute, and import overwrites it from the file
        /// root and hands it to each top-level opening.
        /// </summary>
        private string   m_strDesignUser;

        /// <summary>
        /// When m_bOpenOperate is set, export reuses this value, such as a date read by an earlier
        /// import on the same instance; otherwise export replaces it with the current time.
        /// </summary>
        private string   m_strDesignDate;

        private string   m_strVersion;

        /// <summary>
        /// This comes from the optional SelectModel root attribute and is empty when the attribute
        /// is absent.
        /// </summary>
        private string   m_strSelectModel;

        /// <summary>
        /// This flag only changes how DesignDate is filled in AppendAttrNode; it is false by
        /// default, so exports are stamped with the current time.
        /// </summary>
        private bool     m_bOpenOperate;


        /// <summary>
        /// 静态构造函数
        /// </summary>
        static DbOpeningImpExpManager()
        {
            m_strXmlVersion = "1.0.0.0";
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="strFilePathName">文件名</param>
        public DbOpeningImpExpManager(string strFilePathName)
        {
            m_strFile = strFilePathName;
        }


        /// <summary>
        /// 设置是否为打开操作
        /// </summary>
        /// <param name="bIsOpenOperator">是否为打开操作</param>
        public void SetOpenOperatorState(bool bIsOpenOperator)
        {
            m_bOpenOperate = bIsOpenOperator;
        }

        /// <summary>
        /// 设置洞口的设计人
        /// </summary>
        /// <param name="strDesignUser">设计人</param>
        public void SetDesignUser(string strDesignUser)
        {
            m_strDesignUser = strDesignUser;
        }


        /// <summary>
        /// 导出洞口轮廓数据
        /// </summary>
        /// <param name="lstOpenings">洞口轮廓链表引用</param>
        /// <param name="eSelectModel">洞口的选择方式</param>
        /// <returns>导出是否成功</returns>
        public bool ExportOpening2Xml(  LinkedList<DbOpeningBase> lstOpenings,
                                        ESelectModel eSelectModel)
        {
            try
            {
                // A fresh document is built for each export, so repeated calls on one instance do
                // not accumulate nodes.
                NewXml();

                XmlNode xmlNodeRoot = m_xmlDoc.CreateElement("Openings");
                m_xmlDoc.AppendChild(xmlNodeRoot);

                // Root attributes are written before any opening, so a failure here returns before
                // the file is touched.
                if (!AppendAttrNode(xmlNodeRoot, eSelectModel))
                {
                    BelbeTec.Show("设置节点属性出错了", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // An opening whose Export2XmlNode returns false is left out without a message, so
                // the file may hold fewer entries than the list.
                foreach (var item in lstOpenings)
                {
                    XmlElement newXmlNode = m_xmlDoc.CreateElement("Opening");
                    if (item.Export2XmlNode(newXmlNode))
                    {
                        xmlNodeRoot.AppendChild(newXmlNode);
                    }
                }
                
                // SaveXmlFile shows its own message when saving fails.
                if (!SaveXmlFile())
                {
                    return false;
                }
                
            }
            catch (Exception)
            {
                // Saving is the last step, so any exception caught here, including one from an
                // opening's own export, leaves the file unwritten.
                BelbeTec.Show("导出XML文件出错了", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 导入洞口轮廓数据
        /// </summary>
        /// <param name="openingList">洞口轮廓链表引用</param>
        /// <param name="doc">Revit文档</param>
        /// <returns>导入是否成功</returns>
        public bool ImportOpeningByXml( out LinkedList<DbOpeningBase> openingList,
                                        Document doc)
        {
            // The list is created first, so callers get an empty list rather than null on every
            // failure path.
            openingList = new LinkedList<DbOpeningBase>();

            XmlReader xmlRead = null;
            // On failure the message is already shown and xmlRead is still null, which is why it
            // is not closed on this path.
            if (!InitLoadXmlRead(ref xmlRead))
            {
                return false;
            }

            try
            {
                XmlNode node = null;
                // This fills the header fields from the root and checks the version; on failure
                // its message is shown and the reader is closed before returning.
                if (!GetRootChildNode(out node))
                {
                    xmlRead.Close();
                    return false;
                }

                // Type names from the file are resolved only against this assembly, so the
                // "OpeningType" and "ClassType" attributes must name classes in the SeltaZo.DbOpening
                // and SeltaZo.OpeningProfile namespaces.
                m_executingAssembly = Assembly.GetExecutingAssembly();

                // Each child of the root is treated as one opening: its OpeningType attribute
                // picks the opening class and its ClassType attribute picks the profile class.
                foreach (XmlNode onenode in node.ChildNodes)
                {
                    DbOpeningBase opening = CreateOpeningFromXmlNode(onenode, doc);
                    OpeningProfileBase profile = CreateProfileFromXmlNode(onenode, doc);
                    // If either class name is unknown or either ImportByXmlNode returns false, the
                    // node is skipped without a message.
                    if (opening != null && profile != null)
                    {
                        //设置开洞数据，并保存进入表中
                        opening.m_profile = profile;
                        // The header values read from the root are copied into every top-level
                        // opening.
                        opening.SetDesignDate(m_strDesignDate);
                        opening.SetDesignUser(m_strDesignUser);
                        opening.SetSelectModel(m_strSelectModel);
                        // A node with children is read as a composite; if its OpeningType does not
                        // produce a DbCompositeOpening, the whole node, parent included, is
                        // dropped.
                        if (HasChildNode(onenode))
                        {
                            DbCompositeOpening compOpening = opening as DbCompositeOpening;
                            if (compOpening == null)
                            {
                                continue;
                            }

                            // A new list replaces any list the object already held, so only
                            // children read from the file are kept.
                            compOpening.m_lstDbFamilyOpening = new List<DbOpeningBase>();

                            //进行子开洞操作
                            foreach (XmlNode childNode in onenode.ChildNodes)
                            {
                                // Children get only their profile and, unlike top-level openings,
                                // are not given the design date, user or select model.
                                OpeningProfileBase childProfile = CreateProfileFromXmlNode(childNode, doc);
                                DbOpeningBase childOpening = CreateOpeningFromXmlNode(childNode, doc);
                                if (childOpening != null && childProfile != null)
                                {
                                    childOpening.m_profile = childProfile;

                                    compOpening.m_lstDbFamilyOpening.Add(childOpening);
                                }
                            }
                        }

                        openingList.AddLast(opening);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, such as one from a node lacking OpeningType or ClassType,
                // discards the openings already read, so a partial import is never returned.
                BelbeTec.Show("导入XML文件出错了", MessageBoxButtons.OK, MessageBoxIcon.Error);
                openingList.Clear();
                xmlRead.Close();
                return false;
            }

            xmlRead.Close();
            return true;
        }

        /// <summary>
        /// 根据xml的节点创建开洞对象
        /// </summary>
        /// <param name="xmlNode">xml中的节点</param>
        /// <param name="doc">Revit文档指针</param>
        /// <returns>洞口</returns>
        private DbOpeningBase CreateOpeningFromXmlNode( XmlNode xmlNode,
                                Document doc)
        {
            // An OpeningType of "Foo" becomes "SeltaZo.DbOpening.Foo"; a missing attribute throws
            // here and ends the whole import through the catch in ImportOpeningByXml.
            string typeName = "SeltaZo.DbOpening." + Convert.ToString(xmlNode.Attributes["OpeningType"].Value);
            // ReSharper disable once PossibleNullReferenceException
            DbOpeningBase opening = m_executingAssembly.CreateInstance(typeName) as DbOpeningBase;
            // Null here means the name matched no type in this assembly or the type does not
            // derive from DbOpeningBase.
            if (opening == null)
            {
                return opening;
            }

            // The new object fills itself from the node, and a false result discards it.
            if (!opening.ImportByXmlNode(xmlNode, doc))
            {
                return null;
            }

            return opening;
        }

        /// <summary>
        /// 创建XML文档
        /// </summary>
        /// <returns>XML声明节点</returns>
        private XmlNode NewXml()
        {
            //创建文档对象 
            m_xmlDoc = new XmlDocument();

            //创建XML声明
            XmlDeclaration xmldecl = m_xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);

            //把XML声明加入到文档中
            return m_xmlDoc.AppendChild(xmldecl);

        }

        /// <summary>
        /// 根据xml的节点创建开洞轮廓
        /// </summary>
        /// <param name="xmlNode">xml中的节点</param>
        /// <param name="doc">Revit文档指针</param>
        /// <returns>洞口轮廓</returns>
        private OpeningProfileBase CreateProfileFromXmlNode(    XmlNode xmlNode,
                                        Document doc)
        {
            // Profiles follow the same naming scheme as openings, using the SeltaZo.OpeningProfile
            // namespace and the ClassType attribute, so "Bar" becomes
            // "SeltaZo.OpeningProfile.Bar".
            string typeName = "SeltaZo.OpeningProfile." + Convert.ToString(xmlNode.Attributes["ClassType"].Value);
            // ReSharper disable once PossibleNullReferenceException
            OpeningProfileBase profile = m_executingAssembly.CreateInstance(typeName) as OpeningProfileBase;
            if (profile == null)
            {
                return profile;
            }

            if (!profile.ImportByXmlNode(xmlNode, doc))
            {
                return null;
            }

            return profile;
        }

        /// <summary>
        /// 初始化XmlRead，打开导出的XML文件
        /// </summary>
        /// <param name="xmlRead">xmlRead</param>
        /// <returns>初始化是否成功</returns>
        private bool InitLoadXmlRead(ref XmlReader xmlRead)
        {
            try
            {
                // The existence check gives a specific message before any load is attempted.
                if (!System.IO.File.Exists(m_strFile))
                {
                    BelbeTec.Show("找不到文件", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                m_xmlDoc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                // Comments are skipped so they never appear among child nodes, where they would be
                // taken as openings or make a node look like a composite.
                settings.IgnoreComments = true;

                xmlRead = XmlReader.Create(m_strFile, settings);

                // The whole file is loaded into m_xmlDoc here, and the caller closes the reader
                // afterwards.
                m_xmlDoc.Load(xmlRead);

                return true;
            }
            catch (Exception)
            {
                BelbeTec.Show("加载XML文件出错了", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 是否含有子节点
        /// </summary>
        /// <param name="xmlNode">xml数据节点</param>
        /// <returns>是否含有子节点</returns>
        private bool HasChildNode(XmlNode xmlNode)
        {
            // Any child node at all, of whatever kind, counts as making the node a composite.
            return xmlNode.ChildNodes.Count != 0;
        }

        /// <summary>
        /// 获取根节点
        /// </summary>
        /// <param name="node">node</param>
        /// <returns>获取是否成功</returns>
        private bool GetRootChildNode(out XmlNode node)
        {
            // SelectSingleNode returns null rather than throwing when there is no "Openings" root,
            // so in that case the attribute reads below throw and the version-data message is
            // shown.
            if (!SelectRootNode(out node))
            {
                BelbeTec.Show("Xml文件无适用的数据", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string strVersion = string.Empty;
            try
            {
                // ReSharper disable once PossibleNullReferenceException
                strVersion = Convert.ToString(node.Attributes["Version"].Value);
                m_strVersion = strVersion;
                m_strDesignUser = Convert.ToString(node.Attributes["DesignUser"].Value);
                m_strDesignDate = Convert.ToString(node.Attributes["DesignDate"].Value);
                XmlAttribute xmlAttrSelectModel = node.Attributes["SelectModel"];
                // SelectModel is optional and defaults to an empty string.
                m_strSelectModel = xmlAttrSelectModel != null ? Convert.ToString(xmlAttrSelectModel.Value) : string.Empty;
            }
            catch (Exception)
            {
                BelbeTec.Show("Xml文件版本无对应节点数据", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;            
            }

            if (strVersion.CompareTo(m_strXmlVersion) != 0)
            {
                BelbeTec.Show("Xml文件版本不匹配", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;           
            }

            return true;

        }

        /// <summary>
        /// 查找根节点
        /// </summary>
        /// <param name="node">根节点</param>
        /// <returns>查找是否成功</returns>
        private bool SelectRootNode(out XmlNode node)
        {
            try
            {
                // The path matches only a top-level element named "Openings".
                node = m_xmlDoc.SelectSingleNode("Openings");
                return true;
            }
            catch (Exception)
            {
                node = null;
                return false;
            }
        }

        /// <summary>
        /// 保存Xml数据到指定的目录下
        /// </summary>
        /// <returns>保存是否成功</returns>
        private bool SaveXmlFile()
        {
            try
            {
                // Saving overwrites any existing file at this path.
                m_xmlDoc.Save(m_strFile);

                return true;
            }
            catch
            {
                BelbeTec.Show("保存XML文档出错了", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
        }

        /// <summary>
        /// 给节点添加属性
        /// </summary>
        /// <param name="xmlNode">节点</param>
        /// <param name="eSelectModel">洞口的选择方式</param>
        /// <returns>添加是否成功</returns>
        private bool AppendAttrNode(XmlNode xmlNode, ESelectModel eSelectModel)
        {
            try
            {
                XmlAttribute xmlAttrVersion = m_xmlDoc.CreateAttribute("Version");
                // Both branches write the same value, so Version is always m_strXmlVersion.
                if (m_bOpenOperate)
                {
                    xmlAttrVersion.Value = m_strXmlVersion;
                }
                else
                {
                    xmlAttrVersion.Value = m_strXmlVersion;
                }

                xmlNode.Attributes.Append(xmlAttrVersion);

                // eNone leaves SelectModel out; eLevel is written as "Level", ePickBox as "ByPick"
                // and eProject as "WholeProject".
                if (eSelectModel != ESelectModel.eNone)
                {
                    XmlAttribute selectModel = m_xmlDoc.CreateAttribute("SelectModel");
                    switch (eSelectModel)
                    {
                        case ESelectModel.eLevel:
                            selectModel.Value = "Level";
                            break;
                        case ESelectModel.ePickBox:
                            selectModel.Value = "ByPick";
                            break;
                        case ESelectModel.eProject:
                            selectModel.Value = "WholeProject";
                            break;
                    }

                    xmlNode.Attributes.Append(selectModel);
                }

                XmlAttribute xmlAttrDesignUser = m_xmlDoc.CreateAttribute("DesignUser");
                // The value is whatever SetDesignUser or an earlier import last stored.
                xmlAttrDesignUser.Value = m_strDesignUser;

                xmlNode.Attributes.Append(xmlAttrDesignUser);

                XmlAttribute xmlAttrDesignDate = m_xmlDoc.CreateAttribute("DesignDate");
                // An open operation keeps the stored date; otherwise the current time is stamped
                // here and also kept in the field.
                if (m_bOpenOperate)
                {
                    xmlAttrDesignDate.Value = m_strDesignDate;
                }
                else
                {
                    // DateTime.ToString uses the current culture's format, and import reads the
                    // text back unchanged without parsing it.
                    m_strDesignDate = DateTime.Now.ToString();
                    xmlAttrDesignDate.Value = m_strDesignDate;
                }

                xmlNode.Attributes.Append(xmlAttrDesignDate);
            }
            catch (Exception)
            {
                BelbeTec.Show("在XML文档中创建节点失败",MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

            return true;
        }
    }
}
