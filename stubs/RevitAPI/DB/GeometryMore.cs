// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB geometry, continued): curve derivatives, offsets, reversal and
// re-bounding; edges as curves; face areas, loops, triangulation and curve intersection; solid volumes and
// transformed copies; scaled transforms; collection sizes. All computed for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public abstract partial class Curve
	{
		/// <summary>Arcs are cyclic (periodic) curves; lines and the stand-in's splines are not.</summary>
		public bool IsCyclic => this is Arc;

		internal ElementId graphicsStyleId = ElementId.InvalidElementId;

		public void SetGraphicsStyleId(ElementId id) => graphicsStyleId = id;

		/// <summary>Point and first two derivatives at the parameter: Origin, BasisX (tangent), BasisY (second derivative), BasisZ their cross product.</summary>
		public Transform ComputeDerivatives(double parameter, bool normalized)
		{
			double raw = normalized ? StartParameter + parameter * (EndParameter - StartParameter) : parameter;
			const double step = 1e-4;
			XYZ before = EvaluateRaw(raw - step), at = EvaluateRaw(raw), after = EvaluateRaw(raw + step);
			XYZ first = after.Subtract(before).Divide(2.0 * step);
			XYZ second = after.Subtract(at.Multiply(2.0)).Add(before).Divide(step * step);
			if (this is Line) second = XYZ.Zero;
			Transform frame = Transform.Identity;
			frame.Origin = at;
			frame.BasisX = first;
			frame.BasisY = second;
			frame.BasisZ = first.CrossProduct(second);
			return frame;
		}

		/// <summary>Re-bounds the curve to the raw parameters given.</summary>
		public void MakeBound(double startParameter, double endParameter)
		{
			if (endParameter <= startParameter) throw new Autodesk.Revit.Exceptions.ArgumentException("The end parameter must be greater than the start parameter.");
			Rebound(startParameter, endParameter);
			ends[0] = EvaluateRaw(startParameter);
			ends[1] = EvaluateRaw(endParameter);
			bound = true;
		}

		protected virtual void Rebound(double startParameter, double endParameter)
		{
			throw new Autodesk.Revit.Exceptions.InvalidOperationException("This curve cannot be re-bounded.");
		}

		public Curve CreateReversed()
		{
			if (!bound) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve is unbound.");
			if (this is Line) return Line.CreateBound(ends[1], ends[0]);
			if (this is Arc) return Arc.Create(ends[1], ends[0], Evaluate(0.5, true));
			// Any curve other than a line or an arc comes back as a NurbSpline through its
			// reversed tessellation points, with unit weights. This is an approximation, whereas
			// Revit reverses the curve itself.
			IList<XYZ> points = Tessellate().Reverse().ToList();
			return NurbSpline.Create(points, points.Select(p => 1.0).ToList());
		}

		/// <summary>The curve moved sideways by the distance, to the side given by its tangent crossed with the reference vector.</summary>
		public Curve CreateOffset(double offsetDist, XYZ referenceVector)
		{
			if (this is Line line)
			{
				XYZ side = line.Direction.CrossProduct(referenceVector).Normalize().Multiply(offsetDist);
				return line.CreateTransformed(Transform.CreateTranslation(side));
			}
			if (this is Arc arc)
			{
				double sign = arc.Normal.DotProduct(referenceVector) >= 0.0 ? 1.0 : -1.0;
				double radius = arc.Radius + sign * offsetDist;
				if (radius <= 0.0) throw new Autodesk.Revit.Exceptions.ArgumentException("The offset collapses the arc.");
				XYZ Scaled(XYZ point) => arc.Center.Add(point.Subtract(arc.Center).Normalize().Multiply(radius));
				return Arc.Create(Scaled(ends[0]), Scaled(ends[1]), Scaled(Evaluate(0.5, true)));
			}
			throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve cannot be offset.");
		}
	}

	public partial class Line
	{
		protected override void Rebound(double startParameter, double endParameter)
		{
			start = startParameter;
			end = endParameter;
		}
	}

	public partial class Arc
	{
		public XYZ XDirection => xDirection;
		public XYZ YDirection => yDirection;

		protected override void Rebound(double startParameter, double endParameter)
		{
			startAngle = startParameter;
			endAngle = endParameter;
		}
	}

	public partial class UV
	{
		public bool IsAlmostEqualTo(UV source, double tolerance) => Math.Abs(U - source.U) <= tolerance && Math.Abs(V - source.V) <= tolerance;
	}

	public partial class Transform
	{
		/// <summary>The scale of the basis (the length of BasisX).</summary>
		public double Scale => BasisX.GetLength();

		public bool IsTranslation => BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

		public Transform ScaleBasis(double scale)
		{
			Transform scaled = new Transform(this);
			scaled.BasisX = BasisX.Multiply(scale);
			scaled.BasisY = BasisY.Multiply(scale);
			scaled.BasisZ = BasisZ.Multiply(scale);
			return scaled;
		}
	}

	public partial class Edge
	{
		public Curve AsCurve() => curve.Clone();

		/// <summary>A face's loops hold edges of their own, drawn head to tail round the loop.</summary>
		public Curve AsCurveFollowingFace(Face faceForDir) => curve.Clone();

		public UV EvaluateOnFace(double param, Face face) => face.Project(curve.Evaluate(param, true)).UVPoint;
	}

	public abstract partial class Face
	{
		/// <summary>The face's boundary points, loop by loop.</summary>
		internal List<List<XYZ>> LoopPoints()
		{
			List<List<XYZ>> loops = new List<List<XYZ>>();
			foreach (EdgeArray loop in EdgeLoops)
			{
				List<XYZ> points = new List<XYZ>();
				foreach (Edge edge in loop)
				{
					foreach (XYZ point in edge.Tessellate())
						if (points.Count == 0 || !points[points.Count - 1].IsAlmostEqualTo(point)) points.Add(point);
				}
				if (points.Count > 1 && points[0].IsAlmostEqualTo(points[points.Count - 1])) points.RemoveAt(points.Count - 1);
				loops.Add(points);
			}
			return loops;
		}

		private static double LoopArea(List<XYZ> points)
		{
			XYZ sum = XYZ.Zero;
			for (int i = 0; i < points.Count; i++) sum = sum.Add(points[i].CrossProduct(points[(i + 1) % points.Count]));
			return sum.GetLength() / 2.0;
		}

		/// <summary>The outer loop's area less the inner loops'.</summary>
		public double Area
		{
			get
			{
				// The area comes from the straight-sided polygons through each loop's tessellated
				// points, so the result matches the true surface area only for planar faces. The
				// largest loop is taken as the outer one. Revit measures the surface itself.
				List<double> areas = LoopPoints().Select(LoopArea).OrderByDescending(a => a).ToList();
				return areas.Count == 0 ? 0.0 : areas[0] - areas.Skip(1).Sum();
			}
		}

		public IList<CurveLoop> GetEdgesAsCurveLoops()
		{
			List<CurveLoop> loops = new List<CurveLoop>();
			foreach (EdgeArray edges in EdgeLoops)
			{
				CurveLoop loop = new CurveLoop();
				foreach (Edge edge in edges) loop.Append(edge.AsCurve());
				loops.Add(loop);
			}
			return loops;
		}

		public Mesh Triangulate() => Triangulate(0.0);

		/// <summary>The outer loop's points as the mesh's vertices.</summary>
		public Mesh Triangulate(double levelOfDetail)
		{
			// The levelOfDetail argument is ignored here. The mesh holds only the outer loop's
			// points and no triangles, unlike Revit's Triangulate.
			List<XYZ> outer = LoopPoints().FirstOrDefault() ?? new List<XYZ>();
			Mesh mesh = new Mesh(outer);
			return mesh;
		}

		/// <summary>Line against a planar face: Subset when the line lies in the face, Overlap where it crosses inside it.</summary>
		public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
		{
			results = null;
			Line line = curve as Line;
			// Any curve other than a Line gives Disjoint, with results left null. The face is also
			// treated as the plane through its point and normal at UV zero. Revit intersects any
			// curve with the actual face.
			if (line == null) return SetComparisonResult.Disjoint;
			XYZ normal = ComputeNormal(UV.Zero);
			XYZ origin = Evaluate(UV.Zero);
			double d0 = line.GetEndPoint(0).Subtract(origin).DotProduct(normal);
			double along = line.Direction.DotProduct(normal);
			if (Math.Abs(along) < 1e-9)
			{
				if (Math.Abs(d0) > 1e-9 || !Inside(line.Evaluate(0.5, true))) return SetComparisonResult.Disjoint;
				return SetComparisonResult.Subset;
			}
			double t = -d0 / along;
			if (line.IsBound && (t < -1e-9 || t > line.Length + 1e-9)) return SetComparisonResult.Disjoint;
			XYZ point = line.GetEndPoint(0).Add(line.Direction.Multiply(t));
			if (!Inside(point)) return SetComparisonResult.Disjoint;
			results = new IntersectionResultArray();
			results.Append(new IntersectionResult(point, t, 0.0) { UVPoint = Project(point).UVPoint });
			return SetComparisonResult.Overlap;
		}

		/// <summary>Whether a point of the face's plane lies within the outer loop and outside the inner ones.</summary>
		private bool Inside(XYZ point)
		{
			List<List<XYZ>> loops = LoopPoints();
			if (loops.Count == 0) return true;
			UV Flat(XYZ p) => Project(p).UVPoint ?? UV.Zero;
			bool In(List<XYZ> loop)
			{
				UV q = Flat(point);
				List<UV> polygon = loop.Select(Flat).ToList();
				bool inside = false;
				for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
				{
					if ((polygon[i].V > q.V) != (polygon[j].V > q.V)
						&& q.U < (polygon[j].U - polygon[i].U) * (q.V - polygon[i].V) / (polygon[j].V - polygon[i].V) + polygon[i].U) inside = !inside;
				}
				return inside;
			}
			return In(loops[0]) && !loops.Skip(1).Any(In);
		}
	}

	public partial class PlanarFace
	{
		public XYZ XVector => plane.XVec;
		public XYZ YVector => plane.YVec;
	}

	public partial class Solid
	{
		/// <summary>Volume by the divergence theorem over the planar and cylindrical faces (the bounding box when the solid has none).</summary>
		public double Volume
		{
			get
			{
				double volume = 0.0;
				bool any = false;
				foreach (Face face in Faces)
				{
					if (face is CylindricalFace cylinder) volume += cylinder.VolumeTerm();
					PlanarFace planar = face as PlanarFace;
					if (planar == null) continue;
					any = true;
					volume += planar.Origin.DotProduct(planar.FaceNormal) * planar.Area / 3.0;
				}
				if (!any && box != null) volume = (box.Max.X - box.Min.X) * (box.Max.Y - box.Min.Y) * (box.Max.Z - box.Min.Z);
				return Math.Abs(volume);
			}
		}
	}

	public static partial class SolidUtils
	{
		public static Solid CreateTransformed(Solid solid, Transform transform)
		{
			Solid copy = new Solid();
			foreach (Face face in solid.Faces)
			{
				PlanarFace planar = face as PlanarFace;
				// Faces that are not planar, such as the cylindrical sides made by
				// CreateExtrusionGeometry, are dropped from the copy. Revit's CreateTransformed
				// keeps every face.
				if (planar == null) continue;
				PlanarFace moved = new PlanarFace(new Plane(transform.OfVector(planar.XVector), transform.OfVector(planar.YVector), transform.OfPoint(planar.Origin)));
				foreach (EdgeArray loop in face.EdgeLoops)
				{
					EdgeArray movedLoop = new EdgeArray();
					foreach (Edge edge in loop) movedLoop.Append(new Edge(edge.AsCurve().CreateTransformed(transform)));
					moved.EdgeLoops.Append(movedLoop);
				}
				copy.Faces.Append(moved);
			}
			foreach (Edge edge in solid.Edges) copy.Edges.Append(new Edge(edge.AsCurve().CreateTransformed(transform)));
			BoundingBoxXYZ box = solid.GetBoundingBox();
			if (box != null)
			{
				List<XYZ> corners = new List<XYZ>();
				foreach (double x in new[] { box.Min.X, box.Max.X })
					foreach (double y in new[] { box.Min.Y, box.Max.Y })
						foreach (double z in new[] { box.Min.Z, box.Max.Z }) corners.Add(transform.OfPoint(box.Transform.OfPoint(new XYZ(x, y, z))));
				copy.box = new BoundingBoxXYZ
				{
					Min = new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
					Max = new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z))
				};
			}
			return copy;
		}
	}

	public partial class GeometryElement
	{
		public GeometryElement GetTransformed(Transform inputTransform)
		{
			GeometryElement copy = new GeometryElement();
			foreach (GeometryObject item in items)
			{
				// Items other than curves and solids go into the copy untransformed, while Revit
				// transforms every geometry object.
				if (item is Curve curve) copy.Add(curve.CreateTransformed(inputTransform));
				else if (item is Solid solid) copy.Add(SolidUtils.CreateTransformed(solid, inputTransform));
				else copy.Add(item);
			}
			return copy;
		}
	}

	public partial class GeometryInstance
	{
		public GeometryElement SymbolGeometry => symbolGeometry;
		public GeometryElement GetSymbolGeometry() => symbolGeometry;
		public GeometryElement GetSymbolGeometry(Transform transform) => symbolGeometry.GetTransformed(transform);
		public GeometryElement GetInstanceGeometry(Transform transform) => symbolGeometry.GetTransformed(transform);
	}

	public partial class FaceArray
	{
		public int Size => items.Count;
	}

	public partial class EdgeArray
	{
		public int Size => items.Count;
	}

	public partial class EdgeArrayArray
	{
		public int Size => items.Count;
	}

	public static partial class GeometryCreationUtilities
	{
		/// <summary>A prism: the profile loops swept along the direction by the distance, with planar bottom and top faces and a side face per profile curve (cylindrical for an arc).</summary>
		public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
		{
			// The profile loops are not checked for being closed or planar, or for lying across
			// the extrusion direction. Revit's CreateExtrusionGeometry requires all of these and
			// throws otherwise.
			if (extrusionDist <= 0.0) throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("The extrusion distance must be positive.");
			XYZ direction = extrusionDir.Normalize();
			XYZ offset = direction.Multiply(extrusionDist);
			Transform up = Transform.CreateTranslation(offset);
			List<XYZ> corners = profileLoops.SelectMany(loop => loop.SelectMany(c => c.Tessellate())).ToList();
			XYZ centroid = corners.Aggregate(XYZ.Zero, (sum, p) => sum.Add(p)).Divide(Math.Max(1, corners.Count)).Add(offset.Divide(2.0));
			Solid solid = new Solid();

			PlanarFace Cap(bool top)
			{
				Curve first = profileLoops[0].First();
				XYZ x = first.GetEndPoint(1).Subtract(first.GetEndPoint(0)).Normalize();
				XYZ normal = top ? direction : direction.Negate();
				PlanarFace face = new PlanarFace(new Plane(x, normal.CrossProduct(x), top ? first.GetEndPoint(0).Add(offset) : first.GetEndPoint(0)));
				foreach (CurveLoop loop in profileLoops)
				{
					EdgeArray edges = new EdgeArray();
					foreach (Curve curve in loop) edges.Append(new Edge(top ? curve.CreateTransformed(up) : curve.Clone()));
					face.EdgeLoops.Append(edges);
				}
				return face;
			}

			solid.Faces.Append(Cap(false));
			solid.Faces.Append(Cap(true));
			foreach (CurveLoop loop in profileLoops)
			{
				foreach (Curve curve in loop)
				{
					XYZ start = curve.GetEndPoint(0), end = curve.GetEndPoint(1);
					XYZ x = end.Subtract(start).Normalize();
					XYZ normal = x.CrossProduct(direction).Normalize();
					if (start.Add(end).Divide(2.0).Add(offset.Divide(2.0)).Subtract(centroid).DotProduct(normal) < 0.0) normal = normal.Negate();
					Face side = curve is Arc arc ? (Face)new CylindricalFace(arc, direction, extrusionDist) : new PlanarFace(new Plane(x, normal.CrossProduct(x), start));
					EdgeArray edges = new EdgeArray();
					edges.Append(new Edge(curve.Clone()));
					edges.Append(new Edge(Line.CreateBound(end, end.Add(offset))));
					edges.Append(new Edge(curve.CreateTransformed(up).CreateReversed()));
					edges.Append(new Edge(Line.CreateBound(start.Add(offset), start)));
					side.EdgeLoops.Append(edges);
					solid.Faces.Append(side);
					solid.Edges.Append(new Edge(curve.Clone()));
					solid.Edges.Append(new Edge(curve.CreateTransformed(up)));
					solid.Edges.Append(new Edge(Line.CreateBound(start, start.Add(offset))));
				}
			}
			List<XYZ> all = corners.Concat(corners.Select(p => p.Add(offset))).ToList();
			solid.box = new BoundingBoxXYZ
			{
				Min = new XYZ(all.Min(p => p.X), all.Min(p => p.Y), all.Min(p => p.Z)),
				Max = new XYZ(all.Max(p => p.X), all.Max(p => p.Y), all.Max(p => p.Z))
			};
			return solid;
		}
	}

	public static partial class OptionalFunctionalityUtils
	{
		/// <summary>The Navisworks exporter is a separate Autodesk install, not present here.</summary>
		public static bool IsNavisworksExporterAvailable() => false;
	}
}
