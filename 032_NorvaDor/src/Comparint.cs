/*
 * A generic wrapper over the library ComparintComparer: one constructor uses the base default, and
 * the other forwards an EqualsComparer.
 */
using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace NorvaDor
{
	public class Comparint<T> : VelbeNex.RevitObjectCompareUtility.ComparintComparer<T>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Comparint()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Comparint(VelbeNex.RevitObjectCompareUtility.EqualsComparer<T> e)
			: base(e)
		{
		}
	}
}
