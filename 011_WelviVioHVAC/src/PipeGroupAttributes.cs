/*
 * Holds one family instance's id and point together with a map from ElementId to bool. The
 * constructor creates the empty map, while the id and point start null until a caller sets them.
 */
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
    public class PipeGroupAttributes
    {
        public ElementId familyInstanceID;
        public Dictionary<ElementId, bool> dictionary;
        public XYZ ptFamilyInstance;
        public PipeGroupAttributes()
        {
            dictionary = new Dictionary<ElementId, bool>();
        }
    }
}
