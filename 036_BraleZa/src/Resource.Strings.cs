namespace WelviVio.LIB
{
    /// <summary>
    /// The strings 036's view jump reads from the shared resource table; the table is not in the
    /// sources, so each entry answers with its own name as text.
    /// </summary>
    public static partial class Resource
    {
        public static string string_NotFound { get { return "string_NotFound"; } }

        public static string strMessageBoxCaption { get { return "strMessageBoxCaption"; } }
    }
}
