/*
 * Orders Revit levels by their Elevation value, lowest first in an ascending sort; levels at equal
 * elevation compare as equal, with no tolerance.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace AlnoVia.Utils.Generics
{
    /// <summary>
    /// 楼层高度比较器，用于比较楼层之间的相对高度。
    /// </summary>
    public class LevelComparer : IComparer<Level>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LevelComparer() { }

        /// <summary>
        /// 比较逻辑。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(Level x, Level y)
        {
            return x.Elevation.CompareTo(y.Elevation);
        }
    }
}
