/*
 * Models a tee joining a main run with one side branch. UpdateSize copies sizes from the previous,
 * host and first side tubes. CalCoefficient then derives Coefficient and SideCoefficient from
 * those tubes' flows, velocities and areas, choosing a merging or splitting formula and a round or
 * rectangular one. AttachResistanceToTube gives the side value to the side tube under part index
 * 1, the index SetCoeffient also uses for a forced side value.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    public class HYTee : HYFitting
    {
        #region Properties

        /// <summary>
        /// 是否为汇流。
        /// </summary>
        public bool IsConfluence { get; set; }

        /// <summary>
        /// 是否是圆形截面。
        /// </summary>
        public bool IsRound { get { return Size.Shape == HYTubeShape.Round; } }

        /// <summary>
        /// 侧支管夹角。
        /// </summary>
        public double SideAngle { get; set; }

        /// <summary>
        /// 强制设定的侧支管的阻力系数。
        /// </summary>
        public double SideCoefficient { get; set; }

        /// <summary>
        /// 侧支管尺寸。
        /// </summary>
        protected HYTubeSize m_SideSize;

        public HYTubeSize SideSize
        {
            get { return m_SideSize; }
            set { m_SideSize = value; }
        }

        #endregion

        public override void SetCoeffient(double coef, int partIndex)
        {
            if (partIndex == 1)
            {
                SideCoefficient = coef;
                return;
            }
            base.SetCoeffient(coef, partIndex);
        }

        /// <summary>
        /// Follows Next from Side1 until an HYTube appears; returns null if Side1 is null or no
        /// tube lies on that chain.
        /// </summary>
        public HYTube GetSide1Tube()
        {
            //递归寻找侧支管
            var tube = this.Side1;
            while (tube != null && !(tube is HYTube)) tube = tube.Next;
            if (tube == null) return null;
            return tube as HYTube;
        }

        public override void UpdateSize()
        {
            var pTube = GetPreviousTube();
            var htube = GetHostTube();
            if (pTube != null) m_Size = pTube.Size;
            if (htube != null) m_Size2 = htube.Size;
            var stube = GetSide1Tube();
            if (stube != null) m_SideSize = stube.Size;
        }

        public override void AttachResistanceToTube()
        {
            base.AttachResistanceToTube();
            var tube = GetSide1Tube();
            if (tube != null)
                tube.AddAttachment(this, Name + "侧", SideCoefficient, 1);
        }

        public override void CalCoefficient()
        {
            // Both helpers catch their own failures, so this outer catch guards the tube lookups.
            // On failure the two coefficients keep their earlier values.
            try
            {
                var plPrevious = GetPreviousTube();
                var plVertical = GetHostTube();
                var plSide1 = GetSide1Tube();
                Coefficient = CalDirectCoefficient(plPrevious, plVertical, plSide1);
                SideCoefficient = CalSideCoefficient(plPrevious, plVertical, plSide1);
            }
            catch { }
        }

        protected virtual double CalDirectCoefficient(HYTube plPrevious, HYTube plThis, HYTube plSide)
        {
            try
            {
                // For merging flow, the combined formula runs with this tube as the outlet and the
                // final flag set to true. When the angles are equal within 0.001, the result is a
                // fixed 1 for round or 0.5 for rectangular sections. Otherwise the 90-degree
                // straight formula for the section shape applies. Any exception, such as from a
                // null side tube, returns the current Coefficient unchanged.
                if (this.IsConfluence)
                {
                    return Hydrokinetics.HeLiuSanTongDragLocalIndex(plPrevious.Velocity, plPrevious.Flow, plThis.Velocity, plThis.Flow, plSide.Velocity, plSide.Flow, this.Angle, this.SideAngle, true);
                }
                else if (HYMathUtility.IsEqual(Angle, SideAngle, 0.001))
                {
                    return IsRound ? 1 : 0.5;
                }
                else
                {
                    if (IsRound)
                    {
                        return Hydrokinetics.DistributaryCLR_90Circle_S(plPrevious.Flow, plPrevious.Size.Area, plThis.Flow, plThis.Size.Area);
                    }
                    else
                    {
                        return Hydrokinetics.DistributaryCLR_90Rectangle_S(plPrevious.Flow, plPrevious.Size.Area, plThis.Flow, plThis.Size.Area);
                    }
                }
            }
            catch
            {
                return Coefficient;
            }
        }

        protected virtual double CalSideCoefficient(HYTube plPrevious, HYTube plThis, HYTube plSide)
        {
            try
            {
                if (this.IsConfluence)
                {
                    // The host and side tubes swap places compared with the direct formula, and
                    // the flag is false.
                    return Hydrokinetics.HeLiuSanTongDragLocalIndex(plPrevious.Velocity, plPrevious.Flow, plSide.Velocity, plSide.Flow, plThis.Velocity, plThis.Flow, this.Angle, this.SideAngle, false);
                }
                else if (HYMathUtility.IsEqual(Angle, SideAngle, 0.01))
                {
                    // Reached when Angle and SideAngle differ by at most 0.01, where the direct
                    // formula uses 0.001. Round sections get 1 and rectangular sections get 0.25.
                    return IsRound ? 1 : 0.25;
                }
                else
                {
                    if (IsRound)
                    {
                        // Angle is compared with π/2, so it is in radians. An Angle of 2.36 picks
                        // the 45-degree round formula, while 1.57 or less picks the 90-degree one.
                        // Rectangular sections always use the 90-degree formula.
                        if (Angle > Math.PI / 2)
                            return Hydrokinetics.DistributaryCLR_45Circle_B(plPrevious.Flow, plPrevious.Size.Area, plSide.Flow, plSide.Size.Area);
                        else
                            return Hydrokinetics.DistributaryCLR_90Circle_B(plPrevious.Flow, plPrevious.Size.Area, plSide.Flow, plSide.Size.Area);
                    }
                    else
                    {
                        return Hydrokinetics.DistributaryCLR_90Rectangle_B(plPrevious.Flow, plPrevious.Size.Area, plSide.Flow, plSide.Size.Area);
                    }
                }
            }
            catch
            {
                // On failure the last SideCoefficient is returned, so a forced or earlier value
                // survives.
                return SideCoefficient;
            }
        }
    }
}
