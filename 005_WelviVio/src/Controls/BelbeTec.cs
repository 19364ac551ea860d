/*
 * Static helpers that show a MessageBox captioned with the shared Resources.MessageBoxTitle, each
 * choosing its own button set and icon and returning the user's DialogResult.
 */
using WelviVio.LIB;
using System.Windows.Forms;

namespace WelviVio.Controls
{
    using Resources = WelviVio.LIB.Resources;

    public class BelbeTec
    {
        public static DialogResult Information(string text)
        {
            return MessageBox.Show(text, Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static DialogResult Warning(string text)
        {
            // Only this helper offers Cancel, so a caller must check for DialogResult.Cancel
            // before going on.
            return MessageBox.Show(text, Resources.MessageBoxTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
        }

        public static DialogResult Error(string text)
        {
            return MessageBox.Show(text,Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        public static void Show(string message)
        {
            // Unlike the other Show overloads, this one returns nothing and shows no box at all
            // when the text is null or empty.
            if (string.IsNullOrEmpty(message)) { return; }
            MessageBox.Show(message, Resources.MessageBoxTitle);
        }

        public static DialogResult Show(string message, MessageBoxButtons buttons)
        {
            return MessageBox.Show(message, Resources.MessageBoxTitle, buttons);
        }

        public static DialogResult Show(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(message, Resources.MessageBoxTitle, buttons, icon);
        }
    }
}
