/*
 * Represents one planar edge, either a straight segment or a circular arc, as two endpoints plus a
 * bulge. A bulge within tolerance of zero means a line, and its sign picks the arc's turning side:
 * positive arcs take +Z as normal, negative ones -Z. The Curve constructor flattens a Revit Line
 * or Arc into this form at Z = 0, and ConvertTo builds a Revit curve back from it. Center, Radius,
 * Length and the offset results are all rederived from the endpoints and bulge through the
 * Geometry helpers rather than stored. Transform and reverse come in pairs, one returning a new
 * edge and one changing this one in place.
 */
using NorvaDor;
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace AlnoVia.Utils
{
    /// <summary>
    /// 单段Edge（线、弧线）信息
    /// </summary>
    public class EdgeInfo
    {
        #region - 属性 -

        /// <summary>
        /// 开始点
        /// </summary>
        public XYZ StartPoint { get; set; }

        /// <summary>
        /// 结束点
        /// </summary>
        public XYZ EndPoint { get; set; }

        /// <summary>
        /// 圆弧拱曲度
        /// </summary>
        public double Bulge { get; set; }

        /// <summary>
        /// 是否为弧线
        /// </summary>
        public bool IsArc
        {
            get { return !Geometry.IsEqual(Bulge, 0); }
        }

        /// <summary>
        /// 圆心
        /// </summary>
        public XYZ Center
        {
            get
            {
                if (Geometry.IsEqual(Bulge, 0))
                    return null;

                XYZ center = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
                return center;
            }
        }

        /// <summary>
        /// 判断该EdgeInfo是否为一个点，如果是，返回true
        /// </summary>
        public bool IsPoint
        {
            get { return StartPoint.IsAlmostEqualTo(EndPoint); }
        }

        /// <summary>
        /// 弧线半径（只对圆弧有效）
        /// </summary>
        public double Radius
        {
            // Measured from StartPoint alone to the recomputed center, so the end point is assumed
            // to lie at the same distance.
            get { return StartPoint.DistanceTo(Center); }
        }

        /// <summary>
        /// 弧线的法向量（对直线返回其方向）
        /// 如果凸度大于0，直接根据绘制方向求得，绘制方向为Z轴则法向量为Z轴方向，否则法向量为-Z轴方向
        /// 如果凸度小于0，则与凸度大于0的情况相反
        /// </summary>
        public XYZ Normal
        {
            get
            {
                XYZ normal = null;

                if (IsArc)
                {
                    normal = XYZ.BasisZ;
                    if (Geometry.LessThan(Bulge, 0))
                        normal = -normal;
                }
                else
                {
                    normal = (EndPoint - StartPoint).Normalize();
                }

                return normal;
            }
        }

        #endregion

        #region - 公有方法 -

        /// <summary>
        /// 判断数据是否为空，如果有一个对象为null，则为null
        /// </summary>
        /// <returns></returns>
        public bool IsNull()
        {
            if (StartPoint == null || EndPoint == null)
                return true;
            return false;
        }

        #endregion

        #region - 构造函数 -

        /// <summary>
        /// 自己对自己的克隆构造函数(拷贝构造函数)
        /// </summary>
        /// <param name="rhs"></param>
        public EdgeInfo(EdgeInfo rhs)
        {
            // The endpoint references are shared with rhs. TransformSelf and ReverseSelf replace
            // them rather than altering them, so moving one edge later leaves the other where it
            // was.
            StartPoint = rhs.StartPoint;
            EndPoint = rhs.EndPoint;
            Bulge = rhs.Bulge;
        }

        /// <summary>
        /// 用于由端点和bulge创建EdgeInfo的构造函数
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="bulge"></param>
        public EdgeInfo(XYZ startPoint, XYZ endPoint, double bulge)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            Bulge = bulge;
        }

        /// <summary>
        /// 默认Bulge为0，即默认参数构造值为直线的数据
        /// 用于由Curve创建EdgeInfo的构造函数
        /// </summary>
        /// <param name="curve"></param>
        public EdgeInfo(Curve curve, bool isKeepClockwiseDirectionWithArc = false)
        {
            // Only exact Line and Arc types are handled; any other curve leaves both endpoints
            // null and Bulge zero, which IsNull then reports as true. Z is dropped from every
            // point, so a sloped curve is read as its plan projection.
            if (curve.GetType() == typeof(Line))
            {
                StartPoint = Get2DXYZ(curve.GetHYEndPoint(0));
                EndPoint = Get2DXYZ(curve.GetHYEndPoint(1));
                Bulge = 0;
            }
            else if (curve.GetType() == typeof(Arc))
            {
                var arc = curve as Arc;
                StartPoint = Get2DXYZ(curve.GetHYEndPoint(0));
                EndPoint = Get2DXYZ(curve.GetHYEndPoint(1));
                if (isKeepClockwiseDirectionWithArc)
                {
                    var isUpside = true;
                    // With the flag set, the curve's own start-to-end order is kept and the arc's
                    // normal decides the bulge side: +Z is passed as upside, and anything else as
                    // not upside.
                    if (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ))
                        isUpside = false;
                    Bulge = Geometry.GetBulge(StartPoint, EndPoint, Get2DXYZ(arc.Center), isUpside);
                }
                else
                {
                    // A Revit arc runs counterclockwise about its own normal, so an arc whose
                    // normal is not +Z is swapped end for end. The run is then counterclockwise
                    // about +Z, and GetBulge is always called with upside true.
                    if (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        StartPoint = Get2DXYZ(curve.GetHYEndPoint(1));
                        EndPoint = Get2DXYZ(curve.GetHYEndPoint(0));
                    }
                    Bulge = Geometry.GetBulge(StartPoint, EndPoint, Get2DXYZ(arc.Center), true);
                }
            }
        }

        #endregion

        #region - 公有方法 -

        /// <summary>
        /// 使用Transform进行坐标变换
        /// 返回变换后的值
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public EdgeInfo TransformTo(Transform matrix)
        {
            // Both endpoints pass through the transform without being flattened, and the bulge is
            // copied as is. The center is not transformed itself but rederived from the new
            // endpoints when next read.
            var startPoint = Geometry.TransformPoint(StartPoint, matrix);
            var endPoint = Geometry.TransformPoint(EndPoint, matrix);

            return new EdgeInfo(startPoint, endPoint, Bulge);
        }

        /// <summary>
        /// 使用Transform进行坐标变换
        /// 自身改变
        /// </summary>
        /// <param name="matrix"></param>
        public void TransformSelf(Transform matrix)
        {
            StartPoint = Geometry.TransformPoint(StartPoint, matrix);
            EndPoint = Geometry.TransformPoint(EndPoint, matrix);
        }

        /// <summary>
        /// 反转EdgeInfo方向，返回变换后的值
        /// </summary>
        /// <returns></returns>
        public EdgeInfo ReverseTo()
        {
            // Swapping the ends and negating the bulge traces the same arc backwards. An edge from
            // A to B with bulge 0.5 becomes B to A with bulge -0.5, and Normal flips from +Z to
            // -Z.
            return new EdgeInfo(EndPoint, StartPoint, -Bulge);
        }

        /// <summary>
        /// 反转EdgeInfo方向，自身改变
        /// </summary>
        public void ReverseSelf()
        {
            var startPoint = StartPoint;
            StartPoint = EndPoint;
            EndPoint = startPoint;
            Bulge = -Bulge;
        }

        /// <summary>
        /// 转换为Curve（直线或圆弧）
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public Curve ConvertTo(Application app)
        {
            Curve retBound = null;
            if (IsNull())
            {
                return retBound;
            }

            // Endpoints are flattened again here, so an edge lifted off Z = 0 by TransformSelf is
            // still built in plan. Ends that coincide after flattening give null, since no
            // zero-length curve can be made.
            var startPoint = Get2DXYZ(StartPoint);
            var endPoint = Get2DXYZ(EndPoint);

            if (startPoint.IsAlmostEqualTo(endPoint))
            {
                return retBound;
            }

            if (IsArc)
            {
                XYZ centerPoint = null;
                double radius = 0;
                double startAngle = 0;
                double endAngle = 0;
                Geometry.GetArcInfoWithBulge(startPoint, endPoint, Bulge, ref centerPoint,
                    ref radius, ref startAngle, ref endAngle);

                // Half the sweep locates the arc's midpoint: rotating the center-to-start vector
                // by it about +Z, or about -Z for a negative bulge, lands halfway along the arc.
                // For start (1,0), end (0,1), center (0,0) and a positive bulge, a 90° sweep gives
                // 45°, and (1,0) rotated 45° yields the midpoint (0.707,0.707), which fixes the
                // arc's side for the three-point arc.
                var angle = Geometry.BetweenTheAngles(startAngle, endAngle, true) / 2;
                var upAxis = XYZ.BasisZ;
                if (Geometry.LessThan(Bulge, 0))
                    upAxis = -upAxis;

                var perpendicularLine = startPoint - centerPoint;
                var middlePoint = centerPoint + Geometry.RotateTo(perpendicularLine, angle, upAxis);

                return RevitDocumentExtension.CreatHYArc(app, startPoint, endPoint, middlePoint);
            }
            else
            {
                return startPoint.HYGetBound(endPoint);
            }
        }

        /// <summary>
        /// 求长度
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            // The sweep runs from the start angle to the end angle, or the other way round for a
            // negative bulge so that it follows the clockwise run. Radius 2 with a quarter-turn
            // sweep gives π, about 3.14.
            if (IsArc)
            {
                XYZ center = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
                var radius = center.DistanceTo(StartPoint);
                var startAngle = Geometry.getAngle(center, StartPoint);
                var endAngle = Geometry.getAngle(center, EndPoint);
                var angle = Geometry.BetweenTheAngles(startAngle, endAngle, true);
                if (Geometry.LessThan(Bulge, 0))
                    angle = Geometry.BetweenTheAngles(endAngle, startAngle, true);
                return angle * radius;
            }
            else
            {
                return StartPoint.DistanceTo(EndPoint);
            }
        }

        /// <summary>
        /// 取得某一点到该EdgeInfo曲线起点的长度
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public double DistanceToStart(XYZ pt)
        {
            // Same measure as Length but with pt in place of EndPoint. For arcs only pt's angle
            // about the center matters, so a point off the arc is measured as its radial
            // projection. For lines it is the straight distance from the start, not a distance
            // along the line.
            if (IsArc)
            {
                XYZ center = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
                var radius = center.DistanceTo(StartPoint);
                var startAngle = Geometry.getAngle(center, StartPoint);
                var endAngle = Geometry.getAngle(center, pt);
                var angle = Geometry.BetweenTheAngles(startAngle, endAngle, true);
                if (Geometry.LessThan(Bulge, 0))
                    angle = Geometry.BetweenTheAngles(endAngle, startAngle, true);
                return angle * radius;
            }
            else
            {
                return StartPoint.DistanceTo(pt);
            }
        }

        /// <summary>
        /// Drops Z so that every edge built from a Curve lies in the plane Z = 0.
        /// </summary>
        protected static XYZ Get2DXYZ(XYZ point3d)
        {
            return new XYZ(point3d.X, point3d.Y, 0);
        }

        /// <summary>
        /// offset单段Edge
        /// </summary>
        /// <param name="edgeInfo"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static EdgeInfo Offset(EdgeInfo edgeInfo, double offset)
        {
            var start = edgeInfo.StartPoint;
            var end = edgeInfo.EndPoint;
            // Arcs offset radially to the left of their run, as lines do: a positive offset shrinks
            // a positive bulge's radius and grows a negative one's. Radius 5, bulge below zero,
            // offset -2 puts both ends on radius 3 at the same angles, keeping the bulge.
            if (edgeInfo.IsArc)
            {
                var center = edgeInfo.Center;
                // On the shrinking side the offset must stay below the radius; at equal size both
                // new ends fall on the center.
                var radius = edgeInfo.Radius + (Geometry.LessThan(edgeInfo.Bulge, 0) ? offset : -offset);
                var startVector = (start - center).Normalize() * radius;
                var endVector = (end - center).Normalize() * radius;
                var newStart = center + startVector;
                var newEnd = center + endVector;

                // A plain EdgeInfo is returned, so subclass data such as a thickness is not
                // carried to the offset edge.
                return new EdgeInfo(newStart, newEnd, edgeInfo.Bulge);
            }

            // Rotating the unit run direction a quarter turn about +Z points left of the run, so a
            // positive offset moves a line left: start (0,0), end (10,0) and offset 2 give (0,2)
            // to (10,2).
            var offsetVector = Geometry.RotateTo((end - start).Normalize(), Math.PI / 2, XYZ.BasisZ) * offset;
            var p1 = start + offsetVector;
            var p2 = end + offsetVector;

            return new EdgeInfo(p1, p2, 0);
        }

        #endregion
    }
}
