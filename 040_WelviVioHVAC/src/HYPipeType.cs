/*
 * Pairs a pipe type name with its element id.
 */
using Autodesk.Revit.DB;

namespace WelviVio.HVAC
{
    public class HYPipeType
    {
        public string PipeTypeName { get; set; }

        public ElementId PipeTypeId { get; set; }
    }
}
