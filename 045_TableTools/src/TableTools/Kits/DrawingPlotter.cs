/*
 * Renders Revit lines, arcs and text notes into a WinForms Graphics surface as a 2D preview fitted
 * to a control. Draw builds one shared Transform from the combined bounding box of the curves,
 * then hands that transform to DrawLine, DrawArc and DrawText. The transform moves the box centre
 * to the drawing origin, scales it uniformly to fit 90% of the control, and flips Y for screen
 * coordinates. Curves are painted before text, so text lands on top of the lines.
 */
#region Namespaces
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using TableTools.Utilities;
using WelviVio.Revit;
using Autodesk.Revit.DB.Architecture;
#endregion

namespace TableTools.Kits
{
    /// <summary>
    /// Holds one set of drawing inputs; Draw can be called again to repaint the same data onto the
    /// stored Graphics.
    /// </summary>
    public class DrawingPlotter
    {
        private List<CurveInfo> m_Curves;
        private List<TextNoteInfo> m_TextNotes;

        private Graphics m_Graphics;
        private Control m_Ctrl;
        private String m_FontName;
        private Double m_FontHeight;

        /// <summary>
        /// Each field ends up holding the argument passed in; the lists and font values assigned
        /// first are replaced straight away by the parameters.
        /// </summary>
        public DrawingPlotter(Control control, 
            Graphics graphics, 
            List<CurveInfo> curves, 
            List<TextNoteInfo> textNotes,
            String fontName,
            Double fontHeight)
        {
            m_Curves = new List<CurveInfo>();
            m_TextNotes = new List<TextNoteInfo>();
            m_FontName = "Arial";
            m_FontHeight = 3.5;

            m_Ctrl = control;
            m_Graphics = graphics;
            m_Curves = curves;
            m_TextNotes = textNotes;
            m_FontName = fontName;
            m_FontHeight = fontHeight;

        }

        public void Draw()
        {
            // Without curves, GetBoundingBox would yield no box to scale against, so nothing is
            // painted, not even text notes.
            if(m_Curves.Count < 1)
            {
                return;
            }
  
            m_Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            m_Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;

            // Curves whose PenColor maps to the default white are invisible against this
            // background.
            m_Graphics.Clear(System.Drawing.Color.White);
            System.Drawing.Size size = m_Ctrl.Size;
            // The 0.9 factor leaves a margin; for example, a 400x300 control gives a 360x270 fit
            // area.
            System.Drawing.Size controlSize = new System.Drawing.Size((int)(0.9*size.Width), (int)(0.9*size.Height));
            Transform commonTransform = GetCommonTransform(controlSize);

            foreach (CurveInfo curveInfo in m_Curves)
            {
                System.Drawing.Pen pen = this.GetPenWithCurveInfo(curveInfo.Color, curveInfo.LineWidth);

                // Only Line and Arc curves are drawn; any other curve type is passed over without
                // drawing.
                Line line = curveInfo.CurveObj as Line;
                if (null != line)
                {
                    DrawLine(pen, line, commonTransform);
                    continue;
                }
                Arc arc = curveInfo.CurveObj as Arc;
                if (null != arc)
                {
                    DrawArc(pen, arc, commonTransform);
                    continue;
                }
            }
            foreach(TextNoteInfo textNote in m_TextNotes)
            {
                DrawText(textNote, commonTransform);
            }
        }

        protected System.Drawing.Pen GetPenWithCurveInfo(PenColor penColor, float lineWidth)
        {
            // The line width is used as given in pixels and is not multiplied by the transform
            // scale.
            System.Drawing.Pen pen = new System.Drawing.Pen(this.PenColorToColor(penColor), lineWidth);

            return pen;
        }

        protected System.Drawing.Color PenColorToColor(PenColor penColor)
        {
            System.Drawing.Color colorRet = System.Drawing.Color.White;
            switch (penColor)
            {
                case PenColor.PC_Red: { colorRet = System.Drawing.Color.Red; } break;
                case PenColor.PC_Blue: { colorRet = System.Drawing.Color.Blue; } break;
                case PenColor.PC_Green: { colorRet = System.Drawing.Color.Green; } break;
                case PenColor.PC_Yellow: { colorRet = System.Drawing.Color.Yellow; } break;
                case PenColor.PC_Gray: { colorRet = System.Drawing.Color.Gray; } break;
                case PenColor.PC_Black: { colorRet = System.Drawing.Color.Black; } break;
                default: { colorRet = System.Drawing.Color.White; } break;
            }
            return colorRet;
        }

