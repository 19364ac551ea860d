using System;
using System.Diagnostics;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using ZalreNor.WinForm;

namespace BraleZa
{
    /// <summary>
    /// Holder of the model-view window CmdView3D opens (no part held it for 036; 033's SolsaTo
    /// ShowDlgApp does the same for its opening windows): the window is shown over Revit's main
    /// window, and its requests run from Revit's Idling event, where the model may be changed.
    /// </summary>
    public static class ShowDlgApp
    {
        public static WindowHandle _hWndRevit;

        public static readonly ModelViewWindow MyWindow = new ModelViewWindow();
    }

    public class ModelViewWindow
    {
        public DlgModelView m_MyForm;

        private UIApplication m_uiApp;

        public void ShowForm(UIApplication app)
        {
            if (ShowDlgApp._hWndRevit == null)
            {
                ShowDlgApp._hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            }
            bool fresh = m_MyForm == null || m_MyForm.IsDisposed;
            m_MyForm = DlgModelView.GetInstance(app);
            // As on Windows, an owner without a window handle shows the form unowned (Mono's
            // Show(owner) fails on it).
            if (ShowDlgApp._hWndRevit.Handle != IntPtr.Zero) m_MyForm.Show(ShowDlgApp._hWndRevit); else m_MyForm.Show();
            if (fresh)
            {
                m_uiApp = app;
                app.Idling += IdlingHandler;
            }
        }

        public void CloseForm()
        {
            if (m_MyForm != null && !m_MyForm.IsDisposed)
            {
                m_MyForm.Close();
            }
            if (m_uiApp != null)
            {
                m_uiApp.Idling -= IdlingHandler;
                m_uiApp = null;
            }
        }

        /// <summary>
        /// SetVisible hides or shows, in the active view, the elements the window collected.
        /// </summary>
        private void IdlingHandler(object sender, IdlingEventArgs e)
        {
            if (m_MyForm == null || m_MyForm.IsDisposed)
            {
                return;
            }
            if (m_MyForm.Request.Take() == RequestId.SetVisible && m_MyForm.es.Count > 0)
            {
                UIDocument uiDoc = ((UIApplication)sender).ActiveUIDocument;
                Transaction transaction = new Transaction(uiDoc.Document, "SetVisible");
                transaction.Start();
                if (m_MyForm.vis)
                {
                    uiDoc.ActiveView.UnhideElements(m_MyForm.es);
                }
                else
                {
                    uiDoc.ActiveView.HideElements(m_MyForm.es);
                }
                transaction.Commit();
                m_MyForm.es.Clear();
            }
        }
    }
}
