/*
 * Computes the DE-9IM intersection matrix of two NTS geometries through RelateOp.Relate.
 * Subclasses reach it through the protected method, and other code in the assembly through the
 * static one; null inputs and exceptions both give false with a null matrix.
 */
using System;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Relate;
using NetTopologySuite.Geometries;

namespace ZalreNor.TopologySuite
{
    /// <summary>
    /// 照顾Net提供的TopologySuite工具拓展类的基类
    /// </summary>
    public abstract class BaseRelateOperater
    {
        protected bool TryGetGeometryRelate(NetTopologySuite.Geometries.Geometry inputGeometryOne, NetTopologySuite.Geometries.Geometry inputGemetryTwo, out IntersectionMatrix relateResult)
        {
            return ComputeRelate(inputGeometryOne, inputGemetryTwo, out relateResult);
        }

        internal static bool ComputeRelate(NetTopologySuite.Geometries.Geometry inputGeometryOne, NetTopologySuite.Geometries.Geometry inputGeometryTwo, out IntersectionMatrix relateResult)
        {
            relateResult = null;
            // A null on either side fails before RelateOp is called.
            if (inputGeometryOne == null || inputGeometryTwo == null)
                return false;
            try
            {
                relateResult = RelateOp.Relate(inputGeometryOne, inputGeometryTwo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
