// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Electrical): wires, wire types, cable trays, conduits
// and electrical systems, created into the Document's memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Electrical
{
	/// <summary>
	/// Only Chamfer is defined in this stub; Revit's WiringType also has Arc.
	/// </summary>
	public enum WiringType
	{
		Chamfer = 1
	}

	/// <summary>
	/// This stub defines only the undefined value; Revit's ElectricalSystemType also has kinds such
	/// as PowerCircuit and Data.
	/// </summary>
	public enum ElectricalSystemType
	{
		UndefinedSystemType = 0
	}

	/// <summary>A wire drawn in a view through its vertices; its ends join the given connectors.</summary>
	public partial class Wire : MEPCurve
	{
		private readonly List<XYZ> vertices = new List<XYZ>();

		public override Domain CurveDomain => Domain.DomainElectrical;
		public WiringType WiringType { get; set; }
		public int NumberOfVertices => vertices.Count;
		public XYZ GetVertex(int index) => vertices[index];

		public void InsertVertex(int index, XYZ vertexPoint)
		{
			vertices.Insert(index, vertexPoint);
			Reshape();
		}

		public void RemoveVertex(int index)
		{
			vertices.RemoveAt(index);
			Reshape();
		}

		private void Reshape()
		{
			if (vertices.Count >= 2 && vertices.First().DistanceTo(vertices.Last()) > 0.00256)
			{
				Location = new LocationCurve(Line.CreateBound(vertices.First(), vertices.Last()));
			}
		}

		public static Wire Create(Document document, ElementId wireTypeId, ElementId viewId, WiringType wiringType, IList<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
		{
			Wire wire = new Wire { WiringType = wiringType };
			wire.typeId = wireTypeId;
			wire.OwnerViewId = viewId;
			wire.Category = Category.Of(BuiltInCategory.OST_Wire);
			wire.vertices.AddRange(vertexPoints);
			wire.Reshape();
			View view = document.GetElement(viewId) as View;
			wire.LevelId = view?.GenLevel?.Id ?? ElementId.InvalidElementId;
			document.AddElement(wire);
			if (startConnectorTo != null) wire.ConnectorManager.Lookup(0)?.ConnectTo(startConnectorTo);
			if (endConnectorTo != null) wire.ConnectorManager.Lookup(1)?.ConnectTo(endConnectorTo);
			return wire;
		}
	}

	public partial class WireType : ElementType
	{
	}

	public partial class CableTray : CableTrayConduitBase
	{
		public override Domain CurveDomain => Domain.DomainCableTrayConduit;
		protected override ConnectorProfileType Profile => ConnectorProfileType.Rectangular;
		protected override BuiltInParameter WidthParameter => BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM;
		protected override BuiltInParameter HeightParameter => BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM;

		public static CableTray Create(Document document, ElementId cableTrayType, XYZ startPoint, XYZ endPoint, ElementId levelId)
		{
			CableTray tray = Place(new CableTray(), document, cableTrayType, levelId, startPoint, endPoint, BuiltInCategory.OST_CableTray);
			tray.Width = 200.0 / 304.8;
			tray.Height = 100.0 / 304.8;
			return tray;
		}
	}

	public partial class Conduit : CableTrayConduitBase
	{
		public override Domain CurveDomain => Domain.DomainCableTrayConduit;
		protected override BuiltInParameter DiameterParameter => BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM;

		public static Conduit Create(Document document, ElementId conduitType, XYZ startPoint, XYZ endPoint, ElementId levelId)
		{
			Conduit conduit = Place(new Conduit(), document, conduitType, levelId, startPoint, endPoint, BuiltInCategory.OST_Conduit);
			conduit.Diameter = 20.0 / 304.8;
			return conduit;
		}
	}

	public partial class ElectricalSystem : MEPSystem
	{
		public ElectricalSystemType SystemType { get; internal set; }

		public static ElectricalSystem Create(Document document, IList<ElementId> electricalComponents, ElectricalSystemType electricalSystemType)
		{
			ElectricalSystem system = new ElectricalSystem { SystemType = electricalSystemType, Category = Category.Of(BuiltInCategory.OST_ElectricalCircuit) };
			system.members.AddRange(electricalComponents);
			document.AddElement(system);
			system.Name = system.Id.IntegerValue.ToString();
			return system;
		}

		public static ElectricalSystem Create(Connector connector, ElectricalSystemType electricalSystemType)
		{
			Document document = connector.Owner.Document;
			return Create(document, new List<ElementId> { connector.Owner.Id }, electricalSystemType);
		}
	}
}
