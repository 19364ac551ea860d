/*
 * Builds the preview and annotation line segments for pipe level tags. DrawLineJin is an
 * interactive jig. On each paint it projects the cursor onto its plane, asks
 * MarkPipeLevelUtility.DrawPlaneMultiSelectPipe for one segment from StartPoint to that point, and
 * draws it with JigPen. The other MarkPipeLevelUtility methods flatten the pipe line to z = 0 and
 * build a perpendicular through the pipe point. From the cursor they derive along-pipe and
 * across-pipe unit vectors, return the triangle symbol and leader lines, and pass the tag position
 * and directions back through ref parameters. The triangle and leader methods read the shared
 * static size settings and append each leader segment to the static leaderLines list.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using TelviNex;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Line = Autodesk.Revit.DB.Line;
using View = Autodesk.Revit.DB.View;
using RevitExtension = WelviVio.Revit.RevitExtension;

namespace WelviVio.HVAC.LevelIndependentTag
{
    /// <summary>
    /// StartPoint must be set before the jig paints, because it is the fixed end of the preview
    /// segment. resultLines is replaced on every paint, so it always holds the most recently
    /// previewed segment.
    /// </summary>
    public class DrawLineJin : XUiJigBase
    {
        private Document document;
        /// <summary>
        /// Plane the cursor is dropped onto; when it is null, GetProject returns null and Draw
        /// passes that null on as the cursor point.
        /// </summary>
        private Plane plane;
        private XYZ startPoint;
        public List<Autodesk.Revit.DB.Line> resultLines;

        public XYZ StartPoint
        {
            get
            {
                return startPoint;
            }

            set
            {
                startPoint = value;
            }
        }

        public DrawLineJin(UIDocument uiDoc, Plane plane = null)
            : base(uiDoc)
        {
            this.resultLines = new List<Autodesk.Revit.DB.Line>();
            this.document = uiDoc.Document;
            this.plane = plane;
        }

        public override void Draw(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
            // Nothing is previewed until the base jig holds a cursor point, and without paint
            // arguments there is no Graphics to draw on.
            if (m_ptCur.IsEmpty)
                return;
            if (paintEventArgs == null)
                return;
            try
            {
                // The cursor is converted from client to model coordinates, projected onto the
                // plane and joined to StartPoint; the result is kept in resultLines so the caller
                // can read the last preview.
                XYZ currentPoint2 = GetProject(Client2Revit(m_ptCur), this.plane); //鼠标位置投影点
                this.resultLines = MarkPipeLevelUtility.DrawPlaneMultiSelectPipe(this.StartPoint, currentPoint2);
                XGraphics graphics = new XGraphics(paintEventArgs.Graphics, JigPen);
                foreach (var line in this.resultLines)
                {
                    // Each model-space end is mapped back to client coordinates so the segment
                    // follows the cursor on screen.
                    new XLine2D(Revit2Client(line.GetHYEndPoint(0)), Revit2Client(line.GetHYEndPoint(1))).Draw(graphics);
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or drawing the preview is swallowed, so the paint
                // returns without drawing the rest.
                ex.ToString();
            }
        }

        /// <summary>
        /// Returns the foot of the perpendicular from p to the plane, or null for a null plane.
        /// Example: origin (0,0,5), normal (0,0,1) and p (2,3,9) give (2,3,5).
        /// </summary>
        public static XYZ GetProject(XYZ p, Plane plane)
        {
            if (plane == null)
            {
                return null;
            }
            XYZ xyz = plane.Origin;
            XYZ xyz1 = plane.XVec;
            XYZ xyz2 = plane.YVec;
            XYZ normal = plane.Normal;

            // Each numerator expands |n|² p - ((p - origin)·n) n for one axis; dividing by |n|²
            // keeps the result correct when the normal is not unit length.
            double param1 = (normal.X * normal.Y * xyz.Y + normal.Y * normal.Y * p.X - normal.X * normal.Y * p.Y + normal.X * normal.Z * xyz.Z + normal.Z * normal.Z * p.X - normal.X * normal.Z * p.Z + normal.X * normal.X * xyz.X) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z); //这样求出垂足
            double param2 = (normal.Y * normal.Z * xyz.Z + normal.Z * normal.Z * p.Y - normal.Y * normal.Z * p.Z + normal.Y * normal.X * xyz.X + normal.X * normal.X * p.Y - normal.X * normal.Y * p.X + normal.Y * normal.Y * xyz.Y) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
            double param3 = (normal.X * xyz.X * normal.Z + normal.X * normal.X * p.Z - normal.X * p.X * normal.Z + normal.Y * xyz.Y * normal.Z + normal.Y * normal.Y * p.Z - normal.Y * p.Y * normal.Z + normal.Z * normal.Z * xyz.Z) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
            return new XYZ(param1, param2, param3);
        }
    }

    /// <summary>
    /// Apart from leaderLines, the public static fields below are size settings shared by every
    /// caller, so changing fontHigtht or lineLenght affects all later drawings.
    /// </summary>
    public class MarkPipeLevelUtility
    {
        /// <summary>
        /// 字体高度
        /// </summary>
        public static double fontHigtht = 1;
        /// <summary>
        /// 字符宽度
        /// </summary>
        public static double fontWidth = 1;

        /// <summary>
        /// 引出线距离
        /// </summary>
        public static double leadDistance = 0;
        /// <summary>
        ///引出线长度
        /// </summary>
        public static double lineLenght = 900;

        /// <summary>
        /// Receives a second HYGetBound result for each leader segment built by the triangle and
        /// leader methods; they only append to it, so it grows across calls.
        /// </summary>
        public static List<Line> leaderLines = new List<Line>();

        /// <summary>
        /// 绘制三角符号
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="pipePoint">管道点</param>
        /// <param name="location">鼠标点</param>
        /// <param name="tagLocation">标记位置</param>
        /// <param name="directionVector">方向向量</param>
        /// <param name="hasLeadWire">是否有引线</param>
        /// <returns></returns>
        public static List<Line> DrawTriangle(View view, XYZ pipePoint, XYZ location,
            ref XYZ tagLocation, ref DirectionVector directionVector, bool hasLeadWire, ObmeMex obmemex, double movingDistance)
        {
            List<Line> retLines = new List<Line>();
            // 获取水平方向
            ObmeMex pipeObmemex = new ObmeMex(new XYZ(obmemex.StartPoint.X, obmemex.StartPoint.Y, 0), new XYZ(obmemex.EndPoint.X, obmemex.EndPoint.Y, 0));
            pipeObmemex.MakeUnBound();
            // The pipe is flattened to z = 0 and a perpendicular is built through pipePoint.
            // Projecting the cursor onto both lines gives verticalVector, which runs along the
            // pipe toward the cursor's side of the perpendicular, and horizontalVector, which runs
            // across the pipe toward the cursor.
            ObmeMex verticalObmeMex = GetVerticalObmeMex(pipeObmemex, new XYZ(pipePoint.X, pipePoint.Y, 0));
            verticalObmeMex.MakeUnBound();

            // 管线平行线投影到管线唯一 -- 获取管线位置
            XYZ tag = pipeObmemex.GetProject(location);
            XYZ verticalLocation = verticalObmeMex.GetProject(location);
            // 管线垂线与鼠标位置线方向向量
            XYZ verticalVector = (new XYZ(location.X, location.Y, 0) - verticalLocation).Normalize();
            // Example: pipe along X through pipePoint (0,0) with the cursor at (3,2) gives tag =
            // (3,0) and verticalLocation = (0,2), so verticalVector = (1,0) and horizontalVector =
            // (0,1).
            XYZ horizontalVector = (new XYZ(location.X, location.Y, 0) - tag).Normalize();

            try
            {
                //模型、详图比例转换后单位转换
                //字体高度的一半，由字符三角形知识可得
                double height = Assist.AssistFunc.mmToFeet(fontHigtht * 0.5) * view.Scale / 100.0;
                //引出线距离
                double leadLength2 = Assist.AssistFunc.mmToFeet(lineLenght) * view.Scale / 100.0;
                //三角形边长
                double twoTimesHeight = Assist.AssistFunc.mmToFeet(fontHigtht * 0.4 * 2) * view.Scale / 100.0;
                // All sizes are scaled by view.Scale / 100: at scale 100 they keep their base
                // length, and at 200 they double. tagHere is the triangle's tip.
                XYZ tagHere = new XYZ();  
                // With a leader the tip sits at the cursor; otherwise it sits on the pipe, and in
                // Fine detail it is pushed movingDistance across the pipe toward the cursor.
                if (view.DetailLevel == ViewDetailLevel.Fine)
                {
                    tagHere = hasLeadWire ? location : tag + horizontalVector * movingDistance;
                }
                else
                {
                    tagHere = hasLeadWire ? location : tag;
                }
                // Continuing the example with tip (3,0), s = twoTimesHeight and h = height:
                // heightVector = (3+s/2, 0), trianglePoint1 = (3+s, 0), characterStart = (3+s/2-h,
                // h) and characterEnd = (3+s/2+h, h). The apex sits mid-tip-segment and the far
                // side runs parallel to the pipe, 2h long.
                XYZ heightVector = tagHere + twoTimesHeight / 2 * verticalVector;
                //三角形上顶点
                XYZ trianglePoint1 = tagHere + twoTimesHeight * verticalVector;
                //文字内部起始点
                XYZ characterStart = heightVector + height * (horizontalVector - verticalVector);
                //文字内部终点
                XYZ characterEnd = characterStart + 2 * height * verticalVector;
                //引出线端点
                XYZ lineEndPoint = characterEnd + leadLength2 * verticalVector;

                // Hands back to the caller the triangle corner where the leader starts, as the tag
                // position.
                tagLocation = characterEnd; //传出标记位置

                // 绘制
                if (hasLeadWire)
                {
                    // The pipe-to-tip leader is only added when the tip was moved to the cursor.
                    retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(pipePoint, tagHere));
                }
                // Segment order: tip segment along the pipe, the two triangle sides from its
                // midpoint, the far side, then the leader running lineLenght along the pipe from
                // characterEnd.
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(tagHere, trianglePoint1));
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(heightVector, characterStart));
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(heightVector, characterEnd));
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(characterStart, characterEnd));
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(characterEnd, lineEndPoint));
                leaderLines.Add(RevitExtension.ObmeMexEx.HYGetBound(characterEnd, lineEndPoint));
                // HorizontalVector receives the along-pipe vector and VerticalVector the
                // across-pipe one, the same directions the lines were laid out with.
                directionVector.HorizontalVector = verticalVector; //水平方向
                directionVector.VerticalVector = horizontalVector; //垂直方向
            }
            catch (Exception ex)
            {
                ex.ToString();
                // Errors reach the caller after the catch.
                throw ex;
            }
            return retLines;
        }

        /// <summary>
        /// 绘制引线
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="pipePoint">管道点</param>
        /// <param name="location">鼠标点</param>
        /// <param name="tagLocation">标记位置</param>
        /// <param name="directionVector">方向向量</param>
        /// <returns></returns>
        public static List<Line> DrawLeadWire(View view, XYZ pipePoint, XYZ location,
            ref XYZ tagLocation, ref DirectionVector directionVector, ObmeMex obmemex)
        {
            // Derives the same two vectors as DrawTriangle but draws no triangle, only a leader
            // from pipePoint to the cursor and a straight segment beyond it along the pipe.
            List<Line> retLines = new List<Line>();
            // 获取水平方向
            ObmeMex pipeObmemex = new ObmeMex(new XYZ(obmemex.StartPoint.X, obmemex.StartPoint.Y, 0), new XYZ(obmemex.EndPoint.X, obmemex.EndPoint.Y, 0));
            pipeObmemex.MakeUnBound();
            ObmeMex verticalObmeMex = GetVerticalObmeMex(pipeObmemex, new XYZ(pipePoint.X, pipePoint.Y, 0));
            verticalObmeMex.MakeUnBound();
            // 管线平行线投影到管线唯一 -- 获取管线位置
            XYZ tag = pipeObmemex.GetProject(location);
            XYZ verticalLocation = verticalObmeMex.GetProject(location);
            // 管线垂线与鼠标位置线方向向量
            XYZ verticalVector = (new XYZ(location.X, location.Y, 0) - verticalLocation).Normalize();
            XYZ horizontalVector = (new XYZ(location.X, location.Y, 0) - tag).Normalize();

            try
            {
                XYZ tagHere = location; //标记位置
                // Dividing lineLenght by 304.8 turns millimetres into feet, Revit's internal
                // length unit: 900 mm is about 2.953 ft, or about 5.906 ft at view.Scale 200.
                XYZ lineEndPoint = tagHere + verticalVector * (lineLenght / 304.8) * view.Scale / 100.0; //引出线端点
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(pipePoint, location)); //管道到鼠标位置所在的引线位置
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(tagHere, lineEndPoint));
                leaderLines.Add(RevitExtension.ObmeMexEx.HYGetBound(tagHere, lineEndPoint));
                // Unlike DrawTriangle, the tag position is the cursor itself.
                tagLocation = tagHere;
                directionVector.HorizontalVector = verticalVector;
                directionVector.VerticalVector = horizontalVector;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw ex;
            }
            return retLines;
        }

        /// <summary>
        /// 多选管线() 
        /// </summary>
        /// <param name="view"></param>
        /// <param name="pipePoint"></param>
        /// <param name="location"></param>
        /// <param name="tagLocation"></param>
        /// <param name="directionVector"></param>
        /// <param name="obmemex"></param>
        /// <param name="mutilDirection">三角方向</param>
        /// <returns></returns>
        public static List<Line> DrawMutilSelectTriangle(View view, XYZ pipePoint, XYZ location,
 ref XYZ tagLocation, ref DirectionVector directionVector, ObmeMex obmemex, XYZ mutilDirection)
        {
            // Builds the same triangle as DrawTriangle, with two differences: the tip is fixed at
            // pipePoint, and the across direction comes from mutilDirection rather than the
            // cursor. Only the perpendicular projection is used, so verticalVector still runs
            // along the pipe toward the cursor.
            List<Line> retLines = new List<Line>();
            // 获取水平方向
            ObmeMex pipeObmemex = new ObmeMex(new XYZ(obmemex.StartPoint.X, obmemex.StartPoint.Y, 0), new XYZ(obmemex.EndPoint.X, obmemex.EndPoint.Y, 0));
            pipeObmemex.MakeUnBound();
            ObmeMex verticalObmeMex = GetVerticalObmeMex(pipeObmemex, new XYZ(pipePoint.X, pipePoint.Y, 0));
            verticalObmeMex.MakeUnBound();

            XYZ tag = verticalObmeMex.GetProject(location);
            // 管线垂线与鼠标位置线方向向量
            XYZ verticalVector = (new XYZ(location.X, location.Y, 0) - tag).Normalize();
            // mutilDirection is multiplied by height as given, so a non-unit vector widens the
            // triangle's offset by its length.
            XYZ horizontalVector = mutilDirection;

            try
            {
                //模型、详图比例转换后单位转换
                //字体高度的一半，由字符三角形知识可得
                double height = Assist.AssistFunc.mmToFeet(fontHigtht * 0.5) * view.Scale / 100.0;
                //引出线距离
                double leadLength2 = Assist.AssistFunc.mmToFeet(lineLenght) * view.Scale / 100.0;
                //三角形边长
                double twoTimesHeight = Assist.AssistFunc.mmToFeet(fontHigtht * 0.4 * 2) * view.Scale / 100.0;

                XYZ mixinPoint = pipePoint + twoTimesHeight / 2 * verticalVector;
                //三角形上顶点
                XYZ trianglePoint1 = pipePoint + twoTimesHeight * verticalVector;
                //文字内部起始点
                XYZ characterStart = mixinPoint + height * (horizontalVector - verticalVector);
                //文字内部终点
                XYZ characterEnd = characterStart + 2 * height * verticalVector;
                //引出线端点
                XYZ lineEndPoint = characterEnd + leadLength2 * verticalVector;

                tagLocation = characterEnd; //传出标记位置
                // 绘制
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(pipePoint, trianglePoint1));
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(mixinPoint, characterStart));
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(mixinPoint, characterEnd));
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(characterStart, characterEnd));
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(characterEnd, lineEndPoint));
                // As in DrawTriangle, the leader also goes into the shared leaderLines list.
                leaderLines.Add(RevitExtension.ObmeMexEx.HYGetBound(characterEnd, lineEndPoint));
                directionVector.HorizontalVector = verticalVector; //水平方向
                directionVector.VerticalVector = horizontalVector; //垂直方向
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw ex;
            }
            return retLines;
        }

        /// <summary>
        /// 多选管线引线
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="pipePoint">管道点</param>
        /// <param name="location">鼠标点</param>
        /// <param name="tagLocation">标记位置</param>
        /// <param name="directionVector">方向向量</param>
        /// <param name="obmemex">管线直线</param>
        /// <param name="mutilDirection">多选方向</param>
        /// <param name="selectElems">已选择管线集合</param>
        /// <returns>返回线集合</returns>
        public static List<Line> DrawMutilSelectLeadWire(View view, XYZ pipePoint, XYZ location,
ref XYZ tagLocation, ref DirectionVector directionVector, ObmeMex obmemex, XYZ mutilDirection, List<Element> selectElems)
        {
            // Draws one leader per selected element, stacked along mutilDirection from pipePoint,
            // plus a line joining their starts when there are several; selectElems is used only
            // for its count.
            List<Line> retLines = new List<Line>();
            // 获取水平方向
            ObmeMex pipeObmemex = new ObmeMex(new XYZ(obmemex.StartPoint.X, obmemex.StartPoint.Y, 0), new XYZ(obmemex.EndPoint.X, obmemex.EndPoint.Y, 0));
            pipeObmemex.MakeUnBound();
            ObmeMex verticalObmeMex = GetVerticalObmeMex(pipeObmemex, new XYZ(pipePoint.X, pipePoint.Y, 0));
            verticalObmeMex.MakeUnBound();
            XYZ tag = verticalObmeMex.GetProject(location);
            // 管线垂线与鼠标位置线方向向量
            XYZ verticalVector = (new XYZ(location.X, location.Y, 0) - tag).Normalize();
            XYZ horizontalVector = mutilDirection;

            try
            {
                XYZ firstPointOri = new XYZ(pipePoint.X, pipePoint.Y, 0);
                double lineLenght2 = Assist.AssistFunc.mmToFeet(lineLenght) * view.Scale / 100.0;
                for (int i = 0; i < selectElems.Count; i++)
                {
                    // Start i lies i spacings from pipePoint, one spacing being fontHigtht plus
                    // twice leadDistance, scaled like the other sizes; with three elements the
                    // starts lie 0, 1 and 2 spacings out.
                    XYZ curOriXyz = pipePoint + i * horizontalVector * Assist.AssistFunc.mmToFeet(fontHigtht + leadDistance * 2) * view.Scale / 100.0;

                    // Each leader runs lineLenght along the pipe direction toward the cursor's
                    // side.
                    XYZ curLinePoint = curOriXyz + lineLenght2 * verticalVector;

                    retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(curOriXyz, curLinePoint));
                    leaderLines.Add(RevitExtension.ObmeMexEx.HYGetBound(curOriXyz, curLinePoint));
                }
                // With one element there is nothing to join; with none, no lines are built but
                // tagLocation and the directions are still set.
                if (selectElems.Count > 1)
                {
                    // The joining line runs from the z = 0 copy of pipePoint to the last leader
                    // start.
                    retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(firstPointOri, firstPointOri + (selectElems.Count - 1) * horizontalVector
                        * Assist.AssistFunc.mmToFeet(fontHigtht + leadDistance * 2) * view.Scale / 100.0));
                }
                tagLocation = pipePoint;
                directionVector.HorizontalVector = verticalVector;
                directionVector.VerticalVector = horizontalVector;
            }

            catch (Exception ex)
            {
                ex.ToString();
                throw ex;
            }
            return retLines;
        }

        /// <summary>
        /// 绘制多选管道引线
        /// </summary>
        /// <param name="pipePoint">管道点</param>
        ///  <param name="location">选择位置</param>
        /// <returns>返回要展示线集合</returns>
        public static List<Line> DrawPlaneMultiSelectPipe(XYZ pipePoint, XYZ location)
        {
            // Returns a one-segment list from pipePoint to location; DrawLineJin.Draw calls it on
            // every paint for its preview.
            List<Line> retLines = new List<Line>();
            try
            {
                retLines.Add(RevitExtension.ObmeMexEx.HYGetBound(pipePoint, location));

            }
            catch (Exception ex)
            {
                ex.ToString();
                throw ex;
            }
            return retLines;
        }



        /// <summary>
        /// 获取垂直HYLine
        /// </summary>
        /// <param name="obmeMex">已知直线</param>
        /// <param name="point">鼠标点</param>
        /// <returns></returns>
        public static ObmeMex GetVerticalObmeMex(ObmeMex obmeMex, XYZ point)
        {
            // Mapping (x, y) to (-y, x) rotates the direction 90 degrees in plan, so (1,0,0)
            // becomes (0,1,0). Callers pass lines flattened to z = 0, and the returned line is one
            // unit long starting at point.
            XYZ dir = obmeMex.Line.Direction.Normalize();
            XYZ targetDir = new XYZ(-dir.Y, dir.X, dir.Z).Normalize();
            return new ObmeMex(point, point + targetDir);
        }
        /// <summary>
        /// Scales a distance by factor, 30 by default: 2.0 becomes 60.0.
        /// </summary>
        public static double GetTansferDistance(double oriDistance, int factor = 30)
        {
            return oriDistance * factor;
        }

    }
}
