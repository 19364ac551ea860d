/*
 * Offsets a closed loop of LoopEdge values by a signed distance and rejoins the moved edges into a
 * loop. OffsetEdgeLoop judges the loop's turning with EdgeLoopAnalyser.JudgeRightHandwise and sets
 * the sign of the offset from it. OffsetEdges then moves each edge that is not fixed, and
 * LinkEdges trims each pair of neighbours to their intersection or bridges them with a new
 * straight edge. The Application passed to the constructor is used to convert edges to Revit
 * curves and to intersect them.
 */
using NorvaDor;
using Assist;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using AlnoVia.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AlnoVia.Common
{
    /// <summary>
    /// 边缘线环偏移编辑器
    /// </summary>
    public class EdgeLoopOffsetEditor
    {
        private Application _app;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EdgeLoopOffsetEditor(Application app)
        {
            this._app = app;
        }

        /// <summary>
        /// 偏移封闭的LoopEdge线环
        /// </summary>
        /// <param name="offset">偏移距离，+为向外偏移</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<LoopEdge> OffsetEdgeLoop(List<LoopEdge> loop, double offset)
        {
            // Arc midpoints are added after their start points, so an arc's bulge takes part in
            // the direction test and a loop of two arcs still gives four vertices.
            List<XYZ> vertex = new List<XYZ>();
            foreach (LoopEdge line in loop)
            {
                vertex.Add(line.StartPoint);
                if (line.IsArc)
                {
                    var midPt = Geometry.CalculatMidPoint(line.StartPoint, line.EndPoint, line.Center(), line.Normal());
                    vertex.Add(midPt);
                }
            }
            List<LoopEdge> result = new List<LoopEdge>();
            var direction = EdgeLoopAnalyser.RightHandwise._AntiClockwise;
            bool handwise = EdgeLoopAnalyser.JudgeRightHandwise(vertex, ref direction);
            // When the direction cannot be judged an empty list is returned, not null.
            if (!handwise)
            {
                return result;
            }
            // 如果是右手螺旋顺时针，则应该是包含，外圈偏移
            if (direction == EdgeLoopAnalyser.RightHandwise._AntiClockwise)
            {
                // OffsetEdges moves a positive offset to the left of each edge, which is inward on
                // an anticlockwise loop, so the sign flips there, as in the Curve-based
                // GetOffsetCurves.
                offset = -offset;
            }
            // Edges are moved first and joined afterwards, and LinkEdges may insert bridge edges,
            // so the result can hold more edges than the input.
            result = OffsetEdges(loop, offset);
            LinkEdges(ref result);
            return result;
        }

        /// <summary>
        /// 分别将线环中的边向量指向偏移的方向偏移，而且实体用直线，弧线进行表示
        /// </summary>
        /// <param name="offset">偏移距离，+为向外偏移</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<LoopEdge> OffsetEdges(List<LoopEdge> lines, double offset)
        {
            List<LoopEdge> resoultEdges = new List<LoopEdge>();
            for (int i = 0; i < lines.Count; i++)
            {
                LoopEdge edge = lines[i];
                // ET_Fixed edges are copied unchanged and are not moved by the offset.
                if (edge.TheEdgeType == LoopEdge.EdgeType.ET_Fixed)
                {
                    var copyEdge = new LoopEdge(edge);
                    resoultEdges.Add(copyEdge);
                    continue;
                }
                XYZ start = edge.StartPoint;
                XYZ end = edge.EndPoint;
                if (edge.IsArc)
                {
                    // The arc keeps its centre and bulge, and only its radius changes, measured
                    // from centre to start. Example: radius 5 and offset 1 give 6, or 4 when the
                    // arc's normal is +Z.
                    XYZ cen = edge.Center();
                    double dis = (cen - start).GetLength();
                    double r = dis + offset;
                    // 曲率小且是凸形时，半径减
                    if (edge.Normal().IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        r = dis - offset;
                    }
                    // Both ends slide along their radii to the new radius, so the arc's sweep
                    // angle is kept.
                    XYZ startLine = (start - cen).Normalize() * r;
                    XYZ endLine = (end - cen).Normalize() * r;
                    XYZ startPt = cen + startLine;
                    XYZ endPt = cen + endLine;

                    LoopEdge newEdge = new LoopEdge(startPt, endPt, edge.Bulge, edge.CurveId, edge.TheEdgeType);
                    resoultEdges.Add(newEdge);
                }
                else
                {
                    // The edge's unit direction is rotated a quarter turn about Z and scaled by
                    // offset, and the result is added to both ends, giving a parallel edge of the
                    // same length. Example: from (0,0,0) to (10,0,0) with offset 2, both ends move
                    // 2 units perpendicular to the edge.
                    XYZ normal = Geometry.RotateTo((end - start).Normalize(), Math.PI / 2, XYZ.BasisZ) * offset;
                    XYZ startPt = start + normal;
                    XYZ endPt = end + normal;
                    LoopEdge newEdge = new LoopEdge(startPt, endPt, 0.0, edge.CurveId, edge.TheEdgeType);
                    resoultEdges.Add(newEdge);
                }

            }
            return resoultEdges;
        }

        /// <summary>
        /// 编辑线环，将首位不相连的两条线相连
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LinkEdges(ref List<LoopEdge> edges)
        {
            // Each edge is joined to the next, and the last wraps to the first, so the loop
            // closes.
            for (int i = 0; i < edges.Count; i++)
            {
                LoopEdge edge1 = edges[i];
                int inext = i + 1;
                if (i == edges.Count - 1)
                {
                    inext = 0;
                }
                LoopEdge edge2 = edges[inext];
                // On success the trimmed edges are written back into the list.
                if (TryLinkEdges(ref edge1, ref edge2))
                {
                    edges[i] = edge1;
                    edges[inext] = edge2;
                }
                else
                {
                    // When the two edges cannot be joined, a straight ET_Fixed edge with no
                    // CurveId bridges the gap, and i++ skips it so the next pass starts from
                    // edge2. At the last edge inext is 0, so the bridge is inserted at the front
                    // and the loop then ends.
                    var edge = new LoopEdge(edge1.EndPoint, edge2.StartPoint, 0.0, null, LoopEdge.EdgeType.ET_Fixed);
                    edges.Insert(inext, edge);
                    i++;
                }
            }
        }

        /// <summary>
        /// 尝试将两条线相连
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TryLinkEdges(ref LoopEdge edge1, ref LoopEdge edge2)
        {
            // Edges that already touch are left as they are.
            if (edge1.EndPoint.IsAlmostEqualTo(edge2.StartPoint))
            {
                return true;
            }
            Curve curve1 = edge1.ConvertToCurve(this._app);
            if (curve1 is null)
            {
                return false;
            }
            Curve curve2 = edge2.ConvertToCurve(this._app);
            if (curve2 is null)
            {
                return false;
            }
            // The midpoint of the gap is passed to Geometry.IntersectWithTwoCurves as a reference
            // point. Two arcs use false for both of its flags, and any other pair uses true.
            XYZ midPt = Geometry.CalculatMidPoint(edge1.EndPoint, edge2.StartPoint);
            XYZ inerPt = null;
            if (edge1.IsArc && edge2.IsArc)
            {
                inerPt = Geometry.IntersectWithTwoCurves(curve1, curve2, midPt, false, false, this._app);
            }
            else
            {
                inerPt = Geometry.IntersectWithTwoCurves(curve1, curve2, midPt, true, true, this._app);
            }
            // With no intersection both edges are left untouched, and LinkEdges adds a bridge
            // instead.
            if (inerPt is null)
            {
                return false;
            }
            // Both edges are moved onto the intersection so that they share one point.
            edge1.EndPoint = inerPt;
            edge2.StartPoint = inerPt;
            return true;
        }
    }
}
