/*
 * Suppresses Revit warnings for chosen transactions and moves side air vent families onto the
 * segments of a split duct. HideWarningKit stores transaction names, and its OnFailuresProcessing
 * handler, once subscribed by a caller, deletes warnings from those transactions and rolls back on
 * any other failure. ModifySideAirVentManager first collects, with GetOneDuctSideAirVents, the
 * hanger instances reached through one duct's connectors. ModifyDuctSideAirVents then matches each
 * of them to a split segment by projection, moves it and reconnects it. Each SideAirVentData keeps
 * the duct line it was built with, and that line is later the reference for the move offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;
using NorvaDor;


namespace WelviVio.HVAC.DuctSideAirVent
{
    /// <summary>
    /// 隐藏Revit提示信息
    /// </summary>
    public class HideWarningKit
    {
        /// <summary>
        /// Transaction names whose warnings are handled here, compared by exact string equality
        /// with FailuresAccessor.GetTransactionName().
        /// </summary>
        private List<String> lstTransName;

        /// <summary>
        /// A null or empty name leaves the list empty, so the handler then returns Continue for
        /// every transaction.
        /// </summary>
        public HideWarningKit(String strTransName)
        {
            lstTransName = new List<string>();

            if (String.IsNullOrEmpty(strTransName))
            {
                return;
            }

            lstTransName.Add(strTransName);
        }

        /// <summary>
        /// Copies the names into a new list, so later edits to the caller's list do not change
        /// filtering; null or empty input gives an empty list.
        /// </summary>
        public HideWarningKit(List<String> lstTransName)
        {
            this.lstTransName = new List<string>();

            if (null != lstTransName && 0 < lstTransName.Count)
            {
                this.lstTransName.AddRange(lstTransName);
            }
        }


        /// <summary>
        /// With no failure messages, or with a transaction whose name is not in the list, it
        /// returns Continue and leaves Revit's normal handling in place.
        /// </summary>
        public void OnFailuresProcessing(Object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor fas = e.GetFailuresAccessor();

            String strTransName = fas.GetTransactionName();

            IList<FailureMessageAccessor> lstFailureMsgs = fas.GetFailureMessages();

            if (0 == lstFailureMsgs.Count)
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            // Warnings are deleted one at a time, and the first message of any other severity
            // rolls back the whole transaction, even after earlier warnings were deleted.
            if (this.lstTransName.Contains(strTransName))
            {
                foreach (FailureMessageAccessor msgAccessor in lstFailureMsgs)
                {
                    if (FailureSeverity.Warning == msgAccessor.GetSeverity())
                    {
                        fas.DeleteWarning(msgAccessor);

                        continue;
                    }
                    else
                    {
                        e.SetProcessingResult(FailureProcessingResult.ProceedWithRollBack);
                        return;
                    }
                }

                //其余的提示信息一律不考虑, 直接禁止掉.
                e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
                return;
            }
            else
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }
        }
    }


    public class ModifySideAirVentManager
    {
        /// <summary>
        /// Walks two connector hops: from duct connectors to instances whose family name contains
        /// "送排风口", then from their connectors to instances whose family name contains "送排风口支吊架".
        /// Each hit becomes a SideAirVentData bound to this duct, and no duplicate check is made.
        /// </summary>
        public static List<SideAirVentData> GetOneDuctSideAirVents(Duct duct)
        {
            List<SideAirVentData> lstAirVent = new List<SideAirVentData>();

            List<FamilyInstance> lstBoxes = new List<FamilyInstance>();

            Autodesk.Revit.DB.ConnectorSet cntSet = duct.ConnectorManager.Connectors;

            foreach (Connector cnt in cntSet)
            {
                foreach (Connector refCnt in cnt.AllRefs)
                {
                    if (refCnt.Owner is FamilyInstance)
                    {
                        FamilyInstance fi = refCnt.Owner as FamilyInstance;

                        if (fi.Symbol.Family.Name.Contains("送排风口")) lstBoxes.Add(fi);
                    }
                }
            }


            foreach (FamilyInstance fi in lstBoxes)
            {
                Autodesk.Revit.DB.ConnectorSet cntSet2 = fi.MEPModel.ConnectorManager.Connectors;

                foreach (Connector cnt_V in cntSet2)
                {
                    foreach (Connector refCnt2 in cnt_V.AllRefs)
                    {
                        if (refCnt2.Owner is FamilyInstance)
                        {
                            FamilyInstance fi1 = refCnt2.Owner as FamilyInstance;

                            if (fi1.Symbol.Family.Name.Contains("送排风口支吊架"))
                            {
                                SideAirVentData sdAirData = new SideAirVentData(duct, fi1);

                                lstAirVent.Add(sdAirData);
                            }
                        }
                    }
                }
            }

            return lstAirVent;
        }


        /// <summary>
        /// Every segment is matched against every vent before any vent is moved, so moves made for
        /// one segment do not change which vents match another.
        /// </summary>
        public static void ModifyDuctSideAirVents(List<SideAirVentData> lstSideAireVent, List<Duct> lstSplitDuct)
        {
            Dictionary<Duct, List<SideAirVentData>> dicLongestDuctAndVents = new Dictionary<Duct, List<SideAirVentData>>();

            foreach (Duct longestDuct in lstSplitDuct)
            {
                Line line = DuctAndSideAirVentUtil.GetDuctLocLine(longestDuct);

                // The unbound copy lets points beyond the segment's ends still project, so the
                // on-segment test below is what decides containment.
                Curve ductInfinity = line.Clone();
                ductInfinity.MakeUnbound();

                if (null == line) continue;

                //获取在长风管上的风口.
                List<SideAirVentData> lstOnDuct = new List<SideAirVentData>();
                foreach (var sideVent in lstSideAireVent)
                {
                    Line ventLine = DuctAndSideAirVentUtil.GetSideAirVentWidthLine(sideVent.SideAirVentFam);
                    if (null == ventLine) continue;

                    //方向有一个是向量平行.
                    bool isParallelRight = Geometry.IsParallel(line.Direction.Normalize(), sideVent.LineDuct.Direction.Normalize());
                    if (!isParallelRight) continue;

                    XYZ pt1InDuct = ductInfinity.Project(ventLine.GetEndPoint(0)).XYZPoint;
                    XYZ pt2InDuct = ductInfinity.Project(ventLine.GetEndPoint(1)).XYZPoint;

                    // Both width end points must lie within the segment, within 1e-09, so a vent
                    // that straddles a split point matches neither piece.
                    bool isPt1InDuct = Geometry.Is_Point_OnSegment(line.GetEndPoint(0), line.GetEndPoint(1), pt1InDuct, 1e-09);
                    bool isPt2InDuct = Geometry.Is_Point_OnSegment(line.GetEndPoint(0), line.GetEndPoint(1), pt2InDuct, 1e-09);

                    if (isPt1InDuct && isPt2InDuct)
                        lstOnDuct.Add(sideVent);
                }

                if (lstOnDuct.Count > 0)
                {
                    // A duct listed twice in lstSplitDuct makes Dictionary.Add throw
                    // ArgumentException here.
                    dicLongestDuctAndVents.Add(longestDuct, lstOnDuct);
                }
            }

            #region 移动风口族.

            foreach (KeyValuePair<Duct, List<SideAirVentData>> kv in dicLongestDuctAndVents)
            {
                Duct duct = kv.Key;
                foreach (var vent in kv.Value)
                {
                    ModifyClippedDuctSideAirVent(duct, vent);
                }
            }

            #endregion 移动风口族.
        }

        /// <summary>
        /// Moves one vent by the offset between its stored duct line and the segment line, plus a
        /// fixed push against its HVAC connector's Z axis, and then reconnects it. MoveElement
        /// changes the document, so the caller must have a transaction open.
        /// </summary>
        private static void ModifyClippedDuctSideAirVent(Duct splitDuct, SideAirVentData sideAirVentData)
        {
            Line lineOrginal = sideAirVentData.LineDuct;

            Line lineSplit = DuctAndSideAirVentUtil.GetDuctLocLine(splitDuct);

            XYZ vDupliPos = DuctAndSideAirVentUtil.GetTwoLineVector(lineOrginal, lineSplit);

            // Fixed distance in Revit internal units (feet), applied along the connector direction
            // below.
            double dSafeDis = 4.593175853018373;

            // BasisZ is negated, so the push goes opposite to the way the vent's connector faces.
            XYZ vSafe = -BradaDor.GetElementConnector(Domain.DomainHvac, sideAirVentData.SideAirVentFam).CoordinateSystem.BasisZ;            
            vSafe = vSafe.Multiply(dSafeDis);

            //移动固定.
            ElementTransformUtils.MoveElement(splitDuct.Document, sideAirVentData.SideAirVentFam.Id, vDupliPos + vSafe);

            HYDuctConnect connect = new HYDuctConnect();
            String funType = String.Empty;
            Int32 iIndex = -1;
            // The two calls must run in this order: CheckTerminalBeCovered fills iIndex, which
            // starts at -1, and the take-off call then receives that index.
            connect.CheckTerminalBeCovered(splitDuct, sideAirVentData.SideAirVentFam, ref iIndex, true);
            connect.DuctConnSideTerminalTakeOff(splitDuct, sideAirVentData.SideAirVentFam, ref funType, iIndex, false);
        }
    }
}
