/*
 * Draws a live preview, as the cursor moves, of a multi-pipe annotation: a spine of stacked tag
 * points, one short tag line per point, a main leader to the pipes and optional diagonal tick
 * marks. The constructor fixes the spine direction vVector in one of two ways: from a second line
 * in vertical-align mode, or from the first element's axis relative to the mark point. It also
 * reads the view scale and font. On each Draw, the cursor's side of the spine picks the tag-line
 * direction, zuhePoints stacks one point per DimData, and GetNoramlLine and GetArrowLines fill
 * LeadLines before every segment is mapped to screen pixels and drawn. Geometry is flattened onto
 * m_workPlane through GetProject, and the built lines stay readable through public members after
 * drawing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using TelviNex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Transfer.Utils;
using ZalreNor.Math;
using VelbeNex.XYZUtility;

namespace WelviVio.HVAC.MultipePipeDim
{
    /// <summary>
    /// Keeps the geometry of the last drawn frame in public members (LeadLines, LeadLTagLines,
    /// mainLine), so a caller can read what the user saw; they only hold data after at least one
    /// Draw with a cursor position.
    /// </summary>
    public class MultipePipeLinesJin : XUiJigBase
    {
        private UIDocument m_MyUiDoc;
        /// <summary>
        /// One entry per annotated element; its count sets how many stacked tag points the spine
        /// gets, and the first entry decides the vertical-pipe handling.
        /// </summary>
        private List<DimData> m_refDim;
        private XYZ m_MarkPoint;
        private ObmeMex m_sObmeMex;
        /// <summary>
        /// Compared with the default mark content in pInterval to choose whether a 200 mm offset is
        /// applied.
        /// </summary>
        private string m_MarkSign = Language.LanguageString.General_DefaultMarkContent;
        private CommonFont m_Font;
        /// <summary>
        /// Unit direction of the spine from the mark point; in second-line mode the first Draw
        /// replaces it with the view's up direction.
        /// </summary>
        public XYZ vVector;
        /// <summary>
        /// Fallback side for tag lines when the cursor lies exactly on the spine; only set when
        /// there is no second line, so otherwise it stays null.
        /// </summary>
        private XYZ etSec = null;
        private double m_fontHeight;
        /// <summary>
        /// Tag line length in millimetres; GetNoramlLine converts it to internal units.
        /// </summary>
        private double m_dBlockLength;
        /// <summary>
        /// Rebuilt from scratch on every Draw, so it only holds the last frame's segments.
        /// </summary>
        public List<ObmeMex> LeadLines = new List<ObmeMex>();
        /// <summary>
        /// Drawn as arcs in Draw when non-empty; GetArcLine is what fills it.
        /// </summary>
        public List<Arc> LeadCurves = new List<Arc>();
        /// <summary>
        /// View scale divided by 100, so marks sized for 1:100 keep their printed size at other
        /// scales; e.g. a 1:50 view gives 0.5.
        /// </summary>
        private double m_dScale = 1;
        public ObmeMex mainLine;
        /// <summary>
        /// Cleared and refilled by GetNoramlLine, which returns this same list instance.
        /// </summary>
        public List<ObmeMex> LeadLTagLines = new List<ObmeMex>();
        /// <summary>
        /// True only in vertical-align mode with a usable second line; it switches Draw to anchor
        /// the main leader at that line's start.
        /// </summary>
        bool m_ExistSecondLine = false;
        private MultipePipeDimData _multipePipeDimData;
        public string MarkSign
        {
            set { m_MarkSign = value; }
        }
        public ObmeMex SecondLine
        {
            get { return m_sObmeMex; }
        }

        public ObmeMex MainLine
        {
            get { return mainLine; }
        }

        public bool ExistSecondLine
        {
            get { return m_ExistSecondLine; }
        }
        Plane m_workPlane;
        /// <summary>
        /// 主标与辅标
        /// </summary>
        public MultipePipeLinesJin(UIDocument uiDoc,Plane workPlane, MultipePipeDimData multipePipeDimData, List<DimData> listDuct, ObmeMex secondLine,
            XYZ markPoint, double lineLength, double fontHeight)
            : base(uiDoc)
        {
            m_MyUiDoc = uiDoc;
            m_refDim = listDuct;
            m_MarkPoint = markPoint;
            m_fontHeight = fontHeight;
            // Text below the line takes the full given length, otherwise a sixth of it; e.g. 60
            // becomes 10 mm.
            if (multipePipeDimData.TextPosition.Contains(Language.LanguageString.General_BelowTheLine))
            {
                m_dBlockLength = lineLength;
            }
            else
            {
                m_dBlockLength = lineLength / 6;
            }
            m_workPlane = workPlane;
            markPoint = GetProject(markPoint, m_workPlane);
            m_sObmeMex = secondLine;
            // The Line check matters because second-line mode later reads both the direction and
            // the start point of that line.
            if (multipePipeDimData.LineType.Contains(Language.LanguageString.General_VerticalAlign) && secondLine != null && secondLine.Line != null)
            {
                //水平直线
                vVector = -secondLine.LineVector;
                m_ExistSecondLine = true;
            }
            else
            {
                setMainLineVector(ref vVector);
                // Taken from the first element only; GetVector explains how its sign is fixed.
                etSec = GetVector(listDuct.First().Element);
            }
            
            // Uses the base class Doc, so it relies on the base constructor having run first.
            m_dScale = Doc.ActiveView.Scale / 100d;
            UserSetting userSetting = new UserSetting();
            m_Font = userSetting.GetFontSetting();
            _multipePipeDimData = multipePipeDimData;
        }
        public override void Draw(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
            // An empty m_ptCur means no cursor position has arrived yet, so only the base drawing
            // happens.
            if (!m_ptCur.IsEmpty)
            {
                if (paintEventArgs != null)
                {
                    try
                    {
                        LeadLines = new List<ObmeMex>();
                        // The cursor is converted from client to model space and flattened onto
                        // the work plane so that all later distances are measured in-plane.
                        XYZ curP = GetProject(Client2Revit(m_ptCur), m_workPlane);
                        ObmeMex LineTag = null;
                        List<XYZ> inter;
                        XYZ etTag;
                        List<ObmeMex> res;
                        if (!m_ExistSecondLine)
                        {
                            LineTag = new ObmeMex(m_MarkPoint, m_MarkPoint.Add(vVector));
                        }
                        else
                        {
                            // In second-line mode the spine always runs along the view's up
                            // direction, overriding the vector chosen in the constructor.
                            LineTag = new ObmeMex(m_MarkPoint, m_MarkPoint.Add(m_uiDoc.ActiveView.UpDirection));
                            double angle = m_uiDoc.ActiveView.UpDirection.AngleOnPlaneTo(vVector, m_uiDoc.ActiveView.ViewDirection);
                            if (Math.PI.LessThan(angle))
                                angle = 2 * Math.PI - angle;
                            vVector = m_uiDoc.ActiveView.UpDirection;

                        }
                        LineTag.MakeUnBound();
                        // Unit vector from the cursor's foot on the infinite spine to the cursor,
                        // i.e. the side of the spine the cursor is on; tag lines are drawn toward
                        // that side.
                        etTag = (curP - LineTag.GetProject(curP)).Normalize();
                        // A cursor exactly on the spine gives a zero vector, which carries no
                        // side, so the stored fallback is used.
                        if (etTag.IsAlmostEqualTo(new XYZ(0, 0, 0), 0.0001))
                        {
                            etTag = etSec;
                        }
                            
                        // Example: three elements and a 3.5 mm font height give points at 0, 3.5
                        // and 7 mm from the mark point along vVector.
                        inter = zuhePoints(vVector);
                        if (!m_ExistSecondLine)
                        {
                            List<XYZ> ductPoints = new List<XYZ>();
                            // Vertical pipes use their stored projected points; other elements use
                            // the mark point's foot on each element's axis.
                            if (m_refDim[0].VercialPipe)
                            {
                                foreach (DimData dimData in m_refDim)
                                {
                                    ductPoints.Add(dimData.PointPro);
                                }
                            }
                            else
                            {
                                ductPoints = GetStartPipePoint();
                            }
                            
                            res = GetNoramlLine(inter, etTag);
                            LeadLines.AddRange(res);
                            // getMinPoint actually returns the point farthest from the mark point,
                            // so the main leader reaches across the whole group.
                            XYZ target = getMinPoint(m_MarkPoint, ductPoints);
                            // The leader starts at whichever spine end is nearer the target, so it
                            // does not run back over the stacked tag lines.
                            if (target.DistanceTo(inter.Last()).LessThan(target.DistanceTo(inter.First())))
                            {
                                mainLine = new ObmeMex(inter.Last(), target);
                            }
                            else
                            {
                                mainLine = new ObmeMex(inter.First(), target);
                            }
                            LeadLines.Add(mainLine);//加上引标线
                            if (_multipePipeDimData.ArrowStyle.Contains(Language.LanguageString.General_openArrow))
                            {
                                GetArrowLines(ductPoints, etTag);
                            }
                        }
                        else
                        {
                            res = GetNoramlLine(inter, etTag);
                            LeadLines.AddRange(res);
                            // The main leader is anchored at the second line's start, flattened
                            // onto the work plane, and ends at the nearer spine end.
                            XYZ firstPipePoint = GetProject(m_sObmeMex.Line.GetEndPoint(0), m_workPlane);
                            XYZ firstLead = GetProject(inter.First(), m_workPlane);
                            XYZ lastLead = GetProject(inter.Last(), m_workPlane);
                            if (firstPipePoint.DistanceTo(firstLead).LessThan(firstPipePoint.DistanceTo(lastLead)))
                            {
                                mainLine = new ObmeMex(firstPipePoint, firstLead);
                            }
                            else
                            {
                                mainLine = new ObmeMex(firstPipePoint, lastLead);
                            }
                            LeadLines.Add(mainLine);//加上引标线
                            // Only vertical pipes supply tick points in this mode; otherwise the
                            // list stays empty and no ticks are drawn.
                            List<XYZ> ductPoints = new List<XYZ>();
                            if (m_refDim[0].VercialPipe)
                            {
                                foreach (DimData dimData in m_refDim)
                                {
                                    ductPoints.Add(dimData.PointPro);
                                }
                            }
                            if (_multipePipeDimData.ArrowStyle.Contains(Language.LanguageString.General_openArrow))
                            {
                                GetArrowLines(ductPoints, etTag);
                            }
                        }
                        // The spine itself joins the first and last stacked points; a single
                        // element has no spine segment.
                        if (inter.Count > 1)
                        {
                            LeadLines.Add(new ObmeMex(inter.Last(), inter.First()));
                        }
                        XGraphics xGraph = new XGraphics(paintEventArgs.Graphics, JigPen);
                        if (LeadLines.Count > 0)
                        {
                            foreach (ObmeMex line in LeadLines)
                            {
                                // Each segment is mapped end by end to client pixels and drawn
                                // with the jig pen.
                                new XLine2D(Revit2Client(line.StartPoint), Revit2Client(line.EndPoint)).Draw(xGraph);
                            }
                        }
                        if (LeadCurves.Count > 0)
                        {
                            foreach (var arc in LeadCurves)
                            {
                                System.Drawing.Point p1 = Revit2Client(arc.GetHYEndPoint(0));
                                System.Drawing.Point p2 = Revit2Client(arc.GetHYEndPoint(1));
                                // The middle tessellation point gives XArc2D a third point, which
                                // fixes the side the arc bulges to.
                                XYZ middle = arc.Tessellate()[arc.Tessellate().Count / 2];
                                System.Drawing.Point pm = Revit2Client(middle);
                                new XArc2D(p1, p2, pm).Draw(xGraph);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while building a frame silently drops the rest of that
                        // frame; the next repaint starts again from the cursor.
                        ex.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Despite its name, returns the item farthest from op. Only a strictly greater distance
        /// replaces the pick, so the first of equally far points wins, and op itself comes back
        /// when the list is empty or every point coincides with it.
        /// </summary>
        private XYZ getMinPoint(XYZ op, List<XYZ> list)
        {
            double maxLength = 0;
            XYZ tempPoint = op;
            foreach (var item in list)
            {
                if (maxLength.LessThan(item.DistanceTo(op)))
                {
                    tempPoint = item;
                    maxLength = item.DistanceTo(op);
                }
            }
            return tempPoint;
        }
        /// <summary>
        /// 获得垂直于某平面的三维坐标
        /// </summary>
        /// <param name="p"></param>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static XYZ GetProject(XYZ p, Plane plane)
        {
            // A null plane gives null, which later XYZ arithmetic in callers would not accept.
            if (plane == null)
            {
                return null;
            }
            XYZ origin = plane.Origin;
            XYZ xVec = plane.XVec;
            XYZ yVec = plane.YVec;
            XYZ nom = plane.Normal;
            // Orthogonal projection p − n·(n·(p − o))/|n|², expanded per coordinate; dividing by
            // |n|² means the normal need not be unit length. Example: a plane through the origin
            // with normal (0,0,2) maps (1,2,3) to (1,2,0).
            double x = (nom.X * nom.Y * origin.Y + nom.Y * nom.Y * p.X - nom.X * nom.Y * p.Y + nom.X * nom.Z * origin.Z + nom.Z * nom.Z * p.X - nom.X * nom.Z * p.Z + nom.X * nom.X * origin.X) / (nom.X * nom.X + nom.Y * nom.Y + nom.Z * nom.Z);
            double y = (nom.Y * nom.Z * origin.Z + nom.Z * nom.Z * p.Y - nom.Y * nom.Z * p.Z + nom.Y * nom.X * origin.X + nom.X * nom.X * p.Y - nom.X * nom.Y * p.X + nom.Y * nom.Y * origin.Y) / (nom.X * nom.X + nom.Y * nom.Y + nom.Z * nom.Z);
            double z = (nom.X * origin.X * nom.Z + nom.X * nom.X * p.Z - nom.X * p.X * nom.Z + nom.Y * origin.Y * nom.Z + nom.Y * nom.Y * p.Z - nom.Y * p.Y * nom.Z + nom.Z * nom.Z * origin.Z) / (nom.X * nom.X + nom.Y * nom.Y + nom.Z * nom.Z);
            return new XYZ(x, y, z);
        }

        /// <summary>
        /// Leaves vVector unchanged (still null on the constructor's call) when the first element's
        /// axis collapses to a point in the plane, e.g. a pipe running along the plane normal.
        /// </summary>
        private void setMainLineVector(ref XYZ vVector)
        {
            if (m_refDim.First().VercialPipe)
            {
                // Vertical pipes take the spine direction straight from their stored line.
                vVector = m_refDim.First().Line.LineVector;
            }
            else
            {
                Curve firstCurve = GetCurve(m_refDim.First().Element);
                ObmeMex firstLine = new ObmeMex(GetProject(firstCurve.GetEndPoint(0), m_workPlane), GetProject(firstCurve.GetEndPoint(1), m_workPlane));
                if (firstLine.Line == null)
                {
                    return;
                }
                firstLine.MakeUnBound();
                XYZ project = firstLine.GetProject(m_MarkPoint);
                project = GetProject(project, m_workPlane);
                // When the mark point sits on the element's axis there is no offset direction, so
                // the axis direction turned 90° about the plane normal is used instead.
                if (project.IsAlmostEqualTo(m_MarkPoint))
                {
                    vVector = firstLine.LineVector.RotateTo(Math.PI / 2, m_workPlane.Normal);
                }
                else
                {
                    // Otherwise the spine points from the axis toward the mark point, away from
                    // the element.
                    vVector = (m_MarkPoint - project).Normalize();
                }
            }
        }
        /// <summary>
        /// Gives each stacked point a segment of m_dBlockLength mm toward vV. The returned list is
        /// the shared LeadLTagLines, so a later call clears what an earlier caller still holds.
        /// </summary>
        private List<ObmeMex> GetNoramlLine(List<XYZ> inter, XYZ vV)
        {
            ObmeMex el = null;
            XYZ other = null;
            LeadLTagLines.Clear();

            foreach (XYZ point in inter)
            {
                other = point.Add(vV * UnitConvert.CovertToAPI(m_dBlockLength, DisplayUnitType.DUT_MILLIMETERS));
                el = new ObmeMex(point, other);
                LeadLTagLines.Add(el);
            }
            return LeadLTagLines;
        }

        /// <summary>
        /// 获得垂直引标线的起始点
        /// </summary>
        private List<XYZ> GetStartPipePoint()
        {
            List<XYZ> res = new List<XYZ>();
            XYZ p = null;
            // One foot point per element, in m_refDim order; GetDirectPoint returns the axis foot
            // in both of its branches.
            for (int i = 0; i < m_refDim.Count; i++)
            {
                if (i == m_refDim.Count - 1)
                {
                    p = GetDirectPoint(m_refDim[i].Element, m_MarkPoint, true);
                }
                else
                {
                    p = GetDirectPoint(m_refDim[i].Element,m_MarkPoint);
                }
                res.Add(p);
            }
            return res;
        }

        /// <summary>
        /// Adds one diagonal tick per point to LeadLines, passing the reversed side vector so that
        /// getPerpLines tilts toward the tag side.
        /// </summary>
        private void GetArrowLines(List<XYZ> inter, XYZ vV)
        {
            ObmeMex perLine = null;
            foreach (XYZ point in inter)
            {
                //获得斜标记线两个端点（箭头标注）
                perLine = getPerpLines(point, vV * -1);
                LeadLines.Add(perLine);
            }
        }

        private void GetArcLine(List<XYZ> ListPoint)
        {
            // Replaces any earlier arcs, then adds two half-circle arcs per point.
            LeadCurves = new List<Arc>();
            foreach (XYZ point in ListPoint)
            {
                List<Arc> tempLineAndCurceList = createArcBeHindBaseLine(point);
                LeadCurves.AddRange(tempLineAndCurceList);
            }
        }
        private ObmeMex getPerpLines(XYZ point, XYZ ver)
        {
            //获得斜标记线两个端点（箭头标注）
            double lengthpp = 150 / 304.8 * m_dScale;

            // With ver = −etTag from GetArrowLines, the direction is vVector + etTag, normalised:
            // about 45° between the spine and the tag side when the two are perpendicular. The
            // segment extends lengthpp each way, so at 1:100 it is 300 mm long and centred on the
            // point.
            XYZ ptpp = vVector.Add(-1 * ver).Normalize();
            XYZ ptepp = point.Add(ptpp * lengthpp);
            XYZ ptepp1 = point.Add(ptpp * -lengthpp);
            return new ObmeMex(ptepp, ptepp1);
        }

        private List<Arc> createArcBeHindBaseLine(XYZ point)
        {
            List<Arc> tempLine = new List<Arc>();
            // Radius is half of 100 mm, scaled; the arcs over 0..π and π..2π in the global XY
            // basis together make a full circle centred on the point.
            double lengthpp = UnitConvert.CovertToAPI(100, DisplayUnitType.DUT_MILLIMETERS) * m_dScale;
            Arc arc = RevitDocumentExtension.CreatHYArc(Doc, point, lengthpp / 2, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
            tempLine.Add(arc);
            arc = RevitDocumentExtension.CreatHYArc(Doc, point, lengthpp / 2, Math.PI, Math.PI * 2, XYZ.BasisX, XYZ.BasisY);
            tempLine.Add(arc);
            return tempLine;
        }

        //标注内容
        private XYZ pInterval(XYZ ptb, XYZ vV)
        {
            XYZ pw = null;
            // With the default content the point is returned as is; any other content shifts it
            // 200 mm along vV.
            if (m_MarkSign == Language.LanguageString.General_DefaultMarkContent)//只输入文本
            {
                pw = ptb;
            }
            else //输入文本和标高
            {
                pw = ptb.Add(vV * UnitConvert.CovertToAPI(200, DisplayUnitType.DUT_MILLIMETERS));

            }
            return pw;
        }

        /// <summary>
        /// 获得管道的连线方向上的一点，以及垂直线
        /// </summary>
        /// <param name="e"></param>
        /// <param name="xYZ"></param>
        /// <returns></returns>
        private XYZ GetDirectPoint(Element e, XYZ xYZ, bool bs = false)
        {
            XYZ res = null;
            // The mark point's foot on the element's infinite axis, with both flattened onto the
            // work plane; a null curve from GetCurve makes this throw.
            Curve curve = GetCurve(e);
            xYZ = GetProject(xYZ, m_workPlane);
            ObmeMex line = new ObmeMex(GetProject(curve.GetEndPoint(0), m_workPlane), GetProject(curve.GetEndPoint(1), m_workPlane));
            line.MakeUnBound();
            XYZ other = line.GetProject(xYZ);
            other = GetProject(other, m_workPlane); //对象上的点
            XYZ lv = (xYZ - other).Normalize();
            double weightOrDiameter = GetWeightOrDiameter(e);
            if (bs)
            {
                res = other;
            }
            else
            {
                res = other;
            }
            return GetProject(res, m_workPlane);
        }

        private List<XYZ> zuhePoints(XYZ vV)
        {
            List<XYZ> inter0 = new List<XYZ>();
            //创建最上面的点（如果两条线）
            inter0.Add(m_MarkPoint);
            XYZ pwF = null;
            for (int i = 1; i < m_refDim.Count; i++)
            {
                pwF = m_MarkPoint.Add(vV * (double)i * UnitConvert.CovertToAPI(m_fontHeight, DisplayUnitType.DUT_MILLIMETERS));
                inter0.Add(pwF);
            }
            return inter0;
        }

        /// <summary>
        /// 获得长线，线的方向
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private XYZ GetStandardVector(Line line)
        {
            // Direction of the line flattened onto the work plane, with its sign chosen to point
            // toward the view's right; any exception leaves the zero vector.
            XYZ res = new XYZ();
            try
            {
                XYZ p = GetProject(line.GetEndPoint(0), m_workPlane);
                XYZ p1 = GetProject(line.GetEndPoint(1), m_workPlane);
                res = (p1 - p).Normalize();
                XYZ xYZright = m_MyUiDoc.Document.ActiveView.RightDirection;
                // Flips when the reversed direction is closer to the view's right.
                if (xYZright.AngleTo(res) > xYZright.AngleTo(-1 * res))
                {
                    res = -1 * res;
                }
                else if (Math.Abs(xYZright.AngleTo(res) - xYZright.AngleTo(-1 * res)) < 0.0001)
                {
                    double dangle = (p - p1).AngleOnPlaneTo(-m_MyUiDoc.Document.ActiveView.UpDirection, m_MyUiDoc.Document.ActiveView.ViewDirection);
                    if (Math.PI.LessThan(dangle))
                        dangle = 2 * Math.PI - dangle;
                    // After folding, dangle lies in [0, π] and equals the angle between res and
                    // the view's up; below π/2 means res points up the screen, so it is flipped to
                    // point down.
                    if (dangle.LessThan(Math.PI / 2) && (-Math.PI / 2).LessThan(dangle))
                    {
                        res = -1 * res;
                    }
                }
            }
            catch
            {

            }
            return res;
        }
        /// <summary>
        /// 获得水平管道点方向
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private XYZ GetVector(Element e)
        {
            // Same sign rule as GetStandardVector, applied to the element's location curve; an
            // element without one yields the zero vector.
            XYZ res = new XYZ();
            try
            {
                Curve curve = GetCurve(e);
                XYZ p = GetProject(curve.GetEndPoint(0), m_workPlane);
                XYZ p1 = GetProject(curve.GetEndPoint(1), m_workPlane);
                res = (p1 - p).Normalize();
                XYZ xYZright = m_MyUiDoc.Document.ActiveView.RightDirection;
                if (xYZright.AngleTo(res) > xYZright.AngleTo(-1 * res))
                {
                    res = -1 * res;
                }
                else if (Math.Abs(xYZright.AngleTo(res) - xYZright.AngleTo(-1 * res)) < 0.0001)
                {
                    double dangle = (p - p1).AngleOnPlaneTo(-m_MyUiDoc.Document.ActiveView.UpDirection, m_MyUiDoc.Document.ActiveView.ViewDirection);
                    if (Math.PI.LessThan(dangle))
                        dangle = 2 * Math.PI - dangle;
                    if (dangle.LessThan(Math.PI / 2) && (-Math.PI / 2).LessThan(dangle))
                    {
                        res = -1 * res;
                    }
                }
            }
            catch
            {

            }
            return res;
        }

        private Curve GetCurve(Element e)
        {
            // Null when the element has no LocationCurve: the cast gives null, the property access
            // throws, and the exception is caught.
            Curve curve = null;
            try
            {
                curve = (e.Location as LocationCurve).Curve;
            }
            catch
            {

            }
            return curve;
        }

        /// <summary>
        /// 获得风管管道的高度
        /// </summary>
        /// <param name="piping"></param>
        /// <returns></returns>
        public double GetWeightOrDiameter(Element piping)
        {
            // Values are in Revit internal units (feet), as AsDouble returns them. Ducts give
            // their height, or the diameter when they have no height parameter; pipes give their
            // diameter and cable trays their height; any other element gives 0.
            double weightOrDiameter = 0.0;
            if (piping is Duct)
            {
                if (((piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM)) != null)
                {
                    weightOrDiameter = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble();
                }
                else
                {
                    weightOrDiameter = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                }
            }
            else if (piping is Pipe)
            {
                weightOrDiameter = (piping as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            }
            else if (piping is CableTray)
            {
                weightOrDiameter = (piping as CableTray).get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
            }
            return weightOrDiameter;
        }
    }
}
