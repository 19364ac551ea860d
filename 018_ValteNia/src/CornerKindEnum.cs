/*
 * Lists four corner shapes; both checker interfaces take one as input.
 */
namespace ValteNia
{
    public enum CornerKindEnum
    {
        RightAngle,
        SingleChamfer,
        Chamfer,
        ArcAngle
    }
}
