// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Plumbing): pipes, pipe types, piping system types
// and pipe segments, created into the Document's memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Plumbing
{
	/// <summary>Numbered as the same-named MEPSystemClassification, which callers cast it to (006's GetSystemClass).</summary>
	public enum PipeSystemType
	{
		UndefinedSystemType = 0,
		SupplyHydronic = 4,
		ReturnHydronic = 5,
		DomesticHotWater = 6,
		DomesticColdWater = 7,
		Sanitary = 8,
		OtherPipe = 9,
		FireProtectWet = 10,
		FireProtectDry = 11
	}

	public partial class Pipe : MEPCurve
	{
		public override Domain CurveDomain => Domain.DomainPiping;
		protected override BuiltInParameter DiameterParameter => BuiltInParameter.RBS_PIPE_DIAMETER_PARAM;

		public PipeType PipeType
		{
			get => document?.GetElement(typeId) as PipeType;
			set => ChangeTypeId(value.Id);
		}

		public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
		{
			Pipe pipe = Place(new Pipe(), document, pipeTypeId, levelId, startPoint, endPoint, BuiltInCategory.OST_PipeCurves);
			pipe.SetSystemType(systemTypeId);
			pipe.Diameter = 100.0 / 304.8;
			return pipe;
		}

		/// <summary>A pipe from a connector to a point: it starts at the connector, takes its size and is connected to it.</summary>
		public static Pipe Create(Document document, ElementId pipeTypeId, ElementId levelId, Connector startConnector, XYZ endPoint)
		{
			Pipe pipe = Place(new Pipe(), document, pipeTypeId, levelId, startConnector.Origin, endPoint, BuiltInCategory.OST_PipeCurves);
			pipe.Diameter = startConnector.Radius > 0.0 ? startConnector.Radius * 2.0 : 100.0 / 304.8;
			if (startConnector.Owner is MEPCurve owner) pipe.SetSystemType(owner.systemTypeId);
			pipe.ConnectorManager.connectors[0].ConnectTo(startConnector);
			return pipe;
		}

		protected override BuiltInParameter SystemTypeParameter => BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM;

		internal override MEPSystem NewSystem(MEPSystemType systemType)
		{
			return new PipingSystem { SystemType = (systemType as PipingSystemType)?.PipeSystemType ?? PipeSystemType.UndefinedSystemType, Category = Category.Of(BuiltInCategory.OST_PipingSystem) };
		}

		internal override void ParameterChanged(Parameter parameter)
		{
			base.ParameterChanged(parameter);
			if (parameter.BuiltIn == BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM) systemTypeId = parameter.AsElementId();
		}
	}

	public partial class PipeType : MEPCurveType
	{
	}

	public partial class PipingSystemType : MEPSystemType
	{
		/// <summary>The pipe system type of the classification (classifications that are no pipe system count as other pipe).</summary>
		public PipeSystemType PipeSystemType
		{
			get
			{
				PipeSystemType type;
				if (SystemClassification == MEPSystemClassification.UndefinedSystemType) return PipeSystemType.UndefinedSystemType;
				return Enum.TryParse(SystemClassification.ToString(), out type) ? type : PipeSystemType.OtherPipe;
			}
		}
	}

	public partial class PipingSystem : MEPSystem
	{
		public PipeSystemType SystemType { get; set; }
	}

	public partial class PipeSegment : Segment
	{
	}

	public partial class FlexPipe : MEPCurve
	{
		public override Domain CurveDomain => Domain.DomainPiping;
	}

	public partial class PipeInsulation : Element
	{
	}
}

namespace Autodesk.Revit.DB
{
	public partial class Segment : Element
	{
		private readonly List<MEPSize> sizes = new List<MEPSize>();

		public ICollection<MEPSize> GetSizes() => sizes.ToList();

		public void AddSize(MEPSize size)
		{
			sizes.RemoveAll(s => Math.Abs(s.NominalDiameter - size.NominalDiameter) < 1e-9);
			sizes.Add(size);
			sizes.Sort((a, b) => a.NominalDiameter.CompareTo(b.NominalDiameter));
		}

		public void RemoveSize(double nominalDiameter)
		{
			sizes.RemoveAll(s => Math.Abs(s.NominalDiameter - nominalDiameter) < 1e-9);
		}
	}
}
