// Stands in for Revit's RevitAPI.dll: the members part 009 (WelviVio.DataModel) calls — a deleted element's
// validity, phases and the zone's phase, walls' types and kinds, family loading by file or type name, tag text.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.DB
{
	public partial class Element
	{
	}

	public partial class Phase : Element
	{
	}

	public partial class Document
	{


	}

	public partial class IndependentTag
	{
	}

	public partial class Wall
	{
	}

	public partial class WallType
	{
	}

}

namespace Autodesk.Revit.DB.Mechanical
{
	public partial class Zone
	{
		public Phase Phase { get; internal set; }
	}
}
