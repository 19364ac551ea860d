/*
 * Finds the smallest-area rectangle that encloses a convex polygon given as ordered XYZ vertices,
 * working in the XY plane with Z as the turning axis. Both public methods run CalculatPoliConvex.
 * It tries each hull edge as one rectangle side and fills a BoundingBoxState with the centre, axes
 * and half-extents of the best box. Each public method then turns that state into its outputs:
 * four corners via GetVertexDatas, or an angle plus one corner. All tolerance comparisons go
 * through the wrappers at the end, which forward to a shared math utility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NorvaDor.CalculationAnalysis
{
    public class MinAreaBoundingBoxCalculator
    {
        /// <summary>
        /// 求最小外接矩形
        /// </summary>
        /// <param name="vertexes">凸包顶点集合</param>
        /// <param name="boxVertexes">输出，最小外接矩形的顶点集合</param>
        /// <param name="length">输出，矩形长度</param>
        /// <param name="width">输出，矩形宽度</param>
        public static bool MinAreaRect(List<XYZ> vertexes, ref List<XYZ> boxVertexes, ref double length, ref double width)
        {
            //求最小外接矩形的长度和宽度，以及矩形中心、矩形方向
            BoundingBoxState boxPara = new BoundingBoxState();
            // Fails when the smallest area found is not greater than zero, as for a box with no
            // area; the ref outputs are then left as the caller passed them.
            if (LessThanOrEqual(CalculatPoliConvex(vertexes, ref boxPara), 0.0d))
                return false;
            // Length is the extent along the hull edge the box was built on, and width the extent
            // across it, so length can be the shorter side. For the 2×1 rectangle traced in
            // CalculatPoliConvex, this gives length 1 and width 2.
            length = boxPara.HalfLength * 2;
            width = boxPara.HalfWidth * 2;
            //输出的点的集合存储顺序为左下角点 逆时针 右下角点 右上角点，左上角点，顺逆时针在此不做区分                
            boxVertexes = GetVertexDatas(boxPara);
            return true;
        }

        /// <summary>
        /// 求最小外接矩形的旋转信息
        /// </summary>
        /// <param name="vertexes">凸包顶点集合</param>
        /// <param name="angle">输出，矩形长边方向与X轴的夹角</param>
        /// <param name="ptLeftBottom">输出，矩形左下角点</param>
        public static bool MinAreaRectRotationInfo(List<XYZ> vertexes, ref double angle, ref XYZ ptLeftBottom)
        {
            //求最小外接矩形的长度和宽度，以及矩形中心、矩形方向
            BoundingBoxState boxPara = new BoundingBoxState();
            if (LessThanOrEqual(CalculatPoliConvex(vertexes, ref boxPara), 0.0d))
                return false;
            // Measured counterclockwise about +Z, from world X to the box's XAxis, which is the
            // winning hull-edge direction. Revit's AngleOnPlaneTo gives a value in [0, 2π), so
            // XAxis (0,−1) yields 3π/2.
            angle = XYZ.BasisX.AngleOnPlaneTo(boxPara.XAxis, XYZ.BasisZ);
            // Same corner as the first point from GetVertexDatas: the centre minus both
            // half-extents along the box's own axes. In the 2×1 example this is (1,0.5) − (0,−0.5)
            // − (1,0) = (0,1).
            ptLeftBottom = boxPara.Origin - (boxPara.XAxis * (boxPara.HalfLength) + boxPara.YAxis * (boxPara.HalfWidth));
            return true;
        }

        /// <summary>
        /// The vertices are expected to be ordered convex-hull vertices. Each edge, from the last
        /// vertex back to the first and then each consecutive pair, is tried as one side of the
        /// rectangle, and the smallest area is kept. Duplicate consecutive points give no edge and
        /// are skipped.
        /// </summary>
        private static double CalculatPoliConvex(List<XYZ> listSortedVertexes, ref BoundingBoxState boxPara)
        {
            //记录当前包含凸包最小面积矩形面积，以及其长和宽
            double minDataArea = s_BigestValue;
            // These two only serve the tie-break below, holding the two extents of the current
            // best box.
            double width = 0.0d;
            double length = 0.0d;

            // rightPointNum trails leftPointNum and starts at the last vertex, so the first edge
            // closes the polygon. Each pass uses the edge from vertex rightPointNum to vertex
            // leftPointNum, with rightPointNum as the anchor.
            int leftPointNum = 0;
            int rightPointNum = listSortedVertexes.Count - 1;

            //遍历
            while (leftPointNum < listSortedVertexes.Count)
            {
                //按照一定规则 循环遍历包容该凸包的矩形
                //定义长边方向矢量 以第一个矩形条件为例，即两点相连方向为长边矢量方向，第二个矩形条件为长边与首位两点相连相当

                double forReturnAngle = 90 * Math.PI / 180;
                XYZ directionVector = new XYZ(0, 0, 0);

                if ((listSortedVertexes[leftPointNum] - listSortedVertexes[rightPointNum]).IsZeroLength()) { rightPointNum = leftPointNum; leftPointNum = leftPointNum + 1; continue; }
                XYZ LengthDirect = (listSortedVertexes[leftPointNum] - listSortedVertexes[rightPointNum]).Normalize();
                // The width axis is the edge direction turned by forReturnAngle (90°) about Z
                // through the origin, so (0,−1) becomes (1,0) and both axes lie in the XY plane.
                directionVector = CreateRotationAtPoint(XYZ.BasisZ, forReturnAngle, new XYZ(0, 0, 0)).OfPoint(LengthDirect);

                // Starting the extents at zero is sound because the anchor vertex projects to
                // zero, so every minimum is at most 0 and every maximum at least 0.
                double MinLength = 0.0d;
                double MaxLength = 0.0d;
                double MinWith = 0.0d;
                double MaxWith = 0.0d;
                //遍历当前组，记住四角最大最下值
                for (int i = 0; i < listSortedVertexes.Count; i++)
                {
                    //目标点与能够出现的左右边界点打开边界做差得到长和宽，用长和宽的内积得到该点能产生的矩形面积
                    XYZ pTemp = listSortedVertexes[i] - listSortedVertexes[rightPointNum];
                    //求出最小长度和宽度，以及最大长度和宽度
                    double pTempdotLen = pTemp.DotProduct(LengthDirect);
                    // Each vertex is projected onto both axes relative to the anchor, and the
                    // spread of projections on an axis is the box side along it.
                    if (LessThan(pTempdotLen, MinLength))
                    {
                        MinLength = pTempdotLen;
                    }
                    if (GreaterThan(pTempdotLen, MaxLength))
                    {
                        MaxLength = pTempdotLen;
                    }

                    pTempdotLen = pTemp.DotProduct(directionVector);
                    if (LessThan(pTempdotLen, MinWith))
                    {
                        MinWith = pTempdotLen;
                    }
                    if (GreaterThan(pTempdotLen, MaxWith))
                    {
                        MaxWith = pTempdotLen;
                    }
                }

                //通过比较得到当前最小的矩形面积，并得到长和宽
                //找到当前最小矩形的形心
                double areaTemp = (MaxLength - MinLength) * (MaxWith - MinWith);//得到面积
                // Areas within 0.0001 count as a tie, won by the box whose two sides differ least,
                // that is the squarer one. So among equal areas the earliest edge stays unless a
                // later one is squarer.
                if (IsEqual(areaTemp, minDataArea, s_SmallEnoughValue))
                {
                    double minCondition = Math.Abs(width - length);
                    double curCondition = Math.Abs((MaxLength - MinLength) - (MaxWith - MinWith));
                    if (LessThan(curCondition, minCondition))
                    {
                        width = MaxLength - MinLength;
                        length = MaxWith - MinWith;
                        minDataArea = areaTemp;
                        // Centre is the anchor moved to the middle of both projection ranges. For
                        // the rectangle (0,0),(2,0),(2,1),(0,1), the first edge has anchor (0,1),
                        // a length range of 0..1 on (0,−1) and a width range of 0..2 on (1,0),
                        // giving (0,1) + ((0,−1)·1 + (1,0)·2)·0.5 = (1,0.5).
                        boxPara.Origin = listSortedVertexes[rightPointNum] + (LengthDirect * (MaxLength + MinLength) + directionVector * (MaxWith + MinWith)) * 0.5;
                        boxPara.XAxis = LengthDirect;
                        boxPara.YAxis = directionVector;
                        boxPara.HalfLength = (MaxLength - MinLength) * 0.5;
                        boxPara.HalfWidth = (MaxWith - MinWith) * 0.5;
                    }
                }
                else if (LessThan(areaTemp, minDataArea))
                {
                    width = MaxLength - MinLength;
                    length = MaxWith - MinWith;
                    minDataArea = areaTemp;
                    boxPara.Origin = listSortedVertexes[rightPointNum] + (LengthDirect * (MaxLength + MinLength) + directionVector * (MaxWith + MinWith)) * 0.5;
                    boxPara.XAxis = LengthDirect;
                    boxPara.YAxis = directionVector;
                    boxPara.HalfLength = (MaxLength - MinLength) * 0.5;
                    boxPara.HalfWidth = (MaxWith - MinWith) * 0.5;
                }
                //顺序往后
                rightPointNum = leftPointNum;
                leftPointNum = leftPointNum + 1;
            }
            // The callers treat a returned area that is not above zero as failure.
            return minDataArea;
        }

        /// <summary>
        /// 得到当前点集组成的最小外接矩形顶点和其良好的顺序
        /// </summary>
        /// <param name="boxParaOne"></param>
        private static List<XYZ> GetVertexDatas(BoundingBoxState boxParaOne)
        {
            // Corners go centre −X−Y, +X−Y, +X+Y, −X+Y in the box's own frame, so each entry
            // shares a side with the next. For the 2×1 example they are (0,1), (0,0), (2,0) and
            // (2,1).
            return new List<XYZ>() { boxParaOne.Origin -
                                            (boxParaOne.XAxis * boxParaOne.HalfLength + boxParaOne.YAxis * boxParaOne.HalfWidth),
                                    boxParaOne.Origin +
                                            (boxParaOne.XAxis * boxParaOne.HalfLength - boxParaOne.YAxis * boxParaOne.HalfWidth),
                                    boxParaOne.Origin +
                                            (boxParaOne.XAxis * boxParaOne.HalfLength + boxParaOne.YAxis * boxParaOne.HalfWidth),
                                    boxParaOne.Origin +
                                            (boxParaOne.YAxis * boxParaOne.HalfWidth - boxParaOne.XAxis * boxParaOne.HalfLength) };
        }

        #region 个人工具（数字判断和空间计算）

        //储存矩形的半长半宽及用于参考的中心和方向
        private struct BoundingBoxState
        {
            /// <summary>
            /// XAxis is the hull-edge direction and YAxis its perpendicular; HalfLength and
            /// HalfWidth are measured along them, and Origin is the box centre.
            /// </summary>
            public XYZ XAxis;
            public XYZ YAxis;
            public XYZ Origin;
            public double HalfLength;
            public double HalfWidth;
            public BoundingBoxState(XYZ xAxis, XYZ yAxis, XYZ origin, double halfLength, double halfWidth)
            {
                this.XAxis = xAxis;
                this.YAxis = yAxis;
                this.Origin = origin;
                this.HalfLength = halfLength;
                this.HalfWidth = halfWidth;
            }
        }
        //单精度浮点数的最小正规值
        static double s_SmallestNoZeroValue = 1.1754943508222875e-38;
        //单精度浮点数的最大值，作为最小面积的初始值
        static double s_BigestValue = 3.4028234663852886e+38;
        //判断面积相等的容差
        static double s_SmallEnoughValue = 0.0001;

        /// <summary>
        /// These wrappers forward to the shared math utility. LessThanOrEqual is only the negation
        /// of GreaterThan, so it inherits whatever tolerance GreaterThan applies.
        /// </summary>
        private static bool LessThan(double a, double b)
        {
            return ZalreNor.Math.MathUtility.LessThan(a ,b);
        }
        private static bool GreaterThan(double a, double b)
        {
            return ZalreNor.Math.MathUtility.GreaterThan(a, b);
        }
        private static bool IsEqual(double a, double b, double c)
        {
            return ZalreNor.Math.MathUtility.IsEqual(a,  b, c);
        }
        private static bool LessThanOrEqual(double a, double b)
        {
            return !(GreaterThan(a,b));

        }

        /// <summary>
        /// CalculatPoliConvex uses this only to turn the edge direction by 90° about Z.
        /// </summary>
        private static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
          return Assist.RevitVersionFuncs.CreateRotationAtPoint(axis , angle , origin);
        }


        #endregion
    }
}
