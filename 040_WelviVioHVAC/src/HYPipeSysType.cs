/*
 * Pairs a system type name with its element id.
 */
using Autodesk.Revit.DB;

namespace WelviVio.HVAC
{
    public class HYPipeSysType
    {
        public string SysTypeName { get; set; }

        public ElementId SysTypeId { get; set; }
    }
}
