/*
 * Renders 2D lines, arcs and text notes into a Windows Forms Graphics so the geometry fits the
 * control. Draw builds a UV bounding box from the curves flagged Scaled and turns it into a Revit
 * Transform. The transform centres that box on the drawing origin, fits it into 90% of the control
 * and flips Y. Curves are drawn with that transform, then text notes. Lines flagged Scaled and all
 * arcs are fully mapped, while other lines keep their model length and take only position and
 * direction from it.
 */
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using VelbeNex.XYZUtility;
using NorvaDor;
using Assist;

using Drawing = System.Drawing;
using Forms = System.Windows.Forms;
using WelviVio.Revit;
using Drawing2D = System.Drawing.Drawing2D;

namespace AlnoVia.Previewer
{
    /// <summary>
    /// The Methods of Drawing Plotter
    /// </summary>
    public class FormDrawingPlotter
    {
        /// <summary>
        /// Create the FormDrawingPlotter instance
        /// </summary>
        /// <param name="control">The parent control</param>
        /// <param name="graphics">The Drawing graphics instance</param>
        /// <param name="curves">The list of form curve informations</param>
        /// <param name="textNotes">The list of form text note informations</param>
        public FormDrawingPlotter(Forms.Control control,
            Drawing.Graphics graphics,
            List<FormCurveInfo> curves,
            List<FormTextNoteInfo> textNotes)
        {
            m_Curves = new List<FormCurveInfo>();
            m_TextNotes = new List<FormTextNoteInfo>();

            m_Control = control;
            m_Graphics = graphics;

            // The lists are kept by reference, so Draw paints whatever the caller's lists hold at
            // that moment.
            m_Curves = curves;
            m_TextNotes = textNotes;
        }

        /// <summary>
        /// Draw the curves and text note
        /// </summary>
        //绘制几何图形和文字
        //没有文字 文字就是""  线段和圆弧是一定要画得
        public void Draw()
        {
            // With no curves, or no scaled curve, the background is not cleared and text notes are
            // not drawn either. The bounding box would be null, so the transform could not be built.
            if (m_Curves.Count < 1 || null == GetBoundingBox())
                return;

            m_Graphics.SmoothingMode = Drawing2D.SmoothingMode.HighQuality;
            m_Graphics.PixelOffsetMode = Drawing2D.PixelOffsetMode.HighSpeed;

            m_Graphics.Clear(Drawing.Color.White);

            Drawing.Size winSize = m_Control.Size;
            // The fit area is 90% of the control; a 200x100 control gives 180x90, which leaves 5%
            // per side when the origin is shown at the control's centre.
            Drawing.Size ptSize = new Drawing.Size((int)(0.9 * winSize.Width), (int)(0.9 * winSize.Height));

            Transform trans = CreateTransform(ptSize);

            foreach (FormCurveInfo fci in m_Curves)
            {
                Drawing.Pen pen = GetPenWithCurveInfo(fci.Color, fci.LineWidth);
                
                // Curves are chosen by runtime type, lines first and then arcs; any other curve
                // type is skipped.
                Line curveLine = fci.CurveObj as Line;

                if (null != curveLine)
                {
                    // Scaled lines have both endpoints mapped. Other lines pass a start point and
                    // a direction vector so DrawScaledLine can keep their model length.
                    if (fci.Scaled)
                        DrawLine(pen, curveLine, trans);
                    else
                        DrawScaledLine(pen, curveLine.GetHYEndPoint(0), curveLine.GetHYEndPoint(1) - curveLine.GetHYEndPoint(0), trans);
                }
                else
                {
                    Arc curveArc = fci.CurveObj as Arc;

                    // Arcs are drawn whatever their Scaled flag, although only scaled ones count
                    // toward the bounding box.
                    if (null != curveArc)
                        DrawArc(pen, curveArc, trans);
                }
            }

            // Notes come after all curves, so the white ellipse behind each note covers any curve
            // passing under it.
            foreach (FormTextNoteInfo fti in m_TextNotes)
                DrawText(fti, trans);
        }

