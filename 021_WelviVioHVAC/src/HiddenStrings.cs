namespace WelviVio.HVAC
{
    /// <summary>
    /// Text resources of the duct alignment; the tables are not in the sources, so each entry
    /// answers with its own name as text.
    /// </summary>
    public static class WelviVio_Language_Tip
    {
        public static string ADVANCED_FUNECTION1 { get { return "ADVANCED_FUNECTION1"; } }
        public static string ADVANCED_FUNECTION2 { get { return "ADVANCED_FUNECTION2"; } }
    }

    public static class XYMessage
    {
        public static string NotSelectPipeLine { get { return "NotSelectPipeLine"; } }
    }

    public static class MessageTR
    {
        public static string Button { get { return "Button"; } }
        public static string Title { get { return "Title"; } }
    }

    public static class FunctionName
    {
        public static string DuctRoundBeam { get { return "DuctRoundBeam"; } }
    }
}

namespace LocalStrings
{
    /// <summary>Hidden strings of the duct alignment; each answers with its key as text.</summary>
    public static class Strings
    {
        public static string GetString(int key)
        {
            return key.ToString();
        }

        public static string x8uYnZuJJS(int key)
        {
            return key.ToString();
        }
    }
}
