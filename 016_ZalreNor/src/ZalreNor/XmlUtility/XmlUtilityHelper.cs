/*
 * Models an XML element tree as plain objects and converts between that model and System.Xml
 * nodes; it also declares the class-level marker attribute for XML mapping. ReadXmlNode walks an
 * XmlNode recursively, copying the name, the joined direct text, the attributes as key/value pairs
 * and every child into nested beans. ToXmlNode goes the other way, creating each element and its
 * children through one shared XmlDocument. Both methods catch every exception and return null, and
 * the recursion drops a null child rather than failing the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ZalreNor.XmlUtility
{
    #region 类的属性

    /// <summary>
    /// 类的特性（Attribute）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class XmlClassAttribute : Attribute
    {
        /// <summary>
        /// 对应的节点名称
        /// </summary>
        string elementNodeName;
        /// <summary>
        /// The attribute is limited to classes, once per class, and is not seen on derived classes
        /// since Inherited is false.
        /// </summary>
        public string ElementNodeName
        {
            get { return elementNodeName; }
            set { elementNodeName = value; }
        }
    }

    #endregion

    /// <summary>
    /// Xml节点操作类
    /// </summary>
    public class XmlNodeInformationBean
    {
        #region 自身属性

        private string strNodeName;
        /// <summary>
        /// 节点名称
        /// </summary>
        public string StrNodeName
        {
            get { return strNodeName; }
            set { strNodeName = value; }
        }

        private string strInnerText;
        /// <summary>
        /// 节点内容
        /// </summary>
        public string StrInnerText
        {
            get { return strInnerText; }
            set { strInnerText = value; }
        }

        private List<KeyValuePair<string, string>> lstKvpAttribute;
        /// <summary>
        /// 节点属性
        /// </summary>
        public List<KeyValuePair<string, string>> LstKvpAttribute
        {
            get { return lstKvpAttribute; }
            set { lstKvpAttribute = value; }
        }

        private List<XmlNodeInformationBean> lstSubNodes;
        /// <summary>
        /// 子节点属性
        /// </summary>
        public List<XmlNodeInformationBean> LstSubNodes
        {
            get { return lstSubNodes; }
            set { lstSubNodes = value; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// LstKvpAttribute is left null here, so readers must allow for that; name and text start
        /// empty and the child list is ready for Add.
        /// </summary>
        public XmlNodeInformationBean()
        {
            strNodeName = string.Empty;
            strInnerText = string.Empty;
            lstSubNodes = new List<XmlNodeInformationBean>();
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 转换为XmlNode
        /// </summary>
        /// <returns></returns>
        public XmlNode ToXmlNode(ref XmlDocument inputDoc)
        {
            // The same document is passed down the recursion because AppendChild accepts only
            // nodes created by the document that owns the parent; the ref is never reassigned.
            XmlDocument xmlDoc = inputDoc;           
            XmlNode result = null;

            try
            {
                //添加头结点
                result = xmlDoc.CreateNode(XmlNodeType.Element, this.StrNodeName, null);

                XmlAttribute xmlAttri = null;

                if (!string.IsNullOrEmpty(this.StrInnerText))
                {
                    // Text is set before any children are appended, so it ends up ahead of the
                    // child elements.
                    result.InnerText = this.StrInnerText;
                }

                //如果作为节点的attribute存在
                if (this.LstKvpAttribute != null)
                {
                    foreach (KeyValuePair<string, string> item in this.LstKvpAttribute)
                    {
                        xmlAttri = xmlDoc.CreateAttribute(item.Key);
                        xmlAttri.Value = item.Value;
                        result.Attributes.Append(xmlAttri);
                    }
                }

                //添加子节点
                XmlNode subNode = null;
                foreach (XmlNodeInformationBean item in this.LstSubNodes)
                {
                    // A failing child comes back null and is skipped, so the parent is still
                    // returned, just without that subtree.
                    subNode = item.ToXmlNode(ref inputDoc);

                    if (subNode != null)
                    {
                        result.AppendChild(subNode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure discards the partly built node at this level, and the caller
                // receives null.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// 从XmlNode中读取数据
        /// </summary>
        /// <returns></returns>
        public static XmlNodeInformationBean ReadXmlNode(XmlNode inputNode)
        {
            XmlNodeInformationBean result = null;

            try
            {
                result = new XmlNodeInformationBean();

                #region 属性值

                // A null inputNode throws here, and the method yields null.
                result.StrNodeName = inputNode.Name;

                //判断是否有值，有则赋值
                if (inputNode.ChildNodes != null)
                {
                    foreach (object item in inputNode.ChildNodes)
                    {
                        if (item is XmlText)
                        {
                            if (result.StrInnerText == null)
                            {
                                result.StrInnerText = string.Empty;
                            }

                            // Only direct XmlText children are joined, in document order; for
                            // example, a<b/>c gives "ac".
                            result.StrInnerText = result.StrInnerText + (item as XmlText).Value;
                        }
                    }
                }

                //判断是否有节点属性，有则赋值
                List<KeyValuePair<string, string>> lstKvpAttri = new List<KeyValuePair<string, string>>();

                if (inputNode.Attributes != null)
                {
                    foreach (XmlAttribute item in inputNode.Attributes)
                    {
                        lstKvpAttri.Add(new KeyValuePair<string, string>(item.Name, item.Value));
                    }

                    // Attributes is null for non-element nodes such as text, so for those
                    // LstKvpAttribute stays null; elements get a list, possibly empty.
                    result.LstKvpAttribute = lstKvpAttri;
                }

                //子节点
                XmlNodeInformationBean innerXmlNodeBean = null;

                if (inputNode.ChildNodes != null)
                {
                    foreach (object item in inputNode.ChildNodes)
                    {
                        if (item != null && item is XmlNode)
                        {
                            // Every child node is read, text nodes included, so text also appears
                            // as a sub-bean named "#text" whose StrInnerText holds its value.
                            innerXmlNodeBean = ReadXmlNode(item as XmlNode);

                            if (innerXmlNodeBean != null)
                            {
                                result.LstSubNodes.Add(innerXmlNodeBean);
                            }
                        }
                    }
                }
                
                #endregion
            }
            catch (Exception ex)
            {
                result = null;
            }

            return result;
        }
        #endregion
    }
}
