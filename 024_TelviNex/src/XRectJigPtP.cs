/*
 * Lets the user pick the corners of a rectangle in a Revit view and previews the outline while the
 * last corner is being picked. Each Pick method sets JigStage, calls Selection.PickPoint, stores
 * the result in a property and resets JigStage to eNoOper. A cancelled or failed pick is caught
 * rather than thrown. Draw previews only during eEndPt, and CreateCurves turns StartPoint and
 * EndPoint into four bound lines whose other two corners mix the X and Y of those points.
 */
using System.Drawing;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace TelviNex
{
    public class XRectJigPtP : XUiJigBase
    {
        /// <summary>
        /// Records which pick is in progress. Draw previews only in eEndPt, and every Pick method
        /// returns to eNoOper when it finishes.
        /// </summary>
        public enum EStage
        {
            eNoOper,
            eStartPt,
            eAnglePt,
            eEndPt
        }

        public XYZ StartPoint { get; set; }
        public XYZ RectAngle { get; set; }
        public XYZ EndPoint { get; set; }

        public EStage JigStage { get; set; }

        public XRectJigPtP(Autodesk.Revit.UI.UIDocument uiDoc)
            : base(uiDoc)
        {
            JigStage = EStage.eNoOper;
        }

        /// <summary>
        /// On cancel or error StartPoint becomes null, so the caller gets null back. JigStage is
        /// reset in both cases.
        /// </summary>
        public XYZ PickStartPoint(string strPrompt = "请确定矩形第一个角点：")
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

        /// <summary>
        /// Unlike PickStartPoint, a failed pick leaves StartPoint at its previous value, so the
        /// return can be a point from an earlier call.
        /// </summary>
        public XYZ PickStartPointN(string strPrompt = "请确定矩形第一个角点：")
        {
            try
            {
                JigStage = EStage.eStartPt;
                StartPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {

            }

            JigStage = EStage.eNoOper;
            return StartPoint;
        }

        public XYZ PickRectAngle(XYZ ptStart,string strPrompt = "请确定矩形方向：")
        {
            try
            {
                JigStage = EStage.eAnglePt;

                // Set before picking, so StartPoint holds ptStart even if the pick is cancelled.
                StartPoint = ptStart;

                XYZ pt1 = UiDoc.Selection.PickPoint(strPrompt);
                // Normalize gives a unit vector; for example, start (0,0,0) and pick (3,4,0) give
                // (0.6,0.8,0). On cancel RectAngle keeps its previous value.
                RectAngle = (pt1 - StartPoint).Normalize();
            }
            catch
            {
            }

            JigStage = EStage.eNoOper;
            return RectAngle;
        }

        public XYZ PickEndPoint(XYZ ptStart, XYZ vtAngle, string strPrompt = "请确定矩形另一对角点：")
        {
            try
            {
                // The stage and StartPoint are set before PickPoint blocks, so Draw can preview
                // from StartPoint while the user moves the cursor.
                JigStage = EStage.eEndPt;

                StartPoint = ptStart;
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

        public XYZ PickEndPoint(XYZ ptStart,string strPrompt = "请确定矩形另一对角点：")
        {
            try
            {
                JigStage = EStage.eEndPt;
                StartPoint = ptStart;

                EndPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                EndPoint = null;
            }

            JigStage = EStage.eNoOper;
            return EndPoint;
        }

        public override void Draw(System.Windows.Forms.PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);

            // A cursor point equal to Point.Empty is treated as no position, and nothing is drawn.
            if (m_ptCur == Point.Empty)
            {
                return;
            }

            if (paintEventArgs == null)
            {
                return;
            }

            if (JigStage == EStage.eEndPt)
            {
                // Any failure in conversion or drawing, including a null StartPoint, skips the
                // preview for this paint only.
                try
                {
                    XYZ pt = Client2Revit(m_ptCur);

                    // With StartPoint (0,0,0) and the cursor at (10,5,z), ptx is (10,0,0) and pty
                    // is (0,5,0). Both corners keep StartPoint's Z.
                    XYZ ptx = new XYZ(pt.X,StartPoint.Y,StartPoint.Z);
                    XYZ pty = new XYZ(StartPoint.X, pt.Y, StartPoint.Z);

                    Point pt1 = Revit2Client(StartPoint);
                    Point ptxClient = Revit2Client(ptx);
                    Point ptyClient = Revit2Client(pty);

                    Graphics g = paintEventArgs.Graphics;
                    XGraphics xGraphics = new XGraphics(g, JigPen);

                    // The outline runs start, ptx, cursor, pty and back to start. The cursor
                    // corner uses m_ptCur directly instead of a converted point.
                    XLine2D line1 = new XLine2D(pt1, ptxClient);
                    line1.Draw(xGraphics);
                    XLine2D line2 = new XLine2D(ptxClient, this.m_ptCur);
                    line2.Draw(xGraphics);
                    XLine2D line3 = new XLine2D(this.m_ptCur, ptyClient);
                    line3.Draw(xGraphics);
                    XLine2D line4 = new XLine2D(ptyClient,pt1);
                    line4.Draw(xGraphics);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Example: Start (0,0,0) and End (10,5,2) give ptx (10,0,0) and pty (0,5,0), and lines
        /// Start→ptx→End→pty→Start. End keeps its own Z, so the two lines that touch it rise to Z
        /// 2.
        /// </summary>
        public override List<Curve> CreateCurves()
        {
            List<Curve> list = new List<Curve>();

            // If a point is null or Line.CreateBound rejects a zero-length side, for example when
            // both points share an X, the catch returns the lines added so far, possibly none.
            try
            {
                XYZ ptx = new XYZ(EndPoint.X, StartPoint.Y, StartPoint.Z);
                XYZ pty = new XYZ(StartPoint.X, EndPoint.Y, StartPoint.Z);

                Line line1 = Line.CreateBound(StartPoint, ptx);
                list.Add(line1);

                Line line2 = Line.CreateBound(ptx, EndPoint);
                list.Add(line2);
                
                Line line3 = Line.CreateBound(EndPoint,pty);
                list.Add(line3);
                
                Line line4 = Line.CreateBound(pty, StartPoint);
                list.Add(line4);         
            }
            catch
            {
            }

            return list;
        }
    }
}
