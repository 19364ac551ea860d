/*
 * Uses the same exact-type test as GridFilter, passing only elements whose runtime type is Grid.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class SingleAxisFilter : BaseFilter<Grid>
    {
    }
}
