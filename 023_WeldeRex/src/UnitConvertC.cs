using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// Display-unit ratios for the family library's stored values.
    /// </summary>
    public static class UnitConvertC
    {
        /// <summary>
        /// How many display units make one internal unit (304.8 for millimetres): a stored value
        /// divided by it is Revit's internal value.
        /// </summary>
        public static double ImperialDutRatio(DisplayUnitType displayUnitType)
        {
            return UnitUtils.ConvertFromInternalUnits(1.0, displayUnitType);
        }
    }
}
