namespace MIvPKmfamYOr69gkAT
{
    /// <summary>
    /// Start-up call that the obfuscated forms (AirPortSelform, SelectPlaneForm) make before
    /// anything else. The hidden-string lookups here need no setup, so there is nothing to start.
    /// </summary>
    internal static class pLgIDRd3SOTrwHbk3r
    {
        public static void UqFq30hz3iv0h()
        {
        }
    }
}
