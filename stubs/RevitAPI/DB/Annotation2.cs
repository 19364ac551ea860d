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
		Linear = 0,
		Angular = 1,
		Radial = 2,
		ArcLength = 3,
		SpotElevation = 4,
		SpotCoordinate = 5,
		Diameter = 6,
		SpotSlope = 7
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

	public partial class FillPattern
	{
	}

	public partial class SymbolicCurve : CurveElement
	{
	}

	public partial class BeamSystem : Element
	{
	}

	public partial class PlanCircuit : Element
	{
	}

	public partial class GenericForm : Element
	{
	}

	public partial class Extrusion : GenericForm
	{
	}
}
