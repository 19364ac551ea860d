/*
 * Kinds of cable tray fitting; Undefined is -1, so HorizontalElbow is zero.
 */
namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    public enum CableTrayFittingType
    {
        Undefined = -1,

        HorizontalElbow = 0,

        VerticalInnerElbow = 1,

        VerticalOuterElbow = 2,

        HorizontalTee = 3,

        HorizontalCross = 4,

        Transition = 5,

        Union = 6,
    }
}
