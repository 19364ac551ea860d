namespace SeltaZo.DataEnum
{
    /// <summary>
    /// D1 内  中  外线
    /// </summary>
    public enum EDimItemType
    {
        /// <summary>
        /// eBottom is 0, so it is the default value of this enum.
        /// </summary>
        eBottom,
        eMid,
        eTop,
        /// <summary>
        /// eUnknown is 3 and follows the three real lines.
        /// </summary>
        eUnknown,
        /// <summary>
        /// The elevation item DbCircleBeamOpening asks for; it has no label of its own.
        /// </summary>
        eElev,
    }
}
