using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AlnoVia.Utils.Generics
{
    /// <summary>
    /// 比较器。
    /// </summary>
    /// <typeparam name="T">对象类型。</typeparam>
    public class Comparint<T> : IEqualityComparer<T>
    {
        /// <summary>
        /// 比较逻辑的委托。
        /// </summary>
        private EqualsComparer<T> _equalsMethod;

        /// <summary>
        /// 构造函数。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Comparint()
        {
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="equalsMethod">比较逻辑的委托。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Comparint(EqualsComparer<T> equalsMethod)
        {
            _equalsMethod = equalsMethod;
        }

        /// <summary>
        /// 比较逻辑。
        /// </summary>
        /// <param name="x">对象1。</param>
        /// <param name="y">对象2。</param>
        /// <returns>如果相等返回true，否则返回false；委托为空时返回false。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(T x, T y)
        {
            // With no delegate every pair counts as unequal, so a set or Distinct keeps all items.
            return _equalsMethod != null && _equalsMethod(x, y);
        }

        /// <summary>
        /// 取对象的哈希值。
        /// </summary>
        /// <param name="obj">对象。</param>
        /// <returns>对象字符串形式的哈希值。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(T obj)
        {
            // The hash comes from ToString, so two items that the delegate calls equal must also
            // give the same string, or hashed lookups will not match them.
            return obj.ToString().GetHashCode();
        }
    }
}
