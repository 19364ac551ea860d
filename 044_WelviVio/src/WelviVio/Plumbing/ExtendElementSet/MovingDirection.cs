/*
 * Declares an enum with three movement directions: horizontal, vertical, or undefined.
 */
namespace WelviVio.Plumbing.ExtendElementSet
{
    public enum MovingDirection
    {
        Horizontal,
        Vertical,
        undefined
    }
}
