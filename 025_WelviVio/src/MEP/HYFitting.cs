/*
 * A fitting placed in the component chain that hands its local resistance to a tube. Its host tube
 * is the first HYTube found by following Next links. Cal first computes the coefficient through an
 * overridable hook, then attaches it to that host. UpdateSize copies the host's size into this
 * fitting.
 */
using System.Xml.Serialization;

namespace WelviVio.MEP
{
    public class HYFitting : HYComponent, IHasHostTube, IUpdateByHost
    {
        /// <summary>
        /// 节点夹角
        /// </summary>
        public double Angle { get; set; }
        /// <summary>
        /// 局部阻力系数
        /// </summary>
        public double Coefficient { get; set; }
        protected HYTubeSize m_Size2;
        /// <summary>
        /// 管径2
        /// </summary>
        public HYTubeSize Size2
        {
            get
            {
                return m_Size2;
            }
            set
            {
                m_Size2 = value;
            }
        }
        public HYFitting() : base() { }
        /// <summary>
        /// Only partIndex 0 is stored; other part indexes are ignored here.
        /// </summary>
        public virtual void SetCoeffient(double coef, int partIndex)
        {
            if (partIndex == 0)
            {
                Coefficient = coef;
            }
        }
        /// <summary>
        /// Walks upstream through Previous, skipping non-tube components. Returns null when the
        /// root is reached without meeting a tube.
        /// </summary>
        public HYTube GetPreviousTube()
        {
            HYComponent temp = this.Previous;
            while (temp != null && temp as HYTube == null)
            {
                temp = temp.Previous;
            }
            if (temp == null)
            {
                return null;
            }
            return temp as HYTube;
        }
        /// <summary>
        /// Searches downstream along Next only and never into side branches; null if the chain ends
        /// without a tube.
        /// </summary>
        public HYTube GetHostTube()
        {
            HYComponent temp = this.Next;
            while (temp != null && temp as HYTube == null)
            {
                temp = temp.Next;
            }
            if (temp == null)
            {
                return null;
            }
            return temp as HYTube;
        }
        /// <summary>
        /// Sets only the main size, not Size2. Without a host tube the size stays unchanged.
        /// </summary>
        public virtual void UpdateSize()
        {
            HYTube tube = this.GetHostTube();
            if (tube != null)
            {
                this.m_Size = tube.Size;
            }
        }
        /// <summary>
        /// The coefficient must be computed before it is attached, or the tube would receive the
        /// old value.
        /// </summary>
        public override void Cal(HYSystemOption op)
        {
            base.Cal(op);
            this.CalCoefficient();
            this.AttachResistanceToTube();
        }
        public virtual void CalCoefficient()
        {
        }
        public virtual void AttachResistanceToTube()
        {
            HYTube tube = this.GetHostTube();
            if (tube != null)
            {
                // Part index 0 matches the single coefficient kept by SetCoeffient.
                tube.AddAttachment(this, this.Name, this.Coefficient, 0);
            }
        }
    }
}
