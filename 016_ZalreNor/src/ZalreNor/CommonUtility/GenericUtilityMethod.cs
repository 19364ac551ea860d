/*
 * Removes duplicate values from a list in place, keeping the first occurrence of each value in its
 * original order, and returns the new count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalreNor.CommonUtility
{
    /// <summary>
    /// 泛型工具方法
    /// </summary>
    public static class GenericUtilityMethod
    {
        /// <summary>
        /// 利用 Contains 压缩 List<T>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arElements"></param>
        /// <returns></returns>
        public static int CompressArrayByContains<T>(List<T> arElements)
        {
            List<T> arTempValues = new List<T>();
            foreach (T value in arElements)
            {
                // Contains uses T's default equality and scans all kept values, so the whole pass
                // is quadratic in the list length.
                if (!arTempValues.Contains(value))
                    arTempValues.Add(value);
            }

            arElements.Clear();

            foreach (T value in arTempValues)
                arElements.Add(value);

            return arElements.Count;
        }
    }
}
