using System;
using Autodesk.Revit.DB;

namespace CurveKeys
{
    /// <summary>
    /// 共线直线FeedBack
    /// 使用HashTable匹配的时候，可以快速确定两条线是否是共线
    /// 如果成功就加入到集合中
    /// </summary>
    internal class CurveKey
    {
        private string key;
        private Curve m_BaseCurve;

        internal Curve GetSourceCurve()
        {
            return m_BaseCurve;
        }
        internal void SetSourceCurve(Curve curve)
        {
            m_BaseCurve = curve;
        }

        internal CurveKey(Curve curve)
        {
            ComputerKey(curve);
        }
        public override int GetHashCode()
        {
            return key.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            if (!(obj is CurveKey))
                return base.Equals(obj);
            return key.Equals((obj as CurveKey).key);
        }
        /// <summary>
        /// Key text is the foot of the perpendicular from the origin onto the unbound line, plus
        /// the rounded direction. Any two pieces of one infinite line give the same foot
        /// point and direction.
        /// </summary>
        private void ComputerKey(Curve curve)
        {
            // Cloned first so that MakeUnbound leaves the caller's curve bound.
            SetSourceCurve(curve.Clone());
            GetSourceCurve().MakeUnbound();
            XYZ tempOriginPoint = GetSourceCurve().Project(XYZ.Zero).XYZPoint;
            XYZ tempDirection = ComputerNormalizeCurveDirection(curve);
            // Rounding to 6 decimals lets near-identical directions give equal text, e.g.
            // 0.70710678 and 0.70710681 both become 0.707107.
            tempDirection = Round_XYZ(tempDirection, 6);
            key = tempOriginPoint.ToString() + tempDirection.ToString();
        }
        /// <summary>
        /// The first component off zero is made positive, so a line and its reversed copy give the
        /// same direction, e.g. (-1,0,0) and (1,0,0) both yield (1,0,0), and a mirrored line does not.
        /// </summary>
        private XYZ ComputerNormalizeCurveDirection(Curve input)
        {
            // Only Line is handled. Other curve types give null here and throw on Direction.
            Line tempLine = input as Line;
            XYZ d = tempLine.Direction.Normalize();
            return Math.Round(d.X, 6) < 0 || (Math.Round(d.X, 6) == 0 && (Math.Round(d.Y, 6) < 0 || (Math.Round(d.Y, 6) == 0 && d.Z < 0))) ? d.Negate() : d;
        }

        private XYZ Round_XYZ(XYZ input,int i)
        {
            return new XYZ(Math.Round(input.X, i), Math.Round(input.Y, i), Math.Round(input.Z, i));
        }
    }
}
