// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.Creation, continued): fittings joining connectors, flex ducts
// between connectors, hosted instances, curve arrays, dimensions, spot elevations, openings, rooms and area tags.
// What they make is added to the Document's memory; fittings get a connector facing each connector they join and
// are connected to it (the family's own geometry is Revit's to regenerate); an elbow's runs meet where their lines cross.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
	/// <summary>The face of a host an opening is cut from.</summary>
	public enum eRefFace
	{
		Top = 2,
		Left = 4
	}

	public partial class ItemFactoryBase
	{
		public DetailCurveArray NewDetailCurveArray(View view, CurveArray geometryCurveArray)
		{
			DetailCurveArray curves = new DetailCurveArray();
			foreach (Curve curve in geometryCurveArray) curves.Append(NewDetailCurve(view, curve));
			return curves;
		}

		public ModelCurveArray NewModelCurveArray(CurveArray geometryCurveArray, SketchPlane sketchPlane)
		{
			ModelCurveArray curves = new ModelCurveArray();
			foreach (Curve curve in geometryCurveArray) curves.Append(NewModelCurve(curve, sketchPlane));
			return curves;
		}

		public Dimension NewDimension(View view, Line line, ReferenceArray references) => NewDimension(view, line, references, null);

		/// <summary>A dimension along the line, measuring between the referenced elements.</summary>
		public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
		{
			Dimension dimension = new Dimension { line = line, references = references, OwnerViewId = view.Id, Category = Category.Of(BuiltInCategory.OST_Dimensions) };
			if (dimensionType != null) dimension.typeId = dimensionType.Id;
			document.AddElement(dimension);
			dimension.Measure();
			return dimension;
		}
	}

	public partial class Document
	{
		public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
			=> Place(location, symbol, host, level, structuralType, null);

		public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2)
		{
			MeetWhereTheyCross(connector1, connector2);
			return NewFitting(RoutingPreferenceRuleGroupType.Elbows, connector1, connector2);
		}

		/// <summary>As Revit does for an elbow: two runs whose lines cross are lengthened or shortened at the joined ends to meet there.</summary>
		private static void MeetWhereTheyCross(Connector a, Connector b)
		{
			if (!((a.Owner as MEPCurve)?.Location is LocationCurve la) || !(la.Curve is Line lineA) || !((b.Owner as MEPCurve)?.Location is LocationCurve lb) || !(lb.Curve is Line lineB)) return;
			XYZ p = lineA.GetEndPoint(0), q = lineB.GetEndPoint(0), u = lineA.Direction, v = lineB.Direction, w = p.Subtract(q);
			double uv = u.DotProduct(v), denominator = 1.0 - uv * uv;
			if (denominator < 1e-9) return;
			XYZ corner = p.Add(u.Multiply((uv * v.DotProduct(w) - u.DotProduct(w)) / denominator));
			if (!corner.IsAlmostEqualTo(q.Add(v.Multiply((v.DotProduct(w) - uv * u.DotProduct(w)) / denominator)))) return;
			foreach ((Connector connector, LocationCurve location, Line line) in new[] { (a, la, lineA), (b, lb, lineB) })
			{
				int end = connector.Origin.IsAlmostEqualTo(line.GetEndPoint(0)) ? 0 : connector.Origin.IsAlmostEqualTo(line.GetEndPoint(1)) ? 1 : -1;
				if (end < 0 || corner.IsAlmostEqualTo(connector.Origin) || corner.IsAlmostEqualTo(line.GetEndPoint(1 - end))) continue;
				location.Curve = end == 0 ? Line.CreateBound(corner, line.GetEndPoint(1)) : Line.CreateBound(line.GetEndPoint(0), corner);
			}
		}
		public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3) => NewFitting(RoutingPreferenceRuleGroupType.Junctions, connector1, connector2, connector3);
		public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4) => NewFitting(RoutingPreferenceRuleGroupType.Crosses, connector1, connector2, connector3, connector4);
		public FamilyInstance NewTransitionFitting(Connector connector1, Connector connector2) => NewFitting(RoutingPreferenceRuleGroupType.Transitions, connector1, connector2);
		public FamilyInstance NewUnionFitting(Connector connector1, Connector connector2) => NewFitting(RoutingPreferenceRuleGroupType.Unions, connector1, connector2);

		/// <summary>A tap: the fitting joins the connector and a new connector on the curve at the point nearest to it.</summary>
		public FamilyInstance NewTakeoffFitting(Connector connector, MEPCurve curve)
		{
			Curve line = (curve.Location as LocationCurve).Curve;
			XYZ tap = line.Project(connector.Origin)?.XYZPoint ?? connector.Origin;
			Connector onCurve = curve.ConnectorManager.Add(tap, connector.Origin.Subtract(tap).IsZeroLength() ? connector.CoordinateSystem.BasisZ.Negate() : connector.Origin.Subtract(tap).Normalize(), curve.CurveDomain, connector.Shape);
			onCurve.ConnectorType = ConnectorType.Curve;
			CopySize(connector, onCurve);
			return NewFitting(RoutingPreferenceRuleGroupType.Junctions, connector, onCurve);
		}

		/// <summary>A fitting of the symbol the first curve's type prefers for the group, with a connector joined to each given one.</summary>
		private FamilyInstance NewFitting(RoutingPreferenceRuleGroupType group, params Connector[] connectors)
		{
			MEPCurveType curveType = connectors.Select(c => c.Owner).OfType<MEPCurve>().Select(c => c.Document.GetElement(c.GetTypeId()) as MEPCurveType).FirstOrDefault(t => t != null);
			FamilySymbol symbol = null;
			if (curveType != null && curveType.RoutingPreferenceManager.GetNumberOfRules(group) > 0)
				symbol = document.GetElement(curveType.RoutingPreferenceManager.GetRule(group, 0).MEPPartId) as FamilySymbol;
			XYZ location = connectors.Length == 2 && connectors[0].Origin.IsAlmostEqualTo(connectors[1].Origin)
				? connectors[0].Origin
				: connectors.Aggregate(XYZ.Zero, (sum, c) => sum.Add(c.Origin)).Divide(connectors.Length);
			FamilyInstance fitting = Place(location, symbol, null, null, StructuralType.NonStructural, null);
			fitting.Category = Category.Of(FittingCategory(connectors[0]));
			fitting.MEPModel.ConnectorManager.connectors.Clear();
			foreach (Connector connector in connectors)
			{
				Connector own = fitting.MEPModel.ConnectorManager.Add(connector.Origin, connector.CoordinateSystem.BasisZ.Negate(), connector.Domain, connector.Shape);
				CopySize(connector, own);
				own.ConnectTo(connector);
			}
			return fitting;
		}

		private static void CopySize(Connector from, Connector to)
		{
			if (from.Shape == ConnectorProfileType.Round) to.Radius = from.Radius;
			else
			{
				to.Width = from.Width;
				to.Height = from.Height;
			}
		}

		private static BuiltInCategory FittingCategory(Connector connector)
		{
			switch (connector.Domain)
			{
				case Domain.DomainHvac: return BuiltInCategory.OST_DuctFitting;
				case Domain.DomainPiping: return BuiltInCategory.OST_PipeFitting;
				case Domain.DomainCableTrayConduit: return connector.Owner is Autodesk.Revit.DB.Electrical.Conduit ? BuiltInCategory.OST_ConduitFitting : BuiltInCategory.OST_CableTrayFitting;
				default: return BuiltInCategory.OST_GenericModel;
			}
		}

		/// <summary>A flex duct from the first connector to the second, connected to both.</summary>
		public Autodesk.Revit.DB.Mechanical.FlexDuct NewFlexDuct(Connector connector1, Connector connector2, Autodesk.Revit.DB.Mechanical.FlexDuctType ductType)
		{
			Autodesk.Revit.DB.Mechanical.FlexDuct duct = NewFlexDuct(new List<XYZ> { connector1.Origin, connector2.Origin }, ductType);
			duct.ConnectorManager.connectors[0].ConnectTo(connector1);
			duct.ConnectorManager.connectors[1].ConnectTo(connector2);
			return duct;
		}

		public SpotDimension NewSpotElevation(View view, Reference reference, XYZ origin, XYZ bend, XYZ end, XYZ refPt, bool hasLeader)
		{
			SpotDimension spot = new SpotDimension { OwnerViewId = view.Id, Category = Category.Of(BuiltInCategory.OST_SpotElevations), TextPosition = end, LeaderEndPosition = origin };
			spot.references.Append(reference);
			spot.Value = refPt.Z;
			document.AddElement(spot);
			return spot;
		}

		/// <summary>An opening through the host along the profile (the cut itself is Revit's to regenerate).</summary>
		public Opening NewOpening(Element hostElement, CurveArray profile, eRefFace face)
		{
			Opening opening = new Opening { Host = hostElement, BoundaryCurves = profile, LevelId = hostElement.LevelId, Category = Category.Of(BuiltInCategory.OST_SWallRectOpening) };
			document.AddElement(opening);
			return opening;
		}

		/// <summary>A room filling the circuit.</summary>
		public Autodesk.Revit.DB.Architecture.Room NewRoom(Phase phase, PlanCircuit circuit)
		{
			Autodesk.Revit.DB.Architecture.Room room = new Autodesk.Revit.DB.Architecture.Room { LevelId = circuit.levelId, Category = Category.Of(BuiltInCategory.OST_Rooms) };
			room.boundary = circuit.boundary.Select(loop => loop.ToList()).ToList();
			document.AddElement(room);
			circuit.IsRoomLocated = true;
			return room;
		}

		public AreaTag NewAreaTag(ViewPlan areaView, Area area, UV point)
		{
			AreaTag tag = new AreaTag
			{
				Area = area,
				OwnerViewId = areaView.Id,
				Category = Category.Of(BuiltInCategory.OST_AreaTags),
				Location = new LocationPoint(new XYZ(point.U, point.V, 0.0)),
				TagHeadPosition = new XYZ(point.U, point.V, 0.0)
			};
			document.AddElement(tag);
			return tag;
		}
	}

	public partial class Application
	{
		public Options NewGeometryOptions() => new Options();
	}

	public partial class FamilyInstanceCreationData
	{
		public FamilyInstanceCreationData(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType)
		{
			Location = location;
			Symbol = symbol;
			Host = host;
			StructuralType = structuralType;
		}

		internal Element Host;
	}
}
