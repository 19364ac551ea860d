/*
 * Two legend kinds, DoorWindows as 0 and Column as 1.
 */
namespace AlnoVia.Utils
{
    public enum LegendType
    {
        DoorWindows,
        Column
    }
}
