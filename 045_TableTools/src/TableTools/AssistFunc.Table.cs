using System;

namespace Assist
{
    /// <summary>What 045's table tools call of AssistFunc besides the rest of it (not shipped with them).</summary>
    public static partial class AssistFunc
    {
        /// <summary>Millimetres (Excel's row heights and column widths) rounded to a whole number, halves away from zero, in feet (the table head's unit).</summary>
        public static double AssistRound(double value)
        {
            return mmToFeet(Math.Round(value, MidpointRounding.AwayFromZero));
        }

        /// <summary>Feet (Revit's internal length) to millimetres.</summary>
        public static double feetToMM(double value)
        {
            return value * 304.8;
        }
    }
}
