// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB MEP base): connectors, connector managers and sets,
// MEP curves and systems. Connectors keep their links to each other in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public enum Domain
	{
		DomainHvac = 1,
		DomainElectrical = 2,
		DomainPiping = 3,
		DomainCableTrayConduit = 4,
		DomainUndefined = 0
	}

	public enum ConnectorProfileType
	{
		Invalid = -1,
		Round = 0,
		Rectangular = 1,
		Oval = 2
	}

	[Flags]
	public enum ConnectorType
	{
		End = 1,
		Curve = 2,
		Physical = 3,
		Reference = 4,
		Logical = 8,
		LogicalCurve = 10,
		MasterSurface = 16,
		EndSurface = 32,
		PhysicalSurface = 64,
		FabricationHanger = 128
	}

	public enum FlowDirectionType
	{
		Bidirectional = 0,
		In = 1,
		Out = 2
	}

	/// <summary>
	/// Only some of Revit's classifications are listed here. Members such as Vent and the
	/// electrical circuit classifications are absent.
	/// </summary>
	public enum MEPSystemClassification
	{
		UndefinedSystemClassification = 0,
		SupplyAir = 1,
		ReturnAir = 2,
		ExhaustAir = 3,
		SupplyHydronic = 4,
		ReturnHydronic = 5,
		DomesticHotWater = 6,
		DomesticColdWater = 7,
		Sanitary = 8,
		OtherPipe = 9,
		FireProtectWet = 10,
		FireProtectDry = 11,
		UndefinedSystemType = 12,
		CondensateDrain = 13
	}

	public partial class Connector
	{
		internal readonly List<Connector> links = new List<Connector>();

		internal Connector(Element owner, int id, XYZ origin, XYZ direction, Domain domain, ConnectorProfileType shape)
		{
			Owner = owner;
			Id = id;
			Origin = origin;
			this.direction = direction ?? XYZ.BasisX;
			Domain = domain;
			Shape = shape;
			ConnectorType = ConnectorType.End;
		}

		private XYZ direction;

		public Element Owner { get; }
		public int Id { get; }
		public XYZ Origin { get; set; }
		public Domain Domain { get; }
		public ConnectorProfileType Shape { get; internal set; }
		public ConnectorType ConnectorType { get; internal set; }
		public ConnectorManager ConnectorManager => (Owner as MEPCurve)?.ConnectorManager ?? (Owner as FamilyInstance)?.MEPModel?.ConnectorManager ?? (Owner as MEPSystem)?.ConnectorManager;
		public FlowDirectionType Direction { get; internal set; } = FlowDirectionType.Bidirectional;
		public string Description { get; internal set; } = string.Empty;

		private double radius;
		/// <summary>
		/// Unlike Revit, where reading Radius of a connector that is not round throws an
		/// InvalidOperationException, this stub never checks Shape: it gives the stored radius, or
		/// half the owning curve's diameter when no value above zero was set.
		/// </summary>
		public double Radius
		{
			get => radius > 0.0 || !(Owner is MEPCurve curve) ? radius : curve.Diameter / 2.0;
			set => radius = value;
		}

		private double width;
		/// <summary>
		/// Revit throws when Width is read on a round connector; this stub does no shape check and
		/// gives the stored width, or the owning curve's Width when none above zero was set. Height
		/// below works the same way.
		/// </summary>
		public double Width
		{
			get => width > 0.0 || !(Owner is MEPCurve curve) ? width : curve.Width;
			set => width = value;
		}

		private double height;
		public double Height
		{
			get => height > 0.0 || !(Owner is MEPCurve curve) ? height : curve.Height;
			set => height = value;
		}

		/// <summary>Frame of the connector: origin at the connector, BasisZ pointing out of the owner.</summary>
		public Transform CoordinateSystem
		{
			// In Revit the X axis of a connector's frame comes from the connector as placed in its
			// family. Here only Origin and BasisZ follow the connector. BasisX is world Z crossed
			// with the direction, or world X crossed with it when the direction is near vertical.
			get
			{
				XYZ z = direction.Normalize();
				XYZ helper = Math.Abs(z.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
				XYZ x = helper.CrossProduct(z).Normalize();
				Transform frame = Transform.Identity;
				frame.Origin = Origin;
				frame.BasisZ = z;
				frame.BasisX = x;
				frame.BasisY = z.CrossProduct(x);
				return frame;
			}
		}

		internal void SetDirection(XYZ outward) => direction = outward;

		/// <summary>The curve this connector belongs to, or else the first curve joined to it (whose system a fixture's connector takes).</summary>
		private MEPCurve SystemCurve => Owner as MEPCurve ?? links.Select(l => l.Owner).OfType<MEPCurve>().FirstOrDefault();

		public MEPSystem MEPSystem => SystemCurve?.MEPSystem;

		/// <summary>A family connector's own system classification (the family's), else that of the curve it is on or joined to.</summary>
		internal Autodesk.Revit.DB.Plumbing.PipeSystemType familySystem = Autodesk.Revit.DB.Plumbing.PipeSystemType.UndefinedSystemType;
		public Autodesk.Revit.DB.Plumbing.PipeSystemType PipeSystemType
			=> familySystem != Autodesk.Revit.DB.Plumbing.PipeSystemType.UndefinedSystemType ? familySystem : (SystemCurve?.SystemType as Autodesk.Revit.DB.Plumbing.PipingSystemType)?.PipeSystemType ?? Autodesk.Revit.DB.Plumbing.PipeSystemType.UndefinedSystemType;

		public Autodesk.Revit.DB.Mechanical.DuctSystemType DuctSystemType
			=> (SystemCurve?.SystemType as Autodesk.Revit.DB.Mechanical.MechanicalSystemType)?.DuctSystemType ?? Autodesk.Revit.DB.Mechanical.DuctSystemType.UndefinedSystemType;

		public Autodesk.Revit.DB.Electrical.ElectricalSystemType ElectricalSystemType { get; internal set; }

		public bool IsConnected => links.Count > 0;

		public ConnectorSet AllRefs
		{
			get
			{
				ConnectorSet set = new ConnectorSet();
				foreach (Connector link in links) set.Insert(link);
				return set;
			}
		}

		public bool IsConnectedTo(Connector connector) => links.Contains(connector);

		public void ConnectTo(Connector connector)
		{
			if (connector == null || connector == this || links.Contains(connector)) return;
			links.Add(connector);
			if (!connector.links.Contains(this)) connector.links.Add(this);
		}

		public void DisconnectFrom(Connector connector)
		{
			links.Remove(connector);
			connector.links.Remove(this);
		}

		internal void DisconnectAll()
		{
			foreach (Connector link in links.ToList()) DisconnectFrom(link);
		}
	}

	public partial class ConnectorSet : IEnumerable
	{
		private readonly List<Connector> items = new List<Connector>();
		public int Size => items.Count;
		public bool Insert(Connector connector) { if (items.Contains(connector)) return false; items.Add(connector); return true; }
		public bool Contains(Connector connector) => items.Contains(connector);
		public void Clear() => items.Clear();
		public IEnumerator GetEnumerator() => items.GetEnumerator();
		public ConnectorSetIterator ForwardIterator() => new ConnectorSetIterator(items);
	}

	public partial class ConnectorSetIterator : IEnumerator
	{
		private readonly List<Connector> items;
		private int position = -1;
		internal ConnectorSetIterator(List<Connector> items) { this.items = items; }
		public bool MoveNext() => ++position < items.Count;
		public object Current => items[position];
		public void Reset() => position = -1;
	}

	public partial class ConnectorManager
	{
		internal readonly List<Connector> connectors = new List<Connector>();

		internal ConnectorManager(Element owner) { Owner = owner; }

		public Element Owner { get; }

		public ConnectorSet Connectors
		{
			get
			{
				ConnectorSet set = new ConnectorSet();
				foreach (Connector connector in connectors) set.Insert(connector);
				return set;
			}
		}

		public ConnectorSet UnusedConnectors
		{
			get
			{
				ConnectorSet set = new ConnectorSet();
				foreach (Connector connector in connectors.Where(c => !c.IsConnected)) set.Insert(connector);
				return set;
			}
		}

		public Connector Lookup(int index) => connectors.FirstOrDefault(c => c.Id == index);

		internal Connector Add(XYZ origin, XYZ direction, Domain domain, ConnectorProfileType shape)
		{
			Connector connector = new Connector(Owner, connectors.Count, origin, direction, domain, shape);
			connectors.Add(connector);
			return connector;
		}
	}

	public partial class MEPModel
	{
		internal MEPModel(Element owner) { ConnectorManager = new ConnectorManager(owner); }
		public ConnectorManager ConnectorManager { get; }
	}

	/// <summary>Pipes, ducts, cable trays, conduits and wires: a location curve with a connector at each end.</summary>
	public abstract partial class MEPCurve : HostObject
	{
		protected MEPCurve()
		{
			ConnectorManager = new ConnectorManager(this);
		}

		public ConnectorManager ConnectorManager { get; private set; }
		public abstract Domain CurveDomain { get; }

		/// <summary>A copy gets its own, unconnected end connectors.</summary>
		internal override void AfterCopy(Element source)
		{
			ConnectorManager = new ConnectorManager(this);
			location = null;
		}
		protected virtual ConnectorProfileType Profile => ConnectorProfileType.Round;

		/// <summary>The curve's bounding box takes in its section: its size round each end of each tessellated piece.</summary>
		protected override IEnumerable<XYZ> ExtraBoundingPoints()
		{
			IList<XYZ> points = (Location as LocationCurve)?.Curve?.Tessellate();
			if (points == null) yield break;
			bool rectangular = Profile != ConnectorProfileType.Round;
			double halfWidth = (get_Parameter(rectangular ? WidthParameter : DiameterParameter)?.AsDouble() ?? 0) / 2;
			double halfHeight = (get_Parameter(rectangular ? HeightParameter : DiameterParameter)?.AsDouble() ?? 0) / 2;
			for (int i = 0; i + 1 < points.Count; i++)
			{
				XYZ along = (points[i + 1] - points[i]).Normalize();
				XYZ side = Math.Abs(along.Z) > 0.999 ? XYZ.BasisX : along.CrossProduct(XYZ.BasisZ).Normalize();
				XYZ up = side.CrossProduct(along).Normalize();
				foreach (XYZ point in new[] { points[i], points[i + 1] })
					foreach (double s in new[] { -1.0, 1.0 })
						foreach (double u in new[] { -1.0, 1.0 })
							yield return point + side * (s * halfWidth) + up * (u * halfHeight);
			}
		}
		/// <summary>A straight run (not a wire) is its solid, as Revit gives it: a cylinder of its diameter or a box of its width and height.</summary>
		public override GeometryElement get_Geometry(Options options)
		{
			Line line = (Location as LocationCurve)?.Curve as Line;
			bool rectangular = Profile != ConnectorProfileType.Round;
			double width = rectangular ? Width : Diameter, height = rectangular ? Height : Diameter;
			if (line == null || this is Electrical.Wire || width <= 0.0 || height <= 0.0) return base.get_Geometry(options);
			XYZ along = line.Direction;
			XYZ side = (Math.Abs(along.Z) > 0.999 ? XYZ.BasisX : along.CrossProduct(XYZ.BasisZ).Normalize()).Multiply(width / 2);
			XYZ up = side.CrossProduct(along).Normalize().Multiply(height / 2);
			XYZ start = line.GetEndPoint(0);
			CurveLoop profile = new CurveLoop();
			if (rectangular)
			{
				XYZ[] corners = { start - side - up, start + side - up, start + side + up, start - side + up };
				for (int i = 0; i < 4; i++) profile.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
			}
			else
			{
				profile.Append(Arc.Create(start, width / 2, 0.0, Math.PI, side, up));
				profile.Append(Arc.Create(start, width / 2, Math.PI, 2 * Math.PI, side, up));
			}
			GeometryElement geometry = new GeometryElement();
			geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { profile }, along, line.Length));
			return geometry;
		}
		protected virtual BuiltInParameter DiameterParameter => BuiltInParameter.RBS_CURVE_DIAMETER_PARAM;
		protected virtual BuiltInParameter WidthParameter => BuiltInParameter.RBS_CURVE_WIDTH_PARAM;
		protected virtual BuiltInParameter HeightParameter => BuiltInParameter.RBS_CURVE_HEIGHT_PARAM;

		public virtual double Diameter
		{
			get => get_Parameter(DiameterParameter)?.AsDouble() ?? 0.0;
			set => get_Parameter(DiameterParameter)?.SetValue(value);
		}

		public virtual double Width
		{
			get => get_Parameter(WidthParameter)?.AsDouble() ?? 0.0;
			set => get_Parameter(WidthParameter)?.SetValue(value);
		}

		public virtual double Height
		{
			get => get_Parameter(HeightParameter)?.AsDouble() ?? 0.0;
			set => get_Parameter(HeightParameter)?.SetValue(value);
		}

		public Level ReferenceLevel
		{
			get => document?.GetElement(LevelId) as Level;
			set => LevelId = value?.Id ?? ElementId.InvalidElementId;
		}

		public double LevelOffset
		{
			get => get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
			set => get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).SetValue(value);
		}

		internal ElementId systemTypeId = ElementId.InvalidElementId;

		internal MEPSystemType SystemType => document?.GetElement(systemTypeId) as MEPSystemType;

		/// <summary>
		/// The system the curve is in: one it was added to, or else (as Revit makes one for every system type in use) the
		/// document's system of the curve's system type, made on first request.
		/// </summary>
		public MEPSystem MEPSystem
		{
			get
			{
				if (document == null) return null;
				MEPSystem system = document.AllElements().OfType<MEPSystem>().FirstOrDefault(s => s.members.Contains(Id) || (s.byType && s.typeId == systemTypeId));
				if (system != null || SystemType == null) return system;
				system = NewSystem(SystemType);
				if (system == null) return null;
				system.byType = true;
				system.typeId = systemTypeId;
				system.Name = SystemType.Name + " 1";
				document.AddElement(system);
				return system;
			}
		}

		internal virtual MEPSystem NewSystem(MEPSystemType systemType) => null;

		public void SetSystemType(ElementId systemTypeId)
		{
			this.systemTypeId = systemTypeId;
			get_Parameter(SystemTypeParameter).SetValue(systemTypeId);
		}

		protected virtual BuiltInParameter SystemTypeParameter => BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM;

		private Location location;

		/// <summary>Setting the curve moves the end connectors with it (connections are kept).</summary>
		public override Location Location
		{
			get => location;
			internal set
			{
				location = value;
				if (value is LocationCurve locationCurve) locationCurve.owner = this;
				SyncConnectors();
			}
		}

		internal void SyncConnectors()
		{
			Curve curve = (location as LocationCurve)?.Curve;
			if (curve == null || !curve.IsBound) return;
			XYZ start = curve.GetEndPoint(0);
			XYZ end = curve.GetEndPoint(1);
			XYZ along = end.Subtract(start).Normalize();
			while (ConnectorManager.connectors.Count < 2)
			{
				ConnectorManager.Add(start, along.Negate(), CurveDomain, Profile);
			}
			ConnectorManager.connectors[0].Origin = start;
			ConnectorManager.connectors[0].SetDirection(along.Negate());
			ConnectorManager.connectors[1].Origin = end;
			ConnectorManager.connectors[1].SetDirection(along);
			// A run's ends take its type's profile (a model file sets the type before the run is in the document).
			foreach (Connector connector in ConnectorManager.connectors.Take(2)) connector.Shape = Profile;
		}

		/// <summary>Sets up a new curve element between two points and adds it to the document.</summary>
		internal static T Place<T>(T element, Document document, ElementId typeId, ElementId levelId, XYZ start, XYZ end, BuiltInCategory category) where T : MEPCurve
		{
			element.typeId = typeId;
			element.LevelId = levelId;
			element.Category = Category.Of(category);
			ElementType type = document.GetElement(typeId) as ElementType;
			element.Name = type?.Name ?? string.Empty;
			document.AddElement(element);
			element.Location = new LocationCurve(Line.CreateBound(start, end));
			Level level = document.GetElement(levelId) as Level;
			element.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM).SetValue(levelId);
			element.LevelOffset = Math.Min(start.Z, end.Z) - (level?.Elevation ?? 0.0);
			return element;
		}

		internal override void OnDeleted()
		{
			foreach (Connector connector in ConnectorManager.connectors) connector.DisconnectAll();
		}

		/// <summary>A new offset moves the run up or down, its start to that height above its level, as Revit does.</summary>
		internal override void ParameterChanged(Parameter parameter)
		{
			Curve curve = (location as LocationCurve)?.Curve;
			if (parameter.BuiltIn != BuiltInParameter.RBS_OFFSET_PARAM || curve == null || !curve.IsBound) return;
			double rise = parameter.AsDouble() + ((document?.GetElement(LevelId) as Level)?.Elevation ?? 0.0) - curve.GetEndPoint(0).Z;
			((LocationCurve)location).Curve = curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0.0, 0.0, rise)));
		}

		protected override void RefreshComputed(Parameter parameter)
		{
			base.RefreshComputed(parameter);
			if (parameter.BuiltIn == BuiltInParameter.RBS_OFFSET_PARAM || parameter.BuiltIn == BuiltInParameter.RBS_START_LEVEL_OFFSET_PARAM)
			{
				Curve curve = (location as LocationCurve)?.Curve;
				Level level = document?.GetElement(LevelId) as Level;
				if (curve != null && curve.IsBound && !parameter.HasValue) parameter.SetValue(curve.GetEndPoint(0).Z - (level?.Elevation ?? 0.0));
			}
			else if (parameter.BuiltIn == BuiltInParameter.RBS_SYSTEM_NAME_PARAM && MEPSystem != null)
				parameter.SetValue(MEPSystem.Name); // the curve's system, as Revit shows it
			else if (parameter.BuiltIn == BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_ABBREVIATION_PARAM && !parameter.HasValue && SystemType != null)
				parameter.SetValue(SystemType.Abbreviation); // its system type's, unless the model file gave one
			else if (parameter.BuiltIn == BuiltInParameter.RBS_START_OFFSET_PARAM || parameter.BuiltIn == BuiltInParameter.RBS_END_OFFSET_PARAM)
			{
				// Each end's height above the reference level, computed from the curve as Revit does.
				Curve curve = (location as LocationCurve)?.Curve;
				Level level = document?.GetElement(LevelId) as Level;
				if (curve != null && curve.IsBound)
					parameter.SetValue(curve.GetEndPoint(parameter.BuiltIn == BuiltInParameter.RBS_START_OFFSET_PARAM ? 0 : 1).Z - (level?.Elevation ?? 0.0));
			}
		}
	}

	public partial class LocationCurve
	{
		internal MEPCurve owner;
		private Curve curve;

		public Curve Curve
		{
			get => curve;
			set
			{
				curve = value;
				owner?.SyncConnectors();
			}
		}
	}

	public abstract partial class MEPCurveType : ElementType
	{
		public RoutingPreferenceManager RoutingPreferenceManager { get; } = new RoutingPreferenceManager();
		public ConnectorProfileType Shape { get; set; } = ConnectorProfileType.Round;

		/// <summary>The fitting families of the type: the first rule of the routing preference group.</summary>
		private FamilySymbol Fitting(RoutingPreferenceRuleGroupType groupType)
		{
			return RoutingPreferenceManager.GetNumberOfRules(groupType) > 0 ? document?.GetElement(RoutingPreferenceManager.GetRule(groupType, 0).MEPPartId) as FamilySymbol : null;
		}

		public FamilySymbol Elbow => Fitting(RoutingPreferenceRuleGroupType.Elbows);
		public FamilySymbol Transition => Fitting(RoutingPreferenceRuleGroupType.Transitions);
	}

	public abstract partial class MEPSystemType : ElementType
	{
		public MEPSystemClassification SystemClassification { get; internal set; }

		public string Abbreviation
		{
			get => get_Parameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM).AsString() ?? string.Empty;
			set => get_Parameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM).SetValue(value);
		}
	}

	public abstract partial class MEPSystem : Element
	{
		internal readonly List<ElementId> members = new List<ElementId>();

		/// <summary>A system standing for every curve of its system type (typeId).</summary>
		internal bool byType;

		protected MEPSystem() { ConnectorManager = new ConnectorManager(this); }

		public ConnectorManager ConnectorManager { get; }

		public ElementSet Elements
		{
			get
			{
				ElementSet set = new ElementSet();
				foreach (ElementId id in members)
				{
					Element element = document?.GetElement(id);
					if (element != null) set.Insert(element);
				}
				if (byType && document != null)
				{
					foreach (MEPCurve curve in document.AllElements().OfType<MEPCurve>().Where(c => c.systemTypeId == typeId)) set.Insert(curve);
				}
				return set;
			}
		}

		public void Add(ConnectorSet connectors)
		{
			foreach (Connector connector in connectors)
			{
				if (!members.Contains(connector.Owner.Id)) members.Add(connector.Owner.Id);
			}
		}
	}

	public partial class RoutingPreferenceManager
	{
		internal readonly Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>> rules = new Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>>();

		private List<RoutingPreferenceRule> Group(RoutingPreferenceRuleGroupType groupType)
		{
			List<RoutingPreferenceRule> group;
			if (!rules.TryGetValue(groupType, out group)) rules[groupType] = group = new List<RoutingPreferenceRule>();
			return group;
		}

		public int GetNumberOfRules(RoutingPreferenceRuleGroupType groupType) => Group(groupType).Count;
		public RoutingPreferenceRule GetRule(RoutingPreferenceRuleGroupType groupType, int index) => Group(groupType)[index];
		public void AddRule(RoutingPreferenceRuleGroupType groupType, RoutingPreferenceRule rule) => Group(groupType).Add(rule);
		public void AddRule(RoutingPreferenceRuleGroupType groupType, RoutingPreferenceRule rule, int index) => Group(groupType).Insert(Math.Min(index, Group(groupType).Count), rule);
		public void RemoveRule(RoutingPreferenceRuleGroupType groupType, int index) => Group(groupType).RemoveAt(index);
	}

	public enum RoutingPreferenceRuleGroupType
	{
		Undefined = -1,
		Segments = 0,
		Elbows = 1,
		Junctions = 2,
		Crosses = 3,
		Transitions = 4,
		Unions = 5,
		TransitionsRectangularToRound = 7,
		Caps = 10,
		MechanicalJoints = 11
	}

	public partial class RoutingPreferenceRule
	{
		public RoutingPreferenceRule(ElementId mepPartId, string description)
		{
			MEPPartId = mepPartId;
			Description = description;
		}

		public ElementId MEPPartId { get; set; }
		public string Description { get; set; }
	}

	public partial class MEPSize
	{
		public MEPSize(double nominalDiameter, double innerDiameter, double outerDiameter, bool usedInSizeLists, bool usedInSizing)
		{
			NominalDiameter = nominalDiameter;
			InnerDiameter = innerDiameter;
			OuterDiameter = outerDiameter;
			UsedInSizeLists = usedInSizeLists;
			UsedInSizing = usedInSizing;
		}

		public double NominalDiameter { get; }
		public double InnerDiameter { get; }
		public double OuterDiameter { get; }
		public bool UsedInSizeLists { get; }
		public bool UsedInSizing { get; }
	}

}
