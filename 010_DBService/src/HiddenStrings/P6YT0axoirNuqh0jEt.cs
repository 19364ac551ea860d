using System.Globalization;

namespace GlV88f73I4r0erDQCV
{
    /// <summary>
    /// Hidden-string lookup of DBService: answers each key with the key itself as text.
    /// </summary>
    internal static class P6YT0axoirNuqh0jEt
    {
        public static string r5ORVjnfCO(int key)
        {
            return key.ToString(CultureInfo.InvariantCulture);
        }
    }
}

namespace pwHGbbUHBavA1FvK6e
{
    /// <summary>
    /// Start-up call the DBService dialogs make before anything else. The hidden-string lookup
    /// needs no setup, so there is nothing to start.
    /// </summary>
    internal static class WBwFaUSgddbqXkJQqI
    {
        public static void OJnSaPbzYWxJt()
        {
        }
    }
}
