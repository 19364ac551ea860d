namespace AlriNo.Cmd
{
    /// <summary>
    /// The opening mark family's parameter names, which were not shipped (nor the family): each answers its own name
    /// (README).
    /// </summary>
    internal static class ParameterName
    {
        internal const string CommonParameter_Profession = "CommonParameter_Profession";
        internal const string DIM_BIND_LEVEL = "DIM_BIND_LEVEL";
        internal const string DIM_ISSELECTED = "DIM_ISSELECTED";
        internal const string DIM_LEADERLINE_OFFSET = "DIM_LEADERLINE_OFFSET";
        internal const string DIM_Length_H = "DIM_Length_H";
        internal const string DIM_Length_W = "DIM_Length_W";
        internal const string DIM_TAG_Chinese = "DIM_TAG_Chinese";
        internal const string DIM_TXT_SIZE = "DIM_TXT_SIZE";
    }
}
