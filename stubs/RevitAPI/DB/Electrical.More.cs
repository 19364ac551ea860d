// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Electrical, more): the common base of cable trays and
// conduits, their types, and the conductor counts of wires.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Electrical
{
	public abstract partial class CableTrayConduitBase : MEPCurve
	{
	}

	public enum CableTrayShape
	{
		Ladder = 0,
		Trough = 1,
		SolidBottom = 2,
		ChannelCableTray = 3
	}

	public partial class CableTrayType : MEPCurveType
	{
		public CableTrayShape ShapeType { get; set; } = CableTrayShape.Ladder;
	}

	public partial class ConduitType : MEPCurveType
	{
	}

	public partial class Wire
	{
		public int HotConductorNum { get; set; } = 2;
		public int NeutralConductorNum { get; set; } = 1;
		public int GroundConductorNum { get; set; } = 1;
	}
}
