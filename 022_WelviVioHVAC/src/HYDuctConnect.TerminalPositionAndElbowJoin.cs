/*
 * Classifies where an air terminal's connector sits relative to a horizontal duct, and builds the
 * short ducts and elbow fittings that join the terminal to that duct. CheckRelatePosition first
 * creates a terminal duct through CreatTerminalDuct. It then grades the vertical gap and the plan
 * distance between the terminal port and the duct axis into a numeric PositionType code. The two
 * DuctConnectTerminalByElbow overloads find where the line out of the terminal port comes closest
 * to the duct axis, then create one or two ducts sized from the port, turn them into place and
 * join them with elbows. They report problems through connMSG and return false.
 * JoinPipingsWithElbow takes the elbow family from the duct type's routing preferences, or falls
 * back to a family found in or loaded into the document, and sets a transition when the two ducts
 * differ in size; every method here that creates or changes elements needs an open transaction
 * from the caller.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Runtime.CompilerServices;
using WelviVio.Revit;
using WelviVio.HVAC;
using WeldeRex;
using System.Collections.Generic;
using System.Linq;
namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        /// <summary>
        /// 计算风管与风口的位置关系
        /// </summary>
        /// <param name="terminal">风口</param>
        /// <param name="duct">风管</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnVerticalTerminal CheckRelatePosition(FamilyInstance terminal, Duct duct)
        {
            // re carries PositionType together with the duct, connector and points gathered below,
            // and every exit path returns this same object.
            var re = new ConnVerticalTerminal();
            // Null inputs and riser ducts, as BradaDor.IsRiserDuct decides, return -1 before any
            // element is created, so no duct is added in those cases.
            if (duct == null || terminal == null || BradaDor.IsRiserDuct(duct))
            {
                re.PositionType = -1;
                return re;
            }
            // The two connector origins define the duct axis; the line is made unbound so later
            // projections and distances are measured against the infinite axis rather than only
            // the segment between the ends.
            var ductLine = new HYPiping<Duct>(duct);
            XYZ start = ductLine.StartConnector.Origin;
            XYZ end = ductLine.EndConnector.Origin;
            var line = new ObmeMex(start, end) { };
            line.MakeUnBound();
            //高度不一样表明不是连接竖直风管
            if (Math.Abs(start.Z - end.Z) > 0.0001)
            {
                // Ends whose Z values differ by more than 0.0001 mean a sloped duct, and code 0 is
                // returned, again before any terminal duct is created.
                re.PositionType = 0;
                return re;
            }
            Duct dealDuct = null;
            // The terminal is expected to have an HVAC connector, since its Origin is read a few
            // steps below.
            Connector terminalPort = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
            Connector createConn = null;
            // Index 0 asks for the width and 1 for the height, the same convention
            // GetConnWidthOrHeight uses.
            var ductWidth = ductLine.GetDuctWidthOrHeight(0);
            var ductHeight = ductLine.GetDuctWidthOrHeight(1);
            // gClosedConnector is the end of the original duct nearest the terminal port; its Z
            // gives h below and its direction decides the in-flow test.
            Connector gClosedConnector = ductLine.GetCloseConnector(terminalPort.Origin, false);

            //创建风口管段
            createConn = CreatTerminalDuct(duct, terminalPort, ref dealDuct);
            // The new terminal duct is measured the same way as the original so the smaller of the
            // two sizes can set the thresholds.
            var ductLine1 = new HYPiping<Duct>(dealDuct);
            XYZ start1 = ductLine1.StartConnector.Origin;
            XYZ end1 = ductLine1.EndConnector.Origin;
            var lineDealDuct = new ObmeMex(start1, end1) { };
            lineDealDuct.MakeUnBound();
            var dealWidth = ductLine1.GetDuctWidthOrHeight(0);
            var dealHeight = ductLine1.GetDuctWidthOrHeight(1);
            // d is the plan distance from the terminal port to the duct axis: the port is moved to
            // the duct's height first, so vertical offset does not count. h is the vertical gap
            // between the port and the nearest duct end.
            var d = line.GetDistance(new XYZ(terminalPort.Origin.X, terminalPort.Origin.Y, start.Z));
            var h = Math.Abs(terminalPort.Origin.Z - gClosedConnector.Origin.Z);
            // p and q are twice the smaller width and twice the smaller height of the two ducts.
            // Example: widths 1.0 and 0.6 give p = 1.2; heights 0.5 and 0.8 give q = 1.0.
            var p = ductWidth > dealWidth ? dealWidth * 2 : ductWidth * 2;
            var q = ductHeight > dealHeight ? dealHeight * 2 : ductHeight * 2;
            // The created duct and its returned connector are stored before classification, so
            // every code from here on carries them.
            re.ConnDuct = dealDuct;
            re.Connector = createConn;
            //风口与风管的垂直方向上
            if (terminalPort.CoordinateSystem.BasisZ.IsAlmostEqualTo(ductLine.EndConnector.Direction) || terminalPort.CoordinateSystem.BasisZ.IsAlmostEqualTo(ductLine.StartConnector.Direction))
            {
                //风管正向进气
                if (gClosedConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(terminalPort.CoordinateSystem.BasisZ * -1))
                {
                    // Codes 111 to 122 cover a terminal facing along the duct axis whose face
                    // points against the nearest duct end's direction. PointOnDuct is the
                    // projection of the terminal duct's connector onto the axis, and PointOnFace
                    // is that point lifted to the port's height.
                    re.PointOnDuct = line.GetProject(createConn.Origin);
                    re.PointOnFace = new XYZ(re.PointOnDuct.X, re.PointOnDuct.Y, terminalPort.Origin.Z);
                    // h falls into one of four bands: up to 0.00984251968503937, up to q, up to
                    // 2q, or beyond. Within each band d is tested against the same small tolerance
                    // and then against p-based limits. Example with p = 1.2 and q = 1.0: h = 0.5
                    // and d = 0.8 land in the second band with d <= p, giving 116.
                    if (h <= 0.00984251968503937)
                    {
                        if (d <= 0.00984251968503937)
                        {
                            re.PositionType = 111;
                            return re;
                        }
                        else if (d <= p)
                        {
                            re.PositionType = 112;
                            return re;
                        }
                        else if (d <= p * 3)
                        {
                            // Within the smallest h band, d up to 3p still gives 113; only larger
                            // offsets reach 114.
                            re.PositionType = 113;
                            return re;
                        }
                        else
                        {
                            re.PositionType = 114;
                            return re;
                        }
                    }
                    else if (h <= q)
                    {
                        if (d <= 0.00984251968503937)
                        {
                            re.PositionType = 115;
                            return re;
                        }
                        else if (d <= p)
                        {
                            re.PositionType = 116;
                            return re;
                        }
                        else
                        {
                            re.PositionType = 117;
                            return re;
                        }
                    }
                    else if (h <= q * 2)
                    {
                        // Between q and 2q only a near-zero d is told apart (122); every other d
                        // gives 118.
                        if (d <= 0.00984251968503937)
                        {
                            re.PositionType = 122;
                            return re;
                        }
                        else
                        {

                            re.PositionType = 118;
                            return re;
                        }
                    }
                    else
                    {
                        if (d <= 0.00984251968503937)
                        {
                            re.PositionType = 119;
                            return re;
                        }
                        else if (d <= p * 2)
                        {
                            // In the band above 2q the split for d is at 2p rather than p.
                            re.PositionType = 120;
                            return re;
                        }
                        else
                        {
                            re.PositionType = 121;
                            return re;
                        }
                    }


                }
                else
                {
                    // A terminal facing along the axis but not against the nearest end's direction
                    // is reported as 100, and neither point is set.
                    re.PositionType = 100;
                    return re;
                }
            }
            // AngleTo gives a value from 0 to pi; a result within 0.0001 of pi/2 means the port
            // faces sideways to the duct.
            double angle = terminalPort.CoordinateSystem.BasisZ.AngleTo(ductLine.StartConnector.Direction);
            //风口与风管连接的是水平方向上
            if (Math.Abs(angle - Math.PI / 2) <= 0.0001 || Math.Abs(angle - Math.PI / 2 * 3) <= 0.0001)
            {
                // nT is the plan direction from the port toward its foot on the duct axis, taken
                // at the port's own height. The port must face along it, that is toward the duct,
                // or code 200 is returned.
                var projP = line.GetProject(terminalPort.Origin);
                var nT = new XYZ(projP.X, projP.Y, terminalPort.Origin.Z).Subtract(terminalPort.Origin).Normalize();

                // In this branch the points are filled before the facing test, so a 200 result
                // still carries them.
                re.PointOnDuct = line.GetProject(createConn.Origin);
                re.PointOnFace = new XYZ(re.PointOnDuct.X, re.PointOnDuct.Y, terminalPort.Origin.Z);
                if (!nT.IsAlmostEqualTo(terminalPort.CoordinateSystem.BasisZ, 0.0001))
                {
                    re.PositionType = 200;
                    return re;
                }
                if (h <= 0.00984251968503937)
                {
                    // ductWidth / 2 * 0.05 is five percent of half the original duct width; for
                    // example, a width of 1.0 gives 0.025.
                    if (d <= ductWidth / 2 * 0.05)
                    {
                        re.PositionType = 217;
                    }
                    // The test d - p below the small tolerance holds for every d up to just past
                    // p, near-zero d included. Example with p = 1.2: d = 2.0 gives 211 and d = 3.0
                    // gives 212.
                    if (d - p < 0.00984251968503937)
                    {
                        re.PositionType = 220;
                    }
                    else if (d <= p * 2)
                    {
                        re.PositionType = 211;
                    }
                    else
                    {
                        re.PositionType = 212;
                    }
                }
                else if (h <= q)
                {
                    if (d <= ductWidth / 2 * 0.05)
                    {
                        re.PositionType = 219;
                    }
                    if (d - p < 0.00984251968503937)
                    {
                        re.PositionType = 213;
                    }
                    else if (d <= p * 2)
                    {
                        re.PositionType = 213;
                    }
                    else
                    {
                        re.PositionType = 213;
                    }
                }
                else if (h <= q * 2)
                {
                    // Between q and 2q only the near-zero test on d decides between 217 and 218.
                    if (d <= ductWidth / 2 * 0.05)
                    {
                        re.PositionType = 217;
                    }
                    else
                    {
                        re.PositionType = 218;
                    }
                }
                else
                {
                    if (d <= ductWidth / 2 * 0.05)
                    {
                        re.PositionType = 219;
                    }
                    // Above 2q the result splits into 214, 215 and 216 at p and 2p.
                    if (d - p < 0.00984251968503937)
                    {
                        re.PositionType = 214;
                    }
                    else if (d <= p * 2)
                    {
                        re.PositionType = 215;
                    }
                    else
                    {
                        re.PositionType = 216;
                    }
                }
            }
            // A terminal that is neither along the duct axis nor at a right angle to it reaches
            // this point without PositionType being set here, although the terminal duct has
            // already been created.
            return re;
        }

        /// <summary>
        /// 连接连接件和管段
        /// </summary>
        /// <param name="gConnector">连接件</param>
        /// <param name="gDuct">风管</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ConnectDuctToNearConnector(Connector gConnector, Duct gDuct)
        {
            // Picks the end of gDuct nearest the connector's origin and connects it, so the duct
            // must already end at or near that point.
            HYPiping<Duct> gFirstPoint = new HYPiping<Duct>(gDuct);
            var c = gFirstPoint.GetNearConnectorToPoint(gConnector.Origin);
            c.ConnectTo(gConnector);
        }

        /// <summary>
        /// 创建管段
        /// </summary>
        /// <param localName="duct">原风管(旧的管段)</param>
        /// <param localName="conn">依附点（添加的风口）</param>
        /// <param localName="dealingDuct">新的风管（新的或符合要求的管段）</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Connector CreatTerminalDuct(Duct duct, Connector conn, ref Duct createdDuct)
        {
            Document doc = duct.Document;
            HYPiping<Duct> mep = new HYPiping<Duct>(duct);
            // For round connectors both index 0 and index 1 give the diameter, through
            // GetConnWidthOrHeight.
            double ductWidth = mep.GetDuctWidthOrHeight(0);
            double ductHeight = mep.GetDuctWidthOrHeight(1);
            double portWidth = GetConnWidthOrHeight(0, conn);
            double portHeight = GetConnWidthOrHeight(1, conn);
            #region 新建风口风管
            // The port's width and height are swapped when its long side does not match the duct's
            // long side, so both rectangles are compared in the same orientation. Square or
            // equal-sided shapes are left as read.
            if (ductWidth > ductHeight && portWidth < portHeight)
            {
                portWidth = GetConnWidthOrHeight(1, conn);
                portHeight = GetConnWidthOrHeight(0, conn);
            }
            if (ductWidth < ductHeight && portWidth > portHeight)
            {
                portWidth = GetConnWidthOrHeight(1, conn);
                portHeight = GetConnWidthOrHeight(0, conn);
            }
            // leNg1 and leNg2 are the longer sides of the duct and the port, and their sum scaled
            // by 0.85 sets how far the new duct reaches from the port. Example: a duct 1.0 by 0.5
            // and a port 0.6 by 0.6 give (1.0 + 0.6) * 0.85 = 1.36.
            double leNg1 = ductWidth > ductHeight ? ductWidth : ductHeight;
            double leNg2 = portWidth > portHeight ? portWidth : portHeight;
            double arEa1 = 0;
            double arEa2 = 0;
            // Areas use pi * w * h / 4 for round shapes and w * h for rectangles.
            if (mep.Shape == ConnectorSharp.Round)
            {
                arEa1 = Math.PI * ductWidth * ductHeight / 4;
            }
            else
            {
                arEa1 = ductWidth * ductHeight;
            }
            if (conn.Shape == ConnectorSharp.Round)
            {
                arEa2 = Math.PI * portWidth * portHeight / 4;
            }
            else
            {
                arEa2 = portWidth * portHeight;
            }


            var port_xyz = conn.Origin;
            // xyz_el lies along the port's facing direction, so the new duct runs straight out
            // from the terminal face.
            var xyz_el = conn.Origin + conn.CoordinateSystem.BasisZ * (leNg1 + leNg2) * 0.85;
            var newDuct = BradaDor.NewDuct(duct, xyz_el, conn.Origin);
            // When the original duct's area is not larger than the port's, the new duct copies the
            // size of the original duct's start connector; otherwise it takes the port's size.
            if (arEa1 <= arEa2)
            {
                CopySizeFromConnector(newDuct, mep.StartConnector.Connector);
            }
            else
            {
                ApplyConnectorSize(conn, newDuct, false);
            }
            // Regenerating updates the resized duct's connectors before the port is connected and
            // the duct is moved.
            doc.Regenerate();
            ConnectDuctToNearConnector(conn, newDuct);
            new HYRotateFamilyInstance().MovePiping(newDuct);
          // port_xyz was captured before any change; GetDistanceConnector picks the returned
          // connector relative to that point, and CheckRelatePosition stores it as the result's
          // Connector.
          var retCon=  new HYPiping<Duct>(newDuct).GetDistanceConnector(port_xyz);
            createdDuct = newDuct;
            // The system type's element id is copied, so the new branch uses the same duct system
            // type as the duct it came from.
            var systemParam = duct.GetParameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);
            createdDuct.GetParameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM).Set(systemParam.AsElementId());
            return retCon;
            #endregion
        }

        /// <summary>
        /// 获取构件的宽度
        /// </summary>
        /// <param localName="FamilyShape">风管的形状</param>
        /// <param localName="conn">风管的连接件信息</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetConnWidthOrHeight(int connShape, Connector conn)
        {
            // Returns -1 for shapes other than round and rectangular. For round connectors the
            // diameter is returned whatever connShape is; for rectangles 0 selects Width and any
            // other value selects Height.
            double result = -1;
            if (conn.Shape == ConnectorSharp.Round)
            {
                result = conn.Radius * 2;
            }
            if (conn.Shape == ConnectorSharp.Rect)
            {
                if (connShape == 0)
                {
                    result = conn.Width;
                }
                else
                {
                    result = conn.Height;
                }
            }
            return result;
        }

        /// <summary>
        /// 计算宽高
        /// </summary>
        /// <param localName="width"></param>
        /// <param localName="height"></param>
        /// <param localName="duct"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckAndChangDuctWH(double width, double height, Duct duct)
        {
            // Only rectangular ducts are changed. width is divided by 304.8, the
            // millimetres-per-foot factor, and compared with the feet values the parameters hold.
            double ductWidth = -1;
            double ductHeight = -1;
            HYPiping<Duct> mep = new HYPiping<Duct>(duct);
            if (mep.Shape == ConnectorSharp.Rect)
            {
                ductWidth = duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                ductHeight = duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble();

                // If the requested width does not match the current width parameter, the two
                // values are read back swapped, so the Set calls below exchange width and height.
                // Example: a duct 0.5 wide and 1.0 high with width 304.8 (1.0 foot) reads back as
                // width 1.0 and height 0.5.
                if (Math.Abs(width / 304.8 - ductWidth) > 0.00001)
                {
                    ductHeight = duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                    ductWidth = duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble();
                }
                // The parameters are written only when GetDuctWidthOrHeight(0) still differs from
                // the requested width.
                if (Math.Abs(mep.GetDuctWidthOrHeight(0) - width / 304.8) > 0.0001)
                {
                    duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).Set(ductWidth);
                    duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).Set(ductHeight);
                }
            }
        }

        /// <summary>
        /// 风管连接风口
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="airTerminal"></param>
        /// <param name="connMSG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DuctConnectTerminalByElbow(Duct duct, FamilyInstance airTerminal, ref string connMSG, int alignType, XYZ globalPoint)
        {
            bool success = false;
            try
            {
                Document doc = duct.Document;
                Connector port = GetValidConnector(airTerminal);
                HYPiping<Duct> mep = new HYPiping<Duct>(duct);
                // The port must face at right angles to the duct's end direction, within one
                // degree (pi/180); otherwise the method stops with a message and false before
                // anything is created.
                double port_duct = port.CoordinateSystem.BasisZ.AngleTo(mep.EndConnector.Direction);
                if (Math.Abs(Math.PI / 2 - port_duct) > Math.PI / 180)
                {
                    connMSG = "请检查风口的方向和风管的方向";
                    return success;
                }
                // pts holds the port origin and an offset point from GetConnectorOffsetPoint;
                // together they define the terminal's line for the closest-point calculation.
                IList<XYZ> pts = new List<XYZ>();
                pts.Add(port.Origin);
                pts.Add(GetConnectorOffsetPoint(port));

                XYZ line1p1 = mep.StartConnector.Origin;
                XYZ line1p2 = mep.EndConnector.Origin;

                // linep1 lies on the port's offset line and linep2 on the duct axis. Each is that
                // line's closest point to the other line. Null means the closest points could not
                // be computed.
                XYZ linep1 = BradaDor.GetDLineP(line1p1, line1p2, pts[0], pts[1]);
                XYZ linep2 = BradaDor.GetDLineP(pts[0], pts[1], line1p1, line1p2);
                // A null from either call ends the method with a message, before any duct is
                // created.
                if (linep1 == null || linep2 == null)
                {
                    connMSG = "请检查风口的上下左右方向是否正确";
                    return success;
                }
                // When the two closest points coincide within 0.0001, the port line meets the duct
                // axis, so one duct from the meeting point to the port and one elbow are enough.
                if (linep2.IsAlmostEqualTo(linep1, 0.0001))
                {
                    // The new duct is created from mep.Piping, which starts it from the original
                    // duct, and then takes the port's size.
                    Duct new_duct = BradaDor.NewDuct(mep.Piping, linep2, port.Origin);
                    ApplyConnectorSize(port, new_duct, false);
                    doc.Regenerate();
                    HYPiping<Duct> newMep = new HYPiping<Duct>(new_duct);
                    // When the original duct is not along the Y axis, the new duct is rotated by
                    // pi/2 minus the duct's angle to X; for example, a duct at 0 radians gives a
                    // quarter turn.
                    if (!mep.IsYAxis())
                    {
                        double duct_axis = mep.GetXAxisAngle();
                        newMep.Rotate(Math.PI / 2 - duct_axis);
                    }
                    Connector gMidductConn = newMep.GetCloseConnector(port.Origin, false);
                    //判断风口的朝向是否和插入的标准风管的进风方向正确，否则进行风管的旋转
                    if (!AreYAxesAligned(port, gMidductConn))
                    {
                        // If the port and the new duct's near end still disagree about their Y
                        // axes, a further quarter turn is applied before they are connected.
                        newMep.Rotate(Math.PI / 2);
                    }
                    gMidductConn.ConnectTo(port);
                    // Both connectors are looked up near the meeting point. An original duct end
                    // that is already connected ends the method, since the elbow needs a free end.
                    Connector gNewductConn = mep.GetCloseConnector(linep2, false);
                    Connector gNewductConn1 = newMep.GetCloseConnector(linep2, false);
                    if (gNewductConn == null || gNewductConn.IsConnected == true)
                    {
                        connMSG = "可以用于连接的端口已经被占用，请检查连接风管是否存在三通和四通";
                        return success;
                    }
                    if (gNewductConn1 == null) { connMSG = "新创建的风管无可用连接件"; return success; }
                    doc.Create.NewElbowFitting(gNewductConn, gNewductConn1);
                }
                else
                {
                    // Otherwise the two lines pass each other at a gap ds, and two ducts are
                    // built: first_duct from linep1 to the port, and end_duct bridging linep1 to
                    // linep2.
                    double ds = linep2.DistanceTo(linep1);
                    // The gap must be at least twice GetWeightOrDiameter of the original duct.
                    // Example: a duct 0.8 wide needs ds of 1.6 or more, so ds = 1.2 is refused.
                    if ((mep.GetWeightOrDiameter() * 2) > ds)
                    {
                        connMSG = "管段的长度需要大于管段的一半宽";
                        return success;
                    }
                    Duct first_duct = BradaDor.NewDuct(mep.Piping, linep1, port.Origin);
                    doc.Regenerate();
                    ApplyConnectorSize(port, first_duct, false);
                    Duct end_duct = BradaDor.NewDuct(mep.Piping, linep1, linep2);
                    ApplyConnectorSize(port, end_duct, false);
                    doc.Regenerate();
                    // AlignDuctHeight adjusts end_duct against the original duct by alignType
                    // before any rotation is made.
                    AlignDuctHeight(mep.Piping, end_duct, alignType);
                    //新建的垂直矩形风管转换
                    HYPiping<Duct> newMep1 = new HYPiping<Duct>(first_duct);
                    HYPiping<Duct> newMep2 = new HYPiping<Duct>(end_duct);
                    // A rectangular end_duct lying along X is turned with Rotate90.
                    if (newMep2.IsXAxis() && newMep2.IsRect())
                    {
                        newMep2.Rotate90();
                    }
                    // first_duct is turned by pi minus the duct's X angle here, not the pi/2 minus
                    // that angle used in the single-duct case.
                    if (!mep.IsYAxis())
                    {
                        double duct_axis = mep.GetXAxisAngle();
                        newMep1.Rotate(Math.PI - duct_axis);
                    }
                    Connector gMidductConn = newMep1.GetCloseConnector(port.Origin, false);
                    //判断风口的朝向是否和插入的标准风管的进风方向正确，否则进行风管的旋转
                    if (!AreYAxesAligned(port, gMidductConn))
                    {
                        newMep1.Rotate(Math.PI / 2);
                    }
                    gMidductConn.ConnectTo(port);
                    //新创建的水平的管段连接新创建的垂直管段
                    JoinPipingsWithElbow(newMep1, newMep2, linep1, doc);
                    #region 程序判断条件
                    // This block sets FlagNest on the original duct. It projects linep2 and
                    // globalPoint onto the unbound duct axis and, when linep2's projection lies
                    // within the segment, compares their distances from the chosen end.
                    var curve = mep.GetLocationCurve() as Line;
                    if (curve != null)
                    {
                        // The length and end points are read while the line is still bound; after
                        // MakeUnbound the projections are made against the infinite line.
                        var len = curve.Length;
                        var p1 = curve.GetEndPoint(0);
                        var p2 = curve.GetEndPoint(1);
                        curve.MakeUnbound();
                        var cloPoint = curve.Project(linep2).XYZPoint;
                        var gPoint = curve.Project(globalPoint).XYZPoint;
                        // Both end distances being below len means the projection falls strictly
                        // inside the segment.
                        if ((NorvaDor.Geometry.LessThan(cloPoint.DistanceTo(p1), len) && NorvaDor.Geometry.LessThan(cloPoint.DistanceTo(p2), len)))
                        {
                            var p = p1;
                            // p is the end nearer the projection: p2 when the projection is within
                            // half the length of p2, otherwise p1.
                            if (NorvaDor.Geometry.LessThan(cloPoint.DistanceTo(p2), len / 2))
                            {
                                p = p2;
                            }
                            // FlagNest is cleared when linep2's projection is not closer to p than
                            // globalPoint's projection. Example: 2.0 from p against 1.5 clears it.
                            if (!NorvaDor.Geometry.LessThan(cloPoint.DistanceTo(p), gPoint.DistanceTo(p)))
                            {
                                mep.FlagNest = false;
                            }
                        }
                    }
                    #endregion
                    // Finally the original duct joins end_duct at linep2 with a second elbow,
                    // after the flag has been decided.
                    JoinPipingsWithElbow(mep, newMep2, linep2, doc);
                }
                success = true;
            }
            catch (Exception ex)
            {
                // Any exception, including those thrown by JoinPipingsWithElbow, becomes a false
                // return here, with connMSG left unchanged.
                var s = ex.Message;
                success = false;
            }
            return success;


        }
        /// <summary>
        /// 连接风管和管段
        /// </summary>
        /// <param name="f"></param>
        /// <param name="s"></param>
        /// <param name="xyz"></param>
        /// <param name="doc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void JoinPipingsWithElbow(HYPiping<Duct> f, HYPiping<Duct> s, XYZ xyz, Document doc)
        {
            string err = string.Empty;
            // The elbow symbol comes from the first elbow rule in f's duct type routing
            // preferences. When that id does not resolve to a FamilySymbol, the code falls back
            // first to a matching family already in the document and then to one loaded by
            // ConnectDuctManage.
            FamilySymbol myFamilySymbol = doc.GetElementById(f.Piping.DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) as FamilySymbol;
            if (myFamilySymbol == null)
            {
                if (!FindElbowFamilySymbol(doc, out myFamilySymbol))
                {
                    SubTransaction subTrans = null;
                    try
                    {
                        // The load runs in a SubTransaction so a failed load can be rolled back
                        // without ending the caller's transaction.
                        subTrans = new SubTransaction(doc);
                        subTrans.Start();
                        ConnectDuctManage gm = new ConnectDuctManage();
                        //加载默认的族,如果加载不出来则加载失败
                        myFamilySymbol = gm.GetFamilySymbol("圆形 弯头_圆形_三折弯_咚咚连接插件", doc, ref err);
                        if (myFamilySymbol == null)
                        {
                            throw new Exception("无法加载插件，请检查程序是否完整。");
                        }
                        // The loaded symbol is activated and the document regenerated before the
                        // sub-transaction commits.
                        UnifiedModified.ActivateFamilySymbol(myFamilySymbol);
                        doc.Regenerate();
                        subTrans.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (subTrans.GetStatus() != TransactionStatus.Committed)
                        {
                            if (subTrans.GetStatus() == TransactionStatus.Started)
                            {
                                subTrans.RollBack();
                            }
                        }
                        // The exception is passed on after any rollback, so the caller's catch
                        // turns it into a false result.
                        throw ex;
                    }
                }
                //在没有连接弯头风管类型的时候更换首曲头类型就会有问题
                if (!f.ChangeFirstElbow(myFamilySymbol))
                {
                    // ChangeFirstElbow is applied only when f's type had no resolvable elbow rule,
                    // and a false return becomes an exception naming the family.
                    throw new Exception("信息表中缺少" + myFamilySymbol.FamilyName + "的子类型");
                }

            }
            // s falls back to f's symbol. When f's own rule resolved, that is the rule's symbol;
            // otherwise it is the fallback found or loaded above.
            FamilySymbol myFamilySymbol1 = doc.GetElementById(s.Piping.DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) as FamilySymbol;
            if (myFamilySymbol1 == null)
            {
                myFamilySymbol1 = myFamilySymbol;
                //在没有连接弯头风管类型的时候更换首曲头类型就会有问题
                if (!s.ChangeFirstElbow(myFamilySymbol1))
                {
                    throw new Exception("信息表中缺少" + myFamilySymbol.FamilyName + "的子类型");
                }
            }
            // A transition is set on both ducts when their widths or heights differ by more than
            // 0.0001. It uses f's first transition rule or, failing that, a loaded fallback
            // family.
            if (Math.Abs(f.GetWeightOrDiameter() - s.GetWeightOrDiameter()) > 0.0001 || Math.Abs(f.GetHeightOrDiameter() - s.GetHeightOrDiameter()) > 0.0001)
            {
                FamilySymbol easySymbols = doc.GetElementById(f.Piping.DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol;
                if (easySymbols == null)
                {
                    ConnectDuctManage gm = new ConnectDuctManage();
                    //加载默认的族,如果加载不出来则加载失败
                    easySymbols = gm.GetFamilySymbol("圆形变矩形渐变", doc, ref err);
                    if (easySymbols == null)
                    {
                        throw new Exception("无法连接不同规格的风管");
                    }
                }
                f.ChangeFirstTransition(easySymbols);
                s.ChangeFirstTransition(easySymbols);
            }
            // The elbow joins the ends of f and s nearest xyz, and regenerating places the fitting
            // before the caller continues.
            Connector gMidConn = f.GetNearConnectorToPoint(xyz);
            Connector gSecConn = s.GetNearConnectorToPoint(xyz);
            doc.Create.NewElbowFitting(gMidConn, gSecConn);
            doc.Regenerate();
        }

        /// <summary>
        /// 弯头的临时路径
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="myFamilySymbol"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool FindElbowFamilySymbol(Document doc, out FamilySymbol myFamilySymbol)
        {
            // Scans duct fitting symbols and stops at the first whose family name contains the
            // fallback elbow family name; when none matches it returns false and a null symbol.
            FilteredElementCollector fc = new FilteredElementCollector(doc);
            fc = fc.OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_DuctFitting);
            myFamilySymbol = null;
            FamilySymbol mySymbol = null;
            bool found = false;
            foreach (Element e in fc)
            {
                mySymbol = e as FamilySymbol;
                //为了预防其他用圆形90.度弯头
                if (mySymbol != null && mySymbol.Family.Name.Contains("圆形 弯头_圆形_三折弯_咚咚连接插件"))
                {
                    myFamilySymbol = mySymbol;
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// /风管连接风口
        /// </summary>
        /// <param name="duct">风管</param>
        /// <param name="airTerminal">风口</param>
        /// <param name="connMSG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DuctConnectTerminalByElbow(Duct duct, FamilyInstance airTerminal, ref string connMSG)
        {
            bool success = false;
            try
            {
                Document doc = duct.Document;
                Connector port = GetValidConnector(airTerminal);
                HYPiping<Duct> mep = new HYPiping<Duct>(duct);
                double port_duct = port.CoordinateSystem.BasisZ.AngleTo(mep.EndConnector.Direction);
                if (Math.Abs(Math.PI / 2 - port_duct) > Math.PI / 180)
                {
                    connMSG = "请检查风口的方向和风管的方向";
                    return success;
                }
                IList<XYZ> pts = new List<XYZ>();
                pts.Add(port.Origin);
                pts.Add(GetConnectorOffsetPoint(port));

                XYZ line1p1 = mep.StartConnector.Origin;
                XYZ line1p2 = mep.EndConnector.Origin;

                // The arguments are given in the reverse order from the five-argument overload, so
                // here linep1 comes from the call that passes the port points first.
                XYZ linep1 = BradaDor.GetDLineP(pts[0], pts[1], line1p1, line1p2);
                XYZ linep2 = BradaDor.GetDLineP(line1p1, line1p2, pts[0], pts[1]);
                if (linep1 == null || linep2 == null)
                {
                    connMSG = "请检查风口的上下左右方向是否正确";
                    return success;
                }
                // This overload requires the port line and the duct axis to meet within
                // 0.00984251968503937; otherwise it stops with a message instead of adding a
                // bridging duct.
                if (linep1.DistanceTo(linep2) > 0.00984251968503937)
                {
                    connMSG = "风口或风管的方向不对齐";
                    return success;
                }
                // projV points from the port to the meeting point, and the port must face that way
                // within 0.001, so a terminal facing away from the duct is refused.
                XYZ projV = linep2.Subtract(pts[0]).Normalize();
                if (!port.CoordinateSystem.BasisZ.IsAlmostEqualTo(projV, 0.001))
                {
                    connMSG = "风口和可连接的风管关系不对齐";
                    return success;
                }
                // One duct from the meeting point to the port is sized from the port and turned by
                // the same pi/2 minus X-angle rule as the other overload.
                Duct new_duct = BradaDor.NewDuct(mep.Piping, linep1, port.Origin);
                ApplyConnectorSize(port, new_duct, false);
                doc.Regenerate();
                HYPiping<Duct> newMep = new HYPiping<Duct>(new_duct);
                if (!mep.IsYAxis())
                {
                    double duct_axis = mep.GetXAxisAngle();
                    newMep.Rotate(Math.PI / 2 - duct_axis);
                }
                Connector gNewductConn = mep.GetCloseConnector(linep1, false);
                Connector gNewductConn1 = newMep.GetCloseConnector(linep1, false);
                if (gNewductConn == null || gNewductConn.IsConnected == true)
                {
                    connMSG = "可以用于连接的端口已经被占用，请检查连接风管是否存在三通和四通";
                    return success;
                }
                if (gNewductConn1 == null) { connMSG = "新创建的风管无可用连接件"; return success; }
                // Only the elbow between the original duct's free end and the new duct is created
                // here.
                doc.Create.NewElbowFitting(gNewductConn, gNewductConn1);

                success = true;
            }
            catch (Exception)
            {
                // Any exception produces false with connMSG left unchanged.
                success = false;
                return success;
            }
            return success;
        }
    }
}
