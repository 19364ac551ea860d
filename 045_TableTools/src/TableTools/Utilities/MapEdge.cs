/*
 * Models one edge of a planar map as a centreline from a start point to an end point, straight
 * when the bulge is zero and an arc otherwise. Four offset corner points, two on the positive side
 * and two on the negative side, give the edge its width. The static NewEdge factories build those
 * corners from half-widths, while the constructors take them ready-made. Most instance methods
 * take a node position, use GetNodeLocation to find whether that node is at the start or the end,
 * and answer as if the edge were walked away from it. When the node is at the end, start and end
 * swap and so do the two sides. AngleComparer orders edges around a node with GetAngle, GetWinding
 * and Radius.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Utilities
{
	public class MapEdge
	{
		public ElementId ComponentId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.componentId;
			}
		}

		public bool IsPositiveDirection
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isPositiveDirection;
			}
		}

		public bool IsArcEdge
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// A bulge within Geometry.IsEqual's tolerance of zero counts as straight; Center,
				// Radius and CurBulge use the same zero test.
				return !Geometry.IsEqual(this.bulge, 0.0);
			}
		}

		public XYZ StartPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.startPoint;
			}
		}

		public XYZ EndPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.endPoint;
			}
		}

		public XYZ PositiveStartPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.positiveStartPoint;
			}
		}

		public XYZ PositiveEndPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.positiveEndPoint;
			}
		}

		public XYZ NegativeStartPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.negativeStartPoint;
			}
		}

		public XYZ NegativeEndPoint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.negativeEndPoint;
			}
		}

		public double Bulge
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.bulge;
			}
		}

		/// <summary>
		/// Derives the width from the stored corners instead of storing it, and reads only the
		/// start corner. For an arc it is the corner's distance from the centre minus Radius; for a
		/// line it is the corner's perpendicular distance to its foot on the centreline. Example:
		/// an arc built by NewEdge with radius 10 and posiHalfWidth 2 has its corner 12 from the
		/// centre, giving 2.
		/// </summary>
		public double PositiveHalfWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				double result = 0.0;
				if (this.IsArcEdge)
				{
					XYZ center = null;
					Geometry.GetCenterWithBulge(this.startPoint, this.endPoint, this.bulge, ref center);
					result = this.positiveStartPoint.DistanceTo(center) - this.Radius;
				}
				else
				{
					result = Geometry.CalculateFootPoint(this.startPoint, this.endPoint, this.positiveStartPoint).DistanceTo(this.positiveStartPoint);
				}
				return result;
			}
		}

		/// <summary>
		/// Mirror of PositiveHalfWidth measured inward for arcs: Radius minus the negative start
		/// corner's distance to the centre. Example: radius 10 and negaHalfWidth 1 put the corner
		/// at 9, giving 1.
		/// </summary>
		public double NegativeHalfWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				double result = 0.0;
				if (this.IsArcEdge)
				{
					XYZ center = null;
					Geometry.GetCenterWithBulge(this.startPoint, this.endPoint, this.bulge, ref center);
					result = this.Radius - this.negativeStartPoint.DistanceTo(center);
				}
				else
				{
					result = Geometry.CalculateFootPoint(this.startPoint, this.endPoint, this.negativeStartPoint).DistanceTo(this.negativeStartPoint);
				}
				return result;
			}
		}

		/// <summary>
		/// Recomputed from start, end and bulge on every call; null for a straight edge.
		/// </summary>
		public XYZ Center
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (Geometry.IsEqual(this.bulge, 0.0))
				{
					return null;
				}
				XYZ result = null;
				Geometry.GetCenterWithBulge(this.startPoint, this.endPoint, this.bulge, ref result);
				return result;
			}
		}

		/// <summary>
		/// Straight edges report double.MaxValue. Two straight edges that tie on angle and winding
		/// in AngleComparer therefore tie on radius and compare as equal.
		/// </summary>
		public double Radius
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (Geometry.IsEqual(this.bulge, 0.0))
				{
					return double.MaxValue;
				}
				double result = 0.0;
				Geometry.GetRadiusWithBulge(this.startPoint, this.endPoint, this.bulge, ref result);
				return result;
			}
		}

		/// <summary>
		/// Edges from the same component never count as the same edge. Otherwise two edges match if
		/// their ends agree in the same order with equal bulge, or in reversed order with negated
		/// bulge, because walking an arc backwards flips its bulge sign. Points use a tolerance of
		/// 0.0001.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool SameAs(MapEdge rhs)
		{
			if (this.ComponentId.IntegerValue.CompareTo(rhs.ComponentId.IntegerValue) == 0)
			{
				return false;
			}
			if (this.startPoint.IsAlmostEqualTo(rhs.startPoint, 0.0001) && this.endPoint.IsAlmostEqualTo(rhs.endPoint, 0.0001) && Geometry.IsEqual(this.bulge, rhs.bulge))
			{
				return true;
			}
			return this.startPoint.IsAlmostEqualTo(rhs.endPoint, 0.0001) && this.endPoint.IsAlmostEqualTo(rhs.startPoint, 0.0001) && Geometry.IsEqual(-this.bulge, rhs.bulge);
		}

		/// <summary>
		/// Picks the endpoint nearer to the given point. When both distances are equal within
		/// Geometry's tolerance, for example for a point on the perpendicular bisector of the
		/// chord, the result is _Overlap. The callers then return null, false or 0, or leave state
		/// unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private MapEdge.NodeLocation GetNodeLocation(XYZ a)
		{
			double startDistance = this.startPoint.DistanceTo(a);
			double endDistance = this.endPoint.DistanceTo(a);
			if (Geometry.LessThan(startDistance, endDistance))
			{
				return MapEdge.NodeLocation._Start;
			}
			if (Geometry.GreaterThan(startDistance, endDistance))
			{
				return MapEdge.NodeLocation._End;
			}
			return MapEdge.NodeLocation._Overlap;
		}

		/// <summary>
		/// Yields the direction in which the edge leaves the node. For a line this is the angle
		/// from the node's end toward the other end. For an arc it is the angle of the radius
		/// vector at that end, turned a quarter turn to become tangent; the sign of the bulge picks
		/// which way it turns. On _Overlap it returns false and leaves curAngle untouched.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetAngle(XYZ ptCurNodePos, ref double curAngle)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				if (!this.IsArcEdge)
				{
					curAngle = Geometry.getAngle(this.startPoint, this.endPoint);
				}
				else if (Geometry.LessThan(this.bulge, 0.0))
				{
					XYZ center = new XYZ(0.0, 0.0, 0.0);
					Geometry.GetCenterWithBulge(this.startPoint, this.endPoint, this.bulge, ref center);
					curAngle = Geometry.getAngle(center, this.startPoint);
					// Negative bulge leaving from the start: the radius angle minus π/2. For
					// example, a radius angle of π/2 becomes 0 before formatAngle.
					curAngle = Geometry.formatAngle(curAngle - Math.PI / 2);
				}
				else
				{
					XYZ center = new XYZ(0.0, 0.0, 0.0);
					Geometry.GetCenterWithBulge(this.startPoint, this.endPoint, this.bulge, ref center);
					curAngle = Geometry.getAngle(center, this.startPoint);
					curAngle = Geometry.formatAngle(curAngle + Math.PI / 2);
				}
				return true;
			}
			// Leaving from the end walks the arc the other way, so each bulge sign uses the
			// opposite quarter turn from the start case.
			if (location == MapEdge.NodeLocation._End)
			{
				if (!this.IsArcEdge)
				{
					curAngle = Geometry.getAngle(this.endPoint, this.startPoint);
				}
				else if (Geometry.LessThan(this.bulge, 0.0))
				{
					XYZ center = new XYZ(0.0, 0.0, 0.0);
					Geometry.GetCenterWithBulge(this.startPoint, this.endPoint, this.bulge, ref center);
					curAngle = Geometry.getAngle(center, this.endPoint);
					curAngle = Geometry.formatAngle(curAngle + Math.PI / 2);
				}
				else
				{
					XYZ center = new XYZ(0.0, 0.0, 0.0);
					Geometry.GetCenterWithBulge(this.startPoint, this.endPoint, this.bulge, ref center);
					curAngle = Geometry.getAngle(center, this.endPoint);
					curAngle = Geometry.formatAngle(curAngle - Math.PI / 2);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// From the start, the winding is 0 for a line, 1 for a positive bulge and -1 for a
		/// negative bulge. From the end, the two arc values swap. AngleComparer uses this to break
		/// angle ties.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetWinding(XYZ ptCurNodePos, ref int winding)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				winding = 1;
				if (!this.IsArcEdge)
				{
					winding = 0;
				}
				// These checks run after the default of 1 and override it.
				if (Geometry.LessThan(this.bulge, 0.0))
				{
					winding = -1;
				}
				return true;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				// The default flips to -1 because the arc is walked backwards from this end.
				winding = -1;
				if (!this.IsArcEdge)
				{
					winding = 0;
				}
				if (Geometry.LessThan(this.bulge, 0.0))
				{
					winding = 1;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Marks whether the edge is walked forward from this node; on _Overlap the flag keeps its
		/// previous value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetIsPositiveDirection(XYZ ptCurNodePos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				this.isPositiveDirection = true;
				return;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				this.isPositiveDirection = false;
			}
		}

		/// <summary>
		/// CurStartPoint and CurEndPoint return the edge's ends in walking order from the node: the
		/// stored order from the start, and swapped from the end.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public XYZ CurStartPoint(XYZ ptCurNodePos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				return this.startPoint;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				return this.endPoint;
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public XYZ CurEndPoint(XYZ ptCurNodePos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				return this.endPoint;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				return this.startPoint;
			}
			return null;
		}

		/// <summary>
		/// Straight edges return 0 before the location test. Walking from the end negates the
		/// bulge, which matches the reversed-order rule in SameAs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public double CurBulge(XYZ ptCurNodePos)
		{
			double result = 0.0;
			if (!this.IsArcEdge)
			{
				return result;
			}
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				result = this.bulge;
			}
			else if (location == MapEdge.NodeLocation._End)
			{
				result = -this.bulge;
			}
			return result;
		}

		/// <summary>
		/// Walking from the end mirrors the sides as well as the ends. Seen from the end, the
		/// positive start corner is therefore the stored negative end corner.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public XYZ CurPositiveStartPoint(XYZ ptCurNodePos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				return this.positiveStartPoint;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				return this.negativeEndPoint;
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public XYZ CurPositiveEndPoint(XYZ ptCurNodePos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				return this.positiveEndPoint;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				return this.negativeStartPoint;
			}
			return null;
		}

		/// <summary>
		/// Writes to the same stored field that CurPositiveStartPoint reads for this node, so a get
		/// after this set returns ptNewPos. On _Overlap nothing is written and it returns false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool SetCurPositiveStartPoint(XYZ ptCurNodePos, XYZ ptNewPos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				this.positiveStartPoint = ptNewPos;
				return true;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				this.negativeEndPoint = ptNewPos;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Stores into the field that CurPositiveEndPoint reads for this node: positiveEndPoint
		/// from the start, negativeStartPoint from the end.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool SetCurPositiveEndPoint(XYZ ptCurNodePos, XYZ ptNewPos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				this.positiveEndPoint = ptNewPos;
				return true;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				this.negativeStartPoint = ptNewPos;
				return true;
			}
			return false;
		}

		/// <summary>
		/// From the end, the negative side seen while walking is the stored positive side, read in
		/// reversed order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public XYZ CurNegativeStartPoint(XYZ ptCurNodePos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				return this.negativeStartPoint;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				return this.positiveEndPoint;
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public XYZ CurNegativeEndPoint(XYZ ptCurNodePos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				return this.negativeEndPoint;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				return this.positiveStartPoint;
			}
			return null;
		}

		/// <summary>
		/// Paired with CurNegativeStartPoint in the same way the positive setters pair with their
		/// getters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool SetCurNegativeStartPoint(XYZ ptCurNodePos, XYZ ptNewPos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				this.negativeStartPoint = ptNewPos;
				return true;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				this.positiveEndPoint = ptNewPos;
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool SetCurNegativeEndPoint(XYZ ptCurNodePos, XYZ ptNewPos)
		{
			MapEdge.NodeLocation location = this.GetNodeLocation(ptCurNodePos);
			if (location == MapEdge.NodeLocation._Start)
			{
				this.negativeEndPoint = ptNewPos;
				return true;
			}
			if (location == MapEdge.NodeLocation._End)
			{
				this.positiveStartPoint = ptNewPos;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Copies field references: rhs and the copy share the same XYZ points and ElementId.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MapEdge(MapEdge rhs)
		{
			this.isPositiveDirection = true;
			this.componentId = rhs.componentId;
			this.startPoint = rhs.startPoint;
			this.endPoint = rhs.endPoint;
			this.bulge = rhs.bulge;
			this.positiveStartPoint = rhs.positiveStartPoint;
			this.positiveEndPoint = rhs.positiveEndPoint;
			this.negativeStartPoint = rhs.negativeStartPoint;
			this.negativeEndPoint = rhs.negativeEndPoint;
			this.isPositiveDirection = rhs.isPositiveDirection;
		}

		/// <summary>
		/// Stores the corners exactly as given; nothing checks that they fit the centreline or the
		/// bulge.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MapEdge(ElementId componentId, XYZ ptStart, XYZ ptEnd, double bulge, XYZ ptPositiveStart, XYZ ptPositiveEnd, XYZ ptNegativeStart, XYZ ptNegativeEnd, bool positiveDirection)
		{
			this.isPositiveDirection = true;
			this.componentId = componentId;
			this.startPoint = ptStart;
			this.endPoint = ptEnd;
			this.bulge = bulge;
			this.positiveStartPoint = ptPositiveStart;
			this.positiveEndPoint = ptPositiveEnd;
			this.negativeStartPoint = ptNegativeStart;
			this.negativeEndPoint = ptNegativeEnd;
			this.isPositiveDirection = positiveDirection;
		}

		/// <summary>
		/// Builds a straight edge with bulge 0. The unit direction is rotated by -π/2 about Z; the
		/// corners are offset along it by posiHalfWidth on the positive side and the opposite way
		/// by negaHalfWidth on the negative side. Example: half-widths 2 and 1 put the positive
		/// corners 2 from the centreline and the negative corners 1 away, which PositiveHalfWidth
		/// and NegativeHalfWidth read back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MapEdge NewEdge(ElementId id, XYZ ptStart, XYZ ptEnd, double posiHalfWidth, double negaHalfWidth)
		{
			XYZ direction = (ptEnd - ptStart).Normalize();
			XYZ positiveOffset = Geometry.RotateTo(direction, -Math.PI / 2, XYZ.BasisZ);
			XYZ negativeOffset = positiveOffset.Negate();
			positiveOffset *= posiHalfWidth;
			negativeOffset *= negaHalfWidth;
			XYZ ptPositiveStart = ptStart + positiveOffset;
			XYZ ptPositiveEnd = ptEnd + positiveOffset;
			XYZ ptNegativeStart = ptStart + negativeOffset;
			XYZ ptNegativeEnd = ptEnd + negativeOffset;
			return new MapEdge(id, ptStart, ptEnd, 0.0, ptPositiveStart, ptPositiveEnd, ptNegativeStart, ptNegativeEnd, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MapEdge NewEdge(ElementId id, XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ normal, double posiHalfWidth, double negaHalfWidth)
		{
			// For a normal that is not +Z, the ends are swapped before the bulge is computed, so
			// the arc is stored as if seen from +Z.
			if (!normal.IsAlmostEqualTo(XYZ.BasisZ, 0.0001))
			{
				XYZ xyz = ptStart;
				ptStart = ptEnd;
				ptEnd = xyz;
			}
			double bulge = Geometry.GetBulge(ptStart, ptEnd, ptCenter, true);
			double radius = ptCenter.DistanceTo(ptStart);
			// Corners lie on the radial lines through each end: the positive ones at radius plus
			// posiHalfWidth, the negative ones at radius minus negaHalfWidth. Example: radius 10
			// with half-widths 2 and 1 gives corner radii 12 and 9.
			XYZ positiveStartOffset = (ptStart - ptCenter).Normalize() * (radius + posiHalfWidth);
			XYZ positiveEndOffset = (ptEnd - ptCenter).Normalize() * (radius + posiHalfWidth);
			XYZ negativeStartOffset = (ptStart - ptCenter).Normalize() * (radius - negaHalfWidth);
			XYZ negativeEndOffset = (ptEnd - ptCenter).Normalize() * (radius - negaHalfWidth);
			XYZ ptPositiveStart = ptCenter + positiveStartOffset;
			XYZ ptPositiveEnd = ptCenter + positiveEndOffset;
			XYZ ptNegativeStart = ptCenter + negativeStartOffset;
			XYZ ptNegativeEnd = ptCenter + negativeEndOffset;
			return new MapEdge(id, ptStart, ptEnd, bulge, ptPositiveStart, ptPositiveEnd, ptNegativeStart, ptNegativeEnd, true);
		}

		private ElementId componentId;

		private XYZ startPoint;

		private XYZ endPoint;

		/// <summary>
		/// Zero for a straight edge. Its sign sets the turn direction of the arc and is negated
		/// when the edge is walked from its end.
		/// </summary>
		private double bulge;

		/// <summary>
		/// The four corner fields are kept relative to the stored start-to-end direction; the Cur
		/// accessors remap them when the edge is walked from its end.
		/// </summary>
		private XYZ positiveStartPoint;

		private XYZ positiveEndPoint;

		private XYZ negativeStartPoint;

		private XYZ negativeEndPoint;

		private bool isPositiveDirection;

		private enum NodeLocation
		{
			_Start,
			_End,
			_Overlap
		}
	}
}
