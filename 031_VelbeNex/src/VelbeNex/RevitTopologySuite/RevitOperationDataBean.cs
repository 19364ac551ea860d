/*
 * Abstract base for planar shape data. It holds an outline as a list of Revit curves and the
 * elevation the shape lies at, and only subclasses can set either. IsSingleLevel checks whether a
 * set of curves lies at one height.
 */
namespace VelbeNex.RevitTopologySuite
{
    using Autodesk.Revit.DB;
    using ZalreNor.Math;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 两个面集合的操作的数据Bena
    /// </summary>
    public abstract class RevitOperationDataBean
    {
        /// <summary>
        /// 返类型的数据
        /// </summary>
        List<Curve> _lstRevitCurve = null;

        /// <summary>
        /// 仅仅在单项面操作时使用
        /// </summary>
        double _nowZ;

        /// <summary>
        /// 返回轮廓曲线
        /// </summary>
        public List<Curve> LstRevitCurve
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _lstRevitCurve; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set { _lstRevitCurve = value; }
        }

        /// <summary>
        /// 当前面的相对标高值
        /// </summary>
        public double NowZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _nowZ; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set { _nowZ = value; }
        }

        /// <summary>
        /// 方法：一个曲线线集合是否是单项的
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSingleLevel(List<Curve> curves, out double z)
        {
            // Fails on null or empty input or on any unbound curve. Only curve endpoints are
            // compared, so an arc's interior height plays no part. z receives the lowest endpoint
            // Z even when the result is false. The result is true when the lowest and highest Z
            // are equal within 0.0001.
            z = 0;

            if (curves == null || curves.Count == 0)
            {
                return false;
            }

            var allCurvesPoints = new List<XYZ>();

            foreach (var item in curves)
            {
                if (!item.IsBound)
                {
                    return false;
                }

                allCurvesPoints.Add(item.GetEndPoint(0));
                allCurvesPoints.Add(item.GetEndPoint(1));
            }

            if (allCurvesPoints.Count == 0 || 1 == allCurvesPoints.Count)
            {
                return false;
            }

            allCurvesPoints = allCurvesPoints.OrderBy(a => a.Z).ToList();

            z = allCurvesPoints[0].Z;

            return MathUtility.IsEqual(allCurvesPoints[0].Z, allCurvesPoints[allCurvesPoints.Count - 1].Z, 0.0001);
        }

        /// <summary>
        /// 构造
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected RevitOperationDataBean()
        {
            // Starts with an empty curve list, so LstRevitCurve is not null unless a subclass sets
            // it that way.
            _lstRevitCurve = new List<Curve>();
        }
    }
}
