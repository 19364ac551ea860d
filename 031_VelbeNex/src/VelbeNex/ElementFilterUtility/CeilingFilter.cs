/*
 * Selection filter passing only elements whose exact runtime type is Ceiling.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class CeilingFilter : BaseFilter<Ceiling>
    {
    }
}
