// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB families): families, family types (symbols) and
// placed family instances with their MEP connectors, kept in the Document's memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
	public partial class Family : Element
	{
		public Category FamilyCategory { get => Category; set => Category = value; }
		public bool IsEditable => true;

		public ISet<ElementId> GetFamilySymbolIds()
		{
			return new HashSet<ElementId>(document?.AllElements().OfType<FamilySymbol>().Where(s => s.familyId == Id).Select(s => s.Id) ?? Enumerable.Empty<ElementId>());
		}
	}

	public partial class FamilySymbol : ElementType
	{
		internal ElementId familyId = ElementId.InvalidElementId;

		public Family Family => document?.GetElement(familyId) as Family;
		public bool IsActive { get; private set; } = true;
		public void Activate() => IsActive = true;

		public override ElementType Duplicate(string name)
		{
			FamilySymbol copy = (FamilySymbol)base.Duplicate(name);
			copy.familyId = familyId;
			return copy;
		}

		/// <summary>Connectors the family's instances get: from the model file's connector list of this type.</summary>
		internal readonly List<ConnectorTemplate> connectorTemplates = new List<ConnectorTemplate>();

		/// <summary>The type's shape: the model file's box (two corners in the family's frame), else none.</summary>
		internal XYZ[] box;

		public override GeometryElement get_Geometry(Options options)
		{
			GeometryElement geometry = base.get_Geometry(options);
			if (box == null) return geometry;
			XYZ min = box[0], max = box[1];
			XYZ[] corners = { min, new XYZ(max.X, min.Y, min.Z), new XYZ(max.X, max.Y, min.Z), new XYZ(min.X, max.Y, min.Z) };
			CurveLoop loop = new CurveLoop();
			for (int i = 0; i < 4; i++) loop.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
			geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, max.Z - min.Z));
			return geometry;
		}
	}

	internal class ConnectorTemplate
	{
		public XYZ Offset;
		public XYZ Direction;
		public Domain Domain;
		public ConnectorProfileType Shape;
		public double Radius;
		public double Width;
		public double Height;
		public FlowDirectionType Flow;
		public Autodesk.Revit.DB.Plumbing.PipeSystemType System;

		/// <summary>A connector of this template, placed by the transform.</summary>
		public Connector AddTo(ConnectorManager manager, Transform transform)
		{
			Connector connector = manager.Add(transform.OfPoint(Offset), transform.OfVector(Direction), Domain, Shape);
			connector.Radius = Radius;
			connector.Width = Width;
			connector.Height = Height;
			connector.Direction = Flow;
			connector.familySystem = System;
			return connector;
		}
	}

	public partial class FamilyInstance : Instance
	{
		private MEPModel mepModel;

		public FamilySymbol Symbol
		{
			get => document?.GetElement(typeId) as FamilySymbol;
			set => ChangeTypeId(value.Id);
		}

		/// <summary>An instance is named by its type, as in Revit.</summary>
		public override string Name { get => Symbol?.Name ?? base.Name; set => base.Name = value; }

		/// <summary>As in Revit, an instance has no duct's diameter.</summary>
		internal override bool CanHave(BuiltInParameter parameterId) => parameterId != BuiltInParameter.RBS_CURVE_DIAMETER_PARAM;

		public MEPModel MEPModel => mepModel = MEPModel.For(this, mepModel);
		public StructuralType StructuralType { get; internal set; }
		public Element Host { get; internal set; }
		public Autodesk.Revit.DB.Architecture.Room Room => document?.AllElements().OfType<Autodesk.Revit.DB.Architecture.Room>().FirstOrDefault(r => Point != null && r.IsPointInRoom(Point));
		public Autodesk.Revit.DB.Mechanical.Space Space => document?.AllElements().OfType<Autodesk.Revit.DB.Mechanical.Space>().FirstOrDefault(r => Point != null && r.IsPointInRoom(Point));
		public bool Mirrored { get; internal set; }
		public bool HandFlipped { get; internal set; }

		private Location location;

		public override Location Location
		{
			get => location;
			internal set
			{
				location = value;
				if (value is LocationPoint point) point.owner = this;
			}
		}

		internal void TransformConnectors(Transform transform)
		{
			foreach (Connector connector in MEPModel.ConnectorManager.connectors)
			{
				connector.Origin = transform.OfPoint(connector.Origin);
				connector.SetDirection(transform.OfVector(connector.CoordinateSystem.BasisZ));
			}
		}

		private XYZ Point => (Location as LocationPoint)?.Point;
		private double Rotation => (Location as LocationPoint)?.Rotation ?? 0.0;

		public XYZ HandOrientation => Transform.CreateRotation(XYZ.BasisZ, Rotation).OfVector(HandFlipped ? XYZ.BasisX.Negate() : XYZ.BasisX);

		public override Transform GetTransform()
		{
			Transform transform = Transform.CreateRotation(XYZ.BasisZ, Rotation);
			transform.Origin = Point ?? XYZ.Zero;
			return transform;
		}


		internal override ElementId HostIdFor() => Host?.Id ?? ElementId.InvalidElementId;

		/// <summary>Gives the new instance the connectors of its type, placed by the instance's transform.</summary>
		internal void BuildConnectors()
		{
			FamilySymbol symbol = Symbol;
			if (symbol == null) return;
			Transform transform = GetTransform();
			foreach (ConnectorTemplate template in symbol.connectorTemplates) template.AddTo(MEPModel.ConnectorManager, transform);
		}

		/// <summary>A copy gets its own, unconnected connectors at the same places.</summary>
		internal override void AfterCopy(Element source)
		{
			FamilyInstance original = (FamilyInstance)source;
			mepModel = MEPModel.For(this, null);
			foreach (Connector connector in original.MEPModel.ConnectorManager.connectors)
			{
				Connector copy = mepModel.ConnectorManager.Add(connector.Origin, connector.CoordinateSystem.BasisZ, connector.Domain, connector.Shape);
				copy.Radius = connector.Radius;
				copy.Width = connector.Width;
				copy.Height = connector.Height;
				copy.Direction = connector.Direction;
				copy.familySystem = connector.familySystem;
			}
		}

		internal override void OnDeleted()
		{
			foreach (Connector connector in MEPModel.ConnectorManager.connectors) connector.DisconnectAll();
		}

		/// <summary>The corners of the type's box (else of a foot cube round the point), placed by the instance's transform.</summary>
		protected override IEnumerable<XYZ> ExtraBoundingPoints()
		{
			IEnumerable<XYZ> connectors = MEPModel.ConnectorManager.connectors.Select(c => c.Origin);
			if (Point == null) return connectors.Concat(BodyCorners());
			XYZ[] box = Symbol?.box ?? new[] { new XYZ(-0.5, -0.5, -0.5), new XYZ(0.5, 0.5, 0.5) };
			Transform transform = GetTransform();
			return box.SelectMany(x => box.SelectMany(y => box.Select(z => transform.OfPoint(new XYZ(x.X, y.Y, z.Z))))).Concat(connectors);
		}

		/// <summary>The elevation Revit shows, the point's height above the level, unless the model file or code gave one;
		/// the system name and system type, its connectors' systems (a fitting's or accessory's, as Revit shows them).</summary>
		protected override void RefreshComputed(Parameter parameter)
		{
			base.RefreshComputed(parameter);
			if (parameter.BuiltIn == BuiltInParameter.INSTANCE_ELEVATION_PARAM && Point != null && !parameter.HasValue)
				parameter.SetValue(Point.Z - ((document?.GetElement(LevelId) as Level)?.Elevation ?? 0.0));
			string systems = parameter.BuiltIn == BuiltInParameter.RBS_SYSTEM_NAME_PARAM ? string.Join(",", MEPModel.ConnectorManager.connectors.Select(c => c.MEPSystem?.Name).Where(n => n != null).Distinct()) : "";
			if (systems.Length > 0) parameter.SetValue(systems);
			ElementId systemType = parameter.BuiltIn == BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM || parameter.BuiltIn == BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM
				? MEPModel?.ConnectorManager.connectors.Select(c => c.MEPSystem?.GetTypeId()).FirstOrDefault(id => id != null) : null;
			if (systemType != null) parameter.SetValue(systemType); // a fitting's system type, its connectors' system's
		}
	}

	public partial class AnnotationSymbol : FamilyInstance
	{
		private readonly LeaderArray leaders = new LeaderArray();
		public LeaderArray GetLeaders() => leaders;
	}

	public partial class AnnotationSymbolType : FamilySymbol
	{
	}
}

namespace Autodesk.Revit.Creation
{
	using Autodesk.Revit.DB;

	public partial class FamilyInstanceCreationData
	{
		public FamilyInstanceCreationData(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
		{
			Location = location;
			Symbol = symbol;
			Level = level;
			StructuralType = structuralType;
		}

		internal XYZ Location;
		internal FamilySymbol Symbol;
		internal StructuralType StructuralType;
		internal Level Level;
	}
}
