/*
 * Builds and combines axis-aligned boxes: 2D boxes in plan from line endpoints or from arcs,
 * merges of 2D and 3D boxes per axis, and scaling of a 3D box about its center. The curve-list
 * overload computes a box for each Line or Arc and folds them through the 2D merge. The 3D list
 * overload folds its boxes through the pairwise 3D merge. Only X and Y are read for the 2D boxes,
 * so Z is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZalreNor.Math;
using VelbeNex.XYZUtility;

namespace VelbeNex.BoundingBoxUtility
{
    public class BoundingBoxUtilityMethod
    {
        /// <summary>
        /// 计算二维包围盒-BoundingBoxUV
        /// </summary>
        /// <param name="ptStart">起点</param>
        /// <param name="ptEnd">终点</param>
        /// <returns></returns>
        public static BoundingBoxUV CalculateBoundingBox2D(XYZ ptStart, XYZ ptEnd)
        {
            // After the swaps xMax holds the smaller X and xMin the larger, and they are passed as
            // minimum and maximum. For example, start (3,1) and end (1,4) give min (1,1) and max
            // (3,4).
            double xMax = ptStart.X;
            double xMin = ptEnd.X;
            double yMax = ptStart.Y;
            double yMin = ptEnd.Y;

            if (xMax > xMin)
            {
                xMax = ptEnd.X;
                xMin = ptStart.X;
            }

            if (yMax > yMin)
            {
                yMax = ptEnd.Y;
                yMin = ptStart.Y;
            }

            // BoundingBoxUV takes min U, min V, max U, max V in that order.
            return new Autodesk.Revit.DB.BoundingBoxUV(xMax, yMax, xMin, yMin);
        }

        /// <summary>
        /// 计算二维包围盒-BoundingBoxUV
        /// </summary>
        /// <param name="ptStart">起点</param>
        /// <param name="ptEnd">终点</param>
        /// <param name="ptCenter">圆心</param>
        /// <param name="normal">法向量</param>
        /// <param name="radius">半径</param>
        /// <returns></returns>
        public static BoundingBoxUV CalculateBoundingBox2D(XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ normal, double radius)
        {
            // Same endpoint box as the two-point overload, with xMax and yMax holding the lower
            // bounds and xMin and yMin the upper ones.
            double xMax = ptStart.X;
            double xMin = ptEnd.X;
            double yMax = ptStart.Y;
            double yMin = ptEnd.Y;

            if (xMax > xMin)
            {
                xMax = ptEnd.X;
                xMin = ptStart.X;
            }

            if (yMax > yMin)
            {
                yMax = ptEnd.Y;
                yMin = ptStart.Y;
            }

            // The arc can extend past its endpoints only toward the circle's four points at center
            // ± radius along X and Y. Each such point that Is_Point_OnSegment accepts (tolerance
            // 1e-9) pushes the matching bound out. For a half circle of radius 1 about the origin
            // from (1,0) to (-1,0), the endpoint Y range is 0 to 0; if (0,1) is accepted, the
            // upper Y becomes 1.
            XYZ tempRightPoint = ptCenter + XYZ.BasisX * radius;
            if (XYZUtilityMethod.Is_Point_OnSegment(ptStart, ptEnd, ptCenter, normal, tempRightPoint, 0.000000001))
            {
                xMin = ptCenter.X + radius;
            }

            XYZ tempLeftPoint = ptCenter - XYZ.BasisX * radius;
            if (XYZUtilityMethod.Is_Point_OnSegment(ptStart, ptEnd, ptCenter, normal, tempLeftPoint, 0.000000001))
            {
                xMax = ptCenter.X - radius;
            }

            XYZ tempUpPoint = ptCenter + XYZ.BasisY * radius;
            if (XYZUtilityMethod.Is_Point_OnSegment(ptStart, ptEnd, ptCenter, normal, tempUpPoint, 0.000000001))
            {
                yMin = ptCenter.Y + radius;
            }

            XYZ tempDownPoint = ptCenter - XYZ.BasisY * radius;

            if (XYZUtilityMethod.Is_Point_OnSegment(ptStart, ptEnd, ptCenter, normal, tempDownPoint, 0.000000001))
            {
                yMax = ptCenter.Y - radius;
            }

            return new Autodesk.Revit.DB.BoundingBoxUV(xMax, yMax, xMin, yMin);
        }

        /// <summary>
        /// 合并两个二维BoundingBox
        /// </summary>
        /// <param name="box1">box1</param>
        /// <param name="box2">box2</param>
        /// <returns></returns>
        public static BoundingBoxUV BoundingBoxesMerge(BoundingBoxUV box1, BoundingBoxUV box2)
        {
            // Each axis takes the smaller of the two minima and the larger of the two maxima, and
            // neither input box is modified.
            BoundingBoxUV result = new BoundingBoxUV();
            double xMin = box1.Min.U;
            double yMin = box1.Min.V; ;
            double xMax = box1.Max.U;
            double yMax = box1.Max.V;
            UV box2Min = box2.Min;
            UV box2Max = box2.Max;
            if (box2Min.U < xMin)
                xMin = box2Min.U;
            if (box2Min.V < yMin)
                yMin = box2Min.V;
            result.Min = new UV(xMin, yMin);
            if (box2Max.U > xMax)
                xMax = box2Max.U;
            if (box2Max.V > yMax)
                yMax = box2Max.V;
            result.Max = new UV(xMax, yMax);
            return result;
        }

        /// <summary>
        /// 合并两个三维包围盒
        /// </summary>
        /// <param name="box1"></param>
        /// <param name="box2"></param>
        /// <returns></returns>
        public static BoundingBoxXYZ BoundingBoxesMerge(BoundingBoxXYZ box1, BoundingBoxXYZ box2)
        {

            // Min and Max are compared as stored, without applying either box's Transform.
            BoundingBoxXYZ result = new BoundingBoxXYZ();
            double xMin = box1.Min.X;
            double yMin = box1.Min.Y;
            double zMin = box1.Min.Z;
            double xMax = box1.Max.X;
            double yMax = box1.Max.Y;
            double zMax = box1.Max.Z;
            XYZ box2Min = box2.Min;
            XYZ box2Max = box2.Max;
            if (box2Min.X < xMin)
                xMin = box2Min.X;
            if (box2Min.Y < yMin)
                yMin = box2Min.Y;
            if (box2Min.Z < zMin)
                zMin = box2Min.Z;
            result.Min = new XYZ(xMin, yMin, zMin);

            if (box2Max.X > xMax)
                xMax = box2Max.X;
            if (box2Max.Y > yMax)
                yMax = box2Max.Y;
            if (box2Max.Z > zMax)
                zMax = box2Max.Z;
            result.Max = new XYZ(xMax, yMax, zMax);
            return result;
        }

        /// <summary>
        /// 合并多个三维包围盒
        /// </summary>
        /// <param name="inputListBoundingBox"></param>
        /// <returns></returns>
        public static BoundingBoxXYZ BoundingBoxesMerge(List<BoundingBoxXYZ> inputListBoundingBox)
        {
            // A null or empty list yields null. A one-item list returns that same box object,
            // while longer lists return a new box built by the fold.
            if (inputListBoundingBox == null || inputListBoundingBox.Count < 1)
                return null;

           var result = inputListBoundingBox[0];
            
            for (int i = 1; i < inputListBoundingBox.Count; i++)
            {
                result = BoundingBoxesMerge(result, inputListBoundingBox[i]);
            }
            return result;
        }

        /// <summary>
        /// 包围盒缩放函数
        /// </summary>
        /// <param name="inputBoundingBox">包围盒输入</param>
        /// <param name="inputScal">比例输入</param>
        /// <returns></returns>
        public static BoundingBoxXYZ BoundingBox_Scale(BoundingBoxXYZ inputBoundingBox, double inputScal)
        {

            // A null box, or a scale that Lessthan_Or_Equal reports as at or below 0, returns
            // null.
            if (inputBoundingBox == null || inputScal.Lessthan_Or_Equal(0))
                return null;

            XYZ minPoint = inputBoundingBox.Min;
            XYZ maxPoint = inputBoundingBox.Max;
            // Each corner moves along its direction from the center to scale times its distance.
            // For example, min (0,0,0), max (2,2,2) and scale 2 give center (1,1,1), new min
            // (-1,-1,-1) and new max (3,3,3).
            XYZ origin = (minPoint + maxPoint) / 2;
            XYZ newMaxPoint = origin + (maxPoint - origin).Normalize() * (maxPoint.DistanceTo(origin) * inputScal);
            XYZ newMinPoint = origin + (minPoint - origin).Normalize() * (minPoint.DistanceTo(origin) * inputScal);

            return new BoundingBoxXYZ() { Max = newMaxPoint, Min = newMinPoint };
        }

        /// <summary>
        /// 计算线的包围盒
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static BoundingBoxUV CalculateBoundingBox2D(Line line)
        {
            XYZ endPoint1 = line.GetEndPoint(0);
            XYZ endPoint2 = line.GetEndPoint(1);
            return CalculateBoundingBox2D(endPoint1, endPoint2);
        }

        /// <summary>
        /// 计算弧的包围盒
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static BoundingBoxUV CalculateBoundingBox2D(Arc arc)
        {
            XYZ centerPoint = arc.Center;
            XYZ normal = arc.Normal;
            double radius = arc.Radius;
            // An unbound arc is a full circle, so its box is the square spanning center ± radius.
            if (!arc.IsBound)
            {
                return new BoundingBoxUV(centerPoint.X - radius, centerPoint.Y - radius, centerPoint.X + radius, centerPoint.Y + radius);
            }
            XYZ endPoint1 = arc.GetEndPoint(0);
            XYZ endPoint2 = arc.GetEndPoint(1);
            return CalculateBoundingBox2D(endPoint1, endPoint2, centerPoint, normal, radius);
        }

        /// <summary>
        /// 计算线、弧组合的包围盒
        /// </summary>
        /// <param name="input">线、弧组合</param>
        /// <returns></returns>
        public static BoundingBoxUV CalculateBonundingBox2D(List<Curve> input)
        {
            // Stays null until the first Line or Arc, which seeds the result; other curve types
            // are skipped, so a list with neither yields null.
            BoundingBoxUV result = null;
            foreach (var item in input)
            {
                if (item is Line || item is Arc)
                {
                    if (result == null)
                    {
                        result = (item) is Line ? CalculateBoundingBox2D((item as Line)) : CalculateBoundingBox2D((item as Arc)); ;
                        continue;
                    }
                    var tempBoundingBox = (item) is Line ? CalculateBoundingBox2D((item as Line)) : CalculateBoundingBox2D((item as Arc)); ;
                    result = BoundingBoxesMerge(result, tempBoundingBox);
                }
            }
            return result;
        }

    }
}
