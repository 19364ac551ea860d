/*
 * Shared base for boolean overlay operations on NTS geometries. Both the protected instance method
 * and the internal static method end in OverlayOp.Overlay, and null inputs and any thrown
 * exception are reported as false with a null result.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Overlay;
using System;
using NetTopologySuite.Geometries;
using System.Windows;

namespace ZalreNor.TopologySuite
{
    /// <summary>
    /// 照顾Net提供的TopologySuite工具拓展类的基类
    /// </summary>
    public abstract class BaseBooleanOperater
    {
        protected bool TryGetOperateResult(NetTopologySuite.Geometries.Geometry inputGeometryOne, NetTopologySuite.Geometries.Geometry inputGemetryTwo, BooleanOperatorKindEnum useKind, out NetTopologySuite.Geometries.Geometry results)
        {
            return ComputeOverlay(inputGeometryOne, inputGemetryTwo, useKind, out results);
        }

        internal static bool ComputeOverlay(NetTopologySuite.Geometries.Geometry inputGeometryOne, NetTopologySuite.Geometries.Geometry inputGeometryTwo, BooleanOperatorKindEnum useKind, out NetTopologySuite.Geometries.Geometry results)
        {
            results = null;
            if (inputGeometryOne == null || inputGeometryTwo == null)
                return false;
            try
            {
                new OverlayOp(inputGeometryOne, inputGeometryTwo);
                // The enum kind is shifted by one to get the NTS SpatialFunction, so a kind with
                // numeric value 0 becomes SpatialFunction 1, which NTS defines as Intersection;
                // the enum order has to stay aligned with SpatialFunction.
                SpatialFunction spatialFunction = (SpatialFunction)((int)useKind + 1);
                results = OverlayOp.Overlay(inputGeometryOne, inputGeometryTwo, spatialFunction);
                if (results == null)
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
