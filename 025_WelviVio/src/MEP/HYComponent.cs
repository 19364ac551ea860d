/*
 * Models a pipe network as a tree of components. Each node keeps a Previous back link, a Next link
 * on its own branch and up to two side links. SetNext and SetSide wire both directions and assign
 * Place. AddToSystem, RebuildIndex, AllocateFlow and ReAllocateFlow each walk the tree
 * depth-first: the Next chain first, then Side1, then Side2. In the flow methods each node reads
 * its children's Flow only after they have been recomputed, so flow builds up from the leaves to
 * the root.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace WelviVio.MEP
{
    public abstract class HYComponent : IXmlSerializable
    {
        /// <summary>
        /// 管件ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Backing field for Name; Name is virtual, so derived types may replace this storage.
        /// </summary>
        protected string m_Name;
        /// <summary>
        /// 管件名称
        /// </summary>
        public virtual string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        /// <summary>
        /// 管件在系统中的位置，主路（Main）/侧路1（Side）/侧路2（SideSide）
        /// </summary>
        public HYBranchPlace Place { get; set; }
        /// <summary>
        /// 管件索引号，主路从0开始，侧一路1或2为父管件索引+子管件索引+1,侧二路1或2为父管件索引+子管件索引再+1
        /// </summary>
        public int Index { get; set; }
        protected HYTubeSize m_Size;
        /// <summary>
        /// 管径
        /// </summary>
        public HYTubeSize Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }
        /// <summary>
        /// 流量
        /// </summary>
        public double Flow { get; set; }
        /// <summary>
        /// Joins Name and Index with no separator, e.g. Name "Tee" and Index 3 give "Tee3".
        /// </summary>
        public virtual string GetShowString()
        {
            return Name + Index.ToString();
        }
        /// <summary>
        /// Tree links. Next, Side1 and Side2 are read-only and change only through SetNext and
        /// SetSide, while Previous also has a public setter.
        /// </summary>
        protected HYComponent m_Previous;
        protected HYComponent m_Next;
        protected HYComponent m_Side1;
        protected HYComponent m_Side2;
        /// <summary>
        /// 上一个管件
        /// </summary>
        public HYComponent Previous
        {
            get
            {
                return m_Previous;
            }
            set
            {
                m_Previous = value;
            }
        }
        /// <summary>
        /// 下一个管件
        /// </summary>
        public HYComponent Next
        {
            get
            {
                return m_Next;
            }
        }
        /// <summary>
        /// 侧路1
        /// </summary>
        public HYComponent Side1
        {
            get
            {
                return m_Side1;
            }
        }
        /// <summary>
        /// 侧路2
        /// </summary>
        public HYComponent Side2
        {
            get
            {
                return m_Side2;
            }
        }
        /// <summary>
        /// True whenever Next is null, even if the node still has side branches.
        /// </summary>
        public bool IsTerminal
        {
            get
            {
                return m_Next == null;
            }
        }
        // 以下是便于从管件树构造管网的伴生方法
        public static HYBranchPlace Up(HYBranchPlace p)
        {
            // Moves one level up: SideSide becomes Side, and every other place, including Side and
            // Main, becomes Main.
            if (HYBranchPlace.SideSide == p)
            {
                return HYBranchPlace.Side;
            }
            else
            {
                return HYBranchPlace.Main;
            }
        }
        public static HYBranchPlace Down(HYBranchPlace p)
        {
            // Moves one level down: Main becomes Side, and every other place becomes SideSide, so
            // SideSide stays SideSide.
            if (HYBranchPlace.Main == p)
            {
                return HYBranchPlace.Side;
            }
            else
            {
                return HYBranchPlace.SideSide;
            }
        }
        /// <summary>
        /// A continuation inherits this node's Place. Passing null clears the link but leaves the
        /// old next node's Previous pointing here.
        /// </summary>
        public void SetNext(HYComponent next)
        {
            m_Next = next;
            if (next != null)
            {
                next.m_Previous = this;
                next.Place = this.Place;
            }
        }
        public void SetSide(HYComponent side, int index = 0)
        {
            // Index 0 fills Side1 and 1 fills Side2; any other index fills neither slot, yet the
            // branch below is still re-parented.
            switch(index)
            {
                case 0:
                    m_Side1 = side;
                    break;
                case 1:
                    m_Side2 = side;
                    break;
            }
            if (side != null)
            {
                side.m_Previous = this;
                // A side branch sits one level below its parent, e.g. a branch off Main becomes
                // Side.
                side.Place = HYComponent.Down(this.Place);
            }
        }
        /// <summary>
        /// Pre-order walk: this node is added before its Next chain and side branches, so the
        /// system receives parents ahead of children. Recursion depth grows with the length of the
        /// chains.
        /// </summary>
        public virtual void AddToSystem(HYSystem hySystem)
        {
            hySystem.Add(this);
            if (m_Next != null)
            {
                m_Next.AddToSystem(hySystem);
            }
            if (m_Side1 != null)
            {
                m_Side1.AddToSystem(hySystem);
            }
            if (m_Side2 != null)
            {
                m_Side2.AddToSystem(hySystem);
            }
        }
        /// <summary>
        /// The base version does not change index itself; it only passes the shared counter through
        /// the same Next, Side1, Side2 order.
        /// </summary>
        public virtual void RebuildIndex(ref int index)
        {
            if (m_Next != null)
            {
                m_Next.RebuildIndex(ref index);
            }
            if (m_Side1 != null)
            {
                m_Side1.RebuildIndex(ref index);
            }
            if (m_Side2 != null)
            {
                m_Side2.RebuildIndex(ref index);
            }
        }
        /// <summary>
        /// Flow can only grow here. If Next has 2.0 and Side1 has 1.5, the sum is 3.5; an own Flow
        /// of 4.0 is kept, and one of 3.0 becomes 3.5. A node with no children keeps its own Flow.
        /// </summary>
        public virtual void ReAllocateFlow()
        {
            double flow = 0.0;
            if (m_Next != null)
            {
                m_Next.ReAllocateFlow();
                flow = m_Next.Flow;
            }
            if (m_Side1 != null)
            {
                m_Side1.ReAllocateFlow();
                flow += m_Side1.Flow;
            }
            if (m_Side2 != null)
            {
                m_Side2.ReAllocateFlow();
                flow += m_Side2.Flow;
            }
            if (flow > this.Flow)
            {
                this.Flow = flow;
            }
        }
        /// <summary>
        /// Unlike ReAllocateFlow, this overwrites Flow with the sum of its children, so a node with
        /// no children ends with 0 unless a derived type overrides this.
        /// </summary>
        public virtual void AllocateFlow()
        {
            double flow = 0.0;
            if (m_Next != null)
            {
                m_Next.AllocateFlow();
                flow = m_Next.Flow;
            }
            if (m_Side1 != null)
            {
                m_Side1.AllocateFlow();
                flow += m_Side1.Flow;
            }
            if (m_Side2 != null)
            {
                m_Side2.AllocateFlow();
                flow += m_Side2.Flow;
            }
            this.Flow = flow;
        }
        /// <summary>
        /// Empty hook run per component; derived types add their calculation.
        /// </summary>
        public virtual void Cal(HYSystemOption op)
        {
        }
        public XmlSchema GetSchema()
        {
            return null;
        }
        public virtual void ReadXml(XmlReader reader)
        {
        }
        /// <summary>
        /// Not virtual, so derived types cannot add output here; nothing is written.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
        }
    }
}
