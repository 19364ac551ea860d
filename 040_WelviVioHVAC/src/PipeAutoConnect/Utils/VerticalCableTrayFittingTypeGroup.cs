/*
 * Seven groups of vertical cable tray fittings; Undefined is -1, so VerticalTee is zero and the
 * rest count up.
 */
namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    public enum VerticalCableTrayFittingTypeGroup
    {
        /// <summary>
        /// µ£¬Õ«Üõ╣ē
        /// </summary>
        Undefined = -1,

        VerticalTee,

        VerticalSideTee,

        VerticalCornerTee,

        VerticalDirectionTee,

        VerticalLeftRightCross,

        VerticalUpDownCross,

        VerticalCross,
    }
}
