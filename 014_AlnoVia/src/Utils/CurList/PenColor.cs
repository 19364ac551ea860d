/*
 * The same seven pen colors and uint values as the Previewer enum.
 */
namespace AlnoVia.Utils.CurList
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
