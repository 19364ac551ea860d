/*
 * Reads and writes legend-group definitions and family-to-legend mappings as XML files, with
 * coordinates stored as Revit XYZ values. A legend file has one root element whose children are
 * groups, each holding a name, a kind and four link legends; each legend holds a position plus a
 * sub node of curves, texts and fill regions. The add, delete and rename calls each load the whole
 * file, drop one child matched by name, optionally append a freshly serialized group, and save
 * back to the same path. The private Write helpers produce the element names that the Read helpers
 * look up, so a saved group reads back with the same structure. The read helpers turn missing or
 * unparsable values into an empty string, 0 or XYZ.Zero rather than throwing, while the mapping
 * file is always rebuilt whole from a list.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Xml;
using SystemDiagramNew.SystemDiagramLegend.DataDefine;
using SystemDiagramNew.TypeDefinition;

namespace SystemDiagramNew.SystemDiagramLegend
{
    /// <summary>
    /// All members are static and keep no state; each public call builds or loads its own
    /// XmlDocument, so calls are independent and need no setup order.
    /// </summary>
    public class XMLKit
    {
        /// <summary>
        /// 读取图例信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static List<LegendGroup> ReadLegendXMLFile(string fileName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Load throws if the file is missing or malformed, and nothing here catches it, unlike
            // ReadMappingFile, so the exception reaches the caller.
            xmlDoc.Load(fileName);
            List<LegendGroup> result = new List<LegendGroup>();
            // Selecting a bare name from the document matches only a root element of that name, so
            // a file with any other root gives an empty list.
            XmlNode groupNode = xmlDoc.SelectSingleNode(XMLStr.LegendGroup);
            if (groupNode == null)
                return result;

            // Every child of the root is parsed as a group regardless of its element name, and
            // missing parts come back as defaults instead of skipping the child.
            foreach (XmlNode node in groupNode.ChildNodes)
            {
                LegendGroup legendGroup = ReadDataFromXML(node);
                if (legendGroup != null)
                    result.Add(legendGroup);
            }

            return result;
        }

        /// <summary>
        /// 添加图例信息到图例信息文件中
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="legendGroup"></param>
        public static bool AddLegendInfoToLegendFile(string fileName ,LegendGroup legendGroup)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(fileName);
            XmlNode groupNode = xmlDoc.SelectSingleNode(XMLStr.LegendGroup);
            // The file must already exist with the root element; this returns false rather than
            // creating the root.
            if (groupNode == null)
                return false;

            // ChildNodes is a live list, so removing a child shifts later items; the break right
            // after removal keeps the index valid and means only the first child with a matching
            // Name is removed.
            XmlNodeList nodeList = groupNode.ChildNodes;
            //先删除同名的子节点
            for (int i = 0; i < nodeList.Count; i++)
            {
                string tempName = GetStringData(nodeList.Item(i), XMLStr.Name);
                // A child with no Name element is compared as an empty string, so it matches only
                // a group whose name is empty.
                if (legendGroup.TheName.CompareTo(tempName) == 0)
                {
                    groupNode.RemoveChild(nodeList.Item(i));
                    break;
                }
            }

            // Removing and then appending moves a replaced group to the end of the file instead of
            // keeping its old place; with no match the group is simply added.
            XmlNode legendGroupNode = WriteLegendGroup(xmlDoc, legendGroup);
            groupNode.AppendChild(legendGroupNode);
            // The whole document is rewritten to the same path, and true only reports that the
            // root element was found.
            xmlDoc.Save(fileName);
            return true;
        }
        /// <summary>
        /// 删除图例信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="legendGroup"></param>
        public static bool DeleteLegendInfoFromLegendFile(string fileName, LegendGroup legendGroup)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(fileName);
            XmlNode groupNode = xmlDoc.SelectSingleNode(XMLStr.LegendGroup);
            if (groupNode == null)
                return false;

            // The same first-match removal as in AddLegendInfoToLegendFile, but nothing is
            // appended afterwards.
            XmlNodeList nodeList = groupNode.ChildNodes;
            //先删除同名的子节点
            for (int i = 0; i < nodeList.Count; i++)
            {
                string tempName = GetStringData(nodeList.Item(i), XMLStr.Name);
                if (legendGroup.TheName.CompareTo(tempName) == 0)
                {
                    groupNode.RemoveChild(nodeList.Item(i));
                    break;
                }
            }
            // The file is saved and true returned even when no child matched, so the result does
            // not say whether anything was deleted.
            xmlDoc.Save(fileName);
            return true;
        }
        /// <summary>
        /// 更改图例名称
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="legendGroup"></param>
        public static bool RenameLegendInfoToLegendFile(string fileName,string oldName, LegendGroup legendGroup)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(fileName);
            XmlNode groupNode = xmlDoc.SelectSingleNode(XMLStr.LegendGroup);
            if (groupNode == null)
                return false;

            XmlNodeList nodeList = groupNode.ChildNodes;
            //先删除原名称的子节点
            for (int i = 0; i < nodeList.Count; i++)
            {
                string tempName = GetStringData(nodeList.Item(i), XMLStr.Name);
                // Matching uses oldName rather than the group's current name, so only the entry
                // under the previous name is dropped; a child already carrying the new name stays
                // in place.
                if (oldName.CompareTo(tempName) == 0)
                {
                    groupNode.RemoveChild(nodeList.Item(i));
                    break;
                }
            }

            // The new node is serialized from legendGroup, so its Name element holds
            // legendGroup.TheName and the group lands at the end of the file.
            XmlNode legendGroupNode = WriteLegendGroup(xmlDoc, legendGroup);
            groupNode.AppendChild(legendGroupNode);
            xmlDoc.Save(fileName);
            return true;
        }




        /// <summary>
        /// 读取族与图例映射文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static List<MappingData> ReadMappingFile(string fileName)
        {
            List<MappingData> mappingDataList = new List<MappingData>();
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // A missing or unreadable mapping file is treated as having no mappings instead of
                // raising.
                xmlDoc.Load(fileName);
            }
            catch (Exception)
            {
                return mappingDataList;
            }
            XmlNode groupNode = xmlDoc.SelectSingleNode(XMLStr.LegendMappingGroup);
            if (groupNode == null)
                return mappingDataList;

            foreach (XmlNode node in groupNode.ChildNodes)
            {
                // GetAttribute returns an empty string for an absent attribute, so an item lacking
                // one attribute still yields a mapping with that name empty.
                XmlElement selfNode = node as XmlElement;
                string attribute = selfNode.GetAttribute(XMLStr.FamilyName);
                string nameAttribute = selfNode.GetAttribute(XMLStr.LegendName);
                MappingData mappingData = new MappingData(attribute,nameAttribute);
                mappingDataList.Add(mappingData);
            }

            return mappingDataList;
        }


        /// <summary>
        /// 写入族与图例映射文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="mappingDataList"></param>
        public static void WriteMappingFile(string fileName, List<MappingData> mappingDataList)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // The declaration is built as a generic node whose inner text carries version and
            // encoding, so the saved file starts with a UTF-8 XML declaration.
            XmlNode declNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            declNode.InnerText = "version=\"1.0\" encoding=\"utf-8\"";
            xmlDoc.AppendChild(declNode);

            // The file is rebuilt entirely from mappingDataList, so any mapping not in the list is
            // gone after saving; an empty list leaves only the root element.
            XmlElement groupNode = xmlDoc.CreateElement("", XMLStr.LegendMappingGroup, "");
            xmlDoc.AppendChild(groupNode);

            foreach (MappingData mappingData in mappingDataList)
            {
                XmlElement selfNode = xmlDoc.CreateElement(XMLStr.MappingItem);
                // These attribute names are the ones ReadMappingFile reads, so a written file
                // reads back into the same pairs in the same order.
                selfNode.SetAttribute(XMLStr.FamilyName, mappingData.FamilyName);
                selfNode.SetAttribute(XMLStr.LegendName, mappingData.LegendName);
                groupNode.AppendChild(selfNode);
            }

            try
            {
                xmlDoc.Save(fileName);
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
        }
        /// <summary>
        /// 从XML节点中读取图例组信息
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static LegendGroup ReadDataFromXML(XmlNode node)
        {
            // Each field goes through the defaulting helpers, so a group lacking Name or Type
            // comes back with an empty name and kind 0 rather than failing.
            string name = GetStringData(node, XMLStr.Name);
            int legendType = GetIntData(node, XMLStr.Type);
            Legend leftLink = ReadLegendFromXML(node, XMLStr.LeftLink);
            Legend rightLink = ReadLegendFromXML(node, XMLStr.RightLink);
            Legend topLink = ReadLegendFromXML(node, XMLStr.TopLink);
            Legend bottomLink = ReadLegendFromXML(node, XMLStr.BottomLink);

            // The stored integer is cast straight back to LegendKind, the reverse of the int cast
            // used in WriteLegendGroup.
            return new LegendGroup(name, (LegendKind)legendType, leftLink, rightLink, topLink, bottomLink);
        }

        /// <summary>
        /// 从XML节点中读取图例信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="link"></param>
        /// <returns></returns>
        static Legend ReadLegendFromXML(XmlNode node, string link)
        {
            // A missing link element gives a null Legend for that side of the group.
            XmlNode legendNode = node.SelectSingleNode(link);
            if (legendNode == null)
                return null;

            XYZ position = ReadXYZFromXMLNode(legendNode, XMLStr.Position);

            XmlNode subNode = legendNode.SelectSingleNode(XMLStr.SubNode);
            // A link with a Position but no sub node is also read as null, so its position alone
            // is not kept.
            if (subNode == null)
                return null;

            List<TextNoteInfo> textNoteInfoList = new List<TextNoteInfo>();
            List < CurveInfo> curveInfoList = new List<CurveInfo>();
            List<FillRegion> fillRegionList = new List<FillRegion>();
            // Children are routed by element name: curve and text elements go to their own lists,
            // and any other element is parsed as a fill region.
            foreach (XmlNode elemNode in subNode.ChildNodes)
            {
                if (elemNode.LocalName.CompareTo(XMLStr.CurveInfo) == 0)
                {
                    CurveInfo result = ReadCurveInfoFromXML(elemNode);
                    // Curves are kept only when IsNull reports false; text and fill entries are
                    // added without such a check.
                    if (!result.IsNull())
                        curveInfoList.Add(result);
                }
                else if (elemNode.LocalName.CompareTo(XMLStr.TextNoteInfo) == 0)
                {
                    TextNoteInfo textNoteInfo = ReadTextNoteInfoFromXML(elemNode);
                    textNoteInfoList.Add(textNoteInfo);
                }
                else
                {
                    FillRegion fillRegion = ReadFillRegionFromXML(elemNode);
                    fillRegionList.Add(fillRegion);
                }
            }

            return new Legend(position, textNoteInfoList, curveInfoList, fillRegionList);
        }

        /// <summary>
        /// 从XML节点中读取边INFO
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static EdgeInfo ReadEdgeInfoFromXML(XmlNode node)
        {
            // Start and end default to XYZ.Zero and bulge to 0 when absent, so an edge object is
            // always built.
            XYZ start = ReadXYZFromXMLNode(node, XMLStr.StartPoint);
            XYZ end = ReadXYZFromXMLNode(node, XMLStr.EndPoint);
            double bulge = GetDoubleData(node, XMLStr.Bulge);
         
            return new EdgeInfo(start, end, bulge);

        }

        /// <summary>
        /// 从XML节点中读取曲线INFO
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static CurveInfo ReadCurveInfoFromXML(XmlNode node)
        {
            EdgeInfo edgeInfo = ReadEdgeInfoFromXML(node);

            // Only geometry is stored in the file; the color and the last argument are fixed
            // values applied on every read.
            return new CurveInfo(edgeInfo, PenColor.PC_Black, 1);
        }

        /// <summary>
        /// 从xml节点中读取填充区域Info
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static FillRegion ReadFillRegionFromXML(XmlNode node)
        {
            List<EdgeInfo> edgeLoop = new List<EdgeInfo>();

            // Each child is read as one edge in document order, preserving the loop order that
            // WriteFillRegionNode wrote.
            foreach (XmlNode theNode in node.ChildNodes)
            {
                EdgeInfo edgeInfo = ReadEdgeInfoFromXML(theNode);
                if (edgeInfo != null)
                {
                    edgeLoop.Add(edgeInfo);
                }
            }

            // Color is not stored, so every fill region read from the file is black.
            return new FillRegion(edgeLoop, PenColor.PC_Black);
        }
        /// <summary>
        /// 从xml节点中读取文字Info
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static TextNoteInfo ReadTextNoteInfoFromXML(XmlNode node)
        {
            string textNoteInfo = GetStringData(node, XMLStr.Text);
            XYZ position = ReadXYZFromXMLNode(node, XMLStr.Position);
            // Width and height come from the elements that WriteTextNoteInfoNode fills from the
            // text's bounding-box width and height.
            double textWidthRate = GetDoubleData(node,XMLStr.TextWidth);
            double textHeightRate = GetDoubleData(node, XMLStr.TextHeight);
         

            return new TextNoteInfo(textNoteInfo, PenColor.PC_Black, textHeightRate, position, textWidthRate, textHeightRate);
        }

        /// <summary>
        /// 从XML节点中读取XYZ值
        /// </summary>
        /// <param name="node"></param>
        /// <param name="link"></param>
        /// <returns></returns>
        static XYZ ReadXYZFromXMLNode(XmlNode node, string link)
        {
            // A missing child gives XYZ.Zero and each missing or unparsable coordinate gives 0;
            // for example X "1.5", no Y and Z "abc" give (1.5, 0, 0).
            XmlNode subNode = node.SelectSingleNode(link);
            if (subNode == null)
                return XYZ.Zero;

            double x = GetDoubleData(subNode, XMLStr.X);
            double y = GetDoubleData(subNode, XMLStr.Y);
            double z = GetDoubleData(subNode, XMLStr.Z);

            return new XYZ(x, y, z);

        }

        /// <summary>
        /// 从XMl节点中读取字符串
        /// </summary>
        /// <param name="node"></param>
        /// <param name="link"></param>
        /// <returns></returns>
        static string GetStringData(XmlNode node, string link)
        {
            string temp = "";
            // The link is used as an XPath relative to node; for a child written as Name
            // containing Pump, selecting Name returns "Pump", and an absent child returns an empty
            // string.
            XmlNode subNode = node.SelectSingleNode(link);
            if (subNode == null)
                return temp;
            // An empty InnerText leaves temp at its empty default, so the result is the same as
            // returning InnerText directly.
            if (subNode.InnerText.CompareTo("") != 0)
                temp = subNode.InnerText;

            return temp;
        }

        /// <summary>
        /// 从XMl节点中读取int数据
        /// </summary>
        /// <param name="node"></param>
        /// <param name="link"></param>
        /// <returns></returns>
        static int GetIntData(XmlNode node, string link)
        {
            string temp = GetStringData(node, link);

            try
            {
                // Convert.ToInt32 throws on an empty or non-numeric string or one outside int
                // range, and each such case returns 0; for example "3" gives 3, while "" or "3.5"
                // gives 0.
                return Convert.ToInt32(temp);
            }
            catch (System.Exception)
            {
                return 0;
            }

        }
        /// <summary>
        /// 从XMl节点中读取double数据
        /// </summary>
        /// <param name="node"></param>
        /// <param name="link"></param>
        /// <returns></returns>
        static double GetDoubleData(XmlNode node, string link)
        {
            string temp = GetStringData(node, link);

            try
            {
                return Convert.ToDouble(temp);
            }
            catch (System.Exception)
            {
                return 0;
            }
        }


        /// <summary>
        /// 创建图例组XML节点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="legendGroup"></param>
        /// <returns></returns>
        static XmlNode WriteLegendGroup(XmlDocument doc,LegendGroup legendGroup)
        {
            // This element name is a literal, and the reader never checks it because
            // ReadLegendXMLFile parses every child of the root.
            string nodeStr = "legendGroup";
            XmlElement legendGroupNode = doc.CreateElement(nodeStr);

            // Children are written as Name, Type, then the left, right, top and bottom links; the
            // reader selects each by name, so this order is not needed for reading.
            XmlNode nameNode = CreateStringNode(doc, XMLStr.Name, legendGroup.TheName);
            legendGroupNode.AppendChild(nameNode);

            XmlNode legendKindNode = CreateIntNode(doc, XMLStr.Type, (int)legendGroup.TheLegendKind);
            legendGroupNode.AppendChild(legendKindNode);

            // WriteLegendNode reads Position and the lists of each legend directly, so all four
            // links must be non-null when writing, even though reading can give null links.
            XmlNode leftNode = WriteLegendNode(doc, legendGroup.LeftLink, XMLStr.LeftLink);
            legendGroupNode.AppendChild(leftNode);

            XmlNode rightNode = WriteLegendNode(doc, legendGroup.RightLink, XMLStr.RightLink);
            legendGroupNode.AppendChild(rightNode);

            XmlNode topNode = WriteLegendNode(doc, legendGroup.TopLink, XMLStr.TopLink);
            legendGroupNode.AppendChild(topNode);

            XmlNode bottomNode = WriteLegendNode(doc, legendGroup.BottomLink, XMLStr.BottomLink);
            legendGroupNode.AppendChild(bottomNode);

            return legendGroupNode;
        }

        /// <summary>
        /// 创建图例XML节点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="legend"></param>
        /// <param name="nodeStr"></param>
        /// <returns></returns>
        static XmlNode WriteLegendNode(XmlDocument doc, Legend legend, string nodeStr)
        {
            XmlNode legendNode = doc.CreateElement(nodeStr);

            XmlNode positionNode = CreateXYZNode(doc, XMLStr.Position, legend.Position);
            legendNode.AppendChild(positionNode);

            // The sub node is always written, even when empty, which keeps ReadLegendFromXML from
            // returning null for this link on the next read.
            XmlNode subNode = doc.CreateElement(XMLStr.SubNode);
            legendNode.AppendChild(subNode);
            List<CurveInfo> curveInfoList = legend.CurveInfoList;
            // Curves, then texts, then fill regions are appended; the reader routes by element
            // name, so this order only fixes the order within each list.
            for (int i = 0; i < curveInfoList.Count; i++)
            {
                CurveInfo cur = curveInfoList[i];
                XmlNode curNode = WriteCurveInfoNode(doc, cur);
                if(curNode!=null)
                   subNode.AppendChild(curNode);
            }
            List<TextNoteInfo> textNoteInfoList = legend.TextNoteInfoList;
            for (int i = 0; i < textNoteInfoList.Count; i++)
            {
                TextNoteInfo cur = textNoteInfoList[i];
                XmlNode curNode = WriteTextNoteInfoNode(doc, cur);
                if (curNode != null)
                    subNode.AppendChild(curNode);
            }

            List<FillRegion> fillRegions = legend.FillRegionList;
            for (int i = 0; i < fillRegions.Count; i++)
            {
                FillRegion region = fillRegions[i];
                XmlNode regionNode = WriteFillRegionNode(doc,region);
                if (regionNode != null)
                    subNode.AppendChild(regionNode);
            }

            return legendNode;
        }

        /// <summary>
        /// 写入曲线节点数据
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="curveInfo"></param>
        /// <returns></returns>
        static XmlNode WriteCurveInfoNode(XmlDocument doc, CurveInfo curveInfo)
        {
            // This element name is what ReadLegendFromXML checks to route the node back to a
            // curve, and its start, end and bulge children use the edge names that
            // ReadEdgeInfoFromXML reads.
            XmlElement curveNode = doc.CreateElement(XMLStr.CurveInfo);

            XmlNode start = CreateXYZNode(doc, XMLStr.StartPoint, curveInfo.CurveObj.StartPoint);
            curveNode.AppendChild(start);
            XmlNode end = CreateXYZNode(doc, XMLStr.EndPoint, curveInfo.CurveObj.EndPoint);
            curveNode.AppendChild(end);

            XmlNode bulgeNode = CreateDoubleNode(doc, XMLStr.Bulge, curveInfo.CurveObj.Bulge);
            curveNode.AppendChild(bulgeNode);

            return curveNode;
        }

        /// <summary>
        /// 写入文字节点数据
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="textNote"></param>
        /// <returns></returns>
        static XmlNode WriteTextNoteInfoNode(XmlDocument doc,TextNoteInfo textNote)
        {
            XmlElement textNode = doc.CreateElement(XMLStr.TextNoteInfo);

            // Text content, centre and bounding-box size are written; color is not, so it comes
            // back as black on read.
            XmlNode textNoteNode = CreateStringNode(doc, XMLStr.Text, textNote.m_Text);
            textNode.AppendChild(textNoteNode);
            XmlNode start = CreateXYZNode(doc, XMLStr.Position, textNote.m_Center);
            textNode.AppendChild(start);

            XmlNode widthNode = CreateDoubleNode(doc,XMLStr.TextWidth, textNote.m_BoundingBoxWidth);
            textNode.AppendChild(widthNode);
            XmlNode heightNode = CreateDoubleNode(doc, XMLStr.TextHeight, textNote.m_BoundingBoxHeight);
            textNode.AppendChild(heightNode);

            return textNode;
        }

        /// <summary>
        /// 写入填充实体节点数据
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fillRegion"></param>
        /// <returns></returns>
        static XmlNode WriteFillRegionNode(XmlDocument doc, FillRegion fillRegion)
        {
            // Any name other than the curve and text names makes the reader treat this element as
            // a fill region; each edge becomes one child in loop order.
            XmlNode regionNode = doc.CreateElement(XMLStr.FillRegion);

            List<EdgeInfo> edges = fillRegion.EdgeLoop;
            for (int i = 0; i < edges.Count; i++)
            {
                // Each edge element holds start, end and bulge children with the names
                // ReadEdgeInfoFromXML selects.
                XmlNode edgeNode = doc.CreateElement(XMLStr.EdgeInfo);
                EdgeInfo cur = edges[i];
                XmlNode start = CreateXYZNode(doc, XMLStr.StartPoint, cur.StartPoint);
                edgeNode.AppendChild(start);
                XmlNode end = CreateXYZNode(doc, XMLStr.EndPoint, cur.EndPoint);
                edgeNode.AppendChild(end);

                XmlNode bulgeNode = CreateDoubleNode(doc, XMLStr.Bulge, cur.Bulge);
                edgeNode.AppendChild(bulgeNode);
                regionNode.AppendChild(edgeNode);
            }
            return regionNode;
           
        }
        /// <summary>
        /// 创建字符串类型XML节点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="nodeStr"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        static XmlNode CreateStringNode(XmlDocument doc, string nodeStr, string value)
        {
            XmlElement theNode = doc.CreateElement(nodeStr);
            // Setting InnerText stores the value as text, so characters like < or & are escaped on
            // save and read back unchanged.
            theNode.InnerText = value;
            return theNode;
        }

        /// <summary>
        /// 创建整型类型XML节点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="nodeStr"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        static XmlNode CreateIntNode(XmlDocument doc, string nodeStr, int value)
        {
            // The value is formatted with the current culture, and GetIntData parses it back; for
            // example 2 is written as "2".
            string valStr = value.ToString();
            return CreateStringNode(doc, nodeStr, valStr);
        }

        /// <summary>
        /// 创建实数类型XML节点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="nodeStr"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        static XmlNode CreateDoubleNode(XmlDocument doc, string nodeStr, double value)
        {
            string valStr = value.ToString();
            return CreateStringNode(doc, nodeStr, valStr);
        }

        /// <summary>
        /// 创建XYZ类型XML节点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="nodeStr"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        static XmlNode CreateXYZNode(XmlDocument doc, string nodeStr, XYZ value)
        {
            // X, Y and Z become child elements with the names ReadXYZFromXMLNode selects, so a
            // written point reads back with the same coordinates.
            XmlElement theNode = doc.CreateElement(nodeStr);
            XmlNode xNode = CreateDoubleNode(doc, XMLStr.X, value.X);
            theNode.AppendChild(xNode);
            XmlNode yNode = CreateDoubleNode(doc, XMLStr.Y, value.Y);
            theNode.AppendChild(yNode);
            XmlNode zNode = CreateDoubleNode(doc, XMLStr.Z, value.Z);
            theNode.AppendChild(zNode);
            return theNode;
        }

    }
}
