/*
 * Holds one piping system as a name, a pressure type and a node list, and derives the pipes on
 * demand from each node's own pipe list. The node list is sorted by position on construction, and
 * it may be shared with the caller and with copies. The Transform methods move node positions and
 * pipe split points into another coordinate space, while the linked-document overload moves only
 * nodes. Position lookups match within a 0.0001 tolerance.
 */
using WelviVio.Revit;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// 管道系统信息
    /// </summary>
    public class PipingSystemInfo
    {
        #region 变量
        /// <summary>
        /// 系统名称
        /// </summary>
        private readonly string sysName;
        /// <summary>
        /// 管道节点列表
        /// </summary>
        private readonly List<Node> nodeList;
        /// <summary>
        /// 压力类型
        /// </summary>
        private ForceType forceType;
        #endregion
        #region 方法

        /// <summary>
        /// 坐标点变换
        /// </summary>
        /// <param name="transform"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Transform(Transform transform)
        {
            // Nodes and pipes are transformed separately. The pipes come from PipeInfoList, so a
            // pipe listed under two nodes has its split points moved once, as long as IsEqual
            // matches the two entries.
            foreach (var node in this.nodeList)
            {
                node.Transform(transform);
            }
            foreach (var pipe in this.PipeInfoList())
            {
                pipe.TransformSplitPoints(transform);
            }
        }
        /// <summary>
        /// 坐标点变换
        /// </summary>
        /// <param name="linkedDocuments"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Transform(IEnumerable<LinkedDocument> linkedDocuments)
        {
            // A null or empty sequence leaves every node unchanged.
            if (linkedDocuments == null || !linkedDocuments.Any())
            {
                return;
            }
            this.nodeList.ForEach(node =>
            {
                // Each node takes the transform of the first linked document whose Document
                // contains its component's id. Nodes found in no linked document keep their
                // position.
                var linkedDocument = linkedDocuments.FirstOrDefault(e => e.Document.Contains(node.Component.Id));
                if (linkedDocument != null)
                {
                    node.Transform(linkedDocument.Transform);
                }
            });
        }
        /// <summary>
        /// 变换至立管视图
        /// </summary>
        /// <param name="angle"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TransformShaftSide(double angle)
        {
            foreach (var node in this.nodeList)
            {
                node.TransformShaftSide(angle);
            }
            // As in Transform, the deduplicated pipe list keeps split points from being moved
            // twice.
            foreach (var pipe in this.PipeInfoList())
            {
                pipe.TransformSplitPointsToShaftSide(angle);
            }
        }
        /// <summary>
        /// 所有的管段列表
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PipeInfo> PipeInfoList()
        {
            // Walks nodes in list order and keeps the first pipe of each group that IsEqual treats
            // as equal. The list is new, but its PipeInfo objects are the ones held by the nodes.
            // The Exists scan makes this quadratic in the number of pipes.
            List<PipeInfo> uniquePipes = new List<PipeInfo>();
            foreach (var item in this.nodeList)
            {
                List<PipeInfo> pipeInfoList = item.PipeList;
                for (int i = 0; i < pipeInfoList.Count; i++)
                {
                    if (!uniquePipes.Exists(a => a.IsEqual(pipeInfoList[i])))
                    {
                        uniquePipes.Add(pipeInfoList[i]);
                    }
                }
            }
            return uniquePipes;
        }
        /// <summary>
        /// 移除一个节点
        /// </summary>
        /// <param name="node"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RomoveNode(Node node)
        {
            // Only the first node that IsEqual matches is removed; with no match the list is
            // unchanged.
            int idx = this.nodeList.FindIndex(a => a.IsEqual(node));
            if (idx != -1)
            {
                this.nodeList.RemoveAt(idx);
            }
        }
        /// <summary>
        /// 节点排序
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SortNode()
        {
            // Sorts in place with NodePositionComparer, ascending by Z, then Y, then X.
            this.nodeList.Sort(new NodePositionComparer());
        }
        /// <summary>
        /// 根据位置获取节点信息
        /// </summary>
        /// <param name="pos">位置</param>
        /// <param name="node">节点</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FindNodeByPosition(XYZ pos, ref Node node)
        {
            // Picks the first node whose position is almost equal to pos within 0.0001. With no
            // match, node keeps its incoming value and the method returns false.
            int idx = this.nodeList.FindIndex(a => a.Position.IsAlmostEqualTo(pos, 0.0001));
            if (idx > -1)
            {
                node = this.nodeList[idx];
                return true;
            }
            return false;
        }
        /// <summary>
        /// 查找当前节点位置下是否已经有相同节点
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="nodeList"></param>
        /// <param name="pipeList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Node FindCurrentPosNode(XYZ pos, List<Node> nodeList, List<PipeInfo> pipeList)
        {
            // Searches the list passed in, not this.nodeList. On a match, the pipes are appended
            // to that existing node through AddPipe and the node is returned.
            int idx = nodeList.FindIndex(a => a.Position.IsAlmostEqualTo(pos, 0.0001));
            if (idx > -1)
            {
                Node node = nodeList[idx];
                foreach (var pipe in pipeList)
                {
                    node.AddPipe(pipe);
                }
                return node;
            }
            // With no match, a new NT_NULL node with no component is built at pos. It is returned
            // but not added to any list.
            return new Node(Node.NodeType.NT_NULL, null, pos, pipeList);
        }
        #endregion
        #region 属性 
        /// <summary>
        /// 系统类型
        /// </summary>
        public ForceType ForceType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.forceType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.forceType = value; }
        }
        /// <summary>
        /// 系统名称
        /// </summary>
        public string SysName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.sysName; }
        }
        /// <summary>
        /// 管道节点列表
        /// </summary>
        public List<Node> NodeList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.nodeList; }
        }
        /// <summary>
        /// 是否为空
        /// </summary>
        public bool IsNull
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // True both for a null list and for an empty one.
                return this.nodeList == null || this.nodeList.Count < 1;
            }
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pipingSysInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PipingSystemInfo(PipingSystemInfo pipingSysInfo)
        {
            this.sysName = "";
            this.nodeList = new List<Node>();
            this.sysName = pipingSysInfo.sysName;
            // There is no copy and no sort here: both instances hold the same list, so a
            // RomoveNode through one shows in the other.
            this.nodeList = pipingSysInfo.nodeList;
            this.ForceType = pipingSysInfo.ForceType;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sysName"></param>
        /// <param name="nodeList"></param>
        /// <param name="ft"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PipingSystemInfo(string sysName, List<Node> nodeList, ForceType ft = ForceType.Pressure)
        {
            this.sysName = "";
            this.nodeList = new List<Node>();
            this.sysName = sysName;
            // The sort acts on the caller's own list, so its order changes for the caller too. A
            // null list would make SortNode throw.
            this.nodeList = nodeList;
            this.ForceType = ft;
            SortNode();
        }
        #endregion
    }
}
