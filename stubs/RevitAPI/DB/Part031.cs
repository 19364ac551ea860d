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

	/// <summary>Passes elements whose bounding box holds the point (within the tolerance); inverted, those that don't.</summary>
	public partial class BoundingBoxContainsPointFilter : ElementQuickFilter
	{
		public BoundingBoxContainsPointFilter(XYZ point) : this(point, 0.0, false) { }
		public BoundingBoxContainsPointFilter(XYZ point, double tolerance) : this(point, tolerance, false) { }
		public BoundingBoxContainsPointFilter(XYZ point, double tolerance, bool inverted)
		{
			Point = point;
			Tolerance = tolerance;
			Inverted = inverted;
		}

		public XYZ Point { get; }
		public double Tolerance { get; }

		internal override bool PassesElement(Element element)
		{
			BoundingBoxXYZ box = element.get_BoundingBox(null);
			return (box != null && new Outline(box.Min, box.Max).Contains(Point, Tolerance)) != Inverted;
		}
	}

	/// <summary>Passes elements whose bounding box lies inside the outline (within the tolerance); inverted, the others.</summary>
	public partial class BoundingBoxIsInsideFilter : ElementQuickFilter
	{
		private readonly Outline outline;
		public BoundingBoxIsInsideFilter(Outline outline) : this(outline, 0.0, false) { }
		public BoundingBoxIsInsideFilter(Outline outline, double tolerance, bool inverted)
		{
			this.outline = outline;
			Tolerance = tolerance;
			Inverted = inverted;
		}

		public double Tolerance { get; }
		public Outline GetBoundingBox() => outline;

		internal override bool PassesElement(Element element)
		{
			BoundingBoxXYZ box = element.get_BoundingBox(null);
			return (box != null && outline.Contains(box.Min, Tolerance) && outline.Contains(box.Max, Tolerance)) != Inverted;
		}
	}

	/// <summary>Passes elements whose bounding box meets the solid's box (the solid's shape is taken as its box).</summary>
	public partial class ElementIntersectsSolidFilter : ElementSlowFilter
	{
		private readonly Solid solid;
		public ElementIntersectsSolidFilter(Solid solid) : this(solid, false) { }
		public ElementIntersectsSolidFilter(Solid solid, bool inverted)
		{
			this.solid = solid;
			Inverted = inverted;
		}

		public Solid GetSolid() => solid;

		internal override bool PassesElement(Element element)
		{
			BoundingBoxXYZ a = element.get_BoundingBox(null);
			BoundingBoxXYZ b = solid.GetBoundingBox();
			return (a != null && b != null && new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), 0.0)) != Inverted;
		}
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
		public Transform GetTotalTransform()
		{
			if (this is FamilyInstance familyInstance) return familyInstance.GetTotalTransform();
			return Transform.Identity;
		}
	}

	public enum DisplayStyle
	{
		Undefined = -1,
		Wireframe = 1,
		HLR = 2,
		Shading = 3,
		ShadingWithEdges = 4,
		Rendering = 5,
		Realistic = 6,
		FlatColors = 7,
		RealisticWithEdges = 8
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
		public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.Wireframe;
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
		public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted) : this(outline)
		{
			Tolerance = tolerance;
		}

		public double Tolerance { get; }
		public Outline GetBoundingBox() => outline;
	}

	public abstract partial class Curve
	{
		internal ElementId graphicsStyleId = ElementId.InvalidElementId;
		public void SetGraphicsStyleId(ElementId id) => graphicsStyleId = id;
	}

	public abstract partial class Face
	{
		/// <summary>The edge loops as curve loops; a planar face without edges gives its outline as one loop of lines.</summary>
		public IList<CurveLoop> GetEdgesAsCurveLoops()
		{
			List<CurveLoop> loops = new List<CurveLoop>();
			foreach (EdgeArray edges in EdgeLoops)
			{
				CurveLoop loop = new CurveLoop();
				foreach (Edge edge in edges) loop.Append(edge.AsCurve());
				loops.Add(loop);
			}
			if (loops.Count == 0 && this is PlanarFace planar && planar.outline.Count > 2)
			{
				CurveLoop loop = new CurveLoop();
				for (int i = 0; i < planar.outline.Count; i++)
				{
					XYZ start = planar.outline[i];
					XYZ end = planar.outline[(i + 1) % planar.outline.Count];
					if (!start.IsAlmostEqualTo(end)) loop.Append(Line.CreateBound(start, end));
				}
				loops.Add(loop);
			}
			return loops;
		}

		/// <summary>The face's triangles (planar faces only; other faces give no vertices).</summary>
		public Mesh Triangulate(double levelOfDetail) => this is PlanarFace planar ? planar.Triangulate() : new Mesh(new List<XYZ>());

		/// <summary>
		/// Where a line meets a planar face: the line is cut with the face's plane and the point
		/// must lie inside the face's loops (even-odd). Other faces and curves do not intersect.
		/// </summary>
		public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
		{
			results = new IntersectionResultArray();
			PlanarFace planar = this as PlanarFace;
			Line line = curve as Line;
			if (planar == null || line == null) return SetComparisonResult.Disjoint;
			XYZ normal = planar.FaceNormal;
			XYZ origin = line.IsBound ? line.GetEndPoint(0) : line.Origin;
			XYZ direction = line.Direction;
			double denominator = normal.DotProduct(direction);
			if (Math.Abs(denominator) < 1e-12) return SetComparisonResult.Disjoint;
			double t = normal.DotProduct(planar.Origin - origin) / denominator;
			if (line.IsBound && (t < -1e-9 || t > line.Length + 1e-9)) return SetComparisonResult.Disjoint;
			XYZ point = origin + direction * t;
			if (!IsInsideLoops(planar, point)) return SetComparisonResult.Disjoint;
			IntersectionResult hit = planar.Project(point);
			hit.XYZPoint = point;
			hit.Parameter = t;
			results.Append(hit);
			return SetComparisonResult.Overlap;
		}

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
		/// <summary>A copy with every curve moved by the transform (other geometry is kept as it is).</summary>
		public GeometryElement GetTransformed(Transform transform)
		{
			GeometryElement result = new GeometryElement();
			foreach (GeometryObject item in items)
			{
				if (item is Curve curve) result.Add(curve.CreateTransformed(transform));
				else if (item is Solid solid) result.Add(SolidUtils.CreateTransformed(solid, transform));
				else result.Add(item);
			}
			return result;
		}
	}

	public partial class GeometryInstance
	{
		public GeometryElement SymbolGeometry => symbolGeometry;
		public GeometryElement GetInstanceGeometry(Transform transform) => symbolGeometry.GetTransformed(transform.Multiply(Transform));
		public GeometryElement GetSymbolGeometry(Transform transform) => symbolGeometry.GetTransformed(transform);
	}

	public static partial class SolidUtils
	{
		/// <summary>A copy of the solid moved by the transform: its edges, planar faces and box.</summary>
		public static Solid CreateTransformed(Solid solid, Transform transform)
		{
			Solid result = new Solid { Volume = solid.Volume };
			foreach (Edge edge in solid.Edges) result.Edges.Append(new Edge(edge.AsCurve().CreateTransformed(transform)));
			foreach (Face face in solid.Faces)
			{
				if (face is PlanarFace planar)
				{
					PlanarFace moved = new PlanarFace(new Plane(transform.OfVector(planar.XVector), transform.OfVector(planar.YVector), transform.OfPoint(planar.Origin)))
					{
						Area = planar.Area
					};
					moved.outline.AddRange(planar.outline.Select(transform.OfPoint));
					foreach (EdgeArray edges in planar.EdgeLoops)
					{
						EdgeArray movedEdges = new EdgeArray();
						foreach (Edge edge in edges) movedEdges.Append(new Edge(edge.AsCurve().CreateTransformed(transform)));
						moved.EdgeLoops.Append(movedEdges);
					}
					result.Faces.Append(moved);
				}
				else
				{
					result.Faces.Append(face);
				}
			}
			if (solid.box != null)
			{
				XYZ[] corners =
				{
					transform.OfPoint(solid.box.Min), transform.OfPoint(solid.box.Max),
					transform.OfPoint(new XYZ(solid.box.Min.X, solid.box.Max.Y, solid.box.Min.Z)), transform.OfPoint(new XYZ(solid.box.Max.X, solid.box.Min.Y, solid.box.Max.Z))
				};
				result.box = new BoundingBoxXYZ
				{
					Min = new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
					Max = new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z))
				};
			}
			return result;
		}
	}

	/// <summary>What the saved file says about itself; the version GUID is derived from the file's content.</summary>
	public partial class BasicFileInfo
	{
		private readonly string path;

		private BasicFileInfo(string path) { this.path = path; }

		public static BasicFileInfo Extract(string file)
		{
			if (!File.Exists(file)) throw new FileNotFoundException("The file does not exist: " + file);
			return new BasicFileInfo(file);
		}

		public DocumentVersion GetDocumentVersion()
		{
			using (MD5 md5 = MD5.Create())
			{
				return new DocumentVersion(new Guid(md5.ComputeHash(File.ReadAllBytes(path))), 1);
			}
		}
	}

	public partial class DocumentVersion
	{
		public DocumentVersion(Guid versionGUID, int numberOfSaves)
		{
			VersionGUID = versionGUID;
			NumberOfSaves = numberOfSaves;
		}

		public Guid VersionGUID { get; }
		public int NumberOfSaves { get; }
	}
}

