/*
 * Renders a legend preview onto a WinForms control's Graphics. Straight and bulged curves, text
 * notes and filled regions given in model coordinates are mapped to pixels and painted. Draw
 * drives everything: it asks Transform for one model-to-screen mapping. Transform relies on
 * GetBoundingBox and, when DrawReferenceBox is set, rebuilds a dashed square in m_solids and
 * widens the extent to include it. That same mapping is handed to DrawLine, DrawArc, DrawTextNote
 * and DrawFillRegion, so every element shares one scale and origin. Fill regions are painted last
 * and sit on top of curves and text.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SystemDiagramNew.TypeDefinition;
using SystemDiagramNew.Utils;
using System.Runtime.CompilerServices;
using Assist;
using Color = System.Drawing.Color;

namespace SystemDiagramNew.SystemDiagramLegend
{
    //轴侧图显示
    public class DrawingPlotter
    {
        //绘图图片
        private readonly Control m_drawControl;
        //曲线图显示
        private readonly List<CurveInfo> m_curves;
        //填充区域
        private readonly List<FillRegion> m_fillRegions;
        //图形
        private readonly Graphics m_graphics;
        //参照框曲线
        private readonly List<CurveInfo> m_solids;
        //参照框边长
        private readonly double m_referenceBoxSize = 6.0;
        //文字集合
        private readonly List<TextNoteInfo> m_TextNotes;

        /// <summary>
        /// Keeps references to the caller's curve, text and fill lists rather than copies, so later
        /// changes the caller makes to them show up in the next Draw. The empty lists created first
        /// are replaced at once, except m_solids, which stays owned here for the reference box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DrawingPlotter(Control control, Graphics graphics, List<CurveInfo> curves,
            List<TextNoteInfo> textNotes, List<FillRegion> fillRegions)
        {
           
            m_curves = new List<CurveInfo>();
            m_fillRegions = new List<FillRegion>();
            m_solids = new List<CurveInfo>();
            m_TextNotes = new List<TextNoteInfo>();
            DrawReferenceBox = false;
            m_drawControl = control;
            m_graphics = graphics;
            m_curves = curves;
            m_TextNotes = textNotes;
            m_fillRegions = fillRegions;
        }

        //画参照框
        public bool DrawReferenceBox
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Draw()
        {
            // With no curves nothing is painted, not even text or fills. This early return also
            // guarantees that GetBoundingBox sees at least one edge and does not return null.
            if (m_curves.Count < 1)
            {
                return;
            }

            m_graphics.SmoothingMode = SmoothingMode.HighQuality;
            m_graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            m_graphics.Clear(Color.White);

            var size = m_drawControl.Size;
            // Leaves a 10% margin: a 400×300 control gives a 360×270 target, and the scale is
            // fitted to that.
            var drawSize = new Size((int) (0.9 * size.Width), (int) (0.9 * size.Height));
            // Transform must run before the loop below because it refills m_solids with the
            // reference box edges drawn there.
            var a = Transform(drawSize);

            var list = new List<CurveInfo>();
            list.AddRange(m_curves);
            list.AddRange(m_solids);
            foreach (var curveInfo in list)
            {
                var pen = CreatePen(curveInfo.Color, curveInfo.PenDashStyle, curveInfo.LineWidth);
                var curveObj = curveInfo.CurveObj;
                // A zero bulge means a straight segment. Any other value goes through DrawArc,
                // which rebuilds the centre and radius from it.
                if (Geometry.IsEqual(curveObj.Bulge, 0.0))
                {
                    DrawLine(pen, curveObj.StartPoint, curveObj.EndPoint, a);
                }
                else
                {
                    DrawArc(pen, curveObj.StartPoint, curveObj.EndPoint, curveObj.Bulge, a);
                }
            }

            foreach (var textNoteInfo in m_TextNotes)
            {
                DrawTextNote(textNoteInfo, a);
            }

            // Fills are drawn after curves and text, so a region covers anything beneath it.
            foreach (var fillRegionInfo in m_fillRegions)
            {
                DrawFillRegion(fillRegionInfo, a);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pen CreatePen(PenColor color, DashStyle dashStyle, float thickness)
        {
            // Dash style and width come straight from the CurveInfo; the colour goes through
            // GetColor.
            return new Pen(GetColor(color), thickness)
            {
                DashStyle = dashStyle
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color GetColor(PenColor color)
        {
            var result = Color.White;
            switch (color)
            {
                case PenColor.PC_Red:
                    result = Color.Red;
                    break;
                case PenColor.PC_Blue:
                    result = Color.Blue;
                    break;
                case PenColor.PC_Green:
                    result = Color.Green;
                    break;
                case PenColor.PC_Yellow:
                    result = Color.Yellow;
                    break;
                case PenColor.PC_Gray:
                    result = Color.Gray;
                    break;
                case PenColor.PC_Black:
                    result = Color.Black;
                    break;
                // Unknown PenColor values fall back to white, which is invisible on the white
                // background cleared in Draw.
                default:
                    result = Color.White;
                    break;
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Transform Transform(Size drawSize)
        {
            // Flipping the Y basis turns model Y-up into screen Y-down. The flip is its own
            // inverse, so identity.Inverse below applies the same flip.
            var identity = Autodesk.Revit.DB.Transform.Identity;
            identity.Origin = XYZ.Zero;
            identity.BasisX = XYZ.BasisX;
            identity.BasisY = -XYZ.BasisY;
            identity.BasisZ = XYZ.BasisZ;
            var boundingBoxUV = GetBoundingBox();
            // The box is rebuilt from an empty reference box list, so repeated Draw calls do not
            // keep adding edges.
            if (DrawReferenceBox)
            {
                m_solids.Clear();
                // The square of side m_referenceBoxSize (6.0 model units) is centred on the
                // drawing's extent: for an extent from (0,0) to (20,10) its corners run from (7,2)
                // to (13,8).
                var centerU = boundingBoxUV.Min.U + (boundingBoxUV.Max.U - boundingBoxUV.Min.U) / 2.0;
                var centerV = boundingBoxUV.Min.V + (boundingBoxUV.Max.V - boundingBoxUV.Min.V) / 2.0;
                var left = centerU - m_referenceBoxSize / 2.0;
                var right = centerU + m_referenceBoxSize / 2.0;
                var top = centerV + m_referenceBoxSize / 2.0;
                var bottom = centerV - m_referenceBoxSize / 2.0;
                var bottomLeft = new XYZ(left, bottom, 0.0);
                var topLeft = new XYZ(left, top, 0.0);
                var topRight = new XYZ(right, top, 0.0);
                var bottomRight = new XYZ(right, bottom, 0.0);
                // Box edges borrow the width of the first curve so they match the drawing's line
                // weight; 1 is only a fallback.
                var lineWidth = 1f;
                if (m_curves.Count > 0)
                {
                    lineWidth = m_curves[0].LineWidth;
                }

                EdgeInfo edge = new EdgeInfo(bottomLeft, bottomRight, 0.0);
                var item = new CurveInfo(edge, PenColor.PC_Gray, DashStyle.Dash, lineWidth);
                m_solids.Add(item);
                EdgeInfo edge2 = new EdgeInfo(bottomRight, topRight, 0.0);
                var item2 = new CurveInfo(edge2, PenColor.PC_Gray, DashStyle.Dash, lineWidth);
                m_solids.Add(item2);
                EdgeInfo edge3 = new EdgeInfo(topRight, topLeft, 0.0);
                var item3 = new CurveInfo(edge3, PenColor.PC_Gray, DashStyle.Dash, lineWidth);
                m_solids.Add(item3);
                EdgeInfo edge4 = new EdgeInfo(topLeft, bottomLeft, 0.0);
                var item4 = new CurveInfo(edge4, PenColor.PC_Gray, DashStyle.Dash, lineWidth);
                m_solids.Add(item4);
                // Merging the boxes of the bottom and top edges covers all four corners, so a
                // drawing smaller than the square is scaled to fit the square instead.
                var boundingBoxUV2 = Geometry.CalculateBoundingBox2D(bottomLeft, bottomRight);
                boundingBoxUV = Geometry.BoundingBoxesMerge(boundingBoxUV, boundingBoxUV2);
                boundingBoxUV2 = Geometry.CalculateBoundingBox2D(topRight, topLeft);
                boundingBoxUV = Geometry.BoundingBoxesMerge(boundingBoxUV, boundingBoxUV2);
            }

            var max = boundingBoxUV.Max;
            var min = boundingBoxUV.Min;
            // The scale is the smaller of the two pixel-per-unit ratios, so the whole extent fits.
            // A 20×10 extent into 360×270 gives 18 and 27, so 18 is used and the drawing becomes
            // 360×180 pixels. A zero-height extent makes the height ratio infinite, so the width
            // ratio wins.
            var a = drawSize.Width / (max.U - min.U);
            var b = drawSize.Height / (max.V - min.V);
            var scale = a <= b ? a : b;
            var scaling = Autodesk.Revit.DB.Transform.Identity;
            scaling = scaling.ScaleBasis(scale);
            var translation =
                RevitVersionFuncs.CreateTranslation(new XYZ((min.U + max.U) / 2.0, (min.V + max.V) / 2.0, 0.0));
            // Revit's Multiply applies the right-hand transform first. A point is moved so the
            // extent's centre sits at the origin, then scaled, then Y-flipped: with the numbers
            // above, (20,10) becomes (10,5), then (180,90), then (180,-90).
            return Autodesk.Revit.DB.Transform.Identity.Multiply(identity.Inverse).Multiply(scaling).Multiply(translation.Inverse);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BoundingBoxUV GetBoundingBox()
        {
            // Stays null until the first edge is seen, and remains null if there are no edges at
            // all.
            BoundingBoxUV boundingBoxUV = null;
            var list = new List<EdgeInfo>();
            foreach (var curveInfo in m_curves)
            {
                var curveObj = curveInfo.CurveObj;
                list.Add(curveObj);
            }

            // Fill region outlines count as well, so fills reaching beyond the curves still fit on
            // screen.
            foreach (var fillRegion in m_fillRegions)
            {
                list.AddRange(fillRegion.EdgeLoop);
            }

            foreach (var edge in list)
            {
                if (Geometry.IsEqual(edge.Bulge, 0.0))
                {
                    if (boundingBoxUV == null)
                    {
                        boundingBoxUV = Geometry.CalculateBoundingBox2D(edge.StartPoint, edge.EndPoint);
                    }
                    else
                    {
                        var boundingBoxUV2 = Geometry.CalculateBoundingBox2D(edge.StartPoint, edge.EndPoint);
                        boundingBoxUV = Geometry.BoundingBoxesMerge(boundingBoxUV, boundingBoxUV2);
                    }
                }
                else
                {
                    // Arcs take their bounds from centre, radius and turning direction rather than
                    // just the endpoints, because a bulging arc can reach past its chord. A
                    // negative bulge flips the normal to -Z.
                    var startPoint = edge.StartPoint;
                    var endPoint = edge.EndPoint;
                    XYZ arcCenter = null;
                    var arcDir = XYZ.BasisZ;
                    double radius = 0;
                    double startAngle = 0;
                    double endAngle = 0;
                    Geometry.GetArcInfoWithBulge(startPoint, endPoint, edge.Bulge, ref arcCenter, ref radius, ref startAngle,
                        ref endAngle);
                    if (Geometry.LessThan(edge.Bulge, 0.0))
                    {
                        arcDir = -XYZ.BasisZ;
                    }

                    if (boundingBoxUV == null)
                    {
                        boundingBoxUV = Geometry.CalculateBoundingBox2D(startPoint, endPoint, arcCenter, arcDir, radius);
                    }
                    else
                    {
                        var boundingBoxUV3 = Geometry.CalculateBoundingBox2D(startPoint, endPoint, arcCenter, arcDir, radius);
                        boundingBoxUV = Geometry.BoundingBoxesMerge(boundingBoxUV, boundingBoxUV3);
                    }
                }
            }

            return boundingBoxUV;
        }

        //划线
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawLine(Pen pen, XYZ start, XYZ end, Transform tf)
        {
            // Points are transformed in model space and only then narrowed to float pixel
            // coordinates.
            start = Geometry.TransformPoint(start, tf);
            end = Geometry.TransformPoint(end, tf);
            var p = new PointF((float) start.X, (float) start.Y);
            var p2 = new PointF((float) end.X, (float) end.Y);
            m_graphics.DrawLine(pen, p, p2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawArc(Pen pen, XYZ start, XYZ end, double bulge, Transform tf)
        {
            XYZ arcCenter = null;
            double radius = 0;
            double startAngle = 0;
            double endAngle = 0;
            // The Y flip mirrors the arc, so the model range [startAngle, endAngle] becomes
            // [2π−endAngle, 2π−startAngle], which matches the clockwise-from-X angles that
            // Graphics.DrawArc expects.
            Geometry.GetArcInfoWithBulge(start, end, bulge, ref arcCenter, ref radius, ref startAngle, ref endAngle);
            // tf.Scale is the uniform scale set in Transform, which turns the model radius into
            // pixels.
            var scaledRadius = (float) (radius * tf.Scale);

            var arcStart = (float) (Math.PI * 2) - (float) endAngle;
            var arcEnd = (float) (Math.PI * 2) - (float) startAngle;
            // If the mirrored start lies past the end, the arc crosses angle 0, so the end is
            // pushed one turn forward to keep the sweep positive. For example, startAngle 3π/2 and
            // endAngle π/2 give 3π/2 to π/2, then 3π/2 to 5π/2, a 180° sweep.
            if (arcStart > arcEnd)
            {
                arcEnd += (float) (Math.PI * 2);
            }

            var sweep = arcEnd - arcStart;
            // Graphics.DrawArc takes degrees.
            arcStart = arcStart * 180f / (float) Math.PI;
            sweep = sweep * 180f / (float) Math.PI;
            arcCenter = Geometry.TransformPoint(arcCenter, tf);
            // DrawArc takes the bounding square of the full circle, so its corner sits one radius
            // up and left of the transformed centre.
            var x = (float) (arcCenter.X - scaledRadius);
            var y = (float) (arcCenter.Y - scaledRadius);
            var diameter = scaledRadius * 2f;
            m_graphics.DrawArc(pen, x, y, diameter, diameter, arcStart, sweep);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawTextNote(TextNoteInfo text, Transform tf)
        {
            // Empty text is skipped, so no white mask is painted over the lines.
            if (text.m_Text.CompareTo("") == 0)
            {
                return;
            }

            // Font size follows the note height scaled with the drawing: height 3.5 at scale 18
            // gives 3.5 × 18 × 0.3528 × 0.5 ≈ 11.1.
            var fontSize = (float) (text.m_Height * tf.Scale * 0.3528 * 0.5);
            var font = new Font("宋体", fontSize);
            var brush = new SolidBrush(GetColor(text.m_Color));
            var center = Geometry.TransformPoint(text.m_Center, tf);
            // Box width and height are held in millimetres and are converted with MMtoFeet before
            // the drawing scale is applied.
            var boxWidth = RevitUtils.MMtoFeet(text.m_BoundingBoxWidth) * tf.Scale;
            var boxHeight = RevitUtils.MMtoFeet(text.m_BoundingBoxHeight) * tf.Scale;
            var left = center.X - boxWidth / 2.0;
            var top = center.Y - boxHeight / 2.0;
            // Casting to int truncates, so the box can come out up to a pixel smaller than
            // computed.
            var rect = new System.Drawing.Rectangle((int) left, (int) top, (int) boxWidth, (int) boxHeight);
            var stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = StringAlignment.Center;
            // A white ellipse filling the box hides curves passing under the label, and the text
            // is then drawn centred in it.
            m_graphics.FillEllipse(Brushes.White, rect);
            m_graphics.DrawString(text.m_Text, font, brush, rect, stringFormat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawFillRegion(FillRegion filledRegion, Transform tf)
        {
            // Any exception in here drops only this region, and Draw continues with the next one.
            try
            {
                var edgeLoop = filledRegion.EdgeLoop;
                var pts = new List<XYZ>();
                var bulges = new List<double>();
                var perimeter = 0.0;
                for (var i = 0; i < edgeLoop.Count; i++)
                {
                    var edge = edgeLoop[i];
                    perimeter += edge.Length();
                    pts.Add(edge.StartPoint);
                    bulges.Add(edge.Bulge);
                }

                // The fitting tolerance is a tenth of the mean edge length: four edges totalling 8
                // units give 0.2.
                var tol = perimeter / edgeLoop.Count / 10.0;
                var fittedPoints = new List<XYZ>();
                // GetFittingPolyline turns each edge's start point and bulge into the list of
                // points that the path below connects.
                Geometry.GetFittingPolyline(pts, bulges, ref fittedPoints, tol);
                for (var i = 0; i < fittedPoints.Count; i++)
                {
                    fittedPoints[i] = Geometry.TransformPoint(fittedPoints[i], tf);
                }

                var graphicsPath = new GraphicsPath();
                for (var i = 0; i < fittedPoints.Count; i++)
                {
                    var point = fittedPoints[i];
                    XYZ nextPoint = null;
                    // The last point joins back to the first, closing the outline.
                    if (i == fittedPoints.Count - 1)
                    {
                        nextPoint = fittedPoints[0];
                    }
                    else
                    {
                        nextPoint = fittedPoints[i + 1];
                    }

                    graphicsPath.AddLine((float) point.X, (float) point.Y, (float) nextPoint.X, (float) nextPoint.Y);
                }

                // The closed outline is filled in black.
                m_graphics.FillRegion(Brushes.Black, new Region(graphicsPath));
            }
            catch (Exception)
            {
            }
        }
    }
}
