/*
 * Lists the marking settings screens, from Font through QuickMark, plus an InValid value numbered
 * 8.
 */
namespace WelviVio.HVAC
{
    /// <summary>
    /// 显示的标注界面
    /// </summary>
    public enum ShowMarkType
    {
        Font = 0,
        Duct = 1,
        Terminal = 2,
        Diameter = 3,
        Offset = 4,
        Slope = 5,
        Synthesize = 6,
        QuickMark = 7,
        InValid = 8
    }

}
