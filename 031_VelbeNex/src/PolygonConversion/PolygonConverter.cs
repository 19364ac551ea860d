/*
 * Converts between point-based polygons and lists of Revit curves, in both directions.
 * ToRevitPolygon turns shell and hole point lists into curves at a fixed Z through
 * ConvertPointsToCurves. That method walks consecutive points and builds a line per segment. When
 * reference arcs are supplied, it gathers runs of points lying on one arc into a single arc
 * through CurveChainBuilder. ToPolygon goes the other way, flattening each curve to points with
 * CurvesToPoints and CurveToPoints and caching the result on the data bean. Failures come back as
 * a false return rather than exceptions, with out parameters left null or partly filled.
 */
namespace PolygonConversion
{
    using Autodesk.Revit.DB;
    using ZalreNor.Geometry;
    using ZalreNor.Math;
    using VelbeNex.CurveUtility;
    using VelbeNex.RevitTopologySuite;
    using ArcChaining;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    internal static class PolygonConverter
    {
        /// <summary>
        /// Returns false as soon as the shell or any hole fails to convert, and a null or empty
        /// hole list leaves holesCurves null. Returns true but leaves revitPolygon null when the
        /// shell yields no curves. The same reference arcs serve the shell and the holes, so an arc
        /// from either input can be rebuilt on any outline.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ToRevitPolygon(HYPolygon polygonInput, double linkageZ, out RevitPolygonDataBean revitPolygon, List<Arc> outLstArcForSimplify = null)
        {
            revitPolygon = null;

            List<Curve> shellCurves = null;

            if (!ConvertPointsToCurves(polygonInput.ShellPoints, linkageZ, out shellCurves, outLstArcForSimplify))
            {
                return false;
            }

            List<List<Curve>> holesCurves = null;

            if (polygonInput.LstHolPoints != null && polygonInput.LstHolPoints.Count != 0)
            {
                holesCurves = new List<List<Curve>>();

                foreach (var holes in polygonInput.LstHolPoints)
                {
                    List<Curve> holeCurve = null;

                    if (!ConvertPointsToCurves(holes, linkageZ, out holeCurve, outLstArcForSimplify))
                    {
                        return false;
                    }
                    if (holeCurve != null)
                    {
                        holesCurves.Add(holeCurve);
                    }
                }
            }

            if (shellCurves.Count > 0)
            {
                revitPolygon = new RevitPolygonDataBean(shellCurves, holesCurves);
            }

            return true;
        }

        /// <summary>
        /// Every point is placed at linkageZ, and its own Z is ignored. With forXsp false the walk
        /// stops at the last point and no segment joins it back to the first, so an outline closes
        /// only if its list ends with its first point. Fails on null input, a null point, fewer
        /// than two points, or any exception while building curves; after an exception curvesOutput
        /// may hold the curves built so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ConvertPointsToCurves(HYMulPointXYZ multiPoints, double linkageZ, out List<Curve> curvesOutput, List<Arc> outLstArcForSimplify = null, bool forXsp = false)
        {
            curvesOutput = null;

            if (multiPoints == null)
            {
                return false;
            }

            List<XYZ> points = new List<XYZ>();
            curvesOutput = new List<Curve>();

            Curve curve = null;

            // arc builder
            CurveChainBuilder arcBuilder = null;

            XYZ startPoint = null;
            XYZ endPoint = null;

            #region // 将HYCodeBase点坐标转换为XYZ坐标
            try
            {
                foreach (var po in multiPoints)
                {
                    points.Add(ToXYZ(po, linkageZ));
                }
            }
            catch (Exception)
            {
                return false;
            }

            #endregion

            if (points.Count < 2)
            {
                return false;
            }

            try
            {
                // Caches each reference arc's average tessellation step, so IsSegmentOnArc
                // measures an arc only once per call.
                Dictionary<Arc, double> arcLengthDic = new Dictionary<Arc, double>();

                // The bound is re-evaluated on every pass because HandleDegenerateSegment may
                // remove points and both helpers may step i back. Example: four points give
                // segments 0-1, 1-2 and 2-3, plus 3-0 when forXsp is true.
                for (int i = 0; i < GetSegmentCount(forXsp, points); i++)
                {
                    curve = null;

                    if (i != points.Count - 1)
                    {
                        startPoint = points[i];
                        endPoint = points[i + 1];
                    }
                    else
                    {
                        startPoint = points[i];
                        endPoint = points[0];
                    }

                    // curve comes back null while a segment is being absorbed into an open arc
                    // run, or when a degenerate segment is dropped.
                    ProcessSegment(outLstArcForSimplify, ref curve, ref arcBuilder, startPoint, endPoint, ref i, ref curvesOutput, ref points, ref arcLengthDic);

                    if (null != curve)
                    {
                        curvesOutput.Add(curve);
                    }
                }

                // Handling last arc element.
                if (arcBuilder != null)
                {
                    // A run still open when the walk ends is closed here, otherwise its arc would
                    // never be emitted.
                    curve = arcBuilder.CreateArc();

                    if (null != curve)
                    {
                        curvesOutput.Add(curve);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes X and Y from the point and replaces Z with the given value; a null point throws,
        /// and ConvertPointsToCurves turns that into a false return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static XYZ ToXYZ(HYPointXYZ point, double z)
        {
            if (point == null)
            {
                throw new ArgumentNullException();
            }

            return new XYZ(point.X, point.Y, z);
        }

        /// <summary>
        /// Handles one segment in one of five ways: start an arc run, extend it, close it, emit a
        /// line, or drop a degenerate segment. With no run open, any reference arc that holds both
        /// endpoints and passes IsSegmentOnArc starts a new run, and if several match, the last
        /// match in the list wins. With a run open, only the end point is tested against the run's
        /// arc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ProcessSegment(List<Arc> outLstArcForSimplify, ref Curve curve, ref CurveChainBuilder arcBuilder, XYZ startPoint, XYZ endPoint, ref int i, ref List<Curve> curvesOutput, ref List<XYZ> points, ref Dictionary<Arc, double> arcLengthDic)
        {
            if (arcBuilder == null)
            {
                if (outLstArcForSimplify != null)
                {
                    foreach (var arcSimple in outLstArcForSimplify)
                    {
                        if (CurveUtilityMethod.IfPointOnCurve(arcSimple, startPoint, true) && CurveUtilityMethod.IfPointOnCurve(arcSimple, endPoint, true))
                        {
                            if (IsSegmentOnArc(arcSimple, startPoint, endPoint, ref arcLengthDic, 2))
                            {
                                arcBuilder = new CurveChainBuilder(arcSimple);

                                arcBuilder.AddPoint(startPoint);
                                arcBuilder.AddPoint(endPoint);
                            }
                        }
                    }
                }

                if (arcBuilder == null)
                {
                    // No arc took the segment, so it becomes a straight line; Revit rejects lines
                    // between points that are too close, and TryCreateLine then returns null.
                    curve = TryCreateLine(startPoint, endPoint);

                    if (null == curve)
                    {
                        HandleDegenerateSegment(startPoint, endPoint, ref curve, ref i, ref curvesOutput, ref points);

                        return;
                    }
                }
            }
            else
            {
                if (arcBuilder.IsOnBaseArc(endPoint))
                {
                    arcBuilder.AddPoint(endPoint);
                }
                else
                {
                    // 说明是首尾相连了
                    try
                    {
                        // The end point left the arc, so the run is closed into one arc and handed
                        // back as curve; if arc creation throws, no curve is emitted for the run.
                        curve = arcBuilder.CreateArc();
                    }
                    catch (Exception)
                    {
                        curve = null;
                    }
                    finally
                    {
                        // Stepping i back makes the caller's i++ revisit this same segment with no
                        // run open, so it can start a new arc or become a line.
                        arcBuilder = null;
                        i = i - 1; // 移动一个位置 因为多生成了一个端点的圆弧
                    }
                }
            }
        }

        /// <summary>
        /// One segment fewer than the points for an open chain, and as many as the points when the
        /// closing segment is wanted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetSegmentCount(bool forXsp, List<XYZ> p)
        {
            if (!forXsp)
            {
                return p.Count - 1;
            }
            else
            {
                return p.Count;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Curve TryCreateLine(XYZ start, XYZ end)
        {
            try
            {
                return Line.CreateBound(start, end);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Accepts the segment only when its chord is shorter than precisionCount times the arc's
        /// average tessellation step. Example: an arc tessellated into 11 points whose polyline
        /// totals 10 has a step of 1; with the factor 2, a chord of 1.5 passes and a chord of 2.5
        /// fails. A long chord whose two ends merely lie on the arc is therefore not taken as part
        /// of it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsSegmentOnArc(Arc arc, XYZ start, XYZ end, ref Dictionary<Arc, double> lstLengthPerArc, double precisionCount = 2)
        {
            double splitLength = start.DistanceTo(end);

            // 标准长度

            double standardArcLength = 0;

            if (!lstLengthPerArc.TryGetValue(arc, out standardArcLength))
            {
                var lstMidPoint = arc.Tessellate().ToList();

                var arcLength = 0.0;

                for (int ik = 0; ik < lstMidPoint.Count - 1; ik++)
                {
                    arcLength += lstMidPoint[ik].DistanceTo(lstMidPoint[ik + 1]);
                }

                arcLength /= lstMidPoint.Count - 1;

                lstLengthPerArc.Add(arc, arcLength);

                standardArcLength = arcLength;
            }

            return splitLength < precisionCount * standardArcLength;
        }

        /// <summary>
        /// Called when a segment cannot become a line. If the last output curve is a line pointing
        /// the same way within MathUtility.GetPrecision(4), it is replaced by a line from its start
        /// to this segment's end, which folds the tiny step into it. Otherwise the end point is
        /// removed and i is stepped back, so the next pass joins the start point to the point after
        /// it. On the closing segment nothing is removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void HandleDegenerateSegment(XYZ start, XYZ end, ref Curve curve, ref int i, ref List<Curve> curvesOutput, ref List<XYZ> points)
        {
            XYZ lineDire = (end - start).Normalize();

            Curve shoerCurveInList = null;

            if (curvesOutput.Count > 0)
            {
                shoerCurveInList = curvesOutput[curvesOutput.Count - 1];
            }

            if (null != shoerCurveInList && shoerCurveInList is Line && (shoerCurveInList as Line).Direction.IsAlmostEqualTo(lineDire, MathUtility.GetPrecision(4)))
            {
                XYZ shortEndPoint = shoerCurveInList.GetEndPoint(0);

                curve = TryCreateLine(shortEndPoint, end);

                if (null != curve)
                {
                    // The old line is dropped only when the longer one was built; otherwise it
                    // stays and this segment is skipped.
                    curvesOutput.RemoveAt(curvesOutput.Count - 1);
                }
            }
            else
            {
                curve = null;

                if (i < points.Count - 1) // 舍弃生成线长度为0 的线 并移动节点
                {
                    points.RemoveAt(i + 1);
                    i = i - 1;
                }
            }
        }

        /// <summary>
        /// Returns the polygon cached on the bean when one exists, so repeated calls reuse it.
        /// Otherwise converts the shell and each hole with Z dropped and stores the result through
        /// SetPolygon. Fails on a null bean, an empty or unconvertible shell, or any unconvertible
        /// hole.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ToPolygon(RevitPolygonDataBean polygonInput, out HYPolygon hypolygon, int precision = 3)
        {
            hypolygon = null;

            if (polygonInput == null)
            {
                return false;
            }

            if (polygonInput.GetPolygon() != null)
            {
                hypolygon = polygonInput.GetPolygon();
                return true;
            }

            HYMulPointXYZ shalls = null;

            List<HYMulPointXYZ> holesList = null;

            HYMulPointXYZ holes = null;

            if (!CurvesToPoints(polygonInput.LstRevitCurve, out shalls, true, true, precision))
            {
                return false;
            }

            if (null != polygonInput.LstlstHolesCurves && polygonInput.LstlstHolesCurves.Count != 0)
            {
                holesList = new List<HYMulPointXYZ>();

                foreach (var li in polygonInput.LstlstHolesCurves)
                {
                    if (!CurvesToPoints(li, out holes, true, true, precision))
                    {
                        return false;
                    }
                    holesList.Add(holes);
                }
            }

            hypolygon = new HYPolygon(shalls, holesList);
            polygonInput.SetPolygon(hypolygon);
            return true;
        }

        /// <summary>
        /// Converts one curve to points including its end point. With contais set Z becomes 0; with
        /// it cleared the curve's Z is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TessellateCurve(Curve curve, out HYMulPointXYZ hyPoints, bool contais = true, int precisionCount = 3)
        {
            hyPoints = null;

            if (null == curve)
            {
                return false;
            }

            List<HYPointXYZ> lstPoints = new List<HYPointXYZ>();

            if (!CurveToPoints(curve, out lstPoints, true, contais, precisionCount))
            {
                return false;
            }

            try
            {
                hyPoints = new HYMulPointXYZ(lstPoints);
            }
            catch (Exception)
            {
                hyPoints = null;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Each curve adds its start point, or for an arc all tessellation points but the last, so
        /// an endpoint shared by consecutive curves appears once. The end point is added only for
        /// the last curve when shellOrHoless is set, and for every curve when it is clear. Example:
        /// lines A-B, B-C and C-A give A, B, C, A.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool CurvesToPoints(List<Curve> curves, out HYMulPointXYZ points, bool shellOrHoless = true, bool contain = true, int precisionCount = 3)
        {
            points = null;

            if (null == curves || 0 == curves.Count)
            {
                return false;
            }

            List<HYPointXYZ> outputList = new List<HYPointXYZ>();

            List<HYPointXYZ> lstBufferPoints = new List<HYPointXYZ>();

            bool ifTailPoint = false;
            for (int i = 0; i < curves.Count; i++)
            {
                ifTailPoint = i == curves.Count - 1 || !shellOrHoless;

                if (!CurveToPoints(curves[i], out lstBufferPoints, ifTailPoint, contain, precisionCount))
                {
                    return false;
                }
                outputList.AddRange(lstBufferPoints);
            }

            points = new HYMulPointXYZ(outputList);

            return true;
        }

        /// <summary>
        /// Fails on null or unbound curves. An arc emits all tessellation points but the last; any
        /// other curve emits only its start point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool CurveToPoints(Curve curve, out List<HYPointXYZ> lstPoints, bool ifTailPoint = false, bool contain = true, int precisionCount = 3)
        {
            lstPoints = null;

            if (null == curve || !curve.IsBound)
            {
                return false;
            }

            lstPoints = new List<HYPointXYZ>();

            try
            {
                if (curve is Arc)
                {
                    for (int i = 0; i < curve.Tessellate().Count - 1; i++)
                    {
                        lstPoints.Add(ToHYPoint(curve.Tessellate()[i], contain, precisionCount));
                    }
                }
                else
                {
                    lstPoints.Add(ToHYPoint(curve.GetEndPoint(0), contain, precisionCount));
                }

                if (ifTailPoint)
                {
                    // The arc's last tessellation point is its end point and is appended only here.
                    if (curve is Arc)
                    {
                        lstPoints.Add(ToHYPoint(curve.Tessellate()[curve.Tessellate().Count - 1], contain, precisionCount));
                    }
                    else
                    {
                        lstPoints.Add(ToHYPoint(curve.GetEndPoint(1), contain, precisionCount));
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// With contain set, Z is replaced by 0, which projects the point onto the plan; otherwise
        /// Z is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static HYPointXYZ ToHYPoint(XYZ point, bool contain = true, int precisionCount = 3)
        {
            if (point == null)
            {
                throw new ArgumentNullException();
            }

            if (contain)
            {
                return new HYPointXYZ(point.X, point.Y, 0, false, precisionCount);
            }
            else
            {
                return new HYPointXYZ(point.X, point.Y, point.Z, false, precisionCount);
            }
        }
    }
}
