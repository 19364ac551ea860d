// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.Creation, continued): fittings joining connectors, flex ducts
// between connectors, hosted instances, curve arrays, dimensions, spot elevations, openings, rooms and area tags.
// What they make is added to the Document's memory; fittings get a connector facing each connector they join and
// are connected to it, an elbow, tee or cross first drawing the straight runs to where their lines meet (the family's
// own geometry is Revit's to regenerate).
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
		CenterY = 0,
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

		public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2) => NewFitting(RoutingPreferenceRuleGroupType.Elbows, DrawToMeeting(connector1, connector2));
		public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3) => NewFitting(RoutingPreferenceRuleGroupType.Junctions, DrawToMeeting(connector1, connector2, connector3));
		public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4) => NewFitting(RoutingPreferenceRuleGroupType.Crosses, DrawToMeeting(connector1, connector2, connector3, connector4));

		/// <summary>
		/// As Revit: the straight runs joined are drawn to where their lines meet (the first two that cross, within 0.03 ft),
		/// each run through that point moving its joined end there; runs whose lines don't meet are left as they are.
		/// </summary>
		private static Connector[] DrawToMeeting(params Connector[] connectors)
		{
			List<Connector> runs = connectors.Where(c => ((c.Owner as MEPCurve)?.Location as LocationCurve)?.Curve is Line).ToList();
			Func<Connector, Line> line = c => (Line)((LocationCurve)c.Owner.Location).Curve;
			XYZ meeting = null;
			for (int i = 0; i < runs.Count && meeting == null; i++)
			{
				for (int j = i + 1; j < runs.Count && meeting == null; j++)
				{
					XYZ a = line(runs[i]).Origin, u = line(runs[i]).Direction, b = line(runs[j]).Origin, v = line(runs[j]).Direction;
					double cross = u.CrossProduct(v).GetLength();
					if (cross < 1e-6) continue;
					// The nearest points of the two lines; they meet where these lie together.
					XYZ w = a.Subtract(b);
					double uv = u.DotProduct(v), s = (uv * v.DotProduct(w) - u.DotProduct(w)) / (cross * cross), t = (v.DotProduct(w) - uv * u.DotProduct(w)) / (cross * cross);
					XYZ p = a.Add(u.Multiply(s)), q = b.Add(v.Multiply(t));
					if (p.DistanceTo(q) < 0.03) meeting = p.Add(q).Divide(2);
				}
			}
			if (meeting == null) return connectors;
			foreach (Connector connector in runs)
			{
				if (Foot(line(connector), meeting).DistanceTo(meeting) > 0.03 || connector.Origin.IsAlmostEqualTo(meeting)) continue;
				DrawEndTo(connector, meeting);
			}
			return connectors;
		}

		/// <summary>The point of the run's (unbound) line nearest the given one.</summary>
		private static XYZ Foot(Line run, XYZ point)
		{
			XYZ start = run.GetEndPoint(0), along = run.GetEndPoint(1).Subtract(start).Normalize();
			return start.Add(along.Multiply(point.Subtract(start).DotProduct(along)));
		}

		/// <summary>The connector's end of its straight run drawn to the point (unless the other end is there).</summary>
		private static void DrawEndTo(Connector connector, XYZ point)
		{
			Line run = (Line)((LocationCurve)connector.Owner.Location).Curve;
			XYZ start = run.GetEndPoint(0), end = run.GetEndPoint(1);
			bool atStart = connector.Origin.DistanceTo(start) < connector.Origin.DistanceTo(end);
			if ((atStart ? end : start).IsAlmostEqualTo(point)) return;
			((LocationCurve)connector.Owner.Location).Curve = atStart ? Line.CreateBound(point, end) : Line.CreateBound(start, point);
		}

		public FamilyInstance NewTransitionFitting(Connector connector1, Connector connector2) => NewFitting(connector1.Shape == connector2.Shape ? RoutingPreferenceRuleGroupType.Transitions : RoutingPreferenceRuleGroupType.TransitionsRectangularToRound, connector1, connector2);
		public FamilyInstance NewUnionFitting(Connector connector1, Connector connector2) => NewFitting(RoutingPreferenceRuleGroupType.Unions, connector1, connector2);

		/// <summary>
		/// A tap: the fitting joins the connector and a new connector on the curve at the point nearest to it (a straight
		/// branch's: where its line passes the curve); as Revit's, a straight branch is drawn along its line to the tap.
		/// </summary>
		public FamilyInstance NewTakeoffFitting(Connector connector, MEPCurve curve)
		{
			Curve line = (curve.Location as LocationCurve).Curve;
			XYZ tap = line.Project(connector.Origin)?.XYZPoint ?? connector.Origin;
			if ((connector.Owner as MEPCurve)?.Location is LocationCurve branch && branch.Curve is Line run && !connector.Origin.IsAlmostEqualTo(tap))
			{
				// On a straight main: the branch's end moved along its line by its offset from the main's line over the sine squared.
				double sine = (line as Line)?.Direction.CrossProduct(run.Direction).GetLength() ?? 0;
				if (sine > 1e-9) tap = line.Project(connector.Origin.Subtract(run.Direction.Multiply(connector.Origin.Subtract(Foot((Line)line, connector.Origin)).DotProduct(run.Direction) / (sine * sine)))).XYZPoint;
				DrawEndTo(connector, Foot(run, tap));
			}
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
