/*
 * A base form that closes itself when Escape arrives as a key-down or system key-down message, so
 * derived forms get this without handling keys themselves.
 */
using System.Windows.Forms;

namespace AlnoVia.Utils
{
    public class EscBaseForm : Form
    {
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var WM_KEYDOWN = 256;
            var WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN | msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        Close();
                        break;
                }
            }

            return false;
        }
    }
}
