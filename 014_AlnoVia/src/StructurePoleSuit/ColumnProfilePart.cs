/*
 * Models a segment that can be lengthened or shortened along its own line or arc while one end
 * stays fixed. The constructor records the wall length and an extension amount. ResetEndWithCurve
 * is given the node that stays; it moves the opposite end so the segment measures ExtendLength
 * plus the value from CalculateInnerLength, then rebuilds both side lines from the new centerline
 * through UpdateSideline. Start and end node positions are copied from the moved endpoints, so
 * later node lookups see the new ends.
 */
using Autodesk.Revit.DB;
using AlnoVia.Utils;
using NorvaDor;
using System;

namespace AlnoVia.StructurePoleSuit
{
    public class ColumnProfilePart : Structure2DPole
    {
        private int _Number;
        private double _ExtendLength;
        /// <summary>
        /// Centerline Length() taken at construction; moving the endpoints later does not update
        /// it.
        /// </summary>
        private double _WallLength;
        private bool _Checked;

        public int Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        public double ExtendLength
        {
            get
            {
                return _ExtendLength;
            }
            set
            {
                // Values rejected by ValidatingOfExtendLength are ignored without error, so the
                // previous extension stays in place.
                if (ValidatingOfExtendLength(value))
                {
                    _ExtendLength = value;
                }
            }
        }

        public double WallLength
        {
            get
            {
                return _WallLength;
            }
        }

        public bool Checked
        {
            get { return _Checked; }
            set { _Checked = value; }
        }

        private ColumnProfilePart() : base()
        {

        }
        public ColumnProfilePart(ColumnProfilePart rhs) :
          base(rhs)
        {
            m_ComponentId = rhs.m_ComponentId;
            m_ptStart = rhs.m_ptStart;
            m_ptEnd = rhs.m_ptEnd;
            m_Bulge = rhs.m_Bulge;
            m_ptPositiveStart = rhs.m_ptPositiveStart;
            m_ptPositiveEnd = rhs.m_ptPositiveEnd;
            m_ptNegativeStart = rhs.m_ptNegativeStart;
            m_ptNegativeEnd = rhs.m_ptNegativeEnd;
            m_PositiveDirection = rhs.m_PositiveDirection;
            _Number = rhs._Number;
            _ExtendLength = rhs._ExtendLength;
            _Checked = rhs._Checked;
            this._WallLength = rhs.WallLength;
            // Node positions are taken from this copy's endpoints rather than from rhs's node
            // positions, so the copy's nodes sit exactly at its segment ends.
            this.m_ptStartNodePosition = m_ptStart;
            this.m_ptEndNodePosition = m_ptEnd;
            this.m_VariableCross_SectionInPositiveStart = rhs.m_VariableCross_SectionInPositiveStart;
            this.m_VariableCross_SectionInPositiveEnd = rhs.m_VariableCross_SectionInPositiveEnd;
            this.m_VariableCross_SectionInNegativeStart = rhs.m_VariableCross_SectionInNegativeStart;
            this.m_VariableCross_SectionInNegativeEnd = rhs.m_VariableCross_SectionInNegativeEnd;
        }

        public ColumnProfilePart(ElementId componentId,
          XYZ ptStart,
          XYZ ptEnd,
          double bulge,
          XYZ ptPositiveStart,
          XYZ ptPositiveEnd,
          XYZ ptNegativeStart,
          XYZ ptNegativeEnd,
          bool positiveDirection,
          int number,
          double extendLength,
          bool isChecked)
          : base(componentId, ptStart, ptEnd, bulge, ptPositiveStart, ptPositiveEnd, ptNegativeStart, ptNegativeEnd, positiveDirection)
        {
            m_ComponentId = componentId;
            m_ptStart = ptStart;
            m_ptEnd = ptEnd;
            m_Bulge = bulge;
            m_ptPositiveStart = ptPositiveStart;
            m_ptPositiveEnd = ptPositiveEnd;
            m_ptNegativeStart = ptNegativeStart;
            m_ptNegativeEnd = ptNegativeEnd;
            m_PositiveDirection = positiveDirection;
            _Number = number;
            _Checked = isChecked;
            // Wall length comes from the base Length() of the geometry just stored above.
            _WallLength = Length();
            // An extension longer than the wall is replaced by half the summed side widths plus
            // MMToFeet(100.0); for example, half-widths of 0.4 and 0.6 give 0.5 plus that amount.
            if (Geometry.LessThan(_WallLength, extendLength))
            {
                _ExtendLength = ((PositiveHalfWidth + NegativeHalfWidth) / 2.0) + TopologySearch.LoopSearch.Common.MMToFeet(100.0);
            }
            else
            {
                _ExtendLength = extendLength;
            }
            this.m_ptStartNodePosition = m_ptStart;
            this.m_ptEndNodePosition = m_ptEnd;
        }


