/*
 * Builds polygons from lines with NetTopologySuite's Polygonizer and computes a convex hull around
 * lines. TryPolygonize can first node the lines through LineMerger.MergeLines, then collects the
 * faces the lines enclose. MergeIntersectingPolygons then repeatedly replaces two touching or
 * overlapping polygons by their union whenever that union is a single polygon. The merged list is
 * returned sorted from largest to smallest area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Operation.Predicate;
using ZalreNor.TopologySuite;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Polygonize;

namespace PolygonOperations
{
    class ConvexPolygonizer
    {
        private Polygonizer polygonizer = new Polygonizer();

        internal bool TryPolygonize(List<LineString> lines, out List<Polygon> polygons, out List<Polygon> mergedPolygons, bool mergeLines = false)
        {
            polygons = new List<Polygon>();
            mergedPolygons = new List<Polygon>();

            try
            {
                // A new Polygonizer on each call keeps lines from an earlier call out of this
                // result.
                this.polygonizer = new Polygonizer();
                List<Geometry> lstGeos = new List<Geometry>();
                // The Polygonizer only forms faces from lines that meet at their end points, so
                // crossing lines that are not noded need mergeLines set.
                lines = mergeLines ? LineMerging.LineMerger.MergeLines(lines, false) : lines;
                foreach (var line in lines)
                {
                    lstGeos.Add(line);
                }
                this.polygonizer.Add(lstGeos);
                polygons = this.polygonizer.GetPolygons().Where(g => g != null && g is Polygon).Select(g => g as Polygon).ToList();
                mergedPolygons = this.MergeIntersectingPolygons(polygons);
                // Sorting by negative area puts the largest polygon first.
                mergedPolygons = mergedPolygons.OrderBy(g => -g.Area).ToList();
                return true;
            }
            catch (Exception ex)
            {
                // On any exception the method returns false with an empty polygon list.
                polygons = new List<Polygon>();
                return false;
            }
        }

        internal bool TryConvexHull(List<LineString> lines, out Polygon hull)
        {
            try
            {
                List<Geometry> lstGeos = new List<Geometry>();
                foreach (var item in lines)
                {
                    lstGeos.Add(item);
                }
                GeometryCollection gc = new GeometryCollection(lstGeos.ToArray());
                // ConvexHull gives a Point or LineString when all vertices coincide or lie on one
                // line; the cast then yields null and the method returns false. A null list throws
                // in the loop and is also reported as false.
                hull = gc.ConvexHull() as Polygon;
                return null != hull;
            }
            catch (Exception)
            {
                hull = null;
                return false;
            }
        }

        /// <summary>
        /// 去除面包线的情况
        /// </summary>
        /// <param name="pygons"></param>
        /// <returns></returns>
        private List<Polygon> MergeIntersectingPolygons(List<Polygon> pygons)
        {
            List<Polygon> lstFinal = new List<Polygon>();
            List<Polygon> lstTemp = new List<Polygon>();
            lstTemp.AddRange(pygons);
            Polygon pyonTemp = null;
            // lstFinal starts with all polygons and ends with each merged group replaced by its
            // union. lstTemp is the working list being scanned.
            lstFinal.AddRange(pygons);
            for (int i = 0; i < lstTemp.Count; i++)
            {
                pyonTemp = null;
                for (int j = i + 1; j < lstTemp.Count; j++)
                {
                    //首先判断是否相交
                    pyonTemp = UnionIfIntersecting(lstTemp[i], lstTemp[j]);
                    if (null != pyonTemp)
                    {
                        // Both inputs leave lstFinal. When one of them is an earlier union, this
                        // keeps only the newest union of its group.
                        this.RemoveIfContained(ref lstFinal, lstTemp[i]);
                        this.RemoveIfContained(ref lstFinal, lstTemp[j]);
                        // Removing index i shifts the second polygon down by one, hence j-- before
                        // removing it. i-- makes the next outer pass look again at index i, which
                        // now holds the following polygon. Example: [A, B, C] with A and C
                        // overlapping becomes [B, U], where U is their union, and the scan
                        // restarts at B.
                        lstTemp.RemoveAt(i);
                        j--;
                        lstTemp.RemoveAt(j);
                        i--;
                        j--;
                        // The union goes to the end of the list, so it is compared with the
                        // remaining polygons and can absorb further neighbours.
                        lstTemp.Add(pyonTemp);
                        lstFinal.Add(pyonTemp);
                        break;
                    }
                }
            }
            return lstFinal;
        }

        private void RemoveIfContained(ref List<Polygon> polygons, Polygon polygon)
        {
            if (polygons.Contains(polygon))
            {
                polygons.Remove(polygon);
            }
        }

        private Polygon UnionIfIntersecting(Polygon first, Polygon second)
        {
            IntersectionMatrix mat = null;
            // Only disjoint pairs are rejected. Polygons that share an edge, as neighbouring faces
            // from the Polygonizer do, are unioned too.
            if (!BaseRelateOperater.ComputeRelate(first, second, out mat) || mat.IsDisjoint())
            {
                return null;
            }
            //是关联的
            Geometry polygonNode = null;
            // Pairs whose union is not a single Polygon, such as two polygons touching at one
            // point, stay separate.
            if (!BaseBooleanOperater.ComputeOverlay(first, second, BooleanOperatorKindEnum.Union, out polygonNode) || null == polygonNode || ! (polygonNode is Polygon))
            {
                return null;
            }
            return polygonNode as Polygon;
        }

    }
}
