// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB geometry): points, vectors, curves, transforms,
// planes and boxes that compute for real. Lengths are internal feet like Revit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class XYZ
	{
		internal const double Tolerance = 1e-9;

		public XYZ() { }

		public XYZ(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public double X { get; }
		public double Y { get; }
		public double Z { get; }

		/// <summary>
		/// Any index other than 0 or 1 gives Z in this stub, unlike Revit, which throws for an
		/// index outside 0 to 2.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public double this[int index] => index == 0 ? X : (index == 1 ? Y : Z);

		public static XYZ Zero => new XYZ(0.0, 0.0, 0.0);
		public static XYZ BasisX => new XYZ(1.0, 0.0, 0.0);
		public static XYZ BasisY => new XYZ(0.0, 1.0, 0.0);
		public static XYZ BasisZ => new XYZ(0.0, 0.0, 1.0);

		public XYZ Add(XYZ source) => new XYZ(X + source.X, Y + source.Y, Z + source.Z);
		public XYZ Subtract(XYZ source) => new XYZ(X - source.X, Y - source.Y, Z - source.Z);
		public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);
		public XYZ Divide(double value) => new XYZ(X / value, Y / value, Z / value);
		public XYZ Negate() => new XYZ(-X, -Y, -Z);
		public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;
		public XYZ CrossProduct(XYZ source) => new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);
		public double TripleProduct(XYZ middle, XYZ right) => DotProduct(middle.CrossProduct(right));
		public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);
		public bool IsZeroLength() => GetLength() < Tolerance;

		public XYZ Normalize()
		{
			double length = GetLength();
			return length < Tolerance ? new XYZ(X, Y, Z) : Divide(length);
		}

		public double DistanceTo(XYZ source) => Subtract(source).GetLength();

		public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, 1e-9);

		public bool IsAlmostEqualTo(XYZ source, double tolerance)
		{
			return Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;
		}

		/// <summary>Angle in [0, PI] between the two vectors.</summary>
		public double AngleTo(XYZ source)
		{
			double lengths = GetLength() * source.GetLength();
			if (lengths < Tolerance) return 0.0;
			double cos = Math.Max(-1.0, Math.Min(1.0, DotProduct(source) / lengths));
			return Math.Acos(cos);
		}

		/// <summary>Counterclockwise angle in [0, 2PI) from this vector to the other, both projected on the plane of the normal.</summary>
		public double AngleOnPlaneTo(XYZ right, XYZ normal)
		{
			XYZ n = normal.Normalize();
			XYZ a = Subtract(n.Multiply(DotProduct(n)));
			XYZ b = right.Subtract(n.Multiply(right.DotProduct(n)));
			double angle = Math.Atan2(n.DotProduct(a.CrossProduct(b)), a.DotProduct(b));
			if (angle < 0.0) angle += 2.0 * Math.PI;
			return angle;
		}

		public static XYZ operator +(XYZ left, XYZ right) => left.Add(right);
		public static XYZ operator -(XYZ left, XYZ right) => left.Subtract(right);
		public static XYZ operator -(XYZ source) => source.Negate();
		public static XYZ operator *(XYZ left, double value) => left.Multiply(value);
		public static XYZ operator *(double value, XYZ right) => right.Multiply(value);
		public static XYZ operator /(XYZ left, double value) => left.Divide(value);

		public override string ToString() => string.Format("({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", X, Y, Z);
	}

	public partial class UV
	{
		public UV() { }
		public UV(double u, double v) { U = u; V = v; }
		public double U { get; }
		public double V { get; }
		public static UV Zero => new UV(0.0, 0.0);
		public UV Add(UV source) => new UV(U + source.U, V + source.V);
		public UV Subtract(UV source) => new UV(U - source.U, V - source.V);
		public UV Multiply(double value) => new UV(U * value, V * value);
		public double GetLength() => Math.Sqrt(U * U + V * V);
		public double DistanceTo(UV source) => Subtract(source).GetLength();
		public UV Normalize() { double l = GetLength(); return l < XYZ.Tolerance ? this : new UV(U / l, V / l); }
		public bool IsAlmostEqualTo(UV source) => Math.Abs(U - source.U) <= 1e-9 && Math.Abs(V - source.V) <= 1e-9;
		public static UV operator +(UV left, UV right) => left.Add(right);
		public static UV operator -(UV left, UV right) => left.Subtract(right);
		public static UV operator *(UV left, double value) => left.Multiply(value);
		public static UV operator /(UV left, double value) => left.Multiply(1.0 / value);
		public override string ToString() => string.Format("({0:0.000000000}, {1:0.000000000})", U, V);
	}

	public enum SetComparisonResult
	{
		Disjoint = 4,
		Overlap = 8,
		Subset = 16,
		Superset = 32,
		Equal = 64
	}

	public partial class IntersectionResult
	{
		public IntersectionResult() { }
		public IntersectionResult(XYZ point, double parameter, double distance) { XYZPoint = point; Parameter = parameter; Distance = distance; }
		public XYZ XYZPoint { get; internal set; }
		public UV UVPoint { get; internal set; }
		public double Parameter { get; internal set; }
		public double Distance { get; internal set; }
	}

	public partial class IntersectionResultArray : IEnumerable
	{
		private readonly List<IntersectionResult> items = new List<IntersectionResult>();
		public bool IsEmpty => items.Count == 0;
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public IntersectionResult this[int index] => items[index];
		public IntersectionResult get_Item(int index) => items[index];
		public void Append(IntersectionResult item) => items.Add(item);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
		public IntersectionResultArrayIterator ForwardIterator() => new IntersectionResultArrayIterator(items);
	}

	public partial class IntersectionResultArrayIterator
	{
		private readonly List<IntersectionResult> items;
		private int position = -1;
		internal IntersectionResultArrayIterator(List<IntersectionResult> items) { this.items = items; }
		public bool MoveNext() => ++position < items.Count;
		public object Current => items[position];
		public void Reset() => position = -1;
	}

	public abstract partial class GeometryObject
	{
	}

	public abstract partial class Curve : GeometryObject
	{
		protected XYZ[] ends = new XYZ[2];
		protected bool bound = true;

		public bool IsBound => bound;

		/// <summary>
		/// An unbound curve still answers here with its stored end points, unlike Revit, which
		/// throws for end points of an unbound curve.
		/// </summary>
		public XYZ GetEndPoint(int index) => ends[index];

		public Reference GetEndPointReference(int index) => new Reference(ends[index]);
		public Reference Reference => new Reference(this);

		public abstract double Length { get; }
		public virtual double ApproximateLength => Length;

		public double GetEndParameter(int index) => index == 0 ? StartParameter : EndParameter;
		protected virtual double StartParameter => 0.0;
		protected virtual double EndParameter => Length;

		/// <summary>Point at the given parameter; normalized parameters run 0..1 along the bound curve.</summary>
		public abstract XYZ Evaluate(double parameter, bool normalized);

		public abstract IntersectionResult Project(XYZ point);

		public double Distance(XYZ point) => Project(point).Distance;

		public abstract void MakeUnbound();

		protected abstract XYZ EvaluateRaw(double parameter);

		public abstract Curve Clone();

		public abstract Curve CreateTransformed(Transform transform);

		public abstract IList<XYZ> Tessellate();

		public SetComparisonResult Intersect(Curve curve)
		{
			IntersectionResultArray results;
			return Intersect(curve, out results);
		}

		public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
		{
			resultArray = new IntersectionResultArray();
			// The same curve (either way round) answers Equal, as in Revit.
			IList<XYZ> own = Tessellate(), other = curve.Tessellate();
			if (GetType() == curve.GetType() && own.Count == other.Count
				&& (own.Zip(other, (a, b) => a.IsAlmostEqualTo(b, 1e-9)).All(same => same) || own.Zip(other.Reverse(), (a, b) => a.IsAlmostEqualTo(b, 1e-9)).All(same => same)))
			{
				resultArray = null;
				return SetComparisonResult.Equal;
			}
			List<XYZ> points = GeometryMath.Intersections(this, curve);
			foreach (XYZ point in points)
			{
				resultArray.Append(new IntersectionResult(point, Project(point).Parameter, 0.0));
			}
			if (points.Count == 0)
			{
				resultArray = null;
				return SetComparisonResult.Disjoint;
			}
			return SetComparisonResult.Overlap;
		}
	}

	public partial class Line : Curve
	{
		private XYZ origin;
		private XYZ direction;
		private double start;
		private double end;

		protected Line() { }

		public XYZ Origin => origin;
		public XYZ Direction => direction;

		public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
		{
			if (endpoint1.DistanceTo(endpoint2) < 0.00256)
			{
				throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
			}
			Line line = new Line();
			line.origin = endpoint1;
			line.direction = endpoint2.Subtract(endpoint1).Normalize();
			line.start = 0.0;
			line.end = endpoint1.DistanceTo(endpoint2);
			line.ends[0] = endpoint1;
			line.ends[1] = endpoint2;
			return line;
		}

		public static Line CreateUnbound(XYZ origin, XYZ direction)
		{
			Line line = new Line();
			line.origin = origin;
			line.direction = direction.Normalize();
			line.ends[0] = origin;
			line.ends[1] = origin.Add(line.direction);
			line.start = 0.0;
			line.end = 1.0;
			line.bound = false;
			return line;
		}

		public override double Length => bound ? end - start : double.PositiveInfinity;
		protected override double StartParameter => start;
		protected override double EndParameter => end;

		protected override XYZ EvaluateRaw(double parameter) => origin.Add(direction.Multiply(parameter));

		public override XYZ Evaluate(double parameter, bool normalized)
		{
			return EvaluateRaw(normalized ? start + parameter * (end - start) : parameter);
		}

		public override IntersectionResult Project(XYZ point)
		{
			double t = point.Subtract(origin).DotProduct(direction);
			if (bound) t = Math.Max(start, Math.Min(end, t));
			XYZ onLine = EvaluateRaw(t);
			return new IntersectionResult(onLine, t, onLine.DistanceTo(point));
		}

		public override void MakeUnbound()
		{
			bound = false;
		}

		public override Curve Clone()
		{
			Line line = (Line)MemberwiseClone();
			line.ends = (XYZ[])ends.Clone();
			return line;
		}

		public override Curve CreateTransformed(Transform transform)
		{
			if (!bound) return CreateUnbound(transform.OfPoint(origin), transform.OfVector(direction));
			return CreateBound(transform.OfPoint(ends[0]), transform.OfPoint(ends[1]));
		}

		public override IList<XYZ> Tessellate() => new List<XYZ> { ends[0], ends[1] };
	}

	public partial class Arc : Curve
	{
		private XYZ center;
		private double radius;
		private XYZ xDirection;
		private XYZ yDirection;
		private XYZ normal;
		private double startAngle;
		private double endAngle;

		protected Arc() { }

		public XYZ Center => center;
		public double Radius => radius;
		public XYZ Normal => normal;

		public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
		{
			// Circle through three points.
			XYZ a = end0, b = pointOnArc, c = end1;
			XYZ ab = b.Subtract(a), ac = c.Subtract(a);
			XYZ n = ab.CrossProduct(ac);
			if (n.GetLength() < 1e-12)
			{
				throw new Autodesk.Revit.Exceptions.ArgumentException("The points are collinear.");
			}
			XYZ toCenter = n.CrossProduct(ab).Multiply(ac.DotProduct(ac)).Add(ac.CrossProduct(n).Multiply(ab.DotProduct(ab))).Divide(2.0 * n.DotProduct(n));
			XYZ centerPoint = a.Add(toCenter);
			XYZ normalDirection = n.Normalize();
			XYZ x = end0.Subtract(centerPoint).Normalize();
			XYZ y = normalDirection.CrossProduct(x);
			Arc arc = new Arc
			{
				center = centerPoint,
				radius = toCenter.GetLength(),
				normal = normalDirection,
				xDirection = x,
				yDirection = y,
				startAngle = 0.0
			};
			arc.endAngle = arc.AngleOf(end1);
			arc.ends[0] = end0;
			arc.ends[1] = end1;
			return arc;
		}

		/// <summary>
		/// Radius, angles and axes go unchecked in this stub, and the axes are normalized instead
		/// of refused, unlike Revit, which throws for a radius that is not positive, an end angle
		/// not above the start angle, or axes that are not perpendicular.
		/// </summary>
		public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
		{
			Arc arc = new Arc
			{
				center = center,
				radius = radius,
				xDirection = xAxis.Normalize(),
				yDirection = yAxis.Normalize(),
				startAngle = startAngle,
				endAngle = endAngle
			};
			arc.normal = arc.xDirection.CrossProduct(arc.yDirection).Normalize();
			arc.ends[0] = arc.EvaluateRaw(startAngle);
			arc.ends[1] = arc.EvaluateRaw(endAngle);
			return arc;
		}

		public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
		{
			return Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);
		}

		/// <summary>Angle of the point around the centre, counted from the start angle onwards (in [start, start + 2PI)).</summary>
		private double AngleOf(XYZ point)
		{
			XYZ v = point.Subtract(center);
			double angle = Math.Atan2(v.DotProduct(yDirection), v.DotProduct(xDirection)) - startAngle;
			angle %= 2.0 * Math.PI;
			if (angle < 0.0) angle += 2.0 * Math.PI;
			return startAngle + angle;
		}

		public override double Length => bound ? radius * (endAngle - startAngle) : 2.0 * Math.PI * radius;
		protected override double StartParameter => startAngle;
		protected override double EndParameter => endAngle;

		protected override XYZ EvaluateRaw(double parameter)
		{
			return center.Add(xDirection.Multiply(radius * Math.Cos(parameter))).Add(yDirection.Multiply(radius * Math.Sin(parameter)));
		}

		public override XYZ Evaluate(double parameter, bool normalized)
		{
			return EvaluateRaw(normalized ? startAngle + parameter * (endAngle - startAngle) : parameter);
		}

		public override IntersectionResult Project(XYZ point)
		{
			XYZ v = point.Subtract(center);
			XYZ inPlane = v.Subtract(normal.Multiply(v.DotProduct(normal)));
			double angle = inPlane.IsZeroLength() ? startAngle : AngleOf(center.Add(inPlane));
			if (bound && (angle < startAngle || angle > endAngle))
			{
				double toStart = point.DistanceTo(ends[0]);
				double toEnd = point.DistanceTo(ends[1]);
				angle = toStart <= toEnd ? startAngle : endAngle;
			}
			XYZ onArc = EvaluateRaw(angle);
			return new IntersectionResult(onArc, angle, onArc.DistanceTo(point));
		}

		public override void MakeUnbound()
		{
			bound = false;
		}

		public override Curve Clone()
		{
			Arc arc = (Arc)MemberwiseClone();
			arc.ends = (XYZ[])ends.Clone();
			return arc;
		}

		public override Curve CreateTransformed(Transform transform)
		{
			Arc arc = (Arc)Clone();
			arc.center = transform.OfPoint(center);
			arc.xDirection = transform.OfVector(xDirection);
			arc.yDirection = transform.OfVector(yDirection);
			arc.normal = transform.OfVector(normal);
			arc.ends[0] = transform.OfPoint(ends[0]);
			arc.ends[1] = transform.OfPoint(ends[1]);
			return arc;
		}

		public override IList<XYZ> Tessellate()
		{
			List<XYZ> points = new List<XYZ>();
			double sweep = (bound ? endAngle - startAngle : 2.0 * Math.PI);
			int count = Math.Max(2, (int)Math.Ceiling(sweep / (Math.PI / 36.0)) + 1);
			for (int i = 0; i < count; i++)
			{
				points.Add(EvaluateRaw(startAngle + sweep * i / (count - 1)));
			}
			return points;
		}
	}

	/// <summary>A spline kept as the polyline through its control points: lengths, points and projections are taken on that polyline.</summary>
	public partial class NurbSpline : Curve
	{
		private List<XYZ> controlPoints = new List<XYZ>();

		protected NurbSpline() { }

		public static Curve CreateCurve(IList<XYZ> controlPoints, IList<double> weights) => Create(controlPoints, weights);

		/// <summary>
		/// The weights are ignored here, and the result runs straight through every control point,
		/// unlike a Revit NURBS curve, which uses the weights and in general passes only through
		/// the first and last control points.
		/// </summary>
		internal static NurbSpline Create(IList<XYZ> controlPoints, IList<double> weights)
		{
			NurbSpline spline = new NurbSpline();
			spline.controlPoints = controlPoints.ToList();
			spline.ends[0] = controlPoints.First();
			spline.ends[1] = controlPoints.Last();
			return spline;
		}

		private double PolylineLength()
		{
			double length = 0.0;
			for (int i = 1; i < controlPoints.Count; i++) length += controlPoints[i - 1].DistanceTo(controlPoints[i]);
			return length;
		}

		public override double Length => PolylineLength();

		protected override XYZ EvaluateRaw(double parameter)
		{
			double remaining = parameter;
			for (int i = 1; i < controlPoints.Count; i++)
			{
				double segment = controlPoints[i - 1].DistanceTo(controlPoints[i]);
				if (remaining <= segment || i == controlPoints.Count - 1)
				{
					double t = segment < XYZ.Tolerance ? 0.0 : remaining / segment;
					return controlPoints[i - 1].Add(controlPoints[i].Subtract(controlPoints[i - 1]).Multiply(t));
				}
				remaining -= segment;
			}
			return controlPoints[0];
		}

		public override XYZ Evaluate(double parameter, bool normalized) => EvaluateRaw(normalized ? parameter * PolylineLength() : parameter);

		public override IntersectionResult Project(XYZ point)
		{
			IntersectionResult best = null;
			double offset = 0.0;
			for (int i = 1; i < controlPoints.Count; i++)
			{
				Line segment = Line.CreateBound(controlPoints[i - 1], controlPoints[i]);
				IntersectionResult result = segment.Project(point);
				if (best == null || result.Distance < best.Distance)
				{
					best = new IntersectionResult(result.XYZPoint, offset + result.Parameter, result.Distance);
				}
				offset += segment.Length;
			}
			return best;
		}

		public override void MakeUnbound() { bound = false; }
		public override Curve Clone() { NurbSpline s = (NurbSpline)MemberwiseClone(); s.controlPoints = controlPoints.ToList(); s.ends = (XYZ[])ends.Clone(); return s; }
		public override Curve CreateTransformed(Transform transform) => Create(controlPoints.Select(transform.OfPoint).ToList(), controlPoints.Select(p => 1.0).ToList());
		public override IList<XYZ> Tessellate() => controlPoints.ToList();
	}

	internal static class GeometryMath
	{
		/// <summary>Intersection points of two curves: exact for line-line, sampled for the rest and then brought onto both curves.</summary>
		internal static List<XYZ> Intersections(Curve first, Curve second)
		{
			List<XYZ> points = new List<XYZ>();
			if (first is Line a && second is Line b)
			{
				XYZ point;
				if (LineLine(a, b, out point)) points.Add(point);
				else
				{
					// Collinear overlap: report the shared end points.
					foreach (XYZ end in new[] { a.GetEndPoint(0), a.GetEndPoint(1) })
						if (a.IsBound && b.Distance(end) < 1e-9 && a.Direction.CrossProduct(b.Direction).IsZeroLength()) points.Add(end);
				}
				return points;
			}
			IList<XYZ> polyA = Polyline(first);
			IList<XYZ> polyB = Polyline(second);
			for (int i = 1; i < polyA.Count; i++)
			{
				for (int j = 1; j < polyB.Count; j++)
				{
					if (polyA[i - 1].DistanceTo(polyA[i]) < 1e-9 || polyB[j - 1].DistanceTo(polyB[j]) < 1e-9) continue;
					XYZ point;
					if (LineLine(Line.CreateBound(polyA[i - 1], polyA[i]), Line.CreateBound(polyB[j - 1], polyB[j]), out point)
						&& !points.Any(p => p.IsAlmostEqualTo(point, 1e-6)))
					{
						// Projected onto each curve in turn until it stays (the sampled point lies on a chord).
						XYZ onFirst = first.Project(point).XYZPoint, onSecond = second.Project(onFirst).XYZPoint;
						for (int step = 0; step < 100 && onFirst.DistanceTo(onSecond) > 1e-12; step++)
						{
							onFirst = first.Project(onSecond).XYZPoint;
							onSecond = second.Project(onFirst).XYZPoint;
						}
						points.Add(onFirst.Add(onSecond).Divide(2.0));
					}
				}
			}
			return points;
		}

		private static IList<XYZ> Polyline(Curve curve)
		{
			if (curve is Line line && !line.IsBound)
			{
				return new List<XYZ> { line.Origin.Subtract(line.Direction.Multiply(1e6)), line.Origin.Add(line.Direction.Multiply(1e6)) };
			}
			return curve.Tessellate();
		}

		private static bool LineLine(Line a, Line b, out XYZ point)
		{
			point = null;
			XYZ d1 = a.Direction, d2 = b.Direction;
			XYZ r = b.Origin.Subtract(a.Origin);
			XYZ n = d1.CrossProduct(d2);
			double nn = n.DotProduct(n);
			if (nn < 1e-18) return false;
			double t = r.CrossProduct(d2).DotProduct(n) / nn;
			double s = r.CrossProduct(d1).DotProduct(n) / nn;
			XYZ p1 = a.Origin.Add(d1.Multiply(t));
			XYZ p2 = b.Origin.Add(d2.Multiply(s));
			if (p1.DistanceTo(p2) > 1e-6) return false;
			const double eps = 1e-9;
			if (a.IsBound && (t < a.GetEndParameter(0) - eps || t > a.GetEndParameter(1) + eps)) return false;
			if (b.IsBound && (s < b.GetEndParameter(0) - eps || s > b.GetEndParameter(1) + eps)) return false;
			point = p1;
			return true;
		}
	}

	public partial class Transform
	{
		public Transform(Transform source)
		{
			Origin = source.Origin;
			BasisX = source.BasisX;
			BasisY = source.BasisY;
			BasisZ = source.BasisZ;
		}

		private Transform() { }

		public XYZ Origin { get; set; } = XYZ.Zero;
		public XYZ BasisX { get; set; } = XYZ.BasisX;
		public XYZ BasisY { get; set; } = XYZ.BasisY;
		public XYZ BasisZ { get; set; } = XYZ.BasisZ;

		public static Transform Identity => new Transform();

		public bool IsIdentity => Origin.IsZeroLength() && BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

		public double Determinant => BasisX.TripleProduct(BasisY, BasisZ);

		public static Transform CreateTranslation(XYZ vector)
		{
			Transform transform = new Transform();
			transform.Origin = vector;
			return transform;
		}

		public static Transform CreateRotation(XYZ axis, double angle)
		{
			return CreateRotationAtPoint(axis, angle, XYZ.Zero);
		}

		public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
		{
			XYZ k = axis.Normalize();
			Func<XYZ, XYZ> rotate = v => v.Multiply(Math.Cos(angle)).Add(k.CrossProduct(v).Multiply(Math.Sin(angle))).Add(k.Multiply(k.DotProduct(v) * (1.0 - Math.Cos(angle))));
			Transform transform = new Transform();
			transform.BasisX = rotate(XYZ.BasisX);
			transform.BasisY = rotate(XYZ.BasisY);
			transform.BasisZ = rotate(XYZ.BasisZ);
			transform.Origin = origin.Subtract(transform.OfVector(origin));
			return transform;
		}

		public static Transform CreateReflection(Plane plane)
		{
			XYZ n = plane.Normal.Normalize();
			Func<XYZ, XYZ> reflect = v => v.Subtract(n.Multiply(2.0 * v.DotProduct(n)));
			Transform transform = new Transform();
			transform.BasisX = reflect(XYZ.BasisX);
			transform.BasisY = reflect(XYZ.BasisY);
			transform.BasisZ = reflect(XYZ.BasisZ);
			transform.Origin = n.Multiply(2.0 * plane.Origin.DotProduct(n));
			return transform;
		}

		public XYZ get_Basis(int index) => index == 0 ? BasisX : (index == 1 ? BasisY : BasisZ);

		public XYZ OfVector(XYZ vector) => BasisX.Multiply(vector.X).Add(BasisY.Multiply(vector.Y)).Add(BasisZ.Multiply(vector.Z));

		public XYZ OfPoint(XYZ point) => Origin.Add(OfVector(point));

		public Transform Multiply(Transform right)
		{
			Transform result = new Transform();
			result.BasisX = OfVector(right.BasisX);
			result.BasisY = OfVector(right.BasisY);
			result.BasisZ = OfVector(right.BasisZ);
			result.Origin = OfPoint(right.Origin);
			return result;
		}

		public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

		public Transform Inverse
		{
			get
			{
				// Inverse of the 3x3 basis matrix (columns BasisX, BasisY, BasisZ) by cofactors.
				double det = Determinant;
				XYZ r0 = BasisY.CrossProduct(BasisZ).Divide(det);
				XYZ r1 = BasisZ.CrossProduct(BasisX).Divide(det);
				XYZ r2 = BasisX.CrossProduct(BasisY).Divide(det);
				Transform result = new Transform();
				result.BasisX = new XYZ(r0.X, r1.X, r2.X);
				result.BasisY = new XYZ(r0.Y, r1.Y, r2.Y);
				result.BasisZ = new XYZ(r0.Z, r1.Z, r2.Z);
				result.Origin = result.OfVector(Origin).Negate();
				return result;
			}
		}
	}

	public partial class Plane : GeometryObject
	{
		public Plane(XYZ normal, XYZ origin)
		{
			SetFrame(origin, normal);
		}

		public Plane(XYZ xVec, XYZ yVec, XYZ origin)
		{
			Origin = origin;
			XVec = xVec.Normalize();
			YVec = yVec.Normalize();
			Normal = XVec.CrossProduct(YVec).Normalize();
		}

		private Plane() { }

		public XYZ Origin { get; private set; }
		public XYZ Normal { get; private set; }
		public XYZ XVec { get; private set; }
		public XYZ YVec { get; private set; }

		private void SetFrame(XYZ origin, XYZ normal)
		{
			Origin = origin;
			Normal = normal.Normalize();
			XYZ helper = Math.Abs(Normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
			XVec = Math.Abs(Normal.Z) > 0.9999999 ? (Normal.Z > 0 ? XYZ.BasisX : XYZ.BasisX.Negate()) : helper.CrossProduct(Normal).Normalize();
			YVec = Normal.CrossProduct(XVec).Normalize();
		}

		public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
		{
			Plane plane = new Plane();
			plane.SetFrame(origin, normal);
			return plane;
		}

		public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
		{
			return new Plane(basisX, basisY, origin);
		}

		public void Project(XYZ point, out UV uv, out double distance)
		{
			XYZ v = point.Subtract(Origin);
			uv = new UV(v.DotProduct(XVec), v.DotProduct(YVec));
			distance = Math.Abs(v.DotProduct(Normal));
		}
	}

	public partial class BoundingBoxXYZ
	{
		public XYZ Min { get; set; } = XYZ.Zero;
		public XYZ Max { get; set; } = XYZ.Zero;
		public Transform Transform { get; set; } = Transform.Identity;
	}

	public partial class Outline
	{
		public Outline(XYZ minimumPoint, XYZ maximumPoint)
		{
			MinimumPoint = minimumPoint;
			MaximumPoint = maximumPoint;
		}

		public XYZ MinimumPoint { get; set; }
		public XYZ MaximumPoint { get; set; }

		/// <summary>Grows the outline to take in the point.</summary>
		public void AddPoint(XYZ point)
		{
			MinimumPoint = new XYZ(Math.Min(MinimumPoint.X, point.X), Math.Min(MinimumPoint.Y, point.Y), Math.Min(MinimumPoint.Z, point.Z));
			MaximumPoint = new XYZ(Math.Max(MaximumPoint.X, point.X), Math.Max(MaximumPoint.Y, point.Y), Math.Max(MaximumPoint.Z, point.Z));
		}

		public bool Contains(XYZ point, double tolerance)
		{
			return point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance && point.Y >= MinimumPoint.Y - tolerance
				&& point.Y <= MaximumPoint.Y + tolerance && point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;
		}

		public bool Intersects(Outline outline, double tolerance)
		{
			return MinimumPoint.X <= outline.MaximumPoint.X + tolerance && MaximumPoint.X >= outline.MinimumPoint.X - tolerance
				&& MinimumPoint.Y <= outline.MaximumPoint.Y + tolerance && MaximumPoint.Y >= outline.MinimumPoint.Y - tolerance
				&& MinimumPoint.Z <= outline.MaximumPoint.Z + tolerance && MaximumPoint.Z >= outline.MinimumPoint.Z - tolerance;
		}
	}

	public partial class CurveLoop : IEnumerable<Curve>
	{
		private readonly List<Curve> curves = new List<Curve>();

		public static CurveLoop Create(IList<Curve> curves)
		{
			CurveLoop loop = new CurveLoop();
			foreach (Curve curve in curves) loop.Append(curve);
			return loop;
		}

		/// <summary>
		/// The curve is added without checking that it starts where the previous one ends, unlike
		/// Revit, whose CurveLoop throws for a curve that is not contiguous with the loop.
		/// </summary>
		public void Append(Curve curve) => curves.Add(curve);
		public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => curves.GetEnumerator();
	}

	public partial class CurveArray : IEnumerable
	{
		private readonly List<Curve> items = new List<Curve>();
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Curve this[int index] { get => items[index]; set => items[index] = value; }
		public Curve get_Item(int index) => items[index];
		public int Size => items.Count;
		public bool IsEmpty => items.Count == 0;
		public void Append(Curve curve) => items.Add(curve);
		public void Insert(Curve curve, int index) => items.Insert(index, curve);
		public void Clear() => items.Clear();
		public IEnumerator GetEnumerator() => items.GetEnumerator();
		public CurveArrayIterator ForwardIterator() => new CurveArrayIterator(items);
	}

	public partial class CurveArrayIterator
	{
		private readonly List<Curve> items;
		private int position = -1;
		internal CurveArrayIterator(List<Curve> items) { this.items = items; }
		public bool MoveNext() => ++position < items.Count;
		public object Current => items[position];
		public void Reset() => position = -1;
	}

	public partial class Rectangle
	{
		public Rectangle() { }
		public Rectangle(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
	}
}
