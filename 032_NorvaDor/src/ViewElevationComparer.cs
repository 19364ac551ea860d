/*
 * Wraps the library view elevation comparer and adds only a parameterless constructor.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace NorvaDor
{
	public class ViewElevationComparer : VelbeNex.RevitObjectCompareUtility.ViewElevationComparer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ViewElevationComparer()
		{
		}
	}
}
