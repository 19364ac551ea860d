/*
 * Runs the interactive preview line used to pick a break line across pipes. PickStartPoint records
 * the caller's start point, then PickEndPoint lets the user click an end point or type a length.
 * While JigStage is eEndPt, Draw and DrawStart snap the cursor by the same ResetPoint rules as
 * GetResetPoint and paint the preview. Both pick methods set JigStage back to eNoOper when they
 * finish.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Transfer;
using WelviVio.Revit;
using WelviVio.LIB;
using TelviNex;
using Color = System.Drawing.Color;
using WelviVio.HVAC;

namespace WelviVio.HVAC
{
    public class PipeBreakJigPolarAxis : PELineJig
    {
        public List<Line> resultLines = new List<Line>();

        private double offset = 0;

        public PipeBreakJigPolarAxis(UIDocument uiDoc, double offset, BreakPipeForm userForm) : base(uiDoc, userForm)
        {
            // The jig starts idle; Draw paints the preview only during eEndPt.
            JigStage = EStage.eNoOper;
            this.offset = offset;
            ResetPoint = EResetPoint.eByAxis;
            m_UserForm = userForm;
            // These lines detach the two empty handlers from the inherited events. A delegate
            // built from the same instance method matches an earlier subscription, and removing
            // one never added does nothing.
            OnMouseLeaveFormClientEvent -= new WndMsgManager.MouseLeaveFormClientEvnetHandler(WndMsgManager_OnMouseLeaveFormClientEvent);
            OnMouseMoveIntoFormClientEvent -= new WndMsgManager.MouseMoveIntoFormClientEvnetHandler(WndMsgManager_OnMouseMoveIntoFormClientEvent);
        }

        private void WndMsgManager_OnMouseLeaveFormClientEvent(object sender, EventArgs e)
        {
        }

        private void WndMsgManager_OnMouseMoveIntoFormClientEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// No picking happens here: the given point becomes StartPoint, and the prompt argument is
        /// not read.
        /// </summary>
        public XYZ PickStartPoint(XYZ startPoint, string strPrompt = "请确定直线起点：")
        {
            try
            {
                JigStage = EStage.eStartPt;
                StartPoint = startPoint;
            }
            catch
            {
                StartPoint = null;
            }
            JigStage = EStage.eNoOper;
            return StartPoint;
        }

        public XYZ PickEndPoint(XYZ ptStart, string strPrompt = "请点取终止点(跨过需要打断的所有管道)")
        {
            try
            {
                JigStage = EStage.eEndPt;
                StartPoint = ptStart;
                // PickPoint throws when the user ends the pick without clicking, which sends
                // control to the catch below.
                EndPoint = UiDoc.Selection.PickPoint(strPrompt);
                EndPoint = GetResetPoint(StartPoint, EndPoint);
            }
            catch
            {
                // If the pick ended with Enter in the prompt dialog, the typed millimetre length
                // is laid off from StartPoint toward the snapped cursor. Dividing by 304.8
                // converts it to feet, so 1000 gives about 3.281 ft. CmdEndType is set back to
                // eOther once this Enter is used.
                if (m_prompDlg != null && CmdEndType == ECmdEndType.eEnter)
                {
                    CmdEndType = ECmdEndType.eOther;
                    XYZ ptUser = Client2Revit(m_ptCur);
                    ptUser = GetResetPoint(StartPoint, ptUser);
                    double value = Convert.ToDouble(m_prompDlg.GetInputValue()) / 304.8;
                    XYZ vDirect = (ptUser - StartPoint).Normalize();
                    EndPoint = StartPoint + vDirect * value;
                }
                else
                {
                    // Any other way of ending the pick returns null for the caller to test.
                    EndPoint = null;
                }
            }
            JigStage = EStage.eNoOper;
            return EndPoint;
        }
        /// <summary>
        /// Snaps ptUser relative to ptBase by angle projection, orthogonally or to an axis. If the
        /// axis snap returns null, or another mode is set, ptUser comes back unchanged.
        /// </summary>
        public XYZ GetResetPoint(XYZ ptBase, XYZ ptUser)
        {
            XYZ pt = ptUser;
            if (ResetPoint == EResetPoint.eByAngle)
            {
                pt = JigFuncs.GetProjectPoint(UiDoc, ptUser, ptBase, LineAngle);
            }
            else if (ResetPoint == EResetPoint.eByOrtho)
            {
                pt = JigFuncs.GetOrthoPoint(UiDoc, ptUser, ptBase);
            }
            else if (ResetPoint == EResetPoint.eByAxis)
            {
                XYZ ptAxis = JigFuncs.GetAxisPoint(UiDoc, ptUser, ptBase);
                if (ptAxis != null)
                {
                    pt = ptAxis;
                }
            }
            return pt;
        }
        public override void Draw(PaintEventArgs paintEventArgs)
        {
            DrawStart(paintEventArgs);
            if (!(m_ptCur.IsEmpty || paintEventArgs == null) && JigStage == EStage.eEndPt)
            {
                XYZ pt = Client2Revit(m_ptCur);
                XYZ ptTmp = pt;
                if (ResetPoint == EResetPoint.eByAngle)
                {
                    pt = JigFuncs.GetProjectPoint(this.UiDoc, pt, this.StartPoint, LineAngle);
                    m_ptCur = Revit2Client(pt);
                }
                else if (ResetPoint == EResetPoint.eByOrtho)
                {
                    pt = JigFuncs.GetOrthoPoint(this.UiDoc, pt, this.StartPoint);
                    m_ptCur = Revit2Client(pt);
                }
                else if (ResetPoint == EResetPoint.eByAxis)
                {
                    XYZ pt2 = JigFuncs.GetAxisPoint(UiDoc, pt, StartPoint);
                    if (pt2 != null)
                    {
                        ptTmp = pt2;
                    }
                }
                // The comparison is in plan only, because the snapped point is given StartPoint's
                // Z. So start (0,0,3) and cursor (0,0,0) count as equal, and no line is drawn.
                if (!this.StartPoint.IsAlmostEqualTo(new XYZ(ptTmp.X, ptTmp.Y, this.StartPoint.Z)))
                {
                    XGraphics graphics = new XGraphics(paintEventArgs.Graphics, JigPen);
                    XLine2D dlinejig = new XLine2D(Revit2Client(StartPoint), m_ptCur);
                    dlinejig.Draw(graphics);
                }
            }
        }
        public void DrawStart(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
            // Before the end-point stage, or with no cursor position, only the base drawing is
            // done.
            if (m_ptCur.IsEmpty || JigStage != EStage.eEndPt)
            {
                return;
            }
            XYZ pt = Client2Revit(m_ptCur);
            if (ResetPoint == EResetPoint.eByAngle)
            {
                pt = JigFuncs.GetProjectPoint(UiDoc, pt, StartPoint, LineAngle);
                m_ptCur = Revit2Client(pt);
            }
            else if (ResetPoint == EResetPoint.eByOrtho)
            {
                pt = JigFuncs.GetOrthoPoint(this.UiDoc, pt, this.StartPoint);
                m_ptCur = Revit2Client(pt);
            }
            else if (ResetPoint == EResetPoint.eByAxis)
            {
                XYZ pt2 = JigFuncs.GetAxisPoint(UiDoc, pt, StartPoint);
                if (pt2 != null)
                {
                    pt = pt2;
                    m_ptCur = Revit2Client(pt);
                    // The axis guide is drawn only in axis mode and only when a snap point was
                    // found.
                    DrawAxisLine(paintEventArgs.Graphics, StartPoint, pt);
                }
            }
            XGraphics graphics = new XGraphics(paintEventArgs.Graphics, JigPen);
            // The pen is switched to black for the preview, and its earlier colour is restored at
            // the end.
            Color color = graphics.m_pen.Color;
            graphics.m_pen.Color = Color.Black;
            // With no MutilLineDist entries, a single line is drawn, optionally labelled with its
            // length converted from feet to millimetres. Otherwise DrawMutilLine draws between the
            // same two points.
            if (MutilLineDist.Count < 1)
            {
                XLine2D dlinejig = new XLine2D(Revit2Client(StartPoint), m_ptCur);
                dlinejig.Draw(graphics);
                if (DrawSize)
                {
                    double axisLength = this.StartPoint.DistanceTo(pt);
                    string value = string.Format("距起点:{0}mm", NumbericTools.feetTomm(axisLength));
                    PELineJig.DrawLineSize(Revit2Client(StartPoint), Revit2Client(pt), value, graphics);
                }
            }
            else
            {
                DrawMutilLine(StartPoint, pt, graphics);
            }
            graphics.m_pen.Color = color;
        }
    }
}
