namespace PrisaLin
{
    /// <summary>
    /// Names DlgAddStandardRoom looks for (no part held them): the add-in's own 3D view is
    /// "HY_3D", as 036's Family3DViewHelper looks it up.
    /// </summary>
    internal static class ProjectConst
    {
        public const string CONST_HYDefault3DView = "HY_3D";
    }
}
