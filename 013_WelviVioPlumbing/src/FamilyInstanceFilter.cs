/*
 * Selection filter that accepts only family instances placed at a single point and rejects every
 * reference-based pick.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Plumbing;

public class FamilyInstanceFilter : ISelectionFilter
{
	public bool AllowElement(Element elem)
	{
		if (elem is FamilyInstance)
		{
			if (elem.Location is LocationPoint)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	public bool AllowReference(Reference reference, XYZ position)
	{
		return false;
	}
}
