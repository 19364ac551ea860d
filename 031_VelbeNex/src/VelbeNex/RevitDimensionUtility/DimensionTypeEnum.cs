/*
 * Three kinds of dimension style: linear, axis and radial.
 */
namespace VelbeNex.RevitDimensionUtility
{
    /// <summary> 标注样式种类 </summary>
    public enum DimensionTypeEnum
    {
        Linear,
        AxisDimension,
        RadialDimensionType
    }
}
