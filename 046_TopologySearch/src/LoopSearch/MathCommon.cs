/*
 * Offers a static helper that turns a double into an int.
 */
using Autodesk.Revit.DB;

namespace TopologySearch.LoopSearch
{
    public class MathCommon
    {

        public static int Rounding(double value)
        {
            // Integer division truncates after adding 0.5 tenths, so 2.94 gives 2 and 2.95 gives
            // 3.
            return (int)(value * 10 + 0.5) / 10;
        }


    }

}
