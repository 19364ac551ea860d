/*
 * Declares seven pen colours as a uint-backed enum; PC_Red is 0, so it is the default, and
 * PC_Black is 6.
 */
using Newtonsoft.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace SystemDiagramNew.SystemDiagramLegend
{   
    public enum PenColor : uint
    {
        PC_Red,
        PC_Blue,
        PC_Green,
        PC_White,
        PC_Gray,
        PC_Yellow,
        PC_Black

    }
}
