using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries;

namespace ZalreNor.TopologySuite
{
    /// <summary>
    /// Names the overlay operation applied to two geometries; Difference depends on operand order.
    /// </summary>
    public enum BooleanOperatorKindEnum
    {
        Intersection,
        Union,
        Difference,
        SymDifference
    }

    /// <summary>
    /// Within and Contains are mirror relations, so argument order matters.
    /// </summary>
    public enum TopologyRelateKindEnum
    {
        Equal,
        Disjoint,
        Intersection,
        Touches,
        Crosses,
        Within,
        Overlaps,
        Contains,
        /// <summary>
        /// Names another version reads: Cross for Crosses; Parallel, and IndependenceRelation when
        /// no relation could be computed.
        /// </summary>
        Parallel,
        IndependenceRelation,
        Cross = Crosses
    }
}
