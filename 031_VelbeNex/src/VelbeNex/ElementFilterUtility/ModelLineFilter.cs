/*
 * Selection filter passing only elements whose exact runtime type is ModelLine.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class ModelLineFilter : BaseFilter<ModelLine>
    {
    }
}
