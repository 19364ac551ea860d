/*
 * Places and turns HVAC family instances in a Revit document, and builds a Y-shaped tee that joins
 * three ducts. NewTeeFittingY first checks the picked ducts, their lines and their angles. It then
 * picks a family name from the caller's list and places the fitting where the lines of ducts 1 and
 * 3 meet, inside a sub-transaction. There it sizes and angles the fitting, turns it to face duct
 * 1, mirrors it when duct 3 falls on the wrong side, and joins each branch directly or through a
 * transition fitting. The mirror helpers find the new element by comparing the document's duct
 * fittings before and after mirroring, then delete the original and hand back the copy through a
 * ref parameter. RotateFamilyInstance turns a terminal so its connector points against a given
 * vector, and AlignConnectorToLine then slides it onto the line through a point along that vector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;

using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using StringResourceTool;
using System.Windows.Forms;
using System.Windows;
using System.Runtime.CompilerServices;
using Point = Autodesk.Revit.DB.Point;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管智能连接
    /// </summary>
    public partial class HYDuctConnect
    {
        /// <summary>
        /// Turns a terminal about its location point so the direction of its HVAC connector ends up
        /// opposite faceVector, then moves it so the connector sits on the line through
        /// pointOnDuctLine along faceVector. The rotation axis stays vertical unless faceVector
        /// points straight up or down.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RotateFamilyInstance(FamilyInstance terminal, XYZ faceVector, XYZ pointOnDuctLine)
        {
            XYZ Z = new XYZ(0, 0, 1);
            double tolerance = 0.0001;
            XYZ rotateAxis = new XYZ(0, 0, 1);
            Double rotateAngle = 0;
            var cc = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
            XYZ vector = cc.CoordinateSystem.BasisZ;
            XYZ point = (terminal.Location as LocationPoint).Point;
            HYRotateFamilyInstance rotateFamily = new HYRotateFamilyInstance();
            // Turning about Z never changes a vector's Z component, so a vertical face direction
            // needs another axis: the horizontal vector at right angles to both the connector
            // direction and Z.
            if (faceVector.IsAlmostEqualTo(Z, tolerance) || faceVector.IsAlmostEqualTo(Z * -1, tolerance))
            {
                rotateAxis = vector.CrossProduct(Z).Normalize();
            }

            // The target is the reversed face vector, so the connector ends up pointing against
            // faceVector. The angle comes back in radians and is turned into degrees for
            // RotateElem, so π/2 becomes 90.
            rotateAngle = BradaDor.GetTwoVectorAngle(vector, faceVector * (-1), rotateAxis);

            rotateFamily.RotateElem(terminal, point, rotateAxis, ((rotateAngle * 180) / Math.PI));
            // Alignment reads the connector origin, so it runs after the rotation.
            AlignConnectorToLine(terminal, faceVector, pointOnDuctLine);
        }

        /// <summary>
        /// Moves the terminal without turning it. The move vector runs from its HVAC connector
        /// origin to the point that ObmeMex.GetProject returns for that origin on the line through
        /// pointOnDuctLine along faceVector.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AlignConnectorToLine(FamilyInstance terminal, XYZ faceVector, XYZ pointOnDuctLine)
        {
            Connector mainConnector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
            HYRotateFamilyInstance rotateFamily = new HYRotateFamilyInstance();
            // The second point lies two units along faceVector. Since the line is then made
            // unbounded, this length only sets the direction.
            ObmeMex ductLine = new ObmeMex(pointOnDuctLine, pointOnDuctLine.Add(faceVector * 2));
            ductLine.MakeUnBound();
            XYZ origin = mainConnector.Origin;
            XYZ moveVector = ductLine.GetProject(origin).Subtract(origin);
            rotateFamily.MoveElem(moveVector, terminal);
        }

        /// <summary>
        /// 创建Y形三通管件（用于连接三个风管）
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTeeFittingY(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            // Returns the placed tee on success and null on every other path, with the reason in
            // connMSG. Ducts and pick points pair up by index. Duct 1 meets the tee's main
            // connector, duct 2 takes outlet out1 and duct 3 takes outlet out2.
            SubTransaction subTransaction = null;
            FamilyInstance tee = null;
            Document doc = null;
            try
            {
                // Exactly three ducts and three pick points are needed, one point for each duct.
                if (ducts.Count != 3 || xyzs.Count != 3)
                {
                    connMSG = StringResource.Load("ductConnect_pickConnectThreeDuct");
                    return tee;
                }
                doc = ducts[0].Document;
                HYPiping<Duct> duct1 = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> duct2 = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> duct3 = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> duct11 = null;
                // The case where all three are equal is checked first so it gets its own message.
                // After it, each remaining pair of equal ducts is rejected with a message for that
                // pair.
                if (duct1.Piping.Id.Equals(duct2.Piping.Id) && duct1.Piping.Id.Equals(duct3.Piping.Id))
                {
                    connMSG = StringResource.Load("ductConnect_pickDifferentPipe");
                    return tee;
                }
                if (duct1.Piping.Id.Equals(duct3.Piping.Id))
                {
                    connMSG = StringResource.Load("ductConnect_pickAToANotSupported");
                    return tee;
                }
                if (duct1.Piping.Id.Equals(duct2.Piping.Id))
                {
                    connMSG = StringResource.Load("ductConnect_pickAToBNotSupported");
                    return tee;
                }
                if (duct2.Piping.Id.Equals(duct3.Piping.Id))
                {
                    connMSG = StringResource.Load("ductConnect_pickBToCNotSupported");
                    return tee;
                }
                // With no name list the method places no Y tee. It hands the ducts to
                // NewSomeConnect and returns null without setting a message.
                if (listName == null)
                {
                    IList<Duct> connectDucts = new List<Duct>();
                    connectDucts.Add(ducts[0]);
                    if (ducts[0].Id != ducts[1].Id)
                    {
                        connectDucts.Add(ducts[1]);
                    }
                    connectDucts.Add(ducts[2]);
                    NewSomeConnect(connectDucts);
                    return null;
                }
                if (listName.Count <= 0)
                {
                    connMSG = StringResource.Load("ductConnect_fittingNameEmpty");
                    return tee;
                }
                // Each duct's line runs between its start and end connector origins. Duct 2 uses a
                // Revit Line, while ducts 1 and 3 use ObmeMex, so duct 1 can be tested against
                // both with IsVertical and IsParallel.
                XYZ duct11Ps = duct1.StartConnector.Origin;
                XYZ duct11Pe = duct1.EndConnector.Origin;
                ObmeMex duct11Line = new ObmeMex(duct11Ps, duct11Pe);
                XYZ duct22Ps = duct2.StartConnector.Origin;
                XYZ duct22Pe = duct2.EndConnector.Origin;
                Line duct22Line = duct22Ps.HYGetBound(duct22Pe);
                XYZ duct33Ps = duct3.StartConnector.Origin;
                XYZ duct33Pe = duct3.EndConnector.Origin;
                ObmeMex duct33Line = new ObmeMex(duct33Ps, duct33Pe);

                // Duct 1 must be neither vertical to nor parallel with duct 3 (tolerance 0.0001),
                // and the same holds against duct 2. Each case has its own message key.
                if (duct11Line.IsVertical(duct33Line.Line) || duct11Line.IsParallel(duct33Line.Line, 0.0001))
                {
                    connMSG = StringResource.Load("ductConnect_pickParallelNotSupported");
                    return tee;
                }
                if (duct11Line.IsVertical(duct22Line) || duct11Line.IsParallel(duct22Line, 0.0001))
                {
                    connMSG = StringResource.Load("ductConnect_pickVerticalNotSupported");
                    return tee;
                }
                // The tee goes at the point GetDLineP returns for the lines of ducts 3 and 1. Duct
                // 2 takes no part in placing it.
                XYZ intersectP = BradaDor.GetDLineP(duct33Ps, duct33Pe, duct11Ps, duct11Pe);
                if (intersectP == null)
                {
                    connMSG = StringResource.Load("ductConnect_cantFindDefaultFitting");
                    return tee;
                }
                if (duct3.Piping.UniqueId == duct2.Piping.UniqueId)
                {
                    connMSG = StringResource.Load("ductConnect_sameDuct");
                    return tee;
                }
                // duct11 wraps duct 2 again with its GlobalPoint and stands in for duct2 from here
                // on.
                duct11 = new HYPiping<Duct>(duct2.Piping, duct2.GlobalPoint);
                // For each duct, GetCloseConnector finds the connector for the intersection point.
                // That connector's BasisZ gives the direction its end faces.
                Connector connector1 = duct1.GetCloseConnector(intersectP, false);
                Connector connector2 = duct11.GetCloseConnector(intersectP, false);
                Connector connector3 = duct3.GetCloseConnector(intersectP, false);
                XYZ basic1 = connector1.CoordinateSystem.BasisZ;
                XYZ basic2 = connector2.CoordinateSystem.BasisZ;
                XYZ basic3 = connector3.CoordinateSystem.BasisZ;

                // Angles are turned from radians into degrees. Both angles with duct 1 must lie in
                // 119..151 inclusive, and all three must sum to 360 within 0.0001, which holds
                // when the directions lie in one plane and spread around the joint. For example
                // 135, 135, 90 passes, while 120, 120, 100 sums to 340 and fails.
                double angle12 = basic1.AngleTo(basic2) * 180 / Math.PI;
                double angle13 = basic1.AngleTo(basic3) * 180 / Math.PI;
                double angle23 = basic2.AngleTo(basic3) * 180 / Math.PI;
                if (angle12 - 119 < 0 || angle12 - 151 > 0)
                {
                    connMSG = StringResource.Load("ductConnect_pickAToCNot120");
                    return tee;
                }
                if (angle13 - 119 < 0 || angle13 - 151 > 0)
                {
                    connMSG = StringResource.Load("ductConnect_pickAToBNot120");
                    return tee;
                }
                if (Math.Abs(angle12 + angle13 + angle23 - 360) > 0.0001)
                {
                    connMSG = StringResource.Load("ductConnect_cantFindDefaultFitting");
                    return tee;
                }
                string fittingName = "";
                // The result of CheckDuctsRelation picks which of the caller's names is used. -1
                // aborts, 0, 1 and 2 pick that index, and any other value falls back to index 1.
                int place = duct1.CheckDuctsRelation(duct1.Piping, duct3.Piping);
                if (place == -1)
                {
                    connMSG = StringResource.Load("ductConnect_cantFindDefaultFitting");
                    return tee;
                }
                else if (place == 0)
                {
                    fittingName = listName[0];
                }
                else if (place == 1)
                {
                    fittingName = listName[1];
                }
                else if (place == 2)
                {
                    fittingName = listName[2];
                }
                else
                {
                    fittingName = listName[1];
                }
                string error = "";
                ConnectDuctManage manage = new ConnectDuctManage();
                // An error text from GetFamilySymbol takes priority over the generic message.
                FamilySymbol symbol = manage.GetFamilySymbol(fittingName, doc, ref error);
                if (symbol == null)
                {
                    if (!string.IsNullOrEmpty(error))
                    {
                        connMSG = error;
                        return tee;
                    }
                    connMSG = StringResource.Load("ductConnect_cantFindDefaultFitting");
                    return tee;
                }


                ConnectHelper helper = new ConnectHelper();
                // Every change from here runs in a sub-transaction. Each early return leaves it
                // uncommitted, so the finally block rolls back the placed fitting and all edits.
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                HYRotateFamilyInstance rotateFamily = new HYRotateFamilyInstance();
                UnifiedModified.ActivateFamilySymbol(symbol);
                FamilyInstance teeFitting = doc.Create.NewFamilyInstance(intersectP, symbol, StructuralType.NonStructural);
                // Regenerating lets the connectors read next reflect the newly placed instance.
                doc.Regenerate();

                Connector teeMainConnect = helper.GetTeeMainConnector(teeFitting);
                // The two probe directions are horizontal diagonals, 45 degrees either side of X
                // and at right angles to each other. Their negations select the tee's two outlet
                // connectors.
                XYZ dirXAxis = new XYZ(Math.Sqrt(2) / 2, Math.Sqrt(2) / 2, 0);
                XYZ dirYAxis = new XYZ(Math.Sqrt(2) / 2, -1 * Math.Sqrt(2) / 2, 0);
                Connector out1 = helper.GetTeeOutConnector(teeFitting, -1 * dirXAxis);
                Connector out2 = helper.GetTeeOutConnector(teeFitting, -1 * dirYAxis);

                // Size copying accepts status 0 or 1 and treats anything else as failure. Duct 1
                // feeds slot 1, duct 2 slot 2 and duct 3 slot 3.
                int status = CopyDuctSizeToFitting(teeFitting, duct1.Piping, 1, false);
                if (status != 0 && status != 1)
                {
                    connMSG = StringResource.Load("ductConnect_cantFindDefaultFitting");
                    return tee;
                }

                status = CopyDuctSizeToFitting(teeFitting, duct11.Piping, 2, false);
                if (status != 0 && status != 1)
                {
                    connMSG = StringResource.Load("ductConnect_cantFindDefaultFitting");
                    return tee;
                }

                // Branch angles are written as the turn away from straight-through, in radians. An
                // angle12 of 135 degrees gives 45 degrees, about 0.785, written through SetAngle
                // with index 5, while angle13 uses index 6. Only status 0 counts as success here.
                status = SetAngle(teeFitting, (180 - angle12) * Math.PI / 180, 5);
                if (status != 0)
                {
                    connMSG = StringResource.Load("ductConnect_cantFindDefaultFitting");
                    return tee;
                }

                status = CopyDuctSizeToFitting(teeFitting, duct3.Piping, 3, false);
                if (status != 0 && status != 1)
                {
                    connMSG = StringResource.Load("ductConnect_cantFindDefaultFitting");
                    return tee;
                }
                status = SetAngle(teeFitting, (180 - angle13) * Math.PI / 180, 6);
                if (status != 0)
                {
                    connMSG = StringResource.Load("ductConnect_cantFindDefaultFitting");
                    return tee;
                }
                // Shifts the fitting 0.05 along its main connector's direction before it is
                // turned.
                rotateFamily.MoveFamilyInstance(teeFitting, teeMainConnect.CoordinateSystem.BasisZ * (0.05));

                // The fitting turns about an unbounded vertical line through the intersection
                // point.
                Line ductCenterLine = intersectP.HYGetBound(intersectP + new XYZ(0, 0, 1));
                ductCenterLine.MakeUnbound();
                double cRotateAngle = 0;
                // cRotateAngle is the angle between duct 1's end direction and the reversed main
                // connector direction. It stays 0 when the two already point against each other.
                if (null != teeMainConnect && null != connector1)
                {
                    if (!teeMainConnect.CoordinateSystem.BasisZ.IsAlmostEqualTo(-connector1.CoordinateSystem.BasisZ))
                    {
                        cRotateAngle = connector1.CoordinateSystem.BasisZ.AngleTo(-teeMainConnect.CoordinateSystem.BasisZ);
                    }
                }
                if (cRotateAngle > 0.0001)
                {
                    ElementTransformUtils.RotateElement(doc, teeFitting.Id, ductCenterLine, cRotateAngle);
                    doc.Regenerate();
                    // AngleTo gives no sign, so the first turn may go the wrong way. A second turn
                    // of 2π − 2θ brings the total to 2π − θ, the same as turning −θ. For θ = 0.5
                    // the fitting turns 0.5, then about 5.28, a net −0.5.
                    if (!connector1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-teeMainConnect.CoordinateSystem.BasisZ))
                    {
                        ElementTransformUtils.RotateElement(doc, teeFitting.Id, ductCenterLine, Math.PI * 2 - 2 * cRotateAngle);
                        doc.Regenerate();
                    }
                }
                // A message already in connMSG, such as one passed in by the caller, stops the
                // method here, and the finally block rolls back the fitting.
                if (!string.IsNullOrEmpty(connMSG))
                {
                    return tee;
                }

                // CheckConnLocation compares outlet out2 with duct 3's connector. Any result other
                // than 0 or 1 mirrors the tee through MirrorFittingAndGetConnectors, which
                // replaces teeFitting and its connector references.
                int location = duct1.CheckConnLocation(out2, connector3);
                if (location != 1 && location != 0)
                {
                    IList<Connector> mirrorConns = MirrorFittingAndGetConnectors(teeMainConnect, connector2, connector3, ref teeFitting);
                    if (mirrorConns.Count <= 0)
                    {
                        connMSG = StringResource.Load("ductConnect_cantFindSuitConnector");
                        return tee;
                    }
                    // The mirrored list holds, in order, the connector along the old main
                    // direction, the one facing duct 2 and the one facing duct 3. These map back
                    // to teeMainConnect, out1 and out2.
                    out1 = mirrorConns[1];
                    teeMainConnect = mirrorConns[0];
                    out2 = mirrorConns[2];
                }
                // The check runs again on the tee, which may now be mirrored. -1 and -2 have their
                // own messages, and any other value goes on to the joining steps below.
                location = duct1.CheckConnLocation(out2, connector3);
                if (-1 == location)
                {
                    connMSG = StringResource.Load("ductConnect_pickBConnectNotSupported");
                    return tee;
                }
                else if (-2 == location)
                {
                    connMSG = StringResource.Load("ductConnect_pickCConnectNotSupported");
                    return tee;
                }
                Connector Tee2MainTeeMain2 = null;
                Duct ductTransit = null;
                FamilyInstance transitFitting = null;
                Connector TransFitting2Duct = null;
                Connector Transit2TransT = null;

                // Duct 1 joins the main connector first. SetDuctReduceFitting is then applied to
                // all three ducts before the branches are joined.
                connector1.ConnectTo(teeMainConnect);
                IList<Duct> ductsToModify = new List<Duct>();
                ductsToModify.Add(duct1.Piping);
                ductsToModify.Add(duct3.Piping);
                ductsToModify.Add(duct11.Piping);
                manage.SetDuctReduceFitting(ductsToModify);


                // The duct 3 branch connects directly only when the location is 1 and the sizes
                // match. Otherwise ExtendDuctToConnector, given duct 2 and the outlet, returns a
                // connector and a duct in ductTransit. The transition fitting is made from that
                // connector and the branch connector, and ductTransit is deleted. The free
                // connectors FindOpposingFreeConnector returns on the tee and the transition are
                // then joined, if both exist.
                if (location == 1 && AreConnectorSizesEqual(out2, connector3))
                {
                    connector3.ConnectTo(out2);
                }
                else
                {
                    Tee2MainTeeMain2 = ExtendDuctToConnector(duct11.Piping, out2, ref ductTransit);
                    transitFitting = doc.Create.NewTransitionFitting(Tee2MainTeeMain2, connector3);
                    RevitDocumentExtension.DeleteElement(doc, ductTransit);
                    doc.Regenerate();
                    TransFitting2Duct = FindOpposingFreeConnector(teeFitting, connector3);
                    Transit2TransT = FindOpposingFreeConnector(transitFitting, out2);
                    if (TransFitting2Duct != null && Transit2TransT != null)
                    {
                        TransFitting2Duct.ConnectTo(Transit2TransT);
                    }
                }
                // The duct 2 branch follows the same pattern. Location 1 connects directly when
                // sizes match, location 0 always uses a transition fitting, and any other value
                // aborts.
                location = duct1.CheckConnLocation(connector2, out1);
                if (1 == location)
                {
                    if (AreConnectorSizesEqual(connector2, out1))
                    {
                        connector2.ConnectTo(out1);
                    }
                    else
                    {
                        Tee2MainTeeMain2 = ExtendDuctToConnector(duct11.Piping, out1, ref ductTransit);
                        transitFitting = doc.Create.NewTransitionFitting(Tee2MainTeeMain2, connector2);
                        RevitDocumentExtension.DeleteElement(doc, ductTransit);
                        doc.Regenerate();
                        TransFitting2Duct = FindOpposingFreeConnector(teeFitting, connector2);
                        Transit2TransT = FindOpposingFreeConnector(transitFitting, out1);
                        if (TransFitting2Duct != null && Transit2TransT != null)
                        {
                            TransFitting2Duct.ConnectTo(Transit2TransT);
                        }
                    }
                }
                else if (location == 0)
                {
                    Tee2MainTeeMain2 = ExtendDuctToConnector(duct11.Piping, out1, ref ductTransit);
                    transitFitting = doc.Create.NewTransitionFitting(Tee2MainTeeMain2, connector2);
                    RevitDocumentExtension.DeleteElement(doc, ductTransit);
                    doc.Regenerate();
                    TransFitting2Duct = FindOpposingFreeConnector(teeFitting, connector2);
                    Transit2TransT = FindOpposingFreeConnector(transitFitting, out1);
                    if (TransFitting2Duct != null && Transit2TransT != null)
                    {
                        TransFitting2Duct.ConnectTo(Transit2TransT);
                    }
                }
                else
                {
                    connMSG = StringResource.Load("ductConnect_pickNotSupporting");
                    return tee;
                }

                // Fitting height takes the larger size of ducts 3 and 2. The three ducts are then
                // passed to MovePiping and the document regenerated before the commit.
                SetFittingHeight(teeFitting, GetLargerDuctSize(duct3.Piping, duct11.Piping));
                //移动管网
                rotateFamily.MovePiping(duct1.Piping);
                rotateFamily.MovePiping(duct3.Piping);
                rotateFamily.MovePiping(duct11.Piping);
                doc.Regenerate();
                FamilyInstance returnObject = teeFitting;
                // Committing here is what keeps the finally block from rolling back.
                subTransaction.Commit();
                return returnObject;
            }
            catch (Exception error)
            {
                // The rethrow still passes through finally, so an exception also rolls back an
                // uncommitted sub-transaction.
                throw error;
            }
            finally
            {
                if (tee != null) RevitDocumentExtension.DeleteElement(doc, tee);
                if (subTransaction != null)
                {
                    if (TransactionStatus.Committed != subTransaction.GetStatus())
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Orders the first two ducts by the distance from teeCenter to the point each one's
        /// GetProject returns. The nearer duct comes first and a tie keeps input order, so
        /// distances 3 and 1 swap the pair. Ducts past index 1 are left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Duct> SortDuctsByDistance(IList<Duct> ducts,XYZ teeCenter)
        {
            IList<Duct> newDucts = new List<Duct>(); 
            HYPiping<Duct> duct1 = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> duct2 = new HYPiping<Duct>(ducts[1]);
            double length1 = duct1.GetProject(teeCenter).DistanceTo(teeCenter);
            double length2 = duct2.GetProject(teeCenter).DistanceTo(teeCenter);

            if (length1 > length2)
            {
                newDucts.Add(ducts[1]);
                newDucts.Add(ducts[0]);
            }
            else
            {
                newDucts.Add(ducts[0]);
                newDucts.Add(ducts[1]);
            }
            return newDucts;
        }

        /// <summary>
        /// Mirrors the fitting by passing the main connector's Z axis, Y axis and origin to
        /// MirrorFamilyInstance. If no new fitting is found, the list comes back empty and the
        /// original stays. Otherwise the list holds connectors for the main, con1 and con2
        /// directions, the original is deleted, and the ref now points at the copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Connector> MirrorFittingAndGetConnectors(Connector connectorMain,Connector con1,Connector con2, ref FamilyInstance transitFitting)
        {
            Document doc = transitFitting.Document;
            IList<Connector> connectors = new List<Connector>();
            HYSystemElementFilter filter = new HYSystemElementFilter(doc);
            HYRotateFamilyInstance rotateFamilyIns = new HYRotateFamilyInstance();
            // This snapshot of all duct fittings is compared with the one taken after mirroring to
            // find the new element.
            IList<Element> oldTees = filter.GetAllDuctFitting();
            rotateFamilyIns.MirrorFamilyInstance(transitFitting, connectorMain.CoordinateSystem.BasisZ, connectorMain.CoordinateSystem.BasisY, connectorMain.Origin);
            transitFitting.Document.Regenerate();
            IList<Element> newTees = filter.GetAllDuctFitting();
            FamilyInstance newTee = filter.GetNewDuctFitting(oldTees, newTees) as FamilyInstance;
            if (newTee == null)
                return connectors;
            ConnectHelper helper = new ConnectHelper();
            // FindConnectorFacing matches connectors pointing opposite its argument. Passing the
            // reversed main direction therefore finds the connector pointing the same way as the
            // old main one, and the next two face con1 and con2. An entry is null when nothing
            // matches within 0.01.
            connectors.Add(FindConnectorFacing(newTee, -1 * connectorMain.CoordinateSystem.BasisZ));
            connectors.Add(FindConnectorFacing(newTee, con1.CoordinateSystem.BasisZ));
            connectors.Add(FindConnectorFacing(newTee, con2.CoordinateSystem.BasisZ));
            FamilyInstance oldTransitFitting = transitFitting;
            RevitDocumentExtension.DeleteElement(doc, oldTransitFitting);
            transitFitting = newTee;
            return connectors;
        }

        /// <summary>
        /// Mirrors and replaces the fitting the same way as MirrorFittingAndGetConnectors, but
        /// takes its connectors from ConnectHelper. Two outlets are found with the reversed main
        /// and con1 directions, and a side connector with the main direction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Connector> MirrorTeeAndGetConnectors(ref FamilyInstance transitFitting, Connector conMain, Connector con1, Connector con2)
        {
            Document doc = transitFitting.Document;
            IList<Connector> connectors = new List<Connector>();
            HYSystemElementFilter filter = new HYSystemElementFilter(doc);
            HYRotateFamilyInstance rotateFamilyIns = new HYRotateFamilyInstance();
            IList<Element> oldTees = filter.GetAllDuctFitting();
            rotateFamilyIns.MirrorFamilyInstance(transitFitting, conMain.CoordinateSystem.BasisZ, conMain.CoordinateSystem.BasisY, conMain.Origin);
            transitFitting.Document.Regenerate();
            IList<Element> newTees = filter.GetAllDuctFitting();
            FamilyInstance newTee = filter.GetNewDuctFitting(oldTees, newTees) as FamilyInstance;
            if (newTee == null)
                return connectors;
            ConnectHelper helper = new ConnectHelper();
            connectors.Add(helper.GetTeeOutConnector(newTee, -1 * conMain.CoordinateSystem.BasisZ));
            connectors.Add(helper.GetTeeOutConnector(newTee, -1 * con1.CoordinateSystem.BasisZ));
            connectors.Add(helper.GetTeeSideConnector(newTee, conMain.CoordinateSystem.BasisZ));
            FamilyInstance oldTransitFitting = transitFitting;
            RevitDocumentExtension.DeleteElement(doc, oldTransitFitting);
            transitFitting = newTee;
            return connectors;
        }

        /// <summary>
        /// Returns the connector whose Z axis lies within 0.01 of the reverse of dirVector, so it
        /// faces an end that points along dirVector. Returns null if the fitting is null or nothing
        /// matches, and the last match wins when several do.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Connector FindConnectorFacing(FamilyInstance fitting,XYZ dirVector)
        {
            ConnectorSetIterator ci = null;
            Connector findCon = null;
            if (null != fitting)
            {
                ci = fitting.MEPModel.ConnectorManager.Connectors.ForwardIterator();

                while (ci.MoveNext())
                {
                    Connector con = ci.Current as Connector;
                    if (con != null && con.CoordinateSystem.BasisZ.IsAlmostEqualTo(-dirVector,0.01))
                    {
                        findCon = con;
                    }
                }
            }
            return findCon;
        }

        /// <summary>
        /// Returns the last connector whose Z axis lies along neither dirVector nor its reverse,
        /// using the default IsAlmostEqualTo tolerance. Returns null when the fitting is null or
        /// every connector lines up with dirVector.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Connector FindSideConnector(FamilyInstance fitting, XYZ dirVector)
        {
            ConnectorSetIterator ci = null;
            Connector findCon = null;
            if (null != fitting)
            {
                ci = fitting.MEPModel.ConnectorManager.Connectors.ForwardIterator();

                while (ci.MoveNext())
                {
                    Connector con = ci.Current as Connector;
                    if (con != null
                        && !con.CoordinateSystem.BasisZ.IsAlmostEqualTo(-dirVector)
                        && !con.CoordinateSystem.BasisZ.IsAlmostEqualTo(dirVector)
                        )
                    {
                        findCon = con;
                    }
                }
            }
            return findCon;
        }

        /// <summary>
        /// A four-connector version of the mirroring: the mirrored copy replaces the original
        /// through the ref. The list holds two outlets from ConnectHelper, then the connectors
        /// facing out2 and side. An empty list means no new fitting was found and the original was
        /// kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Connector> MirrorCrossAndGetConnectors(ref FamilyInstance transitFitting, Connector tee1Connect,  Connector out1, Connector out2, Connector side)
        {
            Document doc = transitFitting.Document;
            IList<Connector> connectors = new List<Connector>();
            HYSystemElementFilter filter = new HYSystemElementFilter(doc);
            HYRotateFamilyInstance rotateFamilyIns = new HYRotateFamilyInstance();
            IList<Element> oldTees = filter.GetAllDuctFitting();
            rotateFamilyIns.MirrorFamilyInstance(transitFitting, tee1Connect.CoordinateSystem.BasisZ, tee1Connect.CoordinateSystem.BasisY, tee1Connect.Origin);
            transitFitting.Document.Regenerate();
            IList<Element> newTees = filter.GetAllDuctFitting();
            FamilyInstance newTee = filter.GetNewDuctFitting(oldTees, newTees) as FamilyInstance;
            if (newTee == null)
                return connectors;
            ConnectHelper helper = new ConnectHelper();
            connectors.Add(helper.GetTeeOutConnector(newTee, -1 * tee1Connect.CoordinateSystem.BasisZ));
            connectors.Add(helper.GetTeeOutConnector(newTee, -1 * out1.CoordinateSystem.BasisZ));
            connectors.Add(FindConnectorFacing(newTee, out2.CoordinateSystem.BasisZ));
            connectors.Add(FindConnectorFacing(newTee, side.CoordinateSystem.BasisZ));
            FamilyInstance oldTransitFitting = transitFitting;
            RevitDocumentExtension.DeleteElement(doc, oldTransitFitting);
            transitFitting = newTee;
            return connectors;
        }
    }
}
