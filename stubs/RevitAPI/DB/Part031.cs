// Stands in for Revit's RevitAPI.dll: the members parts 031_VelbeNex and 032_NorvaDor call that the
// rest of the stand-in does not hold (UV boxes, ceilings, areas, openings, section views, the instance
// base, bounding-box and solid filters, dimension style types, faces, edges and solids with their loops,
// projections and intersections, arcs' frames, bounding curves, transformed geometry, wall bodies,
// filled regions with their faces, transactions by name, parameters by name, line styles, file version info).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Autodesk.Revit.DB
{
	public partial class BoundingBoxUV
	{

	}

	public partial class Ceiling
	{
	}

	public partial class Area : SpatialElement
	{
	}


	public partial class DimensionType : ElementType
	{
	}

	/// <summary>Passes elements whose bounding box holds the point (within the tolerance); inverted, those that don't.</summary>
	public partial class BoundingBoxContainsPointFilter : ElementQuickFilter
	{


	}

	/// <summary>Passes elements whose bounding box lies inside the outline (within the tolerance); inverted, the others.</summary>
	public partial class BoundingBoxIsInsideFilter : ElementQuickFilter
	{


	}

	/// <summary>Passes elements whose bounding box meets the solid's box (the solid's shape is taken as its box).</summary>
	public partial class ElementIntersectsSolidFilter : ElementSlowFilter
	{


	}

	public partial class Opening : Element
	{
	}

	public partial class ViewSection : View
	{
	}

	/// <summary>The base of placed instances; the transform is the one the concrete instance keeps.</summary>
	public abstract partial class Instance : Element
	{
	}


	/// <summary>Horizontal alignment of text, with the values of the TEXT_ALIGN_HORZ parameter.</summary>
	public enum HorizontalAlign
	{
		Left = 64,
		Center = 128,
		Right = 256
	}

	public partial class View
	{
	}

	public partial class ViewPlan
	{
		/// <summary>The view's extents on the sheet: the model's elements' extents divided by the scale.</summary>
		public BoundingBoxUV Outline
		{
			get
			{
				BoundingBoxXYZ box = null;
				if (document != null)
				{
					List<BoundingBoxXYZ> boxes = new FilteredElementCollector(document).WhereElementIsNotElementType().ToElements()
						.Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();
					if (boxes.Count > 0)
					{
						box = new BoundingBoxXYZ
						{
							Min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z)),
							Max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z))
						};
					}
				}
				if (box == null) return new BoundingBoxUV();
				return new BoundingBoxUV(box.Min.X / Scale, box.Min.Y / Scale, box.Max.X / Scale, box.Max.Y / Scale);
			}
		}
	}

	public partial class Categories
	{
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Category this[BuiltInCategory categoryId] => get_Item(categoryId);
	}

	public partial class BoundingBoxIntersectsFilter
	{

	}

	public abstract partial class Curve
	{
	}

	public abstract partial class Face
	{



		private static bool IsInsideLoops(PlanarFace face, XYZ point)
		{
			IList<CurveLoop> loops = face.GetEdgesAsCurveLoops();
			if (loops.Count == 0) return true;
			double u = (point - face.Origin).DotProduct(face.XVector);
			double v = (point - face.Origin).DotProduct(face.YVector);
			bool inside = false;
			foreach (CurveLoop loop in loops)
			{
				foreach (Curve edge in loop)
				{
					IList<XYZ> points = edge.Tessellate();
					for (int i = 0; i + 1 < points.Count; i++)
					{
						double u1 = (points[i] - face.Origin).DotProduct(face.XVector), v1 = (points[i] - face.Origin).DotProduct(face.YVector);
						double u2 = (points[i + 1] - face.Origin).DotProduct(face.XVector), v2 = (points[i + 1] - face.Origin).DotProduct(face.YVector);
						if ((v1 > v) != (v2 > v) && u < (u2 - u1) * (v - v1) / (v2 - v1) + u1) inside = !inside;
					}
				}
			}
			return inside;
		}
	}

	public partial class GeometryElement
	{
	}

	public partial class GeometryInstance
	{
	}

	public static partial class SolidUtils
	{
	}

	/// <summary>What the saved file says about itself; the version GUID is derived from the file's content.</summary>
	public partial class BasicFileInfo
	{



	}

	public partial class DocumentVersion
	{
		public DocumentVersion(Guid versionGUID, int numberOfSaves)
		{
			VersionGUID = versionGUID;
			NumberOfSaves = numberOfSaves;
		}

		public int NumberOfSaves { get; }
	}
}

namespace Autodesk.Revit.Creation
{
	public partial class Application
	{
	}
}

namespace Autodesk.Revit.DB
{
	public partial class FilledRegion
	{
		/// <summary>One solid with one planar face: its edge loops are the boundaries (the first the outer one).</summary>
		public override GeometryElement get_Geometry(Options options)
		{
			GeometryElement geometry = new GeometryElement();
			if (boundaries.Count == 0) return geometry;
			List<XYZ> outer = boundaries[0].Select(c => c.GetEndPoint(0)).ToList();
			PlanarFace face = new PlanarFace(new Plane(XYZ.BasisX, XYZ.BasisY, new XYZ(0.0, 0.0, outer.Count > 0 ? outer[0].Z : 0.0)));
			Solid solid = new Solid();
			foreach (CurveLoop loop in boundaries)
			{
				EdgeArray edges = new EdgeArray();
				foreach (Curve curve in loop)
				{
					edges.Append(new Edge(curve));
					solid.Edges.Append(new Edge(curve));
				}
				face.EdgeLoops.Append(edges);
			}
			solid.Faces.Append(face);
			geometry.Add(solid);
			return geometry;
		}

