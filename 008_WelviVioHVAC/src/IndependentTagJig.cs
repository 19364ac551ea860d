/*
 * Draws a rubber-band preview for placing equipment tags in a Revit view and picks the two points
 * that fix the tag. A caller picks the start with PickStartPoint, then PickDimPoint stores that
 * start and waits for the tag position while Draw sketches from the cursor on each repaint. In
 * section, detail and elevation views, or when the first DimDataClass marks a vertical pipe, the
 * preview is a leader from StartPoint with a cross tick, and DirMove records its direction.
 * Otherwise one segment per element is drawn across the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using VelbeNex;
using Autodesk.Revit.UI;
using Line = Autodesk.Revit.DB.Line;
using Rectangle = Autodesk.Revit.DB.Rectangle;
using WelviVio.LIB;
using TelviNex;

namespace WelviVio.HVAC
{
    public class IndependentTagJig : XUiJigBase
    {
        public XYZ StartPoint { get; set; }
        public XYZ DimPoint { get; set; }
        List<DimDataClass> DimDatas { get; set; }
        Document Doc { get; set; }
        /// <summary>
        /// Unit vector from StartPoint toward the cursor, updated only in the leader branch of
        /// Draw, so it keeps the last direction drawn before the pick ends.
        /// </summary>
        public XYZ DirMove { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="lstDimData">标注数据集合</param>
        /// <param name="uiDoc">UIDocument</param>
        public IndependentTagJig(UIDocument uiDoc, List<DimDataClass> lstDimData)
            : base(uiDoc)
        {
            Doc = uiDoc.Document;
            DimDatas = lstDimData;
        }

        /// <summary>
        /// 拾取标注起点
        /// </summary>
        /// <returns></returns>
        public XYZ PickStartPoint(string strPrompt = "请确定标注起点：")
        {
            try
            {
                // Any exception, a cancelled pick included, leaves StartPoint null, which the
                // caller has to check.
                StartPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                StartPoint = null;
            }
            return StartPoint;
        }

        public XYZ PickDimPoint(XYZ ptStart, string strPrompt = "请确定标注位置：")
        {
            try
            {
                // Set first so Draw anchors the leader at ptStart even when PickStartPoint was not
                // used.
                StartPoint = ptStart;
                DimPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                DimPoint = null;
            }
            return DimPoint;
        }

        /// <summary>
        /// 复写画线方法
        /// </summary>
        /// <param name="paintEventArgs"></param>
        public override void Draw(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
            // Nothing is drawn until the cursor has a position.
            if (m_ptCur.IsEmpty) return;
            var ptc = Client2Revit(m_ptCur);
            XGraphics drawer = new XGraphics(paintEventArgs.Graphics, JigPen);
            // First is read only when the view is not a section, detail or elevation, so DimDatas
            // must be non-empty in those other views.
            if (IsInRenderLoading(Doc) || DimDatas.First().m_VercialPipe)
            {
                new XLine2D(Revit2Client(StartPoint), Revit2Client(ptc)).Draw(drawer);
                DirMove = (ptc - StartPoint).Normalize();
                // Crossing the plane normal with DirMove gives a perpendicular in the view. The
                // tick runs 4 internal units to each side of the cursor, 8 in all.
                var perpendicularDirection = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(base.Doc.ActiveView.ViewDirection, base.Doc.ActiveView.Origin).Normal.CrossProduct(DirMove);
                new XLine2D(Revit2Client(ptc - perpendicularDirection * 4), Revit2Client(ptc + perpendicularDirection * 4)).Draw(drawer);
            }
            else
            {
                for (int i = 0; i < DimDatas.Count; i++)
                {
                    var dimData = DimDatas[i];
                    var direction = dimData.m_elemDirection;
                    // Entries without a direction are skipped.
                    if (direction == null)
                        continue;
                    // dirH lies in the view plane at right angles to the element. With an
                    // m_dMaxDis of 10, the segment runs 5 units to each side of the cursor.
                    var dirH = direction.CrossProduct(Doc.ActiveView.ViewDirection).Normalize();
                    var pt3 = ptc + dirH * (dimData.m_dMaxDis / 2);
                    var pt4 = ptc - dirH * (dimData.m_dMaxDis / 2);
                    new XLine2D(Revit2Client(pt3), Revit2Client(pt4)).Draw(drawer);
                }
            }
        }

        /// <summary>
        /// 绘制标注矩形
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="line2D"></param>
        /// <param name="line"></param>
        /// <param name="offset"></param>
        private void DrawRectangle(XGraphics graphics, XLine2D line2D, Line line, XYZ offset)
        {
            try
            {
                // Offsets scale with the view: at 1:100 dScale is 1, at 1:200 it is 2.
                double dScale = Doc.ActiveView.Scale;
                dScale /= 100;
                var ptOrgin = line.GetEndPoint(0);
                var ptEnd = line.GetEndPoint(1);
                // normalDir points from the start toward the midpoint, that is, along the line
                // itself.
                var normalDir = ((ptOrgin + ptEnd) / 2 - ptOrgin).Normalize();
                // Each end moves 2·dScale inward along the line, and both move dScale against
                // offset before the full offset is added. At 1:100 a 10-unit line is drawn 6 units
                // long.
                ptOrgin = ptOrgin + (2 * normalDir - (offset).Normalize()) * dScale;
                ptEnd = ptEnd - (2 * normalDir + (offset).Normalize()) * dScale;
                ptOrgin += offset;
                ptEnd += offset;
                // The line2D passed in is replaced and never drawn, and any exception skips
                // drawing silently.
                line2D = new XLine2D(Revit2Client(ptOrgin), Revit2Client(ptEnd));
                line2D.Draw(graphics);
            }
            catch
            {

            }

        }


        /// <summary>
        /// 判断当前视图是否为剖面、详图或立面视图
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool IsInRenderLoading(Document doc)
        {
            // Only Section, Detail and Elevation count; plans and every other view type return
            // false.
            var isIn = false;
            var vtypeList = new List<ViewType>
            {
                ViewType.Section,
                ViewType.Detail,
                ViewType.Elevation
            };
            foreach (var vtype in vtypeList)
            {
                if (doc.ActiveView.ViewType == vtype)
                {
                    isIn = true;
                    break;
                }
            }
            return isIn;
        }
    }
}
