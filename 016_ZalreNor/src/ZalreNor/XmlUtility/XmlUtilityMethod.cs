/*
 * Converts single elements between LINQ to XML and the XmlDocument model. Both methods return null
 * for null input or on any failure instead of throwing.
 */
using System.Xml;
using System.Xml.Linq;

namespace ZalreNor.XmlUtility
{
    public sealed class XmlUtilityMethod
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static XmlElement LinqToXmlElement(XElement xElement)
        {
            if (xElement == null)
            {
                return null;
            }
            XmlElement outXmlE = null;
            XmlReader xr = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                xr = xElement.CreateReader();
                // ReadNode creates the element owned by a new document but does not append it; the
                // as cast gives null if the first node read is not an element.
                outXmlE = doc.ReadNode(xr) as XmlElement;
            }
            catch
            {

            }
            finally
            {
                if (xr != null)
                {
                    // Closed in finally, so the reader is released whether reading succeeded or
                    // threw.
                    xr.Close();
                }
            }
            return outXmlE;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static XElement XMLToinq(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                return null;
            }

            XElement outXEle = null;
            try
            {
                XmlDocument xDoc = new XmlDocument();
                // ImportNode with true deep-copies the element and its descendants into the new
                // document, leaving the input element unchanged.
                xDoc.AppendChild(xDoc.ImportNode(xmlElement, true));
                // Round-trips through the serialized text; a parse failure is swallowed and null
                // is returned.
                outXEle = XElement.Parse(xDoc.InnerXml);
            }
            catch
            {

            }
            return outXEle;
        }
    }
}
