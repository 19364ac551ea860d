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

	/// <summary>The side an arc of a profile sweeps along the axis (u the angle from the arc's X direction, v along the axis).</summary>
	public partial class CylindricalFace : Face
	{
		internal CylindricalFace(Arc arc, XYZ axis, double length) { this.arc = arc; this.axis = axis; this.length = length; }
		private readonly Arc arc;
		private readonly XYZ axis;
		private readonly double length;
		public override XYZ ComputeNormal(UV point) => arc.XDirection.Multiply(Math.Cos(point.U)).Add(arc.YDirection.Multiply(Math.Sin(point.U)));
		public override XYZ Evaluate(UV params1) => arc.Center.Add(ComputeNormal(params1).Multiply(arc.Radius)).Add(axis.Multiply(params1.V));

		public override IntersectionResult Project(XYZ point)
		{
			XYZ offset = point.Subtract(arc.Center);
			XYZ radial = offset.Subtract(axis.Multiply(offset.DotProduct(axis)));
			UV uv = new UV(Math.Atan2(radial.DotProduct(arc.YDirection), radial.DotProduct(arc.XDirection)), offset.DotProduct(axis));
			return new IntersectionResult(Evaluate(uv), 0.0, Math.Abs(radial.GetLength() - arc.Radius)) { UVPoint = uv };
		}

		/// <summary>Its share of the solid's volume by the divergence theorem: a third of the integral of p·n over the face.</summary>
		internal double VolumeTerm()
		{
			XYZ start = arc.GetEndPoint(0).Subtract(arc.Center), end = arc.GetEndPoint(1).Subtract(arc.Center);
			return length * (arc.Center.DotProduct(arc.Normal.CrossProduct(start.Subtract(end))) + arc.Length * arc.Radius) / 3.0;
		}
	}

	public static partial class SolidUtils
	{
	}
}
