/*
 * Hosts the modeless opening dialogs over the Revit main window and runs their requests inside
 * Revit's Idling event, where API calls are allowed. Each Show method builds its dialog through a
 * GetInstance factory, parents it to the main window handle, subscribes IdlingHandler and sets the
 * fields for the other two dialogs to null. A request stored through Request.Make is taken on an
 * idle tick, which resets it to None, and is dispatched to RequestHandler or to opening objects
 * held by the dialog. The static Instance set at startup gives other code access to this
 * application object.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using WelviVio.Revit.MEP.Opening;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZalreNor.WinForm;
using System.Runtime.InteropServices;
using WelviVio.Revit;
using WelviVio.Revit.MEP;

namespace SolsaTo
{
    public class ShowDlgApp : IExternalApplication
    {
        /// <summary>
        /// IdlingHandler checks these three fields in declaration order, so the first non-null one
        /// is the dialog whose requests and opening list are used.
        /// </summary>
        public DlgOpeningDetect OpeningDetectDialog;
        public DlgCheckOpening OpeningCheckDialog;
        public DlgCreateOpening mDlgCreate;
        /// <summary>
        /// Static, so the main window handle captured on the first show is reused as owner for
        /// later dialogs.
        /// </summary>
        public static WindowHandle _hWndRevit;
        public Result OnShutdown(UIControlledApplication application)
        {
            if (OpeningDetectDialog != null && !OpeningDetectDialog.IsDisposed)
            {
                OpeningDetectDialog.Dispose();
                OpeningDetectDialog = null;
                OpeningCheckDialog = null;
                mDlgCreate = null;
                application.Idling -= IdlingHandler;
            }

            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            OpeningCheckDialog = null;
            mDlgCreate = null;
            OpeningDetectDialog = null;
            // Lets static callers reach the single application object that Revit started.
            Instance = this;
            return Result.Succeeded;
        }

        internal static ShowDlgApp Instance;
        /// <summary>在Revit主窗口中显示开孔详情窗口</summary>
        public void ShowDlgOpeningDetect(List<DbOpeningBase> ol, UIApplication app, bool server, bool isLinkModel, string fileName)
        {
            // A new dialog is created only when none exists or the previous one was disposed, so
            // repeated calls while it is open do nothing.
            if (OpeningDetectDialog == null || OpeningDetectDialog.IsDisposed)
            {
                if (_hWndRevit == null)
                {
                    _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
                }

                OpeningDetectDialog = DlgOpeningDetect.GetInstance(ol, app, server, isLinkModel, fileName);
                // With an owner, WinForms keeps the dialog in front of Revit and minimizes it with
                // Revit; a zero handle falls back to an unowned window.
                if (_hWndRevit.Handle != IntPtr.Zero) OpeningDetectDialog.Show(_hWndRevit); else OpeningDetectDialog.Show();
                int WM_ACTIVATE = 7;
                // WM_ACTIVATE, value 7 in Win32, is sent to the Revit window with zero wParam and
                // lParam.
                SendMessage(_hWndRevit.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);
                // Idling is where this dialog's requests get executed, since the Revit API is only
                // usable inside such a callback for a modeless window.
                app.Idling += IdlingHandler;
                OpeningCheckDialog = null;
                mDlgCreate = null;
            }
        }
        /// <summary>关闭开孔详情窗口</summary>
        public void CloseDlgOpeningDetect()
        {
            if (OpeningDetectDialog != null && OpeningDetectDialog.IsDisposed == false)
            {
                OpeningDetectDialog.Close();
            }
        }
        /// <summary>在Revit主窗口中显示开孔检查窗口</summary>
        public void ShowDlgCheckOpening(UIApplication app, bool server, string fileName)
        {
            if (OpeningDetectDialog == null || OpeningDetectDialog.IsDisposed)
            {
                if (_hWndRevit == null)
                {
                    _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
                }

                // ActiveUIDocument.Application.ActiveUIDocument resolves back to the active
                // UIDocument, which the check dialog works on.
                OpeningCheckDialog = DlgCheckOpening.GetInstance(app.ActiveUIDocument.Application.ActiveUIDocument, server, fileName);
                if (_hWndRevit.Handle != IntPtr.Zero) OpeningCheckDialog.Show(_hWndRevit); else OpeningCheckDialog.Show();
                int WM_ACTIVATE = 7;
                SendMessage(_hWndRevit.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);
                app.Idling += IdlingHandler;
                // Clearing the other two fields makes IdlingHandler read requests and the opening
                // list from this check dialog.
                OpeningDetectDialog = null;
                mDlgCreate = null;
            }
        }
        /// <summary>关闭开孔检查窗口</summary>
        public void CloseDlgCheckOpening()
        {
            if (OpeningCheckDialog != null && OpeningCheckDialog.IsDisposed == false)
            {
                OpeningCheckDialog.Close();
            }
        }

        public void ShowDlgCreateOpening(UIApplication app, bool server, string fileName)
        {
            if (OpeningDetectDialog == null || OpeningDetectDialog.IsDisposed)
            {
                if (_hWndRevit == null)
                {
                    _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
                }

                // The create dialog carries no opening list, so IdlingHandler takes only its
                // request.
                mDlgCreate = DlgCreateOpening.GetInstance(app, server, fileName);
                if (_hWndRevit.Handle != IntPtr.Zero) mDlgCreate.Show(_hWndRevit); else mDlgCreate.Show();
                int WM_ACTIVATE = 7;
                SendMessage(_hWndRevit.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);
                app.Idling += IdlingHandler;
                OpeningDetectDialog = null;
                OpeningCheckDialog = null;
            }
        }

        /// <summary>关闭创建开孔窗口</summary>
        public void CloseDlgCreateOpening()
        {
            if (mDlgCreate != null && mDlgCreate.IsDisposed == false)
            {
                mDlgCreate.Close();
            }
        }

        public void IdlingHandler(object sender, IdlingEventArgs args)
        {
            // Idling passes the UIApplication as sender; the cast yields null for anything else,
            // which the final guard tests.
            UIApplication app = sender as UIApplication;
            RequestId request = RequestId.None;
            // Starts empty, so an AddTag request from the create dialog clears tags and then adds
            // none.
            var opiningList = new BindingList<DbOpeningBase>();
            if (OpeningDetectDialog != null)
            {
                // Take swaps the stored request for None, so a request runs on one idle tick only
                // even though Idling fires repeatedly.
                request = OpeningDetectDialog.Request.Take();
                opiningList = OpeningDetectDialog.OpiningList;
            }
            else if (OpeningCheckDialog != null)
            {
                request = OpeningCheckDialog.Request.Take();
                opiningList = OpeningCheckDialog.OpiningList;
            }
            else if (mDlgCreate != null)
            {
                request = mDlgCreate.Request.Take();
            }


            //  Execute external command in proper Revit API
            //  context based on the current request

            if (request == RequestId.ClearTag)
            {
                RequestHandler.ClearTag(app);
            }
            else if (request == RequestId.AddTag)
            {
                try
                {
                    // Existing tags are cleared before re-adding so the result reflects the
                    // current list; an exception from either step is swallowed.
                    RequestHandler.ClearTag(app);
                    RequestHandler.AddTag(app, opiningList);
                }
                catch (Exception)
                {
                }
            }
            else if (request == RequestId.ChangeOpeningStyle)
            {
                // ChangeOpeningStyle, NewTag and DelTag read members of the detect dialog, so they
                // require it to be the dialog in use.
                RequestHandler.ChangeTag(app, OpeningDetectDialog.OpeningToChange);

            }
            else if (request == RequestId.NewTag)
            {
                OpeningDetectDialog.NewTag.AddOpeningTag(app, TagStyle.PositionAndSize);
            }
            else if (request == RequestId.DelTag)
            {
                OpeningDetectDialog.DelOpening.RemoveOpeningTag(app.ActiveUIDocument.Document);
            }
            else if (request == RequestId.Regenerate)
            {
                if (OpeningDetectDialog != null)
                {
                    // The detect dialog's UIDocument is used first, then the create dialog's; with
                    // only the check dialog set, this request does nothing.
                    RequestHandler.Regenerate(OpeningDetectDialog.UiDoc);
                }
                else if (OpeningCheckDialog == null && mDlgCreate != null)
                {
                    RequestHandler.Regenerate(mDlgCreate.UiDoc);
                }
            }
            else if (request == RequestId.DelOpening)
            {
                // Deletes the family instances gathered by the check dialog inside one transaction
                // on that dialog's document.
                RequestHandler.DelOpening(OpeningCheckDialog.mUiDoc.Document, OpeningCheckDialog.FamilyInstanceList);
            }

            // This runs only after a request was taken, and only while a document is active.
            if (request != RequestId.None && app != null && app.ActiveUIDocument != null)
            {
                var col = new FilteredElementCollector(app.ActiveUIDocument.Document);
                col.OfClass(typeof(Autodesk.Revit.DB.Group)).ToElements();
            }
        }

        /// <summary>
        /// SendMessageA returns only after the target window has processed the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
    }

    /// <summary>请求外部命令的类</summary>
    public class Request
    {
        /// <summary>
        /// Kept as int rather than RequestId so Interlocked.Exchange, which has an int overload,
        /// can swap it atomically.
        /// </summary>
        private int m_request = (int)RequestId.None;

        public RequestId Take()
        {
            // Returns the pending request and leaves None in its place; with nothing made, it
            // returns None.
            return (RequestId)Interlocked.Exchange(ref m_request, (int)RequestId.None);
        }

        public void Make(RequestId request)
        {
            // A newer request overwrites one not yet taken, so if Make is called with AddTag and
            // then ClearTag before an idle tick, only ClearTag runs.
            Interlocked.Exchange(ref m_request, (int)request);
        }
    }
}
