/*
 * Equality comparer for hashed collections: equality comes from a supplied delegate, and hashes
 * come from ToString().
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VelbeNex.RevitObjectCompareUtility
{
	/// <summary>
	/// 该类主要用于哈希表的转换
	/// 当相邻元素相等或者对应的Hash编码相同时，该类发挥出来
	/// </summary>
	public class ComparintComparer<T> : IEqualityComparer<T>
	{
		private EqualsComparer<T> _equalsComparer;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ComparintComparer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ComparintComparer(EqualsComparer<T> eqCompMethod)
		{
			_equalsComparer = eqCompMethod;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(T x, T y)
		{
			// With no delegate supplied, no two items are ever equal.
			return _equalsComparer != null && _equalsComparer(x, y);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetHashCode(T obj)
		{
			// Items the delegate calls equal must produce identical ToString() text, or hashed
			// lookups never compare them.
			return obj.ToString().GetHashCode();
		}
	}
}
