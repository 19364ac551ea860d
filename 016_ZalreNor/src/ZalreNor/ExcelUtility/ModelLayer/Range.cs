namespace ZalreNor.ExcelUtility.ModelLayer
{
    /// <summary>
    /// 单元格区域：包装 Excel 的 Range 对象，供图表等取用其底层对象
    /// </summary>
    public class Range
    {
        internal Range(object thisObject)
        {
            UnderlyingObjectRef = thisObject;
        }

        /// <summary>
        /// 底层的 Excel Range 对象
        /// </summary>
        internal object UnderlyingObjectRef { get; private set; }
    }
}
