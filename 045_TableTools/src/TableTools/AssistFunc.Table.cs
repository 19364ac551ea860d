using System;

namespace Assist
{
    /// <summary>What 045's table tools call of AssistFunc besides the rest of it (not shipped with them).</summary>
    public static partial class AssistFunc
    {
        /// <summary>Rounded to a whole number, halves away from zero (Excel's row heights and column widths in millimetres).</summary>
        public static double AssistRound(double value)
        {
            return Math.Round(value, MidpointRounding.AwayFromZero);
        }

        /// <summary>Feet (Revit's internal length) to millimetres.</summary>
        public static double feetToMM(double value)
        {
            return value * 304.8;
        }
    }
}
