/*
 * Three frame kinds, FT_OWNER, FT_REVIT and FT_USER, valued 0 to 2.
 */
namespace WelviVio.HVAC.Prefab.MachiningDrawing
{
    public enum FrameType
    {
        FT_OWNER,
        FT_REVIT,
        FT_USER
    }
}
