/*
 * Models a planar edge as two end points and a bulge: a bulge of zero means a straight segment,
 * and any other value means an arc whose direction follows its sign, with negative bulges turning
 * about -Z. Instances come from raw values or from a Revit Line or Arc, and ConvertToCurve turns
 * them back into Revit curves after flattening the points into the XY plane. Center, Radius,
 * Length and Offset derive arc geometry from the bulge through CurveUtilityMethod. The Self
 * methods change this object, while TransformTo and ReverseTo return new ones.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit.RevitExtension;
using ZalreNor.Math;
using VelbeNex.XYZUtility;

namespace VelbeNex.CurveUtility
{
    /// <summary>
    /// 边界信息
    /// </summary>
    public class EdgeInfo
    {
        #region 公共方法

        /// <summary>
        /// 判断数据是否为空
        /// </summary>
        public bool IsNull()
        {
            // Only the end points are checked; the bulge never makes an edge null.
            if ((StartPoint == null) || (EndPoint == null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 构造一个具有相同属性的EdgeInfo
        /// </summary>
        /// <param name="rhs"></param>
        public EdgeInfo(EdgeInfo rhs)
        {
            // The copy shares the same XYZ objects, but TransformSelf and ReverseSelf assign new
            // points rather than altering them, so changing one edge leaves the other as it was.
            StartPoint = rhs.StartPoint;
            EndPoint   = rhs.EndPoint;
            Bulge      = rhs.Bulge;
        }

        #endregion

        #region 成员变量

        /// <summary>
        /// 起始点坐标
        /// </summary>
        private XYZ _startPoint;

        /// <summary>
        /// 起始点坐标
        /// </summary>
        public XYZ StartPoint
        {
            get { return _startPoint; }
            set { _startPoint = value; }
        }

        /// <summary>
        /// 终点坐标
        /// </summary>
        private XYZ _endPoint;

        /// <summary>
        /// 终点坐标
        /// </summary>
        public XYZ EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }

        /// <summary>
        /// bulge值  凸度
        /// </summary>
        private double _bulge;

        /// <summary>
        /// bulge值  凸度
        /// </summary>
        public double Bulge
        {
            get { return _bulge; }
            set { _bulge = value; }
        }

        /// <summary>
        /// 是否为点
        /// </summary>
        public bool IsPoint
        {
            // Compares the two ends in 3D within IsAlmostEqualTo's tolerance; the bulge is not
            // considered.
            get { return (StartPoint.IsAlmostEqualTo(EndPoint)); }
        }

        /// <summary>
        /// 是否为圆弧
        /// </summary>
        public bool IsArc
        {
            // Uses MathUtility.IsEqual, so a bulge within that tolerance of zero counts as
            // straight.
            get { return !MathUtility.IsEqual(_bulge,0);}
        }

        /// <summary>
        /// 获取半径
        /// </summary>
        public double Radius
        {
            // Taken from Center, which is null for a straight edge, so the radius is only
            // meaningful when IsArc holds.
            get { return StartPoint.DistanceTo(Center); }
        }

        /// <summary>
        /// 获取圆心
        /// </summary>
        public XYZ Center
        {
            get
            {
                if (!IsArc)
                {
                    return null;
                }

                XYZ result = null;
                // CurveUtilityMethod fills the centre through the ref argument, working from both
                // ends and the bulge.
                CurveUtilityMethod.GetCenterWithBulge(_startPoint, _endPoint, _bulge, ref result);
                return result;
            }
        }

        /// <summary>
        /// 获取法向量
        /// </summary>
        public XYZ Normal
        {
            get
            {
                XYZ result = null;
                if (IsArc)
                {
                    // Arcs report their turning axis: +Z for a positive bulge, -Z for a negative
                    // one.
                    result = XYZ.BasisZ;
                    if (MathUtility.LessThan(Bulge, 0))
                    {
                        result = -result;
                    }
                }
                else
                {
                    // For a straight edge this is the unit direction from start to end, not a
                    // perpendicular.
                    result = (EndPoint - StartPoint).Normalize();
                }
                return result;
            }
        }

        #endregion

        #region 构造

        /// <summary>
        /// Bulge构造
        /// </summary>
        public EdgeInfo(XYZ startPoint , XYZ endPoint , double bulge)
        {
            StartPoint = startPoint;
            EndPoint   = endPoint;
            Bulge      = bulge;
        }

        /// <summary>
        /// Revit线条初始化
        /// </summary>
        public EdgeInfo(Curve curve )
        {
            #region 几类常用Curve处理 --> 概念转化
            // GetType is compared exactly, so only Line and Arc are converted; any other curve
            // leaves both points null, and IsNull then returns true.
            if (curve.GetType() == typeof(Line)) //线条
            {
                StartPoint = curve.GetEndPoint(0);
                EndPoint   = curve.GetEndPoint(1);
                Bulge      = 0;
            }
            else if (curve.GetType() == typeof(Arc)) //弧线
            {
                Arc arcInput = curve as Arc;
                StartPoint = curve.GetEndPoint(0);
                EndPoint   = curve.GetEndPoint(1);
                if ( !arcInput.Normal.IsAlmostEqualTo(XYZ.BasisZ)) //如果法相不为Z 才旋转
                {
                    StartPoint = curve.GetEndPoint(1);//为了保证凸度正负方向没问题,如果圆弧朝向是朝下,需要重新初始化
                    EndPoint = curve.GetEndPoint(0);
                }
                // The bulge is computed from the ordered ends and the arc's own centre; for an arc
                // whose normal is -Z, the swap makes the traversal counterclockwise about +Z.
                Bulge = CurveUtilityMethod.GetBulge(StartPoint, EndPoint, arcInput.Center, true);
            }
            #endregion
        }

        #endregion

        #region 获取基本信息方法

        /// <summary>
        /// 获取一个移动版本
        /// </summary>
        /// <returns></returns>
        public EdgeInfo TransformTo(Transform matrix)
        {
            Autodesk.Revit.DB.XYZ startPt = XYZUtilityMethod.TransformPoint(StartPoint, matrix);
            Autodesk.Revit.DB.XYZ endPt = XYZUtilityMethod.TransformPoint(EndPoint, matrix);
            // Only the points are transformed; the bulge is carried over unchanged.
            return new EdgeInfo(startPt, endPt, Bulge);
        }

        /// <summary>
        /// 自身移动一个位置
        /// </summary>
        public void TransformSelf(Transform matrix)
        {
            StartPoint = XYZUtilityMethod.TransformPoint(StartPoint, matrix);
            EndPoint = XYZUtilityMethod.TransformPoint(EndPoint, matrix);
        }

        /// <summary>
        /// 镜像一个边界
        /// </summary>
        public EdgeInfo ReverseTo()
        {
            // Describes the same geometry traversed the other way: the ends are swapped and the
            // bulge negated, so an arc keeps its centre.
            return new EdgeInfo(_endPoint, _startPoint, -Bulge);
        }

        /// <summary>
        /// 镜像自己
        /// </summary>
        public void ReverseSelf()
        {
            XYZ temp = StartPoint;
            StartPoint = EndPoint;
            EndPoint = temp;
            Bulge = -Bulge;
        }

        /// <summary>
        /// 转化为Revit的线条对象
        /// </summary>
        public Curve ConvertToCurve()
        {
            Curve resultCurve = null;
            if (IsNull())
            {
                return resultCurve;
            }

            // Both ends pass through Get2DXYZ, so the Revit curve is built from the flattened
            // points rather than the stored 3D ones.
            XYZ pt1 = VelbeNex.XYZUtility.XYZUtilityMethod.Get2DXYZ(StartPoint);
            XYZ pt2 = VelbeNex.XYZUtility.XYZUtilityMethod.Get2DXYZ(EndPoint);
            // Ends that coincide after flattening yield null, since Revit cannot build a
            // zero-length curve.
            if (pt1.IsAlmostEqualTo(pt2))
            {
                return null;
            }

            if (IsArc)
            {
                XYZ center = null;
                double radius = 0;
                double startAngle = 0;
                double endAngle = 0;
                CurveUtilityMethod.GetArcInfoWithBulge(pt1, pt2, Bulge, ref center, ref radius, ref startAngle, ref endAngle);

                //要进行几次转化 以确认正确的外部点
                double angle = MathUtility.BetweenTheAngles(startAngle, endAngle, true) / 2;
                XYZ nomal = XYZ.BasisZ;
                if (MathUtility.LessThan(Bulge, 0))
                {
                    nomal = -nomal;
                }
                XYZ startVec = pt1 - center;
                // Rotating the start radius by half the swept angle about the bulge's axis gives a
                // point in the middle of the arc, which Arc.Create needs to pick the correct side.
                // Example: with the centre at the origin, start (1,0,0), end (-1,0,0) and a half
                // angle of π/2 about +Z, the point is (0,1,0), the upper semicircle.
                XYZ midPtVec = center + VelbeNex.XYZUtility.XYZUtilityMethod.RotateTo(startVec , angle , nomal);
                resultCurve = Arc.Create(pt1, pt2, midPtVec);
                return resultCurve;
            }
            else
            {
                // Straight edges are built from the two flattened points by ObmeMexEx.HYGetBound.
                return WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(pt1, pt2);
            }
        }

        /// <summary>
        /// 获取长度
        /// </summary>
        public double Length()
        {
            if (IsArc)
            {
                XYZ center = null;
                CurveUtilityMethod.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
                double radius = center.DistanceTo(StartPoint);
                double startAngle = XYZUtilityMethod.GetAngle(center, StartPoint);
                double endAngle = XYZUtilityMethod.GetAngle(center, EndPoint);
                // Arc length is the swept angle times the radius, with the angle read from start
                // to end, or from end to start for a negative bulge so that it follows the arc's
                // direction; for example, radius 2 over a quarter turn gives π. Unlike
                // ConvertToCurve, this uses the stored points without flattening.
                double angleDis = MathUtility.BetweenTheAngles(startAngle, endAngle, true);
                if (MathUtility.LessThan(Bulge, 0))
                {
                    angleDis = MathUtility.BetweenTheAngles(endAngle, startAngle, true);
                }
                return angleDis * radius;
            }
            else
            {
                return StartPoint.DistanceTo(EndPoint);
            }
        }

        /// <summary>
        /// 获取到某个点的距离
        /// </summary>
        public double DistanceToStart(XYZ pt)
        {
            // Measures from the start to pt the same way Length does, with pt in place of the end.
            // For an arc only pt's angle about the centre counts, and for a line the straight
            // distance is returned, so pt is expected to lie on the edge.
            if (IsArc)
            {
                XYZ center = null;
                CurveUtilityMethod.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
                double radius = center.DistanceTo(StartPoint);
                double startAngle = XYZUtilityMethod.GetAngle(center, StartPoint);
                double endAngle = XYZUtilityMethod.GetAngle(center, pt);
                double angleDis = MathUtility.BetweenTheAngles(startAngle, endAngle, true);
                if (MathUtility.LessThan(Bulge, 0))
                {
                    angleDis = MathUtility.BetweenTheAngles(endAngle, startAngle, true);
                }
                return angleDis * radius;
            }
            else
            {
                return StartPoint.DistanceTo(pt);
            }
        }

        #endregion

        #region 内部帮助方法

        /// <summary>
        /// 获取一个基于XY平面的点
        /// </summary>
        protected static XYZ Get2DXYZ(XYZ point3d)
        {
            return VelbeNex.XYZUtility.XYZUtilityMethod.Get2DXYZ(point3d);
        }

        #endregion

        #region 偏移EdgeInfo

        /// <summary>
        /// 根据一个给定的边界点获取一个偏移后的EdgeInfo
        /// </summary>
        public static EdgeInfo Offset(EdgeInfo edgeInfo , double offset)
        {
            XYZ startPt = edgeInfo.StartPoint;
            XYZ endPt = edgeInfo.EndPoint;

            if (edgeInfo.IsArc)
            {
                XYZ center = edgeInfo.Center;
                // A positive offset moves the arc to the left of its run, as for a line: toward the
                // centre for a positive bulge, away from it for a negative one. The bulge is kept,
                // so the swept angle stays the same.
                double radius = edgeInfo.Radius + (MathUtility.LessThan(edgeInfo.Bulge, 0) ? offset : -offset);
                // Each end is pushed along its own radial direction to the new radius; for
                // example, radius 5 with a positive bulge and offset 1 puts both ends at radius 4
                // from the same centre.
                XYZ startVec = (startPt - center).Normalize() * radius;
                XYZ endVec = (endPt - center).Normalize() * radius;
                XYZ startPtNew = center + startVec;
                XYZ endPtNew = center + endVec;

                return new EdgeInfo(startPtNew, endPtNew, edgeInfo.Bulge);
            }
            else
            {
                // The unit direction turned +90° about Z points to the left of the run, and both
                // ends move by it times offset. For example, start (0,0,0), end (10,0,0) and
                // offset 2 give (0,2,0) and (10,2,0); a negative offset moves the edge to the
                // right.
                XYZ startOffsetVecNew = VelbeNex.XYZUtility.XYZUtilityMethod.RotateTo((endPt - startPt).Normalize(), System.Math.PI/2.0 , XYZ.BasisZ) * offset;
                XYZ startPtNew = startPt + startOffsetVecNew;
                XYZ endPtNew = endPt + startOffsetVecNew;
                return new EdgeInfo(startPtNew, endPtNew, 0);
            }
        }

        #endregion
    }
}
