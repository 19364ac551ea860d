/*
 * Holds room outlines and per-wall scan results, and decides from those results whether a wall is
 * an outer wall and which way it faces. RoomData keeps a room's outline as BoundingSegment
 * entries, each pairing an edge with the document and wall id it came from. WallData holds a
 * wall's two face lines and its center line. Segments added through AddPositiveFindedInfo or
 * AddNegativeFindedInfo mark that side as found, and IsOutWall reads those flags and lists.
 * GetOrientationOuterWall and IsOrientationRight both go through IsOutWall, so they return false
 * until at least one segment has been added. Overlaps between segments count only when they are at
 * least 50 mm long, as measured by IntersectOutwallSegments.
 */
using Assist;
using System;
using System.Collections.Generic;
using NorvaDor;
using ZallaNo.OutWallSearch;
using Autodesk.Revit.DB;

namespace ZallaNo.OutWallSearch
{

    /// <summary>
    /// 房间扫描数据
    /// </summary>
    public class RoomData
    {
        /// <summary>
        /// 外轮廓线
        /// </summary>
        public class BoundingSegment
        {
            /// <summary>
            /// Set only by the constructors and exposed read-only, so a segment does not change
            /// after it is built.
            /// </summary>
            private EdgeInfo curve;
            private Document doc;
            private ElementId wallId;
            public EdgeInfo Curve { get { return curve; } }
            public Document Doc { get { return doc; } }
            public ElementId WallId { get { return wallId; } }
            
            /// <summary>
            /// 复制构造从
            /// </summary>
            public BoundingSegment(BoundingSegment rhs)
            {
                // Copies references only, so the copy shares the same EdgeInfo, Document and
                // ElementId objects as rhs.
                this.curve = rhs.curve;
                this.doc = rhs.doc;
                this.wallId = rhs.wallId;
            }

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="curve">其实是线段边线</param>
            /// <param name="doc">外墙所在文件对象</param>
            /// <param name="wallId">外墙ID</param>
            public BoundingSegment(EdgeInfo curve, Document doc, ElementId wallId)
            {
                this.curve = curve;
                this.doc = doc;
                this.wallId = wallId;
            }
        }

        /// <summary>
        /// 房间外轮廓线列表
        /// </summary>
        private List<BoundingSegment> mWallSegmentList;

        /// <summary>
        /// 房间外轮廓线列表获取
        /// </summary>
        public List<BoundingSegment> WallSegmentList { get { return mWallSegmentList; } }

        /// <summary>
        /// 复制构造从
        /// </summary>
        public RoomData(RoomData rhs)
        {
            // The copy gets its own list, so adding to or removing from it leaves rhs unchanged,
            // but the BoundingSegment objects in it are shared with rhs.
            mWallSegmentList = new List<BoundingSegment>();
            mWallSegmentList.Clear();
            mWallSegmentList.AddRange(rhs.WallSegmentList);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RoomData(List<BoundingSegment> wallSegmentList)
        {
            // The caller's list is copied into a new one, so later changes to wallSegmentList do
            // not reach this room.
            mWallSegmentList = new List<BoundingSegment>();
            mWallSegmentList.Clear();
            mWallSegmentList.AddRange(wallSegmentList);
        }
    }

    /// <summary>
    /// 墙扫描数据
    /// </summary>
    public class WallData
    {
        /// <summary>
        /// 外墙朝向
        /// </summary>
        public enum OutWallOrientations : uint
        {
            /// <summary>
            /// 非外墙
            /// </summary>
            OWO_None = 0u,

            /// <summary>
            /// 朝向为局部坐标系X轴正方向
            /// </summary>
            OWO_Positive = 1u,

            /// <summary>
            /// 朝向为局部坐标系X轴负方向
            /// </summary>
            OWO_Negative = 2u,

            /// <summary>
            /// 双向朝向
            /// </summary>
            OWO_Two_Sided = 3u
        }

        /// <summary>
        /// 正向线
        /// </summary>
        private EdgeInfo positiveLine;
        /// <summary>
        /// 负向线
        /// </summary>
        private EdgeInfo negativeLine;
        /// <summary>
        /// 中心线
        /// </summary>
        private EdgeInfo centerLine;
        /// <summary>
        /// 文档对象
        /// </summary>
        private Document doc;
        /// <summary>
        /// 墙ID
        /// </summary>
        private ElementId id;

