/*
 * Names the duct, pipe and terminal kinds used for shared parameter settings.
 */
namespace WelviVio.HVAC
{
    /// <summary>
    /// 共享参数类型
    /// </summary>
    public enum ShareParamType
    {
        Duct = 0,
        Pipe = 1,
        Terminal = 2
    }
}
