using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    /// <summary>
    /// Selection filter passing only elements whose exact runtime type is Wall.
    /// </summary>
    public class WallFilter : BaseFilter<Wall>
    {
    }
}
