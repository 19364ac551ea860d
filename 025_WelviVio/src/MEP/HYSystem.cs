/*
 * Holds a pipe transport system as components keyed by Id and runs the network calculations that
 * start from its first component. ConstructSystem sets the first component and lets it add itself,
 * and whatever it reaches, to the new system. Terminals, tubes and branches are built lazily on
 * first read and cached in protected fields. Check runs its steps in a set order: reallocate flow,
 * compute tube velocities, calculate fittings, then calculate each tube with the option. CalBranch
 * then computes branch resistances and measures each branch's unbalance against the branch with
 * the highest resistance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.MEP
{
    /// <summary>
    /// 传输系统
    /// </summary>
    public class HYSystem : Dictionary<int, HYComponent>
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 系统名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorString { get; set; }
        /// <summary>
        /// 第一个组件
        /// </summary>
        public HYComponent First 
        { get { return m_First; } set { m_First = value; } }
        /// <summary>
        /// 所有组件
        /// </summary>
        public IEnumerable<HYComponent> Objects { get { return this.Values; } }
        /// <summary>
        /// 所有组件的Id
        /// </summary>
        public IEnumerable<int> Ids { get { return this.Keys; } }
        /// <summary>
        /// 所有的终端
        /// </summary>
        public IEnumerable<HYComponent> Terminals 
        { 
            get
            {
                // The cached value is a deferred LINQ query over Values, so components added later
                // still appear when it is enumerated again.
                if (m_Terminals == null)
                {
                    GetAllTerminals();
                }
                return m_Terminals;
            } 
        }
        /// <summary>
        /// 所有的支路
        /// </summary>
        public IEnumerable<HYBranch>   Branches 
        {
            get
            {
                if (m_Branches == null)
                {
                    // Once filled, the list is a snapshot: components added afterwards produce no
                    // new branches, because nothing shown here rebuilds it.
                    GetAllBranches();
                }
                return m_Branches;
            }
        }
        /// <summary>
        /// 所有的管段
        /// </summary>
        public IEnumerable<HYTube>     Tubes
        {
            get
            {
                if (m_Tubes == null)
                {
                    GetAllTubes();
                }
                return m_Tubes;
            }
        }

        /// <summary>
        /// 通过第一个组件构造一个传输系统
        /// </summary>
        /// <param name="firstComp"></param>
        /// <returns></returns>
        public static HYSystem ConstructSystem(HYComponent firstComp)
        {
            try
            {
                // A null firstComp makes the AddToSystem call throw, and the catch turns that,
                // like any other failure, into a null system.
                HYSystem re = new HYSystem();
                re.First = firstComp;
                firstComp.AddToSystem(re);
                return re;

            }
            catch
            {
               return null;
            }

        }

        /// <summary>
        /// 添加一个组件
        /// </summary>
        /// <param name="comp"></param>
        public void Add(HYComponent comp)
        {
            // A component whose Id is already present replaces the stored one, so adding the same
            // Id twice leaves one entry.
            if (this.ContainsKey(comp.Id))
            {
                this[comp.Id] = comp;
            }
            else
            {
                // This calls the base dictionary's Add with a key and a value, not this method
                // again.
                this.Add(comp.Id, comp);
            }
        }
        /// <summary>
        /// 是否包含一个组件
        /// </summary>
        /// <param name="comp"></param>
        /// <returns></returns>
        public bool Contains(HYComponent comp)
        {
            return ContainsKey(comp.Id);
        }
        /// <summary>
        /// 是否包含一个组件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Contains(int id)
        {
            return ContainsKey(id);
        }
        /// <summary>
        /// 通过Id查询组件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public HYComponent GetComponentById(int id)
        {
            try
            {
                // A missing key throws KeyNotFoundException, which is caught so the caller gets
                // null.
                return this[id];
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 通过Index查询组件
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public HYComponent GetComponentByIndex(int index)
        {
            try
            {
                // If no component has this Index, First throws and null is returned. If several
                // share it, the first in dictionary enumeration order wins.
                return this.Values.Where(n => n.Index == index).First();
            }
            catch
            {
               return null;
            }

        }

        /// <summary>
        /// 获取所有终端
        /// </summary>
        protected virtual void GetAllTerminals()
        {
            m_Terminals = Values.Where(n => n.IsTerminal);
        }

        /// <summary>
        /// 获取所有管段
        /// </summary>
        protected virtual void GetAllTubes()
        {
            // Tubes are ordered by Index, so the order of later calculations over Tubes follows
            // the numbering set by BuildIndex.
            m_Tubes = Values.Where(n => n is HYTube).OrderBy(n => n.Index).Select(n => n as HYTube);
        }

        /// <summary>
        /// 构造支路
        /// </summary>
        public virtual void GetAllBranches()
        {
            IEnumerable<HYComponent> terminals = Terminals;
            List<HYBranch> re = new List<HYBranch>();
            foreach (HYComponent comp in terminals)
            {
                // Each terminal yields exactly one branch, built from that terminal by
                // HYBranch.BuildBranch.
                re.Add(HYBranch.BuildBranch(comp));
            }
            //排序
            re.Sort(new HYBranchLengthComparer());
            // After sorting, indices run from 1 in sorted order. For example, three terminals give
            // branches numbered 1, 2 and 3.
            int i = 1;
            foreach (HYBranch b in re)
            {
                b.Index = i++;
            }
            m_Branches = re;
        }

        /// <summary>
        /// 最长支路
        /// </summary>
        /// <returns></returns>
        public HYBranch GetLongestBranch()
        {
            try
            {
                // With no branches, First throws and the method returns null. The same holds for
                // the two methods below.
                return Branches.OrderByDescending(n => n.Length).First();
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// 阻力最大的支路
        /// </summary>
        /// <returns></returns>
        public HYBranch GetMaxResistanceBranch()
        {
            try
            {
                return Branches.OrderByDescending(n => n.Resistance).First();
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// 不平衡比例最高的支路
        /// </summary>
        /// <returns></returns>
        public HYBranch GetMostUnbalancedBranch()
        {
            try
            {
                return Branches.OrderByDescending(n => n.UnbalanceRate).First();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 重新配置索引
        /// </summary>
        public virtual void BuildIndex()
        {
            // The counter is passed by reference, so numbering continues across every component
            // the first component's RebuildIndex visits, starting at 1.
            int index = 1;
            if (m_First != null)
            {
                m_First.RebuildIndex(ref index);
            }
        }

        /// <summary>
        /// 重新分配流量
        /// </summary>
        public virtual void ReAllocateFlow()
        {
            if (m_First != null)
            {
                m_First.ReAllocateFlow();
            }
        }

        /// <summary>
        /// 后台设计（只会根据设计流量已经分配管径和流速。但不会进行流速和压损校验）
        /// </summary>
        /// <returns></returns>
        public virtual bool Design(HYSystemOption option)
        {
            if (m_First == null || option == null)
            {
                return false;
            }
            // Only flow is redistributed here. The option is checked for null but not otherwise
            // used.
            m_First.ReAllocateFlow();

            return true;
        }

        /// <summary>
        /// 检查（只根据管径计算流速和压损。不会做任何调整）
        /// </summary>
        /// <returns></returns>
        public virtual bool Check(HYSystemOption option)
        {
            if(m_First == null || option == null) { return false; }
            // Flow is reallocated first so the velocities computed below use current flow values.
            m_First.ReAllocateFlow();

            //先计算所有管段的流速
            foreach (HYTube tube in Tubes)
            {
                // Every tube's velocity is computed before any fitting or tube pressure
                // calculation runs.
                tube.CalVelocity();
            }
            //计算所有管配件的附件长度
            CalAttachedObjects(option);
            //计算压损
            foreach (HYTube tube in Tubes)
            {
                // Tube calculation runs last, after every non-tube component has already been
                // calculated with the same option.
                tube.Cal(option);
            }
            return true;
        }

        /// <summary>
        /// 计算管配件的体积和等效长度
        /// </summary>
        public void CalAttachedObjects(HYSystemOption option)
        {
            // Every component that is not an HYTube is treated as a fitting here and calculated
            // with the option.
            IEnumerable<HYComponent> comps = Values.Where(n => !(n is HYTube));
            foreach (var comp in comps)
            {
                comp.Cal(option);
            }
        }


        /// <summary>
        /// 计算所有支路的阻力和不平衡比例
        /// </summary>
        public virtual void CalBranch()
        {
            foreach (HYBranch branch in Branches)
            {
                // Each branch computes its own resistance first, so the maximum found next is
                // based on current values.
                branch.Cal();
            }
            HYBranch maxBranch = GetMaxResistanceBranch();
            foreach (HYBranch branch in Branches)
            {
                // Each rate is relative to the highest resistance. With no branches this loop
                // never runs, so a null maxBranch is never dereferenced.
                branch.CalUnbalanceRate(maxBranch.Resistance);
            }
        }

        #region 保护属性
        /// <summary>
        /// 第一个组件
        /// </summary>
        protected HYComponent m_First;
        /// <summary>
        /// 所有的终端
        /// </summary>
        protected IEnumerable<HYComponent> m_Terminals;
        /// <summary>
        /// 所有的支路
        /// </summary>
        protected IEnumerable<HYBranch> m_Branches;
        /// <summary>
        /// 所有的管段
        /// </summary>
        protected IEnumerable<HYTube> m_Tubes;
        #endregion
    }
}
