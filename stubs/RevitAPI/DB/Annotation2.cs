// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB annotation, continued): spot dimensions, text element types,
// detail curve arrays, fill patterns and the further annotation enums callers name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
	public partial class TextElementType : ElementType
	{
	}

	public partial class SpotDimension : Dimension
	{
	}

	public partial class SpotDimensionType : DimensionType
	{
	}

	public enum DimensionStyleType
	{
		/// <summary>
		/// Only Linear is defined in this stub; Revit's enum also has angular, radial, arc length
		/// and spot kinds, among others.
		/// </summary>
		Linear = 0
	}

	public enum LeaderEndCondition
	{
		Attached = 0,
		Free = 1
	}

	public partial class DetailCurveArray : IEnumerable
	{
		private readonly List<DetailCurve> items = new List<DetailCurve>();
		public int Size => items.Count;
		public bool IsEmpty => items.Count == 0;
		public void Append(DetailCurve curve) => items.Add(curve);
		public DetailCurve get_Item(int index) => items[index];
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class ModelCurveArray : IEnumerable
	{
		private readonly List<ModelCurve> items = new List<ModelCurve>();
		public int Size => items.Count;
		public void Append(ModelCurve curve) => items.Add(curve);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class FillPattern
	{
	}

	public partial class SymbolicCurve : CurveElement
	{
	}

	public partial class BeamSystem : Element
	{
	}

	/// <summary>A closed region of a level's plan (see Document.get_PlanTopology).</summary>
	public partial class PlanCircuit : Element
	{
		internal ElementId levelId = ElementId.InvalidElementId;
		internal List<List<Autodesk.Revit.DB.BoundarySegment>> boundary = new List<List<Autodesk.Revit.DB.BoundarySegment>>();
		public double Area { get; internal set; }
		public bool IsRoomLocated { get; internal set; }
	}

	public partial class PlanCircuitSet : IEnumerable<PlanCircuit>
	{
		internal readonly List<PlanCircuit> items = new List<PlanCircuit>();
		public int Size => items.Count;
		public IEnumerator<PlanCircuit> GetEnumerator() => items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
	}

	public partial class PlanTopology
	{
		public PlanCircuitSet Circuits { get; } = new PlanCircuitSet();
	}

	public partial class Document
	{
		/// <summary>The closed regions the level's walls make (PlanTopology.Of, in Part014.cs).</summary>
		public PlanTopology get_PlanTopology(Level level) => PlanTopology.Of(this, level);
	}

	public partial class GenericForm : Element
	{
	}

	public partial class Extrusion : GenericForm
	{
	}
}
