/*
 * Sorts points by the counter-clockwise angle about Z, measured around a center and starting from
 * the direction of a reference point.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VelbeNex.RevitObjectCompareUtility
{
	public class AngleComparer : IComparer<XYZ>
	{
		private XYZ _refPoint;

		private XYZ _center;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AngleComparer(XYZ refPoint, XYZ center)
		{
			_refPoint = refPoint;
			_center = center;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(XYZ pt1, XYZ pt2)
		{
			XYZ val = _refPoint - _center;
			XYZ val2 = pt1 - _center;
			XYZ val3 = pt2 - _center;
			double angle1 = val.AngleOnPlaneTo(val2, XYZ.BasisZ);
			// Angles within 1E-06 of 2π are snapped to 0, so a point on the reference direction
			// sorts first rather than last.
			if (Math.Abs(angle1 - Math.PI * 2) < 1E-06)
			{
				angle1 = 0.0;
			}
			double angle2 = val.AngleOnPlaneTo(val3, XYZ.BasisZ);
			if (Math.Abs(angle2 - Math.PI * 2) < 1E-06)
			{
				angle2 = 0.0;
			}
			return angle1.CompareTo(angle2);
		}
	}
}
