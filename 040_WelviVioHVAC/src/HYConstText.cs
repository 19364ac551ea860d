namespace WelviVio.HVAC
{
    /// <summary>
    /// Hidden texts FrmSplitPipe stores its settings under: not decoded; each answers with its key
    /// as text.
    /// </summary>
    public static class HYConstText
    {
        public const string DATAHEIDUTF = "DATAHEIDUTF";
        public const string STR01614 = "STR01614";
    }
}
