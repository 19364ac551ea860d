/*
 * Selection filter passing only elements whose exact runtime type is Group.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.ElementFilterUtility
{
    public class GroupFilter : BaseFilter<Group>
    {
    }
}
