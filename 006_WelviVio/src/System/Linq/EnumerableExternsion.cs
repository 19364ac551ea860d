/*
 * Null-tolerant LINQ helpers: emptiness tests that treat null as empty, ForEach overloads that run
 * an action or a projection, and thin wrappers over First, Except and Any.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Linq
{
    /// <summary>
    /// Linq扩展
    /// </summary>
    public static class EnumerableExternsion
    {
        /// <summary>
        /// 判断一个集合是否为空
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>
        /// 判断一个集合是否不为空
        /// </summary>
        public static bool IsValid<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }
       

        /// <summary>
        /// 遍历集合，没有返回。
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            // A null or empty source, or a null action, is silently ignored; otherwise the whole
            // source is first copied to a list, so it is fully enumerated before the action runs
            // once per item.
            if (source.IsEmpty() || action == null)
                return;

            source.ToList().ForEach(action);
        }

        /// <summary>
        /// 遍历集合，有返回
        /// </summary>
        public static IEnumerable<TResult> ForEach<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> func)
        {
            // Returns null rather than an empty sequence for a null or empty source; otherwise the
            // projection is lazy and runs only when the result is enumerated.
            if (source.IsEmpty())
                return null;

            return source.Select(func);
        }
        /// <summary>
        /// 返回第一个元素，集合为空时返回null
        /// </summary>
        public static T FirstOrNull<T>(this IEnumerable<T> source) where T : class
        {
            return source.DefaultIfEmpty<T>(null).FirstOrDefault();
        }
        /// <summary>
        /// 差集
        /// </summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> source, params T[] elements)
        {
            // Enumerable.Except also drops duplicates, so {1, 1, 2}.Except(2) yields just 1.
            return source.Except(elements.AsEnumerable<T>());
        }

        /// <summary>
        /// 判断集合中包含指定的条件
        /// </summary>
        public static bool Contains<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> matchFun)
        {
            return source.Any<TSource>(matchFun);
        }


    }
}
