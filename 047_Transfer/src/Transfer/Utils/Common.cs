using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Transfer.Utils
{
    /// <summary>
    /// Small helpers 047 calls as Transfer.Utils.Common (no part held them under this name).
    /// </summary>
    public static class Common
    {
        public static double MMToFeet(double val)
        {
            return ZalreNor.Math.UnitUtility.MMToFeet(val);
        }

        public static double FeetToMM(double val)
        {
            return ZalreNor.Math.UnitUtility.FeetToMM(val);
        }

        /// <summary>
        /// Regenerates the document (joining elements where asked) and redraws the active view,
        /// as 043's RevitUtils.UpdateModel does.
        /// </summary>
        public static void UpdateModel(UIDocument uiDoc, bool autoJoin)
        {
            uiDoc.Document.Regenerate();
            if (autoJoin)
            {
                uiDoc.Document.AutoJoinElements();
            }
            uiDoc.RefreshActiveView();
        }

        /// <summary>
        /// Height of a plan's view range above its level: the top clip plane (its level's
        /// elevation plus offset) less the plan's level elevation; 3000 mm where the view is no
        /// plan or its range names no level.
        /// </summary>
        public static double GetViewHeight(Document doc, View view)
        {
            ViewPlan plan = view as ViewPlan;
            if (plan != null && plan.GenLevel != null)
            {
                PlanViewRange range = plan.GetViewRange();
                Level top = doc.GetElement(range.GetLevelId(PlanViewPlane.TopClipPlane)) as Level;
                if (top != null)
                {
                    return top.Elevation + range.GetOffset(PlanViewPlane.TopClipPlane) - plan.GenLevel.Elevation;
                }
            }
            return MMToFeet(3000);
        }
    }

    /// <summary>
    /// Extension forms 047 calls (no part held them as extensions).
    /// </summary>
    public static class TransferExtensions
    {
        public static XYZ CalculateFootPoint(this Line line, XYZ point)
        {
            return Geometry.CalculateFootPoint(line, point);
        }

        /// <summary>
        /// The point halfway along the arc.
        /// </summary>
        public static XYZ CalculatMidPoint(this Arc arc)
        {
            return arc.Evaluate(0.5, true);
        }

        public static void ActivateFamilySymbol(this FamilySymbol fs)
        {
            WelviVio.Revit.UnifiedModified.ActivateFamilySymbol(fs);
        }
    }

    /// <summary>
    /// Settings of the single-floor transfer: the default tolerance the form shows, in whole
    /// millimetres, as the cross-document copy's 500 mm.
    /// </summary>
    public static class Config
    {
        public const int DefaultTolerance = 500;
    }
}
