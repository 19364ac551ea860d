/*
 * Converts NetTopologySuite lines, polygons and multipolygons into the HYMulPointXYZ and HYPolygon
 * types, the opposite direction to GeometryConverter. TryToMultiPoint turns each coordinate into
 * an HYPointXYZ. TryToShapePolygon applies it to the shell and to each hole, and TryToPolygonList
 * applies that to each polygon of a multipolygon. A failure at any level makes the calling level
 * fail too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalreNor.Geometry;
using NetTopologySuite.Geometries;

namespace GeometryConversion
{
    static class ShapeConverter
    {

        internal static bool TryToMultiPoint(LineString lineString, out HYMulPointXYZ points)
        {
            points = null;
            // Only a null line is rejected; an empty line gives an empty point list.
            if (null == lineString as Geometry)
            {
                return false;
            }

            List<HYPointXYZ> lstCoord = new List<HYPointXYZ>();
            foreach (var coord in lineString.Coordinates)
            {
                // X, Y and Z are taken as the coordinate holds them. The closing point of a ring
                // is kept, so a ring of four coordinates yields four points.
                lstCoord.Add(new HYPointXYZ(coord.X, coord.Y, coord.Z, true, 3));
            }
            points = new HYMulPointXYZ(lstCoord);

            return null != points;
        }

        internal static bool TryToShapePolygon(Polygon polygon, out HYPolygon shape)
        {
            shape = null;

            if (null == polygon as Geometry)
            {
                return false;
            }


            HYMulPointXYZ shellPoint = null;

            if(! ShapeConverter.TryToMultiPoint(polygon.Shell as LineString,out shellPoint))
            {
                return false;
            }


            //判断是否有内环
            List<HYMulPointXYZ> lstHolePoint = null;
            // A polygon without holes leaves lstHolePoint null, which
            // GeometryConverter.TryToPolygon reads as no holes. Because the shell points are
            // already closed, converting back works even with close left false.
            if (polygon.Holes.Count() > 0)
            {
                lstHolePoint = new List<HYMulPointXYZ>();
                HYMulPointXYZ holePointTemp = null;

                foreach (var hole in polygon.Holes)
                {
                    if (!ShapeConverter.TryToMultiPoint(hole as LineString, out holePointTemp))
                    {
                        return false;
                    }
                    lstHolePoint.Add(holePointTemp);
                }
            }

            shape = new HYPolygon(shellPoint, lstHolePoint);

            return null != shape;
        }

internal static bool TryToPolygonList(MultiPolygon multiPolygon, out List<HYPolygon> shapes)
        {
            shapes = null;
            if (null == multiPolygon as Geometry)
            {
                return false;
            }
            // An empty multipolygon returns true with an empty list.
            shapes = new List<HYPolygon>();
            HYPolygon polygonTemp = null;
            for (int pSet = 0; pSet < multiPolygon.NumGeometries; pSet++)
            {
                // Members that are not polygons are skipped. If one polygon fails to convert, the
                // method returns false, and shapes still holds the polygons added before it.
                if (multiPolygon.GetGeometryN(pSet) is Polygon)
                {
                    if (ShapeConverter.TryToShapePolygon(multiPolygon.GetGeometryN(pSet) as Polygon, out polygonTemp))
                    {
                        shapes.Add(polygonTemp);
                    }
                    else
                    {
                        return false;
                    }

                }
            }
            return null != shapes;
        }

    }
}
