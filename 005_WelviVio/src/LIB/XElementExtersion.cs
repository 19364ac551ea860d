/*
 * Reads typed attribute values from LINQ to XML elements with a fallback default, and finds or
 * creates a named child element. XElementExtersion offers these as extension methods that catch
 * every exception and return the default. XmlHelper offers the same operations as plain static
 * calls; it uses the default only for an absent attribute and lets a malformed value throw.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace WelviVio.LIB
{
    public static class XElementExtersion
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetInt(this XElement xe, string attribute, int def = 0)
        {
            try
            {
                // A missing attribute makes the explicit int conversion throw, and the catch turns
                // that into def. The same happens for unparsable text such as "12a" or for a null
                // element.
                return (int)xe.Attribute(attribute);
            }
            catch
            {
                return def;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDouble(this XElement xe, string attribute, double def = 0)
        {
            try
            {
                // The double conversion reads XML number syntax rather than the current culture,
                // so "1,5" is not accepted and yields def.
                return (double)xe.Attribute(attribute);
            }
            catch
            {
                return def;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBool(this XElement xe, string attribute, bool def = false)
        {
            try
            {
                return (bool)xe.Attribute(attribute);
            }
            catch
            {
                return def;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(this XElement xe, string attribute, string def = "")
        {
            try
            {
                // A missing attribute gives a null reference on .Value, which is caught and
                // answered with def. An attribute that is present but empty returns "" rather than
                // def.
                return xe.Attribute(attribute).Value;
            }
            catch
            {
                return def;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XElement ChildElement(this XElement xe, string ChildElementName)
        {
            // Element returns the first direct child with that name. When none exists, an empty
            // one is appended, so this call changes the tree and later calls find the same child.
            XElement ce = xe.Element(ChildElementName);
            if (ce == null)
            {
                ce = new XElement(ChildElementName);
                xe.Add(ce);
            }
            return ce;
        }
    }
     public static class XmlHelper
        {
            public static int ToInt(System.Xml.Linq.XElement xe, string attribute, int def = 0)
            {
                var xattribute=xe.Attribute(attribute);
                // Only a missing attribute returns def; a present value that can't be converted,
                // such as "abc", throws FormatException to the caller.
                if (xattribute == null) {
                    return def;
                }
                return (int)xattribute;
            }
            public static double ToDouble(System.Xml.Linq.XElement xe, string attribute, double def = 0)
            {
                var xattribute = xe.Attribute(attribute);
                if (xattribute == null)
                {
                    return def;
                }
                return (double)xattribute;
            }
            public static bool ToBool(System.Xml.Linq.XElement xe, string attribute, bool def = false)
            {
                var xattribute = xe.Attribute(attribute);
                if (xattribute == null)
                {
                    return def;
                }
                // Accepts XML boolean text such as "true", "false", "1" or "0"; other text throws.
                return (bool)xattribute;
            }
            public static string ToString(System.Xml.Linq.XElement xe, string attribute, string def = "")
            {
                var xattribute = xe.Attribute(attribute);
                if (xattribute == null)
                {
                    return def;
                }
                return xattribute.Value;
            }

            public static System.Xml.Linq.XElement GetChildElement(System.Xml.Linq.XElement xe, string ChildElementName)
            {
                // Same find-or-append behaviour as ChildElement: the new child is added to xe in
                // memory, and nothing is saved.
                System.Xml.Linq.XElement ce = xe.Element(ChildElementName);
                if (ce == null)
                {
                    ce = new System.Xml.Linq.XElement(ChildElementName);
                    xe.Add(ce);
                }
                return ce;
            }
        }
   
}
