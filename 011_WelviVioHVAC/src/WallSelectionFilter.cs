/*
 * Restricts interactive element picking to walls and accepts every reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.HVAC
{
	public class WallSelectionFilter : ISelectionFilter
	{
		//与 AllowElement 方法确定筛选器是否应允许某个元素成为可选元素。
		public bool AllowElement(Element elem)
		{
			// Elements hosted in walls, such as doors or windows, are not Wall instances and are
			// refused.
			if (elem is Wall)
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
