/*
 * Checks that the active view is a plan or section view and gives it a sketch plane if it lacks
 * one; any other view type fails with a message for the user.
 */
using Autodesk.Revit.DB;

namespace AlnoVia.Common
{
    public class ViewHandle
    {
        public static bool ViewValidating(Document doc, View activeView, ref string message)
        {
            // Types are compared exactly, so only views whose runtime type is ViewPlan or
            // ViewSection pass.
            if (activeView.GetType() == typeof(ViewPlan))
            {
                var curView = activeView as ViewPlan;
                if (curView.SketchPlane == null)
                {
                    // The plane is built from the view's origin and its right and up directions,
                    // so it lies in the view plane. A transaction is started here, so no other
                    // transaction may be open on doc when this runs.
                    Plane ReferPlane=Assist.RevitVersionFuncs.CreatePlanByOriginAndBasis(curView.Origin, curView.RightDirection, curView.UpDirection);
                    Transaction trans = new Transaction(doc);
                    trans.Start("CreateSketchPlane");
                    SketchPlane sketchPlane = Assist.RevitVersionFuncs.NewSketchPlane(doc, ReferPlane);
                    activeView.SketchPlane = sketchPlane;
                    trans.Commit();
                }
                return true;
            }
            else if (activeView.GetType() == typeof(ViewSection))
            {
                var curView = activeView as ViewSection;
                if (curView.SketchPlane == null)
                {
                    Plane ReferPlane = Assist.RevitVersionFuncs.CreatePlanByOriginAndBasis(curView.Origin, curView.RightDirection, curView.UpDirection);
                    Transaction trans = new Transaction(doc);
                    trans.Start("CreateSketchPlane");
                    SketchPlane sketchPlane = Assist.RevitVersionFuncs.NewSketchPlane(doc, ReferPlane);
                    activeView.SketchPlane = sketchPlane;
                    trans.Commit();
                }
                return true;
            }
            else
            {
                message = "该命令只能在平面视图和剖面视图下运行";
                return false;
            }
        }
    }
}
