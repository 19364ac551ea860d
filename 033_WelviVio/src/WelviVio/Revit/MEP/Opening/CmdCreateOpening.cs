/*
 * Runs an interactive opening-creation session for a saved project. Execute subscribes
 * OnFailuresProcessing, lets the user confirm an XML configuration file named after the project,
 * stores the document's opening line style, line pattern and filled region type in static fields,
 * then opens the creation dialog and stays in a pick loop until picking throws.
 * OnFailuresProcessing resolves failures only for transactions named m_transactionName.
 * ReadOpeningsFromConfig turns the project's beam, floor and wall opening lists in that XML into
 * records marked Invalid.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;    
using System.Collections.Generic;
using System.Windows.Forms;
using WelviVio.LIB;
using System.IO;
using System.Xml;
using ZalreNor.WinForm;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WelviVio.Revit.MEP.Opening
{ 
    [Transaction(TransactionMode.Manual)]    
    [Regeneration(RegenerationOption.Manual)]     
    public class CmdCreateOpening : IExternalCommand
    {
        /// <summary>
        /// Drawing settings and the config path are static so they outlive this Execute call; they
        /// are reassigned each time the config form returns OK.
        /// </summary>
        public static GraphicsStyle m_lineStyleOpening2D = null;
        public static LinePatternElement m_linePattern = null;    
        public static FilledRegionType m_filledRegionType = null;
        public static string FileName = "";
        /// <summary>
        /// Only a transaction started under exactly this name gets its failures auto-resolved in
        /// OnFailuresProcessing.
        /// </summary>
        private string m_transactionName = "杩炴帴鍗曠紪鐮丗M闂ㄥ垪琛?";    

        /// <summary>
        /// Revit main window handle, created on the first run and reused afterwards.
        /// </summary>
        public static WindowHandle _hWndRevit = null;

        /// <summary>
        /// Win32 SendMessage, ANSI entry point: delivers a message to a window and waits until it
        /// is processed.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(
            IntPtr hwnd,
            int wMsg,
            IntPtr wParam,
            IntPtr lParam
          );

        /// <summary>
        /// Handles the application-wide FailuresProcessing event, so it sees failures from every
        /// transaction, not only this command's.
        /// </summary>
        public void OnFailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {  
            FailuresAccessor fa = e.GetFailuresAccessor();
            string transactionName = fa.GetTransactionName();
            IList<FailureMessageAccessor> fmas = fa.GetFailureMessages();
            if (fmas.Count == 0)   
            {
                e.SetProcessingResult(FailureProcessingResult.Continue); 
                return;
            }   
            // For the matching transaction each failure gets its default resolution and
            // ProceedWithCommit lets the commit go on; any other transaction is left to Revit's
            // normal handling via Continue.
            if (transactionName.Equals(m_transactionName))     
            {
                foreach (FailureMessageAccessor fma in fmas)
                {
                    fa.ResolveFailure(fma); 
                }   
                e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
                return;
            }
            e.SetProcessingResult(FailureProcessingResult.Continue);     
        }

        public Result Execute(
          ExternalCommandData cmdData,
          ref string messages,
          ElementSet elements)
        {
            string path = cmdData.Application.ActiveUIDocument.Document.PathName;
            // An unsaved document has an empty PathName, and the config file name below is built
            // from that path, so the command stops here.
            if (path == "")    
            {
                MessageBox.Show("璇峰厛淇濆瓨椤圭洰鏂囦欢锛?"); 
                return Result.Failed;
            }

            cmdData.Application.Application.FailuresProcessing += OnFailuresProcessing;       
            UIDocument uiDoc = cmdData.Application.ActiveUIDocument; 
            Autodesk.Revit.DB.Document doc = uiDoc.Document;

            try
            {  
                if (_hWndRevit == null)    
                {
                    _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
                }

                ConfigDataXMLSelectForm configFileByExresAndPath = new ConfigDataXMLSelectForm(false);
                // The proposed file is XmlUtils.SplitPathName of the project path plus ".xml"
                // under Product.UserDataLocation; the form's FileName after OK becomes the
                // session's config path.
                string FlieName = XmlUtils.SplitPathName(path)+".xml";    
                configFileByExresAndPath.FileName = Product.UserDataLocation + "\\" + FlieName; 
                if (configFileByExresAndPath.ShowDialog() == DialogResult.OK)     
                {
                    CmdCreateOpening.m_lineStyleOpening2D = RevitOpeningTools.RevitOpeningUtils.GetLineStyleOpening2D(doc);
                    CmdCreateOpening.m_linePattern = RevitOpeningTools.RevitOpeningUtils.GetLinePattern(doc);     
                    CmdCreateOpening.m_filledRegionType = RevitOpeningTools.RevitOpeningUtils.GetFilledRegionType(doc);   
                    bool bInsert = false;
                    CmdCreateOpening.FileName = configFileByExresAndPath.FileName;
                   
                    SolsaTo.ShowDlgApp.Instance.ShowDlgCreateOpening(cmdData.Application, bInsert, CmdCreateOpening.FileName);
                    SolsaTo.ShowDlgApp.Instance.mDlgCreate.cmdData = cmdData;
                    // Keeps the command alive while the dialog is open: each picked reference is
                    // discarded and the loop ends only when PickObject throws, for example when
                    // the user presses Esc, which is reported as success.
                    while (true)
                    {
                        try
                        {
                            Reference re = uiDoc.Selection.PickObject(ObjectType.Element, new SelectionFilters2.FamilyInstanceSelectionFilter(), "");
                        }   
                        catch (Exception)   
                        {                     
                            return Result.Succeeded;    
                        } 
                    }

                }
                else
                {   
                    return Result.Failed;
                }
            }
            catch
            {
                return Result.Failed;
            }
        }

        /// <summary>
        /// Returns an empty list when the file does not exist; any exception while reading is
        /// swallowed and the records added before it are returned.
        /// </summary>
        private List<DbOpeningBase> ReadOpeningsFromConfig(Autodesk.Revit.DB.Document doc, string configFileName)
        {
            FileInfo configFileInfo = new FileInfo(configFileName);
            List<DbOpeningBase> list = new List<DbOpeningBase>();
            if (configFileInfo.Exists)
            {
                try
                {
                    string revitFileName = XmlUtils.SplitPathName(doc.PathName);
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(configFileName);
                    // If XmlUtils returns no node for this project, reading ChildNodes throws and
                    // the catch yields an empty list.
                    XmlNodeList docNode = XmlUtils.GetXmlItemNodeByFileName(xmlDocument, revitFileName, false).ChildNodes;
                    foreach (XmlNode xmlnode in docNode)
                    {
                        DbOpeningBase dbOpenginBase = null;
                        string sKeyWord = xmlnode.Name;
                        if (sKeyWord != null)
                        {
                            // List elements are matched by exact name, spelling included, and
                            // other children are skipped; every child under a matching list is
                            // parsed and marked Invalid before it is added.
                            if (sKeyWord == "BeamOpengingList")
                            {
                                foreach (XmlNode beamOpenginNode in xmlnode)
                                {
                                    dbOpenginBase = XmlUtils.ReadBeamOpening(beamOpenginNode);
                                    dbOpenginBase.Status = OpeningStatus.Invalid;
                                    list.Add(dbOpenginBase);
                                }
                                continue;
                            }
                            if (sKeyWord == "FloorOpengingList")
                            {
                                foreach (XmlNode floorOpenginNode in xmlnode)
                                {
                                    dbOpenginBase = XmlUtils.ReadFloorOpening(floorOpenginNode);
                                    dbOpenginBase.Status = OpeningStatus.Invalid;
                                    list.Add(dbOpenginBase);
                                }
                                continue;
                            }
                            if (sKeyWord == "WallOpengingList")
                            {
                                foreach (XmlNode wallOpenginNode in xmlnode)
                                {
                                    dbOpenginBase = XmlUtils.ReadWallOpening(wallOpenginNode);
                                    dbOpenginBase.Status = OpeningStatus.Invalid;
                                    list.Add(dbOpenginBase);
                                }
                                continue;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            return list;
        }
    }

}
