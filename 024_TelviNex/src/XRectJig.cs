/*
 * Interactive rectangle input in three picks: a first corner, a point fixing the rectangle's
 * direction, and the opposite corner. Each Pick method sets JigStage before the blocking PickPoint
 * so Draw knows which preview to paint, then resets it to eNoOper. StartPoint, RectAngle and
 * EndPoint are shared by the picks, the preview and CreateCurves, which turns the final state into
 * four bounded lines.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

using RevitViewExtension = WelviVio.Revit.RevitViewExtension;
using RevitVersionFuncs = Assist.RevitVersionFuncs;

namespace TelviNex
{
    public class XRectJig : XUiJigBase
    {
        public enum EStage : int
        {
            eNoOper,
            eStartPt,     // 确定矩形一个角点位置.
            eAnglePt,     // 确定矩形方向.
            eEndPt        // 确定矩形另一对角点位置.
        }

        //属性.
        public XYZ StartPoint { get; set; }
        //矩形方向向量.
        public XYZ RectAngle { get; set; }
        /// <summary>
        /// Opposite corner, set by PickEndPoint and read by CreateCurves; null after a cancelled
        /// end pick.
        /// </summary>
        public XYZ EndPoint { get; set; }
        /// <summary>
        /// Draw checks this on every paint; only eAnglePt and eEndPt paint a preview of their own.
        /// </summary>
        public EStage JigStage { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XRectJig(UIDocument uiDoc) : base(uiDoc)
        {
            JigStage = EStage.eNoOper;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ PickStartPoint(string strPrompt = "请确定矩形第一个角点：")
        {
            try
            {
                JigStage = EStage.eStartPt;
                StartPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                // Revit throws when the pick is cancelled, so StartPoint becomes null for the
                // caller to test.
                StartPoint = null;
            }
            JigStage = EStage.eNoOper;
            return StartPoint;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ PickRectAngle(XYZ ptStart, string strPrompt = "请确定矩形方向：")
        {
            try
            {
                JigStage = EStage.eAnglePt;
                StartPoint = ptStart;
                XYZ ptEnd = UiDoc.Selection.PickPoint(strPrompt);
                // The unit vector from the corner to the picked point fixes the rectangle's first
                // side. A cancel lands in the empty catch and keeps the previous RectAngle.
                RectAngle = (ptEnd - StartPoint).Normalize();
            }
            catch
            {
            }
            JigStage = EStage.eNoOper;
            return RectAngle;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ PickEndPoint(XYZ ptStart, XYZ vtAngle, string strPrompt = "请确定矩形另一对角点：")
        {
            try
            {
                JigStage = EStage.eEndPt;
                StartPoint = ptStart;
                // Both inputs are stored before the pick because Draw reads them while PickPoint
                // is waiting.
                RectAngle = vtAngle;

                EndPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                EndPoint = null;
            }
            JigStage = EStage.eNoOper;
            return EndPoint;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
            if (JigStage == EStage.eAnglePt)
            {
                System.Drawing.Point ptFrom = Revit2Client(StartPoint);
                System.Drawing.Graphics hGs = paintEventArgs.Graphics;
                System.Drawing.Pen hPen = JigPen;

                XLine2D line = new XLine2D(ptFrom, m_ptCur);
                XGraphics drawGis = new XGraphics(hGs, hPen);
                line.Draw(drawGis);
            }
            else if (JigStage == EStage.eEndPt)
            {
                // Any failure here, such as Client2Revit returning null, throws inside this block,
                // and only this frame's rectangle is skipped.
                try
                {
                    // The cursor is mapped to model space and projected onto the unbounded line
                    // through StartPoint along RectAngle, giving corner ptA. ptB completes the
                    // rectangle. For example, StartPoint (0,0,0), RectAngle (1,0,0) and cursor
                    // (4,3,0) give ptA (4,0,0) and ptB (0,3,0).
                    XYZ ptEnd = Client2Revit(m_ptCur);

                    Line line = Line.CreateUnbound(StartPoint, RectAngle);
                    XYZ ptA = line.Project(ptEnd).XYZPoint;
                    XYZ ptB = ptEnd + (StartPoint - ptA);

                    System.Drawing.Point pt1 = Revit2Client(StartPoint);
                    System.Drawing.Point pt2 = Revit2Client(ptA);
                    System.Drawing.Point pt3 = Revit2Client(ptB);

                    System.Drawing.Graphics hGs = paintEventArgs.Graphics;
                    System.Drawing.Pen hPen = JigPen;

                    XGraphics drawGis = new XGraphics(hGs, hPen);
                    // Edges run start, ptA, cursor, ptB; the raw cursor pixel is used for the two
                    // edges that meet it.
                    XLine2D line1 = new XLine2D(pt1, pt2);
                    line1.Draw(drawGis);
                    XLine2D line2 = new XLine2D(pt2, m_ptCur);
                    line2.Draw(drawGis);
                    XLine2D line3 = new XLine2D(m_ptCur, pt3);
                    line3.Draw(drawGis);
                    XLine2D line4 = new XLine2D(pt3, pt1);
                    line4.Draw(drawGis);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds the final rectangle from EndPoint with the same projection as the preview, in the
        /// order start, ptA, EndPoint, ptB.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Curve> CreateCurves()
        {
            List<Curve> curves = new List<Curve>();

            try
            {
                Line line = Line.CreateUnbound(StartPoint, RectAngle);
                XYZ ptA = line.Project(EndPoint).XYZPoint;
                XYZ ptB = EndPoint + (StartPoint - ptA);

                // Line.CreateBound throws for points closer than Revit's short-curve tolerance,
                // and the catch then returns the edges built so far. With EndPoint on the
                // direction line, ptA equals EndPoint and only this first edge is returned.
                Line line1 = Line.CreateBound(StartPoint, ptA);
                curves.Add(line1);

                Line line2 = Line.CreateBound(ptA, EndPoint);
                curves.Add(line2);

                Line line3 = Line.CreateBound(EndPoint, ptB);
                curves.Add(line3);

                Line line4 = Line.CreateBound(ptB, StartPoint);
                curves.Add(line4);
            }
            catch
            {
            }
            return curves;
        }
    }
}
