/*
 * Wraps a parameter value and its type as one dictionary key that matches another key only when
 * both the value and the type are equal, following the same pattern as the pair key with its own
 * hash seed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Revit.DB;


namespace RevitAPIPro.Parameters
{
    /// <summary>
    /// 用于字典参数集合中，值类型作为key，使用此类型，用于控制元素长度参数，和房间长度、面积、体积等参数
    /// </summary>
    internal sealed class ParameterKey<T, V>
    {
        /// <summary>
        /// 参数值
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T _value;

        /// <summary>
        /// 参数类型
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly V _type;

      

        /// <summary>
        /// 参数值
        /// </summary>
        public T value => _value;

        /// <summary>
        /// 参数类型名称
        /// </summary>
        public V type => _type;

        
        public ParameterKey(T value, V type)
        {
            _value = value;
            _type = type;
        }
        public override bool Equals(object obj)
        {
            // A null argument, or any object that is not this exact closed generic type, yields
            // false.
            var param = obj as ParameterKey<T, V>;
            return param != null &&
                EqualityComparer<T>.Default.Equals(_value, param._value) &&
                EqualityComparer<V>.Default.Equals(_type, param._type);
        }
        public override int GetHashCode()
        {
            var hashCode = -1057776539;
            // Multiply-and-add over both component hashes, so two keys equal under Equals always
            // produce the same hash; changing a reference-type component after the key is stored
            // would change its hash and lose the entry.
            hashCode = hashCode * -1521134295 + EqualityComparer<T>.Default.GetHashCode(_value);
            hashCode = hashCode * -1521134295 + EqualityComparer<V>.Default.GetHashCode(_type);
            return hashCode;
        }
        public override string ToString()
        {
            // Renders the value followed by the type in corner brackets, e.g. value 1200 with type
            // Length gives 1200 【Length】.
            return string.Format("{0} 【{1}】", _value?.ToString(), _type?.ToString());
        }
    }
}
