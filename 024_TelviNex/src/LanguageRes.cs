namespace WelviVio.Revit
{
    /// <summary>
    /// Text resources named by ViewAssist; the resource table is not in the sources, so each entry
    /// answers with its own key as text.
    /// </summary>
    public static class LanguageRes
    {
        public static string R_CreateSketchPlane
        {
            get { return "R_CreateSketchPlane"; }
        }
    }
}
