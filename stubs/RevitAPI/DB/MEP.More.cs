// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB MEP, more): part types of fittings, connector flow
// and the line graphics of MEP system types.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public enum PartType
	{
		Undefined = 0,
		Elbow = 1,
		Tee = 2,
		Cross = 3,
		Transition = 4,
		Union = 5,
		TapPerpendicular = 6,
		TapAdjustable = 7,
		BreaksInto = 8
	}

	public partial class MEPModel
	{
		/// <summary>A model that takes over the connectors of another (an instance's plain model becoming a fitting's).</summary>
		internal MEPModel(ConnectorManager connectorManager) { ConnectorManager = connectorManager; }

		/// <summary>
		/// The MEP model of an instance: a fitting's for the fitting categories, else the plain one. An instance whose
		/// category is set after its model was first asked for (a fitting made without a fitting family) gets a fitting's
		/// model then, with the same connectors.
		/// </summary>
		internal static MEPModel For(FamilyInstance owner, MEPModel current)
		{
			if (current is Autodesk.Revit.DB.Mechanical.MechanicalFitting) return current;
			BuiltInCategory category = owner.Category?.BuiltInCategory ?? BuiltInCategory.INVALID;
			switch (category)
			{
				case BuiltInCategory.OST_DuctFitting:
				case BuiltInCategory.OST_PipeFitting:
				case BuiltInCategory.OST_CableTrayFitting:
				case BuiltInCategory.OST_ConduitFitting:
					return current == null ? new Autodesk.Revit.DB.Mechanical.MechanicalFitting(owner) : new Autodesk.Revit.DB.Mechanical.MechanicalFitting(current.ConnectorManager);
				default:
					return current ?? new MEPModel(owner);
			}
		}
	}

	public partial class Connector
	{
		public double Flow { get; set; }
		public bool IsValidObject => Owner == null || Owner.Document == null || Owner.Document.GetElement(Owner.Id) != null;
	}

	public abstract partial class MEPSystemType
	{
		public Color LineColor { get; set; } = new Color(0, 0, 0);
		public ElementId LinePatternId { get; set; } = ElementId.InvalidElementId;
		public int LineWeight { get; set; } = 1;
	}
}

namespace Autodesk.Revit.DB
{
	public abstract partial class MEPSystem
	{
		private ConnectorManager connectorManager;



	}
}

namespace Autodesk.Revit.DB
{
	public partial class Connector
	{
	}

	public partial class ConnectorManager
	{
	}

	public abstract partial class MEPCurve
	{
	}
}
