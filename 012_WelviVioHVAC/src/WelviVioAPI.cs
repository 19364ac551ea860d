using WelviVio.LIB;

namespace WelviVio
{
    /// <summary>
    /// Prompt texts of the duct joins (HYDuctFittingConnect): each key is answered with the key
    /// itself, as LanguageResourceHelper does.
    /// </summary>
    public static class WelviVioAPI
    {
        public static string LanguageCommon(string key)
        {
            return LanguageResourceHelper.GetString(key);
        }
    }
}