		protected override IEnumerable<XYZ> ExtraBoundingPoints() => boundaries.SelectMany(loop => loop.SelectMany(c => c.Tessellate()));
	}
}

namespace Autodesk.Revit.DB
{
	public partial class Wall
	{
		/// <summary>A straight wall's body: the box over its location line, as wide as its type and as high as its height.</summary>
		public override GeometryElement get_Geometry(Options options)
		{
			GeometryElement geometry = new GeometryElement();
			if (!((Location as LocationCurve)?.Curve is Line line) || !line.IsBound) return geometry;
			double height = get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.AsDouble() ?? 10.0;
			XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1);
			XYZ side = line.Direction.CrossProduct(XYZ.BasisZ).Normalize().Multiply(Width / 2.0);
			XYZ up = XYZ.BasisZ.Multiply(height);
			XYZ[] bottom = { start.Add(side), end.Add(side), end.Subtract(side), start.Subtract(side) };
			XYZ[] top = bottom.Select(p => p.Add(up)).ToArray();
			Solid solid = new Solid();
			AddFace(solid, new[] { bottom[0], bottom[3], bottom[2], bottom[1] });
			AddFace(solid, top);
			for (int i = 0; i < 4; i++)
			{
				AddFace(solid, new[] { bottom[i], bottom[(i + 1) % 4], top[(i + 1) % 4], top[i] });
				solid.Edges.Append(new Edge(Line.CreateBound(bottom[i], bottom[(i + 1) % 4])));
				solid.Edges.Append(new Edge(Line.CreateBound(top[i], top[(i + 1) % 4])));
				solid.Edges.Append(new Edge(Line.CreateBound(bottom[i], top[i])));
			}
			List<XYZ> corners = bottom.Concat(top).ToList();
			solid.box = new BoundingBoxXYZ
			{
				Min = new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
				Max = new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z))
			};
			geometry.Add(solid);
			return geometry;
		}

		/// <summary>A planar face over four corners given counter-clockwise seen from outside.</summary>
		private static void AddFace(Solid solid, XYZ[] corners)
		{
			XYZ xVec = corners[1].Subtract(corners[0]);
			XYZ yVec = corners[3].Subtract(corners[0]);
			PlanarFace face = new PlanarFace(new Plane(xVec, yVec, corners[0]));
			EdgeArray edges = new EdgeArray();
			for (int i = 0; i < corners.Length; i++) edges.Append(new Edge(Line.CreateBound(corners[i], corners[(i + 1) % corners.Length])));
			face.EdgeLoops.Append(edges);
			solid.Faces.Append(face);
		}
	}
}

namespace Autodesk.Revit.DB
{
	public partial class UV
	{
	}

	public abstract partial class Face
	{
	}

	public partial class PlanarFace
	{

	}

	public partial class FaceArray
	{
		public bool IsEmpty => items.Count == 0;
	}

	public partial class Edge
	{
	}

	public partial class EdgeArray
	{
		public bool IsEmpty => items.Count == 0;
	}

	public partial class EdgeArrayArray
	{
		public bool IsEmpty => items.Count == 0;
	}

	public partial class Solid
	{
		public double SurfaceArea => Faces.Cast<Face>().Sum(f => f.Area);
	}

	public partial class GeometryInstance
	{
	}
}

namespace Autodesk.Revit.DB
{
	public partial class IntersectionResult
	{
	}

	public partial class Outline
	{
	}

	public partial class CurveLoop
	{
	}

	public partial class FilledRegion
	{

	}
}

namespace Autodesk.Revit.DB
{
	public partial class Arc
	{
	}

	public abstract partial class Curve
	{

	}

	public partial class Line
	{
		internal void SetParameterRange(double startParameter, double endParameter)
		{
			start = startParameter;
			end = endParameter;
		}
	}

	public partial class Arc
	{
		internal void SetParameterRange(double startParameter, double endParameter)
		{
			startAngle = startParameter;
			endAngle = endParameter;
		}
	}

	public partial class Transaction
	{
	}

	public abstract partial class ElementFilter
	{
	}

	public partial class ElementIsElementTypeFilter : ElementQuickFilter
	{
	}

	public partial class LogicalOrFilter
	{
	}

	public partial class LogicalAndFilter
	{
	}

	public partial class View3D
	{
	}

	public partial class Element
	{

	}

	public partial class Parameter
	{
	}

	public partial class Category
	{

	}

	public partial class ModelCurve
	{
		internal ElementId lineStyleId = ElementId.InvalidElementId;

		public Element LineStyle
		{
			get => document?.GetElement(lineStyleId) as GraphicsStyle ?? Category?.GetGraphicsStyle(GraphicsStyleType.Projection);
			set => lineStyleId = value?.Id ?? ElementId.InvalidElementId;
		}
	}

	public partial class DefinitionGroups
	{
	}

	public partial class Definitions
	{
	}
}

namespace Autodesk.Revit.DB
{
	/// <summary>An element's parameters by name.</summary>
	public partial class ParameterMap : System.Collections.IEnumerable
	{
	}
}

namespace Autodesk.Revit.DB
{
	public partial class RevitLinkInstance
	{
		/// <summary>A linked model is placed by its own transform.</summary>
		public new Transform GetTotalTransform() => GetTransform();
	}
}
