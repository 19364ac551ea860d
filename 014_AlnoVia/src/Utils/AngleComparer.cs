/*
 * Orders Pole objects for sorting around one node: each pole's angle from the node is taken
 * relative to a fixed reference start angle, and the smaller relative angle comes first. Ties are
 * broken by winding, then by radius. The node and the reference angle are set once in the
 * constructor and used by every comparison.
 */
using NorvaDor;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace AlnoVia.Utils
{
    public class AngleComparer : IComparer<Pole>
    {
        private XYZ m_ptCurNode;
        private double m_referenceStartAngle;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AngleComparer(XYZ ptCurNode, double referenceStartAngle)
        {
            this.m_ptCurNode = ptCurNode;
            this.m_referenceStartAngle = referenceStartAngle;
        }

        /// <summary>
        /// 比较(Comparable::comparable) 
        /// </summary>
        public int Compare(Pole lhv, Pole rhv)
        {
            double lhsAngle = 0.0;
            double rhsAngle = 0.0;
            lhv.GetAngle(this.m_ptCurNode, ref lhsAngle);
            // Measuring from the reference start angle makes the sort begin at that direction
            // rather than at the raw angle.
            lhsAngle = Geometry.BetweenTheAngles(m_referenceStartAngle, lhsAngle, true);

            rhv.GetAngle(this.m_ptCurNode, ref rhsAngle);
            rhsAngle = Geometry.BetweenTheAngles(m_referenceStartAngle, rhsAngle, true);
            if (Geometry.IsEqual(lhsAngle, rhsAngle))  // 角度相同
            {
                int lhsWinding = 0;
                int rhsWinding = 0;
                lhv.GetWinding(this.m_ptCurNode, ref lhsWinding);
                rhv.GetWinding(this.m_ptCurNode, ref rhsWinding);
                // When the windings match, equal radii compare as equal. Winding -1 puts the
                // larger radius first. Any other winding puts the smaller radius first.
                if (lhsWinding == rhsWinding)
                {
                    if (Geometry.IsEqual(lhv.Radius, rhv.Radius))
                    {
                        return 0;
                    }
                    if (lhsWinding == -1)//顺时针，大半径临近边优先
                    {
                        if (lhv.Radius > rhv.Radius)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        if (lhv.Radius < rhv.Radius)
                        {
                            return -1;
                        }
                    }
                }
                else if (lhsWinding < rhsWinding)
                {
                    return -1;
                }
            }
            else if (lhsAngle < rhsAngle)
            {
                return -1;
            }

            // Every case not returning -1 or 0 above ends here.
            return 1;
        }
    }
}
