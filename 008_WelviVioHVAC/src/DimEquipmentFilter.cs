/*
 * Restricts interactive picking to mechanical-equipment family instances. AllowElement accepts an
 * element only when it is a FamilyInstance in that category, and AllowReference turns down every
 * sub-element reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
	public class DimEquipmentFilter : ISelectionFilter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AllowElement(Element elem)
		{
            if ((elem is FamilyInstance) && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
            {
				return true;
			}
			return false;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AllowReference(Reference reference, XYZ position)
		{
			return false;
		}
	}
}
