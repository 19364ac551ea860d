namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// Texts of the casing-pipe command: the casing type table under the data folder and the pick prompts.
    /// </summary>
    internal static class ContentTextLib
    {
        public const string DrivepipeTypePath = "\\DrivepipeType.xml";
        public const string DrivepipePickmentDialog = "请选择需要添加套管的管道";
        public const string DrivepipeRangePickmentDialog = "请框选需要添加套管的管道";
    }
}