        /// <summary>
        /// The three lines are the wall's positive face, negative face and center line, as passed
        /// to the constructor.
        /// </summary>
        public EdgeInfo PositiveLine { get { return positiveLine; } }
        public EdgeInfo NegativeLine { get { return negativeLine; } }
        public EdgeInfo CenterLine { get { return centerLine; } }
        public Document Doc { get { return doc; } }
        public ElementId Id { get { return id; } }

        /// <summary>
        /// 外墙判定和朝向找到标志
        /// </summary>
        private bool findedPositive;
        /// <summary>
        /// Set to true by AddNegativeFindedInfo and overwritten only by SetFindedInfos, as
        /// findedPositive is by AddPositiveFindedInfo.
        /// </summary>
        private bool findedNegative;
        /// <summary>
        /// 外墙判定找到标志
        /// </summary>
        public bool FindedPositive { get { return findedPositive; } }
        public bool FindedNegative { get { return findedNegative; } }
        /// <summary>
        /// 找到正向同向线列表
        /// </summary>
        private List<EdgeInfo> positiveFindedInfoList;

        /// <summary>
        /// 找到反向同向线列表
        /// </summary>
        private List<EdgeInfo> negativeFindedInfoList;
        /// <summary>
        /// 复制构造从
        /// </summary>
        public WallData(WallData rhs)
        {
            // The found flags and lists are not copied, so the copy starts with both flags false
            // and empty lists until SetFindedInfos is called.
            this.positiveFindedInfoList = new List<EdgeInfo>();
            this.negativeFindedInfoList = new List<EdgeInfo>();
            this.positiveLine = rhs.positiveLine;
            this.negativeLine = rhs.negativeLine;
            this.centerLine = rhs.centerLine;
            this.doc = rhs.doc;
            this.id = rhs.id;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public WallData(EdgeInfo positiveLine, EdgeInfo negativeLine, EdgeInfo centerLine, Document doc, ElementId id)
        {
            this.positiveFindedInfoList = new List<EdgeInfo>();
            this.negativeFindedInfoList = new List<EdgeInfo>();
            this.positiveLine = positiveLine;
            this.negativeLine = negativeLine;
            this.centerLine = centerLine;
            this.doc = doc;
            this.id = id;
        }

        /// <summary>
        /// 是否为外墙
        /// </summary>
        /// <param name="orientations">外墙朝向</param>
        public bool IsOutWall(ref OutWallOrientations orientations)
        {
            // A hit on only one side settles the direction at once, while hits on both sides need
            // the length check below.
            if (findedPositive && !findedNegative)
            {
                orientations = OutWallOrientations.OWO_Positive;
                return true;
            }
            else if (!findedPositive && findedNegative)
            {
                orientations = OutWallOrientations.OWO_Negative;
                return true;
            }
            else if (findedPositive && findedNegative)
            {
                // Example: with a 10 ft center line the limit is 5 ft, so a 6 ft segment with no
                // partner on the other side makes this an outer wall, but only 4 ft segments do
                // not.
                double halfCenterLineLength = this.CenterLine.Length() / 2.0;
                var outList = this.GetOutWallSegmentCenterLine();
                orientations = OutWallOrientations.OWO_Two_Sided;
                foreach (var item in outList)
                {
                    if (Geometry.GreaterThan(item.Length(), halfCenterLineLength))
                    {
                        return true;
                    }
                }
                // orientations stays OWO_Two_Sided even when the wall is rejected, so callers must
                // check the return value before using it.
                return false;
            }
            orientations = OutWallOrientations.OWO_None;
            return false;
        }

        public bool IsOutWallWithCenterLineSegment(Curve wallCenterLineSegment)
        {
            OutWallOrientations orientations = OutWallOrientations.OWO_None;
            return IsOutWallWithCenterLineSegment(wallCenterLineSegment, ref orientations);
        }

        /// <summary>
        /// Tries the positive side first, then the negative one, and reports the first side whose
        /// found segments do not overlap the given segment by 50 mm or more.
        /// </summary>
        public bool IsOutWallWithCenterLineSegment(Curve wallCenterLineSegment, ref OutWallOrientations orientations)
        {
            orientations = OutWallOrientations.OWO_None;
            // Wraps the Revit curve so that it can be compared with the stored EdgeInfo segments.
            var centerLine = new EdgeInfo(wallCenterLineSegment);

            bool overlaps = IntersectOutwallSegments(centerLine, positiveFindedInfoList);
            if (!overlaps)
            {
                orientations = OutWallOrientations.OWO_Positive;
                return true;
            }

            overlaps = IntersectOutwallSegments(centerLine, negativeFindedInfoList);
            if (!overlaps)
            {
                orientations = OutWallOrientations.OWO_Negative;
                return true;
            }

            return false;
        }

        private bool IntersectOutwallSegments(EdgeInfo wallCenterLineSegment, List<EdgeInfo> outwallSegments)
        {
            // Overlaps shorter than this 50 mm threshold are treated as touching and are ignored.
            double minLength = AssistFunc.mmToFeet(50);
            foreach (var outwallSegment in outwallSegments)
            {
                XYZ firstPnt = null;
                XYZ secondPnt = null;
                // The overlap type decides the case: touching end to end and no overlap never count as a hit, and
                // any other type is measured through the two returned points.
                var intersectionType = OverlapFinder.OverlapFind(wallCenterLineSegment, outwallSegment, ref firstPnt, ref secondPnt);
                switch (intersectionType)
                {
                    case Geometry.OverlapType._OT_Linked:
                        break;
                    case Geometry.OverlapType._OT_None:
                        break;
                    default:
                        // The distance between the two overlap points is the chord, which is the
                        // overlap length only for straight segments.
                        double dis = firstPnt.DistanceTo(secondPnt);
                        // 计算交线线段是否相等
                        if (wallCenterLineSegment.IsArc)
                        {
                            // For an arc, the bulge between the overlap points around the
                            // segment's center gives the arc, and its length replaces the chord.
                            double mBulge1 = Geometry.GetBulge(firstPnt, secondPnt, wallCenterLineSegment.Center, true);
                            var edgeInfo = new EdgeInfo(firstPnt, secondPnt, mBulge1);
                            dis = edgeInfo.Length();
                        }
                        if (Geometry.LessThan(dis, minLength))
                        {
                            continue;
                        }
                        // Returns at the first overlap that is long enough, so later segments are
                        // not checked.
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// /提取外墙分段中心线
        /// </summary>
        public List<EdgeInfo> GetOutWallSegmentCenterLine()
        {
            // Keeps each found segment that has no overlap of 50 mm or more with any segment on
            // the opposite side, negative segments first. A stretch that was found on both sides
            // is dropped from both.
            var result = new List<EdgeInfo>();
            foreach (var negativeSegment in negativeFindedInfoList)
            {
                if (!IntersectOutwallSegments(negativeSegment, positiveFindedInfoList))
                {
                    result.Add(negativeSegment);
                }
            }
            foreach (var positiveSegment in positiveFindedInfoList)
            {
                if (!IntersectOutwallSegments(positiveSegment, negativeFindedInfoList))
                {
                    result.Add(positiveSegment);
                }
            }
            return result;
        }

        public void SetFindedInfos(WallData wallData)
        {
            findedPositive = wallData.FindedPositive;

            // The lists are assigned by reference, so after this call both WallData objects share
            // the same lists, and an Add on either one shows in both.
            positiveFindedInfoList= wallData.positiveFindedInfoList;

            findedNegative = wallData.FindedNegative;

            negativeFindedInfoList = wallData.negativeFindedInfoList;
        }

        public void AddPositiveFindedInfo(EdgeInfo findedSegment)
        {
           this.findedPositive = true;
            positiveFindedInfoList.Add(findedSegment);
        }
        public void AddNegativeFindedInfo(EdgeInfo findedSegment)
        {
            this.findedNegative = true;
            negativeFindedInfoList.Add(findedSegment);
        }
        
        /// <summary>
        /// Two walls count as linked when any end of one center line is almost equal to any end of
        /// the other, whatever their direction.
        /// </summary>
        public bool Linked(WallData wallData)
        {
             if ((this.CenterLine.StartPoint.IsAlmostEqualTo(wallData.CenterLine.StartPoint)))
            {
                return true;
            }
            else if (this.CenterLine.StartPoint.IsAlmostEqualTo(wallData.CenterLine.EndPoint))
            {
                return true;
            }
            else if (this.CenterLine.EndPoint.IsAlmostEqualTo(wallData.CenterLine.StartPoint))
            {
                return true;
            }
            else if (this.CenterLine.EndPoint.IsAlmostEqualTo(wallData.CenterLine.EndPoint))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取外墙相对室内朝向
        /// </summary>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public bool GetOrientationOuterWall(ref XYZ orientation)
        {
            OutWallOrientations owo = OutWallOrientations.OWO_None;
            if (!IsOutWall(ref owo))
            {
                return false;
            }
            // For an arc wall, the start points are not used. The midpoints of the two face arcs
            // about the same center give the direction across the wall.
            if (positiveLine.IsArc)
            {
                //当产生重合点或夹角为平角或逆平角时（面），即baseVector和vector平行
                //直接获取外墙法向量
                XYZ normalZ = XYZ.BasisZ;
                // A negative bulge means the arc runs the other way, so the normal used for the
                // midpoint is flipped.
                if (Geometry.LessThan(positiveLine.Bulge, 0))
                {
                    normalZ = -XYZ.BasisZ;
                }
                XYZ arcCenter = null;
                Geometry.GetCenterWithBulge(positiveLine.StartPoint,
                    positiveLine.EndPoint, positiveLine.Bulge, ref arcCenter);

                XYZ directionP = Geometry.CalculatMidPoint(positiveLine.StartPoint,
                   positiveLine.EndPoint, arcCenter, normalZ);
                XYZ directionN = Geometry.CalculatMidPoint(negativeLine.StartPoint,
                    negativeLine.EndPoint, arcCenter, normalZ);
                // findedPositive is tested first, so a two-sided wall takes the positive-side
                // direction.
                if (findedPositive)
                {
                    // The result points from the positive face toward the negative face.
                    orientation = (directionN - directionP).Normalize();
                }
                else if (findedNegative)
                {
                    orientation = (directionP - directionN).Normalize();
                }
            }
            else
            {
                if (findedPositive)
                {
                    // Example: positive start (0,0,0) and negative start (0,0.5,0) give
                    // orientation (0,1,0), pointing from the positive face to the negative face.
                    orientation = (negativeLine.StartPoint - positiveLine.StartPoint).Normalize();

                }
                else if (findedNegative)
                {
                    // With hits only on the negative side, the direction is reversed and points
                    // from the negative face to the positive face.
                    orientation = (positiveLine.StartPoint - negativeLine.StartPoint).Normalize();
                }
            }
            return true;
        }
        /// <summary>
        /// 判断外墙朝向是否正确
        /// </summary>
        public bool IsOrientationRight(ref bool isOrientationRight)
        {
            OutWallOrientations owo = OutWallOrientations.OWO_None;
            if (!IsOutWall(ref owo))
            {
                return false;
            }
            Wall wall = null;
            try
            {
                // A failed lookup, or an element that is not a Wall, ends the check with false,
                // and isOrientationRight is left untouched.
                wall = Doc.GetElement(id) as Wall;
            }
            catch (Exception)
            {
                return false;
            }
            if (null == wall)
            {
                return false;
            }
            XYZ newOrientation = null;

            if (positiveLine.IsArc)
            {
                XYZ normalZ = XYZ.BasisZ;
                if (Geometry.LessThan(positiveLine.Bulge, 0))
                {
                    normalZ = -XYZ.BasisZ;
                }
                XYZ arcCenter = null;
                Geometry.GetCenterWithBulge(positiveLine.StartPoint,
                    positiveLine.EndPoint, positiveLine.Bulge, ref arcCenter);
                // For an arc, the expected direction is radial: away from the arc center through
                // the positive face's start when the positive side was found, and toward the
                // center otherwise.
                if (findedPositive)
                {
                    newOrientation = (positiveLine.StartPoint - arcCenter).Normalize();
                }
                else if (findedNegative)
                {
                    newOrientation = (arcCenter - positiveLine.StartPoint).Normalize();
                }
                else
                {
                    newOrientation = wall.Orientation;
                }
            }
            else
            {
                // Straight walls use the same start-point difference as GetOrientationOuterWall.
                if (findedPositive)
                {
                    newOrientation = (negativeLine.StartPoint - positiveLine.StartPoint).Normalize();

                }
                else if (findedNegative)
                {
                    newOrientation = (positiveLine.StartPoint - negativeLine.StartPoint).Normalize();
                }
                else
                {
                    newOrientation = wall.Orientation;
                }
            }
            // The return value only says whether the check could be made, and the answer itself is
            // in isOrientationRight. It is true when the computed direction equals the wall's own
            // Orientation within Geometry.IsEqual.
            isOrientationRight = false;
            if (Geometry.IsEqual(newOrientation, wall.Orientation))
            {
                isOrientationRight = true;
            }
            return true;
        }
    }
}
