namespace TableTools
{
    /// <summary>
    /// 导入单元格值类型
    /// </summary>
    public enum _Tag_ImportCellValueType
    {
        /// <summary>
        /// 单元格本身字符串
        /// </summary>
        CVT_STRING = 0,

        /// <summary>
        /// 单元格注释中的信息
        /// </summary>
        CVT_LEGEND_NAME = 1,

        /// <summary>
        /// 单元格注释中递增参数族类型名称
        /// </summary>
        CVT_SYSFAMILY_LEGEND_NAME = 2,
    }
}
