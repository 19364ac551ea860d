/*
 * Declares BackWorkDelegate, a parameterless delegate type with no return value.
 */
using System.Windows.Forms;

namespace ZalreNor.WinForm.BackGroundProgressBar
{
    public delegate void BackWorkDelegate();
}
