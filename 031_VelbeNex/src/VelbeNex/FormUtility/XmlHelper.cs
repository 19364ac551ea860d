using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ZalreNor.XmlUtility
{
    /// <summary>
    /// 打开（不存在时新建）一个xml文件，定位到给定名称的根节点，读写其下的元素
    /// </summary>
    public class XmlHelper
    {
        /// <summary> 打开的xml文档 </summary>
        public XmlDocument XmlDoc { get; private set; }

        /// <summary> 给定名称的根节点 </summary>
        public XmlElement XmlRootNode { get; private set; }

        /// <summary> 当前节点（开始时为根节点） </summary>
        public XmlElement XmlCurNode { get; set; }

        /// <summary>
        /// 文件存在时读入；根节点取文档元素（名称相同时）或第一个同名元素，找不到则新建
        /// </summary>
        public XmlHelper(string strFilePath, string strRootName)
        {
            XmlDoc = new XmlDocument();
            if (File.Exists(strFilePath))
            {
                XmlDoc.Load(strFilePath);
            }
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
                XmlRootNode = XmlDoc.DocumentElement.GetElementsByTagName(strRootName).Count > 0
                    ? (XmlElement)XmlDoc.DocumentElement.GetElementsByTagName(strRootName)[0]
                    : (XmlElement)XmlDoc.DocumentElement.AppendChild(XmlDoc.CreateElement(strRootName));
            }
            XmlCurNode = XmlRootNode;
        }

        /// <summary> 根节点下的所有元素 </summary>
        public List<XmlElement> GetElements()
        {
            List<XmlElement> result = new List<XmlElement>();
            foreach (XmlNode node in XmlRootNode.ChildNodes)
            {
                if (node is XmlElement element)
                {
                    result.Add(element);
                }
            }
            return result;
        }

        /// <summary> 保存到给定的文件 </summary>
        public void SaveXml(string strFilePath)
        {
            XmlDoc.Save(strFilePath);
        }
    }
}
