/*
 * Sorts points by straight-line distance to a fixed reference point, nearest first; equal
 * distances compare as equal.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VelbeNex.RevitObjectCompareUtility
{
	public class DistanceComparer : IComparer<XYZ>
	{
		private XYZ _refPoint;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DistanceComparer(XYZ refPoint)
		{
			_refPoint = refPoint;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(XYZ pt1, XYZ pt2)
		{
			return pt1.DistanceTo(_refPoint).CompareTo(pt2.DistanceTo(_refPoint));
		}
	}
}
