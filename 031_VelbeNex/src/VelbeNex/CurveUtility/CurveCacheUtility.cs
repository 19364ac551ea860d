/*
 * Memoizes curve end points in a static least-recently-used cache that holds up to 500 curves,
 * each entry a map from end index to point. GetEndPoint_Cache is an extension method on Curve that
 * fills this map lazily, one index at a time.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZalreNor.Algorithm.LRUCache;

namespace VelbeNex.CurveUtility
{
    /// <summary>
    /// 写入线相关缓存并且处理数据
    /// </summary>
    public static class CurveCacheUtility
    {
        /// <summary>
        /// LRU缓存线程管理器 默认最大500
        /// </summary>
        private static int _maxSize = 500;

        /// <summary>
        /// LRU缓存线程管理器
        /// </summary>
        private static LRUCacheManger<Curve, Dictionary<int, XYZ>> _cache = new LRUCacheManger<Curve, Dictionary<int, XYZ>>(_maxSize);

        #region 外部插件访问接口 缓存

        /// <summary>
        /// 缓存取得点
        /// </summary>
        public static XYZ GetEndPoint_Cache(this Curve inputCurve, int index)
        {
            XYZ result = null;

            Dictionary<int, XYZ> endPointDict = null;
            if (!_cache.TryGet(inputCurve, out endPointDict))
            {
                endPointDict = new Dictionary<int, XYZ>();
                // The empty map is stored before it is filled, so the points added below land in
                // the cached entry by reference.
                _cache.Set(inputCurve, endPointDict);
            }

            if (!endPointDict.TryGetValue(index, out result))
            {
                // The index goes straight to Curve.GetEndPoint, where 0 is the start and 1 the
                // end.
                result = inputCurve.GetEndPoint(index);
                endPointDict.Add(index, result);
            }
            return result;
        }

   #endregion
    }
}
