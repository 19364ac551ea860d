/*
 * Keys for the numeric values passed to PipeIChecker.PipeIfCanUse, five in all.
 */
namespace ValteNia
{
    public enum PipeUseParameterEnum
    {
        Width,
        Height,
        DistanceFloor,
        PlacePos,
        OffsetValue
    }
}
