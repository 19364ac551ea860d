namespace WelviVio.HVAC
{
    /// <summary>
    /// 操作对象类型
    /// </summary>
    public enum OperatorType
    {
        Wall, //墙
        Grid, //轴线
        CableTray, //桥架
        Pipe, //管道
        Duct, //风管
        Floor, //楼板
        Level, //标高
        StructuralFraming,//结构框架
        /// <summary>
        /// A mark's axis end, told apart from a grid by SectionDimHelper.
        /// </summary>
        Axis,
        /// <summary>
        /// Undefined is last, so default(OperatorType) and an unset field read as Wall, not
        /// Undefined.
        /// </summary>
        Undefined//空的
    }
}
