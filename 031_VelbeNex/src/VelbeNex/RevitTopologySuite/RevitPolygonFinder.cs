/*
 * Finds the polygons formed by a set of Revit curves that lie on one level. Each non-null curve is
 * tessellated into an HYMulPointXYZ and handed to HYPolygonFinder. Each resulting HYPolygon is
 * then converted back into a RevitPolygonDataBean at the curves' common Z. TryGetPolygon returns
 * polygons found directly and polygons derived by the finder in separate lists, while
 * TryGetConvexHullPolygon returns the single hull of all the points. Both share the same level
 * check, tessellation loop and conversion helper.
 */
using Autodesk.Revit.DB;
using System;
using ZalreNor.Geometry;
using PolygonConversion;
using System.Collections.Generic;
using System.Linq;

using ZalreNor.TopologySuite;

namespace VelbeNex.RevitTopologySuite
{
    /// <summary>
    /// 曲线多边形寻找类
    /// <para>用于将一系列包括闭合曲线在内的曲线进行多边面组装,获得其中存在的多边形</para>
    /// </summary>
    public class RevitPolygonFinder
    {
        /// <summary>
        /// A new finder replaces this one in each Try call, after the input checks, so nothing from
        /// an earlier call is reused.
        /// </summary>
        private HYPolygonFinder m_hypFinder;

