/*
 * Selection filter passing only elements whose exact runtime type is Space.
 */
using Autodesk.Revit.DB.Mechanical;

namespace VelbeNex.ElementFilterUtility
{
    public class SpaceFilter : BaseFilter<Space>
	{
	}
}
