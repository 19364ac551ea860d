/*
 * Orders Revit levels by elevation, so sorting a list of levels with this comparer puts them from
 * lowest to highest.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace BrideRex
{
    public class LevelComparer : IComparer<Level>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LevelComparer()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(Level x, Level y)
        {
            return x.Elevation.CompareTo(y.Elevation);
        }
    }
}
