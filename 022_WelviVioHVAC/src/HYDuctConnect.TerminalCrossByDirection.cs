/*
 * Connects a duct to two air terminals or branch pieces on either side of it. It builds the
 * branches to each terminal, splits the duct, and places a cross or tee fitting, all inside one
 * sub-transaction. That sub-transaction is rolled back when a step throws or a split fails. The
 * main method intersects each terminal's connector axis with the duct's unbounded line and chooses
 * between straight branches meeting at one shared point and elbowed branches whose common segments
 * meet the duct. Branches are rigid or flex ducts depending on terminalConnType, and the duct's
 * start connector shape picks round or rectangular fitting families. The duct passed by reference
 * comes back as the segment still to be connected, and the helpers reconcile the duct type's
 * routing fittings with the user's configured fitting names.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using WelviVio.Public;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管连接
    /// </summary>
    public partial class HYDuctConnect
    {
        #region 风管连接风口横管连接
        /// <summary>
        /// 风管连接
        /// </summary>
        /// <param name="duct">风管</param>
        /// <param name="airTerminal">风口或横管</param>
        /// <param name="airTerminal2">风口或横管</param>
        /// <param name="endPoint">端点</param>
        /// <param name="terminalConnType">连接类型</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Duct> DuctConnectAirTerminalCross(ref Duct duct, FamilyInstance airTerminal, FamilyInstance airTerminal2, ref XYZ endPoint, int terminalConnType,XYZ globePnt,XYZ crossDirection=null)
        {
            // Collects the ducts handed back to the caller: the two terminal-side ducts in the
            // shared-point layout, or the two common segments in the elbowed layout; it stays
            // empty when neither layout applies.
            IList<Duct> ducts = new List<Duct>();

            // Declared outside the try so the finally block can reach it and roll back whatever
            // was created when a later step throws or returns early.
            SubTransaction subTransaction = null;
            try
            {
                Document doc = duct.Document;
                //连接设备
                Connector connectorTerminal = this.GetValidConnector(airTerminal);
                // If either terminal yields no connector, reading its Origin below throws, and the
                // catch turns that into a null result.
                Connector connectorTerminal2 = this.GetValidConnector(airTerminal2);

                subTransaction = new SubTransaction(doc);
                // Started before any element is created, so every duct, split and fitting below
                // forms one unit that is kept or discarded together.
                subTransaction.Start();

                //风口接口点及其延伸方向点
                IList<XYZ> pntList1 = new List<XYZ>();
                IList<XYZ> pntList2 = new List<XYZ>();
                // Each list holds a terminal connector's origin followed by a point 0.1 units
                // along its facing direction, which together define that terminal's outlet axis.
                pntList1.Add(connectorTerminal.Origin);
                pntList1.Add(GetConnectorOffsetPoint(connectorTerminal));
                pntList2.Add(connectorTerminal2.Origin);
                pntList2.Add(GetConnectorOffsetPoint(connectorTerminal2));

                HYPiping<Duct> hyduct = new HYPiping<Duct>(duct);
                Curve curve1 = pntList1[0].HYGetBound(pntList1[1]);
                // The duct's own line runs between its start and end connector origins.
                Curve curForDuct = hyduct.StartConnector.Origin.HYGetBound(hyduct.EndConnector.Origin);
                Curve curve2 = pntList2[0].HYGetBound(pntList2[1]);
                // The curves are made unbound so the intersections are taken on infinite lines
                // rather than on the short 0.1 segment or the duct's extent; a terminal 3 units
                // beside the duct still meets the duct line although its axis segment is only 0.1
                // long.
                curve1.MakeUnbound();
                curForDuct.MakeUnbound();
                curve2.MakeUnbound();
                IList<Duct> ductList = new List<Duct>();//用于连接管件的管道
                IList<XYZ> connectorPoints = new List<XYZ>();//管道上的定位点
                string crossName = "";//连接管件名称
                List<string> fittingType = new List<string>();//传入管件类型字符串

                //判断terminal和crossDuct和terminal2的连线是否处于同一水平高度
                XYZ crossPoint = GetCurveIntersection(curve1, curForDuct);
                // Both terminal axes are intersected with the same duct line; equal points mean
                // the two terminals face each other across the duct at one spot.
                XYZ crossPoint2 = GetCurveIntersection(curve2, curForDuct);

                HYRotateFamilyInstance hyFun = new HYRotateFamilyInstance();
                ConnectDuctsByFitting nfitting = new ConnectDuctsByFitting();
                // Shape name of the duct's start connector; it later selects round or rectangular
                // fitting families, and any other shape throws.
                string refString = BradaDor.GetConnectorSharpName(hyduct.StartConnector.Connector);

                // Shared-point layout: one split point serves both branches, so four ducts end up
                // meeting at crossPoint.
                if (crossPoint != null && crossPoint.IsAlmostEqualTo(crossPoint2) )
                {
                    //crossPoint不为空，且和crossPoint2相等时只需连接3个风管
                    Duct ductTerminal = null;

                    // terminalConnType 0 draws a rigid duct, typed like the main duct, from
                    // crossPoint to the terminal; any other value builds a flex duct through
                    // ConnectFlexDuct.
                    if(terminalConnType==0)
                    {
                        ductTerminal = BradaDor.NewDuct(hyduct.Piping, crossPoint, connectorTerminal.Origin);
                    }
                    else
                    {
                        ductTerminal = this.ConnectFlexDuct(doc, crossPoint, connectorTerminal, hyduct);
                    }
                    // Regenerated so the new duct's geometry is current before its size is matched
                    // to the terminal connector.
                    doc.Regenerate();
                    this.ApplyConnectorSize(connectorTerminal, ductTerminal, false);
                   
                    Duct ductTerminal2 = null;
                    if (terminalConnType == 0)
                    {
                        ductTerminal2 = BradaDor.NewDuct(hyduct.Piping, crossPoint, connectorTerminal2.Origin);
                    }
                    else
                    {
                        ductTerminal2 = this.ConnectFlexDuct(doc, crossPoint, connectorTerminal2, hyduct);
                    }
                    doc.Regenerate();
                    this.ApplyConnectorSize(connectorTerminal2, ductTerminal2, false);

                    HYPiping<Duct> hyDuct1 = new HYPiping<Duct>(ductTerminal);
                    HYPiping<Duct> hyDuct2 = new HYPiping<Duct>(ductTerminal2);
                    // Joins the end of each branch nearest its terminal to that terminal's
                    // connector.
                    hyDuct1.GetCloseConnector(connectorTerminal.Origin, false).ConnectTo(connectorTerminal);
                    hyDuct2.GetCloseConnector(connectorTerminal2.Origin, false).ConnectTo(connectorTerminal2);

                    // Splits the main duct at crossPoint into the two segments returned in
                    // ductList2; a null result means the split failed.
                    IList<Duct> ductList2 = hyduct.Separate(crossPoint);
                    doc.Regenerate();

                    //判断拆分时是否需要翻转
                    if (!hyduct.IsYAxis())
                    {
                        double angle = hyduct.GetXAxisAngle();
                        hyDuct1.Rotate(Math.PI - angle);
                        hyDuct2.Rotate(Math.PI - angle);
                    }
                    if (ductList2!=null)
                    {
                        hyFun.MovePiping(ductList2[0]);
                        hyFun.MovePiping(ductList2[1]);
                        HYPiping<Duct> hyduct2 = new HYPiping<Duct>(ductList2[1]);

                        //用来记录连接的四根风管
                        List<Connector> connectorList = new List<Connector>();
                        // Gathers, from each of the four ducts, the connector suited to crossPoint
                        // and hands them to SortConnectorsByBasisZ with crossDirection, which may
                        // be null.
                        connectorList.Add(hyduct.GetAppropriateConnector(crossPoint));
                        connectorList.Add(hyduct2.GetAppropriateConnector(crossPoint));
                        connectorList.Add(hyDuct1.GetAppropriateConnector(crossPoint));
                        connectorList.Add(hyDuct2.GetAppropriateConnector(crossPoint));
                        this.SortConnectorsByBasisZ(connectorList, crossDirection);

                        // Fresh lists so the fitting call receives exactly four ducts with one
                        // location point each, in the order near segment, far segment, branch one,
                        // branch two.
                        ductList = new List<Duct>();
                        connectorPoints = new List<XYZ>();
                        //判断globePnt距离哪根管段更近
                        if (this.IsFirstDuctCloser(ductList2[0], ductList2[1], globePnt) == true)
                        {
                            //0-1-2管段连接
                            ductList.Add(ductList2[0]);
                            hyduct = new HYPiping<Duct>(ductList2[0]);
                            // Each location point is the average of the duct's two curve points,
                            // so a duct from (0,0,0) to (4,0,0) contributes (2,0,0).
                            connectorPoints.Add((BradaDor.GetElementCurve(ductList2[0], 0) + BradaDor.GetElementCurve(ductList2[0], 1)) / 2);

                            ductList.Add(ductList2[1]);
                            hyduct2 = new HYPiping<Duct>(ductList2[1]);
                            connectorPoints.Add((BradaDor.GetElementCurve(ductList2[1], 0) + BradaDor.GetElementCurve(ductList2[1], 1)) / 2);

                        }
                        else
                        {
                            //1-0-2管段连接
                            ductList.Add(ductList2[1]);
                            hyduct = new HYPiping<Duct>(ductList2[1]);
                            connectorPoints.Add((BradaDor.GetElementCurve(ductList2[1], 0) + BradaDor.GetElementCurve(ductList2[1], 1)) / 2);

                            ductList.Add(ductList2[0]);
                            hyduct2 = new HYPiping<Duct>(ductList2[0]);
                            connectorPoints.Add((BradaDor.GetElementCurve(ductList2[0], 0) + BradaDor.GetElementCurve(ductList2[0], 1)) / 2);
                        }
                        ductList.Add(ductTerminal);
                        connectorPoints.Add((BradaDor.GetElementCurve(ductTerminal, 0) + BradaDor.GetElementCurve(ductTerminal, 1)) / 2);
                        ductList.Add(ductTerminal2);
                        connectorPoints.Add((BradaDor.GetElementCurve(ductTerminal2, 0) + BradaDor.GetElementCurve(ductTerminal2, 1)) / 2);



                        fittingType = new List<string>(); 
                        // Round ducts take the round cross names from ConnectDuctManage and go
                        // through IsConnecteddByCross, rectangular ducts try the three configured
                        // cross families through NewCrossFitting, and crossName receives the
                        // fitting name by reference.
                        if (refString == ConnectorName.RoundSharp)
                        {
                            ConnectDuctManage manage = new ConnectDuctManage();
                            fittingType = manage.GetRoundAngleCrossNames();
                            nfitting.IsConnecteddByCross(ductList, connectorPoints, fittingType, ref crossName);
                        }
                        else if(refString == ConnectorName.RectSharp)
                        {
                            fittingType.Add(RevitFamilyNameMap.G_CROSS_D);
                            fittingType.Add(RevitFamilyNameMap.G_CROSS_S);
                            fittingType.Add(RevitFamilyNameMap.G_CROSS_J);
                            NewCrossFitting(ductList, connectorPoints, fittingType, ref crossName);
                        }
                        else
                        {
                            // Thrown inside the try, so the caller gets a null result and the
                            // sub-transaction is rolled back.
                            throw new Exception("风管既不是方形，也不是圆形");
                        }
                        


                        doc.Regenerate();
                        // The two terminal branches are what this layout returns.
                        ducts.Add(hyDuct1.Piping);
                        ducts.Add(hyDuct2.Piping);
                        hyFun.MovePiping(hyDuct1.Piping);
                        hyFun.MovePiping(hyDuct2.Piping);


                        //返回剩余需要连接的风管
                        duct = FindNearerDuct(hyduct, hyduct2, ref endPoint);
                        hyFun.MovePiping(duct);
                    }
                    else
                    {
                        // Returning null here when the split fails skips the Commit, so the
                        // finally block rolls back the new terminal ducts.
                        ducts = null;
                        return ducts;
                    }
                }
                else if (crossPoint == null && crossPoint2 == null)
                {
                    // Both start at 1 and may be changed by GetIntersectionPoints; only when both
                    // remain 1 is the main duct split for a cross, otherwise a tee joins the
                    // unsplit duct.
                    int attribute1 = 1;//拆分过程中是否相交的标识
                    int attribute2 = 1;
                    IList<XYZ> pntList = GetIntersectionPoints(pntList1[0], pntList1[1], hyduct, ref attribute1);
                    IList<XYZ> pntList2Reversal = GetIntersectionPoints(pntList2[0], pntList2[1], hyduct, ref attribute2);
                    // Proceeds only when both point lists hold at least two points and their first
                    // points coincide; index 0 is then the shared point on the duct and index 1
                    // each bend point. Otherwise nothing is built and an empty list is committed
                    // and returned.
                    if (pntList != null && pntList.Count > 1 && pntList2Reversal != null && pntList2Reversal.Count > 1 && pntList[0].IsAlmostEqualTo(pntList2Reversal[0]))
                    {
                        //绘制与terminal相连的风管
                        Duct ductTerminalCreat = null;
                        if (terminalConnType == 0)
                        {
                            ductTerminalCreat = BradaDor.NewDuct(hyduct.Piping, pntList[1], connectorTerminal.Origin);
                        }
                        else
                        {
                            ductTerminalCreat = this.ConnectFlexDuct(doc, pntList[1], connectorTerminal, hyduct);
                        }
                        this.ApplyConnectorSize(connectorTerminal, ductTerminalCreat, false);

                        //绘制公共交点出的风管
                        Duct ductComPie = BradaDor.NewDuct(hyduct.Piping, pntList[0], pntList[1]);
                        this.ApplyConnectorSize(connectorTerminal, ductComPie, false);

                        //绘制与terminal2相连的风管
                        Duct ductTerminal2Creat = null;
                        if (terminalConnType == 0)
                        {
                            ductTerminal2Creat = BradaDor.NewDuct(hyduct.Piping, pntList2Reversal[1], connectorTerminal2.Origin);
                        }
                        else
                        {
                            ductTerminal2Creat = this.ConnectFlexDuct(doc, pntList2Reversal[1], connectorTerminal2, hyduct);
                        }
                        this.ApplyConnectorSize(connectorTerminal2, ductTerminal2Creat, false);

                        //绘制公共交点出的风管
                        Duct ductComPie2 = BradaDor.NewDuct(hyduct.Piping, pntList2Reversal[0], pntList2Reversal[1]);
                        // The second common segment is sized from the second terminal's connector.
                        this.ApplyConnectorSize(connectorTerminal2, ductComPie2, false);
                        doc.Regenerate();

                        //绘制弯头连接的管道
                        HYPiping<Duct> hyDuctreal = new HYPiping<Duct>(ductTerminalCreat);
                        HYPiping<Duct> hyDuctreal1 = new HYPiping<Duct>(ductComPie);
                        HYPiping<Duct> hyDuctreal2 = new HYPiping<Duct>(ductTerminal2Creat);
                        HYPiping<Duct> hyDuctreal3 = new HYPiping<Duct>(ductComPie2);
                        hyDuctreal.GetCloseConnector(connectorTerminal.Origin, false).ConnectTo(connectorTerminal);
                        hyDuctreal2.GetCloseConnector(connectorTerminal2.Origin, false).ConnectTo(connectorTerminal2);

                        //判断拆分时是否需要翻转
                        if (!hyduct.IsYAxis())
                        {
                            double angle = hyduct.GetXAxisAngle();
                            hyDuctreal.Rotate(Math.PI - angle);
                            hyDuctreal2.Rotate(Math.PI - angle);
                        }
                        // Only rectangular common segments lying along the X axis go through
                        // Rotate90; round ones and those in other directions keep their
                        // orientation.
                        if (hyDuctreal1.IsXAxis() && hyDuctreal1.IsRect())
                        {
                            hyDuctreal1.Rotate90();
                        }
                        if (hyDuctreal3.IsXAxis() && hyDuctreal3.IsRect())
                        {
                            hyDuctreal3.Rotate90();
                        }
                        //绘制弯头
                        doc.Create.NewElbowFitting(hyDuctreal.GetAppropriateConnector(pntList[1]), hyDuctreal1.GetAppropriateConnector(pntList[1]));
                        doc.Create.NewElbowFitting(hyDuctreal2.GetAppropriateConnector(pntList2Reversal[1]), hyDuctreal3.GetAppropriateConnector(pntList2Reversal[1]));

                        if (attribute1 == 1 && attribute2 == 1)
                        {
                            //拆分hyduct在公切线交点位置出的风管
                            IList<Duct> getduct1 = hyduct.Separate(pntList[0]);
                            doc.Regenerate();//不刷新，拆分后管道不能连接
                            // A failed split returns null without committing, so the finally block
                            // discards the branches and elbows already drawn.
                            if (getduct1 != null)
                            {
                                hyFun.MovePiping(getduct1[0]);
                                hyFun.MovePiping(getduct1[1]);
                                HYPiping<Duct> hyduct1 = new HYPiping<Duct>(getduct1[1]);

                                //用来记录连接的四根风管
                                List<Connector> connectorList = new List<Connector>();
                                // Same four-connector gathering as the shared-point layout, taken
                                // at pntList[0] with the common segments in place of the terminal
                                // branches.
                                connectorList.Add(hyduct.GetAppropriateConnector(pntList[0]));
                                connectorList.Add(hyduct1.GetAppropriateConnector(pntList[0]));
                                connectorList.Add(hyDuctreal1.GetAppropriateConnector(pntList[0]));
                                connectorList.Add(hyDuctreal3.GetAppropriateConnector(pntList[0]));
                                this.SortConnectorsByBasisZ(connectorList, crossDirection);

                                ductList = new List<Duct>();
                                connectorPoints = new List<XYZ>();
                                //判断globePnt距离哪根管段更近
                                if (this.IsFirstDuctCloser(getduct1[0], getduct1[1], globePnt) == true)
                                {
                                    //0-1-2管段连接
                                    ductList.Add(getduct1[0]);
                                    hyduct = new HYPiping<Duct>(getduct1[0]);
                                    connectorPoints.Add((BradaDor.GetElementCurve(getduct1[0], 0) + BradaDor.GetElementCurve(getduct1[0], 1)) / 2);

                                    ductList.Add(getduct1[1]);
                                    hyduct1 = new HYPiping<Duct>(getduct1[1]);
                                    connectorPoints.Add((BradaDor.GetElementCurve(getduct1[1], 0) + BradaDor.GetElementCurve(getduct1[1], 1)) / 2);
                                }
                                else
                                {
                                    //1-0-2管段连接
                                    ductList.Add(getduct1[1]);
                                    hyduct = new HYPiping<Duct>(getduct1[1]);
                                    connectorPoints.Add((BradaDor.GetElementCurve(getduct1[1], 0) + BradaDor.GetElementCurve(getduct1[1], 1)) / 2);

                                    ductList.Add(getduct1[0]);
                                    hyduct1 = new HYPiping<Duct>(getduct1[0]);
                                    connectorPoints.Add((BradaDor.GetElementCurve(getduct1[0], 0) + BradaDor.GetElementCurve(getduct1[0], 1)) / 2);
                                }
                                ductList.Add(hyDuctreal1.Piping);
                                connectorPoints.Add((BradaDor.GetElementCurve(hyDuctreal1.Piping, 0) + BradaDor.GetElementCurve(hyDuctreal1.Piping, 1)) / 2);
                                ductList.Add(hyDuctreal3.Piping);
                                connectorPoints.Add((BradaDor.GetElementCurve(hyDuctreal3.Piping, 0) + BradaDor.GetElementCurve(hyDuctreal3.Piping, 1)) / 2);

                                fittingType = new List<string>();
                                if (refString == ConnectorName.RoundSharp)
                                {
                                    ConnectDuctManage manage = new ConnectDuctManage();
                                    fittingType = manage.GetRoundAngleCrossNames();
                                    nfitting.IsConnecteddByCross(ductList, connectorPoints, fittingType, ref crossName);
                                }
                                else if (refString == ConnectorName.RectSharp)
                                {
                                    fittingType.Add(RevitFamilyNameMap.G_CROSS_D);
                                    fittingType.Add(RevitFamilyNameMap.G_CROSS_S);
                                    fittingType.Add(RevitFamilyNameMap.G_CROSS_J);
                                    NewCrossFitting(ductList, connectorPoints, fittingType, ref crossName);
                                }
                                else
                                {
                                    throw new Exception("风管既不是方形，也不是圆形");
                                }

                                // Here the two common segments are returned, not the terminal-side
                                // ducts.
                                ducts.Add(hyDuctreal1.Piping);
                                ducts.Add(hyDuctreal3.Piping);
                                hyFun.MovePiping(hyDuctreal1.Piping);
                                hyFun.MovePiping(hyDuctreal3.Piping);

                                //返回剩余需要连接的风管
                                duct = FindNearerDuct(hyduct, hyduct1, ref endPoint);
                                hyFun.MovePiping(duct);
                            }
                            else
                            {
                                ducts = null;
                                return ducts;
                            }
                        }
                        else
                        {
                            // Tee path: the main duct stays whole and is joined to the two common
                            // segments.
                            fittingType = new List<string>();
                            if (refString == ConnectorName.RoundSharp)
                            {
                                // Round tees list the main duct first and the two common segments
                                // after it, then try the Y-shaped tee names from
                                // ConnectDuctManage.
                                ductList = new List<Duct>();
                                connectorPoints = new List<XYZ>();
                                ductList.Add(hyduct.Piping);
                                connectorPoints.Add((BradaDor.GetElementCurve(hyduct.Piping, 0) + BradaDor.GetElementCurve(hyduct.Piping, 1)) / 2);
                                ductList.Add(hyDuctreal1.Piping);
                                connectorPoints.Add((BradaDor.GetElementCurve(hyDuctreal1.Piping, 0) + BradaDor.GetElementCurve(hyDuctreal1.Piping, 1)) / 2);
                                ductList.Add(hyDuctreal3.Piping);
                                connectorPoints.Add((BradaDor.GetElementCurve(hyDuctreal3.Piping, 0) + BradaDor.GetElementCurve(hyDuctreal3.Piping, 1)) / 2);

                                ConnectDuctManage manage = new ConnectDuctManage();
                                fittingType = manage.GetYShapeTeeNames();
                                nfitting.IsConnecteddByYShapeTee(ductList, connectorPoints, fittingType, ref crossName);
                            }
                            else if (refString == ConnectorName.RectSharp)
                            {
                                // Rectangular tees list the two common segments first and the main
                                // duct last, the reverse of the round order, before trying the
                                // three configured tee families.
                                ductList = new List<Duct>();
                                connectorPoints = new List<XYZ>();
                                ductList.Add(hyDuctreal1.Piping);
                                connectorPoints.Add((BradaDor.GetElementCurve(hyDuctreal1.Piping, 0) + BradaDor.GetElementCurve(hyDuctreal1.Piping, 1)) / 2);
                                ductList.Add(hyDuctreal3.Piping);
                                connectorPoints.Add((BradaDor.GetElementCurve(hyDuctreal3.Piping, 0) + BradaDor.GetElementCurve(hyDuctreal3.Piping, 1)) / 2);
                                ductList.Add(hyduct.Piping);
                                connectorPoints.Add((BradaDor.GetElementCurve(hyduct.Piping, 0) + BradaDor.GetElementCurve(hyduct.Piping, 1)) / 2);


                                fittingType.Add(RevitFamilyNameMap.G_TEET);
                                fittingType.Add(RevitFamilyNameMap.G_TEED);
                                fittingType.Add(RevitFamilyNameMap.G_TEEJ);
                                NewTeeFittingT(ductList, connectorPoints, fittingType, ref crossName);
                            }
                            else
                            {
                                throw new Exception("风管既不是方形，也不是圆形");
                            }
                            ducts.Add(hyDuctreal1.Piping);
                            ducts.Add(hyDuctreal3.Piping);
                            //返回横管
                            duct = GetDuctAndNearerEnd(hyduct, ref endPoint);
                            hyFun.MovePiping(duct);


                        }
                    }
                }

                // Also reached when no layout matched; then nothing was created and the empty list
                // is returned.
                subTransaction.Commit();

                return ducts;
            }

            catch (Exception)
            {
                // Any exception, including the shape check above, ends here with a null result,
                // and the finally block then rolls back.
                ducts = null;
                return ducts;
            }
            finally
            {
                // Rolls back every path that did not commit, namely thrown exceptions and the null
                // returns after a failed split; a committed sub-transaction is left alone.
                if (subTransaction != null)
                {
                    TransactionStatus status = subTransaction.GetStatus();
                    if (status != TransactionStatus.Committed)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }
        #endregion

        #region 函数


        /// <summary>
        /// 获取Connector的延伸方向点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetConnectorOffsetPoint(Connector connector)
        {
            // Returns the point 0.1 units from the connector origin along its coordinate system's
            // Z axis; a null connector gives null. Origin (1,2,0) with BasisZ pointing +X gives
            // (1.1,2,0).
            XYZ result = null;
            if (connector != null)
            {
                Transform tf = connector.CoordinateSystem;
                result = connector.Origin + 0.1 * tf.BasisZ;
            }

            return result;
        }

        //设置风管类型
        #region 设置风管类型
        /// <summary>
        /// 设置风管类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnsureFittingSymbols(Duct duct)
        {
            // Checks the duct type's first tee, elbow, cross and transition against the user's
            // fitting settings. It throws if one of them is missing while any configured name is
            // empty. If every configured name is set, each of the four that matches neither its
            // rectangular nor its round name is replaced, using an already loaded symbol or else a
            // freshly loaded family. When a name is empty but no fitting is missing, nothing
            // changes.
            bool isAnyisNull = false;
            bool isAllisNoNull = false;
            HYPiping<Duct> hyduct = new HYPiping<Duct>(duct);
            if (hyduct.CheckFirstTeeIsNull() || hyduct.CheckFirstElbowIsNull() || hyduct.CheckFirstCrossIsNull() || hyduct.CheckFirstTransitionIsNull())
            {
                // True when at least one of the four routing fittings is currently null.
                isAnyisNull = true;
            }

            WelviVio.DataModel.HVACUserSetting settingFile = new WelviVio.DataModel.HVACUserSetting();
            WelviVio.LIB.DuctFittingSet fittingSetText = settingFile.GetDuctFittingSetText();

            // True when at least one of the eleven configured names, six rectangular and five
            // round, is null or empty; TakeOff and TYDF must also be set for the replacement below
            // to run, though only tee, elbow, cross and transition are changed.
            if (string.IsNullOrEmpty(fittingSetText.RectFitting.Elbow) ||
                string.IsNullOrEmpty(fittingSetText.RectFitting.Tee) ||
                string.IsNullOrEmpty(fittingSetText.RectFitting.Cross) ||
                string.IsNullOrEmpty(fittingSetText.RectFitting.TakeOff) ||
                string.IsNullOrEmpty(fittingSetText.RectFitting.Transition) ||
                string.IsNullOrEmpty(fittingSetText.RectFitting.TYDF) ||
                string.IsNullOrEmpty(fittingSetText.RoundFitting.Elbow) ||
                string.IsNullOrEmpty(fittingSetText.RoundFitting.Tee) ||
                string.IsNullOrEmpty(fittingSetText.RoundFitting.Cross) ||
                string.IsNullOrEmpty(fittingSetText.RoundFitting.Transition) ||
                string.IsNullOrEmpty(fittingSetText.RoundFitting.TYDF))
            {
                isAllisNoNull = true;
            }

            if (isAnyisNull && isAllisNoNull)
            {
                throw new Exception("连接类型未设置");
            }
            else if (!isAllisNoNull) //配置参数均不为空
            {
                Document doc_work = duct.Document;
                // Reader on the duct's document, passed by reference to LoadFittingSymbol when a
                // family must be loaded.
                WelviVio.DataModel.HVACDataReader reader = new WelviVio.DataModel.HVACDataReader(hyduct.Piping.Document);

                #region 加载
                FamilySymbol symbol = null;

                // All duct fitting symbols already in the document, searched first so a family is
                // loaded only when no symbol with the configured name exists.
                List<Element> symbols = HYElementFilter.GetElementByCategory(doc_work, typeof(FamilySymbol), BuiltInCategory.OST_DuctFitting);

                //当前管件与配置不符时，查找或加载配置的管件族
                if (!hyduct.CheckFirstTee(fittingSetText.RectFitting.Tee) && !hyduct.CheckFirstTee(fittingSetText.RoundFitting.Tee))
                {
                    // A fitting is left as it is when its name matches either the rectangular or
                    // the round setting; otherwise a replacement is looked up and, failing that,
                    // loaded.
                    symbol = FindFittingSymbol(symbols, hyduct, fittingSetText.RectFitting.Tee, fittingSetText.RoundFitting.Tee);
                    if (symbol==null)
                    {
                        symbol = LoadFittingSymbol(ref reader, hyduct, fittingSetText.RectFitting.Tee, fittingSetText.RoundFitting.Tee);
                    }
                    
                    hyduct.ChangeFirstTee(symbol);
                }
                if (!hyduct.CheckFirstElbow(fittingSetText.RectFitting.Elbow) && !hyduct.CheckFirstElbow(fittingSetText.RoundFitting.Elbow))
                {
                    symbol = FindFittingSymbol(symbols, hyduct, fittingSetText.RectFitting.Elbow, fittingSetText.RoundFitting.Elbow);
                    if (symbol == null)
                    {
                        symbol = LoadFittingSymbol(ref reader, hyduct, fittingSetText.RectFitting.Elbow, fittingSetText.RoundFitting.Elbow);
                    }
                    hyduct.ChangeFirstElbow(symbol);
                }
                if (!hyduct.CheckFirstCross(fittingSetText.RectFitting.Cross) && !hyduct.CheckFirstCross(fittingSetText.RoundFitting.Cross))
                {
                    symbol = FindFittingSymbol(symbols, hyduct, fittingSetText.RectFitting.Cross, fittingSetText.RoundFitting.Cross);
                    if (symbol == null)
                    {
                        symbol = LoadFittingSymbol(ref reader, hyduct, fittingSetText.RectFitting.Cross, fittingSetText.RoundFitting.Cross);
                    }
                    hyduct.ChangeFirstCross(symbol);
                }
                if (!hyduct.CheckFirstTransition(fittingSetText.RectFitting.Transition) && !hyduct.CheckFirstTransition(fittingSetText.RoundFitting.Transition))
                {
                    symbol = FindFittingSymbol(symbols, hyduct, fittingSetText.RectFitting.Transition, fittingSetText.RoundFitting.Transition);
                    if (symbol == null)
                    {
                        symbol = LoadFittingSymbol(ref reader, hyduct, fittingSetText.RectFitting.Transition, fittingSetText.RoundFitting.Transition);
                    }
                    hyduct.ChangeFirstTransition(symbol);
                }
                #endregion
            }
        }


        /// <summary>
        /// Scans every candidate and keeps the last one whose name equals rectname when the duct's
        /// start connector is rectangular, or roundname otherwise; returns null when none match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilySymbol FindFittingSymbol(List<Element> symbols, HYPiping<Duct> hyduct,string rectname, string roundname)
        {
            //匹配的管件类型
            FamilySymbol symbol = null;
           
            foreach (Element item in symbols)
            {
                //当条件为方形的时候
                if (hyduct.StartConnector.Connector.Shape == ConnectorSharp.Rect)
                {
                    //按方形管件名称查找
                    if (item.Name == rectname)
                    {
                        symbol = item as FamilySymbol;
                    }
                }
                else if (item.Name == roundname)
                {
                    symbol = item as FamilySymbol;
                }
            }
            return symbol;
        }

        /// <summary>
        /// Looks up the family record by the name for the duct's shape, rectangular or otherwise
        /// round, and loads it into the duct's document through the reader, returning the resulting
        /// symbol.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilySymbol LoadFittingSymbol(ref WelviVio.DataModel.HVACDataReader reader, HYPiping<Duct> hyduct, string rectname, string roundname)
        {
            WeldeRex.DbFamily DbFamilyRow = null;
            FamilySymbol symbol = null;
            if(hyduct.StartConnector.Connector.Shape == ConnectorSharp.Rect)
            {
                DbFamilyRow = reader.GetFamilyByName(rectname);
                symbol = reader.FamilyLoad(DbFamilyRow, hyduct.Piping.Document);
            }
            else
            {
                DbFamilyRow = reader.GetFamilyByName(roundname);
                symbol = reader.FamilyLoad(DbFamilyRow, hyduct.Piping.Document);
            }
            return symbol;
        }
        #endregion
    }
}
#endregion
