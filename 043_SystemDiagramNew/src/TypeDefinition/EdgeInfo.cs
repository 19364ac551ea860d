/*
 * Holds one edge as a start point, an end point and a bulge, where a bulge of zero means a
 * straight segment and any other value means an arc. Edges are built from a Revit Line or Arc,
 * from raw values, or copied from another edge. Length and GetProjLine then read the stored values
 * through the Geometry helpers. An arc's center is not stored; it is rebuilt from the two points
 * and the bulge whenever it is needed.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// 包含edge的起始点，结束点与弧度，若bulge为0，为直线
    /// </summary>
    public class EdgeInfo
    {
        public EdgeInfo(EdgeInfo rhs)
        {
            StartPoint = rhs.StartPoint;
            EndPoint = rhs.EndPoint;
            Bulge = rhs.Bulge;
        }
        //构造函数
        public EdgeInfo(XYZ startPoint, XYZ endPoint, double bulge)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            Bulge = bulge;
        }

        /// <summary>
        /// Only curves whose runtime type is exactly Line or Arc are converted; any other curve
        /// leaves both points null and the bulge at zero.
        /// </summary>
        public EdgeInfo(Curve curve)
        {
            //将Curve类转换为EdgeInfo
            if (curve.GetType() == typeof(Line))
            {
                //如果是直线，直接构造
                StartPoint = curve.GetHYEndPoint(0);
                EndPoint = curve.GetHYEndPoint(1);
                Bulge = 0;
            }
            else if (curve.GetType() == typeof(Arc))
            {
                //如果是弧线
                Arc arc = curve as Arc;
                StartPoint = curve.GetHYEndPoint(0);
                EndPoint = curve.GetHYEndPoint(1);
                // The last argument says whether the arc's normal matches BasisZ, so arcs with
                // opposite normals can yield different bulges for the same endpoints.
                Bulge = Geometry.GetBulge(
                    StartPoint,
                    EndPoint,
                    arc.Center,
                    arc.Normal.IsAlmostEqualTo(XYZ.BasisZ));
            }
        }

        public double Length()
        {
            if (IsArc)
            {
                XYZ center = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
                double radius = center.DistanceTo(StartPoint);
                double angle1 = Geometry.getAngle(center, StartPoint);
                double angle2 = Geometry.getAngle(center, EndPoint);
                double Angle = Geometry.BetweenTheAngles(angle1, angle2, true);
                // A negative bulge turns the other way, so the sweep is measured from the end
                // angle back to the start angle instead.
                if (Geometry.LessThan(Bulge, 0))
                {
                    Angle = Geometry.BetweenTheAngles(angle2, angle1, true);
                }

                // Arc length is sweep times radius; for example, a quarter turn (π/2) with radius
                // 2 gives about 3.14.
                return Angle * radius;
            }
            else
            {
                return StartPoint.DistanceTo(EndPoint);
            }
        }

        /// <summary>
        /// 获取投影线
        /// </summary>
        internal Line GetProjLine(Transform transform)
        {
            // Both ends pass through Geometry.GetXY before the projected line is built with the
            // given transform.
            return Geometry.JointProjLine(Geometry.GetXY(StartPoint), Geometry.GetXY(EndPoint), transform);
        }
        //存储一条边的信息
        private XYZ _StartPoint;
        private XYZ _EndPoint;
        private double _Bulge;

        public XYZ StartPoint
        {
            get { return _StartPoint; }
            set { _StartPoint = value; }
        }

        public XYZ EndPoint
        {
            get { return _EndPoint; }
            set { _EndPoint = value; }
        }

        public double Bulge
        {
            get { return _Bulge; }
            set { _Bulge = value; }
        }
        public bool IsArc { get { return !Geometry.IsEqual(Bulge, 0); } }
    }
}
