/*
 * Wraps an end element that carries its own resistance. Cal runs the base calculation, then
 * registers Resistance on the nearest upstream tube under part index 0. AllocateFlow is empty, so
 * nothing is distributed from a terminal.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    /// <summary>
    /// 末端元件的封装类型。
    /// </summary>
    public class HYTerminal : HYComponent, IHasHostTube
    {
        #region Properties

        /// <summary>
        /// 元件的阻力。
        /// </summary>
        public double Resistance { get; set; }

        /// <summary>
        /// 压力损失。
        /// </summary>
        public double PressureDrop { get; set; }

        /// <summary>
        /// 元件动压。
        /// </summary>
        public double DynamicPressure { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// 当前管段的宿主管段。
        /// </summary>
        /// <returns>当前管段的宿主管段。</returns>
        public HYTube GetHostTube()
        {
            //递归向上寻找宿主管子
            var elem = Previous;
            while (elem != null && !(elem is HYTube)) elem = elem.Previous;
            // Reached when the walk back through Previous found no HYTube before the chain ended,
            // so the terminal has no host.
            if (elem == null) return null;
            return elem as HYTube;
        }

        public override void AllocateFlow()
        {

        }

        public override void Cal(HYSystemOption op)
        {
            base.Cal(op);
            AttachResistanceToTube();
        }

        public virtual void AttachResistanceToTube()
        {
            // Without an upstream tube the resistance is not recorded anywhere.
            var host = GetHostTube();
            if(host!=null)
                host.AddAttachment(this, Name, Resistance, 0);
        }
        #endregion
    }
}
