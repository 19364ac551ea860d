/*
 * Names eight pen colours on a uint base, numbered explicitly and contiguously from 0 to 7.
 */
using System.Windows;

namespace MelsaNor.PublicPreViewer
{
    public enum PenColor : uint
    {
        PC_Red = 0,
        PC_Blue = 1,
        PC_Green = 2,
        PC_White = 3,
        PC_Gray = 4,
        PC_Yellow = 5,
        PC_Black = 6,
        PC_Pink = 7,
    }
}