        /// <summary>
        /// 计算段的真实长度（会剔除两头的多边形内角）
        /// </summary>
        public double CalculateInnerLength()
        {
            double sectionLength;
            double positiveSectionLength = 0.0;
            double negativeSectionLength = 0.0;

            double len = Length();
            // For arcs, each side length is the angle swept between its two side points, seen from
            // the center, times the centerline radius; the bulge sign picks the angle order so the
            // sweep follows the arc's direction.
            if (IsArcPole)
            {
                XYZ center = Center;
                double arcRadius = Radius;

                double positiveStartAng = Geometry.getAngle(center, m_ptPositiveStart);
                double positiveEndAng = Geometry.getAngle(center, m_ptPositiveEnd);
                positiveSectionLength = (Geometry.LessThan(m_Bulge, 0) ? Geometry.BetweenTheAngles(positiveEndAng, positiveStartAng, true) : Geometry.BetweenTheAngles(positiveStartAng, positiveEndAng, true)) * arcRadius;

                double negativeStartAng = Geometry.getAngle(center, m_ptNegativeStart);
                double negativeEndAng = Geometry.getAngle(center, m_ptNegativeEnd);
                negativeSectionLength = (Geometry.LessThan(m_Bulge, 0) ? Geometry.BetweenTheAngles(negativeEndAng, negativeStartAng, true) : Geometry.BetweenTheAngles(negativeStartAng, negativeEndAng, true)) * arcRadius;
            }
            else
            {
                positiveSectionLength = PositiveSideLineLength();
                negativeSectionLength = NegativeSideLineLength();
            }

            // The shorter side is subtracted from the centerline length: with len 10 and sides 9.6
            // and 10.4, the result is 0.4. Equal sides take the negative branch, which gives the
            // same value.
            if (Geometry.LessThan(positiveSectionLength, negativeSectionLength))
            {
                sectionLength = len - positiveSectionLength;
            }
            else
            {
                sectionLength = len - negativeSectionLength;
            }
            return sectionLength;
        }


        /// <summary>
        /// 重设端点
        /// </summary>
        public void ResetEndWithCurve(XYZ ptCurNodePos, bool bIfWallSplit = false)
        {
            // ptCurNodePos is matched against the start or end node to decide which end stays; the
            // other end moves. A point that matches neither node moves no end, but the side lines
            // are still rebuilt.
            Structure2DPole._tagPositionType ptype = TestPointPositionType(ptCurNodePos);
            if (ptype == Structure2DPole._tagPositionType._StartNode)
            {
                if (IsArcPole == false)
                {
                    // The new length is measured from the fixed start along the existing
                    // start-to-end direction.
                    m_ptEnd = ResetEndWithLine(m_ptEnd, m_ptStart, CalculateExtendLength(), bIfWallSplit);
                }
                else
                {
                    // The center is read before the end moves and is passed to GetBulge, so the
                    // new bulge keeps the same circle and the old bulge sign.
                    XYZ center = Center;
                    // The end is rotated along the circle by the target length minus the current
                    // length.
                    m_ptEnd = ResetEndWithArc(m_ptEnd, CalculateExtendLength() - this.Length());
                    m_Bulge = Geometry.GetBulge(m_ptStart, m_ptEnd, center, Geometry.LessThan(0.0, m_Bulge));
                }
                m_ptEndNodePosition = m_ptEnd;
            }
            else
            {
                if (ptype == Structure2DPole._tagPositionType._EndNode)
                {
                    if (IsArcPole == false)
                    {
                        m_ptStart = ResetEndWithLine(m_ptStart, m_ptEnd, CalculateExtendLength(), bIfWallSplit);
                    }
                    else
                    {
                        XYZ center = Center;
                        // Here the difference is reversed (current minus target) because the
                        // start, not the end, travels along the circle.
                        m_ptStart = ResetEndWithArc(m_ptStart, this.Length() - CalculateExtendLength());
                        m_Bulge = Geometry.GetBulge(m_ptStart, m_ptEnd, center, Geometry.LessThan(0.0, m_Bulge));
                    }
                    m_ptStartNodePosition = m_ptStart;
                }
            }

            UpdateSideline();
        }

        /// <summary>
        /// 重设端点是要生成的新墙体长度
        /// 包括裁剪的长度
        /// </summary>
        private double CalculateExtendLength()
        {
            double innerLength = 0.0;
            innerLength = CalculateInnerLength();

            // Example: ExtendLength 0.5 and an inner length of 0.4 give 0.9 as the new segment
            // length.
            return ExtendLength + innerLength;
        }


