namespace WelviVio.Revit
{
    /// <summary>
    /// Binding kinds for shared parameters, as passed to BradaDor.CreatElemBinding.
    /// </summary>
    public static class TypeOrInstance
    {
        public const string 类型 = "类型";
        public const string 实例 = "实例";
    }
}
