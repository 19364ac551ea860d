/*
 * Opens or creates an XML document around a named root element and keeps that element, plus a
 * current node, for callers to work under. Changes stay in memory until SaveXml writes them.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ZalreNor.XmlUtility
{
    /// <summary>
    /// 操作一个带指定根节点的XML文件：文件存在时读入，否则新建只有根节点的文档（保存前不写盘）；
    /// 文档元素不是该根节点时，在其下找同名节点，没有则添加。
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// 文档
        /// </summary>
        public XmlDocument XmlDoc { get; private set; }

        /// <summary>
        /// 根节点
        /// </summary>
        public XmlElement XmlRootNode { get; private set; }

        /// <summary>
        /// 当前操作的节点（打开时为根节点）
        /// </summary>
        public XmlElement XmlCurNode { get; private set; }

        public XmlHelper(string strFilePath, string strRootName)
        {
            XmlDoc = new XmlDocument();
            if (File.Exists(strFilePath))
            {
                XmlDoc.Load(strFilePath);
            }
            // An empty document, as when no file existed, gets a UTF-8 declaration and the root
            // element.
            if (XmlDoc.DocumentElement == null)
            {
                XmlDoc.AppendChild(XmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlDoc.AppendChild(XmlDoc.CreateElement(strRootName));
            }
            if (XmlDoc.DocumentElement.Name == strRootName)
            {
                XmlRootNode = XmlDoc.DocumentElement;
            }
            else
            {
                // The indexer finds the first direct child with that name. When none exists, the
                // root is appended there, so a file with a different document element gains the
                // root inside it.
                XmlRootNode = XmlDoc.DocumentElement[strRootName] ?? (XmlElement)XmlDoc.DocumentElement.AppendChild(XmlDoc.CreateElement(strRootName));
            }
            XmlCurNode = XmlRootNode;
        }

        /// <summary>
        /// 根节点下的子元素
        /// </summary>
        public List<XmlElement> GetElements()
        {
            var result = new List<XmlElement>();
            foreach (XmlNode node in XmlRootNode.ChildNodes)
            {
                if (node is XmlElement)
                {
                    result.Add((XmlElement)node);
                }
            }
            return result;
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        public void SaveXml(string strFilePath)
        {
            // Writes the whole document, not just the root subtree, to the given path, which may
            // differ from the one opened.
            XmlDoc.Save(strFilePath);
        }
    }
}