namespace Autodesk.Revit.Creation
{
	public partial class Application
	{
		public Autodesk.Revit.DB.Options NewGeometryOptions() => new Autodesk.Revit.DB.Options();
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
			face.outline.AddRange(outer);
			double area = 0.0;
			for (int i = 0; i < outer.Count; i++) area += outer[i].X * outer[(i + 1) % outer.Count].Y - outer[(i + 1) % outer.Count].X * outer[i].Y;
			face.Area = Math.Abs(area) / 2.0;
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
			Solid solid = new Solid { Volume = line.Length * Width * height };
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
			PlanarFace face = new PlanarFace(new Plane(xVec, yVec, corners[0])) { Area = xVec.GetLength() * yVec.GetLength() };
			face.outline.AddRange(corners);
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
		public static UV Zero => new UV(0.0, 0.0);
		public static UV operator *(UV left, double value) => new UV(left.U * value, left.V * value);
	}

	public abstract partial class Face
	{
		public double Area { get; internal set; }
	}

	public partial class PlanarFace
	{
		public XYZ XVector => plane.XVec;
		public XYZ YVector => plane.YVec;

		/// <summary>The point's foot on the face's plane, with its (u, v) in the face's frame and its distance.</summary>
		public IntersectionResult Project(XYZ point)
		{
			XYZ offset = point.Subtract(plane.Origin);
			UV uv = new UV(offset.DotProduct(plane.XVec), offset.DotProduct(plane.YVec));
			XYZ foot = plane.Origin.Add(plane.XVec.Multiply(uv.U)).Add(plane.YVec.Multiply(uv.V));
			return new IntersectionResult(foot, 0.0, Math.Abs(offset.DotProduct(plane.Normal))) { UVPoint = uv };
		}
	}

