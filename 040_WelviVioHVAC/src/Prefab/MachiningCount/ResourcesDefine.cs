namespace HYWinForm
{
    /// <summary>
    /// Prompts of the machining count.
    /// </summary>
    public static class ResourcesDefine
    {
        public const string PickRecPromotion = "请框选风管、管道及管件";
    }
}
