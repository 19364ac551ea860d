/*
 * Symbolic-curve detail levels with explicit values; Flags allows bitwise combining.
 */
using System;

namespace AlnoVia.Utils
{
    [Flags]
    public enum SymbolicCurveDetailLevelValue
    {
        Coarse = 8192,
        Medium = 16384,
        Fine = 32768
    }
}
