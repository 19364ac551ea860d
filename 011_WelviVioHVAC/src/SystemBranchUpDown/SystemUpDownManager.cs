/*
 * Moves a branch of a Revit pipe or duct system up or down along Z and rebuilds its link to the
 * riser or fitting it was joined to. A GetUpDown… method must run first. It finds the connector on
 * the picked curve near the pick point and the fitting connector joined to it, and records the
 * connectors on the stationary side. It disconnects the two, splitting the curve when needed, and
 * walks the branch tree with SearchBranch and ScanMEP to fill upDownElems. The matching DoUpDown…
 * method then moves those ids by disMove. It bridges the height gap with copied vertical or sloped
 * segments joined by elbow or tee fittings, and deletes the old fitting. All steps share the
 * instance fields, so collecting and moving must be done on the same instance in that order.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using NorvaDor;
using WelviVio.Revit;
using WelviVio.HVAC.RiserAutoConnectUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace WelviVio.HVAC.SystemBranchUpDown
{
    /// <summary>
    /// 系统升降操作管理类
    /// </summary>
    public class SystemUpDownManager
    {
        /// <summary>
        /// Document every copy, delete and fitting call acts on; taken from the picked curve in the
        /// constructor, or from the box-selection data in DoUpDownFour.
        /// </summary>
        private Document doc;
        /// <summary>
        /// Picked curve; after a split it holds the curve returned by the splitter, and it is also
        /// the element copied to make every new connecting segment.
        /// </summary>
        private MEPCurve mepelem;
        /// <summary>
        /// Other piece produced when the picked curve is split; null when no split happened, which
        /// is how the connect methods tell the split and non-split cases apart.
        /// </summary>
        private MEPCurve mepReplaceCurve;
        /// <summary>
        /// Signed vertical move distance in internal units; a positive value raises the branch.
        /// </summary>
        private double disMove;
        /// <summary>
        /// Point picked by the user, used to find the connector to detach and, after a split, to
        /// tell the two pieces' connectors apart.
        /// </summary>
        private XYZ pickPt;
        //移动图元集合
        private List<ElementId> upDownElems = new List<ElementId>();
        //立管打断处的连接件集合
        private List<Connector> splitConns = new List<Connector>();
        //立管连接的管道图元
        private Connector joinConnect;
        //立管上与join,join原连接的管道相连接的连接件
        private Connector joinManaCurveConn;
        //立管连接的非立管管道上的连接件集合
        private List<Connector> joinMepConns = new List<Connector>();
        //立管连接的非立管管道图元
        private MEPCurve connectMepCurve ;
        //立管的非立管连接器连接的族实例
        private FamilyInstance notRiserFamIns;
        /// <summary>
        ///构造函数
        /// </summary>
        public SystemUpDownManager(MEPCurve mepElem,XYZ ptPick,double dUpDown=0)
        {
            // Only the constructor and the box-selection path set doc, so an instance made with
            // the parameterless constructor must go through DoUpDownFour before any other method
            // that touches doc.
            mepelem = mepElem;
            disMove = dUpDown;
            pickPt = ptPick;
            doc =mepElem.Document;
        }
        public SystemUpDownManager() { }
        /// <summary>
        /// 升降执行
        /// </summary>
        public bool DoUpDown()
        {  
            // Nothing to move unless a GetUpDownElemId call has filled the list first.
            if(upDownElems.Count==0){ return false; }
            // Any failure, including the OperationCanceledException thrown when the user declines
            // the split warning, is turned into a false result.
            try
            {
                // Every collected element is moved by the same Z offset, so the branch keeps its
                // shape and only its link to the riser needs rebuilding.
                ElementTransformUtils.MoveElements(mepelem.Document, upDownElems, XYZ.BasisZ.Multiply(disMove));
                // joinConnect stays null when the picked connector had nothing attached; then
                // there is no link to rebuild after the move.
                if (joinConnect != null)
                {
                    RiserPipeConnect();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取升降图元集合
        /// </summary>
        public List<ElementId> GetUpDownElemId()
        {
            double dis = 0.0;
            //获取点击点垂直方向上的连接件
            joinManaCurveConn = mepelem.GetNearPointConnector(pickPt, out dis);
            // When no connector is found near the pick point, the method skips straight to
            // collecting the branch from the picked curve.
            if (joinManaCurveConn != null)
            {
                // 获取与垂直方向上的连接件相连的连接件
                joinConnect = joinManaCurveConn.GetConnectConnector();
                if (joinConnect != null)
                {
                    //获取与立管连接的连接件管道上的连接件集合
                    joinMepConns = joinConnect.GetFamConnectMepConnectors();
                    // The split must happen before the disconnect below, because the splitter is
                    // given the join connector's origin as the split point.
                    if (MepCurveSplitor.IsMepNeedSplit(joinConnect))
                    {
                        MepCurveSplitor.SplitMepAtPoint(this.mepelem, pickPt, splitConns, out mepReplaceCurve, out mepelem, joinManaCurveConn.Origin);
                    }
                    //断开垂直方向上的连接件
                    joinManaCurveConn.DisConnect(joinConnect);
                    // When the fitting is also joined to another riser curve and a non-riser
                    // family instance, joinMepConns is replaced by the connectors on that instance
                    // and those two elements are kept for RemoveMepElem.
                    if (MepcurveConnectorManager.IsFamConnectRiserPipe(joinConnect.Owner as FamilyInstance, out connectMepCurve, out notRiserFamIns))
                    {
                        //获取与立管连接的连接件家族实例上的连接件集合
                        joinMepConns = notRiserFamIns.GetFamConnectNotRiserMepConnectors();
                    }
                }
            }
            // The splitter can hand back a null curve; then nothing is collected and the caller's
            // DoUpDown returns false on the empty list.
            if (mepelem == null)
            {
                return upDownElems;
            }
            //获取最开始点击的连接件所在图元的整个系统
            SearchBranch branchSearch = new SearchBranch(this.mepelem);
            branchSearch.DoSearch();
            ElementNode nodeRoot = branchSearch.GetListRoot();
            //图元遍历方法
            List<ElementNode> elementList = new List<ElementNode>();
            // ScanMEP flattens the tree depth first, so every node reachable from the root through
            // Next or SubElementNode is included once per visit.
            elementList = ScanMEP(nodeRoot, ref elementList);
            //获取管道id
            List<Element> listelement = new List<Element>();
            foreach (var item in elementList)
            {
                // Ids are appended to the field list, which keeps entries from earlier calls on
                // the same instance.
                upDownElems.Add(item.Element.Id);
            }
            // After a split, the piece not being moved is reattached to the fitting through its
            // connector nearest the fitting, so the stationary side stays connected.
            if (mepReplaceCurve != null)
            {
                double distance = 0.0;
                var joinReplaceCurveConn = mepReplaceCurve.GetNearPointConnector(joinConnect.Origin, out distance);
                if (joinReplaceCurveConn != null)
                {
                    joinReplaceCurveConn.ConnectTo(joinConnect);
                }
            }
            return upDownElems;
        }
        /// <summary>
        /// Form-aware move: the stationary connectors and the picked element's type choose between
        /// a single elbow and the full rebuild in RiserPipeConnect(form, doc).
        /// </summary>
        public bool DoUpDown(FormBranchUpHill form,List<Element> lstElem, Document doc, Element mepElem)
        {
            if (upDownElems.Count == 0) { return false; }
            try
            {
                // joinMepConns is empty when the fitting had no other curve attached; the Duct and
                // Pipe branches further down handle that case.
                if (joinMepConns.Count != 0)
                {

                    Curve curve = (joinMepConns.First().Owner.Location as LocationCurve).Curve;
                    // The first stationary curve counts as sloped when its end heights differ by
                    // more than 0.0032808398950131233; with exactly one such connector, the old
                    // fitting is dropped and the moved connector is elbowed straight onto the
                    // sloped curve.
                    if (!Geometry.IsEqual(curve.GetEndPoint(0).Z, curve.GetEndPoint(1).Z, 0.0032808398950131233) && joinMepConns.Count == 1)
                    {
                        if (mepElem is Duct)
                        {
                            var a = (mepElem as Duct).LevelOffset;
                            ElementTransformUtils.MoveElements(mepelem.Document, upDownElems, XYZ.BasisZ.Multiply(disMove));
                            if (joinConnect != null)
                            {
                                // The fitting joined to the riser is deleted before the elbow is
                                // made, so its connectors no longer occupy the two curve ends.
                                doc.DeleteElement(joinConnect.Owner);
                                doc.Create.NewElbowFitting(joinMepConns.First(), joinManaCurveConn);
                            }
                        }
                        else if (mepElem is Pipe)
                        {
                            var a = (mepElem as Pipe).LevelOffset;
                            ElementTransformUtils.MoveElements(mepelem.Document, upDownElems, XYZ.BasisZ.Multiply(disMove));
                            if (joinConnect != null)
                            {
                                doc.DeleteElement(joinConnect.Owner);
                                doc.Create.NewElbowFitting(joinMepConns.First(), joinManaCurveConn);
                            }
                        }
                    }
                    else
                    {
                        // Level or multi-connector case: move, then rebuild the link according to
                        // the form's bend angle.
                        ElementTransformUtils.MoveElements(mepelem.Document, upDownElems, XYZ.BasisZ.Multiply(disMove));
                        if (joinConnect != null)
                        {
                            RiserPipeConnect(form, doc);
                        }
                    }
                }
                else if (mepElem is Duct)
                {
                    // Same move-and-elbow sequence as the sloped case, used when no stationary
                    // connector was recorded.
                    var a = (mepElem as Duct).LevelOffset;
                    ElementTransformUtils.MoveElements(mepelem.Document, upDownElems, XYZ.BasisZ.Multiply(disMove));
                    if (joinConnect != null)
                    {
                        doc.DeleteElement(joinConnect.Owner);
                        doc.Create.NewElbowFitting(joinMepConns.First(), joinManaCurveConn);
                    }
                }
                else if (mepElem is Pipe)
                {
                    var a = (mepElem as Pipe).LevelOffset;
                    ElementTransformUtils.MoveElements(mepelem.Document, upDownElems, XYZ.BasisZ.Multiply(disMove));
                    if (joinConnect != null)
                    {
                        doc.DeleteElement(joinConnect.Owner);
                        doc.Create.NewElbowFitting(joinMepConns.First(), joinManaCurveConn);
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
        /// 自动搜索获取升降的图元集合
        /// </summary>
        /// <param name="directPoint">选择的若是垂直方向的点，校验的点不一样</param>
        public List<ElementId> GetUpDownElemId(FormBranchUpHill form, XYZ directPoint, Document doc)
        {
            //获取点击点垂直方向上的连接件
            joinManaCurveConn = mepelem.GetLiftNearPointConnector(pickPt, directPoint);
            if (joinManaCurveConn != null)
            {
                // 获取与垂直方向上的连接件相连的连接件
                joinConnect = joinManaCurveConn.GetConnectConnector();
                if (joinConnect != null)
                {
                    //获取与立管连接的连接件管道上的连接件集合
                    joinMepConns = joinConnect.GetFamConnectMepConnectors(doc);
                    if (MepCurveSplitor.IsMepNeedSplit(joinConnect))
                    {
                        MepCurveSplitor.SplitMepAtPoint(this.mepelem, pickPt, splitConns, out mepReplaceCurve, out mepelem,
                            directPoint);
                    }
                    // The disconnect is only done when stationary connectors were found; otherwise
                    // the riser stays joined to the fitting.
                    if (joinMepConns.Count != 0)
                    {
                        Curve curve = (joinMepConns.First().Owner.Location as LocationCurve).Curve;
                        //断开垂直方向上的连接件
                        joinManaCurveConn.DisConnect(joinConnect);
                    }

                    if (MepcurveConnectorManager.IsFamConnectRiserPipe(joinConnect.Owner as FamilyInstance, out connectMepCurve, out notRiserFamIns))
                    {
                        //获取与立管连接的连接件家族实例上的连接件集合
                        joinMepConns = notRiserFamIns.GetFamConnectNotRiserMepConnectors();
                    }
                }
            }
            if (mepelem == null)
            {
                return upDownElems;
            }
            //获取最开始点击的连接件所在图元的整个系统
            SearchBranch branchSearch = new SearchBranch(this.mepelem);
            branchSearch.DoSearch();
            ElementNode nodeRoot = branchSearch.GetListRoot();
            //图元遍历方法
            List<ElementNode> elementList = new List<ElementNode>();
            // With the auto-link option checked, only the root element of the searched branch is
            // moved; otherwise the whole tree is collected.
            if (form.radAutoLink.Checked)
            {
                elementList.Add(nodeRoot);
            }
            else
            {
                elementList = ScanMEP(nodeRoot, ref elementList);
            }
            //获取管道id
            List<Element> listelement = new List<Element>();
            foreach (var item in elementList)
            {
                upDownElems.Add(item.Element.Id);
            }
            // After a split, the first connector of the replacement piece that is not at the pick
            // point is joined back to the fitting, keeping the unmoved piece attached.
            if (mepReplaceCurve != null)
            {
                var connIter = mepReplaceCurve.ConnectorManager.Connectors.ForwardIterator();
                while (connIter.MoveNext())
                {
                    var conn = connIter.Current as Connector;
                    if (!conn.Origin.IsAlmostEqualTo(pickPt))
                    {
                        conn.ConnectTo(joinConnect);
                        break;
                    }
                }
            }
            return upDownElems;
        }
        /// <summary>
        /// 自动搜索获取升降的图元集合（盒子多选四次校验功能）
        /// </summary>
        public List<ElementId> GetUpDownFourElemId(BoxSelUpHillData upHillData)
        {
            // Each entry pairs a selected curve with its picked point; every entry's branch is
            // added to the same move list.
            foreach (var item in upHillData.DicPipePoint)
            {
                double dis = 0.0;
                //获取点击点垂直方向上的连接件
                var conn = item.Key.GetNearPointConnector(item.Value, out dis);
                if (conn != null)
                {
                    // The first curve with a connector near its point becomes mepelem, the
                    // template later copied by DoUpDownFour.
                    if (mepelem == null)
                    {
                        mepelem = conn.Owner as MEPCurve;
                    }
                    // 获取与垂直方向上的连接件相连的连接件
                    joinConnect = conn.GetConnectConnector();
                    // joinConnect is overwritten on each pass, so after the loop it refers to the
                    // last entry's fitting, which RemoveMepElem deletes.
                    var connMepPiperCons = joinConnect.GetFamConnectMepConnectors();
                    // The stationary connectors are recorded only once, from the first entry whose
                    // fitting has any, keeping only those with a larger radius than the picked
                    // connector.
                    if (joinMepConns.Count == 0)
                    {
                        foreach (var pipeItem in connMepPiperCons)
                        {
                            if (pipeItem.Radius > conn.Radius)
                            {
                                joinMepConns.Add(pipeItem);
                            }
                        }
                    }
                    if (joinConnect != null)
                    {
                        //断开垂直方向上的连接件
                        conn.DisConnect(joinConnect);
                    }
                }
                //获取最开始点击的连接件所在图元的整个系统
                SearchBranch branchSearch = new SearchBranch(item.Key);
                branchSearch.DoSearch();
                ElementNode nodeRoot = branchSearch.GetListRoot();
                //图元遍历方法
                List<ElementNode> elementList = new List<ElementNode>();
                elementList = ScanMEP(nodeRoot, ref elementList);
                //获取管道id
                List<Element> listelement = new List<Element>();
                foreach(var lstItem in elementList)
                {
                    upDownElems.Add(lstItem.Element.Id);
                }
            }
            return upDownElems;
        }
        /// <summary>
        /// 框选四次校验处理方法
        /// </summary>
        public bool DoUpDownFour(BoxSelUpHillData upHillData)
        {
            try
            {
                // The first and last entries are the two ends the new vertical copy links: the
                // first entry's connector and the first stationary connector set its height span,
                // and the last entry's connector joins the first tee.
                var copyData = upHillData.DicPipePoint.First();
                var lastCopType = upHillData.DicPipePoint.Last();
                doc = copyData.Key.Document;
                // The move happens first, so the connector looked up next is at its new height
                // when the vertical copy is sized.
                ElementTransformUtils.MoveElements(doc, upDownElems, XYZ.BasisZ.Multiply(disMove));
                double dis = 0.0;
                //获取点击点垂直方向上的连接件
                var copyPipeUpDownConn = copyData.Key.GetNearPointConnector(copyData.Value, out dis);
                var firstConnType = joinMepConns.First();
                //赋值一个"立管连接在管道上的点"的相同z轴的复制的管道，这条管道就连接着点击立管上方的的管道连接件
                var copyPipe = getRepeatElementZValueEqualConn(copyPipeUpDownConn, firstConnType);
                var copyModelPipeConn = MepcurveConnectorManager.GetZValueEqualConnector(copyPipeUpDownConn.Origin.Z, copyPipe.ConnectorManager.Connectors);
                if (copyModelPipeConn != null)
                {
                    //复制的管道的终点要接到最后点击的立管之上
                    var lastJoinConn = lastCopType.Key.GetNearPointConnector(lastCopType.Value, out dis);
                    // Tee at the moved height joining the first and last selected curves to the
                    // top or bottom of the vertical copy.
                    doc.Create.NewTeeFitting(copyPipeUpDownConn, lastJoinConn, copyModelPipeConn);
                }
                // The copy's connector at the stationary height is tee'd between the first and
                // last stationary connectors, closing the gap.
                var copyPipeThreeConn = MepcurveConnectorManager.GetZValueEqualConnector(firstConnType.Origin.Z, copyPipe.ConnectorManager.Connectors);
                if (copyPipeThreeConn != null)
                {
                    doc.Create.NewTeeFitting(joinMepConns.First(), joinMepConns.Last(), copyPipeThreeConn);
                }
                RemoveMepElem();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 遍历图元
        /// </summary>
        private List<ElementNode> ScanMEP(ElementNode e, ref List<ElementNode> o)
        {
            // Depth-first walk: each node is added, then its Next chain, then its sub-branches;
            // e.g. root A with Next B and sub C, and B with sub D, gives A, B, D, C.
            if (e == null){ return o; }
            o.Add(e);
            ScanMEP(e.Next, ref o);
            if (e.SubElementNode != null)
            {
                foreach (var item in e.SubElementNode)
                {
                    ScanMEP(item, ref o);
                }
            }
            return o;
        }

        /// <summary>
        /// Copies X and Y of a point and replaces Z, defaulting to 0.
        /// </summary>
        private XYZ CreateXYZZValue(XYZ e, double z = 0)
        {
            return new XYZ(e.X, e.Y, z);
        }
        /// <summary>
        /// 这才是复制了想要的管道，但是管道Z值一样
        /// </summary>
        private void RiserPipeConnect()
        {
            // Split case: the two split connectors sit at different heights after the move and are
            // bridged by a vertical copy with an elbow at each end.
            if (mepReplaceCurve != null)
            {
                if (splitConns.Count == 2)
                {
                    var joinMepConn = splitConns.First();
                    var joinMepConn1 = splitConns.Last();
                    var copyPipe = getRepeatElementZValueEqualConn(joinMepConn, joinMepConn1);
                    // Cancelling throws OperationCanceledException, which DoUpDown catches and
                    // reports as false.
                    if (MessageBox.Show("检测到立管被打断，是否自动处理升降操作可能出现的问题", "警告", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        // Of the copy's two connectors, the one at each split connector's height
                        // is taken, so each elbow joins connectors at the same level.
                        var connMepPiperCons = MepcurveConnectorManager.GetZValueEqualConnector(joinMepConn.Origin.Z, copyPipe.ConnectorManager.Connectors);
                        var connMepPiperCons1 = MepcurveConnectorManager.GetZValueEqualConnector(joinMepConn1.Origin.Z, copyPipe.ConnectorManager.Connectors);
                        if (connMepPiperCons != null)
                        {
                            doc.Create.NewElbowFitting(joinMepConn, connMepPiperCons);
                        }
                        if (connMepPiperCons1 != null)
                        {
                            doc.Create.NewElbowFitting(joinMepConn1, connMepPiperCons1);
                        }
                    }
                    else
                    {
                        throw new OperationCanceledException();
                    }
                }
            }
            else
            {
                // Non-split case: the first stationary connector is the reference end the moved
                // connector must reach.
                var conn = joinMepConns.First();
                // Heights equal within 1e-7 means the moved end is already level with the
                // stationary side, so no vertical segment is needed and the ends are joined
                // directly.
                if (connectMepCurve != null && Math.Abs(conn.Origin.Z - joinManaCurveConn.Origin.Z) < 0.0000001)
                {
                    //当立管分为两条管道的时候
                    if (joinMepConns.Count == 1)
                    {
                        // Connectors facing the same or the opposite direction mean the two curves
                        // are collinear, so they are merged into one instead of being given an
                        // elbow.
                        if (conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(joinManaCurveConn.CoordinateSystem.BasisZ) || conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-joinManaCurveConn.CoordinateSystem.BasisZ))
                        {
                            MEPCurve joinCurve = conn.Owner as MEPCurve;
                            MEPCurve joinCurve1 = joinManaCurveConn.Owner as MEPCurve;
                            Connector joinCurveOtherConn = joinCurve.GetMepOtherEndConnector(conn);
                            Connector joinCurveOtherConn1 = joinCurve1.GetMepOtherEndConnector(joinManaCurveConn);
                            var jMeConn = joinCurveOtherConn.GetConnectConnector();
                            var jMeConn1 = joinCurveOtherConn1.GetConnectConnector();
                            // The kept curve is stretched from its own far end to the far end of
                            // the deleted curve, taking over the deleted curve's span.
                            Line line = Line.CreateBound(joinCurveOtherConn.Origin, joinCurveOtherConn1.Origin);
                            ((joinCurve.Location) as LocationCurve).Curve = line;
                            doc.Delete(joinCurve1.Id);
                            // Neighbours left unconnected by the delete are joined again: the kept
                            // curve's far neighbour to its far connector, and the deleted curve's
                            // far neighbour to conn.
                            if (jMeConn != null && !jMeConn.IsConnected)
                            {
                                jMeConn.ConnectTo(joinCurveOtherConn);
                            }
                            if (jMeConn1 != null && !jMeConn1.IsConnected)
                            {
                                jMeConn1.ConnectTo(conn);
                            }
                        }
                        else
                        {
                            // Level but not collinear: a single elbow joins the two ends.
                            doc.Create.NewElbowFitting(conn, joinManaCurveConn);
                        }
                    }
                    //当立管分为三条管道的时候（因为四通的Z值会和三条管道的立管都交叉，所以只是获取立管的连接件的管道，直接连接四通
                    else if (joinMepConns.Count == 2)
                    {
                        // Two stationary connectors are joined to the moved connector by one tee.
                        doc.Create.NewTeeFitting(joinMepConns.First(), joinMepConns.Last(), joinManaCurveConn);
                    }
                    // The old fitting and any extra riser pieces are deleted once the new link is
                    // in place.
                    RemoveMepElem();
                    return;
                }
                //复制管道
                var copyPipe = getRepeatElementZValueEqualConn(joinManaCurveConn, conn);
                var conn0 = MepcurveConnectorManager.GetZValueEqualConnector(joinManaCurveConn.Origin.Z, copyPipe.ConnectorManager.Connectors);
                var conn1 = MepcurveConnectorManager.GetZValueEqualConnector(conn.Origin.Z, copyPipe.ConnectorManager.Connectors);
                if (conn0 != null)
                {
                    doc.Create.NewElbowFitting(joinManaCurveConn, conn0);
                }
                if (conn1 != null)
                {
                    // The stationary end gets an elbow for one connector or a tee between both
                    // connectors for two.
                    if (joinMepConns.Count == 1)
                    {
                        doc.Create.NewElbowFitting(conn, conn1);
                    }
                    else if (joinMepConns.Count == 2)
                    {
                        doc.Create.NewTeeFitting(joinMepConns.First(), joinMepConns.Last(), conn1);
                    }
                }
                RemoveMepElem();
            }
        }

        /// <summary>
        /// 按窗体设置连接升降后的立管
        /// </summary>
        /// <param name="form">确定窗体</param>
        private void RiserPipeConnect(FormBranchUpHill form, Document document)
        {
            // Same decision tree as the parameterless overload, but the vertical or sloped segment
            // comes from PipeConnect, which follows the form's bend angle.
            if (mepReplaceCurve != null)
            {
                if (splitConns.Count == 2)
                {
                    var splitConn = splitConns.First();
                    var splitConn1 = splitConns.Last();
                    if (MessageBox.Show("检测到立管被打断，是否自动处理升降操作可能出现的问题", "警告", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        // isDelect is false because after a split the fitting stays; only the gap
                        // between the two pieces is bridged.
                        PipeConnect(form, document, splitConn, splitConn1, false);
                        return;
                    }
                    throw new OperationCanceledException();
                }
            }
            else
            {
                var conn = joinMepConns.First();
                if (connectMepCurve != null && Math.Abs(conn.Origin.Z - joinManaCurveConn.Origin.Z) < 0.0000001)
                {
                    //当立管分为两条管道的时候
                    if (joinMepConns.Count == 1)
                    {
                        if (conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(joinManaCurveConn.CoordinateSystem.BasisZ) || conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-joinManaCurveConn.CoordinateSystem.BasisZ))
                        {
                            MEPCurve joinCurve = conn.Owner as MEPCurve;
                            MEPCurve joinCurve1 = joinManaCurveConn.Owner as MEPCurve;
                            Connector joinCurveOtherConn = joinCurve.GetMepOtherEndConnector(conn);
                            Connector joinCurveOtherConn1 = joinCurve1.GetMepOtherEndConnector(joinManaCurveConn);
                            var jMeConn = joinCurveOtherConn.GetConnectConnector();
                            var jMeConn1 = joinCurveOtherConn1.GetConnectConnector();
                            Line line = Line.CreateBound(joinCurveOtherConn.Origin, joinCurveOtherConn1.Origin);
                            ((joinCurve.Location) as LocationCurve).Curve = line;
                            doc.Delete(joinCurve1.Id);
                            if (jMeConn != null && !jMeConn.IsConnected)
                            {
                                jMeConn.ConnectTo(joinCurveOtherConn);
                            }
                            if (jMeConn1 != null && !jMeConn1.IsConnected)
                            {
                                jMeConn1.ConnectTo(conn);
                            }
                        }
                        else
                        {
                            doc.Create.NewElbowFitting(conn, joinManaCurveConn);
                        }
                    }
                    else if (joinMepConns.Count == 2)
                    {
                        doc.Create.NewTeeFitting(joinMepConns.First(), joinMepConns.Last(), joinManaCurveConn);
                    }
                    RemoveMepElem();
                    return;
                }
                // isDelect is true: the fitting joined to the riser is removed once the new link
                // is built.
                PipeConnect(form, document, joinManaCurveConn, conn, true);
            }
        }

        /// <summary>
        /// 校验升降能否增加弯头
        /// </summary>
        /// <param name="form">确定窗体</param>
        /// <param name="UpdownConn">框中连接件</param>
        /// <param name="notUpdownConn">框外连接件</param>
        /// <param name="isDelect">是否需要删除立管</param>
        public void PipeConnect(FormBranchUpHill form, Document doc, Connector UpdownConn, Connector notUpdownConn, bool isDelect)
        {
            // connType stays empty for pipes; for ducts it holds a label picked from the moved
            // connector's shape and decides which fitting path is taken below.
            var connType = string.Empty;
            if ((mepelem).IsDuct())
            {
                var d = mepelem as Duct;
                if (UpdownConn.Shape == ConnectorProfileType.Rectangular)
                {
                    connType = "矩形";
                }
                else if (UpdownConn.Shape == ConnectorProfileType.Round)
                {
                    connType = "圆形宽片";
                }
                else if (UpdownConn.Shape == ConnectorProfileType.Oval)
                {
                    connType = "椭圆形";
                }
            }
            // The angle text has its degree sign trimmed and is parsed, e.g. "45°" becomes 45; any
            // angle other than 90 on a duct takes the sloped-duct paths.
            if ((mepelem).IsDuct() && form.cmbBendAngle.Text.TrimEnd('°').ToDouble() != 90.0)
            {
                if (connType.Equals("矩形") || connType.Equals("椭圆形"))
                {
                    // With one stationary connector on a rectangular or oval duct, a short
                    // straight extension is built first so the sloped segment has room for two
                    // elbows.
                    if (joinMepConns.Count == 1)
                    {
                        var cDistance = 0.0;
                        // cDistance receives the extension length, used below to shorten the
                        // picked duct by the same amount.
                        var newDuct = CreateExtendDuct(UpdownConn, notUpdownConn, form, ref cDistance);
                        var tempConnDuct = new HYPiping<Duct>(newDuct as Duct);
                        // When the riser is being removed, its fitting is deleted and the
                        // extension is elbowed to the stationary duct; otherwise the extension is
                        // merged into the stationary duct.
                        if (isDelect)
                        {
                            this.doc.Delete(joinConnect.Owner.Id);
                            var notUpDownDuct = new HYPiping<Duct>(joinMepConns[0].Owner as Duct);
                            IList<Duct> dcCol = new List<Duct>();
                            dcCol.Add(tempConnDuct.Piping);
                            dcCol.Add(notUpDownDuct.Piping);
                            this.NewElbowFitting(dcCol);
                        }
                        else
                        {
                            var notUpDownDuct = new HYPiping<Duct>(notUpdownConn.Owner as Duct);
                            tempConnDuct.Combine(notUpDownDuct.Piping);
                        }
                        var intactDuct = new HYPiping<Duct>(this.mepelem as Duct);
                        var intactDuctLine = (intactDuct.Piping.Location as LocationCurve).Curve.GetEndPoint(0);
                        var conDuctLine = (intactDuct.Piping.Location as LocationCurve).Curve.GetEndPoint(1);
                        var dis1 = intactDuctLine.DistanceTo((newDuct.Location as LocationCurve).Curve.GetEndPoint(0));
                        var dis2 = conDuctLine.DistanceTo((newDuct.Location as LocationCurve).Curve.GetEndPoint(0));
                        // Whichever end of the picked duct lies nearer the extension's start is
                        // pulled inward by cDistance along the duct's own axis, shortening it to
                        // clear the new fittings.
                        if (dis1 < dis2)
                        {
                            var vecIn = (intactDuctLine - conDuctLine).Normalize();
                            intactDuctLine = intactDuctLine - vecIn * cDistance;
                        }
                        else
                        {
                            var vecIn = (conDuctLine - intactDuctLine).Normalize();
                            conDuctLine = conDuctLine - vecIn * cDistance;
                        }
                        (intactDuct.Piping.Location as LocationCurve).Curve = Line.CreateBound(intactDuctLine, conDuctLine);
                        var conIter = tempConnDuct.Piping.ConnectorManager.Connectors.ForwardIterator();
                        var conCol = new List<Connector>();
                        while (conIter.MoveNext())
                        {
                            var con = conIter.Current as Connector;
                            conCol.Add(con);
                        }
                        var dis03 = conCol.First().Origin.DistanceTo(UpdownConn.Origin);
                        var dis04 = conCol.Last().Origin.DistanceTo(UpdownConn.Origin);
                        Connector joinCon;
                        // The extension's connector nearest the moved connector becomes the far
                        // end of the sloped duct.
                        if (dis03 < dis04)
                        {
                            joinCon = conCol.First();
                        }
                        else
                        {
                            joinCon = conCol.Last();
                        }
                        // Sloped duct at the form's angle from the moved connector to the
                        // extension; each of its ends is found by height and elbowed to its
                        // neighbour.
                        var conn = CreateOneDuct(UpdownConn, joinCon, form, doc);
                        var dcLocation = conn.Location as LocationCurve;
                        var conn1 = MepcurveConnectorManager.GetZValueEqualConnector(dcLocation.Curve.GetEndPoint(0).Z, conn.ConnectorManager.Connectors);
                        var conn2 = MepcurveConnectorManager.GetZValueEqualConnector(dcLocation.Curve.GetEndPoint(1).Z, conn.ConnectorManager.Connectors);
                        if (conn1 != null)
                        {
                            this.doc.Create.NewElbowFitting(UpdownConn, conn1);
                        }
                        if (conn2 != null)
                        {
                            this.doc.Create.NewElbowFitting(joinCon, conn2);
                        }
                        return;
                    }
                    else if (joinMepConns.Count == 2)
                    {
                        // After a split, the two pieces are connected by the helper using the
                        // angle converted to radians, e.g. 45 × π/180 ≈ 0.785.
                        if (mepReplaceCurve != null)
                        {
                            var dc1 = new HYPiping<Duct>(splitConns[0].Owner as Duct);
                            var dc2 = new HYPiping<Duct>(splitConns[1].Owner as Duct);
                            List<MEPCurve> ductconn = new List<MEPCurve>();
                            ductconn.Add(dc1.Piping);
                            ductconn.Add(dc2.Piping);
                            RiserAutoConnectUtil.ConnectMepEblowFittingForAngle(ductconn.Cast<MEPCurve>().ToList(), form.cmbBendAngle.Text.TrimEnd('°').ToDouble() * (Math.PI / 180), doc);
                            return;
                        }
                        var dc3 = new HYPiping<Duct>(joinMepConns[0].Owner as Duct);
                        var dc4 = new HYPiping<Duct>(joinMepConns[1].Owner as Duct);
                        // Matching sizes let the two stationary ducts be merged after deleting
                        // their fitting, so the helper then makes one angled tee onto the picked
                        // duct.
                        if (HasSameSpec(dc3, dc4))
                        {
                            this.doc.Delete(joinConnect.Owner.Id);
                            dc3.Combine(dc4.Piping);
                        }
                        List<MEPCurve> ductconn1 = new List<MEPCurve>();
                        ductconn1.Add(dc3.Piping);
                        ductconn1.Add(this.mepelem as Duct);
                        RiserAutoConnectUtil.ConnectMepTeeFittingForAngle(ductconn1.Cast<MEPCurve>().ToList(), form.cmbBendAngle.Text.TrimEnd('°').ToDouble() * (Math.PI / 180), doc, true);
                        return;
                    }
                    else if (joinMepConns.Count == 3)
                    {
                        // Three stationary connectors: a sloped duct between the moved and
                        // stationary connectors, joined by an elbow at each end.
                        var dc5 = new HYPiping<Duct>(CreateOneDuct(UpdownConn, notUpdownConn, form, doc) as Duct);
                        var dc6 = new HYPiping<Duct>(notUpdownConn.Owner as Duct);
                        IList<Duct> dcCol = new List<Duct>();
                        dcCol.Add(dc5.Piping);
                        dcCol.Add(dc6.Piping);
                        NewElbowFitting(dcCol);
                        IList<Duct> dcCol1 = new List<Duct>();
                        dcCol1.Add(dc5.Piping);
                        dcCol1.Add(UpdownConn.Owner as Duct);
                        this.NewElbowFitting(dcCol1);
                        return;
                    }

                }
            }

            // Pipes, 90° bends and round ducts all use one connecting segment with fittings at
            // both ends.
            if ((mepelem).IsPipe() || form.cmbBendAngle.Text.TrimEnd('°').ToDouble() == 90.0 || connType.Equals("圆形宽片"))
            {
                // At 90° a rectangular or oval duct with three stationary connectors still uses
                // the two-elbow approach.
                if (joinMepConns.Count == 3)
                {
                    if (connType.Equals("矩形") || connType.Equals("椭圆形"))
                    {
                        var dc5 = new HYPiping<Duct>(CreateOneDuct(UpdownConn, notUpdownConn, form, doc) as Duct);
                        var dc6 = new HYPiping<Duct>(notUpdownConn.Owner as Duct);
                        IList<Duct> dcCol = new List<Duct>();
                        dcCol.Add(dc5.Piping);
                        dcCol.Add(dc6.Piping);
                        NewElbowFitting(dcCol);
                        IList<Duct> dcCol1 = new List<Duct>();
                        dcCol1.Add(dc5.Piping);
                        dcCol1.Add(UpdownConn.Owner as Duct);
                        this.NewElbowFitting(dcCol1);
                        return;
                    }
                }
                // At 90° CreateOneDuct gives a vertical segment, since the horizontal run shrinks
                // to about zero.
                var conn = CreateOneDuct(UpdownConn, notUpdownConn, form, doc);
                var dcLocation = conn.Location as LocationCurve;
                var conn1 = MepcurveConnectorManager.GetZValueEqualConnector(dcLocation.Curve.GetEndPoint(0).Z, conn.ConnectorManager.Connectors);
                var conn2 = MepcurveConnectorManager.GetZValueEqualConnector(dcLocation.Curve.GetEndPoint(1).Z, conn.ConnectorManager.Connectors);
                if (conn1 != null)
                {
                    this.doc.Create.NewElbowFitting(UpdownConn, conn1);
                }
                if (conn2 != null)
                {
                    // Without riser removal the stationary end always gets an elbow; with it the
                    // fitting follows the count: one or three give an elbow, two give a tee.
                    if (isDelect == false)
                    {
                        this.doc.Create.NewElbowFitting(notUpdownConn, conn2);
                    }
                    else if (joinMepConns.Count == 1)
                    {
                        this.doc.Create.NewElbowFitting(notUpdownConn, conn2);
                    }

                    else if (joinMepConns.Count == 2)
                    {
                        this.doc.Create.NewTeeFitting(joinMepConns.First(), joinMepConns.Last(), conn2);
                    }
                    else if (joinMepConns.Count == 3)
                    {
                        this.doc.Create.NewElbowFitting(notUpdownConn, conn2);
                    }
                }

                if (isDelect)
                {
                    RemoveMepElem();
                }
                // When the new segment runs parallel to the stationary curve, the two are merged
                // into one curve.
                if (UpdownConn.Owner is Pipe)
                {
                    var notUpDownPipe = new HYPiping<Pipe>(notUpdownConn.Owner as Pipe);
                    var tempConnPipe = new HYPiping<Pipe>(conn as Pipe);
                    var linePipe = (dcLocation.Curve.GetEndPoint(1) - dcLocation.Curve.GetEndPoint(0)).Normalize();
                    var linePipeTemp = (((notUpdownConn.Owner as Pipe).Location as LocationCurve).Curve.GetEndPoint(1) - ((notUpdownConn.Owner as Pipe).Location as LocationCurve).Curve.GetEndPoint(0)).Normalize();
                    if (linePipe.IsParallelTo(linePipeTemp))
                    {
                        notUpDownPipe.Combine(tempConnPipe.Piping);
                    }
                }
                else if (UpdownConn.Owner is Duct)
                {
                    var notUpDownDuct = new HYPiping<Duct>(notUpdownConn.Owner as Duct);
                    var tempConnDuct = new HYPiping<Duct>(conn as Duct);
                    var lineSup = (dcLocation.Curve.GetEndPoint(1) - dcLocation.Curve.GetEndPoint(0)).Normalize();
                    var lineSupTemp = (((notUpdownConn.Owner as Duct).Location as LocationCurve).Curve.GetEndPoint(1) - ((notUpdownConn.Owner as Duct).Location as LocationCurve).Curve.GetEndPoint(0)).Normalize();
                    if (lineSup.IsParallelTo(lineSupTemp))
                    {
                        notUpDownDuct.Combine(tempConnDuct.Piping);
                    }
                }
            }
        }

        /// <summary>
        /// 删除升降多余立管跟族实例
        /// </summary>
        private void RemoveMepElem()
        {
            // Deletes the extra riser curve and family instance if recorded, then the fitting
            // joined to the riser; joinConnect must be set by this point.
            if(connectMepCurve!=null) { doc.Delete(connectMepCurve.Id); }
            if (notRiserFamIns != null) { doc.Delete(notRiserFamIns.Id); }
            doc.Delete(joinConnect.Owner.Id);
        }
        /// <summary>
        /// Two ducts match when round ducts share the same start radius, or other ducts share width
        /// and height; the diameter parameter on dcGet decides which test applies.
        /// </summary>
        private bool HasSameSpec(HYPiping<Duct> dcRenew, HYPiping<Duct> dcGet)
        {
            bool bl = false;
            if (dcGet.Piping.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
            {
                if (dcGet.StartConnector.Connector.Radius == dcRenew.StartConnector.Connector.Radius)
                {
                    bl = true;
                }
                else
                {
                    bl = false;
                }
            }
            else if (dcGet.StartConnector.Connector.Width == dcRenew.StartConnector.Connector.Width && dcGet.StartConnector.Connector.Height == dcRenew.StartConnector.Connector.Height)
            {
                bl = true;
            }
            else
            {
                bl = false;
            }
            return bl;
        }
        /// <summary>
        /// 得到一个复制图元
        /// </summary>
        /// <param name="joinMepConn">立管弯头</param>
        /// <param name="joinMepPipeConn">与立管连接的管道的连接件</param>
        /// <returns>复制的图元</returns>
        private MEPCurve getRepeatElementZValueEqualConn(Connector joinMepConn, Connector joinMepPipeConn)
        {
            // Projects the second connector onto the axis of the first, taken at the second
            // connector's height; e.g. first at (10,0,5) facing (1,0,0), second at (12,3,2) gives
            // (12,0,2).
            XYZ joinSlopePt = Line.CreateUnbound(CreateXYZZValue(joinMepConn.Origin, joinMepPipeConn.Origin.Z),
            joinMepConn.CoordinateSystem.BasisZ).Project(joinMepPipeConn.Origin).XYZPoint;
            // Same X and Y at the first connector's height, e.g. (12,0,5), so the copy runs
            // vertically from (12,0,5) down to (12,0,2).
            XYZ resultXyz = CreateXYZZValue(joinSlopePt, joinMepConn.Origin.Z);
            // Copying mepelem in place keeps its type and size for the new segment before its
            // location is replaced.
            var copyPipe = doc.GetElement(ElementTransformUtils.CopyElement(doc, this.mepelem.Id, XYZ.Zero).First()) as MEPCurve;
            var Slopeline = Line.CreateBound(resultXyz, joinSlopePt);
            (copyPipe.Location as LocationCurve).Curve = Slopeline;
            return copyPipe;
        }

        /// <summary>
        /// 得到一个斜向管道
        /// </summary>
        /// <param name="joinManaCurveConn">立管点击处的连接件</param>
        /// <param name="joinConnect">与立管连接的连接件</param>
        /// <param name="p">窗体</param>
        private MEPCurve CreateOneDuct(Connector joinManaCurveConn, Connector joinConnect, FormBranchUpHill p, Document doc)
        {
            // Foot point of the stationary connector on the moved curve's axis, at the stationary
            // height; the sloped segment ends here.
            XYZ joinSlopePt = Line.CreateUnbound(CreateXYZZValue(joinManaCurveConn.Origin, joinConnect.Origin.Z), joinManaCurveConn.CoordinateSystem.BasisZ).Project(joinConnect.Origin).XYZPoint;
            XYZ resultXyz = CreateXYZZValue(joinSlopePt, joinManaCurveConn.Origin.Z);
            Line curveLine = null;
            if (joinManaCurveConn.Owner is Pipe)
            {
                curveLine = ((joinManaCurveConn.Owner as Pipe).Location as LocationCurve).Curve as Line;
            }

            else if (joinManaCurveConn.Owner is Duct)
            {
                curveLine = ((joinManaCurveConn.Owner as Duct).Location as LocationCurve).Curve as Line;
            }
            var p1 = curveLine.GetEndPoint(0);
            var p2 = curveLine.GetEndPoint(1);
            var distance1 = p1.DistanceTo(joinSlopePt);
            var distance2 = p2.DistanceTo(joinSlopePt);
            XYZ lineDirect;
            // The direction points from the curve end nearer the foot point toward the other end,
            // so the slope runs back along the moved curve.
            if (distance1 < distance2)
            {
                lineDirect = (p2 - p1).Normalize();
            }
            else
            {
                lineDirect = (p1 - p2).Normalize();
            }
            // Horizontal run = |height difference| / sin(angle) × cos(angle); e.g. a 2-unit drop
            // at 30° gives 2 / 0.5 × 0.866 ≈ 3.46, and at 45° gives 2.
            var distanceDirect = Math.Abs((resultXyz.Z - joinSlopePt.Z) / Math.Sin(p.cmbBendAngle.Text.TrimEnd('°').ToDouble() * (Math.PI / 180))) * Math.Cos(p.cmbBendAngle.Text.TrimEnd('°').ToDouble() * (Math.PI / 180));
            resultXyz = joinSlopePt + distanceDirect * lineDirect.Normalize();
            // Start point sits the computed run along the curve, at the moved connector's height,
            // giving a segment at the chosen angle.
            resultXyz = this.CreateXYZZValue(resultXyz, joinManaCurveConn.Origin.Z);
            var joinResultCurve = this.doc.GetElement(ElementTransformUtils.CopyElement(this.doc, this.mepelem.Id, XYZ.Zero).First()) as MEPCurve;
            var joinResultLine = Line.CreateBound(resultXyz, joinSlopePt);
            (joinResultCurve.Location as LocationCurve).Curve = joinResultLine;
            if (joinResultCurve is Duct)
            {
                var copyDuct1 = new HYPiping<Duct>(joinResultCurve as Duct);
                var copyDuct2 = new HYPiping<Duct>(this.mepelem as Duct);
                // Copies the picked duct's height and width onto the new duct and regenerates so
                // connectors reflect the new size before any fitting is made.
                var height1 = copyDuct2.Piping.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                var width1 = copyDuct2.Piping.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                var height2 = copyDuct1.Piping.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                var width2 = copyDuct1.Piping.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                if (height1 != null && width1 != null && height2 != null && height2 != null)
                {
                    height2.Set(height1.AsDouble());
                    width2.Set(width1.AsDouble());
                    doc.Regenerate();
                }
                // If the helper reports the copy needs rotating relative to the picked duct, it is
                // turned 90 degrees so its profile lines up.
                if (copyDuct2.BeRotateDuct(copyDuct1.Piping))
                {
                    copyDuct1.Rotate90();
                }
                joinResultCurve = copyDuct1.Piping;
            }
            return joinResultCurve;
        }

        private MEPCurve CreateExtendDuct(Connector updownConn, Connector notUpdownConn, FormBranchUpHill form, ref double extendLength)
        {
            Duct dt = notUpdownConn.Owner as Duct;
            var height = dt.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            var width = dt.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            // Extension length grows with duct size: e.g. height 0.5 and width 1.0 give (0.5 +
            // 1.0) × 1.5 + 0.328 ≈ 2.578.
            extendLength = (height.AsDouble() + width.AsDouble()) * 1.5 + 0.32808398950131235;
            // Foot point of the stationary connector on the moved duct's axis, kept at the
            // stationary height as the extension's start.
            var mepResPoint = Line.CreateUnbound(CreateXYZZValue(updownConn.Origin, notUpdownConn.Origin.Z),
updownConn.CoordinateSystem.BasisZ).Project(notUpdownConn.Origin).XYZPoint;
            var mepResPt = CreateXYZZValue(mepResPoint, notUpdownConn.Origin.Z);
            var curve = (((updownConn.Owner as Duct).Location) as LocationCurve).Curve;
            var sPt = curve.GetEndPoint(0);
            var ePt = curve.GetEndPoint(1);
            var diss1 = sPt.DistanceTo(mepResPt);
            var diss2 = ePt.DistanceTo(mepResPt);
            XYZ lineDirect1;
            // The extension heads from the duct end nearer the foot point toward the far end.
            if (diss1 < diss2)
            {
                lineDirect1 = (ePt - sPt).Normalize();
            }
            else
            {
                lineDirect1 = (sPt - ePt).Normalize();
            }
            var newDuct = doc.GetElement(ElementTransformUtils.CopyElement(doc, this.mepelem.Id, XYZ.Zero).First()) as MEPCurve;
            var newDuctLine = Line.CreateBound(mepResPt, mepResPt + lineDirect1 * extendLength);
            (newDuct.Location as LocationCurve).Curve = newDuctLine;
            return newDuct;
        }
        /// <summary>
        /// 需要剪辑的炸开处理
        /// </summary>
        /// <param name="ducts">合并图元管道</param>
        public bool NewElbowFitting(IList<Duct> ducts)
        {
            var result = false;
            try
            {
                // Fewer than two ducts raise ArgumentNullException, which the catch below rethrows
                // as a general Exception.
                if (ducts.Count < 2)
                {
                    throw new ArgumentNullException("ducts", "Hvac.IsNullOrEmpty");
                }
                var doc = ducts[0].Document;
                var pipeSource = new HYPiping<Duct>(ducts[0]);
                var pipeTarget = new HYPiping<Duct>(ducts[1]);
                // An elbow is only placed when the two ducts' lines meet and the connectors
                // nearest that point are both free; otherwise the result stays false.
                var intersectionPoint = pipeSource.IntersectionPoint(pipeTarget.Piping);
                if (intersectionPoint != null)
                {
                    var connectorSource = pipeSource.GetAppropriateConnector(intersectionPoint);
                    var connectorTarget = pipeTarget.GetAppropriateConnector(intersectionPoint);
                    if ((connectorSource != null) && (connectorTarget != null) && (!connectorSource.IsConnected) && (!connectorTarget.IsConnected))
                    {
                        doc.Create.NewElbowFitting(connectorSource, connectorTarget);
                        result = true;
                    }
                }
                // Regenerates so later geometry queries see the new fitting.
                doc.Regenerate();
                return result;
            }
            catch (Exception)
            {
                result = false;
                throw new Exception("$Hvac.ActionCheckPipingAbort");
            }
        }
        /// <summary>
        /// 给升降值赋值
        /// </summary>
        public double UpDownValue
        {
            // Sets the move distance used by every DoUpDown… method; it can be changed after
            // collecting and before moving.
            set
            {
                disMove = value;
            }
        }

    }
}
