/*
 * Runs an interactive two-click line tool in a Revit view: it picks a start point, then previews a
 * rubber-band line to the cursor until the end point is picked. The cursor can be corrected by
 * angle projection, orthogonal snapping or axis snapping, and the same correction is applied to
 * the final end point. When MutilLineDist holds offsets, the preview and the curves built by
 * CreateCurves become a bundle of parallel lines, optionally closed by end lines. A length label
 * can be drawn for a single line. The font, string format and brush for labels are static, so
 * every instance shares them, and a live-instance count decides when they are released.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TelviNex;
using WelviVio.LIB;
using Color = System.Drawing.Color;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Call PickStartPoint, then PickEndPoint, then CreateCurves; Draw only previews while
    /// PickEndPoint is waiting.
    /// </summary>
    public class PELineJig : XUiJigBase ,IDisposable
    {
        #region ---б╥Г╨
        /// <summary>
        /// Draw renders the preview only in eEndPt, so the stage must be set before the Revit pick
        /// call blocks.
        /// </summary>
        public enum EStage
        {
            eNoOper,
            eStartPt,
            eEndPt,
        }
        #endregion

        #region ---╣д
        /// <summary>
        /// Both constructors set the same defaults: middle alignment, no offsets, no end lines and
        /// no size label.
        /// </summary>
        public PELineJig(UIDocument uiDoc)
            : base(uiDoc)
        {
            this.JigStage = EStage.eNoOper;
            this.ResetPoint = EResetPoint.eNoOper;
            this.DragLineColor = Color.FromArgb(175, 222, 239);

            this.PointAlignType = AlignType.eMiddle;
            this.MutilLineDist = new List<double>();

            this.DrawEndLine = false;
            this.DrawSize = false;

            // Label metrics scale with the primary screen height; at 1080 pixels SizeOffset is 6,
            // BorderLength is 43 and the font is 15 pixels.
            int iOffset = Screen.PrimaryScreen.Bounds.Height;
            SizeOffset = (int)(0.006 * iOffset);
            BorderLength = (int)(0.04 * iOffset);

            // Each new instance recreates the shared static label resources, so the values from
            // the newest constructor apply to every live jig.
            s_iJigCount++;
            if (SizeFont != null) SizeFont.Dispose();
            if (TextFormat != null) TextFormat.Dispose();
            if (SizeTextBrush != null) SizeTextBrush.Dispose();
            SizeFont = new Font("Arial", 2.5f * SizeOffset, GraphicsUnit.Pixel);
            TextFormat = new StringFormat(StringFormatFlags.NoClip);
            TextFormat.Alignment = System.Drawing.StringAlignment.Center;
            TextFormat.LineAlignment = System.Drawing.StringAlignment.Center;

            SizeLineColor = Color.FromArgb(126, 163, 255);
            // The label brush copies the pen colour at construction time, so later pen colour
            // changes do not recolour the text.
            SizeTextBrush = new SolidBrush(base.JigPen.Color);

            OnMouseLeaveFormClientEvent += new WndMsgManager.MouseLeaveFormClientEvnetHandler(JigUiBase_OnMouseLeaveFormClientEvent);
            OnMouseMoveIntoFormClientEvent += new WndMsgManager.MouseMoveIntoFormClientEvnetHandler(JigUiBase_OnMouseMoveIntoFormClientEvent);
        }

        /// <summary>
        /// Same as the first constructor, and it also keeps the supplied form in m_UserForm.
        /// </summary>
        public PELineJig(UIDocument uiDoc, Form userForm)
            : base(uiDoc)
        {
            this.JigStage = EStage.eNoOper;
            this.ResetPoint = EResetPoint.eNoOper;
            this.DragLineColor = Color.FromArgb(175, 222, 239);

            this.PointAlignType = AlignType.eMiddle;
            this.MutilLineDist = new List<double>();

            this.DrawEndLine = false;
            this.DrawSize = false;

            int iOffset = Screen.PrimaryScreen.Bounds.Height;
            SizeOffset = (int)(0.006 * iOffset);
            BorderLength = (int)(0.04 * iOffset);

            s_iJigCount++;
            if (SizeFont != null) SizeFont.Dispose();
            if (TextFormat != null) TextFormat.Dispose();
            if (SizeTextBrush != null) SizeTextBrush.Dispose();
            SizeFont = new Font("Arial", 2.5f * SizeOffset, GraphicsUnit.Pixel);
            TextFormat = new StringFormat(StringFormatFlags.NoClip);
            TextFormat.Alignment = System.Drawing.StringAlignment.Center;
            TextFormat.LineAlignment = System.Drawing.StringAlignment.Center;

            SizeLineColor = Color.FromArgb(126, 163, 255);
            SizeTextBrush = new SolidBrush(base.JigPen.Color);

            OnMouseLeaveFormClientEvent += new WndMsgManager.MouseLeaveFormClientEvnetHandler(JigUiBase_OnMouseLeaveFormClientEvent);
            OnMouseMoveIntoFormClientEvent += new WndMsgManager.MouseMoveIntoFormClientEvnetHandler(JigUiBase_OnMouseMoveIntoFormClientEvent);
            m_UserForm = userForm;
        }

        /// <summary>
        /// Releases the shared static label resources only when the last live instance is disposed.
        /// </summary>
        public void Dispose()
        {
            base.Dispose();
            // The m_bReleased flag makes repeated Dispose calls decrement the shared counter only
            // once per instance.
            if (!m_bReleased)
            {
                m_bReleased = true;
                if (--s_iJigCount == 0)
                {
                    SizeFont.Dispose();
                    TextFormat.Dispose();
                    SizeTextBrush.Dispose();
                }
            }
            // Removing a newly created delegate works because delegate equality compares target
            // and method.
            OnMouseLeaveFormClientEvent -= new WndMsgManager.MouseLeaveFormClientEvnetHandler(JigUiBase_OnMouseLeaveFormClientEvent);
            OnMouseMoveIntoFormClientEvent -= new WndMsgManager.MouseMoveIntoFormClientEvnetHandler(JigUiBase_OnMouseMoveIntoFormClientEvent);
        }
        #endregion

        #region ---Щ
        private void JigUiBase_OnMouseLeaveFormClientEvent(object o, EventArgs s)
        {
            if (m_UserForm != null)
            {
            }
        }

        private void JigUiBase_OnMouseMoveIntoFormClientEvent(object o, EventArgs s)
        {
            if (m_UserForm != null)
            {
            }
        }
        #endregion

        #region ---Ї
        //function
        public XYZ PickStartPoint(string strPrompt = "请确定直线起点：")
        {
            // The stage is eStartPt rather than eEndPt during this pick, so Draw shows no preview
            // line. A cancelled pick throws and leaves StartPoint null.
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
        /// Stores ptStart as the preview origin and returns the corrected end point. It returns
        /// null on cancel unless a length was typed into the prompt dialog.
        /// </summary>
        public XYZ PickEndPoint(XYZ ptStart, string strPrompt = "请确定直线终点：")
        {
            try
            {
                JigStage = EStage.eEndPt;
                StartPoint = ptStart;

                EndPoint = UiDoc.Selection.PickPoint(strPrompt);
                EndPoint = GetResetPoint(StartPoint, EndPoint);
            }
            catch
            {
                //使用动态输入数值时，会导致界面刷新，选择点异常
                //但可以捕捉到动态输入值
                if (m_prompDlg != null && this.CmdEndType == ECmdEndType.eEnter)
                {
                    // The Enter state is consumed here so a later failed pick is not mistaken for
                    // typed input.
                    this.CmdEndType = ECmdEndType.eOther;
                    // Rebuilds the direction from the last cursor position, because the pick
                    // itself did not return a point.
                    XYZ ptLast = Client2Revit(m_ptCur);
                    // Projects StartPoint onto the view-direction line through the cursor, which
                    // moves the cursor point to the start point's depth along the view direction
                    // before it is corrected.
                    ptLast = Line.CreateUnbound(ptLast, UiDoc.ActiveView.ViewDirection).Project(StartPoint).XYZPoint;
                    ptLast = GetResetPoint(StartPoint, ptLast);

                    // The typed value is read as millimetres and converted with mmToFeet, because
                    // Revit coordinates are in feet; a non-numeric entry throws out of the catch
                    // block.
                    double dUserLength = NumbericTools.mmToFeet(Convert.ToDouble(m_prompDlg.GetInputValue()));

                    // Only the direction of the corrected cursor is kept. With start (0,0,0),
                    // corrected cursor (5,0,0) and length L, the end is (L,0,0).
                    XYZ ptDir = (ptLast - StartPoint).Normalize();
                    EndPoint = StartPoint + (ptDir * dUserLength);
                }
                else
                {
                    EndPoint = null;
                }
            }
            JigStage = EStage.eNoOper;
            return EndPoint;
        }

        /// <summary>
        /// Applies the current ResetPoint mode to ptUser relative to ptBase. In eNoOper mode it
        /// returns ptUser unchanged.
        /// </summary>
        public XYZ GetResetPoint(XYZ ptBase, XYZ ptUser)
        {
            XYZ ptResult = ptUser;
            if (ResetPoint == EResetPoint.eByAngle)
            {//投影点
                ptResult = JigFuncs.GetProjectPoint(UiDoc, ptUser, ptBase, LineAngle);
            }
            else if (ResetPoint == EResetPoint.eByOrtho)
            {//水平、垂直的点
                ptResult = JigFuncs.GetOrthoPoint(UiDoc, ptUser, ptBase);
            }
            else if (ResetPoint == EResetPoint.eByAxis)
            {//最近的水平、垂直或倾斜的点
                // Axis snapping can find nothing; in that case the raw point is kept.
                XYZ ptSnap = JigFuncs.GetAxisPoint(UiDoc, ptUser, ptBase);
                if (ptSnap != null)
                {
                    ptResult = ptSnap;
                }
            }

            return ptResult;
        }
        #endregion

        #region ---Щ
        /// <summary>
        /// Repaints the overlay preview. It returns early when there is no cursor position or the
        /// jig is not waiting for an end point.
        /// </summary>
        public override void Draw(System.Windows.Forms.PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
            if (m_ptCur.IsEmpty || JigStage != EStage.eEndPt)
            {
                return;
            }

            // The corrected Revit point is written back into m_ptCur, so the drawn line ends where
            // the corrected point will land.
            XYZ ptCur = Client2Revit(m_ptCur);
            if (ResetPoint == EResetPoint.eByAngle)
            {//投影点
                ptCur = JigFuncs.GetProjectPoint(UiDoc, ptCur, StartPoint, LineAngle);
                m_ptCur = Revit2Client(ptCur);
            }
            else if (ResetPoint == EResetPoint.eByOrtho)
            {//水平、垂直的点
                ptCur = JigFuncs.GetOrthoPoint(UiDoc, ptCur, StartPoint);
                m_ptCur = Revit2Client(ptCur);
            }
            else if (ResetPoint == EResetPoint.eByAxis)
            {//最近的水平、垂直或倾斜的点
                XYZ ptAxis = JigFuncs.GetAxisPoint(UiDoc, ptCur, StartPoint);
                if (ptAxis != null)
                {
                    ptCur = ptAxis;
                    m_ptCur = Revit2Client(ptCur);
                    // The axis guide is drawn only when a snap was found.
                    DrawAxisLine(paintEventArgs.Graphics, StartPoint, ptCur);
                }
            }

            XGraphics graphics = new XGraphics(paintEventArgs.Graphics, base.JigPen);
            // The pen is shared with the base jig, so its colour is swapped for the drag colour
            // and restored at the end.
            Color curPenColor = graphics.m_pen.Color;//记录
            graphics.m_pen.Color = DragLineColor;

            // With no offsets a single line is drawn; otherwise the preview matches the bundle
            // that CreateCurves will build.
            if (MutilLineDist.Count < 1)
            {
                new XLine2D(Revit2Client(StartPoint), m_ptCur).Draw(graphics);

                if (DrawSize)
                {
                    double dLength = StartPoint.DistanceTo(ptCur);
                    // The label shows the model length between the two points, converted from feet
                    // with feetTomm.
                    string strSize = String.Format("{0}", NumbericTools.feetTomm(dLength));
                    DrawLineSize(Revit2Client(StartPoint), Revit2Client(ptCur), strSize, graphics);
                }
            }
            else
            {
                DrawMutilLine(StartPoint, ptCur, graphics);
            }
            graphics.m_pen.Color = curPenColor;//还原
        }

        /// <summary>
        /// Returns an empty list when either point is missing. If Line.CreateBound throws, for
        /// example because the points are too close, the curves added before the failure are
        /// returned.
        /// </summary>
        public override List<Curve> CreateCurves()
        {
            List<Curve> lstCurves = new List<Curve>();
            try
            {
                if (StartPoint != null && EndPoint != null)
                {
                    if (MutilLineDist.Count < 1)
                    {
                        lstCurves.Add(Line.CreateBound(StartPoint, EndPoint));
                        return lstCurves;
                    }

                    //获取偏移方向
                    XYZ ptStart = StartPoint;//当前操作点
                    XYZ ptEnd = EndPoint;
                    XYZ ptDir = (ptEnd - ptStart).Normalize();
                    // Rotating the line direction by -90 degrees about the view direction gives
                    // the perpendicular in the view plane along which the lines are stacked.
                    XYZ ptOffsetDir = Transform.CreateRotation(UiDoc.ActiveView.ViewDirection, -Math.PI / 2).OfVector(ptDir);

                    //作为整体偏移
                    double dLength = 0;
                    foreach (double value in MutilLineDist)
                    {
                        dLength += value;
                    }

                    // Shifts the base line so the whole bundle is placed against the picked line.
                    // eLeft keeps the picked line as the first edge, eRight as the last edge, and
                    // eMiddle centres the bundle on it.
                    double dOffsetLength = 0;
                    if (PointAlignType == AlignType.eRight)
                    {
                        dOffsetLength = dLength;
                    }
                    else if (PointAlignType == AlignType.eMiddle)
                    {
                        dOffsetLength = dLength * 0.5;
                    }
                    // For offsets [100, 200] with eMiddle, the shift is 150, so the lines sit at
                    // -150, -50 and +150 from the picked line.
                    ptStart -= (ptOffsetDir * dOffsetLength);
                    ptEnd -= (ptOffsetDir * dOffsetLength);

                    //创建两条bound-line
                    if (DrawEndLine)
                    {
                        {
                            // Each end line spans the full bundle width across one end of the
                            // shifted base line.
                            XYZ ptE1 = ptStart + (ptOffsetDir * dLength);
                            lstCurves.Add(Line.CreateBound(ptStart, ptE1));
                        }
                        {
                            XYZ ptE2 = ptEnd + (ptOffsetDir * dLength);
                            lstCurves.Add(Line.CreateBound(ptEnd, ptE2));
                        }
                    }

                    // The result holds MutilLineDist.Count + 1 parallel lines, plus two end lines
                    // when DrawEndLine is set.
                    lstCurves.Add(Line.CreateBound(ptStart, ptEnd));
                    // Each offset is added to the previous one, so the distances are gaps between
                    // neighbouring lines, not distances from the base line.
                    foreach (double dDist in MutilLineDist)
                    {
                        ptStart += (ptOffsetDir * dDist);
                        ptEnd += (ptOffsetDir * dDist);
                        lstCurves.Add(Line.CreateBound(ptStart, ptEnd));
                    }
                }
            }
            catch
            {
            }

            return lstCurves;
        }

        //数据
        private double m_dLineAngle = 0;
        /// <summary>
        /// Sets the angle used by eByAngle projection, in both the preview and GetResetPoint.
        /// </summary>
        public double LineAngle
        {
            get { return m_dLineAngle; }
            set { m_dLineAngle = value; }
        }

        private XYZ m_StartPoint = null;//起点位置
        public XYZ StartPoint
        {
            get { return m_StartPoint; }
            set { m_StartPoint = value; }
        }

        private XYZ m_EndPoint = null;//终点位置
        public XYZ EndPoint
        {
            get { return m_EndPoint; }
            set { m_EndPoint = value; }
        }

        //阶段
        private EStage m_eStage = EStage.eNoOper;
        public EStage JigStage
        {
            get { return m_eStage; }
            set { m_eStage = value; }
        }

        //校正功能
        private EResetPoint m_eResetPoint = EResetPoint.eNoOper;
        public EResetPoint ResetPoint
        {
            get { return m_eResetPoint; }
            set { m_eResetPoint = value; }
        }

        //拖拽线颜色
        private Color m_DragLineColor;
        public Color DragLineColor
        {
            get { return m_DragLineColor; }
            set { m_DragLineColor = value; }
        }

        //1.以整体对齐
        public enum AlignType
        {
            eMiddle,
            eLeft,
            eRight
        };
        private AlignType m_etype;
        public AlignType PointAlignType
        {
            get { return m_etype; }
            set { m_etype = value; }
        }
        //2.以第一条线为直线
        //  后续根据距离，生成连续的直线（后续是第一条直线的偏移范围）
        private List<double> m_MutilLineDist;//键值，，单位英尺
        /// <summary>
        /// Holds the gaps between neighbouring parallel lines, in feet. An empty list means a
        /// single line.
        /// </summary>
        public List<double> MutilLineDist
        {
            get { return m_MutilLineDist; }
            set { m_MutilLineDist = value; }
        }
        /// <summary>
        /// Screen-space copy of the offset geometry in CreateCurves. The two must be changed
        /// together, or the preview will differ from the created curves.
        /// </summary>
        public void DrawMutilLine(XYZ ptBaseS, XYZ ptBaseE, XGraphics graphics)
        {
            Transform transUp = Transform.CreateRotation(UiDoc.ActiveView.ViewDirection, -Math.PI / 2);

            XYZ ptStart = ptBaseS;
            XYZ ptEnd = ptBaseE;
            XYZ ptDir = (ptEnd - ptStart).Normalize();
            XYZ ptOffsetDir = transUp.OfVector(ptDir);

            double dLength = 0;
            foreach (double value in MutilLineDist)
            {
                dLength += value;
            }

            double dOffsetLength = 0;
            if (PointAlignType == AlignType.eRight)
            {
                dOffsetLength = dLength;
            }
            else if (PointAlignType == AlignType.eMiddle)
            {
                dOffsetLength = dLength * 0.5;
            }
            ptStart -= (ptOffsetDir * dOffsetLength);
            ptEnd -= (ptOffsetDir * dOffsetLength);

            if (DrawEndLine)
            {
                XYZ ptE1 = ptStart + (ptOffsetDir * dLength);
                XYZ ptE2 = ptEnd + (ptOffsetDir * dLength);
                XLine2D line1 = new XLine2D(Revit2Client(ptStart), Revit2Client(ptE1));
                XLine2D line2 = new XLine2D(Revit2Client(ptEnd), Revit2Client(ptE2));
                line1.Draw(graphics);
                line2.Draw(graphics);
            }

            new XLine2D(Revit2Client(ptStart), Revit2Client(ptEnd)).Draw(graphics);
            foreach (double dDist in MutilLineDist)
            {
                ptStart += (ptOffsetDir * dDist);
                ptEnd += (ptOffsetDir * dDist);
                new XLine2D(Revit2Client(ptStart), Revit2Client(ptEnd)).Draw(graphics);
            }
        }

        //绘制标长
        private bool m_bDrawEndLine = false;
        public bool DrawEndLine
        {
            get { return m_bDrawEndLine; }
            set { m_bDrawEndLine = value; }
        }

        private bool m_bDrawSize = false;
        public bool DrawSize
        {
            get { return m_bDrawSize; }
            set { m_bDrawSize = value; }
        }

        //绘制标长信息
        private static int m_iSizeOffset = 3;
        /// <summary>
        /// These statics are shared by all instances and are reset from the screen height by each
        /// constructor.
        /// </summary>
        public static int SizeOffset
        {
            get { return PELineJig.m_iSizeOffset; }
            set { PELineJig.m_iSizeOffset = value; }
        }

        private static int m_iBorderLength = 30;
        public static int BorderLength
        {
            get { return PELineJig.m_iBorderLength; }
            set { PELineJig.m_iBorderLength = value; }
        }

        private static Font m_SizeFont;
        public static Font SizeFont
        {
            get { return PELineJig.m_SizeFont; }
            set { PELineJig.m_SizeFont = value; }
        }

        private static StringFormat m_TextFormat;
        public static StringFormat TextFormat
        {
            get { return PELineJig.m_TextFormat; }
            set { PELineJig.m_TextFormat = value; }
        }

        /// <summary>
        /// Counts live instances, so the shared GDI objects outlive every jig that still uses them.
        /// </summary>
        private static int s_iJigCount = 0;
        private bool m_bReleased = false;

        private static SolidBrush m_SizeTextBrush;
        public static SolidBrush SizeTextBrush
        {
            get { return PELineJig.m_SizeTextBrush; }
            set { PELineJig.m_SizeTextBrush = value; }
        }

        private static Color m_SizeLineColor;
        public static Color SizeLineColor
        {
            get { return PELineJig.m_SizeLineColor; }
            set { PELineJig.m_SizeLineColor = value; }
        }

        /// <summary>
        /// Draws a dimension line parallel to the segment, offset perpendicular to it by
        /// BorderLength pixels, with a tick at each end and the rotated text above the middle.
        /// </summary>
        public static void DrawLineSize(System.Drawing.Point ptStart, System.Drawing.Point ptEnd, string strSizeText, XGraphics graphics)
        {
            //1.对起点和终点进行拍戏
            SortTwoPoint(ref ptStart, ref ptEnd);
            // Segments shorter than 10 pixels get no label.
            if (TwoPointDist(ptStart, ptEnd) < 10)
            {
                return;
            }
            double dAngle = TwoPointAngle(ptStart, ptEnd);
            double dUpAngle = dAngle + (Math.PI / 2);//向上90度的偏转值

            //2.不改变Graphics当前笔刷角度
            Color curPenColor = graphics.m_pen.Color;//记录
            graphics.m_pen.Color = SizeLineColor;

            //3.绘制箭头
            System.Drawing.Point ptS1 = OffsetPoint(ptStart, dUpAngle, SizeOffset);
            System.Drawing.Point ptE1 = OffsetPoint(ptEnd, dUpAngle, SizeOffset);
            // ptS2 lies SizeOffset plus (BorderLength - SizeOffset) from the endpoint, which is
            // BorderLength in total.
            System.Drawing.Point ptS2 = OffsetPoint(ptS1, dUpAngle, BorderLength - SizeOffset);
            System.Drawing.Point ptE2 = OffsetPoint(ptE1, dUpAngle, BorderLength - SizeOffset);

            // The dimension line overshoots each end by SizeOffset.
            new XLine2D(OffsetPoint(ptS2, dAngle, -SizeOffset), OffsetPoint(ptE2, dAngle, SizeOffset)).Draw(graphics);
            // The ticks are 2 * SizeOffset long and centred on the dimension-line ends.
            new XLine2D(OffsetPoint(ptS2, dAngle + 45, SizeOffset), OffsetPoint(ptS2, dAngle + 45, -SizeOffset)).Draw(graphics);
            new XLine2D(OffsetPoint(ptE2, dAngle + 45, SizeOffset), OffsetPoint(ptE2, dAngle + 45, -SizeOffset)).Draw(graphics);

            // Anchors the text at the midpoint of the segment, measured from the first offset
            // point.
            System.Drawing.Point ptSizeBorder = OffsetPoint(ptS1, dAngle, (int)(TwoPointDist(ptStart, ptEnd) / 2));
            // Adding half the font height places the text centre above the dimension line, since
            // TextFormat centres the text on this point.
            ptSizeBorder = OffsetPoint(ptSizeBorder, dUpAngle, (int)(BorderLength + (SizeFont.Height / 2)));
            PointF ptText = new PointF(ptSizeBorder.X, ptSizeBorder.Y);
            float dAngleText = (float)(-dAngle / Math.PI * 180);

            //4.绘制文本
            //followed by textrederring
            //recover rotation
            graphics.m_graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
            // Graphics.Transform returns a copy, so mtxRot can be rotated without touching the
            // surface until it is assigned back.
            System.Drawing.Drawing2D.Matrix mtxOld = graphics.m_graphics.Transform;
            System.Drawing.Drawing2D.Matrix mtxRot = graphics.m_graphics.Transform;
            mtxRot.RotateAt(dAngleText, ptText);
            graphics.m_graphics.Transform = mtxRot;

            graphics.m_graphics.DrawString(strSizeText, SizeFont, SizeTextBrush, ptText, TextFormat);

            // Restoring the saved matrix keeps later drawing on this surface unrotated.
            graphics.m_graphics.Transform = mtxOld;
            graphics.m_pen.Color = curPenColor;//还原
        }

        /// <summary>
        /// Same label as DrawLineSize, but extension lines are also drawn from each end up past the
        /// dimension line.
        /// </summary>
        public static void DrawLinesSize(System.Drawing.Point ptStart, System.Drawing.Point ptEnd, string strSizeText, XGraphics graphics)
        {
            //1.对起点和终点进行拍戏
            SortTwoPoint(ref ptStart, ref ptEnd);
            if (TwoPointDist(ptStart, ptEnd) < 10)
            {
                return;
            }
            double dAngle = TwoPointAngle(ptStart, ptEnd);
            double dUpAngle = dAngle + (Math.PI / 2);//向上90度的偏转值

            //2.不改变Graphics当前笔刷角度
            Color curPenColor = graphics.m_pen.Color;//记录
            graphics.m_pen.Color = SizeLineColor;

            //3.绘制箭头
            System.Drawing.Point ptS0 = OffsetPoint(ptStart, dUpAngle, SizeOffset);
            System.Drawing.Point ptE0 = OffsetPoint(ptEnd, dUpAngle, SizeOffset);
            // With SizeOffset 6 and BorderLength 43, the extension line runs from 6 to 49 pixels
            // off the segment, while the dimension line sits at 43.
            System.Drawing.Point ptS1 = OffsetPoint(ptS0, dUpAngle, BorderLength);
            new XLine2D(ptS0, ptS1).Draw(graphics);
            System.Drawing.Point ptE1 = OffsetPoint(ptE0, dUpAngle, BorderLength);
            new XLine2D(ptE0, ptE1).Draw(graphics);

            // The dimension line sits BorderLength in total from the segment, so each extension
            // line sticks out past it by SizeOffset.
            System.Drawing.Point ptS2 = OffsetPoint(ptS0, dUpAngle, BorderLength - SizeOffset);
            System.Drawing.Point ptE2 = OffsetPoint(ptE0, dUpAngle, BorderLength - SizeOffset);

            new XLine2D(OffsetPoint(ptS2, dAngle, -SizeOffset), OffsetPoint(ptE2, dAngle, SizeOffset)).Draw(graphics);
            new XLine2D(OffsetPoint(ptS2, dAngle + 45, SizeOffset), OffsetPoint(ptS2, dAngle + 45, -SizeOffset)).Draw(graphics);
            new XLine2D(OffsetPoint(ptE2, dAngle + 45, SizeOffset), OffsetPoint(ptE2, dAngle + 45, -SizeOffset)).Draw(graphics);

            System.Drawing.Point ptSizeBorder = OffsetPoint(ptS0, dAngle, (int)(TwoPointDist(ptStart, ptEnd) / 2));
            ptSizeBorder = OffsetPoint(ptSizeBorder, dUpAngle, (int)(BorderLength + (SizeFont.Height / 2)));
            PointF ptText = new PointF(ptSizeBorder.X, ptSizeBorder.Y);
            float dAngleText = (float)(-dAngle / Math.PI * 180);

            //4.绘制文本
            //followed by textrederring
            //recover rotation
            graphics.m_graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
            System.Drawing.Drawing2D.Matrix mtxOld = graphics.m_graphics.Transform;
            System.Drawing.Drawing2D.Matrix mtxRot = graphics.m_graphics.Transform;
            mtxRot.RotateAt(dAngleText, ptText);
            graphics.m_graphics.Transform = mtxRot;

            graphics.m_graphics.DrawString(strSizeText, SizeFont, SizeTextBrush, ptText, TextFormat);

            graphics.m_graphics.Transform = mtxOld;
            graphics.m_pen.Color = curPenColor;//还原
        }
        #endregion
    }
}
