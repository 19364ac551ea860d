/*
 * Limits interactive Revit picking to elements whose category id equals one of two fixed values,
 * and refuses every reference pick.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
namespace Transfer.SingleFloor
{
    public class WallFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Elements with no category or a null category id are refused before the integer
            // comparison.
            if (null == elem.Category)
            {
                return false;
            }

            if (null == elem.Category.Id)
            {
                return false;
            }

            if (-2000011 == elem.Category.Id.IntegerValue
                 || -2003500 == elem.Category.Id.IntegerValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always false, so sub-element picks such as faces or edges never pass.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
}
