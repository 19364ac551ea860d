/*
 * Gives a dictionary a composite key made of two values, equal whenever both components are equal
 * under their default equality comparers, with a matching hash so that equal keys land in the same
 * bucket.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitAPIPro.Collections
{
    /// <summary>
    /// 用于字典中使用一组参数组合作为key，比如Revit参数键值对，第一个为Revit Parameter，第二个为参数可能会相同
    /// </summary>
    internal sealed class PairKey<T1, T2>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T1 _first;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T2 _second;

        public T1 first => _first;
        public T2 secord => _second;

        public PairKey(T1 first, T2 second)
        {
            _first = first;
            _second = second;
        }

        public override bool Equals(object obj)
        {
            // The as cast makes null, or any other type (a ParameterKey holding the same values
            // included), compare unequal instead of throwing.
            var pair = obj as PairKey<T1, T2>;
            return pair != null &&
                EqualityComparer<T1>.Default.Equals(_first, pair._first) &&
                EqualityComparer<T2>.Default.Equals(_second, pair._second);
        }

        public override int GetHashCode()
        {
            var hashCode = -259086143;
            // Each step multiplies by the constant and adds one component's hash, wrapping on
            // overflow under unchecked arithmetic; a null component contributes zero through the
            // default comparer.
            hashCode = hashCode * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(_first);
            hashCode = hashCode * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(_second);
            return hashCode;
        }

        public override string ToString()
        {
            // Null components print as empty text, so a key of ("Width", 3) shows as Width += 3.
            return string.Format("{0} += {1}", _first?.ToString(), _second?.ToString());
        }
    }
}
