// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.Creation, MEP part; added by s3mep): fittings between
// connectors, flex ducts between connectors, zones and space tags. A fitting is a family instance of the fitting
// category of the connectors' domain, of the family the curve type's routing preferences name (else none), with one
// connector joined to each given connector. Revit would also trim the curves to the fitting: the curves stay as they are.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.Creation
{
	public partial class Document
	{
		private static BuiltInCategory FittingCategory(Domain domain)
		{
			switch (domain)
			{
				case Domain.DomainHvac: return BuiltInCategory.OST_DuctFitting;
				case Domain.DomainCableTrayConduit: return BuiltInCategory.OST_CableTrayFitting;
				default: return BuiltInCategory.OST_PipeFitting;
			}
		}

		private FamilyInstance NewFitting(PartType partType, RoutingPreferenceRuleGroupType groupType, XYZ point, params Connector[] connectors)
		{
			MEPCurve curve = connectors.Select(c => c.Owner).OfType<MEPCurve>().FirstOrDefault();
			MEPCurveType curveType = curve == null ? null : document.GetElement(curve.GetTypeId()) as MEPCurveType;
			FamilySymbol symbol = null;
			if (curveType != null && curveType.RoutingPreferenceManager.GetNumberOfRules(groupType) > 0)
			{
				symbol = document.GetElement(curveType.RoutingPreferenceManager.GetRule(groupType, 0).MEPPartId) as FamilySymbol;
			}
			FamilyInstance fitting = new FamilyInstance
			{
				Location = new LocationPoint(point),
				Category = symbol?.Category ?? Category.Of(FittingCategory(connectors[0].Domain)),
				Name = symbol?.Name ?? string.Empty
			};
			fitting.typeId = symbol?.Id ?? ElementId.InvalidElementId;
			fitting.LevelId = curve?.LevelId ?? ElementId.InvalidElementId;
			document.AddElement(fitting);
			if (fitting.MEPModel is MechanicalFitting mechanicalFitting) mechanicalFitting.PartType = partType;
			foreach (Connector connector in connectors)
			{
				Connector own = fitting.MEPModel.ConnectorManager.Add(connector.Origin, connector.CoordinateSystem.BasisZ.Negate(), connector.Domain, connector.Shape);
				own.Radius = connector.Radius;
				own.Width = connector.Width;
				own.Height = connector.Height;
				connector.ConnectTo(own);
			}
			return fitting;
		}

		private static XYZ Middle(params Connector[] connectors)
		{
			XYZ sum = XYZ.Zero;
			foreach (Connector connector in connectors) sum = sum.Add(connector.Origin);
			return sum.Divide(connectors.Length);
		}

		public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2)
			=> NewFitting(PartType.Elbow, RoutingPreferenceRuleGroupType.Elbows, Middle(connector1, connector2), connector1, connector2);

		public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3)
			=> NewFitting(PartType.Tee, RoutingPreferenceRuleGroupType.Junctions, Middle(connector1, connector2), connector1, connector2, connector3);

		public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4)
			=> NewFitting(PartType.Cross, RoutingPreferenceRuleGroupType.Crosses, Middle(connector1, connector2), connector1, connector2, connector3, connector4);

		public FamilyInstance NewTransitionFitting(Connector connector1, Connector connector2)
			=> NewFitting(PartType.Transition, RoutingPreferenceRuleGroupType.Transitions, Middle(connector1, connector2), connector1, connector2);

		public FamilyInstance NewUnionFitting(Connector connector1, Connector connector2)
			=> NewFitting(PartType.Union, RoutingPreferenceRuleGroupType.Unions, Middle(connector1, connector2), connector1, connector2);

		/// <summary>A tap on the curve at the branch connector: the curve gets a curve connector there, joined to the tap.</summary>
		public FamilyInstance NewTakeoffFitting(Connector connector, MEPCurve curve)
		{
			Curve axis = (curve.Location as LocationCurve)?.Curve;
			XYZ onCurve = axis == null ? connector.Origin : axis.Project(connector.Origin)?.XYZPoint ?? connector.Origin;
			FamilyInstance fitting = NewFitting(PartType.TapAdjustable, RoutingPreferenceRuleGroupType.Junctions, connector.Origin, connector);
			XYZ toBranch = connector.Origin.Subtract(onCurve);
			XYZ outward = toBranch.GetLength() > 1e-9 ? toBranch.Normalize() : connector.CoordinateSystem.BasisZ.Negate();
			Connector tap = fitting.MEPModel.ConnectorManager.Add(onCurve, outward.Negate(), connector.Domain, curve.ConnectorManager.Lookup(0)?.Shape ?? connector.Shape);
			Connector curveConnector = curve.ConnectorManager.Add(onCurve, outward, curve.CurveDomain, tap.Shape);
			curveConnector.ConnectorType = ConnectorType.Curve;
			tap.ConnectTo(curveConnector);
			return fitting;
		}

		public FlexDuct NewFlexDuct(Connector connector1, Connector connector2, FlexDuctType ductType)
		{
			FlexDuct duct = NewFlexDuct(new List<XYZ> { connector1.Origin, connector2.Origin }, ductType);
			duct.ConnectorManager.connectors[0].ConnectTo(connector1);
			duct.ConnectorManager.connectors[1].ConnectTo(connector2);
			return duct;
		}

		public Zone NewZone(Level level, Phase phase)
		{
			Zone zone = new Zone { LevelId = level?.Id ?? ElementId.InvalidElementId, Category = Category.Of(BuiltInCategory.OST_HVAC_Zones) };
			document.AddElement(zone);
			zone.Name = "Zone " + zone.Id.IntegerValue;
			return zone;
		}

		public SpaceTag NewSpaceTag(Space space, UV point, View view)
		{
			SpaceTag tag = new SpaceTag
			{
				Space = space,
				OwnerViewId = view?.Id ?? ElementId.InvalidElementId,
				Category = Category.Of(BuiltInCategory.OST_MEPSpaceTags),
				Location = new LocationPoint(new XYZ(point.U, point.V, space?.Level?.Elevation ?? 0.0))
			};
			document.AddElement(tag);
			return tag;
		}
	}
}

namespace Autodesk.Revit.DB
{
	public partial class Phase : Element
	{
	}
}
