/*
 * Defines two filter kinds, FT_Type and FT_Proporty.
 */
namespace ExtendedFilter.ExtendedFilter
{
    public enum FilterType
    {
        /// <summary>
        /// With no explicit values, FT_Type is 0 and FT_Proporty is 1.
        /// </summary>
        FT_Type,
        FT_Proporty
    }
}
