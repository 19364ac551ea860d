/*
 * Converts planar regions between Revit curve loops and GPC polygons. ConstructPolygon tessellates
 * a shell loop and optional hole loops into contours, and GetPolygonPoints flattens contours back
 * into points. PolygonToArarCurve reads the shell and hole outlines as GraphicsPath points and
 * concatenates them. PointsToAreaCurves then drops consecutive duplicates, lets SplitLoops
 * separate nested sub-loops, cuts each group into loops at revisited points, and cleans short
 * edges and collinear points with CleanLoopPoints. Each loop becomes closed bound Lines at Z = 0.
 */
using Autodesk.Revit.DB;
using Gpc;
using ZalreNor.Math;
using PolygonSupport;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;

namespace VelbeNex.RevitTopologySuite.GPCAdapter
{
	public class GpcPolygonController
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<List<List<Curve>>> PolygonToArarCurve(IPolygon intPolygon)
		{
			// Shell and hole contours come out as separate paths, and their points are then
			// concatenated with the shell first, so the splitting step sees one stream.
			GraphicsPath shellPath = intPolygon.ToGraphicsPath(ContourType.Shell, GraphicsPathType.Polygons);
			GraphicsPath holePath = intPolygon.ToGraphicsPath(ContourType.Hole, GraphicsPathType.Polygons);
			PointF[] shellPoints = null;
			bool hasShellPoints = true;
			// A failed PathPoints read only clears the flag, so that contour set adds no points
			// instead of aborting the conversion.
			try
			{
				shellPoints = shellPath.PathPoints;
			}
			catch
			{
				hasShellPoints = false;
			}
			PointF[] holePoints = null;
			bool hasHolePoints = true;
			try
			{
				holePoints = holePath.PathPoints;
			}
			catch
			{
				hasHolePoints = false;
			}
			int pointCount = 0;
			if (hasShellPoints)
			{
				pointCount += shellPoints.Count();
			}
			if (hasHolePoints)
			{
				pointCount += holePoints.Count();
			}
			PointF[] allPoints = new PointF[pointCount];
			if (hasShellPoints)
			{
				for (int i = 0; i < shellPoints.Count(); i++)
				{
					allPoints[i] = new PointF(shellPoints[i].X, shellPoints[i].Y);
				}
			}
			if (hasHolePoints)
			{
				// Hole points are appended after the shell points, so shellPoints must be non-null here;
				// if only the shell read failed, this line still reads shellPoints.Count().
				for (int j = shellPoints.Count(); j < pointCount; j++)
				{
					allPoints[j] = new PointF(holePoints[j - shellPoints.Count()].X, holePoints[j - shellPoints.Count()].Y);
				}
			}
			List<List<List<Curve>>> result = null;
			// Without shell points the result stays null, even when hole points were read.
			if (hasShellPoints)
			{
				result = PointsToAreaCurves(allPoints);
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<List<List<Curve>>> PointsToAreaCurves(PointF[] pts)
		{
			// Each group from SplitLoops yields its own list of loops, so the result has one outer
			// entry per group, and an entry can be empty.
			List<List<XYZ>> splitLoops = SplitLoops(CompressPathPoints(pts));
			List<List<List<XYZ>>> pointGroups = new List<List<List<XYZ>>>();
			foreach (List<XYZ> splitLoop in splitLoops)
			{
				List<XYZ> lstCurPoint = new List<XYZ>();
				List<List<XYZ>> pointLoops = new List<List<XYZ>>();
				foreach (XYZ point in splitLoop)
				{
					// The stream A B C D A E F G E is cut into [A,B,C,D] and [E,F,G]. A revisited
					// point closes the run and is itself discarded, and points after the last
					// revisit in a group are dropped.
					if (ContainsPoint(lstCurPoint, point))
					{
						List<XYZ> cleanedLoop = CleanLoopPoints(lstCurPoint);
						// Runs that clean down to two or fewer points enclose no area and are
						// skipped.
						if (cleanedLoop.Count > 2)
						{
							pointLoops.Add(cleanedLoop);
						}
						lstCurPoint = new List<XYZ>();
					}
					else
					{
						lstCurPoint.Add(point);
					}
				}
				pointGroups.Add(pointLoops);
			}
			List<List<List<Curve>>> areaCurves = new List<List<List<Curve>>>();
			foreach (List<List<XYZ>> pointGroup in pointGroups)
			{
				List<List<Curve>> curveLoops = new List<List<Curve>>();
				foreach (List<XYZ> loopPoints in pointGroup)
				{
					List<Curve> curveLoop = new List<Curve>();
					for (int j = 0; j < loopPoints.Count; j++)
					{
						// The modulo wraps the last point back to the first, so a loop of n points
						// gives n edges and is closed.
						int index = (j + 1) % loopPoints.Count;
						XYZ startPoint = new XYZ(loopPoints[j].X, loopPoints[j].Y, 0.0);
						XYZ endPoint = new XYZ(loopPoints[index].X, loopPoints[index].Y, 0.0);
						Curve edge = Line.CreateBound(startPoint, endPoint);
						curveLoop.Add(edge);
					}
					curveLoops.Add(curveLoop);
				}
				areaCurves.Add(curveLoops);
			}
			return areaCurves;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<XYZ> CompressPathPoints(PointF[] pts)
		{
			List<XYZ> list = new List<XYZ>();
			// Input with fewer than two points returns an empty list.
			if (pts.Length > 1)
			{
				list.Add(new XYZ(pts[0].X, pts[0].Y, 0.0));
				for (int i = 1; i < pts.Length; i++)
				{
					XYZ other = list[list.Count - 1];
					XYZ point = new XYZ(pts[i].X, pts[i].Y, 0.0);
					// Each point is compared with the last kept point, so [P, P, Q] becomes [P,
					// Q].
					if (!(point.DistanceTo(other) < 1E-10))
					{
						list.Add(point);
					}
				}
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Polygon ConstructPolygon(List<Curve> lstInputShellCurves, List<List<Curve>> lstlstHolCurves = null)
		{
			Polygon p = null;
			p = new Polygon();
			try
			{
				List<XPoint2D> list = new List<XPoint2D>();
				// A null shell returns null. A shell that tessellates to two or fewer points is
				// not added, but the polygon is still returned.
				if (lstInputShellCurves == null)
				{
					return null;
				}
				list = CurvesToPoints(lstInputShellCurves);
				if (list.Count > 2)
				{
					// The second argument marks a hole: it is false for the shell and true for
					// each hole loop.
					p.AddContour(list.ToArray(), false);
				}
				if (lstlstHolCurves != null)
				{
					foreach (List<Curve> lstHoleCurves in lstlstHolCurves)
					{
						list = CurvesToPoints(lstHoleCurves);
						if (list.Count > 2)
						{
							p.AddContour(list.ToArray(), true);
						}
					}
				}
				return p;
			}
			catch (Exception)
			{
				// An exception returns whatever contours were added before it.
				return p;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<XPoint2D> GetPolygonPoints(Polygon input, ContourType inputType)
		{
			List<XPoint2D> list = new List<XPoint2D>();
			try
			{
				// All contours of the requested type are merged into one list with no separator.
				// An exception returns the points gathered so far.
				XPoint2DList[] contours = input.ToXPolygon(inputType);
				for (int i = 0; i < contours.Length; i++)
				{
					foreach (XPoint2D point in contours[i].Vertex)
					{
						list.Add(point);
					}
				}
			}
			catch (Exception)
			{
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<List<Curve>> ConvertPointToAreaCurves(List<XPoint2D> pts)
		{
			// Appends the first point to the caller's own list to close the ring; an already
			// closed ring loses the doubled point in CompressPoints. An input of one point gives
			// no loops.
			if (pts.Count > 1)
			{
				pts.Add(pts[0]);
			}
			List<XYZ> points = CompressPoints(pts);
			List<XYZ> currentLoop = new List<XYZ>();
			List<List<XYZ>> pointLoops = new List<List<XYZ>>();
			for (int i = 0; i < points.Count; i++)
			{
				// A loop closes only at the last index, so earlier repeats stay as ordinary
				// vertices and the result holds at most one loop. For example, [A,B,C] becomes
				// [A,B,C,A], and at index 3 the run [A,B,C] becomes three edges.
				if (ContainsPoint(currentLoop, points[i]) && i == points.Count - 1)
				{
					List<XYZ> cleanedLoop = CleanLoopPoints(currentLoop);
					if (cleanedLoop.Count > 2)
					{
						pointLoops.Add(cleanedLoop);
					}
					currentLoop = new List<XYZ>();
				}
				else
				{
					currentLoop.Add(points[i]);
				}
			}
			List<List<Curve>> areaCurves = new List<List<Curve>>();
			foreach (List<XYZ> loopPoints in pointLoops)
			{
				List<Curve> curveLoop = new List<Curve>();
				for (int j = 0; j < loopPoints.Count; j++)
				{
					int index = (j + 1) % loopPoints.Count;
					XYZ startPoint = new XYZ(loopPoints[j].X, loopPoints[j].Y, 0.0);
					XYZ endPoint = new XYZ(loopPoints[index].X, loopPoints[index].Y, 0.0);
					Curve edge = Line.CreateBound(startPoint, endPoint);
					curveLoop.Add(edge);
				}
				areaCurves.Add(curveLoop);
			}
			return areaCurves;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<XYZ> CompressPoints(List<XPoint2D> pts)
		{
			List<XYZ> list = new List<XYZ>();
			// Applies the same rule as CompressPathPoints to XPoint2D input.
			if (pts.Count > 1)
			{
				list.Add(new XYZ(pts[0].X, pts[0].Y, 0.0));
				for (int i = 1; i < pts.Count; i++)
				{
					XYZ other = list[list.Count - 1];
					XYZ point = new XYZ(pts[i].X, pts[i].Y, 0.0);
					if (!(point.DistanceTo(other) < 1E-10))
					{
						list.Add(point);
					}
				}
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<List<XYZ>> SplitLoops(List<XYZ> pList)
		{
			List<List<XYZ>> rangeLoops = new List<List<XYZ>>();
			List<int> startIndices = new List<int>();
			List<int> endIndices = new List<int>();
			// Pairs each point with the first other point within 1E-06. A pair is skipped when i
			// is already an end or j is already a start, so for A B C A the pair (0,3) is kept and
			// (3,0) is not.
			for (int i = 0; i < pList.Count; i++)
			{
				XYZ point = pList[i];
				for (int j = 0; j < pList.Count; j++)
				{
					if (i == j)
					{
						continue;
					}
					XYZ otherPoint = pList[j];
					if (point.DistanceTo(otherPoint) < 1E-06)
					{
						if (endIndices.IndexOf(i) != -1 || startIndices.IndexOf(j) != -1)
						{
							break;
						}
						startIndices.Add(i);
						endIndices.Add(j);
						break;
					}
				}
			}
			List<RangeIndexPair> ranges = new List<RangeIndexPair>();
			for (int k = 0; k < startIndices.Count; k++)
			{
				RangeIndexPair range = new RangeIndexPair
				{
					Start = startIndices[k],
					End = endIndices[k]
				};
				ranges.Add(range);
			}
			List<int> oList = new List<int>();
			// Each range takes the inclusive slice Start..End and removes the points that coincide
			// with points of ranges nested inside it, after their start index.
			for (int l = 0; l < ranges.Count; l++)
			{
				List<XYZ> loopPoints = new List<XYZ>();
				for (int m = ranges[l].Start; m <= ranges[l].End; m++)
				{
					loopPoints.Add(pList[m]);
				}
				List<RangeIndexPair> innerRanges = FindInnerRanges(ref oList, ranges, ranges[l]);
				foreach (RangeIndexPair innerRange in innerRanges)
				{
					for (int n = innerRange.Start + 1; n <= innerRange.End; n++)
					{
						XYZ innerPoint = pList[n];
						for (int pointIndex = 0; pointIndex < loopPoints.Count; pointIndex++)
						{
							if (loopPoints[pointIndex].DistanceTo(innerPoint) < 1E-06)
							{
								loopPoints.RemoveAt(pointIndex);
							}
						}
					}
				}
				rangeLoops.Add(loopPoints);
			}
			List<XYZ> mergedPoints = new List<XYZ>();
			List<List<XYZ>> loops = new List<List<XYZ>>();
			// Nested ranges listed in oList stay as separate loops, and all the others are
			// concatenated into mergedPoints, which is appended last even when empty. For example,
			// A B D E D C A gives ranges (0,6) and (2,4), and D E D is returned before the merged
			// outer list.
			for (int loopIndex = 0; loopIndex < rangeLoops.Count; loopIndex++)
			{
				if (oList.IndexOf(loopIndex) == -1)
				{
					mergedPoints.AddRange(rangeLoops[loopIndex]);
				}
				else
				{
					loops.Add(rangeLoops[loopIndex]);
				}
			}
			loops.Add(mergedPoints);
			return loops;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool ContainsPoint(List<XYZ> lstCurPoint, XYZ mPt)
		{
			// The 1E-10 tolerance counts only practically identical points as a revisit.
			foreach (XYZ item in lstCurPoint)
			{
				if (mPt.IsAlmostEqualTo(item, 1E-10))
				{
					return true;
				}
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<List<List<Curve>>> PointsToLoopCurves(List<XPoint2D> pts)
		{
			// Runs the PointsToAreaCurves pipeline on XPoint2D input compressed by CompressPoints.
			List<List<XYZ>> splitLoops = SplitLoops(CompressPoints(pts));
			List<List<List<XYZ>>> pointGroups = new List<List<List<XYZ>>>();
			foreach (List<XYZ> splitLoop in splitLoops)
			{
				List<XYZ> lstCurPoint = new List<XYZ>();
				List<List<XYZ>> pointLoops = new List<List<XYZ>>();
				foreach (XYZ point in splitLoop)
				{
					if (ContainsPoint(lstCurPoint, point))
					{
						List<XYZ> cleanedLoop = CleanLoopPoints(lstCurPoint);
						if (cleanedLoop.Count > 2)
						{
							pointLoops.Add(cleanedLoop);
						}
						lstCurPoint = new List<XYZ>();
					}
					else
					{
						lstCurPoint.Add(point);
					}
				}
				pointGroups.Add(pointLoops);
			}
			List<List<List<Curve>>> areaCurves = new List<List<List<Curve>>>();
			foreach (List<List<XYZ>> pointGroup in pointGroups)
			{
				List<List<Curve>> curveLoops = new List<List<Curve>>();
				foreach (List<XYZ> loopPoints in pointGroup)
				{
					List<Curve> curveLoop = new List<Curve>();
					for (int j = 0; j < loopPoints.Count; j++)
					{
						int index = (j + 1) % loopPoints.Count;
						XYZ startPoint = new XYZ(loopPoints[j].X, loopPoints[j].Y, 0.0);
						XYZ endPoint = new XYZ(loopPoints[index].X, loopPoints[index].Y, 0.0);
						Curve edge = Line.CreateBound(startPoint, endPoint);
						curveLoop.Add(edge);
					}
					curveLoops.Add(curveLoop);
				}
				areaCurves.Add(curveLoops);
			}
			return areaCurves;
		}

		/// <summary>
		/// 处理原有路径上的一些重复点，包括重复的路径点
		/// </summary>
		/// <param name="lstCurPoint"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<XYZ> CleanLoopPoints(List<XYZ> lstCurPoint)
		{
			// A list with fewer than two points is returned as the same instance.
			if (lstCurPoint.Count < 2)
			{
				return lstCurPoint;
			}
			List<XYZ> spacedPoints = new List<XYZ>();
			// The first pass keeps a point only if it lies at least UnitUtility.MMToFeet(0.8) from
			// the next point, wrapping around, so of two near neighbours the later one survives.
			for (int i = 0; i < lstCurPoint.Count; i++)
			{
				int index = (i + 1) % lstCurPoint.Count;
				XYZ point = new XYZ(lstCurPoint[i].X, lstCurPoint[i].Y, 0.0);
				XYZ nextPoint = new XYZ(lstCurPoint[index].X, lstCurPoint[index].Y, 0.0);
				if (!(point.DistanceTo(nextPoint) < UnitUtility.MMToFeet(0.8)))
				{
					spacedPoints.Add(point);
				}
			}
			List<XYZ> cornerPoints = new List<XYZ>();
			int count = spacedPoints.Count;
			// The second pass drops points whose incoming and outgoing unit directions match
			// within 1E-05. For example, (0,0),(1,0),(2,0),(2,2),(0,2) loses (1,0), and a reversal
			// still counts as a corner.
			for (int j = 0; j < count; j++)
			{
				XYZ toNext = spacedPoints[(j + 1) % count] - spacedPoints[j];
				XYZ fromPrevious = spacedPoints[j] - spacedPoints[(j - 1 + count) % count];
				if (!fromPrevious.Normalize().IsAlmostEqualTo(toNext.Normalize(), 1E-05))
				{
					cornerPoints.Add(spacedPoints[j]);
				}
			}
			return cornerPoints;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<RangeIndexPair> FindInnerRanges(ref List<int> lstIgnoreInds, List<RangeIndexPair> lstAllIndexs, RangeIndexPair searchingLoop)
		{
			// Collects ranges lying strictly inside searchingLoop and adds each index to
			// lstIgnoreInds, which SplitLoops reads to keep those loops apart.
			List<RangeIndexPair> innerRanges = new List<RangeIndexPair>();
			int innerCount = 0;
			for (int i = 0; i < lstAllIndexs.Count; i++)
			{
				RangeIndexPair range = lstAllIndexs[i];
				if (range.Start > searchingLoop.Start && range.End < searchingLoop.End)
				{
					lstIgnoreInds.Add(i);
					bool addRange = false;
					// The first nested range is kept. A later range replaces any kept range
					// strictly inside it, and it is also appended when the bounds test against a
					// kept range succeeds.
					if (innerCount == 0)
					{
						innerRanges.Add(lstAllIndexs[i]);
					}
					else
					{
						for (int j = 0; j < innerRanges.Count; j++)
						{
							RangeIndexPair keptRange = innerRanges[j];
							if (keptRange.Start > range.Start && keptRange.End < range.End)
							{
								innerRanges[j] = range;
								continue;
							}
							if (keptRange.Start >= range.Start || keptRange.End <= range.End)
							{
								addRange = true;
							}
						}
						if (addRange)
						{
							innerRanges.Add(range);
						}
					}
					innerCount++;
				}
			}
			return innerRanges;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<XPoint2D> CurvesToPoints(List<Curve> curves)
		{
			List<XPoint2D> list = new List<XPoint2D>();
			foreach (Curve curve in curves)
			{
				IList<XYZ> tessellated = curve.Tessellate();
				// Starts at index 1 because each curve's first point is the previous curve's end
				// in a connected loop. A closed square of four ordered lines therefore yields each
				// corner once.
				for (int i = 1; i < tessellated.Count; i++)
				{
					list.Add(new XPoint2D(tessellated[i].X, tessellated[i].Y));
				}
			}
			return list;
		}
	}
}
