namespace Resources
{
    /// <summary>
    /// Prompts and messages of 040's riser joins and round-beam form, by key.
    /// </summary>
    public enum MessageHelper
    {
        SelectConnect,
        SelectConnectForConnect,
        ParallelNoConnect,
        OffSetCheck
    }
}

namespace WelviVio.HVAC
{
    /// <summary>
    /// The text of a MessageHelper key: not decoded; each answers with its key as text.
    /// </summary>
    public static class MessageHelperText
    {
        public static string toStr(this Resources.MessageHelper key)
        {
            return key.ToString();
        }
    }
}
