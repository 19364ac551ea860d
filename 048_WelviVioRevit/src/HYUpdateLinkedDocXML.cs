/*
 * Stores and reloads element data per linked file in one XML file shaped as RootNode > SystemType
 * (Val attribute) > FileList > FileName (Value attribute) > Element, where each Element may have
 * InEleInfo, OutEleInfo, Side1EleInfo and Side2EleInfo children. AddRootAndFileListNodes builds
 * that skeleton first. AddElementListToXML then finds a FileName node by its Value and appends
 * Element nodes under it, and LoadXMLToElementList walks the same path to rebuild the objects.
 * WriteNodeAttribute and ReadNodeAttribute hold the shared attribute mapping, so an attribute name
 * or format changed in one must change in the other.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WelviVio.Controls;
using WelviVio.LIB;

namespace WelviVio.Revit
{
    public static class HYUpdateLinkedDocXML
    {
        #region ---常量定义---
        /// <summary>
        /// Element names used both when writing and when reading, where matching is by exact name;
        /// changing one makes files already saved unreadable by LoadXMLToElementList. string.Format
        /// with no arguments returns the text unchanged.
        /// </summary>
        public static readonly string xmlRootNode = string.Format("RootNode");
        public static readonly string xmlFileListNode = string.Format("FileList");
        public static readonly string xmlFileNameName = string.Format("FileName");
        public static readonly string xmlElementInfo = string.Format("Element");
        public static readonly string xmlInElementInfo = string.Format("InEleInfo");
        public static readonly string xmlOutElementInfo = string.Format("OutEleInfo");
        /// <summary>
        /// The name stored on disk is "Side1EleInfo", not the field name; the reader compares
        /// against this same constant.
        /// </summary>
        public static readonly string xmlSideElementInfo = string.Format("Side1EleInfo");
        public static readonly string xmlSide2ElementInfo = string.Format("Side2EleInfo");
        public static readonly string xmlMajorSystemType = string.Format("SystemType");
        #endregion

        #region ---接口方法---
        /// <summary>
        /// 将数据按新文件，新阵列的形式存储到XML中
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AddRootAndFileListNodes(string XMLPath, MajorSystemType type, List<string> fileList)
        {
            // Stays false unless SaveXml runs, and then takes its result.
            bool bCreateXML = false;
            try
            {
                var xDoc = XMLOperating.LoadXml(XMLPath, xmlRootNode);
                // SelectSingleNode on the document finds only a top-level RootNode element; if it
                // is absent, rootnode is null, AppendChild throws, and the exception is logged and
                // rethrown below.
                var rootnode = xDoc.SelectSingleNode(xmlRootNode);

                // Each call appends a new SystemType under the root, but the other two methods
                // read only the first SystemType through SelectSingleNode, so a second call on the
                // same file adds a group they never reach.
                XmlElement xmlType = xDoc.CreateElement(xmlMajorSystemType);
                rootnode.AppendChild(xmlType);
                // Saved under "Val" as the enum name; LoadXMLToElementList turns it back with
                // Enum.Parse.
                XMLOperating.AddAttribute(xmlType, "Val", type.ToString());

                XmlElement fileListNode = xDoc.CreateElement(xmlFileListNode);
                xmlType.AppendChild(fileListNode);

                // One FileName per list entry, in list order. Duplicates are written twice, and
                // the lookups later pick the last of equal values. An empty list leaves an empty
                // FileList.
                foreach (var item in fileList)
                {
                    XmlElement fileName = xDoc.CreateElement(xmlFileNameName);
                    if (fileName != null)
                    {
                        XMLOperating.AddAttribute(fileName, "Value", item);
                        fileListNode.AppendChild(fileName);
                    }
                }
                bCreateXML = XMLOperating.SaveXml(xDoc, XMLPath);
            }
            catch (Exception e)
            {
                // Logs and then rethrows, so on failure the caller gets the exception rather than
                // false.
                BelbeTec.Error(e.Message);
                throw e;
            }
            return bCreateXML;
        }

        /// <summary>
        /// 将列表内数据按阵列写入到xml中
        /// </summary>
        /// <param name="XMLPath">XML地址</param>
        /// <param name="fatherNode">所属开关的阵列</param>
        /// <param name="nodeData">XMLNode所带的数据列表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AddElementListToXML(string XMLPath, string fatherNode, List<HYUpdateElementInfo> nodeData)
        {
            bool isSucceed = false;
            try
            {
                var xmlDoc = XMLOperating.LoadXml(XMLPath);

                // A missing level makes the method return false. Only a missing SystemType or an
                // unmatched FileName is logged; a missing root or FileList returns false with no
                // message.
                var xmlNodeRoot = xmlDoc.SelectSingleNode(xmlRootNode);
                if (xmlNodeRoot != null)
                {
                    var xmlNodeMajorSystem = xmlNodeRoot.SelectSingleNode(xmlMajorSystemType);
                    if (xmlNodeMajorSystem != null)
                    {
                        var xmlNodeList = xmlNodeMajorSystem.SelectSingleNode(xmlFileListNode);
                        if (xmlNodeList != null)
                        {
                            XmlNodeList list = xmlNodeList.SelectNodes(xmlFileNameName);
                            XmlNode xmlFalther = null;
                            // There is no break, so the last FileName whose Value equals
                            // fatherNode wins. For example, two entries both valued A.rvt put the
                            // new elements under the second one. The comparison is ordinal and
                            // case-sensitive, and an empty Value never matches.
                            foreach (XmlNode node in list)
                            {
                                XmlElement ele = node as XmlElement;
                                if (ele != null)
                                {
                                    if (!string.IsNullOrEmpty(ele.GetAttribute("Value")))
                                    {
                                        if (fatherNode == ele.GetAttribute("Value"))
                                        {
                                            xmlFalther = node;
                                        }
                                    }
                                }
                            }
                            if (xmlFalther != null)
                            {
                                // Appends after any existing Element children and removes nothing,
                                // so calling twice for the same file stores each entry twice. An
                                // empty nodeData still saves the file.
                                foreach (HYUpdateElementInfo elemInfo in nodeData)
                                {
                                    XmlElement eleModel = xmlDoc.CreateElement(xmlElementInfo);
                                    // AppendChild returns the appended node, so node keeps
                                    // pointing at this Element while eleModel is reused for the
                                    // child elements below.
                                    XmlNode node = xmlFalther.AppendChild(eleModel);
                                    WriteNodeAttribute(eleModel, elemInfo);
                                    // Only the attached-info subtype gets child elements; a plain
                                    // HYUpdateElementInfo is written as a bare Element.
                                    HYUpdateAttachedEleInfo elem = elemInfo as HYUpdateAttachedEleInfo;
                                    if (elem != null)
                                    {
                                        // An ElementID of Int32.MinValue is treated like null,
                                        // meaning no connected element, and writes nothing.
                                        // Children are added in the order In, Out, Side1, Side2.
                                        if (elem.InElementInfo != null && elem.InElementInfo.ElementID != Int32.MinValue)
                                        {
                                            eleModel = xmlDoc.CreateElement(xmlInElementInfo);
                                            node.AppendChild(eleModel);
                                            WriteNodeAttribute(eleModel, elem.InElementInfo);
                                        }
                                        if (elem.OutElementInfo != null && elem.OutElementInfo.ElementID != Int32.MinValue)
                                        {
                                            eleModel = xmlDoc.CreateElement(xmlOutElementInfo);
                                            node.AppendChild(eleModel);
                                            WriteNodeAttribute(eleModel, elem.OutElementInfo);
                                        }
                                        if (elem.SideElementInfo != null && elem.SideElementInfo.ElementID != Int32.MinValue)
                                        {
                                            eleModel = xmlDoc.CreateElement(xmlSideElementInfo);
                                            node.AppendChild(eleModel);
                                            WriteNodeAttribute(eleModel, elem.SideElementInfo);
                                        }
                                        if (elem.Side2ElementInfo != null && elem.Side2ElementInfo.ElementID != Int32.MinValue)
                                        {
                                            eleModel = xmlDoc.CreateElement(xmlSide2ElementInfo);
                                            node.AppendChild(eleModel);
                                            WriteNodeAttribute(eleModel, elem.Side2ElementInfo);
                                        }
                                    }
                                }
                                isSucceed = XMLOperating.SaveXml(xmlDoc, XMLPath);
                            }
                            else
                            {
                                // Logged when no FileName has the requested Value; isSucceed stays
                                // false and nothing is saved.
                                BelbeTec.Error(string.Format("在XML中生成{0}数据集合", xmlFileNameName + "父节点为" + fatherNode));
                            }
                        }

                    }
                    else
                    {
                        BelbeTec.Error(string.Format("在XML中生成{0}数据集合", xmlMajorSystemType));
                    }
                }
            }
            catch (Exception _e)
            {
                BelbeTec.Error(_e.Message);
                throw _e;
            }

            return isSucceed;
        }

        /// <summary>
        /// 将XML文件的数据结构输出为列表
        /// </summary>
        /// <param name="XMLPath">XML文件地址</param>
        /// <param name="fatherNode">所属开关的阵列</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<HYUpdateElementInfo> LoadXMLToElementList(string XMLPath, string fatherNode, ref MajorSystemType type)
        {
            // Returned as-is whenever a level is missing, so an empty result can mean either
            // missing structure or a file with no elements.
            List<HYUpdateElementInfo> xmlNodesList = new List<HYUpdateElementInfo>();
            try
            {
                var xmlDoc = XMLOperating.LoadXml(XMLPath);
                var xmlNodeRoot = xmlDoc.SelectSingleNode(xmlRootNode);
                if (xmlNodeRoot != null)
                {
                    var xmlNodeMajorSystem = xmlNodeRoot.SelectSingleNode(xmlMajorSystemType);
                    if (xmlNodeMajorSystem != null)
                    {
                        XmlElement xmlElemSys = xmlNodeMajorSystem as XmlElement;
                        // type is passed by ref and is overwritten only when Val is present and
                        // non-empty; otherwise the caller's value is kept. An unknown name makes
                        // Enum.Parse throw, and that is logged and rethrown below.
                        if (xmlElemSys != null && !string.IsNullOrEmpty(xmlElemSys.GetAttribute("Val")))
                        {
                            type = (MajorSystemType)Enum.Parse(typeof(MajorSystemType), xmlElemSys.GetAttribute("Val"));
                        }

                        //根据名称为父的节点获取其子节点数据
                        var xmlNodeList = xmlNodeMajorSystem.SelectSingleNode(xmlFileListNode);
                        if (xmlNodeList != null)
                        {

                            XmlNodeList list = xmlNodeList.SelectNodes(xmlFileNameName);   //得到阵列列表
                            XmlNode xmlFalther = null;
                            // Same last-match search as in AddElementListToXML, so the writer and
                            // the reader settle on the same FileName node.
                            foreach (XmlNode node in list)
                            {
                                XmlElement ele = node as XmlElement;
                                if (ele != null)
                                {
                                    if (!string.IsNullOrEmpty(ele.GetAttribute("Value")))
                                    {
                                        if (fatherNode == ele.GetAttribute("Value"))
                                        {
                                            xmlFalther = node;      //得到需要获取系统阵列
                                        }
                                    }
                                }
                            }
                            if (xmlFalther != null)
                            {
                                // Each child node of the matched FileName yields one list entry,
                                // always as HYUpdateAttachedEleInfo, even when it was written from
                                // a plain HYUpdateElementInfo.
                                foreach (XmlNode childNode in xmlFalther.ChildNodes)
                                {
                                    HYUpdateAttachedEleInfo elemInfo = new HYUpdateAttachedEleInfo();
                                    XmlElement xmlElemNode = childNode as XmlElement;
                                    if (xmlElemNode != null)
                                    {
                                        ReadNodeAttribute(xmlElemNode, elemInfo);
                                    }
                                    // Child elements are matched by exact name, and unknown names
                                    // are ignored. A repeated name replaces the object made for
                                    // the earlier one. Absent ones stay at whatever the
                                    // constructor set.
                                    foreach (var lv3Node in childNode.ChildNodes)
                                    {
                                        XmlElement xmlModel = lv3Node as XmlElement;
                                        if (xmlModel != null)
                                        {
                                            if (xmlModel.Name == xmlInElementInfo)
                                            {
                                                elemInfo.InElementInfo = new HYUpdateElementInfo();
                                                ReadNodeAttribute(xmlModel, elemInfo.InElementInfo);
                                            }
                                            else if (xmlModel.Name == xmlOutElementInfo)
                                            {
                                                elemInfo.OutElementInfo = new HYUpdateElementInfo();
                                                ReadNodeAttribute(xmlModel, elemInfo.OutElementInfo);
                                            }
                                            else if (xmlModel.Name == xmlSideElementInfo)
                                            {
                                                elemInfo.SideElementInfo = new HYUpdateElementInfo();
                                                ReadNodeAttribute(xmlModel, elemInfo.SideElementInfo);
                                            }
                                            else if (xmlModel.Name == xmlSide2ElementInfo)
                                            {
                                                elemInfo.Side2ElementInfo = new HYUpdateElementInfo();
                                                ReadNodeAttribute(xmlModel, elemInfo.Side2ElementInfo);
                                            }
                                        }
                                    }
                                    xmlNodesList.Add(elemInfo);
                                }
                            }
                            else
                            {
                                BelbeTec.Error(string.Format("在XML中生成{0}数据集合", xmlFileNameName + "父节点为" + fatherNode));
                            }
                        }
                    }
                    else
                    {
                        BelbeTec.Error(string.Format("在XML中生成{0}数据集合", xmlMajorSystemType));
                    }
                }
            }
            catch (Exception _e)
            {
                BelbeTec.Error(_e.Message);
                throw _e;
            }
            return xmlNodesList;
        }

        /// <summary>
        /// Writes eleven attributes that ReadNodeAttribute reads back under the same names; a null
        /// element or a null info writes nothing. Numbers go through ToString with the current
        /// culture, and Convert on the reading side uses the current culture too, so a file is read
        /// the same way only under the same number format.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteNodeAttribute(XmlElement xmlElem, HYUpdateElementInfo elemInfo)
        {
            if (xmlElem != null && elemInfo != null)
            {
                XMLOperating.AddAttribute(xmlElem, "DocTitle", elemInfo.DocumentTitle);
                XMLOperating.AddAttribute(xmlElem, "EleId", elemInfo.ElementID.ToString());
                XMLOperating.AddAttribute(xmlElem, "CategoryName", elemInfo.CategoryName);
                XMLOperating.AddAttribute(xmlElem, "PipeDN", elemInfo.PipeDN.ToString());
                XMLOperating.AddAttribute(xmlElem, "DuctWidth", elemInfo.Width.ToString());
                XMLOperating.AddAttribute(xmlElem, "DuctHeight", elemInfo.Height.ToString());
                // The "0.00" format keeps two decimals, so a flow of 3.14159 is stored as 3.14 and
                // reloads as 3.14; the values from FLow to Diameter lose any further precision on
                // a round trip.
                XMLOperating.AddAttribute(xmlElem, "FLow", elemInfo.FLow.ToString("0.00"));
                XMLOperating.AddAttribute(xmlElem, "Velocity", elemInfo.Velocity.ToString("0.00"));
                XMLOperating.AddAttribute(xmlElem, "Diameter", elemInfo.Diameter.ToString("0.00"));
                // Written as the enum member name, which is the form Enum.Parse expects when it is
                // read back.
                XMLOperating.AddAttribute(xmlElem, "Shape", elemInfo.Shape.ToString());
                // bool.ToString gives True or False, which Convert.ToBoolean accepts.
                XMLOperating.AddAttribute(xmlElem, "IsHorizontal", elemInfo.Horizontal.ToString());
            }
        }

        /// <summary>
        /// Sets a field only when its attribute is present and non-empty; other fields keep their
        /// current values, which for a freshly made object are the constructor defaults. Parse
        /// failures such as FormatException, OverflowException or ArgumentException from Enum.Parse
        /// reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadNodeAttribute(XmlElement xmlElem, HYUpdateElementInfo elemInfo)
        {
            if (xmlElem != null && elemInfo != null)
            {
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("DocTitle")))
                {
                    elemInfo.DocumentTitle = xmlElem.GetAttribute("DocTitle");
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("EleId")))
                {
                    // EleId is read as Int32, so an ID outside that range throws
                    // OverflowException.
                    elemInfo.ElementID = Convert.ToInt32(xmlElem.GetAttribute("EleId"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("CategoryName")))
                {
                    elemInfo.CategoryName = xmlElem.GetAttribute("CategoryName");
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("PipeDN")))
                {
                    elemInfo.PipeDN = Convert.ToInt32(xmlElem.GetAttribute("PipeDN"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("DuctWidth")))
                {
                    elemInfo.Width = Convert.ToInt32(xmlElem.GetAttribute("DuctWidth"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("DuctHeight")))
                {
                    elemInfo.Height = Convert.ToInt32(xmlElem.GetAttribute("DuctHeight"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("FLow")))
                {
                    elemInfo.FLow = Convert.ToDouble(xmlElem.GetAttribute("FLow"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Velocity")))
                {
                    elemInfo.Velocity = Convert.ToDouble(xmlElem.GetAttribute("Velocity"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Diameter")))
                {
                    elemInfo.Diameter = Convert.ToDouble(xmlElem.GetAttribute("Diameter"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Shape")))
                {
                    // Enum.Parse here is case-sensitive and accepts the member name written by
                    // WriteNodeAttribute.
                    elemInfo.Shape = (HYUpdateElementShape)Enum.Parse(typeof(HYUpdateElementShape), xmlElem.GetAttribute("Shape"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("IsHorizontal")))
                {
                    elemInfo.Horizontal = Convert.ToBoolean(xmlElem.GetAttribute("IsHorizontal"));
                }
            }
        }
        #endregion
    }
}
