/*
 * Selection filter that accepts pipes, ducts, cable trays, walls and grids, and rejects every
 * other element.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 选择过滤器
    /// </summary>
    public class LocateElemsFilter : ISelectionFilter
    {
        #region ISelectionFilter 成员
        /// <summary>
        /// 选择过滤器
        /// </summary>
        bool ISelectionFilter.AllowElement(Element elem)
        {
            if (elem is Pipe)
            {
                return true;
            }
            if (elem is Autodesk.Revit.DB.Mechanical.Duct)
            {
                return true;
            }
            if (elem is CableTray)
            {
                return true;
            }
            if (elem is Wall)
            {
                return true;
            }
            if (elem is Grid)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always false, so picks that target references inside an element (faces, edges and the
        /// like) are never accepted. Whole-element picks are decided only by AllowElement.
        /// </summary>
        public bool AllowReference(Autodesk.Revit.DB.Reference reference, XYZ position)
        {
            return false;
        }

        #endregion
    }
}
