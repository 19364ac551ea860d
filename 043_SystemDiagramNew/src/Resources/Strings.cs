namespace Resources
{
    /// <summary>
    /// The message texts of the system diagram dialog. Each one answers with its own key, as the
    /// resource file behind it is not shipped.
    /// </summary>
    internal static class Strings
    {
        public static string 注意 => "注意";

        public static string 默认比例校验 => "默认比例校验";

        public static string 校验平面图旋转角度 => "校验平面图旋转角度";
    }
}
