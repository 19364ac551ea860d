namespace SeltaZo.DataEnum
{
    /// <summary>
    /// D1 D2 D3 D4 D5
    /// </summary>
    public enum EDimPart
    {
        /// <summary>
        /// Numbers run 0 to 4 in order, so eD1 is 0 and the default.
        /// </summary>
        eD1,
        eD2,
        eD3,
        eD4,
        eD5,
    }
}
