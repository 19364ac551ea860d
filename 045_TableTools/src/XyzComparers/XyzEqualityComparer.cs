/*
 * Compares XYZ points with a tolerance of 0.0001 in Equals. GetHashCode formats each coordinate
 * using a format string from StringResources, joins the three texts with other StringResources
 * strings, and hashes the combined string.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace XyzComparers
{
	internal class XyzEqualityComparer : IEqualityComparer<XYZ>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(XYZ a, XYZ b)
		{
			return a.IsAlmostEqualTo(b, 0.0001);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetHashCode(XYZ a)
		{
			string xText = a.X.ToString(StringResources.StringResources.DIS4yb8Uth(326));
			string yText = a.Y.ToString(StringResources.StringResources.DIS4yb8Uth(326));
			string zText = a.Z.ToString(StringResources.StringResources.DIS4yb8Uth(326));
			return (StringResources.StringResources.DIS4yb8Uth(344) + xText + StringResources.StringResources.DIS4yb8Uth(350) + yText + StringResources.StringResources.DIS4yb8Uth(350) + zText + StringResources.StringResources.DIS4yb8Uth(356)).GetHashCode();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public XyzEqualityComparer()
		{
		}
	}
}
