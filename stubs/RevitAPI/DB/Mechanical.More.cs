// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Mechanical, more): fittings of family instances,
// space tags, zone set points, space airflows and the networks of mechanical systems.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Mechanical
{
	/// <summary>The MEP model of a fitting family instance (elbow, tee, cross, transition, …).</summary>
	public partial class MechanicalFitting : MEPModel
	{
		internal MechanicalFitting(Element owner) : base(owner) { }
		internal MechanicalFitting(ConnectorManager connectorManager) : base(connectorManager) { }

		private PartType partType = PartType.Undefined;

		/// <summary>
		/// The part type the fitting family declares; Revit reads it from the family (its FAMILY_CONTENT_PART_TYPE). Here,
		/// unless set or the family gives it, it follows from the connectors: a tap joins a curve's side, four make a cross,
		/// three a tee, two in line a union (same size) or a transition, two at an angle an elbow.
		/// </summary>
		public PartType PartType
		{
			get
			{
				if (partType != PartType.Undefined) return partType;
				PartType declared = (PartType)((ConnectorManager.Owner as FamilyInstance)?.Symbol?.Family?.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE).AsInteger() ?? 0);
				if (declared != PartType.Undefined) return declared;
				List<Connector> connectors = ConnectorManager.connectors;
				if (connectors.Any(c => c.links.Any(l => l.ConnectorType == ConnectorType.Curve))) return PartType.TapAdjustable;
				if (connectors.Count >= 4) return PartType.Cross;
				if (connectors.Count == 3) return PartType.Tee;
				if (connectors.Count != 2) return PartType.Undefined;
				XYZ first = connectors[0].CoordinateSystem.BasisZ, second = connectors[1].CoordinateSystem.BasisZ;
				if (first.DotProduct(second) > -0.9999) return PartType.Elbow;
				bool sameSize = connectors[0].Shape == connectors[1].Shape && Math.Abs(connectors[0].Radius - connectors[1].Radius) < 1e-6
					&& Math.Abs(connectors[0].Width - connectors[1].Width) < 1e-6 && Math.Abs(connectors[0].Height - connectors[1].Height) < 1e-6;
				return sameSize ? PartType.Union : PartType.Transition;
			}
			internal set => partType = value;
		}
	}

	public enum OccupancyUnit
	{
		AreaperPerson = 0,
		OccupantsPerArea = 1
	}

	public partial class SpaceTag : SpatialElementTag
	{
		public Space Space { get; internal set; }
	}

	public partial class Zone
	{
		public double CoolingSetPoint { get; set; }
		public double HeatingSetPoint { get; set; }
		public double HumidificationSetPoint { get; set; }
		public double DehumidificationSetPoint { get; set; }
	}

	public partial class Space
	{
		/// <summary>The zone whose spaces hold this space.</summary>
		public Zone Zone => document?.AllElements().OfType<Zone>().FirstOrDefault(z => z.Spaces.Cast<Space>().Contains(this));
		public OccupancyUnit OccupancyUnit { get; set; }
		public double AreaperPerson { get; set; }
		public double DesignSupplyAirflow { get; set; }
		public double DesignReturnAirflow { get; set; }
		public double DesignExhaustAirflow { get; set; }
	}

	public partial class MechanicalSystem
	{
		/// <summary>The elements of the system (ducts, fittings and terminals).</summary>
		public ElementSet DuctNetwork => Elements;
	}
}
