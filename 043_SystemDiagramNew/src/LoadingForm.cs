using System;
using System.Windows.Forms;

namespace SystemDiagramNew
{
    /// <summary>
    /// The progress window shown while a system diagram is analysed and drawn: a bar and the name
    /// of the current step.
    /// </summary>
    public class LoadingForm : Form, IProceeding
    {
        private readonly ProgressBar progressBar;
        private readonly Label messageLabel;

        public LoadingForm()
        {
            Text = "系统图";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 60);
            messageLabel = new Label { Dock = DockStyle.Top, Height = 24 };
            progressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 24, Maximum = 100 };
            Controls.Add(progressBar);
            Controls.Add(messageLabel);
        }

        /// <summary>Shows the form owned by the window with the given handle (unowned when there is none).</summary>
        public void Show(IntPtr ownerHandle)
        {
            if (ownerHandle == IntPtr.Zero)
            {
                Show();
            }
            else
            {
                Show(new NativeOwner(ownerHandle));
            }
        }

        public void Report(int progress, string message)
        {
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, progress % (progressBar.Maximum + 1)));
            if (!string.IsNullOrEmpty(message))
            {
                messageLabel.Text = message;
            }
            Application.DoEvents();
        }

        public void Proceeding()
        {
            Application.DoEvents();
        }

        private class NativeOwner : IWin32Window
        {
            public NativeOwner(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}
