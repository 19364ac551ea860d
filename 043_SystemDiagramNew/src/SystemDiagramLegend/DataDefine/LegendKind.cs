/*
 * Declares legend categories as a plain int enum, numbered from 0 (LK_Water) to 9
 * (LK_SprinklerHead).
 */
using Autodesk.Revit.UI;

namespace SystemDiagramNew.SystemDiagramLegend.DataDefine
{
    public enum LegendKind
    {
        LK_Water,
        LK_ColdWater,
        LK_HotWater,
        LK_Drain,
        LK_Valves,
        LK_ApplianceText,
        LK_ArchSymbols,
        LK_SanitaryWare,
        LK_Hydrant,
        LK_SprinklerHead
    }
}
