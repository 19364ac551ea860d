/*
 * Wraps one Revit cable tray, reading its two end connectors and any curve connectors (taps) when
 * constructed. It tests points and other trays against the segment between those two end points:
 * whether a point lies on the segment or its line, which end to join, parallelism, distance and
 * intersection. It also edits the model: Separate splits the tray at a point into two copies,
 * moving end links and rebuilding tap fittings, and Combine stretches this tray over another and
 * deletes it. Both edits run inside a SubTransaction, so an open Revit transaction is needed, and
 * both rebind the wrapper through setCableTray so its cached connectors follow the surviving tray.
 * Most tests use a fixed tolerance of 0.0001 on distances or angles.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    public class HYCableTray
    {
        /// <summary>
        /// Start and end are just the first and second End connectors the connector iterator
        /// yields, not necessarily the start and end of the location curve.
        /// </summary>
        private HYConnector _customConnectorStart;
        private HYConnector _customConnectorEnd;
        /// <summary>
        /// Set to true only in Separate's finally block, after its sub-transaction has committed.
        /// </summary>
        private bool _IsSeparate;
        /// <summary>
        /// Optional point from the second constructor or the GlobalPoint setter;
        /// GetAppropriateConnector(XYZ) uses it to choose an end and GetGlobalEdge looks for a
        /// solid edge through it. It stays null with the first constructor.
        /// </summary>
        private XYZ globalPoint;
        /// <summary>
        /// Curve-type connectors along the tray body, where takeoff fittings attach; Separate reads
        /// them to rebuild those fittings on the halves and to delete the old ones.
        /// </summary>
        private IList<Connector> curves;
        /// <summary>
        /// Copies of the end connector points taken at load time; only Rotate90 reads them, so the
        /// public setters change its axis and nothing else.
        /// </summary>
        private XYZ startXYZ;
        private XYZ endXYZ;

        /// <summary>
        /// With no global point, GetAppropriateConnector falls back to the nearest end for points
        /// on the segment.
        /// </summary>
        public HYCableTray(CableTray cableTray)
        {
            this.cableTray = cableTray;
            this._IsSeparate = false;
            NCTConnectors(cableTray);
        }

        public HYCableTray(CableTray cableTray, XYZ globalPoint)
        {
            this.cableTray = cableTray;
            this._IsSeparate = false;
            
            this.globalPoint = globalPoint;

            NCTConnectors(cableTray);
        }


        /// <summary>
        /// Sorts the connector set by type: End connectors are wrapped, Curve connectors are kept
        /// raw in curves, other types are ignored. curves is recreated on each call, so re-reading
        /// after an edit drops the old tap list.
        /// </summary>
        private void NCTConnectors(CableTray e)
        {
            curves = new List<Connector>();
            IList<HYConnector> connectors = new List<HYConnector>();
            ConnectorSetIterator csitor = e.ConnectorManager.Connectors.ForwardIterator();
            while (csitor.MoveNext())
            {
                Connector connector = csitor.Current as Connector;
                if (ConnectorType.End == connector.ConnectorType)
                    connectors.Add(new HYConnector(connector));
                else if (ConnectorType.Curve == connector.ConnectorType)
                    curves.Add(connector);
            }
            // ElementAt throws ArgumentOutOfRangeException when the tray has fewer than two End
            // connectors, so every constructor call needs a tray with both ends.
            _customConnectorStart = connectors.ElementAt(0);
            _customConnectorEnd = connectors.ElementAt(1);
            startXYZ = _customConnectorStart.XYZ;
            endXYZ = _customConnectorEnd.XYZ;
        }

        /// <summary>
        /// Get Project。
        /// </summary>
        /// <param name="point">the point to project。</param>
        /// <param name="unBound">not used, the axis is always unbound。</param>
        /// <returns>The result of XYZ。</returns>
        public XYZ GetProject(XYZ point, bool unBound = true)
        {
            // The line is rebuilt from the current end connector points on each call and always
            // made unbound, so the unBound argument has no effect; GetLineProject below runs the
            // same steps.
            WelviVio.Revit.ObmeMex myLine = new ObmeMex(_customConnectorStart.XYZ, _customConnectorEnd.XYZ);
            myLine.MakeUnBound();
            return myLine.GetProject(point);
        }

        public XYZ GetLineProject(XYZ point)
        {
            WelviVio.Revit.ObmeMex myLine = new ObmeMex(_customConnectorStart.XYZ, _customConnectorEnd.XYZ);
            myLine.MakeUnBound();
            return myLine.GetProject(point);
        }

        /// <summary>
        /// Get appropriate Connector。
        /// </summary>
        /// <param name="xyzIntersection">添加连接件位置</param>
        /// <returns>The result of Connector。</returns>
        public Connector GetAppropriateConnector(XYZ xyzIntersection)
        {
            Connector connector = null;
            // The extension test runs first and also holds at the two end points, so a point
            // exactly at an end is matched to the nearest end here.
            if (IsPointOnCableTrayCurveExtension(xyzIntersection))
            {
                if (xyzIntersection.DistanceTo(_customConnectorStart.XYZ) < xyzIntersection.DistanceTo(_customConnectorEnd.XYZ))
                    connector = _customConnectorStart.Connector;
                else
                    connector = _customConnectorEnd.Connector;
            }
            else if (IsPointOnCableTrayCurve(xyzIntersection))
            {
                // Each of d1 and d2 is near zero when globalPoint lies between the intersection
                // and that end. Example with ends at 0 and 10, intersection at 5 and global point
                // at 2: d1 = 3 + 2 - 5 = 0 and d2 = 3 + 8 - 5 = 6, so the end connector is chosen,
                // the end on the side away from the global point.
                if (globalPoint != null)
                {
                    double d1 = Math.Abs(globalPoint.DistanceTo(xyzIntersection) + globalPoint.DistanceTo(_customConnectorStart.XYZ) - xyzIntersection.DistanceTo(_customConnectorStart.XYZ));
                    double d2 = Math.Abs(globalPoint.DistanceTo(xyzIntersection) + globalPoint.DistanceTo(_customConnectorEnd.XYZ) - xyzIntersection.DistanceTo(_customConnectorEnd.XYZ));
                    if (d1 > d2)
                        connector = _customConnectorStart.Connector;
                    else
                        connector = _customConnectorEnd.Connector;
                }
                else
                {
                    if (xyzIntersection.DistanceTo(_customConnectorStart.XYZ) < xyzIntersection.DistanceTo(_customConnectorEnd.XYZ))
                        connector = _customConnectorStart.Connector;
                    else
                        connector = _customConnectorEnd.Connector;
                }
                
            }
            // Null when the point lies neither on the segment nor on its line beyond the ends.
            return connector;
        }

        /// <summary>
        /// Pairs the nearest ends in two steps: first which end of the other tray is nearer this
        /// tray's start, then which end of this tray is nearer that end. This tray's connector is
        /// first in the list. Example: this tray 0..10, other 12..20 on the same line;
        /// start-to-start 12 beats start-to-end 20, then this end (2 away) beats this start (12
        /// away), giving this end and the other start.
        /// </summary>
        public IList<Connector> GetAppropriateConnector(CableTray otherCableTray)
        {
            IList<Connector> connecttors = new List<Connector>();
            HYCableTray aimCableTray = new HYCableTray(otherCableTray);

            if (_customConnectorStart.XYZ.DistanceTo(aimCableTray.CustomConnectorStart.XYZ) < _customConnectorStart.XYZ.DistanceTo(aimCableTray.CustomConnectorEnd.XYZ))
            {
                if (_customConnectorStart.XYZ.DistanceTo(aimCableTray.CustomConnectorStart.XYZ) < _customConnectorEnd.XYZ.DistanceTo(aimCableTray.CustomConnectorStart.XYZ))
                {
                    connecttors.Add(_customConnectorStart.Connector);
                    connecttors.Add(aimCableTray.CustomConnectorStart.Connector);
                }
                else
                {
                    connecttors.Add(_customConnectorEnd.Connector);
                    connecttors.Add(aimCableTray.CustomConnectorStart.Connector);
                }
            }
            else
            {
                if (_customConnectorStart.XYZ.DistanceTo(aimCableTray.CustomConnectorEnd.XYZ) < _customConnectorEnd.XYZ.DistanceTo(aimCableTray.CustomConnectorEnd.XYZ))
                {
                    connecttors.Add(_customConnectorStart.Connector);
                    connecttors.Add(aimCableTray.CustomConnectorEnd.Connector);
                }
                else
                {
                    connecttors.Add(_customConnectorEnd.Connector);
                    connecttors.Add(aimCableTray.CustomConnectorEnd.Connector);
                }
            }
            return connecttors;
        }

        public bool IsPointOnDuctCurve(XYZ xyz)
        {
            bool b = false;
            // For any point, the distances to both ends add up to the length only when it lies on
            // the segment, ends included; this is the same test as IsPointOnCableTrayCurve.
            if (Math.Abs(xyz.DistanceTo(_customConnectorStart.XYZ) + xyz.DistanceTo(_customConnectorEnd.XYZ) - _customConnectorStart.XYZ.DistanceTo(_customConnectorEnd.XYZ)) < 0.0001)
            {
                b = true;
            }
            return b;
        }

        /// <summary>
        /// True when both ends of the other tray lie on this tray's infinite line, inside or beyond
        /// the segment.
        /// </summary>
        public bool IsCableTrayOnLine(CableTray otherCableTray)
        {
            bool b = false;
            HYCableTray aimCableTray = new HYCableTray(otherCableTray);
            if (IsPointOnCableTrayLine(aimCableTray.CustomConnectorStart.XYZ) && IsPointOnCableTrayLine(aimCableTray.CustomConnectorEnd.XYZ))
            {
                b = true;
            }
            return b;
        }

        public bool IsPointOnCableTrayLine(XYZ xyz)
        {
            bool b = false;
            if (IsPointOnCableTrayCurve(xyz) || IsPointOnCableTrayCurveExtension(xyz))
            {
                b = true;
            }
            return b;

        }

        public bool IsPointOnCableTrayCurveExtension(XYZ xyz)
        {
            bool b = false;

            // On the line outside the segment, the difference of the distances to the two ends
            // equals the length. Example with ends at 0 and 10: the point 14 gives |14 - 4| = 10
            // and passes, the point 5 gives 0 and fails; both end points pass.
            if (Math.Abs(Math.Abs(xyz.DistanceTo(_customConnectorStart.XYZ) - xyz.DistanceTo(_customConnectorEnd.XYZ)) - _customConnectorStart.XYZ.DistanceTo(_customConnectorEnd.XYZ)) < 0.0001)
            {
                b = true;
            }
            return b;
        }

        public bool IsPointOnCableTrayCurve(XYZ xyz)
        {
            bool b = false;

            if (Math.Abs(xyz.DistanceTo(_customConnectorStart.XYZ) + xyz.DistanceTo(_customConnectorEnd.XYZ) - _customConnectorStart.XYZ.DistanceTo(_customConnectorEnd.XYZ)) < 0.0001)
            {
                b = true;
            }
            return b;
        }

        public bool IsPointOnCableTrayCurve(XYZ xyz , double deviation)
        {
            bool b = false;

            // Adds a clearance from each end to the on-segment test. Example with length 10 and
            // deviation 1: a point 0.5 from the start fails, the midpoint passes.
            if (Math.Abs(xyz.DistanceTo(_customConnectorStart.XYZ) + xyz.DistanceTo(_customConnectorEnd.XYZ) - _customConnectorStart.XYZ.DistanceTo(_customConnectorEnd.XYZ)) < 0.0001 && xyz.DistanceTo(_customConnectorStart.XYZ) > deviation && xyz.DistanceTo(_customConnectorEnd.XYZ) > deviation)
            {
                b = true;
            }
            return b;
        }

        public bool IsIntersection(CableTray cableTrayOther)
        {
            bool b = false;

            // Any point found counts, including one on the extensions beyond either tray, because
            // IntersectionPoint uses unbound lines.
            if (IntersectionPoint(cableTrayOther) != null)
            {
                b = true;
            }
            return b;
        }

        public XYZ IntersectionPoint(CableTray cableTrayOther)
        {
            XYZ xyz = null;
            LocationCurve lc = cableTray.Location as LocationCurve;
            LocationCurve lc1 = cableTrayOther.Location as LocationCurve;
            IntersectionResultArray results = new IntersectionResultArray();
            // The lines run through the end points of each location curve and are then made
            // unbound, so the crossing can lie outside both trays.
            Line line1 = Line.CreateBound(lc.Curve.GetHYEndPoint(0), lc.Curve.GetHYEndPoint(1));
            Line line2 = Line.CreateBound(lc1.Curve.GetHYEndPoint(0), lc1.Curve.GetHYEndPoint(1)) as Line;
            line1.MakeUnbound();
            line2.MakeUnbound();



            SetComparisonResult result = line1.Intersect(line2, out results);



            // Null when the call reports Disjoint or gives no results; otherwise the first
            // result's point is returned.
            if (result != SetComparisonResult.Disjoint && results != null && !results.IsEmpty)
                xyz = results[0].XYZPoint;

            return xyz;
        }

        /// <summary>
        /// the cable tray global point.
        /// </summary>
        public XYZ GlobalPoint
        {
            get 
            {
                return globalPoint;
            }
            set 
            {
                this.globalPoint = value;
            }
        }

        /// <summary>
        /// the connector of start。
        /// </summary>
        public HYConnector CustomConnectorStart
        {
            get { return _customConnectorStart; }
        }

        /// <summary>
        /// the connector of end。
        /// </summary>
        public HYConnector CustomConnectorEnd
        {
            get { return _customConnectorEnd; }
        }

        /// <summary>
        /// If it is separated。
        /// </summary>
        public bool IsSeparate
        {
            get { return _IsSeparate; }
        }


        /// <summary>
        /// the start point。
        /// </summary>
        public XYZ StartXYZ
        {
            get { return startXYZ; }
            set { startXYZ = value; }
        }


        /// <summary>
        /// the end point。
        /// </summary>
        public XYZ EndXYZ
        {
            get { return endXYZ; }
            set { endXYZ = value; }
        }


        /// <summary>
        /// Points the wrapper at another tray and re-reads its connectors, replacing start, end and
        /// curves together.
        /// </summary>
        private void setCableTray(CableTray e)
        {
            this.cableTray = e;
            NCTConnectors(this.cableTray);
        }

        /// <summary>
        /// Splits the tray at a point on its segment into two copies, start to point and point to
        /// end, and deletes the original. The list holds the first half then the second; afterwards
        /// the wrapper describes the first half, so CustomConnectorEnd sits at the split point.
        /// </summary>
        public IList<CableTray> Separate(XYZ xyz)
        {
            IList<CableTray> cableTrays = new List<CableTray>();
            // Returns null without touching the model when the point is off the segment by more
            // than the 0.0001 test allows.
            if (!IsPointOnCableTrayCurve(xyz))
            {
                return null;
            }
            Document doc = this.cableTray.Document;


            // One sub-transaction holds the copies, reconnections and deletions, so all of them
            // are rolled back together if any step throws.
            SubTransaction subTran = new SubTransaction(doc);
            try
            {
                subTran.Start();

                // Each copy is placed in position with a zero offset, and the document is
                // regenerated so the copy's connectors exist before they are read; the loops below
                // keep the last id from each copy set.
                ICollection<ElementId> copys1 = ElementTransformUtils.CopyElement(doc, this.cableTray.Id, new XYZ(0, 0, 0));
                doc.Regenerate();
                ICollection<ElementId> copys2 = ElementTransformUtils.CopyElement(doc, this.cableTray.Id, new XYZ(0, 0, 0));
                doc.Regenerate();

                CableTray cableTray1 = null;
                CableTray cableTray2 = null;
                foreach (ElementId eId in copys1)
                {
                    cableTray1 = doc.GetElementById(eId) as CableTray;
                }
                foreach (ElementId eId in copys2)
                {
                    cableTray2 = doc.GetElementById(eId) as CableTray;
                }
                Line line1 = Line.CreateBound(this._customConnectorStart.XYZ, xyz);
                Line line2 = Line.CreateBound(xyz, this._customConnectorEnd.XYZ);

                LocationCurve lc1 = cableTray1.Location as LocationCurve;
                LocationCurve lc2 = cableTray2.Location as LocationCurve;

                lc1.Curve = line1;
                lc2.Curve = line2;

                // NewTheTwo must run while the wrapper still holds the original's connectors and
                // taps, because it moves the original's end links and reads its curves.
                NewTheTwo(cableTray1);
                NewTheTwo(cableTray2);

                // Deletes the fittings on the original's taps only after replacements exist on the
                // halves; it reads the original's curves, so it has to come before setCableTray
                // replaces that list.
                foreach (Connector c in curves)
                {
                    doc.Delete(GetTheOtherCable(c).Owner.Id);
                }
                CableTray oldDuct = this.cableTray;
                // The wrapper is rebound to the first half before the original is deleted, so it
                // never refers to a deleted element.
                setCableTray(cableTray1);
                doc.Delete(oldDuct.Id);
                doc.Regenerate();

                cableTrays.Add(cableTray1);
                cableTrays.Add(cableTray2); 
                subTran.Commit();

                return cableTrays;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Any exit without a commit, such as an exception, rolls the sub-transaction back;
                // IsSeparate becomes true only after a commit.
                if (subTran.GetStatus() != TransactionStatus.Committed)
                {
                    subTran.RollBack();
                }
                else
                {
                    this._IsSeparate = true;
                }
            }
        }

        /// <summary>
        /// For one half, finds its connector at the original start or end, moves the neighbour
        /// attached there from the original to this half, then rebuilds taps on it. A half from
        /// Separate carries only one original end, so at most one link moves and the loop stops
        /// after it.
        /// </summary>
        private void NewTheTwo(CableTray newCableTray)
        {
            ConnectorSetIterator it = newCableTray.ConnectorManager.Connectors.ForwardIterator();

            Connector oldConnector = null;
            while (it.MoveNext())
            {
                Connector connector = it.Current as Connector;
                if (connector != null)
                {
                    if (connector.Origin.IsAlmostEqualTo(_customConnectorStart.XYZ))
                    {
                        oldConnector = GetTheOtherCable(_customConnectorStart.Connector);
                        // When nothing is attached at the original start, the scan goes on to the
                        // half's other connectors.
                        if (oldConnector == null)
                            continue;

                        _customConnectorStart.Connector.DisconnectFrom(oldConnector);
                        connector.ConnectTo(oldConnector);

                        break;

                    }
                    else if (connector.Origin.IsAlmostEqualTo(_customConnectorEnd.XYZ))
                    {
                        oldConnector = GetTheOtherCable(_customConnectorEnd.Connector);
                        if (oldConnector != null)
                        {
                            _customConnectorEnd.Connector.DisconnectFrom(oldConnector);
                            connector.ConnectTo(oldConnector);

                            break;
                        }
                    }
                }
            }

            AddConnector(newCableTray);
        }

        /// <summary>
        /// For each tap of the original whose point lies on the new half's segment, finds the
        /// branch connector beyond the old fitting and places a takeoff fitting between that branch
        /// and the half, giving it the old fitting's symbol and parameter values. Taps with no
        /// branch found beyond the fitting are skipped.
        /// </summary>
        private void AddConnector(CableTray newCableTray)
        {
            Document doc = newCableTray.Document;
            HYCableTray newCable = new HYCableTray(newCableTray);



            foreach (Connector c in curves)
            {
                if (newCable.IsPointOnCableTrayCurve(c.Origin))
                {
                    // A tap that cannot be recreated fails the split, which Separate then rolls
                    // back, rather than deleting the old fitting and losing the branch.
                    try
                    {
                        Connector connnector = GetTheOtherConnector(c);
                        if (connnector != null)
                        {
                            FamilyInstance fi = doc.Create.NewTakeoffFitting(connnector, newCable.CableTray);

                            fi.Symbol = (GetTheOtherCable(c).Owner as FamilyInstance).Symbol;


                            FamilyInstanceParameterConvert(GetTheOtherCable(c).Owner as FamilyInstance, fi, doc);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                }

            }

        }

        /// <summary>
        /// Follows a tap through its fitting: finds the fitting connector attached to the tap, then
        /// the fitting's connector at a different origin, and returns what is attached to that one.
        /// Null when the fitting is not a FamilyInstance or nothing is attached on its far side.
        /// </summary>
        private Connector GetTheOtherConnector(Connector otherConnector)
        {
            Connector connector = null;
            Connector otherC = GetTheOtherCable(otherConnector);

            Element f = otherC.Owner;
            if (f is FamilyInstance)
            {
                ConnectorSetIterator conInstanceIterator = (f as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (conInstanceIterator.MoveNext())
                {
                    Connector tempC = conInstanceIterator.Current as Connector;
                    if (tempC != null)
                    {
                        if (tempC.Owner.UniqueId == otherC.Owner.UniqueId && !tempC.Origin.IsAlmostEqualTo(otherC.Origin))
                        {
                            connector = GetTheOtherCable(tempC);
                            break;
                        }
                    }
                }
            }




            return connector;
        }

        /// <summary>
        /// Returns the first connector in AllRefs that belongs to another element and whose type
        /// equals End, Curve, or exactly the combined End|Curve|MasterSurface value. Skipping refs
        /// with the same owner keeps the connector from matching its own element; null when
        /// unconnected or when no ref matches.
        /// </summary>
        private Connector GetTheOtherCable(Connector otherConnector)
        {
            Connector connector = null;

            if (otherConnector.IsConnected)
            {
                ConnectorSetIterator itOtherConnector = otherConnector.AllRefs.ForwardIterator();


                while (itOtherConnector.MoveNext())
                {
                    Connector otherRef = itOtherConnector.Current as Connector;
                    if (otherRef != null)
                    {
                        if (otherRef.Owner.UniqueId != otherConnector.Owner.UniqueId)
                        {
                            if (otherRef.ConnectorType == ConnectorType.End
                                || otherRef.ConnectorType == ConnectorType.Curve
                                || otherRef.ConnectorType == (ConnectorType.End | ConnectorType.Curve | ConnectorType.MasterSurface))
                            {
                                connector = otherRef;
                                break;
                            }
                        }
                    }
                }

            }
            return connector;
        }

        /// <summary>
        /// Copies writable values from the source tray to the new tray, matching each parameter by
        /// its definition, inside its own sub-transaction. Doubles skip the two tag parameters
        /// named through HYCableTrayProperty, and strings are copied only for shared parameters.
        /// The offset is then copied again unless the new tray is vertical.
        /// </summary>
        public void ParameterConvert(CableTray sourceCableTray, CableTray newCableTray, Document document)
        {
            SubTransaction st = new SubTransaction(document);
            st.Start();
            foreach (Parameter par in newCableTray.Parameters)
            {
                switch (par.StorageType)
                {
                    case StorageType.Double:
                        if (!par.IsReadOnly)
                        {
                            if (par.Definition.Name != HYCableTrayProperty.TagRotation.GetName() && par.Definition.Name != HYCableTrayProperty.TagHorizontalAlignment.GetName())
                                par.Set(sourceCableTray.get_Parameter(par.Definition).AsDouble());
                        }

                        break;
                    case StorageType.ElementId:
                        if (!par.IsReadOnly)
                            par.Set(sourceCableTray.get_Parameter(par.Definition).AsElementId());
                        break;
                    case StorageType.Integer:
                        if (!par.IsReadOnly)
                            par.Set(sourceCableTray.get_Parameter(par.Definition).AsInteger());
                        break;
                    case StorageType.String:
                        if (!par.IsReadOnly && par.IsShared)
                            par.Set(sourceCableTray.get_Parameter(par.Definition).AsString());
                        break;
                }
            }
            if (!new HYCableTray(newCableTray).IsZAxis())
            {
                Parameter offset = newCableTray.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                offset.Set(sourceCableTray.get_Parameter(offset.Definition).AsDouble());
            }


            // When the commit reports RolledBack, RollBack is called on the sub-transaction as
            // well.
            if (st.Commit() == TransactionStatus.RolledBack)
            {
                st.RollBack();
            }
        }

        /// <summary>
        /// Copies writable values from the source fitting to the new fitting in the same way, with
        /// no tag exclusions, then always copies the RBS_OFFSET_PARAM value at the end.
        /// AddConnector calls it for each takeoff fitting it creates.
        /// </summary>
        public void FamilyInstanceParameterConvert(FamilyInstance sourcefi, FamilyInstance newfi, Document document)
        {
            SubTransaction st = new SubTransaction(document);
            st.Start();
            foreach (Parameter par in newfi.Parameters)
            {
                switch (par.StorageType)
                {
                    case StorageType.Double:
                        if (!par.IsReadOnly)
                            par.Set(sourcefi.get_Parameter(par.Definition).AsDouble());
                        break;
                    case StorageType.ElementId:
                        par.AsElementId();
                        if (!par.IsReadOnly)
                            par.Set(sourcefi.get_Parameter(par.Definition).AsElementId());
                        break;
                    case StorageType.Integer:
                        if (!par.IsReadOnly)
                            par.Set(sourcefi.get_Parameter(par.Definition).AsInteger());
                        break;
                    case StorageType.String:
                        if (!par.IsReadOnly && par.IsShared)
                            par.Set(sourcefi.get_Parameter(par.Definition).AsString());
                        break;
                }
            }

            Parameter par1 = newfi.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
            par1.Set(sourcefi.get_Parameter(par1.Definition).AsDouble());

            if (st.Commit() == TransactionStatus.RolledBack)
            {
                st.RollBack();
            }
        }



        private CableTray cableTray;
        /// <summary>
        /// the instance of cableTray。
        /// </summary>
        public CableTray CableTray { get { return cableTray; } }


        /// <summary>
        /// Get the entity curve。
        /// </summary>
        /// <returns>the entity curve。</returns>
        public Curve GetLocationCurve()
        {
            return (cableTray.Location as LocationCurve).Curve;
        }

        /// <summary>
        /// Compares the directions between end connectors by angle; within 0.0001 radians of 0 or π
        /// counts, so trays drawn in opposite directions are parallel too.
        /// </summary>
        public bool IsParallel(CableTray otherCableTray)
        {
            bool b = false;
            HYCableTray aimCableTray = new HYCableTray(otherCableTray);
            XYZ cableTrayManager = _customConnectorEnd.XYZ - _customConnectorStart.XYZ;
            XYZ aimCableTrayManager = aimCableTray.CustomConnectorEnd.XYZ - aimCableTray.CustomConnectorStart.XYZ;
            double angle = cableTrayManager.AngleTo(aimCableTrayManager);

            if (Math.Abs(angle - Math.PI) < 0.0001 || angle < 0.0001)
            {
                b = true;
            }

            return b;
        }

        /// <summary>
        /// Z is dropped from both directions first, so trays with the same plan direction but
        /// different slopes count as parallel.
        /// </summary>
        public bool IsXYParallel(CableTray otherCableTray)
        {
            bool b = false;
            HYCableTray aimCableTray = new HYCableTray(otherCableTray);
            XYZ cableTrayManager = new XYZ(_customConnectorEnd.XYZ.X, _customConnectorEnd.XYZ.Y, 0) - new XYZ(_customConnectorStart.XYZ.X, _customConnectorStart.XYZ.Y, 0);
            XYZ aimCableTrayManager = new XYZ(aimCableTray.CustomConnectorEnd.XYZ.X, aimCableTray.CustomConnectorEnd.XYZ.Y, 0) - new XYZ(aimCableTray.CustomConnectorStart.XYZ.X, aimCableTray.CustomConnectorStart.XYZ.Y, 0);
            double angle = cableTrayManager.AngleTo(aimCableTrayManager);

            if (Math.Abs(angle - Math.PI) < 0.0001 || angle < 0.0001)
            {
                b = true;
            }

            return b;
        }

        /// <summary>
        /// Distance from this tray's start point to the other tray's unbound axis, or -1 when the
        /// trays are not parallel. Example: this tray (0,0,0)-(10,0,0) and other (0,3,0)-(5,3,0)
        /// give 3.
        /// </summary>
        public double GetDistance(CableTray otherCableTray)
        {
            double distance = -1;
            if (IsParallel(otherCableTray))
            {
                HYCableTray aimCableTray = new HYCableTray(otherCableTray);
                Line line = Line.CreateBound(aimCableTray.CustomConnectorStart.XYZ, aimCableTray.CustomConnectorEnd.XYZ);
                line.MakeUnbound();
                distance = line.Distance(_customConnectorStart.XYZ);
            }

            return distance;
        }

        /// <summary>
        /// Searches each solid of the tray's geometry for an edge passing within 0.0001 of
        /// globalPoint. The break leaves only the edge loop, so a match in a later solid replaces
        /// an earlier one; null when no edge matches.
        /// </summary>
        public Curve GetGlobalEdge()
        {
            Curve edge = null;
            Options options = new Options();
            options.ComputeReferences = true;

            // get the geometry element
            var geometryElement = new HYElement(cableTray).GetGeometry(options);
            foreach (GeometryObject geometryObject in geometryElement)
            {
                if (geometryObject is Solid)
                {
                    // if the geometry object is of type solid, we get the edges
                    foreach (Edge myedge in (geometryObject as Solid).Edges)
                    {
                        if (myedge.AsCurve().Distance(globalPoint) < 0.0001)
                        {
                            edge = myedge.AsCurve();
                            break;
                        }
                    }
                }
            }
            return edge;
        }

        public XYZ GetGlobalOnCenterLinePoint(XYZ gPoint)
        {
            XYZ gCenter = null;

            if (gPoint != null)
            {
                Curve curve = this.GetLocationCurve();
                // Projects onto the bound location curve, so a point beyond an end maps to the
                // nearest point on the curve rather than onto its extension.
                gCenter = curve.Project(gPoint).XYZPoint;
            }

            return gCenter;
        }

        /// <summary>
        /// the cableTray rotate 90 degrees。
        /// </summary>
        public void Rotate90()
        {
            Document document = cableTray.Document;

            // The axis comes from the cached startXYZ and endXYZ, not the live connectors, so
            // values set through StartXYZ or EndXYZ take effect here.
            Line axis = Line.CreateBound(startXYZ, endXYZ) as Line;

            ElementTransformUtils.RotateElement(document, cableTray.Id, axis, Math.PI / 2);
        }

        /// <summary>
        /// Get the axis of cableTray。
        /// </summary>
        /// <returns>The axis of cableTray</returns>
        public Line GetCableTrayAxis()
        {
            return Line.CreateBound(_customConnectorStart.XYZ, _customConnectorEnd.XYZ);
        }

        /// <summary>
        /// If is XAxis。
        /// </summary>
        /// <returns>Yes or no</returns>
        public bool IsXAxis()
        {
            bool isXAxis = false;
            // The direction is normalized, so tray length does not matter, and both signs are
            // accepted; Y and Z tests below work the same way.
            if ((_customConnectorStart.XYZ - _customConnectorEnd.XYZ).Normalize().IsAlmostEqualTo(new XYZ(1, 0, 0)) || (_customConnectorStart.XYZ - _customConnectorEnd.XYZ).Normalize().IsAlmostEqualTo(new XYZ(-1, 0, 0)))
            {
                isXAxis = true;
            }
            return isXAxis;
        }

        /// <summary>
        /// If is YAxis。
        /// </summary>
        /// <returns>Yes or no</returns>
        public bool IsYAxis()
        {
            bool isYAxis = false;
            if ((_customConnectorStart.XYZ - _customConnectorEnd.XYZ).Normalize().IsAlmostEqualTo(new XYZ(0, 1, 0)) || (_customConnectorStart.XYZ - _customConnectorEnd.XYZ).Normalize().IsAlmostEqualTo(new XYZ(0, -1, 0)))
            {
                isYAxis = true;
            }
            return isYAxis;
        }

        /// <summary>
        /// If is ZAxis。
        /// </summary>
        /// <returns>Yes or no</returns>
        public bool IsZAxis()
        {
            bool isZAxis = false;
            if ((_customConnectorStart.XYZ - _customConnectorEnd.XYZ).Normalize().IsAlmostEqualTo(new XYZ(0, 0, 1)) || (_customConnectorStart.XYZ - _customConnectorEnd.XYZ).Normalize().IsAlmostEqualTo(new XYZ(0, 0, -1)))
            {
                isZAxis = true;
            }
            return isZAxis;
        }

        public ElementId GetSystemElementId()
        {
            // InvalidElementId stands for a tray not assigned to any MEP system.
            return cableTray.MEPSystem != null ? cableTray.MEPSystem.Id : ElementId.InvalidElementId;
        }

        public bool IsSamePlan(CableTray otherCableTray)
        {
            bool isSamePlan = false;
            Curve aimLocationCurve = (otherCableTray.Location as LocationCurve).Curve;

            // True only when this tray is level, the other tray is level, and both sit at the same
            // height, each within 0.0001.
            if (Math.Abs(_customConnectorStart.XYZ.Z - _customConnectorEnd.XYZ.Z) < 0.0001 && Math.Abs(_customConnectorStart.XYZ.Z - aimLocationCurve.GetHYEndPoint(0).Z) < 0.0001 && Math.Abs(aimLocationCurve.GetHYEndPoint(0).Z - aimLocationCurve.GetHYEndPoint(1).Z) < 0.0001)
            {
                isSamePlan = true;
            }
            return isSamePlan;
        }

        /// <summary>
        /// the cableTray combines。
        /// </summary>
        /// <param name="otherCableTray">other cableTray</param>
        /// <returns>If directional conversion</returns>
        public bool Combine(CableTray otherCableTray)
        {
            // Merges another tray into this one: refuses when the facing ends are already
            // connected, then stretches this tray between the two farthest ends, reattaches the
            // outer neighbours and deletes the other tray. Nothing here checks that the trays are
            // collinear; the merged tray simply runs between those two ends.
            SubTransaction st = null;
            try
            {
                Document doc = cableTray.Document;
                IList<Connector> connectors = new List<Connector>();
                connectors = GetAppropriateConnector(otherCableTray);
                if (connectors.Count > 1)
                {
                    // Throws before any change when either of the nearest facing connectors is
                    // already connected.
                    if (connectors[0].IsConnected || connectors[1].IsConnected)
                        throw new Exception("分离之后无法重新合并！");
                }

                st = new SubTransaction(doc);
                st.Start();

                bool isConversion = false;
                XYZ start = null, end = null;
                // The farthest ends' neighbours are saved and disconnected before the curve
                // changes, so they can be reattached by position once the ends have moved.
                IList<Connector> c_distance = GetDistanceConnector(otherCableTray);
                IList<Connector> otherConnectors = new List<Connector>();
                //断开管道
                foreach (Connector c in c_distance)
                {
                    if (c != null && c.IsConnected)
                    {
                        Connector otherConnector = GetTheOtherCable(c);
                        otherConnectors.Add(otherConnector);
                        c.DisconnectFrom(otherConnector);
                    }
                }
                if (c_distance != null && c_distance.Count > 1)
                {
                    start = c_distance[0].Origin;
                    end = c_distance[1].Origin;
                }
                if (start != null && end != null)
                {
                    Line line = Line.CreateBound(start, end);
                    (cableTray.Location as LocationCurve).Curve = line;
                    doc.Regenerate();

                    // Connectors are re-read after regenerating because the stretched tray's end
                    // connectors moved; the loop below matches each saved neighbour to the end at
                    // the same point.
                    this.setCableTray(this.cableTray);

                    foreach (Connector c in otherConnectors)
                    {
                        if (c != null)
                        {
                            if (c.Origin.IsAlmostEqualTo(_customConnectorStart.XYZ))
                            {
                                _customConnectorStart.Connector.ConnectTo(c);
                            }
                            else if (c.Origin.IsAlmostEqualTo(_customConnectorEnd.XYZ))
                            {
                                _customConnectorEnd.Connector.ConnectTo(c);
                            }
                        }
                    }

                    doc.Delete(otherCableTray.Id);
                    doc.Regenerate();
                }
                st.Commit();
                // isConversion is never changed, so false is returned on every path that returns.
                return isConversion;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (st != null && st.GetStatus() != TransactionStatus.Committed)
                {
                    st.RollBack();
                }
            }
        }

        /// <summary>
        ///  Obtain the connectors that lie farthest apart。
        /// </summary>
        /// <param name="otherCableTray">other cableTray</param>
        /// <returns>Connector</returns>
        public IList<Connector> GetDistanceConnector(CableTray otherCableTray)
        {
            // Mirror of the nearest-end pairing using greater-than. Example: this tray 0..10,
            // other 12..20; start-to-start 12 is not greater than start-to-end 20, then this start
            // (20 away) beats this end (10 away), giving this start and the other end, spanning 0
            // to 20.
            HYCableTray aimCableTray = new HYCableTray(otherCableTray);
            IList<Connector> result = new List<Connector>();
            Connector connectorStart = null;
            Connector connectorEnd = null;
            if (_customConnectorStart.XYZ.DistanceTo(aimCableTray.CustomConnectorStart.XYZ) > _customConnectorStart.XYZ.DistanceTo(aimCableTray.CustomConnectorEnd.XYZ))
            {
                if (_customConnectorStart.XYZ.DistanceTo(aimCableTray.CustomConnectorStart.XYZ) > _customConnectorEnd.XYZ.DistanceTo(aimCableTray.CustomConnectorStart.XYZ))
                {
                    connectorStart = _customConnectorStart.Connector;
                    connectorEnd = aimCableTray.CustomConnectorStart.Connector;
                }
                else
                {
                    connectorStart = _customConnectorEnd.Connector;
                    connectorEnd = aimCableTray.CustomConnectorStart.Connector;
                }
            }
            else
            {
                if (_customConnectorStart.XYZ.DistanceTo(aimCableTray.CustomConnectorEnd.XYZ) > _customConnectorEnd.XYZ.DistanceTo(aimCableTray.CustomConnectorEnd.XYZ))
                {
                    connectorStart = _customConnectorStart.Connector;
                    connectorEnd = aimCableTray.CustomConnectorEnd.Connector;
                }
                else
                {
                    connectorStart = _customConnectorEnd.Connector;
                    connectorEnd = aimCableTray.CustomConnectorEnd.Connector;
                }
            }

            if (connectorStart != null && connectorEnd != null)
            {
                result.Add(connectorStart);
                result.Add(connectorEnd);
            }

            return result;
        }

        /// <summary>
        /// Whether the tray's type has both an elbow and a transition set.
        /// </summary>
        public bool CheckFirstElbow()
        {
            CableTrayType cableTrayType = cableTray.Document.GetElement(cableTray.GetTypeId()) as CableTrayType;
            return cableTrayType.Elbow != null && cableTrayType.Transition != null;
        }

        /// <summary>
        /// Get angle of XAxis。
        /// </summary>
        /// <returns> angle of XAxis。</returns>
        public double GetXAxisAngle()
        {
            // The vector points from the end with higher Y to the end with lower Y, and AngleTo
            // gives a value from 0 to π. Example: start (0,0,0), end (1,1,0) gives (-1,-1,0) and
            // an angle of 3π/4. Ends at the same Y give 0, and any Z difference is part of the
            // vector.
            XYZ vector = null;
            if (Math.Abs(_customConnectorStart.XYZ.Y - _customConnectorEnd.XYZ.Y) > 0.0001)
            {
                if (_customConnectorStart.XYZ.Y > _customConnectorEnd.XYZ.Y)
                {
                    vector = _customConnectorEnd.XYZ - _customConnectorStart.XYZ;
                }
                else
                {
                    vector = _customConnectorStart.XYZ - _customConnectorEnd.XYZ;
                }
            }
            else
            {
                vector = new XYZ(1, 0, 0);
            }
            return vector.AngleTo(new XYZ(1, 0, 0));
        }

        /// <summary>
        /// the cableTray rotate。
        /// </summary>
        /// <param name="angle">the cableTray rotate angle。</param>
        public void Rotate(double angle)
        {
            // Trays with both ends at the same height are left unchanged. The axis runs from the
            // lower end to the upper one, so a given angle turns the tray the same way whichever
            // connector is the start.
            if (Math.Abs(_customConnectorStart.XYZ.Z - _customConnectorEnd.XYZ.Z) > 0.0001)
            {
                Document document = cableTray.Document;
                Line axis = null;
                if (_customConnectorStart.XYZ.Z < _customConnectorEnd.XYZ.Z)
                {
                    axis = Line.CreateBound(_customConnectorStart.XYZ, _customConnectorEnd.XYZ);
                }
                else
                {
                    axis = Line.CreateBound(_customConnectorEnd.XYZ, _customConnectorStart.XYZ);
                }
                axis.MakeUnbound();
                ElementTransformUtils.RotateElement(document, cableTray.Id, axis, angle);
            }
        }
    }
}
