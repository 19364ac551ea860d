/*
 * Runs Boolean operations on two planar polygons given as Revit curves. Each input is converted to
 * a point polygon by PolygonConverter.ToPolygon, and HYPolygonBooleanOperater performs the
 * operation. Each resulting polygon is then turned back into Revit curves at the first input's
 * elevation. Arcs from both inputs are collected first and passed to that back conversion, so
 * point runs lying on them become arcs again instead of chains of short lines.
 */
namespace VelbeNex.RevitTopologySuite
{
    using Autodesk.Revit.DB;
    using ZalreNor.Geometry;
    using ZalreNor.Math;
    using ZalreNor.TopologySuite;
    using PolygonConversion;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Revit面布尔运算器
    /// </summary>
    public class RevitPolygonBooleanOperater : BaseBooleanOperater
    {
        /// <summary>
        /// 两个面合一数据的面集合
        /// </summary>
        /// <param name="inputOne"></param>
        /// <param name="inputTwo"></param>
        /// <param name="inputKind"></param>
        /// <param name="creatResult"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetBooleanResult(RevitOperationDataBean inputOne, RevitOperationDataBean inputTwo, BooleanOperatorKindEnum inputKind, out List<RevitOperationDataBean> creatResult)
        {
            // Accepts only RevitPolygonDataBean inputs and forwards to the typed overload; a null
            // result list counts as failure.
            creatResult = null;

            if (!(inputOne is RevitPolygonDataBean) || !(inputTwo is RevitPolygonDataBean))
            {
                return false;
            }

            List<RevitPolygonDataBean> creatResultPolygon = null;

            if (!this.TryGetBooleanResult(inputOne as RevitPolygonDataBean, inputTwo as RevitPolygonDataBean, inputKind, out creatResultPolygon))
            { return false; }

            if(null == creatResultPolygon)
            { return false; }

            creatResult = creatResultPolygon.Cast<RevitOperationDataBean>().ToList();

            return true;
        }

        /// <summary>
        /// 尝试获取两个Revit DataBean 的组合化结果
        /// </summary>
        /// <param name="inputOne"></param>
        /// <param name="inputTwo"></param>
        /// <param name="inputKind"></param>
        /// <param name="creatResult"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetBooleanResult(RevitPolygonDataBean inputOne, RevitPolygonDataBean inputTwo, BooleanOperatorKindEnum inputKind, out List<RevitPolygonDataBean> creatResult)
        {
            // Returns false on a failed conversion, differing elevations or a failed operation. If
            // any single result polygon fails to convert back, the whole call returns false, and
            // creatResult then holds only the results converted before it.
            HYPolygon polygonOne = null;

            HYPolygon polygonTwo = null;

            creatResult = null;

            List<Arc> simplifyForArcReplace = null;

            if (null == inputOne || null == inputTwo)
            {
                return false;
            }

            #region // 转换为HYCodeBasePolygon

            // Conversion runs before the elevation check, so ToPolygon caches a point polygon on
            // both beans even when the call then fails on elevation.
            if (!PolygonConverter.ToPolygon(inputOne, out polygonOne, inputOne.GetPrecisionDegree()) || !PolygonConverter.ToPolygon(inputTwo, out polygonTwo, inputTwo.GetPrecisionDegree()))
            {
                return false;
            }

            if(!MathUtility.IsEqual(inputOne.NowZ, inputTwo.NowZ))
            {
                // 标高不一致

                return false;
            }

            #endregion

            // simplifyForArcReplace stays null if neither input has an arc, and ToRevitPolygon
            // then builds only lines.
            CollectArcs(inputOne, ref simplifyForArcReplace);
            CollectArcs(inputTwo, ref simplifyForArcReplace);

            #region // 获取Polygon合一面集合

            List<HYPolygon> creatResultPolygon = null;

            if (!new HYPolygonBooleanOperater().TryGetOperateResult(polygonOne, polygonTwo, inputKind, out creatResultPolygon))
            {
                return false;
            }

            #endregion

            #region // 转换为Revit Data Bean

            creatResult = new List<RevitPolygonDataBean>();

            RevitPolygonDataBean operationDataBean = null;

            if (null != creatResultPolygon)
            {
                foreach (var polygon in creatResultPolygon)
                {
                    // Every result uses inputOne's elevation, which matches inputTwo's after the
                    // check above. A polygon whose shell yields no curves comes back as a null
                    // bean and is skipped.
                    if (!PolygonConverter.ToRevitPolygon(polygon, inputOne.NowZ, out operationDataBean, simplifyForArcReplace))
                    {
                        return false;
                    }

                    if (null != operationDataBean)
                    {
                        creatResult.Add(operationDataBean);
                    }
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Adds the arcs of the shell and of every hole to the shared list, and creates that list
        /// only when this polygon has at least one arc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CollectArcs(RevitPolygonDataBean polygon, ref List<Arc> lstAppendToAll)
        {
            #region // 获取这个面的所有的圆弧

            List<Arc> lstArcInThis = new List<Arc>();

            foreach (var item in polygon.LstRevitCurve)
            {
                if (item is Arc)
                {
                    lstArcInThis.Add(item as Arc);
                }
            }

            if (null != polygon.LstlstHolesCurves)
            {
                foreach (var item in polygon.LstlstHolesCurves)
                {
                    foreach (var arc in item)
                    {
                        if (arc is Arc)
                        {
                            lstArcInThis.Add(arc as Arc);
                        }
                    }
                }
            }

            if (lstArcInThis.Count == 0)
            {
                return;
            }

            #endregion

            if (null == lstAppendToAll)
            {
                lstAppendToAll = new List<Arc>();
            }

            lstAppendToAll.AddRange(lstArcInThis);
        }
    }
}
