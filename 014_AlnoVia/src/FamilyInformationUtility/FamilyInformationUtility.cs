/*
 * Works out where a door or window opening sits on its host wall, and collects solids from element
 * geometry. Both opening methods first call GetParameter, which accepts only door or window
 * instances hosted by a wall with a location curve and reads the type's width and height. The
 * reference point comes from the location point or from the bounding box centre. The wall's centre
 * line is cloned and made unbound so the point can be projected onto it. The half width is then
 * turned into a curve parameter offset, giving the opening's left and right limits along the wall.
 * GetAllSolid works on its own and recurses through nested geometry instances.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AlnoVia.FamilyInformationUtility
{
    /// <summary>
    /// 族信息分析工具类
    /// </summary>
    public static class FamilyInformationUtility
    {
        #region AnalysisOpening

        /// <summary>
        /// 门窗开启位置分析
        /// 假设开启高度、开启宽度方向与墙体中心线平行。
        /// </summary>
        /// <param name="input">族对象</param>
        /// <param name="lstWidthPoint">宽度方向的边界点</param>
        /// <param name="lstHeightPoint">高度方向的边界点</param>
        /// <param name="ifUseLocationPoint">是否使用定位点，否则使用bounding box判断</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetDoorOrWindowsOpeningLocation(FamilyInstance input, out List<XYZ> lstWidthPoint, out List<XYZ> lstHeightPoint, bool ifUseLocationPoint = true)
        {
            // The lists are created before any check so callers always receive non-null lists,
            // which stay empty when the method returns false.
            lstWidthPoint = new List<XYZ>();
            lstHeightPoint = new List<XYZ>();
            double openingHeight = 0; double openingWidth = 0;
            double hostWidth = 0;
            Curve hostLine; XYZ locationPoint;
            // On false the instance is not a wall-hosted door or window, or it lacks a location, a
            // wall curve or numeric width and height values.
            if (!GetParameter(input, ifUseLocationPoint, ref openingHeight, ref openingWidth, out hostLine, out locationPoint)) return false;

            hostWidth = hostLine.Length;
            // The clone is made unbound so that a reference point lying past the wall's ends still
            // projects onto the line instead of clamping to an endpoint.
            Curve hostLineUnbound = hostLine.Clone();
            hostLineUnbound.MakeUnbound();
            var projection = hostLineUnbound.Project(locationPoint); double projParam = projection.Parameter;

            // 点坐标安装一定顺序排列，
            lstHeightPoint.Add(locationPoint.Add(XYZ.BasisZ.Multiply(openingHeight / 2))); //高度方向上的第一个元素
            // The top point is added first and the bottom point second, so callers can rely on
            // index 0 being the upper limit.
            lstHeightPoint.Add(locationPoint.Add(-XYZ.BasisZ.Multiply(openingHeight / 2)));

            // Half the opening width is scaled from length to curve parameter by the ratio of the
            // parameter span to the wall length. For example, a span of 0 to 20 on a wall 20 long
            // with width 3 gives 20 × 1.5 / 20 = 1.5.
            double paramChange = (hostLine.GetEndParameter(1) - hostLine.GetEndParameter(0)) * (openingWidth / 2) / hostWidth;
            // The lower-parameter point comes first, so the two width points run in the wall
            // curve's direction.
            lstWidthPoint.Add(hostLineUnbound.Evaluate(projParam - paramChange, false));
            lstWidthPoint.Add(hostLineUnbound.Evaluate(projParam + paramChange, false));
            return true;
        }

        /// <summary>
        /// 获取模型中的所有实体.
        /// </summary>
        /// <param name="inputValue">几何信息</param>
        /// <param name="useTransform">变换</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Solid> GetAllSolid(GeometryElement inputValue, Transform useTransform = null)
        {
            // Geometry is walked recursively: solids found at this level are kept, and each
            // GeometryInstance contributes its symbol geometry placed with the instance transform.
            List<Solid> output = new List<Solid>();
            if (null != inputValue)
            {
                GeometryElement geomElem = inputValue;
                if (useTransform != null)
                {
                    geomElem = geomElem.GetTransformed(useTransform);
                }
                foreach (GeometryObject geomObj in geomElem)
                {
                    if (null == geomObj)
                        continue;
                    // The volume threshold of 0.000001 drops solids that hold only lines or faces,
                    // which report zero volume.
                    if (null != geomObj as Solid && (geomObj as Solid).Volume > 0.000001)  //当模型时一根无限薄的线或面时过滤掉
                    {
                        output.Add(geomObj as Solid);
                    }
                    if (geomObj is GeometryInstance)
                    {
                        // The recursive call passes no transform, because GetSymbolGeometry has
                        // already been given the instance's own transform.
                        output.AddRange(GetAllSolid((geomObj as GeometryInstance).GetSymbolGeometry((geomObj as GeometryInstance).Transform)));
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// 门窗开启边界位置分析
        /// 假设开启高度、开启宽度方向与墙体中心线平行。
        /// </summary>
        /// <param name="input">族对象</param>
        /// <param name="lstBoundaryCurves">开启边界位置，0：上边界 1：下边界，2：左边界，3：右边界</param>
        /// <param name="ifUseLocationPoint">是否使用定位点，否则使用bounding box判断</param>
        /// <param name="ifMidPointAtDown">底边线中点，否则按默认上边线中点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetDoorOrWindowsOpeningBoundaryCurves(FamilyInstance input, out List<Curve> lstBoundaryCurves, bool ifUseLocationPoint = true, bool ifMidPointAtDown = false)
        {
            // The result holds four curves: top, bottom, then the side joining the start points
            // and the side joining the end points.
            lstBoundaryCurves = new List<Curve>();
            double openingHeight = 0; double openingWidth = 0;
            double hostWidth = 0;
            Curve hostLine; XYZ locationPoint;
            if (!GetParameter(input, ifUseLocationPoint, ref openingHeight, ref openingWidth, out hostLine, out locationPoint)) return false;


            hostWidth = hostLine.Length;
            Curve hostLineUnbound = hostLine.Clone();
            hostLineUnbound.MakeUnbound();
            var projection = hostLineUnbound.Project(locationPoint); double projParam = projection.Parameter;
            // This uses the same length-to-parameter scaling as the point version, giving the
            // half-width offset on each side of the projected parameter.
            double paramChange = (hostLine.GetEndParameter(1) - hostLine.GetEndParameter(0)) * (openingWidth / 2) / hostWidth;

            Curve endLineUnbound = null;
            endLineUnbound = hostLineUnbound;

            // Min and Max keep the bounds ordered even if paramChange is negative. Because
            // endLineUnbound is the same object as hostLineUnbound, the clone is bounded in place.
            endLineUnbound.MakeBound(Math.Min(projParam - paramChange, projParam + paramChange), Math.Max(projParam - paramChange, projParam + paramChange));
            //保证zValue 相同
            endLineUnbound = endLineUnbound.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * (locationPoint.Z - endLineUnbound.Evaluate(0.5, true).Z)));

            double upZValue, downZValue;
            if (!ifMidPointAtDown)
            {
                // The reference point is treated as the opening's centre. With height 2 the top
                // edge moves up 1 and the bottom edge moves down 1.
                upZValue = locationPoint.Add(XYZ.BasisZ.Multiply(openingHeight / 2)).Z - endLineUnbound.Evaluate(0.5, true).Z;
                downZValue = locationPoint.Add(XYZ.BasisZ.Multiply(-openingHeight / 2)).Z - endLineUnbound.Evaluate(0.5, true).Z;
            }
            else
            {
                // The reference point is treated as the midpoint of the bottom edge. With height 2
                // the top edge moves up 2 and the bottom edge stays at the reference height.
                upZValue = locationPoint.Add(XYZ.BasisZ.Multiply(openingHeight)).Z - endLineUnbound.Evaluate(0.5, true).Z;
                downZValue = 0;
            }
            lstBoundaryCurves.Add(endLineUnbound.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * upZValue)));
            lstBoundaryCurves.Add(endLineUnbound.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * downZValue)));
            // The left side joins the start points of the top and bottom edges, that is, the
            // lower-parameter end of the wall direction.
            lstBoundaryCurves.Add(Line.CreateBound(lstBoundaryCurves[0].GetEndPoint(0), lstBoundaryCurves[1].GetEndPoint(0)) as Curve);
            // The right side joins the end points, the higher-parameter end.
            lstBoundaryCurves.Add(Line.CreateBound(lstBoundaryCurves[0].GetEndPoint(1), lstBoundaryCurves[1].GetEndPoint(1)) as Curve);
            return true;
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="input">族对象</param>
        /// <param name="ifUseLocationPoint">是否使用定位点</param>
        /// <param name="openingHeight">族的高度</param>
        /// <param name="openingWidth">族的宽度</param>
        /// <param name="hostLine">宿主线</param>
        /// <param name="locationPoint">定位点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetParameter(FamilyInstance input, bool ifUseLocationPoint,
            ref double openingHeight, ref double openingWidth, out Curve hostLine, out XYZ locationPoint)
        {
            // The out values are cleared first, so any early return leaves them null or partly
            // filled. Callers must check the returned bool before using them.
            hostLine = null; locationPoint = null;
            Parameter yParam = null, xParam = null;
            //判断是否为窗或者门
            if (input.Category.Id.IntegerValue != (int)BuiltInCategory.OST_Doors
                && input.Category.Id.IntegerValue != (int)BuiltInCategory.OST_Windows)
            {
                return false;
            }

            if (!ifUseLocationPoint)
            {
                // Passing null requests the model bounding box, not one for a view. Its centre is
                // used as the reference point.
                BoundingBoxXYZ bounding = input.get_BoundingBox(null);
                if (bounding == null) return false;
                locationPoint = (bounding.Max.Add(bounding.Min)).Divide(2.0);

            }
            else
            {
                LocationPoint lp = input.Location as LocationPoint;
                if (lp == null) return false;
                locationPoint = lp.Point;
            }

            //提取墙对象
            if (input.Host == null) return false;
            // Only wall hosts are accepted, because the wall's location curve supplies the
            // direction used for the width.
            Wall h = input.Host as Wall;
            if (h == null) return false;
            //获取墙的中线
            LocationCurve lc = h.Location as LocationCurve;
            if (lc == null)
            {
                return false;
            }
            hostLine = lc.Curve;

            // Width and height are read from the family type, not from the instance. Values in a
            // form other than double storage are rejected.
            yParam = input.Symbol.get_Parameter(BuiltInParameter.GENERIC_HEIGHT);
            xParam = input.Symbol.get_Parameter(BuiltInParameter.GENERIC_WIDTH);
            if (yParam == null || xParam == null || yParam.StorageType != StorageType.Double || xParam.StorageType != StorageType.Double)
            {
                return false;
            }
            openingWidth = xParam.AsDouble();
            openingHeight = yParam.AsDouble();
            return true;
        }

        #endregion

    }
}
