using System;

namespace SystemDiagramNew
{
    /// <summary>
    /// Number helpers of the system diagram commands.
    /// </summary>
    public static class DoubleExtension
    {
        /// <summary>
        /// The value rounded to three decimals (about 0.3 mm on a length in feet), so coordinates
        /// that differ only by computing noise compare equal.
        /// </summary>
        public static double Fix(this double value)
        {
            return Math.Round(value, 3);
        }
    }
}
