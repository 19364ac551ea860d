// Stands in for Revit's RevitAPI.dll: what 020_HYDrawTool's line styles need of it that the rest of the stand-in
// does not hold (a sub-category deleted by its id, with its graphics styles, as Revit deletes a line style, and taken back
// by a rollback of the transaction that made it).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class Categories
	{
		/// <summary>Takes a sub-category of this document out of its parent and deletes its graphics styles; false when the id is none.</summary>
		internal bool DeleteSubcategory(ElementId id)
		{
			Category subcategory = Subcategory(id);
			if (subcategory == null) return false;
			subcategories.Remove(subcategory);
			subcategory.Parent?.SubCategories.Remove(subcategory.Name);
			foreach (GraphicsStyle style in subcategory.graphicsStyles.Values.ToList()) document.Delete(style.Id);
			return true;
		}

		/// <summary>Takes back the sub-categories whose graphics styles a rolled-back transaction removed (those made in it).</summary>
		internal void TakeBack(List<Element> removed)
		{
			foreach (Category subcategory in subcategories.Where(c => c.graphicsStyles.Values.Any(removed.Contains)).ToList())
			{
				subcategories.Remove(subcategory);
				subcategory.Parent?.SubCategories.Remove(subcategory.Name);
			}
		}
	}

	public partial class CategoryNameMap
	{
		internal void Remove(string key) => items.Remove(key);
	}
}