        private Transform GetCommonTransform(
            System.Drawing.Size viewSize)
        {
            // A Y basis of -BasisY mirrors vertically because screen Y grows downward; this
            // transform is its own inverse.
            Transform tf = Transform.Identity;
            tf.Origin = XYZ.Zero;
            tf.BasisX = XYZ.BasisX;
            tf.BasisY = -XYZ.BasisY;
            tf.BasisZ = XYZ.BasisZ;

            BoundingBoxUV boundingBox = this.GetBoundingBox();
            UV boundingBoxMax = boundingBox.Max;
            UV boundingBoxMin = boundingBox.Min;
            // The smaller of the two ratios keeps the whole box inside both dimensions; for
            // example, a 100x50 box in a 360x270 area gives 3.6 and 5.4, so 3.6 is used and the
            // drawing fills 360x180.
            Double widthScale = viewSize.Width / (boundingBoxMax.U - boundingBoxMin.U);
            Double heightScale = viewSize.Height / (boundingBoxMax.V - boundingBoxMin.V);
            Double scale = ((widthScale <= heightScale) ? widthScale : heightScale);
            Transform scaleTf = Transform.Identity;
            scaleTf = Transform.Identity.ScaleBasis(scale);
            // Translation to the box centre; its inverse is what gets applied, which shifts the
            // centre to the origin.
            Transform translate = Assist.RevitVersionFuncs.CreateTranslation(new XYZ((boundingBoxMin.U + boundingBoxMax.U) / 2, (boundingBoxMin.V + boundingBoxMax.V) / 2, 0));

            // Applied to a point, the rightmost factor acts first: subtract centre, scale, then
            // flip Y. With box (0,0)-(100,50) and scale 3.6, the corner (100,50) becomes (50,25),
            // then (180,90), then (180,-90).
            Transform retTF = Transform.Identity.Multiply(tf.Inverse).Multiply(scaleTf).Multiply(translate.Inverse);

            return retTF;
        }

        protected BoundingBoxUV GetBoundingBox()
        {
            // Stays null until the first line or arc is found; each later curve's 2D box is merged
            // into it.
            BoundingBoxUV boundingBox = null;
            foreach(CurveInfo curveInfo in m_Curves)
            {
                Line line = curveInfo.CurveObj as Line;
                if(null != line)
                {
                    if(null == boundingBox)
                    {
                        boundingBox = NorvaDor.Geometry.CalculateBoundingBox2D(line);
                        continue;
                    }
                    BoundingBoxUV otherBounding = NorvaDor.Geometry.CalculateBoundingBox2D(line);
                    boundingBox = NorvaDor.Geometry.BoundingBoxesMerge(boundingBox, otherBounding);
                    continue;
                }

                Arc arc = curveInfo.CurveObj as Arc;
                if(null != arc)
                {
                    if (null == boundingBox)
                    {
                        boundingBox = NorvaDor.Geometry.CalculateBoundingBox2D(arc);
                        continue;
                    }
                    BoundingBoxUV otherBounding = NorvaDor.Geometry.CalculateBoundingBox2D(arc);
                    boundingBox = NorvaDor.Geometry.BoundingBoxesMerge(boundingBox, otherBounding);
                    continue;
                }
            }
            return boundingBox;
        }

        protected void DrawLine(System.Drawing.Pen pen, Line line, Transform trans)
        {
            // Parameters 0 and 1 select the start and end points, which are mapped through the
            // shared transform before the float conversion.
            XYZ startPnt = line.GetHYEndPoint(0);
            XYZ endPnt = line.GetHYEndPoint(1);

            startPnt = NorvaDor.Geometry.TransformPoint(startPnt, trans);
            endPnt = NorvaDor.Geometry.TransformPoint(endPnt, trans);

            System.Drawing.PointF revitStartPoint = new PointF((float)startPnt.X, (float)startPnt.Y);
            System.Drawing.PointF revitEndPoint = new System.Drawing.PointF((float)endPnt.X, (float)endPnt.Y);
            m_Graphics.DrawLine(pen, revitStartPoint, revitEndPoint);
        }

