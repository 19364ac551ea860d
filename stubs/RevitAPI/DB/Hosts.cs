// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB host and placed elements): floors, ceilings, roofs, openings,
// areas and their tags, groups' types, assemblies, imports, and the Instance base of placed instances.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
	/// <summary>Base of the placed instances (family instances, links): their placement transform.</summary>
	public abstract partial class Instance : Element
	{
		public virtual Transform GetTransform() => Transform.Identity;
	}

	public partial class CeilingAndFloor : HostObject
	{
	}

	public partial class Floor : CeilingAndFloor
	{
		public FloorType FloorType
		{
			get => document?.GetElement(typeId) as FloorType;
			set => ChangeTypeId(value.Id);
		}
	}

	public partial class FloorType : HostObjAttributes
	{
	}

	public partial class Ceiling : CeilingAndFloor
	{
	}

	public partial class HostObjAttributes : ElementType
	{
	}

	public partial class RoofBase : HostObject
	{
	}

	public partial class FootPrintRoof : RoofBase
	{
	}

	public partial class Opening : Element
	{
		public Element Host { get; internal set; }
		public CurveArray BoundaryCurves { get; internal set; } = new CurveArray();
	}

	public partial class WallType
	{
		public WallKind Kind { get; internal set; } = WallKind.Basic;
	}

	public enum WallKind
	{
		Basic = 0,
		Curtain = 1,
		Stacked = 2
	}

	public partial class Area : SpatialElement
	{
	}

	public partial class SpatialElementTag : Element
	{
		public XYZ TagHeadPosition { get; set; }
		public bool HasLeader { get; set; }
		public XYZ LeaderEnd { get; set; }
	}

	public partial class AreaTag : SpatialElementTag
	{
		public Area Area { get; internal set; }
	}

	public partial class GroupType : ElementType
	{
	}

	public partial class AssemblyInstance : Element
	{
	}

	public partial class ImportInstance : Instance
	{
	}

	public partial class Phase : Element
	{
	}
}
