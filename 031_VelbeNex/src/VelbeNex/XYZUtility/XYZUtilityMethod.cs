/*
 * Extension and static helpers for Revit XYZ points and vectors: component replacement,
 * tolerance-based equality and direction tests, feet of perpendiculars, arc midpoints, side and
 * quadrant tests, point-in-polygon classification, string conversion and rotation. Most
 * comparisons go through MathUtility, using either its default tolerance or the constants declared
 * here. Point transforms delegate to TransformUtilityMethod.TransformPoint, and face projection
 * reuses its face-to-XY transform. The curve-based polygon tests turn curves into point lists and
 * reuse the point-list overload of PointInPloygon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.DB;
using ZalreNor.Math;
using VelbeNex.TransformUtility;

namespace VelbeNex.XYZUtility
{
	public static class XYZUtilityMethod
	{
		/// <summary>
		/// Default distance tolerance for treating a point as the rotation centre in RotateTo.
		/// </summary>
		public const double _epsPoint = 0.0001;
		/// <summary>
		/// Tolerance per coordinate in CompressArray, and on the dot product in IsSameDirection and
		/// IsOppositeDirection.
		/// </summary>
		public const double _archPrecision = 1E-05;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ SetX(this XYZ inputValue, double inputX)
		{
			XYZ result;
			if (inputValue == null)
			{
				result = null;
			}
			else
			{
				result = new XYZ(inputX, inputValue.Y, inputValue.Z);
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ SetY(this XYZ inputValue, double inputY)
		{
			XYZ result;
			if (inputValue == null)
			{
				result = null;
			}
			else
			{
				result = new XYZ(inputValue.X, inputY, inputValue.Z);
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ SetZ(this XYZ inputValue, double inputZ)
		{
			XYZ result;
			if (inputValue == null)
			{
				result = null;
			}
			else
			{
				result = new XYZ(inputValue.X, inputValue.Y, inputZ);
			}
			return result;
		}
		/// <summary>
		/// Samples each curve at normalized parameters 0, 0.5 and 1 and drops repeated points with
		/// Distinct. It then classifies pt with the point-list overload: 1 inside, 0 on the
		/// boundary or an unusual winding, -1 outside or fewer than three points.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int PointInPloygon(this List<Curve> lstCurves, XYZ pt)
		{
			List<XYZ> xyzs = new List<XYZ>();
			foreach (Curve current in lstCurves)
			{
				XYZ item = current.Evaluate(0.0, true);
				XYZ item2 = current.Evaluate(0.5, true);
				XYZ item3 = current.Evaluate(1.0, true);
				xyzs.Add(item);
				xyzs.Add(item2);
				xyzs.Add(item3);
			}
			xyzs = xyzs.Distinct<XYZ>().ToList<XYZ>();
			return XYZUtilityMethod.PointInPloygon(xyzs, pt);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int PointInPloygon(this List<XYZ> vecPolypt, XYZ pt)
		{
			// Works on a copy, so closing the ring never changes the caller's list.
			List<XYZ> list = vecPolypt.GetRange(0, vecPolypt.Count);
			int result;
			if (list.Count < 3)
			{
				result = -1;
			}
			else
			{
				XYZ xyz = list[0];
				XYZ xyz2 = list[list.Count - 1];
				// Appends the first point when the last one differs, so the closing edge back to
				// the start is also walked.
				if (xyz != xyz2)
				{
					list.Add(xyz);
				}
				int winding = 0;
				List<XYZ> shiftedPoints = new List<XYZ>();
				// Shifts every vertex by -pt, so pt becomes the origin and edges can be classified
				// by the quadrants of their endpoints.
				XYZ xyz3 = new XYZ(0.0, 0.0, 0.0) - pt;
				for (int i = 0; i < list.Count; i++)
				{
					XYZ item = list[i];
					item += xyz3;
					shiftedPoints.Add(item);
				}
				XYZ xyz4 = pt;
				xyz4 += xyz3;
				// Quadrants run counter-clockwise: 0 for x>=0,y>=0; 1 for x<0,y>=0; 2 for x<0,y<0;
				// 3 for x>=0,y<0. The >= tests use MathUtility's tolerance.
				int j = MathUtility.Greaterthan_Or_Equal(shiftedPoints[0].X, 0.0) ? (MathUtility.Greaterthan_Or_Equal(shiftedPoints[0].Y, 0.0) ? 0 : 3) : (MathUtility.Greaterthan_Or_Equal(shiftedPoints[0].Y, 0.0) ? 1 : 2);
				for (int i = 1; i < shiftedPoints.Count; i++)
				{
					XYZ xyz5 = shiftedPoints[i - 1];
					XYZ xyz6 = shiftedPoints[i];
					// A vertex within 0.0001 of pt (Z included) counts as on the boundary.
					if (MathUtility.IsEqual(xyz4.DistanceTo(xyz5), 0.0, 0.0001))
					{
						return 0;
					}
					XYZ xyz7 = new XYZ(xyz5.X, xyz5.Y, xyz5.Z);
					XYZ xyz8 = new XYZ(xyz6.X, xyz6.Y, xyz6.Z);
					xyz7 = xyz7.Normalize();
					xyz8 = xyz8.Normalize();
					// This is the Z component of start × end. A positive value means the edge
					// turns counter-clockwise around pt.
					double cross = xyz8.Y * xyz7.X - xyz8.X * xyz7.Y;
					// A near-zero cross product with no same-signed X or Y pair means the
					// endpoints lie on opposite sides of pt along one line, so pt is on the edge.
					if (Math.Abs(cross) < 0.0001 && xyz7.X * xyz8.X <= 0.0001 && xyz7.Y * xyz8.Y <= 0.0001)
					{
						result = 0;
						return result;
					}
					int quadrant = MathUtility.Greaterthan_Or_Equal(xyz6.X, 0.0) ? (MathUtility.Greaterthan_Or_Equal(xyz6.Y, 0.0) ? 0 : 3) : (MathUtility.Greaterthan_Or_Equal(xyz6.Y, 0.0) ? 1 : 2);
					// Stepping one quadrant counter-clockwise adds 1, and one back subtracts 1.
					// Jumping to the opposite quadrant adds or subtracts 2 by the sign of the
					// cross product, and staying in the same quadrant adds nothing. For the square
					// (1,1),(-1,1),(-1,-1),(1,-1), the quadrants are 0,1,2,3,0, so the total is 4.
					if (quadrant == (j + 1) % 4)
					{
						winding++;
					}
					else
					{
						if (quadrant == (j + 2) % 4)
						{
							if (cross > 0.0)
							{
								winding += 2;
							}
							else
							{
								winding -= 2;
							}
						}
						else
						{
							if (quadrant == (j + 3) % 4)
							{
								winding--;
							}
						}
					}
					j = quadrant;
				}
				// Zero means pt is outside. A total of ±4 is one full loop around pt in either
				// orientation, so pt is inside. Any other total returns 0.
				if (winding == 0)
				{
					result = -1;
				}
				else
				{
					if (Math.Abs(winding) == 4)
					{
						result = 1;
					}
					else
					{
						result = 0;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Compares the squared length of (pt2-pt1)×(pt3-pt1) with zero, so the tolerance acts on a
		/// squared magnitude. For (0,0,0),(1,0,0),(2,1,0) the cross product is (0,0,1), giving 1,
		/// so the points are not collinear.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool Is_Points_Collinear(XYZ pt1, XYZ pt2, XYZ pt3, double tolerance = 1E-09)
		{
			double dx1 = pt2.X - pt1.X;
			double dy1 = pt2.Y - pt1.Y;
			double dz1 = pt2.Z - pt1.Z;
			double dx2 = pt3.X - pt1.X;
			double dy2 = pt3.Y - pt1.Y;
			double dz2 = pt3.Z - pt1.Z;
			double value = dy1 * dz2 - dy2 * dz1;
			double value2 = dx2 * dz1 - dx1 * dz2;
			double value3 = dx1 * dy2 - dx2 * dy1;
			return MathUtility.IsEqual(value * value + value2 * value2 + value3 * value3, 0.0, tolerance);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ TransformPoint(this XYZ point, Transform transform)
		{
			return TransformUtilityMethod.TransformPoint(point, transform);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ CalculatMidPoint(XYZ ptStart, XYZ ptEnd)
		{
			XYZ xyz = ptEnd - ptStart;
			return ptStart + xyz / 2.0;
		}
		/// <summary>
		/// Finds the middle of the arc around ptCenter. A normal with negative Z swaps the ends so
		/// the arc is read counter-clockwise. Example: centre at the origin, start (1,0), end
		/// (0,1). The chord midpoint p is (0.5,0.5), and BasisZ×chord is (-0.707,-0.707), the same
		/// as the direction from p to the centre. So the result is centre − that·r = (0.707,0.707).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ CalculatMidPoint(XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ normal)
		{
			if (MathUtility.LessThan(normal.Z, 0.0, 1E-09))
			{
				XYZ xyz = ptStart;
				ptStart = ptEnd;
				ptEnd = xyz;
			}
			double r = ptCenter.DistanceTo(ptStart);
			XYZ p = (ptEnd - ptStart) / 2.0 + ptStart;
			XYZ xyz2 = (ptEnd - ptStart).Normalize();
			XYZ xyz3 = XYZ.BasisZ.CrossProduct(xyz2);
			XYZ result;
			// For a half circle the centre sits on the chord, and the middle lies opposite the
			// left-hand perpendicular.
			if (XYZUtilityMethod.IsEqual(ptCenter, p))
			{
				result = ptCenter - xyz3 * r;
			}
			else
			{
				XYZ normalizeXYZ = (ptCenter - p).Normalize();
				if (XYZUtilityMethod.IsEqual(normalizeXYZ, xyz3))
				{
					result = ptCenter - normalizeXYZ * r;
				}
				else
				{
					result = ptCenter + normalizeXYZ * r;
				}
			}
			return result;
		}
		/// <summary>
		/// Maps both points into the face frame, gives inputPoint the face origin's local Z, and
		/// maps it back. The result lies on the face's unbounded plane.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ UnBoundPlanarFaceProject(PlanarFace inputFace, XYZ inputPoint)
		{
			Transform trans = TransformUtilityMethod.CalculateTransformFromPlanarFaceToXoY(inputFace);
			XYZ xyz = TransformUtilityMethod.TransformPoint(inputFace.Origin, trans);
			XYZ xyz2 = TransformUtilityMethod.TransformPoint(inputPoint, trans);
			return TransformUtilityMethod.TransformPoint(xyz2.SetZ(xyz.Z), trans.Inverse);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ Abs(XYZ input)
		{
			XYZ result;
			if (input == null)
			{
				result = null;
			}
			else
			{
				result = new XYZ(Math.Abs(input.X), Math.Abs(input.Y), Math.Abs(input.Z));
			}
			return result;
		}
		/// <summary>
		/// Equal when the distance is zero within MathUtility's default tolerance; the eps overload
		/// accepts distances up to eps inclusive.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsEqual(this XYZ pt1, XYZ pt2)
		{
			return MathUtility.IsEqual(pt1.DistanceTo(pt2), 0.0);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsEqual(this XYZ pt1, XYZ pt2, double eps)
		{
			return MathUtility.Lessthan_Or_Equal(pt1.DistanceTo(pt2), eps);
		}
		/// <summary>
		/// Per-axis test with strict less-than, so a difference of exactly precision on any axis
		/// fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsPointEqual(XYZ pt1, XYZ pt2, double precision)
		{
			return Math.Abs(pt1.X - pt2.X) < precision && Math.Abs(pt1.Y - pt2.Y) < precision && Math.Abs(pt1.Z - pt2.Z) < precision;
		}
		/// <summary>
		/// True for parallel or anti-parallel vectors: an angle below 1E-09, or near π within
		/// MathUtility's default tolerance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsParallel(XYZ a, XYZ b)
		{
			double angle = a.AngleTo(b);
			return angle < 1E-09 || MathUtility.IsEqual(angle, Math.PI);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsParallel(XYZ a, XYZ b, double tolerance)
		{
			double angle = a.AngleTo(b);
			return angle < tolerance || MathUtility.IsEqual(angle, Math.PI, tolerance);
		}
		/// <summary>
		/// True when the angle between the vectors is π/2 within the default tolerance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsVertical(XYZ a, XYZ b)
		{
			return MathUtility.IsEqual(a.AngleTo(b), Math.PI / 2);
		}
		/// <summary>
		/// Projects point orthogonally onto the infinite line through ptStart and ptEnd. num first
		/// holds the length and then t = d·(point−start)/|d|². t is not clamped. Example: start
		/// (0,0,0), end (2,0,0), point (3,1,0) gives t = 1.5 and foot (3,0,0). Coincident ends
		/// return ptStart.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ CalculateFootPoint(XYZ ptStart, XYZ ptEnd, XYZ point)
		{
			XYZ result;
			if (MathUtility.IsEqual(ptStart.DistanceTo(ptEnd), 0.0))
			{
				result = ptStart;
			}
			else
			{
				double num = Math.Sqrt(((ptEnd.X - ptStart.X) * (ptEnd.X - ptStart.X)) + ((ptEnd.Y - ptStart.Y) * (ptEnd.Y - ptStart.Y)) + ((ptEnd.Z - ptStart.Z) * (ptEnd.Z - ptStart.Z)));
				num = ((ptEnd.X - ptStart.X) * (point.X - ptStart.X) + (ptEnd.Y - ptStart.Y) * (point.Y - ptStart.Y) + (ptEnd.Z - ptStart.Z) * (point.Z - ptStart.Z)) / (num * num);
				double x = ptStart.X + (ptEnd.X - ptStart.X) * num;
				double y = ptStart.Y + (ptEnd.Y - ptStart.Y) * num;
				double z = ptStart.Z + (ptEnd.Z - ptStart.Z) * num;
				result = new XYZ(x, y, z);
			}
			return result;
		}
		/// <summary>
		/// Moves point to the centre's Z and scales its direction from the centre to the radius
		/// measured at ptStart; ptEnd does not affect the result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ CalculateFootPoint(XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ point)
		{
			double radius = ptCenter.DistanceTo(ptStart);
			XYZ xyz = new XYZ(point.X, point.Y, ptCenter.Z) - ptCenter;
			xyz = xyz.Normalize() * radius;
			return ptCenter + xyz;
		}
		/// <summary>
		/// Tessellates every curve into one point list. Only a result of 1 counts, so points on the
		/// boundary give false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsPointInArea(List<Curve> area, XYZ pt)
		{
			List<XYZ> list = new List<XYZ>();
			foreach (Curve current in area)
			{
				list.AddRange(current.Tessellate());
			}
			return XYZUtilityMethod.PointInPloygon(list, pt) == 1;
		}
		/// <summary>
		/// Works on a clone so the caller's curve keeps its bounds. By default the clone is
		/// unbound, so points on the curve's extension also count. The point is on the curve when
		/// projecting it gives back the same point within IsAlmostEqualTo.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsPointInCurve(Curve curve, XYZ point, bool ifUnBound = true)
		{
			Curve curve2 = curve.Clone();
			if (ifUnBound && curve2.IsBound)
			{
				curve2.MakeUnbound();
			}
			return point.IsAlmostEqualTo(curve2.Project(point).XYZPoint);
		}
		/// <summary>
		/// Any exception from XYZ.ToString gives an empty string and false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool PointToString(XYZ point, out string pointString)
		{
			bool result;
			try
			{
				pointString = point.ToString();
				result = true;
			}
			catch
			{
				pointString = string.Empty;
				result = false;
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool StringToPoint(string pointString, out XYZ point)
		{
			bool result;
			try
			{
				pointString = pointString.Substring(1, pointString.Length - 2);
				string[] array = pointString.Split(new char[]
				{
					','
				});
				double x = Convert.ToDouble(array[0]);
				double y = Convert.ToDouble(array[1]);
				double z = Convert.ToDouble(array[2]);
				point = new XYZ(x, y, z);
				result = true;
			}
			catch
			{
				point = null;
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Evaluates the XY line equation a·x + b·y + c with a = Δy and b = −Δx, which is negative
		/// on the left of start→end. For start (0,0), end (1,0) and pt (0,1): 0·0 + (−1)·1 + 0 =
		/// −1, so the result is true. Points on the line give false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool PointAtLineLeft(XYZ pt, XYZ ptStart, XYZ ptEnd)
		{
			double a = ptEnd.Y - ptStart.Y;
			double a2 = ptStart.X - ptEnd.X;
			double value = ptEnd.X * ptStart.Y - ptStart.X * ptEnd.Y;
			return a * pt.X + a2 * pt.Y + value < 0.0;
		}
		/// <summary>
		/// Angle of ptOut around ptCenter, measured from +X about +Z and passed through
		/// MathUtility.formatAngle.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetAngle(XYZ ptCenter, XYZ ptOut)
		{
			XYZ a = ptOut - ptCenter;
			return MathUtility.formatAngle(XYZ.BasisX.AngleOnPlaneTo(a, XYZ.BasisZ));
		}
		/// <summary>
		/// Requires both ends and pt to share one radius within tolerance. It then compares the
		/// start-to-end angle with the sum of the start-to-pt and pt-to-end angles from
		/// MathUtility.BetweenTheAngles. A negative normal Z swaps the ends, as CalculatMidPoint
		/// does.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool Is_Point_OnSegment(this XYZ ptSOfArc, XYZ ptEOfArc, XYZ ptCenterOfArc, XYZ normal, XYZ pt, double tolerance = 1E-09)
		{
			if (normal.Z < 0.0)
			{
				XYZ xyz = ptSOfArc;
				ptSOfArc = ptEOfArc;
				ptEOfArc = xyz;
			}
			double a = ptSOfArc.DistanceTo(ptCenterOfArc);
			double b = ptEOfArc.DistanceTo(ptCenterOfArc);
			bool result;
			if (MathUtility.IsEqual(a, b, tolerance))
			{
				double a2 = pt.DistanceTo(ptCenterOfArc);
				if (MathUtility.IsEqual(a, a2, tolerance))
				{
					double angle = XYZUtilityMethod.GetAngle(ptCenterOfArc, ptSOfArc);
					double angle2 = XYZUtilityMethod.GetAngle(ptCenterOfArc, pt);
					double angle3 = XYZUtilityMethod.GetAngle(ptCenterOfArc, ptEOfArc);
					double angle4 = MathUtility.BetweenTheAngles(angle, angle2, true);
					double angle5 = MathUtility.BetweenTheAngles(angle2, angle3, true);
					double angle6 = MathUtility.BetweenTheAngles(angle, angle3, true);
					result = MathUtility.IsEqual(angle6, angle4 + angle5, tolerance);
				}
				else
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// pt must lie within the segment's bounding box on every axis. It is then checked with
		/// Is_Points_Collinear, which applies the same tolerance to a squared magnitude.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool Is_Point_OnSegment(this XYZ ptSOfLine, XYZ ptEOfLine, XYZ pt, double tolerance = 1E-09)
		{
			double x = ptSOfLine.X;
			double y = ptSOfLine.Y;
			double z = ptSOfLine.Z;
			double x2 = ptEOfLine.X;
			double y2 = ptEOfLine.Y;
			double z2 = ptEOfLine.Z;
			if ((MathUtility.Lessthan_Or_Equal(x, pt.X, tolerance) && MathUtility.Lessthan_Or_Equal(pt.X, x2, tolerance)) || (MathUtility.Lessthan_Or_Equal(x2, pt.X, tolerance) && MathUtility.Lessthan_Or_Equal(pt.X, x, tolerance)))
			{
				if ((MathUtility.Lessthan_Or_Equal(y, pt.Y, tolerance) && MathUtility.Lessthan_Or_Equal(pt.Y, y2, tolerance)) || (MathUtility.Lessthan_Or_Equal(y2, pt.Y, tolerance) && MathUtility.Lessthan_Or_Equal(pt.Y, y, tolerance)))
				{
					if ((MathUtility.Lessthan_Or_Equal(z, pt.Z, tolerance) && MathUtility.Lessthan_Or_Equal(pt.Z, z2, tolerance)) || (MathUtility.Lessthan_Or_Equal(z2, pt.Z, tolerance) && MathUtility.Lessthan_Or_Equal(pt.Z, z, tolerance)))
					{
						return XYZUtilityMethod.Is_Points_Collinear(ptSOfLine, ptEOfLine, pt, tolerance);
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Keeps the first of any points matching on every axis within _archPrecision, preserving
		/// order. It rewrites the caller's list in place and returns the new count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CompressArray(List<XYZ> lstPoint)
		{
			List<XYZ> list = new List<XYZ>();
			foreach (XYZ current in lstPoint)
			{
				bool isDuplicate = false;
				foreach (XYZ current2 in list)
				{
					if (XYZUtilityMethod.IsPointEqual(current, current2, XYZUtilityMethod._archPrecision))
					{
						isDuplicate = true;
					}
				}
				if (!isDuplicate)
				{
					list.Add(current);
				}
			}
			lstPoint.Clear();
			foreach (XYZ item in list)
			{
				lstPoint.Add(item);
			}
			return lstPoint.Count;
		}
		/// <summary>
		/// Normalizes both vectors and compares their dot product with 1 (IsOppositeDirection uses
		/// −1) within _archPrecision.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSameDirection(XYZ firstVec, XYZ secondVec)
		{
			XYZ xyz = firstVec.Normalize();
			XYZ xyz2 = secondVec.Normalize();
			double value = xyz.DotProduct(xyz2);
			return MathUtility.IsEqual(value, 1.0, XYZUtilityMethod._archPrecision);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsOppositeDirection(XYZ firstVec, XYZ secondVec)
		{
			XYZ xyz = firstVec.Normalize();
			XYZ xyz2 = secondVec.Normalize();
			double value = xyz.DotProduct(xyz2);
			return MathUtility.IsEqual(value, -1.0, XYZUtilityMethod._archPrecision);
		}
		/// <summary>
		/// Classifies ptTest against the segment midpoint using two axes: the segment direction,
		/// and that direction rotated by π/2 about −Z. Returns 1 when positive on both axes, 2 when
		/// negative on the rotated axis and not behind, 3 when behind and not positive on the
		/// rotated axis, 4 when positive on the rotated axis and not ahead, and 0 otherwise. The
		/// 1E-05 slack lets boundary directions fall into the earlier case.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetPointQuadrant(XYZ ptStart, XYZ ptEnd, XYZ ptTest)
		{
			XYZ normalizeXYZ = (ptEnd - ptStart).Normalize();
			Transform transform = RevitVersionFuncs.CreateRotationAtPoint(-XYZ.BasisZ, Math.PI / 2, ptStart);
			// OfVector ignores the transform's translation, so only the rotation is applied.
			XYZ line = transform.OfVector(normalizeXYZ);
			XYZ p = (ptStart + ptEnd) / 2.0;
			XYZ normalizeXYZ2 = (ptTest - p).Normalize();
			double dotPerpendicular = normalizeXYZ2.DotProduct(line);
			double dotDirection = normalizeXYZ2.DotProduct(normalizeXYZ);
			int result;
			if (dotPerpendicular > -1E-05 && dotDirection > 0.0)
			{
				result = 1;
			}
			else
			{
				if (dotPerpendicular < 0.0 && dotDirection > -1E-05)
				{
					result = 2;
				}
				else
				{
					if (dotPerpendicular < 1E-05 && dotDirection < 0.0)
					{
						result = 3;
					}
					else
					{
						if (dotPerpendicular > 0.0 && dotDirection < 1E-05)
						{
							result = 4;
						}
						else
						{
							result = 0;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Finds the XY bounds of the points. Z is kept from the incoming ptMin and ptMax, so both
		/// must be non-null, and an empty list gives 0 for both XY corners.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void GetPolyBoundPts(List<XYZ> lstPoints, ref XYZ ptMin, ref XYZ ptMax)
		{
			double minX = 0.0;
			double minY = 0.0;
			double maxX = 0.0;
			double maxY = 0.0;
			for (int i = 0; i < lstPoints.Count; i++)
			{
				XYZ xyz = lstPoints.ElementAt(i);
				if (i == 0)
				{
					minX = xyz.X;
					minY = xyz.Y;
					maxX = xyz.X;
					maxY = xyz.Y;
				}
				else
				{
					if (xyz.X < minX)
					{
						minX = xyz.X;
					}
					if (xyz.Y < minY)
					{
						minY = xyz.Y;
					}
					if (xyz.X > maxX)
					{
						maxX = xyz.X;
					}
					if (xyz.Y > maxY)
					{
						maxY = xyz.Y;
					}
				}
			}
			ptMin = new XYZ(minX, minY, ptMin.Z);
			ptMax = new XYZ(maxX, maxY, ptMax.Z);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ RotateTo(this XYZ vt, XYZ origin, double angle, XYZ axis)
		{
			// A point at (or near) the rotation centre is returned unchanged, since rotating it about
			// the centre changes nothing.
			XYZ result;
			if (XYZUtilityMethod.IsEqual(vt, origin, XYZUtilityMethod._epsPoint))
			{
				result = vt;
			}
			else
			{
				// Rotation about axis through origin, applied through the delegating
				// TransformPoint.
				Transform transform = RevitVersionFuncs.CreateRotationAtPoint(axis, angle, origin);
				result = XYZUtilityMethod.TransformPoint(vt, transform);
			}
			return result;
		}
		/// <summary>
		/// Rotates about the world origin; a vt within _epsPoint of zero is returned unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ RotateTo(this XYZ vt, double angle, XYZ axis)
		{
			return XYZUtilityMethod.RotateTo(vt, XYZ.Zero, angle, axis);
		}
		/// <summary>
		/// Keeps X and Y and sets Z to 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ Get2DXYZ(XYZ point3d)
		{
			return new XYZ(point3d.X, point3d.Y, 0.0);
		}
	}
}
