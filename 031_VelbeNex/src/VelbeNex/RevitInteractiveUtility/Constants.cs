namespace VelbeNex.RevitInteractiveUtility
{
    /// <summary> 交互工具使用的常量 </summary>
    internal static class Constants
    {
        /// <summary> 缩放定位时新建三维视图的默认名称 </summary>
        internal const string ViewName3dDefault = "{三维}";
    }
}
