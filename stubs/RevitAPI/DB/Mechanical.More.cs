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

		public PartType PartType { get; internal set; } = PartType.Undefined;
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
