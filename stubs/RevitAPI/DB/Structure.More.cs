// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Structure, more): element classes callers filter by.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Structure
{
	public partial class AnalyticalModel : Element
	{
	}

	public partial class AnalyticalModelSurface : AnalyticalModel
	{
	}

	public partial class Truss : Element
	{
	}
}
