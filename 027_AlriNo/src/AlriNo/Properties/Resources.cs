namespace AlriNo.Properties
{
    /// <summary>
    /// The part's resource strings (opening-change messages, parameter and schema names). The resource file is not
    /// shipped, so each string answers its own name (README).
    /// </summary>
    internal static class Resources
    {
        internal static string LabelAndMessageTitle => "LabelAndMessageTitle";

        internal static string OPChangingBottomHoleStr => "OPChangingBottomHoleStr";

        internal static string OPChangingDuctDiameterStr => "OPChangingDuctDiameterStr";

        internal static string OPChangingDuctHeightStr => "OPChangingDuctHeightStr";

        internal static string OPChangingDuctWidthStr => "OPChangingDuctWidthStr";

        internal static string OPChangingGetSchemaNumStr => "OPChangingGetSchemaNumStr";

        internal static string OPChangingGetSchemaStr => "OPChangingGetSchemaStr";

        internal static string OPChangingHeadHoleStr => "OPChangingHeadHoleStr";

        internal static string OPChangingMessage => "OPChangingMessage";

        internal static string OPChangingMessageStr => "OPChangingMessageStr";

        internal static string OPChangingMiddleHoleStr => "OPChangingMiddleHoleStr";

        internal static string OPChangingNotHostFailStr => "OPChangingNotHostFailStr";

        internal static string OPChangingPipeHeightStr => "OPChangingPipeHeightStr";

        internal static string OPChangingPipeRadiusStr => "OPChangingPipeRadiusStr";

        internal static string OPChangingPipeWidthStr => "OPChangingPipeWidthStr";

        /// <summary>The opening-change schema's id (a GUID is needed; this one is the add-in's own).</summary>
        internal static string OPChangingSchemaGuidStr => "6f1c2a0e-5b7d-4c3e-9a41-27a0b1c4d028";

        internal static string OPChangingSelectFailStr => "OPChangingSelectFailStr";

        internal static string OPChangingWallFamilyStr => "OPChangingWallFamilyStr";

        internal static string OPChangingWallHoleSize => "OPChangingWallHoleSize";

        internal static string PublicDssParaStr => "PublicDssParaStr";

        internal static string SpaceCrossStr => "SpaceCrossStr";
    }
}