        /// <summary>
        /// 绘制圆弧线
        /// </summary>
        protected void DrawArc(
            System.Drawing.Pen pen,
            Arc arc,
            Transform trans)
        {
            XYZ startPnt = arc.GetHYEndPoint(0);
            XYZ endPnt = arc.GetHYEndPoint(1);

            XYZ centerPnt = arc.Center;

            // Because the transform scales uniformly, the model radius times trans.Scale gives the
            // on-screen radius.
            Single radius = (Single)(arc.Radius * trans.Scale);
            XYZ normal = arc.Normal;

            Double startAngle = 0;
            Double endAngle = 0;
            NorvaDor.Geometry.GetArcAngles(arc, ref startAngle, ref endAngle);
            // Flipping Y turns an angle a into 2π - a and reverses direction, so the flipped end
            // becomes the start. For a quarter arc from 0 to π/2, this gives 3π/2 to 2π, which is
            // 270° with a 90° sweep.
            Single oStartAngle = (Single)((Math.PI * 2.0f) - endAngle);
            Single oEndAngle = (Single)((Math.PI * 2.0f) - startAngle);
            // When the flipped start exceeds the end, the end is pushed one turn forward so the
            // sweep stays positive; for example, 3π/2 to π/2 becomes 3π/2 to 5π/2, a sweep of π.
            if (oStartAngle > oEndAngle)
            {
                oEndAngle += (Single)(Math.PI * 2.0);
            }
            Single SweepAngle = oEndAngle - oStartAngle;
            // Graphics.DrawArc takes degrees measured clockwise on screen, which matches the
            // flipped radians after conversion.
            oStartAngle = oStartAngle * 180 / (Single)Math.PI;
            SweepAngle = SweepAngle * 180 / (Single)Math.PI;

            XYZ newCenterPnt = NorvaDor.Geometry.TransformPoint(centerPnt, trans);

            // DrawArc expects the square enclosing the full circle: the top-left corner is the
            // centre minus the radius, and the side is the diameter.
            Single oX = (Single)(newCenterPnt.X - radius);
            Single oY = (Single)(newCenterPnt.Y - radius);
            Single nRadius = radius * 2;

            m_Graphics.DrawArc(pen, oX, oY, nRadius, nRadius, oStartAngle, SweepAngle);
        }


        /// <summary>
        /// 绘制文字
        /// </summary>
        protected void DrawText(
            TextNoteInfo textNoteInfo,
            Transform trans)
        {
            // Notes with empty text are skipped before any font or brush is created.
            if(textNoteInfo.m_Text.CompareTo("") == 0)
            {
                return;
            }

            // The font height is scaled like the geometry; for example, a height of 3.5 at scale
            // 3.6 gives a 12.6 em size.
            Single ratioHeight = (Single)(m_FontHeight * trans.Scale);
            System.Drawing.Font textFont = new System.Drawing.Font(m_FontName, ratioHeight);
            System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(PenColorToColor(textNoteInfo.m_Color));

            XYZ transedPoint = NorvaDor.Geometry.TransformPoint(textNoteInfo.m_Center, trans);

            Double boundingBoxWidth = textNoteInfo.m_BoundingBoxWidth * trans.Scale;
            Double boundingBoxHeight = textNoteInfo.m_BoundingBoxHeight * trans.Scale;

            // The layout rectangle is centred on the transformed note centre, and its coordinates
            // and size are truncated to whole pixels.
            Double startX = transedPoint.X - boundingBoxWidth/2;
            Double startY = transedPoint.Y - boundingBoxHeight/2;
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
                (int)startX, 
                (int)startY, 
                (int)boundingBoxWidth, 
                (int)boundingBoxHeight);

            // Centring on both axes places the text in the middle of that rectangle, at the note's
            // centre point.
            System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
            stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat.Alignment = System.Drawing.StringAlignment.Center;
            m_Graphics.DrawString(
                textNoteInfo.m_Text, 
                textFont, 
                solidBrush, 
                rect,
                stringFormat);
        }
    }

}
