/*
 * A small Revit dialog that shows a trial copy of one MEP curve and lets the user keep or discard
 * it. One Transaction, created in the constructor, holds the trial copy. The preview button rolls
 * back any earlier trial before making a new copy. The confirm button commits the open trial, and
 * closing the form rolls back whatever is still open. The Win32 imports and the child-window
 * search work on window handles, separately from the transaction flow.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.HVAC.PreviewCreateModel
{
    /// <summary>
    /// Sequential layout with 4-byte packing, so the four ints marshal in left, top, right, bottom
    /// order as the rectangle argument of RedrawWindow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public class COMRECT
    {

        public int left;

        public int top;

        public int right;

        public int bottom;

        public COMRECT()
        {

        }

        public COMRECT(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    public class FormTestPreviewModel : System.Windows.Forms.Form
    {
        private int m_nState;
        /// <summary>
        /// Static, so it is shared by all instances; it holds the result of the last successful
        /// FindChildWindow search and is not cleared between searches.
        /// </summary>
        internal static nint s_hFoundWindow;
        private nint m_hMainPtr;
        private Transaction m_transaction;
        private MEPCurve m_mepCurve;
        private ExternalCommandData m_commandData;
        private IContainer components;
        private Button btTestPreview;
        private Button btCommit;

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "UpdateWindow")]
        public static extern bool UpdateWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "RedrawWindow")]
        public static extern bool RedrawWindow(IntPtr hwnd, COMRECT rcUpdate, IntPtr hrgnUpdate, int flags);

        [DllImport("user32.dll", EntryPoint = "SetParent")]
        private static extern IntPtr SetParent(IntPtr child, IntPtr newParent);

        [DllImport("user32", EntryPoint = "EnumChildWindows")]
        internal static extern bool EnumChildWindows(IntPtr parentHandle, FormTestPreviewModel.EnumChildWindowsCallback callback, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        internal static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr childAfter, string className, string windowText);

        /// <summary>
        /// Looks for a direct child of hWnd with the given title through FindWindowEx. On a match
        /// it stores the handle and returns false, which stops the enumeration that called it.
        /// Otherwise it enumerates hWnd's children, calls itself for each one, and returns true so
        /// its own caller's enumeration goes on.
        /// </summary>
        internal static bool FindChildWindow(IntPtr hWnd, IntPtr lParam, string windowText)
        {
            FormTestPreviewModel.EnumChildWindowsCallback callback = new FormTestPreviewModel.EnumChildWindowsCallback((h, p) => FormTestPreviewModel.FindChildWindow(h, p, windowText));
            IntPtr intPtr = FormTestPreviewModel.FindWindowEx(hWnd, IntPtr.Zero, null, windowText);
            if (intPtr != IntPtr.Zero)
            {
                FormTestPreviewModel.s_hFoundWindow = intPtr;
                return false;
            }
            // The callback passes no window text, so deeper levels search with the captured title.
            FormTestPreviewModel.EnumChildWindows(hWnd, callback, IntPtr.Zero);
            return true;
        }

        /// <summary>
        /// The transaction is bound to the curve's document, so every preview and commit acts on
        /// that document.
        /// </summary>
        public FormTestPreviewModel(MEPCurve mep, ExternalCommandData commandData, nint hMainPtr)
        {
            this.InitializeComponent();
            this.m_hMainPtr = hMainPtr;
            this.m_commandData = commandData;
            this.m_mepCurve = mep;
            this.m_transaction = new Transaction(mep.Document, "PreviewTransaction");
        }

        private void BtTestPreview_Click(object typ, EventArgs e)
        {
            this.PreviewModel(this.m_mepCurve, this.m_transaction);
        }

        /// <summary>
        /// Each call leaves the transaction open, so the copy stays visible until confirm or close;
        /// a second click first discards the previous copy, so at most one trial copy exists.
        /// </summary>
        private void PreviewModel(MEPCurve e, Transaction typ)
        {
            if (typ.GetStatus() == TransactionStatus.Started)
            {
                typ.RollBack();
            }
            typ.Start();
            // Copying with a zero offset puts the duplicate exactly over the source; the first
            // returned id is taken as the copy.
            Element copiedElement = e.Document.GetElement(ElementTransformUtils.CopyElement(e.Document, e.Id, XYZ.Zero).First<ElementId>());
            // Lifts the copy 10 internal length units along +Z so it does not overlap the original
            // and can be seen.
            ElementTransformUtils.MoveElement(e.Document, copiedElement.Id, XYZ.BasisZ.Multiply(10));
            // Lets the form process pending window messages before the view refresh, so the dialog
            // stays responsive while Revit redraws.
            System.Windows.Forms.Application.DoEvents();
            this.m_commandData.Application.ActiveUIDocument.RefreshActiveView();
        }

        private void BtCommit_Click(object typ, EventArgs e)
        {
            // Committing only when Started means a click with no preview pending does nothing.
            // After a commit, the form's close no longer rolls anything back.
            if (this.m_transaction.GetStatus() == TransactionStatus.Started)
            {
                this.m_transaction.Commit();
            }
        }

        private void FormTestPreviewModel_FormClosed(object typ, FormClosedEventArgs e)
        {
            // Rolls back an uncommitted preview, so closing without confirming removes the trial
            // copy from the document.
            if (this.m_transaction.GetStatus() == TransactionStatus.Started)
            {
                this.m_transaction.RollBack();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btTestPreview = new System.Windows.Forms.Button();
            this.btCommit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.btTestPreview.Location = new System.Drawing.Point(135, 50);
            this.btTestPreview.Name = "btTestPreview";
            this.btTestPreview.Size = new System.Drawing.Size(75, 23);
            this.btTestPreview.TabIndex = 0;
            this.btTestPreview.Text = "预览模型";
            this.btTestPreview.UseVisualStyleBackColor = true;
            this.btTestPreview.Click += new System.EventHandler(this.BtTestPreview_Click);
            this.btCommit.Location = new System.Drawing.Point(54, 50);
            this.btCommit.Name = "btCommit";
            this.btCommit.Size = new System.Drawing.Size(75, 23);
            this.btCommit.TabIndex = 1;
            this.btCommit.Text = "确定";
            this.btCommit.UseVisualStyleBackColor = true;
            this.btCommit.Click += new System.EventHandler(this.BtCommit_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(222, 85);
            this.Controls.Add(this.btCommit);
            this.Controls.Add(this.btTestPreview);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTestPreviewModel";
            this.ShowInTaskbar = false;
            this.Text = "选择管道的管件载入工具";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormTestPreviewModel_FormClosed);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Callback shape for EnumChildWindows: it receives each child handle and the caller's
        /// parameter, and returning false ends the enumeration.
        /// </summary>
        internal delegate bool EnumChildWindowsCallback(IntPtr hWnd, IntPtr parameter);
    }
}
