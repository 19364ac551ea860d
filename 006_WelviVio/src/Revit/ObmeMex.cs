/*
 * Wraps a Revit Line with cached start and end points and provides geometry helpers for lines in
 * 3D and in plan: parallel and perpendicular tests, on-line tests, distances, intersections,
 * projections and point layouts along a segment. Most instance methods read the cached mStartPoint
 * and mEndPoint. GetDistance(XYZ), GetProject, GetLineXYZList and the one-argument
 * IntersectionPoint overloads read m_line instead, and MakeUnBound can change that line's bounds.
 * Many helpers build temporary ObmeMex objects from another line's endpoints and make them
 * infinite before intersecting or projecting. The static methods combine these helpers to sort two
 * lines into integer position codes, or to find corner points where two lines meet in plan.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using WelviVio.Revit.RevitExtension;

using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit
{
    /// <summary>
    /// m_line stays null when the point constructor gets coincident points or HYGetBound throws.
    /// The cached points stay at the origin when the Line constructor gets an unbound line. Methods
    /// that use m_line, such as MakeUnBound, IsBound, GetProject and GetDistance(XYZ), need a
    /// non-null line.
    /// </summary>
    public class ObmeMex
    {
        /// <summary>
        /// Line类对象
        /// </summary>
        private Line m_line;

        /// <summary>
        /// 标识是否为不可绑定线段
        /// </summary>
        private bool mBound = true;

        /// <summary>
        /// 起点
        /// </summary>
        private XYZ mStartPoint = new XYZ(0, 0, 0);

        /// <summary>
        /// 终点
        /// </summary>
        private XYZ mEndPoint = new XYZ(0, 0, 0);

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        public ObmeMex(XYZ start, XYZ end)
        {
            mBound = true;
            // Coincident points build no line, so m_line stays null while both points are still
            // stored below.
            if (!start.IsAlmostEqualTo(end))
            {
                try
                {
                    // Any exception from HYGetBound is swallowed and leaves m_line null.
                    this.m_line = start.HYGetBound(end);
                }
                catch (Exception)
                {
                }
            }
            this.mStartPoint = start;
            this.mEndPoint = end;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ObmeMex(Line line)
        {
            mBound = true;
            m_line = line;
            // Only a bound line has endpoints to read. For an unbound line the cached points keep
            // their origin defaults, and mBound records the state.
            if (line.IsBound)
            {
                this.mStartPoint = line.GetHYEndPoint(0);
                this.mEndPoint = line.GetHYEndPoint(1);
            }
            else
            {
                mBound = false;
            }
        }

        /// <summary>
        /// 获得起点
        /// </summary>
        public XYZ StartPoint
        {
            get
            {
                return this.mStartPoint;
            }
        }

        /// <summary>
        /// 获得终点
        /// </summary>
        public XYZ EndPoint
        {
            get
            {
                return this.mEndPoint;
            }
        }

        /// <summary>
        /// 将线转为无限线
        /// </summary>
        public void MakeUnBound()
        {
            mBound = false;
            // The cached endpoints are kept, so endpoint-based methods still treat the object as
            // the original segment after this call.
            m_line.MakeUnbound();
        }

        /// <summary>
        /// 判断是否为有限线
        /// </summary>
        public bool IsBound
        {
            get
            {
                // The flag is re-read from m_line on each call. It therefore reflects MakeUnBound
                // as well as changes made through the Line property, which returns the same Line
                // reference.
                mBound = m_line.IsBound;
                return mBound;
            }
        }

        /// <summary>
        /// 获得Line对象
        /// </summary>
        public Line Line
        {
            get
            {
                return this.m_line;
            }
        }

        /// <summary>
        /// 获得方向向量
        /// </summary>
        public XYZ LineVector
        {
            get
            {
                // The vector points from end to start, the reverse of the line's own direction;
                // for start (0,0,0) and end (2,0,0) it gives (-1,0,0).
                return this.StartPoint.Subtract(this.EndPoint).Normalize();
            }
        }

        /// <summary>
        /// 判断两条线是否平行
        /// </summary>
        public bool IsParallel(Line otherLine, double dOffSet = 0.0001)
        {
            var result = false;
            // Only the endpoints of both lines are compared, as direction vectors. AngleTo returns
            // 0 to π, so an angle within dOffSet radians of 0 (same way) or of π (opposite way)
            // counts as parallel, collinear lines included.
            var othObmeMex = new ObmeMex(
                otherLine.GetHYEndPoint(0),
                otherLine.GetHYEndPoint(1));
            var vector1 = mStartPoint - mEndPoint;
            var vector2 = othObmeMex.StartPoint - othObmeMex.EndPoint;
            var degree = vector1.AngleTo(vector2);
            if (System.Math.Abs(degree - Math.PI) < dOffSet || degree < dOffSet)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 判断两条平行线的相对位置
        /// </summary>
        /// <param name="Rline">参照线</param>
        /// <param name="line">目标线</param>
        /// <param name="rd">参照线宽度</param>
        /// <param name="d">目标线宽度</param>
        /// <returns>0不平行或者共线、1相交、2远距离的平行线、3近距离平行线、4，目标线和参照线台头相交、5参照线和目标线重叠、6共线</returns>
        public static int judgeTwoLineRelativePosition(Line Rline, Line line, double rd, double d)
        {
            // Returns 1 when line's segment meets Rline or its extension, or comes within 0.001 of
            // it. Otherwise it returns one of 2 to 5, chosen by whether each GetDLineP point falls
            // on the segment it is tested against and how far that point is from the segment's
            // nearer end.
            int p_num = 0;
            var startpoint = Rline.GetHYEndPoint(0);
            var endPoint = Rline.GetHYEndPoint(1);
            var start = line.GetHYEndPoint(0);
            var end = line.GetHYEndPoint(1);
            var VictoryLine = new ObmeMex(line);
            ObmeMex otherLine = new ObmeMex(Rline);
            XYZ intersection = VictoryLine.IntersectionPoint(Rline, 0.001d);
            if (intersection != null)//相交
            {
                p_num = 1;
            }
            else if (intersection == null)
            {
                // point22 is tested against line's segment and point23 against Rline's segment;
                // each is also measured to both ends of that segment.
                XYZ point22 = BradaDor.GetDLineP(startpoint, endPoint, start, end);
                XYZ point23 = BradaDor.GetDLineP(start, end, startpoint, endPoint);
                bool is_aa = otherLine.IsPointOnLine(point23);
                bool is_ab = VictoryLine.IsPointOnLine(point22);
                double aiq = Math.Abs(point22.DistanceTo(start));
                double aiz = Math.Abs(point22.DistanceTo(end));
                // is_short is true when the nearer end of line lies more than 1.2 * d from
                // point22. For example, distances 3 and 7 with d = 2 give 3 - 2.4 = 0.6, so it is
                // true. The 1e-8 margin keeps an exactly equal distance false.
                bool is_short = ((aiq - aiz > 0 ? aiz : aiq) - 1.2 * d) >= 0.00000001;
                double aaq = Math.Abs(point23.DistanceTo(startpoint));
                double aaz = Math.Abs(point23.DistanceTo(endPoint));
                // Same test against Rline's ends, using its width rd.
                bool is_short_start = ((aaq - aaz > 0 ? aaz : aaq) - 1.2 * rd) >= 0.00000001;
                // If the point lies only on Rline the result is 2 when far from Rline's ends, else
                // 3. If it lies only on line, the result is 4 when far from line's ends, else 3.
                // On both, it is 5, 4, 2 or 3 by which of the two are far. On neither, it is 3.
                if (is_aa && !is_ab)//台头相交
                {
                    if (is_short_start)
                    {
                        p_num = 2;
                    }
                    else
                    {
                        p_num = 3;
                    }
                }
                else if (!is_aa & is_ab)//目标线和参照线台头相交
                {
                    if (is_short)
                    {
                        p_num = 4;
                    }
                    else
                    {
                        p_num = 3;
                    }
                }
                else if (is_aa & is_ab)//重合
                {
                    if (is_short_start & is_short)
                    {
                        p_num = 5;
                    }
                    else if (!is_short_start & is_short)//并且和参照线重合
                    {
                        p_num = 4;
                    }
                    else if (is_short_start & !is_short)
                    {
                        p_num = 2;
                    }
                    else if (!is_short_start & !is_short)
                    {
                        p_num = 3;
                    }
                }
                else if ((!is_aa & !is_ab))//往外扩展远距离不连接
                {
                    p_num = 3;
                }
            }
            return p_num;
        }

        /// <summary>
        /// 返回两条线的包络状态
        /// </summary>
        /// <returns>返回两条线的包络状态</returns>
        public static int judgeTwoLineTheirAreInTerst(Line Rline, double rdiamter, Line line, double diameter)
        {
            // Returns 0 when no intersection point is found. Otherwise it returns a code from 2 to
            // 6 based on which segments hold the point and how far the point is from each
            // segment's nearer end, using twice each diameter as the threshold.
            int inTersit = 0;
            var startpoint = Rline.GetHYEndPoint(0);
            var endPoint = Rline.GetHYEndPoint(1);
            var start = line.GetHYEndPoint(0);
            var end = line.GetHYEndPoint(1);
            var othObmeMex = new ObmeMex(line);
            ObmeMex obmeMex = new ObmeMex(Rline);
            XYZ intersection = othObmeMex.IntersectionPoint(Rline, 0.001d);
            if (intersection != null)
            {
                double inter1 = Math.Abs(intersection.DistanceTo(start));
                double inter2 = Math.Abs(intersection.DistanceTo(end));
                // is_short means the point is more than 2 * diameter from line's nearer end;
                // distances 5 and 1 with diameter 0.3 take 1 - 0.6 = 0.4, so it is true.
                bool is_short = ((inter1 - inter2 > 0 ? inter2 : inter1) - 2 * diameter) >= 0.00000001;
                double inter11 = Math.Abs(intersection.DistanceTo(startpoint));
                double inter22 = Math.Abs(intersection.DistanceTo(endPoint));
                bool is_short_start = ((inter11 - inter22 > 0 ? inter22 : inter11) - 2 * rdiamter) >= 0.00000001;
                // Point on line only: 2 or 3 by is_short. On both: 2 if far from line's ends, else
                // 4 if far from Rline's ends, else 6. On Rline only: 4 or 5 by is_short_start. On
                // neither: 6.
                if (othObmeMex.IsPointOnLine(intersection) && !obmeMex.IsPointOnLine(intersection))//被包络
                {
                    if (is_short)
                    {
                        inTersit = 2;
                    }
                    else
                    {
                        inTersit = 3;
                    }
                }
                else if (obmeMex.IsPointOnLine(intersection) && othObmeMex.IsPointOnLine(intersection))//相互包络
                {
                    if (is_short)
                    {
                        inTersit = 2;
                    }
                    else if (is_short_start)
                    {
                        inTersit = 4;
                    }
                    else
                    {
                        inTersit = 6;
                    }
                }
                else if (obmeMex.IsPointOnLine(intersection) && !othObmeMex.IsPointOnLine(intersection))//包络线
                {
                    if (is_short_start)
                    {
                        inTersit = 4;
                    }
                    else
                    {
                        inTersit = 5;
                    }
                }
                else if (!obmeMex.IsPointOnLine(intersection) && !othObmeMex.IsPointOnLine(intersection))//两线互相不包络
                {
                    inTersit = 6;
                }
            }
            return inTersit;
        }

        /// <summary>
        /// 求45度的伸长或者缩短线缝值
        /// </summary>
        public static XYZ get45NewXYZ(Line line1, Line line2, double distance, XYZ nowxyz)
        {
            // Both lines are dropped to Z = 0 so their corner is found in plan, where
            // IntersectionPoint(Line, bool) extends both; the lines are expected to cross there.
            List<XYZ> newdist = new List<XYZ>();
            Line Old1line = RevitExtension.ObmeMexEx.HYGetBound(new XYZ(line1.GetHYEndPoint(0).X, line1.GetHYEndPoint(0).Y, 0), new XYZ(line1.GetHYEndPoint(1).X, line1.GetHYEndPoint(1).Y, 0));
            Line Old2line = RevitExtension.ObmeMexEx.HYGetBound(new XYZ(line2.GetHYEndPoint(0).X, line2.GetHYEndPoint(0).Y, 0), new XYZ(line2.GetHYEndPoint(1).X, line2.GetHYEndPoint(1).Y, 0));
            ObmeMex obmemex1 = new ObmeMex(Old1line);
            XYZ intersect = obmemex1.IntersectionPoint(Old2line, false);
            var Oline = new ObmeMex(line1.GetHYEndPoint(0), line1.GetHYEndPoint(1));
            Oline.MakeUnBound();
            // The plan corner is projected onto line1 made infinite, which gives the point of
            // line1's full line nearest that corner.
            var otherpoint = Oline.GetProject(intersect);
            var point1 = line1.GetHYEndPoint(0);
            var point2 = line1.GetHYEndPoint(1);
            // A segment from line1's end farther from that point to the point itself sets the
            // direction for stepping distance along line1.
            ObmeMex twoline = new ObmeMex((point1.DistanceTo(otherpoint) > point2.DistanceTo(otherpoint)) ? point1 : point2, otherpoint);
            newdist = twoline.GetLineXYZList(otherpoint, distance);
            // The two candidates lie distance before and after the corner point along line1, and
            // the one nearer nowxyz wins, with ties going to the second. For example, corner
            // (5,0,0), distance 1 and nowxyz (3,0,0) give candidates (4,0,0) and (6,0,0), so
            // (4,0,0) is returned.
            if (newdist.ElementAt(0).DistanceTo(nowxyz) < newdist.ElementAt(1).DistanceTo(nowxyz))
            {
                return newdist.ElementAt(0);
            }
            else
            {
                return newdist.ElementAt(1);
            }
        }

        /// <summary>
        /// 获得port的新的角度
        /// </summary>
        public static XYZ getNewLine(Line line1, Line line2)
        {
            // Returns the point on line1, extended, that is nearest the corner where the two lines
            // meet in plan.
            Line Old1line = RevitExtension.ObmeMexEx.HYGetBound(new XYZ(line1.GetHYEndPoint(0).X, line1.GetHYEndPoint(0).Y, 0), new XYZ(line1.GetHYEndPoint(1).X, line1.GetHYEndPoint(1).Y, 0));
            Line Old2line = RevitExtension.ObmeMexEx.HYGetBound(new XYZ(line2.GetHYEndPoint(0).X, line2.GetHYEndPoint(0).Y, 0), new XYZ(line2.GetHYEndPoint(1).X, line2.GetHYEndPoint(1).Y, 0));
            ObmeMex obmemex1 = new ObmeMex(Old1line);
            XYZ intersect = null;
            // Parallel lines are not intersected; line1's end is used as the corner
            // instead.
            if (!line1.Direction.IsAlmostEqualTo(line2.Direction) && !line1.Direction.IsAlmostEqualTo(line2.Direction.Negate()))
            {
                intersect = obmemex1.IntersectionPoint(Old2line, false);
            }
            else
            {
                intersect = line1.GetHYEndPoint(1);
            }
            var Oline = new ObmeMex(line1.GetHYEndPoint(0), line1.GetHYEndPoint(1));
            Oline.MakeUnBound();
            // Projecting onto infinite line1 keeps the result on line1's full line even when the
            // plan corner lies beyond its ends or the lines differ in height.
            var otherpoint = Oline.GetProject(intersect);
            line2 = RevitExtension.ObmeMexEx.HYGetBound(otherpoint, line2.GetHYEndPoint(1));
            return otherpoint;
        }

        /// <summary>
        /// 判断两条XY平面内的线是否平行
        /// </summary>
        public bool IsXYParallel(Line otherLine, double dOffSet = 0.0001)
        {
            // Same angle test as IsParallel after dropping Z from all four endpoints, so sloped
            // lines with parallel plan traces count as parallel.
            var result = false;
            var othObmeMex = new ObmeMex(
                otherLine.GetHYEndPoint(0),
                otherLine.GetHYEndPoint(1));
            var vector1 = new XYZ(this.mStartPoint.X, this.mStartPoint.Y, 0) - new XYZ(this.mEndPoint.X, this.mEndPoint.Y, 0);
            var vector2 = new XYZ(othObmeMex.StartPoint.X, othObmeMex.StartPoint.Y, 0) - new XYZ(othObmeMex.EndPoint.X, othObmeMex.EndPoint.Y, 0);
            var degree = vector1.AngleTo(vector2);
            if (System.Math.Abs(degree - Math.PI) < dOffSet || degree < dOffSet)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 获得点到线的距离
        /// </summary>
        public double GetDistance(XYZ point)
        {
            // Uses m_line with its current bounds: a bound line measures to the nearest point of
            // the segment, an infinite one to the full line.
            return this.m_line.Distance(point);
        }

        /// <summary>
        /// 判断是否靠近线端点
        /// </summary>
        public bool IsNearEndPoint(XYZ point)
        {
            var result = false;

            // Fixed tolerance of 0.1 in Revit internal units (feet). The point must be strictly
            // closer than that to either end.
            if (point.DistanceTo(this.StartPoint) < 0.1)
            {
                result = true;
            }

            if (point.DistanceTo(this.EndPoint) < 0.1)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 判断是否靠近线端点
        /// </summary>
        public bool IsNearEndPoint(XYZ point, double l)
        {
            // Same test with the tolerance given as l; the comparison is strict, so l = 0 never
            // matches.
            var result = false;

            if (point.DistanceTo(this.StartPoint) < l)
            {
                result = true;
            }

            if (point.DistanceTo(this.EndPoint) < l)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 获得线到线的距离
        /// </summary>
        public double GetDistance(Line otherLine)
        {
            var result = -1.0;
            // -1 marks non-parallel lines. For parallel ones, the distance from this start point
            // to the other line made infinite is the gap between the lines; for collinear lines it
            // is 0.
            if (this.IsParallel(otherLine))
            {
                var othObmeMex = new ObmeMex(
                    otherLine.GetHYEndPoint(0),
                    otherLine.GetHYEndPoint(1));

                othObmeMex.MakeUnBound();

                result = othObmeMex.Line.Distance(this.StartPoint);
            }

            return result;
        }

        /// <summary>
        /// 获得线到线的距离（XY平面上求距离）
        /// </summary>
        public double GetXYDistance(Line otherLine, double dOffSet = 0.0001)
        {
            // -1 marks lines that are not parallel in plan.
            var result = -1.0;
            if (this.IsXYParallel(otherLine, dOffSet))
            {
                var othObmeMex = new ObmeMex(
                    otherLine.GetHYEndPoint(0),
                    otherLine.GetHYEndPoint(1));

                var start = new XYZ(othObmeMex.StartPoint.X, othObmeMex.StartPoint.Y, 0);
                var end = new XYZ(othObmeMex.EndPoint.X, othObmeMex.EndPoint.Y, 0);
                var point = new XYZ(this.mStartPoint.X, this.mStartPoint.Y, 0);

                // When the other line is vertical its plan trace is a single point, so the
                // distance is taken in the XZ plane instead. If the other line's X matches this
                // start's X within 1e-4 it is taken in the YZ plane, for example both at X = 3,
                // where the XZ trace would show no separation.
                if (start.IsAlmostEqualTo(end))
                {
                    start = new XYZ(othObmeMex.StartPoint.X, 0, othObmeMex.StartPoint.Z);
                    end = new XYZ(othObmeMex.EndPoint.X, 0, othObmeMex.EndPoint.Z);
                    point = new XYZ(this.mStartPoint.X, 0, this.mStartPoint.Z);
                    if (Math.Abs(start.X - this.mStartPoint.X) < 0.0001)
                    {
                        start = new XYZ(0, othObmeMex.StartPoint.Y, othObmeMex.StartPoint.Z);
                        end = new XYZ(0, othObmeMex.EndPoint.Y, othObmeMex.EndPoint.Z);
                        point = new XYZ(0, this.mStartPoint.Y, this.mStartPoint.Z);
                    }
                }

                // The trace is made infinite so the result is the perpendicular gap, not the
                // distance to an end.
                var xyLine = start.HYGetBound(end); xyLine.MakeUnbound();

                result = xyLine.Distance(point);
            }

            return result;
        }

        /// <summary>
        /// 获得垂直距离
        /// </summary>
        public double GetDPLineDistance(Line otherLine)
        {
            // -1 marks parallel lines; otherwise the result is the distance between the points
            // BradaDor.GetDLineP returns for each line against the other.
            var result = -1.0;
            if (!this.IsParallel(otherLine))
            {
                var point1 = otherLine.GetHYEndPoint(0);
                var point2 = otherLine.GetHYEndPoint(1);
                var other = BradaDor.GetDLineP(this.StartPoint, this.EndPoint, point1, point2);
                var other1 = BradaDor.GetDLineP(point1, point2, this.StartPoint, this.EndPoint);
                result = other.DistanceTo(other1);
                return result;
            }
            return result;
        }

        /// <summary>
        /// 获得XY平面垂直向量
        /// </summary>
        public XYZ GetXYVector(Line otherLine, double dOffSet = 0.0001)
        {
            // Returns a unit vector that points from the other line toward this line, at right
            // angles to the other line within the chosen plane. It returns the zero vector when
            // the lines are not parallel in plan or when the other line's start lies on this
            // line's trace.
            var result = new XYZ(0, 0, 0);
            if (this.IsXYParallel(otherLine, dOffSet))
            {
                var othObmeMex = new ObmeMex(
                    otherLine.GetHYEndPoint(0),
                    otherLine.GetHYEndPoint(1));

                var start = new XYZ(othObmeMex.StartPoint.X, othObmeMex.StartPoint.Y, 0);
                var end = new XYZ(othObmeMex.EndPoint.X, othObmeMex.EndPoint.Y, 0);
                Line line1 = null;
                XYZ normal = new XYZ(0, 0, 1);
                // A vertical other line switches to the XZ plane with a Y normal, or to the YZ
                // plane with an X normal when its X matches this start's X, as in GetXYDistance.
                if (start.IsAlmostEqualTo(end))
                {
                    start = new XYZ(othObmeMex.StartPoint.X, 0, othObmeMex.StartPoint.Z);
                    end = new XYZ(othObmeMex.EndPoint.X, 0, othObmeMex.EndPoint.Z);
                    line1 = new XYZ(this.mStartPoint.X, 0, this.mStartPoint.Z).HYGetBound(new XYZ(this.mEndPoint.X, 0, this.mEndPoint.Z));
                    normal = new XYZ(0, 1, 0);
                    if (Math.Abs(start.X - this.mStartPoint.X) < 0.0001)
                    {
                        start = new XYZ(0, othObmeMex.StartPoint.Y, othObmeMex.StartPoint.Z);
                        end = new XYZ(0, othObmeMex.EndPoint.Y, othObmeMex.EndPoint.Z);
                        line1 = new XYZ(0, this.mStartPoint.Y, this.mStartPoint.Z).HYGetBound(new XYZ(0, this.mEndPoint.Y, this.mEndPoint.Z));
                        normal = new XYZ(1, 0, 0);
                    }
                }
                else
                {
                    line1 = new XYZ(this.mStartPoint.X, this.mStartPoint.Y, 0).HYGetBound(new XYZ(this.mEndPoint.X, this.mEndPoint.Y, 0));
                }

                line1.MakeUnbound();
                // Crossing the other line's direction with the plane normal gives an in-plane
                // perpendicular, and adding start gives a second point, so xyLine runs through
                // start at right angles to the other line. With start (0,0,0), end (1,0,0) and
                // normal Z, (-1,0,0) x (0,0,1) = (0,1,0), so xyLine runs along Y.
                var vector = (start - end).CrossProduct(normal).Normalize() + start;
                var xyLine = start.HYGetBound(vector); xyLine.MakeUnbound();

                var intersect = new IntersectionResultArray();
                var inter = line1.Intersect(xyLine, out intersect);
                // The point where both infinite lines meet is the foot of the perpendicular on
                // this line's trace; the vector from start to it becomes the result.
                if (inter != SetComparisonResult.Disjoint && !intersect.IsEmpty)
                {
                    result = intersect[0].XYZPoint;
                }

                if (!start.IsAlmostEqualTo(result))
                {
                    result = (result - start).Normalize();
                }
                else
                {
                    result = new XYZ(0, 0, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// 获得垂直方向的向量
        /// </summary>
        public XYZ GetVector(Line otherLine)
        {
            var result = new XYZ(0, 0, 0);
            // Parallel tolerance here is 0.2 degree expressed in radians, about 0.0035, wider than
            // the 0.0001 default of IsXYParallel.
            if (this.IsXYParallel(otherLine, Math.PI / 180 * 0.2))
            {
                var othObmeMex = new ObmeMex(
                    otherLine.GetHYEndPoint(0),
                    otherLine.GetHYEndPoint(1));

                var line = othObmeMex.Line;

                // The other line is made infinite so Project returns the true foot of the
                // perpendicular rather than a clamped end point. The result is the unit vector
                // from that foot to this start point.
                line.MakeUnbound();
                var toFaceVector = new IntersectionResult();
                toFaceVector = line.Project(this.mStartPoint);

                var project = new XYZ();
                if (toFaceVector != null)
                {
                    project = toFaceVector.XYZPoint;
                }

                if (project != null)
                {
                    result = (this.mStartPoint - project).Normalize();
                }
            }
            return result;
        }

        /// <summary>
        /// 返回线的交点
        /// </summary>
        public XYZ IntersectionPoint(Line otherLine)
        {
            // Both lines are used as they stand, so bound segments must really cross; null means
            // no crossing, and when several points are found only the first is returned.
            var result = new XYZ();
            result = null;
            var intersect = new IntersectionResultArray();
            var inter = this.m_line.Intersect(otherLine, out intersect);
            if (inter != SetComparisonResult.Disjoint && intersect != null && !intersect.IsEmpty)
            {
                result = intersect[0].XYZPoint;
            }
            return result;
        }

        /// <summary>
        /// 返回线到直线的交点
        /// </summary>
        public XYZ IntersectionPoint(Curve otherLine)
        {
            // Same as the Line overload but for any Curve, such as an arc that can cross the line
            // twice; only the first result is kept.
            var result = new XYZ();
            result = null;
            var intersect = new IntersectionResultArray();
            var inter = this.m_line.Intersect(otherLine, out intersect);
            if (inter != SetComparisonResult.Disjoint && intersect != null && !intersect.IsEmpty)
            {
                result = intersect[0].XYZPoint;
            }
            return result;
        }

        /// <summary>
        /// 获得相交点
        /// </summary>
        public XYZ IntersectionPoint(Line otherLine, bool unBound)
        {
            // Both lines are rebuilt from their endpoints and made infinite, so two non-parallel
            // coplanar lines give a point even if their segments stop short. Skew lines in 3D
            // still give null.
            var result = new XYZ();
            result = null;
            var Start = new ObmeMex(this.mStartPoint, this.mEndPoint); Start.MakeUnBound();
            var otherObmeMex = new ObmeMex(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1)); otherObmeMex.MakeUnBound();

            var intersect = new IntersectionResultArray();
            var inter = Start.Line.Intersect(otherObmeMex.Line, out intersect);
            if (inter != SetComparisonResult.Disjoint && intersect != null && !intersect.IsEmpty)
            {
                result = intersect[0].XYZPoint;
            }

            return result;
        }
        /// <summary>
        /// 获取交点
        /// </summary>
        public XYZ IntersectionPoint(Line otherLine, double dev)
        {
            var result = new XYZ();
            result = null;
            var Start = new ObmeMex(this.mStartPoint, this.mEndPoint);
            var startpoint = Start.StartPoint;
            var endpoint = Start.EndPoint;
            var spoint = otherLine.GetHYEndPoint(0);
            var ePoint = otherLine.GetHYEndPoint(1);
            var otherObmeMex = Start.Line.Clone();
            Start.MakeUnBound();
            var line = new ObmeMex(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
            line.MakeUnBound();
            var intersect = new IntersectionResultArray();
            // This line stays bounded here while the other line is made infinite; MakeUnBound on
            // Start is called after a copy of its Line was taken.
            var inter = ((Curve)otherObmeMex).Intersect(line.Line, out intersect);
            if (inter != SetComparisonResult.Disjoint && intersect != null && !intersect.IsEmpty)
            {
                result = intersect[0].XYZPoint;
            }
            // When the bounded intersection fails, the GetDLineP points of each line against the
            // other are compared. If they are closer than dev, the one computed for this line is
            // returned, so nearly touching or slightly skew lines still give a point. With dev
            // 0.001, a gap of 0.0005 gives a point and a gap of 0.002 gives null.
            if (result == null)
            {
                var other = BradaDor.GetDLineP(startpoint, endpoint, spoint, ePoint);//自身的垂足，线段上离交点最近的点

                var other1 = BradaDor.GetDLineP(spoint, ePoint, startpoint, endpoint);
                if (other1.DistanceTo(other) < dev)
                {
                    result = other;
                }
            }

            return result;
        }

        /// <summary>
        /// 获得相交点
        /// </summary>
        public XYZ IntersectionPoint(bool unBound, Line otherLine)
        {
            // Only the other line is extended here, unlike the (Line, bool) overload; this segment
            // keeps its bounds, so the point must fall within it.
            var result = new XYZ();
            result = null;
            var Start = new ObmeMex(this.mStartPoint, this.mEndPoint);
            var otherObmeMex = new ObmeMex(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1)); otherObmeMex.MakeUnBound();

            var intersect = new IntersectionResultArray();
            var inter = Start.Line.Intersect(otherObmeMex.Line, out intersect);
            if (inter != SetComparisonResult.Disjoint && intersect != null && !intersect.IsEmpty)
            {
                result = intersect[0].XYZPoint;
            }

            return result;
        }

        /// <summary>
        /// 获得与两点中更近的点
        /// </summary>
        public XYZ GetNearlyPoint(XYZ basePoint)
        {
            var result = this.mEndPoint;
            var dis1 = this.mStartPoint.DistanceTo(basePoint);
            var dis2 = this.mEndPoint.DistanceTo(basePoint);

            // Ties go to the start point because of <=.
            if (dis1 <= dis2)
            {
                result = this.mStartPoint;
            }

            return result;
        }

        /// <summary>
        /// 垂直线的判断
        /// </summary>
        public bool IsVertical(Line line)
        {
            if (line == null)
            {
                return false;
            }

            // Perpendicular means the angle between the endpoint directions lies within 0.009
            // radians (about half a degree) of a right angle; a null line gives false.
            XYZ line1 = StartPoint.Subtract(EndPoint).Normalize();
            XYZ line2 = line.GetHYEndPoint(0).Subtract(line.GetHYEndPoint(1)).Normalize();
            var re = line1.AngleTo(line2);
            if ((Math.Abs(re - Math.PI / 2) < 0.009) || (Math.Abs(re - 3 * Math.PI / 2) < 0.009))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断点是否在线段内
        /// </summary>
        public bool IsPointOnLine(XYZ xyz)
        {
            var flag = false;
            // Uses the triangle inequality: the two distances add up to the length only for points
            // between the ends. On segment (0,0,0)-(10,0,0), point (4,0,0) gives 4 + 6 - 10 = 0,
            // so true, while (4,1,0) gives about 4.123 + 6.083 - 10 = 0.206, so false.
            if (Math.Abs(xyz.DistanceTo(this.mStartPoint) + xyz.DistanceTo(this.mEndPoint) - this.mStartPoint.DistanceTo(this.mEndPoint)) < 0.0001)
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// 判断点是否在线段延长线上
        /// </summary>
        public bool IsPointOnLineExtension(XYZ xyz)
        {
            var flag = false;
            // The difference of the distances equals the length only for collinear points outside
            // the segment or at an end. On (0,0,0)-(10,0,0), point (12,0,0) gives |12 - 2| = 10,
            // so true, while (4,0,0) gives |4 - 6| = 2, so false.
            if (Math.Abs(Math.Abs(xyz.DistanceTo(this.mStartPoint) - xyz.DistanceTo(this.mEndPoint)) - this.mStartPoint.DistanceTo(this.mEndPoint)) < 0.0001)
            {
                flag = true;
            }

            return flag;
        }
        /// <summary>
        /// 判断某个点是否在线段或者线段的延长线
        /// </summary>
        public bool IsPointOnCurveLine(XYZ xyz)
        {
            var r = false;
            // Together the two tests accept any point collinear with the endpoints, within 1e-4,
            // whether inside or outside the segment.
            if (this.IsPointOnLine(xyz) || this.IsPointOnLineExtension(xyz))
            {
                r = true;
            }
            return r;
        }

        /// <summary>
        /// 判断线是否在线或者延长线上
        /// </summary>
        public bool IsLineOnLine(Line otherLine)
        {
            var result = false;
            // Both ends of otherLine must be collinear with this line, so a collinear line of any
            // length or position matches.
            if (this.IsPointOnCurveLine(otherLine.GetHYEndPoint(0)) && this.IsPointOnCurveLine(otherLine.GetHYEndPoint(1)))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 输入点到线投影
        /// </summary>
        public XYZ GetProject(XYZ point)
        {
            var result = new IntersectionResult();
            // Uses m_line with its current bounds: a bound line yields the nearest point of the
            // segment, which is why callers such as get45NewXYZ make the line infinite first. The
            // result is null when Project returns nothing.
            result = this.m_line.Project(point);
            XYZ XPoint = null;
            if (result != null)
            {
                XPoint = result.XYZPoint;
            }

            return XPoint;
        }

        /// <summary>
        /// 获得同高度的垂直点
        /// </summary>
        public XYZ GetVertial(XYZ point)
        {
            // Returns the given plan position lifted to the line's height there; the ends are
            // ordered by Z so the rise is measured upward from the lower end.
            var lowPoint = this.mStartPoint;
            var highPoint = this.mEndPoint;
            if (lowPoint.Z > highPoint.Z)
            {
                var temp = lowPoint;
                lowPoint = highPoint;
                highPoint = temp;
            }
            var equalZ = highPoint.Z - lowPoint.Z;
            var xydistance1 = new XYZ(lowPoint.X, lowPoint.Y, 0).DistanceTo(new XYZ(highPoint.X, highPoint.Y, 0));
            // xydistance2 is the signed length of the point's plan offset along the line's plan
            // direction, measured from the lower end. xydistance1 is the divisor, so the line
            // needs a non-zero plan length.
            var xydistance2 = new XYZ(point.X - lowPoint.X, point.Y - lowPoint.Y, 0).DotProduct(new XYZ(highPoint.X - lowPoint.X, highPoint.Y - lowPoint.Y, 0)) / xydistance1;
            // Z is interpolated linearly by the signed plan position along the line from the lower end
            // (negative past it); e.g. a rise of 2 over a plan length of 4 gives Z = low + 1 at 2, low - 1 at -2.
            var temp1 = equalZ * xydistance2 / xydistance1;
            return new XYZ(point.X, point.Y, lowPoint.Z + temp1);
        }

        /// <summary>
        /// 获得与线平行，与参照点一定距离的List
        /// </summary>
        /// <param name="radio">个数与距离比例</param>
        /// <param name="offSet">提防出现打在底线下面</param>
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, int count, double radio, double offSet)
        {
            var result = new List<XYZ>();
            // Throws Message450 for a null point, a count below 1, or a negative radio beyond 1e-4
            // of slack.
            if (globalPoint == null || count < 1 || radio < 0 - 0.0001)
            {
                throw new Exception(PK.Base.BaseResource.Message450);
            }

            XYZ pointD = null;
            XYZ pointU = null;
            // The end nearer globalPoint becomes pointD, where the layout starts; both ends are
            // moved to Z = offSet.
            if (this.mStartPoint.DistanceTo(globalPoint) > this.mEndPoint.DistanceTo(globalPoint))
            {
                pointD = new XYZ(this.mEndPoint.X, this.mEndPoint.Y, offSet);
                pointU = new XYZ(this.mStartPoint.X, this.mStartPoint.Y, offSet);
            }
            else
            {
                pointD = new XYZ(this.mStartPoint.X, this.mStartPoint.Y, offSet);
                pointU = new XYZ(this.mEndPoint.X, this.mEndPoint.Y, offSet);
            }

            // One point with no end ratio is placed at pointD; this also keeps the divisor count -
            // 1 + 2 * radio away from 0.
            if (count == 1 && radio < 0.0001)
            {
                result.Add(pointD);
            }
            else
            {
                var normal = (pointU - pointD).Normalize();
                // The length is split into count - 1 full gaps plus radio of a gap at each end.
                // With length 10, count 3 and radio 0.5, the gap is 10 / 3 and the points sit at
                // 1.667, 5 and 8.333. With count 1 and radio above 0, the single point lands at
                // the midpoint.
                var totalLen = pointU.DistanceTo(pointD) / (count - 1 + 2 * radio);
                var preLen = totalLen * radio;
                for (int i = 0; i < count; i++)
                {
                    result.Add(pointD + (preLen + totalLen * i) * normal);
                }
            }

            return result;
        }

        /// <summary>
        /// 获得与线平行，与参照点一定距离的List
        /// </summary>
        /// <param name="distance">向量长度带方向性，*过滤小于0的</param>
        /// <param name="sideDistance">距离边的距离,正数</param>
        /// <param name="offSet">提防出现打在底线下面</param>
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, double distance, double sideDistance, double offSet)
        {
            var result = new List<XYZ>();
            // A negative distance or sideDistance beyond 1e-4 of slack throws Message450.
            if (globalPoint == null || distance < 0 - 0.0001 || sideDistance < 0 - 0.0001)
            {
                throw new Exception(PK.Base.BaseResource.Message450);
            }

            XYZ pointD = null;
            XYZ pointU = null;
            if (this.mStartPoint.DistanceTo(globalPoint) > this.mEndPoint.DistanceTo(globalPoint))
            {
                pointD = new XYZ(this.mEndPoint.X, this.mEndPoint.Y, offSet);
                pointU = new XYZ(this.mStartPoint.X, this.mStartPoint.Y, offSet);
            }
            else
            {
                pointD = new XYZ(this.mStartPoint.X, this.mStartPoint.Y, offSet);
                pointU = new XYZ(this.mEndPoint.X, this.mEndPoint.Y, offSet);
            }

            var normal = (pointU - pointD).Normalize();
            var length = pointU.DistanceTo(pointD);
            if (length > sideDistance)
            {
                // Points start sideDistance from pointD and repeat every distance, as many as fit.
                // With length 10, sideDistance 1 and distance 3, floor(9 / 3 + 1) = 4 points are
                // placed at 1, 4, 7 and 10.
                var count = Convert.ToInt32(Math.Floor((length - sideDistance) / distance + 1));

                for (int i = 0; i < count; i++)
                {
                    result.Add(pointD + (sideDistance + distance * i) * normal);
                }
            }
            else
            {
                // A segment no longer than sideDistance throws Message449.
                throw new Exception(PK.Base.BaseResource.Message449);
            }

            return result;
        }

        /// <summary>
        /// 获得点在线两侧的坐标
        /// </summary>
        public List<XYZ> GetLineXYZList(XYZ globalPoint, double distance)
        {
            var result = new List<XYZ>();

            XYZ newpoint = null;
            XYZ newpoint1 = null;
            // Two points at distance from globalPoint along m_line's direction: the first is
            // offset toward the start side, the second toward the end side, and globalPoint need
            // not lie on the line.
            newpoint = (this.m_line.GetHYEndPoint(0) - this.m_line.GetHYEndPoint(1)).Normalize() * distance + globalPoint;
            newpoint1 = -(this.m_line.GetHYEndPoint(0) - this.m_line.GetHYEndPoint(1)).Normalize() * distance + globalPoint;
            result.Add(newpoint);
            result.Add(newpoint1);

            return result;
        }
        public double lookForK(XYZ start, XYZ end)
        {
            // Plan slope dY / dX between the points; equal X values give infinity or NaN from
            // double division rather than an exception.
            var startX = start.X;
            var endX = end.X;
            var startY = start.Y;
            return (end.Y - startY) / (endX - startX);
        }
    }
}
