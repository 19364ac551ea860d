/*
 * Wraps a shell point set and optional hole point sets as a polygon, and passes itself to other
 * geometry helpers for area, centroid and interior-point lookups. Area is computed lazily by
 * converting the polygon to a NetTopologySuite polygon, and the result is cached in a nullable
 * field.
 */
using NetTopologySuite.Geometries;
using ZalreNor.Math;
using NetTopologySuite.Operation.Union;
using System.Collections.Generic;

namespace ZalreNor.Geometry
{
    /// <summary>
    /// 基础几何定义：多边形
    /// </summary>
    public class HYPolygon
    {
        /// <summary>
        /// 多边形数据：壳
        /// </summary>
        private HYMulPointXYZ _ShellPoints;

        /// <summary>
        /// 多边形数据：孔洞
        /// </summary>
        private List<HYMulPointXYZ> _lstHolPoints;

        /// <summary>
        /// 缓存用的面积
        /// </summary>
        private double? _Area;

        /// <summary>
        /// 壳点（逆时针顺序）
        /// </summary>
        public HYMulPointXYZ ShellPoints
        {
            get { return this._ShellPoints; }
            private set { this._ShellPoints = value; }
        }

        /// <summary>
        /// 孔洞点 （顺时针顺序）
        /// </summary>
        public List<HYMulPointXYZ> LstHolPoints
        {
            get { return this._lstHolPoints; }
            private set { this._lstHolPoints = value; }
        }

        /// <summary>
        /// 多边形区域面积
        /// </summary>
        public double? Area
        {
            get {
                // The conversion runs only while no area is cached. Once a value is stored, later
                // reads return it without converting again.
                if (!this._Area.HasValue)
                {
                    var geometryFactory = GeometryBuilding.GeometryConverter.GetInstance();
                    NetTopologySuite.Geometries.Polygon resPolygon = null;
                    try
                    {
                        // If the conversion throws, or leaves resPolygon null so that reading Area
                        // throws, the exception is swallowed. _Area then stays null, so the
                        // property returns null and the next read tries again.
                        geometryFactory.TryConvertPolygon(this, out resPolygon, false);
                        this._Area = resPolygon.Area;
                    }
                    catch (System.Exception)
                    {
                    }
                }
                return this._Area;
            }           
        }

        /// <summary>
        /// 基本构造
        /// </summary>
        /// <param name="inputShell">壳多边形数据：有2个以上的元素</param>
        /// <param name="inputHoles">孔洞多边形数据：壳子的子集</param>
        public HYPolygon(HYMulPointXYZ inputShell, List<HYMulPointXYZ> inputHoles = null)
        {
            // The shell object is stored as given, not copied, so points later appended to it are
            // part of this polygon.
            this.ShellPoints = inputShell;
            // Without holes, _lstHolPoints stays null rather than empty, so callers must
            // null-check LstHolPoints before using it.
            if (inputHoles != null)
            {
                this._lstHolPoints = new List<HYMulPointXYZ>();
                this._lstHolPoints.AddRange(inputHoles);
            }
        }

        /// <summary>
        /// 获取本平面的中心坐标点
        /// </summary>
        /// <param name="centerPoint">输出的结果点</param>
        /// <returns></returns>
        public bool TryGetCenterPoint(out HYPointXYZ centerPoint)
        {
            centerPoint = null;
            return Computation.GeometryConversions.TryGetPolygonCentroid(this, out centerPoint);
        }

        /// <summary>
        /// 获取本平面的一个内部坐标点
        /// </summary>
        /// <param name="innerPoint">输出的结果点</param>
        /// <returns></returns>
        public bool TryGetOneInnerPoint(out HYPointXYZ innerPoint)
        {
            innerPoint = null;
            // A try count of three is passed to the interior-point helper.
            int nTryCount = 3;
            return Computation.GeometryConversions.TryGetPolygonInteriorPoint(this, out innerPoint, nTryCount);
        }


    }
}
