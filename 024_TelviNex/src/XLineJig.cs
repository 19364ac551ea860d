/*
 * Provides a rubber-band line tool over the Revit view: the user picks a start point, then an end
 * point while Draw paints a preview from StartPoint to the cursor, and CreateCurves turns the two
 * stored points into Revit lines. JigStage links these parts: the pick methods set it for the
 * duration of a PickPoint call, and Draw paints the preview only while it is eEndPt. ResetPoint
 * chooses how a raw point is constrained, and the same rule is applied to the live cursor in Draw
 * and to the final point through GetResetPoint. When MutilLineDist has entries, both the preview
 * and the created curves become a set of parallel lines stacked perpendicular to the picked line,
 * and DrawSize adds an on-screen length dimension drawn by DrawLineSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Form = System.Windows.Forms.Form;

namespace TelviNex
{
    /// <summary>
    /// 自定义xline Jig类
    /// </summary>
    public class XLineJig : XUiJigBase, IDisposable
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="uiDoc">UI文档</param>
        public XLineJig(UIDocument uiDoc)
            : base(uiDoc)
        {
            // Initial state: no picking stage, no point constraint, and a single centred line
            // without end caps or a dimension.
            JigStage = EStage.eNoOper;
            ResetPoint = EResetPoint.eNoOper;
            DragLineColor = Color.FromArgb(175, 222, 239);
            PointAlignType = AlignType.eMiddle;
            MutilLineDist = new List<double>();
            DrawEndLine = false;
            DrawSize = false;
            var wndProject = Screen.PrimaryScreen.Bounds;
            int iWndHeight = wndProject.Height;
            // Dimension sizes scale with the primary screen height in pixels. For a 1080-pixel
            // screen, SizeOffset is (int)6.48 = 6, BorderLength is (int)43.2 = 43 and the font is
            // 2.5 * 6 = 15 pixels. These members are static, so each new instance reassigns the
            // values shared by all instances.
            SizeOffset = (int)(0.006 * iWndHeight);
            BorderLength = (int)(0.04 * iWndHeight);
            SizeFont = new Font("微软雅黑", 2.5f * SizeOffset, GraphicsUnit.Pixel);
            // NoClip with centre alignment on both axes lets DrawLineSize centre the label on a
            // single point without a layout rectangle.
            TextFormat = new StringFormat(StringFormatFlags.NoClip);
            TextFormat.Alignment = StringAlignment.Center;
            TextFormat.LineAlignment = StringAlignment.Center;
            SizeLineColor = Color.FromArgb(126, 163, 255);
            // The text brush takes the jig pen's colour as it is at construction; later changes to
            // the pen colour do not reach it.
            SizeTextBrush = new SolidBrush(JigPen.Color);
            OnMouseLeaveFormClientEvent += JigXBase_OnMouseLeaveFormClient;
            OnMouseMoveIntoFormClientEvent += JigXBase_OnMouseMoveIntoFormClient;
        }

        /// <summary>
        /// Same setup as the other constructor, and it also keeps the form that the mouse enter and
        /// leave handlers test for null.
        /// </summary>
        public XLineJig(UIDocument uiDoc, Form userForm)
            : base(uiDoc)
        {
            JigStage = EStage.eNoOper;
            ResetPoint = EResetPoint.eNoOper;
            DragLineColor = Color.FromArgb(175, 222, 239);
            PointAlignType = AlignType.eMiddle;
            MutilLineDist = new List<double>();
            DrawEndLine = false;
            DrawSize = false;
            var wndProject = Screen.PrimaryScreen.Bounds;
            int iWndHeight = wndProject.Height;
            SizeOffset = (int)(0.006 * iWndHeight);
            BorderLength = (int)(0.04 * iWndHeight);
            SizeFont = new Font("微软雅黑", 2.5f * SizeOffset, GraphicsUnit.Pixel);
            TextFormat = new StringFormat(StringFormatFlags.NoClip);
            TextFormat.Alignment = StringAlignment.Center;
            TextFormat.LineAlignment = StringAlignment.Center;
            SizeLineColor = Color.FromArgb(126, 163, 255);
            SizeTextBrush = new SolidBrush(JigPen.Color);
            OnMouseLeaveFormClientEvent += JigXBase_OnMouseLeaveFormClient;
            OnMouseMoveIntoFormClientEvent += JigXBase_OnMouseMoveIntoFormClient;
            m_UserForm = userForm;
        }

        /// <summary>
        /// 销毁资源
        /// </summary>
        public new void Dispose()
        {
            // Releases the base class resources first, then the font, format and brush created in
            // the constructor, and finally detaches the two mouse handlers attached there.
            base.Dispose();
            SizeFont.Dispose();
            TextFormat.Dispose();
            SizeTextBrush.Dispose();
            this.OnMouseLeaveFormClientEvent -= new WndMsgManager.MouseLeaveFormClientEvnetHandler(JigXBase_OnMouseLeaveFormClient);
            this.OnMouseMoveIntoFormClientEvent -= new WndMsgManager.MouseMoveIntoFormClientEvnetHandler(JigXBase_OnMouseMoveIntoFormClient);
        }

        private void JigXBase_OnMouseLeaveFormClient(object sender, EventArgs e)
        {
            if (m_UserForm != null)
            {
            }
        }

        private void JigXBase_OnMouseMoveIntoFormClient(object sender, EventArgs e)
        {
            if (m_UserForm != null)
            {
            }
        }

        #endregion

        #region 公有方法

        /// <summary>
        /// 拾取第一点
        /// </summary>
        /// <param name="strPrompt">提示信息</param>
        /// <returns>直线第一点</returns>
        public XYZ PickStartPoint(string strPrompt = "请确定直线起点：")
        {
            try
            {
                // Stage eStartPt keeps Draw from painting a rubber band while the first point is
                // chosen, because Draw only paints in eEndPt.
                JigStage = EStage.eStartPt;
                StartPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                // PickPoint throws when the user cancels the pick, and every exception here
                // becomes a null start point.
                StartPoint = null;
            }
            JigStage = EStage.eNoOper;
            return StartPoint;
        }

        /// <summary>
        /// 拾取第二点
        /// </summary>
        /// <param name="ptStart">起点</param>
        /// <param name="strPrompt">提示信息</param>
        /// <returns>直线第二点</returns>
        public XYZ PickEndPoint(XYZ ptStart, string strPrompt = "请确定直线终点：")
        {
            try
            {
                // Setting eEndPt before PickPoint makes Draw preview the line during the pick.
                // ptStart is stored because Draw reads StartPoint rather than the parameter.
                JigStage = EStage.eEndPt;
                StartPoint = ptStart;
                EndPoint = UiDoc.Selection.PickPoint(strPrompt);
                // The picked point gets the same ResetPoint constraint as the preview, so the
                // result matches what was drawn.
                EndPoint = GetResetPoint(StartPoint, EndPoint);
            }
            catch
            {
                // The pick ended by exception. If a prompt dialog exists and the command ended
                // with Enter, the end point is built from a typed length instead of being dropped.
                if (m_prompDlg != null && CmdEndType == ECmdEndType.eEnter)
                {
                    // CmdEndType is cleared so that a later exception is not taken as another
                    // typed entry.
                    CmdEndType = ECmdEndType.eOther;
                    // The cursor is mapped to model space and a line along the view direction is
                    // run through it. Projecting StartPoint onto that line gives the point under
                    // the cursor at StartPoint's depth, so the direction found below lies in the
                    // view plane.
                    XYZ _InputPoint = Client2Revit(m_ptCur);
                    XYZ _InputPoint_Vector = UiDoc.ActiveView.ViewDirection;

                    Line _LineInput_Extension = Line.CreateUnbound(_InputPoint, _InputPoint_Vector);

                    _InputPoint = (XYZ)_LineInput_Extension.Project(StartPoint).XYZPoint;

                    // The constraint is applied here as well, so a typed length follows the same
                    // angle, ortho or axis direction as the preview.
                    _InputPoint = GetResetPoint(StartPoint, _InputPoint);

                    string _sInputValue = m_prompDlg.GetInputValue();
                    double _dInput;
                    // Input that does not parse as a number ends the whole pick with null.
                    if (!double.TryParse(_sInputValue, out _dInput))
                    {
                        JigStage = EStage.eNoOper;
                        return null;
                    }
                    // The typed value is read as millimetres and converted to Revit's internal
                    // feet; for example, 1000 becomes about 3.2808.
                    double _inputValue = WelviVio.LIB.NumbericTools.mmToFeet(_dInput);

                    // Only the direction from StartPoint toward the constrained cursor point is
                    // kept, and the typed length sets the distance. Typing 1000 therefore places
                    // the end 1000 mm from the start along that direction.
                    XYZ vecTemp = (_InputPoint - StartPoint).Normalize();

                    EndPoint = StartPoint + vecTemp * _inputValue;
                }
                else
                {
                    // Any other cancel leaves no end point.
                    EndPoint = null;
                }
            }
            // As in PickStartPoint, the stage is cleared on every path. The returned value is null
            // only for a cancel without valid typed input.
            JigStage = EStage.eNoOper;
            return EndPoint;
        }

        /// <summary>
        /// 根据重定义类型,返回新点
        /// </summary>
        /// <param name="ptUser">当前用户输入点</param>
        /// <returns>返回新点</returns>
        public XYZ GetResetPoint(XYZ ptBase, XYZ ptUser)
        {
            // The result starts as the raw point, so eNoOper and any value not tested below return
            // ptUser unchanged.
            XYZ ptResult = ptUser;
            if (ResetPoint == EResetPoint.eByAngle)
            {
                ptResult = JigFuncs.GetProjectPoint(UiDoc, ptUser, ptBase, LineAngle);
            }
            else if (ResetPoint == EResetPoint.eByOrtho)
            {
                ptResult = JigFuncs.GetOrthoPoint(UiDoc, ptUser, ptBase);
            }
            else if (ResetPoint == EResetPoint.eByAxis)
            {
                // The axis helper can return null when it finds no axis; the raw point is then
                // kept instead of returning null.
                XYZ ptTemp = JigFuncs.GetAxisPoint(UiDoc, ptUser, ptBase);
                if (ptTemp != null)
                    ptResult = ptTemp;
            }
            return ptResult;
        }

        /// <summary>
        /// 捕捉图形绘制
        /// </summary>
        /// <param name="paintEventArgs">绘制参数引用变量</param>
        public override void Draw(PaintEventArgs paintEventArgs)
        {
            // The base drawing always runs. The rubber band is added only while an end point is
            // being picked and a cursor position is known.
            base.Draw(paintEventArgs);
            if (m_ptCur.IsEmpty || JigStage != EStage.eEndPt)
                return;
            // The cursor is converted to model space, constrained by the same rules as
            // GetResetPoint, and written back to m_ptCur, so the line ends at the constrained
            // position rather than at the raw mouse position.
            XYZ ptXYZ = Client2Revit(m_ptCur);
            if (ResetPoint == EResetPoint.eByAngle)
            {
                ptXYZ = JigFuncs.GetProjectPoint(UiDoc, ptXYZ, StartPoint, LineAngle);
                m_ptCur = Revit2Client(ptXYZ);
            }
            else if (ResetPoint == EResetPoint.eByOrtho)
            {
                ptXYZ = JigFuncs.GetOrthoPoint(UiDoc, ptXYZ, StartPoint);
                m_ptCur = Revit2Client(ptXYZ);
            }
            else if (ResetPoint == EResetPoint.eByAxis)
            {
                XYZ ptTemp = JigFuncs.GetAxisPoint(UiDoc, ptXYZ, StartPoint);
                if (ptTemp != null)
                {
                    ptXYZ = ptTemp;
                    m_ptCur = Revit2Client(ptXYZ);
                    // In axis mode, the guide from StartPoint to the snapped point is drawn only
                    // when a snap was found.
                    DrawAxisLine(paintEventArgs.Graphics, StartPoint, ptXYZ);
                }
            }
            //绘制直线
            XGraphics xGraphics = new XGraphics(paintEventArgs.Graphics, JigPen);
            // The pen colour is saved, switched to DragLineColor for the drag line, and restored
            // after drawing.
            Color colorBack = xGraphics.m_pen.Color;
            xGraphics.m_pen.Color = DragLineColor;
            // With no spacing values a single line is drawn; otherwise DrawMutilLine draws the
            // parallel set.
            if (MutilLineDist.Count < 1)
            {
                XLine2D xline2d = new XLine2D(Revit2Client(StartPoint), m_ptCur);
                xline2d.Draw(xGraphics);

                //绘制尺寸标注
                if (DrawSize)
                {
                    // The label shows the model-space distance from StartPoint to the constrained
                    // point, converted from feet to millimetres.
                    double dLength = StartPoint.DistanceTo(ptXYZ);
                    string strSize = string.Format("长度:{0}mm", WelviVio.LIB.NumbericTools.feetTomm(dLength));
                    DrawLineSize(Revit2Client(StartPoint), Revit2Client(ptXYZ), strSize, xGraphics);
                }
            }
            else
            {
                DrawMutilLine(StartPoint, ptXYZ, xGraphics);
            }
            xGraphics.m_pen.Color = colorBack;
        }

        /// <summary>
        /// 创建曲线集
        /// </summary>
        /// <returns>返回曲线集</returns>
        public override List<Curve> CreateCurves()
        {
            // The list stays empty when either point is missing.
            List<Curve> curveList = new List<Curve>();
            try
            {
                if (StartPoint != null && EndPoint != null)
                {
                    if (MutilLineDist.Count < 1)
                    {
                        // Revit rejects a bound line whose ends are closer than its short-curve
                        // tolerance; the catch below then leaves the list empty.
                        curveList.Add(Line.CreateBound(StartPoint, EndPoint));
                    }
                    else
                    {
                        XYZ ptLineS = StartPoint;
                        XYZ ptLineE = EndPoint;
                        XYZ vecTemp = (ptLineE - ptLineS).Normalize();
                        // Rotating the line direction by -90 degrees about the view direction
                        // gives the in-plane perpendicular along which the parallel lines are
                        // stacked.
                        var trf = Transform.CreateRotation(this.UiDoc.ActiveView.ViewDirection, -Math.PI / 2.0);
                        XYZ NormalDir = trf.OfVector(vecTemp);

                        // The total width of the set is the sum of all spacings. The spacings are
                        // added straight to model coordinates, so they are in Revit internal
                        // units.
                        double dTotleDist = 0;
                        foreach (double dTemp in MutilLineDist)
                        {
                            dTotleDist += dTemp;
                        }
                        double doffset = 0;
                        // The base line is shifted back by the whole width for eRight, by half for
                        // eMiddle, and not at all for the other values. With spacings 1 and 2 and
                        // eMiddle, the width is 3, the shift is 1.5, and the lines lie at offsets
                        // -1.5, -0.5 and 1.5.
                        if (PointAlignType == AlignType.eRight)
                        {
                            doffset = dTotleDist;
                        }
                        else if (PointAlignType == AlignType.eMiddle)
                        {
                            doffset = dTotleDist / 2;
                        }
                        ptLineS = ptLineS - NormalDir * doffset;
                        ptLineE = ptLineE - NormalDir * doffset;

                        // The end caps span the full width at each end and go into the list before
                        // the lines themselves.
                        if (DrawEndLine)
                        {
                            XYZ ptLineSEnd = ptLineS + NormalDir * dTotleDist;
                            XYZ ptLineEEnd = ptLineE + NormalDir * dTotleDist;
                            curveList.Add(Line.CreateBound(ptLineS, ptLineSEnd));
                            curveList.Add(Line.CreateBound(ptLineE, ptLineEEnd));
                        }

                        // The first line is added here and one more for each spacing value, so n
                        // spacings yield n + 1 lines.
                        curveList.Add(Line.CreateBound(ptLineS, ptLineE));
                        foreach (double dTemp in MutilLineDist)
                        {
                            ptLineS = ptLineS + NormalDir * dTemp;
                            ptLineE = ptLineE + NormalDir * dTemp;
                            curveList.Add(Line.CreateBound(ptLineS, ptLineE));
                        }
                    }
                }
            }
            catch
            {

            }
            // If building a line throws, the result holds whatever was added before the failure.
            return curveList;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 直线倾角
        /// </summary>
        public double LineAngle { get; set; }

        /// <summary>
        /// 起点
        /// </summary>
        public XYZ StartPoint { get; set; }

        /// <summary>
        /// 终点
        /// </summary>
        public XYZ EndPoint { get; set; }

        /// <summary>
        /// 当前阶段
        /// </summary>
        public EStage JigStage { get; set; }

        /// <summary>
        /// 点定位类型
        /// </summary>
        public EResetPoint ResetPoint { get; set; }

        /// <summary>
        /// 拖拽线颜色
        /// </summary>
        public Color DragLineColor { get; set; }

        /// <summary>
        /// Placement of the parallel set relative to the picked line. Only eRight and eMiddle shift
        /// the set, so with eLeft or Horizontal_Vertical the picked line itself is the first line.
        /// </summary>
        public enum AlignType
        {
            eMiddle,
            eLeft,
            eRight,
            Horizontal_Vertical
        }
        /// <summary>
        /// Selects the alignment rule applied by CreateCurves and DrawMutilLine; the constructors
        /// default it to eMiddle.
        /// </summary>
        public AlignType PointAlignType { get; set; }

        /// <summary>
        /// 当前阶段类型
        /// </summary>
        public enum EStage
        {
            /// <summary>
            /// Draw paints only in eEndPt; eNoOper is restored after each pick method returns.
            /// </summary>
            eNoOper,
            eStartPt,
            eEndPt
        }

        /// <summary>
        /// 绘制多根线的间距
        /// </summary>
        public List<double> MutilLineDist { get; set; }

        /// <summary>
        /// 绘制多始终线
        /// </summary>
        public void DrawMutilLine(XYZ ptBaseS, XYZ ptBaseE, XGraphics graphics)
        {
            // Screen-space counterpart of the multi-line branch in CreateCurves. It uses the same
            // perpendicular, width, alignment shift and end caps, but each model segment is
            // converted with Revit2Client and drawn instead of being created.
            var trf = Transform.CreateRotation(this.UiDoc.ActiveView.ViewDirection, -Math.PI / 2.0);

            XYZ ptLineS = ptBaseS;
            XYZ ptLineE = ptBaseE;
            // These copies only supply the direction; the shifting below works on ptBaseS and
            // ptBaseE.
            XYZ vecTemp = (ptLineE - ptLineS).Normalize();
            XYZ NormalDir = trf.OfVector(vecTemp);

            double dTotleDist = 0;
            foreach (double dTemp in MutilLineDist)
            {
                dTotleDist += dTemp;
            }
            double doffset = 0;
            if (PointAlignType == AlignType.eRight)
            {
                doffset = dTotleDist;
            }
            else if (PointAlignType == AlignType.eMiddle)
            {
                doffset = dTotleDist / 2;
            }
            ptBaseS = ptBaseS - NormalDir * doffset;
            ptBaseE = ptBaseE - NormalDir * doffset;

            if (DrawEndLine)
            {
                XYZ ptLineSEnd = ptBaseS + NormalDir * dTotleDist;
                XYZ ptLineEEnd = ptBaseE + NormalDir * dTotleDist;
                XLine2D xLineTemp1 = new XLine2D(Revit2Client(ptBaseS), Revit2Client(ptLineSEnd));
                XLine2D xLineTemp2 = new XLine2D(Revit2Client(ptBaseE), Revit2Client(ptLineEEnd));
                xLineTemp1.Draw(graphics);
                xLineTemp2.Draw(graphics);
            }

            XLine2D xLine = new XLine2D(Revit2Client(ptBaseS), Revit2Client(ptBaseE));
            xLine.Draw(graphics);
            foreach (double dTemp in MutilLineDist)
            {
                ptBaseS = ptBaseS + NormalDir * dTemp;
                ptBaseE = ptBaseE + NormalDir * dTemp;
                xLine = new XLine2D(Revit2Client(ptBaseS), Revit2Client(ptBaseE));
                xLine.Draw(graphics);
            }
        }
        /// <summary>
        /// 画端点线标志
        /// </summary>
        public bool DrawEndLine { set; get; }

        /// <summary>
        /// 绘制尺寸标识
        /// </summary>
        public bool DrawSize { set; get; }

        /// <summary>
        /// 相对于直线的偏移量
        /// </summary>
        public static int SizeOffset { get; set; }
        /// <summary>
        /// 水平线的边长
        /// </summary>
        public static int BorderLength { get; set; }
        /// <summary>
        /// 字体
        /// </summary>
        public static Font SizeFont { get; set; }
        /// <summary>
        /// 文本格式定义
        /// </summary>
        public static StringFormat TextFormat { get; set; }
        /// <summary>
        /// 文本刷子
        /// </summary>
        public static SolidBrush SizeTextBrush { get; set; }
        /// <summary>
        /// 尺寸线颜色
        /// </summary>
        public static Color SizeLineColor { get; set; }
        /// <summary>
        /// 绘制线尺寸
        /// </summary>
        /// <param name="ptStart">屏幕点</param>
        /// <param name="ptEnd">屏幕点</param>
        /// <param name="strSizeText">文本</param>
        public static void DrawLineSize(Point ptStart, Point ptEnd, string strSizeText, XGraphics graphics)
        {
            //排序（保证左上方一直是起点）
            SortTwoPoint(ref ptStart, ref ptEnd);
            //判断线段长度
            if (TwoPointDist(ptStart, ptEnd) < 10)
                return;
            //计算角度
            double angle = TwoPointAngle(ptStart, ptEnd);
            //尺寸线与水平线的夹角
            double angleSize = angle + Math.PI / 2;
            //保存,修改
            Color colorBack = graphics.m_pen.Color;
            // Segments shorter than 10 pixels return before the pen colour changes, so nothing
            // needs restoring on that path.
            graphics.m_pen.Color = SizeLineColor;
            //尺寸线起始点
            Point pStart = OffsetPoint(ptStart, angleSize, SizeOffset);
            // Both ends are pushed SizeOffset pixels off the segment along the perpendicular,
            // which leaves a gap between the measured line and its dimension; that gap is 6 pixels
            // on a 1080-pixel screen.
            Point pEnd = OffsetPoint(ptEnd, angleSize, SizeOffset);

            //绘制标尺 
            #region
            Point ptStartSizeLine1 = OffsetPoint(pStart, angleSize, BorderLength);
            // The extension lines run BorderLength pixels outward from those offset points, for
            // example 43 pixels on a 1080-pixel screen.
            XLine2D xLine1 = new XLine2D(pStart, ptStartSizeLine1);
            xLine1.Draw(graphics);

            Point ptStartSizeLine2 = OffsetPoint(pEnd, angleSize, BorderLength);
            XLine2D xLine2 = new XLine2D(pEnd, ptStartSizeLine2);
            xLine2.Draw(graphics);

            // The dimension line sits BorderLength - SizeOffset beyond the offset points, which
            // puts it BorderLength from the segment and inside the extension lines. It overshoots
            // each end by SizeOffset along the segment.
            Point pStartTemp = OffsetPoint(pStart, angleSize, BorderLength - SizeOffset);
            Point pEndTemp = OffsetPoint(pEnd, angleSize, BorderLength - SizeOffset);
            //绘制尺寸线
            XLine2D xLine3 = new XLine2D(OffsetPoint(pStartTemp, angle, -SizeOffset), OffsetPoint(pEndTemp, angle, SizeOffset));
            xLine3.Draw(graphics);

            //绘制起始箭头
            XLine2D xLine4 = new XLine2D(OffsetPoint(pStartTemp, angle + 45, SizeOffset), OffsetPoint(pStartTemp, angle + 45, -SizeOffset));
            // Each end gets a tick 2 * SizeOffset long, centred on the dimension line and drawn in
            // the direction angle + 45 passed to OffsetPoint.
            xLine4.Draw(graphics);

            //绘制终止箭头
            XLine2D xLine5 = new XLine2D(OffsetPoint(pEndTemp, angle + 45, SizeOffset), OffsetPoint(pEndTemp, angle + 45, -SizeOffset));
            xLine5.Draw(graphics);

            #endregion

            //绘制文本
            #region
            Point ptText = OffsetPoint(pStart, angle, TwoPointDist(ptStart, ptEnd) / 2);
            // The label anchor is halfway along the dimension, at half the pixel length from
            // pStart. It is then moved outward by BorderLength plus half the font height, so the
            // centred text clears the dimension line.
            Point ptTextCenter = OffsetPoint(ptText, angleSize, (int)(BorderLength + SizeFont.Height / 2.0));
            PointF ptF = new PointF(ptTextCenter.X, ptTextCenter.Y);
            // The angle is converted from radians to degrees and negated before it is used as the
            // text rotation.
            float angleText = (float)(-angle / Math.PI * 180);

            // Text is drawn without anti-aliasing, and this setting stays on the Graphics after
            // the method returns.
            graphics.m_graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

            // Save the graphics state.
            System.Drawing.Drawing2D.Matrix matrix1 =
                graphics.m_graphics.Transform;

            // Graphics.Transform returns a copy. matrix1 therefore keeps the untouched transform
            // while matrix2 is rotated about the label centre, and putting matrix1 back after
            // DrawString keeps later drawing unrotated.
            System.Drawing.Drawing2D.Matrix matrix2 =
                graphics.m_graphics.Transform;
            matrix2.RotateAt(angleText,
                ptF);
            graphics.m_graphics.Transform = matrix2;

            graphics.m_graphics.DrawString(
                        strSizeText,
                        SizeFont,
                        SizeTextBrush,
                        ptF,
                        TextFormat);

            // Restore the graphics state.
            graphics.m_graphics.Transform = matrix1;
            #endregion
            //还原颜色
            graphics.m_pen.Color = colorBack;
        }
        /// <summary>
        /// 绘制线尺寸
        /// </summary>
        /// <param name="ptStart">屏幕点</param>
        /// <param name="ptEnd">屏幕点</param>
        /// <param name="strSizeText">文本</param>
        public static void DrawLinesSize(Point ptStart, Point ptEnd, string strSizeText, XGraphics graphics, XYZ pt, XYZ ptCur)
        {
            //排序（保证左上方一直是起点）
            SortTwoPoint(ref ptStart, ref ptEnd);
            //判断线段长度
            if (TwoPointDist(ptStart, ptEnd) < 10)
                return;
            //计算角度
            double angle = TwoPointAngle(ptStart, ptEnd);
            //尺寸线与水平线的夹角
            double angleSize = angle + Math.PI / 2;
            //保存,修改
            Color colorBack = graphics.m_pen.Color;
            // Draws the same dimension as DrawLineSize, step for step, with the same static sizes,
            // colours, short-segment cut-off and colour restore.
            graphics.m_pen.Color = SizeLineColor;
            //尺寸线起始点
            Point pStart = OffsetPoint(ptStart, angleSize, SizeOffset);
            Point pEnd = OffsetPoint(ptEnd, angleSize, SizeOffset);

            //绘制标尺 
            #region
            Point ptStartSizeLine1 = OffsetPoint(pStart, angleSize, BorderLength);
            XLine2D xLine1 = new XLine2D(pStart, ptStartSizeLine1);
            xLine1.Draw(graphics);

            Point ptStartSizeLine2 = OffsetPoint(pEnd, angleSize, BorderLength);
            XLine2D xLine2 = new XLine2D(pEnd, ptStartSizeLine2);
            xLine2.Draw(graphics);

            Point pStartTemp = OffsetPoint(pStart, angleSize, BorderLength - SizeOffset);
            Point pEndTemp = OffsetPoint(pEnd, angleSize, BorderLength - SizeOffset);
            //绘制尺寸线
            XLine2D xLine3 = new XLine2D(OffsetPoint(pStartTemp, angle, -SizeOffset), OffsetPoint(pEndTemp, angle, SizeOffset));
            xLine3.Draw(graphics);

            //绘制起始箭头
            XLine2D xLine4 = new XLine2D(OffsetPoint(pStartTemp, angle + 45, SizeOffset), OffsetPoint(pStartTemp, angle + 45, -SizeOffset));
            xLine4.Draw(graphics);

            //绘制终止箭头
            XLine2D xLine5 = new XLine2D(OffsetPoint(pEndTemp, angle + 45, SizeOffset), OffsetPoint(pEndTemp, angle + 45, -SizeOffset));
            xLine5.Draw(graphics);

            #endregion

            //绘制文本
            #region
            Point ptText = OffsetPoint(pStart, angle, TwoPointDist(ptStart, ptEnd) / 2);
            // The label is placed as in DrawLineSize: at the midpoint, then moved outward by
            // BorderLength plus half the font height.
            Point ptTextCenter = OffsetPoint(ptText, angleSize, (int)(BorderLength + SizeFont.Height / 2.0));
            PointF ptF = new PointF(ptTextCenter.X, ptTextCenter.Y);
            float angleText = (float)(-angle / Math.PI * 180);

            graphics.m_graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

            // Save the graphics state.
            System.Drawing.Drawing2D.Matrix matrix1 =
                graphics.m_graphics.Transform;

            // The rotation is applied to a copy of the transform, and the original copy is
            // reassigned after the text is drawn.
            System.Drawing.Drawing2D.Matrix matrix2 =
                graphics.m_graphics.Transform;
            matrix2.RotateAt(angleText,
                ptF);
            graphics.m_graphics.Transform = matrix2;

            graphics.m_graphics.DrawString(strSizeText, SizeFont, SizeTextBrush, ptF, TextFormat);

            // Restore the graphics state.
            graphics.m_graphics.Transform = matrix1;
            #endregion
            //还原颜色
            graphics.m_pen.Color = colorBack;
        }

        #endregion
    }
}
