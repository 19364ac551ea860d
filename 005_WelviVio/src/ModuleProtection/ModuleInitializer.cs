namespace ModuleProtection
{
    /// <summary>
    /// Start-up call that WelviVio.LIB.Resources makes before anything else. The hidden-string
    /// lookups here need no setup, so there is nothing to start.
    /// </summary>
    internal static class ModuleInitializer
    {
        public static void Initialize()
        {
        }
    }
}
