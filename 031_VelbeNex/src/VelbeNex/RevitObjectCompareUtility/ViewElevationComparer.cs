/*
 * Sorts views by the elevation of their GenLevel, lowest first; every compared view needs a
 * non-null GenLevel.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VelbeNex.RevitObjectCompareUtility
{
	public class ViewElevationComparer : IComparer<View>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ViewElevationComparer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(View x, View y)
		{
			return x.GenLevel.Elevation.CompareTo(y.GenLevel.Elevation);
		}
	}
}
