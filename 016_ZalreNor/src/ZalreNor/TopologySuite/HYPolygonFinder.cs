/*
 * Finds the closed polygons formed by a set of polylines, and separately the convex hull of those
 * polylines, using ConvexPolygonizer on NTS LineStrings. Both public methods convert each
 * HYMulPointXYZ with the shared GeometryConverter and then run the polygonizer. They then turn the
 * NTS polygons back into HYPolygon through TryConvertPolygons. The polygonizer field is created
 * fresh at the start of each call, so an instance holds only the state of its latest call.
 */
using System;
using System.Collections.Generic;


using NetTopologySuite.Geometries;
using PolygonOperations;
using ZalreNor.Geometry;
using GeometryBuilding;
using GeometryConversion;

namespace ZalreNor.TopologySuite
{
    /// <summary>
    /// 从线对象中拓扑查找面对象
    /// （这里使是Net拓扑工具中提供的一个功能）
    /// </summary>
    public class HYPolygonFinder
    {
        ConvexPolygonizer polygonizer;

        /// <summary>
        /// 从输入的线段中寻找面对象
        ///  另外会获得输入数据中不能搜索到的部分，以面对象的形式返回
        ///  （本函数没有进行去重）
        /// </summary>
        /// <param name="lstInputCurves"></param>
        /// <param name="lstFindedPolygons"></param>
        /// <param name="lstCreatedPolygons"></param>
        /// <param name="ifSplitInput">是否先对线段进行相交拆分，然后再搜寻拓扑情况,如果是的话性能稍慢，如果阈值很低则会造成死循环；不拆分则处可能有重复点无法查找较为高效</param>
        /// <returns></returns>
        public bool TryGetPolygons(List<ZalreNor.Geometry.HYMulPointXYZ> lstInputCurves, out List<ZalreNor.Geometry.HYPolygon> lstFindedPolygons, out List<ZalreNor.Geometry.HYPolygon> lstCreatedPolygons, bool ifSplitInput = false)
        {
            // Both output lists exist even when the method returns false, so callers can iterate
            // them without a null check.
            lstFindedPolygons = new List<ZalreNor.Geometry.HYPolygon>();
            lstCreatedPolygons = new List<ZalreNor.Geometry.HYPolygon>();
            if (lstInputCurves == null)
                return false;
            polygonizer = new ConvexPolygonizer();
            List<LineString> curListCurves = new List<LineString>();
            LineString tmpLine = null;
            GeometryConverter converter = GeometryConverter.GetInstance();
            foreach (HYMulPointXYZ tmpLineItem in lstInputCurves)
            {
                // A curve that fails to convert, or converts to null, is skipped here, whereas
                // TryGetConvexHullPolygon fails on the first conversion that fails.
                if (!converter.TryToLineString(tmpLineItem, out tmpLine, false))
                    continue;
                if (null == tmpLine)
                    continue;
                curListCurves.Add(tmpLine);
            }
            List<Polygon> lstPolygons, lstResPolygons;
            // The two lists returned by the polygonizer fill lstFindedPolygons and
            // lstCreatedPolygons in that order, and ifSplitInput is passed through unchanged.
            if (!polygonizer.TryPolygonize(curListCurves, out lstPolygons, out lstResPolygons, ifSplitInput))
                return false;

            polygonizer = null;
            // If this conversion fails, the found list may be partly filled and the created list
            // stays empty.
            if (!TryConvertPolygons(lstPolygons, ref lstFindedPolygons))
                return false;
            if (!TryConvertPolygons(lstResPolygons, ref lstCreatedPolygons))
                return false;

            return true;
        }
        public bool TryGetConvexHullPolygon(List<ZalreNor.Geometry.HYMulPointXYZ> lstInputCurves, out ZalreNor.Geometry.HYPolygon findPolygon)
        {

            findPolygon = null;
            if (lstInputCurves == null)
                return false;

            polygonizer = new ConvexPolygonizer();
            List<LineString> curListCurves = new List<LineString>();
            LineString tmpLine = null;
            GeometryConverter converter = GeometryConverter.GetInstance();
            foreach (HYMulPointXYZ tmpLineItem in lstInputCurves)
            {
                if (!converter.TryToLineString(tmpLineItem, out tmpLine, false))
                    return false;
                if (null != tmpLine)
                    curListCurves.Add(tmpLine);
            }
            Polygon convexHullPolygon;
            if (!polygonizer.TryConvexHull(curListCurves, out convexHullPolygon))
                return false;
            List<ZalreNor.Geometry.HYPolygon> results = new List<Geometry.HYPolygon>();
            List<Polygon> polyggonss = new List<Polygon>() { convexHullPolygon };
            // A count below 1 happens when ShapeConverter succeeds but yields null for the hull,
            // which TryConvertPolygons skips.
            if (!TryConvertPolygons(polyggonss, ref results) || results.Count < 1)
                return false;
            findPolygon = results[0];
            return true;
        }

        /// <summary>
        /// Appends to outPutList rather than replacing it, and creates the list only when it is
        /// null. It stops at the first polygon ShapeConverter rejects, keeping what was already
        /// added, and skips null conversions without failing. An empty input list leaves the output
        /// unchanged and returns true.
        /// </summary>
        private bool TryConvertPolygons(List<Polygon> inputList, ref List<ZalreNor.Geometry.HYPolygon> outPutList)
        {
            ZalreNor.Geometry.HYPolygon tmpPolygon = null;
            if (outPutList == null)
                outPutList = new List<Geometry.HYPolygon>();
            foreach (Polygon pp in inputList)
            {
                //创建Shape对象
                if (!ShapeConverter.TryToShapePolygon(pp, out tmpPolygon))
                    return false;
                if (tmpPolygon != null)
                    outPutList.Add(tmpPolygon);
            }
            return true;
        }
    }
}
