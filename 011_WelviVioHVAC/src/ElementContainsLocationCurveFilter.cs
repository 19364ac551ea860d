/*
 * Restricts interactive Revit element picking to elements whose location is a curve, while
 * accepting every reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;

namespace WelviVio.HVAC
{
	public class ElementContainsLocationCurveFilter : ISelectionFilter
	{
		//与 AllowElement 方法确定筛选器是否应允许某个元素成为可选元素。
		public bool AllowElement(Element elem)
		{
			// Point-located elements, or ones with no location at all, fail this type test.
			if (elem.Location is LocationCurve)
				return true;
			else
				return false;
		}

		//与 AllowReference 方法确定筛选器是否接受对某个元素的引用。
		public bool AllowReference(Reference reference, XYZ position)
		{
			return true;
		}
	}
}
