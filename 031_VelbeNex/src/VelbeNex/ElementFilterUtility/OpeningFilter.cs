/*
 * Accepts Opening elements, or family instances in the generic model category whose family name
 * contains the character with code 3814; references are never accepted. Short-circuit evaluation
 * reads the category and the family name only after the FamilyInstance test has passed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;

namespace VelbeNex.ElementFilterUtility
{
    public class OpeningFilter : ISelectionFilter
    {
        bool ISelectionFilter.AllowElement(Element elem)
        {
            // 开洞有两种方式，一种是通过建筑开洞类型，一种是族建模方式开
            if (elem is Opening
                || (elem is FamilyInstance
                && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel
                && (elem as FamilyInstance).Symbol.Family.Name.IndexOf(Convert.ToChar(3814)) > -1))
            {
                return true;
            }
            return false;
        }

        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
