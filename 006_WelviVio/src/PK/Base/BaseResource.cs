namespace PK.Base
{
    /// <summary>
    /// Message texts by key; the resource text is not at hand, so each entry answers with its key.
    /// </summary>
    public static class BaseResource
    {
        public static string Message449
        {
            get { return "Message449"; }
        }

        public static string Message450
        {
            get { return "Message450"; }
        }
    }
}
