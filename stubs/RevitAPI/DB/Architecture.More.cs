// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Architecture, more): element classes callers filter by.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Architecture
{
	public partial class Railing : Element
	{
	}

	public partial class Stairs : Element
	{
	}
}
