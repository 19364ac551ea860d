/*
 * Extends the tee fitting with a second side branch. Each override first runs the tee's logic for
 * the main run and first side, then handles the second side: UpdateSize copies that branch tube's
 * size, CalCoefficient fills Side2Coefficient, and AttachResistanceToTube registers it on the
 * second side tube under part index 2, the same index SetCoeffient uses to route a forced value.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    public class HYCross : HYTee
    {
        #region Properties

        /// <summary>
        /// 侧支管尺寸。
        /// </summary>
        protected HYTubeSize m_Side2Size;

        public double Side2Angle
        {
            get;
            set;
        }

        public double Side2Coefficient
        {
            get;
            set;
        }

        public HYTubeSize Side2Size
        {
            get
            {
                return m_Side2Size;
            }
            set
            {
                m_Side2Size = value;
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Follows Next from Side2 until it meets an HYTube; returns null when Side2 is null or the
        /// chain ends first.
        /// </summary>
        public HYTube GetSide2Tube()
        {
            //递归寻找侧支管
            var tube = this.Side2;
            while (tube != null && !(tube is HYTube)) tube = tube.Next;
            if (tube == null) return null;
            return tube as HYTube;
        }



        public override void UpdateSize()
        {
            base.UpdateSize();
            var tube = GetSide2Tube();
            if (tube != null) m_Side2Size = tube.Size;
        }

        #endregion

        #region IHYSystemComponent 成员

        public override void SetCoeffient(double coef, int partIndex)
        {
            if (partIndex == 2)
            {
                Side2Coefficient = coef;
                return;
            }
            base.SetCoeffient(coef, partIndex);
        }



        #endregion

        public override void CalCoefficient()
        {
            base.CalCoefficient();
            var plPrevious = GetPreviousTube();
            var plVertical = GetHostTube();
            var plSide2 = GetSide2Tube();
            // Reuses the tee's side formula with the second branch tube in the side slot. If that
            // formula throws, its catch returns SideCoefficient, so the second side then takes the
            // first side's value.
            Side2Coefficient = CalSideCoefficient(plPrevious, plVertical, plSide2);
        }

        public override void AttachResistanceToTube()
        {
            base.AttachResistanceToTube();
            var tube = GetSide2Tube();
            if (tube != null)
                tube.AddAttachment(this, Name, Side2Coefficient, 2);
        }
    }
}
