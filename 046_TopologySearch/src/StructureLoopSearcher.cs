/*
 * Finds closed loops in a planar network of wall-like members, each given as a Pole2D with a
 * centre curve and a half width on either side. Most public entry points run one pipeline. Poles
 * are broken where they cross (GetIntersectedPoleList) and poles covered by others are dropped
 * (RemoveOverlapPoleList). InitData then groups pole ends into Node2D junctions, MergeEdge and
 * RecursiveDeleteSingleNode can thin the graph, and the graph is walked anticlockwise for outer
 * boundaries or clockwise for cells. Walks that reuse a pole are split, and each pole loop becomes
 * Revit curves on the centre line or on one side edge. The search methods use up the node list
 * they are given, and the static XYZComparer.Epsilon is the shared tolerance: two constructors
 * overwrite it and the finalizer writes the saved value back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using VelbeNex;
using VelbeNex.RevitObjectCompareUtility;
using NorvaDor;
using WelviVio.Revit.RevitExtension;

namespace TopologySearch
{
    /// <summary>
    /// Instances hold no search state between calls, because every search builds its own local node
    /// and pole lists, so one searcher can run several searches in turn. The only lasting effect is
    /// the tolerance override made by the constructors that take dEps.
    /// </summary>
    public class StructureLoopSearcher
    {
        /// <summary>
        /// 搜线模式
        /// </summary>
        public enum SearchEdgeLocation
        {
            SEL_Inside,         //搜索线条上边缘
            SEL_Center,         //搜索线条中间线
            SEL_Outside,        //搜索线条下边缘
        }

        private double m_eps;
        private Document m_doc;
        private ExternalCommandData m_cmdData;

        /// <summary>
        /// 构造函数
        /// </summary>
        public StructureLoopSearcher(ExternalCommandData cmdData)
        {
            // m_eps keeps the tolerance in force before any change. XYZComparer.Epsilon is static, so
            // any change here applies to every user of the comparer.
            m_eps = XYZComparer.Epsilon;

            m_cmdData = cmdData;
            m_doc = cmdData.Application.ActiveUIDocument.Document;
            m_eps = XYZComparer.Epsilon;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public StructureLoopSearcher(ExternalCommandData cmdData, double dEps)
        {
            m_eps = XYZComparer.Epsilon;

            m_cmdData = cmdData;
            m_doc = cmdData.Application.ActiveUIDocument.Document;
            m_eps = XYZComparer.Epsilon;
            // The override comes after the old value is saved, so the finalizer can restore it.
            // Until then FindNode, the pole extension in GetIntersectedPoleList, the short-piece
            // filter and RemoveSearchedLoop all use dEps.
            XYZComparer.Epsilon = dEps;
        }

        /// <summary>
        ///构造函数
        /// </summary>
        /// <param name="doc">当前文档</param>
        public StructureLoopSearcher(Document doc)
        {
            m_eps = XYZComparer.Epsilon;

            m_doc = doc;
            m_eps = XYZComparer.Epsilon;
        }

        /// <summary>
        ///带有距离偏差 构造函数
        /// </summary>
        /// <param name="doc">当前文档</param>
        public StructureLoopSearcher(Document doc, double dEps)
        {
            m_eps = XYZComparer.Epsilon;

            m_doc = doc;
            m_eps = XYZComparer.Epsilon;
            XYZComparer.Epsilon = dEps;
        }

        /// <summary>
        /// 析构函数  2010-12-12   功能：在类外部改变过的偏差值，改回转入的值
        /// </summary>
        ~StructureLoopSearcher()
        {
            // This runs only when the garbage collector finalizes the instance, so an overridden
            // tolerance stays in force for every comparer user until then. For the constructors
            // without dEps, it writes back the value that was current at construction, which
            // replaces any change another caller made in the meantime.
            XYZComparer.Epsilon = m_eps;
        }

        /// <summary>
        /// 获取完整的闭合环(不出重合边)
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <param name="edgeLocation">搜索线条信息,默认为外轮廓线</param>
        /// <returns></returns>
        public List<List<Curve>> GetFullFloorEdgeLoops(List<Pole2D> poleList, SearchEdgeLocation edgeLocation = SearchEdgeLocation.SEL_Outside)
        {
            // The element ids are collected only because the shared helper needs a list; this
            // overload discards them.
            List<List<ElementId>> edgeLoopsElementIds = new List<List<ElementId>>();
            List<List<Curve>> edgeLoops = new List<List<Curve>>();

            // Merging is always on here. The bool result is ignored, so a failed search shows up
            // only as an empty list.
            GetFullEdgeLoops(poleList, true, edgeLocation, ref edgeLoopsElementIds, ref edgeLoops);
            return edgeLoops;
        }

        /// <summary>
        /// 获取完整的闭合环(不出重合边)
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <param name="edgeLoopsElementIds">返回的所有闭合线条对应的构件id</param>
        /// <param name="edgeLocation">搜索线条信息,默认为外轮廓线</param>
        /// <returns></returns>
        public List<List<Curve>> GetFullFloorEdgeLoops(List<Pole2D> poleList, ref List<List<ElementId>> edgeLoopsElementIds, SearchEdgeLocation edgeLocation = SearchEdgeLocation.SEL_Outside)
        {
            List<List<Curve>> edgeLoops = new List<List<Curve>>();
            // Ids are appended to the caller's list, not written over it. There is one inner list
            // per loop, parallel to the returned curve loops, and gap or closing curves carry
            // InvalidElementId.
            GetFullEdgeLoops(poleList, true, edgeLocation, ref edgeLoopsElementIds, ref edgeLoops);
            return edgeLoops;
        }

        /// <summary>
        /// 获取完整的闭合环(不出重合边)
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <param name="edgeLoopsElementIds">返回的所有闭合线条对应的构件id</param>
        /// <param name="edgeLocation">搜索线条信息,默认为内轮廓线</param>
        /// <returns></returns>
        public List<List<Curve>> GetFullFloorInEdgeLoops(List<Pole2D> poleList, ref List<List<ElementId>> edgeLoopsElementIds, SearchEdgeLocation edgeLocation = SearchEdgeLocation.SEL_Inside)
        {
            List<List<Curve>> edgeLoops = new List<List<Curve>>();
            // This is the same call as the outside variant but defaults to Inside, which takes
            // each pole's opposite side edge.
            GetFullEdgeLoops(poleList, true, edgeLocation, ref edgeLoopsElementIds, ref edgeLoops);
            return edgeLoops;
        }

        /// <summary>
        /// 获取特定偏移的边线集合
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <param name="edgeLocation">搜索线条信息,默认为外轮廓线(此处不使用inside和outside信息)</param>
        /// <param name="poleLoops">搜索出来的所有闭合环对应的正中心的pole集合(poleLoops内的每条线都是首尾相连的)</param>
        /// <returns></returns>
        public bool GetBoundaryPoles(List<Pole2D> poleList, SearchEdgeLocation edgeLocation, ref List<List<Pole2D>> poleLoops)
        {
            // Merging is turned off, so two-pole nodes keep both poles. The loops come back as
            // pole lists, after SplitEdgeList has separated walks that passed along the same pole
            // twice.
            if (false == GetBoundaryPolesMinusStructureHeight(poleList, false, edgeLocation, ref poleLoops))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取完整的闭合环(不出重合边)
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <param name="mergeEdge">是否合并重复边，对双线楼板才启用该功能，默认启用</param>
        /// <param name="edgeLoopsElementIds">返回的所有闭合线条对应的构件id</param>
        /// <param name="edgeLocation">搜索线条信息,默认为外轮廓线</param>
        /// <returns>闭合环的Curve集合</returns>
        public List<List<Curve>> GetFullFloorEdgeLoops(List<Pole2D> poleList, bool mergeEdge, ref List<List<ElementId>> edgeLoopsElementIds, SearchEdgeLocation edgeLocation = SearchEdgeLocation.SEL_Outside)
        {
            List<List<Curve>> edgeLoops = new List<List<Curve>>();
            GetFullEdgeLoops(poleList, mergeEdge, edgeLocation, ref edgeLoopsElementIds, ref edgeLoops);
            return edgeLoops;
        }

        /// <summary>
        /// 获取完整的闭合环(不出重合边)
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <param name="internalCurves">有些多段线环在当前形状下无法找到完整的闭合环(比如挑空的形状)，这类曲线被放在了该参数里</param>
        /// <param name="bisNeedMerge">是否需要融合双线构件，对wallpro和beampro必须赋值为false</param>
        /// <param name="bisNeedAddCurve">是否添加线：对存在内部环的可以添加</param>
        /// <param name="edgeLocation">搜索线条信息,默认为外轮廓线</param>
        /// <returns></returns>
        public List<List<Curve>> GetFullFloorEdgeLoops(List<Pole2D> poleList, ref List<Curve> internalCurves, bool bisNeedAddCurve = false, bool bisNeedMerge = true, SearchEdgeLocation edgeLocation = SearchEdgeLocation.SEL_Outside)
        {
            // Unlike the other boundary searches, this path never calls RecursiveDeleteSingleNode,
            // so dead-end poles stay in the graph during the walk. With bisNeedAddCurve left
            // false, no gap or closing curves are inserted between side edges.
            List<List<Curve>> resCurves = new List<List<Curve>>();//返回值
            try
            {
                // A null list throws at this point. The catch below turns that into an empty
                // result as well.
                if (poleList.Count == 0)
                {
                    return resCurves;
                }

                // Crossing poles are cut at their intersection points before nodes are built, so
                // every junction becomes a shared endpoint. Poles that are fully covered by
                // another are then removed, so the same stretch is not walked twice.
                List<Pole2D> intersectedPoleList = GetIntersectedPoleList(poleList); //线相交
                List<Pole2D> noOverlopPoleList = RemoveOverlapPoleList(intersectedPoleList);

                List<Node2D> nodeInfos = new List<Node2D>();
                // Each node's poles are sorted anticlockwise, which the anticlockwise walk relies
                // on to choose the next pole at every junction.
                InitData(noOverlopPoleList, Node2D.SearchType._Anticlockwise, ref nodeInfos);

                //融合重边，这部分代码是对非闭合构件的内侧面进行搜索的解决方案，只适用于双线的板
                if (bisNeedMerge)
                {
                    MergeEdge(ref nodeInfos);
                }

                List<List<Pole2D>> searchResultInOder = new List<List<Pole2D>>();
                // The walk uses up nodeInfos: after each loop closes, RemoveSearchedLoop deletes
                // the nodes on or inside it.
                if (!SearchEdgeInOderAnticlockwise(nodeInfos, ref searchResultInOder))
                {
                    return resCurves;
                }

                List<List<Pole2D>> resPoleList = new List<List<Pole2D>>();
                // SplitEdgeList appends the split loops to searchResultInOder itself, so that list
                // is changed as well as resPoleList.
                SplitEdgeList(searchResultInOder, ref resPoleList);//分离区域

                //根据inside  outside  Center参数获取相应的边
                GetCurveWithPole2DList(resPoleList, edgeLocation, ref resCurves, bisNeedAddCurve);

                //设置累加的线条总线值 没有挖空效果
                GetUsingCurves(resPoleList, intersectedPoleList, resCurves, ref internalCurves);

                return resCurves;
            }
            catch (System.Exception)
            {
                return resCurves;
            }
        }

        /// <summary>
        /// 求Cell的环
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <param name="bMergeEdge"></param>
        /// <returns></returns>
        public List<List<Curve>> GetCellsEdgeLoops(List<Pole2D> poleList, bool bMergeEdge = true)
        {
            List<List<ElementId>> edgeLoopsElementIds = new List<List<ElementId>>();
            // This is the same as the id-returning overload, with the ids thrown away.
            return GetCellsEdgeLoops(poleList, ref edgeLoopsElementIds, bMergeEdge);
        }

        /// <summary>
        /// 求Cell的环
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <param name="edgeLoopsElementIds">返回的所有闭合线条对应的构件id</param>
        /// <param name="bMergeEdge"></param>
        /// <returns>闭合环的Curve集合</returns>
        public List<List<Curve>> GetCellsEdgeLoops(List<Pole2D> poleList, ref List<List<ElementId>> edgeLoopsElementIds, bool bMergeEdge = true)
        {
            List<List<Curve>> resCurves = new List<List<Curve>>();//返回值       
            try
            {
                if (poleList.Count == 0)
                {
                    return resCurves;
                }

                List<Pole2D> intersectedPoleList = GetIntersectedPoleList(poleList);
                List<Pole2D> noOverlopPoleList = RemoveOverlapPoleList(intersectedPoleList);

                List<Node2D> nodeInfos = new List<Node2D>();
                // Cells use clockwise ordering at each node, so the walk turns the opposite way
                // and traces the smallest enclosed faces, not the outer boundary.
                InitData(noOverlopPoleList, Node2D.SearchType._Clockwise, ref nodeInfos);

                //调整非完全闭合区域的线宽                
                if (bMergeEdge)
                {
                    MergeEdge(ref nodeInfos);
                }

                //调整顶点形成的边后 判断一次度，如果为一度 删掉
                RecursiveDeleteSingleNode(ref nodeInfos);  //Determine the degree

                List<List<Pole2D>> searchResultInOder = new List<List<Pole2D>>();

                // After each cell closes, the clockwise walk removes that cell's interior loop
                // nodes with RemoveClosedLoopNodes and prunes again.
                if (!SearchEdgeInOderClockwise(nodeInfos, ref searchResultInOder))
                {
                    return resCurves;
                }

                List<List<Pole2D>> resPoleList = new List<List<Pole2D>>();
                SplitEdgeList(searchResultInOder, ref resPoleList);//分离区域                

                // This overload always returns centre-line curves. Each cell has a gap-filling
                // closing curve added when its first and last points differ.
                GetCurveWithPole2DList(resPoleList, SearchEdgeLocation.SEL_Center, ref edgeLoopsElementIds, ref resCurves);

                return resCurves;
            }
            catch (System.Exception)
            {
                return resCurves;
            }
        }

        /// <summary>
        /// 求Cell的环
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <param name="edgeLoopsElementIds">返回的所有闭合线条对应的构件id</param>
        /// <param name="locType">搜索线条信息</param>
        /// <returns>闭合环的Curve集合</returns>
        public List<List<Curve>> GetCellsEdgeLoops(List<Pole2D> poleList, ref List<List<ElementId>> edgeLoopsElementIds, SearchEdgeLocation locType)
        {
            List<List<Curve>> resCurves = new List<List<Curve>>();//返回值       
            try
            {
                if (poleList.Count == 0)
                {
                    return resCurves;
                }

                List<Pole2D> intersectedPoleList = GetIntersectedPoleList(poleList);
                List<Pole2D> noOverlopPoleList = RemoveOverlapPoleList(intersectedPoleList);

                List<Node2D> nodeInfos = new List<Node2D>();
                InitData(noOverlopPoleList, Node2D.SearchType._Clockwise, ref nodeInfos);

                //调整非完全闭合区域的线宽
                MergeEdge(ref nodeInfos);

                //调整顶点形成的边后 判断一次度，如果为一度 删掉
                RecursiveDeleteSingleNode(ref nodeInfos);  //Determine the degree

                List<List<Pole2D>> searchResultInOder = new List<List<Pole2D>>();

                if (!SearchEdgeInOderClockwise(nodeInfos, ref searchResultInOder))
                {
                    return resCurves;
                }

                List<List<Pole2D>> resPoleList = new List<List<Pole2D>>();
                SplitEdgeList(searchResultInOder, ref resPoleList);//分离区域

                // The side edge follows locType, and the pole's walk direction decides which
                // physical side that is.
                GetCurveWithPole2DList(resPoleList, locType, ref edgeLoopsElementIds, ref resCurves);

                return resCurves;
            }
            catch (System.Exception)
            {
                return resCurves;
            }
        }

        /// <summary>
        /// 合并相同重合的线 NaN问题规避
        /// </summary>
        /// <param name="poleList">构件的线条list</param>
        /// <returns></returns>
        public void FormatDoubleLine(ref List<Pole2D> poleList)
        {
            // The caller's list is rewritten in place: the private overload clears poleList and
            // refills it with the processed poles. The catch swallows any failure, so after an
            // exception the list may be left empty or partly filled.
            try
            {
                List<Node2D> nodeInfos = new List<Node2D>();
                FormatDoubleLine(ref poleList, ref nodeInfos);               
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 环偏移获取
        /// </summary>
        /// <param name="curveLoop">curveLoop闭合环</param>
        /// <param name="offset">偏移距离（毫米）</param>
        /// <returns></returns>
        public List<List<Curve>> OffsetLoop(List<Curve> curveLoop, double offset)
        {
            // A zero offset returns the input loop itself as the only entry. Otherwise the sign
            // picks the direction and the magnitude becomes the half width on both sides of every
            // curve. For example, -100 gives an inward offset with each curve paired with 100.
            List<List<Curve>> resCurves = new List<List<Curve>>();

            if (NorvaDor.Geometry.IsEqual(offset, 0))
            {
                resCurves.Add(curveLoop);
                return resCurves;
            }

            //获取是否向外偏移
            bool isOutward = true;
            if (NorvaDor.Geometry.LessThan(offset, 0))
            {
                isOutward = false;
            }

            //带偏移距离的curveloop 
            List<KeyValuePair<Curve, double>> offsetCurveLoop = new List<KeyValuePair<Curve, double>>();
            foreach (Curve crv in curveLoop)
            {
                KeyValuePair<Curve, double> kp = new KeyValuePair<Curve, double>(crv, Math.Abs(offset));
                offsetCurveLoop.Add(kp);
            }
            return OffsetLoop(offsetCurveLoop, isOutward);
        }

        /// <summary>
        /// 环偏移获取
        /// </summary>
        /// <param name="edgeLoop">curveLoop闭合环和偏移距离</param>
        /// <param name="isOutward">true是往外偏移，false为往内偏移</param>
        /// <param name="bMergeEdge">是否合并重复边</param>
        /// <returns>
        /// List<List<Curve>>为搜索失败
        /// List<Curve> 为偏移后的线环curve
        /// </returns>
        public List<List<Curve>> OffsetLoop(List<KeyValuePair<Curve, double>> edgeLoop, bool isOutward, bool bMergeEdge = true)
        {
            // Inward offsets need exactly one inner edge loop and one centre loop, or the result
            // is empty. Outward offsets return only the first outside loop. Element ids from every
            // search go into one shared list, and that list is never returned.
            List<List<Curve>> resCurveLoops = new List<List<Curve>>();
            List<Pole2D> poleList = new List<Pole2D>();

            //转换为pole2d poleList   
            foreach (KeyValuePair<Curve, double> kp in edgeLoop)
            {
                // Each curve becomes a pole with equal half widths on both sides and no component
                // id. Its inner or outer side edge is therefore offset by the given distance.
                Pole2D pole = Pole2D.TransformWallToStructure2DPole(kp.Key, ElementId.InvalidElementId, Math.Abs(kp.Value),
                    Math.Abs(kp.Value));
                poleList.Add(pole);
            }
            List<List<ElementId>> edgeLoopsElementIds = new List<List<ElementId>>();

            //往内偏移的情况
            if (isOutward == false)
            {
                // For a single input loop, the Inside search should give one loop made of the
                // inner side edges. Any other count ends the inward case with an empty result.
                List<List<Curve>> offsetEdgeLoops = GetFullFloorEdgeLoops(poleList, bMergeEdge, ref edgeLoopsElementIds, SearchEdgeLocation.SEL_Inside);
                if (offsetEdgeLoops.Count != 1)
                {
                    return resCurveLoops;
                }

                List<Pole2D> poleList_Zero = new List<Pole2D>();

                //获取偏移为0的Pole集合
                foreach (KeyValuePair<Curve, double> kp in edgeLoop)
                {
                    // Zero-width poles on the same curves give the original loop back as a centre
                    // line. That centre loop is used only to learn the loop's winding direction.
                    Pole2D pole = Pole2D.TransformWallToStructure2DPole(kp.Key, ElementId.InvalidElementId, 0, 0);
                    poleList_Zero.Add(pole);
                }

                //以偏移为0的Pole集合作为底线中心线，计算以外轮廓为中心求法，其他线被外轮廓线剪成的Cell的边
                List<List<Curve>> centerLoops = GetFullFloorEdgeLoops(poleList_Zero, bMergeEdge, ref edgeLoopsElementIds, SearchEdgeLocation.SEL_Center);

                if (centerLoops.Count != 1)
                {
                    return resCurveLoops;
                }

                // The orientation is judged from the start point of each curve, so an arc adds
                // only its start point and not its bulge.
                bool isAntiClockwise_OriginLoop = NorvaDor.Geometry.IsAntiClockwise(ConvertCurveLoopToXYZList(centerLoops[0]));


                List<Pole2D> poleList_Outward = new List<Pole2D>();

                //将偏移后的轮廓闭合线集合 赋值为polelist继续搜索集合
                foreach (Curve crv in offsetEdgeLoops[0])
                {
                    // The inner edge loop is turned back into zero-width poles, so the cell search
                    // can split it at any places where the inner edges cross each other.
                    Pole2D pole = Pole2D.TransformWallToStructure2DPole(crv, ElementId.InvalidElementId, 0, 0);
                    poleList_Outward.Add(pole);
                }


                // Merging is off so that two-pole nodes are kept and cell corners stay where the
                // offset edges meet.
                List<List<Curve>> internalLoops = GetCellsEdgeLoops(poleList_Outward, false);


                //去掉不需要的Cell闭合环

                foreach (List<Curve> internalLoop in internalLoops)
                {
                    //重排环的curve首尾
                    List<Curve> adjustedInternalLoop = ReorderCurveHead(internalLoop, offsetEdgeLoops[0]);

                    bool isAntiClockwise_Internal = NorvaDor.Geometry.IsAntiClockwise(ConvertCurveLoopToXYZList(adjustedInternalLoop));

                    // A cell is kept when its winding matches the original loop, which separates
                    // real offset regions from the small reversed pieces where inner edges
                    // crossed. The unreordered cell loop is what gets stored.
                    if (isAntiClockwise_OriginLoop == isAntiClockwise_Internal)
                    {
                        resCurveLoops.Add(internalLoop);
                    }
                }

            }
            else //往外偏移的情况
            {
                // Only the first loop of the outside search is kept, so any further loops are
                // dropped.
                List<List<Curve>> edgeLoops = GetFullFloorEdgeLoops(poleList, bMergeEdge, ref edgeLoopsElementIds, SearchEdgeLocation.SEL_Outside);
                if (edgeLoops.Count == 0)
                {
                    return resCurveLoops;
                }
                resCurveLoops.Add(edgeLoops[0]);//外轮廓直接添加
            }


            return resCurveLoops;
        }

        /// <summary>
        /// 根据设置属性获取相应的线条
        /// </summary>
        /// <param name="inputDictionary">最初搜到的边线集合 Element与其对应的SearchEdgeLocation属性</param>
        /// <param name="splitCurves">切分为单条的线条集合</param>
        public void GetSplitCurveWithOutsetFloor(Dictionary<Pole2D, bool> inputDictionary,
            ref List<Curve> splitCurves)
        {
            // Curves are appended to the caller's list. An exception ends the loop quietly and
            // leaves the curves added so far.
            try
            {
                //遍历每一个Pole  根据其搜索属性获取相应的Curve
                foreach (KeyValuePair<Pole2D, bool> kp in inputDictionary)
                {
                    Pole2D curPole = kp.Key;

                    //如果上下边不挖洞可能会出现上下边长不等的情况
                    if (NorvaDor.Geometry.IsEqual(curPole.NegativeHalfWidth, 0)
                        && NorvaDor.Geometry.IsEqual(curPole.PositiveHalfWidth, 0))
                    {
                        splitCurves.Add(curPole.CenterCurve());
                        continue;
                    }

                    // For a pole walked forward, the positive side is taken when the centre is a
                    // Line or the flag is false; only an arc pole with a true flag takes the
                    // negative side. A pole walked backward always takes the negative side.
                    if (curPole.IsPositiveDirection)//正方向
                    {
                        if (curPole.CenterCurve() is Line || kp.Value == false)
                        {
                            splitCurves.Add(curPole.PositiveCurve()); //只针对非圆弧构件判断（针对排砌板中有圆弧柱的情况做处理，仅判断非圆弧构件，直接添加线条）
                        }
                        else//反方向
                        {
                            splitCurves.Add(curPole.NegativeCurve());
                        }
                    }
                    else
                    {
                        splitCurves.Add(curPole.NegativeCurve());
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }



        /// <summary>
        /// 将可用的curve加入到可用的集合中去
        /// </summary>
        /// <param name="lstUseCurves"></param>
        public List<Curve> AddCurveToUseCurves(List<Curve> lstUseCurves)
        {
            // Every non-null curve contributes both its endpoints, flattened to z = 0. Segments
            // joining each point to its nearest other point are then de-duplicated and appended to
            // the input list, and that same list object is returned.
            List<Curve> lines = new List<Curve>();//返回重新封闭的线条
            XYZ ptfirst = null;
            XYZ ptsecond = null;
            List<XYZ> pts = new List<XYZ>();
            for (int i = 0; i < lstUseCurves.Count; i++)
            {
                //线非空
                if (lstUseCurves[i] != null)
                {
                    //获取可用的标准点（)
                    ptfirst = lstUseCurves[i].GetEndPoint(0);
                    ptsecond = lstUseCurves[i].GetEndPoint(1);
                    pts.Add(new XYZ(ptfirst.X, ptfirst.Y, 0));
                    pts.Add(new XYZ(ptsecond.X, ptsecond.Y, 0));

                }
            }
            //依据可用点得到线条
            lines = GetAddCurveBetweenCalPt(pts);
            lines = DeleteRepeatLines(lines);
            lstUseCurves.AddRange(lines);
            return lstUseCurves;
        }

        public List<Curve> DeleteRepeatLines(List<Curve> lines)
        {
            List<Curve> rlts = new List<Curve>();
            // rlts refers to the same list as lines, so each RemoveAt shortens both at once. The
            // index adjustments below follow from that.
            rlts = lines;
            for (int i = 0; i < lines.Count; ++i)
            {
                for (int j = 0; j < rlts.Count; ++j)
                {
                    if (i != j)
                    {
                        // The `as Line` casts assume both entries are lines.
                        // GetAddCurveBetweenCalPt only ever produces lines.
                        if (CompeareTwoLine(rlts[j] as Line, lines[i] as Line))
                        {
                            // Of a duplicate pair, the entry at j is removed if it is strictly
                            // shorter, and otherwise the entry at i. Removing entry i moves every
                            // later entry down one place, so j steps back when it lay after i.
                            if (rlts[j].Length < lines[i].Length)
                            {
                                rlts.RemoveAt(j);
                                --j;
                            }
                            else
                            {
                                rlts.RemoveAt(i);
                                if (i < j)
                                {
                                    --j;
                                }
                            }
                        }
                    }
                }
            }
            return rlts;
        }

        bool CompeareTwoLine(Line l1, Line l2)
        {
            // Two lines match when their endpoints coincide within 1e-6 in either order, so a line
            // and its reverse count as the same line.
            if (l1.GetEndPoint(0).DistanceTo(l2.GetEndPoint(0)) < 0.000001
                && l1.GetEndPoint(1).DistanceTo(l2.GetEndPoint(1)) < 0.000001)
            {
                return true;
            }
            if (l1.GetEndPoint(0).DistanceTo(l2.GetEndPoint(1)) < 0.000001
                && l1.GetEndPoint(1).DistanceTo(l2.GetEndPoint(0)) < 0.000001)
            {
                return true;
            }
            return false;
        }

        List<Curve> GetAddCurveBetweenCalPt(List<XYZ> ptAll)
        {
            List<Curve> lines = new List<Curve>();//保存返回线条
            //挨个遍历各个点
            XYZ ptCal, ptnew;
            XYZ ptend = null;
            double distnew = double.MaxValue;
            // The nearest neighbour search is quadratic in the number of points. A point's nearest
            // neighbour can be the other end of its own curve, and then the new segment lies on
            // top of that curve.
            for (int i = 0; i < ptAll.Count; i++)
            {
                //重置起点终点
                ptCal = ptAll[i];
                ptend = null;
                distnew = double.MaxValue;
                //计算点和哪个点距离最近
                for (int j = 0; j < ptAll.Count; j++)
                {
                    if (i != j)
                    {
                        ptnew = ptAll[j];
                        if (ptCal.DistanceTo(ptnew) < distnew)
                        {
                            ptend = ptnew;
                            distnew = ptCal.DistanceTo(ptnew);
                        }
                    }
                }

                //满足条件将线加入返回集合
                if (ptend != null && !NorvaDor.Geometry.Lessthan_Or_Equal(distnew, 0) && !NorvaDor.Geometry.IsEqual(ptCal, ptend, 0.01))
                {
                    lines.Add(Line.CreateBound(ptCal, ptend));
                }
            }
            return lines;
        }

        #region Private

        private bool GetFullEdgeLoops(List<Pole2D> poleList, bool bMergeEdge, SearchEdgeLocation edgeLocation, ref List<List<ElementId>> edgeLoopsElementIds, ref List<List<Curve>> edgeLoops)
        {
            try
            {
                List<List<Pole2D>> searchResultInOder = new List<List<Pole2D>>();
                // The boundary poles come back already split and formatted. Conversion then uses
                // the id-recording overload, which always inserts gap and closing curves.
                if (false == GetBoundaryPolesMinusStructureHeight(poleList, bMergeEdge, edgeLocation, ref searchResultInOder))
                {
                    return false;
                }

                GetCurveWithPole2DList(searchResultInOder, edgeLocation, ref edgeLoopsElementIds, ref edgeLoops);

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// This works on the poles as given: crossings are not split, overlaps are not removed and
        /// nothing is merged. It returns centre-line loops and reports false for an empty list, a
        /// failed walk or an exception.
        /// </summary>
        public bool GetFullFloorEdgeLoops(List<Pole2D> poleList, ref List<List<Curve>> edgeLoops)
        {
            SearchEdgeLocation nDefaultEdgeLocation = SearchEdgeLocation.SEL_Center;
            try
            {
                if (poleList.Count == 0)
                {
                    return false;
                }

                List<Node2D> nodeInfos = new List<Node2D>();
                InitData(poleList, Node2D.SearchType._Anticlockwise, ref nodeInfos);

                //判断一次度，如果为一度 删掉
                RecursiveDeleteSingleNode(ref nodeInfos);

                List<List<Pole2D>> searchResultInOder = new List<List<Pole2D>>();
                if (!SearchEdgeInOderAnticlockwise(nodeInfos, ref searchResultInOder))
                {
                    return false;
                }

                List<List<Pole2D>> resPoleList = new List<List<Pole2D>>();
                SplitEdgeList(searchResultInOder, ref resPoleList);//分离区域

                List<List<ElementId>> edgeLoopsElementIds = new List<List<ElementId>>();
                GetCurveWithPole2DList(resPoleList, nDefaultEdgeLocation, ref edgeLoopsElementIds, ref edgeLoops);

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 搜索边界Pole闭合环
        /// </summary>
        private bool GetBoundaryPolesMinusStructureHeight(List<Pole2D> poleList, bool bMergeEdge, SearchEdgeLocation edgeLocation, ref List<List<Pole2D>> poleLoops)
        {
            // This is the shared boundary pipeline. It returns false for an empty list, when no
            // start node can be found, or when any step throws. Otherwise poleLoops receives the
            // split loops.
            try
            {
                if (poleList.Count == 0)
                {
                    return false;
                }

                List<Pole2D> intersectedPoleList = GetIntersectedPoleList(poleList);
                List<Pole2D> noOverlopPoleList = RemoveOverlapPoleList(intersectedPoleList);

                List<Node2D> nodeInfos = new List<Node2D>();
                InitData(noOverlopPoleList, Node2D.SearchType._Anticlockwise, ref nodeInfos);

                if (bMergeEdge)
                {
                    MergeEdge(ref nodeInfos);
                }

                RecursiveDeleteSingleNode(ref nodeInfos);

                List<List<Pole2D>> searchResultInOder = new List<List<Pole2D>>();
                if (!SearchEdgeInOderAnticlockwise(nodeInfos, ref searchResultInOder))
                {
                    return false;
                }

                SplitEdgeList(searchResultInOder, ref poleLoops);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 按参考环的顺序重排环的curve
        /// </summary>
        private List<Curve> ReorderCurveHead(List<Curve> curveLoop, List<Curve> referenceLoop)
        {
            // Each curve is matched to the first reference curve it overlaps and reversed when it
            // runs the other way. The matched curves are then sorted by the index of their
            // reference curve. List.Sort is not stable, so curves matched to the same reference
            // index can come out in any order.
            List<KeyValuePair<int, Curve>> indexedCurves = new List<KeyValuePair<int, Curve>>();
            foreach (Curve curve in curveLoop)
            {
                Curve adjustedCurve = curve;
                int matchIndex = -1;
                for (int i = 0; i < referenceLoop.Count; i++)
                {
                    if (IsOverlapCurve(curve, referenceLoop[i]))
                    {
                        matchIndex = i;
                        Curve reversedCurve = null;
                        if (!IsSameDirection(curve, referenceLoop[i], ref reversedCurve))
                        {
                            adjustedCurve = reversedCurve;
                        }
                        break;
                    }
                }

                if (matchIndex != -1)
                {
                    indexedCurves.Add(new KeyValuePair<int, Curve>(matchIndex, adjustedCurve));
                }
            }

            indexedCurves.Sort(CompareByIndex);

            List<Curve> orderedCurves = new List<Curve>();
            foreach (KeyValuePair<int, Curve> kp in indexedCurves)
            {
                orderedCurves.Add(kp.Value);
            }
            return orderedCurves;
        }

        /// <summary>
        /// Orders pairs by ascending index. For example, keys 3, 0, 2 sort to 0, 2, 3.
        /// </summary>
        internal static int CompareByIndex(KeyValuePair<int, Curve> first, KeyValuePair<int, Curve> second)
        {
            if (first.Key < second.Key)
            {
                return -1;
            }
            if (first.Key > second.Key)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 判断两条线是否重叠
        /// </summary>
        private bool IsOverlapCurve(Curve first, Curve second)
        {
            // Only two curves of the same type can overlap, and only Line and Arc are tested.
            // Equality, containment either way and partial overlap all count, with a tolerance of
            // 1e-9.
            if (first.GetType() != second.GetType())
            {
                return false;
            }

            if (first.GetType() == typeof(Line))
            {
                XYZ overlapStart = null;
                XYZ overlapEnd = null;
                NorvaDor.Geometry.OverlapType overlapType = NorvaDor.Geometry.IsOverlapOfTwoLine(first.GetEndPoint(0), first.GetEndPoint(1),
                    second.GetEndPoint(0), second.GetEndPoint(1), ref overlapStart, ref overlapEnd, true, 1e-09, 1e-09);
                if (overlapType == NorvaDor.Geometry.OverlapType._OT_Equality
                    || overlapType == NorvaDor.Geometry.OverlapType._OT_FirstIncludeSecond
                    || overlapType == NorvaDor.Geometry.OverlapType._OT_SecondIncludeFirst
                    || overlapType == NorvaDor.Geometry.OverlapType._OT_Part)
                {
                    return true;
                }
            }
            else if (first.GetType() == typeof(Arc))
            {
                Arc firstArc = first as Arc;
                Arc secondArc = second as Arc;
                XYZ overlapStart = null;
                XYZ overlapEnd = null;
                XYZ firstStart = firstArc.GetEndPoint(0);
                XYZ firstEnd = firstArc.GetEndPoint(1);
                XYZ secondStart = secondArc.GetEndPoint(0);
                XYZ secondEnd = secondArc.GetEndPoint(1);
                NorvaDor.Geometry.OverlapType overlapType = NorvaDor.Geometry.IsOverlapOfTwoArc(firstStart, firstEnd, firstArc.Center, firstArc.Normal,
                    secondStart, secondEnd, secondArc.Center, secondArc.Normal, ref overlapStart, ref overlapEnd, 1e-09);
                if (overlapType == NorvaDor.Geometry.OverlapType._OT_Equality
                    || overlapType == NorvaDor.Geometry.OverlapType._OT_FirstIncludeSecond
                    || overlapType == NorvaDor.Geometry.OverlapType._OT_SecondIncludeFirst
                    || overlapType == NorvaDor.Geometry.OverlapType._OT_Part)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断两条线方向是否一致，不一致时返回反向后的线
        /// </summary>
        private bool IsSameDirection(Curve curve, Curve reference, ref Curve adjustedCurve)
        {
            // Lines are compared by their direction vectors and arcs by their normals, so two arcs
            // with the same normal count as running the same way. When a curve is reversed, it is
            // rebuilt from end to start, and arcs keep their midpoint so the bulge stays on the
            // same side.
            if (curve.GetType() != reference.GetType())
            {
                adjustedCurve = curve;
                return false;
            }

            if (curve.GetType() == typeof(Line))
            {
                Line line = curve as Line;
                Line referenceLine = reference as Line;
                if (NorvaDor.Geometry.IsEqual(line.Direction, referenceLine.Direction))
                {
                    return true;
                }
                adjustedCurve = Line.CreateBound(curve.GetEndPoint(1), curve.GetEndPoint(0));
                return false;
            }

            if (curve.GetType() == typeof(Arc))
            {
                Arc arc = curve as Arc;
                Arc referenceArc = reference as Arc;
                if (NorvaDor.Geometry.IsEqual(arc.Normal, referenceArc.Normal))
                {
                    return true;
                }
                XYZ midPoint = NorvaDor.Geometry.CalculatMidPoint(arc);
                adjustedCurve = Arc.Create(curve.GetEndPoint(1), curve.GetEndPoint(0), midPoint);
                return false;
            }

            adjustedCurve = curve;
            return false;
        }

        /// <summary>
        /// 取环上各线的起点
        /// </summary>
        private List<XYZ> ConvertCurveLoopToXYZList(List<Curve> curveLoop)
        {
            // This gives the chord polygon of the loop, which is enough for the winding tests in
            // OffsetLoop.
            List<XYZ> points = new List<XYZ>();
            foreach (Curve curve in curveLoop)
            {
                points.Add(curve.GetEndPoint(0));
            }
            return points;
        }

        /// <summary>
        /// 线相交：在交点处打断Pole
        /// </summary>
        private List<Pole2D> GetIntersectedPoleList(List<Pole2D> poleList)
        {
            List<Pole2D> resPoleList = new List<Pole2D>();
            List<List<XYZ>> splitPointsList = new List<List<XYZ>>();
            List<Curve> extendedCurves = new List<Curve>();

            //延长每条Pole，记录其端点
            foreach (Pole2D pole in poleList)
            {
                // Each pole's own endpoints are listed first, so after sorting, the pieces between
                // consecutive points cover the whole pole.
                List<XYZ> splitPoints = new List<XYZ>();
                splitPoints.Add(pole.StartPoint);
                splitPoints.Add(pole.EndPoint);
                splitPointsList.Add(splitPoints);

                // Both ends are extended by the current tolerance. Ends that stop just short of
                // another pole still produce an intersection, and so do T-joints.
                XYZ extendStart = pole.ExtendStartPoint(XYZComparer.Epsilon);
                XYZ extendEnd = pole.ExtendEndPoint(XYZComparer.Epsilon);
                Curve extendedCurve = null;
                try
                {
                    if (pole.IsArcPole)
                    {
                        XYZ normal = XYZ.BasisZ;
                        // A pole with negative bulge gets a downward normal, so the extended arc
                        // bends to the same side as the pole.
                        if (NorvaDor.Geometry.LessThan(pole.Bulge, 0))
                        {
                            normal = -normal;
                        }
                        XYZ center = pole.Center;
                        XYZ midPoint = NorvaDor.Geometry.CalculatMidPoint(extendStart, extendEnd, center, normal);
                        extendedCurve = Arc.Create(extendStart, extendEnd, midPoint);
                    }
                    else
                    {
                        extendedCurve = Line.CreateBound(extendStart, extendEnd);
                    }
                }
                catch (System.Exception)
                {
                }
                // A failed extension stores null, which keeps extendedCurves aligned with poleList
                // by index. Such a pole is skipped when splitting.
                extendedCurves.Add(extendedCurve);
            }

            //求两两之间的交点
            for (int i = 0; i < extendedCurves.Count; i++)
            {
                Curve curve = extendedCurves[i];
                for (int j = i + 1; j < extendedCurves.Count; j++)
                {
                    Curve otherCurve = extendedCurves[j];
                    try
                    {
                        IntersectionResultArray results;
                        SetComparisonResult comparison = curve.Intersect(otherCurve, out results);
                        // With Revit's Curve.Intersect, Overlap covers crossings at points, while
                        // Subset and Superset cover coincident stretches. Disjoint and Equal
                        // results add no split points.
                        if (comparison == SetComparisonResult.Overlap
                            || comparison == SetComparisonResult.Subset
                            || comparison == SetComparisonResult.Superset)
                        {
                            foreach (IntersectionResult result in results)
                            {
                                if (result.XYZPoint != null)
                                {
                                    // Each intersection point is recorded on both curves, so both
                                    // poles are cut at the same place and later share a node.
                                    splitPointsList[i].Add(result.XYZPoint);
                                    splitPointsList[j].Add(result.XYZPoint);
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            //按交点打断
            for (int i = 0; i < poleList.Count; i++)
            {
                try
                {
                    Pole2D pole = poleList[i];
                    Curve curve = extendedCurves[i];
                    if (curve == null)
                    {
                        continue;
                    }

                    List<XYZ> sortedPoints = LoopSearch.Common.UniqueAndSortIntersectPoints(curve, splitPointsList[i]);
                    // Fewer than two points means the pole produces no pieces at all and is
                    // dropped.
                    if (sortedPoints.Count < 2)
                    {
                        continue;
                    }
                    if (sortedPoints.Count == 2)
                    {
                        // With only its two endpoints, the original pole object is kept rather
                        // than a new one, so any later change to it reaches the caller's pole as
                        // well.
                        resPoleList.Add(pole);
                        continue;
                    }

                    double positiveHalfWidth = pole.PositiveHalfWidth;
                    double negativeHalfWidth = pole.NegativeHalfWidth;
                    XYZ center = pole.Center;
                    for (int j = 0; j < sortedPoints.Count - 1; j++)
                    {
                        XYZ startPoint = sortedPoints[j];
                        XYZ endPoint = sortedPoints[j + 1];
                        // For example, a pole from x=0 to x=10 crossed at x=4 gives the points 0,
                        // 4, 10 and the pieces 0–4 and 4–10. Pieces shorter than the tolerance are
                        // skipped.
                        if (NorvaDor.Geometry.LessThan(startPoint.DistanceTo(endPoint), XYZComparer.Epsilon))
                        {
                            continue;
                        }

                        try
                        {
                            if (pole.IsArcPole)
                            {
                                // Arc pieces reuse the parent's centre with an upward normal. Both
                                // half widths and the component id carry over to every piece.
                                resPoleList.Add(Pole2D.NewStructure2DPole(pole.ComponentId, startPoint, endPoint, center, XYZ.BasisZ, positiveHalfWidth, negativeHalfWidth));
                            }
                            else
                            {
                                resPoleList.Add(Pole2D.NewStructure2DPole(pole.ComponentId, startPoint, endPoint, positiveHalfWidth, negativeHalfWidth));
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
            return resPoleList;
        }

        /// <summary>
        /// 融合重边
        /// </summary>
        private void MergeEdge(ref List<Node2D> theNodes)
        {
            try
            {
                // The lowest-left node is excluded from merging because every walk starts there.
                // Merging elsewhere joins the two poles of a pass-through node into one pole and
                // removes the node.
                Node2D startNode = GetStartNode(theNodes);
                for (int i = 0; i < theNodes.Count; i++)
                {
                    Node2D node = theNodes[i];
                    if (node.PoleList.Count == 2 && !NorvaDor.Geometry.IsEqual(startNode.Position, node.Position))
                    {
                        Pole2D mergedPole = null;
                        if (Pole2D.MergeTwoPole(node.PoleList[0], node.PoleList[1], ref mergedPole))
                        {
                            try
                            {
                                // Both neighbours must point at the merged pole before the node is
                                // removed. Otherwise their pole lists would still reference poles
                                // that end at a node that no longer exists.
                                ReplaceLinkedPole(node, node.PoleList[0], theNodes, mergedPole);
                                ReplaceLinkedPole(node, node.PoleList[1], theNodes, mergedPole);
                                theNodes.RemoveAt(i);
                                // The removal moves the next node into slot i, so the index steps
                                // back to check it.
                                i--;
                            }
                            catch (System.Exception)
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 将相邻节点上连接当前节点的Pole替换为融合后的Pole
        /// </summary>
        private void ReplaceLinkedPole(Node2D node, Pole2D pole, List<Node2D> theNodes, Pole2D mergedPole)
        {
            // The far end of the pole as seen from this node finds the neighbour. If no node lies
            // within tolerance, nothing is replaced on that side.
            XYZ otherEndPoint = pole.CurEndPoint(node.Position);
            Node2D otherNode = FindNode(theNodes, otherEndPoint);
            if (otherNode == null)
            {
                return;
            }

            // The anticlockwise lookup is used even when the nodes were sorted clockwise. The
            // entry found is replaced in place, so the neighbour's ordering is kept.
            int linkIndex = otherNode.FindLinkPoleWithOtherNode(node.Position, Node2D.SearchType._Anticlockwise);
            if (-1 != linkIndex)
            {
                otherNode.PoleList[linkIndex] = mergedPole;
            }
        }

        /// <summary>
        /// 获取没有被使用的线
        /// </summary>
        private void GetUnusedCurves(List<List<Pole2D>> inputPolelist, List<Pole2D> intersectedPoleList, ref List<Curve> unusedCurves)
        {
            // Component ids are compared by IntegerValue, so one used piece of a component marks
            // every piece of it as used. Poles that all carry InvalidElementId, as in OffsetLoop,
            // count as used as soon as any loop exists.
            List<ElementId> totalElementIds = new List<ElementId>();

            //获取所有创建的Pole
            foreach (List<Pole2D> curPolelist in inputPolelist)
            {
                foreach (Pole2D pole in curPolelist)
                {
                    totalElementIds.Add(pole.ComponentId);
                }
            }

            List<Pole2D> unusedPoleList = new List<Pole2D>();

            //遍历所有Pole 根据其ComponentId过滤出没有被使用的Pole
            foreach (Pole2D curUnUsedPole in intersectedPoleList)
            {
                int idx = totalElementIds.FindIndex(a => a.IntegerValue == curUnUsedPole.ComponentId.IntegerValue);
                if (idx < 0)
                {
                    unusedPoleList.Add(curUnUsedPole);
                }
            }

            // The unused poles are converted as one centre-line list without gap curves, which
            // gives one separate curve per pole.
            GetCurveWithPoleLoop(unusedPoleList, SearchEdgeLocation.SEL_Center, ref unusedCurves, false);
        }

        /// <summary>
        /// 无效的挑空区域去除
        /// </summary>
        /// <param name="inputPolelist"></param>
        /// <param name="intersectedPoleList"></param>
        /// <param name="preResCurves"></param>
        /// <param name="internalCurves"></param>
        private void GetUsingCurves(List<List<Pole2D>> inputPolelist, List<Pole2D> intersectedPoleList,
            List<List<Curve>> preResCurves, ref List<Curve> internalCurves)
        {
            // Each result loop is tessellated into points, so the inside test follows arcs, not
            // chords. An unused Line or Arc whose midpoint is strictly inside (result 1) a loop is
            // appended once for every loop that contains it, so nested loops can add it twice.
            // Other curve types are skipped.
            List<Curve> totalCurves = new List<Curve>();
            GetUnusedCurves(inputPolelist, intersectedPoleList, ref totalCurves);

            List<List<XYZ>> totalCurvePoints = new List<List<XYZ>>();//所有生成的线条离散点
            foreach (List<Curve> totalCurveloop in preResCurves)
            {
                List<XYZ> tessellatePoints = new List<XYZ>();
                foreach (Curve curve in totalCurveloop)
                {
                    tessellatePoints.AddRange(curve.Tessellate());
                }

                totalCurvePoints.Add(tessellatePoints);
            }

            //遍历所有未使用的Curve
            foreach (Curve curUnUsedCurve in totalCurves)
            {
                XYZ userValue = null;
                if (curUnUsedCurve.GetType() == typeof(Line))
                {
                    userValue = NorvaDor.Geometry.CalculatMidPoint(curUnUsedCurve as Line);
                }
                else
                {
                    if (curUnUsedCurve.GetType() != typeof(Arc))
                    {
                        continue;
                    }
                    userValue = NorvaDor.Geometry.CalculatMidPoint(curUnUsedCurve as Arc);
                }

                foreach (List<XYZ> curCurvePointLoop in totalCurvePoints)
                {
                    if (NorvaDor.Geometry.PointInPloygon(curCurvePointLoop, userValue) == 1)
                    {
                        internalCurves.Add(curUnUsedCurve);
                    }

                }

            }
        }

        /// <summary>
        /// 去除重叠的Pole
        /// </summary>
        private List<Pole2D> RemoveOverlapPoleList(List<Pole2D> poleList)
        {
            // Checks each pair once. When two poles are equal, the earlier one is kept. When the
            // later pole contains the earlier one, the earlier one is removed and the outer loop
            // restarts at the same index. Partial overlaps keep both poles.
            List<Pole2D> resPoleList = new List<Pole2D>();
            resPoleList.AddRange(poleList);
            for (int i = 0; i < resPoleList.Count; i++)
            {
                for (int j = i + 1; j < resPoleList.Count; j++)
                {
                    NorvaDor.Geometry.OverlapType overlapType = resPoleList[i].TestOverlap(resPoleList[j]);
                    if (overlapType == NorvaDor.Geometry.OverlapType._OT_Equality
                        || overlapType == NorvaDor.Geometry.OverlapType._OT_FirstIncludeSecond)
                    {
                        resPoleList.RemoveAt(j);
                        j--;
                    }
                    else if (overlapType == NorvaDor.Geometry.OverlapType._OT_SecondIncludeFirst)
                    {
                        resPoleList.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
            return resPoleList;
        }

        /// <summary>
        /// 由Pole集合生成节点
        /// </summary>
        private void InitData(List<Pole2D> poleList, Node2D.SearchType searchType, ref List<Node2D> theNodes)
        {
            // Ends that compare equal under precision setting 3 share one node. The node's
            // position is the first end seen at that point.
            XYZEqualityComparer comparer = new XYZEqualityComparer();
            comparer.SetPrecision(3);
            Dictionary<XYZ, Node2D> nodeDict = new Dictionary<XYZ, Node2D>(comparer);
            foreach (Pole2D pole in poleList)
            {
                XYZ position = pole.StartPoint;
                if (!nodeDict.ContainsKey(position))
                {
                    List<Pole2D> poles = new List<Pole2D>();
                    poles.Add(pole);
                    nodeDict.Add(position, new Node2D(position, poles));
                }
                else
                {
                    nodeDict[position].AddPole(pole);
                }

                position = pole.EndPoint;
                if (!nodeDict.ContainsKey(position))
                {
                    List<Pole2D> poles = new List<Pole2D>();
                    poles.Add(pole);
                    nodeDict.Add(position, new Node2D(position, poles));
                }
                else
                {
                    nodeDict[position].AddPole(pole);
                }
            }

            // Dictionary enumeration order is not defined, so the order of theNodes is not fixed.
            // The walk chooses its start by position, not by list order.
            foreach (KeyValuePair<XYZ, Node2D> kp in nodeDict)
            {
                if (searchType == Node2D.SearchType._Anticlockwise)
                {
                    kp.Value.AnticlockwiseSortElements();
                }
                else
                {
                    kp.Value.ClockwiseSortElements();
                }
                theNodes.Add(kp.Value);
            }
        }

        /// <summary>
        /// 调整节点处相邻Pole的边线交角
        /// </summary>
        private void AdjustNodeCorners(ref List<Node2D> nodeInfos)
        {
            // Nodes with one pole have no corner. At the other nodes, each neighbouring pair of
            // poles in anticlockwise order, including the pair from last back to first, is trimmed
            // unless the two poles form a straight line (angle between them equal to pi). For
            // example, three poles give the pairs 0–1, 1–2 and 2–0.
            foreach (Node2D node in nodeInfos)
            {
                int poleCount = node.PoleList.Count;
                if (poleCount == 1)
                {
                    continue;
                }

                // Sorting here makes the pairs neighbouring regardless of how the node was sorted
                // before.
                node.AnticlockwiseSortElements();
                List<Pole2D> poles = node.PoleList;
                for (int i = 0; i < poleCount; i++)
                {
                    int nextIndex = i + 1;
                    if (i == poleCount - 1)
                    {
                        nextIndex = 0;
                    }

                    Pole2D currentPole = poles[i];
                    Pole2D nextPole = poles[nextIndex];
                    double currentAngle = 0;
                    double nextAngle = 0;
                    currentPole.GetAngle(node.Position, ref currentAngle);
                    nextPole.GetAngle(node.Position, ref nextAngle);
                    if (!NorvaDor.Geometry.IsEqual(NorvaDor.Geometry.BetweenTheAngles(currentAngle, nextAngle, true), Math.PI))
                    {
                        TrimCorner(node.Position, ref currentPole, ref nextPole);
                    }
                }
            }
        }

        /// <summary>
        /// 求两Pole边线交点并修剪
        /// </summary>
        private void TrimCorner(XYZ position, ref Pole2D firstPole, ref Pole2D secondPole)
        {
            try
            {
                // The negative edge of the first pole and the positive edge of the second face the
                // same gap between them. Their intersection near the node becomes the new start of
                // both edges. Missing or zero-length edges, or no intersection, leave both poles
                // unchanged.
                Curve negativeCurve = null;
                XYZ negativeStart = firstPole.CurNegativeStartPoint(position);
                XYZ negativeEnd = firstPole.CurNegativeEndPoint(position);
                if (negativeStart == null || negativeEnd == null)
                {
                    return;
                }
                if (NorvaDor.Geometry.IsEqual(negativeStart, negativeEnd))
                {
                    return;
                }

                if (firstPole.IsArcPole)
                {
                    XYZ center = firstPole.Center;
                    XYZ midPoint = NorvaDor.Geometry.CalculatMidPoint(negativeStart, negativeEnd, center, XYZ.BasisZ);
                    negativeCurve = Arc.Create(negativeStart, negativeEnd, midPoint);
                }
                else
                {
                    negativeCurve = Line.CreateBound(negativeStart, negativeEnd);
                }

                Curve positiveCurve = null;
                XYZ positiveStart = secondPole.CurPositiveStartPoint(position);
                XYZ positiveEnd = secondPole.CurPositiveEndPoint(position);
                if (positiveStart == null || positiveEnd == null)
                {
                    return;
                }
                if (NorvaDor.Geometry.IsEqual(positiveStart, positiveEnd))
                {
                    return;
                }

                if (secondPole.IsArcPole)
                {
                    XYZ center = secondPole.Center;
                    XYZ midPoint = NorvaDor.Geometry.CalculatMidPoint(positiveStart, positiveEnd, center, XYZ.BasisZ);
                    positiveCurve = Arc.Create(positiveStart, positiveEnd, midPoint);
                }
                else
                {
                    positiveCurve = Line.CreateBound(positiveStart, positiveEnd);
                }

                // The node position is passed as the reference point, which favours the
                // intersection near this junction over any other crossing of the two edges.
                XYZ cornerPoint = NorvaDor.Geometry.IntersectWithTwoCurves(negativeCurve, positiveCurve, position, true, true, null);
                if (cornerPoint != null)
                {
                    firstPole.SetCurNegativeStartPoint(position, cornerPoint);
                    secondPole.SetCurPositiveStartPoint(position, cornerPoint);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 逆时针搜索闭合环
        /// </summary>
        private bool SearchEdgeInOderAnticlockwise(List<Node2D> nodeInfos, ref List<List<Pole2D>> searchResultInOder)
        {
            // The walk stops when one node or none is left, after two failed steps in a row, or
            // after four steps per starting node. That step cap ends the walk even if it goes
            // round and round without closing.
            int searchState = -1; //-1:未开始 0:搜索中 1:已闭合
            int failCount = 0;
            int stepCount = 0;
            int maxStepCount = nodeInfos.Count * 4;
            bool isFirstStep = true;
            List<XYZ> loopPoints = new List<XYZ>();
            List<double> loopBulges = new List<double>();
            List<Pole2D> loopPoles = new List<Pole2D>();
            Node2D currentNode = null;
            Node2D previousNode = null;

            while (nodeInfos.Count > 1 && failCount < 2 && stepCount < maxStepCount)
            {
                if (searchState == -1 || searchState == 1)
                {
                    loopPoints = new List<XYZ>();
                    loopBulges = new List<double>();
                    loopPoles = new List<Pole2D>();
                    // Every new loop starts again from the current lowest-left node, and the first
                    // step picks its pole by angle.
                    Node2D startNode = GetStartNode(nodeInfos);
                    if (startNode == null)
                    {
                        return false;
                    }
                    currentNode = startNode;
                    loopPoints.Add(currentNode.Position);
                    stepCount++;
                    previousNode = null;
                    isFirstStep = true;
                }

                Pole2D nextPole = null;
                // After the first step, the next pole is the one that follows, in the node's
                // sorted order, the pole leading back to the previous node.
                Node2D nextNode = GetNextNode(isFirstStep, previousNode, currentNode, nodeInfos, Node2D.SearchType._Anticlockwise, ref nextPole);
                if (nextNode != null)
                {
                    // The bulge is taken as seen from the node being left, so each arc is recorded
                    // in walk direction.
                    loopBulges.Add(nextPole.CurBulge(currentNode.Position));
                    loopPoles.Add(nextPole);
                    previousNode = currentNode;
                    isFirstStep = false;
                    currentNode = nextNode;
                    loopPoints.Add(currentNode.Position);
                    stepCount++;

                    if (IsClosedLoop(loopPoints))
                    {
                        // The closing point gets one more bulge value, which the polyline
                        // conversion in RemoveSearchedLoop expects.
                        loopBulges.Add(nextPole.CurBulge(currentNode.Position));
                        if (loopPoints.Count > 1)
                        {
                            searchResultInOder.Add(loopPoles);
                        }
                        // Nodes on or inside the loop lose their covered poles, so the next start
                        // finds the next uncovered region.
                        RemoveSearchedLoop(ref nodeInfos, loopPoints, loopBulges);
                        searchState = 1;
                    }
                    else
                    {
                        searchState = 0;
                    }
                    failCount = 0;
                }
                else
                {
                    // After a failed step, the walk tries the first-step rule from the same node.
                    // A second failure in a row ends the search, and the open path is stored if it
                    // has at least one pole.
                    previousNode = null;
                    isFirstStep = true;
                    failCount++;
                    if (failCount == 2 && loopPoints.Count > 1)
                    {
                        searchResultInOder.Add(loopPoles);
                    }
                }
            }
            // True is returned even when no loop closed. Only a missing start node reports
            // failure.
            return true;
        }

        /// <summary>
        /// 顺时针搜索闭合环
        /// </summary>
        private bool SearchEdgeInOderClockwise(List<Node2D> nodeInfos, ref List<List<Pole2D>> searchResultInOder)
        {
            int searchState = -1; //-1:未开始 0:搜索中 1:已闭合
            int failCount = 0;
            int stepCount = 0;
            int maxStepCount = nodeInfos.Count * 4;
            bool isFirstStep = true;
            List<XYZ> loopPoints = new List<XYZ>();
            List<double> loopBulges = new List<double>();
            List<Pole2D> loopPoles = null;
            Node2D currentNode = null;
            Node2D previousNode = null;

            while (nodeInfos.Count > 1 && failCount < 2 && stepCount < maxStepCount)
            {
                if (searchState == -1 || searchState == 1)
                {
                    loopPoints = new List<XYZ>();
                    loopBulges = new List<double>();
                    loopPoles = new List<Pole2D>();
                    Node2D startNode = GetStartNode(nodeInfos);
                    if (startNode == null)
                    {
                        return false;
                    }
                    currentNode = startNode;
                    loopPoints.Add(currentNode.Position);
                    stepCount++;
                    previousNode = null;
                    isFirstStep = true;
                }

                Pole2D nextPole = null;
                Node2D nextNode = GetNextNode(isFirstStep, previousNode, currentNode, nodeInfos, Node2D.SearchType._Clockwise, ref nextPole);
                if (nextNode != null)
                {
                    // Unlike the anticlockwise walk, each pole is stored once as a copy. A pole
                    // walked twice is not listed again, and the stored loop does not share objects
                    // with the graph.
                    if (loopPoles.FindIndex(p => p.SameAs(nextPole)) == -1)
                    {
                        loopBulges.Add(nextPole.CurBulge(currentNode.Position));
                        loopPoles.Add(new Pole2D(nextPole));
                    }
                    previousNode = currentNode;
                    isFirstStep = false;
                    currentNode = nextNode;
                    loopPoints.Add(currentNode.Position);
                    stepCount++;

                    if (IsClosedLoop(loopPoints))
                    {
                        loopBulges.Add(nextPole.CurBulge(currentNode.Position));
                        if (loopPoints.Count > 1)
                        {
                            searchResultInOder.Add(loopPoles);
                        }
                        // The cell's interior loop nodes are deleted and dead ends pruned, so the
                        // next cell starts from what remains of the graph.
                        RemoveClosedLoopNodes(ref nodeInfos, loopPoints);
                        RecursiveDeleteSingleNode(ref nodeInfos);
                        searchState = 1;
                    }
                    else
                    {
                        searchState = 0;
                    }
                    failCount = 0;
                }
                else
                {
                    previousNode = null;
                    isFirstStep = true;
                    failCount++;
                    if (failCount == 2 && loopPoints.Count > 1)
                    {
                        searchResultInOder.Add(loopPoles);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 获取最左下角的节点
        /// </summary>
        private Node2D GetStartNode(List<Node2D> nodeInfos)
        {
            // Picks the lowest node, and the leftmost among equally low nodes, within 1e-4. For
            // example, from (0,0), (5,-1) and (2,-1) it picks (2,-1). An empty list throws here.
            XYZ minPoint = nodeInfos[0].Position;
            Node2D startNode = null;
            foreach (Node2D node in nodeInfos)
            {
                XYZ position = node.Position;
                if (NorvaDor.Geometry.IsEqual(position.DistanceTo(minPoint), 0, 0.0001))
                {
                    // A node at the same position as the current minimum replaces it, so of
                    // coincident nodes the last one in the list wins.
                    startNode = node;
                }
                else if (IsLowerLeft(position, minPoint, 0.0001))
                {
                    minPoint = position;
                    startNode = node;
                }
            }
            return startNode;
        }

        /// <summary>
        /// 判断点是否更靠下（同高时更靠左）
        /// </summary>
        private bool IsLowerLeft(XYZ point, XYZ reference, double eps)
        {
            // When the two Y values are equal within eps, the point with smaller X counts as
            // lower-left. Otherwise only a smaller Y counts.
            if (NorvaDor.Geometry.IsEqual(point.Y, reference.Y, eps))
            {
                if (NorvaDor.Geometry.LessThan(point.X, reference.X, eps))
                {
                    return true;
                }
            }
            else if (NorvaDor.Geometry.LessThan(point.Y, reference.Y, eps))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取下一个节点
        /// </summary>
        private Node2D GetNextNode(bool isFirstStep, Node2D previousNode, Node2D currentNode, List<Node2D> nodeInfos, Node2D.SearchType searchType, ref Pole2D nextPole)
        {
            Node2D nextNode = null;
            if (isFirstStep)
            {
                List<Pole2D> poles = currentNode.PoleList;
                double startAngle = 3.1416926535897933;
                // Sorting changes the node's own PoleList, and later steps rely on that order
                // through FindLinkPoleWithOtherNode.
                poles.Sort(new AngleComparerByNode(currentNode.Position, startAngle));

                int skipCount = 0;
                for (int i = 0; i < poles.Count; i++)
                {
                    Pole2D pole = poles[i];
                    double winding = 0;
                    pole.GetWinding(currentNode.Position, ref winding);
                    // Leading poles are skipped while their winding is negative and their angle
                    // lies in the fixed window checked below. The first pole that fails either
                    // test is taken.
                    if (!NorvaDor.Geometry.LessThan(winding, 0))
                    {
                        break;
                    }

                    double angle = 0;
                    pole.GetAngle(currentNode.Position, ref angle);
                    if (!NorvaDor.Geometry.GreaterThan(angle, Math.PI) || !NorvaDor.Geometry.Lessthan_Or_Equal(angle, 4.71238898038469))
                    {
                        break;
                    }
                    skipCount++;
                }

                int poleIndex = 0;
                if (skipCount > 0)
                {
                    poleIndex += skipCount;
                    // If every pole would be skipped, the last one is used, so a pole is always
                    // picked.
                    if (skipCount == poles.Count)
                    {
                        poleIndex--;
                    }
                }

                nextPole = poles[poleIndex];
                // Records which way the walk uses this pole. GetCurveWithPoleLoop later reads it
                // to choose sides and swap ends.
                nextPole.SetIsPositiveDirection(currentNode.Position);
                XYZ endPoint = nextPole.CurEndPoint(currentNode.Position);
                nextNode = FindNode(nodeInfos, endPoint);
            }
            else
            {
                int linkIndex = currentNode.FindLinkPoleWithOtherNode(previousNode.Position, searchType);
                if (linkIndex != -1)
                {
                    // The index wraps round. For example, with three poles and the link back at
                    // index 2, index 0 is taken next.
                    linkIndex++;
                    if (linkIndex == currentNode.PoleList.Count)
                    {
                        linkIndex = 0;
                    }
                    nextPole = currentNode.PoleList[linkIndex];
                    nextPole.SetIsPositiveDirection(currentNode.Position);
                    XYZ endPoint = nextPole.CurEndPoint(currentNode.Position);
                    nextNode = FindNode(nodeInfos, endPoint);
                }
            }
            return nextNode;
        }

        /// <summary>
        /// 按位置查找节点
        /// </summary>
        private Node2D FindNode(List<Node2D> nodeInfos, XYZ position)
        {
            // Returns the first node within tolerance, or null.
            foreach (Node2D node in nodeInfos)
            {
                // Positions match within XYZComparer.Epsilon, so a constructor that changes that
                // tolerance also changes which endpoints join up here.
                if (NorvaDor.Geometry.IsEqual(position.DistanceTo(node.Position), 0, XYZComparer.Epsilon))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// 首尾点重合即为闭合
        /// </summary>
        private bool IsClosedLoop(List<XYZ> loopPoints)
        {
            // One point cannot close a loop. Two or more close when the first and last points lie
            // within 1e-4 of each other.
            if (loopPoints.Count < 2)
            {
                return false;
            }

            XYZ firstPoint = loopPoints[0];
            XYZ lastPoint = loopPoints[loopPoints.Count - 1];
            if (NorvaDor.Geometry.IsEqual(firstPoint.DistanceTo(lastPoint), 0, 0.0001))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 删除已搜索出的闭合环内的节点和边
        /// </summary>
        private void RemoveSearchedLoop(ref List<Node2D> nodeInfos, List<XYZ> loopPoints, List<double> loopBulges)
        {
            try
            {
                List<List<XYZ>> simplePolylines = new List<List<XYZ>>();
                List<List<double>> simpleBulges = new List<List<double>>();
                List<NorvaDor.EdgeInfo> edges = new List<NorvaDor.EdgeInfo>();
                // The walked points and bulges become simple closed polylines plus a list of
                // edges. The edges catch nodes on the boundary; the polylines catch nodes inside.
                NorvaDor.Geometry.ConvertToSimpleClosedPolylineAndSimpleCurve(loopPoints, loopBulges, ref simplePolylines, ref simpleBulges, ref edges);

                //拟合为多段线
                List<List<XYZ>> fittingPolylines = new List<List<XYZ>>();
                for (int i = 0; i < simplePolylines.Count; i++)
                {
                    List<XYZ> fittingPolyline = new List<XYZ>();
                    // Arcs are approximated with a step of MMToFeet(200) so the polygon test can
                    // handle curved loops.
                    if (NorvaDor.Geometry.GetFittingPolyline(simplePolylines[i], simpleBulges[i], ref fittingPolyline, LoopSearch.Common.MMToFeet(200)))
                    {
                        fittingPolylines.Add(fittingPolyline);
                    }
                }

                //找出在环上或环内的节点
                List<int> coveredNodeIndexes = new List<int>();
                List<UV> coveredPositions = new List<UV>();
                for (int i = 0; i < nodeInfos.Count; i++)
                {
                    XYZ position = nodeInfos[i].Position;
                    bool isOnEdge = false;
                    for (int j = 0; j < edges.Count; j++)
                    {
                        NorvaDor.EdgeInfo edge = edges[j];
                        // Zero-length edges are skipped. A point-on-segment test on them would not
                        // mean anything.
                        if (NorvaDor.Geometry.IsEqual(edge.StartPoint.DistanceTo(edge.EndPoint), 0, XYZComparer.Epsilon))
                        {
                            continue;
                        }

                        if (edge.IsArc)
                        {
                            XYZ center = null;
                            NorvaDor.Geometry.GetCenterWithBulge(edge.StartPoint, edge.EndPoint, edge.Bulge, ref center);
                            if (!NorvaDor.Geometry.Is_Point_OnSegment(edge.StartPoint, edge.EndPoint, center, XYZ.BasisZ, position, 1e-09))
                            {
                                continue;
                            }
                            coveredNodeIndexes.Add(i);
                            coveredPositions.Add(new UV(position.X, position.Y));
                            isOnEdge = true;
                            break;
                        }

                        if (NorvaDor.Geometry.Is_Point_OnSegment(edge.StartPoint, edge.EndPoint, position, 1e-09))
                        {
                            coveredNodeIndexes.Add(i);
                            coveredPositions.Add(new UV(position.X, position.Y));
                            isOnEdge = true;
                            break;
                        }
                    }

                    if (!isOnEdge)
                    {
                        foreach (List<XYZ> fittingPolyline in fittingPolylines)
                        {
                            // PointInPloygon returning anything but -1 counts the node as covered,
                            // which includes nodes on the fitted boundary.
                            if (NorvaDor.Geometry.PointInPloygon(fittingPolyline, position) != -1)
                            {
                                coveredNodeIndexes.Add(i);
                                coveredPositions.Add(new UV(position.X, position.Y));
                                break;
                            }
                        }
                    }
                }

                //删除两端都被覆盖的边
                List<int> emptyNodeIndexes = new List<int>();
                for (int i = 0; i < coveredPositions.Count; i++)
                {
                    int nodeIndex = coveredNodeIndexes[i];
                    Node2D node = nodeInfos[nodeIndex];
                    List<Pole2D> poles = node.PoleList;
                    XYZ position = node.Position;
                    int poleIndex = 0;
                    // Only poles whose far end is also covered are removed from this node, along
                    // with the matching link at the far node. Poles that lead out of the loop
                    // stay, so shared walls remain available to neighbouring regions.
                    while (poleIndex < poles.Count)
                    {
                        XYZ endPoint = poles[poleIndex].CurEndPoint(position);
                        if (endPoint == null)
                        {
                            poleIndex++;
                            continue;
                        }

                        UV endUv = new UV(endPoint.X, endPoint.Y);
                        int uvIndex = coveredPositions.FindIndex(uv => NorvaDor.Geometry.IsEqual(uv.DistanceTo(endUv), 0, XYZComparer.Epsilon));
                        if (uvIndex == -1)
                        {
                            poleIndex++;
                            continue;
                        }

                        Node2D otherNode = FindNode(nodeInfos, endPoint);
                        if (otherNode == null)
                        {
                            poleIndex++;
                            continue;
                        }

                        poles.RemoveAt(poleIndex);
                        int linkIndex = otherNode.FindLinkPoleWithOtherNode(position, Node2D.SearchType._Clockwise);
                        if (linkIndex != -1)
                        {
                            otherNode.RemoveEdge(linkIndex);
                        }
                    }

                    if (poles.Count == 0)
                    {
                        emptyNodeIndexes.Add(nodeIndex);
                    }
                    else
                    {
                        // Nodes that keep some poles are sorted again so the next walk's turn
                        // choices stay consistent.
                        node.AnticlockwiseSortElements();
                    }
                }

                // Removing from the highest index down keeps the lower indexes valid, since
                // coveredNodeIndexes was filled in ascending order.
                for (int i = emptyNodeIndexes.Count - 1; i >= 0; i--)
                {
                    nodeInfos.RemoveAt(emptyNodeIndexes[i]);
                }
            }
            catch (System.Exception)
            {
                // Any failure clears every node, which ends the search loop at its next check.
                nodeInfos.Clear();
            }
        }

        /// <summary>
        /// 分离区域：按重复出现的Pole拆分环
        /// </summary>
        private void SplitEdgeList(List<List<Pole2D>> searchResultInOder, ref List<List<Pole2D>> resPoleList)
        {
            // A walk that uses the same pole object twice went out and back along a bridge. For
            // example, [a,b,c,d,e,b,f] splits into the outer [a,f] and the inner [c,d,e]. Parts
            // with fewer than two poles are dropped, and new parts are appended so they are split
            // further.
            for (int i = 0; i < searchResultInOder.Count; i++)
            {
                List<Pole2D> poleLoop = searchResultInOder[i];
                for (int j = 0; j < poleLoop.Count - 1; j++)
                {
                    Pole2D pole = poleLoop[j];
                    // The match is by reference. Only the anticlockwise walk stores graph poles
                    // directly, so the copies from the clockwise walk never match here.
                    int repeatIndex = poleLoop.FindIndex(j + 1, p => ReferenceEquals(p, pole));
                    if (repeatIndex >= 0 && repeatIndex != j)
                    {
                        List<Pole2D> outerPart = poleLoop.GetRange(0, j);
                        List<Pole2D> innerPart = poleLoop.GetRange(j + 1, repeatIndex - j - 1);
                        List<Pole2D> tailPart = new List<Pole2D>();
                        if (repeatIndex < poleLoop.Count - 1)
                        {
                            tailPart = poleLoop.GetRange(repeatIndex + 1, poleLoop.Count - (repeatIndex + 1));
                        }
                        outerPart.AddRange(tailPart);

                        if (outerPart.Count > 1)
                        {
                            searchResultInOder.Add(outerPart);
                        }
                        if (innerPart.Count > 1)
                        {
                            searchResultInOder.Add(innerPart);
                        }
                        searchResultInOder.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }

            List<Pole2D> allPoles = new List<Pole2D>();
            foreach (List<Pole2D> poleLoop in searchResultInOder)
            {
                resPoleList.Add(poleLoop);
                allPoles.AddRange(poleLoop);
            }

            List<Node2D> nodeInfos = new List<Node2D>();
            // Poles that passed through GetIntersectedPoleList unsplit are the same objects held
            // in resPoleList, so corner adjustments made to them through TrimCorner reach the
            // returned loops. The rebuilt list and nodes are discarded.
            FormatDoubleLine(ref allPoles, ref nodeInfos);
        }

        /// <summary>
        /// 合并相同重合的线并调整边线交角
        /// </summary>
        private void FormatDoubleLine(ref List<Pole2D> poleList, ref List<Node2D> nodeInfos)
        {
            List<Pole2D> intersectedPoleList = GetIntersectedPoleList(poleList);
            List<Pole2D> noOverlopPoleList = RemoveOverlapPoleList(intersectedPoleList);
            InitData(noOverlopPoleList, Node2D.SearchType._Anticlockwise, ref nodeInfos);
            AdjustNodeCorners(ref nodeInfos);

            // The caller's list is replaced by the poles that remain on the nodes, one entry per
            // pole after the SameAs check, since each pole is listed at both of its nodes.
            poleList.Clear();
            foreach (Node2D node in nodeInfos)
            {
                foreach (Pole2D pole in node.PoleList)
                {
                    if (poleList.FindIndex(p => p.SameAs(pole)) == -1)
                    {
                        poleList.Add(pole);
                    }
                }
            }
        }

        /// <summary>
        /// 根据搜索位置将Pole环转换为Curve环
        /// </summary>
        private void GetCurveWithPole2DList(List<List<Pole2D>> poleLoops, SearchEdgeLocation edgeLocation, ref List<List<Curve>> edgeLoops, bool bAddGapCurve)
        {
            foreach (List<Pole2D> poleLoop in poleLoops)
            {
                List<Curve> curves = new List<Curve>();
                GetCurveWithPoleLoop(poleLoop, edgeLocation, ref curves, bAddGapCurve);
                edgeLoops.Add(curves);
            }
        }

        /// <summary>
        /// 根据搜索位置将Pole环转换为Curve环，并记录对应构件id
        /// </summary>
        private void GetCurveWithPole2DList(List<List<Pole2D>> poleLoops, SearchEdgeLocation edgeLocation, ref List<List<ElementId>> edgeLoopsElementIds, ref List<List<Curve>> edgeLoops)
        {
            foreach (List<Pole2D> poleLoop in poleLoops)
            {
                List<Curve> curves = new List<Curve>();
                List<ElementId> elementIds = new List<ElementId>();
                // Gap and closing curves are always added in this overload, and each one gets
                // InvalidElementId so the id list stays parallel to the curves.
                GetCurveWithPoleLoop(poleLoop, edgeLocation, ref elementIds, ref curves, true);
                edgeLoopsElementIds.Add(elementIds);
                edgeLoops.Add(curves);
            }
        }

        private void GetCurveWithPoleLoop(List<Pole2D> poleLoop, SearchEdgeLocation edgeLocation, ref List<Curve> curves, bool bAddGapCurve)
        {
            List<ElementId> elementIds = new List<ElementId>();
            GetCurveWithPoleLoop(poleLoop, edgeLocation, ref elementIds, ref curves, bAddGapCurve);
        }

        /// <summary>
        /// 将单个Pole环转换为Curve，bAddGapCurve为true时补齐线间缺口并闭合
        /// </summary>
        private void GetCurveWithPoleLoop(List<Pole2D> poleLoop, SearchEdgeLocation edgeLocation, ref List<ElementId> elementIds, ref List<Curve> curves, bool bAddGapCurve = true)
        {
            // A loop of one pole walked out and back encloses nothing, so it produces no curves.
            if (poleLoop.Count == 2 && poleLoop[0].SameAs(poleLoop[1]))
            {
                return;
            }

            XYZ lastEndPoint = null;
            foreach (Pole2D pole in poleLoop)
            {
                XYZ startPoint = null;
                XYZ endPoint = null;
                XYZ normal = XYZ.BasisZ;
                if (edgeLocation == SearchEdgeLocation.SEL_Center)
                {
                    if (pole.IsPositiveDirection)
                    {
                        startPoint = pole.StartPoint;
                        endPoint = pole.EndPoint;
                    }
                    else
                    {
                        startPoint = pole.EndPoint;
                        endPoint = pole.StartPoint;
                        normal = -normal;
                    }
                }
                else if (edgeLocation == SearchEdgeLocation.SEL_Outside)
                {
                    if (pole.IsPositiveDirection)
                    {
                        startPoint = pole.PositiveStartPoint;
                        endPoint = pole.PositiveEndPoint;
                    }
                    else
                    {
                        startPoint = pole.NegativeEndPoint;
                        endPoint = pole.NegativeStartPoint;
                        normal = -normal;
                    }
                }
                else if (pole.IsPositiveDirection)
                {
                    startPoint = pole.NegativeStartPoint;
                    endPoint = pole.NegativeEndPoint;
                }
                else
                {
                    startPoint = pole.PositiveEndPoint;
                    endPoint = pole.PositiveStartPoint;
                    normal = -normal;
                }

                //补齐与上一条线之间的缺口
                if (bAddGapCurve)
                {
                    // Side edges of neighbouring poles may not meet, for example where a corner
                    // was not trimmed. A connecting curve built by ObmeMexEx.HYGetBound fills the
                    // gap when it exceeds 1e-4.
                    if (lastEndPoint != null && !NorvaDor.Geometry.IsEqual(lastEndPoint, startPoint, 0.0001))
                    {
                        try
                        {
                            Curve gapCurve = ObmeMexEx.HYGetBound(lastEndPoint, startPoint);
                            elementIds.Add(ElementId.InvalidElementId);
                            curves.Add(gapCurve);
                        }
                        catch (System.Exception)
                        {
                            // If the gap curve cannot be built, this pole is skipped as well, and
                            // lastEndPoint keeps the end of the last pole added.
                            continue;
                        }
                    }
                    lastEndPoint = endPoint;
                }

                Curve curve = null;
                if (pole.IsArcPole)
                {
                    XYZ center = pole.Center;
                    XYZ midPoint = NorvaDor.Geometry.CalculatMidPoint(startPoint, endPoint, center, normal);
                    try
                    {
                        // For negative bulge, the arc is created from end to start, with the
                        // midpoint fixing which side it bends to.
                        if (NorvaDor.Geometry.LessThan(pole.Bulge, 0))
                        {
                            curve = Arc.Create(endPoint, startPoint, midPoint);
                        }
                        else
                        {
                            curve = Arc.Create(startPoint, endPoint, midPoint);
                        }
                    }
                    catch (System.Exception)
                    {
                        continue;
                    }
                }
                else
                {
                    try
                    {
                        curve = ObmeMexEx.HYGetBound(startPoint, endPoint);
                    }
                    catch (System.Exception)
                    {
                        continue;
                    }
                }

                // Each pole curve is paired with the pole's component id. Skipped poles add
                // neither, so both lists keep the same length.
                elementIds.Add(pole.ComponentId);
                curves.Add(curve);
            }

            //首尾闭合
            if (bAddGapCurve)
            {
                if (curves.Count == 0)
                {
                    return;
                }

                XYZ firstPoint = curves[0].GetEndPoint(0);
                XYZ lastPoint = curves[curves.Count - 1].GetEndPoint(1);
                // If the last curve does not end where the first starts, a closing curve is added
                // so the loop is closed.
                if (!NorvaDor.Geometry.IsEqual(firstPoint, lastPoint))
                {
                    try
                    {
                        Curve closingCurve = ObmeMexEx.HYGetBound(lastPoint, firstPoint);
                        elementIds.Add(ElementId.InvalidElementId);
                        curves.Add(closingCurve);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 删除所有节点上连接两点的Pole
        /// </summary>
        private void RemovePoleBetween(XYZ firstPoint, XYZ secondPoint, ref List<Node2D> nodeInfos)
        {
            for (int i = 0; i < nodeInfos.Count; i++)
            {
                Node2D node = nodeInfos[i];
                for (int j = 0; j < node.PoleList.Count; j++)
                {
                    Pole2D pole = node.PoleList[j];
                    XYZ startPoint = pole.StartPoint;
                    XYZ endPoint = pole.EndPoint;
                    // A pole matches when its endpoints equal the two points in either order, and
                    // it is removed from every node that lists it.
                    if ((NorvaDor.Geometry.IsEqual(firstPoint, startPoint) && NorvaDor.Geometry.IsEqual(secondPoint, endPoint))
                        || (NorvaDor.Geometry.IsEqual(firstPoint, endPoint) && NorvaDor.Geometry.IsEqual(secondPoint, startPoint)))
                    {
                        nodeInfos[i].PoleList.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// 删除节点及其连接的Pole
        /// </summary>
        private void DeleteNode(int nodeIndex, ref List<Node2D> nodeInfos)
        {
            // The endpoint pairs are copied first, because RemovePoleBetween also empties this
            // node's own PoleList while it works.
            List<KeyValuePair<XYZ, XYZ>> poleEnds = new List<KeyValuePair<XYZ, XYZ>>();
            foreach (Pole2D pole in nodeInfos[nodeIndex].PoleList)
            {
                poleEnds.Add(new KeyValuePair<XYZ, XYZ>(pole.StartPoint, pole.EndPoint));
            }

            foreach (KeyValuePair<XYZ, XYZ> ends in poleEnds)
            {
                RemovePoleBetween(ends.Key, ends.Value, ref nodeInfos);
            }

            // The node itself is removed last; its neighbours have already lost the poles that
            // linked to it.
            nodeInfos.RemoveAt(nodeIndex);
        }

        /// <summary>
        /// 递归删除度小于2的节点
        /// </summary>
        private void RecursiveDeleteSingleNode(ref List<Node2D> nodeInfos)
        {
            int deletedCount = 0;
            for (int i = 0; i < nodeInfos.Count; i++)
            {
                // A node with no pole or one pole cannot be part of a loop. Removing it can leave
                // a neighbour with one pole, so passes repeat until one removes nothing. A
                // dangling chain is therefore removed back to the loop it hangs from.
                if (nodeInfos[i].PoleList.Count < 2)
                {
                    DeleteNode(i, ref nodeInfos);
                    i--;
                    deletedCount++;
                }
            }

            if (deletedCount > 0)
            {
                RecursiveDeleteSingleNode(ref nodeInfos);
            }
        }

        /// <summary>
        /// 删除已闭合环上不再需要的节点
        /// </summary>
        private void RemoveClosedLoopNodes(ref List<Node2D> nodeInfos, List<XYZ> loopPoints)
        {
            List<int> loopNodeIndexes = new List<int>();
            List<int> branchNodeIndexes = new List<int>();
            // The last loop point is the first node again, so it is skipped. Nodes are matched by
            // reference, which works because loopPoints holds the nodes' own Position objects.
            for (int i = 0; i < loopPoints.Count - 1; i++)
            {
                XYZ point = loopPoints[i];
                for (int j = 0; j < nodeInfos.Count; j++)
                {
                    if (ReferenceEquals(point, nodeInfos[j].Position))
                    {
                        // Nodes with more than two poles are branch nodes shared with other cells,
                        // and the deletion rules below protect them.
                        if (nodeInfos[j].PoleList.Count > 2)
                        {
                            branchNodeIndexes.Add(j);
                        }
                        loopNodeIndexes.Add(j);
                        break;
                    }
                }
            }

            int branchCount = branchNodeIndexes.Count;
            // With one branch node, every loop node except that one is deleted.
            if (branchCount == 1)
            {
                int branchIndex = branchNodeIndexes[0];
                int position = loopNodeIndexes.FindIndex(n => n == branchIndex);
                if (position != -1)
                {
                    loopNodeIndexes.RemoveAt(position);
                }
            }
            else if (branchCount >= 2)
            {
                int firstBranch = branchNodeIndexes[0];
                int firstPosition = loopNodeIndexes.FindIndex(n => n == firstBranch);
                if (firstPosition != -1)
                {
                    // When the loop starts at a branch node, the nodes strictly between the first
                    // two branch nodes are deleted. If those two are adjacent, the pole joining
                    // them is removed instead.
                    if (firstPosition == 0)
                    {
                        int secondBranch = branchNodeIndexes[1];
                        int secondPosition = loopNodeIndexes.FindIndex(n => n == secondBranch);
                        if (secondPosition != -1)
                        {
                            if (secondPosition - firstPosition == 1)
                            {
                                XYZ firstPoint = nodeInfos[firstBranch].Position;
                                XYZ secondPoint = nodeInfos[secondBranch].Position;
                                RemovePoleBetween(firstPoint, secondPoint, ref nodeInfos);
                                RemovePoleBetween(secondPoint, firstPoint, ref nodeInfos);
                            }
                            loopNodeIndexes.RemoveRange(secondPosition, loopNodeIndexes.Count - secondPosition);
                            loopNodeIndexes.RemoveAt(firstPosition);
                        }
                    }
                    else
                    {
                        int lastBranch = branchNodeIndexes[branchNodeIndexes.Count - 1];
                        int lastPosition = loopNodeIndexes.FindIndex(n => n == lastBranch);
                        if (lastPosition != -1)
                        {
                            if (lastPosition == loopNodeIndexes.Count - 1)
                            {
                                // When the loop does not start at a branch node, positions from
                                // the first to the last branch node are kept. The count of
                                // lastPosition − firstPosition + 2 also keeps the node after the
                                // last branch node. For example, with positions 0–4 and branch
                                // nodes at 1 and 3, only position 0 is deleted.
                                loopNodeIndexes.RemoveRange(firstPosition, lastPosition - firstPosition + 1);
                            }
                            else
                            {
                                loopNodeIndexes.RemoveRange(firstPosition, lastPosition + 1 - firstPosition + 1);
                            }
                        }
                    }
                }
            }

            if (loopNodeIndexes.Count != 0)
            {
                // Deleting from the highest index down keeps the remaining indexes valid. Each
                // DeleteNode call also strips the deleted node's poles from its neighbours.
                loopNodeIndexes.Sort();
                for (int i = loopNodeIndexes.Count - 1; i > -1; i--)
                {
                    DeleteNode(loopNodeIndexes[i], ref nodeInfos);
                }
            }
        }
        #endregion
    }
}
