// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Structure): structural type of placed families,
// rebar and loads kept as plain elements in the Document.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Structure
{
	/// <summary>
	/// Only NonStructural is defined here; Revit also has Beam, Brace, Column, Footing and
	/// UnknownFraming.
	/// </summary>
	public enum StructuralType
	{
		NonStructural = 0
	}

	public partial class Rebar : Element
	{
		internal List<Curve> drivingCurves = new List<Curve>();
		public int NumberOfBarPositions { get; internal set; } = 1;
		public double MaxSpacing { get; internal set; }
	}

	public abstract partial class LoadBase : Element
	{
		public XYZ ForceVector { get; set; } = XYZ.Zero;
		public XYZ MomentVector { get; set; } = XYZ.Zero;
	}

	public partial class PointLoad : LoadBase
	{
		public XYZ Point => (Location as LocationPoint)?.Point;

		public static PointLoad Create(Document document, XYZ point, XYZ forceVector, XYZ momentVector, PointLoadType symbol, SketchPlane plane)
		{
			PointLoad load = new PointLoad { ForceVector = forceVector, MomentVector = momentVector ?? XYZ.Zero, Location = new LocationPoint(point) };
			// A null symbol leaves the load with no type here, unlike Revit, which gives it the
			// default load type. The sketch plane is ignored.
			load.typeId = symbol?.Id ?? ElementId.InvalidElementId;
			document.AddElement(load);
			return load;
		}
	}

	public partial class LineLoad : LoadBase
	{
		public static LineLoad Create(Document document, XYZ startPoint, XYZ endPoint, XYZ forceVector, XYZ momentVector, LineLoadType symbol, SketchPlane plane)
		{
			LineLoad load = new LineLoad { ForceVector = forceVector, MomentVector = momentVector ?? XYZ.Zero, Location = new LocationCurve(Line.CreateBound(startPoint, endPoint)) };
			load.typeId = symbol?.Id ?? ElementId.InvalidElementId;
			document.AddElement(load);
			return load;
		}
	}

	public partial class AreaLoad : LoadBase
	{
		internal List<XYZ> points = new List<XYZ>();

		public static AreaLoad Create(Document document, IList<XYZ> points, XYZ forceVector, AreaLoadType symbol)
		{
			AreaLoad load = new AreaLoad { ForceVector = forceVector };
			load.points.AddRange(points);
			load.typeId = symbol?.Id ?? ElementId.InvalidElementId;
			document.AddElement(load);
			return load;
		}

		/// <summary>An area load over loops of curves: the curves' start points are its corner points.</summary>
		public static AreaLoad Create(Document document, IList<CurveLoop> loops, XYZ forceVector, AreaLoadType symbol)
		{
			List<XYZ> points = loops.SelectMany(loop => loop.Select(curve => curve.GetEndPoint(0))).ToList();
			return Create(document, points, forceVector, symbol);
		}
	}

	public partial class PointLoadType : ElementType { }
	public partial class LineLoadType : ElementType { }
	public partial class AreaLoadType : ElementType { }

	public partial class LoadNature : Element
	{
		public static LoadNature Create(Document document, string name)
		{
			LoadNature nature = new LoadNature { Name = name };
			document.AddElement(nature);
			return nature;
		}
	}

	public partial class LoadCase : Element
	{
		public ElementId NatureId { get; set; } = ElementId.InvalidElementId;
		public ElementId SubcategoryId { get; set; } = ElementId.InvalidElementId;

		public static LoadCase Create(Document document, string name, ElementId natureId, ElementId subcategoryId)
		{
			LoadCase loadCase = new LoadCase { Name = name, NatureId = natureId, SubcategoryId = subcategoryId };
			document.AddElement(loadCase);
			return loadCase;
		}
	}
}
