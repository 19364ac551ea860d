namespace IXsdOsBNOoBY4hfmGA4
{
    /// <summary>
    /// Start-up call that the obfuscated classes (ColorPickerCell, CColorPicker,
    /// SessionLicenseChecker) make before anything else. The hidden-string lookups here need no
    /// setup, so there is nothing to start.
    /// </summary>
    internal static class L64ModBgfql6vduk9eM
    {
        public static void Ej63Ks6zwT2qm()
        {
        }
    }
}
