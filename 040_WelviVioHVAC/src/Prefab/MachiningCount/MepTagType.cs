/*
 * Two tags for pipes and fittings, valued 0 and 1.
 */
namespace WelviVio.HVAC.Prefab.MachiningCount
{
    public enum MepTagType
    {
        MT_PIPE,
        MT_Fitting
    }
}
