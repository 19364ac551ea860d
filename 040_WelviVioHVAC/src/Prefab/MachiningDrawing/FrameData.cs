/*
 * Ties a sheet to its viewports and records which FrameType the frame is.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace WelviVio.HVAC.Prefab.MachiningDrawing
{
    public struct FrameData
    {
        public ElementId idViewSheet;      // Sheet
        public List<ElementId> listIdViewPort;      // ┬¢┬ǹ¼ł?Viewport
        public FrameType type;              // ┬¢┬ǹ¼ł?Æe¾Ş
    }
}
