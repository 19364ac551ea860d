/*
 * Detail levels with explicitly assigned values; Flags lets them combine bitwise.
 */
using System;

namespace AlnoVia.Utils
{
    [Flags]
    public enum DetailLevelValue
    {
        Coarse = 8206,
        Medium = 16398,
        Fine = 32782
    }
}