        /// <summary>
        /// Get the pen color with curve information
        /// </summary>
        /// <param name="penColor">The pen color type</param>
        /// <param name="lineWidth">The line width</param>
        protected Drawing.Pen GetPenWithCurveInfo(PenColor penColor, float lineWidth)
        {
            return new Drawing.Pen(PenColorToColor(penColor), lineWidth);
        }

        /// <summary>
        /// Change the pen color to Drawing color
        /// </summary>
        /// <param name="penColor">The pen color type</param>
        protected Drawing.Color PenColorToColor(PenColor penColor)
        {
            // Any value not listed falls to white, which matches the cleared background and so
            // draws invisibly.
            Drawing.Color color = Drawing.Color.White;
            switch (penColor)
            {
                case PenColor.PC_Red:
                    color = Drawing.Color.Red;
                    break;
                case PenColor.PC_Blue:
                    color = Drawing.Color.Blue;
                    break;
                case PenColor.PC_Green:
                    color = Drawing.Color.Green;
                    break;
                case PenColor.PC_Yellow:
                    color = Drawing.Color.Yellow;
                    break;
                case PenColor.PC_Gray:
                    color = Drawing.Color.Gray;
                    break;
                case PenColor.PC_Black:
                    color = Drawing.Color.Black;
                    break;
                default:
                    color = Drawing.Color.White;
                    break;
            }

            return color;
        }

        /// <summary>
        /// Create the transform object with the control size
        /// </summary>
        /// <param name="ptSize">The control size</param>
        private Transform CreateTransform(Drawing.Size ptSize)
        {
            //生成两个变换 将点的坐标移动后缩放 移动到原点-> y轴变换-> 移动到显示窗口中心

            Transform trans1 = Transform.Identity;

            trans1.Origin = XYZ.Zero;
            trans1.BasisX = XYZ.BasisX;
            // Negating BasisY makes trans1 a Y mirror, which is its own inverse; it turns the
            // model's upward Y into the screen's downward Y.
            trans1.BasisY = -XYZ.BasisY;
            trans1.BasisZ = XYZ.BasisZ;

            BoundingBoxUV boundingbox = GetBoundingBox();

            UV bbMax = boundingbox.Max;
            UV bbMin = boundingbox.Min;

            // One fit factor per axis; a 10x5 box into 180x90 gives 18 and 18, and a 10x10 box
            // gives 18 and 9.
            double xScale = ptSize.Width / (bbMax.U - bbMin.U);
            double yScale = ptSize.Height / (bbMax.V - bbMin.V);

            // The smaller factor keeps the whole box inside the fit area and preserves the aspect
            // ratio; the 10x10 box gets 9.
            double scale = xScale <= yScale ? xScale : yScale;

            Transform trans2 = Transform.Identity;
            trans2 = trans2.ScaleBasis(scale);

            // trans3 moves the origin to the box centre, and its inverse below brings that centre
            // to the origin.
            Transform trans3 = Assist.RevitVersionFuncs.CreateTranslation(new XYZ((bbMin.U + bbMax.U) / 2.0, (bbMin.V + bbMax.V) / 2.0, 0.0));

            // Multiply applies the right-hand transform first, so a point is shifted by minus the
            // centre, scaled, then mirrored. With box U 0..10, V 0..5 and scale 18, point (10,5)
            // becomes (5,2.5), then (90,45), then (90,-45).
            return Transform.Identity.Multiply(trans1.Inverse).Multiply(trans2).Multiply(trans3.Inverse);
        }

