/*
 * Builds a column's plan outline as a list of EdgeInfo edges. The column's family symbol geometry
 * is read, and each top-level Solid has its lowest upward-facing planar face chosen. That face's
 * line and arc edges are flattened to Z = 0 and converted to EdgeInfo, with a bulge for arcs. Each
 * edge is then moved by a transform built from the column's location point and rotation. The
 * constructor must run first so the cached application handle is available.
 */
using System;
using Assist;
using Geometry = NorvaDor.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using WelviVio.Revit;

namespace AlnoVia.Utils
{
    /// <summary>
    /// 提出柱子的轮廓，存为EdgeInfo类型
    /// </summary>
    public class ColumnProfileExtractor
    {
        /// <summary>
        /// 构造函数，传入当前程序句柄
        /// </summary>
        /// <param name="uiApp">传入程序的句柄，在IExternalCommand方法中使用和保留</param>
        public ColumnProfileExtractor(UIApplication uiApp)
        {
            m_uiApp = uiApp;
            // Requires an active UI document when the extractor is created.
            m_document = m_uiApp.ActiveUIDocument.Document;
        }
        #region 数据
        /// <summary>
        /// UI程序的句柄
        /// </summary>
        private UIApplication m_uiApp;
        /// <summary>
        /// 当前文档对象
        /// </summary>
        protected Document m_document;
        #endregion
        #region 主程序
        public List<EdgeInfo> GetColumnProfile(FamilyInstance column)
        {
            //获得柱子的位置点
            LocationPoint columnLocationPoint = column.Location as LocationPoint;
            //创建一个存为EdgeInfo的数组
            List<EdgeInfo> edgeList = new List<EdgeInfo>();

            // Symbol geometry is in family coordinates, so this transform combines a rotation
            // about Z by the location's Rotation at the location point with a translation by that
            // point.
            Transform rotationTransform =
                (RevitVersionFuncs.CreateRotationAtPoint(XYZ.BasisZ, columnLocationPoint.Rotation,
                    columnLocationPoint.Point))
                    .Multiply(RevitVersionFuncs.CreateTranslation(columnLocationPoint.Point));
            Options options = m_uiApp.Application.Create.NewGeometryOptions();
            //通过柱子的类型获得整个几何，整个几何，包含基点，和实体
            GeometryElement columnGeoElement = column.Symbol.get_Geometry(options);
            //设为null的情况下
            if (null == columnGeoElement)
            {
                // Missing symbol geometry yields an empty list rather than null.
                return edgeList;
            }
            try
            {   //提取后面设计中用到的边线并保存在边线数组中
                foreach (GeometryObject geoObj in columnGeoElement)
                {
                    //检查获得的几何体中是否有实体单元
                    if (geoObj.GetType() != typeof(Solid)) continue;

                    Solid geoSolid = geoObj as Solid;
                    //首先检查是否有正确获得
                    if (null != geoSolid)
                    {
                        //用来储存边线的
                        List<Curve> curves = new List<Curve>();
                        GetCurvesOfSolid(geoSolid, ref curves);
                        foreach (Curve curve in curves)
                        {   //把Curve转换成EdgeInfo
                            // Never null here, because GetCurvesOfSolid only passes Line and Arc
                            // curves.
                            EdgeInfo edgeInfo = Convert2EdgeInfo(curve);

                            edgeInfo.TransformSelf(rotationTransform);

                            edgeList.Add(edgeInfo);
                        }
                    }
                }
            }//当出现异常情况
            catch (Exception)
            {
                // Any failure discards the edges already collected, so callers get the same empty
                // list as for a column with no geometry.
                edgeList.Clear();
                return edgeList;
            }
            return edgeList;
        }
        #endregion
        #region 通用方法
        /// <summary>
        /// XYZ类型的，提出Z值，只保留X和Y的值
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        private XYZ GetXYOnly(XYZ xyz)
        {
            // Dropping Z puts every edge in the plane Z = 0, whatever the elevation of the face it
            // came from.
            return new XYZ(xyz.X, xyz.Y, 0);
        }

        /// <summary>
        /// 把Curve转换成EdgeInfo
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        private EdgeInfo Convert2EdgeInfo(Curve curve)
        {
            EdgeInfo edgeInfo = null;
            //EndPoint上的点，只保留X和Y的值
            XYZ startPoint = GetXYOnly(curve.GetHYEndPoint(0));
            XYZ endPoint = GetXYOnly(curve.GetHYEndPoint(1));
            //如果是Line类型的curve
            if (curve is Line line)
            {
                // Line edges are stored end point first, then start point, with a bulge of 0.
                edgeInfo = new EdgeInfo(endPoint, startPoint, 0);
            }

            if (curve is Arc arc)
            {   //获得Arc的圆心
                XYZ centerXYZ = GetXYOnly(arc.Center);
                //当Curve的Arc不是通过CCW方向的
                if (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ))
                {   //调转点的顺序，变成通过CCW的方向
                    XYZ t = startPoint;
                    startPoint = endPoint;
                    endPoint = t;
                }
                //计算Bulge
                double bulge = Geometry.GetBulge(startPoint, endPoint, centerXYZ, true);

                edgeInfo = new EdgeInfo(startPoint, endPoint, bulge);
            }

            // Stays null for curve types other than Line and Arc.
            return edgeInfo;
        }

        /// <summary>
        /// 获得Solid上面一个面的边线
        /// </summary>
        /// <param name="solid"></param>
        /// <param name="curves"></param>
        private void GetCurvesOfSolid(Solid solid, ref List<Curve> curves)
        {
            PlanarFace lowestFace = null;
            //寻找Solid的所有面
            foreach (Face face in solid.Faces)
            {
                PlanarFace planarFace = face as PlanarFace;
                //找一个平面和法向量与基准方向相同，并且是Solid最底下的面，当然边界面2，3，4...不算
                if ((null != planarFace) && planarFace.FaceNormal().IsAlmostEqualTo(XYZ.BasisZ))
                {
                    // Among faces whose normal is +Z, the one with the smallest origin Z wins. For
                    // faces at Z = 0 and Z = 3, Z = 0 is chosen, and the strict < keeps the first
                    // face found on a tie.
                    if ((null == lowestFace) || (planarFace.Origin.Z < (lowestFace.Origin.Z)))
                    {
                        lowestFace = planarFace;
                    }
                }
            }
            //获得面上所有的边线或者说是轮廓线，并保存到EdgeList中
            if (null != lowestFace)
                foreach (EdgeArray edgeArray in lowestFace.EdgeLoops)
                {
                    // Edges from every loop, including inner hole loops, go into one list with no
                    // loop boundaries kept.
                    foreach (Edge edge in edgeArray)
                    {
                        Curve curve = edge.AsCurve();
                        //只留下线和弧
                        if (curve.GetType() == typeof(Line) || curve.GetType() == typeof(Arc))
                        {
                            curves.Add(curve);
                        }
                    }
                }
        }
        #endregion

    }
}
