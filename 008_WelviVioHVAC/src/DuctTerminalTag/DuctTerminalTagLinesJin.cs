/*
 * Builds the live preview and the final geometry of a duct-terminal text tag leader while the user
 * moves the cursor. On each paint the jig maps the cursor into model coordinates at the height of
 * StartPoint. It then asks the static utility for either a boxed or a plain leader, keeps the
 * lines in resultLines and the anchor in TagLocation, and draws them back in screen space. The
 * utility first picks a horizontal and a vertical direction from the quadrant the cursor lies in
 * relative to the start point, then lays out every segment from the cursor point. All sizes come
 * from the shared static font fields, scaled by the view scale divided by 100.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Drawing;
using TelviNex;
using WelviVio.Revit.RevitExtension;
using WelviVio.Revit;

namespace WelviVio.HVAC.DuctTerminalTag
{
    /// <summary>
    /// 风口文字标记的画线类
    /// </summary>
    public class DuctTerminalTagLinesJin : XUiJigBase
    {
        /// <summary>
        /// Filled through ref on every paint with the horizontal and vertical directions toward the
        /// cursor quadrant; after the jig ends it holds the values from the last drawn frame.
        /// </summary>
        public WelviVio.HVAC.LevelIndependentTag.DirectionVector directionVector;
        private XYZ startPoint;
        /// <summary>
        /// 获取或设置起点
        /// </summary>
        public XYZ StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        private View currentView;

        /// <summary>
        /// Set to the cursor point, lifted to the start point's Z, on each paint whose layout
        /// succeeds.
        /// </summary>
        public XYZ TagLocation;

        /// <summary>
        /// Lines of the last paint. It is cleared before each layout and only reassigned on
        /// success, so it stays empty when the layout throws.
        /// </summary>
        public List<Line> resultLines;

        /// <summary>
        /// Leader offset in millimetres, passed unchanged to the utility, which converts it to feet
        /// and multiplies it by view scale / 100.
        /// </summary>
        private double movingDistance;

        public DuctTerminalTagLinesJin(UIDocument uiDoc, double movingDistance,bool drawLineBox) : base(uiDoc)
        {
            directionVector = new WelviVio.HVAC.LevelIndependentTag.DirectionVector();
            resultLines = new List<Line>();
            currentView = uiDoc.Document.ActiveView;
            this.movingDistance = movingDistance;
            this.drawLineBox = drawLineBox;
        }
        /// <summary>
        /// Written by ref by DrawLineBox on each boxed paint; it is not touched when drawLineBox is
        /// false.
        /// </summary>
        public double verticalLineLength;
        bool drawLineBox = true;
        /// <summary>
        /// Selects the two-column box in DrawLineBox; only read when drawLineBox is true.
        /// </summary>
        public bool tagContentChecked;
        public override void Draw(System.Windows.Forms.PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
            // m_ptCur is the cursor point kept by the base jig; nothing is drawn until it holds a
            // value.
            if (!m_ptCur.IsEmpty && paintEventArgs != null)
            {
                try
                {
                    resultLines.Clear();

                    var clientPoint = base.Client2Revit(m_ptCur);

                    // Keeps the Z of StartPoint so every segment lies in the start point's plane.
                    // StartPoint must be set before the first paint, or the resulting exception is
                    // swallowed below.
                    var tempPoint = new XYZ(clientPoint.X, clientPoint.Y, StartPoint.Z);
                    resultLines = drawLineBox ? MarkDuctTerminalUtility.DrawLineBox(currentView, StartPoint, tempPoint, ref TagLocation,
                      ref directionVector, movingDistance, tagContentChecked, ref verticalLineLength) :
                        MarkDuctTerminalUtility.DrawNoLineBox(currentView, StartPoint, tempPoint, ref TagLocation,
                      ref directionVector, movingDistance);
                    // Each model-space segment is mapped back to client coordinates and drawn with
                    // the base jig's pen.
                    var graphics = new XGraphics(paintEventArgs.Graphics, this.JigPen);
                    foreach (var line in resultLines)
                    {
                        var xLine2d = new XLine2D(Revit2Client(line.GetHYEndPoint(0)),
                        Revit2Client(line.GetHYEndPoint(1)));
                        xLine2d.Draw(graphics);
                    }
                }
                catch (Exception ex)
                {
                    // A failure only skips drawing this frame; the jig keeps running.
                    ex.ToString();
                }

            }
        }
    }

    /// <summary>
    /// 风口文字标记线的工具类
    /// </summary>
    public class MarkDuctTerminalUtility
    {
        /// <summary>
        /// Static and shared by every caller: with fontWidth and tagBytes it sets the column width,
        /// and with leadDistance the row height.
        /// </summary>
        public static double fontHigtht =1;

        public static double fontWidth=1;

        public static double leadDistance = 0;

        public static int tagBytes = 10;

        /// <summary>
        /// 画一个带有边框的线
        /// </summary>
        /// <param name="view">当前视图</param>
        /// <param name="startPoint">起点</param>
        /// <param name="currentPoint">当前点</param>
        /// <param name="tagLocation">标记的点</param>
        /// <param name="directionVector">方向向量</param>
        /// <param name="movingDistance">带方框的标记到引线的距离（毫米）</param>
        /// <returns></returns>
        public static List<Line> DrawLineBox(
            View view,
            XYZ startPoint,
            XYZ currentPoint,
            ref XYZ tagLocation,
            ref WelviVio.HVAC.LevelIndependentTag.DirectionVector directionVector,
            double movingDistance, bool tagContentChecked, ref double verticalLineLength)
        {
            var result = new List<Line>();
            // Column width L: fontHigtht*fontWidth*160*tagBytes millimetres, converted to feet and
            // multiplied by view scale / 100. With the defaults 1, 1 and 10 that is 1600 mm at
            // scale 100, and 800 mm at scale 50.
            var rectangleHorizonLength = Assist.AssistFunc.mmToFeet(fontHigtht * fontWidth * 160 * tagBytes) *
                                        view.Scale / 100.0;
            // Row height h: fontHigtht*660 + 200*leadDistance millimetres, scaled the same way.
            // The defaults give 660 mm at scale 100. The value is also handed back to the jig by
            // ref.
            verticalLineLength = Assist.AssistFunc.mmToFeet(fontHigtht * 660 + 100 * leadDistance * 2) *
                                    view.Scale / 100.0;
            var movingDis = movingDistance;
            var startPt = new XYZ();

            try
            {
                // Sets directionVector before any corner below uses it, and returns the leader
                // start, offset from startPoint.
                startPt = ComputerDirectionVector(view, startPoint, currentPoint, ref directionVector, movingDis);
                var horizonPoint = currentPoint;
                var horizonFeetPoint = currentPoint + directionVector.HorizontalVector * rectangleHorizonLength;
                var horizonFeetEndPoint = horizonFeetPoint + directionVector.HorizontalVector * rectangleHorizonLength;
                // With cursor point c, column width L and row height h, the corners are: c+H·L and
                // c+H·2L along the bottom, c+V·h on the middle row, and c+V·2h on the top row.
                // verticalPtPoint is c+H·L+V·h.
                var verticalPoint = horizonPoint + directionVector.VerticalVector * verticalLineLength;
                var verticalEndPoint = verticalPoint + directionVector.HorizontalVector * rectangleHorizonLength * 2.0;
                var verticalStartPoint = verticalPoint + directionVector.VerticalVector * verticalLineLength;
                var verticalStarFeetPoint = verticalStartPoint + directionVector.HorizontalVector * rectangleHorizonLength;
                var verticalSFEPoint = verticalStarFeetPoint + directionVector.HorizontalVector * rectangleHorizonLength;
                var verticalPtPoint = horizonFeetPoint + directionVector.VerticalVector * verticalLineLength;

                // The tag anchors at the cursor point, where the leader ends.
                tagLocation = currentPoint;
                // Shared by both layouts: the leader from the offset start to the cursor, the left
                // edge spanning both rows, and a vertical line at one column width.
                result.Add(startPt.HYGetBound(currentPoint));
                result.Add(horizonPoint.HYGetBound(verticalStartPoint));
                result.Add(horizonFeetPoint.HYGetBound(verticalStarFeetPoint));

                // Checked gives a box two columns wide, split into four cells by the middle
                // vertical and a middle horizontal, 7 lines in all. Unchecked gives a box one
                // column wide in which the vertical at L is the right edge, two rows, 6 lines in
                // all.
                if (tagContentChecked)
                {
                    result.Add(horizonPoint.HYGetBound(horizonFeetEndPoint));
                    result.Add(verticalPoint.HYGetBound(verticalEndPoint));
                    result.Add(verticalStartPoint.HYGetBound(verticalSFEPoint));
                    result.Add(horizonFeetEndPoint.HYGetBound(verticalSFEPoint));
                }
                else
                {
                    result.Add(horizonPoint.HYGetBound(horizonFeetPoint));
                    result.Add(verticalPoint.HYGetBound(verticalPtPoint));
                    result.Add(verticalStartPoint.HYGetBound(verticalStarFeetPoint));
                }

            }
            catch (Exception ex)
            {
                ex.ToString();
                // Rethrown so the jig's own catch handles it.
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// 画一个没有边框的线
        /// </summary>
        /// <param name="view">当前视图</param>
        /// <param name="startPoint">起点</param>
        /// <param name="currentPoint">当前点</param>
        /// <param name="tagLocation">标记的点</param>
        /// <param name="directionVector">方向向量</param>
        /// <param name="movingDistance">带方框的标记到引线的距离（毫米）</param>
        /// <returns></returns>
        public static List<Line> DrawNoLineBox(
            View view,
            XYZ startPoint,
            XYZ currentPoint,
            ref XYZ tagLocation,
            ref WelviVio.HVAC.LevelIndependentTag.DirectionVector directionVector,
            double movingDistance)
        {
            var result = new List<Line>();
            var rectangleHorizonLength = Assist.AssistFunc.mmToFeet(fontHigtht * fontWidth * 160 * tagBytes) *
                                        view.Scale / 100.0;
            var movingDis = movingDistance;
            var startPt = new XYZ();

            try
            {
                // tagLocation and directionVector are written exactly as in DrawLineBox.
                startPt = ComputerDirectionVector(view, startPoint, currentPoint, ref directionVector, movingDis);
                var horizonPoint = currentPoint;
                var horizonFeetPoint = currentPoint + directionVector.HorizontalVector * rectangleHorizonLength;
                tagLocation = currentPoint;
                // Only the leader and a single underline one column wide starting at the cursor: 2
                // lines.
                result.Add(startPt.HYGetBound(currentPoint));
                result.Add(horizonPoint.HYGetBound(horizonFeetPoint));

            }
            catch (Exception ex)
            {
                ex.ToString();
                throw ex;
            }
            return result;
        }
        /// <summary>
        /// 计算标记的起点
        /// </summary>
        /// <param name="view">当前视图</param>
        /// <param name="startPoint">标记起点</param>
        /// <param name="currentPoint">当前点</param>
        /// <param name="directionVector">方向矩阵</param>
        /// <param name="movingDis">引线移动距离</param>
        /// <returns></returns>
        private static XYZ ComputerDirectionVector(View view, XYZ startPoint, XYZ currentPoint,
          ref WelviVio.HVAC.LevelIndependentTag.DirectionVector directionVector, double movingDis)
        {
            var result = new XYZ();
            // movingDis arrives in millimetres and is turned into feet at view scale / 100, like
            // the other sizes.
            movingDis = Assist.AssistFunc.mmToFeet(movingDis) * view.Scale / 100.0;
            // The four tests split on whether the cursor is left or right of, and below or above,
            // the start point in model X and Y. They do not overlap and together cover every pair
            // of finite coordinates; equal values count as right or above. Example: start (0,0)
            // and cursor (3,-2) reach the last branch, giving horizontal = RightDirection and
            // vertical = -UpDirection, and the leader starts movingDis below the start point.
            if (startPoint.X <= currentPoint.X && startPoint.Y <= currentPoint.Y)
            {
                directionVector.HorizontalVector = view.RightDirection;
                directionVector.VerticalVector = view.UpDirection;
                result = startPoint + movingDis * view.UpDirection;
            }

            if (startPoint.X > currentPoint.X && startPoint.Y <= currentPoint.Y)
            {
                directionVector.HorizontalVector = -view.RightDirection;
                directionVector.VerticalVector = view.UpDirection;
                result = startPoint + movingDis * view.UpDirection;
            }

            if (startPoint.X > currentPoint.X && startPoint.Y > currentPoint.Y)
            {
                directionVector.HorizontalVector = -view.RightDirection;
                directionVector.VerticalVector = -view.UpDirection;
                result = startPoint - movingDis * view.UpDirection;
            }

            if (startPoint.X <= currentPoint.X && startPoint.Y > currentPoint.Y)
            {
                directionVector.HorizontalVector = view.RightDirection;
                directionVector.VerticalVector = -view.UpDirection;
                result = startPoint - movingDis * view.UpDirection;
            }
            // Stays (0,0,0) only if no branch matched, as with NaN coordinates.
            return result;
        }

    }

}
