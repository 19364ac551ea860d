/*
 * Draws a rubber-band arrow at the start point of a given line in a Revit view while the cursor
 * moves. The constructor stores the line's ends and derives a point on the perpendicular through
 * the start. On each paint, Draw maps the cursor into model space, and GetDrawPts builds four
 * points (shaft start, tip and two barb ends) from which side of the line and of its perpendicular
 * the cursor lies on. DrawFullLine then draws those points according to JigStage. GetDrawPts
 * writes IsLeft and loc, and DrawFullLine reads loc and writes MoveVec, so the two must run in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using TelviNex;
using Autodesk.Revit.UI;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 动态箭头
    /// </summary>
    public class XArrowJig : XUiJigBase
    {
        #region 自定义枚举类型
        /// <summary>
        /// 命令模式下的状态
        /// </summary>
        public enum EStage
        {
            //所有箭头点均不在线
            eAllArrowPtOffLine,
            //一个箭头点不在线
            eHalfArrowPtOffLine,
            //所有箭头点均在线
            eAllArrowPtOnLine,
            //一个箭头点在线
            eHaltArrowPtOnLine
        }

        //箭头位置
        public enum ELocation
        {
            //上箭头位置
            eUpArrow,
            //下箭头位置
            eDownArrow,
        }
        #endregion

        #region 成员变量
        /// <summary>
        /// 动态箭头位置状态
        /// </summary>
        private EStage m_stage = EStage.eHalfArrowPtOffLine;
        /// <summary>
        /// Chooses in DrawFullLine whether both barbs or one are drawn, and whether the arrow is
        /// shifted onto the line. It is set before painting and starts as eHalfArrowPtOffLine.
        /// </summary>
        public EStage JigStage
        {
            get { return m_stage; }
            set { m_stage = value; }
        }

        // 箭头直线开始终点
        private XYZ m_lineOrigin = null;
        private XYZ m_lineEnd = null;
        /// <summary>
        /// Point 10 units along the XY perpendicular through m_lineOrigin; its direction from the
        /// origin decides which side counts as up.
        /// </summary>
        private XYZ m_lineMidPoint = null;

        /// <summary>
        /// 箭头符号位置
        /// </summary>
        private ELocation loc;


        // 动态箭头垂直长度
        public double verticalNum = 1.0;
        //动态箭头水平长度
        private double horizontalNum = 6.0;

        /// <summary>
        /// Offset from m_lineOrigin to the shaft midpoint, written only in the two OffLine stages.
        /// In every branch of GetDrawPts it works out to plus or minus verticalNum times the unit
        /// perpendicular, for example (0,1,0) for a horizontal line with the arrow above it.
        /// </summary>
        public XYZ MoveVec = new XYZ();
        /// 是否在左边
        public bool IsLeft=true;
        /// 是否是竖线
        public bool IsVertical;

        /// <summary>
        /// Together with direction and isPrjCenLineStart, this selects the first branch of
        /// GetDrawPts, which takes the arrow's heading from direction instead of from the line.
        /// </summary>
        public bool isReadProject;
        public XYZ direction= new XYZ();
     
        private bool isPrjCenLineStart = true;
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public XArrowJig(
      UIDocument uiDoc,
      XYZ OriginXYZ,
      XYZ EndXYZ,
      bool IsReadProject,
      XYZ Direction,bool rbnStream) : base(uiDoc)
        {

            // X values closer than 0.001 mark the line as vertical; GetDrawPts uses the flag only
            // to read IsLeft from the Y of direction instead of its X.
            if (Math.Abs(OriginXYZ.X - EndXYZ.X) < 0.001)
            {
                IsVertical = true;
            }

            m_lineOrigin = OriginXYZ;
            m_lineEnd = EndXYZ;
            m_stage = EStage.eHalfArrowPtOffLine;
         

            // Must come after both end points are assigned, since GetVerticalVecLine reads them.
            m_lineMidPoint = GetVerticalVecLine();

            isReadProject = IsReadProject;
            direction = Direction;
            isPrjCenLineStart = rbnStream;

        }
        #endregion

        #region 获取点
        /// <summary>
        /// 选择点位置
        /// </summary>
        /// <returns></returns>
        public XYZ PickArrowPoint(string strPrompt = "请选择标注位置:")
        {
            // Returns the point the user picks; any exception from PickPoint, such as the one
            // Revit raises when the user cancels, goes on to the caller.
            XYZ ptSelect = null;
            try
            {
                ptSelect = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch (Exception exception)
            {
                throw exception;
            }

            return ptSelect;
        }
        #endregion

        #region 绘制方法
        /// <summary>
        /// 绘制线
        /// </summary>
        /// <param name="paintEventArgs"></param>
        public override void Draw(PaintEventArgs paintEventArgs)
        {

            // The base drawing runs first, and nothing more is drawn until m_ptCur holds a cursor
            // point.
            base.Draw(paintEventArgs);

            if (m_ptCur.IsEmpty)
                return;

            // 当前点 转换坐标
            XYZ ptCurOnPlane = Client2Revit(m_ptCur);

            // 绘制线
            List<XYZ> listPt = GetDrawPts(ptCurOnPlane);
            // Every branch of GetDrawPts fills all four points, so this check only guards against
            // an empty list.
            if (listPt != null && listPt.Count == 4)
            {
                DrawFullLine(listPt[0], listPt[1], listPt[2], listPt[3], paintEventArgs);
            }

        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 计算绘制点集
        /// </summary>
        /// <param name="ptCur">
        /// 当前鼠标点
        /// </param>
        /// <returns></returns>
        private List<XYZ> GetDrawPts(XYZ ptCur)
        {


            XYZ ptArrowMid = null;
            XYZ ptEndOne = null;
            XYZ ptEndTwo = null;
            XYZ ptMidTwo = null;
            List<XYZ> listReturn = new List<XYZ>();

            //获取平面视图绘制方向和点击点的向量
            XYZ vectorLine = (m_lineMidPoint - m_lineOrigin).Normalize();
            // Three unit vectors drive the layout: along the perpendicular, along the line, and
            // from the start to the cursor. For start (0,0,0), end (10,0,0) and cursor (5,3,0),
            // vectorSpecify is (1,0,0) and vectorLine is (0,1,0). The cursor lies within 90° of
            // both, so the shaft runs from (-3,1,0) to tip (3,1,0), and the barbs end at (1.2,2,0)
            // and (1.2,0,0).
            XYZ vectorSpecify = (m_lineEnd - m_lineOrigin).Normalize();
            XYZ vectorPick = (ptCur - m_lineOrigin).Normalize();




            // Taken only when reading from the project with a nonzero direction that has a Z
            // component and isPrjCenLineStart false. The shaft then follows direction, and IsLeft
            // comes from the sign of its X, or of its Y for a vertical line.
            if (isReadProject && direction.GetLength() > 0 && direction.Z != 0 && !isPrjCenLineStart)
                //如果是读取项目，那么读取判断第二个点的位置，确定开始的是（左箭头上下，右箭头上下）
            {
                //开始方向归一化
                vectorSpecify = direction.Normalize();
                //读取方向X分量>0 ， 右箭头，否则左箭头
                if (direction.X > 0)
                    IsLeft = false;
                else
                    IsLeft = true;


                if (IsVertical)
                {
                    //开始方向向量的Y分量》0，右箭头，否则左箭头
                    if (direction.Y > 0)
                        IsLeft = false;
                    else
                        IsLeft = true;
                }

                // 垂直点----箭头向量
                //如果点击的点和绘制线起点的向量在绘制线垂直线左侧，那么绘制上箭头，指向左方（下箭头指向右方）
                //否则，绘制下箭头，指向右方（上箭头指向左方）
                if ((new XYZ(vectorPick.X, vectorPick.Y, 0)).AngleTo(new XYZ(vectorLine.X, vectorLine.Y, 0)) < Math.PI / 2)
                {
                    // The shaft starts half its length behind the start point and verticalNum to
                    // the perpendicular side, so its midpoint sits at m_lineOrigin plus
                    // verticalNum times vectorLine.
                    ptArrowMid = m_lineOrigin - horizontalNum / 2.0 * vectorSpecify + verticalNum * vectorLine;
                    // 箭头头
                    ptEndOne = ptArrowMid + horizontalNum * vectorSpecify;

                    loc = ELocation.eUpArrow;
                }
                else
                {
                    // With the cursor on the far side of the perpendicular, the shaft is offset
                    // the other way and the location becomes down.
                    ptArrowMid = m_lineOrigin - horizontalNum / 2.0 * vectorSpecify - verticalNum * vectorLine;
                    // 箭头头
                    ptEndOne = ptArrowMid + horizontalNum * vectorSpecify;


                    loc = ELocation.eDownArrow;
                }
                
                //箭头尾
                ptMidTwo = ptArrowMid + horizontalNum * 0.7 * vectorSpecify + vectorLine;
                // Both barb ends sit 0.7 of the shaft length along from ptArrowMid, 1.8 units
                // short of the tip, one unit to each side of the shaft.
                ptEndTwo = ptArrowMid + horizontalNum * 0.7 * vectorSpecify - vectorLine;

            }

            
            else if ((new XYZ(vectorPick.X, vectorPick.Y, 0)).AngleTo(new XYZ(vectorSpecify.X, vectorSpecify.Y, 0)) < Math.PI / 2)
                //否则，如果和开始绘制线终点的向量夹角锐角（说明是在开始绘制线的右侧）
                //那么箭头是左箭头（因为在右侧，向量开始到结束的方向是左侧，箭头指向左侧）
                
            {
                //箭头方向
                //如果是在垂直线的左侧，那么绘制上箭头，否则绘制下箭头
                if ((new XYZ(vectorPick.X, vectorPick.Y, 0)).AngleTo(new XYZ(vectorLine.X, vectorLine.Y, 0)) < Math.PI / 2)
                {
                    // The cursor is on the end side of the start point, since its XY angle to
                    // vectorSpecify is under 90°. The tip therefore points along the line toward
                    // m_lineEnd.
                    IsLeft = false;
                    // 垂直点----箭头向量
                    ptArrowMid = m_lineOrigin - horizontalNum / 2.0 * vectorSpecify + verticalNum * vectorLine;
                    // 箭头头
                    ptEndOne = ptArrowMid + horizontalNum * vectorSpecify;

                    loc = ELocation.eUpArrow;
                }
                else
                {
                    IsLeft = false;
                    // 垂直点----箭头向量
                    ptArrowMid = m_lineOrigin - horizontalNum / 2.0 * vectorSpecify - verticalNum * vectorLine;
                    // 箭头头
                    ptEndOne = ptArrowMid + horizontalNum * vectorSpecify;


                    loc = ELocation.eDownArrow;
                }
                //箭头尾
                ptMidTwo = ptArrowMid + horizontalNum * 0.7 * vectorSpecify + vectorLine;
                ptEndTwo = ptArrowMid + horizontalNum * 0.7 * vectorSpecify - vectorLine;

            }
            else
            {
                // 垂直点----箭头向量
                if ((new XYZ(vectorPick.X, vectorPick.Y, 0)).AngleTo(new XYZ(vectorLine.X, vectorLine.Y, 0)) < Math.PI / 2)
                {
                    // In the remaining case the cursor is behind the start point. Every offset
                    // along the line is mirrored, so the tip lies half a shaft length behind
                    // m_lineOrigin and points away from m_lineEnd.
                    IsLeft = true;
                    ptArrowMid = m_lineOrigin + horizontalNum / 2.0 * vectorSpecify + verticalNum * vectorLine;
                    // 箭头头
                    ptEndOne = ptArrowMid - horizontalNum * vectorSpecify;

                    loc = ELocation.eUpArrow;
                }
                else
                {
                    IsLeft = true;
                    ptArrowMid = m_lineOrigin + horizontalNum / 2.0 * vectorSpecify - verticalNum * vectorLine;
                    // 箭头头
                    ptEndOne = ptArrowMid - horizontalNum * vectorSpecify;


                    loc = ELocation.eDownArrow;
                }


                //箭头尾
                ptMidTwo = ptArrowMid - horizontalNum * 0.7 * vectorSpecify + vectorLine;
                // The barbs are mirrored as well, measured from ptArrowMid back toward the tip.
                ptEndTwo = ptArrowMid - horizontalNum * 0.7 * vectorSpecify - vectorLine;

            }

            if (ptArrowMid != null && ptEndOne != null && ptEndTwo != null && ptMidTwo != null)
            {
                // DrawFullLine relies on this order: shaft start, tip, the barb on the +vectorLine
                // side, then the barb on the −vectorLine side.
                listReturn.Add(ptArrowMid);
                listReturn.Add(ptEndOne);
                listReturn.Add(ptMidTwo);
                listReturn.Add(ptEndTwo);
            }

            return listReturn;

        }
        /// <summary>
        /// 绘制线
        /// </summary>
        /// <param name="ptArrowMid"></param>
        /// <param name="ptEndOne"></param>
        /// <param name="ptMidTwo"></param>
        /// <param name="ptEndTwo"></param>
        /// <param name="paintEventArgs"></param>
        private void DrawFullLine(XYZ ptArrowMid, XYZ ptEndOne, XYZ ptMidTwo, XYZ ptEndTwo, PaintEventArgs paintEventArgs)
        {
            // 绘制
            XGraphics xGraphics = new XGraphics(paintEventArgs.Graphics, JigPen);
            // Every stage draws the shaft. The All stages add both barbs and the Half stages only
            // the barb picked by loc. The OnLine stages first subtract the shaft midpoint's offset
            // so the middle of the shaft lands on m_lineOrigin.
            if (m_stage == EStage.eAllArrowPtOffLine)
            {
                // 垂点
                MoveVec = (ptArrowMid + ptEndOne) / 2 - m_lineOrigin;
                // 垂线
                XLine2D line1 = new XLine2D(Revit2Client(ptArrowMid), Revit2Client(ptEndOne));
                line1.Draw(xGraphics);
                // 箭头
                // 线1  
                XLine2D line2 = new XLine2D(Revit2Client(ptMidTwo), Revit2Client(ptEndOne));
                line2.Draw(xGraphics);
                // 线2
                XLine2D line3 = new XLine2D(Revit2Client(ptEndTwo), Revit2Client(ptEndOne));
                line3.Draw(xGraphics);
            }
            else if (m_stage == EStage.eAllArrowPtOnLine)
            {
                // With the example above, (0,1,0) is subtracted, so the shaft runs from (-3,0,0)
                // to (3,0,0) along the line itself.
                XYZ xyzMove = ((ptArrowMid + ptEndOne) / 2 - m_lineOrigin);
                //垂线1 
                XLine2D lineOne = new XLine2D(Revit2Client(ptArrowMid - xyzMove), Revit2Client(ptEndOne - xyzMove));
                lineOne.Draw(xGraphics);
                // 箭头
                // 线1  
                XLine2D lintTwo = new XLine2D(Revit2Client(ptMidTwo - xyzMove), Revit2Client(ptEndOne - xyzMove));
                lintTwo.Draw(xGraphics);
                // 线2
                XLine2D lineThree = new XLine2D(Revit2Client(ptEndTwo - xyzMove), Revit2Client(ptEndOne - xyzMove));
                lineThree.Draw(xGraphics);
            }
            else if (m_stage == EStage.eHalfArrowPtOffLine)
            {
                // 垂点

                MoveVec = (ptArrowMid + ptEndOne) / 2 - m_lineOrigin;
                // 垂线
                XLine2D line1 = new XLine2D(Revit2Client(ptArrowMid), Revit2Client(ptEndOne));
                line1.Draw(xGraphics);
                // 箭头
                if (loc == ELocation.eUpArrow)
                {
                    // An up arrow keeps the barb on the +vectorLine side, the side it was offset
                    // to, while a down arrow keeps the barb on the −vectorLine side.
                    XLine2D lineupOne = new XLine2D(Revit2Client(ptMidTwo), Revit2Client(ptEndOne));
                    lineupOne.Draw(xGraphics);
                }
                else
                {
                    XLine2D lineupTwo = new XLine2D(Revit2Client(ptEndTwo), Revit2Client(ptEndOne));
                    lineupTwo.Draw(xGraphics);
                }

            }
            else if (m_stage == EStage.eHaltArrowPtOnLine)
            {
                XYZ xyzMove = (ptArrowMid + ptEndOne) / 2 - m_lineOrigin;
                // 垂线
                XLine2D linOne = new XLine2D(Revit2Client(ptArrowMid - xyzMove), Revit2Client(ptEndOne - xyzMove));
                linOne.Draw(xGraphics);
                // 箭头
                if (loc == ELocation.eUpArrow)
                {
                    XLine2D lintTwo = new XLine2D(Revit2Client(ptMidTwo - xyzMove), Revit2Client(ptEndOne - xyzMove));
                    lintTwo.Draw(xGraphics);
                }
                else
                {
                    XLine2D lintTwo = new XLine2D(Revit2Client(ptEndTwo - xyzMove), Revit2Client(ptEndOne - xyzMove));
                    lintTwo.Draw(xGraphics);
                }
            }
        }

        /// <summary>
        /// 线起点处垂线上的一点
        /// </summary>
        /// <returns></returns>
        private XYZ GetVerticalVecLine()
        {
            // The perpendicular is built by fixing the Y step at 10 and solving X so that its dot
            // product with the line is zero. For start (0,0,0) and end (4,2,0), dx is -4 and dy is
            // -2, which gives X = -(10·-2)/-4 = -5, and (-5,10)·(4,2) = 0.
            double zNum = m_lineOrigin.Z;
            // 点x之差
            double dxNum = m_lineOrigin.X - m_lineEnd.X;
            // 点y值查
            double dyNum = m_lineOrigin.Y - m_lineEnd.Y;
            // Horizontal and vertical lines are handled first; the vertical case must be, because
            // the general formula divides by dx. The added vectors have zero Z, so the result
            // keeps the start's height.
            if (Math.Abs(dyNum) < 0.0001)
            {
                return new XYZ(0, 10.0, 0) + m_lineOrigin;
            }
            if (Math.Abs(dxNum) < 0.0001)
            {
                return new XYZ(10.0, 0, 0) + m_lineOrigin;
            }
            // 任取一纵坐标偏移量
            double dyHorNum = 10.0;
            return new XYZ(-(dyHorNum * dyNum) / dxNum, dyHorNum, 0) + m_lineOrigin;
        }

        #endregion
    }
}
