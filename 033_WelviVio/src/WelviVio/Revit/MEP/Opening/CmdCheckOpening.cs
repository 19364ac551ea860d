/*
 * Runs as a Revit command that checks openings for a saved project. It first lets the user pick an
 * XML rules file, proposing a default named after the project in the user data folder. It then
 * passes the Revit application and the chosen path to a shared dialog host. The Revit main window
 * handle is kept in a static field and reused across runs.
 */
using System;

using System.Xml.Xsl;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using System.Xml.Serialization;
using ZalreNor.WinForm;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;


namespace WelviVio.Revit.MEP.Opening
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdCheckOpening : IExternalCommand
    {
        
        public static WindowHandle _hWndRevit;
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
        {
            // An empty PathName means the document was never saved, so no per-project default file
            // name can be built, and the command stops here.
            if (cmdData.Application.ActiveUIDocument.Document.PathName == "") 
            {
                MessageBox.Show("没有打开项目??");
                return Result.Cancelled;
            }

            Document doc = cmdData.Application.ActiveUIDocument.Document;
            try
            {
                // The handle is created once per session, and later runs reuse it.
                if (_hWndRevit == null)
                {
                    _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
                }

                ConfigDataXMLSelectForm dlg = new ConfigDataXMLSelectForm(true);
                string fileName = XmlUtils.SplitPathName(doc.PathName) + "_预留预埋规则数据.xml";
                dlg.FileName = System.IO.Path.Combine(WelviVio.LIB.Product.UserDataLocation, @"预留预埋\" + fileName);
                // If the user cancels, the check is skipped, but the command still returns
                // Succeeded.
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    bool modalDlgAttentionEnable = false;
                    // The path is read back from the dialog because the user may have changed it
                    // from the proposed default.
                    string saveFile = dlg.FileName;
                    SolsaTo.ShowDlgApp.Instance.ShowDlgCheckOpening(cmdData.Application, modalDlgAttentionEnable, saveFile);
                }
            }
            catch
            {
            
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }

}
