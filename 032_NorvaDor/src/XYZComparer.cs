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
			// Equals allows a tolerance, so every point shares one hash and Equals decides
			// equality; hashed de-duplication then compares within Epsilon.
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static XYZComparer()
		{
			Epsilon = 0.05;
		}
	}
}
