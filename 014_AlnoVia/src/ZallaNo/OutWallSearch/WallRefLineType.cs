/*
 * Six wall reference-line choices, numbered 0 to 5 in declared order.
 */
namespace ZallaNo.OutWallSearch
{
    public enum WallRefLineType
    {
        WRT_WallCenterline,
        WRT_CoreCenterline,
        WRT_FinishFaceExterior,
        WRT_FinishFaceInterior,
        WRT_CoreExterior,
        WRT_CoreInterior
    }
}
