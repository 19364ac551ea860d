/*
 * Turns a control into a string and applies a string back; ref permits replacing the control.
 */
using System.Windows.Forms;

namespace ZalreNor.WinForm.WinFormRemindSuit
{
    public interface ICustomControlInfoTransform
    {
        string GetControlStr(Control inputControl);

        void SetControlStr(ref Control inputControl, string inputStr);
    }
}
