/*
 * Reads and edits XML files through System.Xml's XmlDocument: loading or creating a file, listing
 * the children of a node picked by XPath, reading and setting attributes, and reading or writing
 * the text of parent/child elements. Methods that take a file path load it, change the in-memory
 * tree and save it back; most do this through LoadXml(path, rootNode), which first creates the
 * file with an empty root if it is missing. Of the methods that take an XmlDocument, SaveXml,
 * AddElement and AddorCreatElement write to disk, while the rest only read or change memory. Error
 * handling differs by method: some rethrow, some return false or "", and some ignore failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace WelviVio.LIB
{
    /// <summary>
    /// xml treeview 帮助文档
    /// </summary>
    public class XMLOperating
    {
        /// <summary>
        /// 加载Xml文档
        /// </summary>
        /// <param name="path">文档目录</param>
        /// <param name="rootNode">根节点名</param>
        /// <returns>XmlDocument </returns>
        public static XmlDocument LoadXml(string path, string rootNode)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A missing file is created with an XML declaration and an empty root element named
            // rootNode, so later XPath lookups by that name find the root.
            if (!File.Exists(path))
            {
                XmlNode node = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(node);
                // An empty prefix and namespace keep the root out of any namespace, which lets a
                // plain-name XPath such as "config" match it.
                XmlElement root = xmlDoc.CreateElement("", rootNode, "");
                xmlDoc.AppendChild(root);
                try
                {
                    xmlDoc.Save(path);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // Reloading from the saved file returns a document that matches what is on disk,
                // the same as the existing-file branch.
                xmlDoc.Load(path);
            }
            else
            {
                xmlDoc.Load(path);
            }
            return xmlDoc;
        }

        /// <summary>
        /// 加载Xml文档
        /// </summary>
        /// <param name="path">文档目录</param>
        /// <returns>XmlDocument </returns>
        public static XmlDocument LoadXml(string path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // This overload has no fallback: a missing file makes Load throw
            // FileNotFoundException.
            xmlDoc.Load(path);
            return xmlDoc;
        }
         
        /// <summary>
        /// 保存xmlDoc
        /// </summary>
        /// <param name="xmlDoc">xml文档</param>
        /// <param name="pathName">文档路径</param>
        /// <returns></returns>
        public static bool SaveXml(XmlDocument xmlDoc, string pathName)
        {
            bool ret = false;
            try
            {
                // Returns true once Save finishes; any Save error reaches the caller.
                xmlDoc.Save(pathName);
                ret = true;
            }
            catch (Exception)
            {
                throw;
            }
            return ret;
        }

        /// <summary>
        /// 获取根节点下所有的节点
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        public static List<string> GetAllNodes(XmlDocument xmlDoc, string rootNode)
        {
            List<string> strList = new List<string>();
            try
            {
                // rootNode is an XPath evaluated from the document node, so it must start with the
                // root element's name, e.g. "config" or "config/items". With no match xn is null
                // and the loop throws.
                XmlNode xn = xmlDoc.SelectSingleNode(rootNode);
                foreach (XmlNode xnf in xn.ChildNodes)
                {
                    // ChildNodes holds every child node, not just elements, so a comment or text
                    // child adds a name such as "#comment" or "#text".
                    strList.Add(xnf.Name);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return strList;
        }

        /// <summary>
        /// 获取根节点下所有节点
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        public static List<XmlElement> GetAllElements(XmlDocument xmlDoc, string rootNode)
        {
            List<XmlElement> strList = new List<XmlElement>();
            try
            {
                XmlNode xn = xmlDoc.SelectSingleNode(rootNode);
                foreach (XmlNode xnf in xn.ChildNodes)//元素的节点列表,或子节点的列表
                {
                    // The as cast yields null for non-element children such as comments, so the
                    // list keeps one entry per child node, and some entries may be null.
                    strList.Add(xnf as XmlElement);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return strList;
        }
        /// <summary>
        ///  //获取根节点下所有节点
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlNode"></param>
        /// <returns></returns>
        public static List<XmlElement> GetAllElements(XmlDocument xmlDoc, XmlNode xmlNode)
        {
            List<XmlElement> strList = new List<XmlElement>();
            try
            {
                // Same listing as above, but it starts from a node the caller already holds
                // instead of an XPath lookup.
                foreach (XmlNode xnf in xmlNode.ChildNodes)//元素的节点列表,或子节点的列表
                {
                    strList.Add(xnf as XmlElement);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return strList;
        }
        /// <summary>
        /// 按属性值获取根节点下的子节点
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="rootNode"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static XmlNode GetXmlNodeByAttribute(XmlDocument xmlDoc, string rootNode, string name, string value)
        {
            XmlNode node = xmlDoc.SelectSingleNode(rootNode);
            try
            {
                foreach (XmlNode xnf in node.ChildNodes)//元素的节点列表,或子节点的列表
                {
                    // GetAttribute returns "" for an absent attribute, so a value of "" matches
                    // the first child that lacks the attribute. A non-element child reached before
                    // a match throws, and with no match the method returns null.
                    if ((xnf as XmlElement).GetAttribute(name) == value)
                    {
                        return xnf;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return null;
        }

        /// <summary>
        /// 获取节点下的所有节点text
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        public static List<string> GetAllNodesText(XmlDocument xmlDoc, string nodePath)
        {
            List<string> strList = new List<string>();
            try
            {
                XmlNode xn = xmlDoc.SelectSingleNode(nodePath);
                foreach (XmlNode xnf in xn.ChildNodes)
                {
                    // InnerText joins the text of all descendants, so <a><b>1</b><c>2</c></a>
                    // gives "12".
                    strList.Add(xnf.InnerText);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return strList;
        }

        /// <summary>
        /// 添加元素
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="pathName"></param>
        /// <param name="rootNode"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static XmlElement AddElement(XmlDocument xmlDoc, string pathName, string rootNode, string nodeName)
        {
            XmlElement xmlElem = null;
            try
            {
                XmlNode xn = xmlDoc.SelectSingleNode(rootNode);
                XmlElement xe1 = xmlDoc.CreateElement(nodeName);
                // The new empty element goes at the end of the matched node, and the file is saved
                // at once. Attributes set later on the returned element need another save.
                xn.AppendChild(xe1);
                SaveXml(xmlDoc, pathName);
                xmlElem = xe1;
            }
            catch (Exception)
            {
                throw;
            }
            return xmlElem;
        }

        /// <summary>
        /// 添加元素
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="pathName"></param>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        public static XmlElement AddorCreatElement(XmlDocument xmlDoc, string pathName, string rootNode)
        {
            XmlElement xmlElem = null;
            try
            {
                XmlNode xn = xmlDoc.SelectSingleNode(rootNode);
                // When the XPath finds nothing, the element is added as the document's root and
                // saved. XmlDocument allows one root, so this branch works only on a document that
                // has no root element yet.
                if (xn == null)
                {
                    XmlElement xe1 = xmlDoc.CreateElement(rootNode);
                    xmlDoc.AppendChild(xe1);
                    xmlDoc.Save(pathName);
                    xmlElem = xe1;
                }
                else
                {
                    // An existing match must be an element, or the cast throws.
                    xmlElem = (XmlElement)xn;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return xmlElem;
        }

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="xmlElem"></param>
        /// <param name="attName"></param>
        /// <param name="attValue"></param>
        public static void AddAttribute(XmlElement xmlElem, string attName, string attValue)
        {
            // SetAttribute adds the attribute or overwrites its value; the change stays in memory
            // until the document is saved.
            xmlElem.SetAttribute(attName, attValue);
        }

        /// <summary>
        /// 获取属性值
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="rootNode"></param>
        /// <param name="attName"></param>
        /// <returns></returns>
        public static string GetAttribute(XmlDocument xmlDoc, string rootNode, string attName)
        {
            string retStr = "";
            try
            {
                XmlElement xe = (XmlElement)xmlDoc.SelectSingleNode(rootNode);
                // An absent attribute gives "". An XPath with no match fails on the null element,
                // and that exception propagates.
                retStr = xe.GetAttribute(attName);
            }
            catch (Exception)
            {
                throw;
            }
            return retStr;
        }

        /// <summary>
        /// 设置某个节点的属性值并保存
        /// </summary>
        /// <param name="pathName"></param>
        /// <param name="rootNode"></param>
        /// <param name="attName"></param>
        /// <param name="attValue"></param>
        public static void SetAttribute(string pathName, string rootNode, string attName, string attValue)
        {
            // LoadXml creates the file first if it is missing, with rootNode as the root name. For
            // a new file, rootNode should therefore be a plain element name so the lookup below
            // finds it.
            XmlDocument xmlDoc = LoadXml(pathName, rootNode);
            XmlElement xe = (XmlElement)xmlDoc.SelectSingleNode(rootNode);
            xe.SetAttribute(attName, attValue);
            SaveXml(xmlDoc, pathName);
        }

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="pathName">路径</param>
        /// <param name="nodeRoot">根节点</param>
        /// <param name="attName">属性名</param>
        /// <param name="attValue">属性值</param>
        /// <returns></returns>
        public static bool AddAttribute(string pathName, string nodeRoot, string attName, string attValue)
        {
            bool flag = true;
            try
            {
                // Same steps as SetAttribute, but any failure, from loading to saving, returns
                // false instead of throwing.
                XmlDocument xmlDoc = LoadXml(pathName, nodeRoot);
                var xe = (XmlElement)xmlDoc.SelectSingleNode(nodeRoot);
                xe.SetAttribute(attName, attValue);
                SaveXml(xmlDoc, pathName);
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 设置某个节点下所有节点中属性为att_name值为 att_value中节点的文本为 new_text
        /// </summary>
        /// <param name="path"></param>
        /// <param name="node_root"></param>
        /// <param name="new_text"></param>
        /// <param name="att_name"></param>
        /// <param name="att_value"></param>
        public static void UpdateElement(string path, string node_root, string new_text, string att_name, string att_value)
        {
            XmlDocument xmlDoc = LoadXml(path, node_root);
            XmlNode xmlNode = xmlDoc.SelectSingleNode(node_root);
            var max = xmlNode.ChildNodes;
            // Only the first child whose attribute matches gets new text, and the file is saved
            // only in that case; with no match nothing is written. A non-element child reached
            // before a match makes the cast throw InvalidCastException.
            foreach (var item in max)
            {
                var xe = (XmlElement)item;
                if (xe.GetAttribute(att_name) == att_value)
                {
                    // Setting InnerText replaces every child of the element with a single text
                    // node.
                    xe.InnerText = new_text;
                    xmlDoc.Save(path);
                    break;
                }
            }
        }

        /// <summary>
        /// 删除某个节点下所有节点中属性为att_name且值为 att_value的节点
        /// </summary>
        /// <param name="path"></param>
        /// <param name="node_root"></param>
        /// <param name="att_name"></param>
        /// <param name="att_value"></param>
        public static void deleteNode(string path, string node_root, string att_name, string att_value)
        {
            XmlDocument xmlDoc = LoadXml(path, node_root);
            // xmlNode and root select the same node: the loop reads its children, and the removal
            // goes through root.
            XmlNode xmlNode = xmlDoc.SelectSingleNode(node_root);
            XmlNodeList xmlList = xmlNode.ChildNodes;
            XmlNode root = xmlDoc.SelectSingleNode(node_root);
            foreach (var item in xmlList)
            {
                XmlElement xe = (XmlElement)item;
                if (xe.GetAttribute(att_name) == att_value)
                {
                    // RemoveAll strips the element's attributes and children before it is
                    // detached.
                    xe.RemoveAll();
                    root.RemoveChild(xe);
                    xmlDoc.Save(path);
                    // Leaving right after the removal matters. The foreach walks the live
                    // ChildNodes list, which RemoveChild has just changed, and only the first
                    // match is deleted.
                    break;
                }
            }
        }

        /// <summary>
        /// 弱弱类型获取根节点元素
        /// </summary>
        /// <param name="pathName">路径</param>
        /// <param name="rootNode">根节点</param>
        /// <returns></returns>
        public static XmlElement GetXmlElement(string pathName, string rootNode)
        {
            XmlDocument xmlDoc = LoadXml(pathName, rootNode);
            // Returns the document's root element, whether or not the file has a declaration.
            return xmlDoc.DocumentElement;
        }

        /// <summary>
        /// 创建一个xml文件
        /// </summary>
        /// <param name="pathName"></param>
        /// <param name="onlyNode"></param>
        public static void CreatXml(string pathName, string onlyNode)
        {
            // Writes a new file with one empty root element named onlyNode, replacing any file
            // already at pathName.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlElem = xmlDoc.CreateElement(onlyNode);
            xmlDoc.AppendChild(xmlElem);
            // Saved without an XML declaration; the helpers here take the document's root element,
            // so they find this root.
            xmlDoc.Save(pathName);
        }

        /// <summary>
        /// 便捷注册表取。
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="childName"></param>
        /// <param name="cValue"></param>
        /// <returns></returns>
        public static string GetNodeValue(XmlDocument xmlDoc, string childName, string cValue)
        {
            try
            {
                // Searched under the root element; any failure, including a missing child,
                // returns "".
                XmlElement xmlElem = xmlDoc.DocumentElement.SelectSingleNode(childName) as XmlElement;
                // An absent attribute also returns "", so the caller can't tell a missing element
                // from an empty value.
                return xmlElem.GetAttribute(cValue);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 便捷节点设置
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="childName"></param>
        /// <param name="valueName"></param>
        /// <param name="vValue"></param>
        public static void SetNodeValue(XmlDocument xmlDoc, string childName, string valueName, string vValue)
        {
            try
            {
                // childName is relative to the root element. The attribute is set in memory only,
                // and a missing child is ignored because the exception is swallowed.
                XmlElement xmlElem = xmlDoc.DocumentElement.SelectSingleNode(childName) as XmlElement;
                xmlElem.SetAttribute(valueName, vValue);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获得节点里的text
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="parentName"></param>
        /// <param name="childName"></param>
        /// <returns></returns>
        public static string GetNodeText(XmlDocument xmlDoc, string parentName, string childName)
        {
            string result;//返回值
            try
            {
                var root = xmlDoc.DocumentElement;
                // parentName is looked up under the root element and childName under the parent;
                // for example, "Server" and "Port" read the text of <root><Server><Port>.
                var parentNode = root.SelectSingleNode(parentName);
                if (parentNode == null)
                {
                    return "";
                }
                var childNode = parentNode.SelectSingleNode(childName);
                if (childNode == null)
                {
                    return "";
                }
                result = childNode.InnerText;
            }
            catch
            {
                result = "";
            }

            return result;
        }

        /// <summary>
        /// 便捷操作，编辑节点内容
        /// </summary>
        /// <param name="xmlPath">文档路径</param>
        /// <param name="parentName">节点名</param>
        /// <param name="childName">子节点名</param>
        /// <param name="text">修改的值</param>
        public static void EditNodeText(string xmlPath, string parentName, string childName, string text)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // Unlike the LoadXml helpers, this does not create a missing file. Load throws in
                // that case, the catch below ignores it, and nothing is written.
                doc.Load(xmlPath);
                // Reads the file directly and uses its root element.
                var root = doc.DocumentElement;
                //创建父节点
                var parentNode = root.SelectSingleNode(parentName);
                if (parentNode == null)
                {
                    // Missing parent and child elements are created and appended, so a later
                    // GetNodeText with the same names finds them.
                    XmlElement pn1 = doc.CreateElement(parentName);
                    root.AppendChild(pn1);
                    // The re-select returns the first match, which is the new element because
                    // nothing matched before.
                    parentNode = root.SelectSingleNode(parentName);
                }
                //创建子节点
                var childNode = parentNode.SelectSingleNode(childName);
                if (childNode == null)
                {
                    XmlElement cn1 = doc.CreateElement(childName);
                    parentNode.AppendChild(cn1);
                    childNode = parentNode.SelectSingleNode(childName);//获取该节点
                }
                // Guards against the re-select finding nothing before InnerText is set.
                if (childNode != null)
                {
                    childNode.InnerText = text;
                }
                doc.Save(xmlPath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 读取简单元素的节点值
        /// </summary>
        /// <param name="pathName"></param>
        /// <param name="parentNode"></param>
        /// <param name="sonNode"></param>
        /// <returns></returns>
        public static string ReadXML(string pathName, string parentNode, string sonNode)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(pathName);
                // parentNode is an XPath from the document node, so it includes the root name,
                // unlike GetNodeText, which starts below the root; for example, "config/Server"
                // with "Port". A missing node gives a null reference that propagates.
                return xd.SelectSingleNode(parentNode).SelectSingleNode(sonNode).InnerText;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 保存简单元素一个节点值
        /// </summary>
        /// <param name="pathName">路径</param>
        /// <param name="parentNode">父节点名</param>
        /// <param name="sonNode">儿子节点名</param>
        /// <param name="xmlText">保存值</param>
        public static void SaveXML(string pathName, string parentNode, string sonNode, string xmlText)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(pathName);
                // Both elements must already exist. Unlike EditNodeText, nothing is created, and a
                // missing node throws before the file is saved.
                xd.SelectSingleNode(parentNode).SelectSingleNode(sonNode).InnerText = xmlText;
                xd.Save(pathName);
            }
            catch (Exception)
            {

                throw;
            }
        }

    }
}
