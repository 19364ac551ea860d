/*
 * Converts a HYPolygon into an NTS Polygon through the shared GeometryConverter instance and
 * returns either its centroid or an interior point as a new HYPointXYZ. Each public method
 * converts first and then passes the NTS polygon to a private helper. That helper wraps the NTS
 * call and turns any exception into false, so callers only ever see a bool and a null output on
 * failure. The X, Y and Z of the NTS coordinate go straight into the HYPointXYZ constructor,
 * together with the arguments true and 3.
 */
using System;
using NetTopologySuite.Geometries;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using GeometryBuilding;

namespace Computation
{
    /// <summary>
    /// 计算面对象的质心与内部点
    /// </summary>
    internal static class GeometryConversions
    {
        private static bool TryGetCentroidCoordinate(NetTopologySuite.Geometries.Geometry inputGeometry, out Coordinate centroid)
        {
            // Set before the try so the out value is null on every failing path, including an
            // exception thrown while Centroid is constructed or evaluated.
            centroid = null;
            try
            {
                Centroid calculator = new Centroid(inputGeometry);
                centroid = calculator.GetCentroid();
                // A null centroid is reported as failure rather than as success with a null point.
                return centroid != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static bool TryGetPolygonCentroid(ZalreNor.Geometry.HYPolygon inputPolygon, out ZalreNor.Geometry.HYPointXYZ centroidPoint)
        {
            centroidPoint = null;
            Polygon polygon = null;
            // A failed conversion returns false here with centroidPoint still null, and no
            // centroid is attempted.
            if (!GeometryConverter.GetInstance().TryConvertPolygon(inputPolygon, out polygon, true))
                return false;
            Coordinate coordinate = null;
            if (!TryGetCentroidCoordinate(polygon, out coordinate))
                return false;
            centroidPoint = new ZalreNor.Geometry.HYPointXYZ(coordinate.X, coordinate.Y, coordinate.Z, true, 3);
            return true;
        }

        private static bool TryGetInteriorCoordinate(NetTopologySuite.Geometries.Geometry inputGeometry, out Coordinate interiorCoordinate)
        {
            interiorCoordinate = null;
            try
            {
                Point interiorPoint = inputGeometry.InteriorPoint;
                // A null InteriorPoint matches neither type test and falls to the else branch, so
                // it yields false instead of a null coordinate.
                if (interiorPoint is Point)
                {
                    interiorCoordinate = interiorPoint.Coordinate;
                }
                else if (interiorPoint is MultiPoint)
                {
                    interiorCoordinate = interiorPoint.Coordinates[0];
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static bool TryGetPolygonInteriorPoint(ZalreNor.Geometry.HYPolygon inputPolygon, out ZalreNor.Geometry.HYPointXYZ interiorPoint, int precision = 3)
        {
            interiorPoint = null;
            Polygon polygon = null;
            if (!GeometryConverter.GetInstance().TryConvertPolygon(inputPolygon, out polygon, true))
                return false;
            Coordinate coordinate = null;
            if (!TryGetInteriorCoordinate(polygon, out coordinate))
                return false;
            interiorPoint = new ZalreNor.Geometry.HYPointXYZ(coordinate.X, coordinate.Y, coordinate.Z, true, 3);
            return true;
        }
    }
}
