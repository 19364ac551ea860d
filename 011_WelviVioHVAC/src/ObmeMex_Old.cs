/*
 * Wraps a Revit Line and keeps its end points so it can be tested against other lines. The tests
 * cover parallelism in 3D and in plan, distance and direction between parallel lines,
 * intersections, point-on-line checks and projection. Another Line is handled through
 * WelviVio.Revit.ObmeMex built from its two end points, or through temporary lines rebuilt from
 * end points and made unbound. Plan variants first flatten every point to Z = 0. StartPoint and
 * EndPoint are set at construction and do not change, while myLine can later be made unbound, so
 * the point-based and curve-based methods can disagree.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using System;

namespace WelviVio.HVAC
{
    public class ObmeMex_Old
    {
        Line myLine;
        bool isBound = true;

        public ObmeMex_Old(XYZ start, XYZ end)
        {
            isBound = true;
            startPoint = new XYZ(0, 0, 0);
            endPoint = new XYZ(0, 0, 0);
            myLine = Line.CreateBound(start, end);

            startPoint = start;
            endPoint = end;
        }

        /// <summary>
        /// When the given line is unbound, StartPoint and EndPoint stay at the origin and isBound
        /// is false, so the point-based methods then work from (0,0,0).
        /// </summary>
        public ObmeMex_Old(Line line)
        {
            isBound = true;
            startPoint = new XYZ(0, 0, 0);
            endPoint = new XYZ(0, 0, 0);
            // The stored reference is the caller's Line object, so MakeUnBound changes that curve
            // as well.
            myLine = line;
            if (line.IsBound)
            {
                startPoint = line.GetHYEndPoint(0);
                endPoint = line.GetHYEndPoint(1);
            }
            else
            {
                isBound = false;
            }
        }
        private XYZ startPoint;
        private XYZ endPoint;
        public XYZ StartPoint { get { return startPoint; } }
        public XYZ EndPoint { get { return endPoint; } }

        public void MakeUnBound()
        {
            isBound = false;
            myLine.MakeUnbound();
        }

        /// <summary>
        /// Reads the bound state from myLine on each call and refreshes the cached field, so it
        /// reflects MakeUnBound or any change made to the line.
        /// </summary>
        public bool IsBound
        {
            get
            {
                isBound = myLine.IsBound;
                return isBound;
            }
        }

        public Line Line
        {
            get
            {
                return myLine;
            }
        }

        /// <summary>
        /// 两线是否平行
        /// </summary>
        /// <param name="otherLine"></param>
        /// <returns></returns>
        public bool IsParallel(Line otherLine)
        {
            // Compares the directions Start - End of both lines, and accepts an angle within
            // 0.0001 radians of 0 or of pi, so opposite directions also count as parallel.
            bool isParallel = false;
            WelviVio.Revit.ObmeMex kLine = new WelviVio.Revit.ObmeMex(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
            XYZ thisLine = StartPoint - EndPoint;
            XYZ thatLine = kLine.StartPoint - kLine.EndPoint;
            double anle = thisLine.AngleTo(thatLine);
            if (Math.Abs(anle - Math.PI) < 0.0001 || anle < 0.0001)//平行
            {
                isParallel = true;
            }
            return isParallel;
        }

        //两线在平面上平行
        public bool IsXYParallel(Line otherLine)
        {
            bool isParallel = false;
            WelviVio.Revit.ObmeMex kLine = new WelviVio.Revit.ObmeMex(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
            // Same test as IsParallel after dropping Z, so lines at different heights or with
            // different slopes can pass when their plan directions match.
            XYZ thisLine = new XYZ(StartPoint.X, StartPoint.Y, 0) - new XYZ(EndPoint.X, EndPoint.Y, 0);
            XYZ thatLine = new XYZ(kLine.StartPoint.X, kLine.StartPoint.Y, 0) - new XYZ(kLine.EndPoint.X, kLine.EndPoint.Y, 0);
            double anle = thisLine.AngleTo(thatLine);
            if (Math.Abs(anle - Math.PI) < 0.0001 || anle < 0.0001)//平行
            {
                isParallel = true;
            }
            return isParallel;
        }

        //this to otherline
        public double GetDistance(Line otherLine)
        {
            // Returns -1 when the lines are not parallel. Otherwise it measures from this
            // StartPoint to the other line extended to infinity; because the lines are parallel,
            // any point of this line gives the same value.
            double distance = -1;
            if (IsParallel(otherLine))
            {
                WelviVio.Revit.ObmeMex kLine = new WelviVio.Revit.ObmeMex(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
                kLine.MakeUnBound();
                distance = kLine.Line.Distance(StartPoint);
            }
            return distance;
        }

        public double GetXYDistance(Line otherLine)
        {
            // Works like GetDistance but in plan: both lines are flattened to Z = 0, so height
            // differences are ignored, and the result is -1 when the lines are not parallel in
            // plan.
            double distance = -1;
            if (IsXYParallel(otherLine))
            {
                WelviVio.Revit.ObmeMex otherHLine = new WelviVio.Revit.ObmeMex(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
                XYZ start = new XYZ(otherHLine.StartPoint.X, otherHLine.StartPoint.Y, 0);
                XYZ end = new XYZ(otherHLine.EndPoint.X, otherHLine.EndPoint.Y, 0);
                Line tempLine = Line.CreateBound(start, end);
                tempLine.MakeUnbound();
                XYZ point = new XYZ(StartPoint.X, StartPoint.Y, 0);
                distance = tempLine.Distance(point);//this to otherline
            }
            return distance;
        }

        /// <summary>
        /// Returns the plan unit vector from the other line's start toward this line, found by
        /// dropping a perpendicular from that start. It returns (0,0,0) when the lines are not
        /// parallel in plan or when they coincide. For example, if the other line runs (0,0)→(10,0)
        /// and this line lies at y = 3, then dir = (-10,0,0), dir × up = (0,10,0), and the
        /// perpendicular x = 0 meets this line at (0,3,0), which gives (0,1,0).
        /// </summary>
        public XYZ GetXYVector(Line otherLine)
        {
            XYZ vector = new XYZ(0, 0, 0);
            if (IsXYParallel(otherLine))
            {
                WelviVio.Revit.ObmeMex otherHLine = new WelviVio.Revit.ObmeMex(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
                XYZ start = new XYZ(otherHLine.StartPoint.X, otherHLine.StartPoint.Y, 0);
                XYZ end = new XYZ(otherHLine.EndPoint.X, otherHLine.EndPoint.Y, 0);
                Line tempLine1 = Line.CreateBound(new XYZ(StartPoint.X, StartPoint.Y, 0), new XYZ(EndPoint.X, EndPoint.Y, 0));
                tempLine1.MakeUnbound();
                XYZ dir = start - end;
                XYZ up = new XYZ(0, 0, 1);
                // The normalised cross product is added to start to make a second point, so
                // tempLine2 runs perpendicular to the other line through its start.
                XYZ dir1 = dir.CrossProduct(up).Normalize() + start;
                Line tempLine2 = Line.CreateBound(start, dir1);
                tempLine2.MakeUnbound();
                IntersectionResultArray ar = new IntersectionResultArray();
                SetComparisonResult res = tempLine1.Intersect(tempLine2, out ar);
                if (res != SetComparisonResult.Disjoint && !ar.IsEmpty)
                {
                    vector = ar[0].XYZPoint;
                }
                if (!start.IsAlmostEqualTo(vector))
                {
                    vector = (vector - start).Normalize();
                }
                else
                {
                    vector = new XYZ(0, 0, 0);
                }
            }
            return vector;
        }

        /// <summary>
        /// Gated by the plan parallel test, but works in 3D: it projects this StartPoint onto the
        /// other line extended to infinity, and returns the unit vector from that foot point back
        /// to StartPoint.
        /// </summary>
        public XYZ GetVector(Line otherLine)
        {
            XYZ vector = new XYZ(0, 0, 0);
            if (IsXYParallel(otherLine))
            {
                WelviVio.Revit.ObmeMex otherHLine = new WelviVio.Revit.ObmeMex(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
                Line tempLine = otherHLine.Line;
                tempLine.MakeUnbound();
                IntersectionResult result = new IntersectionResult();
                result = tempLine.Project(StartPoint);//this的点起点到线的最近点
                XYZ point = new XYZ();
                if (result != null)
                {
                    point = result.XYZPoint;
                }
                if (point != null)
                {
                    vector = (StartPoint - point).Normalize();
                }
            }
            return vector;
        }


        /// <summary>
        /// 线与线的交点
        /// </summary>
        /// <param name="otherLine"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(Line otherLine)
        {
            XYZ intersectPoint = new XYZ();
            intersectPoint = null;
            IntersectionResultArray results = new IntersectionResultArray();
            var setResult = myLine.Intersect(otherLine, out results);
            if (setResult != SetComparisonResult.Disjoint && results != null && !results.IsEmpty)
            {
                intersectPoint = results[0].XYZPoint;
            }
            return intersectPoint;
        }

        /// <summary>
        /// 线与线交点(所有情况都可)
        /// </summary>
        /// <param name="otherLine"></param>
        /// <param name="unBound">true 线全延长 false 线不延长</param>
        /// <returns></returns>
        public XYZ IntersectionPoint(Line otherLine, bool unBound)
        {
            XYZ intersectPoint = new XYZ();
            intersectPoint = null;
            // Both lines are rebuilt from end points and extended only when unBound is true, so the
            // intersection of the extensions or of the segments is returned.
            Line thisLine = Line.CreateBound(StartPoint, EndPoint);
            Line hLine = Line.CreateBound(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
            if (unBound)
            {
                thisLine.MakeUnbound();
                hLine.MakeUnbound();
            }
            IntersectionResultArray results = new IntersectionResultArray();
            var setResult = thisLine.Intersect(hLine, out results);
            if (setResult != SetComparisonResult.Disjoint && results != null && !results.IsEmpty)
            {
                intersectPoint = results[0].XYZPoint;
            }
            return intersectPoint;
        }

        /// <summary>
        /// 一个点是否在线的范围内
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool IsPointOnLine(XYZ xyz)
        {
            bool isOnLine = false;
            if (Math.Abs(xyz.DistanceTo(StartPoint) + xyz.DistanceTo(EndPoint) - StartPoint.DistanceTo(EndPoint)) < 0.0001)
            {
                isOnLine = true;
            }
            return isOnLine;
        }

        /// <summary>
        /// 一个点是否在线的范围内 包括延长线
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool IsPointOnLineExtension(XYZ xyz)
        {
            bool isOnExtension = false;
            if (Math.Abs(Math.Abs(xyz.DistanceTo(StartPoint) - xyz.DistanceTo(EndPoint)) - StartPoint.DistanceTo(EndPoint)) < 0.0001)
            {
                isOnExtension = true;
            }
            return isOnExtension;
        }

        public bool IsPointOnCurveLine(XYZ xyz)
        {
            bool isOnCurveLine = false;
            if (IsPointOnLine(xyz) || IsPointOnLineExtension(xyz))
            {
                isOnCurveLine = true;
            }
            return isOnCurveLine;
        }

        //other 在this范围内
        public bool IsLineOnLine(Line otherLine)
        {
            bool isOnLine = false;
            if (IsPointOnCurveLine(otherLine.GetHYEndPoint(0)) && IsPointOnCurveLine(otherLine.GetHYEndPoint(1)))
            {
                isOnLine = true;
            }
            return isOnLine;
        }

        /// <summary>
        /// Projects onto myLine as it currently is, so a bound line gives the nearest point within
        /// the segment, and null is returned if Project yields nothing.
        /// </summary>
        public XYZ GetProject(XYZ point)
        {
            IntersectionResult result = new IntersectionResult();
            result = myLine.Project(point);//this的点起点到线的最近点
            XYZ resultPoint = null;
            if (result != null)
            {
                resultPoint = result.XYZPoint;
            }
            return resultPoint;
        }
    }
}
