/*
 * Two Revit arc jigs that collect three picked points one at a time, paint a preview while each
 * pick waits, and then build a Revit Arc. XArcJig takes center, start and end, snapping the end
 * onto the circle fixed by center and start; XArc3PtJig takes start, end and a point on the arc.
 * Each Pick method stores the points already known, sets the stage that Draw switches on, blocks
 * in PickPoint and resets the stage to eNoOper. CreateCurves reads the stored points, so the picks
 * must run in order first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TelviNex
{
    #region XArcJig
    /// <summary>
    /// 画圆弧
    /// </summary>
    public class XArcJig : XUiJigBase
    {
        /// <summary>
        /// Names the pick in progress; Draw chooses its preview from it, and it is eNoOper whenever
        /// no pick is running.
        /// </summary>
        public enum EStage
        {
            eNoOper,
            ePtCenter,
            ePtStart,
            ePtEnd
        }

        #region Filed defind
        /// <summary>
        /// Points gathered so far; a failed or cancelled pick leaves null in the point it was
        /// collecting, which CreateCurves checks before building anything.
        /// </summary>
        private XYZ _ptCenter;
        private XYZ _ptStart;
        private XYZ _ptEnd;
        private EStage _jigStage;
        #endregion

        #region Properties
        public XYZ CenterPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ptCenter; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ptCenter = value; }
        }

        public XYZ StartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ptStart; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ptStart = value; }
        }

        public XYZ EndPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ptEnd; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ptEnd = value; }
        }

        public EStage JigStage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _jigStage; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _jigStage = value; }
        }
        #endregion

        #region Construction
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XArcJig(UIDocument uiDoc) : base(uiDoc)
        {
            JigStage = EStage.eNoOper;
        }
        #endregion

        #region Operations
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ PickCenterPoint(string strPrompt = "请确定圆弧中心点：")
        {
            try
            {
                JigStage = EStage.ePtCenter;
                CenterPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                // Any exception from PickPoint, such as the user cancelling the pick, turns into a
                // null result instead of propagating.
                CenterPoint = null;
            }

            JigStage = EStage.eNoOper;

            return CenterPoint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ PickStartPoint(XYZ ptCenter, string strPrompt = "请确定圆弧起点：")
        {
            try
            {
                JigStage = EStage.ePtStart;
                // Draw's circle preview needs the center, so it is stored before PickPoint blocks.
                CenterPoint = ptCenter;
                StartPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                StartPoint = null;
            }

            JigStage = EStage.eNoOper;

            return StartPoint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ PickEndPoint(XYZ ptCenter, XYZ ptStart, string strPrompt = "请确定圆弧终点：")
        {
            try
            {
                JigStage = EStage.ePtEnd;
                CenterPoint = ptCenter;
                StartPoint = ptStart;
                EndPoint = UiDoc.Selection.PickPoint(strPrompt);
                // The pick is replaced by its nearest point on the circle through the start around
                // the center, in a plane facing the view, so the end lies at the start radius.
                EndPoint = GetOnCurvePoint(EndPoint);
            }
            catch
            {
                // Reached on failure of either the pick or the snapping, so EndPoint becomes null
                // in both cases.
                EndPoint = null;
            }

            JigStage = EStage.eNoOper;

            return EndPoint;
        }
        #endregion

        #region Overrides
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(System.Windows.Forms.PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);

            // While the start is pending, the preview is a circle about the center whose radius
            // follows the cursor position m_ptCur.
            if (JigStage == EStage.ePtStart)
            {
                System.Drawing.Graphics g = paintEventArgs.Graphics;
                System.Drawing.Point ptCenter = Revit2Client(CenterPoint);
                int radius = XDrawable2D.GetDistance(ptCenter, m_ptCur);
                XCircle2D circle = new XCircle2D(ptCenter, radius);
                XGraphics gra = new XGraphics(g, JigPen);
                circle.Draw(gra);
            }
            else if (JigStage == EStage.ePtEnd)
            {
                // Any exception while building the preview is swallowed, so that frame simply
                // shows no arc.
                try
                {
                    XYZ xyzEnd = Client2Revit(m_ptCur);
                    // The cursor is snapped to the circle just as PickEndPoint does, so the
                    // preview matches the arc that will be created.
                    xyzEnd = GetOnCurvePoint(xyzEnd); 
                    XYZ midPt = StartPoint + 0.5 * (xyzEnd - StartPoint);
                    // Projecting the chord midpoint outward lands on the middle of the shorter arc
                    // between start and end; in a plan view with center at the origin, start
                    // (10,0,0) and end (0,10,0), the midpoint (5,5,0) projects to about
                    // (7.07,7.07,0).
                    XYZ onCurvePoint = GetOnCurvePoint(midPt);
                    XArc2D arc = new XArc2D(Revit2Client(StartPoint), Revit2Client(xyzEnd), Revit2Client(onCurvePoint));
                    XGraphics grap = new XGraphics(paintEventArgs.Graphics, JigPen);
                    arc.Draw(grap);
                }
                catch
                {

                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Curve> CreateCurves()
        {
            List<Curve> curves = new List<Curve>();

            try
            {
                // All three picks must have succeeded; otherwise the list is returned empty.
                if (CenterPoint != null && StartPoint != null && EndPoint != null)
                {
                    XYZ midPt = StartPoint + 0.5 * (EndPoint - StartPoint);
                    // Same chord-midpoint construction as the preview, so the created arc is the
                    // one that was shown.
                    XYZ onCurvePoint = GetOnCurvePoint(midPt);

                    // Any exception from Arc.Create is swallowed and leaves the list empty.
                    Arc arc = Arc.Create(StartPoint, EndPoint, onCurvePoint);

                    curves.Add(arc);
                }
            }
            catch
            {

            }
            return curves;
        }
        #endregion

        #region Auxiliary Functions
        /// <summary>
        /// Returns the point nearest to the argument on the full circle of radius CenterPoint to
        /// StartPoint about CenterPoint, in the plane through the center normal to the active view
        /// direction. CenterPoint, StartPoint and an active view must be set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetOnCurvePoint(XYZ ptEnd)
        {
            double radius = CenterPoint.DistanceTo(StartPoint);

            // 与视图平面平行的平面
            Plane plane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(UiDoc.ActiveView.ViewDirection,
                CenterPoint);

            Arc arcFilter = Arc.Create(plane, radius, 0.0, Math.PI);
            // Arc.Create needs an angle range, so a half arc is built; unbinding it makes it the
            // full circle, so Project cannot clamp to an arc end.
            arcFilter.MakeUnbound();

            return arcFilter.Project(ptEnd).XYZPoint;
        }
        #endregion
    }
    #endregion


    #region XArc3PtJig
    /// <summary>
    /// 三点画圆弧
    /// </summary>
    public class XArc3PtJig : XUiJigBase
    {
        /// <summary>
        /// Same role as in XArcJig: eEndPt paints a rubber-band line, eOnCurvePt an arc through the
        /// cursor.
        /// </summary>
        public enum EStage
        {
            eNoOper,
            eStartPt,
            eEndPt,
            eOnCurvePt
        }

        #region Filed defind
        private XYZ _ptStart;
        private XYZ _ptEnd;
        private XYZ _ptOnCurve;
        private EStage _jigStage;
        #endregion

        #region Properties
        public XYZ StartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ptStart; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ptStart = value; }
        }

        public XYZ EndPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ptEnd; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ptEnd = value; }
        }

        public XYZ OnCurvePoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ptOnCurve; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ptOnCurve = value; }
        }

        public EStage JigStage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _jigStage; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _jigStage = value; }
        }
        #endregion

        #region Construction
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XArc3PtJig(UIDocument uiDoc) : base(uiDoc)
        {
            JigStage = EStage.eNoOper;
        }
        #endregion

        #region Operations
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ PickStartPoint(string strPrompt = "请确定圆弧起点：")
        {
            try
            {
                JigStage = EStage.eStartPt;
                StartPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                StartPoint = null;
            }

            JigStage = EStage.eNoOper;

            return StartPoint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ PickEndPoint(XYZ ptStart, string strPrompt = "请确定圆弧终点：")
        {
            try
            {
                JigStage = EStage.eEndPt;
                StartPoint = ptStart;
                EndPoint = UiDoc.Selection.PickPoint(strPrompt);

                // GetAxisPoint may return a replacement point computed from the pick and the
                // start; when it returns null the raw pick is kept.
                XYZ ptEnd = JigFuncs.GetAxisPoint(UiDoc, EndPoint, StartPoint);
                if (!(ptEnd is null))
                    EndPoint = ptEnd;
            }
            catch
            {
                EndPoint = null;
            }

            JigStage = EStage.eNoOper;

            return EndPoint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ PickOnCurvePoint(XYZ ptStart, XYZ ptEnd, string strPrompt = "请确定圆弧上的点：")
        {
            try
            {
                JigStage = EStage.eOnCurvePt;
                StartPoint = ptStart;
                EndPoint = ptEnd;
                OnCurvePoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                OnCurvePoint = null;
            }

            JigStage = EStage.eNoOper;

            return OnCurvePoint;
        }
        #endregion

        #region Overrides
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(System.Windows.Forms.PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);

            if (JigStage == EStage.eEndPt)
            {
                System.Drawing.Point ptStart = Revit2Client(StartPoint);

                System.Drawing.Graphics g = paintEventArgs.Graphics;

                // The same replacement as in PickEndPoint is applied to the cursor, and m_ptCur is
                // overwritten so the line below ends where the pick would store its point.
                XYZ ptCurCS = Client2Revit(m_ptCur);

                XYZ ptEnd = JigFuncs.GetAxisPoint(UiDoc, ptCurCS, StartPoint);
                if (!(ptEnd is null))
                {
                    m_ptCur = Revit2Client(ptEnd);
                    DrawAxisLine(g, StartPoint, ptEnd);
                }

                XLine2D line = new XLine2D(ptStart, m_ptCur);
                XGraphics gra = new XGraphics(g, JigPen);
                line.Draw(gra);
            }
            else if (JigStage == EStage.eOnCurvePt)
            {
                System.Drawing.Point ptStart = Revit2Client(StartPoint);
                System.Drawing.Point ptEnd = Revit2Client(EndPoint);
                // The cursor is the live third point; any exception from XArc2D is swallowed so
                // the frame shows no arc.
                System.Drawing.Point ptOnCurve = m_ptCur;

                System.Drawing.Graphics g = paintEventArgs.Graphics;
                try
                {
                    XArc2D arc = new XArc2D(ptStart, ptEnd, ptOnCurve);
                    XGraphics gra = new XGraphics(g, JigPen);
                    arc.Draw(gra);
                }
                catch
                {

                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Curve> CreateCurves()
        {
            List<Curve> curves = new List<Curve>();

            try
            {
                // Builds the arc from start to end passing through OnCurvePoint; a missing point
                // or a failing Arc.Create yields an empty list.
                if (StartPoint != null && EndPoint != null && OnCurvePoint != null)
                {
                    Arc arc = Arc.Create(StartPoint, EndPoint, OnCurvePoint);
                    curves.Add(arc);
                }
            }
            catch
            {

            }
            return curves;
        } 
        #endregion
    }
    #endregion
}
