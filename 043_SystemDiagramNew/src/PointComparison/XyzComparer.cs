/*
 * Compares Revit XYZ points in hashed collections: two points count as equal when they are less
 * than 0.0001 apart, and the hash comes from a string built from the three formatted coordinates.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PointComparison
{
	internal class XyzComparer : IEqualityComparer<XYZ>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(XYZ a, XYZ b)
		{
			// Example: (0,0,0) and (0.00005,0,0) are 0.00005 apart, so they compare equal.
			return a.DistanceTo(b) < 0.0001;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetHashCode(XYZ a)
		{
			string textHash = a.X.ToString(ResourceStrings.StringTable.YOuU4Sey93(3014));
			string text2Hash = a.Y.ToString(ResourceStrings.StringTable.YOuU4Sey93(3014));
			string text3Hash = a.Z.ToString(ResourceStrings.StringTable.YOuU4Sey93(3014));
			// Joins the formatted coordinates with string-table pieces into one string and returns
			// that string's hash.
			return (ResourceStrings.StringTable.YOuU4Sey93(3032) + textHash + ResourceStrings.StringTable.YOuU4Sey93(3038) + text2Hash + ResourceStrings.StringTable.YOuU4Sey93(3038) + text3Hash + ResourceStrings.StringTable.YOuU4Sey93(3044)).GetHashCode();
		}
	}
}
