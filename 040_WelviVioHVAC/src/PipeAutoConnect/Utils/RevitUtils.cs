/*
 * Static helpers over the Revit MEP API that read connectors from wires, conduits, conduit
 * fittings, cable trays and family instances, and work out which equipment a wire joins. Each
 * connector reader walks the element's connector set with a forward iterator and copies the
 * connectors into a new list, some filtering by domain. GetWireConnectedEquipment chains
 * GetWireConnectors and GetEquipmentByConnectors, then uses element locations to sort the owners
 * it found into start and end. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using WelviVio.Revit;

namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    public class RevitUtils
    {
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static List<GeometryObject> GetGeometry(Element elem, Options options)
        {
            // Geometry extraction is handed to the HYElement wrapper with the caller's options.
            return new HYElement(elem).GetGeometry(options);
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetWireConnectors(Wire wire)
        {
            List<Connector> connectorList = new List<Connector>();
            ConnectorSetIterator csd = wire.ConnectorManager.Connectors.ForwardIterator();
            while (csd.MoveNext())
            {
                Connector connector = csd.Current as Connector;
                // Only electrical-domain connectors are kept, so other connectors on the wire
                // never reach the equipment lookup.
                if (connector.Domain == Domain.DomainElectrical)
                {
                    connectorList.Add(connector);
                }
            }
            return connectorList;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Element> GetEquipmentByConnectors(List<Connector> connectorList)
        {
            List<Element> equipmentList = new List<Element>();
            foreach (Connector connector in connectorList)
            {
                // AllRefs holds the connectors joined to this one; an unconnected connector has an
                // empty set and adds nothing.
                ConnectorSet connectorSet = connector.AllRefs;
                if (connectorSet.Size > 0)
                {
                    foreach (Connector refConnector in connectorSet)
                    {
                        Element owner = refConnector.Owner;
                        // Only owners that are family instances count as equipment, so joined
                        // wires or conduits are skipped. The same instance can be added twice if
                        // more than one connector references it.
                        if (owner is FamilyInstance)
                        {
                            equipmentList.Add(owner);
                        }
                    }
                }
            }
            return equipmentList;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetWireConnectedEquipment(Wire wire, out Element startElement, out Element endElement)
        {
            // Both outputs start as null, so every early return, and any equipment count other
            // than one or two, reports nothing found.
            startElement = null;
            endElement = null;
            List<Connector> connectorList = GetWireConnectors(wire);
            if (connectorList.Count == 0)
            {
                return;
            }
            List<Element> equipmentList = GetEquipmentByConnectors(
                connectorList);
            if (equipmentList.Count == 0)
            {
                return;
            }
            // With one equipment, each wire connector is checked against the equipment's insertion
            // point. A connector at that point makes it the start, and any other connector makes
            // it the end. For example, one connector on the point and one elsewhere set the same
            // element as both start and end.
            if (equipmentList.Count == 1)
            {
                // Assumes the equipment is placed by a point; its Location is cast to
                // LocationPoint.
                XYZ locationOri = (equipmentList[0].Location as
                    LocationPoint).Point;
                foreach (Connector connector in connectorList)
                {
                    if (connector.Origin.IsAlmostEqualTo(locationOri))
                    {
                        startElement = equipmentList[0];
                    }
                    else
                    {
                        endElement = equipmentList[0];
                    }
                }
            }
            // With two equipment, the one nearer the first end of the wire's curve becomes the
            // start. For example, distances of 1.0 and 5.0 make equipmentList[0] the start. On
            // equal distances the else branch makes equipmentList[1] the start.
            if (equipmentList.Count == 2)
            {
                XYZ wireStart = (wire.Location as
                    LocationCurve).Curve.GetHYEndPoint(0);
                XYZ start = (equipmentList[0].Location as
                    LocationPoint).Point;
                XYZ end = (equipmentList[1].Location as
                    LocationPoint).Point;
                if (start.DistanceTo(wireStart) < end.DistanceTo(wireStart))
                {
                    startElement = equipmentList[0];
                    endElement = equipmentList[1];
                }
                else
                {
                    startElement = equipmentList[1];
                    endElement = equipmentList[0];
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static Connector GetDeviceConnector(Element element)
        {
            // Returns the first electrical connector found on the instance's MEP model, or null if
            // it has none.
            Connector connectorFound = null;
            ConnectorSetIterator csd = (element as FamilyInstance).MEPModel
                .ConnectorManager.Connectors.ForwardIterator();
            while (csd.MoveNext())
            {
                Connector connector = csd.Current as Connector;
                if (connector.Domain == Domain.DomainElectrical)
                {
                    connectorFound = connector;
                    break;
                }
            }
            return connectorFound;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetConduitConnectors(Conduit conduit)
        {
            // All connectors are copied with no domain filter, so the list covers both ends and
            // any other connector the conduit carries.
            List<Connector> connectorList = new List<Connector>();
            ConnectorSetIterator csi = conduit.ConnectorManager.Connectors
                .ForwardIterator();
            while (csi.MoveNext())
            {
                Connector connector = csi.Current as Connector;
                connectorList.Add(connector);
            }
            return connectorList;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetConduitFittingConnectors(Element
            element)
        {
            List<Connector> connectorList = new List<Connector>();
            FamilyInstance fittingInstance = element as FamilyInstance;
            // A non-family-instance element gives an empty list instead of an error.
            if (fittingInstance == null)
            {
                return connectorList;
            }
            ConnectorSetIterator csi = fittingInstance.MEPModel
                .ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                Connector connector = csi.Current as Connector;
                connectorList.Add(connector);
            }
            return connectorList;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetCableTrayConnectors(CableTrayConduitBase cableTray)
        {
            List<Connector> connectorList = new List<Connector>();
            ConnectorSetIterator csi = cableTray.ConnectorManager.Connectors
                .ForwardIterator();
            while (csi.MoveNext())
            {
                Connector connector = csi.Current as Connector;
                // Each connector is added only if List.Contains does not already find it in the
                // list.
                if (!connectorList.Contains(connector))
                {
                    connectorList.Add(connector);
                }
            }
            return connectorList;
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Connector> GetCableTrayConduitConnector(FamilyInstance element)
        {
            List<Connector> connectorList = new List<Connector>();
            ConnectorSetIterator csi = element.MEPModel.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                Connector connector = csi.Current as Connector;
                // Cable tray/conduit and electrical connectors are both kept, so one call serves
                // fittings and devices that carry either kind.
                if (connector.Domain == Domain.DomainCableTrayConduit || connector.Domain == Domain.DomainElectrical)
                {
                    connectorList.Add(connector);
                }
            }
            return connectorList;
        }
    }
}
