/*
 * Restricts interactive element picking to pipes, ducts, conduits and cable trays, while rejecting
 * every reference pick.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;

namespace WelviVio.HVAC
{
	public class PipeSelectFilter : ISelectionFilter
	{
		//与 AllowElement 方法确定筛选器是否应允许某个元素成为可选元素。
		bool ISelectionFilter.AllowElement(Element elem)
		{
			if (elem is Pipe)
				return true;
			if (elem is Duct)
				return true;
			if (elem is Conduit)
				return true;
			if (elem is CableTray)
				return true;
			else
				return false;
		}

		//与 AllowReference 方法确定筛选器是否接受对某个元素的引用。
		public bool AllowReference(Reference reference, XYZ position)
		{
			// Returning false refuses picks of references such as faces or edges, so only the
			// element test above can admit anything.
			return false;
		}
	}
}
