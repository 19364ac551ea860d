namespace BrideRex
{
    /// <summary>
    /// The part's resource strings (the opening-view settings file, its node and attribute names, the command name).
    /// The resource file is not shipped, so each string answers its own name (README).
    /// </summary>
    internal static class Resources
    {
        internal static string strCommandName => "strCommandName";

        internal static string strCurRevitFileName => "strCurRevitFileName";

        internal static string strSetFileBeamBottom => "strSetFileBeamBottom";

        internal static string strSetFileBeamTop => "strSetFileBeamTop";

        internal static string strSetFileChild => "strSetFileChild";

        internal static string strSetFileCommandName => "strSetFileCommandName";

        internal static string strSetFileKeyValue => "strSetFileKeyValue";

        internal static string strSetFileName => "strSetFileName";

        internal static string strSetFileSelGrid => "strSetFileSelGrid";

        internal static string strSetFileSelWall => "strSetFileSelWall";

        internal static string strSetfilrName => "strSetfilrName";

        internal static string strSetfilrNodeTag => "strSetfilrNodeTag";

        internal static string strSetfilrRootTag => "strSetfilrRootTag";
    }
}
