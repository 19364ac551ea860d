// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB odds and ends): print parameters, copy-paste name
// clash handling, parameter filters, the spatial geometry calculator and the family item factory base.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public enum BoxPlacement
	{
		Center = 0
	}

	public partial class PrintParameters
	{
		public bool MaskCoincidentLines { get; set; }
	}

	public enum DuplicateTypeAction
	{
		UseDestinationTypes = 0,
		Abort = 1
	}

	public partial class DuplicateTypeNamesHandlerArgs
	{
		internal DuplicateTypeNamesHandlerArgs() { }
	}

	public interface IDuplicateTypeNamesHandler
	{
		DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args);
	}

	public partial class CopyPasteOptions
	{
		internal IDuplicateTypeNamesHandler handler;
		public void SetDuplicateTypeNamesHandler(IDuplicateTypeNamesHandler handler) => this.handler = handler;
	}

	public enum ViewPlanType
	{
		FloorPlan = 1
	}

	public partial class ParameterFilterElement : Element
	{
		/// <summary>Filter rules are not made in the stand-in, so a filter tests no parameters.</summary>
		public ICollection<ElementId> GetElementFilterParameters() => new List<ElementId>();
	}

	/// <summary>Spatial element geometry; only the class is named by callers (via using static).</summary>
	public partial class SpatialElementGeometryCalculator
	{
	}
}

namespace Autodesk.Revit.Creation
{
	public abstract partial class ItemFactoryBase
	{
	}

	public partial class FamilyItemFactory : ItemFactoryBase
	{
	}

	public partial class Document : ItemFactoryBase
	{
	}
}
