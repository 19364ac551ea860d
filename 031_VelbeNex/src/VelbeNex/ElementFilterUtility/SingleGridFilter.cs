/*
 * Accepts only elements of exact type Grid that are not members of any multi-segment grid;
 * references are never accepted. For each candidate grid it collects every MultiSegmentGrid in the
 * element's document and scans their member ids, so the work grows with the number of
 * multi-segment grids.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VelbeNex.ElementFilterUtility
{
    public class SingleGridFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (typeof(Grid) == elem.GetType())
            {
                FilteredElementCollector filteredElementCollector = new FilteredElementCollector(elem.Document);
                foreach (Element item in filteredElementCollector.OfClass(typeof(MultiSegmentGrid)).ToElements())
                {
                    foreach (ElementId item1 in (item as MultiSegmentGrid).GetGridIds())
                    {
                        // A match means this grid belongs to a multi-segment grid, so it is
                        // rejected at once.
                        if (item1.Equals(elem.Id))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
}
