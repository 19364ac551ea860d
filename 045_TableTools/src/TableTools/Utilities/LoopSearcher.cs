/*
 * Turns boundary curves or prepared edges into closed loops of Revit curves by treating them as a
 * planar graph. Edges are grouped into nodes keyed by shared endpoints, and each node's edges are
 * sorted by direction. A walk starts at the lowest, then leftmost node, and each continuing step
 * takes the edge that follows the incoming one in that sorted order, so one walk traces one closed
 * path. After each closed path, the visited nodes and edges are pruned from the shared node list
 * and the walk restarts, until at most one node remains, two tries in a row fail, or a step budget
 * runs out. MapEdge objects are shared by both end nodes and by the found groups, so direction
 * marks and offset points set along the way reach the final curve creation.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using TableTools;
using XyzComparers;
using Geometry = NorvaDor.Geometry;
using Common = TopologySearch.LoopSearch.Common;

namespace TableTools.Utilities
{
    /// <summary>
    /// 封闭边界环路查找器
    /// 查找输入边界线组合构成的封闭环路
    /// </summary>
    public class LoopSearcher
    {
        /// <summary>
        /// Used to reach the active document when arcs are built and the application when curves
        /// are intersected, so the searcher needs a running Revit command context.
        /// </summary>
        private ExternalCommandData _commandData;
        /// <summary>
        /// Read only by the anticlockwise search: when true, that search returns as soon as its
        /// first path closes, keeping only the loop traced from the bottom-left node, without
        /// pruning or searching further.
        /// </summary>
        private bool _isSearchEdgeLoops;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isSearchEdgeLoops">是否查找外环路</param>
        public LoopSearcher(ExternalCommandData commandData, bool isSearchEdgeLoops)
        {
            _commandData = commandData;
            _isSearchEdgeLoops = isSearchEdgeLoops;
        }

        #region 查找边界环路

        /// <summary>
        /// 通过边界线曲线，查找得到边界线环路和边界线
        /// </summary>
        /// <param name="curveList">边界曲线列表</param>
        /// <returns></returns>
        public List<List<Curve>> GetEdgeLoopsByEdgeList(List<Curve> curveList)
        {
            // Pipeline for raw curves: curves become edges, edges become anticlockwise-sorted
            // nodes, and an anticlockwise walk groups edges into loops. Groups that repeat an edge
            // are then split and their joints corrected, and each group becomes curves built from
            // the edges' offset points. Curves are not split where they cross, so loops only form
            // where input curve endpoints coincide. An empty list comes back when the walk reports
            // failure.
            List<List<Curve>> curveLoopList = new List<List<Curve>>();

            //1.生成边界特殊数据结构
            List<MapEdge> edgeList = GetEdgeInfo(curveList);

            List<MapEdge> sortEaveList = FixEdgeList(edgeList);

            //3.生成基于边界点信息得到点的集合，按照一定规则排序集合里的元素
            List<MapNode> sortNodeList = new List<MapNode>();
            // The anticlockwise sort here must match the anticlockwise walk, because each
            // continuing step takes the edge after the incoming one in the node's stored order.
            GenerateNodeList(sortEaveList, MapNode.SearchType._Anticlockwise, ref sortNodeList);

            //4.生成边界分组
            List<List<MapEdge>> groupEdgeList = new List<List<MapEdge>>();
            if (!SearchAllEaveAnticlockwise(sortNodeList, out groupEdgeList))
            {
                return curveLoopList;
            }

            //5.重新排序边界分组
            List<List<MapEdge>> resetEdgeList = new List<List<MapEdge>>();
            // The corrected offset points are written onto the shared MapEdge objects, which is
            // how the joint work done inside ResetEdgeList reaches GenerateCurveLoops.
            ResetEdgeList(groupEdgeList, out resetEdgeList);

            //6.生成封闭环路
            GenerateCurveLoops(resetEdgeList, false, out curveLoopList);

            return curveLoopList;
        }

        /// <summary>
        /// 基于已定义边界，生成边界环路
        /// </summary>
        /// <param name="edgeList"></param>
        /// <returns></returns>
        public List<List<Curve>> GetCellsEdgeLoops(List<MapEdge> edgeList)
        {
            // Pipeline for prepared edges: edges are first split at every mutual crossing, nodes
            // are sorted clockwise, dangling nodes are pruned, and a clockwise walk collects each
            // cell's edges. These edges become curves that run between the edges' own start and
            // end points.
            List<List<Curve>> curveLoopList = new List<List<Curve>>();

            //2.边界排序处理
            List<MapEdge> sortEaveList = FixEdgeList(SortEdges(edgeList));

            //3.生成基于边界点信息得到点的集合，按照一定规则排序集合里的元素
            List<MapNode> sortNodeList = new List<MapNode>();
            GenerateNodeList(sortEaveList,MapNode.SearchType._Clockwise, ref sortNodeList);

            // Pruning before the walk repeatedly removes nodes with fewer than two edges, so
            // branches that end at a free node are gone before the first start node is chosen.
            FilterNodesAndEdges(ref sortNodeList);

            //4.生成边界分组
            List<List<MapEdge>> groupEdgeList = new List<List<MapEdge>>();
            if (!SearchAllEaveClockwise(sortNodeList, out groupEdgeList))
            {
                return curveLoopList;
            }

            //5.生成封闭环路
            GenerateCurveLoops(groupEdgeList, true, out curveLoopList);

            return curveLoopList;
        }

        #endregion

        #region 获取边界处理后的数据结构

        /// <summary>
        /// 得到边界数据信息
        /// </summary>
        /// <param name="curveList"></param>
        /// <returns></returns>
        private List<MapEdge> GetEdgeInfo(List<Curve> curveList)
        {
            // Each curve becomes an edge flattened to Z = 0, with its list index as ElementId and
            // zero half widths. Only curves whose exact type is Arc or Line are kept, so any other
            // curve type is dropped and the IDs then skip its index.
            List<MapEdge> result = new List<MapEdge>();

            for (int i = 0; i < curveList.Count; i++)
            {
                Curve curve = curveList[i];
                XYZ startPoint = curve.GetHYEndPoint(0); ;
                XYZ startVec = new XYZ(startPoint.X, startPoint.Y, 0);
                XYZ endPoint = curve.GetHYEndPoint(1);
                XYZ endVec = new XYZ(endPoint.X, endPoint.Y, 0);

                if (curve.GetType() == typeof(Arc))
                {
                    Arc curArc = curve as Arc;
                    XYZ center = curArc.Center;
                    // The arc centre is flattened like the endpoints, while the arc's own normal
                    // is passed on unchanged.
                    XYZ centerV = new XYZ(center.X, center.Y, 0);

                    MapEdge edge = MapEdge.NewEdge(new ElementId(i), startVec, endVec, centerV, curArc.Normal, 0.0, 0.0);
                    result.Add(edge);
                }
                else if (curve.GetType() == typeof(Line))
                {
                    MapEdge edge = MapEdge.NewEdge(new ElementId(i), startVec, endVec,  0.0, 0.0);
                    result.Add(edge);
                }
            }

            return result;
        }

        /// <summary>
        /// 边界曲线分割处理
        /// </summary>
        /// <param name="edgeList"></param>
        /// <returns></returns>
        private List<MapEdge> SortEdges(List<MapEdge> edgeList)
        {
            // Splits edges where they cross each other. Each edge starts with its two endpoints,
            // and every pairwise intersection is added to both edges' point lists. The points are
            // then deduplicated and ordered along the curve, and consecutive pairs become new
            // edges that keep the original ComponentId, half widths and, for arcs, the centre.
            // Example: a line from (0,0) to (10,0) crossed at x = 4 and x = 7 yields sorted points
            // 0, 4, 7, 10 and three edges.
            List<MapEdge> result = new List<MapEdge>();

            //存取每条边的交点集合
            List<List<XYZ>> originalPointsList = new List<List<XYZ>>();
            //存取边转换成的Curve
            List<Curve> originalCurvesList = new List<Curve>();

            foreach (MapEdge edge in edgeList)
            {
                List<XYZ> pointList = new List<XYZ>();
                pointList.Add(edge.StartPoint);
                pointList.Add(edge.EndPoint);
                originalPointsList.Add(pointList);

                XYZ startPoint = edge.StartPoint;
                XYZ endPoint = edge.EndPoint;
                Curve curve = null;

                if (edge.IsArcEdge)
                {
                    XYZ center = edge.Center;
                    XYZ midPoint = Geometry.CalculatMidPoint(startPoint, endPoint, center, XYZ.BasisZ);
                    // Arcs are rebuilt through a midpoint computed around the stored centre with
                    // the Z axis, so the edge's own normal plays no part here.
                    curve = _commandData.Application.ActiveUIDocument.Document.CreatHYArc(startPoint, endPoint, midPoint);
                }
                else
                {
                    curve = ObmeMexEx.HYGetBound(startPoint, endPoint);
                }
                originalCurvesList.Add(curve);
            }

            // Each unordered pair is tested once because j starts after i, so the work grows with
            // the square of the edge count; every hit is recorded on both edges of the pair.
            for (int i = 0; i < originalCurvesList.Count; i++)
            {
                Curve curve1 = originalCurvesList[i];

                for (int j = i + 1; j < originalCurvesList.Count; j++)
                {
                    Curve curve2 = originalCurvesList[j];
                    IntersectionResultArray resultArray = null;
                    // Only results reported as Overlap contribute points; any other comparison
                    // result adds nothing to either edge.
                    if (curve1.Intersect(curve2, out resultArray) == SetComparisonResult.Overlap)
                    {
                        foreach (IntersectionResult ir in resultArray)
                        {
                            if (ir.XYZPoint != null)
                            {
                                originalPointsList[i].Add(ir.XYZPoint);
                                originalPointsList[j].Add(ir.XYZPoint);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < edgeList.Count; i++)
            {
                MapEdge edge = edgeList[i];

                Curve curve = originalCurvesList[i];
                List<XYZ> pointList = originalPointsList[i];

                List<XYZ> sortPointList = Common.UniqueAndSortIntersectPoints(curve, pointList);

                // Fewer than two distinct points leave nothing to span, so the edge is dropped.
                // Exactly two means no crossing lies inside, so the original edge object is kept
                // as is.
                if (sortPointList.Count < 2)
                {
                    continue;
                }

                if (sortPointList.Count == 2)
                {
                    result.Add(edge);
                    continue;
                }

                //三个点，四个点的情况
                double posiWidth = edge.PositiveHalfWidth;
                double negaWidth = edge.NegativeHalfWidth;
                XYZ center = edge.Center;

                for (int j = 0; j < sortPointList.Count - 1; j++)
                {
                    XYZ startPoint = sortPointList[j];
                    XYZ endPoint = sortPointList[j + 1];
                    // Pieces shorter than 0.0001 are skipped, which drops zero-length gaps between
                    // near-duplicate points.
                    if (Geometry.LessThan(startPoint.DistanceTo(endPoint),0.0001))
                    {
                        continue;
                    }
                    if (edge.IsArcEdge)
                    {
                        // Split arc pieces always use the Z axis as their normal, whatever the
                        // original edge carried.
                        MapEdge tempEdge = MapEdge.NewEdge(edge.ComponentId, startPoint, endPoint, center, XYZ.BasisZ, posiWidth, negaWidth);
                        result.Add(tempEdge);
                    }
                    else
                    {
                        MapEdge tempEdge = MapEdge.NewEdge(edge.ComponentId, startPoint, endPoint, posiWidth, negaWidth);
                        result.Add(tempEdge);
                    }
                }
            }

            return result;
        }

        #endregion

        #region 获取过滤后的边界数据

        private List<MapEdge> FixEdgeList(List<MapEdge> edgeList)
        {
            return edgeList;
        }

        #endregion

        #region 查找封闭环路

        /// <summary>
        /// Builds one node per distinct endpoint, using XyzEqualityComparer to decide which points
        /// are the same node, and adds each edge to both of its end nodes. Each node's edge list is
        /// then sorted in the requested direction, and the nodes are appended to the caller's list,
        /// which is not cleared first.
        /// </summary>
        private void GenerateNodeList(List<MapEdge> edgeList, MapNode.SearchType searchType, ref List<MapNode> sortNodeList)
        {
            Dictionary<XYZ, MapNode> nodeDic = new Dictionary<XYZ, MapNode>(new XyzEqualityComparer());

            foreach (MapEdge edge in edgeList)
            {
                XYZ startPt = edge.StartPoint;
                if (!nodeDic.ContainsKey(startPt))
                {
                    List<MapEdge> edgeL = new List<MapEdge>();
                    edgeL.Add(edge);
                    MapNode node = new MapNode(startPt, edgeL);
                    nodeDic.Add(startPt, node);
                }
                else
                {
                    nodeDic[startPt].AddEdge(edge);
                }

                XYZ endPt = edge.EndPoint;
                if (!nodeDic.ContainsKey(endPt))
                {
                    List<MapEdge> edgeL = new List<MapEdge>();
                    edgeL.Add(edge);
                    MapNode node = new MapNode(endPt, edgeL);
                    nodeDic.Add(endPt, node);
                }
                else
                {
                    nodeDic[endPt].AddEdge(edge);
                }
            }

            foreach (var item in nodeDic)
            {
                //逆时针
                if (searchType == MapNode.SearchType._Anticlockwise)
                {
                    item.Value.AnticlockwiseSortElements();
                }
                else
                {
                    item.Value.ClockwiseSortElements();
                }

                sortNodeList.Add(item.Value);
            }
        }

        /// <summary>
        /// 和右侧边界交点位置
        /// </summary>
        /// <param name="point"></param>
        /// <param name="prevEdge"></param>
        /// <param name="nextEdge"></param>
        private void ExtendEdgeToMakeRightAngle(XYZ point, ref MapEdge prevEdge, ref MapEdge nextEdge)
        {
            // At a shared node, builds the previous edge's negative-side curve and the next edge's
            // positive-side curve as seen from that node, then intersects them with the node as
            // reference point. The start points on those sides are moved to the meeting point so
            // the two offset outlines join there. When no meeting point is found, both edges stay
            // unchanged.
            Curve curve1 = null;
            XYZ startPt1 = prevEdge.CurNegativeStartPoint(point);
            XYZ endPt1 = prevEdge.CurNegativeEndPoint(point);

            if (prevEdge.IsArcEdge)
            {
                XYZ center = prevEdge.Center;
                XYZ midPoint = Geometry.CalculatMidPoint(startPt1, endPt1, center, XYZ.BasisZ);
                curve1 = _commandData.Application.ActiveUIDocument.Document.CreatHYArc(startPt1, endPt1, midPoint);
            }
            else
            {
                curve1 = ObmeMexEx.HYGetBound(startPt1, endPt1);
            }

            Curve curve2 = null;
            XYZ startPt2 = nextEdge.CurPositiveStartPoint(point);
            XYZ endPt2 = nextEdge.CurPositiveEndPoint(point);

            if (nextEdge.IsArcEdge)
            {
                XYZ center = nextEdge.Center;
                XYZ midPoint = Geometry.CalculatMidPoint(startPt2, endPt2, center, XYZ.BasisZ);
                curve2 = _commandData.Application.ActiveUIDocument.Document.CreatHYArc(startPt2, endPt2, midPoint);
            }
            else
            {
                curve2 = ObmeMexEx.HYGetBound(startPt2, endPt2);
            }

            XYZ jointPoint = Geometry.IntersectWithTwoCurves(curve1, curve2, point, true, true, _commandData.Application.Application);

            if (jointPoint != null)
            {
                prevEdge.SetCurNegativeStartPoint(point, jointPoint);
                nextEdge.SetCurPositiveStartPoint(point, jointPoint);
            }
        }

        // 发现逆时针 所有 边界 ：从最左下角的点开始找
        /// <summary>
        /// 查找逆时针边界列表
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="edgeList"></param>
        /// <returns></returns>
        private bool SearchAllEaveAnticlockwise(List<MapNode> nodeList, out List<List<MapEdge>> edgeList)
        {
            // winding works as a state flag. -1 before the first walk and 1 after a path closes
            // both force a fresh start from the current bottom-left node with new point, bulge and
            // edge lists. 0 means a path is still open. A failed step retries from the same node
            // with the start rule, and two failures in a row end the search, keeping the open
            // path's edges if at least one step was taken.
            edgeList = new List<List<MapEdge>>();

            int winding = -1;
            int searchCount = 0; // 搜索次数
            int totalCount = 0;  // 总搜索次数
            // Budget example: 10 nodes at entry allow 40 counted steps, counting both fresh starts
            // and successful moves; the limit is not recomputed as nodes are pruned.
            int allCount = nodeList.Count * 4; // 最大搜索次数

            bool startSearch = true;
            List<XYZ> sortPointList = null;
            List<double> sortBulgeList = null;
            List<MapEdge> sortEdgeList = null;
            MapNode curNode = null;
            MapNode lastNode = null;

            // With fewer than two nodes no path can form, so the method returns true with the
            // groups it already holds, possibly none.
            while (nodeList.Count > 1 && searchCount < 2 && totalCount < allCount)
            {
                if (winding == -1 || winding == 1)
                {
                    sortPointList = new List<XYZ>();
                    sortBulgeList = new List<double>();
                    sortEdgeList = new List<MapEdge>();
                    MapNode tempNode = FindBottomLeftNode(nodeList);
                    // This is the only path by which the search reports failure.
                    if (tempNode == null)
                        return false;
                    curNode = tempNode;
                    sortPointList.Add(curNode.Position);
                    totalCount++;
                    lastNode = null; startSearch = true;
                }

                MapEdge curEdge = null;
                MapNode nextNode = FindNextNode(startSearch, lastNode, curNode, nodeList, MapNode.SearchType._Anticlockwise, ref curEdge);

                if (nextNode != null)
                {
                    // The bulge of each traversed edge is taken from its current start node; the
                    // point and bulge lists run in parallel and describe the path as a polyline
                    // for the intersection step.
                    double curBulge = curEdge.CurBulge(curNode.Position);
                    sortBulgeList.Add(curBulge);
                    sortEdgeList.Add(curEdge);

                    lastNode = curNode; startSearch = false;
                    curNode = nextNode;
                    sortPointList.Add(curNode.Position);
                    totalCount++;

                    // Closure compares the newest point with the first, so a path closes as soon
                    // as it returns to its start node, including a walk that goes out and back
                    // along a single edge.
                    if (IsClosePolyline(sortPointList))
                    {
                        // On closing, one more bulge is taken at the closing point, so the bulge
                        // list ends with as many entries as the point list.
                        double nextBulge = curEdge.CurBulge(curNode.Position);
                        sortBulgeList.Add(nextBulge);

                        if (sortPointList.Count > 1)
                        {
                            edgeList.Add(sortEdgeList);
                        }

                        if (_isSearchEdgeLoops)
                        {
                            return true;
                        }

                        //取相交部分作为边界
                        CalculatePartialPolygonItersection(ref nodeList, sortPointList, sortBulgeList);
                        winding = 1;
                    }
                    else
                    {
                        winding = 0;
                    }
                    searchCount = 0;
                }
                else
                {
                    lastNode = null; startSearch = true;
                    searchCount++;
                    if (searchCount == 2 && sortPointList.Count > 1)
                    {
                        edgeList.Add(sortEdgeList);
                    }
                }
            }

            return true;
        }

        //发现顺时针 所有 边界 ：即封闭环路
        /// <summary>
        /// 查找顺时针边界列表
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="edgeList"></param>
        /// <returns></returns>
        private bool SearchAllEaveClockwise(List<MapNode> nodeList, out List<List<MapEdge>> edgeList)
        {
            // Same state machine, budget and failure rules as the anticlockwise search, but it
            // steps clockwise and never stops at the first loop. After each closed path it removes
            // that path's nodes under the junction rules of SimplifyClosedPolygon1 and prunes any
            // node left with fewer than two edges before starting again from the new bottom-left
            // node.
            edgeList = new List<List<MapEdge>>();

            int winding = -1;
            int searchCount = 0; // 搜索次数
            int totalCount = 0;  // 总搜索次数
            int allCount = nodeList.Count * 4; // 最大搜索次数

            bool startSearch = true;
            List<XYZ> sortPointList = null;
            List<double> sortBulgeList = null;
            List<MapEdge> sortEdgeList = null;
            MapNode curNode = null;
            MapNode lastNode = null;

            while (nodeList.Count > 1 && searchCount < 2 && totalCount < allCount)
            {
                if (winding == -1 || winding == 1)
                {
                    sortPointList = new List<XYZ>();
                    sortBulgeList = new List<double>();
                    sortEdgeList = new List<MapEdge>();
                    MapNode tempNode = FindBottomLeftNode(nodeList);
                    if (tempNode == null)
                        return false;
                    curNode = tempNode;
                    sortPointList.Add(curNode.Position);
                    totalCount++;
                    lastNode = null; startSearch = true;
                }

                MapEdge curEdge = null;
                MapNode nextNode = FindNextNode(startSearch, lastNode, curNode, nodeList, MapNode.SearchType._Clockwise, ref curEdge);

                if (nextNode != null)
                {
                    double curBulge = curEdge.CurBulge(curNode.Position);
                    sortBulgeList.Add(curBulge);
                    sortEdgeList.Add(curEdge);

                    lastNode = curNode; startSearch = false;
                    curNode = nextNode;
                    sortPointList.Add(curNode.Position);
                    totalCount++;

                    if (IsClosePolyline(sortPointList))
                    {
                        double nextBulge = curEdge.CurBulge(curNode.Position);
                        sortBulgeList.Add(nextBulge);

                        if (sortPointList.Count > 1)
                        {
                            edgeList.Add(sortEdgeList);
                        }

                        // Order matters: SimplifyClosedPolygon1 matches path points to nodes by
                        // reference, so it runs while the path still holds the nodes' own Position
                        // objects. FilterNodesAndEdges then clears the nodes that this removal
                        // left with fewer than two edges.
                        SimplifyClosedPolygon1(ref nodeList, sortPointList);
                        FilterNodesAndEdges(ref nodeList);

                        winding = 1;
                    }
                    else
                    {
                        winding = 0;
                    }
                    searchCount = 0;
                }
                else
                {
                    lastNode = null; startSearch = true;
                    searchCount++;
                    if (searchCount == 2 && sortPointList.Count > 1)
                    {
                        edgeList.Add(sortEdgeList);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 查找锚点，Y最小处，X最小处
        /// </summary>
        /// <param name="nodeList"></param>
        /// <returns></returns>
        private MapNode FindBottomLeftNode(List<MapNode> nodeList)
        {
            // The search is seeded with the first node's position, so the first node sets the
            // initial result through the equality branch; an empty list would throw here. A later
            // node within 0.0001 of the current best replaces it, so among coincident nodes the
            // last one wins. Example: nodes at (0,1), (2,0) and (1,0) give (1,0), because (2,0) is
            // lower than (0,1) and (1,0) ties on Y with a smaller X.
            XYZ bottomLeftPt = nodeList[0].Position; //左下角点
            MapNode bottomLeftNode = null;

            foreach (MapNode node in nodeList)
            {
                XYZ searchPt = node.Position;

                if (searchPt.IsAlmostEqualTo(bottomLeftPt, 0.0001))//同一个像素
                {
                    bottomLeftNode = node;
                }
                else if (IsMoreLeftBottomPoint(searchPt, bottomLeftPt))//寻找Y值最小的点;相同的Y值，寻找X值最小的点
                {
                    bottomLeftPt = searchPt;
                    bottomLeftNode = node;
                }
            }

            return bottomLeftNode;
        }

        /// <summary>
        /// 寻找Y值最小的点;相同的Y值，寻找X值最小的点
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        /// <returns></returns>
        private bool IsMoreLeftBottomPoint(XYZ src, XYZ dest)
        {
            // Y is compared first with tolerance through Geometry.IsEqual, and X only breaks ties;
            // points equal on both axes return false.
            if (Geometry.IsEqual(src.Y, dest.Y))
            {
                if (Geometry.LessThan(src.X, dest.X))
                {
                    return true;
                }
            }
            else
            {
                if (Geometry.LessThan(src.Y, dest.Y))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 查找下一个节点和当前边界
        /// </summary>
        /// <param name="startSearch"></param>
        /// <param name="lastNode"></param>
        /// <param name="curNode"></param>
        /// <param name="nodeList"></param>
        /// <param name="searchType"></param>
        /// <param name="curEdge"></param>
        /// <returns></returns>
        private MapNode FindNextNode(bool startSearch, MapNode lastNode, MapNode curNode, List<MapNode> nodeList, MapNode.SearchType searchType, ref MapEdge curEdge)
        {
            // 1.初始点搜索

            MapNode nextNode = null;
            // At a start node the edges are sorted in place with AngleComparer around the node,
            // which also reorders the node's own EdgeList for later steps. The loop counts the
            // leading edges whose winding is -1 and whose angle lies in (π, 3π/2]. The chosen edge
            // is the one right after that run, or the last edge if every edge qualifies. Example:
            // with three edges, two qualifying gives index 2, none gives index 0, and all three
            // give index 2.
            if (startSearch)
            {
                List<MapEdge> curEdgeList = curNode.EdgeList;
                double angle = 3.1416926535897933;//计算初始角的角度时确定的一个旋转值
                curEdgeList.Sort(new AngleComparer(curNode.Position, angle));

                int jf = 0;
                int nCount = 0;
                for (; jf < curEdgeList.Count; jf++)
                {
                    MapEdge edge = curEdgeList[jf];
                    int winding = 0;
                    //得到当前边的缠绕值【-1顺时针，1逆时针】
                    edge.GetWinding(curNode.Position, ref winding);

                    if (winding != -1)
                    {
                        break;
                    }
                    double a = 0.0;
                    //得到当前边与坐标方向形成的夹角（逆时针）
                    edge.GetAngle(curNode.Position, ref a);
                    if (!Geometry.GreaterThan(a, Math.PI) || !Geometry.Lessthan_Or_Equal(a, 3 * Math.PI / 2))
                    {
                        break;
                    }
                    nCount++;
                }

                int jf1 = 0;
                if (nCount > 0)
                {
                    jf1 += nCount;
                    if (nCount == curEdgeList.Count)
                    {
                        jf1--;
                    }
                }

                // 找到当前edge
                curEdge = curEdgeList[jf1];
                // The direction set here from the current node feeds the IsPositiveDirection check
                // that GenerateCurveLoops uses to choose offset points.
                curEdge.SetIsPositiveDirection(curNode.Position);
                XYZ endPoint = curEdge.CurEndPoint(curNode.Position);
                // The next node is found by matching the edge's far end against the live node
                // list, so an edge leading to a pruned node yields null and counts as a failed
                // step.
                nextNode = FindMatchNode(nodeList, endPoint);
            }
            else
            {
                // On a continuing step, the node's edge that leads back to the previous node is
                // located, and the one after it in the node's sorted order is taken, wrapping past
                // the end to index 0. Example: with three edges and the incoming one at index 2,
                // index 0 is used; a node with a single edge sends the walk back along it. When no
                // link back is found, the result is null.
                int jl = curNode.FindLinkEdgeWithOtherNode(lastNode.Position, searchType);
                if (jl != -1)
                {
                    jl++;
                    if (jl == curNode.EdgeList.Count)
                    {
                        jl = 0;
                    }
                    curEdge = curNode.EdgeList[jl];
                    curEdge.SetIsPositiveDirection(curNode.Position);
                    XYZ endPoint = curEdge.CurEndPoint(curNode.Position);
                    nextNode = FindMatchNode(nodeList, endPoint);
                }
            }

            return nextNode;
        }

        /// <summary>
        /// 根据边界终点在节点查找对应的节点（重合点）
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private MapNode FindMatchNode(List<MapNode> nodeList, XYZ point)
        {
            // Linear scan that returns the first node within 0.0001 of the point, or null; this is
            // the same tolerance used when testing whether a path has closed.
            foreach (MapNode m in nodeList)
            {
                if (point.IsAlmostEqualTo(m.Position, 0.0001))
                {
                    return m;
                }
            }

            return null;
        }

        #region 过滤封闭多边形（重要算法--删除部分封闭多边形--保证无多余边界）

        private bool IsClosePolyline(List<XYZ> sortPointList)
        {
            // A single point cannot close a path, even though it equals itself.
            if (sortPointList.Count < 2)
            {
                return false;
            }
            return sortPointList[0].IsAlmostEqualTo(sortPointList[sortPointList.Count - 1], 0.0001);
        }

        /// <summary>
        /// 简化产生的封闭多边形：移除环路上的节点及其边界
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="pointList"></param>
        private void SimplifyClosedPolygon1(ref List<MapNode> nodeList, List<XYZ> pointList)
        {
            // Each path point except the repeated closing one is matched to a node by reference
            // rather than by coordinates, which works because the walk stores the nodes' own
            // Position objects; a point with no such node is skipped. Nodes with more than two
            // edges are recorded as junctions. Every matched node starts as a removal candidate,
            // and the junction rules below then trim that candidate list.
            List<int> removeIndexList = new List<int>();
            //连接多于两条边界的节点
            List<int> junctionIndexList = new List<int>();

            for (int i = 0; i < pointList.Count - 1; i++)
            {
                XYZ point = pointList[i];

                for (int j = 0; j < nodeList.Count; j++)
                {
                    if (ReferenceEquals(point, nodeList[j].Position))
                    {
                        if (nodeList[j].EdgeList.Count > 2)
                        {
                            junctionIndexList.Add(j);
                        }
                        removeIndexList.Add(j);
                        break;
                    }
                }
            }

            int junctionCount = junctionIndexList.Count;
            // With one junction, that node is kept and every other node on the path is removed
            // with its edges. Example: a cell attached to the rest of the graph at a single node
            // loses all its nodes except that one.
            if (junctionCount == 1)
            {
                int targetIndex = junctionIndexList[0];
                int index = removeIndexList.FindIndex(p => p == targetIndex);
                if (index != -1)
                {
                    removeIndexList.RemoveAt(index);
                }
            }
            else if (junctionCount >= 2)
            {
                // With two or more junctions and the path starting at the first one, the starting
                // junction and everything from the second junction onward are kept, so only the
                // nodes strictly between them are removed. Example: candidates [n0, n1, n2, n3,
                // n4] with junctions n0 and n3 shrink to [n1, n2]. When the two junctions are
                // adjacent, no node is removed, so the edge joining them is deleted directly in
                // both directions.
                int firstIndex = junctionIndexList[0];
                int firstPos = removeIndexList.FindIndex(p => p == firstIndex);
                if (firstPos == 0)
                {
                    int secondIndex = junctionIndexList[1];
                    int secondPos = removeIndexList.FindIndex(p => p == secondIndex);
                    if (secondPos != -1)
                    {
                        if (secondPos - firstPos == 1)
                        {
                            // firstPos and secondPos are positions in removeIndexList, not node
                            // indexes; the node indexes are firstIndex and secondIndex.
                            XYZ firstPoint = nodeList[firstIndex].Position;
                            XYZ secondPoint = nodeList[secondIndex].Position;
                            RemoveEdgeOnNodes(firstPoint, secondPoint, ref nodeList);
                            RemoveEdgeOnNodes(secondPoint, firstPoint, ref nodeList);
                        }
                        removeIndexList.RemoveRange(secondPos, removeIndexList.Count - secondPos);
                        removeIndexList.RemoveAt(firstPos);
                    }
                }
                else if (firstPos > 0)
                {
                    // When the first junction is later in the path, the run from the first to the
                    // last junction, inclusive, is kept, and the nodes before and after it are
                    // removed. Example: candidates [n0, n1, n2, n3, n4] with junctions n1 and n3
                    // leave [n0, n4] for removal.
                    int lastIndex = junctionIndexList[junctionIndexList.Count - 1];
                    int lastPos = removeIndexList.FindIndex(p => p == lastIndex);
                    if (lastPos != -1)
                    {
                        removeIndexList.RemoveRange(firstPos, lastPos - firstPos + 1);
                    }
                }
            }

            // With no junctions every path node is removed. Indices are sorted and removed from
            // the highest down, so each removal leaves the lower indices still valid.
            if (removeIndexList.Count != 0)
            {
                removeIndexList.Sort();
                for (int i = removeIndexList.Count - 1; i > -1; i--)
                {
                    RemoveNodeAndEdge(removeIndexList[i], ref nodeList);
                }
            }
        }

        /// <summary>
        /// 切割有交点的边界环路【取交集部分：多段封闭曲线】
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="pointList"></param>
        /// <param name="bulgeList"></param>
        private void CalculatePartialPolygonItersection(ref List<MapNode> nodeList, List<XYZ> pointList, List<double> bulgeList)
        {
            // The closed path and its bulges are split by a library call into simple closed
            // polylines plus a flat list of edge descriptions. Each polyline is fitted into a
            // point polygon, with 200 mm converted to feet as the fitting parameter, and polylines
            // whose fitting fails are left out. Nodes on any described edge, or for which
            // PointInPloygon returns anything but -1 against a fitted polygon, are marked. Edges
            // that join two marked nodes are then removed from both ends.
            List<List<XYZ>> polylineList = new List<List<XYZ>>();
            List<List<double>> bulgeTotalList = new List<List<double>>();
            List<NorvaDor.EdgeInfo> edgeInfoList = new List<NorvaDor.EdgeInfo>();
            Geometry.ConvertToSimpleClosedPolylineAndSimpleCurve(pointList, bulgeList, ref polylineList, ref bulgeTotalList, ref edgeInfoList);

            List<List<XYZ>> fittingPolylineList = new List<List<XYZ>>();

            for (int i = 0; i < polylineList.Count; i++)
            {
                List<XYZ> polyline = polylineList[i];
                List<double> bulgeTotal = bulgeTotalList[i];
                List<XYZ> fittingPolyline = new List<XYZ>();
                if (Geometry.GetFittingPolyline(polyline, bulgeTotal, ref fittingPolyline, Common.MMToFeet(200.0)))
                {
                    fittingPolylineList.Add(fittingPolyline);
                }
            }
            
            //通过判断节点是否都在直线内侧，来删除无需显示的节点，保证显示结果
            List<int> removeIndexList = new List<int>();
            List<UV> toRemoveUVList = new List<UV>();

            for (int i = 0; i < nodeList.Count; i++)
            {
                XYZ nodePoint = nodeList[i].Position;

                bool isContinue = false;

                for (int j = 0; j < edgeInfoList.Count; j++)
                {
                    NorvaDor.EdgeInfo edgeInfo = edgeInfoList[j];

                    // Descriptions whose ends coincide within 0.0001 have no segment to test
                    // against, so they are skipped.
                    if (edgeInfo.StartPoint.IsAlmostEqualTo(edgeInfo.EndPoint, 0.0001))
                    {
                        continue;
                    }

                    if (edgeInfo.IsArc)
                    {
                        // Arc descriptions carry only a bulge, so the centre is rebuilt from the
                        // endpoints and bulge before the on-arc test.
                        XYZ arcCenter = null;
                        Geometry.GetCenterWithBulge(edgeInfo.StartPoint, edgeInfo.EndPoint, edgeInfo.Bulge, ref arcCenter);

                        if (Geometry.Is_Point_OnSegment(edgeInfo.StartPoint, edgeInfo.EndPoint, arcCenter, XYZ.BasisZ, nodePoint))
                        {
                            removeIndexList.Add(i);
                            toRemoveUVList.Add(new UV(nodePoint.X, nodePoint.Y));
                            isContinue = true;
                            break;
                        }
                    }
                    else
                    {
                        if (Geometry.Is_Point_OnSegment(edgeInfo.StartPoint, edgeInfo.EndPoint, nodePoint))
                        {
                            removeIndexList.Add(i);
                            toRemoveUVList.Add(new UV(nodePoint.X, nodePoint.Y));
                            isContinue = true;
                            break;
                        }
                    }
                }

                // A node already found on an edge is not tested against the fitted polygons, which
                // keeps it to one entry in each of the two parallel lists.
                if (isContinue)
                {
                    continue;
                }

                //修补点范围内部，衔接的圆弧（对于大圆拆小分）

                for (int j = 0; j < fittingPolylineList.Count; j++)
                {
                    List<XYZ> polyline = fittingPolylineList[j];

                    //衔接的凸点只需出现在边界外，即可判断要删除，不用进入边界内
                    //发现当前点在圆内
                    if (Geometry.PointInPloygon(polyline, nodePoint) != -1)
                    {
                        // Breaking after the first hit likewise keeps one entry per node, so
                        // removeIndexList and toRemoveUVList stay aligned index for index.
                        removeIndexList.Add(i);
                        //用于减去冗余的边界
                        toRemoveUVList.Add(new UV(nodePoint.X, nodePoint.Y));
                        break;
                    }
                }
            }

            List<int> toDeleteNodeList = new List<int>();

            // Entry i of the UV list is the XY position of the node at removeIndexList[i]. An edge
            // is dropped only when its far end is also marked, so edges leading from the marked
            // region to unmarked nodes survive.
            for (int i = 0; i < toRemoveUVList.Count; i++)
            {
                int nodeIndex = removeIndexList[i];

                MapNode node = nodeList[nodeIndex];
                List<MapEdge> edgeList = node.EdgeList;
                XYZ curPt = node.Position;

                for (int k = 0; k < edgeList.Count; k++)
                {
                    XYZ otherPt = edgeList[k].CurEndPoint(curPt);

                    UV otherUV = new UV(otherPt.X, otherPt.Y);

                    // Matching by UV ignores Z and uses a 0.0001 tolerance.
                    int toRemoveUVI = toRemoveUVList.FindIndex(n => n.IsAlmostEqualTo(otherUV, 0.0001));
                    if (toRemoveUVI == -1)
                    {
                        continue;
                    }

                    MapNode otherNode = FindMatchNode(nodeList, otherPt);
                    if (otherNode == null)
                    {
                        continue;
                    }

                    //需要移除
                    edgeList.RemoveAt(k);
                    // Stepping k back keeps the loop on the edge that shifted into the removed
                    // slot.
                    k--;

                    // The matching edge on the other node is found with the anticlockwise lookup,
                    // which is the order this search keeps its nodes in, and is removed there too
                    // so both ends stay consistent.
                    int index = otherNode.FindLinkEdgeWithOtherNode(curPt, MapNode.SearchType._Anticlockwise);
                    if (index != -1)
                    {
                        otherNode.RemoveEdge(index);
                    }
                }

                // A node left with no edges is scheduled for deletion; otherwise its remaining
                // edges are sorted anticlockwise again so later steps use the new order.
                if (edgeList.Count == 0)
                {
                    toDeleteNodeList.Add(nodeIndex);
                }
                else
                {
                    node.AnticlockwiseSortElements();
                }
            }

            // Nodes were scheduled in ascending index order, so deleting from the end of the list
            // keeps each earlier index valid.
            for (int i = toDeleteNodeList.Count - 1; i >= 0; i--)
            {
                nodeList.RemoveAt(toDeleteNodeList[i]);
            }
        }

        #endregion

        private void ResetEdgeList(List<List<MapEdge>> groupEdgeList, out List<List<MapEdge>> resetEdgeList)
        {
            // A group that passes over the same edge twice is split. The edges before the first
            // occurrence, joined with those after the second, form one group, the edges strictly
            // between form another, and the two duplicates are dropped. Example: [a, b, c, d, b,
            // e] becomes [a, e] and [c, d]. New groups are appended, so the outer loop later
            // reaches and splits them again, while index-- makes the group that shifted into the
            // removed slot get examined.
            resetEdgeList = new List<List<MapEdge>>();

            int index;
            for (index = 0; index < groupEdgeList.Count; index++)
            {
                List<MapEdge> gEdgeList = groupEdgeList[index];
                //不要在边界中的末尾做删除，循环结束会报错
                for (int i = 0; i < gEdgeList.Count - 1; i++)
                {
                    MapEdge edge = gEdgeList[i];
                    // SameAs decides what counts as the same edge; searching from i + 1 finds the
                    // next repeat after position i.
                    int restartIndex = gEdgeList.FindIndex(i + 1, p => p.SameAs(edge));
                    if (restartIndex < 0 || restartIndex == i)
                    {
                        continue;
                    }

                    List<MapEdge> firstOutList = gEdgeList.GetRange(0, i);
                    List<MapEdge> sameOutList = gEdgeList.GetRange(i + 1, restartIndex - i - 1);

                    List<MapEdge> lastOutList = new List<MapEdge>();
                    if (restartIndex < gEdgeList.Count - 1)
                    {
                        lastOutList = gEdgeList.GetRange(restartIndex + 1, gEdgeList.Count - (restartIndex + 1));
                    }

                    firstOutList.AddRange(lastOutList);
                    //添加有效数据
                    if (firstOutList.Count > 1)
                    {
                        // Pieces with fewer than two edges are discarded rather than added as
                        // groups.
                        groupEdgeList.Add(firstOutList);
                    }

                    //添加有效数据
                    if (sameOutList.Count > 1)
                    {
                        groupEdgeList.Add(sameOutList);
                    }

                    //删除原来的
                    groupEdgeList.RemoveAt(index);
                    index--;

                    break;
                }
            }

            //边界集合
            List<MapEdge> allGroupEdgeList = new List<MapEdge>();
            // The surviving groups are copied to the output, and all their edges are gathered to
            // rebuild nodes. These nodes are local, so only the corrections made on the shared
            // MapEdge objects outlast this method.
            foreach (var item in groupEdgeList)
            {
                resetEdgeList.Add(item);
                allGroupEdgeList.AddRange(item);
            }

            List<MapNode> nodes = new List<MapNode>();

            GenerateNodeList(allGroupEdgeList, MapNode.SearchType._Anticlockwise, ref nodes);

            CorrectNodeAndEdgeSeq(ref nodes);
        }

        /// <summary>
        /// 矫正边界集合
        /// </summary>
        /// <param name="nodes"></param>
        private void CorrectNodeAndEdgeSeq(ref List<MapNode> nodes)
        {
            // For each node with other than one edge, the edges are sorted anticlockwise and every
            // cyclically adjacent pair is joined at its offset corner. Example: three edges give
            // pairs (0,1), (1,2) and (2,0), while two edges give (0,1) and (1,0), so both sides of
            // the node are handled. Pairs whose BetweenTheAngles result equals π are skipped,
            // which leaves straight-through continuations unchanged.
            foreach (MapNode item in nodes)
            {
                int jCount = item.EdgeList.Count;
                if (jCount != 1)
                {
                    item.AnticlockwiseSortElements();

                    List<MapEdge> edgeList = item.EdgeList;

                    for (int j = 0; j < jCount; j++)
                    {
                        int prev = j;
                        int cur = j + 1;

                        if (j == jCount - 1)
                        {
                            cur = 0;
                        }

                        MapEdge edge1 = edgeList[prev];
                        MapEdge edge2 = edgeList[cur];

                        double angle1 = 0.0;
                        double angle2 = 0.0;

                        edge1.GetAngle(item.Position, ref angle1);
                        edge2.GetAngle(item.Position, ref angle2);

                        if (Geometry.IsEqual(Geometry.BetweenTheAngles(angle1, angle2, true), Math.PI))
                        {
                            continue;
                        }

                        ExtendEdgeToMakeRightAngle(item.Position, ref edge1, ref edge2);
                    }
                }
            }
        }

        private void GenerateCurveLoops(List<List<MapEdge>> groupEdgeList, bool isAnticlockwise, out List<List<Curve>> curveLoopList)
        {
            // Turns each edge group into one list of curves in group order. With the flag true,
            // each curve runs from the edge's StartPoint to its EndPoint. Otherwise, edges marked
            // positive use their positive-side points, and the rest use their negative-side points
            // reversed. Arcs are rebuilt through a midpoint around the stored centre, and lines
            // through ObmeMexEx.HYGetBound.
            curveLoopList = new List<List<Curve>>();

            foreach (List<MapEdge> edgeGroup in groupEdgeList)
            {
                List<Curve> curveLoop = new List<Curve>();

                foreach (MapEdge edge in edgeGroup)
                {
                    XYZ startPoint = null;
                    XYZ endPoint = null;
                    XYZ direction = XYZ.BasisZ;

                    if (isAnticlockwise)
                    {
                        startPoint = edge.StartPoint;
                        endPoint = edge.EndPoint;
                    }
                    else
                    {
                        if (edge.IsPositiveDirection)
                        {
                            startPoint = edge.PositiveStartPoint;
                            endPoint = edge.PositiveEndPoint;
                        }
                        else
                        {
                            startPoint = edge.NegativeEndPoint;
                            endPoint = edge.NegativeStartPoint;
                            // Because the endpoints are swapped here, the direction used for the
                            // arc midpoint is negated to match the reversed traversal.
                            direction = -direction;
                        }
                    }

                    Curve curve = null;
                    if (edge.IsArcEdge)
                    {
                        XYZ center = edge.Center;
                        XYZ midPoint = Geometry.CalculatMidPoint(startPoint, endPoint, center, direction);
                        curve = _commandData.Application.ActiveUIDocument.Document.CreatHYArc(startPoint, endPoint, midPoint);
                    }
                    else
                    {
                        curve = ObmeMexEx.HYGetBound(startPoint, endPoint);
                    }
                    curveLoop.Add(curve);
                }

                curveLoopList.Add(curveLoop);
            }
        }

        /// <summary>
        /// 多个Node节点移除边界
        /// </summary>
        /// <param name="sPoint"></param>
        /// <param name="ePoint"></param>
        /// <param name="nodes"></param>
        private void RemoveEdgeOnNodes(XYZ sPoint, XYZ ePoint, ref List<MapNode> nodes)
        {
            // Removes, from every node, each edge whose endpoints match the given pair in either
            // order, using IsAlmostEqualTo with its default tolerance rather than 0.0001. Since
            // both end nodes hold the edge, one call clears it from both.
            for (int i = 0; i < nodes.Count; i++)
            {
                MapNode node = nodes[i];

                for (int j = 0; j < node.EdgeList.Count; j++)
                {
                    MapEdge edge = node.EdgeList[j];

                    XYZ start = edge.StartPoint;
                    XYZ end = edge.EndPoint;

                    if ((sPoint.IsAlmostEqualTo(start) && ePoint.IsAlmostEqualTo(end)) 
                        || (sPoint.IsAlmostEqualTo(end) && ePoint.IsAlmostEqualTo(start)))
                    {
                        nodes[i].EdgeList.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// 移除Node节点的边界
        /// </summary>
        /// <param name="index"></param>
        /// <param name="nodes"></param>
        private void RemoveNodeAndEdge(int index, ref List<MapNode> nodes)
        {
            // The node's edge endpoints are copied first, because RemoveEdgeOnNodes also removes
            // from this node's own EdgeList while the edges are being walked. Each edge is cleared
            // from every node before the node itself is removed, so callers removing several nodes
            // go from the highest index down.
            List<KeyValuePair<XYZ, XYZ>> edgesPair = new List<KeyValuePair<XYZ, XYZ>>();

            for (int i = 0; i < nodes[index].EdgeList.Count; i++)
            {
                MapEdge edge = nodes[index].EdgeList[i];
                KeyValuePair<XYZ, XYZ> edgePair = new KeyValuePair<XYZ, XYZ>(edge.StartPoint, edge.EndPoint);
                edgesPair.Add(edgePair);
            }

            //移除对应边界
            for (int i = 0; i < edgesPair.Count; i++)
            {
                XYZ key = edgesPair[i].Key;
                XYZ value = edgesPair[i].Value;
                RemoveEdgeOnNodes(key, value, ref nodes);
            }

            nodes.RemoveAt(index);
        }

        /// <summary>
        /// 迭代处理，移除Node 与Edge
        /// </summary>
        /// <param name="nodes"></param>
        private void FilterNodesAndEdges(ref List<MapNode> nodes)
        {
            // Removes each node with fewer than two edges together with its edges, stepping i back
            // after each removal because the list has shifted. Removing a node can leave a
            // neighbour with one edge, so the method repeats until a pass removes nothing.
            // Example: a spur A–B–C attached to a loop at C loses A first, which drops B to one
            // edge, and B then goes in the same or the next pass.
            int nCount = 0;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].EdgeList.Count < 2)
                {
                    RemoveNodeAndEdge(i, ref nodes);
                    //这一步很关键
                    i--;
                    nCount++;
                }
            }
            if (nCount > 0)
            {
                FilterNodesAndEdges(ref nodes);
            }
        }

        #endregion
    }
}