        /// <summary>
        /// Get the bounding box from forms
        /// </summary>
        protected BoundingBoxUV GetBoundingBox()
        {
            BoundingBoxUV boundingbox = null;

            foreach (FormCurveInfo fci in m_Curves)
            {
                // Only curves flagged Scaled set the fit; unscaled lines keep their own length and
                // so are left out.
                if (fci.Scaled)
                {
                    Line line = fci.CurveObj as Line;
                    if (null != line)
                    {
                        if (null == boundingbox)
                            boundingbox = Geometry.CalculateBoundingBox2D(line);
                        else
                        {
                            BoundingBoxUV box = Geometry.CalculateBoundingBox2D(line);
                            boundingbox = Geometry.BoundingBoxesMerge(boundingbox, box);
                        }
                    }
                    else
                    {
                        Arc arc = fci.CurveObj as Arc;
                        if (null != arc)
                        {
                            if (null == boundingbox)
                                boundingbox = Geometry.CalculateBoundingBox2D(arc);
                            else
                            {
                                BoundingBoxUV box = Geometry.CalculateBoundingBox2D(arc);
                                boundingbox = Geometry.BoundingBoxesMerge(boundingbox, box);
                            }
                        }
                    }
                }
            }
            
            // Null when there is no scaled line or arc, which Draw treats as nothing to draw.
            return boundingbox;
        }

        /// <summary>
        /// Draw the line
        /// </summary>
        /// <param name="pen">The Drawing pen</param>
        /// <param name="line">The line object</param>
        /// <param name="trans">The transform to modify the location of line</param>
        protected void DrawLine(Drawing.Pen pen, Line line, Transform trans)
        {
            XYZ sldPoint1 = line.GetHYEndPoint(0);
            XYZ sldPoint2 = line.GetHYEndPoint(1);

            sldPoint1 = sldPoint1.TransformPoint(trans);
            sldPoint2 = sldPoint2.TransformPoint(trans);

            Drawing.PointF actPoint1 = new Drawing.PointF((float)sldPoint1.X, (float)sldPoint1.Y);
            Drawing.PointF actPoint2 = new Drawing.PointF((float)sldPoint2.X, (float)sldPoint2.Y);

            m_Graphics.DrawLine(pen, actPoint1, actPoint2);
        }

        /// <summary>
        /// Start and direction follow the transform, but the drawn length stays the model length in
        /// Graphics units. With scale 18, a segment of length 2 is still drawn 2 units long along
        /// the mapped direction.
        /// </summary>
        private void DrawScaledLine(Drawing.Pen pen, XYZ pt, XYZ dir, Transform trans)
        {
            XYZ endPt = pt + dir;

            pt = pt.TransformPoint(trans);
            endPt = endPt.TransformPoint(trans);

            // Normalising the mapped vector drops the scale while keeping the flipped direction,
            // then the untransformed length of dir is reapplied.
            endPt = pt + (endPt - pt).Normalize() * dir.GetLength();

            // Endpoints are truncated to whole units here, unlike DrawLine, which keeps float
            // precision.
            Drawing.Point actPoint1 = new Drawing.Point((int)pt.X, (int)(pt.Y));
            Drawing.Point actPoint2 = new Drawing.Point((int)(endPt.X), (int)(endPt.Y));

            m_Graphics.DrawLine(pen, actPoint1, actPoint2);
        }

