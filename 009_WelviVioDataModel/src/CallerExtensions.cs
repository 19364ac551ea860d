using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    /// <summary>
    /// The BradaDor helpers in the form the data model's callers use them: as methods of the
    /// document and the duct.
    /// </summary>
    public static class BradaDorExtensions
    {
        /// <summary>
        /// Every method here forwards its arguments unchanged and returns the result as it is. Null
        /// and error handling therefore belong to the helper called.
        /// </summary>
        public static int GetViewPlanScale(this Document doc)
        {
            return BradaDor.GetViewPlanScale(doc);
        }

        public static double GetDuctWidthorDiameter(this Duct duct)
        {
            return BradaDor.GetDuctWidthorDiameter(duct);
        }

        public static double GetDuctHeightorDiameter(this Duct duct)
        {
            return BradaDor.GetDuctHeightorDiameter(duct);
        }

        /// <summary>
        /// Width and height are whole numbers here, so a fractional size must be rounded by the
        /// caller before this call.
        /// </summary>
        public static bool ModifyDuctWidthHeight(this Duct duct, int width, int height)
        {
            return BradaDor.ModifyDuctWidthHeight(duct, width, height);
        }

        // As the pipe joins (030) use them: methods of the pipe, element, vector and document.
        public static Pipe NewPipe(this Pipe sourcePipe, XYZ startXYZ, XYZ endXYZ)
        {
            return BradaDor.NewPipe(sourcePipe, startXYZ, endXYZ);
        }

        public static IList<XYZ> OrderPipePoint(this Pipe pipe, XYZ intersectionPnt)
        {
            return BradaDor.OrderPipePoint(pipe, intersectionPnt);
        }

        public static bool isRiserPipe(this Pipe pipe)
        {
            return BradaDor.isRiserPipe(pipe);
        }

        public static Connector GetElementConnector(this Element elem)
        {
            return BradaDor.GetElementConnector(elem);
        }

        /// <summary>
        /// For a FamilyInstance called with no domain, overload resolution picks the Element
        /// version above and returns a single Connector. Passing a domain is what gives the list.
        /// </summary>
        public static List<Connector> GetElementConnector(this FamilyInstance elem, Domain domain)
        {
            return BradaDor.GetElementConnector(elem, domain);
        }

        public static Connector GetConnectConnector(this Connector connector)
        {
            return BradaDor.GetConnectConnector(connector);
        }

        public static bool ConnectTwoElement(this Element elem1, Pipe elem2)
        {
            return BradaDor.ConnectTwoElement(elem1, elem2);
        }

        public static double GetTwoVectorAngle(this XYZ vector1, XYZ vector2, XYZ direction)
        {
            return BradaDor.GetTwoVectorAngle(vector1, vector2, direction);
        }

        public static FamilyInstance LayFamilySymbol(this Document doc, XYZ xyz, FamilySymbol familySymbol, double angle)
        {
            return BradaDor.LayFamilySymbol(doc, xyz, familySymbol, angle);
        }

        /// <summary>
        /// This is the only helper here that goes to HYElementFilter rather than BradaDor.
        /// </summary>
        public static List<Element> GetElementByCategory(this Document doc, Type type, BuiltInCategory builtInCategory)
        {
            return HYElementFilter.GetElementByCategory(doc, type, builtInCategory);
        }

        /// <summary>Degrees to radians.</summary>
        public static double ToRad(this double degrees)
        {
            // Callers write, for example, 45.0.ToRad(). The number returned is whatever
            // AngleToRadian gives.
            return ZalreNor.Math.UnitUtility.AngleToRadian(degrees);
        }
    }
}

namespace WelviVio.LIB
{
    /// <summary>
    /// StringTools.GetStringByteLength in the form the data model's callers use it: as a method of
    /// the string.
    /// </summary>
    public static class StringToolsExtensions
    {
        /// <summary>
        /// Callers write s.GetStringByteLength(). As an extension method it can be called on a null
        /// string reference, and what happens then is up to StringTools.
        /// </summary>
        public static int GetStringByteLength(this string str)
        {
            return StringTools.GetStringByteLength(str);
        }
    }
}
