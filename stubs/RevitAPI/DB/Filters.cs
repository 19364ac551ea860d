// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB element filters): the further filters callers hand to a
// FilteredElementCollector, tested on the elements kept in memory (bounding boxes stand for solids).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class ElementIsElementTypeFilter : ElementQuickFilter
	{
		public ElementIsElementTypeFilter() : this(false) { }
		public ElementIsElementTypeFilter(bool inverted) : base(inverted) { }
		protected override bool Passes(Element element) => element is ElementType;
	}

	public partial class ElementMulticlassFilter : ElementQuickFilter
	{
		private readonly List<Type> types;
		/// <summary>
		/// Any type is matched here through IsInstanceOfType. Revit throws for Element subclasses
		/// it has no native class for, such as Room or Area, as its ElementClassFilter does.
		/// </summary>
		public ElementMulticlassFilter(IList<Type> typeList) : this(typeList, false) { }
		public ElementMulticlassFilter(IList<Type> typeList, bool inverted) : base(inverted) { types = typeList.ToList(); }
		protected override bool Passes(Element element) => types.Any(type => type.IsInstanceOfType(element));
	}

	public partial class BoundingBoxIsInsideFilter : ElementQuickFilter
	{
		private readonly Outline outline;
		private readonly double tolerance;
		public BoundingBoxIsInsideFilter(Outline outline) : this(outline, 0.0, false) { }
		public BoundingBoxIsInsideFilter(Outline outline, bool inverted) : this(outline, 0.0, inverted) { }
		public BoundingBoxIsInsideFilter(Outline outline, double tolerance) : this(outline, tolerance, false) { }
		public BoundingBoxIsInsideFilter(Outline outline, double tolerance, bool inverted) : base(inverted) { this.outline = outline; this.tolerance = tolerance; }

		protected override bool Passes(Element element)
		{
			BoundingBoxXYZ box = element.get_BoundingBox(null);
			return box != null && outline.Contains(box.Min, tolerance) && outline.Contains(box.Max, tolerance);
		}
	}

	public partial class BoundingBoxContainsPointFilter : ElementQuickFilter
	{
		private readonly XYZ point;
		private readonly double tolerance;
		public BoundingBoxContainsPointFilter(XYZ point) : this(point, 0.0, false) { }
		public BoundingBoxContainsPointFilter(XYZ point, bool inverted) : this(point, 0.0, inverted) { }
		public BoundingBoxContainsPointFilter(XYZ point, double tolerance) : this(point, tolerance, false) { }
		public BoundingBoxContainsPointFilter(XYZ point, double tolerance, bool inverted) : base(inverted) { this.point = point; this.tolerance = tolerance; }

		protected override bool Passes(Element element)
		{
			BoundingBoxXYZ box = element.get_BoundingBox(null);
			return box != null && new Outline(box.Min, box.Max).Contains(point, tolerance);
		}
	}

	/// <summary>Element-against-solid test done on bounding boxes (the solid's box against the element's).</summary>
	public partial class ElementIntersectsSolidFilter : ElementSlowFilter
	{
		private readonly Solid solid;
		public ElementIntersectsSolidFilter(Solid solid) : this(solid, false) { }
		public ElementIntersectsSolidFilter(Solid solid, bool inverted) : base(inverted) { this.solid = solid; }

		protected override bool Passes(Element element)
		{
			BoundingBoxXYZ a = element.get_BoundingBox(null);
			BoundingBoxXYZ b = solid.GetBoundingBox();
			return a != null && b != null && new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), 0.0);
		}
	}

	public partial class AreaFilter : ElementSlowFilter
	{
		public AreaFilter() : base(false) { }
		protected override bool Passes(Element element) => element is Area;
	}
}
