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
		/// <summary>False once the element is deleted from its document.</summary>
		public bool IsValidObject => document == null || document.Contains(Id);
	}

	public partial class Phase : Element
	{
	}

	public partial class Document
	{
		/// <summary>Loads a family by file name (see LoadFamily(string, out Family)).</summary>
		public bool LoadFamily(string filename) => LoadFamily(filename, out Family family);

		/// <summary>Loads one type of a family file: the family is named after the file, the type after symbolName.</summary>
		public bool LoadFamilySymbol(string filename, string symbolName, out FamilySymbol symbol)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(filename ?? string.Empty);
			symbol = AllElements().OfType<FamilySymbol>().FirstOrDefault(s => s.FamilyName == name && s.Name == symbolName);
			if (symbol != null) return false;
			if (string.IsNullOrEmpty(filename) || !System.IO.File.Exists(filename)) return false;
			Family family = AllElements().OfType<Family>().FirstOrDefault(f => f.Name == name);
			if (family == null)
			{
				family = new Family { Name = name, Category = Category.Of(BuiltInCategory.OST_GenericModel) };
				AddElement(family);
			}
			symbol = new FamilySymbol { Name = symbolName, FamilyName = name, Category = family.Category };
			symbol.familyId = family.Id;
			AddElement(symbol);
			return true;
		}

		public bool LoadFamilySymbol(string filename, string symbolName, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
		{
			return LoadFamilySymbol(filename, symbolName, out symbol);
		}
	}

	public partial class IndependentTag
	{
		/// <summary>The text the tag shows; here the tagged element's name.</summary>
		public string TagText => document?.GetElement(TaggedLocalElementId)?.Name ?? string.Empty;
	}

	public partial class Wall
	{
		public WallType WallType => document?.GetElement(typeId) as WallType;
	}

	public partial class WallType
	{
		public WallKind Kind { get; set; } = WallKind.Basic;
	}

	public enum WallKind
	{
		Unknown = -1,
		Basic = 0,
		Curtain = 1,
		Stacked = 2
	}
}

namespace Autodesk.Revit.DB.Mechanical
{
	public partial class Zone
	{
		public Phase Phase { get; internal set; }
	}
}
