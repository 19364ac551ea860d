// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB worksets): a document that is not workshared has one
// workset, which is also the active one.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
	public partial class WorksetId
	{
	}

	public partial class Workset
	{
	}

	public partial class WorksetTable
	{
	}
}
