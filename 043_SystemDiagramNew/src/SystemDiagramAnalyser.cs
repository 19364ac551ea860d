/*
 * Builds a piping diagram model from a set of Revit elements. Pipes and family instances become
 * nodes keyed by connector position and are wrapped in a PipingSystemInfo. The analysis then snaps
 * pipe ends onto fitting positions. It scales the model and translates it by the first node's
 * position, and hands the angle to TransformShaftSide. Finally it marks points where pipes cross
 * in plan as split points on the lower pipe. Analyse is the entry point: it sets the angle and
 * scale fields that Transform reads. Progress goes to an optional IProceeding through a step
 * counter that accumulates across calls.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using SystemDiagramNew.TypeDefinition;
using SystemDiagramNew.Utils;
using Assist;
using PointComparison;

#endregion

namespace SystemDiagramNew
{
    public class SystemDiagramAnalyser
    {
        #region 成员

        /// <summary>
        /// Used only by AddNodePipe, to create geometry options and read the active view.
        /// </summary>
        private readonly ExternalCommandData m_classCmdData;
        /// <summary>
        /// Angle handed to TransformShaftSide; the default of 45 is overwritten by each Analyse
        /// call.
        /// </summary>
        private double m_dAngle;
        /// <summary>
        /// Running progress counter; it is never reset, so a second Analyse on the same instance
        /// keeps counting from the previous total.
        /// </summary>
        private int m_nCurStep;
        /// <summary>
        /// Per-axis scale factors, identity by default, turned into the diagonal of the transform
        /// in Transform.
        /// </summary>
        private XYZ m_pointScale;

        public List<LinkedDocument> LinkedDocuments;

        #endregion

        #region 属性

        /// <summary>
        /// The analysis methods here do not read this property; the option overload of Analyse
        /// reads its own argument instead.
        /// </summary>
        public SystemDiagramOption Option { get; set; }

        /// <summary>
        ///     当前运行进度
        /// </summary>
        public IProceeding Proceeding { get; set; }

        #endregion

        #region 构造

        public SystemDiagramAnalyser(ExternalCommandData cmdData)
        {
            m_dAngle = 45;
            m_pointScale = new XYZ(1, 1, 1);
            LinkedDocuments = new List<LinkedDocument>();
            m_classCmdData = cmdData;
        }

        #endregion

        /// <summary>
        ///     当前步骤显示进度
        /// </summary>
        /// <param name="message">显示内容</param>
        /// <param name="step">跳过的步长</param>
        public void SetProceeding(string message = "", int step = 1)
        {
            // Without a Proceeding the counter is not advanced either, so steps taken while it is
            // null are never counted.
            if (Proceeding == null)
                return;
            // The step is added before reporting, so the first default call reports 1.
            m_nCurStep += step;
            Proceeding.Report(m_nCurStep, message);
        }

        /// <summary>
        ///     分析管道编辑图面
        /// </summary>
        public PipingSystemInfo Analyse(string sysName, IEnumerable<Element> elements, SystemDiagramOption option)
        {
            // Unpacks the option into the explicit overload, which also stores the angle and scale
            // into the fields.
            return Analyse(sysName, elements, option.Angle, option.ScaleX, option.ScaleY, option.ScaleZ);
        }

        /// <summary>
        ///     分析管道编辑图面
        /// </summary>
        public PipingSystemInfo Analyse(string sysName, IEnumerable<Element> elementSet, double angle, double xScale,
            double yScale, double zScale)
        {
            m_dAngle = angle;
            m_pointScale = new XYZ(xScale, yScale, zScale);
            // elementSet is enumerated once per filter; elements that are neither MEPCurve nor
            // FamilyInstance are dropped here.
            var pipeList = elementSet.Where(a => a is MEPCurve).Cast<MEPCurve>().ToList();
            var faList = elementSet.Where(a => a is FamilyInstance).Cast<FamilyInstance>().ToList();
            SetProceeding(ResourceStrings.StringTable.YOuU4Sey93(2956));
            var nodeList = AnalyzeNode(pipeList, faList); //分析节点
            var pis = new PipingSystemInfo(sysName, nodeList, ForceType.Pressure);
            // An empty result skips snapping, transforming and crossing detection entirely.
            if (pis.IsNull)
                return pis;
            //分析最近节点数据
            SetProceeding(ResourceStrings.StringTable.YOuU4Sey93(2982)); //显示进度
            AnalyzeNearestNode(ref pis);
            return pis;
        }

        /// <summary>
        ///     分析最近节点
        /// </summary>
        private void AnalyzeNearestNode(ref PipingSystemInfo pis)
        {
            // Snapping runs in model coordinates before Transform; crossing detection runs after
            // it, so crossings are found in transformed diagram coordinates.
            SetProceeding();
            AnalyzeNearestNode1Floor(ref pis);

            SetProceeding();
            Transform(ref pis);

            SetProceeding();
            AnalyzeIntersetPoint(ref pis);
        }

        /// <summary>
        ///     分析管道编辑图面
        ///     第1步 分析过滤器构建的节点属性
        /// </summary>
        private void AnalyzeNearestNode1Floor(ref PipingSystemInfo pis)
        {
            // Nodes are bucketed by type, but only the fitting bucket is passed on, to
            // NearestPfNode.
            var lst = pis.NodeList;
            var listTranPiece = new List<Node>(); //转换件
            var listPfNodes = new List<Node>(); //管件
            var listPaNodes = new List<Node>(); //管道附件
            var listSpNodes = new List<Node>(); //喷淋
            var listPiNodes = new List<Node>(); //洁具
            var listMeNodes = new List<Node>(); //机械设备
            for (var i = 0; i < lst.Count; i++)
            {
                var aNode = lst[i];
                switch (aNode.TheNodeType)
                {
                    case Node.NodeType.NT_PIPEFITTING:
                        listPfNodes.Add(aNode);
                        break;
                    case Node.NodeType.NT_PIPE_TRANSITION_PIECE:
                        listTranPiece.Add(aNode);
                        break;
                    case Node.NodeType.NT_PIPEACCESSORY:
                        listPaNodes.Add(aNode);
                        break;
                    case Node.NodeType.NT_SPRINKLERS:
                        listSpNodes.Add(aNode);
                        break;
                    case Node.NodeType.NT_PLUMBING_FIXTURES:
                        listPiNodes.Add(aNode);
                        break;
                    case Node.NodeType.NT_MECHANICAL_EQUIPMENT:
                        listMeNodes.Add(aNode);
                        break;
                }
            }

            NearestPfNode(listPfNodes, ref pis);
        }

        /// <summary>
        ///     分析管道编辑图面
        ///     第1步 分析节点属性
        /// </summary>
        private void NearestNode(List<Node> lst, ref PipingSystemInfo pis)
        {
            for (var i = 0; i < lst.Count; i++)
            {
                var aNode = lst[i];
                var lstAdjoinPipe = aNode.PipeList; //邻接管道
                if (lstAdjoinPipe.Count == 1)
                {
                    // ExistedNode skips the node itself through IsEqual, so a node is never merged
                    // into itself.
                    var newNode = ExistedNode(aNode, pis.NodeList);
                    if (null != newNode)
                    {
                        newNode.AddPipe(aNode.PipeList[0]);
                        pis.RomoveNode(lst[i]);
                        lst.RemoveAt(i);
                        i--;
                    }
                }
                else if (lstAdjoinPipe.Count == 0)
                {
                    // The node is removed before AddNodePipe so the nearest-node search there
                    // cannot attach the new pipe back to it.
                    pis.RomoveNode(lst[i]);
                    AddNodePipe(aNode, ref pis);
                    lst.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        ///     调整管件与连接件高度
        /// </summary>
        private void NearestPfNode(List<Node> lst, ref PipingSystemInfo pis)
        {
            foreach (var aNode in lst)
            {
                // P and S traps are skipped, so their adjoining pipe ends keep their original
                // positions.
                if (aNode.TheNodeType == Node.NodeType.NT_PIPEFITTING_TRAP_P ||
                    aNode.TheNodeType == Node.NodeType.NT_PIPEFITTING_TRAP_S)
                    continue;
                var position = aNode.Position;
                var lstAdjoinPipe = aNode.PipeList;
                for (var j = 0; j < lstAdjoinPipe.Count; j++)
                {
                    SetProceeding();
                    var aPipe = lstAdjoinPipe[j];
                    // Moves whichever pipe end is nearer the fitting onto the fitting's position.
                    // For example, with dis1 = 0.02 and dis2 = 3.0 the start point is moved; on a
                    // tie LessThan is false and the end point moves.
                    var dis1 = position.DistanceTo(aPipe.CurStartPoint(position));
                    var dis2 = position.DistanceTo(aPipe.CurEndPoint(position));
                    if (Geometry.LessThan(dis1, dis2))
                        aPipe.SetCurStartPoint(position, position);
                    else
                        aPipe.SetCurEndPoint(position, position);
                }
            }
        }

        /// <summary>
        ///     添加附加管段
        /// </summary>
        private void AddNodePipe(Node node, ref PipingSystemInfo pis)
        {
            // Components that are not family instances yield no pipe.
            var fi = node.Component as FamilyInstance;
            if (null == fi)
                return;
            // References are computed and the active view is set so the extracted geometry is the
            // one shown in that view.
            Options opt = m_classCmdData.Application.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = true;
            opt.View = m_classCmdData.Application.ActiveUIDocument.ActiveView;
            var geomList = RevitVersionFuncs.GetGeometryObjectArray(fi.get_Geometry(opt));
            Line geomLine = null;
            // The break inside the GeometryInstance branch leaves only the inner loop. The outer
            // loop keeps scanning, so a Line found later replaces the earlier one. A top-level
            // Line ends the scan at once.
            for (var i = 0; i < geomList.Count; i++)
            {
                var geomObject = geomList[i];
                if (geomObject is GeometryInstance)
                {
                    var geomInstance = geomObject as GeometryInstance;
                    var geometryObjectArray = RevitVersionFuncs.GetGeometryObjectArray(geomInstance.GetInstanceGeometry());
                    foreach (var o in geometryObjectArray)
                        if (o is Line)
                        {
                            geomLine = o as Line;
                            break;
                        }
                }
                else if (geomObject is Line)
                {
                    geomLine = geomObject as Line;
                    break;
                }
            }
            if (null == geomLine)
                return;
            // Diameter and elevations start at zero and are filled from the nodes found near each
            // end.
            var pipe = new PipeInfo()
            {
                Component = node.Component,
                StartPoint = geomLine.GetHYEndPoint(0),
                EndPoint = geomLine.GetHYEndPoint(1),
                Diameter = 0,
                StartElevation = 0,
                EndElevation = 0
            };
            // Takes the larger first-pipe diameter of the two end nodes. For example, a start node
            // with 50 and an end node with 80 give 80. An end with no node, or with a node that
            // has no pipes, contributes nothing.
            var diameter = 0;
            // The same PipeInfo is added to both end nodes; if both ends resolve to the same node,
            // that node receives it twice.
            var dstNode = FindNearestNode(pipe.StartPoint, pis.NodeList);
            if (null != dstNode)
            {
                if (dstNode.PipeList.Count > 0)
                    diameter = dstNode.PipeList[0].Diameter;
                pipe.StartElevation = dstNode.Position.Z;
                dstNode.AddPipe(pipe);
            }
            dstNode = FindNearestNode(pipe.EndPoint, pis.NodeList);
            if (null != dstNode)
            {
                if (dstNode.PipeList.Count > 0)
                {
                    var nDi = dstNode.PipeList[0].Diameter;
                    if (Geometry.LessThan(diameter, nDi))
                        diameter = nDi;
                }
                pipe.EndElevation = dstNode.Position.Z;
                dstNode.AddPipe(pipe);
            }
            pipe.Diameter = diameter;
        }


        /// <summary>
        ///     获取现有节点
        /// </summary>
        private Node ExistedNode(Node node, List<Node> listNode)
        {
            Node nodeResult = null;
            var minDis = double.MaxValue;
            var index = 0;
            var nIndex = -1;
            for (; index < listNode.Count; index++)
            {
                var nodeTemp = listNode[index];
                if (nodeTemp.IsEqual(node))
                    continue;
                var nL = nodeTemp.Position.DistanceTo(node.Position);
                if (Geometry.LessThan(nL, minDis))
                {
                    nIndex = index;
                    minDis = nL;
                }
            }
            // On an empty list, or one holding only the node itself, minDis stays at MaxValue and
            // fails this test, so nIndex = -1 is never used.
            if (Geometry.Lessthan_Or_Equal(minDis, RevitUtils.MMtoFeet(500)))
                nodeResult = listNode[nIndex];
            return nodeResult;
        }

        /// <summary>
        ///     获取现有节点
        /// </summary>
        private Node ExistedNode(XYZ point, List<Node> listNode)
        {
            Node nodeResult = null;
            var minDis = double.MaxValue;
            var index = 0;
            var nIndex = -1;
            for (; index < listNode.Count; index++)
            {
                var aNode = listNode[index];
                var dis = aNode.Position.DistanceTo(point);
                if (Geometry.LessThan(dis, minDis))
                {
                    nIndex = index;
                    minDis = dis;
                }
            }
            if (Geometry.Lessthan_Or_Equal(minDis, RevitUtils.MMtoFeet(500)))
                nodeResult = listNode[nIndex];
            return nodeResult;
        }

        /// <summary>
        ///     获取距离最近的节点
        /// </summary>
        private Node FindNearestNode(XYZ point, List<Node> listNode)
        {
            // Returns the closest node within 500 mm inclusive. OrderBy is stable, so ties go to
            // the earlier node in the list. Any and First each run the query, so distances are
            // computed twice.
            var nodes = listNode
                .Select(n => new { Node = n, Distance = n.Position.DistanceTo(point) })
                .Where(a => Geometry.Lessthan_Or_Equal(a.Distance, RevitUtils.MMtoFeet(500)))
                .OrderBy(a => a.Distance)
                .Select(a => a.Node);
            if (nodes.Any())
                return nodes.First();
            return null;
        }

        /// <summary>
        ///     图面变换
        /// </summary>
        private void Transform(ref PipingSystemInfo pis)
        {
            // Adds one more step on top of the one AnalyzeNearestNode reports before calling this.
            SetProceeding();
            // Setting the three bases on the identity gives a diagonal scale. For example, scale
            // (1, 1, 0.5) halves every height and keeps plan positions.
            var transform = Autodesk.Revit.DB.Transform.Identity;
            transform.BasisX = XYZ.BasisX * m_pointScale.X;
            transform.BasisY = XYZ.BasisY * m_pointScale.Y;
            transform.BasisZ = XYZ.BasisZ * m_pointScale.Z;
            // Translation times scale applies the scale first, then shifts by the first node's
            // position. It needs at least one node, which holds when Analyse reaches here with
            // IsNull false.
            var originTransform = RevitVersionFuncs.CreateTranslation(pis.NodeList[0].Position)
                .Multiply(transform);
            pis.Transform(originTransform);
            // The angle step runs after scaling and translation, on the already transformed
            // coordinates.
            pis.TransformShaftSide(m_dAngle);
        }

        /// <summary>
        ///     通过管道/转换件构建管道
        /// </summary>
        private bool Create(FamilyInstance element, ref PipeInfo pipe)
        {
            XYZ point1 = null, point2 = null;
            if (!GetConnectCount(element, ref point1, ref point2))
                return false;
            double elevationStart;
            double elevationEnd;
            var nDiameter = 0;
            // The chained assignment is overwritten on the next line, leaving start = point1.Z and
            // end = point2.Z.
            elevationEnd = elevationStart = point1.Z;
            elevationEnd = point2.Z;

            pipe = new PipeInfo()
            {
                IsPipe = true,
                Component = element,
                StartPoint = point1,
                EndPoint = point2,
                Diameter = nDiameter,
                StartElevation = elevationStart,
                EndElevation = elevationEnd
            };
            return true;
        }

        /// <summary>
        ///     获取下一条边
        /// </summary>
        private bool GetConnectCount(FamilyInstance element, ref XYZ curStart, ref XYZ curEnd)
        {
            // Any connector count other than exactly two is rejected, and the two curEnd/curStart
            // refs are then left unchanged.
            var connectors = element.MEPModel.ConnectorManager.Connectors.AsEnumerable();
            if (connectors.Count() != 2)
                return false;
            curStart = connectors.First().Origin;
            curEnd = connectors.ElementAt(1).Origin;
            return true;
        }

        /// <summary>
        ///     获取下一条边
        /// </summary>
        private bool GetNextPoint(FamilyInstance element, XYZ curEndPoint, ref XYZ nextEndPoint)
        {
            var connector = (from m
                    in element.MEPModel.ConnectorManager.Connectors.AsEnumerable()
                where
                    !m.Origin.IsAlmostEqualTo(curEndPoint)
                select m).FirstOrDefault();
            if (null == connector)
                return false;
            nextEndPoint = connector.Origin;
            return true;
        }


        /// <summary>
        ///     分析系统节点属性
        /// </summary>
        private void AnalyzeConnector(Connector connector, ElementId id, PipeInfo pipe, List<FamilyInstance> faList,
            ref Dictionary<XYZ, Node> nodeDic)
        {
            // The node position defaults to the connector origin. If the connector links to
            // another element from faList, the node takes that element's type. For fittings and
            // accessories it also moves to the element's insertion point, so all pipes touching
            // one fitting share a node. Links only to elements outside faList give an NT_NULL node
            // with no component.
            var p = connector.Origin;
            FamilyInstance pObj = null;
            var nodeType = Node.NodeType.NT_NULL;
            Element dstElem = null;
            foreach (var item in connector.AllRefs)
            {
                var connectorItem = (Connector) item;
                // The owner is excluded so a transition piece's own connectors do not count as a
                // link to itself.
                if (connectorItem.Owner.Id.IntegerValue != id.IntegerValue &&
                    faList.FindIndex(a => a.Id.IntegerValue == connectorItem.Owner.Id.IntegerValue) != -1)
                {
                    pObj = connectorItem.Owner as FamilyInstance;
                    break;
                }
            }

            if (null != pObj)
            {
                dstElem = pObj;
                nodeType = Node.GetNodeType(pObj);
                if (nodeType == Node.NodeType.NT_PIPEFITTING || nodeType == Node.NodeType.NT_PIPEACCESSORY)
                    p = (pObj.Location as LocationPoint).Point;
            }
            // Lookup uses the dictionary's XyzComparer, so pipes ending at matching points
            // accumulate on one node.
            if (!nodeDic.ContainsKey(p)) //管件加入新节点
            {
                var pipeList = new List<PipeInfo>();
                pipeList.Add(pipe);
                var node = new Node(nodeType, dstElem, p, pipeList);
                nodeDic.Add(p, node);
            }
            else
            {
                var dstNode = nodeDic[p];
                dstNode.AddPipe(pipe);
            }
        }

        /// <summary>
        ///     分析连接属性
        /// </summary>
        private void AnalyzeConnector(MEPCurve pipe, List<FamilyInstance> faList, ref Dictionary<XYZ, Node> nodeDic)
        {
            // One PipeInfo is created per curve and shared by the nodes at both of its connectors.
            var pipeTemp = PipeInfo.FromCurve(pipe);
            var conList = pipe.ConnectorManager.Connectors;
            foreach (Connector con in conList)
                AnalyzeConnector(con, pipe.Id, pipeTemp, faList, ref nodeDic);
        }

        /// <summary>
        ///     分析连接属性
        /// </summary>
        private void AnalyzeConnector(FamilyInstance fa, List<FamilyInstance> faList, ref Dictionary<XYZ, Node> nodeDic)
        {
            var type = Node.GetNodeType(fa);
            PipeInfo pipeInfo = null;
            // Transition pieces become pseudo-pipes, and their connectors are then processed
            // exactly like pipe ends.
            if (type == Node.NodeType.NT_PIPE_TRANSITION_PIECE)
            {
                if (!Create(fa, ref pipeInfo))
                    return;
                var conList = fa.MEPModel.ConnectorManager.Connectors;
                foreach (Connector con in conList)
                    AnalyzeConnector(con, fa.Id, pipeInfo, faList, ref nodeDic);
            }
            else if (type == Node.NodeType.NT_PIPEFITTING)
            {
                // Fittings get a node at their insertion point with an empty pipe list. If pipes
                // already created a node there, it is kept with its pipes.
                var p = (fa.Location as LocationPoint).Point;
                if (!nodeDic.ContainsKey(p))
                {
                    var pipeList = new List<PipeInfo>();
                    var node = new Node(type, fa, p, pipeList);
                    nodeDic.Add(p, node);
                }
            }
            else
            {
                // Other family types get one node per connector. An existing node at that point is
                // replaced by a node of this type that keeps the old pipe list.
                var conList = fa.MEPModel.ConnectorManager.Connectors;
                foreach (Connector con in conList)
                {
                    var p = con.Origin; //管件连接管头点
                    if (!nodeDic.ContainsKey(p))
                    {
                        var pipeList = new List<PipeInfo>();
                        var node = new Node(type, fa, p, pipeList);
                        nodeDic.Add(p, node);
                    }
                    else
                    {
                        var oldNode = nodeDic[p];
                        nodeDic.Remove(p);
                        var node = new Node(type, fa, p, oldNode.PipeList);
                        nodeDic.Add(p, node);
                    }
                }
            }
        }

        /// <summary>
        ///     分析系统节点属性
        /// </summary>
        private List<Node> AnalyzeNode(List<MEPCurve> pipeList, List<FamilyInstance> faList)
        {
            // Pipes are processed before family instances, so the fitting and replacement branches
            // above find the nodes pipe ends already created and keep their pipes.
            var nodeDic = new Dictionary<XYZ, Node>(new XyzComparer());
            //遍历管道
            for (var i = 0; i < pipeList.Count; i++)
            {
                SetProceeding();
                AnalyzeConnector(pipeList[i], faList, ref nodeDic);
            }
            //遍历附件
            for (var i = 0; i < faList.Count; i++)
            {
                SetProceeding();
                AnalyzeConnector(faList[i], faList, ref nodeDic);
            }
            // Node order follows dictionary enumeration; Transform uses the first node as its
            // translation origin.
            return nodeDic.Select(a => a.Value).ToList();
        }

        /// <summary>
        ///     修改线段连接线交点
        /// </summary>
        private void AnalyzeIntersetPoint(ref PipingSystemInfo piSysInfo)
        {
            // Each pipe is projected onto the XY plane, and each unordered pair is tested once
            // because k starts at j + 1.
            var pipeInfos = piSysInfo.PipeInfoList();
            for (var j = 0; j < pipeInfos.Count; j++)
            {
                var curPipe = pipeInfos[j];
                var p0c = new XYZ(curPipe.StartPoint.X, curPipe.StartPoint.Y, 0);
                var p1c = new XYZ(curPipe.EndPoint.X, curPipe.EndPoint.Y, 0);
                Line line0;
                // A pipe whose projection is too short, such as a vertical riser, cannot form a
                // bound line and is skipped.
                try
                {
                    line0 = Line.CreateBound(p0c, p1c);
                }
                catch (Exception e)
                {
                    continue;
                }
                for (var k = j + 1; k < pipeInfos.Count; k++)
                {
                    var nextPipe = pipeInfos[k];
                    var p0n = new XYZ(nextPipe.StartPoint.X, nextPipe.StartPoint.Y, 0);
                    var p1n = new XYZ(nextPipe.EndPoint.X, nextPipe.EndPoint.Y, 0);
                    Line line1;
                    try
                    {
                        line1 = Line.CreateBound(p0n, p1n);
                    }
                    catch (Exception e)
                    {
                        continue;
                    }
                    IntersectionResultArray resultArray;
                    var result = line0.Intersect(line1, out resultArray);
                    // Only an Overlap result is handled, and its first intersection point is taken
                    // as the crossing.
                    if (result != SetComparisonResult.Overlap)
                        continue;
                    var p = resultArray[0].XYZPoint;
                    // Crossings at any projected endpoint are joints, not crossings, and are
                    // ignored.
                    if (p.IsAlmostEqualTo(p0c) || p.IsAlmostEqualTo(p1c) || p.IsAlmostEqualTo(p0n) ||
                        p.IsAlmostEqualTo(p1n))
                        continue;
                    //通过比例计算线交点高程
                    var dis0 = p0c.DistanceTo(p);
                    var dis1 = p0c.DistanceTo(p1c);
                    var lCurPipe = curPipe.StartPoint.DistanceTo(curPipe.EndPoint);
                    var tCurPipe = (curPipe.EndPoint - curPipe.StartPoint).Normalize();
                    var pointCurOld = curPipe.StartPoint + tCurPipe * lCurPipe * dis0 / dis1;
                    var dis2 = p0n.DistanceTo(p);
                    var dis3 = p0n.DistanceTo(p1n);
                    var lNetPipe = nextPipe.StartPoint.DistanceTo(nextPipe.EndPoint);
                    var tNetPipe = (nextPipe.EndPoint - nextPipe.StartPoint).Normalize();
                    var pointNetOld = nextPipe.StartPoint + tNetPipe * lNetPipe * dis2 / dis3;
                    // The split point, which lies at Z = 0, goes to the lower pipe; elevations
                    // equal within Geometry's tolerance add none.
                    if (Geometry.LessThan(pointCurOld.Z, pointNetOld.Z))
                        pipeInfos[j].AddSplitePoint(p);
                    else if (Geometry.LessThan(pointNetOld.Z, pointCurOld.Z))
                        pipeInfos[k].AddSplitePoint(p);
                }
            }
        }
    }
}
