namespace WelviVio.Revit.Properties
{
    /// <summary>
    /// Message texts by key; the resource text is not at hand, so each entry answers with its key.
    /// </summary>
    internal partial class Resources
    {
        internal static string STR_Error_SearchBranch_1
        {
            get { return "STR_Error_SearchBranch_1"; }
        }

        internal static string STR_Error_SearchBranch_3
        {
            get { return "STR_Error_SearchBranch_3"; }
        }
    }
}
