/*
 * Zooms the chosen open views onto each element the user picks, and keeps doing so until a pick is
 * cancelled. Execute collects the open views' names for a modeless form and then loops. After each
 * pick it reads which views are ticked at that moment and zooms each of them to the element's
 * bounding box in that view.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZalreNor.WinForm;
using System.Collections.Generic;
using System.Diagnostics;

namespace BraleZa
{
    /// <summary>
    /// 视图跟随选择缩放
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdZoomViewToSlectedArea : IExternalCommand
    {
        /// <summary>
        /// Kept across runs of the command and created only once, from the main window handle of
        /// the current process.
        /// </summary>
        public static WindowHandle _hWndRevit = null;

        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
        {
            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            Selection selection = cmdData.Application.ActiveUIDocument.Selection;
            if (null == _hWndRevit)
            {
                _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            }


            List<string> viewNames = new List<string>();
            IList<UIView> uiviews = uidoc.GetOpenUIViews();
            // The names are added in uiviews order, and the loop below uses the form's indices
            // directly on uiviews, so the two lists must stay in the same order.
            foreach (UIView uiview in uiviews)
            {
                View view = doc.GetElement(uiview.ViewId) as View;
                viewNames.Add(view.Name);
            }

            ZoomViewToSlectedAreaForm setForm = new ZoomViewToSlectedAreaForm(cmdData, doc.ActiveView, viewNames);
            // The form is modeless, so the view choice can change between picks. As on Windows, an
            // owner without a window handle shows the form unowned (Mono's Show(owner) fails on it).
            if (_hWndRevit.Handle != System.IntPtr.Zero) setForm.Show(_hWndRevit); else setForm.Show();

            while (true)
            {
                Element element = null;
                Reference selRef = null;
                try
                {
                    selRef = selection.PickObject(ObjectType.Element, "选取对象");
                    element = doc.GetElement(selRef);
                }
                catch
                {
                    // Cancelling the pick throws, and this catch is how the loop normally ends;
                    // the form is closed first.
                    setForm.Close();
                    return Result.Cancelled;
                }

                List<int> selectedViewIndices = setForm.GetSelectViewIndex();
                foreach (int index in selectedViewIndices)
                {
                    View view = doc.GetElement(uiviews[index].ViewId) as View;
                    // A null box means the element has no extent in that view, so that view is
                    // skipped.
                    BoundingBoxXYZ viewBB = element.get_BoundingBox(view);
                    if (null != viewBB)
                    {
                        uiviews[index].ZoomAndCenterRectangle(viewBB.Min, viewBB.Max);
                    }
                }
            }
        }
    }
}
