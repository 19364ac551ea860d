/*
 * Keeps Revit elements and references, plus font family and arrow type name lists, in static
 * properties that any code can read and write without passing them around.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace WelviVio.HVAC.MultipePipeDim
{
    public class DimDate
    {
        /// <summary>
        /// Each property is null until something assigns it, and keeps its value across calls until
        /// it is reassigned.
        /// </summary>
        public static List<Element> Elements { get; set; }
        public static IList<Reference> References { get; set; }
        public static Reference Reference { get; set; }
        public static Element Element { get; set; }
        public static List<string> FontFamily { get; set; }
        public static List<string> ArrowType { get; set; }
    }
}
