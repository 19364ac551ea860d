/*
 * Declares a delegate type through which callers supply their own equality test for values of one
 * type.
 */
namespace Transfer.Utils.Generics
{
    /// <summary>
    /// The boolean result means whatever the supplied method decides; nothing here defines
    /// equality.
    /// </summary>
    public delegate bool EqualsComparer<T>(T x, T y);
}
