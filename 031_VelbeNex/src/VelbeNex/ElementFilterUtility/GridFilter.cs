/*
 * Selection filter passing only elements whose exact runtime type is Grid.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class GridFilter : BaseFilter<Grid>
    {
    }
}
