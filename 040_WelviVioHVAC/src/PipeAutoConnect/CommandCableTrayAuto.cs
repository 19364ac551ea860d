/*
 * Joins two Revit cable trays, either at the same elevation or at different elevations through a
 * new riser segment. ConnectAtSameHeight checks that the first two trays are parallel and share a
 * plane, then works inside its own transaction: it merges collinear trays of equal size, adds a
 * transition fitting for a collinear or parallel relation, or otherwise adds an angled elbow using
 * Angle. ConnectVerticalAtHeight opens no transaction, so the caller must already have one open.
 * It copies the first tray into a riser, rotates the riser into place and adds an elbow at each
 * end. If that fails, it trims the host tray to a projection point, reattaches the host's far
 * neighbour and tries again with a straight copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using WelviVio.HVAC.PipeAutoConnect.Utils;
using WelviVio.HVAC.RiserAutoConnectUtils;
using ZalreNor.TopologySuite;

namespace WelviVio.HVAC.PipeAutoConnect
{
    /// <summary>
    /// Keeps no state except Angle, which both connection paths read.
    /// </summary>
    internal class CommandCableTrayAuto
    {
        /// <summary>
        /// 需要用到的变量
        /// </summary>
        public double Angle = 0.0;

        /// <summary>
        /// 同高连接 导叉角度
        /// </summary>
        /// <param name="cableTrayList"></param>
        /// <returns></returns>
        public bool ConnectAtSameHeight(IList<Autodesk.Revit.DB.Electrical.CableTray> cableTrayList)
        {
            bool result = false;
            // Only the first two entries are used; any further trays in the list are ignored.
            if (cableTrayList.Count < 2)
            {
                throw new ArgumentNullException(nameof(cableTrayList), @"需要传入至少2根电缆桥架");
            }

            Document doc = cableTrayList[0].Document;
            HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> rootCableTray = new HYCableTray<CableTray>(cableTrayList[0]);
            HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> joinCableTray = new HYCableTray<CableTray>(cableTrayList[1]);

            // Parallel trays are required because both the merge path and the transition path
            // assume a shared direction.
            if (!rootCableTray.IsParallel(joinCableTray.CableTray))
            {
                throw new MyException("平行的电缆桥架才能连接!");
            }

            // A plane match can be established in two ways: IsSamePlan, or the XY check below.
            bool isInSamePlan = false;
            if (rootCableTray.IsSamePlan(joinCableTray.CableTray))
            {
                isInSamePlan = true;
            }

            //平面投影判断
            double angleTol = 0.0001;
            // The join tray's end point is projected onto the root tray's line; a match in X and Y
            // within 0.0001, whatever the Z difference, also counts as the same plane.
            XYZ pt1 = joinCableTray.EndXYZ;
            var xyz = rootCableTray.GetLineProject(pt1);
            if (Math.Abs(pt1.X - xyz.X) < angleTol &&
                Math.Abs(pt1.Y - xyz.Y) < angleTol)
            {
                isInSamePlan = true;
            }

            if (!isInSamePlan)
            {
                throw new MyException("桥架需要在同一标高面上运行!");
            }

            //选择2根水管中的处于对接阶段的水管连接件进行创建弯头
            IList<Connector> connectorSet = new List<Connector>();
            // The two returned connectors are the facing ends to be joined, and index 0 and index
            // 1 are used as that pair throughout.
            connectorSet = rootCableTray.GetAppropriateConnector(cableTrayList[1]);
            //存储管道中需要连接的Connector
            if (connectorSet[0] == null || connectorSet[1] == null || (connectorSet[0].IsConnected && connectorSet[1].IsConnected))
            {
                throw new MyException("请选择处于对接阶段的水管连接件!");
            }

            Transaction trans = null;
            try
            {
                // Every document change in this method happens inside this single transaction, so
                // a failure in any branch undoes all of them.
                trans = new Transaction(doc, @"Add Parallel Connector");
                trans.Start();

                // Collinear trays with equal width and height are merged into one tray instead of
                // receiving a fitting.
                if (rootCableTray.IsCableTrayOnLine(joinCableTray.CableTray)
                    && ((MEPCurve)rootCableTray.CableTray).Width == ((MEPCurve)joinCableTray.CableTray).Width
                    && ((MEPCurve)rootCableTray.CableTray).Height == ((MEPCurve)joinCableTray.CableTray).Height)
                {
                    if (rootCableTray.Combine(joinCableTray.CableTray))
                    {
                        result = true;
                    }
                }
                else
                {

                    // The planar faces of both trays feed SelectConnectType, which classifies how
                    // the two trays relate.
                    var toBePlanarFace = CmdPipeAutoConnect.GetPlanarFace(rootCableTray.CableTray);
                    var currentPlanarFace = CmdPipeAutoConnect.GetPlanarFace(joinCableTray.CableTray);
                    TopologyRelateKindEnum relation = CmdPipeAutoConnect.SelectConnectType(toBePlanarFace, currentPlanarFace, doc, rootCableTray.CableTray, joinCableTray.CableTray);

                    if (relation == TopologyRelateKindEnum.CRT_COLLINEAR || relation == TopologyRelateKindEnum.CRT_PARALLEL)
                    {
                        // 参照cmd cableTray.cs的TransFillEnd
                        CableTrayTransFill.TransFillEnd(doc, CableTrayFittingType.Transition, rootCableTray);

                        // The result is true only when Revit returns a fitting; a null return
                        // leaves result false but still commits.
                        var res = doc.Create.NewTransitionFitting(connectorSet[0], connectorSet[1]);
                        if (res != null)
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        // Any other relation goes to the angled-elbow helper, which receives every
                        // tray in the input list cast to MEPCurve together with Angle.
                        result = RiserAutoConnectUtil.ConnectMepEblowFittingForAngle(cableTrayList.Cast<MEPCurve>().ToList(), Angle, doc);
                    }
                }

                trans.Commit();
            }
            finally
            {
                // Reached on both success and exception: if an exception skipped Commit, the
                // transaction is rolled back here and the exception then propagates to the caller.
                if (trans != null)
                {
                    var status = trans.GetStatus();
                    if (status != TransactionStatus.RolledBack && status != TransactionStatus.Committed)
                        trans.RollBack();
                }
            }

            return result;
        }

        /// <summary>
        /// 通过竖直桥架连接不同高度的两根桥架
        /// </summary>
        public bool ConnectVerticalAtHeight(Document document, HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> toBeCableTray, HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> hostCableTray)
        {
            HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> newcableTray;
            //选择2根水管中的处于对接阶段的水管连接件进行创建弯头
            var connectorSet = toBeCableTray.GetAppropriateConnector(hostCableTray.CableTray);
            // Creates the riser between the trays' projected points and rotates it toward the host
            // tray before any fitting is added.
            newcableTray = CreateVerticalCableTray(document, toBeCableTray, hostCableTray, connectorSet);

            // TransFillStart到这个位置
            var dirConnecter90Start = (connectorSet[0].Origin - connectorSet[1].Origin).Normalize();

            // When the two facing connectors sit straight above one another (within 0.01 of ±Z),
            // the riser's cross-section is turned about Z so that its start connector's −BasisY
            // follows the direction the lower tray runs toward its connector.
            if (dirConnecter90Start.IsAlmostEqualTo(XYZ.BasisZ, 0.01) || dirConnecter90Start.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
            {
                //桥架反向代码
                var toBeCableTrayStart = Common.GetOtherConnector(toBeCableTray, connectorSet[0]);
                var dirConnecterStart = (connectorSet[0].Origin - toBeCableTrayStart.Origin).Normalize();

                var angle = (-newcableTray.CustomConnectorStart.Connector.CoordinateSystem.BasisY).AngleOnPlaneTo(dirConnecterStart, XYZ.BasisZ);
                newcableTray.Rotate(angle);
            }

            // Adding the two elbows is the step most likely to fail; the catch below falls back to
            // a second layout.
            try
            {
                Connect90CableTray(toBeCableTray, hostCableTray, newcableTray);
            }
            catch (Exception)
            {
                // The failed riser is deleted first, so the retry starts with only the two
                // original trays in place.
                document.DeleteElement(newcableTray.CableTray);
                newcableTray = null;
                try // 如果发生错误了尝试另外一种解决方案: 目标桥架端点不变, 需要修改修改桥架终点, 再创建桥架连接.
                {
                    var to1 = Common.GetOtherConnector(toBeCableTray, connectorSet[0]);
                    var hc2 = Common.GetOtherConnector(hostCableTray, connectorSet[1]);
                    var dir1 = (connectorSet[0].Origin - to1.Origin).Normalize();
                    var dir2 = (connectorSet[1].Origin - hc2.Origin).Normalize();
                    // When both trays run outward in the same direction, no riser layout can join
                    // them and the method gives up.
                    if (dir1.IsAlmostEqualTo(dir2, 0.01))
                    {
                        return false;
                    }

                    // crossPt is where the first tray's facing connector projects onto the host
                    // tray, and it becomes the host's new near end.
                    var crossPt = hostCableTray.GetProject(connectorSet[0].Origin);
                    if (crossPt == null)
                    {
                        return false;
                    }

                    Connector to3Connector = null;
                    // The host's far connector is disconnected before its curve is replaced, and
                    // the connector it was joined to is remembered for reattachment.
                    if (hc2.IsConnected)
                    {
                        var connector3 = GetAllRefsAll(hc2);
                        to3Connector = connector3;
                        hc2.DisconnectFrom(connector3); // 先断开与末端的连接
                    }

                    // The host's curve is rebuilt from crossPt to its far connector, which
                    // shortens or extends it so that its near end lies under the first tray's
                    // connector.
                    var newEnd2 = ObmeMexEx.HYGetBound(crossPt, hc2.Origin); // 重新设置水管曲线
                    (hostCableTray.CableTray.Location as LocationCurve).Curve = newEnd2;
                    // A new wrapper is needed because the old one holds connector positions from
                    // before the curve changed.
                    hostCableTray = new HYCableTray<Autodesk.Revit.DB.Electrical.CableTray>(hostCableTray.CableTray); // 更新状态, 否则位置可能计算错误

                    // The saved neighbour is reattached to whichever host end now lies within 0.01
                    // of it; if neither end matches, it stays disconnected.
                    if (to3Connector != null)
                    {
                        if (to3Connector.Origin.IsAlmostEqualTo(hostCableTray.CustomConnectorStart.XYZ, 0.01))
                        {
                            hostCableTray.CustomConnectorStart.Connector.ConnectTo(to3Connector);
                        }
                        else if (to3Connector.Origin.IsAlmostEqualTo(hostCableTray.CustomConnectorEnd.XYZ, 0.01))
                        {
                            hostCableTray.CustomConnectorEnd.Connector.ConnectTo(to3Connector);
                        }
                    }

                    // 创建桥架
                    connectorSet = toBeCableTray.GetAppropriateConnector(hostCableTray.CableTray);
                    // This overload copies the tray straight between the two connector origins and
                    // does not rotate it.
                    newcableTray = CreateVerticalCableTray(document, toBeCableTray, connectorSet);

                    // TransFillStart到这个位置
                    dirConnecter90Start = (connectorSet[0].Origin - connectorSet[1].Origin).Normalize();

                    // Same cross-section alignment as above, except that it uses dir1, which was
                    // computed before the host tray was changed.
                    if (dirConnecter90Start.IsAlmostEqualTo(XYZ.BasisZ, 0.01) || dirConnecter90Start.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                    {
                        //桥架反向代码
                        var angle = (-newcableTray.CustomConnectorStart.Connector.CoordinateSystem.BasisY).AngleOnPlaneTo(dir1, XYZ.BasisZ);
                        newcableTray.Rotate(angle);
                    }
                    Connect90CableTray(toBeCableTray, hostCableTray, newcableTray);
                }
                catch (Exception)
                {
                    // newcableTray can still be null here when the failure happened before the
                    // retry riser was created.
                    if (newcableTray != null)
                    {
                        document.DeleteElement(newcableTray.CableTray);
                    }
                    // Any failure in the retry ends with false and the exception is discarded, as
                    // is the exception from the first attempt.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 连接横管与弯头桥架
        /// </summary>
        /// <param name="subordinateCableTray">主动连接桥架</param>
        /// <param name="hostCableTray">被动连接桥架</param>
        /// <param name="newcableTray">桥架弯头</param>
        private void Connect90CableTray(HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> subordinateCableTray, HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> hostCableTray, HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> newcableTray)
        {
            // NoTransaction means the elbows are created inside the caller's open transaction.
            HYCableTrayConnect pipeConnect = new HYCableTrayConnect();

            IList<CableTray> listCT = new List<CableTray>();
            listCT.Add(subordinateCableTray.CableTray);
            listCT.Add(newcableTray.CableTray);
            // The first elbow joins the first tray to the riser and the second joins the host tray
            // to it; both must succeed or the exception reaches the caller.
            pipeConnect.NewElbowFittingNoTransaction(listCT);

            listCT.Clear();
            listCT.Add(hostCableTray.CableTray);
            listCT.Add(newcableTray.CableTray);
            pipeConnect.NewElbowFittingNoTransaction(listCT);
        }

        /// <summary>
        /// 创建连接两个连接件的桥架
        /// </summary>
        /// <param name="document"></param>
        /// <param name="toBeCableTray">主动连接桥架</param>
        /// <param name="connectorSet"></param>
        /// <returns></returns>
        private HYCableTray<CableTray> CreateVerticalCableTray(Document document, HYCableTray<CableTray> toBeCableTray, IList<Connector> connectorSet)
        {
            HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> newcableTray = null;

            // A null set or one with fewer than two connectors throws instead of returning null.
            if (connectorSet != null && connectorSet.Count > 1)
            {
                // The new tray copies the first tray's type and size and runs exactly from
                // connector 0 to connector 1.
                CableTray set90CableTray = CopyCableTray(toBeCableTray.CableTray, connectorSet[0].Origin, connectorSet[1].Origin);
                newcableTray = new HYCableTray<Autodesk.Revit.DB.Electrical.CableTray>(set90CableTray);
            }
            else
            {
                throw new MyException("无法创建连接桥架!");
            }

            return newcableTray;
        }

        /// <summary>
        /// 创建90度竖直桥架
        /// </summary>
        /// <param name="document"></param>
        /// <param name="toBeCableTray">主动连接桥架</param>
        /// <param name="hostCableTray">被动连接桥架</param>
        /// <param name="connectorSet"></param>
        /// <returns></returns>
        private HYCableTray<CableTray> CreateVerticalCableTray(Document document, HYCableTray<CableTray> toBeCableTray, HYCableTray<CableTray> hostCableTray, IList<Connector> connectorSet)
        {

            HYCableTray<Autodesk.Revit.DB.Electrical.CableTray> newCableTray = null;

            // Throws when the connector set is null or holds fewer than two entries, same as the
            // other overload.
            if (connectorSet != null && connectorSet.Count > 1)
            {
                // 下面就是创建一根管道连接两个点，然后绕某轴旋转90度从而实现连接
                var crossXYZ = (connectorSet[0].Origin + connectorSet[1].Origin) / 2; // 去错点
                //确保新桥架的起始位置代表它所属的桥架中轴线完全相交
                var newStProject = toBeCableTray.GetProject(crossXYZ, true);
                var newEdProject = hostCableTray.GetProject(crossXYZ, true);

                // The copy first runs between the two projections, which are usually horizontal;
                // the rotation below turns it into the connecting segment.
                Autodesk.Revit.DB.Electrical.CableTray set90CableTray = CopyCableTray(toBeCableTray.CableTray, newStProject, newEdProject);

                newCableTray = new HYCableTray<Autodesk.Revit.DB.Electrical.CableTray>(set90CableTray);

                //先旋转桥架再重设桥架的长度.
                var subCableTrayCurAxis = ((toBeCableTray.GetLocationCurve()) as Line).Direction.Normalize();
                var endStAxis = (newEdProject - newStProject).Normalize();
                // The rotation axis is perpendicular to both the first tray's direction and the
                // line between the projections, so the riser turns in the plane that contains
                // them.
                var rotaxis = subCableTrayCurAxis.CrossProduct(endStAxis);
                // Example: Angle = π/6 gives a rotation of π/3 (60°); Angle = 0 gives π/2, a
                // vertical riser between horizontal trays.
                var angle = (Math.PI / 2) - Angle;

                // The copy's curve is rotated as a trial, which only tests the direction and
                // leaves the element unchanged.
                var rotateCurve =
                    ((newCableTray.CableTray.Location) as LocationCurve).Curve.CreateTransformed(
                        Transform.CreateRotationAtPoint(rotaxis, angle, crossXYZ));
                // The trial curve is made unbound so that it can reach both tray axes whatever its
                // length after rotation.
                rotateCurve.MakeUnbound();

                var pointSub = GetFartherEndPoint(toBeCableTray.CableTray, crossXYZ);
                var pointHost = GetFartherEndPoint(hostCableTray.CableTray, crossXYZ);

                // Each axis segment runs from the tray's far end to its projection, so an
                // intersection means the rotated riser meets the tray where the tray actually is.
                Autodesk.Revit.DB.Line subCableTrayAxis = Autodesk.Revit.DB.Line.CreateBound(pointSub, newStProject);
                Autodesk.Revit.DB.Line hostCableTrayAxis = Autodesk.Revit.DB.Line.CreateBound(pointHost, newEdProject);

                IntersectionResultArray results = null;
                IntersectionResultArray results2 = null;
                rotateCurve.Intersect(hostCableTrayAxis, out results);
                rotateCurve.Intersect(subCableTrayAxis, out results2);

                // Unless the trial line meets each axis exactly once, the opposite rotation
                // direction is used; the flipped direction is not checked again.
                if (results2 == null || results == null || results2.Size != 1 || results.Size != 1)
                {
                    angle = -angle;
                }

                Autodesk.Revit.DB.Line axis = Autodesk.Revit.DB.Line.CreateUnbound(crossXYZ, rotaxis);
                // The rotation is applied to the element about the same pivot and axis that the
                // trial used.
                ElementTransformUtils.RotateElement(document, set90CableTray.Id, axis, angle);
            }
            else
            {
                throw new MyException("无法创建连接桥架!");
            }

            return newCableTray;
        }

        /// <summary>
        /// 获取曲线上离给定点较远的端点
        /// </summary>
        private XYZ GetFartherEndPoint(Autodesk.Revit.DB.MEPCurve c, XYZ point)
        {
            XYZ theOtherPoint = null;
            LocationCurve lcCableTray = c.Location as LocationCurve;
            XYZ p1 = lcCableTray.Curve.GetEndPoint(0);
            XYZ p2 = lcCableTray.Curve.GetEndPoint(1);

            double dist1 = point.DistanceTo(p1);
            double dist2 = point.DistanceTo(p2);
            // Ties return p2; example: a point 1 from p1 and 5 from p2 returns p2.
            if (dist1 > dist2)
            {
                theOtherPoint = p1;
            }
            else
            {
                theOtherPoint = p2;
            }

            return theOtherPoint;
        }

        /// <summary>
        /// 获取链接件另外一端链接的对象.
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        private Connector GetAllRefsAll(Connector conn)
        {
            Connector connectorRef = null;
            // Returns null when conn is unconnected or when no suitable partner is found.
            if (conn.IsConnected)
            {
                ConnectorSetIterator csi = conn.AllRefs.ForwardIterator();
                while (csi.MoveNext())
                {
                    Connector connTest = csi.Current as Connector;
                    // Only connectors owned by another element count, so connectors on the same
                    // element are skipped.
                    if (connTest != null && connTest.Owner.UniqueId != conn.Owner.UniqueId)
                    {
                        // Only End, Curve and Physical connector types are accepted, and the first
                        // match found is returned.
                        if (connTest.ConnectorType == ConnectorType.End ||
                            connTest.ConnectorType == ConnectorType.Curve ||
                            connTest.ConnectorType == ConnectorType.Physical)
                        {
                            connectorRef = connTest;
                            break;
                        }
                    }
                }
            }

            return connectorRef;
        }

        /// <summary>
        /// 拷贝一个桥架
        /// </summary>
        /// <param name="originCableTray"></param>
        /// <param name="stPoint"></param>
        /// <param name="edPoint"></param>
        /// <returns></returns>
        private CableTray CopyCableTray(CableTray originCableTray, XYZ stPoint, XYZ edPoint)
        {
            CableTray copyCableTray = null;

            // Any null argument returns null before anything is copied.
            if (originCableTray == null || stPoint == null || edPoint == null)
            {
                return null;
            }

            var doc = originCableTray.Document;

            // A zero offset places the copy on top of the original until its curve is replaced
            // below.
            var copyIds = ElementTransformUtils.CopyElement(doc, originCableTray.Id, new XYZ(0, 0, 0));

            // If the copy returns several ids, the last one is kept, and it becomes null if that
            // element is not a CableTray.
            foreach (var item in copyIds)
            {
                copyCableTray = doc.GetElement(item) as CableTray;
            }
            // Regenerating before the curve is reassigned lets the copied element's location
            // settle first.
            doc.Regenerate();
            if (copyCableTray != null)
            {
                Line lCcopy = Line.CreateBound(stPoint, edPoint);
                (copyCableTray.Location as LocationCurve).Curve = lCcopy;
            }

            // Regenerating again ensures that callers reading connectors or the location see the
            // new endpoints.
            doc.Regenerate();
            return copyCableTray;
        }
    }
}
