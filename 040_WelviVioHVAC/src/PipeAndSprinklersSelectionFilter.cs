/*
 * Lets a pick accept pipes and sprinkler family instances. References are always refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 选择管道和喷淋头的过滤器
    /// </summary>
    public class PipeAndSprinklersSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // The category is read without a null check for family instances.
            return elem is Autodesk.Revit.DB.Plumbing.Pipe
                || (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
