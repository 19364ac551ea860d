/*
 * Selection filter passing only elements whose exact runtime type is Level.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class LevelFilter : BaseFilter<Level>
    {
    }
}
