/*
 * Reads typed attribute values from XML elements, falling back to a caller-supplied default, and
 * fetches a named child element, creating it when it is absent. The readers rely on the explicit
 * XAttribute conversions, which parse with XmlConvert rules rather than the current culture.
 */
using System;
using System.Windows.Forms;
using System.Xml.Linq;
namespace XmlExtensions
{
    internal static class XElementExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetIntAttribute(this XElement element, string name, int defaultValue = 0)
        {
            try
            {
                // A missing attribute makes this cast throw, as does unparsable text such as
                // "abc". The catch below turns either case, and a null element, into defaultValue.
                return (int)element.Attribute(name);
            }
            catch
            {
                return defaultValue;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetDoubleAttribute(this XElement element, string name, double defaultValue = 0)
        {
            try
            {
                return (double)element.Attribute(name);
            }
            catch
            {
                return defaultValue;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool GetBoolAttribute(this XElement element, string name, bool defaultValue = false)
        {
            try
            {
                return (bool)element.Attribute(name);
            }
            catch
            {
                return defaultValue;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static XElement GetOrAddElement(this XElement element, string name)
        {
            // Element returns the first child with this name, so once a child is added, later
            // calls find it and add no duplicate.
            XElement r = element.Element(name);
            if (r == null)
            {
                r = new XElement(name);
                element.Add(r);
            }
            return r;
        }
    }
}