	public partial class FaceArray
	{
		public int Size => items.Count;
		public bool IsEmpty => items.Count == 0;
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Face this[int index] => items[index];
		public Face get_Item(int index) => items[index];
	}

	public partial class Edge
	{
		public Curve AsCurve() => curve;
	}

	public partial class EdgeArray
	{
		public int Size => items.Count;
		public bool IsEmpty => items.Count == 0;
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Edge this[int index] => items[index];
		public Edge get_Item(int index) => items[index];
		public void Append(Edge edge) => items.Add(edge);
	}

	public partial class EdgeArrayArray
	{
		public int Size => items.Count;
		public bool IsEmpty => items.Count == 0;
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public EdgeArray this[int index] => items[index];
		public EdgeArray get_Item(int index) => items[index];
		public void Append(EdgeArray edges) => items.Add(edges);
	}

	public partial class Solid
	{
		public double Volume { get; internal set; }
		public double SurfaceArea => Faces.Cast<Face>().Sum(f => f.Area);
		internal BoundingBoxXYZ box;
		public BoundingBoxXYZ GetBoundingBox() => box;
	}

	public partial class GeometryInstance
	{
		public Transform Transform { get; internal set; } = Transform.Identity;
	}
}

namespace Autodesk.Revit.DB
{
	public partial class IntersectionResult
	{
		public UV UVPoint { get; internal set; }
	}

	public partial class Outline
	{
		public bool Contains(XYZ point, double tolerance)
		{
			return point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance
				&& point.Y >= MinimumPoint.Y - tolerance && point.Y <= MaximumPoint.Y + tolerance
				&& point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;
		}
	}

	public partial class CurveLoop
	{
		public static CurveLoop Create(IList<Curve> curves)
		{
			CurveLoop loop = new CurveLoop();
			foreach (Curve curve in curves) loop.Append(curve);
			return loop;
		}
	}

	public partial class FilledRegion
	{
		internal List<CurveLoop> boundaries = new List<CurveLoop>();
		public IList<CurveLoop> GetBoundaries() => boundaries.ToList();

