/*
 * Declares shared enumerations for area plan kinds, bit-valued view categories and request
 * identifiers.
 */
namespace BraleZa
{
    public enum AreaPlanType
    {
        TotalArea,
        CivilAirDefenseArea,
        FireCompartmentArea,
        NetArea
    }

    public enum CmdViewType
    {
        Other = 0,
        FloorPlan = 1,
        CeilingPlan = 2,
        AreaPlan = 4,
        EngineeringPlan = 8,
        ThreeD = 16,
        Elevation = 32,
        Section = 64,
        DraftingView = 128,
        Schedule = 256,
        Legend = 512,
        DrawingSheet = 1024,
        /// <summary>
        /// Combines three bits, 256 | 512 | 1024 = 1792, so a view type can be checked against all
        /// three with one bitwise AND.
        /// </summary>
        NotSupport = Schedule | Legend | DrawingSheet,
    }

    /// <summary>
    /// 激发事件请求的ID
    /// </summary>
    public enum RequestId : int
    {
        None = 0,
        SetVisible = 1,
        UpdateView = 2
    }
}
