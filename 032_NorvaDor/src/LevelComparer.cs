/*
 * Wraps the library level comparer and adds only a parameterless constructor.
 */
using System.Runtime.CompilerServices;

namespace NorvaDor
{
	public class LevelComparer : VelbeNex.RevitObjectCompareUtility.LevelComparer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LevelComparer()
		{
		}
	}
}
