/*
 * Traces a connected run of line elements from a picked line and point into a linked tree of
 * nodes. It also supplies selection filters for pipe and duct insulation, for non-riser MEP
 * curves, and for riser design picks. SearchCurve owns the trace: it builds the root
 * CurveElementNode, which finds the lines touching its outgoing end. It then asks each node for
 * its onward line, links that line as Next with PreView pointing back, and branches into
 * SubElementNodes where several lines meet. A visited list shared by the whole trace throws when a
 * line is reached twice, and AnalysisCurveNode can afterwards merge straight runs of the finished
 * chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using System.ComponentModel;
using Autodesk.Revit.UI.Selection;

/// <summary>
/// 活线相关的类
/// </summary>
namespace WelviVio.Revit
{
    /// <summary>
    /// 线缆管理器
    /// <para>将连续的线（管道，风管，电线管，桥架）管理起来并返回zb</para>
    /// </summary>
    public class CurveElementNode
    {
        /// <summary>
        /// 管理的管道元素
        /// </summary>
        private CurveElement curve;
        /// <summary>
        /// 进入的点与离开的点
        /// </summary>
        private XYZ pointIn;
        /// <summary>
        /// PointOut is the end farther from the build point; the neighbor lookup and the next node
        /// in the chain both start from it.
        /// </summary>
        private XYZ pointOut;

        /// <summary>
        /// 第二阶管道集合
        /// </summary>
        private IList<CurveElement> subCE;
        /// <summary>
        /// 第二阶管道集合
        /// </summary>
        private IList<CurveElementNode> sunElementNodes;
        /// <summary>
        /// 上一个节点管理的管道
        /// </summary>
        private CurveElementNode preView;

        /// <summary>
        /// 下一个节点管理的管道
        /// </summary>
        private CurveElementNode next;

        /// <summary>
        /// 该管理下有几条管线
        /// </summary>
        private int lineCount = -1;

        /// <summary>
        /// 构造实例
        /// </summary>
        /// <param name="element">指定开始构建的管道</param>
        /// <param name="point">指定开始构建的点</param>
        /// <param name="deviation">三维偏差</param>
        public CurveElementNode(Element element, XYZ point, double deviation)
        {
            // The cast is unchecked, so an element that is not a CurveElement leaves curve null
            // and GetAllPoints throws a NullReferenceException on it.
            curve = element as CurveElement;
            IList<XYZ> points = GetAllPoints();
            SetLinePoint(points, point);
            // Only this constructor looks up neighbors; a node built without deviation keeps subCE
            // null and lineCount at -1, so GetOutCurveElement returns null for it.
            subCE = GetSubCENodes(pointOut, deviation);
        }
        public CurveElementNode(Element element, XYZ point)
        {
            curve = element as CurveElement;
            IList<XYZ> points = GetAllPoints();
            SetLinePoint(points, point);
        }
        /// <summary>
        /// 按距离指定点的远近设置进入点与离开点
        /// </summary>
        private void SetLinePoint(IList<XYZ> points, XYZ point)
        {
            // Ties go to the first endpoint. Example: ends (0,0,0) and (10,0,0) with point (2,0,0)
            // give distances 2 and 8, so (0,0,0) becomes pointIn and (10,0,0) pointOut.
            double distance0 = points[0].DistanceTo(point);
            double distance1 = points[1].DistanceTo(point);
            if (distance0 > distance1)
            {
                pointIn = points[1];
                pointOut = points[0];
                return;
            }
            pointIn = points[0];
            pointOut = points[1];
        }
        /// <summary>
        /// 获取管道的两个端点
        /// </summary>
        public IList<XYZ> GetAllPoints()
        {
            IList<XYZ> points = new List<XYZ>();

            LocationCurve locationCurve = curve.Location as LocationCurve;
            // SetLinePoint reads exactly these two entries, index 0 and index 1.
            points.Add(locationCurve.Curve.GetHYEndPoint(0));
            points.Add(locationCurve.Curve.GetHYEndPoint(1));
            return points;
        }
        /// <summary>
        /// 获取与当前管道同一层中息息相关的管道
        /// </summary>
        /// <param name="point">进入的点</param>
        /// <param name="deviation">3D偏差范围</param>
        /// <returns></returns>
        public IList<CurveElement> GetSubCENodes(XYZ point, double deviation)
        {
            IList<CurveElement> curveElems = new List<CurveElement>();
            // The box is centred on point and spans deviation along each axis; the default 0.0328
            // gives ±0.0164 around it.
            XYZ maxXYZ = new XYZ(point.X - deviation / 2, point.Y - deviation / 2, point.Z - deviation / 2);
            XYZ minXYZ = new XYZ(point.X + deviation / 2, point.Y + deviation / 2, point.Z + deviation / 2);
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(new Outline(maxXYZ, minXYZ));
            // Only the line category is searched, so pipes, ducts and other MEP curves touching
            // the point are not collected here.
            IList<Element> elems = new FilteredElementCollector(curve.Document).
                OfCategory(BuiltInCategory.OST_Lines).
                WherePasses(filter).ToElements();
            // A single hit leaves lineCount at -1 and the returned list empty, and SearchCurve
            // treats that the same as no neighbors.
            if (elems.Count > 1)
            {
                foreach (Element elem in elems)
                {
                    if (!elem.Id.IntegerValue.Equals(curve.Id.IntegerValue))
                    {
                        CurveElement curveElement = elem as CurveElement;
                        Curve c = (curveElement.Location as LocationCurve).Curve;
                        // The box only narrows the search; a neighbor must also have an endpoint
                        // within 0.0001 of point, so lines that merely pass through the box are
                        // dropped.
                        if (c.GetHYEndPoint(0).IsAlmostEqualTo(point, 0.0001) ||
                            c.GetHYEndPoint(1).IsAlmostEqualTo(point, 0.0001))
                        {
                            curveElems.Add(curveElement);
                        }
                    }
                }
                // SearchCurve uses this count to decide whether to continue past this node and
                // whether to branch.
                lineCount = curveElems.Count;
                // The list is created empty here and is filled by SearchCurve.GetAllDirections,
                // which relies on it being non-null whenever lineCount exceeds one.
                if (curveElems.Count > 1)
                {
                    //如果太紧靠着两根管道无法选出， 需要建立子节点
                    sunElementNodes = new List<CurveElementNode>();
                }
            }
            return curveElems;
        }
        /// <summary>
        /// 获取离开的管道
        /// </summary>
        public CurveElement GetOutCurveElement()
        {
            CurveElement outCurveElem = null;
            // The method returns null when no lookup ran or the list is empty, and the only
            // neighbor when there is one.
            if (subCE == null)
            {
                return outCurveElem;
            }
            if (subCE.Count == 1)
            {
                outCurveElem = subCE[0];
            }
            else if (subCE.Count > 1)
            {
                // With several neighbors, this line's reversed direction is compared with each
                // neighbor's direction. The first neighbor within 5 degrees of a right angle is
                // taken. If none qualifies, the last neighbor is returned, because outCurveElem is
                // overwritten on every pass. Example: this line runs along X and its neighbors run
                // along X and along Y; the Y neighbor is at 90 degrees and wins.
                XYZ point = pointIn.Subtract(pointOut).Normalize();
                foreach (var item in subCE)
                {
                    Curve curve = (item.Location as LocationCurve).Curve;
                    XYZ tmp = curve.GetHYEndPoint(0).Subtract(curve.GetHYEndPoint(1)).Normalize();
                    outCurveElem= item;
                    double angle = 5 * Math.PI / 180;
                    if (Math.Abs(point.AngleTo(tmp) - Math.PI / 2) < angle || Math.Abs(point.AngleTo(-1 * tmp) - 3 * Math.PI / 2) < angle)
                    {
                        outCurveElem = item;
                        break;
                    }
                }
            }
            return outCurveElem;
        }

        /// <summary>
        /// 获取起始节点
        /// </summary>
        /// <param name="curveNode">（out）输出的起始节点</param>
        /// <param name="bottomNode">最小节点</param>
        public void GetRootNode(ref CurveElementNode curveNode, CurveElementNode bottomNode)
        {
            // The method walks PreView links from bottomNode by recursion and writes the first
            // node without a PreView to curveNode; the instance it is called on plays no part.
            if (bottomNode.PreView != null)
            {
                curveNode = bottomNode.preView;
            }
            else
            {
                curveNode = bottomNode;
                return;
            }
            GetRootNode(ref curveNode, curveNode);
        }
        /// <summary>
        /// 获取后续节点
        /// </summary>
        /// <param name="curveNode">输入的起始节点</param>
        public void GetBottomNode(ref CurveElementNode curveNode)
        {
            // The method follows Next links to the last node of the main chain; branch nodes in
            // SubElementNodes are not visited.
            if (curveNode.Next != null)
            {
                curveNode = curveNode.next;
                GetBottomNode(ref curveNode);
            }
        }
        /// <summary>
        /// 分析管网节点
        /// </summary>
        public CurveElementNode AnalysisCurveNode(CurveElementNode rootNode)
        {
            if (rootNode == null)
            {
                return rootNode;
            }
            // tmpNode is never reassigned, so every return path hands back rootNode itself, after
            // any merging.
            CurveElementNode tmpNode = rootNode;
            //根节点开始遍历，遇到子节点不为空的节点
            while (tmpNode.Next != null)
            {
                CurveElementNode next = tmpNode.next;
                //存在方向一致的情况删除中间管子简化预览
                XYZ direction1 = tmpNode.PointOut.Subtract(tmpNode.PointIn).Normalize();
                XYZ direction2 = next.PointOut.Subtract(next.PointIn).Normalize();
                // Only consecutive nodes pointing the same way merge; opposite directions and a
                // next node that has branches both stop merging here.
                if (direction2.IsAlmostEqualTo(direction1, 0.0001) == false ||
                    (next.SubElementNodes != null && next.SubElementNodes.Count > 0))
                {
                    // At the first change of direction, or where the next node has branches, the
                    // rest of the chain is simplified from that node on, and the current node is
                    // returned.
                    AnalysisCurveNode(next);
                    return tmpNode;
                }
                // The current node takes the next node's far end and skips over it, then the loop
                // tests the new next. Example: A runs (0,0,0)->(1,0,0), B (1,0,0)->(2,0,0), C
                // (2,0,0)->(2,1,0). A becomes (0,0,0)->(2,0,0) with Next C and C.PreView A; C then
                // turns, so AnalysisCurveNode(C) runs and A is returned.
                tmpNode.PointOut = new XYZ(next.PointOut.X, next.PointOut.Y, next.PointOut.Z);
                if (next.Next == null)
                {
                    tmpNode.Next = null;
                    return tmpNode;
                }
                tmpNode.Next = next.Next;
                // The back link is repointed too, so GetRootNode started from the tail skips the
                // removed node.
                next.Next.PreView = tmpNode;
            }
            return tmpNode;
        }

        #region 属性


        /// <summary>
        /// The setters let SearchCurve and AnalysisCurveNode rewire links and endpoints in place.
        /// </summary>
        public CurveElement CurveElement { get => curve; set => curve = value; }
        public XYZ PointIn { get => pointIn; set => pointIn = value; }
        public XYZ PointOut { get => pointOut; set => pointOut = value; }
        public IList<CurveElement> SubCurveElems { get => subCE; set => subCE = value; }
        public IList<CurveElementNode> SubElementNodes { get => sunElementNodes; set => sunElementNodes = value; }
        public CurveElementNode PreView { get => preView; set => preView = value; }
        public CurveElementNode Next { get => next; set => next = value; }

        public int LineCount { get => lineCount; set => lineCount = value; }
        #endregion



    }
    /// <summary>
    /// （找管道联系）探测管道
    /// </summary>
    public class SearchCurve
    {
        /// <summary>
        /// curveRecord holds every line taken during the trace. Nothing in this class clears it, so
        /// it carries over between DoSearch calls. The starting element is never added to it.
        /// </summary>
        private List<Element> curveRecord = new List<Element>();
        private Element ele;

        /// <summary>
        /// retRootNode is created by the first search and kept for GetListRoot.
        /// </summary>
        private CurveElementNode retRootNode;
        private XYZ point;
        //默认1cm左右的控件承载偏差
        double deviation = 0.03280839895013123;
        /// <summary>
        /// 探测
        /// </summary>
        /// <param name="elem">需要进行预测的管线</param>
        /// <param name="point">开始探测的点</param>
        /// <param name="deviation">3D偏差范围</param>
        public SearchCurve(Element elem, XYZ point, double deviation = 0.03280839895013123)
        {
            ele = elem;
            this.point = point;
            // The default deviation is 0.01 m written in feet (0.01 / 0.3048), the internal length
            // unit of Revit.
            this.deviation = deviation;
        }
        /// <summary>
        /// 开始执行查找
        /// </summary>
        public bool DoSearch()
        {
            // A null element throws before the try and so reaches the caller, while any exception
            // raised during the trace, the repeat-line one included, becomes false.
            if (ele == null)
                throw new System.Exception("请输入需要进行找寻的管线");
            try
            {
                DoSearchCurve();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 执行搜索
        /// </summary>
        private void DoSearchCurve()
        {
            // A later call reuses this root and the visited list; when the root has neighbors, its
            // first onward line is already recorded, so the trace throws and DoSearch returns
            // false.
            if (retRootNode == null)
            {
                retRootNode = new CurveElementNode(ele, point, deviation);
            }
            GetAllDirections(retRootNode);
        }

        /// <summary>
        /// 判断此闭环是否走过
        /// </summary>
        /// <param name="elem">需要判断的管线</param>
        private bool IsExistCurveHasExisted(Element elem)
        {
            // The check compares element ids and records an element that is new, so calling it
            // also marks that element as visited.
            foreach (Element ele in curveRecord)
            {
                if (ele.Id == elem.Id)
                {
                    return true;
                }
            }
            curveRecord.Add(elem);
            return false;
        }

        /// <summary>
        /// 获取所有方向（包含节点）
        /// </summary>
        /// <param name="parent"></param>
        private void GetAllDirections(CurveElementNode parent)
        {
            // Zero means no neighbor met at PointOut, and -1 means the lookup found nothing but
            // the element itself; either value ends this branch.
            if (parent.LineCount <= 0)
                return;
            //查找有重复的管线
            CurveElement retCurve = parent.GetOutCurveElement();
            // A line reached a second time means the run loops back or lines overlap; the
            // exception unwinds the whole recursive trace.
            if (IsExistCurveHasExisted(retCurve))
            {
                throw new System.Exception("所选出的管线：出现了跳闸现象，请检查所选管线是否重叠，或重新选择管线");
            }
            //创建节点
            CurveElementNode line = new CurveElementNode(retCurve, parent.PointOut, deviation);
            parent.Next = line;
            line.PreView = parent;
            GetAllDirections(line);

            //如果存在多个延续者
            if (parent.LineCount > 1)
            {
                // The other neighbors at the same junction become branch nodes, each starting from
                // the parent's PointOut and each recorded as visited before any branch is traced.
                foreach (var item in parent.SubCurveElems)
                {
                    if (!item.Id.IntegerValue.Equals(line.CurveElement.Id.IntegerValue))
                    {
                        if (IsExistCurveHasExisted(item))
                        {
                            throw new System.Exception("所选出的管线：出现了跳闸现象，请检查所选管线是否重叠，或重新选择管线");
                        }

                        var tmp = new CurveElementNode(item, parent.PointOut,deviation);
                        parent.SubElementNodes.Add(tmp);
                    }
                }
                foreach (var item in parent.SubElementNodes)
                {
                    // Branch nodes link back to the parent through PreView only; the parent's Next
                    // stays the main-path node.
                    item.PreView = parent;
                    GetAllDirections(item);
                }
            }
        }

        /// <summary>
        /// 获取根节点
        /// </summary>
        /// <returns></returns>
        public CurveElementNode GetListRoot()
        {
            // The root is null until DoSearch has run; after a failed search it holds the partly
            // built tree.
            return retRootNode;
        }

    }

    /// <summary>
    /// 过滤管道保温
    /// </summary>
    public class HYPipeOrDuctInsulationFilter : ISelectionFilter
    {
        /// <summary>
        /// Only pipe insulation and duct insulation can be picked; AllowReference returns false, so
        /// references are never allowed.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is PipeInsulation || elem is DuctInsulation)
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 框选
    /// </summary>
    public class RectangleSelectFilter : ISelectionFilter
    {
        #region ISelctionFilter 成员
        /// <summary>
        /// The explicit interface implementation makes these methods reachable only through
        /// ISelectionFilter. Pipes, ducts, conduits and cable trays pass when the matching BradaDor
        /// check returns false for them, and every other element is rejected.
        /// </summary>
        bool ISelectionFilter.AllowElement(Element elem)//可以拾取到的元素
        {
            if (elem is Pipe)
            {
                if (!BradaDor.isRiserPipe(elem as Pipe))
                {
                    return true;
                }
            }
            if (elem is Duct)
            {
                if (!BradaDor.IsRiserDuct(elem as Duct))
                {
                    return true;
                }
            }
            if (elem is Conduit)
            {
                if (!BradaDor.isRiserConduit(elem as Conduit))
                {
                    return true;
                }
            }
            if (elem is CableTray)
            {
                if (!BradaDor.isRiserCableTray(elem as CableTray))
                {
                    return true;
                }
            }
            return false;
        }
        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        #endregion 成员
    }
    /// <summary>
    /// 自动设计立管，过滤器
    /// </summary>
    public class AutoDesignRiserPipe : ISelectionFilter
    {
        /// <summary>
        /// true picks for drainage risers and false for water supply risers.
        /// </summary>
        private bool isDrainElem = true;
        /// <summary>
        /// 立管过滤
        /// </summary>
        /// <param name="beDraining">true 为排水立管 </param>
        public AutoDesignRiserPipe(bool beDraining)
        {
            this.isDrainElem = beDraining;
        }
        /// <summary>
        /// 允许拾取元素
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                FamilyInstance focus = elem as FamilyInstance;
                // The category is read from the integer value of the element's category id and
                // matched against BuiltInCategory values.
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                switch (category)
                {
                    //拾取存水弯
                    case BuiltInCategory.OST_PipeAccessory:
                        // A pipe accessory passes only in drainage mode and only when its family
                        // name or type name contains 存水弯.
                        if (focus.Symbol.Family.Name.Contains("存水弯") || focus.Symbol.Name.Contains("存水弯"))
                        {
                            if (isDrainElem)
                            {
                                return true;
                            }
                        }
                        break;
                    //拾取卫浴装置
                    case BuiltInCategory.OST_PlumbingFixtures:
                        //排水设备不应该为空
                        if (isDrainElem)
                        {
                            // In drainage mode a plumbing fixture needs a connector manager on its
                            // MEP model, while in supply mode any plumbing fixture passes.
                            if (focus.MEPModel.ConnectorManager != null)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                // Only pipes that BradaDor reports as risers are considered. The system type comes
                // from the start connector of the HYPiping wrapper and must be Sanitary in
                // drainage mode, or domestic hot or cold water otherwise.
                if (BradaDor.isRiserPipe(pipe))
                {
                    HYPiping<Pipe> pipe1 = new HYPiping<Pipe>(pipe);
                    PipeSystemType pipeSystemType = pipe1.StartConnector.Connector.PipeSystemType;
                    if (isDrainElem && pipeSystemType == PipeSystemType.Sanitary)
                    {
                        return true;
                    }
                    else if (!isDrainElem)
                    {
                        if (pipeSystemType == PipeSystemType.DomesticHotWater || pipeSystemType == PipeSystemType.DomesticColdWater)
                        {
                            return true;
                        }
                    }
                }
            }

            // Family instances of other categories and every other element type end here and are
            // rejected.
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
