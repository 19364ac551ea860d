/*
 * Orders points by Y, then by X, using the tolerance-based MathUtility checks and ignoring Z. For
 * example, (5,1) sorts before (0,2), (1,2) before (3,2), and points equal in X and Y compare as 0.
 */
#region Namespaces
using Autodesk.Revit.DB;
using ZalreNor.Math;
using System.Collections.Generic;
#endregion Namespaces

namespace VelbeNex.RevitObjectCompareUtility
{
    public class XYComparer : IComparer<XYZ>
    {
        public int Compare(XYZ lhv, XYZ rhv)
        {
            if (MathUtility.IsEqual(lhv.Y, rhv.Y))
            {
                if (MathUtility.IsEqual(lhv.X, rhv.X))
                {
                    return 0;
                }
                else if (MathUtility.LessThan(lhv.X, rhv.X))
                {
                    return -1;
                }
            }
            else if (MathUtility.LessThan(lhv.Y, rhv.Y))
            {
                return -1;
            }

            return 1;
        }
    }
}
