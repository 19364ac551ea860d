/*
 * Wraps the library distance comparer and passes the reference point unchanged to its base
 * constructor.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace NorvaDor
{
	public class DistanceComparer : VelbeNex.RevitObjectCompareUtility.DistanceComparer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DistanceComparer(XYZ refPoint)
			: base(refPoint)
		{
		}
	}
}
