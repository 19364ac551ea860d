using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
	public class DuctSelectionFilter : ISelectionFilter
	{
		//与 AllowElement 方法确定筛选器是否应允许某个元素成为可选元素。
		public bool AllowElement(Element elem)
		{
			// Only ducts pass, and a duct that BradaDor.isRiserPiping reports as riser is
			// excluded.
			if (elem is Duct && BradaDor.isRiserPiping(elem) == false)
				return true;
			else
				return false;
		}

		//与 AllowReference 方法确定筛选器是否接受对某个元素的引用。
		public bool AllowReference(Reference reference, XYZ position)
		{
			// Any reference is accepted; the narrowing happens in AllowElement alone.
			return true;
		}
	}
}
