/*
 * Curve helpers for Revit geometry. Several methods pass straight through to VelbeNex routines,
 * while the rest decide whether a curve lies along a wall and extract the shared pieces of curves.
 * IsCurveCrossWall reads a wall's location curve, moves it by a link transform when one is given,
 * and hands it with the wall-type width to IsCurvCrossCurve. That test and the area-boundary scan
 * both rely on GetTwoCurvesCrossSeg. It returns the common portion of two lines or two arcs, or
 * null when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.Revit;


namespace NorvaDor.CurveUtility
{
    public static class CurveUtility
    {
        //拆分一条曲线，如果不足设定的长度就不拆分
        public static List<Curve> SplitOneCurve(Curve inputCurve, double useLength)
        {
            return VelbeNex.CurveUtility.CurveUtilityMethod.SplitOneCurve(inputCurve, useLength);
        }

        /// <summary>
        /// 根据传入的值 在Z轴方向有位移
        /// 例如修改曲线三维厚度
        /// </summary>
        /// <param name="inputCurve"></param>
        /// <param name="moveZValue"></param>
        /// <param name="ifAbsolute"></param>
        public static Curve TransformCurveAtZAixs(Curve inputCurve, double moveZValue, bool ifAbsolute = true)
        {
            return VelbeNex.CurveUtility.CurveUtilityMethod.TransformCurveAtZAixs(inputCurve, moveZValue, ifAbsolute);
        }

        //检测一根线是否穿过模型墙线
        public static bool IsCurveCrossWall(Curve curve, Element ele, RevitLinkInstance inputLinkInstance, Transform inputTransForm)
        {
            LocationCurve locationCurveLine = null;
            Curve curveCurWall = null;
            Wall wall = ele as Wall;
            // Elements that are not walls never count as crossing.
            if (wall == null)
            {
                return false;
            }
            locationCurveLine = wall.Location as LocationCurve;
            // The transform is applied only when a link instance is also passed; with no link, the
            // wall curve is used as stored.
            if (inputLinkInstance == null)
            {
                curveCurWall = locationCurveLine.Curve;
            }
            else
            {
                curveCurWall = locationCurveLine.Curve;
                if (inputTransForm != null)
                {
                    curveCurWall = curveCurWall.CreateTransformed(inputTransForm);
                }
            }
            // The wall type's full width becomes the band width, and IsCurvCrossCurve puts half of
            // it on each side of the wall curve.
            double wallWid = wall.WallType.Width;
            return IsCurvCrossCurve(curve, curveCurWall, wallWid);
        }
        

        //两条线是否相交
        public static bool IsCurvCrossCurve(Curve curve, Curve curveCurWall, double offestValue)
        {
            Line curveAsLine = curve as Line;
            Line curveCurWallAsLine = curveCurWall as Line;
            // A line paired with a non-line, or a non-line paired with a line, is rejected before
            // any geometry is tested.
            if (curveAsLine != null && curveCurWallAsLine == null)
            {
                return false;
            }
            if (curveAsLine == null && curveCurWallAsLine != null)
            {
                return false;
            }
            //判断线是否平行
            if (Assist.CurveAssistFunc.IsParallel(curve, curveCurWall) == false)
            {
                // Only curve pairs that IsParallel accepts can count as crossing; other pairs
                // return false without an intersection test.
                return false;
            }
            //判断两线段是否相交
            if (GetTwoCurvesCrossSeg(curveCurWall, curve) != null)
            {
                // A shared overlapping segment is enough on its own.
                return true;
            }

            XYZ curveMidPoint = null;
            // The midpoint is a third test point for a curve whose two ends both lie outside the
            // band, such as one that overhangs both ends of the wall.
            if (curveAsLine != null)
            {
                curveMidPoint = Geometry.CalculatMidPoint(curveAsLine);

                XYZ curveCurWallMidPoint = Geometry.CalculatMidPoint(curveCurWallAsLine);
            }
            else
            {
                curveMidPoint = Geometry.CalculatMidPoint(curve as Arc);
                XYZ curveCurWallMidPoint = Geometry.CalculatMidPoint(curveCurWall as Arc);
            }
            // The band is the wall curve offset by half the width on each side, closed by a line
            // joining the two offset starts and another joining the two offset ends. A width of
            // 0.8 gives offsets of ±0.4.
            double moveDis = offestValue / 2;
            Curve offestPos = CreateOffsetCurve(curveCurWall, moveDis);
            Curve offestNeg = CreateOffsetCurve(curveCurWall, -moveDis);
            Line lineDivideOne = Line.CreateBound(offestPos.GetHYEndPoint(0), offestNeg.GetHYEndPoint(0));
            Line lineDivideTwo = Line.CreateBound(offestPos.GetHYEndPoint(1), offestNeg.GetHYEndPoint(1));
            List<Curve> tolCurve = new List<Curve>();
            tolCurve.Add(offestPos);
            tolCurve.Add(offestNeg);
            tolCurve.Add(lineDivideOne);
            tolCurve.Add(lineDivideTwo);
            XYZ pt1 = curve.GetHYEndPoint(0);
            XYZ pt2 = curve.GetHYEndPoint(1);
            // Either end inside the band is a hit; the midpoint is tested only when both ends fall
            // outside.
            bool bOne = IsPointInArea(tolCurve, pt1);
            bool bTwo = IsPointInArea(tolCurve, pt2);
            if (bOne || bTwo)
            {
                return true;
            }
            return IsPointInArea(tolCurve, curveMidPoint);
        }

        //创建一条偏移曲线
        public static Curve CreateOffsetCurve(Curve curve, double dOffsetDist)
        {
            return VelbeNex.CurveUtility.CurveUtilityMethod.CreateOffsetCurve(curve, dOffsetDist);
        }

        //判断点是否在封闭面内
        public static bool IsPointInArea(List<Curve> area, XYZ pt)
        {
            return VelbeNex.XYZUtility.XYZUtilityMethod.IsPointInArea(area, pt);
        }


        //从房间获取交叉的线（指两两线段相交情况）
        public static List<Curve> GetCrossSideSegFromAreas(List<Area> lstArea)
        {  
            // Boundary curves from every loop of every area are pooled into one list using default
            // boundary options, so segments from different areas are compared with each other too.
            List<Curve> totalSegs = new List<Curve>();
            totalSegs.Clear();
            foreach (Area area in lstArea)
            {
                IList<IList<BoundarySegment>> bdSegsList = area.GetBoundarySegments(new SpatialElementBoundaryOptions());
                foreach (IList<BoundarySegment> segList in bdSegsList)
                {
                    foreach (Autodesk.Revit.DB.BoundarySegment seg in segList)
                    {
                        totalSegs.Add(seg.GetCurve());
                    }
                }
            }
            return GetCrossSideSegFromCurves(totalSegs);
        }

        //判断给定数量的线段之间是否是两两相交情况（如果碰巧交在公共端点，那么也认为是相交情况）
        public static List<Curve> GetCrossSideSegFromCurves(List<Curve> lstTolCurves)
        {
            List<Curve> curCurveRes = new List<Curve>();
            // Every unordered pair is checked once, so n curves give n(n−1)/2 checks; 4 curves
            // give 6. Each non-null shared segment is added in pair order.
            for (int i = 0; i < lstTolCurves.Count - 1; i++)
            {
                Curve curveFir = lstTolCurves[i];
                for (int j = i + 1; j < lstTolCurves.Count; j++)
                {
                    Curve curveSec = lstTolCurves[j];
                    Curve curveRes = GetTwoCurvesCrossSeg(curveFir, curveSec);
                    if (curveRes == null)
                    {
                        continue;
                    }
                    curCurveRes.Add(curveRes);
                }
            }
            return curCurveRes;
        }

        public static Curve GetTwoCurvesCrossSeg(Curve curveOne, Curve curveTwo)
        {
            XYZ ptFirst = curveOne.GetHYEndPoint(0);
            XYZ ptSecond = curveOne.GetHYEndPoint(1);
            XYZ ptThird = curveTwo.GetHYEndPoint(0);
            XYZ ptFour = curveTwo.GetHYEndPoint(1);
            double tol = 0.001;
            // A curve whose ends are closer than 0.001 is treated as sharing nothing.
            if (ptFirst.DistanceTo(ptSecond) < tol || ptThird.DistanceTo(ptFour) < tol)
            {
                return null;
            }
            // Only an Overlap result from Revit's Curve.Intersect goes on; any other result
            // returns null.
            if (curveOne.Intersect(curveTwo) != SetComparisonResult.Overlap)
            {
                return null;
            }

            List<XYZ> totalPts = new List<XYZ>();
            List<XYZ> subPts = new List<XYZ>();
            totalPts.Add(ptFirst);
            totalPts.Add(ptSecond);
            subPts.Add(ptThird);
            subPts.Add(ptFour);

            // Counts endpoint matches within 0.001 across the two curves: 2 means both ends
            // coincide and 1 means one shared end.
            int countCross = 0;
            for (int i = 0; i < totalPts.Count; i++)
            {
                XYZ ptTp = totalPts[i];
                for (int j = 0; j < subPts.Count; j++)
                {
                    XYZ ptTmp = subPts[j];
                    if (ptTp.IsAlmostEqualTo(ptTmp, 0.001))
                    {
                        countCross++;
                    }
                }
            }
            // With both ends shared, a copy of curveOne stands for the common segment.
            if (countCross == 2)
            {
                return curveOne.Clone();
            }
            else if (countCross == 1)
            {
                // With one shared end, the shorter curve is returned; equal lengths fall through
                // to the general computation below.
                if (curveOne.Length < curveTwo.Length)
                {
                    return curveOne.Clone();
                }
                else if (curveOne.Length > curveTwo.Length)
                {
                    return curveTwo.Clone();
                }
            }
            Curve curveRes = null;
            // Line case: all four end points become signed distances from ptFirst along curveOne,
            // positive in curveOne's direction and negative otherwise. After sorting, the middle
            // two values bound the overlap. For curveOne (0,0)-(4,0) and curveTwo (2,0)-(6,0), the
            // distances 0, 4, 2, 6 sort to 0, 2, 4, 6 and give the line (2,0)-(4,0).
            if (curveOne as Line != null)
            {
                totalPts.Add(subPts[0]);
                totalPts.Add(subPts[1]);

                XYZ direction = (ptSecond - ptFirst).Normalize();

                XYZ ptStart = totalPts[0];
                List<double> lenList = new List<double>();
                lenList.Add(0);

                for (int i = 1; i < totalPts.Count; i++)
                {
                    XYZ tmp = totalPts[i] - ptStart;
                    double dis = tmp.GetLength();
                    XYZ curDir = tmp.Normalize();
                    if (curDir.IsAlmostEqualTo(direction) == false)
                    {
                        dis = -dis;
                    }

                    lenList.Add(dis);
                }

                lenList.Sort();
                XYZ ptTpStart = ptStart + direction * lenList[1];
                XYZ ptTpEnd = ptStart + direction * lenList[2];
                // If Line.CreateBound throws, for example because the two points are too close,
                // the result is null.
                try
                {
                    curveRes = Line.CreateBound(ptTpStart, ptTpEnd);
                }
                catch (Exception)
                {
                    curveRes = null;
                }
            }
            else
            {
                Arc curARc = curveOne as Arc;
                Arc subARc = curveTwo as Arc;
                // Arc case: a curveOne that is not an arc gives null.
                if (curARc == null)
                {
                    return curARc;
                }

                XYZ curCenter = curARc.Center;
                double curRadius = curARc.Radius;

                XYZ normal1 = curARc.Normal;
                XYZ normal2 = subARc.Normal;
                // When the normals differ, curveTwo's ends are swapped so both arcs are read in
                // the same turning sense before matching.
                if (normal1.IsAlmostEqualTo(normal2) == false)
                {
                    XYZ tpPt = ptFour;
                    ptFour = ptThird;
                    ptThird = tpPt;
                }

                XYZ ptDirEnd = null;
                XYZ ptDirstart = null;
                // The overlap's end is curveTwo's end if it lies on curveOne, otherwise curveOne's
                // end if it lies on curveTwo; the start is chosen the same way from the other two
                // ends. If either is missing, the result is null.
                double dis1 = curARc.Distance(ptFour);
                double dis2 = curARc.Distance(ptThird);
                if (dis1 < tol)
                {
                    ptDirEnd = ptFour;
                }
                if (dis2 < tol)
                {
                    ptDirstart = ptThird;
                }

                dis1 = subARc.Distance(ptSecond);
                dis2 = subARc.Distance(ptFirst);

                if (ptDirEnd == null && dis1 < tol)
                {
                    ptDirEnd = ptSecond;
                }
                if (ptDirstart == null && dis2 < tol)
                {
                    ptDirstart = ptFirst;
                }
                if (ptDirstart == null || ptDirEnd == null)
                {
                    return null;
                }

                // Both chosen points become angles measured from curveOne's XDirection about its
                // normal.
                double angleTmp1 = curARc.XDirection.AngleOnPlaneTo((ptDirEnd - curCenter), normal1);
                double angleTmp2 = curARc.XDirection.AngleOnPlaneTo((ptDirstart - curCenter), normal1);

                if (angleTmp1 > 2 * Math.PI)
                {
                    angleTmp1 = angleTmp1 - 2 * Math.PI;
                }
                if (angleTmp2 > 2 * Math.PI)
                {
                    angleTmp2 = angleTmp2 - 2 * Math.PI;
                }
                //判断两条圆弧是否是反转的
                if (angleTmp1 > angleTmp2)
                {
                    // The second angle is raised by 2π when it is smaller, so the sweep never runs
                    // backwards: angles 5.5 and 0.5 become 5.5 and about 6.78, an arc that passes
                    // through XDirection.
                    angleTmp2 = angleTmp2 + 2 * Math.PI;
                }
                try
                {
                    // The arc reuses curveOne's centre, radius and frame, taking the two angles as
                    // start and end; if Arc.Create throws, the result is null.
                    curveRes = Arc.Create(curCenter, curRadius, angleTmp1, angleTmp2, curARc.XDirection, curARc.YDirection);
                }
                catch (Exception)
                {
                    curveRes = null;
                }
            }
            return curveRes;
        }


        //判断一个点是否在一条曲线内
        public static bool IsPointInCurve(Curve curve, XYZ point, bool ifUnBound = true)
        {
            return VelbeNex.XYZUtility.XYZUtilityMethod.IsPointInCurve(curve, point, ifUnBound);
        }

    }
}
