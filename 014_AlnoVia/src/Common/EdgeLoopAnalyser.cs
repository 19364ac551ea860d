/*
 * Orders loose edges into a closed chain and judges which way a closed polygon turns.
 * SerializeEdgesToLoop indexes edges by endpoint and checks that each vertex joins exactly two
 * edges. It then walks from vertex to vertex with GetNextPoint, and OrientEdgeFromVertex turns
 * each edge so that consecutive edges share ends. JudgeRightHandwise works on vertex lists alone,
 * and the offset routines in CurveListHandle and EdgeLoopOffsetEditor use its RightHandwise result
 * to choose the sign of their offset.
 */
using NorvaDor;
using Assist;
using Autodesk.Revit.DB;
using AlnoVia.Utils;
using VelbeNex.RevitObjectCompareUtility;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AlnoVia.Common
{
    /// <summary>
    /// 边缘线环分析类
    /// </summary>
    public class EdgeLoopAnalyser
    {
        /// <summary>
        /// 右手螺旋方向
        /// </summary>
        public enum RightHandwise
        {
            //顺时针
            _Clockwise = 0,

            // 逆时针
            _AntiClockwise = 1
        }

        /// <summary>
        /// 将无序杂乱的边转化为首尾连接成环的序列
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SerializeEdgesToLoop(List<LoopEdge> edges, ref List<LoopEdge> serializedEdges, ref string message)
        {
            // A single edge is rejected at once as an open loop.
            if (edges.Count == 1)
            {
                message = "The edge loop is not closed.";
                return false;
            }

            // Endpoints are keyed through XYZEqualityComparer, so an end shared by two edges
            // collects both edges under one key.
            Dictionary<XYZ, List<LoopEdge>> ptDict = new Dictionary<XYZ, List<LoopEdge>>(new XYZEqualityComparer());
            foreach (var edge in edges)
            {
                XYZ startPoint = edge.StartPoint;
                XYZ endPoint = edge.EndPoint;
                if (!ptDict.ContainsKey(startPoint))
                {
                    List<LoopEdge> edgeTmp = new List<LoopEdge> { edge };
                    ptDict.Add(startPoint, edgeTmp);
                }
                else
                {
                    ptDict[startPoint].Add(edge);
                }
                if (!ptDict.ContainsKey(endPoint))
                {
                    List<LoopEdge> edgeTmp = new List<LoopEdge> { edge };
                    ptDict.Add(endPoint, edgeTmp);
                }
                else
                {
                    ptDict[endPoint].Add(edge);
                }
            }

            // beginPoint is the first key enumerated. The check below requires every vertex to
            // join exactly two edges: more than two means a branch, and one means an open end.
            XYZ beginPoint = null;
            foreach (var pt in ptDict)
            {
                XYZ dicPt = pt.Key;
                if (beginPoint is null)
                {
                    beginPoint = dicPt;
                }
                List<LoopEdge> edgeTmp = pt.Value;
                if (edgeTmp.Count > 2)
                {
                    message = "An edge loop vertex joins more than two edges.";
                    return false;
                }
                if (edgeTmp.Count == 1)
                {
                    message = "The edge loop is not closed.";
                    return false;
                }
            }

            // At each vertex the walk adds the edge joining lastPt to iteratorPt, turned to start
            // at lastPt, and the far end of the vertex's other edge becomes the next vertex. On
            // the first pass lastPt is the far end of edges[0], so the first edge added is the one
            // closing the loop into beginPoint. The walk stops when the next vertex would be
            // beginPoint again.
            var orderEdge = new List<LoopEdge>();
            XYZ iteratorPt = beginPoint;
            XYZ lastPt = null;
            double lastBulge = 0.0;
            while (ptDict.ContainsKey(iteratorPt))
            {
                List<LoopEdge> edgeTmp = ptDict[iteratorPt];
                if (lastPt is null)
                {
                    lastPt = GetOtherEndPoint(edgeTmp[0], iteratorPt);
                    lastBulge = edgeTmp[0].Bulge;
                }
                LoopEdge nextEdge = null;
                var nextPt = GetNextPoint(iteratorPt, edgeTmp, lastPt, lastBulge, ref nextEdge);
                if (nextEdge != null)
                {
                    LoopEdge resEdge = OrientEdgeFromVertex(nextEdge, lastPt);
                    orderEdge.Add(resEdge);
                }
                // A null next point means lastPt matched neither edge at this vertex, and this
                // failure sets no message.
                if (nextPt is null)
                {
                    return false;
                }
                if (nextPt.IsAlmostEqualTo(beginPoint))
                {
                    break;
                }
                lastPt = iteratorPt;
                iteratorPt = nextPt;
                // lastBulge carries the bulge of the edge just added. GetNextPoint uses it only
                // when two edges join the same pair of points.
                lastBulge = nextEdge.Bulge;
            }
            // One walk covers a single loop, so when the edges form several separate loops it
            // visits fewer edges than were given.
            if (orderEdge.Count != edges.Count)
            {
                message = "The edges form more than one loop.";
                return false;
            }
            // Results are appended to serializedEdges, and the list is left untouched on every
            // failure path.
            serializedEdges.AddRange(orderEdge);
            return true;
        }

        /// <summary>
        /// 判断闭合曲线是否为右手正时针系
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool JudgeRightHandwise(List<XYZ> loopEdgeVertex, ref RightHandwise direction)
        {
            // Fewer than three vertices give no turn to judge; false is returned and direction is
            // left unchanged.
            int count = loopEdgeVertex.Count;
            if (count < 3)
            {
                return false;
            }
            int clockwise = 0;
            int anticlockwise = 0;
            // Neighbours wrap around: index 0 takes the last vertex as previous, and index count -
            // 1 takes index 0 as next.
            for (int i = 0; i < count; i++)
            {
                XYZ pt1 = null;
                XYZ pt2 = loopEdgeVertex[i];
                XYZ pt3 = null;
                if (i == 0)
                {
                    pt1 = loopEdgeVertex[count - 1];
                    pt3 = loopEdgeVertex[i + 1];
                }
                else if (i == count - 1)
                {
                    pt1 = loopEdgeVertex[i - 1];
                    pt3 = loopEdgeVertex[0];
                }
                else
                {
                    pt1 = loopEdgeVertex[i - 1];
                    pt3 = loopEdgeVertex[i + 1];
                }
                // The cross product (next - cur) × (prev - cur) is compared with +Z and -Z.
                // Example: for (0,0), (1,0), (1,1), (0,1), at (1,0) it is (0,1,0) × (-1,0,0) =
                // (0,0,1). All four corners give +Z, clockwise reaches 4 and direction becomes
                // _AntiClockwise. Results matching neither are counted in no tally.
                XYZ crossVector = ((pt3 - pt2).CrossProduct(pt1 - pt2)).Normalize();
                if (crossVector.IsAlmostEqualTo(XYZ.BasisZ))
                {
                    clockwise++;
                }
                else if (crossVector.IsAlmostEqualTo(-XYZ.BasisZ))
                {
                    anticlockwise++;
                }
            }
            // On a tie every second vertex is kept and the test repeats. The list shrinks each
            // time, so repeated ties end below three vertices and return false.
            if (clockwise == anticlockwise)
            {
                List<XYZ> halfVertexList = new List<XYZ>();
                for (int i = 0; i < loopEdgeVertex.Count; i += 2)
                {
                    halfVertexList.Add(loopEdgeVertex[i]);
                }
                return JudgeRightHandwise(halfVertexList, ref direction);
            }
            else if (clockwise > anticlockwise)
            {
                direction = RightHandwise._AntiClockwise;
            }
            else
            {
                direction = RightHandwise._Clockwise;
            }
            return true;
        }

        /// <summary>
        /// 使边以给定顶点为起点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static LoopEdge OrientEdgeFromVertex(LoopEdge edge, XYZ vertex)
        {
            // An edge already starting at vertex within 0.0001 is returned as is. Otherwise the
            // ends are swapped, even when vertex matches neither end, an arc's bulge is negated
            // and a line's bulge is 0.0.
            XYZ start = edge.StartPoint;
            XYZ end = edge.EndPoint;
            if (start.IsAlmostEqualTo(vertex, 0.0001))
            {
                return edge;
            }
            if (edge.IsArc)
            {
                return new LoopEdge(end, start, -edge.Bulge, edge.CurveId, edge.TheEdgeType);
            }
            else
            {
                return new LoopEdge(end, start, 0.0, edge.CurveId, edge.TheEdgeType);
            }
        }

        /// <summary>
        /// Returns the end of edge opposite vertex, matching within 0.0001, or null when vertex is
        /// at neither end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ GetOtherEndPoint(LoopEdge edge, XYZ vertex)
        {
            XYZ start = edge.StartPoint;
            XYZ end = edge.EndPoint;
            if (vertex.IsAlmostEqualTo(start, 0.0001))
            {
                return end;
            }
            else if (vertex.IsAlmostEqualTo(end, 0.0001))
            {
                return start;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Expects at least two edges at vertex, which SerializeEdgesToLoop ensures. resEdge gets
        /// the edge leading back to lastPt, and the returned point is the far end of the other
        /// edge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ GetNextPoint(XYZ vertex, List<LoopEdge> edges, XYZ lastPt, double direction, ref LoopEdge resEdge)
        {
            XYZ nextPt1 = GetOtherEndPoint(edges[0], vertex);
            XYZ nextPt2 = GetOtherEndPoint(edges[1], vertex);
            // When both edges join vertex to lastPt, as with two edges between the same points,
            // resEdge gets the edge whose Bulge differs from direction (the previous edge's
            // bulge). The returned point is lastPt again.
            if (lastPt.IsAlmostEqualTo(nextPt1, 0.0001) && lastPt.IsAlmostEqualTo(nextPt2, 0.0001))
            {
                if (Geometry.IsEqual(direction, edges[0].Bulge))
                {
                    resEdge = edges[1];
                    return nextPt1;
                }
                else
                {
                    resEdge = edges[0];
                    return nextPt2;
                }
            }
            else if (lastPt.IsAlmostEqualTo(nextPt1, 0.0001))
            {
                resEdge = edges[0];
                return nextPt2;
            }
            else if (lastPt.IsAlmostEqualTo(nextPt2, 0.0001))
            {
                resEdge = edges[1];
                return nextPt1;
            }
            else
            {
                return null;
            }
        }
    }
}
