// Stands in for Revit's RevitAPI.dll: the members parts 031_VelbeNex and 032_NorvaDor call that the
// rest of the stand-in does not hold yet (UV boxes, ceilings, areas, the
// contains-point filter, dimension style types).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
	public partial class BoundingBoxUV
	{
		public BoundingBoxUV() { Min = UV.Zero; Max = UV.Zero; }
		public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
		{
			Min = new UV(minU, minV);
			Max = new UV(maxU, maxV);
		}

		public UV Min { get; set; }
		public UV Max { get; set; }
	}

	public partial class Ceiling : HostObject
	{
	}

	public partial class Area : SpatialElement
	{
	}

	public enum DimensionStyleType
	{
		Linear = 0,
		Angular = 1,
		Radial = 2,
		ArcLength = 3,
		SpotElevation = 4,
		SpotCoordinate = 5,
		Alignment = 6,
		LinearFixed = 7,
		Diameter = 8,
		SpotSlope = 9
	}

	public partial class DimensionType : ElementType
	{
		public DimensionStyleType StyleType { get; set; }
	}

	/// <summary>Passes elements whose bounding box holds the point (within the tolerance).</summary>
	public partial class BoundingBoxContainsPointFilter : ElementQuickFilter
	{
		public BoundingBoxContainsPointFilter(XYZ point) : this(point, 0.0, false) { }
		public BoundingBoxContainsPointFilter(XYZ point, double tolerance) : this(point, tolerance, false) { }
		public BoundingBoxContainsPointFilter(XYZ point, double tolerance, bool inverted) : base(inverted)
		{
			Point = point;
			Tolerance = tolerance;
		}

		public XYZ Point { get; }
		public double Tolerance { get; }

		protected override bool Passes(Element element)
		{
			BoundingBoxXYZ box = element.get_BoundingBox(null);
			return box != null && new Outline(box.Min, box.Max).Contains(Point, Tolerance);
		}
	}
}
