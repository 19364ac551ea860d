/*
 * Connects two, three or four Revit cable trays with an elbow, tee or cross fitting. Each method
 * wraps the input trays in HYCableTray and finds where they meet, either as a direct intersection
 * or as an end point projected onto another tray's line. It then picks a routine from the
 * connector coordinate systems and the tray orientations. That routine either calls Revit's
 * NewElbowFitting directly, delegates to Common or RiserAutoConnectUtil helpers, or hands the
 * trays to the Vertical...Connector classes. The two void elbow methods need a transaction the
 * caller has already opened. The bool methods open, commit and roll back their own transaction.
 * dAngle is the only instance state, and only the two HasLevel methods read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

using NorvaDor;

using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using WelviVio.HVAC.PipeAutoConnect.Utils;
using WelviVio.HVAC.RiserAutoConnectUtils;
using PipeConnect.ControlLayer;
using PipeConnectOperation.CableTrayConnect;

namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    public partial class HYCableTrayConnect
    {
        /// <summary>
        /// Angle in radians that NewTeeFittingHasLevel and NewElbowFittingHasLevel pass to
        /// RiserAutoConnectUtil. It is public and writable, so callers can change it between calls.
        /// </summary>
        public double dAngle;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HYCableTrayConnect()
        {
            // The default is a right angle, π/2 ≈ 1.5708 rad.
            dAngle = Math.PI / 2;
        }

        /// <summary>
        /// Makes an elbow between the first two trays without opening a transaction, so the caller
        /// must already have one open on the document. List entries past the second are ignored.
        /// The method finds the trays' intersection, takes each tray's connector for that point
        /// from GetAppropriateConnector, checks Common.IsMeetCreateFitting, and then creates the
        /// elbow. It uses whatever elbow fitting the tray type is already set to.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NewElbowFittingNoTransaction(IList<CableTray> cableTrays)
        {
            Autodesk.Revit.DB.Document doc = null;
            // A list with fewer than two trays is rejected before cableTrays[0] is read, so an
            // empty list throws here rather than failing on the index.
            if (cableTrays.Count < 2)
            {
                throw new ArgumentNullException("cableTrays", "管道数量小于2个,无法连通");
            }
            doc = cableTrays[0].Document;
            var pipe1 = new HYCableTray<CableTray>(cableTrays[0]);
            var pipe2 = new HYCableTray<CableTray>(cableTrays[1]);
            var trans1 = pipe1.CustomConnectorStart.Connector.CoordinateSystem;
            var trans2 = pipe2.CustomConnectorStart.Connector.CoordinateSystem;
            // A null intersection point means there is nowhere to place the elbow, and the method
            // stops with MyException.
            var point = pipe1.IntersectionPoint(pipe2.CableTray);
            if (point == null)
                throw new MyException("管道没有平面交点,请选择平面正交连接的管道必须是两不同方向管道进行连接");

            var connector1 = pipe1.GetAppropriateConnector(point);
            var connector2 = pipe2.GetAppropriateConnector(point);
            // An elbow needs two free connectors. A missing connector, or one that is already
            // joined, aborts with MyException.
            if (connector1 == null || connector2 == null || connector1.IsConnected || connector2.IsConnected)
                throw new MyException("获取管道连接头失败");

            // The thrown message lists the conditions that Common.IsMeetCreateFitting is expected
            // to enforce on the pair.
            if(!Common.IsMeetCreateFitting(pipe1, connector1, pipe2, connector2))
                throw new MyException("不满足创建弯头的条件\n1.管径相同\n2.标高相同\n3.所在平面只能两个作用管道在一个面上,不可以同时有两个面及以上管道相交");

            // No fitting type is applied first, unlike NewElbowFittingByRevitCommand, so the
            // result depends on the tray type's current elbow setting.
            doc.Create.NewElbowFitting(connector1, connector2);
        }

        /// <summary>
        /// Runs the same checks as NewElbowFittingNoTransaction, also inside the caller's
        /// transaction. Before creating the elbow, it sets the tray type's elbow fitting with
        /// ApplyTrayFittingType, based on how the two chosen connectors are oriented. If neither
        /// orientation case matches, it returns without creating anything and without throwing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NewElbowFittingByRevitCommand(IList<CableTray> cableTrays)
        {
            Autodesk.Revit.DB.Document doc = null;
            if (cableTrays.Count < 2)
            {
                throw new ArgumentNullException("cableTrays", "管道数量小于2个,无法连通");
            }
            doc = cableTrays[0].Document;
            var pipe1 = new HYCableTray<CableTray>(cableTrays[0]);
            var pipe2 = new HYCableTray<CableTray>(cableTrays[1]);
            var trans1 = pipe1.CustomConnectorStart.Connector.CoordinateSystem;
            var trans2 = pipe2.CustomConnectorStart.Connector.CoordinateSystem;
            var point = pipe1.IntersectionPoint(pipe2.CableTray);
            if (point == null)
                throw new MyException("管道没有平面交点,请选择平面正交连接的管道必须是两不同方向管道进行连接");

            var connector1 = pipe1.GetAppropriateConnector(point);
            var connector2 = pipe2.GetAppropriateConnector(point);
            if (connector1 == null || connector2 == null || connector1.IsConnected || connector2.IsConnected)
                throw new MyException("获取管道连接头失败");

            if (!Common.IsMeetCreateFitting(pipe1, connector1, pipe2, connector2))
                throw new MyException("不满足创建弯头的条件\n1.管径相同\n2.标高相同\n3.所在平面只能两个作用管道在一个面上,不可以同时有两个面及以上管道相交");

            // Orientation is read again from the connectors facing the intersection, not from the
            // start connectors read earlier. The facing connector may be at either end of a tray.
            trans1 = connector1.CoordinateSystem;
            trans2 = connector2.CoordinateSystem;
            // Both connectors having BasisY equal to -Z, plus the same plan, means both trays lie
            // flat at one level, so a horizontal elbow type is applied.
            if (trans1.BasisY.IsAlmostEqualTo(-XYZ.BasisZ, 0.01) && trans2.BasisY.IsAlmostEqualTo(-XYZ.BasisZ, 0.01) &&
                 pipe1.IsSamePlan(pipe2.CableTray))
            {
                doc.ApplyTrayFittingType(CableTrayFittingType.HorizontalElbow, pipe1);
                doc.Create.NewElbowFitting(connector1, connector2);
                return;
            }
            // Otherwise, a matching or opposite BasisX means the bend lies in a vertical plane.
            // Both the inner and the outer vertical elbow types are set on the tray type before
            // the elbow is created.
            if (trans1.BasisX.IsAlmostEqualTo(trans2.BasisX, 0.01)
                || trans1.BasisX.IsAlmostEqualTo(-trans2.BasisX, 0.01))
            {
                doc.ApplyTrayFittingType(CableTrayFittingType.VerticalInnerElbow, pipe1);
                doc.ApplyTrayFittingType(CableTrayFittingType.VerticalOuterElbow, pipe1);
                doc.Create.NewElbowFitting(connector1, connector2);
                return;
            }
        }

        /// <summary>
        /// Transactional elbow that returns whether a fitting was made. Orientation is tested on
        /// the start connectors. A flat tray meeting a vertical one goes to
        /// VerticalCableTrayConnector, flat tray first. Otherwise, if the trays intersect, it uses
        /// Common.NewElbowFittingByRevitCommand. When no case applies, the empty transaction is
        /// committed and false is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewElbowFitting(IList<CableTray> cableTrays)
        {
            bool connected = false;
            Autodesk.Revit.DB.Document doc = null;
            if (cableTrays.Count < 2)
            {
                throw new ArgumentNullException("cableTrays", "管道数量小于2个,无法连通");
            }
            doc = cableTrays[0].Document;
            var tray1 = new HYCableTray<CableTray>(cableTrays[0]);
            var tray2 = new HYCableTray<CableTray>(cableTrays[1]);
            // The point is computed before the transaction starts but is used only by the third
            // branch. If it is null there, no fitting is tried and the result stays false.
            var point = tray1.IntersectionPoint(tray2.CableTray);
            var trans1 = tray1.CustomConnectorStart.Connector.CoordinateSystem;
            var trans2 = tray2.CustomConnectorStart.Connector.CoordinateSystem;
            Transaction tran = null;

            try
            {
                // Anything thrown after Start, including MyException from validation, skips
                // Commit. The transaction is then still started, so the finally block rolls it
                // back before the exception leaves the method.
                tran = new Transaction(doc, "Connect Elbow");
                tran.Start();
                // This case is tray1 lying flat with tray2 vertical, where tray1's X matches
                // tray2's Y. It is handled by VerticalCableTrayConnector with tray1 first. The next branch
                // is the same test with the roles swapped, so the argument order stays horizontal
                // tray, then vertical tray.
                if (trans1.BasisY.IsAlmostEqualTo(-XYZ.BasisZ, 0.01)
                    && (trans2.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) || trans2.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                    && (trans1.BasisX.IsAlmostEqualTo(trans2.BasisY, 0.01) || trans1.BasisX.IsAlmostEqualTo(-trans2.BasisY, 0.01))
                    )
                {
                    VerticalCableTrayConnector elbowTools = new VerticalCableTrayConnector(doc, tray1, tray2);
                    connected = elbowTools.ConnectVerticalCableTray();
                }
                else if (trans2.BasisY.IsAlmostEqualTo(-XYZ.BasisZ, 0.01)
                    && (trans1.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) || trans1.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                    && (trans2.BasisX.IsAlmostEqualTo(trans1.BasisY, 0.01) || trans2.BasisX.IsAlmostEqualTo(-trans1.BasisY, 0.01)))
                {
                    VerticalCableTrayConnector reversedElbowTools = new VerticalCableTrayConnector(doc, tray2, tray1);
                    connected = reversedElbowTools.ConnectVerticalCableTray();
                }
                else if (point != null)
                {
                    // Connector choice and validation match the non-transactional methods. Here,
                    // though, a failure throws inside the transaction, and the rollback undoes any
                    // earlier change.
                    var connector1 = tray1.GetAppropriateConnector(point);
                    var connector2 = tray2.GetAppropriateConnector(point);
                    if (connector1 == null || connector2 == null || connector1.IsConnected || connector2.IsConnected)
                        throw new MyException("获取管道连接头失败");
                    if (!Common.IsMeetCreateFitting(tray1, connector1, tray2, connector2))
                        throw new MyException("不满足创建弯头的条件\n1.管径相同\n2.标高相同\n3.所在平面只能两个作用管道在一个面上,不可以同时有两个面及以上管道相交");
                    trans1 = connector1.CoordinateSystem;
                    trans2 = connector2.CoordinateSystem;
                    // Both sub-branches call the same helper. The two orientation tests only
                    // decide whether an elbow is attempted at all. For example, flat trays at
                    // different levels with unrelated X bases match neither test, so connected
                    // stays false.
                    if (trans1.BasisY.IsAlmostEqualTo(-XYZ.BasisZ, 0.01) && trans2.BasisY.IsAlmostEqualTo(-XYZ.BasisZ, 0.01) &&
                        tray1.IsSamePlan(tray2.CableTray))
                    {
                        connected = Common.NewElbowFittingByRevitCommand(doc, tray1, connector1, connector2);
                    }
                    else if (trans1.BasisX.IsAlmostEqualTo(trans2.BasisX, 0.01) ||
                        trans1.BasisX.IsAlmostEqualTo(-trans2.BasisX, 0.01)
                        )
                    {
                        connected = Common.NewElbowFittingByRevitCommand(doc, tray1, connector1, connector2);
                    }
                }
                tran.Commit();
            }
            finally
            {
                // The status check avoids calling RollBack on a transaction that has already
                // committed or rolled back. RollBack runs only when an exception skipped Commit.
                if (tran != null)
                {
                    TransactionStatus status = tran.GetStatus();
                    if (status != TransactionStatus.Committed && status != TransactionStatus.RolledBack)
                    {
                        tran.RollBack();
                    }
                }
            }
            return connected;
        }

        /// <summary>
        /// Joins at least three trays with a tee, after Common.OrderCableTrayPosition decides each
        /// tray's role. The branches are tried in order, and only the first match runs. Its
        /// connector's result becomes the return value. If no branch matches, the empty transaction
        /// is committed and false is returned. The branches are: all three in one plan with a
        /// direct intersection; matching elevations without an intersection; a vertical first tray
        /// meeting an in-line pair; a vertical first tray over a perpendicular corner; and a flat
        /// first tray with two vertical trays.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewTeeFitting(IList<CableTray> cableTrays, ref int flag)
        {
            bool back = false;
            Autodesk.Revit.DB.Document doc = null;
            if (cableTrays.Count < 3)
                throw new ArgumentNullException("cableTrays", "管道数量小于3个,无法连通");
            doc = cableTrays[0].Document;
            var trayGroup = new List<CableTray>();

            // The role of each tray comes from the ordered list, not from the input order. The
            // first three entries are the only ones used.
            var trays = Common.OrderCableTrayPosition(cableTrays);
            var trayframe1 = new HYCableTray<CableTray>(trays[0]);
            var trayframe2 = new HYCableTray<CableTray>(trays[1]);
            var trayframe3 = new HYCableTray<CableTray>(trays[2]);
            // trayframe4 starts as null. It is filled either by the Revit tee helper through ref
            // or by a split later on.
            HYCableTray<CableTray> trayframe4 = null;
            var point = trayframe1.IntersectionPoint(trayframe2.CableTray);
            Transaction tran = null;

            try
            {
                tran = new Transaction(doc, "Connect Tee");
                tran.Start();
                // These are the top and bottom elevations of the first two trays. The second
                // branch uses them to test whether one tray's vertical extent contains the
                // other's, within the shared tolerance.
                var sb1 = trayframe1.CableTray.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
                var sb2 = trayframe1.CableTray.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
                var sb3 = trayframe2.CableTray.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
                var sb4 = trayframe2.CableTray.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
                if (point != null && trayframe1.IsSamePlan(trayframe2.CableTray) && trayframe1.IsSamePlan(trayframe3.CableTray))
                {
                    back = Common.NewTeeFittingByRevitCommand(doc, point, trayframe1, ref trayframe2, trayframe3, ref trayframe4);
                }
                else if (Geometry.Greaterthan_Or_Equal(sb3, sb1, 0.016404199475065617)
                    && Geometry.Lessthan_Or_Equal(sb4, sb2, 0.016404199475065617) ||
                    (Geometry.Greaterthan_Or_Equal(sb1, sb3, 0.016404199475065617)
                    && Geometry.Lessthan_Or_Equal(sb2, sb4, 0.016404199475065617)) //两个管道处在统一标高
                   )
                {
                    // This branch acts only when there is no direct intersection. If a point
                    // exists but the first test failed on the plans, nothing is created, and the
                    // later branches are not tried.
                    if (point == null)
                    {
                        var line1 = trayframe1.CableTray.Location as LocationCurve;
                        var line2 = trayframe2.CableTray.Location as LocationCurve;

                        var resultArray = new IntersectionResultArray();
                        SetComparisonResult result;
                        var start1 = RevitDocumentExtension.GetHYEndPoint(line1.Curve, 0);
                        var end1 = RevitDocumentExtension.GetHYEndPoint(line1.Curve, 1);
                        var start2 = RevitDocumentExtension.GetHYEndPoint(line2.Curve, 0);
                        var end2 = RevitDocumentExtension.GetHYEndPoint(line2.Curve, 1);
                        // The first tray's XY path is lifted to the Z values of the second tray's
                        // ends. Both lines then sit at the second tray's height before they are
                        // intersected.
                        var x1 = ObmeMexEx.HYGetBound(new XYZ(start1.X, start1.Y, start2.Z), new XYZ(end1.X, end1.Y, end2.Z));
                        Autodesk.Revit.DB.Curve xx1 = ObmeMexEx.HYGetBound(start2, end2);

                        // Both curves are made unbound, so a crossing that lies beyond either
                        // tray's ends is still found.
                        x1.MakeUnbound();
                        xx1.MakeUnbound();

                        result = x1.Intersect(xx1, out resultArray);
                        // Only the first intersection result is used. A disjoint or empty result
                        // leaves point null, and no tee is created.
                        if (result != SetComparisonResult.Disjoint && resultArray != null && !resultArray.IsEmpty)
                        {
                            point = resultArray[0].XYZPoint;
                        }
                        if (point != null)
                        {
                            back = Common.NewTeeFittingByRevitCommand(doc, point, trayframe1, ref trayframe2, trayframe3, ref trayframe4);
                        }
                    }
                }
                else if (trayframe2.IsCableTrayOnLine(trayframe3.CableTray) && trayframe1.IsZAxis())
                {
                    if (point == null)
                    {
                        point = trayframe2.GetLineProject(trayframe1.EndXYZ);
                    }
                    // Common.SeparateCableTray receives trayframe2 by ref and returns the piece
                    // that becomes trayframe4. A null piece throws, which rolls the transaction
                    // back.
                    trayframe4 = Common.SeparateCableTray(ref trayframe2, trayframe3, point);
                    if (trayframe4 == null)
                        throw new MyException("管道分割后新管道不存在,请确定第二根管道的第三个连通点存在");

                    // The riser's start-connector X basis is compared with the new piece's. If
                    // they are parallel in either sign, a straight vertical tee is made. If the
                    // riser's X matches the piece's Z, a side tee is made. If neither holds, back
                    // stays false.
                    var trans1 = trayframe1.CustomConnectorStart.Connector.CoordinateSystem;
                    var trans4 = trayframe4.CustomConnectorStart.Connector.CoordinateSystem;

                    if (trans1.BasisX.IsAlmostEqualTo(trans4.BasisX, 0.01) || trans1.BasisX.IsAlmostEqualTo(-trans4.BasisX, 0.01))//垂直平行
                    {
                        back = new VerticalCableTrayTeeConnector(doc, trayframe1, trayframe2, trayframe4,
                            VerticalCableTrayFittingTypeGroup.VerticalTee, point).ConnectVerticalTee();
                    }
                    else if (trans1.BasisX.IsAlmostEqualTo(trans4.BasisZ, 0.01) || trans1.BasisX.IsAlmostEqualTo(-trans4.BasisZ, 0.01))//侧边T
                    {
                        back = new VerticalCableTrayTeeConnector(doc, trayframe1, trayframe2, trayframe4,
                            VerticalCableTrayFittingTypeGroup.VerticalSideTee, point).ConnectVerticalTee();
                    }
                }
                else if (trayframe1.IsZAxis() && trayframe2.IsSamePlan(trayframe3.CableTray) && trayframe2.IsIntersection(trayframe3.CableTray)
                          && Common.IsVerticalIntersection(trayframe2, trayframe3))//垂直转角三通
                {
                    // The corner where the two flat trays cross at right angles becomes the tee
                    // centre. It replaces any point found earlier from the first two trays.
                    point = trayframe2.IntersectionPoint(trayframe3.CableTray);
                    back = new VerticalCableTrayTeeConnector(doc, trayframe1, trayframe2, trayframe3,
                        VerticalCableTrayFittingTypeGroup.VerticalCornerTee, point).ConnectVerticalCornerTee();
                }
                else if (trayframe1.IsXYPlan() && trayframe2.IsZAxis() && trayframe3.IsZAxis())
                {
                    // Handles a flat first tray with two vertical trays. The second tray is split
                    // at the intersection, or at the projection of the flat tray's end when there
                    // is none.
                    if (point == null)
                    {
                        point = trayframe2.GetLineProject(trayframe1.EndXYZ);
                    }
                    trayframe4 = Common.SeparateCableTray(ref trayframe2, trayframe3, point);
                    // After the split, the point is moved onto the flat tray's line, using the end
                    // of the trayframe2 that the split handed back by ref.
                    point = trayframe1.GetLineProject(trayframe2.EndXYZ);

                    if (trayframe4 == null)
                        throw new MyException("管道分割后新管道不存在,请确定第二根管道的第三个连通点存在");

                    var transframe1 = trayframe1.CustomConnectorStart.Connector.CoordinateSystem;
                    var transframe4 = trayframe4.CustomConnectorStart.Connector.CoordinateSystem;

                    // The result depends on how the flat tray's X basis relates to the new
                    // vertical piece. Parallel X bases give a straight tee. X matching the piece's
                    // Y gives a left/right tee.
                    if (transframe1.BasisX.IsAlmostEqualTo(transframe4.BasisX, 0.01) || transframe1.BasisX.IsAlmostEqualTo(-transframe4.BasisX, 0.01)
                        && trayframe2.IsCableTrayOnLine(trayframe4.CableTray) && point != null)//垂直平行
                    {
                        back = new VerticalCableTrayTeeConnector(doc, trayframe1, trayframe2, trayframe4,
                            VerticalCableTrayFittingTypeGroup.VerticalTee, point).ConnectVerticalStraightTee();
                    }
                    else if (transframe1.BasisX.IsAlmostEqualTo(transframe4.BasisY, 0.01) || transframe1.BasisX.IsAlmostEqualTo(-transframe4.BasisY, 0.01))
                    {
                        // Ladder-shaped tray types are refused for the left/right tee with
                        // MyException. The split made just above is then rolled back along with
                        // the transaction.
                        if ((RevitDocumentExtension.GetElementById(doc, trayframe1.CableTray.GetTypeId()) as CableTrayType).ShapeType == CableTrayShape.Ladder)
                        {
                            throw new MyException("管道没有平面交点,请选择平面正交连接的管道必须是两不同方向管道进行连接");
                        }

                        back = new VerticalCableTrayTeeConnector(doc, trayframe1, trayframe2, trayframe4,
                            VerticalCableTrayFittingTypeGroup.VerticalDirectionTee, point).ConnectVerticalLeftRightTee();
                    }
                }
                tran.Commit();
            }
            finally
            {
                if (tran != null)
                {
                    TransactionStatus status = tran.GetStatus();
                    if (status != TransactionStatus.Committed && status != TransactionStatus.RolledBack)
                    {
                        tran.RollBack();
                    }
                }
            }
            return back;
        }

        /// <summary>
        /// Makes a tee at the angle in dAngle through RiserAutoConnectUtil. The type check uses the
        /// first input tray, and the ordering comes from Common.OrderCableTrayPosition. Only the
        /// first two ordered trays go into the list passed to IsTwoPipeIntersection and
        /// ConnectMepTeeFittingForAngle. If they do not intersect, nothing is created and false is
        /// returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewTeeFittingHasLevel(IList<CableTray> cableTrays)//根据管道坐标系位置的不同来选择不同的创建异型三通方式
        {
            bool back = false;
            Autodesk.Revit.DB.Document doc = null;
            if (cableTrays.Count < 3)
                throw new ArgumentNullException("cableTrays", "管道数量小于3个,无法连通");

            doc = cableTrays[0].Document;
            // Only the first input tray's type is checked, and the check runs before the trays are
            // ordered.
            if (Common.IsNoFitting(doc, cableTrays[0]))
            {
                throw new MyException("管道不是标准管径或者管段类型,无法创建三通");
            }

            var trayGroup = new List<CableTray>();

            var trays = Common.OrderCableTrayPosition(cableTrays);
            var trayframe1 = new HYCableTray<CableTray>(trays[0]);
            var trayframe2 = new HYCableTray<CableTray>(trays[1]);
            var trayframe3 = new HYCableTray<CableTray>(trays[2]);
            XYZ point = null;
            var lst = new List<MEPCurve>();
            lst.Add(trayframe1.CableTray);
            lst.Add(trayframe2.CableTray);
            // Only the out point from this call is used. Whether it is null decides whether a
            // fitting is attempted.
            RiserAutoConnectUtil.IsTwoPipeIntersection(lst, out point);
            Transaction tran = null;

            try
            {
                tran = new Transaction(doc, "Connect Tee");
                tran.Start();
                // Without an intersection point, an empty transaction is committed and false is
                // returned.
                if (point != null)
                {
                    back = RiserAutoConnectUtil.ConnectMepTeeFittingForAngle(lst, dAngle, doc, true);
                }
                tran.Commit();
            }
            finally
            {
                if (tran != null)
                {
                    TransactionStatus status = tran.GetStatus();
                    if (status != TransactionStatus.Committed && status != TransactionStatus.RolledBack)
                    {
                        tran.RollBack();
                    }
                }
            }
            return back;
        }

        /// <summary>
        /// The elbow counterpart of NewTeeFittingHasLevel. It takes the first two trays in input
        /// order, with no ordering step, and calls ConnectMepElbowFittingForAngle with dAngle only
        /// when the two meet.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewElbowFittingHasLevel(IList<CableTray> cableTrays)//根据管道坐标系位置的不同来选择不同的创建异型弯头方式
        {
            bool back = false;
            Autodesk.Revit.DB.Document doc = null;
            if (cableTrays.Count < 2)
                throw new ArgumentNullException("cableTrays", "管道数量小于2个,无法连通");
            doc = cableTrays[0].Document;
            if ((Common.IsNoFitting(doc, cableTrays[0])))
            {
                throw new MyException("管道不是标准管径或者管段类型,无法创建弯头");
            }
            var tray1 = new HYCableTray<CableTray>(cableTrays[0]);
            var tray2 = new HYCableTray<CableTray>(cableTrays[1]);
            XYZ point = null;
            var lst = new List<MEPCurve>();
            lst.Add(tray1.CableTray);
            lst.Add(tray2.CableTray);
            RiserAutoConnectUtil.IsTwoPipeIntersection(lst, out point);
            Transaction tran = null;

            try
            {
                tran = new Transaction(doc, "Connect Elbow");
                tran.Start();
                if (point != null)
                {
                    back = RiserAutoConnectUtil.ConnectMepElbowFittingForAngle(lst, dAngle, doc, true);
                }
                tran.Commit();
            }
            finally
            {
                if (tran != null)
                {
                    TransactionStatus status = tran.GetStatus();
                    if (status != TransactionStatus.Committed && status != TransactionStatus.RolledBack)
                    {
                        tran.RollBack();
                    }
                }
            }
            return back;
        }

        /// <summary>
        /// Joins at least four trays with a cross, after ordering them with
        /// Common.OrderCableTrayPosition. There are three cases. Two in-line pairs in one plan use
        /// the Revit cross helper. Two parallel vertical trays with two perpendicular flat trays
        /// make a left/right cross. Otherwise, the method tries an up/down cross or a cross built
        /// from a split vertical pair and a split flat pair. Splits produce tray5 and tray6. If no
        /// case matches, false is returned after Commit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewCrossFitting(IList<CableTray> cableTrays)//四通
        {
            bool back = false;
            Autodesk.Revit.DB.Document doc = null;
            if (cableTrays.Count < 4)
                throw new ArgumentNullException("cableTrays", "管道数量小于4个,无法连通");
            doc = cableTrays[0].Document;
            if (Common.IsNoFitting(doc, cableTrays[0]))
            {
                throw new MyException("管道不是标准管径或者管段类型,无法创建弯头");
            }
            var trayGroup = new List<CableTray>();
            var trays = Common.OrderCableTrayPosition(cableTrays);
            var trayframe1 = new HYCableTray<CableTray>(trays[0]);
            var trayframe2 = new HYCableTray<CableTray>(trays[1]);
            var trayframe3 = new HYCableTray<CableTray>(trays[2]);
            var trayframe4 = new HYCableTray<CableTray>(trays[3]);
            HYCableTray<CableTray> tray5 = null;
            HYCableTray<CableTray> tray6 = null;
            Transaction tran = null;

            try
            {
                tran = new Transaction(doc, "Connect Cross");
                tran.Start();
                if (trayframe1.IsCableTrayOnLine(trayframe2.CableTray) && trayframe3.IsCableTrayOnLine(trayframe4.CableTray) && trayframe1.IsSamePlan(trayframe4.CableTray))//横向四通
                {
                    // The helper may replace trayframe1 and trayframe3 through ref and fill tray5
                    // and tray6 with split pieces.
                    back = Common.NewCrossFittingByRevitCommand(doc, ref trayframe1, trayframe2, ref trayframe3, trayframe4, ref tray5, ref tray6);
                }
                else if (trayframe1.IsParallel(trayframe2.CableTray) && trayframe1.IsZAxis() && trayframe2.IsZAxis() //第一管道和第二管道平行
                    && trayframe3.IsSamePlan(trayframe4.CableTray) && Common.IsVerticalIntersection(trayframe3, trayframe4))
                {
                    // Ladder-shaped tray types are refused for this vertical cross before any
                    // split is made.
                    if ((RevitDocumentExtension.GetElementById(doc, trayframe1.CableTray.GetTypeId()) as CableTrayType).ShapeType == CableTrayShape.Ladder)
                    {
                        throw new MyException("管道没有平面交点,请选择平面正交连接的管道必须是两不同方向管道进行连接");
                    }

                    // The riser is split at the end of trayframe3 projected onto its line. tray5
                    // is the piece returned by the split.
                    var trayframePoint = trayframe1.GetLineProject(trayframe3.EndXYZ);
                    tray5 = Common.SeparateCableTray(ref trayframe1, trayframe2, trayframePoint);

                    var transframe1 = trayframe1.CustomConnectorStart.Connector.CoordinateSystem;
                    var transframe3 = trayframe3.CustomConnectorStart.Connector.CoordinateSystem;
                    var transframe4 = trayframe4.CustomConnectorStart.Connector.CoordinateSystem;
                    HYCableTray<CableTray> tray = null;
                    HYCableTray<CableTray> tray7 = null;
                    // The horizontal branch whose X basis lines up with the riser's X basis is
                    // passed first to VerticalCableTrayCrossConnector, and the other branch is passed second. If
                    // neither lines up, tray stays null, no cross is made and false is returned.
                    if (transframe1.BasisX.IsAlmostEqualTo(transframe3.BasisX, 0.01) || transframe1.BasisX.IsAlmostEqualTo(-transframe3.BasisX, 0.01))
                    {
                        tray = trayframe3;
                        tray7 = trayframe4;
                    }
                    else if (transframe1.BasisX.IsAlmostEqualTo(transframe4.BasisX, 0.01) || transframe1.BasisX.IsAlmostEqualTo(-transframe4.BasisX, 0.01))
                    {
                        tray = trayframe4;
                        tray7 = trayframe3;
                    }

                    if (tray != null && tray7 != null)
                    {
                        // The cross centre handed to VerticalCableTrayCrossConnector is
                        // trayframe4's end projected onto trayframe3's line, not the split point
                        // on the riser.
                        trayframePoint = trayframe3.GetLineProject(trayframe4.EndXYZ);
                        var fittingTools = new VerticalCableTrayCrossConnector(doc, trayframe1, tray5, tray, tray7,
                            VerticalCableTrayFittingTypeGroup.VerticalLeftRightCross, trayframePoint);
                        back = fittingTools.ConnectHorizontalCross();
                    }
                }
                else
                {
                    // The through pair must be flat and collinear. One of the other two trays must
                    // lie in its plan and cross it at right angles, while the remaining tray is
                    // vertical.
                    if (trayframe1.IsCableTrayOnLine(trayframe2.CableTray) && trayframe1.IsSamePlan(trayframe2.CableTray) && trayframe1.IsXYPlan()//横向四通
                        && ((trayframe3.IsSamePlan(trayframe1.CableTray) && Common.IsVerticalIntersection(trayframe1, trayframe3) && trayframe4.IsZAxis()) ||
                            (trayframe4.IsSamePlan(trayframe1.CableTray) && Common.IsVerticalIntersection(trayframe1, trayframe4) && trayframe3.IsZAxis())
                            )) //竖向四通
                    {
                        HYCableTray<CableTray> parallel1 = null;
                        HYCableTray<CableTray> parallel2 = null;
                        // parallel1 receives the vertical branch and parallel2 the flat one. If
                        // neither arrangement holds, the method throws and rolls back.
                        if (trayframe3.IsZAxis() && trayframe4.IsXYPlan())
                        {
                            parallel1 = trayframe3;
                            parallel2 = trayframe4;
                        }
                        else if (trayframe4.IsZAxis() && trayframe3.IsXYPlan())
                        {
                            parallel1 = trayframe4;
                            parallel2 = trayframe3;
                        }
                        if (parallel1 == null || parallel2 == null)
                        {
                            throw new MyException("找不到分割点，因此暂不支持");
                        }
                        // If the right-angle or same-plan test fails here, nothing is split or
                        // created, and false is returned.
                        if (Common.IsVerticalIntersection(trayframe1, parallel2) && trayframe1.IsSamePlan(parallel2.CableTray))
                        {
                            // The horizontal through tray is split where the perpendicular branch
                            // crosses it. That same point is handed to VerticalCableTrayCrossConnector as the cross
                            // centre.
                            var trayframePoint = trayframe1.IntersectionPoint(parallel2.CableTray);
                            tray5 = Common.SeparateCableTray(ref trayframe1, trayframe2, trayframePoint);
                            var directFittingTools = new VerticalCableTrayCrossConnector(doc, parallel1, parallel2, trayframe1,
                                tray5, VerticalCableTrayFittingTypeGroup.VerticalUpDownCross, trayframePoint);
                            back = directFittingTools.ConnectVerticalCross();
                        }
                    }
                    else if (trayframe1.IsCableTrayOnLine(trayframe2.CableTray) && trayframe1.IsXYPlan() && trayframe3.IsParallel(trayframe4.CableTray) && trayframe3.IsZAxis())
                    {
                        // Handles flat, collinear trayframe1 and trayframe2 with parallel vertical
                        // trayframe3 and trayframe4. Ladder-shaped types are refused before any
                        // split.
                        if ((RevitDocumentExtension.GetElementById(doc, trayframe1.CableTray.GetTypeId()) as CableTrayType).ShapeType == CableTrayShape.Ladder)
                        {
                            throw new MyException("管道没有平面交点,请选择平面正交连接的管道必须是两不同方向管道进行连接");
                        }

                        // The riser is split first, at trayframe1's end projected onto its line.
                        // The flat tray is then split at the end of the riser that the first split
                        // handed back by ref. That second point is also the cross centre, so the
                        // order of the two splits matters.
                        var trayframePoint = trayframe3.GetLineProject(trayframe1.EndXYZ);
                        tray5 = Common.SeparateCableTray(ref trayframe3, trayframe4, trayframePoint);

                        trayframePoint = trayframe1.GetLineProject(trayframe3.EndXYZ);
                        tray6 = Common.SeparateCableTray(ref trayframe1, trayframe2, trayframePoint);
                        var crossTools = new VerticalCableTrayCrossConnector(doc, trayframe3, tray5, trayframe1, tray6, VerticalCableTrayFittingTypeGroup.VerticalCross, trayframePoint);
                        back = crossTools.ConnectHorizontalCrossByPairs();
                    }
                    else if (trayframe3.IsCableTrayOnLine(trayframe4.CableTray) && trayframe3.IsXYPlan() && trayframe1.IsParallel(trayframe2.CableTray) && trayframe1.IsZAxis())
                    {
                        if ((RevitDocumentExtension.GetElementById(doc, trayframe1.CableTray.GetTypeId()) as CableTrayType).ShapeType == CableTrayShape.Ladder)
                        {
                            throw new MyException("管道没有平面交点,请选择平面正交连接的管道必须是两不同方向管道进行连接");
                        }

                        // Mirrors the previous branch with the roles swapped: trayframe1 and
                        // trayframe2 are the vertical pair, and trayframe3 and trayframe4 are the
                        // flat pair.
                        var trayframePoint = trayframe1.GetLineProject(trayframe3.EndXYZ);
                        tray5 = Common.SeparateCableTray(ref trayframe1, trayframe2, trayframePoint);
                        trayframePoint = trayframe3.GetLineProject(trayframe1.EndXYZ);
                        tray6 = Common.SeparateCableTray(ref trayframe3, trayframe4, trayframePoint);
                        var crossTools = new VerticalCableTrayCrossConnector(doc, trayframe1, tray5, trayframe3, tray6, VerticalCableTrayFittingTypeGroup.VerticalCross, trayframePoint);
                        back = crossTools.ConnectHorizontalCrossByPairs();
                    }
                }
                // Reached with back still false when no layout matched. The commit then records
                // whatever the branch changed, including any splits.
                tran.Commit();
            }
            finally
            {
                if (tran != null)
                {
                    TransactionStatus status = tran.GetStatus();
                    if (status != TransactionStatus.Committed && status != TransactionStatus.RolledBack)
                    {
                        tran.RollBack();
                    }
                }
            }
            return back;
        }
    }
}
