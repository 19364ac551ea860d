namespace WelviVio.HVAC
{
    /// <summary>
    /// Which diameter a pipe's material is marked by (PipeDiameterMarkOperation.GetMaterialKind).
    /// </summary>
    public enum PipeMaterialKind
    {
        Nominal,
        Outer,
        Inner
    }

    /// <summary>
    /// What a pipe diameter mark shows beside the diameter; with the material kind it picks the
    /// tag type (PipeDiameterMarkOperation.GetMarkTypeName).
    /// </summary>
    public enum TagTemplateKind
    {
        SystemAndElevation,
        SystemAndOffset,
        Elevation,
        Offset,
        System,
        Thickness,
        DiameterOnly
    }

    /// <summary>
    /// The preview pictures of the pipe diameter mark screen (FormPipeDiameterMark).
    /// </summary>
    public enum MarkImageKey
    {
        MuiltyDown,
        MuiltyUp,
        MultyLine,
        SingleDown,
        SingleLineDown,
        SingleLineUp,
        SingleUp
    }
}

namespace WelviVio.HVAC
{
    /// <summary>
    /// Group names of the HVAC user settings that the quick-locate screen keeps its choices in.
    /// </summary>
    public static class NumSetting
    {
        public const string UserSectionDim = nameof(UserSectionDim);
    }
}
