/*
 * Holds one boundary segment as two points and a bulge, where a bulge equal to zero means a
 * straight line and any other value means an arc. GetCurve turns it into a Revit Curve: an arc is
 * built through its two ends and a midpoint found from the bulge's center, and a line comes from
 * ObmeMexEx.HYGetBound.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using NorvaDor;

namespace AlnoVia.StructurePoleSuit
{
    public class Edge
    {
        private XYZ _StartPoint;
        private XYZ _EndPoint;
        private double _Bulge;

        public XYZ StartPoint
        {
            get
            {
                return _StartPoint;
            }
            set { _StartPoint = value; }
        }

        public XYZ EndPoint
        {
            get
            {
                return _EndPoint;
            }
            set { _EndPoint = value; }
        }

        public double Bulge
        {
            get
            {
                return _Bulge;
            }

            set { _Bulge = value; }
        }

        public bool IsArc
        {
            get
            {
                // The comparison uses the Geometry.IsEqual tolerance, so a bulge within that
                // tolerance of zero counts as straight.
                return (Geometry.IsEqual(_Bulge, 0.0) == false);
            }
        }

        public Edge(Edge rhs)
        {
            _StartPoint = rhs._StartPoint;
            _EndPoint = rhs._EndPoint;
            _Bulge = rhs._Bulge;
        }

        /// <summary>
        /// 添加构造函数
        /// </summary>
        /// <param name="startPoint">起始节点</param>
        /// <param name="endPoint">终结节点</param>
        /// <param name="bulge">凸度</param>
        public Edge(XYZ startPoint, XYZ endPoint, double bulge)
        {
            _StartPoint = startPoint;
            _EndPoint = endPoint;
            _Bulge = bulge;
        }

        public Curve GetCurve(Application revitApp)
        {
            Curve curve = null;
            if (this.IsArc)
            {
                XYZ center = new XYZ();
                Geometry.GetCenterWithBulge(this.StartPoint, this.EndPoint, this.Bulge, ref center);
                XYZ newAxis = XYZ.BasisZ;
                // A negative bulge flips the axis so the midpoint is taken on the side of the
                // chord that matches the arc's turning direction.
                if (Geometry.LessThan(this.Bulge, 0.0))
                {
                    newAxis = -XYZ.BasisZ;
                }

                XYZ midPoint = Geometry.CalculatMidPoint(this.StartPoint, this.EndPoint, center, newAxis);
                curve = revitApp.CreatHYArc(this.StartPoint, this.EndPoint, midPoint);
            }
            else
            {
                curve = ObmeMexEx.HYGetBound(this.StartPoint, this.EndPoint);
            }

            return curve;
        }
    }
}
