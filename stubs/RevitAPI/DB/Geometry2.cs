// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB geometry, continued): 2D boxes, points, further curves and
// faces (those the stand-in never makes are abstract: callers only test for them), and solid utilities.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class BoundingBoxUV
	{
		public BoundingBoxUV() { }

		public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
		{
			Min = new UV(minU, minV);
			Max = new UV(maxU, maxV);
		}

		public UV Min { get; set; } = UV.Zero;
		public UV Max { get; set; } = UV.Zero;
	}

	public partial class Point : GeometryObject
	{
	}

	public abstract partial class HermiteSpline : Curve
	{
	}

	public abstract partial class CylindricalFace : Face
	{
	}

	public static partial class SolidUtils
	{
	}
}
