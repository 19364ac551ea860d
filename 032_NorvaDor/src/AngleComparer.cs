/*
 * Wraps the library angle comparer and passes the reference point and center unchanged to its base
 * constructor.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace NorvaDor
{
	public class AngleComparer : VelbeNex.RevitObjectCompareUtility.AngleComparer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AngleComparer(XYZ refPoint, XYZ center)
			: base(refPoint, center)
		{
		}
	}
}
