// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Mechanical): ducts, flex ducts, duct types,
// mechanical system types and spaces, created into the Document's memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Mechanical
{
	/// <summary>
	/// Only four members are defined in this stub, while Revit's DuctSystemType has more, such as
	/// OtherAir, so code that names any other member does not build against it.
	/// </summary>
	public enum DuctSystemType
	{
		UndefinedSystemType = 0,
		SupplyAir = 1,
		ReturnAir = 2,
		ExhaustAir = 3
	}

	public partial class Duct : MEPCurve
	{
		public override Domain CurveDomain => Domain.DomainHvac;
		protected override ConnectorProfileType Profile => DuctType?.Shape ?? ConnectorProfileType.Round;

		public DuctType DuctType
		{
			get => document?.GetElement(typeId) as DuctType;
			set => ChangeTypeId(value.Id);
		}

		protected override BuiltInParameter SystemTypeParameter => BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM;

		/// <summary>As in Revit, a round duct has no width or height, a rectangular or oval one no diameter.</summary>
		internal override bool CanHave(BuiltInParameter parameterId)
			=> Profile == ConnectorProfileType.Round ? parameterId != WidthParameter && parameterId != HeightParameter : parameterId != DiameterParameter;

		/// <summary>Its Area (RBS_CURVE_SURFACE_AREA), derived as Revit does: the outside of the run, its perimeter along its length.</summary>
		protected override void RefreshComputed(Parameter parameter)
		{
			base.RefreshComputed(parameter);
			Curve curve = (Location as LocationCurve)?.Curve;
			if (parameter.BuiltIn == BuiltInParameter.RBS_CURVE_SURFACE_AREA && curve != null)
				parameter.SetValue(curve.Length * (Profile == ConnectorProfileType.Round ? Math.PI * Diameter : 2.0 * (Width + Height)));
		}

		internal override MEPSystem NewSystem(MEPSystemType systemType)
		{
			return new MechanicalSystem { SystemType = (systemType as MechanicalSystemType)?.DuctSystemType ?? DuctSystemType.UndefinedSystemType, Category = Category.Of(BuiltInCategory.OST_DuctSystem) };
		}

		public static Duct Create(Document document, ElementId systemTypeId, ElementId ductTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
		{
			Duct duct = Place(new Duct(), document, ductTypeId, levelId, startPoint, endPoint, BuiltInCategory.OST_DuctCurves);
			duct.SetSystemType(systemTypeId);
			duct.SetDefaultSize();
			return duct;
		}

		public static Duct Create(Document document, ElementId ductTypeId, ElementId levelId, Connector startConnector, XYZ endPoint)
		{
			Duct duct = Place(new Duct(), document, ductTypeId, levelId, startConnector.Origin, endPoint, BuiltInCategory.OST_DuctCurves);
			duct.TakeSize(startConnector);
			duct.ConnectorManager.connectors[0].ConnectTo(startConnector);
			return duct;
		}

		public static Duct Create(Document document, ElementId ductTypeId, ElementId levelId, Connector startConnector, Connector endConnector)
		{
			Duct duct = Create(document, ductTypeId, levelId, startConnector, endConnector.Origin);
			duct.ConnectorManager.connectors[1].ConnectTo(endConnector);
			return duct;
		}

		private void SetDefaultSize()
		{
			if (Profile == ConnectorProfileType.Round) Diameter = 250.0 / 304.8;
			else
			{
				Width = 400.0 / 304.8;
				Height = 250.0 / 304.8;
			}
		}

		private void TakeSize(Connector connector)
		{
			if (connector.Shape == ConnectorProfileType.Round && connector.Radius > 0.0) Diameter = connector.Radius * 2.0;
			else if (connector.Width > 0.0)
			{
				Width = connector.Width;
				Height = connector.Height;
			}
			else SetDefaultSize();
			if (connector.Owner is MEPCurve owner) SetSystemType(owner.systemTypeId);
		}

		internal override void ParameterChanged(Parameter parameter)
		{
			base.ParameterChanged(parameter);
			if (parameter.BuiltIn == BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM) systemTypeId = parameter.AsElementId();
		}
	}

	public partial class DuctType : MEPCurveType
	{
	}

	public partial class FlexDuct : MEPCurve
	{
		public override Domain CurveDomain => Domain.DomainHvac;
		public IList<XYZ> Points { get; set; } = new List<XYZ>();
		protected override BuiltInParameter SystemTypeParameter => BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM;
	}

	public partial class FlexDuctType : MEPCurveType
	{
	}

	public partial class MechanicalSystemType : MEPSystemType
	{
		internal DuctSystemType DuctSystemType
		{
			get
			{
				switch (SystemClassification)
				{
					case MEPSystemClassification.SupplyAir: return DuctSystemType.SupplyAir;
					case MEPSystemClassification.ReturnAir: return DuctSystemType.ReturnAir;
					case MEPSystemClassification.ExhaustAir: return DuctSystemType.ExhaustAir;
					default: return DuctSystemType.UndefinedSystemType;
				}
			}
		}
	}

	public partial class MechanicalSystem : MEPSystem
	{
		public DuctSystemType SystemType { get; set; }
	}

	public partial class DuctInsulation : Element
	{
	}

	/// <summary>Space types; callers name them only by number.</summary>
	public enum SpaceType
	{
	}

	public partial class Space : SpatialElement
	{
		public Autodesk.Revit.DB.Architecture.Room Room { get; internal set; }
		public double OutdoorAirPerPerson { get; set; }
	}

	public partial class Zone : Element
	{
		public SpaceSet Spaces { get; } = new SpaceSet();
	}

	public partial class SpaceSet : System.Collections.IEnumerable
	{
		private readonly List<Space> items = new List<Space>();
		public bool Insert(Space space) { if (items.Contains(space)) return false; items.Add(space); return true; }
		public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
		public SpaceSetIterator ForwardIterator() => new SpaceSetIterator(items);
	}

	public partial class SpaceSetIterator
	{
		private readonly List<Space> items;
		private int position = -1;
		internal SpaceSetIterator(List<Space> items) { this.items = items; }
		public bool MoveNext() => ++position < items.Count;
		public object Current => items[position];
		public void Reset() => position = -1;
	}
}
