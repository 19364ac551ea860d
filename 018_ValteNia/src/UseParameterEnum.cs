/*
 * Keys for the numeric values passed to IChecker.IfCanUse, eight in all.
 */
namespace ValteNia
{
	public enum UseParameterEnum
	{
		Radius,
		Distance,
		Width,
		Slope,
		Depth,
		Thickness,
		FlateWidth,
		OffsetValue
	}
}
