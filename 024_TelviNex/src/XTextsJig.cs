/*
 * Previews a set of Revit text notes following the cursor while the user picks a new position,
 * drawing each note's text with GDI+ at its projected location. DragTexts stores the notes, their
 * center points (paired by index) and the base point, sets JigStage to ePickPoint for the pick and
 * back to eNoOper afterwards. Draw translates each center by the vector from BasePoint to the
 * cursor and renders the text with a pixel size, font family, rotation and width scale derived
 * from the note and its type through the private helpers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using WinPoint = System.Drawing.Point;

namespace TelviNex
{
    /// <summary>
    /// 文字说明命令类
    /// </summary>
    public class XTextsJig : XUiJigBase
    {
        /// <summary>
        /// 文字
        /// </summary>
        public List<TextNote> TextNotes { get; set; }

        /// <summary>
        /// 文字中心点列表
        /// </summary>
        public List<XYZ> TextNoteCenter { get; set; }

        /// <summary>
        /// 基点
        /// </summary>
        public XYZ BasePoint { get; set; }

        /// <summary>
        /// 捕捉点
        /// </summary>
        public XYZ PickPoint { get; set; } = null;

        /// <summary>
        /// 文字说明绘制状态
        /// </summary>
        public enum EStage
        {
            eNoOper = 0,
            /// <summary>
            /// Held only while DragTexts waits for the pick; Draw returns early in any other stage.
            /// </summary>
            ePickPoint = 1
        }

        /// <summary>
        /// 文字说明绘制状态
        /// </summary>
        public EStage JigStage { get; set; }

        /// <summary>
        /// 构建
        /// </summary>
        /// <param name="uiDoc"></param>
        public XTextsJig(UIDocument uiDoc) : base(uiDoc)
        {
            // Starts idle so Draw returns before reading the still unset lists.
            JigStage = EStage.eNoOper;
        }

        /// <summary>
        /// 拖拽文字并获取点的坐标
        /// </summary>
        /// <param name="lstText"></param>
        /// <param name="lstTextCenterPt"></param>
        /// <param name="ptBase"></param>
        /// <param name="strPrompt"></param>
        /// <returns></returns>
        public XYZ DragTexts(List<TextNote> lstText, List<XYZ> lstTextCenterPt, XYZ ptBase, string strPrompt = "请确定位置：")
        {
            try
            {
                TextNotes = lstText;
                TextNoteCenter = lstTextCenterPt;
                BasePoint = ptBase;
                JigStage = EStage.ePickPoint;
                // Any exception from the pick, such as the user cancelling it, leaves PickPoint
                // null; unlike the curve jig, no typed distance is read here.
                PickPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                PickPoint = null;
            }

            JigStage = EStage.eNoOper;

            return PickPoint;
        }

        /// <summary>
        /// 绘制图元
        /// </summary>
        /// <param name="paintEventArgs"></param>
        public override void Draw(System.Windows.Forms.PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);

            // An empty m_ptCur means no cursor position has been recorded yet.
            if (m_ptCur.IsEmpty || JigStage != EStage.ePickPoint)
                return;

            // Centers are matched to notes by index, so lists of different length draw nothing.
            if (TextNotes.Count != TextNoteCenter.Count)
                return;

            // Every center is moved by the same offset between the cursor's model point and
            // BasePoint.
            XYZ wPt = Client2Revit(m_ptCur);
            XYZ vMove = wPt - BasePoint;
            Transform tr = Transform.CreateTranslation(vMove);

            Graphics g = paintEventArgs.Graphics;
            Brush stringBrush = Brushes.Black;
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;

            try
            {
                WinPoint wBasePt = Revit2Client(BasePoint);
                XGraphics graphics = new XGraphics(g, JigPen);
                // Rubber-band line from the base point to the cursor, in client pixels.
                XLine2D line = new XLine2D(wBasePt, m_ptCur);
                line.Draw(graphics);

                for (int i = 0; i < TextNotes.Count; i++)
                {
                    TextNote t = TextNotes[i];

                    XYZ c = TextNoteCenter[i];
                    c = tr.OfPoint(c);
                    WinPoint p = Revit2Client(c);
                    PointF p_ = new PointF((float)p.X, (float)p.Y);
                    float dp = GetTextNoteHeight(t, c);
                    string strFontFamily = GetTextNoteFontFamilyName(t);
                    Font font = new Font(strFontFamily, dp, GraphicsUnit.Pixel);

                    // Each read of Graphics.Transform returns its own matrix copy, so mtrBak keeps
                    // the untouched transform to restore after this note.
                    System.Drawing.Drawing2D.Matrix mtrBak = g.Transform;
                    System.Drawing.Drawing2D.Matrix mtr = g.Transform;
                    float dRotateAngle = GetTextNoteRotateAngle(t);
                    // With the default prepend order a point is first scaled on x and then rotated
                    // about p_, so the text turns about its own center.
                    mtr.RotateAt(dRotateAngle, p_);
                    float dScale = (float)t.TextNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();
                    mtr.Scale(dScale, 1.0f);
                    g.Transform = mtr;
                    // Compensates the x scale: with dScale 0.8 and p.X 400 the text is drawn at
                    // 500, which the scale maps back to 400, so the center stays put while the
                    // glyphs are narrowed.
                    p_.X /= dScale;
                    g.DrawString(t.Text, font, stringBrush, p_, strFormat);
                    g.Transform = mtrBak;
                    // A new Font is made per note and disposed here; an exception anywhere in the
                    // loop skips the remaining notes for this paint.
                    font.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取文字说明的字体大小 
        /// </summary>
        /// <param name="textNote"></param>
        /// <param name="ptCenter"></param>
        /// <returns></returns>
        private float GetTextNoteHeight(TextNote textNote,XYZ ptCenter)
        {
            // The mean of the type's text size and the note's Height, times the view scale, gives
            // a model offset; half of it is projected along the view's up direction and the pixel
            // length doubled. Example: size 0.01, height 0.01, scale 100 give offset 1.0; if the
            // 0.5 step projects to 20 px, the font is 40 px.
            double dsize = textNote.TextNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();
            double dheight = textNote.Height;
            double offset = 0.5 * (dsize + dheight) * UiDoc.Document.ActiveView.Scale;
            XYZ ptOffset = ptCenter + UiDoc.Document.ActiveView.UpDirection * 0.5 * offset;
            WinPoint p0 = Revit2Client(ptCenter);
            WinPoint p1 = Revit2Client(ptOffset);
            double dx = System.Math.Abs(p0.X - p1.X);
            double dy = System.Math.Abs(p0.Y - p1.Y);
            double dp = System.Math.Sqrt(dx * dx + dy * dy);
            return (float)(2.0 * dp);
        }

        /// <summary>
        /// 获取字体
        /// </summary>
        /// <param name="textNote"></param>
        /// <returns></returns>
        private string GetTextNoteFontFamilyName(TextNote textNote)
        {
            // Looks for each of four font names inside the type name, in this order; when none
            // appears, the same font as the second check is the default.
            string strFontFamily = textNote.TextNoteType.Name;
            if (strFontFamily.IndexOf("楷体") >= 0)
                return "楷体";
            else if (strFontFamily.IndexOf("黑体") >= 0)
                return "黑体";
            else if (strFontFamily.IndexOf("宋体") >= 0)
                return "宋体";
            else if (strFontFamily.IndexOf("微软雅黑") >= 0)
                return "微软雅黑";
            else
                return "黑体";
        }

        /// <summary>
        /// 获取文字说明的角度
        /// </summary>
        /// <returns></returns>
        private float GetTextNoteRotateAngle(TextNote textNote)
        {
            View v = UiDoc.Document.ActiveView;
            // AngleOnPlaneTo yields 0 to 2π about the view direction; the branches fold it into
            // (−π/2, π/2] so text is never drawn upside down. Example: 200° becomes 20°, returned
            // as −20.
            double angle = v.RightDirection.AngleOnPlaneTo(textNote.BaseDirection, v.ViewDirection);
            if(angle<=Math.PI/2.0)
            {

            }
            else if(angle<=1.5*Math.PI)
            {
                angle -= Math.PI;
            }
            else if(angle<= 2 * Math.PI)
            {
                angle -= 2 * Math.PI;
            }
            float ret = (float)(angle / Math.PI * 180.0);
            // Negated to match GDI+ rotation, where positive angles turn clockwise on a screen
            // whose y axis points down.
            return -ret;
        }

        /// <summary>
        /// 获取文字说明的中点
        /// </summary>
        /// <param name="textNote"></param>
        /// <returns></returns>
        private XYZ GetTextNoteCenterPoint(TextNote textNote)
        {
            // Center of the note's bounding box in the active view, taken as the midpoint of Min
            // and Max.
            BoundingBoxXYZ box = textNote.get_BoundingBox(UiDoc.ActiveView);

            XYZ ptMin = box.Min;
            XYZ ptMax = box.Max;
            return ptMin + (ptMax - ptMin) / 2.0;
        }
    }
}