		public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries)
		{
			FilledRegion region = new FilledRegion { OwnerViewId = viewId, Category = Category.Of(BuiltInCategory.OST_FilledRegion) };
			region.typeId = typeId;
			region.boundaries.AddRange(boundaries);
			document.AddElement(region);
			return region;
		}
	}
}

namespace Autodesk.Revit.DB
{
	public partial class Arc
	{
		public XYZ Normal => normal;
		public XYZ XDirection => xDirection;
		public XYZ YDirection => yDirection;
	}

	public abstract partial class Curve
	{
		/// <summary>A full circle: an arc without bounds.</summary>
		public bool IsCyclic => this is Arc && !bound;

		/// <summary>Bounds the curve between the two parameters (along a line; angles on an arc).</summary>
		public void MakeBound(double startParameter, double endParameter)
		{
			ends[0] = EvaluateRaw(startParameter);
			ends[1] = EvaluateRaw(endParameter);
			if (this is Line line) line.SetParameterRange(startParameter, endParameter);
			else if (this is Arc arc) arc.SetParameterRange(startParameter, endParameter);
			bound = true;
		}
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
		public bool HasStarted() => status != TransactionStatus.Uninitialized;
	}

	public abstract partial class ElementFilter
	{
		public bool Inverted { get; protected set; }
	}

	public partial class ElementIsElementTypeFilter : ElementQuickFilter
	{
		public ElementIsElementTypeFilter() : this(false) { }
		public ElementIsElementTypeFilter(bool inverted) { Inverted = inverted; }
		internal override bool PassesElement(Element element) => (element is ElementType) != Inverted;
	}

	public partial class LogicalOrFilter
	{
		public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }
	}

	public partial class LogicalAndFilter
	{
		public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }
	}

	public partial class View3D
	{
		internal BoundingBoxXYZ sectionBox;
		public BoundingBoxXYZ GetSectionBox() => sectionBox;
	}

	public partial class Element
	{
		public ParameterMap ParametersMap
		{
			get
			{
				ParameterMap map = new ParameterMap();
				foreach (Parameter parameter in parameterList) map.Insert(parameter.Definition.Name, parameter);
				return map;
			}
		}

		public IList<Parameter> GetParameters(string name) => parameterList.Where(p => p.Definition.Name == name).ToList();
	}

	public partial class Parameter
	{
		/// <summary>A number with or without "mm" sets a double (lengths in mm); anything else is set as text.</summary>
		public bool SetValueString(string valueString)
		{
			string text = (valueString ?? string.Empty).Replace("mm", string.Empty).Trim();
			if (StorageType == StorageType.Double && double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double parsed))
			{
				return Set(parsed / 304.8);
			}
			return Set(valueString);
		}
	}

	public partial class Category
	{
		private readonly Dictionary<GraphicsStyleType, GraphicsStyle> graphicsStyles = new Dictionary<GraphicsStyleType, GraphicsStyle>();

		public GraphicsStyle GetGraphicsStyle(GraphicsStyleType graphicsStyleType)
		{
			if (!graphicsStyles.TryGetValue(graphicsStyleType, out GraphicsStyle style))
			{
				style = new GraphicsStyle { Name = Name };
				graphicsStyles[graphicsStyleType] = style;
			}
			return style;
		}
	}

	public partial class ModelCurve
	{
		internal ElementId lineStyleId = ElementId.InvalidElementId;

		public GraphicsStyle LineStyle
		{
			get => document?.GetElement(lineStyleId) as GraphicsStyle ?? Category?.GetGraphicsStyle(GraphicsStyleType.Projection);
			set => lineStyleId = value?.Id ?? ElementId.InvalidElementId;
		}
	}

	public partial class DefinitionGroups
	{
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public DefinitionGroup this[string name] => get_Item(name);
	}

	public partial class Definitions
	{
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Definition this[string name] => get_Item(name);
	}
}

namespace Autodesk.Revit.DB
{
	/// <summary>An element's parameters by name.</summary>
	public partial class ParameterMap : System.Collections.IEnumerable
	{
		private readonly Dictionary<string, Parameter> items = new Dictionary<string, Parameter>();
		public int Size => items.Count;
		public bool Insert(string key, Parameter item)
		{
			if (items.ContainsKey(key)) return false;
			items[key] = item;
			return true;
		}
		public System.Collections.IEnumerator GetEnumerator() => items.Values.GetEnumerator();
	}
}

namespace Autodesk.Revit.DB
{
	public partial class RevitLinkInstance
	{
		/// <summary>A linked model here is placed where it was drawn.</summary>
		public new Transform GetTotalTransform() => Transform.Identity;
	}
}
