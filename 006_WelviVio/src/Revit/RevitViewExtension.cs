/*
 * View helpers hide or unhide every element of an ElementSet, create a drafting view from the
 * document's drafting view family type, and read a view's title or its UI window rectangle.
 * Hiding, unhiding and view creation change the document, so callers run them inside an open
 * transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.Revit
{
    public static class RevitViewExtension
    {
        public static void HideHYElements(this View view, ElementSet elemSet)
        {
            // Ids are gathered first because View.HideElements takes an id collection rather than
            // elements.
            ICollection<ElementId> eids = new List<ElementId>();
            foreach (Element elem in elemSet)
            {
                eids.Add(elem.Id);
            }
            view.HideElements(eids);
        }

        public static void UnHideHYElements(this View view, ElementSet elemSet)
        {
            ICollection<ElementId> eids = new List<ElementId>();
            foreach (Element elem in elemSet)
            {
                eids.Add(elem.Id);
            }
            view.UnhideElements(eids);
        }

        /// <summary>
        /// 创建施工图视图（平面图）
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static ViewDrafting CreateViewDrafting(Document doc)
        {
            ViewDrafting vd = null;
            ViewFamilyType vertViewFamilyType = null;
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            List<Element> viewFamTypes = collector.OfClass(typeof(ViewFamilyType)).ToElements().ToList();
            // The loop does not stop at a match, so when several drafting types exist the last one
            // the collector returns is used.
            foreach (Element e in viewFamTypes)
            {
                ViewFamilyType vft = e as ViewFamilyType;
                if (vft.ViewFamily == ViewFamily.Drafting)
                {
                    vertViewFamilyType = vft;
                }
            }
            // With no drafting view family type in the document, no view is created and null is
            // returned.
            if (vertViewFamilyType != null)
            {
                vd = ViewDrafting.Create(doc, vertViewFamilyType.Id);
            }
            return vd;
        }

        public static string GetViewTitle(View view)
        {
            return view.Title;
        }

        public static void GetRevitWndRectangle(UIView view, ref int left, ref int top, ref int right, ref int bottom)
        {
            // Copies the four edges of the UIView window rectangle out through the ref parameters.
            Autodesk.Revit.DB.Rectangle rec = view.GetWindowRectangle();
            left = rec.Left;
            top = rec.Top;
            right = rec.Right;
            bottom = rec.Bottom;
        }
    }
}
