/*
 * Forwards two double comparisons to MathUtility.IsEqual, either without a tolerance argument or
 * with the caller's tolerance e.
 */
using ZalreNor.Math;

namespace VelbeNex.PathUtilities
{
    internal class ApproximateEquality
    {
        internal static bool IsEqual(double a, double b)
        {
            return MathUtility.IsEqual(a, b);
        }
        internal static bool IsEqualWithTolerance(double a, double b, double e)
        {
            return MathUtility.IsEqual(a, b, e);
        }
    }
}
