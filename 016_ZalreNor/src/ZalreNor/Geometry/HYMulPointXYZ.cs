/*
 * Holds an ordered list of 3D points that can be grown one point at a time, read at either end and
 * enumerated with foreach. The constructor always creates the backing list, so LstPoints is
 * non-null for every instance built through it. The list is exposed directly, so callers can
 * change it in place.
 */
using ZalreNor.HYElement;
using System.Collections;
using System.Collections.Generic;

namespace ZalreNor.Geometry
{
    /// <summary>
    /// 基础几何定义：三维点集合
    /// </summary>
    public class HYMulPointXYZ : HYCoreElement, IEnumerable<HYPointXYZ>
    {
        /// <summary>
        /// 点集合
        /// </summary>
        List<HYPointXYZ> _LstPoints;

        /// <summary>
        /// 集合的大小Size
        /// </summary>
        public int Size => this._LstPoints != null ? this._LstPoints.Count : 0;

        /// <summary>
        /// 基础构造
        /// </summary>
        /// <param name="lstInputPoints">点集合，可以为null</param>
        public HYMulPointXYZ(List<HYPointXYZ> lstInputPoints)
        {
            // A fresh list is created and the input's items are copied into it, so later changes
            // to the caller's list do not reach this one. The point objects themselves are shared,
            // not copied.
            this._LstPoints = new List<HYPointXYZ>();
            if (lstInputPoints != null)
            {
                this.LstPoints.AddRange(lstInputPoints);
            }
        }

        /// <summary>
        /// 获取点集合
        /// </summary>
        public List<HYPointXYZ> LstPoints
        {
            get { return this._LstPoints; }
            private set { this._LstPoints = value; }
        }

        /// <summary>
        /// 增加一个点
        /// </summary>
        /// <param name="inputPoint"></param>
        public void Append(HYPointXYZ inputPoint)
        {
            // Null points are dropped silently, so points added through Append are never null.
            if (inputPoint != null)
            {
                this.LstPoints.Add(inputPoint);
            }
        }

        /// <summary>
        /// 尝试获取线段的端点
        /// </summary>
        /// <param name="inputEndPointIndex">0：起点；1：终点</param>
        /// <param name="findPoint">找到的点：注意是对象地址</param>
        public bool TryGetEndPoint(int inputEndPointIndex, out HYPointXYZ findPoint)
        {
            findPoint = null;
            // Any index other than 0 or 1, or an empty list, gives false with findPoint left null.
            // With a single point, both 0 and 1 return that same object.
            if ((inputEndPointIndex != 0 && 1 != inputEndPointIndex) || this.LstPoints.Count == 0)
            {
                return false;
            }

            if (inputEndPointIndex == 0)
            {
                findPoint = this.LstPoints[0];
            }
            else
            {
                findPoint = this.LstPoints[this.LstPoints.Count - 1];
            }
            return true;
        }

        #region IEnumerable 

        public IEnumerator<HYPointXYZ> GetEnumerator()
        {
            return this.LstPoints.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.LstPoints.GetEnumerator();
        }



        #endregion
    }
}
