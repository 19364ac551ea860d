/*
 * Describes a planar edge by a start point, an end point and a bulge: a bulge of zero means a
 * straight segment and any other value means an arc. Normal and ConvertToCurve use +Z for a
 * positive bulge and -Z for a negative one. An edge can be built from a Revit Line or Arc or
 * copied from another edge, and it can be transformed, reversed, offset, measured and turned back
 * into a Revit Curve. Center, Radius, IsArc and Normal are worked out from the three fields on
 * every read, so changing StartPoint, EndPoint or Bulge changes them too. Methods whose names end
 * in To return a new edge, and those ending in Self change this one.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit.RevitExtension;
using VelbeNex.XYZUtility;
using System.Runtime.CompilerServices;

namespace NorvaDor
{
	public class EdgeInfo
	{
		private XYZ _StartPoint;

		private XYZ _EndPoint;

		/// <summary>
		/// The value is compared with zero through Geometry.IsEqual, so a bulge within that
		/// tolerance of zero counts as a straight edge.
		/// </summary>
		private double _Bulge;

		public XYZ StartPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _StartPoint;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_StartPoint = value;
			}
		}

		public XYZ EndPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _EndPoint;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_EndPoint = value;
			}
		}

		public double Bulge
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Bulge;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_Bulge = value;
			}
		}

		public bool IsArc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return !Geometry.IsEqual(_Bulge, 0.0);
			}
		}

		public XYZ Center
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// A straight edge has no center and returns null.
				if (Geometry.IsEqual(_Bulge, 0.0))
				{
					return null;
				}
				XYZ center = null;
				Geometry.GetCenterWithBulge(_StartPoint, _EndPoint, _Bulge, ref center);
				return center;
			}
		}

		/// <summary>
		/// Compares the raw 3D points, whereas ConvertToCurve compares their 2D projections.
		/// </summary>
		public bool IsPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return StartPoint.IsAlmostEqualTo(EndPoint);
			}
		}

		/// <summary>
		/// Measures to Center, which is null for a straight edge, so read Radius only when IsArc is
		/// true.
		/// </summary>
		public double Radius
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return StartPoint.DistanceTo(Center);
			}
		}

		public XYZ Normal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				XYZ xYZ = null;
				// An arc gives its plane normal; a straight edge gives its unit direction from
				// start to end.
				if (IsArc)
				{
					xYZ = XYZ.BasisZ;
					if (Geometry.LessThan(Bulge, 0.0))
					{
						xYZ = -xYZ;
					}
				}
				else
				{
					xYZ = (EndPoint - StartPoint).Normalize();
				}
				return xYZ;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsNull()
		{
			// An edge built from a curve that is neither a Line nor an Arc has both points left
			// null and lands here.
			if (_StartPoint == null || _EndPoint == null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Copies the field references, so both edges share the same XYZ objects.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EdgeInfo(EdgeInfo rhs)
		{
			_StartPoint = rhs._StartPoint;
			_EndPoint = rhs._EndPoint;
			_Bulge = rhs._Bulge;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EdgeInfo(XYZ startPoint, XYZ endPoint, double bulge)
		{
			_StartPoint = startPoint;
			_EndPoint = endPoint;
			_Bulge = bulge;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EdgeInfo(Curve curve)
		{
			// The test uses the exact runtime type, so any other curve type leaves both points
			// null and IsNull reports true.
			if (curve.GetType() == typeof(Line))
			{
				_StartPoint = curve.GetEndPoint(0);
				_EndPoint = curve.GetEndPoint(1);
				_Bulge = 0.0;
			}
			else if (curve.GetType() == typeof(Arc))
			{
				Arc arc = curve as Arc;
				_StartPoint = curve.GetEndPoint(0);
				_EndPoint = curve.GetEndPoint(1);
				// When the arc's normal is not +Z, the ends are taken in reverse order, and the
				// bulge is then worked out from the swapped ends and the arc's center.
				if (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ))
				{
					_StartPoint = curve.GetEndPoint(1);
					_EndPoint = curve.GetEndPoint(0);
				}
				_Bulge = Geometry.GetBulge(_StartPoint, _EndPoint, arc.Center, true);
			}
		}

		/// <summary>
		/// Only the endpoints go through the matrix; the bulge is carried over unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EdgeInfo TransformTo(Transform matrix)
		{
			XYZ startPoint = Geometry.TransformPoint(StartPoint, matrix);
			XYZ endPoint = Geometry.TransformPoint(EndPoint, matrix);
			return new EdgeInfo(startPoint, endPoint, _Bulge);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TransformSelf(Transform matrix)
		{
			_StartPoint = Geometry.TransformPoint(StartPoint, matrix);
			_EndPoint = Geometry.TransformPoint(EndPoint, matrix);
		}

		/// <summary>
		/// Swapping the ends and negating the bulge describes the same arc traced from the other
		/// end.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EdgeInfo ReverseTo()
		{
			return new EdgeInfo(EndPoint, StartPoint, 0.0 - Bulge);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReverseSelf()
		{
			XYZ startPoint = StartPoint;
			StartPoint = EndPoint;
			EndPoint = startPoint;
			Bulge = 0.0 - Bulge;
		}

		/// <summary>
		/// Works on XY projections and returns null for an edge with a null point, or when the
		/// projected ends coincide, instead of building a degenerate curve.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Curve ConvertToCurve()
		{
			Curve result = null;
			if (IsNull())
			{
				return result;
			}
			XYZ p = Get2DXYZ(StartPoint);
			XYZ p2 = Get2DXYZ(EndPoint);
			if (p.IsAlmostEqualTo(p2))
			{
				return result;
			}
			if (IsArc)
			{
				XYZ center = null; double radius = 0.0, startAngle = 0.0, endAngle = 0.0; Geometry.GetArcInfoWithBulge(p, p2, Bulge, ref center, ref radius, ref startAngle, ref endAngle);
				// Arc.Create needs a third point on the arc. The start vector from the center is
				// turned by half the sweep about the bulge-signed axis, which gives the arc's
				// midpoint; for example, a 90° sweep turns it by 45°.
				double val = Geometry.BetweenTheAngles(startAngle, endAngle, true) / 2.0;
				XYZ basisZ = XYZ.BasisZ;
				if (Geometry.LessThan(Bulge, 0.0))
				{
					basisZ = -basisZ;
				}
				XYZ p3 = p - center;
				XYZ point = center + Geometry.RotateTo(p3, val, basisZ);
				return Arc.Create(p, p2, point);
			}
			return p.HYGetBound(p2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double Length()
		{
			// Arc length is the sweep times the radius. The sweep is measured from the start angle
			// to the end angle, or from end to start when the bulge is negative; for example, a
			// sweep of π/2 with radius 2 gives π.
			if (IsArc)
			{
				XYZ center = null; Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
				double radius = center.DistanceTo(StartPoint);
				double angle = Geometry.getAngle(center, StartPoint);
				double angle2 = Geometry.getAngle(center, EndPoint);
				double sweepAngle = Geometry.BetweenTheAngles(angle, angle2, true);
				if (Geometry.LessThan(Bulge, 0.0))
				{
					sweepAngle = Geometry.BetweenTheAngles(angle2, angle, true);
				}
				return sweepAngle * radius;
			}
			return StartPoint.DistanceTo(EndPoint);
		}

		/// <summary>
		/// Does the same work as Length, with pt in place of the end point. pt is not projected
		/// onto the edge, so for an arc only its angle about the center counts, and for a straight
		/// edge the result is the straight-line distance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public double DistanceToStart(XYZ pt)
		{
			if (IsArc)
			{
				XYZ center = null; Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
				double radius = center.DistanceTo(StartPoint);
				double angle = Geometry.getAngle(center, StartPoint);
				double angle2 = Geometry.getAngle(center, pt);
				double sweepAngle = Geometry.BetweenTheAngles(angle, angle2, true);
				if (Geometry.LessThan(Bulge, 0.0))
				{
					sweepAngle = Geometry.BetweenTheAngles(angle2, angle, true);
				}
				return sweepAngle * radius;
			}
			return StartPoint.DistanceTo(pt);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected static XYZ Get2DXYZ(XYZ point3d)
		{
			return XYZUtilityMethod.Get2DXYZ(point3d);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static EdgeInfo Offset(EdgeInfo edgeInfo, double offset)
		{
			XYZ startPoint = edgeInfo.StartPoint;
			XYZ endPoint = edgeInfo.EndPoint;
			if (edgeInfo.IsArc)
			{
				// Arcs are offset radially to the left of their run, as straight edges are: a positive
				// offset shrinks a positive bulge's radius and enlarges a negative one's.
				XYZ center = edgeInfo.Center;
				double newRadius = edgeInfo.Radius + (Geometry.LessThan(edgeInfo.Bulge, 0.0) ? offset : -offset);
				// Each endpoint keeps its angle about the unchanged center and moves out to the
				// new radius, so the sweep stays the same and the bulge is reused as it is.
				XYZ vector = (startPoint - center).Normalize() * newRadius;
				XYZ vector2 = (endPoint - center).Normalize() * newRadius;
				XYZ startPoint2 = center + vector;
				XYZ endPoint2 = center + vector2;
				return new EdgeInfo(startPoint2, endPoint2, edgeInfo.Bulge);
			}
			// The unit direction is turned a quarter turn about +Z and scaled by offset, so a
			// negative offset moves the edge the other way. Both ends move by the same vector,
			// which keeps the length and direction.
			XYZ vector3 = Geometry.RotateTo((endPoint - startPoint).Normalize(), System.Math.PI / 2.0, XYZ.BasisZ) * offset;
			XYZ startPoint3 = startPoint + vector3;
			XYZ endPoint3 = endPoint + vector3;
			return new EdgeInfo(startPoint3, endPoint3, 0.0);
		}
	}
}
