/*
 * Static helpers for Revit curves, grouped by task. One group adjusts or derives curves:
 * unbounding, Z translation, endpoint adjustment, splitting by length and offsetting lines and
 * arcs. Another tests geometry: whether a point lies on a curve, whether two lines are collinear,
 * where two curves intersect, and whether a polygon runs anticlockwise. The last group does bulge
 * arithmetic, converting between an arc's endpoints plus centre and its bulge, radius or centre.
 * No state is shared: GetArcInfoWithBulge builds on GetCenterWithBulge, the list overload of
 * LineToString calls the single-line overload, and every other method stands alone.
 */
using Autodesk.Revit.DB;
using ZalreNor.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace VelbeNex.CurveUtility
{
    using XYZUtility = VelbeNex.XYZUtility.XYZUtilityMethod;

    /// <summary>
    /// 曲线工具类
    /// </summary>
    public static class CurveUtilityMethod
    {
        #region 撤销边界

        /// <summary>
        /// 解边界
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Curve GetUnBoundCurve(Curve input)
        {
            // Null or already unbounded input comes back as the same reference, not a copy, so
            // callers must not assume they own a fresh object.
            if (null == input || !input.IsBound)
            {
                return input;
            }

            // MakeUnbound changes the curve it is called on, so the clone keeps the caller's curve
            // bound.
            Curve clone = input.Clone();
            clone.MakeUnbound();
            return clone;
        }

        #endregion

        #region 判断点是否落在曲线上

        /// <summary>
        /// 判断点是否落在曲线上
        /// </summary>
        /// <param name="inputCurve">输入曲线</param>
        /// <param name="inputPoint">输入点</param>
        /// <param name="ifBound">是否以有界进行计算, 默认使用有界曲线计算</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IfPointOnCurve(Curve inputCurve, XYZ inputPoint, bool ifBound = true)
        {
            if (null == inputCurve || null == inputPoint)
            {
                return false;
            }

            // With ifBound the point must lie within tolerance of both the bound curve and its
            // unbounded extension; otherwise only the unbounded extension is checked.
            Curve clone = inputCurve.Clone();
            if (clone.IsBound)
                clone.MakeUnbound();

            // The bound curve is part of its unbounded extension, so distanceTwo is no greater
            // than distanceOne; the bound check is the stricter one and the unbounded one decides
            // only when ifBound is false.
            XYZ clostiPointOne = inputCurve.Project(inputPoint).XYZPoint;
            XYZ clostiPointTwo = clone.Project(inputPoint).XYZPoint;

            double distanceOne = clostiPointOne.DistanceTo(inputPoint);
            double distanceTwo = clostiPointTwo.DistanceTo(inputPoint);

            // Both projection distances are compared against the same tolerance, obtained from
            // MathUtility.GetPrecision(3).
            double precision = MathUtility.GetPrecision(3);

            if ((!ifBound || MathUtility.Lessthan_Or_Equal(distanceOne, precision))
                && MathUtility.Lessthan_Or_Equal(distanceTwo, precision))
                return true;
            else
                return false;
        }

        #endregion

        #region 两条线是否落在同一条直线上(两有界线)

        /// <summary>
        /// 判断两条线是否落在同一条直线上, 传进来的两条线都应该是有边界的线
        /// </summary>
        /// <param name="inputOne">输入线段一</param>
        /// <param name="inputTwo">输入线段二</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IfTwoBoundLineIsSameLine(Line inputOne, Line inputTwo)
        {
            // Both endpoints of the second line are tested against the infinite line through the
            // first line's endpoints, with tolerance 1e-9. The segments need not overlap: two
            // disjoint pieces of one straight line return true.
            if (XYZUtility.Is_Points_Collinear(inputOne.GetEndPoint(0), inputOne.GetEndPoint(1),
                inputTwo.GetEndPoint(0), 1e-9)
                && XYZUtility.Is_Points_Collinear(inputOne.GetEndPoint(0), inputOne.GetEndPoint(1),
                inputTwo.GetEndPoint(1), 1e-9))
                return true;

            return false;
        }

        #endregion

        #region 获取两条线的交点

        /// <summary>
        /// 尝试获取两条线的交点
        /// </summary>
        /// <param name="inputCurveOne"></param>
        /// <param name="inputCurveTwo"></param>
        /// <param name="interectionPoint"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetIntersectionPoint(Curve inputCurveOne, Curve inputCurveTwo, out XYZ interectionPoint)
        {
            interectionPoint = null;

            // Revit fills this array only on a point intersection; any other comparison result
            // returns false, and any exception thrown by Intersect is swallowed as false.
            IntersectionResultArray intersectResultArray = null;

            try
            {
                //第一个曲线对于第二个曲线求交运算
                if (SetComparisonResult.Overlap == inputCurveOne.Intersect(inputCurveTwo, out intersectResultArray))
                {
                    // Only the first of possibly several points is kept, for example when a line
                    // crosses an arc twice.
                    interectionPoint = intersectResultArray[0].XYZPoint;
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region 将目标曲线切割成长度大致相同的多段线

        /// <summary>
        /// 将一条曲线按照长度进行切割
        /// </summary>
        /// <param name="inputCurve">输入曲线 </param>
        /// <param name="useLength">切割权重长度, 即按照该长度左右对曲线进行切割, 会切割长度大致一致的曲线而不是完全恒定长度的线 </param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Curve> SplitOneCurve(Curve inputCurve, double useLength)
        {
            List<Curve> result = new List<Curve>();

            // An unbounded curve yields an empty list, since it has no end parameters to divide.
            if (!inputCurve.IsBound) return result;

            //曲线的起始参数和终止参数
            double firstParam = inputCurve.GetEndParameter(0);
            double secondParam = inputCurve.GetEndParameter(1);

            double currentParam = 0.0;
            double allLength = inputCurve.Length;
            Curve curve = null;
            currentParam = firstParam;
            //以长度为分割参数对整体进行平均分割
            double paraLength = (secondParam - firstParam) * useLength / allLength;

            // Comparing with tolerance lets the last full step land on secondParam despite
            // rounding.
            while (MathUtility.Lessthan_Or_Equal(currentParam + paraLength, secondParam))
            {
                curve = inputCurve.Clone();
                // If MakeBound rejects a piece, it is dropped and the loop moves on, so the result
                // can have a gap there.
                try
                {
                    curve.MakeBound(currentParam, currentParam + paraLength);
                    result.Add(curve);
                }
                catch
                {
                    //ignore
                }

                currentParam += paraLength;
            }

            // When the steps end exactly on secondParam, a zero-length remainder is still
            // attempted; it goes through the same catch as the other pieces.
            if (MathUtility.Lessthan_Or_Equal(currentParam, secondParam))
            {
                curve = inputCurve.Clone();
                try
                {
                    curve.MakeBound(currentParam, secondParam);
                    result.Add(curve);
                }
                catch
                {
                    //ignore
                }
            }


            return result;
        }

        #endregion

        #region 平移曲线到目标Z高度

        /// <summary>
        /// 平移目标曲线的Z轴移动到绝对高度
        /// </summary>
        /// <param name="inputCurve">需要平移的曲线</param>
        /// <param name="moveZValue">平移到的Z值或平移相对移动的Z值</param>
        /// <param name="ifAbsolute">是否是平移到特定的高度, 默认平移到绝对的高度</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Curve TransformCurveAtZAixs(Curve inputCurve, double moveZValue, bool ifAbsolute = true)
        {
            // The translation is measured at the start point and applied to the whole curve, so
            // its shape is kept. Example: start Z 2, end Z 5 and absolute moveZValue 10 give start
            // Z 10 and end Z 13.
            XYZ originPoint = inputCurve.GetEndPoint(0);

            XYZ movePoint;

            if (!ifAbsolute)
            {
                movePoint = new XYZ(originPoint.X, originPoint.Y, originPoint.Z + moveZValue);
            }
            else
            {
                movePoint = new XYZ(originPoint.X, originPoint.Y, moveZValue);
            }

            Transform moveTransForm = Transform.CreateTranslation(movePoint - originPoint);

            // CreateTransformed returns a new curve, so the input curve is not moved.
            return inputCurve.Clone().CreateTransformed(moveTransForm);
        }

        #endregion

        #region 调整线, 使线的一个端点延申落到指定的点上

        /// <summary>
        /// 使线的终点落到目标点上
        /// </summary>
        /// <param name="input">线</param>
        /// <param name="inputPoint">目标点, 线的端点</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Line AdjustLineToNearPoint(Line input, XYZ inputPoint)
        {
            XYZ endPoint_One = input.GetEndPoint(0);
            XYZ endPoint_Two = input.GetEndPoint(1);

            XYZ dealPoint = endPoint_One;

            bool ifFirstEnd = true;

            // dealPoint ends up as the endpoint farther from inputPoint, and the nearer endpoint
            // is replaced. On a tie, endpoint one is kept. Example: line (0,0,0)–(10,0,0) with
            // inputPoint (12,0,0) keeps (0,0,0) and returns (0,0,0)–(12,0,0).
            if (MathUtility.GreaterThan(endPoint_Two.DistanceTo(inputPoint), endPoint_One.DistanceTo(inputPoint)))
            {
                dealPoint = endPoint_Two;
                ifFirstEnd = false;
            }

            // The kept endpoint stays in its original role, start or end, so the line's direction
            // is preserved.
            if (ifFirstEnd)
            {
                return Line.CreateBound(dealPoint, inputPoint);
            }

            return Line.CreateBound(inputPoint, dealPoint);
        }

        #endregion

        #region 平行向外偏移一条曲线, 构造新的线段

        /// <summary>
        /// 平行向外偏移一条线出新的线
        /// </summary>
        /// <param name="curve">目标曲线</param>
        /// <param name="dOffsetDist">偏移的距离 </param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Curve CreateOffsetCurve(Curve curve, double dOffsetDist)
        {
            Line line = curve as Line;
            if (null != line)
            {
                // The cross product with BasisZ has no Z part, so the offset is horizontal. For
                // direction (1,0,0) it is (0,-1,0), which moves the line to the right of its
                // direction for a positive distance.
                XYZ ptDrect = line.Direction.CrossProduct(XYZ.BasisZ); // 向外扩一般法向
                ptDrect = ptDrect.Normalize() * dOffsetDist;
                return Line.CreateBound(line.GetEndPoint(0) + ptDrect, line.GetEndPoint(1) + ptDrect);
            }

            Arc arc = curve as Arc;
            if (null != arc)
            {
                XYZ ptCenter = arc.Center;
                double dRadius = arc.Radius + dOffsetDist;
                // The start, end and normalized midpoint are each pushed along their radius to the
                // new radius, then re-joined into a concentric arc. A positive distance enlarges
                // the radius and a negative one shrinks it.
                XYZ ptMid = arc.Evaluate(0.5, true);
                XYZ ptDirSp = (arc.GetEndPoint(0) - ptCenter).Normalize();
                XYZ ptDirEp = (arc.GetEndPoint(1) - ptCenter).Normalize();
                XYZ ptDirMid = (ptMid - ptCenter).Normalize();
                XYZ ptSp = ptCenter + (ptDirSp * dRadius);
                XYZ ptEp = ptCenter + (ptDirEp * dRadius);
                XYZ ptMd = ptCenter + (ptDirMid * dRadius);
                return Arc.Create(ptSp, ptEp, ptMd);
            }

            // Only lines and arcs are handled; any other curve type throws ArgumentException.
            throw new ArgumentException();
        }

        #endregion

        #region 选出线的起始点坐标

        /// <summary>
        /// 选出线的起始点坐标 出口参数
        /// </summary>
        /// <param name="line">输入的线段</param>
        /// <param name="lineString">输出的线段字符串</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LineToString(Line line, out string lineString)
        {
            try
            {
                // The text is "[" followed by the start point, "|", and the end point, each in
                // XYZ.ToString form. Any exception yields an empty string and false.
                lineString = "[" + line.GetEndPoint(0).ToString()
              + "|" + line.GetEndPoint(1).ToString();
                return true;
            }
            catch
            {
                lineString = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// 选出线的起始点坐标 返回出口参数
        /// </summary>
        /// <param name="lstLine">输入的线段集合</param>
        /// <param name="lstLineString">输出的线段字符串集合</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LineToString(List<Line> lstLine, out List<string> lstLineString)
        {
            lstLineString = new List<string>();
            string lineString = String.Empty;
            try
            {
                // The single-line overload reports failure through its return value, not an
                // exception, so an entry can be an empty string while the result is still true. A
                // null list throws here, which sets the output to null.
                foreach (var line in lstLine)
                {
                    LineToString(line, out lineString);
                    lstLineString.Add(lineString);
                }

                return true;
            }
            catch
            {
                lstLineString = null;
                return false;
            }

        }

        #endregion

        #region 已知弧线2点求凸度
        /// <summary>
        /// 已知弧线2点求凸度
        /// </summary>
        /// <param name="startPoint">起点</param>
        /// <param name="endStart">终点</param>
        /// <param name="CenterPt">圆心</param>
        /// <param name="isAnticlockwise">顺时针OR逆时针</param>
        /// <returns>凸度</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetBulge(XYZ startPoint, XYZ endStart, XYZ CenterPt, bool isAnticlockwise)
        {
            double bulge = 0.0;
            var SP = startPoint;
            var EP = endStart;
            // Swapping the endpoints for clockwise input means the arc is always measured
            // anticlockwise from SP to EP; the sign is restored at the end.
            if (!isAnticlockwise)
            {
                SP = endStart;
                EP = startPoint;
            }
            double Radius = SP.DistanceTo(CenterPt);         //半径
            double distanceByTwoPt = SP.DistanceTo(EP) / 2;  //两点距离的一半
            // This is the sagitta of the minor arc over the chord. Example: centre at the origin,
            // SP (1,0) and EP (0,1) give a half-chord of 0.7071 and h = 1 − 0.7071 = 0.2929, so
            // the bulge is 0.4142.
            double h = Radius - System.Math.Sqrt(Radius * Radius - distanceByTwoPt * distanceByTwoPt);  //拱高
            double spAngle = XYZUtility.GetAngle(CenterPt, SP);
            double epAngle = XYZUtility.GetAngle(CenterPt, EP);
            double spepAngle = MathUtility.BetweenTheAngles(spAngle, epAngle, true);
            // A swept angle of π is a semicircle with sagitta equal to the half-chord, giving
            // bulge 1. A sweep greater than π is the major arc, whose sagitta is the diameter
            // minus the minor one.
            if (MathUtility.IsEqual(spepAngle, System.Math.PI))
                h = distanceByTwoPt;
            else if (MathUtility.LessThan(System.Math.PI, spepAngle))
                h = Radius * 2 - h;
            bulge = h / distanceByTwoPt;
            if (!isAnticlockwise)
                bulge = bulge * -1;
            return bulge;
        }
        #endregion

        #region 计算两点为直径外加夹朝的3点圆半径
        /// <summary>
        /// 计算两点为直径外加夹朝的3点圆半径
        /// </summary>
        /// <param name="startPoint">弧线起点</param>
        /// <param name="endPoint">弧线终点</param>
        /// <param name="dBulge">弧线夹朝</param>
        /// <param name="dRadius">弧线半径(返回值)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetRadiusWithBulge(XYZ startPoint, XYZ endPoint, double dBulge, ref double dRadius)
        {
            // Bulge 1 is a semicircle, so the radius is half the chord; −1 also reaches this value
            // through the formula below.
            if (MathUtility.IsEqual(dBulge, 1))
            {
                dRadius = (startPoint.DistanceTo(endPoint)) / 2;
                return;
            }
            double dcloseHalf = (startPoint.DistanceTo(endPoint)) / 2;
            double bulgeAbs = System.Math.Abs(dBulge) * dcloseHalf;
            // The radius comes from the sagitta s and half-chord a as r = (a² + s²) / (2s).
            // Example: a = 0.7071 and bulge 0.4142 give s = 0.2929 and r = 1. A zero bulge divides
            // by zero and yields infinity rather than an exception.
            dRadius = (dcloseHalf * dcloseHalf + bulgeAbs * bulgeAbs) / (bulgeAbs * 2);
        }
        #endregion

        #region 判断线圈方向
        /// <summary>
        /// 判断闭合面内方向
        /// </summary>
        /// <param name="loop">线集合</param>
        /// <returns>是否逆时针</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAntiClockwise(List<XYZ> loop)
        {
            var count = 0;
            var iAi = 0;
            var iZhen = 0;
            double area = 0.0;
            // Indices wrap, so the first point's predecessor is the last point and the last
            // point's successor is the first.
            for (long pi = 0; pi < loop.Count; pi++, count++)
            {
                XYZ p1 = loop[count];
                XYZ p0 = null;
                if (count == 0)
                {
                    p0 = loop[loop.Count - 1];
                }
                else
                {
                    p0 = loop[count - 1];
                }

                XYZ p2 = null;
                if (count == loop.Count - 1)
                {
                    p2 = loop[0];
                }
                else
                {
                    p2 = loop[count + 1];
                }

                // A positive Z cross product is a left turn; the orientation is decided by the
                // sign of the signed area summed over the edges, positive meaning anticlockwise.
                var crossValue = (p1.X - p0.X) * (p2.Y - p1.Y) - (p1.Y - p0.Y) * (p2.X - p1.X);
                // This is the shoelace sum in the XY plane, ignoring Z, and equals twice the
                // signed area. Example: square (0,0), (1,0), (1,1), (0,1) sums 0 + 1 + 1 + 0 = 2 >
                // 0, so it is anticlockwise. An empty or zero-area loop gives false.
                area += p1.X * p2.Y - p2.X * p1.Y;
                if (MathUtility.LessThan(crossValue, 0))
                {
                    iAi++;
                }
                else
                {
                    iZhen++;
                }
            }

            if (area > 0)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region 据3点圆半径 + 凸度 + 两点距离三参数求圆的圆心点
        /// <summary>
        /// 据3点圆半径 + 凸度 + 两点距离三参数求圆的圆心点
        /// </summary>
        /// <param name="SP">起点</param>
        /// <param name="EP">终点</param>
        /// <param name="dBulge">凸度</param>
        /// <param name="ptCenter">圆心点(返回值)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetCenterWithBulge(XYZ SP, XYZ EP, double dBulge, ref XYZ ptCenter)
        {
            // For bulge 1 the chord is a diameter, so the centre is the chord midpoint.
            if (MathUtility.IsEqual(dBulge, 1))
            {
                ptCenter = XYZUtility.CalculatMidPoint(SP, EP);
                return;
            }
            double dcloseHalf = SP.DistanceTo(EP) / 2;
            double bulgeAbs = System.Math.Abs(dBulge) * dcloseHalf;

            // The radius is computed the same way as in GetRadiusWithBulge and is needed to place
            // the centre.
            double dRadius = (dcloseHalf * dcloseHalf + bulgeAbs * bulgeAbs) / (bulgeAbs * 2);

            var ptMidPoint = XYZUtility.CalculatMidPoint(SP, EP);

            var v1 = (EP - SP).Normalize();
            // The sign of the bulge decides which side of the chord the centre lies on.
            if (dBulge > 0)
            {
                v1 = XYZUtility.RotateTo(v1, Math.PI / 2, XYZ.BasisZ);
            }
            else
            {
                v1 = XYZUtility.RotateTo(v1, -Math.PI / 2, XYZ.BasisZ);
            }

            // The centre sits r − s from the midpoint. This is negative for |bulge| > 1, a major
            // arc, which puts the centre on the opposite side. Example: SP (1,0), EP (0,1), bulge
            // 0.4142 give midpoint (0.5,0.5), offset length 0.7071, and the chord direction turned
            // +π/2 gives (-0.7071,-0.7071), so the centre is (0,0).
            v1 = v1 * (dRadius - bulgeAbs);
            ptCenter = ptMidPoint + v1;
        }
        #endregion

        #region 由凸度相关参数求圆弧相关的半径/圆心/起终角
        /// <summary>
        /// 由凸度相关参数求圆弧相关的半径/圆心/起终角
        /// </summary>
        /// <param name="SP">弧线起点</param>
        /// <param name="EP">弧线终点</param>
        /// <param name="dBulge">弧线凸度</param>
        /// <param name="ptCenter">圆心(返回值)</param>
        /// <param name="dRadius">半径(返回值)</param>
        /// <param name="dSAngle">起始角(返回值)</param>
        /// <param name="dEAngle">终止角(返回值)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetArcInfoWithBulge(XYZ SP, XYZ EP, double dBulge,
        ref XYZ ptCenter, ref double dRadius, ref double dSAngle, ref double dEAngle)
        {
            GetCenterWithBulge(SP, EP, dBulge, ref ptCenter);

            // The radius is re-measured from the centre just computed, not taken from the bulge
            // formula.
            dRadius = SP.DistanceTo(ptCenter);

            // For a negative bulge the start and end angles are swapped, so the arc always runs
            // anticlockwise from dSAngle to dEAngle.
            if (dBulge > 0)
            {
                dSAngle = XYZUtility.GetAngle(ptCenter, SP);
                dEAngle = XYZUtility.GetAngle(ptCenter, EP);
            }
            else
            {
                dSAngle = XYZUtility.GetAngle(ptCenter, EP);
                dEAngle = XYZUtility.GetAngle(ptCenter, SP);
            }

        }
        #endregion
    }
}
