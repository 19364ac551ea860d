/*
 * Lets an equality delegate be passed wherever an IEqualityComparer<T> is expected.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace TableTools.Utilities.Generics
{
    public class Comparint<T> : IEqualityComparer<T>
    {
        private readonly EqualsComparer<T> m_EqualsComparer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Comparint()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Comparint(EqualsComparer<T> e)
        {
            this.m_EqualsComparer = e;
        }

        /// <summary>
        /// With no delegate, as after the parameterless constructor, no two values are equal, not
        /// even an item compared with itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(T x, T y)
        {
            return m_EqualsComparer != null && m_EqualsComparer(x, y);
        }

        /// <summary>
        /// Hashes the ToString text; a hash-based collection calls the delegate only for items
        /// whose strings hash alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(T obj)
        {
            return obj.ToString().GetHashCode();
        }
    }

}
