/*
 * Draws a live preview of a duct marking leader that follows the cursor. A straight leader runs
 * from the mark point across the selected ducts, and short tails start from points stacked along
 * the leader and point toward the cursor's side. Each duct edge the leader crosses gets either a
 * slash tick or a small circle, depending on the saved marking style. The constructor fixes the
 * leader direction, the fallback tail direction, the view scale factor and the style. Each Draw
 * call then rebuilds LeadLines and LeadCurves from the current cursor and paints them in client
 * coordinates, with points flattened to the active view's level elevation.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using TelviNex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public class DuctLinesJin : TelviNex.XUiJigBase
    {
        private UIDocument m_uiDoc = null;
        private List<Duct> m_Ducts = null;
        private XYZ m_MarkPoint = null; //尾巴开始点（标记点）
        private string m_LineType = "—○—"; //线型
        private CommonFont m_CommonFont = null;
        private double m_LevelZ = 0; //楼层Z值
        /// <summary>
        /// Unit vector in plan from the first duct's axis toward the mark point, set by
        /// GetBezierDirection; the leader and the stacked tail points run along it.
        /// </summary>
        public XYZ vVector; //始终由 起点向 终点的方向
        /// <summary>
        /// Tail direction used when the cursor lies on the leader line; GetMaxMarkLine orients it
        /// toward +X, or toward +Y for a duct parallel to Y.
        /// </summary>
        private XYZ m_MaxMarkLine = null; //标记线所对段的线方向
        private double m_FontHeight = 0;
        private double m_LineLength = 0;
        /// <summary>
        /// Rebuilt on every paint from the current cursor position.
        /// </summary>
        public List<ObmeMex> LeadLines = new List<ObmeMex>();//边界线
        public List<Arc> LeadCurves = new List<Arc>();
        /// <summary>
        /// View scale divided by 100, so a 1:200 view gives 2; only tick and circle sizes are
        /// multiplied by it, not tail or leader lengths.
        /// </summary>
        private double scale = 1;

        public DuctLinesJin(UIDocument uiDoc, List<Duct> listDuct, XYZ markPoint, double lineLength, double fontHeight) : base(uiDoc)
        {
            m_uiDoc = uiDoc;
            m_Ducts = listDuct;
            m_MarkPoint = markPoint;
            m_FontHeight = fontHeight;
            m_LineLength = lineLength;
            m_LevelZ = uiDoc.ActiveView.GenLevel.Elevation;
            markPoint = BradaDor.SetZToSpecValue(markPoint, m_LevelZ);

            // Needs m_MarkPoint and m_LevelZ already set, because it projects the mark point onto
            // the first duct's axis.
            GetBezierDirection(out vVector); //设置等长线的方向

            m_MaxMarkLine = GetMaxMarkLine(listDuct.First());
            scale = Doc.ActiveView.Scale / 100d;

            UserSetting userSetting = new UserSetting();
            m_CommonFont = userSetting.GetFontSetting();
            m_LineType = userSetting.GetDuctMarkSetting().DrawMarkSign;
        }

        public override void Draw(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);

            if (!m_ptCur.IsEmpty && paintEventArgs != null)
            {
                try
                {
                    LeadLines = new List<ObmeMex>();
                    XYZ fair = Client2Revit(m_ptCur);
                    //判断尾巴是在线的起点方向还是终点方向
                    XYZ endPoint = new XYZ(fair.X, fair.Y, m_LevelZ);
                    ObmeMex temp1 = new ObmeMex(m_MarkPoint, m_MarkPoint.Add(vVector));
                    temp1.MakeUnBound();
                    // Unit vector from the leader line to the cursor, which picks the side the
                    // tails go to; for a leader along +Y with the cursor to its right this gives
                    // (1,0,0).
                    XYZ projectPoint = endPoint.Subtract(temp1.GetProject(endPoint)).Normalize();
                    // With the cursor on the leader line the offset has no direction, so the duct
                    // direction is used instead.
                    if (projectPoint.IsAlmostEqualTo(new XYZ(0, 0, 0), 0.0001))
                    {
                        projectPoint = m_MaxMarkLine;
                    }

                    List<XYZ> xyzBezier = CreatBezier(vVector);           //获取三点构造路径
                    List<XYZ> xyzEnd = GetEndPoints();                  //获取端点的坐标
                    DrawLine(xyzBezier, projectPoint);

                    // In circle style the leader stops at the last duct's far edge; otherwise
                    // AddTran extends it 200 mm further along -vVector, past the ducts.
                    XYZ endArrow = AddTran(xyzEnd.Last(), -1 * vVector);
                    LeadLines.Add(new ObmeMex(xyzBezier.Last(), endArrow));

                    // Only these two style strings add edge symbols; any other value leaves just
                    // the leader and tails.
                    if (m_LineType == "—●—")
                    {
                        NoneTrans(xyzEnd, projectPoint);
                    }
                    if (m_LineType == "—○—")
                    {
                        TransLine(xyzEnd);
                    }

                    TelviNex.XGraphics graphics = new XGraphics(paintEventArgs.Graphics, base.JigPen);
                    if (LeadLines.Count > 0)
                    {
                        foreach (ObmeMex item in LeadLines)
                        {
                            (new TelviNex.XLine2D(base.Revit2Client(item.StartPoint), base.Revit2Client(item.EndPoint))).Draw(graphics);
                        }
                    }
                    if (LeadCurves.Count > 0)
                    {
                        foreach (Curve item in LeadCurves)
                        {
                            // Each arc is drawn through its two ends and the middle point of its
                            // tessellation, which together fix a three-point arc.
                            System.Drawing.Point p1 = base.Revit2Client(item.GetHYEndPoint(0));
                            System.Drawing.Point p2 = base.Revit2Client(item.GetHYEndPoint(1));
                            XYZ item2 = item.Tessellate()[item.Tessellate().Count / 2];
                            System.Drawing.Point arcPoint = base.Revit2Client(item2);
                            (new TelviNex.XArc2D(p1, p2, arcPoint)).Draw(graphics);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception thrown while building one frame is caught here and discarded,
                    // so the paint handler does not raise it.
                    ex.ToString();
                }
            }
        }
        /// <summary>
        /// 获取边界线的向量方向
        /// </summary>
        /// <param name="vVector"></param>
        private void GetBezierDirection(out XYZ vVector)
        {
            HYPiping<Duct> hyPipe = new HYPiping<Duct>(m_Ducts.First());
            // The axis runs through the duct's two connector origins and is made unbounded so the
            // projection may fall beyond the duct's ends.
            ObmeMex line = new ObmeMex(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin);
            line.MakeUnBound();
            XYZ projectPoint = line.GetProject(m_MarkPoint);
            projectPoint = BradaDor.SetZToSpecValue(projectPoint, m_LevelZ);
            // The normalized offset from the mark point's projection on the axis to the mark point
            // becomes the leader direction.
            vVector = m_MarkPoint.Subtract(projectPoint).Normalize();
        }
        /// <summary>
        /// 画尾巴直线
        /// </summary>
        /// <param name="xyzBezier"></param>
        private void DrawLine(List<XYZ> xyzBezier, XYZ Vector)
        {
            ObmeMex obmemex = null;
            XYZ endPoint = null;
            foreach (XYZ temp in xyzBezier)
            {
                // Tail length is m_LineLength millimetres converted to internal units, without the
                // view scale.
                endPoint = temp.Add(Vector * m_LineLength.CovertToAPI(DisplayUnitType.DUT_MILLIMETERS));
                obmemex = new ObmeMex(temp, endPoint);
                LeadLines.Add(obmemex);
            }
        }
        /// <summary>
        /// 获取各风管的端点
        /// </summary>
        /// <returns></returns>
        private List<XYZ> GetEndPoints()
        {
            List<XYZ> list = new List<XYZ>();
            XYZ xyz1 = null;
            for (int i = 0; i < m_Ducts.Count; i++)
            {
                // The last duct takes its far edge, so the leader spans the whole group; every
                // other duct takes its edge nearer the mark point.
                if (i == m_Ducts.Count - 1)
                {
                    xyz1 = GetEndPoint(m_Ducts[i], m_MarkPoint, true);
                }
                else
                {
                    xyz1 = GetEndPoint(m_Ducts[i], m_MarkPoint);
                }
                list.Add(xyz1);
            }
            return list;
        }
        /// <summary>
        /// //直线终点
        /// </summary>
        /// <param name="xyzBezier"></param>
        /// <param name="MaxVector"></param>
        private void NoneTrans(List<XYZ> xyzBezier, XYZ MaxVector)
        {
            ObmeMex obmemex = null;
            foreach (XYZ temp in xyzBezier)
            {
                // Passing the negated side vector makes EditLine add the side vector to the leader
                // direction.
                obmemex = EditLine(temp, -1 * MaxVector);
                LeadLines.Add(obmemex);
            }
        }
        /// <summary>
        /// 生成圆弧模式
        /// </summary>
        /// <param name="xyzEnd"></param>
        private void TransLine(List<XYZ> xyzEnd)
        {
            LeadCurves = new List<Arc>();
            foreach (XYZ temp in xyzEnd)
            {
                List<Arc> arcs = EditArc(temp);
                LeadCurves.AddRange(arcs);
            }
        }
        /// <summary>
        /// 生成模式为直线的点
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="vVector"></param>
        /// <returns></returns>
        private ObmeMex EditLine(XYZ startPoint, XYZ vVector)
        {
            // 150 mm converted to feet and then scaled, so at 1:100 the tick extends 150 mm to
            // each side of the edge point.
            double linePoint = (150d / 304.8) * scale; //线距离初始点的一半长度
            // With leader (0,1,0) and side vector (1,0,0) this gives (0.707,0.707,0), so the tick
            // crosses the edge point at 45 degrees.
            XYZ vec = this.vVector.Add(-1 * vVector).Normalize(); //取线方向的法向量
            XYZ start = startPoint.Add(vec * linePoint);
            XYZ end = startPoint.Add(vec * (-linePoint));
            return new ObmeMex(start, end);
        }
        /// <summary>
        /// 修改为圆线的创建方法
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        private List<Arc> EditArc(XYZ xyz)
        {
            List<Arc> arcs = new List<Arc>();
            // Diameter of 100 mm times the view scale; the radius passed below is half of it.
            double linePoint = 100d.CovertToAPI(DisplayUnitType.DUT_MILLIMETERS) * scale; //圆的直径
            // The circle is built as two half arcs, because a full circle has coinciding ends and
            // Draw paints each arc from its two ends and a middle point.
            Arc halfCircle = base.Doc.CreatHYArc(xyz, linePoint / 2, 0, Math.PI, XYZ.BasisX, XYZ.BasisY); //下半圆
            arcs.Add(halfCircle);

            halfCircle = base.Doc.CreatHYArc(xyz, linePoint / 2, Math.PI, Math.PI * 2, XYZ.BasisX, XYZ.BasisY); //上半圆
            arcs.Add(halfCircle);
            return arcs;
        }
        /// <summary>
        /// 设置圆形端点模式的符号到合适的位置  模式符号为“●”
        /// </summary>
        /// <param name="endPoint"></param>
        /// <param name="Max"></param>
        /// <returns></returns>
        private XYZ AddTran(XYZ endPoint, XYZ Max)
        {
            XYZ ptStart = null;
            if (this.m_LineType == "—○—")
            {
                ptStart = endPoint;
            }
            else
            {
                // The 200 mm extension is not multiplied by the view scale.
                ptStart = endPoint.Add(Max * 200d.CovertToAPI(DisplayUnitType.DUT_MILLIMETERS));
            }
            return ptStart;
        }
        /// <summary>
        /// 获取标记点在风管边缘上的投影端点
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="markPoint"></param>
        /// <param name="isLast"></param>
        /// <returns></returns>
        private XYZ GetEndPoint(Duct duct, XYZ markPoint, bool isLast = false)
        {
            XYZ result = null;
            double levelZ = m_uiDoc.ActiveView.GenLevel.Elevation;
            HYPiping<Duct> hyPipe = new HYPiping<Duct>(duct);
            ObmeMex line = new ObmeMex(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin);
            line.MakeUnBound();
            // The mark point is projected onto this duct's unbounded axis and the projection is
            // moved to the level elevation.
            XYZ projectPoint = line.GetProject(markPoint);
            projectPoint = BradaDor.SetZToSpecValue(projectPoint, levelZ);
            XYZ direction = markPoint.Subtract(projectPoint).Normalize();
            // Example: a value of 400 mm places the point 200 mm from the axis, toward the mark
            // point for inner ducts and away from it for the last.
            double width = hyPipe.GetWeightOrDiameter();
            if (isLast)
            {
                result = projectPoint.Add(-1 * direction * width / 2);
            }
            else
            {
                result = projectPoint.Add(direction * width / 2);
            }
            return BradaDor.SetZToSpecValue(result, levelZ);
        }
        /// <summary>
        /// 以标记点为起点，沿方向排列各引线起点
        /// </summary>
        /// <param name="fair"></param>
        /// <returns></returns>
        private List<XYZ> CreatBezier(XYZ fair)
        {
            List<XYZ> list = new List<XYZ>();
            list.Add(m_MarkPoint);
            XYZ next = null;
            // One point per duct: the mark point itself, then each next point i font heights
            // further along fair; with 3 ducts and a 3.5 mm font height the offsets are 0, 3.5 and
            // 7 mm.
            for (int i = 1; i < m_Ducts.Count; i++)
            {
                next = m_MarkPoint.Add(fair * i * m_FontHeight.CovertToAPI(DisplayUnitType.DUT_MILLIMETERS));
                list.Add(next);
            }
            return list;
        }
        /// <summary>
        /// 计算标记线位于中间的线的方向
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        private XYZ GetMaxMarkLine(Duct duct)
        {
            XYZ result = new XYZ();
            HYPiping<Duct> hyPipe = new HYPiping<Duct>(duct);
            // Z is cleared so the direction is measured in plan only.
            XYZ xyz1 = hyPipe.StartConnector.Origin.SetZToZero(); //获取起点、终点的坐标
            XYZ xyz2 = hyPipe.EndConnector.Origin.SetZToZero();
            result = (xyz2 - xyz1).Normalize();  //获取线段的方向向量
            XYZ vec1 = new XYZ(1, 0, 0);
            // A direction pointing away from +X is flipped, so the result never points toward -X.
            if (vec1.AngleTo(result) > vec1.AngleTo(-1 * result))
            {
                result = -1 * result;
            }
            else if (Math.Abs(vec1.AngleTo(result) - vec1.AngleTo(-1 * result)) < 0.0001)
            {
                if (xyz1.Y > xyz2.Y)
                {
                    result = -1 * result;
                }
            }
            return result;
        }
    }
}
