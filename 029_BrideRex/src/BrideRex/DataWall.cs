/*
 * Data holder for two wall widths and two curves; the fields stay null or zero until a caller sets
 * them.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace BrideRex
{
    public class DataWall
    {
        public double dFirstWallWidth;
        public double dSecondWallWidth;
        public Curve curvrFirst;
        public Curve curveSecond;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataWall()
        {
        }
    }

}
