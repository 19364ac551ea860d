/*
 * Applies externally supplied sizes to HVAC ducts, duct accessories and duct fittings in a Revit
 * document, then repositions the ducts it changed. Update walks the node list inside one
 * transaction and dispatches each element by category: ducts get their diameter or width and
 * height parameters set, and accessories and fittings have their connector sizes changed. Fittings
 * are routed further by part type, to routines that match each connector to the neighbouring
 * element it joins. After regeneration and commit, the same transaction object is restarted to
 * call MovePiping on every duct collected in the first pass. Size values from the info objects are
 * divided by 1000 before use, and rectangular sizes are applied so the longer side stays on the
 * axis it already had.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    /// <summary>
    /// Update duct and fitting
    /// </summary>
    public class HVACDuctUpdater : ElementsUpdater
    {
        public HVACDuctUpdater(Document doc, List<HYUpdateElementInfo> listNodes) : base(doc, listNodes)
        {
        }

        /// <summary>
        /// Returns true only when every handled element updated and the transaction reached
        /// Committed, and false otherwise; on failure FailedString carries either a looked-up
        /// message or the exception text.
        /// </summary>
        protected override bool Update(string docTitle)
        {
            bool succeeded = true;
            // New duct element list
            List<Element> listElements = new List<Element>();
            // Start transaction
            Transaction ts = new Transaction(document, StringLookup.StringLookup.GetString(0));
            ts.Start();
            try
            {
                // Nodes are expected to share one document title: the first node whose title
                // differs from docTitle stops the whole loop, so nodes after it are not processed
                // even if they match.
                foreach (var singleEle in nodesToUpdate)
                {
                    if (singleEle.DocumentTitle == docTitle)
                    {
                        // Get the element instance by the ID
                        Element ele = document.GetElement(new ElementId(singleEle.ElementID));
                        // Ids that resolve to nothing, and elements in other categories, are
                        // skipped without changing succeeded.
                        if (ele != null)
                        {
                            // Duct
                            if (CheckCategory(ele, BuiltInCategory.OST_DuctCurves))
                            {
                                // Ducts are remembered so the second transaction can move them
                                // after their new sizes have been committed.
                                listElements.Add(ele);
                                succeeded &= UpdateDuct(ele, singleEle);
                            }
                            else if (CheckCategory(ele, BuiltInCategory.OST_DuctAccessory))
                            {
                                succeeded &= UpdateDuctAccessory(ele, singleEle);
                            }
                            else if (CheckCategory(ele, BuiltInCategory.OST_DuctFitting))
                            {
                                succeeded &= UpdateDuctFitting(ele, singleEle);
                            }
                        }
                    }
                    else
                    {
                        // A title mismatch is treated as a failure for the batch, not as a node to
                        // skip.
                        FailedString = StringLookup.StringLookup.GetString(12);
                        succeeded = false;
                        break;
                    }
                }

                // Regenerate runs before the commit so the new sizes are propagated to connected
                // geometry before the rotation pass reads it.
                document.Regenerate();
                // The result of the first commit is combined with the accumulated flag, so a
                // per-element failure is still reported when the transaction itself commits.
                succeeded &= ts.Commit() == TransactionStatus.Committed;
                
                // Restarting the committed transaction opens a second, separate undoable step for
                // the moves; if this phase throws, the catch records the error and the finally
                // block rolls back only this second phase.
                ts.Start();
                HYRotateFamilyInstance rotateFun = new HYRotateFamilyInstance();
                foreach (Element ele in listElements)
                {
                    Duct duct = ele as Duct;
                    if (duct != null)
                    {
                        rotateFun.MovePiping(duct);
                    }
                }
                // The return value of this commit is not checked here; the finally block reads the
                // status instead and turns anything other than Committed into a rollback and a
                // false result.
                ts.Commit();
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is stored rather than only
                // the message.
                FailedString = ex.ToString();
                succeeded = false;
            }
            finally
            {
                ts.GetStatus();
                if (ts != null && ts.GetStatus() != TransactionStatus.Committed)
                {
                    ts.RollBack();
                    succeeded = false;
                }
            }

            return succeeded;
        }

        /// <summary>
        /// Returns false when the element is not a Duct or no info is given, and true otherwise;
        /// the SetDistance calls themselves do not affect the result.
        /// </summary>
        protected bool UpdateDuct(Element ele, HYUpdateElementInfo eleInfo)
        {
            if (ele is Duct && eleInfo != null)
            {
                if (eleInfo.Shape == HYUpdateElementShape.Round)
                {
                    // Only Round uses the diameter parameter; any other shape value, including the
                    // default Invalid, takes the rectangular branch.
                    SetDistance(ele, BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, eleInfo.Diameter / 1000);
                }
                else
                {
                    double valW = GetValue(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                    double valH = GetValue(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                    // The converted values are only used to decide which input side is longer; the
                    // parameters themselves are set from the raw values divided by 1000.
                    double inputW = DistanceToStd(eleInfo.Width / 1000d);
                    double inputH = DistanceToStd(eleInfo.Height / 1000d);
                    // The larger input side is assigned to whichever axis is already larger on the
                    // duct. Example: an existing duct 400 wide by 200 high with input Width 300
                    // and Height 500 falls into the else branch with inputH > inputW, so width
                    // becomes 500 and height 300.
                    if (valH > valW)
                    {
                        if (inputH > inputW)
                        {
                            SetDistance(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, eleInfo.Width / 1000d);
                            SetDistance(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, eleInfo.Height / 1000d);
                        }
                        else
                        {
                            SetDistance(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, eleInfo.Height / 1000d);
                            SetDistance(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, eleInfo.Width / 1000d);
                        }
                    }
                    else
                    {
                        // When the two sides are equal, either branch gives the same result, so
                        // ties need no special case.
                        if (inputH > inputW)
                        {
                            SetDistance(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, eleInfo.Height / 1000d);
                            SetDistance(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, eleInfo.Width / 1000d);
                        }
                        else
                        {
                            SetDistance(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, eleInfo.Width / 1000d);
                            SetDistance(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, eleInfo.Height / 1000d);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every HVAC-domain connector on the accessory receives the same size from the accessory's
        /// own info. The result is true when the element is not a FamilyInstance or has no HVAC
        /// connectors, and false if any connector update fails.
        /// </summary>
        protected bool UpdateDuctAccessory(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool res = true;
            FamilyInstance fi = ele as FamilyInstance;
            if (fi != null)
            {
                var conns = GetElementConnectors(fi);
                foreach (var conn in conns)
                {
                    if (conn.Domain == Domain.DomainHvac)
                    {
                        res &= UpdateConnector(conn, eleInfo);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Returns false when the info is not an HYUpdateAttachedEleInfo, when the element has no
        /// MechanicalFitting model, or when the part type is none of those handled below.
        /// </summary>
        protected bool UpdateDuctFitting(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool res = false;
            FamilyInstance fi = ele as FamilyInstance;
            // The null-conditional operator yields null for non-family elements, so one check of
            // mf covers both cases.
            MechanicalFitting mf = fi?.MEPModel as MechanicalFitting;
            HYUpdateAttachedEleInfo attachedEleInfo = eleInfo as HYUpdateAttachedEleInfo;
            if (attachedEleInfo != null)
            {
                if (mf != null)
                {
                    if (mf.PartType == PartType.Transition)
                    {
                        res = UpdateTrans(fi, attachedEleInfo);
                    }
                    else if (mf.PartType == PartType.Elbow)
                    {
                        res = UpdateElbow(fi, attachedEleInfo);
                    }
                    else if (mf.PartType == PartType.TapPerpendicular || mf.PartType == PartType.TapAdjustable)
                    {
                        res = UpdateTaper(fi, attachedEleInfo);
                    }
                    else if (mf.PartType == PartType.Tee)
                    {
                        res = UpdateTee(fi, attachedEleInfo);
                    }
                    else if (mf.PartType == PartType.Cross)
                    {
                        res = UpdateCross(fi, attachedEleInfo);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// For each connector, the size comes from the info whose ElementID equals the owner of the
        /// connector it is joined to, so each end of the transition takes its neighbour's size.
        /// Unconnected or unmatched connectors are left unchanged and do not affect the result.
        /// </summary>
        protected bool UpdateTrans(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool res = true;
            if (fi != null && attachedEleInfo != null)
            {
                var mp = GetElementConnectors(fi);
                foreach (var conn in mp)
                {
                    Connector refConn = GetConnectConnector(conn);
                    if (refConn != null)
                    {
                        // The In and Out checks are independent ifs, so a connector whose
                        // neighbour matches both infos is sized twice, and the Out size is the one
                        // kept.
                        if (attachedEleInfo.InElementInfo != null && refConn.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                        {
                            res &= UpdateConnector(conn, attachedEleInfo.InElementInfo);
                        }
                        if (attachedEleInfo.OutElementInfo != null && refConn.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                        {
                            res &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Every connector on the elbow takes the size of OutElementInfo. The Horizontal flag read
        /// here is the fitting's own flag, not the neighbour's, and it chooses between the
        /// shape-aware and the vertical sizing routines.
        /// </summary>
        protected bool UpdateElbow(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool res = true;
            if (fi != null && attachedEleInfo != null)
            {
                var mp = GetElementConnectors(fi);
                if (attachedEleInfo.Horizontal)
                {
                    foreach (var conn in mp)
                    {
                        // If OutElementInfo is null, UpdateConnector returns false, so the elbow
                        // reports failure.
                        res &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                    }
                }
                else
                {
                    foreach (var conn in mp)
                    {
                        res &= UpdateConnectorVertical(conn, attachedEleInfo.OutElementInfo);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Works like UpdateTrans with a third candidate, SideElementInfo, for the branch
        /// connector; the Id matching decides which connector counts as the branch, not the
        /// connector order.
        /// </summary>
        protected bool UpdateTee(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool res = true;
            if (fi != null && attachedEleInfo != null)
            {
                var mp = GetElementConnectors(fi);
                foreach (var conn in mp)
                {
                    Connector refConn = GetConnectConnector(conn);
                    if (refConn != null)
                    {
                        if (attachedEleInfo.InElementInfo != null && refConn.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                        {
                            res &= UpdateConnector(conn, attachedEleInfo.InElementInfo);
                        }
                        if (attachedEleInfo.OutElementInfo != null && refConn.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                        {
                            res &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                        }
                        if (attachedEleInfo.SideElementInfo != null && refConn.Owner.Id.IntegerValue == attachedEleInfo.SideElementInfo.ElementID)
                        {
                            res &= UpdateConnector(conn, attachedEleInfo.SideElementInfo);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Works like UpdateTee with a fourth candidate, Side2ElementInfo, so each of the four
        /// branches can take the size of its own neighbour.
        /// </summary>
        protected bool UpdateCross(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool res = true;
            if (fi != null && attachedEleInfo != null)
            {
                var mp = GetElementConnectors(fi);
                foreach (var conn in mp)
                {
                    Connector refConn = GetConnectConnector(conn);
                    if (refConn != null)
                    {
                        if (attachedEleInfo.InElementInfo != null && refConn.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                        {
                            res &= UpdateConnector(conn, attachedEleInfo.InElementInfo);
                        }
                        if (attachedEleInfo.OutElementInfo != null && refConn.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                        {
                            res &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                        }
                        if (attachedEleInfo.SideElementInfo != null && refConn.Owner.Id.IntegerValue == attachedEleInfo.SideElementInfo.ElementID)
                        {
                            res &= UpdateConnector(conn, attachedEleInfo.SideElementInfo);
                        }
                        if (attachedEleInfo.Side2ElementInfo != null && refConn.Owner.Id.IntegerValue == attachedEleInfo.Side2ElementInfo.ElementID)
                        {
                            res &= UpdateConnector(conn, attachedEleInfo.Side2ElementInfo);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Reports success for any non-null fitting and info without changing any connector size.
        /// </summary>
        protected bool UpdateTaper(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool res = false;
            if (fi != null && attachedEleInfo != null)
            {
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Maps a Round or rectangular info onto a Round or Rectangular connector. Other connector
        /// profiles are left untouched but still count as success. Any exception from the setters
        /// is swallowed and reported as false.
        /// </summary>
        protected bool UpdateConnector(Connector conn, HYUpdateElementInfo eleInfo)
        {
            bool res = false;
            if (conn != null && eleInfo != null)
            {
                try
                {
                    if (eleInfo.Shape == HYUpdateElementShape.Round)
                    {
                        if (conn.Shape == ConnectorProfileType.Round)
                        {
                            // The diameter is halved and divided by 1000 before conversion,
                            // because the connector takes a radius.
                            conn.Radius = DistanceToStd((eleInfo.Diameter / 2) / 1000);
                        }
                        else if (conn.Shape == ConnectorProfileType.Rectangular)
                        {
                            // A round size on a rectangular connector becomes a square whose side
                            // equals the diameter.
                            conn.Width = DistanceToStd(eleInfo.Diameter / 1000);
                            conn.Height = DistanceToStd(eleInfo.Diameter / 1000);
                        }
                    }
                    else
                    {
                        double inputW = DistanceToStd(eleInfo.Width / 1000d);
                        double inputH = DistanceToStd(eleInfo.Height / 1000d);
                        // A rectangular size on a round connector uses half of the longer side as
                        // the radius. Example: Width 400 and Height 250 give half of the converted
                        // 400.
                        double diameter = inputH > inputW ? inputH / 2 : inputW / 2;
                        if (conn.Shape == ConnectorProfileType.Round)
                        {
                            conn.Radius = diameter;
                        }
                        else if (conn.Shape == ConnectorProfileType.Rectangular)
                        {
                            // As in UpdateDuct, the longer input side goes to whichever connector
                            // axis is already longer; when width is greater than or equal to
                            // height, the width ends up with the larger or equal input value.
                            if (conn.Height > conn.Width)
                            {
                                if (inputH > inputW)
                                {
                                    conn.Height = inputH;
                                    conn.Width = inputW;
                                }
                                else
                                {
                                    conn.Width = inputH;
                                    conn.Height = inputW;
                                }
                            }
                            else
                            {
                                if (inputH < inputW)
                                {
                                    conn.Height = inputH;
                                    conn.Width = inputW;
                                }
                                else
                                {
                                    conn.Width = inputH;
                                    conn.Height = inputW;
                                }
                            }
                        }
                    }
                    res = true;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }

            }
            return res;
        }

        /// <summary>
        /// Unlike UpdateConnector, this routine does not branch on the connector profile and does
        /// not check eleInfo for null; it sets either the radius or the width and height directly,
        /// and any exception inside the try makes it return false.
        /// </summary>
        protected bool UpdateConnectorVertical(Connector conn, HYUpdateElementInfo eleInfo)
        {
            bool res = false;
            if (conn != null)
            {
                try
                {
                    if (eleInfo.Shape == HYUpdateElementShape.Round)
                    {
                        conn.Radius = DistanceToStd((eleInfo.Diameter / 2 ) / 1000);
                    }
                    else
                    {
                        double inputW = DistanceToStd(eleInfo.Width / 1000d);
                        double inputH = DistanceToStd(eleInfo.Height / 1000d);
                        // Uses the same orientation rule as UpdateConnector: the longer input side
                        // is written to the axis the connector already has as its longer one.
                        if (conn.Height > conn.Width)
                        {
                            if (inputH > inputW)
                            {
                                conn.Height = inputH;
                                conn.Width = inputW;
                            }
                            else
                            {
                                conn.Width = inputH;
                                conn.Height = inputW;
                            }
                        }
                        else
                        {
                            if (inputH < inputW)
                            {
                                conn.Height = inputH;
                                conn.Width = inputW;
                            }
                            else
                            {
                                conn.Width = inputH;
                                conn.Height = inputW;
                            }
                        }
                    }
                    res = true;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }

            }
            return res;
        }
    }

    /// <summary>
    /// Carries one element's target size and identity. The updater reads DocumentTitle, ElementID,
    /// Shape, Width, Height, Diameter and Horizontal, and the remaining properties are not read in
    /// this document.
    /// </summary>
    public class HYUpdateElementInfo
    {
        /// <summary>
        /// Must equal the title passed to Update, or processing of the batch stops at this node.
        /// </summary>
        public string DocumentTitle
        {
            get; set;
        }

        /// <summary>
        /// Used both to fetch the element and, for fitting neighbours, to match against the owner
        /// Id of a connected connector.
        /// </summary>
        public int ElementID
        {
            get; set;
        }

        public string CategoryName
        {
            get; set;
        }

        public int PipeDN
        {
            get; set;
        }

        /// <summary>
        /// Width, Height and Diameter are divided by 1000 before they are applied to parameters or
        /// connectors.
        /// </summary>
        public int Width
        {
            get; set;
        }

        public int Height
        {
            get; set;
        }

        public double FLow
        {
            get; set;
        }

        public double Velocity
        {
            get; set;
        }

        public double Diameter
        {
            get; set;
        }

        /// <summary>
        /// Only Round is distinguished; every other value is sized as rectangular.
        /// </summary>
        public HYUpdateElementShape Shape
        {
            get; set;
        }

        /// <summary>
        /// Read only by UpdateElbow, which takes it from the fitting's own info to choose the
        /// sizing routine.
        /// </summary>
        public bool Horizontal
        {
            get; set;
        }

        /// <summary>
        /// The default ElementID of int.MinValue and the Invalid shape mark an info that has not
        /// been filled in; an unfilled shape is sized with the rectangular path, using zero sides.
        /// </summary>
        public HYUpdateElementInfo()
        {
            DocumentTitle = string.Empty;
            ElementID = int.MinValue;
            PipeDN = 0;
            Width = 0;
            Height = 0;
            FLow = 0;
            Velocity = 0;
            Diameter = 0;
            Shape = HYUpdateElementShape.Invalid;
            Horizontal = false;
        }
    }

    /// <summary>
    /// Info for a fitting. Each neighbour info is used only for the fitting connector whose joined
    /// element has that neighbour's ElementID. Any neighbour may be null, and a null neighbour is
    /// simply skipped by the transition, tee and cross routines.
    /// </summary>
    public class HYUpdateAttachedEleInfo : HYUpdateElementInfo
    {
        public HYUpdateElementInfo InElementInfo
        { get; set; }

        public HYUpdateElementInfo OutElementInfo
        { get; set; }

        public HYUpdateElementInfo SideElementInfo
        { get; set; }

        public HYUpdateElementInfo Side2ElementInfo
        { get; set; }

        public HYUpdateAttachedEleInfo() : base()
        {
        }
    }
}
