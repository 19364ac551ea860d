/*
 * Four cases for where a point lies relative to a line.
 */
namespace ValteNia
{
	public enum PointLocationWithLineEnum
	{
		OnEndPoint,
		NoneSameLine,
		OnLine,
		OnLineExtnend
	}
}
