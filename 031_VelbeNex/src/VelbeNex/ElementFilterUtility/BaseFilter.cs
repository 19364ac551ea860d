/*
 * Generic selection filter that accepts an element only when its runtime type is exactly X, so
 * subclasses of X fail. It never accepts a reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VelbeNex.ElementFilterUtility
{
    public abstract class BaseFilter<X> : ISelectionFilter where X : Element
    {
        public virtual bool AllowElement(Element elem)
        {
            if (typeof(X) == elem.GetType())
            {
                return true;
            }

            return false;
        }

        public virtual bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
