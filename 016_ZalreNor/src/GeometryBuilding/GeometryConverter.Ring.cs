/*
 * Builds a NetTopologySuite LinearRing through the converter's geometryFactory, turning a thrown
 * exception or a null result into false.
 */
using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace GeometryBuilding
{
    /// <summary>
    /// 构建LinearRing
    /// </summary>
    partial class GeometryConverter
    {
        /// <summary>
        /// 首尾相同的坐标序列转换成环；少于4个点等无效序列返回false
        /// </summary>
        /// <param name="lstCoords"></param>
        /// <param name="linearRing"></param>
        /// <returns>bool值表明转换成功与否</returns>
        private bool TryCreateLinearRing(List<Coordinate> lstCoords, out LinearRing linearRing)
        {
            // Assigned first so that the out value is null on every failing path.
            linearRing = null;
            try
            {
                linearRing = this.geometryFactory.CreateLinearRing(lstCoords.ToArray());
                return null != linearRing;
            }
            catch (Exception)
            {
                // Invalid input, such as an open sequence or a null list, ends here.
                return false;
            }
        }
    }
}
