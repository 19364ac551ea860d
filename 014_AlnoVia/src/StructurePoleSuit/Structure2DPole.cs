/*
 * Models a structural pole in plan as a centreline plus two offset side lines, one positive and
 * one negative. The centreline is either straight or an arc; an arc is stored only as its two ends
 * and a bulge. The static factories build a pole from a Revit wall or curve by offsetting side
 * points by half widths. Most instance methods take a node position and resolve it to the nearer
 * end through TestPointPositionType, then answer from that node's point of view: seen from the end
 * node, positive and negative sides swap, side starts and ends swap, and the bulge changes sign.
 * Side points, node positions, cross-section edges and the direction flag stay mutable through the
 * setters. Centre, radius and lengths are recomputed from the axis each time they are read.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using NorvaDor;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace AlnoVia.StructurePoleSuit
{
    /// <summary>
    /// Holds one pole's axis ends, bulge and four side-line corner points, plus a position for each
    /// end node and optional edges for varying cross sections. After construction the axis data
    /// never change; everything else can be rewritten through the setters.
    /// </summary>
    public class Structure2DPole
    {
        #region define

        /// <summary>
        /// Result of _SideLine, checked in this order: a collapsed side is reported as _ZeroLength
        /// before any direction test runs, so it is never reported as _Valide or _Reversed.
        /// </summary>
        public enum _tagSideLineValidType
        {
            _Valide = 0,    // 当前侧线 起始点按顺序
            _Reversed,  // 当前侧线 起始点顺序反向
            _ZeroLength,         // 当前侧线 长度 为零
        };

        /// <summary>
        /// Result of TestPointPositionType, which picks the nearer of the two node positions;
        /// _OtherPoint occurs only when both distances compare equal.
        /// </summary>
        public enum _tagPositionType
        {
            _StartNode = 0,   // 在起始点位置
            _EndNode,    // 在终止点位置
            _OtherPoint,    // 其他点位置
        };

        // 创建直线杆件
        public static Structure2DPole NewStructure2DPole( ElementId id, XYZ ptStart, XYZ ptEnd, double posiHalfWidth, double negaHalfWidth )
        {
            // Start and end need to differ, otherwise the difference is a zero vector and no axis
            // direction exists.
            XYZ ptDirect = ( ptEnd - ptStart ).Normalize();
            // negaDirect is the exact opposite of posiDirect. Each is then scaled by its own half
            // width, so the two sides can sit at different distances from the axis.
            XYZ posiDirect = NorvaDor.Geometry.RotateTo( ptDirect, -Math.PI / 2, XYZ.BasisZ );
            XYZ negaDirect = posiDirect.Negate();

            posiDirect *= posiHalfWidth;
            negaDirect *= negaHalfWidth;

            // Each side line is the axis translated by one fixed vector, so it stays parallel to
            // the axis and has the same length. Example: axis (0,0,0)→(10,0,0), widths 1 and 2,
            // unit posiDirect u: the positive side runs from u to (10,0,0)+u, and the negative
            // side from −2u to (10,0,0)−2u.
            XYZ ptPositivesStart = ptStart + posiDirect;
            XYZ ptPositiveEnd = ptEnd + posiDirect;

            XYZ ptNegativeStart = ptStart + negaDirect;
            XYZ ptNegativeEnd = ptEnd + negaDirect;

            // A bulge of 0 makes IsArcPole false, so every later branch treats this pole as
            // straight.
            return new Structure2DPole( id, ptStart, ptEnd, 0, ptPositivesStart, ptPositiveEnd, ptNegativeStart, ptNegativeEnd, true );
        }

        // 创建弧形杆件
        public static Structure2DPole NewStructure2DPole( ElementId id, XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ normal, double posiHalfWidth, double negaHalfWidth )
        {
            // Unless the arc normal is almost +Z (tolerance 0.0001), start and end are exchanged
            // before anything is derived. So a normal of −Z, or any tilted normal, stores the axis
            // in the opposite order to the input points, and the bulge below is computed from the
            // exchanged pair.
            if ( !normal.IsAlmostEqualTo( XYZ.BasisZ, 0.0001 ) )
            {
                XYZ exchangePt = ptStart;
                ptStart = ptEnd;
                ptEnd = exchangePt;
            }

            // The bulge is the only arc data kept. Center, Radius and every arc length are later
            // rebuilt from it and the two axis ends.
            double bulge = NorvaDor.Geometry.GetBulge( ptStart, ptEnd, ptCenter, true );
            // The radius is taken from the start point only. Both end-side points below are scaled
            // by this same radius, so an end point at a different distance from the centre is
            // moved onto this circle.
            double distAxis = ptCenter.DistanceTo( ptStart );

            // Positive side points sit radially outside the axis and negative ones inside.
            // Example: centre at the origin, start (5,0,0), widths 1 and 1 give a positive start
            // of (6,0,0) and a negative start of (4,0,0). If negaHalfWidth were larger than the
            // radius, the factor would turn negative and the point would land on the far side of
            // the centre.
            XYZ ptNormalPositiveStart = ( ptStart - ptCenter ).Normalize() * ( distAxis + posiHalfWidth );
            XYZ ptNormalPositiveEnd = ( ptEnd - ptCenter ).Normalize() * ( distAxis + posiHalfWidth );

            XYZ ptNormalNegaStart = ( ptStart - ptCenter ).Normalize() * ( distAxis - negaHalfWidth );
            XYZ ptNormalNegaEnd = ( ptEnd - ptCenter ).Normalize() * ( distAxis - negaHalfWidth );

            XYZ ptPositiveStart = ptCenter + ptNormalPositiveStart;
            XYZ ptPositiveEnd = ptCenter + ptNormalPositiveEnd;

            XYZ ptNegativeStart = ptCenter + ptNormalNegaStart;
            XYZ ptNegativeEnd = ptCenter + ptNormalNegaEnd;

            return new Structure2DPole( id, ptStart, ptEnd, bulge, ptPositiveStart, ptPositiveEnd, ptNegativeStart, ptNegativeEnd, true );
        }

        // 把墙体转化为结构杆件定义
        public static Structure2DPole TransformWallToStructure2DPole( Wall wall )
        {
            // The wall width is split evenly, half to each side.
            double width = wall.Width;
            Structure2DPole disposePole = null;
            // If the wall's Location is not a LocationCurve, this cast yields null and reading
            // Curve throws.
            Curve curve = ( wall.Location as LocationCurve ).Curve;
            XYZ ptStart = curve.GetHYEndPoint( 0 );
            XYZ ptEnd = curve.GetHYEndPoint( 1 );
            // Only Line and Arc are handled; any other curve type leaves disposePole null, and
            // that null is what the caller receives.
            Line line = curve as Line;
            if ( null != line )
            {
                disposePole = NewStructure2DPole( wall.Id, ptStart, ptEnd, width / 2, width / 2 );
            }

            Arc arc = curve as Arc;
            if ( null != arc )
            {
                disposePole = NewStructure2DPole( wall.Id, ptStart, ptEnd, arc.Center, arc.Normal, width / 2, width / 2 );
            }

            return disposePole;
        }

        // 把曲线转化为结构杆件定义
        public static Structure2DPole TransformWallToStructure2DPole( Curve curve, ElementId id, double posiWidth, double negaWidth )
        {
            // posiWidth and negaWidth are used directly as the half width of each side, whereas
            // the wall overload halves the wall width. Curves other than Line or Arc return null.
            Structure2DPole disposePole = null;
            XYZ ptStart = curve.GetHYEndPoint( 0 );
            XYZ ptEnd = curve.GetHYEndPoint( 1 );
            Line line = curve as Line;
            if ( null != line )
            {
                disposePole = NewStructure2DPole( id, ptStart, ptEnd, posiWidth, negaWidth );
            }

            Arc arc = curve as Arc;
            if ( null != arc )
            {
                disposePole = NewStructure2DPole( id, ptStart, ptEnd, arc.Center, arc.Normal, posiWidth, negaWidth );
            }

            return disposePole;
        }

        #endregion define

        #region attribute

        protected ElementId m_ComponentId;
        protected XYZ m_ptStart;
        protected XYZ m_ptEnd;
        /// <summary>
        /// Zero for a straight pole. Its sign selects the sweep direction in the length methods,
        /// the quarter-turn offsets in GetAngle, the winding sign and the arc normal in ToCurve.
        /// </summary>
        protected double m_Bulge;
        /// <summary>
        /// The four side corners are stored in axis order. Only the Cur… accessors translate them
        /// to a particular node's point of view.
        /// </summary>
        protected XYZ m_ptPositiveStart;
        protected XYZ m_ptPositiveEnd;
        protected XYZ m_ptNegativeStart;
        protected XYZ m_ptNegativeEnd;
        /// <summary>
        /// Set from the constructor argument and changed afterwards only by SetIsPositiveDirection;
        /// no geometry method here reads it.
        /// </summary>
        protected bool m_PositiveDirection;
        /// <summary>
        /// Node positions start at the axis ends and are what TestPointPositionType measures
        /// against. SetCurInNodePosition can move them away from m_ptStart and m_ptEnd.
        /// </summary>
        protected XYZ m_ptStartNodePosition;
        protected XYZ m_ptEndNodePosition;
        /// <summary>
        /// These edges stay null until a SetCurVariableCross_Section… method or the copy
        /// constructor assigns them.
        /// </summary>
        protected Edge m_VariableCross_SectionInPositiveStart;
        protected Edge m_VariableCross_SectionInPositiveEnd;
        protected Edge m_VariableCross_SectionInNegativeStart;
        protected Edge m_VariableCross_SectionInNegativeEnd;

        // 杆件的Revit Id
        public ElementId ComponentId
        {
            get { return m_ComponentId; }
        }

        // 是否为正向方向，正向方向的相关点存起来作为中心线的起始点，否则为终止点
        public bool IsPositiveDirection
        {
            get { return m_PositiveDirection; }
        }

        // 是否为弧形杆件
        public bool IsArcPole
        {
            // Straight or arc is decided by the bulge alone, so an arc whose bulge compares equal
            // to zero behaves as a straight pole.
            get { return !Geometry.IsEqual( m_Bulge, 0 ); }
        }

        // 中心线 信息
        // 这两个点是在 NewStructure2DPole 方法定义的时候传入的
        public XYZ StartPoint
        {
            get { return m_ptStart; }
        }

        public XYZ EndPoint
        {
            get { return m_ptEnd; }
        }

        public XYZ PositiveStartPoint
        {
            get { return m_ptPositiveStart; }
            set { m_ptPositiveStart = value; }
        }

        public XYZ PositiveEndPoint
        {
            get { return m_ptPositiveEnd; }
            set { m_ptPositiveEnd = value; }
        }

        public XYZ NegativeStartPoint
        {
            get { return m_ptNegativeStart; }
            set { m_ptNegativeStart = value; }
        }

        public XYZ NegativeEndPoint
        {
            get { return m_ptNegativeEnd; }
            set { m_ptNegativeEnd = value; }
        }

        // 门梁，窗影响杆件的截面
        public Edge VariableCross_SectionInPositiveStart
        {
            get { return m_VariableCross_SectionInPositiveStart; }
        }

        public Edge VariableCross_SectionInPositiveEnd
        {
            get { return m_VariableCross_SectionInPositiveEnd; }
        }

        public Edge VariableCross_SectionInNegativeStart
        {
            get { return m_VariableCross_SectionInNegativeStart; }
        }

        public Edge VariableCross_SectionInNegativeEnd
        {
            get { return m_VariableCross_SectionInNegativeEnd; }
        }

        // 当前侧线凸度
        public double Bulge
        {
            get { return m_Bulge; }
        }

        // 当点沿起始点指向终止点方向的右侧，则正方向为正（相当于右侧正方向与当前指向方向向量的叉乘为正）
        public double PositiveHalfWidth
        {
            get
            {
                // Measured from the positive start point only: moving PositiveStartPoint changes
                // this value, while PositiveEndPoint has no effect. Arc example: axis radius 5
                // with the positive start 6 from the centre gives 1. In the straight case it is
                // the distance from the point to its foot on the axis.
                double distance = 0;
                if ( IsArcPole )
                {
                    XYZ ptCenter = null;

                    // 注意，因为传入的点为逻辑上的起始、终止点，因此使用逻辑的起始点终止点计算 圆心点
                    Geometry.GetCenterWithBulge( m_ptStart, m_ptEnd, m_Bulge, ref ptCenter );
                    distance = m_ptPositiveStart.DistanceTo( ptCenter ) - Radius;
                }
                else
                {
                    distance = Geometry.CalculateFootPoint( m_ptStart, m_ptEnd, m_ptPositiveStart ).DistanceTo( m_ptPositiveStart );
                }

                return distance;
            }
        }

        public double NegativeHalfWidth
        {
            get
            {
                double distance = 0;
                if ( IsArcPole )
                {
                    XYZ ptCenter = null;

                    // 注意，因为传入的点为逻辑上的起始、终止点，因此使用逻辑的起始点终止点计算 圆心点
                    Geometry.GetCenterWithBulge( m_ptStart, m_ptEnd, m_Bulge, ref ptCenter );
                    // Mirror of the positive case for the inner side, so the side's distance is
                    // subtracted from the radius. A start point 4 from the centre of a radius-5
                    // axis gives 1.
                    distance = Radius - m_ptNegativeStart.DistanceTo( ptCenter );
                }
                else
                {
                    distance = Geometry.CalculateFootPoint( m_ptStart, m_ptEnd, m_ptNegativeStart ).DistanceTo( m_ptNegativeStart );
                }

                return distance;
            }
        }

        // 注意：圆心只有 Bulge 不是 0 才存在
        public XYZ Center
        {
            get
            {
                // A straight pole has no centre, and callers get null here.
                if ( Geometry.IsEqual( m_Bulge, 0 ) )
                    return null;


                XYZ ptCenter = null;
                // Recomputed from the axis ends and bulge on every access; nothing is cached.
                Geometry.GetCenterWithBulge( m_ptStart, m_ptEnd, m_Bulge, ref ptCenter );

                return ptCenter;
            }
        }

        // 仅支持直边构件 or 弧形边构件
        public double Radius
        {
            get
            {
                // A straight pole reports double.MaxValue instead of a radius.
                if ( Geometry.IsEqual( m_Bulge, 0 ) )
                    return double.MaxValue;

                double radius = 0.0;
                Geometry.GetRadiusWithBulge( m_ptStart, m_ptEnd, m_Bulge, ref radius );

                return radius;
            }
        }
        #endregion attribute

        #region method info

        public double Length()
        {
            // Arc length is the angular sweep times the radius. The sweep runs from the start ray
            // to the end ray for a non-negative bulge, and the other way for a negative one.
            // Example: a sweep of π/2 on radius 4 gives 2π ≈ 6.28. A straight pole returns the
            // distance between its ends.
            if ( IsArcPole )
            {
                XYZ ptCenter = Center;
                double radius = Radius;

                // 注意：求射线方向角度
                double startAngel = Geometry.getAngle( ptCenter, m_ptStart );
                double endAngle = Geometry.getAngle( ptCenter, m_ptEnd );

                return ( Geometry.LessThan( m_Bulge, 0 ) ? Geometry.BetweenTheAngles( endAngle, startAngel, true ) : Geometry.BetweenTheAngles( startAngel, endAngle, true ) ) * radius;
            }
            else
            {
                return m_ptStart.DistanceTo( m_ptEnd );
            }
        }

        public double PositiveSideLineLength()
        {
            // Uses the axis centre but this side's own radius, taken from its start point.
            // Example: axis radius 5, half width 1 and a quarter sweep make the positive side
            // 6·π/2 ≈ 9.42 long.
            if ( IsArcPole )
            {
                XYZ ptCenter = Center;
                double radius = ptCenter.DistanceTo( m_ptPositiveStart );

                // 注意：求射线方向角度
                double startAngel = Geometry.getAngle( ptCenter, m_ptPositiveStart );
                double endAngle = Geometry.getAngle( ptCenter, m_ptPositiveEnd );

                return ( Geometry.LessThan( m_Bulge, 0 ) ? Geometry.BetweenTheAngles( endAngle, startAngel, true ) : Geometry.BetweenTheAngles( startAngel, endAngle, true ) ) * radius;
            }
            else
            {
                return m_ptPositiveStart.DistanceTo( m_ptPositiveEnd );
            }
        }

        public double NegativeSideLineLength()
        {
            // Same as the positive side but on the inner radius; with the numbers above, the
            // negative side is 4·π/2 ≈ 6.28 long.
            if ( IsArcPole )
            {
                XYZ ptCenter = Center;
                double radius = ptCenter.DistanceTo( m_ptNegativeStart );

                // 注意：求射线方向角度
                double startAngel = Geometry.getAngle( ptCenter, m_ptNegativeStart );
                double endAngle = Geometry.getAngle( ptCenter, m_ptNegativeEnd );

                return ( Geometry.LessThan( m_Bulge, 0 ) ? Geometry.BetweenTheAngles( endAngle, startAngel, true ) : Geometry.BetweenTheAngles( startAngel, endAngle, true ) ) * radius;
            }
            else
            {
                return m_ptNegativeStart.DistanceTo( m_ptNegativeEnd );
            }
        }

        // 基于中心线作垂线求得的点
        public XYZ CalculateFootPointOnAxis( XYZ pt )
        {
            if ( IsArcPole )
            {
                // 弧形杆件：沿圆心到该点的方向投影到中心弧上
                XYZ ptCenter = Center;
                // The point is moved along its ray from the centre onto the axis circle, and its
                // own distance from the centre is discarded.
                XYZ ptRadius = ( ( pt - ptCenter ).Normalize() ) * Radius;

                return ptCenter + ptRadius;
            }
            else
            {
                return NorvaDor.Geometry.CalculateFootPoint( m_ptStart, m_ptEnd, pt );
            }
        }

        // 当前侧线是否有效
        public _tagSideLineValidType IsValidSideLineOfPositive()
        {
            // Checks the stored positive side in stored order, not from any node's point of view.
            return _SideLine( m_ptPositiveStart, m_ptPositiveEnd );
        }


        // 当前侧线是否有效
        public _tagSideLineValidType IsValidSideLineOfNegative()
        {
            return _SideLine( m_ptNegativeStart, m_ptNegativeEnd );
        }

        // 判断侧线与中心线方向是否相同，为了构建多边形
        private _tagSideLineValidType _SideLine( XYZ ptStart, XYZ ptEnd )
        {
            // Coincident ends are tested first, with IsAlmostEqualTo's default tolerance, because
            // a zero-length side has no direction to compare.
            if ( ptStart.IsAlmostEqualTo( ptEnd ) )
            {
                return _tagSideLineValidType._ZeroLength;
            }


            if ( IsArcPole )
            {
                // 相对圆心的向量叉乘后方向应当相同，否则就是 顺序 错误

                XYZ ptCenter = Center;
                // Compares the turning sense about the centre. The axis's start-to-end cross
                // product and the side's cross product must point the same way; if the side's
                // points have been swapped around the centre, its normal is opposite.
                XYZ vStart = ( m_ptStart - ptCenter );
                XYZ vEnd = ( m_ptEnd - ptCenter );
                XYZ normalAxis = ( vStart.CrossProduct( vEnd ) ).Normalize();

                XYZ vStartSide = ( ptStart - ptCenter );
                XYZ vEndSide = ( ptEnd - ptCenter );
                XYZ normalSide = ( vStartSide.CrossProduct( vEndSide ) ).Normalize();

                if ( normalAxis.IsAlmostEqualTo( normalSide ) )
                {
                    return _tagSideLineValidType._Valide;
                }
                else
                {
                    return _tagSideLineValidType._Reversed;
                }
            }
            else
            {
                XYZ vSide = ptEnd - ptStart;

                // 方向相同才是直线有效
                if ( Geometry.LessThan( ( m_ptEnd - m_ptStart ).AngleTo( vSide ), Math.PI / 2 ) )
                {
                    return _tagSideLineValidType._Valide;
                }
                else
                {
                    return _tagSideLineValidType._Reversed;
                }
            }
        }

        public bool SameAs( Structure2DPole rhs )
        {
            // Matches the same geometry regardless of travel direction: either equal ends and
            // equal bulge, or swapped ends with the bulge negated. Example: (0,0)→(10,0) with
            // bulge 0.5 matches (10,0)→(0,0) with bulge −0.5. Ids, side points and widths are not
            // compared.
            if ( m_ptStart.IsAlmostEqualTo( rhs.m_ptStart, 0.0001 )
                && m_ptEnd.IsAlmostEqualTo( rhs.m_ptEnd, 0.0001 )
                && Geometry.IsEqual( m_Bulge, rhs.m_Bulge ) )
            {
                return true;
            }

            if ( m_ptStart.IsAlmostEqualTo( rhs.m_ptEnd, 0.0001 )
                && m_ptEnd.IsAlmostEqualTo( rhs.m_ptStart, 0.0001 )
                && Geometry.IsEqual( -m_Bulge, rhs.m_Bulge ) )
            {
                return true;
            }

            return false;
        }

        // 获取当前节点所在的位置信息
        public _tagPositionType TestPointPositionType( XYZ ptCurNodePos )
        {
            // Every point is assigned to whichever node position is nearer, however far from the
            // pole it lies. Example: with nodes (0,0) and (10,0), the point (1,0) gives _StartNode
            // and (12,7) gives _EndNode; only points equidistant from both, such as (5,3), give
            // _OtherPoint.
            double distStart = m_ptStartNodePosition.DistanceTo( ptCurNodePos );
            double distEnd = m_ptEndNodePosition.DistanceTo( ptCurNodePos );

            if ( Geometry.LessThan( distStart, distEnd ) )
            {
                return _tagPositionType._StartNode;
            }
            else if ( Geometry.GreaterThan( distStart, distEnd ) )
            {
                return _tagPositionType._EndNode;
            }
            else
            {
                return _tagPositionType._OtherPoint;
            }
        }

        // 近似确定节点的角度信息 默认将向量直接无偏转的在X上射线的角度视为当前节点角度
        public bool GetAngle( XYZ ptCurNodePos, ref double curAngle )
        {
            // Yields the direction leaving the given node along the pole; a straight pole uses the
            // ray towards the other end. For _OtherPoint, curAngle is left untouched and false is
            // returned.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                if ( !IsArcPole )
                {
                    curAngle = Geometry.getAngle( m_ptStart, m_ptEnd );
                }
                else
                {
                    // On an arc, the angle is the ray from the centre to the node turned by a
                    // quarter turn. The sign of that turn depends on the bulge sign and is
                    // opposite at the two ends, just as the straight case uses the reversed ray at
                    // the end node.
                    if ( Geometry.LessThan( m_Bulge, 0 ) )
                    {
                        XYZ ptCenter = new XYZ( 0, 0, 0 );
                        Geometry.GetCenterWithBulge( m_ptStart, m_ptEnd, m_Bulge
                            , ref ptCenter );

                        curAngle = Geometry.getAngle( ptCenter, m_ptStart );
                        curAngle = Geometry.formatAngle( curAngle - Math.PI / 2 );
                    }
                    else
                    {
                        XYZ ptCenter = new XYZ( 0, 0, 0 );
                        Geometry.GetCenterWithBulge( m_ptStart, m_ptEnd, m_Bulge
                            , ref ptCenter );

                        curAngle = Geometry.getAngle( ptCenter, m_ptStart );
                        curAngle = Geometry.formatAngle( curAngle + Math.PI / 2 );
                    }
                }
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                if ( !IsArcPole )
                {
                    curAngle = Geometry.getAngle( m_ptEnd, m_ptStart );
                }
                else
                {
                    if ( Geometry.LessThan( m_Bulge, 0 ) )
                    {
                        XYZ ptCenter = new XYZ( 0, 0, 0 );
                        Geometry.GetCenterWithBulge( m_ptStart, m_ptEnd, m_Bulge
                            , ref ptCenter );

                        curAngle = Geometry.getAngle( ptCenter, m_ptEnd );
                        curAngle = Geometry.formatAngle( curAngle + Math.PI / 2 );
                    }
                    else
                    {
                        XYZ ptCenter = new XYZ( 0, 0, 0 );
                        Geometry.GetCenterWithBulge( m_ptStart, m_ptEnd, m_Bulge
                            , ref ptCenter );

                        curAngle = Geometry.getAngle( ptCenter, m_ptEnd );
                        curAngle = Geometry.formatAngle( curAngle - Math.PI / 2 );
                    }
                }
                return true;
            }
            else
            {
                // 当前节点既不是起始节点 也不是终止节点
                return false;   // wrong parameter from the calling func for the ptCurNodePos
            }
        }

        // 在该节点上的方向信息
        public bool GetWinding( XYZ ptCurNodePos, ref int winding )
        {
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );
            if ( _tagPositionType._StartNode == nodePos )
            {
                // An arc with a positive bulge gives +1 at the start node and −1 at the end node,
                // and a negative bulge swaps these. A straight pole ends at 0 because a zero bulge
                // is not less than 0, so the later override never fires.
                winding = 1;
                if ( !IsArcPole )
                {
                    winding = 0;
                }

                if ( Geometry.LessThan( m_Bulge, 0 ) )
                {
                    winding = -1;
                }
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                winding = -1;
                if ( !IsArcPole )
                {
                    winding = 0;
                }

                if ( Geometry.LessThan( m_Bulge, 0 ) )
                {
                    winding = 1;
                }
                return true;
            }
            else
            {
                return false;   // wrong parameter from the calling func for the ptCurNodePos
            }
        }

        //根据参数和点的关系确定参数是否为正向的
        public void SetIsPositiveDirection( XYZ ptCurNodePos )
        {
            // A point classified as _OtherPoint leaves m_PositiveDirection unchanged.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点 为出发点 ,为正向
                m_PositiveDirection = true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 为出发点
                m_PositiveDirection = false;
            }
        }

        // 当前节点的另一端节点位置
        public XYZ CurOutNodePosition( XYZ ptCurNodePos )
        {
            // Returns the other node's current position, which may differ from the axis end after
            // SetCurInNodePosition.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，另一端为 终止点
                return m_ptEndNodePosition;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，另一端为 起始点
                return m_ptStartNodePosition;
            }
            else
            {
                return null;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }

        // 设置当前节点的位置
        public void SetCurInNodePosition( XYZ ptCurNodePos, XYZ newPosition )
        {
            // Classification uses the current node positions, so moving a node changes what later
            // calls treat as that node. The axis ends, bulge and side points are not touched, and
            // _OtherPoint changes nothing.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点
                m_ptStartNodePosition = newPosition;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点
                m_ptEndNodePosition = newPosition;
            }
        }

        // 从当前节点出发的凸度
        public double CurBulge( XYZ ptCurNodePos )
        {
            double curBulge = 0.0;
            // A straight pole returns 0 for any point; an arc also returns 0 when the point is
            // _OtherPoint.
            if ( !IsArcPole )
            {
                return curBulge; // 当前是直线单线构件
            }

            // 当前构件属于弧形构件
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            // Walking the arc from the end node reverses it and so negates the bulge, the same
            // rule SameAs applies.
            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点
                curBulge = m_Bulge;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，凸度取反
                curBulge = -m_Bulge;
            }

            return curBulge;
        }

        // 从当前节点出发的正向侧线起点
        public XYZ CurPositiveStartPoint( XYZ ptCurNodePos )
        {
            // From the end node the pole is walked backwards, so its positive (right-hand) side is
            // the stored negative side, and that side begins at its stored end. Every Cur… getter
            // and setter below follows this same swap.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                return m_ptPositiveStart;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 正向起始 点点
                // 边界正向的概念使用 起始点相互连接，终止点相互连接
                return m_ptNegativeEnd;
            }
            else
            {
                return null;    // wrong parameter from the calling func for the ptCurNodePos
            }


        }
        /// <summary>
        /// End-node view: the positive side ends where the stored negative side starts.
        /// </summary>
        public XYZ CurPositiveEndPoint( XYZ ptCurNodePos )
        {
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                return m_ptPositiveEnd;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 正向起始 点点
                // 边界正向的概念使用 起始点相互连接，终止点相互连接
                return m_ptNegativeStart;
            }
            else
            {
                return null;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }
        /// <summary>
        /// The setters write exactly the fields the matching getters read for the same node. A
        /// point written through the end node therefore lands on the stored negative side and is
        /// read back unchanged through the same node.
        /// </summary>
        public bool SetCurPositiveStartPoint( XYZ ptCurNodePos, XYZ ptNewPos )
        {
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                m_ptPositiveStart = ptNewPos;
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 正向起始 点点
                // 边界正向的概念使用 起始点相互连接，终止点相互连接
                m_ptNegativeEnd = ptNewPos;
                return true;
            }
            else
            {
                return false;    // wrong parameter from the calling func for the ptCurNodePos
            }


        }
        public bool SetCurPositiveEndPoint( XYZ ptCurNodePos, XYZ ptNewPos )
        {
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                m_ptPositiveEnd = ptNewPos;
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 正向起始 点点
                // 边界正向的概念使用 起始点相互连接，终止点相互连接
                m_ptNegativeStart = ptNewPos;
                return true;
            }
            else
            {
                return false;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }

        // 从当前节点出发的反向侧线起点
        public XYZ CurNegativeStartPoint( XYZ ptCurNodePos )
        {
            // From the end node, the negative side is the stored positive side walked from its
            // end.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                return m_ptNegativeStart;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 反向起始 点点
                // 反向的概念使用 起始点相互连接，终止点相互连接
                return m_ptPositiveEnd;
            }
            else
            {
                return null;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }
        public XYZ CurNegativeEndPoint( XYZ ptCurNodePos )
        {
            // End-node view: the negative side ends where the stored positive side starts.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                return m_ptNegativeEnd;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 反向起始 点点
                // 反向的概念使用 起始点相互连接，终止点相互连接
                return m_ptPositiveStart;
            }
            else
            {
                return null;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }
        public bool SetCurNegativeStartPoint( XYZ ptCurNodePos, XYZ ptNewPos )
        {
            // Writes the same field that CurNegativeStartPoint reads for the same node;
            // _OtherPoint writes nothing and returns false.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                m_ptNegativeStart = ptNewPos;
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 反向起始 点点
                // 反向的概念使用 起始点相互连接，终止点相互连接
                m_ptPositiveEnd = ptNewPos;
                return true;
            }
            else
            {
                return false;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }
        public bool SetCurNegativeEndPoint( XYZ ptCurNodePos, XYZ ptNewPos )
        {
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                m_ptNegativeEnd = ptNewPos;
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 反向起始 点点
                // 反向的概念使用 起始点相互连接，终止点相互连接
                m_ptPositiveStart = ptNewPos;
                return true;
            }
            else
            {
                return false;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }


        //////////////////////////////////////////////////////////////////////////
        // 包含开门，开窗的情况
        public bool SetCurVariableCross_SectionInPositiveStartPoint( XYZ ptCurNodePos, Edge newCrossSection )
        {
            // Cross-section edges use the same side and end swap as the side points, so the edge
            // lands on the corner that CurPositiveStartPoint would return for the same node.
            // _OtherPoint stores nothing.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                m_VariableCross_SectionInPositiveStart = newCrossSection;
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 正向起始 点点
                // 边界正向的概念使用 起始点相互连接，终止点相互连接
                m_VariableCross_SectionInNegativeEnd = newCrossSection;
                return true;
            }
            else
            {
                return false;    // wrong parameter from the calling func for the ptCurNodePos
            }


        }

        public bool SetCurVariableCross_SectionInPositiveEndPoint( XYZ ptCurNodePos, Edge newCrossSection )
        {
            // Same swap as CurPositiveEndPoint: from the end node this edge belongs to the stored
            // negative start corner.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                m_VariableCross_SectionInPositiveEnd = newCrossSection;
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 正向起始 点点
                // 边界正向的概念使用 起始点相互连接，终止点相互连接
                m_VariableCross_SectionInNegativeStart = newCrossSection;
                return true;
            }
            else
            {
                return false;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }

        public bool SetCurVariableCross_SectionInNegativeStartPoint( XYZ ptCurNodePos, Edge newCrossSection )
        {
            // Same swap as CurNegativeStartPoint: from the end node this edge belongs to the
            // stored positive end corner.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                m_VariableCross_SectionInNegativeStart = newCrossSection;
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 反向起始 点点
                // 反向的概念使用 起始点相互连接，终止点相互连接
                m_VariableCross_SectionInPositiveEnd = newCrossSection;
                return true;
            }
            else
            {
                return false;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }

        public bool SetCurVariableCross_SectionInNegativeEndPoint( XYZ ptCurNodePos, Edge newCrossSection )
        {
            // Same swap as CurNegativeEndPoint: from the end node this edge belongs to the stored
            // positive start corner.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );

            if ( _tagPositionType._StartNode == nodePos )
            {
                // 当前参数的点击到的是 起始点  的情况下，当前节点的 Forge空间 的点信息
                m_VariableCross_SectionInNegativeEnd = newCrossSection;
                return true;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                // 当前参数的点击到的是 终止点 的情况下，当前节点 的 反向起始 点点
                // 反向的概念使用 起始点相互连接，终止点相互连接
                m_VariableCross_SectionInPositiveStart = newCrossSection;
                return true;
            }
            else
            {
                return false;    // wrong parameter from the calling func for the ptCurNodePos
            }
        }


        //////////////////////////////////////////////////////////////////////////
        //
        // 1: 求取实际的线段长度
        // assistant info

        public double GetLengthCurrentEndToPoint( XYZ ptCurNodePos, XYZ point )
        {
            double length = 0.0;

            // 总是得到，那一端为当前节点，这样才能得到长度 
            XYZ ptNodePos = XYZ.Zero;
            // The node is identified through the node positions, but the distance is measured from
            // the axis end m_ptStart or m_ptEnd. _OtherPoint yields 0.
            _tagPositionType nodePos = TestPointPositionType( ptCurNodePos );
            bool isPositive = true;
            if ( _tagPositionType._StartNode == nodePos )
            {
                ptNodePos = m_ptStart;
            }
            else if ( _tagPositionType._EndNode == nodePos )
            {
                isPositive = false;
                ptNodePos = m_ptEnd;
            }
            else
            {
                return length;    // wrong parameter from the calling func for this ptCurNodePos
            }

            if ( IsArcPole )
            {
                XYZ ptCenter = Center;

                // Measuring from the end node reverses the sweep, and so does a negative bulge;
                // when both apply they cancel out. Example: radius 5 and a point a quarter sweep
                // away give 5·π/2 ≈ 7.85.
                if ( Geometry.LessThan( m_Bulge, 0 ) )
                {
                    isPositive = !isPositive;
                }

                // 注意：求射线方向角度
                double startAngel = Geometry.getAngle( ptCenter, ptNodePos );
                double endAngle = Geometry.getAngle( ptCenter, point );
                double pointAngle = 0.0;
                if ( isPositive )
                {

                    pointAngle = Geometry.BetweenTheAngles( startAngel, endAngle, true );

                }
                else
                {
                    pointAngle = Geometry.BetweenTheAngles( endAngle, startAngel, true );
                }

                length = pointAngle * Radius;
            }
            else
            {
                // For a straight pole this is the plain distance, so the point need not lie on the
                // axis.
                length = ptNodePos.DistanceTo( point );
            }

            return length;
        }

        //
        // 2: 自身情况转换 为Curve信息
        //
        //     isBound
        //     Making the output to be Bounded or not
        //
        // Returns:
        //     output curve
        public Curve ToCurve( Document doc, bool isBound )
        {
            if ( IsArcPole )
            {
                // 注意：在kernel的计算中这个方法认为Z面是朝Z上的,所以法线为正向
                XYZ normal = XYZ.BasisZ;
                // A negative bulge flips the normal to −Z, so the mid point is taken on the arc
                // turning the other way.
                if ( Geometry.LessThan( Bulge, 0 ) )
                {
                    normal = -normal;
                }

                // 普通弧构件计算弧线上一点作为三点拟合弧的第三点，三点拟合弧需要不共线的3个点
                if ( isBound )
                {
                    // The bounded arc is built through the stored axis ends, so its ends match
                    // StartPoint and EndPoint.
                    XYZ midP = Geometry.CalculatMidPoint( StartPoint, EndPoint, Center, normal );
                    return Arc.Create( StartPoint, EndPoint, midP );
                }
                else
                {
                    XYZ center = Center;
                    double radius = Radius;

                    // For an unbounded result, three points on the full axis circle are used: the
                    // centre minus and plus the radius along X, and a third from RotateTo with an
                    // angle one degree short of π about the normal.
                    XYZ xRadius = center - ( XYZ.BasisX * radius );
                    XYZ yRadius = center + ( Geometry.RotateTo( XYZ.BasisX,
                        Math.PI - Math.PI / 180, normal ) * radius );
                    XYZ zRadius = center + ( XYZ.BasisX * radius );

                    return Arc.Create( xRadius, yRadius, zRadius );
                }
            }
            else
            {
                // A straight pole passes start and end to HYGetBound, or the start plus the
                // start-to-end vector to HYGetUnBound.
                if ( isBound )
                    return ObmeMexEx.HYGetBound( StartPoint, EndPoint );
                else
                    return ObmeMexEx.HYGetUnBound( StartPoint, ( EndPoint - StartPoint ) );
            }
        }
        #endregion method info

        #region construction

        /// <summary>
        /// All points and the id stay null and the bulge stays 0; any method that reads a point
        /// before the fields are assigned fails.
        /// </summary>
        protected Structure2DPole()
        {
            m_PositiveDirection = true;
        }

        public Structure2DPole( Structure2DPole rhs )
        {
            // References are copied, so this pole shares its XYZ and Edge objects with rhs. Node
            // positions are not taken from rhs but reset to the axis ends.
            m_PositiveDirection = true;

            m_ComponentId = rhs.m_ComponentId;
            m_ptStart = rhs.m_ptStart;
            m_ptEnd = rhs.m_ptEnd;
            m_Bulge = rhs.m_Bulge;
            m_ptPositiveStart = rhs.m_ptPositiveStart;
            m_ptPositiveEnd = rhs.m_ptPositiveEnd;
            m_ptNegativeStart = rhs.m_ptNegativeStart;
            m_ptNegativeEnd = rhs.m_ptNegativeEnd;

            m_PositiveDirection = rhs.m_PositiveDirection;

            m_ptStartNodePosition = m_ptStart;
            m_ptEndNodePosition = m_ptEnd;

            m_VariableCross_SectionInPositiveStart = rhs.m_VariableCross_SectionInPositiveStart;
            m_VariableCross_SectionInPositiveEnd = rhs.m_VariableCross_SectionInPositiveEnd;
            m_VariableCross_SectionInNegativeStart = rhs.m_VariableCross_SectionInNegativeStart;
            m_VariableCross_SectionInNegativeEnd = rhs.m_VariableCross_SectionInNegativeEnd;
        }

        public Structure2DPole( ElementId componentId, XYZ ptStart, XYZ ptEnd, double bulge, XYZ ptPositiveStart
            , XYZ ptPositiveEnd, XYZ ptNegativeStart, XYZ ptNegativeEnd, bool positiveDirection )
        {
            // The default true is immediately replaced by the argument. Node positions start at
            // the axis ends, and the cross-section edges stay null.
            m_PositiveDirection = true;

            m_ComponentId = componentId;
            m_ptStart = ptStart;
            m_ptEnd = ptEnd;
            this.m_Bulge = bulge;
            m_ptPositiveStart = ptPositiveStart;
            m_ptPositiveEnd = ptPositiveEnd;
            m_ptNegativeStart = ptNegativeStart;
            m_ptNegativeEnd = ptNegativeEnd;

            m_PositiveDirection = positiveDirection;

            m_ptStartNodePosition = m_ptStart;
            m_ptEndNodePosition = m_ptEnd;


        }
        #endregion construction
    }
}
