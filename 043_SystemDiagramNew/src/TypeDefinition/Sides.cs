namespace SystemDiagramNew
{
    /// <summary>
    /// The side of a node a legend symbol is placed on (Node.ResolveOrientation and its kin), and
    /// the matching legend of a LegendGroup.
    /// </summary>
    public enum LegendSide
    {
        LEFTPUT,
        TOPPUT,
        RIGHTPUT,
        BOTTOMPUT
    }

    /// <summary>
    /// Which end of a pipe a point is nearer to: the start (FRONT), the end (BACK), or neither,
    /// at equal distance (REVMER).
    /// </summary>
    public enum NodeSide
    {
        FRONT,
        BACK,
        REVMER
    }
}
