/*
 * Compares XYZ points within Revit's IsAlmostEqualTo tolerance, so points that nearly coincide
 * count as one key.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using WelviVio.LIB;

namespace Comparers
{
	internal class PointAlmostEqualComparer : IEqualityComparer<XYZ>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(XYZ first, XYZ second)
		{
			return first.IsAlmostEqualTo(second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetHashCode(XYZ point)
		{
			// A constant hash puts every point in one bucket, so the tolerance-based Equals
			// decides every lookup.
			return -1;
		}
	}
}
