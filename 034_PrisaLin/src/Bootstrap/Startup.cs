namespace Bootstrap
{
    /// <summary>
    /// Start-up call 034's resources and binders make first. The hidden-string lookups
    /// (Localization.ResourceKeyLookup) need no setup, so there is nothing to start.
    /// </summary>
    internal static class Startup
    {
        public static void Initialize()
        {
        }
    }
}
