/*
 * Connects a duct to an air terminal in a Revit document, either with a take-off on the main duct
 * or by splitting the main duct and inserting a tee. The public methods work inside a
 * SubTransaction. They intersect the terminal connector's axis with the main duct's axis, build a
 * branch duct sized from the terminal connector, and add the fittings. When the axes do not meet,
 * GetIntersectionPoints supplies a break point and a corner point, and an elbowed segment bridges
 * the gap. The private ConnectDuctToFitting variants use a temporary stub duct to create a
 * take-off, delete the stub, and move the terminal onto the fitting's free connector, with
 * EnsureDefaultTakeOffSymbol or EnsureTakeOffSymbol supplying the take-off type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    using Resources = WelviVio.WeldeRexPro.Resources.Resources;
    /// <summary>
    /// 管道连接-风管
    /// </summary>
    public partial class HYDuctConnect
    {
        /// <summary>
        /// Attaches the terminal directly to a take-off on the main duct, leaving no branch duct
        /// between them. A stub duct from the terminal connector stands in for the branch while the
        /// take-off is created. The stub is then deleted, the terminal is moved onto the take-off's
        /// unconnected connector, and the two are joined. The duct type's segment rule fitting list
        /// for index 6 is read first and written back at the end, so it ends as it was read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectDuctToFitting(FamilyInstance airTerminal, HYPiping<Duct> duct, int connectType, bool whetherToTapered = false)
        {
            var doc = duct.Piping.Document;
            var conA = BradaDor.GetElementConnector(Domain.DomainHvac, airTerminal);
            var newPts = conA.Origin;
            // The stub's far end is also the second point given to NewTakeOffFitting, so the
            // take-off is built where the stub ends.
            var newPts2 = GetOffsetConnectorOrigin(conA, 0.16404199475065617);
            var newline = BradaDor.NewDuct(duct.Piping, newPts, newPts2);
            // Regenerate so the stub's geometry is current before RotateFittingToDuct reads
            // orientations and rotates it.
            doc.Regenerate();
            RotateFittingToDuct(airTerminal, duct, newline, doc);
            // With whetherToTapered, the stub keeps default duct sizes instead of copying the
            // terminal connector's profile.
            if (whetherToTapered)
            {
                SetDefaultDuctSizes(newline);
            }
            else
            {
                ApplyConnectorSize(conA, newline, false);
            }
            doc.Regenerate();
            // Saved here so the last line can restore the rule list after the take-off is built.
            var lis = UnifiedModified.GetSegmentRuleFitting(duct.Piping.DuctType, 6);
            HYRotateFamilyInstance roteFamilyInst = new HYRotateFamilyInstance();
            // fs7 is the type the take-off is set to after connecting; it is null if the family is
            // neither loaded nor loadable.
            FamilySymbol fs7 = EnsureDefaultTakeOffSymbol(duct, doc);
            HYPiping<Duct> teeDM = new HYPiping<Duct>(newline);
            EnsureDefaultTakeOffSymbol(teeDM, doc);
            teeDM.GetCloseConnector(newPts2);
            // Shifts the stub sideways so its axis crosses the main duct's axis, which the
            // take-off creation relies on.
            AlignDuctToPiping(duct, newline);
            //连接主管
            List<Duct> listDuct = new List<Duct>();
            listDuct.Add(duct.Piping);
            listDuct.Add(teeDM.Piping);
            List<XYZ> listPts = new List<XYZ>();
            listPts.Add(conA.Origin);
            listPts.Add(newPts2);
            var teeInst = NewTakeOffFitting(listDuct, listPts, fs7);
            //判断旋转
            if (connectType == 33)
            {
                if (teeInst.HandOrientation.Normalize().IsAlmostEqualTo(XYZ.BasisZ) || teeInst.HandOrientation.Normalize().IsAlmostEqualTo(-XYZ.BasisZ))
                {
                    HYRotateFamilyInstance rotateFam = new HYRotateFamilyInstance();
                    double rotateAngle = doc.ActiveView.RightDirection.Normalize().AngleTo(airTerminal.HandOrientation.Normalize());
                    rotateAngle = (airTerminal.HandOrientation.Normalize().AngleTo(doc.ActiveView.UpDirection) > Math.PI / 2) ? Math.PI - rotateAngle : rotateAngle;
                    // RotateElem is given degrees, hence the conversion from radians.
                    rotateFam.RotateElem(doc, teeInst, rotateAngle * 180 / Math.PI);
                }
            }
            // The stub has served its purpose once the take-off exists; the take-off keeps one
            // connector free for the terminal.
            doc.DeleteElement(newline);
            //三通和末端连接
            var connNew = BradaDor.GetElementUnConnector(teeInst);
            // Moving the terminal by the vector from its connector to the fitting's free connector
            // makes the two origins coincide before ConnectTo joins them.
            var moveVec = connNew.Origin.Subtract(conA.Origin);
            roteFamilyInst.MoveElem(moveVec, airTerminal);
            connNew.ConnectTo(conA);

            teeInst.Symbol = fs7;
            UnifiedModified.SetSegmentRuleFitting(duct.Piping.DuctType, 6, lis);
        }

        /// <summary>
        /// 将新风管平移到主风管的投影位置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AlignDuctToPiping(HYPiping<Duct> duct, Duct newPipe)
        {
            // Moves the new duct perpendicular to its own direction so that its axis passes
            // through the main duct's axis. Example: main duct along X through the origin, new
            // duct vertical starting at (2,3,1). The start projects to (2,0,0), a vertical line
            // through that point gives the projection (2,0,1), and the duct moves by (0,-3,0).
            ObmeMex line = new ObmeMex(duct.StartConnector.Origin, duct.EndConnector.Origin);
            line.MakeUnBound();
            HYPiping<Duct> teeDUCT = new HYPiping<Duct>(newPipe);
            var sPt = teeDUCT.StartConnector.Origin;
            // This is a unit direction, not a point: it points from the end connector to the start
            // connector.
            var ePt = teeDUCT.StartConnector.Origin.Subtract(teeDUCT.EndConnector.Origin).Normalize();
            var sReptPt = line.GetProject(sPt);
            var line2 = new ObmeMex(sReptPt, sReptPt.Add(ePt));
            line2.MakeUnBound();
            var vec2 = line2.GetProject(sPt).Subtract(sPt);
            // An offset under 0.0001 counts as already aligned, and nothing moves.
            if (vec2 == null || vec2.IsAlmostEqualTo(new XYZ(0, 0, 0), 0.0001))
            { return; }
            HYRotateFamilyInstance roteFamilyInst = new HYRotateFamilyInstance();
            roteFamilyInst.MoveElement(vec2, newPipe);
        }

        /// <summary>
        /// 旋转空调器，使管道垂直于空调器
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RotateFittingToDuct(FamilyInstance airTerminal, HYPiping<Duct> duct, Duct newline, Document doc)
        {
            // Acts only when the terminal's hand orientation is vertical and the main duct's
            // location is a straight line; otherwise neither element is touched.
            if (airTerminal.HandOrientation.Normalize().IsAlmostEqualTo(XYZ.BasisZ) || airTerminal.HandOrientation.Normalize().IsAlmostEqualTo(-XYZ.BasisZ))
            {
                var locFacePt = duct.Piping.Location as LocationCurve;
                if (locFacePt != null && locFacePt.Curve as Line != null)
                {
                    XYZ airTerminalDirec = (locFacePt.Curve as Line).Direction;
                    HYRotateFamilyInstance rotateFam = new HYRotateFamilyInstance();
                    // Angle of the duct direction from the view's right direction, in 0 to π. When
                    // the direction is more than 90° from the view's up direction, π minus the
                    // angle is used. With right (1,0,0) and up (0,1,0): (1,1,0) gives π/4, and
                    // (1,-1,0) gives 3π/4.
                    double rotateAngle = doc.ActiveView.RightDirection.Normalize().AngleTo(airTerminalDirec);
                    rotateAngle = (airTerminalDirec.AngleTo(doc.ActiveView.UpDirection) > Math.PI / 2) ? Math.PI - rotateAngle : rotateAngle;
                    rotateFam.RotateElem(doc, airTerminal, rotateAngle * 180 / Math.PI);
                    List<ElementId> listID = new List<ElementId>() { newline.Id };
                    // Vertical axis through the terminal's insertion point; the stub is turned
                    // about it by a further quarter turn beyond the terminal's angle.
                    var rotateLine = Line.CreateBound(((airTerminal.Location) as LocationPoint).Point, ((airTerminal.Location) as LocationPoint).Point + XYZ.BasisZ);
                    if (rotateLine != null)
                    {
                        ElementTransformUtils.RotateElements(doc, listID, rotateLine, Math.PI / 2 + rotateAngle);
                    }

                    // Regenerate so the turned terminal and stub are current for the sizing and
                    // take-off steps that follow.
                    doc.Regenerate();
                }
            }
        }

        /// <summary>
        /// Follows the same stub, take-off, delete and move sequence as ConnectDuctToFitting, with
        /// these differences. The stub reaches 1.5 from the connector and is always sized from the
        /// terminal connector. There are no rotation or alignment steps. The take-off family is
        /// chosen by connectType, and the segment rule list is not saved or restored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectDuctToFittingDirect(FamilyInstance airTerminal, HYPiping<Duct> duct, int connectType)
        {
            var doc = duct.Piping.Document;
            var conA = BradaDor.GetElementConnector(Domain.DomainHvac, airTerminal);
            var newPts = conA.Origin;
            var newPts2 = GetOffsetConnectorOrigin(conA, 1.5);
            var newline = BradaDor.NewDuct(duct.Piping, newPts, newPts2);
            ApplyConnectorSize(conA, newline, false);
            doc.Regenerate();
            HYRotateFamilyInstance roteFamilyInst = new HYRotateFamilyInstance();
            FamilySymbol teeSybol = EnsureTakeOffSymbol(duct, doc, connectType);
            HYPiping<Duct> teeDM = new HYPiping<Duct>(newline);
            EnsureTakeOffSymbol(teeDM, doc, connectType);
            teeDM.GetCloseConnector(newPts2);
            //连接主管
            List<Duct> listDuct = new List<Duct>();
            listDuct.Add(duct.Piping);
            listDuct.Add(teeDM.Piping);
            List<XYZ> listPts = new List<XYZ>();
            listPts.Add(conA.Origin);
            listPts.Add(newPts2);
            var teeInst = NewTakeOffFitting(listDuct, listPts, teeSybol);
            doc.DeleteElement(newline);
            //三通和末端连接
            var connNew = BradaDor.GetElementUnConnector(teeInst);
            var moveVec = connNew.Origin.Subtract(conA.Origin);
            roteFamilyInst.MoveElem(moveVec, airTerminal);
            connNew.ConnectTo(conA);

            teeInst.Symbol = teeSybol;
        }

        /// <summary>
        /// Two connectors match only if they have the same shape and their sizes differ by less
        /// than 0.001: radius for round, and both width and height for rectangular. For example,
        /// widths 1.0 and 1.0005 match. Any other shape returns false even when its sizes are
        /// equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSameConnectorProfile(Connector connA, Connector connB)
        {
            bool result = false;
            double epison = 0.001;
            if (connA.Shape != connB.Shape)
            {
                return false;
            }
            switch (connA.Shape)
            {
                case ConnectorProfileType.Round:
                    if (Math.Abs((connA.Radius - connB.Radius)) < epison)
                    {
                        result = true;
                    }
                    break;
                case ConnectorProfileType.Rectangular:
                    if (Math.Abs((connA.Width - connB.Width)) < epison && Math.Abs((connA.Height - connB.Height)) < epison)
                    {
                        result = true;
                    }
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Looks among the loaded duct fitting types for one whose family name is
        /// Fittings_Fitting003. If there is none, it loads that family from the product's family
        /// folder for the running Revit version and takes the first type. The duct's first take-off
        /// is switched to this type only when CheckFirstTakeOff reports it is not already that
        /// family.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilySymbol EnsureDefaultTakeOffSymbol(HYPiping<Duct> airDuct, Document doc)
        {
            bool have = false;
            var allFabFittings = HYElementFilter.GetElementByCategory(doc, typeof(Autodesk.Revit.DB.FamilySymbol), BuiltInCategory.OST_DuctFitting);

            FamilySymbol fmSb = null;
            foreach (var f in allFabFittings)
            {
                if (((f as FamilySymbol).Family).Name == Resources.Fittings_Fitting003)
                {
                    have = true;
                    fmSb = f as FamilySymbol;
                    break;
                }
            }
            if (!have)
            {
                Family fam = null;
                // The path adds the family file extension, as in EnsureTakeOffSymbol.
                var famPath = Path.Combine(Product.FamilyLocation, RevitVersion.Version, Resources.Fittings_FamilyPath, Resources.Fittings_Fitting003 + Resources.Fitting_Family_Rfa);
                // LoadFamily returning false leaves fmSb null, and null is what the method
                // returns.
                var load = doc.LoadFamily(famPath, out fam);
                if (load)
                {
                    foreach (FamilySymbol fs in fam.GetSymbols())
                    {
                        if (fs != null)
                        {
                            fmSb = fs; break;
                        }
                    }
                }
            }
            if (!airDuct.CheckFirstTakeOff(Resources.Fittings_Fitting003))
            {
                airDuct.ChangeFirstTakeOff(fmSb);
            }

            return fmSb;
        }

        /// <summary>
        /// Does the same as EnsureDefaultTakeOffSymbol, except the family depends on connectType: 0
        /// selects Fittings_Fitting003, and any other value selects Fittings_Fitting021.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilySymbol EnsureTakeOffSymbol(HYPiping<Duct> airDuct, Document doc, int connectType)
        {
            bool have = false;
            var allFabFittings = HYElementFilter.GetElementByCategory(doc, typeof(Autodesk.Revit.DB.FamilySymbol), BuiltInCategory.OST_DuctFitting);
            FamilySymbol fmSb = null;
            var fittingName = connectType == 0 ? Resources.Fittings_Fitting003 : Resources.Fittings_Fitting021;
            foreach (var f in allFabFittings)
            {
                var fSymbol = f as FamilySymbol;
                // The null check skips fitting elements that are not family symbols.
                if (fSymbol != null && (fSymbol.Family).Name == fittingName)
                {
                    have = true;
                    fmSb = f as FamilySymbol;
                    break;
                }
            }
            if (!have)
            {
                Family fam = null;
                var fampPath = fittingName + Resources.Fitting_Family_Rfa;
                var famPath = Path.Combine(Product.FamilyLocation, RevitVersion.Version, Resources.Fittings_FamilyPath, fampPath);
                var load = doc.LoadFamily(famPath, out fam);
                if (load)
                {
                    foreach (FamilySymbol fs in fam.GetSymbols())
                    {
                        if (fs != null)
                        {
                            fmSb = fs; break;
                        }
                    }
                }

            }
            if (!airDuct.CheckFirstTakeOff(fittingName))
            {
                airDuct.ChangeFirstTakeOff(fmSb);
            }

            return fmSb;
        }

        /// <summary>
        /// 风管与末端连接
        /// </summary>
        /// <param name="duct">风管</param>
        /// <param name="airTerminal">末端</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Duct DuctConnectAirTerminalTakeOff(Duct duct, FamilyInstance airTerminal, bool connectBatch, int terminalConnType)
        {
            // Builds a branch from the main duct to the terminal and returns the duct that meets
            // the main duct. That is the branch when the axes cross, and the bridging segment
            // otherwise. Any exception yields null, and the finally block rolls back the
            // sub-transaction unless it was committed, discarding partly built elements.
            Duct result = null;
            SubTransaction MyTrans = null;
            try
            {
                var doc = duct.Document;
                var connectorTerInst = GetValidConnector(airTerminal);
                MyTrans = new SubTransaction(doc);
                MyTrans.Start();
                IList<XYZ> ptS = new List<XYZ>();
                ptS.Add(connectorTerInst.Origin);
                // The terminal connector's origin and an offset point define the axis along which
                // the branch leaves the terminal.
                ptS.Add(GetConnectorOffsetPoint(connectorTerInst));
                HYPiping<Duct> ceDuct = new HYPiping<Duct>(duct);
                Curve cur = ptS[0].HYGetBound(ptS[1]);
                Curve ductCur = ceDuct.StartConnector.Origin.HYGetBound(ceDuct.EndConnector.Origin);
                // Both curves are made unbounded so the terminal axis can meet the main duct's
                // line anywhere, not only within the drawn segments.
                cur.MakeUnbound();
                ductCur.MakeUnbound();
                XYZ ctdr = GetCurveIntersection(cur, ductCur);
                if (ctdr != null)
                {
                    Duct newDuct = null;
                    // terminalConnType 0 builds a rigid duct; any other value delegates to
                    // ConnectFlexDuct.
                    if (terminalConnType == 0)
                    {
                        newDuct = BradaDor.NewDuct(ceDuct.Piping, ctdr, connectorTerInst.Origin);
                        ApplyConnectorSize(connectorTerInst, newDuct, false);
                        doc.Regenerate();
                        HYPiping<Duct> fHy = new HYPiping<Duct>(newDuct);
                        if (!ceDuct.IsYAxis())
                        {
                            // A main duct not along Y turns the branch by π minus its angle to X;
                            // a further quarter turn follows if the branch end's Y axis does not
                            // line up with the terminal connector's.
                            var angle = ceDuct.GetXAxisAngle();
                            fHy.Rotate(Math.PI - angle);
                        }
                        var conn2 = fHy.GetCloseConnector(connectorTerInst.Origin);
                        if (!AreYAxesAligned(connectorTerInst, conn2))
                        {
                            fHy.Rotate(Math.PI / 2);
                        }
                        conn2.ConnectTo(connectorTerInst);
                        doc.Regenerate();
                    }
                    else
                    {
                        newDuct = ConnectFlexDuct(doc, ctdr, connectorTerInst, ceDuct);
                    }
                    HYPiping<Duct> hYNewDuct = new HYPiping<Duct>(newDuct);
                    // The take-off is made from the branch connector nearest the crossing point
                    // onto the main duct.
                    doc.Create.NewTakeoffFitting(hYNewDuct.GetAppropriateConnector(ctdr), ceDuct.Piping);
                    result = hYNewDuct.Piping;
                }
                else
                {
                    //cur与主风管共线，将cur所在的线段从非重合处断开，添加断点至空调器
                    //计算断点
                    int conStatus = 1;
                    // newPtS[0] is the break point on the main duct, and newPtS[1] is the corner
                    // on the terminal's axis. Fewer than two points leaves result null, and the
                    // sub-transaction is still committed.
                    IList<XYZ> newPtS = GetIntersectionPoints(ptS[0], ptS[1], ceDuct, ref conStatus);
                    if (newPtS != null && newPtS.Count > 1)
                    {
                        Duct newDuct = null;
                        if (terminalConnType == 0)
                        {
                            newDuct = BradaDor.NewDuct(ceDuct.Piping, newPtS[1], connectorTerInst.Origin);
                            ApplyConnectorSize(connectorTerInst, newDuct, false);
                            doc.Regenerate();
                            HYPiping<Duct> fHy = new HYPiping<Duct>(newDuct);
                            var conn2 = fHy.GetCloseConnector(connectorTerInst.Origin);
                            if (!AreYAxesAligned(connectorTerInst, conn2))
                            {
                                fHy.Rotate(Math.PI / 2);
                            }
                            conn2.ConnectTo(connectorTerInst);
                            doc.Regenerate();
                        }
                        else
                        {
                            newDuct = ConnectFlexDuct(doc, newPtS[1], connectorTerInst, ceDuct);
                        }
                        // The segment from the break point to the corner is also sized from the
                        // terminal connector, so it matches the branch at the elbow.
                        var segDuct1 = BradaDor.NewDuct(ceDuct.Piping, newPtS[0], newPtS[1]);
                        ApplyConnectorSize(connectorTerInst, segDuct1, false);
                        doc.Regenerate();

                        HYPiping<Duct> fHy1 = new HYPiping<Duct>(newDuct);
                        HYPiping<Duct> fHy3 = new HYPiping<Duct>(segDuct1);
                        if (!ceDuct.IsYAxis())
                        {
                            var angle = ceDuct.GetXAxisAngle();
                            fHy1.Rotate(Math.PI - angle);
                        }
                        if (fHy3.IsXAxis() && fHy3.IsRect())
                        {
                            fHy3.Rotate90();
                        }
                        doc.Create.NewElbowFitting(fHy1.GetAppropriateConnector(newPtS[1]), fHy3.GetAppropriateConnector(newPtS[1]));
                        // conStatus 1 means the break point lies inside the main duct, so a
                        // take-off joins the segment there. Otherwise the segment is elbowed to
                        // the main duct's end connector.
                        if (conStatus == 1)
                        {
                            doc.Create.NewTakeoffFitting(fHy3.GetAppropriateConnector(newPtS[0]), ceDuct.Piping);
                        }
                        else//断点与duct端点重合，无需断开，需通过弯头重新连接
                        {
                            doc.Create.NewElbowFitting(fHy3.GetAppropriateConnector(newPtS[0]), ceDuct.GetAppropriateConnector(newPtS[0]));
                        }
                        result = fHy3.Piping;
                    }
                }
                // Commit comes before Regenerate; the finally block then sees Committed and does
                // not roll back.
                MyTrans.Commit();
                doc.Regenerate();
                return result;
            }
            catch (Exception)
            {
                result = null;
                return result;
            }
            finally
            {
                TransactionStatus status = TransactionStatus.Uninitialized;
                status = MyTrans.GetStatus();
                if (TransactionStatus.Committed != status)
                {
                    MyTrans.RollBack();
                }
            }
        }

        /// <summary>
        /// Returns up to two points. The first is eptConnector projected onto the bounded main duct
        /// curve. The second is where the unbounded terminal axis meets a line through that
        /// projection along the normal to both axes. Example: main duct (0,0,0)-(10,0,0), terminal
        /// axis (5,2,3)-(5,2,2). The normal is (0,1,0), giving (5,0,0) and (5,2,0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<XYZ> GetIntersectionPoints(XYZ sptConnector, XYZ eptConnector, HYPiping<Duct> ceDuct, ref int conStatus)
        {
            IList<XYZ> result = new List<XYZ>();
            var cpDistance = ceDuct.GetLocationCurve().Project(eptConnector);
            Line ceCurve = ceDuct.StartConnector.Origin.HYGetBound(ceDuct.EndConnector.Origin);
            ceCurve.MakeUnbound();
            var cpDistance2 = ceCurve.Project(eptConnector);
            result.Add(cpDistance.XYZPoint);
            var cpLine = ceCurve as Line;
            var textLine = sptConnector.HYGetBound(eptConnector);
            // The cross product of the two directions is perpendicular to both, so the line along
            // it from the projection can reach the terminal's axis.
            var normalDir = cpLine.Direction.CrossProduct(textLine.Direction);
            Line normalLine = cpDistance.XYZPoint.HYGetBound(cpDistance.XYZPoint + normalDir);
            textLine.MakeUnbound();
            normalLine.MakeUnbound();
            IntersectionResultArray newIs = new IntersectionResultArray();
            SetComparisonResult compa = textLine.Intersect(normalLine, out newIs);
            // When the lines do not meet, only one point is returned; callers test for a count
            // above one.
            if (compa != SetComparisonResult.Disjoint)
            {
                if (newIs.IsEmpty == false)
                {
                    result.Add(newIs[0].XYZPoint);
                }
            }
            var cpPoint = cpDistance.XYZPoint;
            // The bounded and unbounded projections agree only when the foot of the perpendicular
            // lies within the duct. With the duct above and eptConnector at x=12, they give
            // (10,0,0) and (12,0,0), and conStatus becomes 0.
            if (cpPoint.IsAlmostEqualTo(cpDistance2.XYZPoint))//新点与原管道相交
            {
                // A foot within 0.01 of either end connector also sets conStatus 0, so callers use
                // an elbow there instead of splitting the duct.
                if (cpPoint.IsAlmostEqualTo(ceDuct.StartConnector.Origin) ||
                    cpPoint.IsAlmostEqualTo(ceDuct.EndConnector.Origin) ||
                    cpPoint.DistanceTo(ceDuct.StartConnector.Origin) < 0.01 ||
                    cpPoint.DistanceTo(ceDuct.EndConnector.Origin) < 0.01)//新点交点是管道端点
                {
                    conStatus = 0;//端点与风管端点重合,但连接错误
                }
                else//新点交点不是管道端点
                {
                    conStatus = 1;
                }
            }
            else//新点与原管道不相交
            {
                conStatus = 0;//在延长线和管道间连接错误
            }

            return result;

        }

        /// <summary>
        /// 风管与末端旁边连接
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalTee(Duct duct, FamilyInstance airTerminal)
        {
            // Splits the main duct where the branch meets it and joins the two halves and the
            // branch with a tee. Unlike the take-off method, failures are rethrown to the caller
            // after the finally block rolls back the sub-transaction.
            bool result = false;
            SubTransaction MyTrans = null;
            try
            {
                var doc = duct.Document;
                var connectorTerInst = GetValidConnector(airTerminal);
                MyTrans = new SubTransaction(doc);
                MyTrans.Start();
                if (connectorTerInst != null && connectorTerInst.IsConnected)
                {
                    // Thrown inside the try block, so the rollback in finally still runs before
                    // the message reaches the caller.
                    throw new Exception(Resources.PipeConnectPrompt008_2);
                }
                IList<XYZ> ptS = new List<XYZ>();
                ptS.Add(connectorTerInst.Origin);
                ptS.Add(GetConnectorOffsetPoint(connectorTerInst));
                HYPiping<Duct> ceDuct = new HYPiping<Duct>(duct);
                Curve cur = ptS[0].HYGetBound(ptS[1]);
                Curve ductCur = ceDuct.StartConnector.Origin.HYGetBound(ceDuct.EndConnector.Origin);
                cur.MakeUnbound();
                ductCur.MakeUnbound();
                XYZ ctdr = GetCurveIntersection(cur, ductCur);

                if (ctdr != null)
                {
                    //若cur的末端点延长线与管道重合，连接于该处
                    {
                        var newDuct = BradaDor.NewDuct(ceDuct.Piping, ctdr, connectorTerInst.Origin);
                        ApplyConnectorSize(connectorTerInst, newDuct, false);
                        doc.Regenerate();
                        ConnectDuctToNearConnector(connectorTerInst, newDuct);
                        HYPiping<Duct> hYDuct = new HYPiping<Duct>(newDuct);
                        // Separate splits the main duct at the crossing. a[1] is the second piece,
                        // and ceDuct keeps the piece whose connector is also at ctdr; a null
                        // result gives false without throwing.
                        var a = ceDuct.Separate(ctdr);
                        doc.Regenerate();
                        if (a != null)
                        {
                            HYPiping<Duct> newph = new HYPiping<Duct>(a[1]);
                            // The tee joins both pieces of the main duct and the branch at the
                            // split point.
                            doc.Create.NewTeeFitting(ceDuct.GetAppropriateConnector(ctdr), newph.GetAppropriateConnector(ctdr), hYDuct.GetAppropriateConnector(ctdr));
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    //cur与主风管共线，将cur所在的线段从非重合处断开，添加断点至空调器
                    //计算断点
                    int conStatus = 1;
                    IList<XYZ> newPtS = GetIntersectionPoints(ptS[0], ptS[1], ceDuct, ref conStatus);
                    // The bridge is built only when the break point is strictly inside the main
                    // duct; an end or outside point throws PipeConnectPrompt031.
                    if (conStatus == 1 && newPtS != null && newPtS.Count > 1)
                    {
                        var newDuct = BradaDor.NewDuct(ceDuct.Piping, newPtS[1], connectorTerInst.Origin);
                        ApplyConnectorSize(connectorTerInst, newDuct, false);
                        var segDuct = BradaDor.NewDuct(ceDuct.Piping, newPtS[0], newPtS[1]);
                        ApplyConnectorSize(connectorTerInst, segDuct, false);
                        doc.Regenerate();
                        // The branch is joined to the terminal before the elbow and the split, so
                        // only the main duct side remains to connect.
                        ConnectDuctToNearConnector(connectorTerInst, newDuct);
                        HYPiping<Duct> fHy1 = new HYPiping<Duct>(newDuct);
                        HYPiping<Duct> fHy3 = new HYPiping<Duct>(segDuct);
                        if (fHy3.IsXAxis() && fHy3.IsRect())
                        {
                            fHy3.Rotate90();
                        }
                        doc.Create.NewElbowFitting(fHy1.GetAppropriateConnector(newPtS[1]), fHy3.GetAppropriateConnector(newPtS[1]));
                        // The split is at the break point rather than the corner, and the tee
                        // joins the segment to the two main duct pieces there.
                        var a2 = ceDuct.Separate(newPtS[0]);
                        doc.Regenerate();
                        if (a2 != null)
                        {

                            HYPiping<Duct> newph = new HYPiping<Duct>(a2[1]);
                            doc.Create.NewTeeFitting(ceDuct.GetAppropriateConnector(newPtS[0]), newph.GetAppropriateConnector(newPtS[0]), fHy3.GetAppropriateConnector(newPtS[0]));

                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        throw new Exception(Resources.PipeConnectPrompt031);
                    }
                }
                MyTrans.Commit();
                return result;
            }
            catch (Exception)
            {
                result = false;
                // The exception is rethrown so the caller sees it, and the finally block still
                // rolls back the uncommitted sub-transaction.
                throw;
            }
            finally
            {
                if (MyTrans != null)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized;
                    status = MyTrans.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        MyTrans.RollBack();
                    }
                }
            }
        }
    }
}
