/*
 * Names six values that choose how a diameter mark is placed.
 */
namespace WelviVio.HVAC
{
    public enum DiameterMarkWay
    {
        MuiltyDown,
        MuiltyUp,
        MultyLine,
        SingleDown,
        SingleLine,
        SingleUp
    }
}
