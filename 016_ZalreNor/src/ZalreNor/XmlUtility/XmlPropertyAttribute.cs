/*
 * Marks a property to be written as an XML attribute, with UseXmlAttributeName giving the
 * attribute's name. It may be applied once per property and is not inherited.
 */
using System;

namespace ZalreNor.XmlUtility
{
    /// <summary>
    /// 该属性的所有信息将被封装到对应的元素节点的某个属性上
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class XmlPropertyAttribute : Attribute
    {
        /// <summary>
        /// Leaves the name null; a null or blank name makes the XML node builder skip the property
        /// when adding attributes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public XmlPropertyAttribute()
        {

        }

        /// <summary>
        /// 转化后的节点对应的属性名
        /// </summary>
        private string m_useXmlAttName;
        /// <summary>
        /// 转化后的节点对应的属性名
        /// </summary>
        public string UseXmlAttributeName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get => m_useXmlAttName; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set => m_useXmlAttName = value; }

    }
}
