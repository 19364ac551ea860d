/*
 * Section scopes, from Area = 1 up to none = 5.
 */
namespace WelviVio.HVAC
{
    public enum SectionType
    {
        Area = 1,
        Level,
        Project,
        Current,
        none
    }
}
