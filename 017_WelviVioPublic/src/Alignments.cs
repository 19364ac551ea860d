namespace WelviVio.Public
{
    /// <summary>
    /// How one duct sits against another across the run: vertically (Top, Bottom, VerticalMiddle: tops, bottoms or
    /// centres flush) and horizontally (Left, Right, HorizontalMiddle: sides or centres flush), as
    /// DetermineTwoDuctsAlignment finds them; and the run's own lie (Horizontal, Level, Verticle, VerticalHorizontal,
    /// VerticleLevel) and the fitting kinds CT and LF that 012's alignments pick by.
    /// </summary>
    public enum Alignments
    {
        Top,
        Bottom,
        VerticalMiddle,
        Left,
        Right,
        HorizontalMiddle,
        Horizontal,
        Level,
        Verticle,
        VerticalHorizontal,
        VerticleLevel,
        CT,
        LF
    }

    /// <summary>
    /// One vertical and one horizontal Alignments together (TopLeft … BottomRight, None when the two do not make
    /// one), or two of the run's lies together (e.g. LevelHorizontal), or a fitting kind (CT, LF).
    /// </summary>
    public enum NineAlignments
    {
        None,
        TopLeft,
        TopMiddle,
        TopRight,
        MiddleLeft,
        MiddleMiddle,
        MiddleRight,
        BottomLeft,
        BottomMiddle,
        BottomRight,
        CT,
        LF,
        HorizontalHorizontal,
        HorizontalVerticalHorizontal,
        HorizontalVerticleLevel,
        LevelHorizontal,
        LevelVerticalHorizontal,
        LevelVerticleLevel,
        VerticleHorizontal,
        VerticleVerticalHorizontal,
        VerticleVerticleLevel
    }
}
