/*
 * Restricts interactive picking in Revit to pipes, ducts, cable trays, walls, floors, ceilings and
 * levels. Revit calls AllowElement for each candidate element and AllowReference for sub-element
 * references such as faces or edges. AllowReference always refuses, so only whole elements of
 * these types can be picked.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;

namespace WelviVio.HVAC
{
    public class OperateElemsFilter : ISelectionFilter
    {
        bool ISelectionFilter.AllowElement(Element elem)
        {
            if (elem is Autodesk.Revit.DB.Plumbing.Pipe)
                return true;
            else if (elem is Duct)
                return true;
            else if (elem is CableTray)
                return true;
            else if (elem is Wall)
                return true;
            else if (elem is Floor)
                return true;
            else if (elem is Autodesk.Revit.DB.Ceiling)
                return true;
            else if (elem is Level)
                return true;
            // Any other element type is rejected, including conduits and other electrical elements
            // besides cable trays.
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
