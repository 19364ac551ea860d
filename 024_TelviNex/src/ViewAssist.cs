/*
 * Checks whether the active view can take sketch-based picking. For plan and section views that
 * have no sketch plane yet, it creates one in the view's own plane inside a short transaction.
 * Other view types are rejected with false and left untouched.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Excp = Autodesk.Revit.Exceptions;

using View = Autodesk.Revit.DB.View;

using System.Runtime.CompilerServices;
using RevitVersionFuncs = Assist.RevitVersionFuncs;

namespace TelviNex
{
    public class ViewAssist
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ViewValidating(Document doc,View activeView)
        {
            // 平面视图.
            if (activeView.GetType() == typeof(ViewPlan))
            {
                ViewPlan active = activeView as ViewPlan;
                {
                    // The plane passes through the view origin and is spanned by the view's right
                    // and up directions, so picked points fall on the view's drawing plane. A
                    // transaction is needed because assigning SketchPlane changes the document.
                    if (null == active.SketchPlane)
                    {
                        Plane pl = RevitVersionFuncs.CreatePlanByOriginAndBasis(active.Origin, active.RightDirection, active.UpDirection);
                        Transaction ts = new Transaction(doc);
                        ts.Start(WelviVio.Revit.LanguageRes.R_CreateSketchPlane);
                        activeView.SketchPlane = SketchPlane.Create(doc, pl);
                        ts.Commit();
                    }
                }
                return true;
            }
            // 剖面视图.
            else if (activeView.GetType() == typeof(ViewSection))
            {
                ViewSection active = activeView as ViewSection;
                {
                    if (null == active.SketchPlane)
                    {
                        Plane pl = RevitVersionFuncs.CreatePlanByOriginAndBasis(active.Origin, active.RightDirection, active.UpDirection);
                        Transaction ts = new Transaction(doc);
                        ts.Start(WelviVio.Revit.LanguageRes.R_CreateSketchPlane);
                        activeView.SketchPlane = SketchPlane.Create(doc, pl);
                        ts.Commit();
                    }
                }
                return true;
            }
            // Because the types are compared exactly, only a runtime type of ViewPlan or
            // ViewSection passes; drafting, 3D and other views return false.
            return false;
        }
    }
}
