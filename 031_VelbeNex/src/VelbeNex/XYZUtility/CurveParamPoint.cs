using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace VelbeNex.XYZUtility
{
	/// <summary>
	/// A point lying on a curve (003's Assist.CurveParamPoint derives from it; no part held it).
	/// </summary>
	public class CurveParamPoint
	{
		public CurveParamPoint(XYZ ptOnCurve)
		{
			this.Point = ptOnCurve;
		}

		public XYZ Point { get; private set; }
	}

	/// <summary>
	/// Orders points on a curve by X, then Y, then Z, within XYZUtilityMethod._archPrecision.
	/// </summary>
	public class CurveParamPointComparer : IComparer<CurveParamPoint>
	{
		public int Compare(CurveParamPoint a, CurveParamPoint b)
		{
			double[] first = { a.Point.X, a.Point.Y, a.Point.Z };
			double[] second = { b.Point.X, b.Point.Y, b.Point.Z };
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(first[i] - second[i]) > XYZUtilityMethod._archPrecision)
				{
					return first[i] < second[i] ? -1 : 1;
				}
			}
			return 0;
		}
	}
}
