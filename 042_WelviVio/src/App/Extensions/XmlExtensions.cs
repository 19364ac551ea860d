/*
 * Reads attributes from LINQ to XML elements, returning fallbacks instead of throwing. The named
 * getters pass table-supplied names to GetAttributeValue, and the text, description and tooltip
 * getters then run the result through ReplaceEscapedNewlines; FindChildByName and
 * GetSortedChildren pick or order children using these readers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace App.Extensions
{
    internal static class XmlExtensions
    {
        /// <summary>
        /// An absent attribute makes Attribute return null, so reading Value throws; the catch
        /// returns an empty string for that and for any other failure.
        /// </summary>
        public static string GetAttributeValue(this XElement element, string name)
        {
            try
            {
                return element.Attribute((XName) name).Value;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetNameAttribute(this XElement element)
        {
            return GetAttributeValue(element, Resources.StringTable.T063qb92gt(1804));
        }

        public static string GetTextAttribute(this XElement element)
        {
            return ReplaceEscapedNewlines(GetAttributeValue(element, Resources.StringTable.T063qb92gt(1792)));
        }

        public static string GetDescriptionAttribute(this XElement element)
        {
            return ReplaceEscapedNewlines(GetAttributeValue(element, Resources.StringTable.T063qb92gt(1816)));
        }

        public static string GetTooltipAttribute(this XElement element)
        {
            return ReplaceEscapedNewlines(GetAttributeValue(element, Resources.StringTable.T063qb92gt(1834)));
        }

        public static string GetIconAttribute(this XElement element)
        {
            return GetAttributeValue(element, Resources.StringTable.T063qb92gt(1868));
        }

        public static string ReplaceEscapedNewlines(string text)
        {
            return text.Replace(Resources.StringTable.T063qb92gt(1890), Environment.NewLine);
        }

        /// <summary>
        /// A missing or unparseable attribute falls back to int.MaxValue, so GetSortedChildren puts
        /// that element after all numbered ones.
        /// </summary>
        public static int GetIntAttribute(this XElement element)
        {
            try
            {
                return (int) element.Attribute((XName) Resources.StringTable.T063qb92gt(1898));
            }
            catch
            {
                return int.MaxValue;
            }
        }

        /// <summary>
        /// A child without the name attribute reads as empty, so an empty targetName matches it.
        /// </summary>
        public static XElement FindChildByName(this XElement element, string targetName)
        {
            IEnumerable<XElement> source = element.Elements().Where(f => f.GetNameAttribute() == targetName);
            if (source == null || source.Count<XElement>() == 0)
                return null;
            return source.First<XElement>();
        }

        /// <summary>
        /// Returns null, not an empty sequence, when there are no children. OrderBy is deferred and
        /// stable, so sorting runs on enumeration and equal keys keep document order.
        /// </summary>
        public static IEnumerable<XElement> GetSortedChildren(this XElement element)
        {
            try
            {
                if (!element.HasElements)
                    return null;
                return element.Elements().OrderBy(f => f.GetIntAttribute());
            }
            catch
            {
                return null;
            }
        }
    }
}
