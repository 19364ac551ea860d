using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZalreNor.Math;

namespace BraleZa
{
    /// <summary>
    /// Helpers of the level-to-level view jump (no part held them): plans ordered by the elevation
    /// of their level, and the tolerant comparisons of 016's MathUtility.
    /// </summary>
    public static class ViewJumpControler
    {
        /// <summary>
        /// Orders the plans by their level's elevation, rising when ascending; plans without a
        /// level come first.
        /// </summary>
        public static void Sort(List<ViewPlan> viewPlans, bool ascending)
        {
            viewPlans.Sort((a, b) =>
            {
                double elevationA = a.GenLevel == null ? double.MinValue : a.GenLevel.Elevation;
                double elevationB = b.GenLevel == null ? double.MinValue : b.GenLevel.Elevation;
                return ascending ? elevationA.CompareTo(elevationB) : elevationB.CompareTo(elevationA);
            });
        }

        public static bool GreaterThan(double val1, double val2)
        {
            return MathUtility.GreaterThan(val1, val2);
        }

        public static bool LessThan(double val1, double val2)
        {
            return MathUtility.LessThan(val1, val2);
        }

        public static bool IsEqual(double val1, double val2)
        {
            return MathUtility.IsEqual(val1, val2);
        }
    }
}
