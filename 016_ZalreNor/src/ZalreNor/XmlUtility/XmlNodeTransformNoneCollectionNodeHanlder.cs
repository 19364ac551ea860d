/*
 * Turns an object graph into an XmlNode by first building an XmlNodeInformationBean tree and then
 * converting that tree inside the given document. The node name comes from the type's class
 * attribute. XML attributes come from properties that carry a non-blank UseXmlAttributeName, and
 * child nodes come from the items of enumerable properties, built recursively. Type descriptors
 * are cached per runtime type in a dictionary shared by every call on the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using XmlBinding;

namespace ZalreNor.XmlUtility
{
    public class XmlNodeTransformNoneCollectionNodeHanlder
    {
        private Dictionary<Type, XmlTypeDescriptor> m_dicTypeInfoManager = null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public XmlNodeTransformNoneCollectionNodeHanlder()
        {
            // Cache of descriptors keyed by runtime type; an entry is added the first time a type
            // is seen and never removed.
            this.m_dicTypeInfoManager = new Dictionary<Type, XmlTypeDescriptor>();
        }

        /// <summary>
        /// 尝试将一个对象转化成XML节点结构
        /// </summary>
        /// <param name="inputObject"></param>
        /// <param name="useXmlDocument"></param>
        /// <param name="creatNode"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool TryTransformToXmlNode(Object inputObject, XmlDocument useXmlDocument, out XmlNode creatNode)
        {
            creatNode = null;
            // A null object or document fails before any work is done, leaving creatNode null.
            if (inputObject == null || useXmlDocument == null)
                return false;
            XmlNodeInformationBean rootXmlInfoBean = null;
            if (!this.TryBuildNodeInfo(inputObject, out rootXmlInfoBean))
                return false;
            // Reached only when the whole bean tree was built; child items that failed have
            // already been left out of it.
            creatNode = rootXmlInfoBean.ToXmlNode(ref useXmlDocument);
            return true;
        }

        /// <summary>
        /// 侧重于对节点做出一定程度的解释
        /// </summary>
        /// <param name="inputObject"></param>
        /// <param name="rootXmlInfoBean"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool TryBuildNodeInfo(object inputObject, out XmlNodeInformationBean rootXmlInfoBean)
        {
            rootXmlInfoBean = null;
            try
            {
                Type inputObjType = inputObject.GetType();

                // Each type is described once, and later objects of the same type reuse that
                // descriptor.
                if (!this.m_dicTypeInfoManager.ContainsKey(inputObjType))
                    this.m_dicTypeInfoManager.Add(inputObjType, new XmlTypeDescriptor(inputObjType));

                XmlTypeDescriptor transformTypeInfo = this.m_dicTypeInfoManager[inputObjType];
                // A type with no class attribute, or with a blank element name, cannot become a
                // node, so this object fails; when it is a child, only that item is dropped.
                if (transformTypeInfo.GetClassAttribute() == null || string.IsNullOrWhiteSpace(transformTypeInfo.GetClassAttribute().ElementNodeName))
                    return false;
                rootXmlInfoBean = new XmlNodeInformationBean();
                rootXmlInfoBean.StrNodeName = transformTypeInfo.GetClassAttribute().ElementNodeName;
                rootXmlInfoBean.LstSubNodes = new List<XmlNodeInformationBean>();
                rootXmlInfoBean.LstKvpAttribute = new List<KeyValuePair<string, string>>();
                //添加属性节点
                foreach (var tmpAttributeKvp in transformTypeInfo.GetPropertyAttributes())
                {
                    if (!string.IsNullOrWhiteSpace(tmpAttributeKvp.Value.UseXmlAttributeName))
                    {
                        string name = tmpAttributeKvp.Value.UseXmlAttributeName;
                        // A null property value adds no attribute; the rest of the node is still built.
                        object rawValue = tmpAttributeKvp.Key.GetValue(inputObject);
                        // Example: a property holding 5 with attribute name "id" adds ("id", "5"),
                        // while the same property holding null adds nothing.
                        if (rawValue == null)
                            continue;
                        string value = rawValue.ToString();
                        rootXmlInfoBean.LstKvpAttribute.Add(new KeyValuePair<string, string>(name, value));
                    }
                }
                //添加子节点
                foreach (var tmpPropertyInfo in transformTypeInfo.GetEnumerableProperties())
                {
                    // Each child property should hold an IEnumerable; a null or non-enumerable value
                    // adds no children. Items that cannot become nodes are skipped, not
                    // failing the parent.
                    IEnumerable tmpItems = tmpPropertyInfo.GetValue(inputObject) as IEnumerable;
                    if (tmpItems == null)
                        continue;
                    foreach (var tmpItem in tmpItems)
                    {
                        XmlNodeInformationBean tmpSubNode = null;
                        // The same rules apply at every level of the recursion: a child that fails
                        // is dropped, and its siblings and parent are kept.
                        if (TryBuildNodeInfo(tmpItem, out tmpSubNode))
                        {
                            rootXmlInfoBean.LstSubNodes.Add(tmpSubNode);
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception, such as a getter that throws, fails this object. At the top level
                // TryTransformToXmlNode then returns false, while for a child only that item is
                // omitted. The out value may already hold a partly built bean, so callers must
                // check the result.
                return false;
            }
        }
    }
}
