namespace WelviVio.HVAC
{
    /// <summary>
    /// Text lookups for the hidden strings of HYCableTrayRoundBeam; the tables are not in the
    /// sources, so each entry answers with its own key as text.
    /// </summary>
    public static class ObfuscationDictionary
    {
        public static string Get(int key)
        {
            return key.ToString();
        }
    }

    public static class langHelper
    {
        public static string GetString(int key)
        {
            return key.ToString();
        }
    }
}

namespace WelviVio.CommonCode
{
    /// <summary>
    /// The offset-mode names HYCableTrayRoundBeam compares against; each answers with its own
    /// name as text.
    /// </summary>
    public static class Resource
    {
        public static string PerpDirections
        {
            get { return "PerpDirections"; }
        }

        public static string PerpDirectionNormalTask
        {
            get { return "PerpDirectionNormalTask"; }
        }
    }
}
