/*
 * Builds NetTopologySuite geometries from the HYMulPointXYZ point lists and HYPolygon shapes,
 * using one shared factory with a floating precision model. TryConvertPolygon hands the shell and
 * holes to TryToPolygon, which turns each one into a line through TryToLineString. That method
 * copies X and Y into coordinates and optionally closes the sequence. CreateGeometry then makes a
 * ring when the first and last points match and an open line otherwise. The Try methods signal
 * failure with false and leave their out value null.
 */
using System;
using System.Collections.Generic;
using NetTopologySuite;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using ZalreNor.Geometry;
using NetTopologySuite.IO;


namespace GeometryBuilding
{
    /// <summary>
    /// 构建LineString
    /// </summary>
    partial class GeometryConverter
    {
        /// <summary>
        /// Shared by every conversion, so all output geometries carry the same floating precision
        /// model.
        /// </summary>
        private GeometryFactory geometryFactory = null;

        private static GeometryConverter instance;

        /// <summary>
        /// 构造
        /// </summary>
        private GeometryConverter()
        {
            this.geometryFactory = new GeometryFactory(new PrecisionModel(PrecisionModels.Floating));
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns>Builder</returns>
        internal static GeometryConverter GetInstance()
        {
            // Created on the first request and reused afterwards, so every caller shares one
            // factory.
            if (instance == null)
            {
                instance = new GeometryConverter();
            }
            return instance;
        }

        /// <summary>
        /// 将线转换成线段的集合
        /// </summary>
        /// <param name="polyLine"></param>
        /// <returns></returns>
        internal List<LineSegment> ToSegments(NetTopologySuite.Geometries.LineString polyLine)
        {
            List<LineSegment> lstLineSegments = new List<LineSegment>();
            // A line with n coordinates yields n - 1 segments, each joining neighbouring points;
            // with fewer than two coordinates the list stays empty. Example: coordinates A, B, C
            // give segments AB and BC.
            for (int i = 1; i < polyLine.Coordinates.Length; i++)
            {
                lstLineSegments.Add(new LineSegment(polyLine.Coordinates[i - 1], polyLine.Coordinates[i]));
            }
            return lstLineSegments;
        }

        /// <summary>
        /// 构建Geometry容器
        /// </summary>
        /// <param name="lstGeometries"></param>
        /// <returns></returns>
        internal Geometry CombineGeometries(List<Geometry> lstGeometries)
        {
            // BuildGeometry returns the narrowest type that holds the list, for example a
            // MultiLineString when all items are lines, or a GeometryCollection for mixed types.
            return this.geometryFactory.BuildGeometry(lstGeometries);
        }

        /// <summary>
        /// 构建LineString
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        internal bool TryToLineString(HYMulPointXYZ points, out LineString lineString, bool close = false)
        {
            lineString = null;
            // A closed line needs at least three input points, so that after closing a ring has
            // four coordinates. Without close, the length check is left to CreateGeometry.
            if (points == null || (close && points.Size < 3))
            {
                return false;
            }

            List<Coordinate> lstCoord = new List<Coordinate>();
            foreach (HYPointXYZ point in points)
            {
                // One null point rejects the whole list; it is not skipped.
                if (point == null)
                {
                    return false;
                }
                // Only X and Y are copied, so Z is dropped and the output is 2D.
                lstCoord.Add(CreateCoordinate(point.X, point.Y));
            }

            // The first coordinate is appended only when the ends differ in X and Y, so an already
            // closed list is not doubled. Example: A, B, C becomes A, B, C, A, which
            // CreateGeometry then builds as a ring.
            if (close && !lstCoord[0].Equals2D(lstCoord[lstCoord.Count - 1]))
            {
                lstCoord.Add(lstCoord[0]);
            }

            if (CreateGeometry(lstCoord, out lineString))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 构造面
        /// </summary>
        /// <param name="shellPoints"></param>
        /// <returns></returns>
        internal bool TryToPolygon(HYMulPointXYZ shellPoints, out Polygon polygon, bool close = false, List<HYMulPointXYZ> holePoints = null)
        {
            polygon = null;
            LineString shell = null;
            List<LinearRing> holes = null;

            // The shell must come back as a LinearRing, which happens only when its first and last
            // points coincide, either in the input or through close.
            if (!this.TryToLineString(shellPoints, out shell, close) || !(shell is LinearRing))
            {
                return false;
            }

            // With no hole list, holes stays null and TryCreatePolygon builds a polygon without
            // holes.
            if (holePoints != null)
            {
                holes = new List<LinearRing>();
                LineString temp = null;
                foreach (var item in holePoints)
                {
                    // A single hole that fails or is not closed fails the whole polygon.
                    if (!this.TryToLineString(item, out temp, close) || !(temp is LinearRing))
                    {
                        return false;
                    }
                    holes.Add(temp as LinearRing);
                }
            }

            if (this.TryCreatePolygon(shell as LinearRing, out polygon, holes))
            {
                return true;
            }

            return false;
        }

        internal bool TryConvertPolygon(HYPolygon shape, out Polygon polygon, bool close = false)
        {
            polygon = null;
            if (shape == null)
            {
                return false;
            }

            // A null shape fails. The shape's hole list is passed straight through, so a null
            // LstHolPoints means no holes.
            return TryToPolygon(shape.ShellPoints, out polygon, close, shape.LstHolPoints);
        }

        /// <summary>
        /// 构造一个坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private Coordinate CreateCoordinate(double x, double y)
        {
            return new Coordinate(x, y);
        }

        /// <summary>
        /// 通过坐标序列生成对应的几何图形
        /// </summary>
        /// <param name="lstCoords"></param>
        /// <param name="linestring"></param>
        /// <returns></returns>
        private bool CreateGeometry(List<Coordinate> lstCoords, out LineString linestring)
        {
            linestring = null;
            // Fewer than two coordinates cannot form any line.
            if (lstCoords == null || lstCoords.Count < 2)
            {
                return false;
            }

            //如果坐标序列的首尾点相同则可能是面要素
            if (lstCoords[0].Equals2D(lstCoords[lstCoords.Count - 1]))
            {
                LinearRing linearring = null;
                // Success is judged by whether the out ring is non-null.
                this.TryCreateLinearRing(lstCoords, out linearring);
                linestring = linearring;
                return null != linestring;
            }
            //不是面要素 则强制类型转换成线要素
            return this.TryCreateLineString(lstCoords, out linestring);

        }

        /// <summary>
        /// 坐标序列转换成线要素
        /// </summary>
        /// <param name="lstCoords"></param>
        /// <param name="lineString"></param>
        /// <returns>bool值表明转换成功与否</returns>
        private bool TryCreateLineString(List<Coordinate> lstCoords, out LineString lineString)
        {
            lineString = null;
            try
            {
                // Any exception from the factory is caught and reported as false with a null line.
                lineString = this.geometryFactory.CreateLineString(lstCoords.ToArray()) as LineString;
                return null != lineString;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 构造面
        /// </summary>
        /// <param name="shell"></param>
        /// <param name="polygon"></param>
        /// <param name="holes"></param>
        /// <returns></returns>
        private bool TryCreatePolygon(LinearRing shell, out Polygon polygon, List<LinearRing> holes = null)
        {
            polygon = null;
            try
            {
                // A null hole list uses the shell-only overload. An empty list also gives a
                // polygon without holes.
                if (holes == null)
                {
                    polygon = this.geometryFactory.CreatePolygon(shell) as Polygon;
                }
                else
                {
                    polygon = this.geometryFactory.CreatePolygon(shell, holes.ToArray()) as Polygon;
                }
                return null != polygon;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
