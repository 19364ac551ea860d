/*
 * Places spot elevations on the top and bottom of openings picked in a floor plan.
 * OpeningFillRegionFilter accepts filled regions of one named type that pass a size check.
 * CmdTopBottomDim needs Revit newer than 2014, switches to a usable floor plan, shows a modeless
 * dialog and loops, committing one transaction per round, while CreateSingle or CreateRect picks
 * openings by the dialog's mode. Top and bottom references come from vertical rays cast in a 3D
 * view inside a rolled-back sub-transaction, so no created view is kept.
 */
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZalreNor.WinForm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.Revit.MEP.Opening
{  
    public class OpeningFillRegionFilter : ISelectionFilter
    {
        /// <summary>
        /// Size threshold passed to CmdOpeningDim.IsOpening2DRegionSizeStatify; the constructor
        /// argument replaces the 300.0 default.
        /// </summary>
        private double m_dMinSize;
        public OpeningFillRegionFilter(double dMinSize)
        {
         
            m_dMinSize = 300.0;
          
            m_dMinSize = dMinSize;
        }

        /// <summary>
        /// Accepts only filled regions whose type name equals the fixed string and whose size
        /// passes the check; flag is true for anything that is not a FilledRegion, which falls
        /// through to false.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            bool flag;
            flag = elem as FilledRegion == null;
            if (!flag)
            {
                FilledRegionType elementById = (FilledRegionType)elem.Document.GetElementById(elem.GetTypeId());
                if (elementById != null && elementById.Name == "2D开洞6")    
                {
                    return CmdOpeningDim.IsOpening2DRegionSizeStatify(elem, m_dMinSize);
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    [Transaction(TransactionMode.Manual)]   
    [Regeneration(RegenerationOption.Manual)]    
    public   class CmdTopBottomDim : HYCommandManual
    {
        
        /// <summary>
        /// Set at the start of HYExcute and read by CreateSingle and CreateRect, so those methods
        /// work only after HYExcute has run.
        /// </summary>
        protected Document m_doc = null; 
        protected UIApplication m_uiApp = null;
        protected UIDocument m_uiDoc = null;
        public static WindowHandle _hWndRevit = null;

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(
            IntPtr hwnd/* 窗口句柄*/,
            int wMsg/* 消息*/,
            IntPtr wParam,/* 参数*/
            IntPtr lParam/* 参数*/
          );     
  
         
         
       
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            
            // VersionNumber is parsed as a number, so "2014" is rejected while "2015" and later
            // proceed.
            if (Convert.ToDouble(cmdData.Application.Application.VersionNumber) <= 2014)     
            {
                MessageBox.Show("此族非常复杂，暂时只支持2015及以上版本，敬请期待！"); 
                return Result.Failed;
            }

            BraleZa.CmdViewType viewtype = BraleZa.CmdViewType.FloorPlan;

            // If no usable floor plan can be made active, the command ends as Cancelled rather
            // than Failed.
            Result res = BraleZa.SwitchView.SetUsableView(viewtype, cmdData);    
            if (res != Result.Succeeded)
            {
                return Result.Cancelled;
            }

            if (_hWndRevit == null)
            {
                _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            }

            m_uiApp = cmdData.Application;
            m_uiDoc = m_uiApp.ActiveUIDocument;
            m_doc = cmdData.Application.ActiveUIDocument.Document;


            DlgTopBottomDim dlg = DlgTopBottomDim.GetInstance(cmdData);
            // The dialog is modeless and owned by the Revit window when its handle is non-zero, so
            // options can change between picks.
            if (_hWndRevit.Handle != IntPtr.Zero) dlg.Show(_hWndRevit); else dlg.Show();


            const int WmActivate = 0x0007;
            SendMessage(_hWndRevit.Handle, WmActivate, IntPtr.Zero, IntPtr.Zero);


            // Each loop pass starts and commits this transaction, so each round of picking is
            // committed separately; it also supplies the open transaction the sub-transactions in
            // GetTopRefence and GetBottomRefence need.
            Transaction transaction = new Transaction(m_doc, "高程标注");
            try
            {
                bool Running = true;
                while (true)
                {
                    transaction.Start();
                    // Mode 1 picks one opening per pass and mode 2 a batch; Running turns false
                    // when the pick or a reference lookup throws.
                    if (1 == dlg.SelectMode)  
                    {
                        Running = CreateSingle(dlg);
                    }
                    else if (2 == dlg.SelectMode)     
                    {
                        Running = CreateRect(dlg);  
                    }
                    transaction.Commit();    
                    // A false result ends the loop unless the dialog set ClickModeBtn, which is
                    // cleared so the loop runs again and re-reads SelectMode.
                    if (!Running)    
                    { 
                        if (dlg.ClickModeBtn)    
                        {
                            dlg.ClickModeBtn = false;   
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // An exception escaping the loop rolls back the open round and closes the dialog,
                // yet still reports success.
                transaction.RollBack();
                dlg.Close();  
 
                return Result.Succeeded;   
            }
            dlg.Close();
               
            return Result.Succeeded;
        }

        /// <summary>
        /// Picks one element and adds the requested spot elevations, using each reference's hit
        /// point as origin, bend, end and reference point, with a leader. A failure creating one
        /// dimension is ignored; a cancelled pick or a null reference throws to the outer catch and
        /// returns false.
        /// </summary>
        public bool CreateSingle(DlgTopBottomDim dlg)
        {
            try
            {
                View view = m_doc.ActiveView;
                Assist.OpeningFilter fils = new Assist.OpeningFilter();
       
                Element ele = m_doc.GetElement(m_uiApp.ActiveUIDocument.Selection.PickObject(ObjectType.Element, fils, "请选择需要标注的洞口！")); 
                if (dlg.TopDim)
                {
                    Reference refTop = GetTopRefence(ele);
                    XYZ Top = refTop.GlobalPoint;
                    try
                    {
                        SpotDimension dim = m_doc.Create.NewSpotElevation(view, refTop, Top, Top, Top, Top, true);
                        dim.DimensionType = (DimensionType)dlg.SpotDimensionType;
                    }
                    catch
                    {

                    }
                }
                if (dlg.BottomDim)
                {
                    Reference refBottom = GetBottomRefence(ele);
                    XYZ Bottom = refBottom.GlobalPoint;
                    try
                    {
                        SpotDimension dim2 = m_doc.Create.NewSpotElevation(view, refBottom, Bottom, Bottom, Bottom, Bottom, true);
                        dim2.DimensionType = (DimensionType)dlg.SpotDimensionType;
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Like CreateSingle for a multi-element pick, except that a failed top dimension skips
        /// that element's bottom one via continue, and a null reference abandons the rest of the
        /// batch and returns false.
        /// </summary>
        public bool CreateRect(DlgTopBottomDim dlg)
        {
            try
            {
                View view = m_doc.ActiveView;
                Assist.OpeningFilter fils = new Assist.OpeningFilter();
                var lst = m_uiDoc.Selection.PickObjects(ObjectType.Element, fils, "请选择需要标注的洞口！"); 
                foreach (Reference re in lst)
                {
                    Element ele = m_doc.GetElement(re);  
                    if (dlg.TopDim)
                    {
                        Reference refTop = GetTopRefence(ele);
                        XYZ Top = refTop.GlobalPoint;
                        try
                        {
                            SpotDimension dim = m_doc.Create.NewSpotElevation(view, refTop, Top, Top, Top, Top, true);
                            dim.DimensionType = (DimensionType)dlg.SpotDimensionType;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    if (dlg.BottomDim)
                    {
                        Reference refBottom = GetBottomRefence(ele);
                        XYZ Bottom = refBottom.GlobalPoint;
                        try
                        {
                            SpotDimension dim2 = m_doc.Create.NewSpotElevation(view, refBottom, Bottom, Bottom, Bottom, Bottom, true);
                            dim2.DimensionType = (DimensionType)dlg.SpotDimensionType;
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Casts a downward ray from just above the element's top and returns the nearest hit, or
        /// null on any exception. A 3D view named "GetTopRefence" is reused if present, otherwise
        /// created, and the rollback discards a created view.
        /// </summary>
        private Reference GetTopRefence(Element e)
        {
            Document doc = e.Document;
            SubTransaction st = new SubTransaction(doc);
            try
            {
                st.Start();
                // Despite the name, this direction points down, along negative Z.
                XYZ up = new XYZ(0, 0, -1);
                View3D view3D = null;
                var view3Ds = new FilteredElementCollector(doc).OfClass(typeof(View3D)); 
                foreach (View3D v in view3Ds)
                {
                    if (v.Name == "GetTopRefence")
                    {
                        view3D = v;
                        break;
                    }
                }
                if (view3D == null)
                {
                    var viewFamilyTypes = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>(); 
                    ViewFamilyType viewFamilyType = viewFamilyTypes.FirstOrDefault<ViewFamilyType>(vft => ViewFamily.ThreeDimensional == vft.ViewFamily);
                    view3D = View3D.CreateIsometric(doc, viewFamilyType.Id);
                    view3D.Name = "GetTopRefence";
                }
                // Min takes Max.Z, so the midpoint is the centre of the top face, then it is
                // raised 0.2 feet. Example: Min (0,0,1) and Max (2,4,3) give a ray origin of
                // (1,2,3.2).
                BoundingBoxXYZ BB = e.get_BoundingBox(doc.ActiveView);  
                XYZ Max = BB.Max;
                XYZ Min = BB.Min;
                Min = new XYZ(Min.X, Min.Y, Max.Z);
                XYZ mid = (Max + Min) / 2.0;
                mid = new XYZ(mid.X, mid.Y, mid.Z + 0.2);
                IList<ReferenceWithContext> listRC = RevitVersionFuncs.FindReferencesWithContextByDirection(doc, mid, up, view3D);
                double prop = double.PositiveInfinity;
                Reference reRes = null;
                // Keeps the hit with the smallest Proximity, the first surface the ray meets.
                foreach (ReferenceWithContext rc in listRC)
                {
                    int id = rc.GetReference().ElementId.IntegerValue;
                    if (rc.Proximity < prop)
                    {
                        reRes = rc.GetReference();
                        prop = rc.Proximity;
                    }
                }
                st.RollBack();
                return reRes;
            }
            catch (Exception)
            {
                st.RollBack();
            }
            return null;
        }

        /// <summary>
        /// Mirror of GetTopRefence: an upward ray from 0.2 feet below the centre of the bottom
        /// face. It always creates its own 3D view, discarded by the rollback, and has no catch, so
        /// exceptions reach the caller.
        /// </summary>
        private Reference GetBottomRefence(Element e)
        {
            Document doc = e.Document; 
            SubTransaction st = new SubTransaction(doc);
            st.Start();    
   
            XYZ up = new XYZ(0, 0, 1);
            View3D view3D = null;
            ViewFamilyType viewFamilyType = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault<ViewFamilyType>(vft => ViewFamily.ThreeDimensional == vft.ViewFamily);
            view3D = View3D.CreateIsometric(doc, viewFamilyType.Id);
            view3D.Name = "GetTopRefence";    
  
            BoundingBoxXYZ BB = e.get_BoundingBox(doc.ActiveView);
            XYZ Min = BB.Min;
            XYZ Max = BB.Max;
            // Example: Min (0,0,1) and Max (2,4,3) make Max (2,4,1), midpoint (1,2,1) and ray
            // origin (1,2,0.8).
            Max = new XYZ(Max.X, Max.Y, Min.Z);    
            XYZ mid = (Max + Min) / 2.0;
            mid = new XYZ(mid.X, mid.Y, mid.Z - 0.2); 
            IList<ReferenceWithContext> listRC = RevitVersionFuncs.FindReferencesWithContextByDirection(doc, mid, up, view3D);
            double prop = double.PositiveInfinity;
            Reference reRes = null;
            foreach (ReferenceWithContext rc in listRC)
            {
                Reference r = rc.GetReference();
                if (rc.Proximity < prop)
                {
                    reRes = r; 
                    prop = rc.Proximity; 
                }
            }
            st.RollBack();

            return reRes;
        }  
 
    }
}
