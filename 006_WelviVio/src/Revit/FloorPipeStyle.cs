namespace WelviVio.Revit
{
    /// <summary>
    /// Layout style of a floor-heating loop (DrawFloorPipeData.PipeStyle). Styles 0 and 4 use the
    /// spacings A to D, styles 1 and 3 use A and B, style 2 uses A only.
    /// </summary>
    public enum FloorPipeStyle
    {
        Style0,
        Style1,
        Style2,
        Style3,
        Style4
    }
}