        /// <summary>
        /// 更新侧边起始点
        /// </summary>
        public void UpdateSideline()
        {
            // Line sides are offset along the direction turned a quarter turn about Z, with the
            // positive side at -PositiveHalfWidth and the negative side at +NegativeHalfWidth. Arc
            // sides instead change the radius, by +PositiveHalfWidth and by -NegativeHalfWidth.
            if (IsArcPole == false)
            {
                GetSideline(m_ptStart, m_ptEnd, -PositiveHalfWidth, ref m_ptPositiveStart, ref m_ptPositiveEnd);
                GetSideline(m_ptStart, m_ptEnd, +NegativeHalfWidth, ref m_ptNegativeStart, ref m_ptNegativeEnd);
            }
            else
            {
                GetSideline(m_ptStart, m_ptEnd, m_Bulge, +PositiveHalfWidth, ref m_ptPositiveStart, ref m_ptPositiveEnd);
                GetSideline(m_ptStart, m_ptEnd, m_Bulge, -NegativeHalfWidth, ref m_ptNegativeStart, ref m_ptNegativeEnd);
            }
        }

        private void GetSideline(XYZ ptStart, XYZ ptEnd, double width, ref XYZ ptSideStart, ref XYZ ptSideEnd)
        {
            // The sign of width picks the side; both ends shift by the same vector, so the side
            // line stays parallel to the centerline.
            XYZ normal = Geometry.RotateTo((ptEnd - ptStart).Normalize(), System.Math.PI / 2.0, XYZ.BasisZ) * width;
            ptSideStart = ptStart + normal;
            ptSideEnd = ptEnd + normal;
        }

        private void GetSideline(XYZ ptStart, XYZ ptEnd,
                                 double bulge, double width,
                                 ref XYZ ptSideStart, ref XYZ ptSideEnd)
        {
            XYZ center = null;
            Geometry.GetCenterWithBulge(ptStart, ptEnd, bulge, ref center);
            // Side points stay on the same radial lines as the centerline ends; with the center at
            // the origin, start (5,0,0) and width 0.5, the side start is (5.5,0,0).
            double radius = center.DistanceTo(ptStart) + width;
            XYZ startVector = (ptStart - center).Normalize() * radius;
            XYZ endVector = (ptEnd - center).Normalize() * radius;
            ptSideStart = center + startVector;
            ptSideEnd = center + endVector;
        }

        /// <summary>
        /// 重设墙体端点
        /// </summary>
        /// <param name="ptChange">直线改变的端点</param>
        /// <param name="ptOther">直线不改变的端点</param>
        protected XYZ ResetEndWithLine(XYZ ptChange, XYZ ptOther, double newLength, bool bIfWallSplit)
        {
            // Unless a wall is being split, a target whose magnitude is below half the summed
            // widths plus MMToFeet(10.0) leaves the end where it is.
            if (bIfWallSplit == false
               && Geometry.LessThan(System.Math.Abs(newLength), (PositiveHalfWidth + NegativeHalfWidth) / 2.0 + TopologySearch.LoopSearch.Common.MMToFeet(10.0)))
            {
                return ptChange;
            }
            else
            {
                // The new point lies newLength from ptOther on the ray toward ptChange; a negative
                // newLength would place it on the opposite side of ptOther.
                return ptOther + (ptChange - ptOther).Normalize() * newLength;
            }
        }

        /// <summary>
        /// 根据多弧段重设终点
        /// </summary>
        protected XYZ ResetEndWithArc(XYZ ptOld, double newLength)
        {
            // Arc length divided by radius gives the turn in radians, so newLength 2 on radius 4
            // turns 0.5 rad. A negative bulge turns about -Z instead, and the result is rescaled
            // onto the circle.
            double angle = newLength / this.Radius;
            XYZ center = this.Center;
            XYZ vector = ptOld - center;

            XYZ axis = XYZ.BasisZ;
            if (Geometry.LessThan(Bulge, 0.0))
            {
                axis = -XYZ.BasisZ;
            }
            
            vector = Geometry.RotateTo(vector, angle, axis);
            return center + vector.Normalize() * this.Radius;
        }

        /// <summary>
        /// 验证某一列型材伸长端长度的有效性(伸长长度不能为负)
        /// </summary>
        public bool ValidatingOfExtendLength(double extendLength)
        {
            // Zero passes; only values that Geometry.LessThan treats as below zero fail.
            if (Geometry.LessThan(extendLength, 0.0))
                return false;
            else
                return true;
        }
    }
}
