using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace NorvaDor
{
	/// <summary>
	/// Treats points closer than Epsilon as equal; Epsilon is static, so changing it affects every
	/// instance.
	/// </summary>
	public class XYZComparer : IEqualityComparer<XYZ>
	{
		public static double Epsilon;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(XYZ p, XYZ q)
		{
			return Geometry.IsEqual(p.DistanceTo(q), 0.0, Epsilon);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetHashCode(XYZ p)
		{
			// The hash rounds to eight decimals while Equals allows 0.05, so equal points can hash
			// differently and hashed de-duplication may keep near-duplicates.
			return ("X+" + p.X.ToString("F8") + "Y+" + p.Y.ToString("F8") + "Y+" + p.Z.ToString("F8") + "Z+").GetHashCode();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static XYZComparer()
		{
			Epsilon = 0.05;
		}
	}
}