        /// <summary>
        /// 尝试从一组曲线中获取其中存在的多边形
        /// </summary>
        ///<param name="lstInputCurves">形成面来源的曲线的集合</param>
        ///<param name="lstFindedValue">形成面来源的曲线的集合中所包括的原生面</param>
        ///<param name="lstCreatedValue">形成面来源的曲线的集合中所包括的推算出的面</param>
        /// <param name="ifSplitInput">对入参是否需要拆分(默认为false)</param>
        /// <param name="ifUseArcBack">GetPolygon入参是否启用后台Arc(默认为false)</param>
        /// <param name="usePrecisionDegree">数学建模中坐标的精简度</param>
        public bool TryGetPolygon(List<Curve> lstInputCurves, out List<RevitPolygonDataBean> lstFindedValue,out List<RevitPolygonDataBean> lstCreatedValue,
            bool ifSplitInput=false, int usePrecisionDegree = 3, bool ifUseArcBack = false)
        {
            #region 0x00 做参数假设准备
            // Both outputs are empty lists, not null, on every false return.
            lstFindedValue = new List<RevitPolygonDataBean>();
            lstCreatedValue = new List<RevitPolygonDataBean>();
            //检查入参
            if (lstInputCurves == null)
            {
                return false;
            }
            //尝试获取基准Z坐标
            double dProjectZNow;
            // All curves must share one Z, or ArgumentException is thrown instead of false being
            // returned. That Z is used later to place the converted polygons.
            if (!RevitOperationDataBean.IsSingleLevel(lstInputCurves, out dProjectZNow))
            {
                //转化失败:
                throw new ArgumentException();
            }
            //转换准备数据:Revit圆弧->List<XYZ>---DXF圆弧(工作平面)、List<List<doubleo>>---DXF圆弧(三维)
            m_hypFinder = new HYPolygonFinder();
            //解析:获取当前Arc:
            List<Arc> lstArc = (from r in lstInputCurves
                                where (r!=null && r is Arc)
                                select r as Arc).ToList();
            // Arcs are gathered first but discarded unless ifUseArcBack is set, in which case
            // ToRevitPolygon receives an empty list.
            if (!ifUseArcBack)
            {
                //不启用后台Arc
                lstArc = new List<Arc>();
            }
            #endregion

            //转化当前对象:List<Curve>--->List<HYMulPointXYZ>
            List<HYMulPointXYZ> hypmpsCurves = new List<HYMulPointXYZ>();
            HYMulPointXYZ hypmpTemp = null;
            foreach (var item in lstInputCurves)
            {
                // Null entries are skipped, but a single curve that fails to tessellate makes the
                // whole call return false.
                if (item == null)
                {
                    continue;
                }
                //尝试转换:
                if (!PolygonConverter.TessellateCurve(item, out hypmpTemp, true, usePrecisionDegree))
                {
                    return false;
                }
                hypmpsCurves.Add(hypmpTemp);
            }
            //调用并获取数据:
            List<HYPolygon> lstFindHypg = null,lstCreateHypg = null;
            // ifSplitInput is passed straight to the finder, which returns the found and derived
            // polygons as two lists.
            if (!m_hypFinder.TryGetPolygons(hypmpsCurves, out lstFindHypg,out lstCreateHypg, ifSplitInput))
            {
                return false;
            }
            //转换回Revit数据Bean:
            if (!ConvertToRevitBeans(lstFindHypg, ref lstFindedValue, dProjectZNow, lstArc) || !ConvertToRevitBeans(lstCreateHypg, ref lstCreatedValue, dProjectZNow, lstArc))
            {
                // This is reached when either conversion fails. The found list is converted first,
                // so a failure there skips the created list through short-circuit evaluation.
                // Beans already added stay in the outputs.
                return false;
            }
            //判断结果
            if (lstFindedValue.Count == 0 && lstCreatedValue.Count == 0)
            {
                // Finding no polygon at all counts as failure, even though every step succeeded.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 尝试求一组Revit曲线的存在曲线组凸包
        /// </summary>
        /// <param name="lstInputCurves">输入的原生曲线集合</param>
        /// <param name="findValue">输出存在的凸包多边形(不会转换Revit圆弧)</param>
        /// <param name="usePrecisionDegree">自定义精度</param>
        /// <returns>处理结果</returns>
        public bool TryGetConvexHullPolygon(List<Curve> lstInputCurves, out RevitPolygonDataBean findValue,int usePrecisionDegree = 3)
        {
            #region 0x00 做参数假设准备
            // The output is null on every false return.
            findValue = null;
            //检查入参
            if (lstInputCurves == null)
            {
                return false;
            }
            //尝试获取基准Z坐标
            double dProjectZNow;
            if (!RevitOperationDataBean.IsSingleLevel(lstInputCurves, out dProjectZNow))
            {
                //转化失败:
                throw new ArgumentException();
            }
            //转换准备数据:Revit圆弧->List<XYZ>---DXF圆弧(工作平面)、List<List<doubleo>>---DXF圆弧(三维)
            m_hypFinder = new HYPolygonFinder();
            #endregion

            //转化当前对象:List<Curve>--->List<HYMulPointXYZ>
            List<HYMulPointXYZ> hypmpsCurves = new List<HYMulPointXYZ>();
            HYMulPointXYZ hypmpTemp = null;
            foreach (var item in lstInputCurves)
            {
                if (item == null)
                {
                    continue;
                }
                //尝试转换:
                if (!PolygonConverter.TessellateCurve(item, out hypmpTemp, true, usePrecisionDegree))
                {
                    return false;
                }
                hypmpsCurves.Add(hypmpTemp);
            }
            //调用并获取数据:
            HYPolygon resPolygon = null;
            // Tessellated points from all curves go into a single hull computation.
            if (!m_hypFinder.TryGetConvexHullPolygon(hypmpsCurves,out resPolygon))
            {
                return false;
            }
            //转换回Revit数据Bean:
            List<RevitPolygonDataBean> lstTempCvtResult = new List<RevitPolygonDataBean>();
            // The single hull is wrapped in a list so that ConvertToRevitBeans can be reused, and
            // no arc list is passed.
            List<HYPolygon> lstTemp = new List<HYPolygon>() { resPolygon };
            if (!ConvertToRevitBeans(lstTemp, ref lstTempCvtResult, dProjectZNow) || lstTempCvtResult.Count<1)
            {
                // A count below one also covers ToRevitPolygon succeeding but giving a null bean,
                // which ConvertToRevitBeans skips.
                return false;
            }
            findValue = lstTempCvtResult[0];
            return true;
        }

        #region 辅助函数:
        /// <summary>
        /// Appends to the given list instead of clearing it, and creates the list when it is null.
        /// Conversion stops at the first polygon that fails and returns false, with the earlier
        /// beans already added. Null beans are skipped without counting as a failure.
        /// </summary>
        private bool ConvertToRevitBeans(List<HYPolygon> lstSrcHypg, ref List<RevitPolygonDataBean> lstResultCvt, double dProjectZNow,List<Arc> lstArc=null)
        {
            //转换结果:DXF->Revit
            if (lstResultCvt == null)
            {
                lstResultCvt = new List<RevitPolygonDataBean>();
            }
            RevitPolygonDataBean polygonNow = null;
            foreach (var item in lstSrcHypg)
            {
                if (!PolygonConverter.ToRevitPolygon(item, dProjectZNow, out polygonNow, lstArc))
                {
                    //转换失败
                    return false;
                }
                if (polygonNow != null)
                {
                    lstResultCvt.Add(polygonNow);
                }
            }
            return true;
        }
        #endregion
    }
}
