/*
 * Extends an edge with a thickness and a host element id. From these it derives the two parallel
 * boundary edges at half the thickness on each side, plus the short segments that join them to the
 * centreline at both ends. It is built through the base Curve constructor with the flag off, so
 * arcs are flattened and reordered as that constructor does before any offset is made.
 */
using NorvaDor;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace AlnoVia.Utils
{
    /// <summary>
    /// 带有厚度和ElementId的EdgeInfo
    /// </summary>
    public class ThicknessOfEdgeInfo : EdgeInfo
    {
        #region - 字段 -

        private double _thickness;
        private ElementId _hostElementId;

        #endregion

        #region - 属性 -

        /// <summary>
        /// 障碍物的厚度
        /// </summary>
        public double Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }

        /// <summary>
        /// 创建其依据的HostElement的ElementId
        /// </summary>
        public ElementId HostElementId
        {
            get { return _hostElementId; }
            set { _hostElementId = value; }
        }

        #endregion

        #region - 构造函数 -

        public ThicknessOfEdgeInfo(Curve curve, double thickness, ElementId hostElementId) : base(curve, false)
        {
            HostElementId = ElementId.InvalidElementId;
            _thickness = thickness;
            _hostElementId = hostElementId;
        }

        #endregion

        #region - 公有方法 -

        /// <summary>
        /// 返回该curve的两段正负厚度偏移线
        /// </summary>
        /// <param name="negativeLine"></param>
        /// <param name="positiveLine"></param>
        public void GetDoubleLine(ref EdgeInfo negativeLine, ref EdgeInfo positiveLine)
        {
            // For arcs the sign is flipped when Normal is -Z, that is when Bulge is negative,
            // which cancels Offset's own sign swap. So negativeLine always has the larger radius
            // and positiveLine the smaller: radius 5 and thickness 0.4 give 5.2 and 4.8 for either
            // bulge sign. For lines, negativeLine lies right of the run and positiveLine left.
            if (IsArc)
            {
                var endUpward = true;
                if (Normal.IsAlmostEqualTo(-XYZ.BasisZ)) endUpward = false;

                var signal = -1;
                if (endUpward) signal = 1;

                negativeLine = Offset(this, -_thickness / 2 * signal);
                positiveLine = Offset(this, _thickness / 2 * signal);
            }
            else
            {
                negativeLine = Offset(this, -_thickness / 2);
                positiveLine = Offset(this, _thickness / 2);
            }
        }

        /// <summary>
        /// 得到端线
        /// </summary>
        /// <param name="endsLineList"></param>
        public void GetEndsLine(ref List<EdgeInfo> endsLineList)
        {
            // A zero thickness adds nothing to the list, since the offset ends would coincide with
            // the centreline ends.
            if (Geometry.IsEqual(Thickness, 0))
                return;

            EdgeInfo negativeLine = null;
            EdgeInfo positiveLine = null;
            if (IsArc)
            {
                var endUpward = true;
                if (Normal.IsAlmostEqualTo(-XYZ.BasisZ)) endUpward = false;

                var signal = -1;
                if (endUpward) signal = 1;

                negativeLine = Offset(this, -_thickness / 2 * signal);
                positiveLine = Offset(this, _thickness / 2 * signal);
            }
            else
            {
                negativeLine = Offset(this, -_thickness / 2);
                positiveLine = Offset(this, _thickness / 2);
            }


            // Each of the four segments is straight and runs from an offset edge's end to the
            // matching centreline end, negative side first and the start before the finish. They
            // are appended, so the list must already exist.
            var arrow1 = new EdgeInfo(negativeLine.StartPoint, StartPoint, 0);
            endsLineList.Add(arrow1);

            var arrow2 = new EdgeInfo(positiveLine.StartPoint, StartPoint, 0);
            endsLineList.Add(arrow2);

            var arrow3 = new EdgeInfo(negativeLine.EndPoint, EndPoint, 0);
            endsLineList.Add(arrow3);

            var arrow4 = new EdgeInfo(positiveLine.EndPoint, EndPoint, 0);
            endsLineList.Add(arrow4);
        }

        #endregion
    }
}
