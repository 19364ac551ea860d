using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// 节点比较
    /// </summary>
    public class NodePositionComparer : IComparer<Node>
    {
        /// <summary>
        /// 比较
        /// </summary>
        /// <param name="node1"></param>
        /// <param name="node2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(Node node1, Node node2)
        {
            // Nodes are ordered by Z, then Y, then X, with tolerance from Geometry. Nodes at
            // equal positions compare as 0, so their relative order after sorting is not fixed.
            var pos1 = node1.Position;
            var pos2 = node2.Position;
            if (Geometry.IsEqual(pos1.Z, pos2.Z))
            {
                if (Geometry.IsEqual(pos1.Y, pos2.Y))
                {
                    if (Geometry.IsEqual(pos1.X, pos2.X))
                    {
                        return 0;
                    }
                    if (Geometry.LessThan(pos1.X, pos2.X))
                    {
                        return -1;
                    }
                    return 1;
                }
                if (Geometry.LessThan(pos1.Y, pos2.Y))
                {
                    return -1;
                }
                return 1;
            }
            if (Geometry.LessThan(pos1.Z, pos2.Z))
            {
                return -1;
            }
            return 1;
        }
    }
}
