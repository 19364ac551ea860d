namespace TopologySearch
{
    /// <summary>
    /// Which half of a pole a point lies in (Pole2D.GetPointSide): nearer the start, nearer the end, or halfway.
    /// </summary>
    public enum PointSide
    {
        PtOnPositionHalf,
        PtInOppositeHalf,
        PtOnMiddle
    }
}
