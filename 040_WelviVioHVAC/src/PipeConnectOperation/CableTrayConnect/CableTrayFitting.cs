/*
 * Joins two parallel cable trays inside one Revit transaction, either by merging them into one
 * tray or by placing a transition fitting between connectors chosen by the HYCableTray wrapper.
 * ConnectParallelCableTrays first validates the input and picks the connector pair. It merges when
 * the trays are collinear and of equal width and height, and otherwise adds a transition when the
 * lateral and vertical offsets are small enough. The boolean result reports whether a merge or
 * fitting was made; validation failures throw instead.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using WelviVio.HVAC.PipeAutoConnect.Utils;

namespace PipeConnectOperation.CableTrayConnect
{
    class CableTrayFitting
    {
        public bool ConnectParallelCableTrays(IList<CableTray> cableTrays)
        {
            var result = false;
            // Only the first two trays are used; any extra entries are ignored.
            if (cableTrays.Count < 2)
            {
                throw new ArgumentNullException(HYControlsPro.PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(17778), HYControlsPro.PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(8686));
            }

            Document doc = cableTrays[0].Document;
            var first = new HYCableTray<CableTray>(cableTrays[0]);
            var second = new HYCableTray<CableTray>(cableTrays[1]);

            if (!first.IsParallel(second.CableTray))
            {
                throw new MyException(HYControlsPro.PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18762));
            }

            IList<Connector> connectors = new List<Connector>();
            connectors = first.GetAppropriateConnector(cableTrays[1]);
            // && binds tighter than ||, so this throws when either connector is missing or when
            // both are already connected; one connected end is allowed.
            if (connectors[0] == null || connectors[1] == null || connectors[0].IsConnected && connectors[1].IsConnected)
            {
                throw new MyException(HYControlsPro.PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(17620));
            }

            Transaction trans = null;

            try
            {
                trans = new Transaction(doc, HYControlsPro.PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18814));
                trans.Start();

                if (first.IsCableTrayOnLine(second.CableTray) && first.CableTray.Width == second.CableTray.Width && first.CableTray.Height == second.CableTray.Height)
                {
                    if (first.Combine(second.CableTray))
                    {
                        result = true;
                    }
                }
                else
                {
                    var endPoint = second.EndXYZ;
                    var projectPoint = first.GetLineProject(endPoint);
                    // The vertical offset is the Z difference between the second tray's end and
                    // its projection onto the first tray's line; the horizontal offset is their
                    // distance in plan.
                    var verticalDistance = (endPoint - new XYZ(endPoint.X, endPoint.Y, projectPoint.Z)).GetLength();
                    var horizontalDistance = (endPoint - new XYZ(projectPoint.X, projectPoint.Y, endPoint.Z)).GetLength();
                    var halfWidth = (first.CableTray.Width + second.CableTray.Width) / 2;
                    var halfHeight = (first.CableTray.Height + second.CableTray.Height) / 2;

                    // A transition is made only if the offsets fit within the average sizes.
                    // Widths 1.0 and 0.6 give 0.8, so a plan offset of 0.5 passes and 1.0 fails.
                    // On failure nothing is created and result stays false, though the transaction
                    // still commits.
                    if (horizontalDistance <= halfWidth && verticalDistance <= halfHeight)
                    {
                        HoHYAutoPipeConnect.CableTray.FittingByDll.FittingUtils.CheckFittingFamily(doc, CableTrayFittingType.Transition, first);
                        if (doc.Create.NewTransitionFitting(connectors[0], connectors[1]) != null)
                        {
                            result = true;
                        }
                    }
                }
                trans.Commit();
            }
            finally
            {
                // Runs on exceptions too: a transaction still started is rolled back so no partial
                // change remains, and the exception propagates.
                if (trans != null)
                {
                    var status = trans.GetStatus();
                    if (status != TransactionStatus.Committed && status != TransactionStatus.RolledBack)
                    {
                        trans.RollBack();
                    }
                }
            }

            return result;
        }


    }
}
