/*
 * Connects an air terminal's usable connector to a main duct. Where the terminal's axis meets the
 * main duct's axis, it uses a straight branch and a tee. Where the axes miss, it uses a branch, an
 * elbow, a short connecting duct and a tee (or a second elbow). Each public connect method picks
 * the terminal connector with GetValidConnector and builds the terminal axis from that connector's
 * origin and GetConnectorOffsetPoint. The main duct is then split at the chosen point on its axis,
 * and a fitting is made against the pieces. Only the overload taking a global point works inside a
 * SubTransaction and rolls it back when it is not committed.
 */
namespace WelviVio.HVAC
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using WelviVio.Public;
    using WelviVio.Revit;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public partial class HYDuctConnect
    {
        /// <summary>
        /// Returns true only when a tee is created. It sets connMSG and returns false when the
        /// terminal connector is already connected, or when GetIntersectionPoints gives no usable
        /// point pair. If splitting the main duct yields null, it returns false without a message.
        /// Exceptions are passed on to the caller, which must handle them and any open transaction
        /// itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalTee(Duct duct, FamilyInstance airTerminal, ref string connMSG)
        {
            bool connected = false;
            try
            {
                Document doc = duct.Document;
                // An already connected terminal connector ends the method before any element is
                // created.
                Connector validConnector = this.GetValidConnector(airTerminal);
                if ((validConnector != null) && validConnector.IsConnected)
                {
                    connMSG = "风口末端的有用连接器已连接，不可继续连接！";
                    return false;
                }
                // Two points on the terminal connector's axis, its origin and the offset point,
                // define the line the branch must follow.
                IList<XYZ> axisPoints = new List<XYZ>();
                axisPoints.Add(validConnector.Origin);
                axisPoints.Add(this.GetConnectorOffsetPoint(validConnector));
                HYPiping<Duct> oDuct = new HYPiping<Duct>(duct);
                Curve curve = Revit.RevitExtension.ObmeMexEx.HYGetBound(axisPoints[0], axisPoints[1]);
                Curve curve2 = Revit.RevitExtension.ObmeMexEx.HYGetBound(oDuct.StartConnector.Origin, oDuct.EndConnector.Origin);
                // Both lines are made unbound so that an intersection is found even beyond the
                // offset point or past the main duct's end connectors.
                curve.MakeUnbound();
                curve2.MakeUnbound();
                XYZ intersactPoint = this.GetCurveIntersection(curve, curve2);
                if (intersactPoint != null)
                {
                    // The branch is built from the main duct through NewDuct and runs from the
                    // intersection to the terminal connector; it is then sized to that connector.
                    Duct pDuct = BradaDor.NewDuct(oDuct.Piping, intersactPoint, validConnector.Origin);
                    this.ApplyConnectorSize(validConnector, pDuct, false);
                    // Regenerate runs before connecting so the resize is applied to the new duct
                    // in the model.
                    doc.Regenerate();
                    this.ConnectDuctToNearConnector(validConnector, pDuct);
                    HYPiping<Duct> item = new HYPiping<Duct>(pDuct);
                    // The code treats oDuct as one piece of the split and sources[1] as the other,
                    // so each of the three connectors nearest the split point comes from a
                    // different duct.
                    IList<Duct> sources = oDuct.Separate(intersactPoint);
                    doc.Regenerate();
                    if (sources != null)
                    {
                        HYPiping<Duct> piping2 = new HYPiping<Duct>(sources[1]);
                        // NewTeeFitting takes the two run connectors first and the branch
                        // connector last.
                        doc.Create.NewTeeFitting(oDuct.GetAppropriateConnector(intersactPoint), piping2.GetAppropriateConnector(intersactPoint), item.GetAppropriateConnector(intersactPoint));
                        connected = true;
                        return connected;
                    }
                    return false;
                }
                int connectType = 1;
                // connectType is passed by reference and set by the call. Only connectType == 1 with two
                // or more points leads to the elbow-plus-tee route. disPoints[0] lies on the main duct
                // and disPoints[1] on the terminal's axis.
                IList<XYZ> disPoints = this.GetIntersectionPoints(axisPoints[0], axisPoints[1], oDuct, ref connectType);
                // Any other result falls through to the message set below, and nothing is created.
                if ((connectType == 1) && ((disPoints != null) && (disPoints.Count > 1)))
                {
                    // duct3 runs from the point on the terminal axis to the terminal; pipe joins
                    // that point to the main duct at disPoints[0]. Both are sized to the terminal
                    // connector.
                    Duct duct3 = BradaDor.NewDuct(oDuct.Piping, disPoints[1], validConnector.Origin);
                    this.ApplyConnectorSize(validConnector, duct3, false);
                    Duct pipe = BradaDor.NewDuct(oDuct.Piping, disPoints[0], disPoints[1]);
                    this.ApplyConnectorSize(validConnector, pipe, false);
                    doc.Regenerate();
                    this.ConnectDuctToNearConnector(validConnector, duct3);
                    HYPiping<Duct> piping3 = new HYPiping<Duct>(duct3);
                    HYPiping<Duct> piping4 = new HYPiping<Duct>(pipe);
                    // A rectangular connecting duct lying along X goes through Rotate90 before the
                    // elbow is made against it.
                    if (piping4.IsXAxis() && piping4.IsRect())
                    {
                        piping4.Rotate90();
                    }
                    // The elbow at disPoints[1] is placed before the main duct is split, so the
                    // tee at disPoints[0] joins the two main pieces with the connecting duct.
                    doc.Create.NewElbowFitting(piping3.GetAppropriateConnector(disPoints[1]), piping4.GetAppropriateConnector(disPoints[1]));
                    IList<Duct> splitDucts = oDuct.Separate(disPoints[0]);
                    doc.Regenerate();
                    if (splitDucts != null)
                    {
                        HYPiping<Duct> piping5 = new HYPiping<Duct>(splitDucts[1]);
                        doc.Create.NewTeeFitting(oDuct.GetAppropriateConnector(disPoints[0]), piping5.GetAppropriateConnector(disPoints[0]), piping4.GetAppropriateConnector(disPoints[0]));
                        connected = true;
                        return connected;
                    }
                    return false;
                }
                connMSG = "计算之后的连接点与管道重合!";
                return false;
            }
            catch (Exception exception)
            {
                connected = false;
                throw exception;
            }
        }

        /// <summary>
        /// Scans the terminal's HVAC-domain connectors and keeps the last one whose shape is not
        /// Invalid. With several such connectors, the last one enumerated wins. It returns null for
        /// a null terminal, or when no connector qualifies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Connector GetValidConnector(FamilyInstance airTerminal)
        {
            Connector connector = null;
            if (airTerminal == null)
            {
                return connector;
            }
            foreach (Connector candidate in BradaDor.GetElementConnector(airTerminal, Domain.DomainHvac))
            {
                if (candidate.Shape != ConnectorProfileType.Invalid)
                {
                    connector = candidate;
                }
            }
            return connector;
        }

        /// <summary>
        /// Runs all changes in a SubTransaction and rotates the branch to follow the main duct. It
        /// builds the tee from lists of fitting names chosen by the main duct's connector shape,
        /// and globalPoint decides which split piece comes first. It returns true only after
        /// commit. Any exception makes it return false, and the finally block rolls back the
        /// uncommitted sub-transaction, undoing every duct created so far. alignType is passed
        /// through to CreateConnectedDucts and AlignDuctHeight.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConnectAirTerminalByTee(Duct duct, FamilyInstance airTerminal, XYZ globalPoint, ref string connMSG, int alignType)
        {
            bool connected = false;
            connMSG = string.Empty;
            Duct tDuct = null;
            SubTransaction transaction = null;
            try
            {
                Document doc = duct.Document;
                Connector validConnector = this.GetValidConnector(airTerminal);
                // A Revit SubTransaction can only start while a Transaction on doc is open, so the
                // caller must have started one.
                transaction = new SubTransaction(doc);
                transaction.Start();
                IList<XYZ> axisPoints = new List<XYZ>();
                axisPoints.Add(validConnector.Origin);
                axisPoints.Add(this.GetConnectorOffsetPoint(validConnector));
                HYPiping<Duct> oDuct = new HYPiping<Duct>(duct);
                Curve curve = Revit.RevitExtension.ObmeMexEx.HYGetBound(axisPoints[0], axisPoints[1]);
                Curve curve2 = Revit.RevitExtension.ObmeMexEx.HYGetBound(oDuct.StartConnector.Origin, oDuct.EndConnector.Origin);
                curve.MakeUnbound();
                curve2.MakeUnbound();
                IList<Duct> sources = new List<Duct>();
                List<string> fittingNames = new List<string>();
                IList<XYZ> pointList = new List<XYZ>();
                XYZ intersectPoint = this.GetCurveIntersection(curve, curve2);
                HYRotateFamilyInstance instance = new HYRotateFamilyInstance();
                ConnectDuctsByFitting fitting = new ConnectDuctsByFitting();
                // The shape name is read from the main duct before it is split. It chooses the
                // round or rectangular tee route below. Any other shape throws, which the catch
                // turns into false with a rollback.
                string connectorSharpName = BradaDor.GetConnectorSharpName(oDuct.StartConnector.Connector);
                if (intersectPoint != null)
                {
                    Duct pDuct = null;
                    pDuct = BradaDor.NewDuct(oDuct.Piping, intersectPoint, validConnector.Origin);
                    doc.Regenerate();
                    this.ApplyConnectorSize(validConnector, pDuct, false);
                    HYPiping<Duct> item = new HYPiping<Duct>(pDuct);
                    // When the main duct is not along Y, the branch is rotated by pi minus the
                    // main duct's angle to X; an angle of 0 gives a rotation of pi.
                    if (!oDuct.IsYAxis())
                    {
                        double declination = oDuct.GetXAxisAngle();
                        item.Rotate((Math.PI - declination));
                    }
                    Connector c = item.GetCloseConnector(validConnector.Origin, false);
                    // If the branch connector's Y axis still differs from the terminal's, a
                    // further quarter turn is applied before c is joined to the terminal
                    // connector.
                    if (!this.AreYAxesAligned(validConnector, c))
                    {
                        item.Rotate(Math.PI / 2);
                    }
                    c.ConnectTo(validConnector);
                    IList<Duct> listD = oDuct.Separate(intersectPoint);
                    doc.Regenerate();
                    if (listD != null)
                    {
                        instance.MovePiping(listD[0]);
                        instance.MovePiping(listD[1]);
                        sources = new List<Duct>();
                        pointList = new List<XYZ>();
                        // OrderSplitDucts puts the piece related to globalPoint first, and the
                        // branch is appended third. sources is therefore [first run, second run,
                        // branch], the order the tee methods receive.
                        sources = this.OrderSplitDucts(listD, globalPoint);
                        sources.Add(pDuct);
                        fittingNames = new List<string>();
                        oDuct = new HYPiping<Duct>(sources[0]);
                        // Each point is the average of GetElementCurve at indices 0 and 1 for the
                        // duct in the same position of sources; for example, (0,0,0) and (10,0,0)
                        // give (5,0,0).
                        pointList.Add((BradaDor.GetElementCurve(sources[0], 0) + BradaDor.GetElementCurve(sources[0], 1)) / 2.0);
                        pointList.Add((BradaDor.GetElementCurve(sources[1], 0) + BradaDor.GetElementCurve(sources[1], 1)) / 2.0);
                        pointList.Add((BradaDor.GetElementCurve(sources[2], 0) + BradaDor.GetElementCurve(sources[2], 1)) / 2.0);
                        if (connectorSharpName == ConnectorName.RoundSharp)
                        {
                            ConnectDuctManage manage = new ConnectDuctManage();
                            fittingNames = manage.GetRoundAngleTeeNames();
                            fitting.IsConnecteddByRoundAngleTee(sources, pointList, fittingNames, ref connMSG);
                        }
                        else if (connectorSharpName == ConnectorName.RectSharp)
                        {
                            fittingNames.Add(ConnectFittingName.TeeFlat);
                            fittingNames.Add(ConnectFittingName.TeeTransition);
                            fittingNames.Add(ConnectFittingName.TeeClimb);
                            // For rectangular ducts, both tee methods get the same three names in
                            // the order flat, transition, climb. Whether the branch is a riser
                            // chooses NewTeeFittingHT over NewTeeFittingT.
                            if (BradaDor.IsRiserDuct(pDuct))
                            {
                                this.NewTeeFittingHT(sources, pointList, fittingNames, ref connMSG);
                            }
                            else
                            {
                                this.NewTeeFittingT(sources, pointList, fittingNames, ref connMSG);
                            }
                        }
                        else
                        {
                            throw new Exception("不支持的管道尺寸形状!");
                        }
                        HYPiping<Duct> piping5 = new HYPiping<Duct>(sources[1]);
                        doc.Regenerate();
                    }
                }
                else
                {
                    // GetIntersectionPoints sets connectType through the ref argument. Its point
                    // [0] lies on the main duct and point [1] on the terminal's axis, and both
                    // indexes are used below.
                    int connectType = 1;
                    IList<XYZ> intersectionPoints = this.GetIntersectionPoints(axisPoints[0], axisPoints[1], oDuct, ref connectType);
                    Duct firstDuct = null;
                    Duct secondDuct = null;
                    // This creates the branch (firstDuct) from intersectionPoints[1] to the terminal
                    // and the connector (secondDuct) from intersectionPoints[0] to intersectionPoints[1].
                    // alignType controls how their heights follow the main duct.
                    this.CreateConnectedDucts(ref firstDuct, ref secondDuct, oDuct, validConnector, intersectionPoints, 0, alignType);
                    HYPiping<Duct> item = new HYPiping<Duct>(firstDuct);
                    HYPiping<Duct> piping6 = new HYPiping<Duct>(secondDuct);
                    // A rectangular connecting duct along X is turned with Rotate90, and its
                    // height is then realigned to the main duct by alignType, because the turn can
                    // change its height.
                    if (piping6.IsXAxis() && piping6.IsRect())
                    {
                        piping6.Rotate90();
                        this.AlignDuctHeight(oDuct.Piping, secondDuct, alignType);
                    }
                    // The same rotation rule as in the intersecting case is applied to the branch
                    // before the elbow.
                    if (!oDuct.IsYAxis())
                    {
                        double declination = oDuct.GetXAxisAngle();
                        item.Rotate((Math.PI - declination));
                    }
                    // The elbow at intersectionPoints[1] joins the branch to the connecting duct
                    // and is placed in both routes below.
                    this.PlaceElbowFitting(item, piping6, intersectionPoints[1], doc);
                    // When connectType is not 1, the connector meets the main duct with an elbow
                    // instead of splitting it for a tee.
                    if (connectType != 1)
                    {
                        this.PlaceElbowFitting(oDuct, piping6, intersectionPoints[0], doc);
                    }
                    else
                    {
                        // This tee route repeats the intersecting case, with the connecting duct
                        // in place of the branch as the third entry of sources.
                        IList<Duct> listD = oDuct.Separate(intersectionPoints[0]);
                        doc.Regenerate();
                        instance.MovePiping(listD[0]);
                        instance.MovePiping(listD[1]);
                        sources = new List<Duct>();
                        pointList = new List<XYZ>();
                        sources = this.OrderSplitDucts(listD, globalPoint);
                        sources.Add(secondDuct);
                        fittingNames = new List<string>();
                        oDuct = new HYPiping<Duct>(sources[0]);
                        pointList.Add((BradaDor.GetElementCurve(sources[0], 0) + BradaDor.GetElementCurve(sources[0], 1)) / 2.0);
                        pointList.Add((BradaDor.GetElementCurve(sources[1], 0) + BradaDor.GetElementCurve(sources[1], 1)) / 2.0);
                        pointList.Add((BradaDor.GetElementCurve(sources[2], 0) + BradaDor.GetElementCurve(sources[2], 1)) / 2.0);
                        if (connectorSharpName == ConnectorName.RoundSharp)
                        {
                            ConnectDuctManage manage2 = new ConnectDuctManage();
                            fittingNames = manage2.GetRoundAngleTeeNames();
                            fitting.IsConnecteddByRoundAngleTee(sources, pointList, fittingNames, ref connMSG);
                        }
                        else if (connectorSharpName == ConnectorName.RectSharp)
                        {
                            fittingNames.Add(ConnectFittingName.TeeFlat);
                            fittingNames.Add(ConnectFittingName.TeeTransition);
                            fittingNames.Add(ConnectFittingName.TeeClimb);
                            if (BradaDor.IsRiserDuct(secondDuct))
                            {
                                this.NewTeeFittingHT(sources, pointList, fittingNames, ref connMSG);
                            }
                            else
                            {
                                this.NewTeeFittingT(sources, pointList, fittingNames, ref connMSG);
                            }
                        }
                        else
                        {
                            throw new Exception("不支持的管道尺寸形状!");
                        }
                        HYPiping<Duct> piping7 = new HYPiping<Duct>(sources[1]);
                        doc.Regenerate();
                        // After the tee, the connecting duct also passes through MovePiping, like
                        // the two split pieces.
                        tDuct = piping6.Piping;
                        instance.MovePiping(tDuct);
                    }
                }
                // connected becomes true only after Commit succeeds, so a failing commit still
                // reaches the catch and the rollback.
                doc.Regenerate();
                transaction.Commit();
                connected = true;
            }
            catch (Exception)
            {
                connected = false;
                return connected;
            }
            finally
            {
                // The status check leaves a committed sub-transaction alone and rolls back one
                // left open by an early exception.
                if ((transaction != null) && (TransactionStatus.Committed != transaction.GetStatus()))
                {
                    transaction.RollBack();
                }
            }
            return connected;
        }

        /// <summary>
        /// Returns the two split pieces with the one tied to globalPoint first. It first tests
        /// whether globalPoint's projection onto mainDucts[0]'s line lies on that line, then does
        /// the same for mainDucts[1]. Otherwise the piece whose midpoint is nearer comes first, and
        /// ties go to mainDucts[0]. A null list, or one with fewer than two ducts, gives an empty
        /// list; entries after the second are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Duct> OrderSplitDucts(IList<Duct> mainDucts, XYZ globalPoint)
        {
            IList<Duct> ordered = new List<Duct>();
            if ((mainDucts == null) || (mainDucts.Count < 2))
            {
                return ordered;
            }
            HYPiping<Duct> piping = new HYPiping<Duct>(mainDucts[0]);
            HYPiping<Duct> piping2 = new HYPiping<Duct>(mainDucts[1]);
            ObmeMex line = new ObmeMex(piping.StartConnector.Origin, piping.EndConnector.Origin);
            line.MakeUnBound();
            ObmeMex line2 = new ObmeMex(piping2.StartConnector.Origin, piping2.EndConnector.Origin);
            line2.MakeUnBound();
            XYZ pProject = line.GetProject(globalPoint);
            XYZ secondProject = line2.GetProject(globalPoint);
            if (line.IsPointOnLine(pProject))
            {
                ordered.Add(mainDucts[0]);
                ordered.Add(mainDucts[1]);
                return ordered;
            }
            if (line2.IsPointOnLine(secondProject))
            {
                ordered.Add(mainDucts[1]);
                ordered.Add(mainDucts[0]);
                return ordered;
            }
            // For example, pieces with ends (0,0,0)-(4,0,0) and (4,0,0)-(10,0,0) have midpoints
            // (2,0,0) and (7,0,0). For globalPoint (3,1,0) the distances are about 1.41 and 4.12,
            // so mainDucts[0] stays first.
            XYZ curveUseConnectors = (BradaDor.GetElementCurve(mainDucts[0], 0) + BradaDor.GetElementCurve(mainDucts[0], 1)) / 2.0;
            XYZ y = (BradaDor.GetElementCurve(mainDucts[1], 0) + BradaDor.GetElementCurve(mainDucts[1], 1)) / 2.0;
            if (curveUseConnectors.DistanceTo(globalPoint) <= y.DistanceTo(globalPoint))
            {
                ordered.Add(mainDucts[0]);
                ordered.Add(mainDucts[1]);
            }
            else
            {
                ordered.Add(mainDucts[1]);
                ordered.Add(mainDucts[0]);
            }
            return ordered;
        }

        /// <summary>
        /// This overload uses no transaction and creates nothing until several checks pass: the
        /// terminal connector must be unconnected, and its origin's projection must fall on the
        /// main duct itself, at least 1.5 diameters from each end. The terminal's connector Z axis
        /// must also not lie within one degree of either main duct end's Z axis. Failures are
        /// reported in connMSG, and caught exceptions copy their message there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConnectAirTerminalByTee(Duct duct, FamilyInstance airTerminal, ref string connMSG)
        {
            bool connected = false;
            try
            {
                Document doc = duct.Document;
                Connector validConnector = this.GetValidConnector(airTerminal);
                if ((validConnector != null) && validConnector.IsConnected)
                {
                    connMSG = "风口末端的有用连接器已连接，不可继续连接！";
                    return connected;
                }
                HYPiping<Duct> oDuct = new HYPiping<Duct>(duct);
                IList<XYZ> source = new List<XYZ>();
                source.Add(validConnector.Origin);
                source.Add(this.GetConnectorOffsetPoint(validConnector));
                Curve curve = Revit.RevitExtension.ObmeMexEx.HYGetBound(source[0], source[1]);
                Curve curve2 = Revit.RevitExtension.ObmeMexEx.HYGetBound(oDuct.StartConnector.Origin, oDuct.EndConnector.Origin);
                // Unlike curve and curve2, only this line is made unbound, so the projection of
                // the terminal origin is found even past the duct's ends and can be tested against
                // the extension.
                ObmeMex line = new ObmeMex(oDuct.StartConnector.Origin, oDuct.EndConnector.Origin);
                line.MakeUnBound();
                XYZ pProject = line.GetProject(validConnector.Origin);
                // With a diameter of 0.5, minDistance is 0.75, so a projection 0.6 from the start
                // connector is refused.
                double minDistance = oDuct.GetDiameter() * 1.5;
                double startDistance = oDuct.StartConnector.Origin.DistanceTo(pProject);
                double endDistance = oDuct.EndConnector.Origin.DistanceTo(pProject);
                if ((line.IsPointOnLineExtension(pProject) || (startDistance < minDistance)) || (endDistance < minDistance))
                {
                    connMSG = "计算结果不合理！";
                    return connected;
                }
                // The bounded terminal and duct curves are intersected within the given tolerance.
                // A null result sends the method to the elbow route below.
                XYZ dLineP = this.GetIntersectionWithinTolerance(curve, curve2, 0.00984251968503937);
                if (validConnector.IsConnected)
                {
                    connMSG = "风口有用连接器已连接，不可继续连接！";
                    return connected;
                }
                double oneDegree = Math.PI / 180;
                // BasisZ is compared with a tolerance of one degree, expressed in radians as
                // pi/180.
                if (oDuct.StartConnector.Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(validConnector.CoordinateSystem.BasisZ, oneDegree) || oDuct.EndConnector.Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(validConnector.CoordinateSystem.BasisZ, oneDegree))
                {
                    connMSG = "不可直接连接位于殳管平面的风口!";
                    return connected;
                }
                if (dLineP != null)
                {
                    Duct pipe = BradaDor.NewDuct(oDuct.Piping, dLineP, validConnector.Origin);
                    this.ApplyConnectorSize(validConnector, pipe, false);
                    doc.Regenerate();
                    this.ConnectDuctToNearConnector(validConnector, pipe);
                    HYPiping<Duct> item = new HYPiping<Duct>(pipe);
                    if (!oDuct.IsYAxis())
                    {
                        double declination = oDuct.GetXAxisAngle();
                        // Here the branch is rotated by pi/2 minus the main duct's angle to X, not
                        // by pi minus it as in the global-point overload.
                        item.Rotate((Math.PI / 2 - declination));
                    }
                    IList<Duct> listD = oDuct.Separate(dLineP);
                    doc.Regenerate();
                    if (listD != null)
                    {
                        HYPiping<Duct> piping3 = new HYPiping<Duct>(listD[1]);
                        doc.Create.NewTeeFitting(oDuct.GetAppropriateConnector(dLineP), piping3.GetAppropriateConnector(dLineP), item.GetAppropriateConnector(dLineP));
                        connected = true;
                        return true;
                    }
                    connMSG = "按照此方法连接管道出错，请换其他方式连接！";
                    return connected;
                }
                // The two calls differ only in argument order, which gives one point on each line.
                XYZ pLine = BradaDor.GetDLineP(source[0], source[1], oDuct.StartConnector.Origin, oDuct.EndConnector.Origin);
                XYZ elbowPoint = BradaDor.GetDLineP(oDuct.StartConnector.Origin, oDuct.EndConnector.Origin, source[0], source[1]);
                // pLine is the point on the main duct and elbowPoint is the point on the terminal's
                // axis. If they are closer than two diameters, the elbow and tee would overlap, so
                // the connection is refused.
                if (elbowPoint.DistanceTo(pLine) < (oDuct.GetDiameter() * 2.0))
                {
                    connMSG = "按照此方法连接管道出错，请换其他方式连接！";
                    return connected;
                }
                // pipe4 is the branch from the elbow point to the terminal, and pipe5 joins the
                // main duct to the elbow point; both are sized to the terminal connector.
                Duct pipe4 = BradaDor.NewDuct(oDuct.Piping, elbowPoint, validConnector.Origin);
                this.ApplyConnectorSize(validConnector, pipe4, false);
                Duct pipe5 = BradaDor.NewDuct(oDuct.Piping, pLine, elbowPoint);
                this.ApplyConnectorSize(validConnector, pipe5, false);
                doc.Regenerate();
                this.ConnectDuctToNearConnector(validConnector, pipe4);
                HYPiping<Duct> piping4 = new HYPiping<Duct>(pipe4);
                HYPiping<Duct> piping5 = new HYPiping<Duct>(pipe5);
                if (!oDuct.IsYAxis())
                {
                    double declination = oDuct.GetXAxisAngle();
                    piping4.Rotate((Math.PI / 2 - declination));
                }
                if (piping5.IsXAxis() && piping5.IsRect())
                {
                    piping5.Rotate90();
                }
                doc.Create.NewElbowFitting(piping4.GetAppropriateConnector(elbowPoint), piping5.GetAppropriateConnector(elbowPoint));
                IList<Duct> splitDucts = oDuct.Separate(pLine);
                doc.Regenerate();
                // If Separate returns null, the method returns false and leaves connMSG as the
                // caller passed it.
                if (splitDucts != null)
                {
                    HYPiping<Duct> piping6 = new HYPiping<Duct>(splitDucts[1]);
                    doc.Create.NewTeeFitting(oDuct.GetAppropriateConnector(pLine), piping6.GetAppropriateConnector(pLine), piping5.GetAppropriateConnector(pLine));
                    connected = true;
                }
            }
            catch (Exception exception)
            {
                connMSG = exception.Message;
                connected = false;
                return connected;
            }
            return connected;
        }

        /// <summary>
        /// Sums gp's distances to each duct's two end connectors. oldDuct is returned whenever
        /// newDuct's sum is less than oldDuct's sum plus 0.0001; otherwise newDuct is returned. gp
        /// is then replaced by the returned duct's end connector nearer to it, and a tie picks the
        /// start connector.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Duct FindNearerDuct(HYPiping<Duct> newDuct, HYPiping<Duct> oldDuct, ref XYZ gp)
        {
            Duct duct = null;
            double newDuctDistance = newDuct.StartConnector.Origin.DistanceTo(gp) + newDuct.EndConnector.Origin.DistanceTo(gp);
            double oldDuctDistance = oldDuct.StartConnector.Origin.DistanceTo(gp) + oldDuct.EndConnector.Origin.DistanceTo(gp);
            if ((newDuctDistance - oldDuctDistance) < 0.0001)
            {
                duct = oldDuct.Piping;
                if (oldDuct.StartConnector.Origin.DistanceTo(gp) > oldDuct.EndConnector.Origin.DistanceTo(gp))
                {
                    gp = oldDuct.EndConnector.Origin;
                    return duct;
                }
                gp = oldDuct.StartConnector.Origin;
                return duct;
            }
            duct = newDuct.Piping;
            if (newDuct.StartConnector.Origin.DistanceTo(gp) > newDuct.EndConnector.Origin.DistanceTo(gp))
            {
                gp = newDuct.EndConnector.Origin;
                return duct;
            }
            gp = newDuct.StartConnector.Origin;
            return duct;
        }

        /// <summary>
        /// Returns the piping's duct and moves gp to its nearer end connector. The start connector
        /// wins only when it is strictly nearer, so a tie picks the end connector.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Duct GetDuctAndNearerEnd(HYPiping<Duct> piping, ref XYZ gp)
        {
            Duct duct = piping.Piping;
            if (piping.StartConnector.Origin.DistanceTo(gp) < piping.EndConnector.Origin.DistanceTo(gp))
            {
                gp = piping.StartConnector.Origin;
                return duct;
            }
            gp = piping.EndConnector.Origin;
            return duct;
        }
    }
}
