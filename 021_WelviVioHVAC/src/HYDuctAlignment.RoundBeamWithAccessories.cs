/*
 * Raises part of a duct by offSet along Z, with sloped or vertical ducts at each end joined by
 * elbow fittings, between two points the caller supplies. The run-in length comes from the angle,
 * and the method returns false before changing anything when that run-in does not fit between the
 * points. It then takes one of three branches, depending on whether only xyzs[1], only xyzs[0], or
 * both project onto the duct's curve. Each branch splits the duct, builds new ducts, adds elbows
 * and deletes the leftover piece. When copyElem is not empty, it also cuts a gap in the middle of
 * the raised run and places those elements there as an accessory. All model changes run inside one
 * SubTransaction, which the finally block rolls back unless it was committed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelviVio.HVAC
{
    public partial class HYDuctAlignment
    {
        /// <summary>
        /// The JIT never inlines this method, so it keeps its own stack frame, which the
        /// MethodBase.GetCurrentMethod calls in the argument checks read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean DuctRoundBeam(IList<Duct> ducts, IList<XYZ> xyzs, Double offSet, Double angle, ICollection<ElementId> copyElem)
        {
            // Declared outside the try so the finally block can roll it back; it stays null on the
            // early returns, which happen before any model change.
            SubTransaction subTrans = null;
            try
            {
                // Only ducts[0], xyzs[0] and xyzs[1] are used later, so fewer than two entries in
                // either list is rejected.
                if (ducts.Count < 2 || xyzs.Count < 2)
                {
                    throw new ArgumentNullException(((MethodBase)MethodBase.GetCurrentMethod()).GetArgument());
                }
                // Both leading entries must refer to the same duct element; any other pair is
                // rejected with the same exception as a short list.
                if (ducts[0].Id != ducts[1].Id)
                {
                    throw new ArgumentNullException(((MethodBase)MethodBase.GetCurrentMethod()).GetArgument());
                }
                // A zero offset needs no change, so the method reports success without touching
                // the model.
                if (0 == offSet)
                {
                    return true;
                }
                Double angleResult = Math.Tan(angle);
                // A tangent below 0.0001 is treated as zero, and so is any negative tangent.
                // Distance then stays 0, so the connecting ducts become vertical risers straight
                // above the split points.
                if (angleResult < 0.0001)
                {
                    angleResult = 0;
                }
                Double distance = 0;
                if (0 != angleResult)
                {
                    // Horizontal run-in for the given rise. For example, angle = π/4 gives tan 1,
                    // so offSet 2 yields distance 2, and angle = π/3 gives tan ≈ 1.732, so offSet
                    // 1 yields ≈ 0.577. Abs keeps it positive for a downward (negative) offset.
                    distance = Math.Abs(offSet / angleResult);
                }
                if (Math.Abs(distance) < 0.0001)
                {
                    distance = 0;
                }
                // The run-in is needed at both ends, so with distance 2 the two points must be
                // more than 4 apart. Otherwise the method returns false before the sub-transaction
                // starts, leaving the model unchanged.
                if (distance * 2 >= xyzs[0].DistanceTo(xyzs[1]))
                {
                    return false;
                }
                Document doc = ducts[0].Document;
                WelviVio.Revit.HYPiping<Duct> hyDuct = new WelviVio.Revit.HYPiping<Duct>(ducts[0]);
                subTrans = new SubTransaction(doc);
                // Every split, creation, deletion and move below happens inside this
                // sub-transaction, so any exception discards them all through the finally block.
                subTrans.Start();
                // Each point is projected onto the duct's curve; if neither projection falls on
                // the curve, the method throws inside the sub-transaction, and the finally block
                // rolls it back.
                if (!hyDuct.IsPointOnPipingCurve(hyDuct.GetProject(xyzs[0], true)) && !hyDuct.IsPointOnPipingCurve(hyDuct.GetProject(xyzs[1], true)))
                {
                    throw new Exception("当前轴线不需要处理");
                }
                if (!hyDuct.IsPointOnPipingCurve(hyDuct.GetProject(xyzs[0], true)) && hyDuct.IsPointOnPipingCurve(hyDuct.GetProject(xyzs[1], true)))
                {
                    // Only xyzs[1] projects onto the duct, so the duct is split once there and the
                    // raised section extends toward the duct end nearest xyzs[0].
                    XYZ old_PointStart = hyDuct.StartConnector.Origin;
                    XYZ old_PointEnd = hyDuct.EndConnector.Origin;
                    DuctType old_DuctType = hyDuct.Piping.DuctType;
                    XYZ splitPoint = hyDuct.GetGlobalOnCenterLinePoint(xyzs[1]);
                    XYZ xyzPoint = null;
                    // Picks whichever original connector end lies nearer xyzs[0]; on a tie the end
                    // connector is chosen.
                    if (xyzs[0].DistanceTo(old_PointEnd) > xyzs[0].DistanceTo(old_PointStart))
                    {
                        xyzPoint = old_PointStart;
                    }
                    else
                    {
                        xyzPoint = old_PointEnd;
                    }
                    XYZ tempVec = (xyzPoint - splitPoint).Normalize();
                    XYZ pointBeaming1 = new XYZ();
                    XYZ pointBeaming2 = new XYZ();
                    // Example: split at x=4, near end at x=0, so tempVec = (-1,0,0). With distance
                    // 2 and offSet 3, pointBeaming1 = (2,0,3) and pointBeaming2 = (-2,0,3), which
                    // lies distance past that end.
                    pointBeaming1 = splitPoint + tempVec * distance + offSet * XYZ.BasisZ;
                    pointBeaming2 = xyzPoint + tempVec * distance + offSet * XYZ.BasisZ;
                    // The pieces returned by Separate are read by index below, so this branch
                    // relies on it returning at least two ducts.
                    IList<Duct> ductsSeparate = hyDuct.Separate(splitPoint);
                    doc.Regenerate();
                    // The riser runs from the split point up to pointBeaming1, and the raised run
                    // goes from pointBeaming1 to pointBeaming2; each is then given the parameters
                    // of one of the split pieces.
                    Duct ductNew = WelviVio.Revit.BradaDor.NewDuct(ductsSeparate[0], splitPoint, pointBeaming1);
                    Duct ductNew1 = WelviVio.Revit.BradaDor.NewDuct(ductsSeparate[1], pointBeaming1, pointBeaming2);
                    CopyParameters(ductsSeparate[0], ductNew, doc);
                    doc.Regenerate();
                    CopyParameters(ductsSeparate[1], ductNew1, doc);
                    doc.Regenerate();
                    WelviVio.Revit.HYPiping<Duct> hyDuctNew = new WelviVio.Revit.HYPiping<Duct>(ductNew);
                    WelviVio.Revit.HYPiping<Duct> hyDuctNew1 = new WelviVio.Revit.HYPiping<Duct>(ductNew1);
                    // A vertical rectangular riser is rotated to follow the raised run: 90° when
                    // the run lies on the X axis, or π/2 minus the run's X-axis angle when it is
                    // on neither axis. For example, a run at π/6 gives a rotation of π/3. A run on
                    // the Y axis leaves the riser as is.
                    if (hyDuctNew.IsZAxis() && hyDuctNew.IsRect() && hyDuctNew1.IsXAxis())
                    {
                        hyDuctNew.Rotate90();
                    }
                    else if (hyDuctNew.IsZAxis() && hyDuctNew.IsRect() && !hyDuctNew1.IsYAxis())
                    {
                        Double angleX = hyDuctNew1.GetXAxisAngle();
                        hyDuctNew.Rotate(.5 * Math.PI - angleX);
                    }
                    HYDuctConnect ductonnect = new HYDuctConnect();
                    Duct ductRight = null;
                    Duct ductError = null;
                    // Each value is the X of a duct's midpoint minus the X of the riser's start. A
                    // negative product means piece 0 and the raised run lie on opposite sides of
                    // the riser in X, so piece 0 is kept. A product of exactly zero, as for ducts
                    // running along Y, keeps piece 1.
                    Double offsetSeparate = RevitDocumentExtension.GetHYEndPoint((ductsSeparate[0].Location as LocationCurve).Curve, 0).X / 2 + RevitDocumentExtension.GetHYEndPoint((ductsSeparate[0].Location as LocationCurve).Curve, 1).X / 2 - RevitDocumentExtension.GetHYEndPoint((ductNew.Location as LocationCurve).Curve, 0).X;
                    Double offsetNew = RevitDocumentExtension.GetHYEndPoint((ductNew1.Location as LocationCurve).Curve, 0).X / 2 + RevitDocumentExtension.GetHYEndPoint((ductNew1.Location as LocationCurve).Curve, 1).X / 2 - RevitDocumentExtension.GetHYEndPoint((ductNew.Location as LocationCurve).Curve, 0).X;
                    if (offsetSeparate * offsetNew < 0)
                    {
                        ductRight = ductsSeparate[0];
                        ductError = ductsSeparate[1];
                    }
                    else
                    {
                        ductRight = ductsSeparate[1];
                        ductError = ductsSeparate[0];
                    }
                    // The order matters: the kept piece is joined to the riser, and then the riser
                    // is joined to the raised run.
                    ductonnect.NewElbowFitting(new List<Duct>() { ductRight, ductNew });
                    ductonnect.NewElbowFitting(new List<Duct>() { ductNew, ductNew1 });
                    // The other split piece is removed, so the raised run takes the place of that
                    // part of the duct.
                    doc.Delete(ductError.Id);
                    doc.Regenerate();
                    // With accessory elements supplied, the centre half of the raised run is cut
                    // out and those elements are placed there.
                    if (copyElem.Count > 0)
                    {
                        XYZ pointPanit1 = RevitDocumentExtension.GetHYEndPoint(hyDuctNew1.GetLocationCurve(), 0);
                        XYZ pointPanit2 = RevitDocumentExtension.GetHYEndPoint(hyDuctNew1.GetLocationCurve(), 1);
                        // Quarter points around the run's midpoint. For a run from 0 to 8, the
                        // midpoint is 4 and the cuts fall at 2 and 6.
                        XYZ midpointPanit0_2 = MidPoint(pointPanit1, pointPanit2);
                        XYZ midpointPanit0_2_P1 = MidPoint(pointPanit1, midpointPanit0_2);
                        XYZ midpointPanit0_2_P2 = MidPoint(pointPanit2, midpointPanit0_2);
                        IList<Duct> ductsSeparate2 = hyDuctNew1.Separate(midpointPanit0_2_P1);
                        doc.Regenerate();
                        HYPiping<Duct> hyDuct1 = null, hyDuct2 = null;
                        Duct ductError1 = null;
                        // A piece whose midpoint is more than a quarter of the run length from the
                        // centre is an outer piece. In the 0–8 example, piece 0–2 has midpoint 1,
                        // which is 3 from the centre, more than 2, so it is kept as hyDuct1, and
                        // piece 2–8 is split again at 6.
                        if (DuctMidPoint(ductsSeparate2.ElementAt(0)).DistanceTo(midpointPanit0_2) > pointPanit1.DistanceTo(pointPanit2) / 4)
                        {
                            hyDuct1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(0));
                            IList<Duct> ductsSeparate3 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(1)).Separate(midpointPanit0_2_P2);
                            doc.Regenerate();
                            // After the second split, piece 2–6 has its midpoint at the centre and
                            // piece 6–8 is 3 away. The far one becomes hyDuct2, and the centre one
                            // is marked for deletion.
                            if (DuctMidPoint(ductsSeparate3.ElementAt(0)).DistanceTo(midpointPanit0_2) > pointPanit1.DistanceTo(pointPanit2) / 4)
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(0));
                                ductError1 = ductsSeparate3.ElementAt(1);
                            }
                            else
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(1));
                                ductError1 = ductsSeparate3.ElementAt(0);
                            }
                        }
                        else if (DuctMidPoint(ductsSeparate2.ElementAt(0)).DistanceTo(midpointPanit0_2) < pointPanit1.DistanceTo(pointPanit2) / 4)
                        {
                            hyDuct1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(1));
                            IList<Duct> ductsSeparate3 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(0)).Separate(midpointPanit0_2_P2);
                            doc.Regenerate();
                            if (DuctMidPoint(ductsSeparate3.ElementAt(0)).DistanceTo(midpointPanit0_2) < pointPanit1.DistanceTo(pointPanit2) / 4)
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(1));
                                ductError1 = ductsSeparate3.ElementAt(0);
                            }
                            else
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(0));
                                ductError1 = ductsSeparate3.ElementAt(1);
                            }
                        }
                        List<HYPiping<Duct>> hyDucts = new List<HYPiping<Duct>>();
                        hyDucts.Add(hyDuct1);
                        hyDucts.Add(hyDuct2);
                        // Deleting the centre piece leaves a gap half the run's length, centred on
                        // midpointPanit0_2, between hyDuct1 and hyDuct2.
                        doc.Delete(ductError1.Id);
                        doc.Regenerate();
                        XYZ temp1 = new XYZ(-100, -100, -100);
                        // These two translations move all elements together; the translation
                        // computed below is measured from the first element's position after them.
                        ElementTransformUtils.MoveElements(doc, copyElem, temp1);
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, new XYZ(0, 0, offSet));
                        doc.Regenerate();
                        // temp is the vector from the first element's LocationPoint to the run's
                        // midpoint, so that element's point lands exactly on the midpoint and the
                        // others keep their offsets from it. The first element must have a point
                        // location.
                        XYZ temp = null;
                        if (copyElem.Count == 1)
                        {
                            temp = new XYZ(midpointPanit0_2.X - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.X, midpointPanit0_2.Y - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Y, midpointPanit0_2.Z - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Z);
                        }
                        else
                        {
                            temp = new XYZ(midpointPanit0_2.X - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.X, midpointPanit0_2.Y - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Y, midpointPanit0_2.Z - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Z);
                        }
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, temp);
                        // The two outer pieces, the gap centre and the moved elements are handed
                        // over to connect the accessory into the gap.
                        ductonnect.NewDuctAccessory(hyDucts, midpointPanit0_2, copyElem, doc);
                    }
                    doc.Regenerate();
                    // Committing here stops the finally block from rolling the work back.
                    subTrans.Commit();
                    return true;
                }
                else if (hyDuct.IsPointOnPipingCurve(hyDuct.GetProject(xyzs[0], true)) && !hyDuct.IsPointOnPipingCurve(hyDuct.GetProject(xyzs[1], true)))
                {
                    // Mirror of the previous branch: only xyzs[0] projects onto the duct, so the
                    // split is at xyzs[0] and the raised section extends toward the end nearest
                    // xyzs[1].
                    XYZ old_PointStart = hyDuct.StartConnector.Origin;
                    XYZ old_PointEnd = hyDuct.EndConnector.Origin;
                    DuctType old_DuctType = hyDuct.Piping.DuctType;
                    XYZ splitPoint = hyDuct.GetGlobalOnCenterLinePoint(xyzs[0]);
                    XYZ xyzPoint = null;
                    // The end nearest xyzs[1] is chosen here; on a tie it is the end connector.
                    if (xyzs[1].DistanceTo(old_PointEnd) > xyzs[1].DistanceTo(old_PointStart))
                    {
                        xyzPoint = old_PointStart;
                    }
                    else
                    {
                        xyzPoint = old_PointEnd;
                    }
                    XYZ tempVec = (xyzPoint - splitPoint).Normalize();
                    XYZ pointBeaming1 = new XYZ();
                    XYZ pointBeaming2 = new XYZ();
                    // Same construction as in the other single-point branch, measured from the
                    // split at xyzs[0].
                    pointBeaming1 = splitPoint + tempVec * distance + offSet * XYZ.BasisZ;
                    pointBeaming2 = xyzPoint + tempVec * distance + offSet * XYZ.BasisZ;
                    IList<Duct> ductsSeparate = hyDuct.Separate(splitPoint);
                    doc.Regenerate();
                    Duct ductNew = WelviVio.Revit.BradaDor.NewDuct(ductsSeparate[0], splitPoint, pointBeaming1);
                    Duct ductNew1 = WelviVio.Revit.BradaDor.NewDuct(ductsSeparate[1], pointBeaming1, pointBeaming2);
                    CopyParameters(ductsSeparate[0], ductNew, doc);
                    doc.Regenerate();
                    CopyParameters(ductsSeparate[1], ductNew1, doc);
                    doc.Regenerate();
                    WelviVio.Revit.HYPiping<Duct> hyDuctNew = new WelviVio.Revit.HYPiping<Duct>(ductNew);
                    WelviVio.Revit.HYPiping<Duct> hyDuctNew1 = new WelviVio.Revit.HYPiping<Duct>(ductNew1);
                    // Same riser rotation rule as in the branch above.
                    if (hyDuctNew.IsZAxis() && hyDuctNew.IsRect() && hyDuctNew1.IsXAxis())
                    {
                        hyDuctNew.Rotate90();
                    }
                    else if (hyDuctNew.IsZAxis() && hyDuctNew.IsRect() && !hyDuctNew1.IsYAxis())
                    {
                        Double angleX = hyDuctNew1.GetXAxisAngle();
                        hyDuctNew.Rotate(.5 * Math.PI - angleX);
                    }
                    HYDuctConnect ductonnect = new HYDuctConnect();
                    Duct ductRight = null;
                    Duct ductError = null;
                    // Same X-side comparison as above decides which split piece is kept and which
                    // is deleted.
                    Double offsetSeparate = RevitDocumentExtension.GetHYEndPoint((ductsSeparate[0].Location as LocationCurve).Curve, 0).X / 2 + RevitDocumentExtension.GetHYEndPoint((ductsSeparate[0].Location as LocationCurve).Curve, 1).X / 2 - RevitDocumentExtension.GetHYEndPoint((ductNew.Location as LocationCurve).Curve, 0).X;
                    Double offsetNew = RevitDocumentExtension.GetHYEndPoint((ductNew1.Location as LocationCurve).Curve, 0).X / 2 + RevitDocumentExtension.GetHYEndPoint((ductNew1.Location as LocationCurve).Curve, 1).X / 2 - RevitDocumentExtension.GetHYEndPoint((ductNew.Location as LocationCurve).Curve, 0).X;
                    if (offsetSeparate * offsetNew < 0)
                    {
                        ductRight = ductsSeparate[0];
                        ductError = ductsSeparate[1];
                    }
                    else
                    {
                        ductRight = ductsSeparate[1];
                        ductError = ductsSeparate[0];
                    }
                    // Elbows are added in the same order as above: kept piece to riser, then riser
                    // to raised run.
                    ductonnect.NewElbowFitting(new List<Duct>() { ductRight, ductNew });
                    ductonnect.NewElbowFitting(new List<Duct>() { ductNew, ductNew1 });
                    doc.Delete(ductError.Id);
                    doc.Regenerate();
                    // Same accessory placement as above: the centre half of the raised run is
                    // removed and the elements are moved to its midpoint.
                    if (copyElem.Count > 0)
                    {
                        XYZ pointPanit1 = RevitDocumentExtension.GetHYEndPoint(hyDuctNew1.GetLocationCurve(), 0);
                        XYZ pointPanit2 = RevitDocumentExtension.GetHYEndPoint(hyDuctNew1.GetLocationCurve(), 1);
                        XYZ midpointPanit0_2 = MidPoint(pointPanit1, pointPanit2);
                        XYZ midpointPanit0_2_P1 = MidPoint(pointPanit1, midpointPanit0_2);
                        XYZ midpointPanit0_2_P2 = MidPoint(pointPanit2, midpointPanit0_2);
                        IList<Duct> ductsSeparate2 = hyDuctNew1.Separate(midpointPanit0_2_P1);
                        doc.Regenerate();
                        HYPiping<Duct> hyDuct1 = null, hyDuct2 = null;
                        Duct ductError1 = null;
                        // An outer piece is one whose midpoint is more than a quarter of the run
                        // length from the centre; it is kept.
                        if (DuctMidPoint(ductsSeparate2.ElementAt(0)).DistanceTo(midpointPanit0_2) > pointPanit1.DistanceTo(pointPanit2) / 4)
                        {
                            hyDuct1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(0));
                            IList<Duct> ductsSeparate3 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(1)).Separate(midpointPanit0_2_P2);
                            doc.Regenerate();
                            if (DuctMidPoint(ductsSeparate3.ElementAt(0)).DistanceTo(midpointPanit0_2) > pointPanit1.DistanceTo(pointPanit2) / 4)
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(0));
                                ductError1 = ductsSeparate3.ElementAt(1);
                            }
                            else
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(1));
                                ductError1 = ductsSeparate3.ElementAt(0);
                            }
                        }
                        else if (DuctMidPoint(ductsSeparate2.ElementAt(0)).DistanceTo(midpointPanit0_2) < pointPanit1.DistanceTo(pointPanit2) / 4)
                        {
                            hyDuct1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(1));
                            IList<Duct> ductsSeparate3 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(0)).Separate(midpointPanit0_2_P2);
                            doc.Regenerate();
                            if (DuctMidPoint(ductsSeparate3.ElementAt(0)).DistanceTo(midpointPanit0_2) < pointPanit1.DistanceTo(pointPanit2) / 4)
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(1));
                                ductError1 = ductsSeparate3.ElementAt(0);
                            }
                            else
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(0));
                                ductError1 = ductsSeparate3.ElementAt(1);
                            }
                        }
                        List<HYPiping<Duct>> hyDucts = new List<HYPiping<Duct>>();
                        hyDucts.Add(hyDuct1);
                        hyDucts.Add(hyDuct2);
                        // The centre piece is removed before the elements are moved, leaving the
                        // gap for the accessory.
                        doc.Delete(ductError1.Id);
                        doc.Regenerate();
                        XYZ temp1 = new XYZ(-100, -100, -100);
                        ElementTransformUtils.MoveElements(doc, copyElem, temp1);
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, new XYZ(0, 0, offSet));
                        doc.Regenerate();
                        XYZ temp = null;
                        // The first element's LocationPoint must end up exactly at the run's
                        // midpoint, so temp is measured from it.
                        if (copyElem.Count == 1)
                        {
                            temp = new XYZ(midpointPanit0_2.X - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.X, midpointPanit0_2.Y - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Y, midpointPanit0_2.Z - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Z);
                        }
                        else
                        {
                            temp = new XYZ(midpointPanit0_2.X - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.X, midpointPanit0_2.Y - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Y, midpointPanit0_2.Z - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Z);
                        }
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, temp);
                        ductonnect.NewDuctAccessory(hyDucts, midpointPanit0_2, copyElem, doc);
                    }
                    doc.Regenerate();
                    // Committed before returning, so the finally block leaves the changes in
                    // place.
                    subTrans.Commit();
                    return true;
                }
                else
                {
                    // Both points project onto the duct, so the raised section lies between them:
                    // the duct is split at both points, the middle piece is dropped, and three new
                    // ducts form up, across and down.
                    XYZ old_PointStart = hyDuct.StartConnector.Origin;
                    XYZ old_PointEnd = hyDuct.EndConnector.Origin;
                    DuctType old_DuctType = hyDuct.Piping.DuctType;
                    XYZ splitPoint1 = hyDuct.GetGlobalOnCenterLinePoint(xyzs[0]);
                    XYZ splitPoint2 = hyDuct.GetGlobalOnCenterLinePoint(xyzs[1]);
                    XYZ tempVec = (splitPoint2 - splitPoint1).Normalize();
                    XYZ pointBeaming1 = new XYZ();
                    XYZ pointBeaming2 = new XYZ();
                    // Both raised points are stepped inward. With split points at x=0 and x=10,
                    // distance 2 and offSet 3, the raised points are (2,0,3) and (8,0,3).
                    pointBeaming1 = splitPoint1 + tempVec * distance + offSet * XYZ.BasisZ;
                    pointBeaming2 = splitPoint2 - tempVec * distance + offSet * XYZ.BasisZ;
                    // After this first split, the second split point lies either on the duct that
                    // hyDuct still wraps or on piece 1. The test below picks which one to split
                    // again.
                    IList<Duct> ductsSeparate = hyDuct.Separate(splitPoint1);
                    doc.Regenerate();
                    WelviVio.Revit.HYPiping<Duct> ductSplit = null, ductSplit1 = null, ductSplit2 = null;
                    // Here piece 1 is taken as the outer duct on the first point's side, and the
                    // duct hyDuct wraps is split again at the second point.
                    if (hyDuct.IsPointOnPipingCurve(splitPoint2))
                    {
                        ductSplit = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate[1]);
                        IList<Duct> ductsSeparateTemp = hyDuct.Separate(splitPoint2);
                        doc.Regenerate();
                        // If the duct hyDuct wraps still touches an original end, piece 0 is taken
                        // as the far outer duct and piece 1 as the middle one; otherwise the roles
                        // are swapped.
                        if (hyDuct.StartConnector.Origin.IsAlmostEqualTo(old_PointStart) || hyDuct.StartConnector.Origin.IsAlmostEqualTo(old_PointEnd) || hyDuct.EndConnector.Origin.IsAlmostEqualTo(old_PointStart) || hyDuct.EndConnector.Origin.IsAlmostEqualTo(old_PointEnd))
                        {
                            ductSplit1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparateTemp[0]);
                            ductSplit2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparateTemp[1]);
                        }
                        else
                        {
                            ductSplit1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparateTemp[1]);
                            ductSplit2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparateTemp[0]);
                        }
                    }
                    else
                    {
                        // The second point lies on piece 1, so piece 0 becomes the outer duct on
                        // the first point's side, and piece 1 is split at the second point.
                        WelviVio.Revit.HYPiping<Duct> ductsSplitTemp = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate[1]);
                        ductSplit = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate[0]);
                        IList<Duct> ductsSeparateTemp = ductsSplitTemp.Separate(splitPoint2);
                        doc.Regenerate();
                        // Same end-touching rule as above, applied to the duct that was split the
                        // second time.
                        if (ductsSplitTemp.StartConnector.Origin.IsAlmostEqualTo(old_PointStart) || ductsSplitTemp.StartConnector.Origin.IsAlmostEqualTo(old_PointEnd) || ductsSplitTemp.EndConnector.Origin.IsAlmostEqualTo(old_PointStart) || ductsSplitTemp.EndConnector.Origin.IsAlmostEqualTo(old_PointEnd))
                        {
                            ductSplit1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparateTemp[0]);
                            ductSplit2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparateTemp[1]);
                        }
                        else
                        {
                            ductSplit1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparateTemp[1]);
                            ductSplit2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparateTemp[0]);
                        }
                    }
                    // ductSplit2 is the piece between the two split points, which the raised
                    // section replaces.
                    RevitDocumentExtension.DeleteElement(doc, ductSplit2.Piping);
                    doc.Regenerate();
                    // All three new ducts are created from and given the parameters of the first
                    // outer piece, so they share its type and size settings.
                    Duct ductNew = WelviVio.Revit.BradaDor.NewDuct(ductSplit.Piping, splitPoint1, pointBeaming1);
                    Duct ductNew1 = WelviVio.Revit.BradaDor.NewDuct(ductSplit.Piping, pointBeaming1, pointBeaming2);
                    Duct ductNew2 = WelviVio.Revit.BradaDor.NewDuct(ductSplit.Piping, pointBeaming2, splitPoint2);
                    CopyParameters(ductSplit.Piping, ductNew, doc);
                    CopyParameters(ductSplit.Piping, ductNew1, doc);
                    CopyParameters(ductSplit.Piping, ductNew2, doc);
                    doc.Regenerate();
                    WelviVio.Revit.HYPiping<Duct> hyDuctNew = new WelviVio.Revit.HYPiping<Duct>(ductNew);
                    WelviVio.Revit.HYPiping<Duct> hyDuctNew1 = new WelviVio.Revit.HYPiping<Duct>(ductNew1);
                    WelviVio.Revit.HYPiping<Duct> hyDuctNew2 = new WelviVio.Revit.HYPiping<Duct>(ductNew2);
                    // Both risers get the same rotation, derived from the raised run's direction,
                    // as in the single-point branches.
                    if (hyDuctNew.IsZAxis() && hyDuctNew.IsRect() && hyDuctNew1.IsXAxis())
                    {
                        hyDuctNew.Rotate90();
                        hyDuctNew2.Rotate90();
                    }
                    else if (hyDuctNew.IsZAxis() && hyDuctNew.IsRect() && !hyDuctNew1.IsYAxis())
                    {
                        Double angleX = hyDuctNew1.GetXAxisAngle();
                        hyDuctNew.Rotate(.5 * Math.PI - angleX);
                        hyDuctNew2.Rotate(.5 * Math.PI - angleX);
                    }
                    doc.Regenerate();
                    HYDuctConnect ductonnect = new HYDuctConnect();
                    // The four elbows link the chain outer piece, riser, raised run, riser, far
                    // outer piece, in that order.
                    ductonnect.NewElbowFitting(new List<Duct>() { ductSplit.Piping, hyDuctNew.Piping });
                    ductonnect.NewElbowFitting(new List<Duct>() { hyDuctNew.Piping, hyDuctNew1.Piping });
                    ductonnect.NewElbowFitting(new List<Duct>() { hyDuctNew1.Piping, hyDuctNew2.Piping });
                    ductonnect.NewElbowFitting(new List<Duct>() { hyDuctNew2.Piping, ductSplit1.Piping });
                    // Accessory placement works as in the other branches, on the raised middle
                    // duct.
                    if (copyElem.Count > 0)
                    {
                        XYZ pointPanit1 = RevitDocumentExtension.GetHYEndPoint(hyDuctNew1.GetLocationCurve(), 0);
                        XYZ pointPanit2 = RevitDocumentExtension.GetHYEndPoint(hyDuctNew1.GetLocationCurve(), 1);
                        XYZ midpointPanit0_2 = MidPoint(pointPanit1, pointPanit2);
                        XYZ midpointPanit0_2_P1 = MidPoint(pointPanit1, midpointPanit0_2);
                        XYZ midpointPanit0_2_P2 = MidPoint(pointPanit2, midpointPanit0_2);
                        IList<Duct> ductsSeparate2 = hyDuctNew1.Separate(midpointPanit0_2_P1);
                        doc.Regenerate();
                        HYPiping<Duct> hyDuct1 = null, hyDuct2 = null;
                        Duct ductError1 = null;
                        // Outer pieces are recognised by midpoints more than a quarter of the run
                        // length from the centre.
                        if (DuctMidPoint(ductsSeparate2.ElementAt(0)).DistanceTo(midpointPanit0_2) > pointPanit1.DistanceTo(pointPanit2) / 4)
                        {
                            hyDuct1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(0));
                            IList<Duct> ductsSeparate3 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(1)).Separate(midpointPanit0_2_P2);
                            doc.Regenerate();
                            if (DuctMidPoint(ductsSeparate3.ElementAt(0)).DistanceTo(midpointPanit0_2) > pointPanit1.DistanceTo(pointPanit2) / 4)
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(0));
                                ductError1 = ductsSeparate3.ElementAt(1);
                            }
                            else
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(1));
                                ductError1 = ductsSeparate3.ElementAt(0);
                            }
                        }
                        else if (DuctMidPoint(ductsSeparate2.ElementAt(0)).DistanceTo(midpointPanit0_2) < pointPanit1.DistanceTo(pointPanit2) / 4)
                        {
                            hyDuct1 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(1));
                            IList<Duct> ductsSeparate3 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate2.ElementAt(0)).Separate(midpointPanit0_2_P2);
                            doc.Regenerate();
                            if (DuctMidPoint(ductsSeparate3.ElementAt(0)).DistanceTo(midpointPanit0_2) < pointPanit1.DistanceTo(pointPanit2) / 4)
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(1));
                                ductError1 = ductsSeparate3.ElementAt(0);
                            }
                            else
                            {
                                hyDuct2 = new WelviVio.Revit.HYPiping<Duct>(ductsSeparate3.ElementAt(0));
                                ductError1 = ductsSeparate3.ElementAt(1);
                            }
                        }
                        List<HYPiping<Duct>> hyDucts = new List<HYPiping<Duct>>();
                        hyDucts.Add(hyDuct1);
                        hyDucts.Add(hyDuct2);
                        // The centre half of the raised run is removed to make room for the
                        // accessory.
                        doc.Delete(ductError1.Id);
                        doc.Regenerate();
                        XYZ temp1 = new XYZ(-100, -100, -100);
                        ElementTransformUtils.MoveElements(doc, copyElem, temp1);
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, new XYZ(0, 0, offSet));
                        doc.Regenerate();
                        XYZ temp = null;
                        if (copyElem.Count == 1)
                        {
                            temp = new XYZ(midpointPanit0_2.X - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.X, midpointPanit0_2.Y - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Y, midpointPanit0_2.Z - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Z);
                        }
                        else
                        {
                            temp = new XYZ(midpointPanit0_2.X - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.X, midpointPanit0_2.Y - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Y, midpointPanit0_2.Z - ((RevitDocumentExtension.GetElementById(doc, copyElem.ElementAt(0)).Location) as LocationPoint).Point.Z);
                        }
                        doc.Regenerate();
                        // The final move places the first element's location point on the run's
                        // midpoint, with the other elements keeping their offsets.
                        ElementTransformUtils.MoveElements(doc, copyElem, temp);
                        ductonnect.NewDuctAccessory(hyDucts, midpointPanit0_2, copyElem, doc);
                    }
                    doc.Regenerate();
                    // Committing marks the sub-transaction as done, so the rollback check in
                    // finally is skipped.
                    subTrans.Commit();
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Any path that leaves without committing, including the exception thrown when
                // neither point projects onto the duct, discards every change made since Start.
                if (subTrans != null && subTrans.GetStatus() != TransactionStatus.Committed)
                {
                    subTrans.RollBack();
                }
            }
        }
    }
}
