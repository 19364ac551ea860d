// Stands in for Revit's RevitAPI.dll: the floor body 033_WelviVio's opening detection meets (a floor's geometry is
// the prism of its outline, top at its level, as thick as the model file says, its bounding box that prism's) and the instance parameters a family
// gives the instances placed (a casing's widths), and a beam's body (its type's box laid along its location line; its bounding box that body's).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class Floor
	{
		internal CurveLoop outline;
		internal double thickness;

		public override GeometryElement get_Geometry(Options options)
		{
			GeometryElement geometry = new GeometryElement();
			if (outline == null || thickness <= 0.0) return geometry;
			double top = (Document?.GetElement(LevelId) as Level)?.Elevation ?? 0.0;
			Transform down = Transform.CreateTranslation(new XYZ(0, 0, top - thickness));
			List<Curve> curves = new List<Curve>();
			foreach (Curve curve in outline) curves.Add(curve.CreateTransformed(down));
			CurveLoop bottom = CurveLoop.Create(curves);
			geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { bottom }, XYZ.BasisZ, thickness));
			return geometry;
		}

		protected override IEnumerable<XYZ> ExtraBoundingPoints()
		{
			double top = (Document?.GetElement(LevelId) as Level)?.Elevation ?? 0.0;
			return outline == null ? Enumerable.Empty<XYZ>() : outline.SelectMany(c => c.Tessellate()).SelectMany(p => new[] { new XYZ(p.X, p.Y, top), new XYZ(p.X, p.Y, top - thickness) });
		}
	}

	public partial class FamilySymbol
	{
		internal readonly Dictionary<string, StorageType> instanceParameters = new Dictionary<string, StorageType>();
	}

	public partial class FamilyInstance
	{
		/// <summary>A beam's body: an instance placed along a line whose type has a box gets the box laid along the line (its X along the line from the start, its Z up).</summary>
		public override GeometryElement get_Geometry(Options options)
		{
			GeometryElement geometry = base.get_Geometry(options);
			Transform frame = LineFrame();
			if (frame == null || Symbol?.box == null) return geometry;
			foreach (GeometryObject item in Symbol.get_Geometry(options))
				if (item is Solid solid) geometry.Add(SolidUtils.CreateTransformed(solid, frame));
			return geometry;
		}

		/// <summary>The frame of an instance placed along a line (none else): at the line's start, X along it in plan, Z up.</summary>
		internal Transform LineFrame()
		{
			if (!((Location as LocationCurve)?.Curve is Line line)) return null;
			Transform frame = Transform.Identity;
			frame.Origin = line.GetEndPoint(0);
			frame.BasisX = new XYZ(line.Direction.X, line.Direction.Y, 0.0).Normalize();
			frame.BasisY = XYZ.BasisZ.CrossProduct(frame.BasisX);
			return frame;
		}

		/// <summary>The corners of that body (none for an instance not placed along a line or whose type has no box): its bounding box's.</summary>
		internal IEnumerable<XYZ> BodyCorners()
		{
			Transform frame = LineFrame();
			if (frame == null || Symbol?.box == null) return Enumerable.Empty<XYZ>();
			XYZ[] box = Symbol.box;
			return box.SelectMany(x => box.SelectMany(y => box.Select(z => frame.OfPoint(new XYZ(x.X, y.Y, z.Z)))));
		}
	}
}
