/*
 * Selection filter base that passes only elements whose exact type is FamilyInstance and whose
 * category id equals m_useCategory, which each subclass sets in its constructor. An element with
 * no category throws inside the try and is rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VelbeNex.ElementFilterUtility
{
    public abstract class BaseFamilyInstanceFilter : BaseFilter<FamilyInstance>
    {
        protected BuiltInCategory m_useCategory;
        public override bool AllowElement(Element elem)
        {
            if (false == base.AllowElement(elem))
            {
                return false;
            }
            try
            {
                return (elem.Category.Id.IntegerValue == (int)m_useCategory);
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
