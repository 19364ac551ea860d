/*
 * Contract that returns a yes/no verdict on a ThreeInputDataPacker input's angle.
 */
namespace ValteNia
{
	public interface ICheckAngle
	{
		bool IfAngleCanUse(ThreeInputDataPacker input);
	}
}
