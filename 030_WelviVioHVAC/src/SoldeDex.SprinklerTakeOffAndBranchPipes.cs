/*
 * Connects sprinkler heads and neighbouring branch pipes to a main pipe in a Revit model by
 * creating pipes and fittings. For a sprinkler, a drop pipe is sized from the head's connector and
 * joined to the main pipe with a takeoff. The drop runs straight when the head's outgoing line
 * crosses the main line, and otherwise runs as two pipes with an elbow. For branch pipes, the
 * candidates are sorted and grouped, each group is joined through GetNextPipe, and existing elbows
 * or tees on a branch are rebuilt first. The tee-alignment helper turns a tee with repeated
 * rotations until its connectors match the pipe ends, then extends both pipes onto it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System.Windows;
using System.Windows.Forms;
using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    // <summary>
    // 管道连接类
    // </summary> 
    public partial class SoldeDex
    {
        /// <summary>
        /// 管正接三通
        /// </summary>
        /// <param name="tee">连接三通</param>
        /// <param name="mainPipe">待连接主管道</param>
        /// <param name="branchPipe">待连接支管</param>
        /// <param name="point">连接点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AlignTeeBranches(FamilyInstance tee, HYPiping<Pipe> mainPipe, HYPiping<Pipe> branchPipe, XYZ point)
        {
            //得到主连接口
            Connector Mliando = new ConnectHelper().GetTeeMainConnector(tee);

            //得到支连接口
            Connector Zliando = null;
            // Picks the tee connector whose origin differs from the main connector's origin and
            // whose direction is not opposite to it, so the run end is skipped.
            ConnectorSetIterator ConnectorIterator = tee.MEPModel.ConnectorManager.Connectors.ForwardIterator();
            // When more than one connector qualifies, the last one iterated wins, because every
            // match overwrites Zliando.
            while (ConnectorIterator.MoveNext())
            {
                Connector conn = ConnectorIterator.Current as Connector;
                if (!conn.Origin.IsAlmostEqualTo(Mliando.Origin) && !conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-Mliando.CoordinateSystem.BasisZ))
                {
                    Zliando = conn;
                }
            }

            //调整主管
            Connector mainEndConn = mainPipe.GetAppropriateConnector(point);//离点最近的端口
            Connector mainOtherEndConn = branchPipe.GetAppropriateConnector(point);//另一端口
            // This end is taken from branchPipe, not mainPipe, and it is the connector the
            // rotation loop below tries to line Zliando up with.
            Connector mainDistCloseConn = branchPipe.GetDistanceConnector(point);//离连接点最近的端口
            HYRotateFamilyInstance rotateBy0 = new HYRotateFamilyInstance();
            double angle = 0;
            // The axis is perpendicular to both the pipe end direction and the reversed main
            // connector direction, so turning about it makes the tee's main connector face back
            // into the pipe end.
            XYZ rotateAxis = mainEndConn.CoordinateSystem.BasisZ.CrossProduct(-Mliando.CoordinateSystem.BasisZ).Normalize();
            // GetTwoVectorAngle is converted from radians to degrees and subtracted from 360, so
            // the turn goes the other way round; e.g. π/2 gives 90, and the tee turns 270.
            angle = 360 - BradaDor.GetTwoVectorAngle(mainEndConn.CoordinateSystem.BasisZ, -Mliando.CoordinateSystem.BasisZ, rotateAxis) * 180 / Math.PI;//度
            // Parallel or opposite directions give a cross product with no length, so the vertical
            // Z axis is used instead.
            if (rotateAxis.IsAlmostEqualTo(new XYZ(0, 0, 0)))
            {
                rotateAxis = new XYZ(0, 0, 1);
            }
            rotateBy0.RotateElem(tee, point, rotateAxis, angle);//旋转
            // This is the main pipe's run direction from end to start; spinning the tee about it
            // swings the branch while the main connector stays on the pipe axis.
            XYZ pipeDir = (mainPipe.StartConnector.Origin - mainPipe.EndConnector.Origin).Normalize();
            // This axis is computed before the loop and recomputed on each pass after the turn.
            XYZ rotateAx = mainDistCloseConn.CoordinateSystem.BasisZ.CrossProduct(Zliando.CoordinateSystem.BasisZ).Normalize();
            int rotateCount = 0;
            // At most three corrective turns are made; if the connectors still differ after three,
            // the pipes are extended anyway.
            while (!AreConnectorsAligned2(mainDistCloseConn, Zliando) && rotateCount < 3)
            {
                rotateAx = mainDistCloseConn.CoordinateSystem.BasisZ.CrossProduct(Zliando.CoordinateSystem.BasisZ).Normalize();
                // The angle here is measured about pipeDir, the same axis the tee is turned about,
                // not about rotateAx.
                angle = 360 - BradaDor.GetTwoVectorAngle(mainDistCloseConn.CoordinateSystem.BasisZ, Zliando.CoordinateSystem.BasisZ, pipeDir) * 180 / Math.PI;//度
                // The loop only runs while the directions differ, so a zero cross product here
                // means they point opposite ways, and a half turn flips the branch.
                if (rotateAx.IsAlmostEqualTo(new XYZ(0, 0, 0)))
                {
                    angle = 180;
                }
                rotateBy0.RotateElem(tee, point, pipeDir, angle);//旋转
                rotateCount++;
            }
            //延伸三通
            mainPipe.Extend(Mliando);
            branchPipe.Extend(Zliando);
        }

        /// <summary>
        /// 判断两个口线管道端口是否完全一样
        /// </summary>
        /// <param name="conn1">端口1</param>
        /// <param name="conn2">端口2</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AreConnectorsAligned2(Connector conn1, Connector conn2)
        {
            bool yesOrNo = true;
            // A null connector on either side counts as not aligned.
            if (conn1 == null || conn2 == null)
            {
                return false;
            }
            // AngleTo gives radians in the range 0 to π.
            double angle = conn1.CoordinateSystem.BasisZ.AngleTo(conn2.CoordinateSystem.BasisZ);
            // Both tests must pass for true: the tolerance match and an angle of at most 0.001 rad
            // (about 0.057°); opposite directions give π and return false.
            if (!conn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(conn2.CoordinateSystem.BasisZ) || angle > 0.001)
            {
                yesOrNo = false;
            }
            return yesOrNo;
        }

        /// <summary>
        /// 给管道设置参数
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="pipe"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyConnectorSizeToPipe(Connector conn, Pipe pipe)
        {
            // Rectangular connectors pass their height and width to the pipe, and round ones pass
            // their diameter; any other shape leaves the pipe unchanged.
            if (conn.Shape == ConnectorSharp.Rect)
            {
                double apAH = conn.Height;
                double bpBH = conn.Width;
                Parameter SSOType;
                SSOType = conn.Owner.GetParameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                if (SSOType != null)
                {
                    ElementId tyID = SSOType.AsElementId();
                }
                else
                {
                    // The instance schedule-level parameter is read when the owner has no family
                    // level parameter.
                    SSOType = conn.Owner.GetParameter(BuiltInParameter.INSTANCE_SCHEDULE_ONLY_LEVEL_PARAM);

                    ElementId tyID = SSOType.AsElementId();
                }
                // Height and width are set in the connector's own internal units, with no
                // conversion.
                pipe.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).Set(apAH);
                pipe.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).Set(bpBH);
                Parameter bHOff = pipe.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM);
            }
            else if (conn.Shape == ConnectorSharp.Round)
            {
                double r = conn.Radius;
                Parameter SSOType;
                SSOType = conn.Owner.GetParameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                if (SSOType != null)
                {
                    ElementId tyID = SSOType.AsElementId();
                }
                else
                {
                    SSOType = conn.Owner.GetParameter(BuiltInParameter.INSTANCE_SCHEDULE_ONLY_LEVEL_PARAM);
                    ElementId tyID = SSOType.AsElementId();
                }
                // The radius is doubled to give the diameter; e.g. radius 0.05 ft sets 0.1 ft.
                pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(r * 2);
                Parameter bHOff = pipe.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM);
            }
        }

        /// <summary>
        /// There are 304.8 mm in a foot: 304.8 gives 1.0, and 100 mm gives about 0.328 ft.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double MillimetersToFeet(double mm)
        {
            return mm / 304.8;
        }

        /// <summary>
        /// 水喷淋与主管连接
        /// </summary>
        /// <param name="pipe">主管</param>
        /// <param name="sprinklers">末端</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PipeConnectHSprinklersTakeOff(Pipe pipe, FamilyInstance sprinklers)
        {
            bool isConnected = false;
            try
            {
                Document doc = pipe.Document;
                // Only the sprinkler's first connector is used as the attachment point.
                Connector conn = GetFirstConnector(sprinklers);
                IList<XYZ> sln = new List<XYZ>();
                sln.Add(conn.Origin);
                // Together with the connector origin, this second point defines the line along
                // which the drop leaves the head.
                sln.Add(GetConnectorOffsetPoint(conn));
                HYPiping<Pipe> pipping = new HYPiping<Pipe>(pipe);
                Curve sprout = Line.CreateBound(sln[0], sln[1]);
                Curve mailPipe = Line.CreateBound(pipping.StartConnector.Origin, pipping.EndConnector.Origin);
                // Both lines are made unbounded so a crossing is found even beyond the main pipe's
                // ends or past the offset point.
                sprout.MakeUnbound();
                mailPipe.MakeUnbound();
                // A null result means the lines do not meet, which sends the connection down the
                // elbow route below.
                XYZ point = GetCurveIntersection(sprout, mailPipe);
                if (point != null)
                {
                    //获取一根支管状连接管道
                    Pipe connPipe = BradaDor.NewPipe(pipe, point, conn.Origin);
                    ApplyConnectorSizeToPipe(conn, connPipe);
                    //上下喷头类型接管方式
                    BradaDor.ConnectTwoElement(conn, connPipe);
                    
                    // Regenerating first makes the new pipe's connectors and its joint with the
                    // head current before the takeoff is placed.
                    doc.Regenerate();
                    //唯一一根支管状连接管道连接主管TakeOff
                    HYPiping<Pipe> pipe1 = new HYPiping<Pipe>(connPipe);
                    // The drop's connector nearest the crossing is its free end, and that end is
                    // attached to the main pipe.
                    doc.Create.NewTakeoffFitting(pipe1.GetAppropriateConnector(point), pipping.Piping);
                    isConnected = true;
                }
                else
                {
                    //当水喷淋距离主管无交点时，做直角弯连接主管TakeOff
                    int indexOfUp = 1;
                    // The code below uses [0] as the end on the main pipe, where the takeoff goes,
                    // and [1] as the corner where the elbow goes; fewer than two points creates
                    // nothing and returns false.
                    IList<XYZ> dpSpoint = FindIntersectionPoints(sln[0], sln[1], pipping, ref indexOfUp);

                    if (dpSpoint != null && dpSpoint.Count > 1)
                    {
                        //水喷淋到中间虚拟点管段
                        Pipe pipeST = BradaDor.NewPipe(pipe, dpSpoint[1], conn.Origin);
                        ApplyConnectorSizeToPipe(conn, pipeST);
                        //上下喷头类型接管方式
                        BradaDor.ConnectTwoElement(conn, pipeST);
                        //中间虚拟点到主管的管道，TakeOff到主管
                        Pipe pipeST1 = BradaDor.NewPipe(pipping.Piping, dpSpoint[0], dpSpoint[1]);
                        ApplyConnectorSizeToPipe(conn, pipeST1);
                        doc.Regenerate();
                        //两段管道之间用弯头连接，再TakeOff到主管
                        HYPiping<Pipe> pSH = new HYPiping<Pipe>(pipeST);
                        HYPiping<Pipe> vPpipping = new HYPiping<Pipe>(pipeST1);
                        // The elbow joins the head-side pipe and the main-side pipe at their
                        // shared corner point, dpSpoint[1].
                        doc.Create.NewElbowFitting(pSH.GetAppropriateConnector(dpSpoint[1]), vPpipping.GetAppropriateConnector(dpSpoint[1]));
                        doc.Create.NewTakeoffFitting(vPpipping.GetAppropriateConnector(dpSpoint[0]), pipping.Piping);
                        isConnected = true;
                    }
                }
                return isConnected;
            }
            catch (Exception)
            {
                // Any exception from the geometry or fitting calls is reported as false.
                isConnected = false;
                return isConnected;
            }
        }

        /// <summary>
        /// 水喷淋末端与主管连接TakeOff
        /// </summary>
        /// <param name="pipe">待连接主管</param>
        /// <param name="sprinklers">待连接喷淋</param>
        /// <param name="connectBatch">返回连接生成的管段供批量连接喷淋使用</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pipe PipeConnectHSprinklersTakeOff(Pipe pipe, FamilyInstance sprinklers, bool connectBatch)
        {
            // Routing matches the bool overload, but this one returns the pipe that meets the main
            // pipe at the takeoff, so batch callers can reuse it.
            Pipe nPipe = null;
            try
            {
                Document doc = pipe.Document;
                Connector conn = GetFirstConnector(sprinklers);
                IList<XYZ> sln = new List<XYZ>();
                sln.Add(conn.Origin);
                sln.Add(GetConnectorOffsetPoint(conn));
                HYPiping<Pipe> pipping = new HYPiping<Pipe>(pipe);
                Curve sprout = Line.CreateBound(sln[0], sln[1]);
                Curve mailPipe = Line.CreateBound(pipping.StartConnector.Origin, pipping.EndConnector.Origin);
                sprout.MakeUnbound();
                mailPipe.MakeUnbound();
                XYZ point = GetCurveIntersection(sprout, mailPipe);

                if (point != null)
                {
                    //获取一根支管状连接管道
                    Pipe connPipe = BradaDor.NewPipe(pipe, point, conn.Origin);
                    ApplyConnectorSizeToPipe(conn, connPipe);
                    //上下喷头类型接管方式
                    BradaDor.ConnectTwoElement(conn, connPipe);
                    doc.Regenerate();
                    //唯一一根支管状连接管道连接主管TakeOff
                    HYPiping<Pipe> pipe1 = new HYPiping<Pipe>(connPipe);
                    doc.Create.NewTakeoffFitting(pipe1.GetAppropriateConnector(point), pipping.Piping);
                    // In the straight case, the returned pipe is the single drop.
                    nPipe = pipe1.Piping;
                }
                else
                {
                    //当水喷淋距离主管无交点时，做直角弯连接主管TakeOff
                    int indexOfUp = 1;
                    IList<XYZ> dpSpoint = FindIntersectionPoints(sln[0], sln[1], pipping, ref indexOfUp);

                    if (dpSpoint != null && dpSpoint.Count > 1)
                    {
                        //水喷淋到中间虚拟点管段
                        Pipe pipeST = BradaDor.NewPipe(pipe, dpSpoint[1], conn.Origin);
                        ApplyConnectorSizeToPipe(conn, pipeST);
                        //上下喷头类型接管方式
                        BradaDor.ConnectTwoElement(conn, pipeST);
                        //中间虚拟点到主管的管道，TakeOff到主管
                        Pipe pipeST1 = BradaDor.NewPipe(pipping.Piping, dpSpoint[0], dpSpoint[1]);
                        ApplyConnectorSizeToPipe(conn, pipeST1);
                        doc.Regenerate();
                        //两段管道之间用弯头连接，再TakeOff到主管
                        HYPiping<Pipe> pSH = new HYPiping<Pipe>(pipeST);
                        HYPiping<Pipe> vPpipping = new HYPiping<Pipe>(pipeST1);
                        doc.Create.NewElbowFitting(pSH.GetAppropriateConnector(dpSpoint[1]), vPpipping.GetAppropriateConnector(dpSpoint[1]));
                        doc.Create.NewTakeoffFitting(vPpipping.GetAppropriateConnector(dpSpoint[0]), pipping.Piping);
                        // In the elbow case, the returned segment is the one ending on the main
                        // pipe, not the one at the head.
                        nPipe = vPpipping.Piping;
                    }
                }
                // The method returns null when there is no crossing and fewer than two corner
                // points.
                return nPipe;
            }
            catch (Exception)
            {
                // An exception also yields null, so callers get the same value for a failure as
                // for a missing route.
                nPipe = null;
                return nPipe;
            }
        }

        /// <summary>
        /// 判断管道连接功能
        /// </summary>
        /// <param name="listFi">喷头集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool judgeWhatConnectFunction(IList<Element> listFi)
        {
            bool connCross = false;
            int horizontalFitNum = 0;
            int verticalFitNum = 0;
            foreach (Element elem in listFi)
            {
                FamilyInstance fi = elem as FamilyInstance;
                // Only instances in the sprinkler category are counted; other elements are
                // ignored.
                if (fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers)
                {
                    // A head counts as horizontal only when its connector's Z component is exactly
                    // zero; any tilt counts as vertical.
                    if (BradaDor.GetElementConnector(fi).CoordinateSystem.BasisZ.Z == 0)
                    {
                        horizontalFitNum++;
                    }
                    else
                    {
                        verticalFitNum++;
                    }
                }
            }
            //当非水平方向的喷头不少于水平方向的喷头时返回false
            if (verticalFitNum >= horizontalFitNum)
            {
                connCross = false;
            }
            else
            {
                connCross = true;
            }
            return connCross;
        }
        /// <summary>
        /// 管连管（主管、支管相连）
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="pipe">待连接管（主管）</param>
        /// <param name="pipeList">管道集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PipeConnBranchPipe(Document doc, Pipe pipe, IList<Element> pipeList)
        {
            try
            {
                // CheckPipeLength may hand back a different pipe, and everything below works on
                // that one.
                pipe = CheckPipeLength(pipe, pipeList);
                ////消防喷淋可连接管道范围判断集合
                IList<AutoConnectParameter> xfpl_AutoConnectParameter = null;
                ////旁边连接管道依次相连并列出
                IList<AutoConnectParameter> autoConnectParameter = null;
                //获取消防管道获取类方法
                ConnectHelper conHelper = new ConnectHelper();
                string typeid = "";
                HYPiping<Pipe> pP = new HYPiping<Pipe>(pipe);
                // These end points and pP are captured once and stay fixed even though pipe is
                // reassigned by GetNextPipe, so every later projection and distance uses the
                // original main pipe.
                XYZ sP = pP.StartConnector.Connector.Origin;
                XYZ eP = pP.EndConnector.Connector.Origin;
                //可连接管道范围判断集合
                xfpl_AutoConnectParameter = conHelper.InitHYPipe(pipe, pipeList);
                //旁边管道依次排序集合
                autoConnectParameter = conHelper.PositionAssign(conHelper.OrderByDistanceOfEnd(sP, eP, xfpl_AutoConnectParameter), sP, eP);
                // typeid is passed by reference here and in every GetNextPipe call, and it is
                // checked after each group's endpoint search.
                FamilySymbol familySymbol = BradaDor.GetFamilySymbolByName("风管", "主管配件-普通直三通", doc, ref typeid);

                IList<AutoConnectParameter> AutoConnectParameterList = new List<AutoConnectParameter>();
                // This is the group number the loop expects next, starting at 1.
                int index = 1;
                //相连管索引
                int ind = 0;
                int indSame = 0;
                int count = autoConnectParameter.Count;
                // Consecutive entries that share the current index form one group; e.g.
                // IndexOfDuct values 1,1,2,3 give groups {0,1}, {2}, {3} over three passes.
                for (ind = 0; ind < count; ind++)
                {
                    for (indSame = ind; indSame < count; indSame++)
                    {
                        //加入当前同级相连集合
                        if (autoConnectParameter[indSame].IndexOfDuct == index)
                        {
                            AutoConnectParameterList.Add(autoConnectParameter[indSame]);
                        }
                        else
                        {
                            // ind is set so that the outer loop's ind++ resumes at the first entry
                            // of the next group.
                            ind = indSame - 1;
                            break;
                        }
                    }
                    //容错
                    if (ind != indSame - 1)
                    {
                        // When the inner loop ran to the end without a break, indSame equals
                        // count, so ind becomes count-1 and the outer loop stops after this group.
                        ind = indSame - 1;
                    }
                    // If the entry at ind does not carry the current index, the group is empty,
                    // and this [0] access throws, which the catch turns into false.
                    HYPiping<Pipe> l = new HYPiping<Pipe>(doc.GetElementById(AutoConnectParameterList[0].ElementId) as Pipe);
                    ObmeMex line = new ObmeMex(l.StartConnector.Origin, l.EndConnector.Origin);
                    //遍历同级管道有无当前寻路方向上端口管
                    bool isBreak = false;
                    for (int i = 0; i < AutoConnectParameterList.Count; i++)
                    {
                        HYPiping<Pipe> p = new HYPiping<Pipe>(doc.GetElementById(AutoConnectParameterList[i].ElementId) as Pipe);
                        // A group pipe with an end point on the line through the first group
                        // pipe's ends is tested as an end-to-end candidate.
                        if (line.IsPointOnCurveLine(p.StartConnector.Origin) || line.IsPointOnCurveLine(p.EndConnector.Origin))
                        {
                            XYZ midPoint = BradaDor.GetDLineP(sP, eP, p.StartConnector.Origin, p.EndConnector.Origin);
                            if (p.IsPointOnPipingCurve(midPoint))
                            {
                                //获得该管，移除集合
                                pipeList.Remove(doc.GetElementById(AutoConnectParameterList[i].ElementId));
                                // GetNextPipe returns the pipe that stands as the main connection
                                // for every later group.
                                pipe = GetNextPipe(sP, p.Piping, pipe, doc, familySymbol, ref typeid);
                                isBreak = true;
                                break;
                            }
                        }
                    }
                    // A non-empty typeid, whether set by the symbol lookup or by GetNextPipe, ends
                    // the method with false.
                    if (typeid != "") { return false; }
                    //处理非端点相连的管
                    if (!isBreak)
                    {
                        //距离最近的管段索引
                        int indexNearPipe = 0;
                        // The search starts from 99999, and any smaller end-distance sum for a
                        // pipe's midpoint replaces it; if none is smaller, index 0 is kept.
                        double near = 99999;
                        Pipe pipeCn = null;
                        for (int i = 0; i < AutoConnectParameterList.Count; i++)
                        {
                            pipeCn = doc.GetElementById(AutoConnectParameterList[i].ElementId) as Pipe;
                            HYPiping<Pipe> pPC = new HYPiping<Pipe>(pipeCn);
                            XYZ midPoints = (pPC.StartConnector.Origin + pPC.EndConnector.Origin) / 2;
                            if (pP.GetDistanceSumEnd(midPoints) < near)
                            {
                                near = pP.GetDistanceSumEnd(midPoints);
                                indexNearPipe = i;
                            }
                        }
                        pipeCn = doc.GetElementById(AutoConnectParameterList[indexNearPipe].ElementId) as Pipe;
                        //直接相连的Fitting个数
                        List<Connector> pConList = BradaDor.GetPipeConnConnector(pipeCn);
                        // These are the owners of whatever is joined to the nearest pipe's
                        // connected connectors; exactly two owners sends the code into fitting
                        // handling.
                        List<Element> elementList = new List<Element>();
                        foreach (Connector c in pConList)
                        {
                            Connector cConn = BradaDor.GetConnectConnector(c);
                            elementList.Add(cConn.Owner);
                        }
                        if (elementList.Count == 2)
                        {
                            // Only the fitting closest to the current main connection is rebuilt.
                            Element fitting = FindClosestElement(elementList, pipe);
                            if (((fitting as FamilyInstance).MEPModel as MechanicalFitting).PartType == PartType.Elbow)
                            {

                                List<Connector> allConnectors = BradaDor.GetElementAllConnector(fitting);
                                XYZ bh = null;
                                Pipe tempPipe = null;
                                foreach (Connector c in allConnectors)
                                {
                                    foreach (Connector cc in pConList)
                                    {
                                        Connector connGot = BradaDor.GetConnectConnector(cc);
                                        if (c.Origin.IsAlmostEqualTo(connGot.Origin))
                                        {
                                            // bh reverses the direction of the elbow connector
                                            // joined to pipeCn, so it points from the elbow onward
                                            // along pipeCn's run.
                                            bh = -connGot.CoordinateSystem.BasisZ;
                                        }
                                    }
                                }
                                foreach (Connector c in allConnectors)
                                {
                                    // Connectors whose direction is not the one joined to pipeCn
                                    // lead to the elbow's other pipe.
                                    if (!c.CoordinateSystem.BasisZ.IsAlmostEqualTo(-bh))
                                    {
                                        tempPipe = BradaDor.GetConnectConnector(c).Owner as Pipe;
                                    }
                                }
                                LocationPoint lp = fitting.Location as LocationPoint;
                                //虚拟管子起点~终点
                                Pipe VPipe = BradaDor.NewPipe(pipeCn, lp.Point, lp.Point + bh * 100 / 304.8);
                                // The elbow is removed and the model regenerated so that pipeCn,
                                // the stub and tempPipe have free ends for one tee.
                                doc.DeleteElement(fitting);
                                doc.Regenerate();
                                IList<Pipe> tempList = new List<Pipe>();
                                tempList.Add(pipeCn);
                                tempList.Add(VPipe);
                                tempList.Add(tempPipe);
                                //三通连接
                                NewTeeFitting(ref tempList, true);
                                doc.Regenerate();
                                tempList.Clear();
                                // The main connection then starts from the stub, not from pipeCn.
                                pipe = GetNextPipe(sP, VPipe, pipe, doc, familySymbol, ref typeid);
                                doc.Regenerate();
                            }
                            else if (((fitting as FamilyInstance).MEPModel as MechanicalFitting).PartType == PartType.Tee)
                            {
                                //三通管件
                                List<Connector> allConnectors = BradaDor.GetElementAllConnector(fitting);
                                XYZ bh = null;
                                //定义集合
                                IList<Pipe> pipeSet = new List<Pipe>();
                                //收集管件所连的管道，并取非竖直方向端口的位置
                                foreach (Connector c in allConnectors)
                                {
                                    // Every pipe on the tee is collected so they can be
                                    // reconnected after the tee is deleted.
                                    pipeSet.Add(BradaDor.GetConnectConnector(c).Owner as Pipe);
                                    if (!c.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, 1)) && !c.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                                    {
                                        // When several connectors are non-vertical, the last one
                                        // iterated sets bh.
                                        bh = c.Origin;
                                    }
                                }
                                //从端口位置向主管投影，取同高度的点
                                XYZ b = new XYZ(pP.GetProject(bh).X, pP.GetProject(bh).Y, bh.Z);
                                Pipe newPipe = BradaDor.NewPipe(pipeCn, bh, b);
                                pipeSet.Add(newPipe);
                                // The tee is deleted before GetNextPipe and NewSomeConnect, so its
                                // pipes are free when they are rejoined.
                                doc.DeleteElement(fitting);
                                pipe = GetNextPipe(sP, newPipe, pipe, doc, familySymbol, ref typeid);
                                NewSomeConnect(pipeSet);
                                pipeSet.Clear();
                            }
                        }
                        else
                        {
                            // Without exactly two fittings, the nearest pipe is connected
                            // directly.
                            pipe = GetNextPipe(sP, pipeCn, pipe, doc, familySymbol, ref typeid);
                            doc.Regenerate();
                        }
                    }
                    //清空
                    AutoConnectParameterList.Clear();
                    index++;
                }                
                return true;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
        }
    }
}
