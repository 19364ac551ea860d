/*
 * Lists seven pen colors as uint values, PC_Red 0 through PC_Black 6.
 */
namespace AlnoVia.Previewer
{
    public enum PenColor : uint
    {
    PC_Red,
    PC_Blue,
    PC_Green,
    PC_White,
    PC_Gray,
    PC_Yellow,
    PC_Black
    }
}
