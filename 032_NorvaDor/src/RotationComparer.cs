/*
 * Derives from the library angle comparer, as AngleComparer does, and passes the reference point
 * and center unchanged.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace NorvaDor
{
	public class RotationComparer : VelbeNex.RevitObjectCompareUtility.AngleComparer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public RotationComparer(XYZ refPoint, XYZ center)
			: base(refPoint, center)
		{
		}
	}
}
