/*
 * Selection filter passing only elements whose exact runtime type is Room.
 */
using Autodesk.Revit.DB.Architecture;

namespace VelbeNex.ElementFilterUtility
{
    public class RoomFilter : BaseFilter<Room>
    {
    }
}
