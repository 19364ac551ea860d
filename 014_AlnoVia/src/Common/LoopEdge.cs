/*
 * Describes one edge of a planar loop as a start point, an end point and a bulge. A bulge of zero
 * marks a straight line, and any other value an arc whose sign picks the side: positive maps to a
 * +Z normal, negative to -Z. Edges are built from Revit curves or raw values and turned back into
 * Revit curves by rebuilding the arc's center and midpoint through Geometry helpers. Moving an
 * endpoint through its setter recomputes the bulge first, while SetElevation and Move shift the
 * points without touching it.
 */
using NorvaDor;
using System;
using Autodesk.Revit.DB;
using AlnoVia.Utils;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace AlnoVia.Common
{
    /// <summary>
    /// edge可以分为直线和圆弧，用以下属性描述，如果Bulge等于0，则表示该边为线，否则为圆弧
    /// </summary>
    public class LoopEdge
    {
        /// <summary>
        /// 起点坐标
        /// </summary>
        public XYZ StartPoint
        {
            get { return _startPoint; }
            // SetBulge runs before the field is written, so the center it derives comes from the
            // old endpoints and the current bulge; writing the field first would derive a
            // different center.
            set 
            {
                SetBulge(value, EndPoint); 
                _startPoint = value;
            }
        }
        /// <summary>
        /// 终点坐标
        /// </summary>
        public XYZ EndPoint
        {
            get { return _endPoint; }
            set 
            {
                SetBulge(StartPoint, value);
                _endPoint = value;
            }
        }
        /// <summary>
        /// 边的凸度，用以标识这是条直线还是弧线
        /// </summary>
        public double Bulge
        {
            get { return _bulge; }
        }
        /// <summary>
        /// 是否为圆弧
        /// </summary>
        public bool IsArc
        {
            // Bulge is compared with tolerance, so a tiny nonzero bulge counts as a straight line.
            get { return !Geometry.IsEqual(_bulge, 0); }
        }
        /// <summary>
        /// 曲线Id，如果存在作为模型的参照线的话
        /// </summary>
        public ElementId CurveId
        {
            get { return _curveId; }
        }
        /// <summary>
        /// 曲线类型
        /// </summary>
        public EdgeType TheEdgeType{get;set;}

        /// <summary>
        /// 拷贝构造
        /// </summary>
        /// <param name="rhs"></param>
        public LoopEdge(LoopEdge rhs)
        {
            _startPoint = rhs._startPoint;
            _endPoint = rhs._endPoint;
            _bulge = rhs._bulge;
            _curveId = rhs._curveId;
            TheEdgeType = rhs.TheEdgeType;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="bulge"></param>
        /// <param name="curveId"></param>
        /// <param name="edgeType"></param>
        public LoopEdge(XYZ startPoint, XYZ endPoint, double bulge, ElementId curveId, EdgeType edgeType)
        {
            _startPoint = startPoint;
            _endPoint = endPoint;
            _bulge = bulge;
            _curveId = curveId;
            TheEdgeType = edgeType;
        }

        /// <summary>
        /// 根据实际线生成一条边的类
        /// </summary>
        /// <param name="curveIn"></param>
        /// <param name="edgeType"></param>
        /// <param name="bConverse"></param>
        /// <param name="curveId"></param>
        public LoopEdge(Curve curveIn, EdgeType edgeType = EdgeType.ET_Extensible, bool bConverse = false, ElementId curveId = null)
        {
            _startPoint = curveIn.GetEndPoint(0);
            _endPoint = curveIn.GetEndPoint(1);
            _bulge = 0;
            //如果是圆弧，则记录凸度
            Arc arc = curveIn as Arc;
            // Non-arc curves keep a bulge of zero. For an arc, the bulge is computed with the flag
            // true and negated when the arc normal is not +Z, so an arc turning clockwise in plan
            // gets a negative bulge, matching Normal().
            if (null != arc)
            {
                XYZ center = arc.Center;
                double bulge = Geometry.GetBulge(_startPoint, _endPoint, center, true);
                if (arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) == false)
                {
                    bulge *= -1;
                }
                _bulge = bulge;
            }
            //翻转起点和终点
            if (bConverse)
            {
                _startPoint = curveIn.GetEndPoint(1);
                _endPoint = curveIn.GetEndPoint(0);
                _bulge *= -1;
            }

            _curveId = curveId;
            TheEdgeType = edgeType;
        }
        /// <summary>
        /// 生成一条曲线
        /// </summary>
        /// <returns></returns>
        public Curve GetCurve()
        {
            //圆弧
            if (this.IsArc)
            {
                // Center and normal recreate the arc's middle point, and the three-point
                // Arc.Create uses it to fix which side of the chord the arc runs on.
                XYZ center = Center();
                XYZ middlePoint = Geometry.CalculatMidPoint(StartPoint, EndPoint, center, Normal());
                return Autodesk.Revit.DB.Arc.Create(StartPoint, EndPoint, middlePoint);
            }
            //直线
            else
            {
                return StartPoint.HYGetBound(EndPoint);
            }
        }
        /// <summary>
        /// 获取圆心
        /// </summary>
        /// <returns></returns>
        public XYZ Center()
        {
            // Lines have no center or normal, so null is returned for them.
            if (this.IsArc == false) return null;
            XYZ center = null;
            Geometry.GetCenterWithBulge(this.StartPoint, this.EndPoint, this.Bulge, ref center);
            return center;
        }
        /// <summary>
        /// 获取法线
        /// </summary>
        /// <returns></returns>
        public XYZ Normal()
        {
            if (this.IsArc == false) return null;
            if (Geometry.GreaterThan(this.Bulge, 0)) return XYZ.BasisZ;
            else return -XYZ.BasisZ;
        }
        /// <summary>
        /// 设置标高
        /// </summary>
        /// <param name="elevation"></param>
        public void SetElevation(double elevation)
        {
            // Only Z changes; the bulge is left as it was.
            _startPoint = new XYZ(_startPoint.X, _startPoint.Y, elevation);
            _endPoint = new XYZ(_endPoint.X, _endPoint.Y, elevation);
        }
        /// <summary>
        /// 转化为曲线
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public Curve ConvertToCurve(Autodesk.Revit.ApplicationServices.Application app)
        {
            // Any exception while building the curve is caught and reported as null, so callers
            // must check the result.
            try
            {
                //圆弧
                if (this.IsArc)
                {
                    XYZ center = Center();
                    XYZ middlePoint = Geometry.CalculatMidPoint(StartPoint, EndPoint, center, Normal());
                    return app.CreatHYArc(StartPoint, EndPoint, middlePoint);
                }
                //直线
                else
                {
                    return StartPoint.HYGetBound(EndPoint);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 根据start,endPoint变化，重新计算bulge
        /// </summary>
        /// <param name="oldStartPoint"></param>
        /// <param name="oldEndPoint"></param>
        private void SetBulge(XYZ oldStartPoint, XYZ oldEndPoint)
        {
            // For an arc, the current center is derived from the stored endpoints and bulge. The
            // bulge is then recomputed for the passed endpoint pair about that same center,
            // keeping its sign side. Lines return at once and keep a bulge of zero.
            if (this.IsArc == false) return;
            XYZ Center = null;
            Geometry.GetCenterWithBulge(this.StartPoint, this.EndPoint, this.Bulge, ref Center);
            _bulge = Geometry.GetBulge(oldStartPoint, oldEndPoint, Center, Geometry.GreaterThan(Bulge, 0));
        }
        /// <summary>
        /// 整体移动
        /// </summary>
        /// <param name="offset"></param>
        public void Move(XYZ offset)
        {
            // A pure translation keeps the arc's shape, so the bulge stays valid.
            _startPoint += offset;
            _endPoint += offset;
        }
        private XYZ _startPoint;
        private XYZ _endPoint;
        private double _bulge;
        private ElementId _curveId;

        /// <summary>
        /// Edgeo类型
        /// </summary>
        public enum EdgeType
        {
            /// <summary>
            /// 固定边
            /// </summary>
            ET_Fixed,
            /// <summary>
            /// 可变边
            /// </summary>
            ET_Extensible
        }
    }
}
