/*
 * Sorts levels by elevation, lowest first, so a sorted list runs from bottom to top.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VelbeNex.RevitObjectCompareUtility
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
