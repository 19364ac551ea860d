using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace TopologySearch.LoopSearch
{
    /// <summary>
    /// What 045's table tools call of the shared helpers besides MMToFeet and UniqueAndSortIntersectPoints
    /// (their own Common was not shipped; they are joined here).
    /// </summary>
    public partial class Common
    {
        /// <summary>The character of a character code, as text (65 is "A"): Excel's column letters.</summary>
        public static string AscII2Chr(int code)
        {
            return ((char)code).ToString();
        }

        /// <summary>A new drafting view at the scale 1:size; false where the document has no drafting view type.</summary>
        public static bool CreateViewDrafting(Document document, int size, out ViewDrafting view)
        {
            view = RevitViewExtension.CreateViewDrafting(document);
            if (view == null)
                return false;
            view.Scale = size;
            return true;
        }
    }
}
