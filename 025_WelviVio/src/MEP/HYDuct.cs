/*
 * Models a duct run that carries a sorted set of tapers branching off it, with a default 800 by
 * 320 rectangular section. Joining a system, renumbering and flow allocation each act on the duct
 * first, through its base class or its downstream m_Next element, and then recurse into every
 * taper. One call on the head of a run therefore reaches the whole chain, and flow is summed from
 * the far end back.
 */
using WelviVio.LIB;
using System.Collections.Generic;

namespace WelviVio.MEP
{
    /// <summary>
    /// 风道
    /// </summary>
    public class HYDuct : HYTube
    {
        public HYDuct()
        {
            Name = "风道";
            Size = new HYTubeSize(HYTubeShape.Rectangular, 800, 320);
        }

        /// <summary>
        /// 变径
        /// </summary>
        SortedSet<HYDuctTaper> Tapering;

        /// <summary>
        /// 添加变径
        /// </summary>
        /// <param name="taper"></param>
        /// <returns></returns>
        public bool AddTaper(HYDuctTaper taper)
        {
            // The set is created lazily, so Tapering and Tapers stay null until the first taper is
            // added; HasTaper checks for that null.
            if(Tapering == null)
            {
                Tapering = new SortedSet<HYDuctTaper>();
            }
            Tapering.Add(taper);
            // Each taper is linked back to this duct as its Previous element and given a Place
            // derived from the duct's own Place.
            taper.Previous = this;
            taper.Place = HYComponent.Down(Place);
            return true;
        }

        /// <summary>
        /// 是否有变径
        /// </summary>
        public bool HasTaper => Tapering != null && Tapering.Count > 0;

        public ICollection<HYDuctTaper> Tapers => Tapering;

        #region 系统相关       
        /// <summary>
        /// 向系统加入
        /// </summary>
        /// <param name="hySystem"></param>
        public override void AddToSystem(HYSystem hySystem)
        {
            base.AddToSystem(hySystem);
            //变径也要加一下
            if (HasTaper)
            {
                foreach (var itemT in Tapering)
                {
                    itemT.AddToSystem(hySystem);
                }
            }
        }

        /// <summary>
        /// 重建
        /// </summary>
        /// <param name="index"></param>
        public override void RebuildIndex(ref int index)
        {
            // The same index is passed by reference, so the tapers continue numbering where the
            // duct's own numbering stopped.
            base.RebuildIndex(ref index);
            //变径也要编号一下
            if (HasTaper)
            {
                foreach (var itemT in Tapering)
                {
                    itemT.RebuildIndex(ref index);
                }
            }
        }

        /// <summary>
        /// 重新分配流量
        /// </summary>
        public override void ReAllocateFlow()
        {
            var next_Flow = 0.0;
            if (m_Next != null)
            {
                // Downstream flow is recomputed before it is read, so the recursion fills the
                // chain from its far end back toward this duct.
                m_Next.ReAllocateFlow();
                next_Flow = m_Next.Flow;   //下边的传过来，自己属于本地
            }

            var tapings_Flow = 0.0;

            //引出的支管的流量
            if (HasTaper)
            {
                foreach (var item in Tapering)
                {
                    item.ReAllocateFlow();
                    tapings_Flow += item.Flow;
                }
            }

            var local_Flow = next_Flow + tapings_Flow;
            // Flow only grows here: with Flow 5, next 2 and tapers 1 it stays 5, while with Flow 2
            // it becomes 3.
            if (this.Flow < local_Flow)
            {
                this.Flow = local_Flow;
            }
        }
        /// <summary>
        /// 分配流量
        /// </summary>
        public override void AllocateFlow()
        {
            var next_Flow = 0.0;
            if (m_Next != null)
            {
                m_Next.AllocateFlow();
                next_Flow = m_Next.Flow;    //下边的传过来
            }

            var tapings_Flow = 0.0;

            //引出的支管的流量
            if (HasTaper)
            {
                foreach (var item in Tapering)
                {
                    item.AllocateFlow();
                    tapings_Flow += item.Flow;
                }
            }

            // Unlike ReAllocateFlow, this overwrites any earlier value; for example, next 1.2 plus
            // tapers 0.3 and 0.5 gives 2.0.
            this.Flow = next_Flow + tapings_Flow;
        }
        #endregion              

        /// <summary>
        /// 系统计算
        /// </summary>
        /// <param name="option"></param>
        public override void Cal(HYSystemOption option)
        {
            // The roughness is taken from the option so that it is in place when base.Cal runs.
            this.m_Roughness = option.Roughness;
            base.Cal(option);
        }

        /// <summary>
        /// 局部阻力系数
        /// </summary>
        protected override void CalCoefficient()
        {
            // A plain duct adds no local resistance coefficient.
            m_Coefficient = 0;
        }
    }
}