        /// <summary>
        /// Draw the arc
        /// </summary>
        /// <param name="pen">The Drawing pen</param>
        /// <param name="arc">The arc object</param>
        /// <param name="trans">The transform to modify the location of arc</param>
        protected void DrawArc(Drawing.Pen pen, Arc arc, Transform trans)
        {
            XYZ ptBegin = arc.GetHYEndPoint(0);
            XYZ ptEnd = arc.GetHYEndPoint(1);
            XYZ center = arc.Center;

            //转换的缩放比例会导致半径*scale
            float radius = (float)(arc.Radius * trans.Scale);

            XYZ normal = arc.Normal;
            double startAngle = 0.0;
            double endAngle = 0.0;
            // The conversion below treats these angles as radians.
            Geometry.GetArcAngles(arc, ref startAngle, ref endAngle);

            // The Y mirror reverses angle direction, so each angle a becomes 2π − a and start and
            // end swap. A model arc from 0 to π/2 gives 3π/2 to 2π, which is 270° with a 90°
            // sweep.
            float actStartAngle = ((float)Math.PI * 2 - (float)endAngle);
            float actEndAngle = ((float)Math.PI * 2 - (float)startAngle);

            // When the start ends up above the end, adding 2π keeps the sweep positive; angles
            // 3π/2 and π/2 give 3π/2 to 5π/2, a sweep of π.
            if (actStartAngle > actEndAngle)
                actEndAngle += (float)Math.PI * 2;

            float sweepAngle = actEndAngle - actStartAngle;

            actStartAngle = actStartAngle * 180 / (float)Math.PI;
            sweepAngle = sweepAngle * 180 / (float)Math.PI;

            //变换一次
            XYZ transCenter = center.TransformPoint(trans);

            //求方框的左上角坐标
            float xPt = (float)(transCenter.X - radius);
            // The arc is drawn inside the square that bounds its full circle: its top-left is the
            // mapped centre minus the scaled radius, and its side is twice the radius.
            float yPt = (float)(transCenter.Y - radius);
            float widthAndHeight = radius * 2;

            m_Graphics.DrawArc(pen, xPt, yPt, widthAndHeight, widthAndHeight, actStartAngle, sweepAngle);
        }

        /// <summary>
        /// Draw the text note
        /// </summary>
        /// <param name="textNoteInfo">The text note information</param>
        /// <param name="trans">The transform to modify the location of text note</param>
        protected void DrawText(FormTextNoteInfo textNoteInfo, Transform trans)
        {
            // Notes with empty text are skipped before any font or brush is created.
            if (textNoteInfo.m_Text.CompareTo("") == 0)
                return;

            //转换时会导致放大 所以高度乘以放大系数
            float height = (float)(textNoteInfo.m_Height * trans.Scale);

            // The font size is the note height times the fit scale, so text grows with the
            // geometry.
            Drawing.Font actFont = new Drawing.Font("黑体", height);//字体类型,颜色
            Drawing.SolidBrush brush = new Drawing.SolidBrush(PenColorToColor(textNoteInfo.m_Color));

            XYZ textPoint = textNoteInfo.m_Center.TransformPoint(trans);

            // The note's box is scaled the same way and centred on the mapped note centre to form
            // the layout rectangle.
            double boundingBoxWidth = textNoteInfo.m_BoundingBoxWidth * trans.Scale;
            double boundingBoxHeight = textNoteInfo.m_BoundingBoxHeight * trans.Scale;

            //求方框的左上角坐标
            double xPt = textPoint.X - boundingBoxWidth / 2.0;
            double yPt = textPoint.Y - boundingBoxHeight / 2.0;

            Drawing.Rectangle boxRect = new Drawing.Rectangle((int)xPt, (int)yPt, (int)boundingBoxWidth, (int)boundingBoxHeight);

            //设置中心对其
            Drawing.StringFormat sf = new Drawing.StringFormat();
            sf.LineAlignment = Drawing.StringAlignment.Center;
            sf.Alignment = Drawing.StringAlignment.Center;

            // A white ellipse inscribed in the box blanks out the curves beneath it before the
            // centred text is drawn on top.
            m_Graphics.FillEllipse(Drawing.Brushes.White, boxRect);
            m_Graphics.DrawString(textNoteInfo.m_Text, actFont, brush, boxRect, sf);
        }

        /// <summary>
        /// Only its Size is read, to set the fit area in Draw.
        /// </summary>
        private Forms.Control m_Control;
        private Drawing.Graphics m_Graphics;
        private List<FormCurveInfo> m_Curves;
        private List<FormTextNoteInfo> m_TextNotes;
    }
}
