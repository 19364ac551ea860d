/*
 * Connects air terminals to an existing duct inside Revit sub-transactions: one terminal through a
 * branch and a tee, or two terminals through two branches and a cross. Each routine extends a line
 * through the terminal connector and the line of the duct without limit, then intersects them. If
 * they meet, the branch runs straight from that point. If not, GetIntersectionPoints supplies a
 * route with a corner, and an elbow joins the branch to a short turning segment. The duct is then
 * split with Separate at the junction, and a fitting chosen from the duct's connector shape joins
 * the pieces; the finally blocks roll back any sub-transaction that was not committed.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

using WelviVio.Revit.RevitExtension;
using WelviVio.Revit;
using WelviVio.Public;
using Autodesk.Revit.Attributes;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {

        /// <summary>
        /// 将风口通过三通连接到风管
        /// </summary>
        /// <param name="duct">风管,连接后返回剩余的source管段</param>
        /// <param name="airTerminal">风口</param>
        /// <param name="endPoint">风管端点</param>
        /// <param name="terminalConnType">风口连接方式,0为普通风管</param>
        /// <param name="originPnt">参考点</param>
        /// <returns>返回连接风口的管段,失败时返回null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Duct DuctConnectAirTerminalTee(ref Duct duct, FamilyInstance airTerminal,ref XYZ endPoint,int terminalConnType,XYZ originPnt)
        {
            // On success this returns the branch that reaches the terminal, or the turning segment
            // in the corner case, and it replaces the caller's duct and endPoint. It returns null
            // when no junction is found, when Separate yields null, or when any step throws.
            Duct oDuct = null;
            SubTransaction subTran = null;
            try
            {
                Document doc = duct.Document;
                //获取族的连接件
                Connector airTerminalConn = GetValidConnector(airTerminal);
                // A SubTransaction needs a transaction that is already open, so the caller must
                // have one. Every model change below belongs to this sub-transaction, so the
                // finally block can undo all of it together.
                subTran = new SubTransaction(doc);
                //事务开始
                subTran.Start();
                //获取风口连接件的点
                IList<XYZ> airTermOrigin = new List<XYZ>() ;
                // The connector origin and the point from GetConnectorOffsetPoint are the two
                // points that define the terminal's line.
                airTermOrigin.Add(airTerminalConn.Origin);
                airTermOrigin.Add(GetConnectorOffsetPoint(airTerminalConn));
                //source
                HYPiping<Duct> sourceDuctNew = new HYPiping<Duct>(duct);
                //找到风管曲线
                Curve airTermOrigincurve = airTermOrigin[0].HYGetBound(airTermOrigin[1]);
                Curve sourceTagerCurve = sourceDuctNew.StartConnector.Origin.HYGetBound(sourceDuctNew.EndConnector.Origin);
                // MakeUnbound turns both segments into infinite lines. This lets an intersection
                // be found even when the meeting point lies beyond the duct ends or away from the
                // terminal.
                airTermOrigincurve.MakeUnbound();
                sourceTagerCurve.MakeUnbound();

                IList<Duct> ducts = new List<Duct>();
                List<string> ductShapeNames = new List<string>();
                IList<XYZ> ductPnts = new List<XYZ>();
                string eResult = "";
                //求取相交点坐标
                XYZ returnIntersection = GetCurveIntersection(airTermOrigincurve, sourceTagerCurve);
                HYRotateFamilyInstance rotate = new HYRotateFamilyInstance();
                ConnectDuctsByFitting connDuct = new ConnectDuctsByFitting();
                // The shape is read from the original duct before it is split. Later it selects
                // round tee names or rectangular tee names, and any other value throws.
                string sourceShapeSharpID = BradaDor.GetConnectorSharpName(sourceDuctNew.StartConnector.Connector);
                if (returnIntersection != null)
                {
                    Duct pipeNew = null;
                    //管道类型对族端头影响
                    if (terminalConnType == 0)
                    {
                        // Type 0 draws a duct with BradaDor.NewDuct, passing the source duct, the
                        // junction and the terminal origin. Any other value builds the connection
                        // through ConnectFlexDuct.
                        pipeNew = BradaDor.NewDuct(sourceDuctNew.Piping, returnIntersection, airTerminalConn.Origin);
                    }
                    else
                    {
                        pipeNew = ConnectFlexDuct(doc,returnIntersection, airTerminalConn, sourceDuctNew);
                    }
                    // Regenerate brings the new element's connectors and geometry up to date
                    // before ApplyConnectorSize and the rotations read them.
                    doc.Regenerate();
                    ApplyConnectorSize(airTerminalConn, pipeNew, false);
                    //source
                    HYPiping<Duct> pipeNewly = new HYPiping<Duct>(pipeNew);
                    // A source at 30 degrees to X gives angle π/6, so the branch is turned by π −
                    // π/6 = 5π/6. A source along Y skips this turn.
                    if (!sourceDuctNew.IsYAxis())//如果source管段非y轴走向
                    {
                        double angle = sourceDuctNew.GetXAxisAngle();//source管段与X轴的夹角,一定为锐角
                        pipeNewly.Rotate(Math.PI - angle);
                    }
                    Connector connShapeNew = pipeNewly.GetCloseConnector(airTerminalConn.Origin, false);
                    // connShapeNew is taken before the possible quarter turn, and that same
                    // connector is then joined to the terminal.
                    if (!AreYAxesAligned(airTerminalConn, connShapeNew))
                    {
                        pipeNewly.Rotate(Math.PI / 2);
                    }
                    // ConnectTo is called only when this end is still free.
                    if (!connShapeNew.IsConnected)
                    {
                        connShapeNew.ConnectTo(airTerminalConn);
                    }
                    //在连接处打断source管道
                    IList<Duct> list = sourceDuctNew.Separate(returnIntersection);
                    doc.Regenerate();
                    if (list != null)
                    {
                        rotate.MovePiping(list[0]);
                        rotate.MovePiping(list[1]);
                        ducts = new List<Duct>();
                        ductPnts = new List<XYZ>();
                        //锁定此三根管道
                        if (IsFirstDuctCloser(list[0], list[1], originPnt))
                        {
                            ducts.Add(list[0]);
                            ducts.Add(list[1]);
                        }
                        else
                        {
                            ducts.Add(list[1]);
                            ducts.Add(list[0]);
                        }
                        ducts.Add(pipeNew);
                        ductShapeNames = new List<string>();
                        // The wrapper is pointed at the nearer piece, so FindNearerDuct later
                        // weighs it against ducts[1].
                        sourceDuctNew=new HYPiping<Duct>(ducts[0]);
                        // Each point is the midpoint (start + end) / 2 of the duct's curve, a
                        // picking hint for the tee routines.
                        ductPnts.Add((BradaDor.GetElementCurve(ducts[0], 0) + BradaDor.GetElementCurve(ducts[0], 1)) / 2);
                        ductPnts.Add((BradaDor.GetElementCurve(ducts[1], 0) + BradaDor.GetElementCurve(ducts[1], 1)) / 2);
                        ductPnts.Add((BradaDor.GetElementCurve(ducts[2], 0) + BradaDor.GetElementCurve(ducts[2], 1)) / 2);
                        {
                            // Round sources get the round right-angle tee names from
                            // ConnectDuctManage. Rectangular sources get three fixed names and one
                            // of two tee builders.
                            if (sourceShapeSharpID == ConstMin.PLUMBINGFITUNGRIGHTANGLETEESAME)
                            {
                                ConnectDuctManage mg = new ConnectDuctManage();
                                ductShapeNames = mg.GetRoundAngleTeeNames();
                                connDuct.IsConnecteddByRoundAngleTee(ducts, ductPnts, ductShapeNames,ref eResult);
                            }
                            else if (sourceShapeSharpID == ConstMin.PLUMBINGFITUNGRECTANGLESAME)
                            {
                                ductShapeNames.Add(ConstMin.PIPEFITUNG_HORIZONTAL_ANGLE);
                                ductShapeNames.Add(ConstMin.PIPEFITUNG_VERTIAL_ANGLE);
                                ductShapeNames.Add(ConstMin.PIPEFITUNG_VERTICAL_SQURE);
                                // A branch that is a riser uses NewTeeFittingHT; a branch that is
                                // not uses NewTeeFittingT.
                                if (BradaDor.IsRiserDuct(pipeNew))
                                {
                                    NewTeeFittingHT(ducts, ductPnts, ductShapeNames,ref eResult);
                                }
                                else
                                {
                                    NewTeeFittingT(ducts, ductPnts, ductShapeNames,ref eResult);
                                }
                            }
                            else
                            {
                                // This throw lands in the catch, which returns null, and the
                                // finally block then rolls back everything drawn so far.
                                throw new Exception(ConstMin.DIRECTIONCONNECTERROR);
                            }
                        }
                        HYPiping<Duct> pipeNewlytarget = new HYPiping<Duct>(ducts[1]);
                        doc.Regenerate();
                        oDuct = pipeNewly.Piping;
                        rotate.MovePiping(oDuct);
                        // FindNearerDuct chooses between the two source pieces and receives
                        // endPoint by ref, so it can rewrite endPoint. Its result becomes the
                        // caller's duct for the next connection.
                        duct = FindNearerDuct(sourceDuctNew, pipeNewlytarget, ref endPoint);
                        rotate.MovePiping(duct);
                        
                    }
                    else
                    {
                        oDuct = null;
                    }
                }
                else
                {
                    int turnNumber = 1;
                    // Point [0] of the result lies on the source, where the turning segment leaves
                    // it. Point [1] is the corner from which the branch heads to the terminal.
                    // turnNumber comes back by ref and chooses between a tee and an elbow at [0].
                    IList<XYZ> returnPnts = GetIntersectionPoints(airTermOrigin[0], airTermOrigin[1], sourceDuctNew, ref turnNumber);

                    // A null result, or fewer than two points, skips all drawing: oDuct stays null
                    // and an empty sub-transaction is committed.
                    if (returnPnts != null && returnPnts.Count > 1)
                    {
                        Duct pipeNew = null;
                        //管道类型对族端头影响
                        if (terminalConnType == 0)
                        {
                            pipeNew = BradaDor.NewDuct(sourceDuctNew.Piping, returnPnts[1], airTerminalConn.Origin);
                        }
                        else
                        {
                            pipeNew = ConnectFlexDuct(doc, returnPnts[1], airTerminalConn, sourceDuctNew);
                        }
                        doc.Regenerate();
                        ApplyConnectorSize(airTerminalConn, pipeNew, false);
                        // The turning segment runs from the source point to the corner and, like
                        // the branch, takes its size from the terminal connector.
                        Duct ductLine = BradaDor.NewDuct(sourceDuctNew.Piping, returnPnts[0], returnPnts[1]); //转向管段
                        ApplyConnectorSize(airTerminalConn, ductLine, false);
                        doc.Regenerate();

                        HYPiping<Duct> sourceDuctNew1 = new HYPiping<Duct>(pipeNew);
                        HYPiping<Duct> sourceDuctNew2 = new HYPiping<Duct>(ductLine);
                        // A rectangular turning segment lying along X gets a Rotate90 quarter turn
                        // before the elbows are placed.
                        if (sourceDuctNew2.IsXAxis() && sourceDuctNew2.IsRect())
                        {
                            sourceDuctNew2.Rotate90();
                        }
                        if (!sourceDuctNew.IsYAxis())//如果source管段非y轴走向
                        {
                            double angle = sourceDuctNew.GetXAxisAngle();//source管段与X轴的夹角,一定为锐角
                            sourceDuctNew1.Rotate(Math.PI - angle);
                        }
                        Connector connShapeNew = sourceDuctNew1.GetCloseConnector(airTerminalConn.Origin,false);
                        if (!AreYAxesAligned(airTerminalConn, connShapeNew))
                        {
                            sourceDuctNew1.Rotate(Math.PI / 2);
                        }
                        if (!connShapeNew.IsConnected)
                        {
                            connShapeNew.ConnectTo(airTerminalConn);
                        }
                        // The elbow at the corner joins the branch to the turning segment, taking
                        // each one's connector through GetAppropriateConnector at returnPnts[1].
                        doc.Create.NewElbowFitting(sourceDuctNew1.GetAppropriateConnector(returnPnts[1]), sourceDuctNew2.GetAppropriateConnector(returnPnts[1]));
                        // When turnNumber is 1, the source is split and the turning segment joins
                        // it through a tee. Any other value keeps the source whole and joins it to
                        // the turning segment with an elbow.
                        if (turnNumber == 1)
                        {
                            IList<Duct> list = sourceDuctNew.Separate(returnPnts[0]);
                            doc.Regenerate();
                            if (list != null)
                            {
                                rotate.MovePiping(list[0]);
                                rotate.MovePiping(list[1]);
                                ducts = new List<Duct>();
                                ductPnts = new List<XYZ>();
                                //锁定此三根管道
                                if (IsFirstDuctCloser(list[0], list[1],originPnt))
                                {
                                    ducts.Add(list[0]);
                                    ducts.Add(list[1]);
                                }
                                else
                                {
                                    ducts.Add(list[1]);
                                    ducts.Add(list[0]);
                                }
                                ducts.Add(ductLine);
                                ductShapeNames = new List<string>();
                                sourceDuctNew = new HYPiping<Duct>(ducts[0]);
                                ductPnts.Add((BradaDor.GetElementCurve(ducts[0], 0) + BradaDor.GetElementCurve(ducts[0], 1)) / 2);
                                ductPnts.Add((BradaDor.GetElementCurve(ducts[1], 0) + BradaDor.GetElementCurve(ducts[1], 1)) / 2);
                                ductPnts.Add((BradaDor.GetElementCurve(ducts[2], 0) + BradaDor.GetElementCurve(ducts[2], 1)) / 2);
                                {
                                    if (sourceShapeSharpID == ConstMin.PLUMBINGFITUNGRIGHTANGLETEESAME)
                                    {
                                        ConnectDuctManage mg = new ConnectDuctManage();
                                        ductShapeNames = mg.GetRoundAngleTeeNames();
                                        connDuct.IsConnecteddByRoundAngleTee(ducts, ductPnts, ductShapeNames,ref eResult);
                                    }
                                    else if (sourceShapeSharpID == ConstMin.PLUMBINGFITUNGRECTANGLESAME)
                                    {
                                        ductShapeNames.Add(ConstMin.PIPEFITUNG_HORIZONTAL_ANGLE);
                                        ductShapeNames.Add(ConstMin.PIPEFITUNG_VERTIAL_ANGLE);
                                        ductShapeNames.Add(ConstMin.PIPEFITUNG_VERTICAL_SQURE);
                                        // In this case the riser test looks at the turning
                                        // segment, because that is the duct meeting the source.
                                        if (BradaDor.IsRiserDuct(ductLine))
                                        {
                                            NewTeeFittingHT(ducts, ductPnts, ductShapeNames, ref eResult);
                                        }
                                        else
                                        {
                                            NewTeeFittingT(ducts, ductPnts, ductShapeNames, ref eResult);
                                        }
                                    }
                                    else
                                    {
                                        throw new Exception(ConstMin.DIRECTIONCONNECTERROR);
                                    }
                                }
                                HYPiping<Duct> sourceNewLyTag = new HYPiping<Duct>(ducts[1]);
                                doc.Regenerate();
                                // Here the method returns the turning segment rather than the
                                // branch that touches the terminal.
                                oDuct = sourceDuctNew2.Piping;
                                rotate.MovePiping(oDuct);
                                duct = FindNearerDuct(sourceDuctNew, sourceNewLyTag, ref endPoint);
                                rotate.MovePiping(duct);
                                
                            }
                            else
                            {
                                oDuct = null;
                            }
                        }
                        else
                        {
                            // The source is not split: its connector at returnPnts[0] is joined
                            // straight to the turning segment, and GetDuctAndNearerEnd sets duct
                            // and endPoint by ref.
                            doc.Create.NewElbowFitting(sourceDuctNew.GetAppropriateConnector(returnPnts[0]), sourceDuctNew2.GetAppropriateConnector(returnPnts[0]));
                            oDuct = sourceDuctNew2.Piping;
                            duct = GetDuctAndNearerEnd(sourceDuctNew, ref endPoint);

                        }
                    }
                }
                
                // A final regenerate resolves the new fittings and moved ducts before the commit.
                doc.Regenerate();
                subTran.Commit();
                
                return oDuct;
                
            }
            catch (Exception)
            {
                // The exception is swallowed, so the caller only sees null, and the finally block
                // undoes the sub-transaction.
                oDuct = null;
                return oDuct;
                
            }
            finally
            {
                // The status is checked here, so both the catch path and a failing Commit end in
                // RollBack.
                if (subTran != null
                    && TransactionStatus.Committed != subTran.GetStatus())
                {
                    subTran.RollBack();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetDistanceToDuctMidpoint(Duct duct, XYZ pnt)
        {
            return BradaDor.GetElementCurve(duct, 0).Add(BradaDor.GetElementCurve(duct, 1)).DistanceTo(pnt);
        }

        //判断第一根管段的两端到指定点的距离之和是否不大于第二根管段
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsFirstDuctCloser(Duct target,Duct source, XYZ originPnt)
        {
            // The result is false only when the first sum exceeds the second by more than 0.001 in
            // the model's internal length units. For sums 10.0005 and 10.0 the gap of 0.0005 is
            // within tolerance, so the result is true: near ties favour the first argument.
            bool isTarget = true;
            HYPiping<Duct> sourceDuct = new HYPiping<Duct>(target);
            HYPiping<Duct> targetDuct = new HYPiping<Duct>(source);
            // Adding the distances from both connector origins measures how close the whole piece
            // is, not only its nearer end.
            double totalLenth = sourceDuct.StartConnector.Origin.DistanceTo(originPnt) + sourceDuct.EndConnector.Origin.DistanceTo(originPnt);
            double voidTotalLenth = targetDuct.StartConnector.Origin.DistanceTo(originPnt) + targetDuct.EndConnector.Origin.DistanceTo(originPnt);
            if(totalLenth-voidTotalLenth>0.001)
            {
                isTarget = false;
            }
            return isTarget;
        }

        /// <summary>
        /// 将两个风口通过四通连接到风管
        /// </summary>
        /// <param name="duct">风管</param>
        /// <param name="airTerminal">第一个风口</param>
        /// <param name="airTerminal2">第二个风口</param>
        /// <returns>连接成功返回true</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalCross(Duct duct, FamilyInstance airTerminal,FamilyInstance airTerminal2)
        {
            // The result is true only once a cross fitting has been placed; other layouts return
            // false. Unlike the tee routine, exceptions reach the caller after rollback.
            bool isSuccessed = false;
            SubTransaction subTran = null;
            try
            {
                Document doc = duct.Document;
                //获取族的连接件
                Connector airTermnalConn = GetValidConnector(airTerminal);
                Connector airTermnalConn2 = GetValidConnector(airTerminal2);
                subTran = new SubTransaction(doc);
                //事务开始
                subTran.Start();

                // Both connectors must be free. If either is null this check is skipped, and
                // reading its Origin below throws instead.
                if (null != airTermnalConn && null != airTermnalConn2)
                {
                    if (airTermnalConn.IsConnected || airTermnalConn2.IsConnected)
                    {
                        throw new Exception(ConstMin.HAVECONNECTEDCONN);
                    }
                }
                 
                IList<XYZ> airTermOrigin1 = new List<XYZ>();
                IList<XYZ> airTermOrigin2 = new List<XYZ>();
                airTermOrigin1.Add(airTermnalConn.Origin);
                airTermOrigin1.Add(GetConnectorOffsetPoint(airTermnalConn));
                airTermOrigin2.Add(airTermnalConn2.Origin);
                airTermOrigin2.Add(GetConnectorOffsetPoint(airTermnalConn2));
                //source
                HYPiping<Duct> sourceDuctNew = new HYPiping<Duct>(duct);
                //找到风管曲线

                Curve airTermOrigincurve1 = airTermOrigin1[0].HYGetBound(airTermOrigin1[1]);
                Curve sourceTagerCurve = sourceDuctNew.StartConnector.Origin.HYGetBound(sourceDuctNew.EndConnector.Origin);
                Curve airTermOrigincurve2 = airTermOrigin2[0].HYGetBound(airTermOrigin2[1]);

                airTermOrigincurve1.MakeUnbound();
                sourceTagerCurve.MakeUnbound();
                airTermOrigincurve2.MakeUnbound();

                //求取相交点坐标
                XYZ returnIntersection1 = GetCurveIntersection(airTermOrigincurve1, sourceTagerCurve);
                XYZ returnIntersection2 = GetCurveIntersection(airTermOrigincurve2, sourceTagerCurve);

                #region 完全相交

                // In this case both terminal lines hit the duct line at the same point, so one
                // split serves both branches and a cross joins four ducts there.
                if (returnIntersection1 != null && returnIntersection2 != null && returnIntersection1.IsAlmostEqualTo(returnIntersection2))
                {
                    Duct duct1 = BradaDor.NewDuct(sourceDuctNew.Piping, returnIntersection1, airTermnalConn.Origin);  //转向管段
                    ApplyConnectorSize(airTermnalConn, duct1, false);
                    doc.Regenerate();
                    // ConnectDuctToNearConnector attaches each terminal to its branch right after
                    // regeneration, before the source is split.
                    ConnectDuctToNearConnector(airTermnalConn, duct1);
                    Duct duct2 = BradaDor.NewDuct(sourceDuctNew.Piping, returnIntersection1, airTermnalConn2.Origin);  //转向管段
                    ApplyConnectorSize(airTermnalConn2, duct2, false);
                    doc.Regenerate();
                    ConnectDuctToNearConnector(airTermnalConn2, duct2);

                    HYPiping<Duct> sourceDuctNew1 = new HYPiping<Duct>(duct1);
                    HYPiping<Duct> sourceDuctNew2 = new HYPiping<Duct>(duct2);

                    //分割source管段
                    IList<Duct> list = sourceDuctNew.Separate(returnIntersection1);
                    doc.Regenerate();
                    
                    // If Separate returns null, the two branches already drawn stay in the model,
                    // are committed, and the method returns false.
                    if (list != null)
                    {
                        HYPiping<Duct> sourceTracker = new HYPiping<Duct>(list[1]);
                        // The four connectors, in order, belong to the source wrapper, the second
                        // piece from Separate, and the two branches; each is taken through
                        // GetAppropriateConnector at the junction.
                        doc.Create.NewCrossFitting(sourceDuctNew.GetAppropriateConnector(returnIntersection1),
                        sourceTracker.GetAppropriateConnector(returnIntersection1),
                        sourceDuctNew1.GetAppropriateConnector(returnIntersection1),
                        sourceDuctNew2.GetAppropriateConnector(returnIntersection1));
                        isSuccessed = true;
                      
                        
                    }
                    else
                    {
                        isSuccessed = false;
                    }
                }

                #endregion
                #region 间接相交
                else if (returnIntersection1 == null && returnIntersection2 == null)
                {
                    //取两相交点,返回转向管的两个坐标
                    int turnNumber1 = 1;
                    // In this case neither terminal line meets the duct line, so each terminal
                    // gets its own route with a corner. A cross is possible only if both routes
                    // leave the source at the same point.
                    int turnNumber2 = 1;
                    IList<XYZ> firstPnts = GetIntersectionPoints(airTermOrigin1[0], airTermOrigin1[1], sourceDuctNew, ref turnNumber1);
                    IList<XYZ> secondPnts = GetIntersectionPoints(airTermOrigin2[0], airTermOrigin2[1], sourceDuctNew, ref turnNumber2);

                    if (firstPnts != null && firstPnts.Count > 1 && secondPnts != null && secondPnts.Count > 1)
                    {
                        // Routes that leave the source at different points fall through: nothing
                        // is drawn and the method returns false.
                        if (firstPnts[0].IsAlmostEqualTo(secondPnts[0]))//两终点相交
                        {
                            Duct duct1 = BradaDor.NewDuct(sourceDuctNew.Piping, firstPnts[1], airTermnalConn.Origin);  //转向管段
                            ApplyConnectorSize(airTermnalConn, duct1, false);
                            doc.Regenerate();
                            ConnectDuctToNearConnector(airTermnalConn, duct1);
                            Duct duct1shap = BradaDor.NewDuct(sourceDuctNew.Piping, firstPnts[0], firstPnts[1]); //转向管段
                            ApplyConnectorSize(airTermnalConn, duct1shap, false);

                            Duct duct2 = BradaDor.NewDuct(sourceDuctNew.Piping, secondPnts[1], airTermnalConn2.Origin);  //转向管段
                            ApplyConnectorSize(airTermnalConn2, duct2, false);
                            doc.Regenerate();
                            ConnectDuctToNearConnector(airTermnalConn2, duct2);
                            Duct duct2shap = BradaDor.NewDuct(sourceDuctNew.Piping, secondPnts[0], secondPnts[1]); //转向管段
                            ApplyConnectorSize(airTermnalConn2, duct2shap, false);
                            doc.Regenerate();

                            HYPiping<Duct> sourceDuctNew1 = new HYPiping<Duct>(duct1);
                            HYPiping<Duct> sourceDuctNew2 = new HYPiping<Duct>(duct1shap);
                            HYPiping<Duct> sourceDuctNew3 = new HYPiping<Duct>(duct2);
                            HYPiping<Duct> sourceDuctNew4 = new HYPiping<Duct>(duct2shap);
                            // Each rectangular turning segment lying along X gets a quarter turn,
                            // as in the tee routine.
                            if (sourceDuctNew2.IsXAxis() && sourceDuctNew2.IsRect())
                            {
                                sourceDuctNew2.Rotate90();
                            }
                            if (sourceDuctNew4.IsXAxis() && sourceDuctNew4.IsRect())
                            {
                                sourceDuctNew4.Rotate90();
                            }

                            // Each elbow joins a branch to its own turning segment at that route's
                            // corner.
                            doc.Create.NewElbowFitting(sourceDuctNew1.GetAppropriateConnector(firstPnts[1]), sourceDuctNew2.GetAppropriateConnector(firstPnts[1]));
                            doc.Create.NewElbowFitting(sourceDuctNew3.GetAppropriateConnector(secondPnts[1]), sourceDuctNew4.GetAppropriateConnector(secondPnts[1]));
                            //分割source管段
                            if (turnNumber1 == 1 && turnNumber2 == 1)
                            {
                                IList<Duct> list = sourceDuctNew.Separate(firstPnts[0]);
                                doc.Regenerate();
                                
                                if (list != null)
                                {
                                    HYPiping<Duct> sourceDuctNewTag = new HYPiping<Duct>(list[1]);
                                    // The cross joins the two source pieces to the two turning
                                    // segments, not to the branches, which are already elbowed to
                                    // those segments.
                                    doc.Create.NewCrossFitting(sourceDuctNew.GetAppropriateConnector(firstPnts[0]), sourceDuctNewTag.GetAppropriateConnector(firstPnts[0]), sourceDuctNew2.GetAppropriateConnector(firstPnts[0]), sourceDuctNew4.GetAppropriateConnector(firstPnts[0]));
                                    isSuccessed = true;
                                }
                               
                                else
                                {
                                    isSuccessed = false;
                                }
                            }
                            else
                            {
                                throw new Exception(ConstMin.TOMORETURNCROSSERROR);
                            }
                        }
                    }
                }
                #endregion
                subTran.Commit();
                return isSuccessed;
                
            }
            catch (Exception e1)
            {
                
                isSuccessed = false;
                // The rethrow passes the failure to the caller, and the finally block still rolls
                // back the sub-transaction first.
                throw e1;
            }
            finally
            {
                if (subTran != null
                    && TransactionStatus.Committed != subTran.GetStatus())
                {
                    subTran.RollBack();
                }
            }
        }

        /// <summary>
        /// Draws a duct from orignPt to the terminal connector, sizes it from that connector, turns
        /// it and connects the terminal to its nearer end. It opens no transaction, so the caller's
        /// must be active. Its first turn is π/2 minus the source's X angle, so a source at 30
        /// degrees gives π/3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Duct CreateDuctToConnector(XYZ orignPt, Connector airTerminalConn, HYPiping<Duct> sourceDuctNew)
        {
            Duct pipeNew = null;
            Document doc = sourceDuctNew.Piping.Document;
            pipeNew = BradaDor.NewDuct(sourceDuctNew.Piping, orignPt, airTerminalConn.Origin);  //转向管段
            ApplyConnectorSize(airTerminalConn, pipeNew, false);
            // Regenerate makes the new duct's connectors current before rotation and
            // GetNearConnectorToPoint read them.
            doc.Regenerate();
            HYPiping<Duct> pipeNewly = new HYPiping<Duct>(pipeNew);
            Connector connEnd;
            if (!sourceDuctNew.IsYAxis())//如果source管段非y轴走向
            {
                double angle = sourceDuctNew.GetXAxisAngle();//source管段与X轴的夹角,一定为锐角
                pipeNewly.Rotate(Math.PI / 2 - angle);
            }
            connEnd = pipeNewly.GetNearConnectorToPoint(airTerminalConn.Origin);//目标管段最近连接点
            // A quarter turn follows when the terminal connector's Y axis still disagrees with the
            // chosen end.
            if (!AreYAxesAligned(airTerminalConn, connEnd))
            {
                pipeNewly.Rotate(Math.PI / 2);
            }
            // Unlike the tee routine, this connects without first checking IsConnected.
            airTerminalConn.ConnectTo(connEnd);
            return pipeNew;
        }
    }




}
