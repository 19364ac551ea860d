namespace Assist
{
    public static partial class AssistFunc
    {
        /// <summary>A resource string by its number; the resources were not shipped, so it answers its key (README).</summary>
        public static string GetResourceString(string key, string defaultValue)
        {
            return key;
        }
    }
}
