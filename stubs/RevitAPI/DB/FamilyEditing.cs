// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB family editing): a family document's manager of family
// types and family parameters, kept in memory with the family document.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
	public partial class FamilyManager
	{
	}

	public partial class FamilyParameter
	{
	}

	public partial class FamilyType
	{
	}
}
