using System.Globalization;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Hidden-string lookup of the tee alignments' family names: the texts are not shipped, so each
    /// key is answered with the key itself as text, e.g. "4956".
    /// </summary>
    public static class Languages
    {
        public static readonly Languages.Lookup BackLanguage = new Languages.Lookup();

        public class Lookup
        {
            public string GetStringForName(int key)
            {
                return key.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
