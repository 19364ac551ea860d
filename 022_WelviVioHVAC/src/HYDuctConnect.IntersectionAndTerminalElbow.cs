/*
 * Finds where pairs of ducts or duct curves meet, lays out a duct between two ducts at a chosen
 * angle, and joins an air terminal to a duct with a new duct and an elbow. The plan-view check and
 * the 3D extension both start from the ducts' location lines; GetExtend3DMep also rewrites the
 * location curve of the duct it does not split. GroupDuctPairs reduces a duct list to pairs that
 * share a system id. The terminal connection finds where the terminal's connector axis meets the
 * duct, builds a rigid or flex duct from that point to the terminal, then adds an elbow at the
 * shared point.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Attributes;

using WelviVio.Revit;

using System.Runtime.CompilerServices;

using WelviVio.Revit.RevitExtension;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect

    {
        #region 两根风管之间判断求交
        /// <summary>
        /// 判断2根风管是否相交,lstPipe 是转角处集合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTwoPipeIntersection(List<MEPCurve> lstPipe, out XYZ ptInter)
        {
            ptInter = null;
            try
            {
                #region 反算
                // Only the first and last curves of the list are used; each must have a straight
                // location line, or the cast fails and the method returns false.
                Line l1 = (lstPipe.First().Location as LocationCurve).Curve as Line;
                Line l2 = (lstPipe.Last().Location as LocationCurve).Curve as Line;
                XYZ l1p = l1.GetEndPoint(0);
                // Start point of the first line and end point of the second, with directions, are
                // flattened to Z = 0, so the intersection is found in plan and the returned point
                // always has Z = 0.
                XYZ l1pNew = new XYZ(l1p.X, l1p.Y, 0);
                XYZ l1pVecto = (l1.GetEndPoint(1) - l1.GetEndPoint(0)).Normalize();
                l1pVecto = new XYZ(l1pVecto.X, l1pVecto.Y, 0);
                XYZ l2p = l2.GetEndPoint(1);
                XYZ l2pNew = new XYZ(l2p.X, l2p.Y, 0);
                XYZ l2pVecto = (l2.GetEndPoint(1) - l2.GetEndPoint(0)).Normalize();
                l2pVecto = new XYZ(l2pVecto.X, l2pVecto.Y, 0);

                Line l1New = Line.CreateUnbound(l1pNew, l1pVecto);
                Line l2New = Line.CreateUnbound(l2pNew, l2pVecto);

                IntersectionResultArray iraResult = null;
                l1New.Intersect(l2New, out iraResult);
                // Parallel or coincident lines do not give a single result, so they report no
                // intersection.
                if (iraResult != null && iraResult.Size == 1)
                {
                    ptInter = iraResult[0].XYZPoint;
                    return true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// 得到两根风管的外延点(风管不在同一平面,只要求剖切)
        /// </summary>
        /// <param name="ptExtend">外延点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetExtend3DMep(List<MEPCurve> lstMepCurve, double dCalcAngle, ref XYZ ptExtend, ref XYZ ptSplit, ref MEPCurve notSplitMep, ref MEPCurve splitMep)
        {
            // Each crossing point comes from HYPiping.GetDefPlaneInterPoint against the other
            // duct. The duct whose own line holds its crossing point becomes the split duct; the
            // other duct's crossing point becomes the extension point.
            HYPiping<MEPCurve> firstPiping = new HYPiping<MEPCurve>(lstMepCurve[0]);
            HYPiping<MEPCurve> secondPiping = new HYPiping<MEPCurve>(lstMepCurve[1]);
            MEPCurve firstCurve = firstPiping.Piping;
            MEPCurve secondCurve = secondPiping.Piping;
            ObmeMex obmeMex = new ObmeMex((firstCurve.Location as LocationCurve).Curve as Line);
            XYZ firstCrossing = firstPiping.GetDefPlaneInterPoint(secondCurve);
            XYZ secondCrossing = secondPiping.GetDefPlaneInterPoint(firstCurve);
            if (obmeMex.IsPointOnLine(firstCrossing))
            {
                splitMep = firstCurve;
                notSplitMep = secondCurve;
                ptExtend = secondCrossing;
                ptSplit = firstCrossing;
            }
            else
            {
                splitMep = secondCurve;
                notSplitMep = firstCurve;
                ptExtend = firstCrossing;
                ptSplit = secondCrossing;
            }
            // angleInter is the complement of dCalcAngle. With dCalcAngle = π/4 and a 2 ft gap
            // between ptExtend and ptSplit, tan(π/4)·2 moves ptExtend 2 ft. With dCalcAngle = π/2
            // the move is 0, and the duct curve is left unchanged.
            double angleInter = Math.PI / 2 - dCalcAngle;

            double distance = ptExtend.DistanceTo(ptSplit); //外延点到剖切点的距离

            double dist_inter = Math.Tan(angleInter) * distance;  //每次计算的偏移量为

            // ptConnectDir points from the extension point toward the nearer connector of the
            // unsplit duct. ptConnectEnd lies beyond that connector by the duct's current length.
            XYZ ptConnector = new HYPiping<MEPCurve>(notSplitMep).GetNearConnectorToPoint(ptExtend).Origin;
            XYZ ptConnectDir = (ptConnector - ptExtend).Normalize();
            double ductLen = (notSplitMep.Location as LocationCurve).Curve.ApproximateLength;
            XYZ ptConnectEnd = ptConnector + ptConnectDir.Multiply(ductLen);
            XYZ ptExtendEnd = ptExtend + ptConnectDir.Multiply(dist_inter);
            XYZ newPtConnectDir = (ptConnectEnd - ptExtendEnd).Normalize();
            // If the shifted extension point has passed ptConnectEnd, the direction flips and the
            // method fails without touching the model.
            if (ptConnectDir.IsAlmostEqualTo(newPtConnectDir))
            {
                // On success the unsplit duct's location is replaced by a line from ptConnectEnd
                // to the shifted point, so a transaction must already be open.
                ptExtend = ptExtendEnd;
                //直线在三维情况修改与点不相交
                if (angleInter != 0.0)
                    (notSplitMep.Location as LocationCurve).Curve = Line.CreateBound(ptConnectEnd, ptExtend) as Curve;
            }
            else
                return false;

            return true;
        }
        #endregion




        #region 不知道作用.直线相交



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Duct FindJunctionDuct(IList<Duct> mepcs)
        {
            Duct rstDuct = null;
            // mepcs must hold at least two ducts because both are read before the count check; any
            // count other than 2 returns null.
            HYPiping<Duct> m0 = new HYPiping<Duct>(mepcs[0]);
            HYPiping<Duct> m1 = new HYPiping<Duct>(mepcs[1]);
            if (mepcs.Count == 2)
            {
                XYZ pt = m0.IntersectionPoint(m1.Piping);
                if (pt != null)
                {
                    // The junction duct is the one whose own curve contains the crossing point;
                    // the first duct wins if both qualify.
                    if (m0.IsPointOnPipingCurve(pt))
                    {
                        rstDuct = m0.Piping;
                    }
                    else if (m1.IsPointOnPipingCurve(pt))
                    {
                        rstDuct = m1.Piping;
                    }
                }
            }
            return rstDuct;
        }
        #endregion


        #region 获取族实例位置点
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetLocationPoint(FamilyInstance instance)
        {
            return (instance.Location as LocationPoint).Point;
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetConnectorSize(Connector cnt)
        {
            double ductW = 0.0;
            // Rectangular connectors give their width, round ones their diameter; any other shape
            // gives 0.
            if (cnt.Shape == ConnectorSharp.Rect)
            {
                ductW = cnt.Width;
            }
            else if (cnt.Shape == ConnectorSharp.Round)
            {
                ductW = 2 * cnt.Radius;
            }
            return ductW;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetScaledConnectorOrigin(Connector cnt, int ifactor=2)
        {
            XYZ pt = null;
            if (cnt != null)
            {
                Transform tF = cnt.CoordinateSystem;
                // Moves the origin along the connector's Z axis by ifactor times the size.
                // Example: round, radius 0.25 ft, factor 2, gives 2 × 0.5 = 1 ft. A null connector
                // gives null.
                pt = cnt.Origin +ifactor * GetConnectorSize(cnt) * tF.BasisZ;
            }
            return pt;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetOffsetConnectorOrigin(Connector cnt,double dx)
        {
            XYZ pt = null;
            if (cnt != null)
            {
                Transform tF = cnt.CoordinateSystem;
                // Same as the scaled version but with an absolute offset dx along the connector's
                // Z axis.
                pt = cnt.Origin + dx* tF.BasisZ;
            }
            return pt;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        IList<HYPiping<Duct>> GroupDuctPairs(IList<Duct> ducts)
        {
            IList<HYPiping<Duct>> ductRsts = new List<HYPiping<Duct>>();
            IList<HYPiping<Duct>> lstHypMepcs = new List<HYPiping<Duct>>();
            foreach (Duct cutDuct in ducts)
            {
                lstHypMepcs.Add(new HYPiping<Duct>(cutDuct));
            }

            // Sorting by system id makes ducts of the same system adjacent, so the loop can work
            // on runs of equal ids.
            lstHypMepcs = lstHypMepcs.OrderBy(a => a.GetSystemElementId().IntegerValue).ToList();
            int nCount = lstHypMepcs.Count;
            // From each run of two or more equal ids, the first two ducts are kept and single
            // ducts are dropped. A run that reaches the end of the list keeps giving pairs.
            // Example ids A,A,A,B,B → A0,A1,B3,B4; A,B,B → B1,B2.
            for (int iLoop = 0; iLoop < nCount; iLoop += 2)
            {
                if (iLoop + 1 < nCount)
                {
                    if (lstHypMepcs[iLoop].GetSystemElementId().IntegerValue == lstHypMepcs[iLoop + 1].GetSystemElementId().IntegerValue)
                    {
                        ductRsts.Add(lstHypMepcs[iLoop]);
                        ductRsts.Add(lstHypMepcs[iLoop + 1]);
                        // Looks for the first index j where the id changes. Setting iLoop to j−1
                        // makes the next step of +2 start at j+1, the first duct of the next run.
                        for (int jLoop = iLoop + 1; jLoop < nCount; jLoop++)
                        {
                            if (jLoop + 1 < nCount)
                            {
                                if (lstHypMepcs[jLoop].GetSystemElementId().IntegerValue != lstHypMepcs[jLoop + 1].GetSystemElementId().IntegerValue)
                                {
                                    iLoop = jLoop - 1;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // On a mismatch this undoes one of the +2, so the next check starts one
                        // duct later.
                        iLoop--;
                    }
                }
            }
            return ductRsts;
        }

      

        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetCurveIntersection(Curve first, Curve second)
        {
            XYZ ptInter = new XYZ();
            ptInter = null;
            IntersectionResultArray iras = new IntersectionResultArray();
            SetComparisonResult scrResult = first.Intersect(second, out iras);
            // Returns only the first intersection point; disjoint curves or an empty result give
            // null.
            if (scrResult != SetComparisonResult.Disjoint && iras != null && !iras.IsEmpty)
            {
                ptInter = iras[0].XYZPoint;
            }
            return ptInter;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        XYZ GetIntersectionWithinTolerance(Curve one, Curve two, double dError)
        {
            XYZ ptRst = new XYZ();
            ptRst = null;
            // The candidate point comes from BradaDor.GetDLineP applied to both curves' endpoints.
            XYZ ptIntsection = BradaDor.GetDLineP(one.GetHYEndPoint(0), one.GetHYEndPoint(1), two.GetHYEndPoint(0), two.GetHYEndPoint(1));
            // Makes the first curve unbound, which changes the caller's curve, so the tolerance
            // test measures distance to its infinite line.
            one.MakeUnbound();
            if (one.Distance(ptIntsection) <= dError)
            {
                ptRst = ptIntsection;
            }
            return ptRst;
        }






        #region 连接
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalElbow(Duct duct, FamilyInstance airTerminal, int terminalConnType)
        {
            bool b = false;
            SubTransaction st = null;
            try
            {
                Document doc = duct.Document;
                Connector cntAT = GetValidConnector(airTerminal);
                // All model changes run in a sub-transaction so they can be rolled back as one
                // unit if anything fails.
                st = new SubTransaction(doc);
                st.Start();
                IList<XYZ> ptLst = new List<XYZ>();
                ptLst.Add(cntAT.Origin);
                // The terminal's connection axis runs from the connector origin to the point from
                // GetConnectorOffsetPoint. It is tested against the duct's connector-to-connector
                // segment with a 0.001 ft tolerance.
                ptLst.Add(GetConnectorOffsetPoint(cntAT));

                HYPiping<Duct> hypDuct = new HYPiping<Duct>(duct);
                Curve curEquip = ptLst[0].HYGetBound(ptLst[1]) as Curve;
                Curve curTemp = hypDuct.StartConnector.Origin.HYGetBound(hypDuct.EndConnector.Origin) as Curve;
                XYZ ptInter = GetIntersectionWithinTolerance(curEquip, curTemp, 0.001);
                if (ptInter != null)
                {
                    // An already connected terminal, or no intersection, leaves the model
                    // unchanged and returns false.
                    if (!cntAT.IsConnected)
                    {
                        Duct terminalConntDuct = null;
                        // Type 0 builds a rigid duct from the intersection to the terminal; any
                        // other value uses ConnectFlexDuct.
                        if (terminalConnType == 0)
                        {
                            terminalConntDuct = BradaDor.NewDuct(hypDuct.Piping, ptInter, cntAT.Origin);
                            ApplyConnectorSize(cntAT, terminalConntDuct, false);
                            doc.Regenerate();
                            HYPiping<Duct> hypTerminalConntDuct = new HYPiping<Duct>(terminalConntDuct);
                            Connector cntTerminalConntDuct;
                            // Rotates the new duct so its cross-section matches the main duct: by
                            // π minus the main duct's X-axis angle when the duct is not on the Y
                            // axis, then a further quarter turn if its connector's Y axis differs
                            // from the terminal's.
                            if (!hypDuct.IsYAxis())
                            {
                                double dXAngle = hypDuct.GetXAxisAngle();
                                hypTerminalConntDuct.Rotate(Math.PI - dXAngle);
                            }
                            cntTerminalConntDuct = hypTerminalConntDuct.GetCloseConnector(cntAT.Origin, false);
                            if (!AreYAxesAligned(cntAT, cntTerminalConntDuct))
                            {
                                hypTerminalConntDuct.Rotate(Math.PI / 2);
                            }
                            // The Regenerate after connecting brings geometry up to date before
                            // the elbow step looks up connectors near ptInter.
                            cntTerminalConntDuct.ConnectTo(cntAT);
                            doc.Regenerate();
                        }
                        else
                        {
                            terminalConntDuct = ConnectFlexDuct(doc, ptInter, cntAT, hypDuct);
                        }
                        HYPiping<Duct> hypTerminalConntDuct1 = new HYPiping<Duct>(terminalConntDuct);
                        Connector cntDuct = hypDuct.GetCloseConnector(ptInter, false);
                        Connector cntAT_Duct = hypTerminalConntDuct1.GetCloseConnector(ptInter, false);
                        // The elbow needs both connectors at ptInter to be free; otherwise nothing
                        // is added and false is returned.
                        if (cntDuct != null && cntAT_Duct != null && !cntDuct.IsConnected && !cntAT_Duct.IsConnected)
                        {
                            doc.Create.NewElbowFitting(cntDuct, cntAT_Duct);
                            b = true;
                        }
                    }

                }
                // Commits even when no elbow was added, since any duct created stays in the model.
                st.Commit();
                return b;
            }
            catch (Exception ex)
            {
                b = false;
                return b;
            }
            finally
            {
                // The finally block rolls back any sub-transaction that did not commit, such as
                // after an exception, so partial ducts are discarded.
                if (st != null)
                {
                    TransactionStatus tsStatus = TransactionStatus.Uninitialized;
                    tsStatus = st.GetStatus();
                    if (TransactionStatus.Committed != tsStatus)
                    {
                        st.RollBack();
                    }
                }
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalElbow(Duct duct, FamilyInstance airTerminal, int terminalConnType, ref string connMSG)
        {
            bool b = false;
            try
            {
                Document doc = duct.Document;
                Connector cntAT = GetValidConnector(airTerminal);
                IList<XYZ> ptLst = new List<XYZ>();
                ptLst.Add(cntAT.Origin);
                ptLst.Add(GetConnectorOffsetPoint(cntAT));

                HYPiping<Duct> hypDuct = new HYPiping<Duct>(duct);
                Curve curEquip = ptLst[0].HYGetBound(ptLst[1]) as Curve;
                Curve curTemp = hypDuct.StartConnector.Origin.HYGetBound(hypDuct.EndConnector.Origin) as Curve;
                XYZ ptInter = GetIntersectionWithinTolerance(curEquip, curTemp, 0.001);
                if (ptInter != null)
                {
                    if (!cntAT.IsConnected)
                    {
                        Duct terminalConntDuct = null;
                        // Unlike the overload above, this one opens no sub-transaction, so its
                        // changes belong to whatever transaction the caller has open. It sizes
                        // both duct types to the terminal connector, and the new duct is neither
                        // rotated nor connected to the terminal.
                        if (terminalConnType == 0)
                        {
                            terminalConntDuct = BradaDor.NewDuct(hypDuct.Piping, ptInter, cntAT.Origin);
                        }
                        else
                        {
                            terminalConntDuct = ConnectFlexDuct(doc, ptInter, cntAT, hypDuct);
                        }
                        ApplyConnectorSize(cntAT, terminalConntDuct, false);
                        doc.Regenerate();
                        HYPiping<Duct> hypTerminalConntDuct = new HYPiping<Duct>(terminalConntDuct);
                        Connector cntDuct = hypDuct.GetCloseConnector(ptInter, false);
                        Connector cntAT_Duct = hypTerminalConntDuct.GetCloseConnector(ptInter, false);
                        // Same elbow rule as above: both connectors at the intersection must exist
                        // and be free.
                        if (cntDuct != null && cntAT_Duct != null && !cntDuct.IsConnected && !cntAT_Duct.IsConnected)
                        {
                            doc.Create.NewElbowFitting(cntDuct, cntAT_Duct);
                            b = true;
                        }
                    }

                }
                return b;
            }
            catch (Exception ex)
            {
                b = false;
                return b;
            }
        }
        #endregion
    }

}
