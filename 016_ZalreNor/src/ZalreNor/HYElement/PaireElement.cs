/*
 * Represents an unordered pair of reference-type values whose equality and hash code ignore order,
 * so (a, b) and (b, a) match as dictionary keys or set members.
 */
using System;
using System.Linq;

namespace ZalreNor.HYElement
{
    /// <summary>
    /// 元素类型：对偶元素（A-B等价于B-A），不能独立使用
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PaireElement<T> where T:class//! 只考虑Class类型
    {
        /// <summary>
        /// 左
        /// </summary>
        private T _LeftValue;

        /// <summary>
        /// 右
        /// </summary>
        private T _RightValue;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="inputLeftValue"></param>
        /// <param name="inputRightValue"></param>
        public PaireElement(T inputLeftValue, T inputRightValue)
        {
            LeftValue = inputLeftValue;
            RightValue = inputRightValue;
        }

        /// <summary>
        /// 获取左边元素
        /// </summary>
        public T LeftValue
        {
            get { return this._LeftValue; }
            private set {this._LeftValue=value; }
        }

        /// <summary>
        /// 获取右边元素
        /// </summary>
        public T RightValue
        {
            get { return this._RightValue; }
            private set { this._RightValue = value; }
        }

        /// <summary>
        /// 判定是否相同
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is PaireElement<T>)
            {
                PaireElement<T> res = obj as PaireElement<T>;
                // Under the class constraint, == compares references here, so two pairs are equal
                // only when they hold the same two objects in either order. Because && binds
                // tighter than ||, the second branch checks both swapped slots together.
                return (((res.LeftValue == this.LeftValue) && res.RightValue == (this.RightValue)) || (res.RightValue == (this.LeftValue)) && (res.LeftValue == this.RightValue));
            }
            return false;
        }

        /// <summary>
        /// 获取一个哈希值
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Min plus max is simply the sum of both hashes, which is the same in either order.
            // For example, hashes 5 and 9 give 14 for both (a, b) and (b, a). Both values must be
            // non-null here, or GetHashCode throws.
            return System.Math.Min(this.LeftValue.GetHashCode(), this.RightValue.GetHashCode()) + System.Math.Max(this.LeftValue.GetHashCode(), this.RightValue.GetHashCode());
        }
    }
}
