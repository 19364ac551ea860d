/*
 * Applies edited pipe sizes to Revit pipes, pipe accessories and pipe fittings inside one
 * transaction. Update walks the queued node records and picks a handler by the element's category;
 * for fittings it also picks by the MechanicalFitting part type. It ANDs every handler's result
 * into one flag. Pipes get a new diameter parameter, and accessories and fittings get new
 * connector radii; transitions, tees and crosses size each connector from the record of the
 * element it is joined to. Any false result skips the commit, so the finally block rolls back
 * every change made in that call.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using Autodesk.Revit.DB.Mechanical;
using System;

namespace WelviVio.Revit
{
    /// <summary>
    /// Subclass of ElementsUpdater for pipe-category elements; document, nodesToUpdate and
    /// FailedString are not declared here and so are inherited.
    /// </summary>
    public class HVACPipeUpdater : ElementsUpdater
    {
        /// <summary>
        /// Passes the document and node records straight to the base constructor; no further state
        /// is kept here.
        /// </summary>
        public HVACPipeUpdater(Document doc, List<HYUpdateElementInfo> listNodes)
            : base(doc, listNodes)
        {
        }

        /// <summary>
        /// Returns true only when every handled element updated and the transaction committed.
        /// Nodes are not filtered by docTitle but checked against it, so the first node from
        /// another document stops the loop.
        /// </summary>
        protected override bool Update(string docTitle)
        {
            bool isSuccess = true;
            Transaction trans = new Transaction(document, "HVACPipeUpdater");
            trans.Start();
            try
            {
                foreach (HYUpdateElementInfo nodeInfo in nodesToUpdate)
                {
                    if (nodeInfo.DocumentTitle == docTitle)
                    {
                        // Ids that no longer resolve, and elements outside the three pipe
                        // categories, are passed over without changing the flag.
                        Element ele = document.GetElement(new ElementId(nodeInfo.ElementID));
                        if (ele != null)
                        {
                            if (CheckCategory(ele, BuiltInCategory.OST_PipeCurves))
                            {
                                // The &= keeps the flag false once any handler fails, e.g. results
                                // true, false, true end as false.
                                isSuccess &= UpdateDuctPipe(ele, nodeInfo);
                            }
                            else if (CheckCategory(ele, BuiltInCategory.OST_PipeAccessory))
                            {
                                isSuccess &= UpdateDuctAccessory(ele, nodeInfo);
                            }
                            else if (CheckCategory(ele, BuiltInCategory.OST_PipeFitting))
                            {
                                isSuccess &= UpdateDuctFitting(ele, nodeInfo);
                            }
                        }
                    }
                    else
                    {
                        // A node from another document does not get skipped: the whole batch stops
                        // here with a message to the user, and the false flag later causes the
                        // commit to be skipped.
                        FailedString = "您选择修改的管路不在当前文档中，请在上表中选择修改当前文档中的管路，然后再修改其他文档中的管路";
                        isSuccess = false;
                        break;
                    }
                }
                document.Regenerate();
                // Because && short-circuits, Commit is called only while isSuccess is still true;
                // otherwise the transaction stays started and the finally block rolls it back.
                isSuccess = isSuccess && trans.Commit() == TransactionStatus.Committed;
            }
            catch (System.Exception ex)
            {
                // Any exception thrown by a handler, Regenerate or Commit lands here, and the full
                // exception text becomes the failure message.
                FailedString = ex.ToString();
                isSuccess = false;
            }
            finally
            {
                trans.GetStatus();
                if (trans != null)
                {
                    // This covers both a skipped commit and an exception thrown mid-loop: a
                    // transaction that was started but not committed is undone and reported as a
                    // failure, so a batch is applied all or nothing.
                    if (trans.HasStarted() && trans.GetStatus() != TransactionStatus.Committed)
                    {
                        trans.RollBack();
                        isSuccess = false;
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Sets the pipe diameter parameter to PipeDN divided by 1000, e.g. PipeDN 50 passes 0.05
        /// to SetDistance. A PipeDN of zero or less changes nothing and returns false, which rolls
        /// back the whole batch.
        /// </summary>
        protected bool UpdateDuctPipe(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool isSuccess = false;
            if (eleInfo.PipeDN > 0)
            {
                // RBS_PIPE_DIAMETER_PARAM管道的直径
                SetDistance(ele, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, eleInfo.PipeDN / 1000.0);
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Sets the connector radius to half of PipeDN/1000, e.g. PipeDN 100 passes 0.05 to
        /// DistanceToStd. A null connector or null record returns false. Any exception from the
        /// setter is caught and discarded, and the result stays false.
        /// </summary>
        protected bool UpdateConnector(Connector conn, HYUpdateElementInfo eleInfo)
        {
            bool isSuccess = false;
            if (conn != null && eleInfo != null)
            {
                try
                {
                    conn.Radius = DistanceToStd(eleInfo.PipeDN / 2000.0);
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Gives the node's single PipeDN to every piping-domain connector of the accessory, and
        /// leaves connectors of other domains unchanged. An element that is not a FamilyInstance
        /// returns true without any change.
        /// </summary>
        protected bool UpdateDuctAccessory(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool isSuccess = true;
            FamilyInstance fi = ele as FamilyInstance;
            if (fi != null)
            {
                List<Connector> connList = GetElementConnectors(fi);
                foreach (Connector conn in connList)
                {
                    if (conn.Domain == Domain.DomainPiping)
                    {
                        isSuccess &= UpdateConnector(conn, eleInfo);
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Dispatches by the fitting's part type. It returns false, and so fails the batch, when
        /// the record is not an HYUpdateAttachedEleInfo, when the MEP model is not a
        /// MechanicalFitting, or when the part type is not transition, elbow, tee or cross.
        /// </summary>
        protected bool UpdateDuctFitting(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool isSuccess = false;
            FamilyInstance fi = ele as FamilyInstance;
            MechanicalFitting mf = fi.MEPModel as MechanicalFitting;
            HYUpdateAttachedEleInfo attachedEleInfo = eleInfo as HYUpdateAttachedEleInfo;
            if (fi != null && mf != null && attachedEleInfo != null)
            {
                switch (mf.PartType)
                {
                    case PartType.Transition:
                        isSuccess = UpdateTrans(fi, attachedEleInfo);
                        break;
                    case PartType.Elbow:
                        isSuccess = UpdateElbow(fi, attachedEleInfo);
                        break;
                    case PartType.Tee:
                        isSuccess = UpdateTee(fi, attachedEleInfo);
                        break;
                    case PartType.Cross:
                        isSuccess = UpdateCross(fi, attachedEleInfo);
                        break;
                    default:
                        break;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// For each connector it finds the connector it is joined to and compares that owner's
        /// element id with the in and out records. A match resizes this connector from that
        /// record's PipeDN. Unjoined connectors, and connectors joined to other elements, keep
        /// their size. If both records name the same element, both calls run and the out size is
        /// the one left.
        /// </summary>
        protected bool UpdateTrans(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool isSuccess = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> connList = GetElementConnectors(fi);
                foreach (Connector conn in connList)
                {
                    Connector connConn = GetConnectConnector(conn);
                    if (connConn != null)
                    {
                        if (attachedEleInfo.InElementInfo != null && connConn.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                        {
                            isSuccess &= UpdateConnector(conn, attachedEleInfo.InElementInfo);
                        }
                        if (attachedEleInfo.OutElementInfo != null && connConn.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                        {
                            isSuccess &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                        }
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// No neighbour matching is done here: every connector, joined or not, takes the out
        /// record's PipeDN. A null out record makes each UpdateConnector call return false.
        /// </summary>
        protected bool UpdateElbow(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool isSuccess = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> connList = GetElementConnectors(fi);
                foreach (Connector conn in connList)
                {
                    isSuccess &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Uses the same matching as UpdateTrans, plus a side record for a third joined element;
        /// every matching record resizes the connector in the order in, out, side.
        /// </summary>
        protected bool UpdateTee(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool isSuccess = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> connList = GetElementConnectors(fi);
                foreach (Connector conn in connList)
                {
                    Connector connConn = GetConnectConnector(conn);
                    if (connConn != null)
                    {
                        if (attachedEleInfo.InElementInfo != null && connConn.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                        {
                            isSuccess &= UpdateConnector(conn, attachedEleInfo.InElementInfo);
                        }
                        if (attachedEleInfo.OutElementInfo != null && connConn.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                        {
                            isSuccess &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                        }
                        if (attachedEleInfo.SideElementInfo != null && connConn.Owner.Id.IntegerValue == attachedEleInfo.SideElementInfo.ElementID)
                        {
                            isSuccess &= UpdateConnector(conn, attachedEleInfo.SideElementInfo);
                        }
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Extends the tee matching with a second side record, so up to four joined elements each
        /// size the connector that faces them.
        /// </summary>
        protected bool UpdateCross(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool isSuccess = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> connList = GetElementConnectors(fi);
                foreach (Connector conn in connList)
                {
                    Connector connConn = GetConnectConnector(conn);
                    if (connConn != null)
                    {
                        if (attachedEleInfo.InElementInfo != null && connConn.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                        {
                            isSuccess &= UpdateConnector(conn, attachedEleInfo.InElementInfo);
                        }
                        if (attachedEleInfo.OutElementInfo != null && connConn.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                        {
                            isSuccess &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                        }
                        if (attachedEleInfo.SideElementInfo != null && connConn.Owner.Id.IntegerValue == attachedEleInfo.SideElementInfo.ElementID)
                        {
                            isSuccess &= UpdateConnector(conn, attachedEleInfo.SideElementInfo);
                        }
                        if (attachedEleInfo.Side2ElementInfo != null && connConn.Owner.Id.IntegerValue == attachedEleInfo.Side2ElementInfo.ElementID)
                        {
                            isSuccess &= UpdateConnector(conn, attachedEleInfo.Side2ElementInfo);
                        }
                    }
                }
            }
            return isSuccess;
        }
    }
}
