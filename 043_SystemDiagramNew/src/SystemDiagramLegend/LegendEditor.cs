/*
 * Gathers a legend's content from the user in the active Revit document: first a pick of drafted
 * elements, then a pick of the placement point. Picked detail lines, arcs, text notes and filled
 * regions are converted into the CurveInfo, TextNoteInfo and FillRegion records that
 * DrawingPlotter paints, all in black. SelectLegendGraphInfos runs the two picks in order and
 * stops at the first one that fails. In that case the graphics chosen in the first step stay on
 * the legend even though the call returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using WelviVio.Revit;
using SystemDiagramNew.SystemDiagramLegend.DataDefine;
using SystemDiagramNew.TypeDefinition;
using SystemDiagramNew.Utils;
using System.Runtime.CompilerServices;

namespace SystemDiagramNew.SystemDiagramLegend
{
    //相应用户操作，修改图例内容

    public partial class LegendEditor
    {
        readonly ExternalCommandData m_cmdData;//命令数据

        /// <summary>
        /// The command data gives access to the active UI document, which is used for every pick
        /// and for the view that measures text notes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LegendEditor(ExternalCommandData cmdData)
        {
           
            m_cmdData = cmdData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SelectLegendGraphInfos(ref Legend legend)
        {
            bool bSucceed = true;
            //选择一条线，描述 PivotLine
            bSucceed = SelectPivotLine(ref legend);
            if (!bSucceed)
                return false;
            //点击一个点，描述legend.Position
            bSucceed = SelectLegendPos(ref legend);
            if (!bSucceed)
                return false;

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private CurveInfo GetCurveInfo(Curve curve)
        {
            // Callers only pass lines. The edge keeps the two end points with bulge 0 and is drawn
            // black at width 1.
            var graphLine = curve as Line;
            EdgeInfo edge = new EdgeInfo(graphLine.GetHYEndPoint(0), graphLine.GetHYEndPoint(1), 0.0);
            return new CurveInfo(edge, PenColor.PC_Black, 1f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CurveInfo> GetCurveInfoList(Curve curve)
        {
            var curveInfos = new List<CurveInfo>();
            var circle = curve as Arc;

            // A full circle has no end points, so it is split into two halves between the points
            // at centre ± radius along X. The halves run right-to-left, then left-to-right, each
            // with bulge 1.0.
            if (!circle.IsBound)
            {
                var center = circle.Center;
                var radiusVector = XYZ.BasisX * circle.Radius;
                var rightEnd = center + radiusVector;
                var leftEnd = center - radiusVector;
                EdgeInfo edge = new EdgeInfo(rightEnd, leftEnd, 1.0);
                var item = new CurveInfo(edge, PenColor.PC_Black, 1f);
                curveInfos.Add(item);
                EdgeInfo edge2 = new EdgeInfo(leftEnd, rightEnd, 1.0);
                var item2 = new CurveInfo(edge2, PenColor.PC_Black, 1f);
                curveInfos.Add(item2);
                return curveInfos;
            }

            var startPoint = circle.GetHYEndPoint(0);
            var endPoint = circle.GetHYEndPoint(1);
            // Only a normal equal to +Z counts as positive; any other normal, including -Z, is
            // passed to GetBulge as false.
            var normalSign = false;
            if (circle.Normal.IsAlmostEqualTo(XYZ.BasisZ))
            {
                normalSign = true;
            }

            var bulge = Geometry.GetBulge(startPoint, endPoint, circle.Center, normalSign);
            EdgeInfo edge3 = new EdgeInfo(startPoint, endPoint, bulge);
            var item3 = new CurveInfo(edge3, PenColor.PC_Black, 1f);
            curveInfos.Add(item3);
            return curveInfos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TextNoteInfo GetTextNoteInfo(TextNote text)
        {
       
            var noteText = text.Text;
            var textElementType = text.Symbol;
            // The type's text size is read in feet and converted to millimetres, the unit
            // DrawingPlotter expects for the box size.
            var textSize = RevitUtils.FeettoMM(textElementType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble());
            var widthFactor = textElementType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();
            // Width is estimated as one character width per character rather than measured. Size
            // 3.5 with width factor 0.8 and a five-character text gives 2.8 × 5 = 14 mm; the
            // height is the text size.
            var charWidth = textSize * widthFactor;
            // The centre is the middle of the note's bounding box in the active view, in model
            // units.
            var boundingBoxXYZ = text.get_BoundingBox( m_cmdData.Application.ActiveUIDocument.ActiveView);
            var center = boundingBoxXYZ.Min + (boundingBoxXYZ.Max - boundingBoxXYZ.Min) / 2.0;
            return new TextNoteInfo(noteText, PenColor.PC_Black, textSize, center, charWidth * noteText.Length, textSize);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FillRegion GetFillRegionInfo(FilledRegion filledRegion)
        {
            var edges = new List<EdgeInfo>();
            // Only the first boundary loop is read, so any further loops, such as holes, are not
            // kept.
            var enumerator = filledRegion.GetBoundaries()[0].GetEnumerator();
            while (true)
            {
                if (!enumerator.MoveNext())
                {
                    break;
                }

                var curve = (Curve) enumerator.Current;
                EdgeInfo edge = new EdgeInfo(curve);
                edges.Add(edge);
            }

            return new FillRegion(edges, PenColor.PC_Black);
        }

        /// <summary>
        /// Asks for the drafted graphics of the legend (detail lines and arcs, text notes, filled
        /// regions) and keeps them on the legend. Cancelling or picking nothing usable fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SelectPivotLine(ref Legend legend)
        {
            var uiDoc = m_cmdData.Application.ActiveUIDocument;
            IList<Reference> references;
            try
            {
                // Pressing Esc makes PickObjects throw, and any exception here counts as a
                // cancelled selection.
                references = uiDoc.Selection.PickObjects(ObjectType.Element, "请选择图例图形。");
            }
            catch (Exception)
            {
                return false;
            }

            var curveInfoList = new List<CurveInfo>();
            var textNoteInfoList = new List<TextNoteInfo>();
            var fillRegionList = new List<FillRegion>();
            foreach (var reference in references)
            {
                var element = uiDoc.Document.GetElement(reference);
                // Elements of other kinds are skipped without error.
                if (element is CurveElement curveElement && curveElement.GeometryCurve is Line)
                    curveInfoList.Add(GetCurveInfo(curveElement.GeometryCurve));
                else if (element is CurveElement arcElement && arcElement.GeometryCurve is Arc)
                    curveInfoList.AddRange(GetCurveInfoList(arcElement.GeometryCurve));
                else if (element is TextNote textNote)
                    textNoteInfoList.Add(GetTextNoteInfo(textNote));
                else if (element is FilledRegion filledRegion)
                    fillRegionList.Add(GetFillRegionInfo(filledRegion));
            }
            // Failing here leaves the legend's existing lists untouched.
            if (curveInfoList.Count + textNoteInfoList.Count + fillRegionList.Count == 0)
                return false;

            // A successful pick replaces all three lists, including any left empty.
            legend.CurveInfoList = curveInfoList;
            legend.TextNoteInfoList = textNoteInfoList;
            legend.FillRegionList = fillRegionList;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SelectLegendPos(ref Legend legend)
        {
            var result = true;
            XYZ xyz = null;
            var selection = m_cmdData.Application.ActiveUIDocument.Selection;
            try
            {
                // Position is set only when a point is picked; a cancel leaves the previous
                // position in place.
                xyz = selection.PickPoint("请选择图例位置。");
                legend.Position = xyz;
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                result = false;
            }

            return result;
        }
    }
}
