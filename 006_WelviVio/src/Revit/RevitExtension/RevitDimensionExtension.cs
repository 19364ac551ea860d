/*
 * Repositions the value text of straight Revit dimensions so that text too long for its span moves
 * beside it, staggers, or flips to the other side of the dimension line, and then steps clear of
 * columns and walls. ResetDimTextPos turns the dimension type's text size into a model length
 * using the view scale and a per-font factor. It then hands a dimension with at most one segment
 * to ResetDimTextPosSingle and longer chains to ResetDimTextPosMulti. Both routines place a probe
 * point on the leader-end line and may let AvoidElementCollision push it out of column extents
 * (found through GetFaceXByLine and GetFaceArray) or wall bodies, then shift it back before
 * writing TextPosition. Since TextPosition is written, the usual Revit rule applies that changes
 * need an open transaction, and overloads without a view parameter use the document's active view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.DB.Architecture;

namespace WelviVio.Revit.RevitExtension
{
    public static class RevitDimensionExtension
    {
        /// <summary>
        /// 自动重排单个尺寸标注的文字位置。
        /// </summary>
        /// <param name="dimBeReset">需要重排文字的尺寸标注</param>
        /// <param name="view">尺寸标注所在的视图</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ResetDimTextPos(Dimension dimBeReset, View view, double dViewScale=0.0)
        {
            // 判断尺寸线类型，非直线的不做调整
            if (dimBeReset.Curve.GetType() != typeof(Line)) { return; }

            DimensionType dimType = dimBeReset.DimensionType;
            // A scale of exactly 0.0 means "take the view's own scale". Any other value overrides
            // it for the text size only.
            if (dViewScale.Equals(0.0)) {
                dViewScale = view.Scale;
            }

            // 获取文字高度，数值改为以当前比例下显示的文字高度为基准
            double dTxtSize = dimType.GetParameter(BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();
            // TEXT_SIZE is the printed height, so multiplying by the scale gives the height in
            // model units. For example, 0.01 at scale 100 gives 1.0.
            double dTxtHeight = dimType.GetParameter(BuiltInParameter.TEXT_SIZE).AsDouble() * dViewScale;
            // Width of one character is the height times the type's width factor. For example, 1.0
            // × 0.8 gives 0.8 before the font correction.
            double dTxtWidth = dTxtHeight * dTxtSize;
            // Margin passed to the helpers as o. It is added on top of every push that clears an
            // overlap.
            double dOffset = 0.03;

            // 判断字体
            string sTxtFontName = dimType.GetParameter(BuiltInParameter.TEXT_FONT).AsString();
            // Scales both sizes by font. For example, Arial turns height 1.0 and width 0.8 into
            // 0.85 and 0.44.
            ResetTextSizeForDimension(sTxtFontName, ref dTxtHeight, ref dTxtWidth);

            // Size 0 and Size 1 both take the single-value routine, and every larger chain takes
            // the multi-segment one.
            if (dimBeReset.Segments.Size <= 1) {
                ResetDimTextPosSingle(dimBeReset, dTxtHeight, dTxtWidth, dOffset, view);
                return;
            }
            else if (dimBeReset.Segments.Size >= 2) {
                ResetDimTextPosMulti(dimBeReset, dTxtHeight, dTxtWidth, dOffset, view);
                return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ResetDimTextPos(this Dimension dimBeReset)
        {
            // Extension form that works in the active view and passes 0.0, so the text size uses
            // that view's scale.
            View activeView = dimBeReset.Document.ActiveView;
            ResetDimTextPos(dimBeReset, activeView, 0.0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ResetDimTextPos(Dimension dimBeReset, double dViewScale)
        {
            // Still works in the active view, but the given scale replaces the view scale when
            // sizing the text.
            View activeView = dimBeReset.Document.ActiveView;
            ResetDimTextPos(dimBeReset, activeView, dViewScale);
        }
        /// <summary>
        /// 获取Dim分段文字的投影中心位置
        /// </summary>
        /// <param name="dim"></param>
        /// <param name="dimSeg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetDimSegTextCenter(Dimension dim, DimensionSegment dimSeg)
        {
            // Returns null for any non-straight dimension, so callers must check before using the
            // point.
            if (dim.Curve.GetType() != typeof(Line)) { return null; }
            Line lLineze = dim.Curve as Line;
            // Projects the segment origin onto an infinite line through the segment's leader end,
            // parallel to the dimension line. This gives the point on the leader level opposite
            // that origin.
            return Line.CreateUnbound(dimSeg.LeaderEndPosition, lLineze.Direction).Project(dimSeg.Origin).XYZPoint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTextPosAdjustable(DimensionSegment dimSeg)
        {
            return dimSeg.IsTextPositionAdjustable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetDimSegTextPos(DimensionSegment dimSeg, XYZ ptPos)
        {
            dimSeg.TextPosition = ptPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetCharNum(string sText)
        {
            // Empty text counts as zero characters.
            if (sText.Length == 0) { return 0; }
            ASCIIEncoding ascii = new ASCIIEncoding();
            int iCharNum = 0;
            // ASCIIEncoding replaces every non-ASCII character with '?' (byte 63), so each one
            // counts as two widths. For example, "3000" gives 4, and two CJK characters plus "1"
            // gives 5. A literal '?' also counts as two.
            foreach (byte b in ascii.GetBytes(sText)) {
                if (b == 63) { // 汉字
                    iCharNum += 2;
                }
                else { iCharNum++; }
            }
            return iCharNum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetTextVerticalOffset(double dOffset)
        {
            return dOffset * 1d;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetJigTextVerticalOffset()
        {
            return 1.1*2.0;
        }

        /// <summary>
        /// 重置单个尺寸标注的文字位置。
        /// </summary>
        /// <param name="d">计算目标尺寸标注</param>
        /// <param name="h">字高</param>
        /// <param name="l">字宽</param>
        /// <param name="o">预留边距</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetDimTextPosSingle(Dimension d, double h, double l, double o, View p)
        {
            // Returns without change unless the dimension is straight with at most one segment.
            if (d.Curve.GetType() != typeof(Line) || d.Segments.Size > 1) { return; }
            Line line = d.Curve as Line;

            // 获取尺寸延伸线与尺寸标注交点
            Line lineExt = Line.CreateUnbound(d.LeaderEndPosition, line.Direction);
            Line lineText = Line.CreateUnbound(d.TextPosition, line.Direction);
            // Unit vector from the dimension origin toward the leader-end line, that is,
            // perpendicular to the dimension line on the text side.
            XYZ dirOffset = (lineExt.Project(d.Origin).XYZPoint - d.Origin).Normalize();

            // 计算文字偏移
            double dFixedWidth = d.GetParameter(BuiltInParameter.DIM_VALUE_LENGTH).AsDouble();
            // Estimated text length, one character width per unit returned by GetCharNum.
            double txtLen = l * GetCharNum(d.ValueString);

            // 计算文字偏移调整
            XYZ ptTxtBase = lineText.Project(d.Origin).XYZPoint;
            XYZ ptTxt = lineExt.Project(d.Origin).XYZPoint;
            // Offset from the text line to the leader-end line. The work is done on the leader-end
            // line and subtracted back at the end, so the text keeps its original distance from
            // that line.
            XYZ dirTxt = ptTxt - ptTxtBase;
            if (txtLen > dFixedWidth) {
                // Moves the text off the start side, clear of the span. For example, with span
                // 1.0, text 2.0 and o 0.03, the centre moves 1.53: the near text edge then sits
                // 0.53 from the middle, which is o beyond the half-span of 0.5.
                ptTxtBase -= line.Direction * (0.5 * (txtLen + dFixedWidth) + o);
            }

            // 4 计算文字碰撞对应的调整
            ptTxt = ptTxtBase + dirTxt;
            // Collision checks use dirOffset to orient the text box, txtLen as its length and h as
            // its height.
            AvoidElementCollision(d.Document, dirOffset, txtLen, h, o, ref ptTxt, p);

            // 更新文字偏移
            d.TextPosition = ptTxt - dirTxt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetDimTextPosSingle(Dimension d, double h, double l, double o)
        {
            View p = d.Document.ActiveView;
            ResetDimTextPosSingle(d, h, l, o, p);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetDimTextPosMulti(Dimension d, double h, double l, double o, View p)
        {
            if (d.Curve.GetType() != typeof(Line) || d.Segments.Size < 2) { return; }

            DimensionType dimType = d.DimensionType;
            // The text gap is scaled by this view's scale, not by any dViewScale given to
            // ResetDimTextPos.
            double dViewScale = p.Scale;
            double dTxtHalfGap = dimType.GetParameter(BuiltInParameter.TEXT_DIST_TO_LINE).AsDouble() * dViewScale;

            DimensionSegment mainSegment = d.Segments[0];
            Line line = d.Curve as Line;
            // Segment 0's leader-end and text positions define the reference lines for every
            // segment in the chain.
            Line lineExt = Line.CreateUnbound(mainSegment.LeaderEndPosition, line.Direction);
            Line lineText = Line.CreateUnbound(mainSegment.TextPosition, line.Direction);
            XYZ dirOffset = (lineExt.Project(mainSegment.Origin).XYZPoint - mainSegment.Origin).Normalize();

            XYZ dirFixed = line.Direction;

            // 0 初始化各分段文字偏移标记
            List<int> gapFlags = new List<int>();
            // Per-segment state: 0 means left in place, 1 means moved along the line or raised by
            // one text height, and -1 means flipped to the other side of the dimension line. Later
            // segments read their predecessor's flag to alternate sides.
            for (int i = 0; i < d.Segments.Size; ++i) {
                gapFlags.Add(0);
            }

            // 1 逐段调整文字位置
            for (int i = 0; i < d.Segments.Size; ++i) {
                DimensionSegment dimSeg = d.Segments[i];
                // Segments whose text Revit reports as not adjustable are skipped and keep their
                // text.
                if (dimSeg.IsTextPositionAdjustable()) {
                    // 1.1 计算文字偏移
                    XYZ ptTxtBase = lineText.Project(dimSeg.Origin).XYZPoint;
                    XYZ ptTxt = lineExt.Project(dimSeg.Origin).XYZPoint;
                    XYZ dirTxt = ptTxt - ptTxtBase;
                    // A null value is treated as zero width, so any non-empty text counts as
                    // overflowing.
                    double dSegWidth = dimSeg.Value ?? 0.0;
                    double dPxt = l * GetCharNum(dimSeg.ValueString);

                    if (dPxt > dSegWidth) {
                        // CanSegmentHoldText returns true for an index out of range, so an
                        // overflowing first segment always goes to the start side, and a last
                        // segment that cannot use its left neighbour goes to the end side. The
                        // fallback branch is therefore reached only for i ≥ 1, which keeps
                        // gapFlags[i - 1] in range.
                        if (CanSegmentHoldText(d, l, dimSeg.ValueString, i - 1)) {
                            gapFlags[i] = 1;
                            // Shifts the text by half of text plus span plus o, which puts it
                            // clear of its own span over the neighbour. It is then raised one text
                            // height along dirOffset.
                            ptTxtBase = ptTxtBase - dirFixed * (0.5 * (dPxt + dSegWidth) + o);
                            ptTxtBase = ptTxtBase + dirOffset * h;
                        }
                        else if (CanSegmentHoldText(d, l, dimSeg.ValueString, i + 1)) {
                            gapFlags[i] = 1;
                            ptTxtBase = ptTxtBase + dirFixed * (0.5 * (dPxt + dSegWidth) + o);
                            ptTxtBase = ptTxtBase + dirOffset * h;
                        }
                        else {
                            // If the previous text was untouched, this one flips below only when
                            // it overlaps a neighbour. Otherwise it stays at flag 0.
                            if (gapFlags[i - 1] == 0) {
                                if (IsSegmentTextOverlapped(d, l, i - 1, i) || IsSegmentTextOverlapped(d, l, i, i + 1)) {
                                    gapFlags[i] = -1;
                                    // Flipped position: from the segment origin to the opposite
                                    // side of the dimension line, at dTxtHalfGap plus 1.85 text
                                    // heights.
                                    ptTxtBase = dimSeg.Origin - dirOffset * (dTxtHalfGap + 1.85 * h);
                                }
                            }
                            else if (IsSegmentTextOverlapped(d, l, i, i + 1)) {
                                if (gapFlags[i - 1] == -1) {
                                    gapFlags[i] = 1;
                                    ptTxtBase = ptTxtBase + dirOffset * h;
                                }
                                else {
                                    gapFlags[i] = -1;
                                    ptTxtBase = dimSeg.Origin - dirOffset * (dTxtHalfGap + 1.85 * h);
                                }
                            }
                            else if (i > 1) {
                                if (IsSegmentTextOverlapped(d, l, i - 2, i)) {
                                    if (gapFlags[i - 1] == -1) {
                                        gapFlags[i] = 1;
                                        ptTxtBase = ptTxtBase + dirOffset * h;
                                    }
                                    else {
                                        gapFlags[i] = -1;
                                        ptTxtBase = dimSeg.Origin - dirOffset * (dTxtHalfGap + 1.85 * h);
                                    }
                                }
                            }
                        }
                    }

                    // 1.3 计算文字碰撞对应的调整
                    if (gapFlags[i] != 0 || dPxt < dSegWidth) {
                        ptTxt = ptTxtBase + dirTxt;
                        AvoidElementCollision(d.Document, dirOffset, dPxt, h, o, ref ptTxt, p);
                        ptTxtBase = ptTxt - dirTxt;
                    }

                    // 1.4 更新文字偏移
                    dimSeg.TextPosition = ptTxtBase;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetDimTextPosMulti(Dimension d, double h, double l, double o)
        {
            View p = d.Document.ActiveView;
            ResetDimTextPosMulti(d, h, l, o, p);
        }

        /// <summary>
        /// 根据文字高度、文字长度值和预留边距计算，计算文字碰撞对应的调整。
        /// </summary>
        /// <param name="d">文档</param>
        /// <param name="h">文字偏移方向</param>
        /// <param name="l">文字长度</param>
        /// <param name="o">字高</param>
        /// <param name="p">预留边距</param>
        /// <param name="r">文字位置</param>
        /// <param name="s">当前视图</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AvoidElementCollision(Document d, XYZ h, double l, double o, double p, ref XYZ r, View s)
        {
            // w is the offset direction h rotated −90° about the view direction, so it runs along
            // the text. x and y are opposite corners of a box l long along w and o high along h,
            // centred on r.
            XYZ w=Transform.CreateRotation(s.ViewDirection, -0.5 * Math.PI).OfVector(h);
            XYZ x = r - w * 0.5 * l - h * 0.5 * o;
            XYZ y = r + w * 0.5 * l + h * 0.5 * o;

            try {
                double ae = s.GenLevel.Elevation;
                // Only the XY extent comes from the text box. Z runs from just above the view's
                // level elevation to 10 units above it.
                Outline outline = new Outline(new XYZ(Math.Min(x.X, y.X), Math.Min(x.Y, y.Y), ae + 0.001), new XYZ(Math.Max(x.X, y.X), Math.Max(x.Y, y.Y), ae + 10.0));
                BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
                // The search is limited to elements visible in view s.
                FilteredElementCollector els = new FilteredElementCollector(d, s.Id);
                List<Element> list = els.WherePasses(filter).ToList();
                // The outline is built once from the starting r, but each matching column or wall
                // may move r, and later elements see the moved point.
                foreach (Element el in list) {
                    if (el.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralColumns || el.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Columns) {
                        ResetTextPosPerp(el, h, l, o, p, ref r, s);
                    }
                    else if (el.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls) {
                        ResetTextPosByWall(el, h, l, o, p, ref r);
                    }
                }
            }
            catch { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AvoidElementCollision(Document d, XYZ h, double l, double o, double p, ref XYZ r)
        {
            View s = d.ActiveView;
            AvoidElementCollision(d, h, l, o, p, ref r, s);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetTextPosByWall(Element d, XYZ h, double l, double o, double p, ref XYZ r)
        {
            Wall w = d as Wall;
            if (w == null) { return; }
            Curve x = (w.Location as LocationCurve).Curve;
            Line line = x as Line;

            // Only walls with a straight location line are handled.
            if (line == default(object)) { return; }
            double dWallLen = line.Length;
            XYZ ptFrom = line.GetEndPoint(0);
            XYZ ptTo = line.GetEndPoint(1);
            XYZ ptCenter = ptFrom + 0.5 * (ptTo - ptFrom);
            // x and line are the same object, so after MakeUnbound the projection is onto the
            // infinite wall axis and never clamps to the wall ends.
            line.MakeUnbound();

            XYZ ptProj = x.Project(r).XYZPoint;
            // Push direction, from the wall axis toward the text.
            XYZ dirTxt = (r - ptProj).Normalize();

            // For a wall running along h, the text's length l lies across the wall. Overlap
            // requires the distance to the axis to be under half of l plus the wall width, and the
            // text to be within half the wall length plus half o of the wall centre.
            if (line.Direction.IsParallelTo(h)) {
                if (r.DistanceTo(ptProj) < 0.5 * (l + w.Width) && ptCenter.DistanceTo(ptProj) < 0.5*(dWallLen+o)) {
                    // Pushes by the remaining overlap plus margin p. For example, with l 2.0 and
                    // width 0.5 the limit is 1.25, so text 1.0 from the axis moves 0.25 + p away.
                    double dOffset = 0.5 * (l + w.Width) - r.DistanceTo(ptProj);
                    r = r + dirTxt * (dOffset + p);
                }
            }
            else if (line.Direction.IsParallelTo(Transform.CreateRotation(XYZ.BasisZ, -0.5 * Math.PI).OfVector(h))) {
                if (r.DistanceTo(ptProj) < 0.5 * (o + w.Width) && ptCenter.DistanceTo(ptProj) < 0.5*(dWallLen+l)) {
                    double dOffset = 0.5 * (o + w.Width) - r.DistanceTo(ptProj);
                    r = r + dirTxt * (dOffset + p);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetTextPosPerp(Element ele, XYZ dirX, double lTxt, double hTxt, double offset, ref XYZ ptTxt, View view)
        {
            // dirY runs along the text. lineX passes through the text point along dirY, and lineY
            // passes through it along dirX.
            XYZ dirY = Transform.CreateRotation(XYZ.BasisZ, -0.5 * Math.PI).OfVector(dirX);
            Line lineX = Line.CreateUnbound(ptTxt, dirY);
            Line lineY = Line.CreateUnbound(ptTxt, dirX);

            // 查找ES值边界
            XYZ bdLeft = GetFaceXByLine(ele.Document, ele, Line.CreateUnbound(ptTxt, -dirY), view);
            XYZ bdRight = GetFaceXByLine(ele.Document, ele, lineX, view);
            XYZ bdBottom = GetFaceXByLine(ele.Document, ele, Line.CreateUnbound(ptTxt, -dirX), view);
            XYZ bdTop = GetFaceXByLine(ele.Document, ele, lineY, view);

            // If any of the four casts finds no parallel planar face, the text is left unchanged.
            if (bdLeft != null && bdRight != null && bdBottom != null && bdTop != null) {
                double width = bdLeft.DistanceTo(bdRight);
                double height = bdBottom.DistanceTo(bdTop);

                // 计算文字偏移
                XYZ ptCenter = (ele.Location as LocationPoint).Point;
                XYZ ptProjX = lineX.Project(ptCenter).XYZPoint;
                XYZ ptProjY = lineY.Project(ptCenter).XYZPoint;

                // The text overlaps the column when the separation on both axes is below the
                // half-sum of sizes. For example, text 2.0 and width 1.0 allow 1.5, so a
                // separation of 1.2 is an overlap of 0.3.
                if (ptTxt.DistanceTo(ptProjX) < 0.5 * (lTxt + width) && ptTxt.DistanceTo(ptProjY) < 0.5 * (hTxt + height)) {
                    XYZ dirOffset;
                    double dDist;
                    // Pushes along the axis with the larger separation by the remaining overlap
                    // plus offset, for example 0.3 + offset in the case above.
                    if (ptTxt.DistanceTo(ptProjX) > ptTxt.DistanceTo(ptProjY)) {
                        dirOffset = (ptTxt - ptProjX).Normalize();
                        dDist = 0.5 * (lTxt + width) - ptTxt.DistanceTo(ptProjX);
                        ptTxt = ptTxt + dirOffset * (dDist + offset);
                        return;
                    }
                    else {
                        XYZ dirOffsetT = (ptTxt - ptProjY).Normalize();
                        double dDistT = 0.5 * (hTxt + height) - ptTxt.DistanceTo(ptProjY);
                        ptTxt = ptTxt + dirOffsetT * (dDistT + offset);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// 在当前视图中按图元范围调整文字位置。
        /// </summary>
        /// <param name="d">图元</param>
        /// <param name="h">文字偏移方向</param>
        /// <param name="l">文字长度</param>
        /// <param name="o">字高</param>
        /// <param name="p">预留边距</param>
        /// <param name="r">文字位置</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetTextPosPerp(Element d, XYZ h, double l, double o, double p, ref XYZ r)
        {
            View s = d.Document.ActiveView;
            ResetTextPosPerp(d, h, l, o, p, ref r, s);
        }
        /// <summary>
        /// 通过指定的半行与与图元几何体求交，返回的相交面上的X坐标。
        /// </summary>
        /// <param name="el">图元</param>
        /// <param name="l">指定的三维直线段</param>
        /// 
        /// <returns>与指定的直线段方向一致的距指定的直线段起点距离较大的面上的交点</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ GetFaceXByLine(Document d, Element el, Line l, View view)
        {
            XYZ point = null;
            foreach (object obj in GetFaceArray(d, el, view)) {
                PlanarFace face = obj as PlanarFace;
                if (null == face) { continue; }
                // Only planar faces whose normal is parallel to the line (either sense) count.
                // Projecting the face origin onto the line gives the point where the line crosses
                // that face's plane.
                if (face.FaceNormal.IsParallelTo(l.Direction)) {
                    XYZ p = l.Project(face.Origin).XYZPoint;
                    if (point == null) {
                        point = p;
                    }
                    else {
                        // Keeps whichever crossing lies farther along the line's direction. The
                        // result is null when no face qualifies.
                        XYZ dirTemp = (p - point).Normalize();
                        if (dirTemp.IsSameDirectionTo(l.Direction)) {
                            point = p;
                        }
                    }
                }
            }
            return point;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ GetFaceXByLine(Document d, Element e, Line l)
        {
            return GetFaceXByLine(d, e, l, d.ActiveView);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FaceArray GetFaceArray(Document d, Element el, View view)
        {
            FaceArray myfaces = new FaceArray();

            Options op = new Options();
            op.ComputeReferences = true;//计算引用
            // Setting the view returns the geometry as displayed in that view.
            op.View = view;
            GeometryElement geom = el.get_Geometry(op);

            var geomObjects = new List<GeometryObject>();
            var target = geom.GetEnumerator();
            while (target.MoveNext()) {
                geomObjects.Add(target.Current);
            }

            for (int m = 0; m < geomObjects.Count; m++) {
                GeometryObject geom1 = geomObjects[m];
                // Instances are searched recursively, top-level solids add all their faces, and
                // other geometry objects are ignored.
                if (geom1 is GeometryInstance) {
                    GetFaceArrayS(geom1, ref myfaces);
                }
                else if (geom1 is Solid) {
                    foreach (Face f in (geom1 as Solid).Faces) {
                        myfaces.Append(f);
                    }
                }
            }
            return myfaces;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FaceArray GetFaceArray(Document d, Element el)
        {
            View view = d.ActiveView;
            return GetFaceArray(d, el, view);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetFaceArrayS(object geom1, ref FaceArray myfaces)
        {
            GeometryInstance gi = geom1 as GeometryInstance;
            var gob2 = new List<GeometryObject>();
            // GetInstanceGeometry gives the instance's geometry in the model's coordinates. Nested
            // instances recurse and solids add their faces to the shared array.
            var gge = gi.GetInstanceGeometry().GetEnumerator();
            while (gge.MoveNext()) {
                gob2.Add(gge.Current);
            }
            foreach (object item in gob2) {
                if (item is GeometryInstance) {
                    GetFaceArrayS(item, ref myfaces);
                }
                else if (item is Solid) {
                    foreach (Face f in (item as Solid).Faces) {
                        myfaces.Append(f);
                    }
                }
            }
        }

        /// <summary>
        /// 针对字符宽度处理文字高度
        /// </summary>
        /// <param name="sFontName">尺寸标注文字字体名称</param>
        /// <param name="dTxtHeight">尺寸文字高度</param>
        /// <param name="dTxtWidth">尺寸文字宽度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetTextSizeForDimension(string sFontName, ref double dTxtHeight, ref double dTxtWidth)
        {
            // Matches font names exactly. Any unlisted name keeps the height and scales the width
            // by 0.8.
            if (sFontName == @"宋体") {
                dTxtHeight = dTxtHeight * 1.03;
                dTxtWidth = dTxtWidth * 0.7;
                return;
            }
            else if (sFontName == @"仿宋") {
                dTxtHeight *= 0.8;
                dTxtWidth *= 0.55;
                return;
            }
            else if (sFontName == @"黑体" || sFontName == @"Arial" || sFontName == @"Arial Narrow" || sFontName == @"Times New Roman") {
                dTxtHeight *= 0.85;
                dTxtWidth *= 0.55;
                return;
            }
            else {
                dTxtHeight = dTxtHeight * 1.0;
                dTxtWidth *= 0.8;
                return;
            }
        }
        /// <summary>
        /// 判断两个分段的文字是否相互重叠。
        /// </summary>
        /// <param name="d">尺寸标注</param>
        /// <param name="h">单个字符宽度</param>
        /// <param name="l">第一个分段序号</param>
        /// <param name="o">第二个分段序号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsSegmentTextOverlapped(Dimension d, double h, int l, int o)
        {
            // An index out of range yields false, so callers can pass i − 1, i + 1 or i − 2
            // without bounds checks.
            if (l < 0 || l >= d.Segments.Size) { return false; }
            if (o < 0 || o >= d.Segments.Size) { return false; }
            DimensionSegment ds1 = d.Segments[l];
            double seg1_txt = h * GetCharNum(ds1.ValueString);
            DimensionSegment ds2 = d.Segments[o];
            double seg2_txt = h * GetCharNum(ds2.ValueString);
            // Overlap occurs when the average text length exceeds the distance between the segment
            // origins. For example, texts 1.2 and 0.8 average 1.0, which overlaps origins 0.9
            // apart.
            if ((seg1_txt + seg2_txt) / 2 > ds1.Origin.DistanceTo(ds2.Origin)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 查看指定分段是否够长，能容纳该文字
        /// </summary>
        /// <param name="d">尺寸标注</param>
        /// <param name="h">单个字符宽度</param>
        /// <param name="l">当前分段文字</param>
        /// <param name="o">指定分段序号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CanSegmentHoldText(Dimension d, double h, string l, int o)
        {
            // An index out of range counts as free space, so end segments can always put text
            // beyond the chain.
            if (o < 0 || o >= d.Segments.Size) { return true; }
            DimensionSegment ds = d.Segments[o];
            double dSegVal = ds.Value ?? 0.0;
            double dSegLen = h * GetCharNum(ds.ValueString);
            double dHalfDimLen = 0.5 * (dSegVal - dSegLen);
            double dTxtLen = h * GetCharNum(l);
            // Free room on one side of the neighbour's own text, minus the incoming text, must
            // exceed one character width. For example, a span of 3.0 with own text 1.0 leaves 1.0,
            // and incoming text 0.6 with h 0.2 leaves 0.4 > 0.2, so the result is true.
            if (dHalfDimLen - dTxtLen > h) {
                return true;
            }
            return false;
        }
    }
}
