/*
 * Previews, under the cursor, a circle of a given diameter and, if enabled, a square frame of a
 * given side length rotated by a given angle, while the user picks a point in the Revit view. Draw
 * converts the cursor from client to Revit coordinates and shifts it with GetAuxiliaryPoint
 * according to JigStage, so the cursor sits on the chosen corner of the frame or at its center. It
 * then paints the circle and frame back in client pixels. Pressing Space runs TabAndSpace, which
 * steps JigStage through its five anchors and nudges the system cursor one pixel that Draw later
 * moves back. The caller sets length, diameter, isAuxiliaryFrame and angle before calling
 * PickAuxiliaryFramePoint.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Architecture;
using WelviVio.LIB;
using Point = System.Drawing.Point;

namespace TelviNex
{
    public class XAuxiliaryFrameJig : XUiJigBase
    {
        #region 用户接口属性
        /// <summary>
        /// Side of the square frame. Like diameter, it passes through NumbericTools.mmToFeet before
        /// use, and 0 suppresses the frame.
        /// </summary>
        public double length = 0;
        public double diameter = 0;
        public bool isAuxiliaryFrame = false;
        public double angle = 0;
        /// <summary>
        /// Local frame axes, used by Draw and GetAuxiliaryPoint. Draw recomputes both from angle on
        /// every paint, so any value assigned here is overwritten.
        /// </summary>
        public XYZ xVector = new XYZ(1, 0, 0);
        public XYZ yVector = new XYZ(0, 1, 0);
        #endregion
        #region 用户枚举
        /// <summary>
        /// Selects which point of the rotated frame the cursor is tied to: the center or one of
        /// four corners.
        /// </summary>
        public enum EStage : int
        {
            eCenterPt = 0,
            eLeftUpPt = 1,
            eLeftDownPt = 2,
            eRightDownOper = 3,
            eRightUpOper = 4,
        }
        #endregion
        #region 私有成员
        private EStage _mStage;
        private bool IsNeedMoveCursor = false;
        #endregion
        #region 导入函数
        [DllImport("User32.dll", EntryPoint = "SetCursorPos")]
        private static extern int SetCursorPos(int x, int y);
        [DllImport("User32.dll")]
        public static extern int GetCursorPos(out Point point);
        #endregion
        #region 用户属性
        public EStage JigStage { get => _mStage; set => _mStage = value; }
        #endregion
        #region 构造函数
        public XAuxiliaryFrameJig(UIDocument uiDoc):base(uiDoc)
        {
            // The first preview therefore ties the cursor to the frame corner at −x,−y.
            JigStage = EStage.eLeftDownPt;
        }
        #endregion
        #region 用户方法
        /// <summary>
        /// The returned point is the raw picked point; the corner offset applied in Draw is not
        /// applied to it. A cancelled pick makes Revit throw, and the exception reaches the caller.
        /// </summary>
        public XYZ PickAuxiliaryFramePoint(string strPrompt = "请确定立管:")
        {
            XYZ ptResult = null;
            try
            {
                ptResult = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ptResult;
        }
        #endregion
        #region JIG现成函数
        // SPACE
        public override void Key(KeyEventArgs keyEventArgs)
        {
            base.Key(keyEventArgs);
            if (keyEventArgs.KeyData == Keys.Space)
            {
                TabAndSpace();
            }
        }

        public override void Draw(PaintEventArgs paintEventArgs)
        {
            try
            {
                base.Draw(paintEventArgs);
                if (!m_ptCur.IsEmpty)
                {
                    // xVector is (cos a, sin a) for any angle, and yVector is its
                    // perpendicular. Example: angle 30 gives xVector (0.866, 0.5, 0).
                    xVector = new XYZ(Math.Cos(angle * Math.PI / 180), Math.Sin(angle * Math.PI / 180), 0).Normalize(); 
                    yVector = new XYZ(-Math.Sin(angle * Math.PI / 180), Math.Cos(angle * Math.PI / 180), 0).Normalize();

                    XGraphics xGraphic = new XGraphics(paintEventArgs.Graphics, JigPen);

                    XYZ ptCur = Client2Revit(m_ptCur);

                    ptCur = GetAuxiliaryPoint(ptCur, NumbericTools.mmToFeet(length));
                     
                    // The radius in pixels is half the client distance between the center and a
                    // point one diameter away along Revit X, so the circle scales with the view
                    // zoom.
                    XCircle2D cir = new XCircle2D(Revit2Client(ptCur), XDrawable2D.GetDistance(Revit2Client(ptCur), Revit2Client(ptCur + NumbericTools.mmToFeet(diameter) * new XYZ(1, 0, 0))) / 2);
                    
                    cir.Draw(xGraphic);

                    // The circle is still drawn when the frame is off or length is zero, and in
                    // that case IsNeedMoveCursor stays set.
                    if (isAuxiliaryFrame == false) return;
                    if (length == 0) return;
                    // The corners of the rotated frame are p1 (−x,+y), p2 (−x,−y), p3 (+x,+y) and
                    // p4 (+x,−y), each half a side from the shifted center.
                    XYZ p1 = ptCur.Add(-1 * NumbericTools.mmToFeet(length) / 2 * xVector).Add(NumbericTools.mmToFeet(length) / 2 * yVector);
                    XYZ p2 = ptCur.Add(-1 * NumbericTools.mmToFeet(length) / 2 * xVector).Add(-1 * NumbericTools.mmToFeet(length) / 2 * yVector);
                    XYZ p3 = ptCur.Add(NumbericTools.mmToFeet(length) / 2 * xVector).Add(NumbericTools.mmToFeet(length) / 2 * yVector);
                    XYZ p4 = ptCur.Add(NumbericTools.mmToFeet(length) / 2 * xVector).Add(-1 * NumbericTools.mmToFeet(length) / 2 * yVector);
                    // Edges run p1–p2–p4–p3–p1, so consecutive corners differ in one axis only and
                    // no diagonal is drawn.
                    XLine2D line = new XLine2D(Revit2Client(p1), Revit2Client(p2));
                    line.Draw(xGraphic);
                    line = new XLine2D(Revit2Client(p2), Revit2Client(p4));
                    line.Draw(xGraphic);
                    line = new XLine2D(Revit2Client(p4), Revit2Client(p3));
                    line.Draw(xGraphic);
                    line = new XLine2D(Revit2Client(p3), Revit2Client(p1));
                    line.Draw(xGraphic);

                    // Set by TabAndSpace after its one-pixel nudge to the right. Moving one pixel
                    // back here leaves the net cursor position unchanged.
                    if (IsNeedMoveCursor)
                    {
                        IsNeedMoveCursor = false;
                        SetCursorPos(ScreenCursorPosition.X - 1, ScreenCursorPosition.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the cursor position in screen coordinates. The result code of GetCursorPos is
        /// ignored.
        /// </summary>
        public static Point ScreenCursorPosition
        {
            get
            {
                Point result;
                result = new Point();
                GetCursorPos(out result);
                return result;

            }
        }
        #endregion
        #region 私有成员函数
        /// <summary>
        /// Cycles eCenterPt → eLeftUpPt → eLeftDownPt → eRightDownOper → eRightUpOper → eCenterPt,
        /// and then arms the cursor nudge that Draw undoes.
        /// </summary>
        private void TabAndSpace()
        {
            if (JigStage == EStage.eCenterPt)
            {
                JigStage = EStage.eLeftUpPt;
            }
            else if(JigStage == EStage.eLeftUpPt)
            {
                JigStage = EStage.eLeftDownPt;
            }
            else if (JigStage == EStage.eLeftDownPt)
            {
                JigStage = EStage.eRightDownOper;
            }
            else if (JigStage == EStage.eRightDownOper)
            {
                JigStage = EStage.eRightUpOper;
            }
            else if (JigStage == EStage.eRightUpOper)
            {
                JigStage = EStage.eCenterPt;
            }

            SetCursorPos(ScreenCursorPosition.X + 1, ScreenCursorPosition.Y);
            IsNeedMoveCursor = true;
        }
        /// <summary>
        /// Returns the frame center for a cursor at ptCenter, where v is the converted side length.
        /// There is no shift when the frame is off or the stage is eCenterPt. Example with angle 0
        /// and v = 2: eLeftDownPt gives cursor + (1, 1, 0), putting the cursor on p2. eLeftUpPt
        /// puts it on p1, eRightDownOper on p4 and eRightUpOper on p3.
        /// </summary>
        private XYZ GetAuxiliaryPoint(XYZ ptCenter,double v)
        {
            var result = ptCenter;
            if(isAuxiliaryFrame == false)
            {
                return result;
            }
            if (JigStage == EStage.eLeftUpPt)
            {
                result = ptCenter.Add(v / 2 * xVector).Add(-v / 2 * yVector);
            }
            else if (JigStage == EStage.eLeftDownPt)
            {
                result = ptCenter.Add(v / 2 * xVector).Add(v / 2 * yVector);
            }
            else if (JigStage == EStage.eRightDownOper)
            {
                result = ptCenter.Add(-v / 2 * xVector).Add(v / 2 * yVector);
            }
            else if (JigStage == EStage.eRightUpOper)
            {
                result = ptCenter.Add(-v / 2 * xVector).Add(-v / 2 * yVector);
            }
            return result;
        }
        #endregion
    }
}
