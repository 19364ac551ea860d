/*
 * Revit command that tags pipe diameters. It checks the licence and requires a floor plan, ceiling
 * plan or 3D view. It then loads the shared parameters in their own transaction and refuses an
 * unlocked 3D view. Next it sends the focus message to the Revit main window and shows the marking
 * form owned by that window. Finally it hands the command data and the form to
 * PipeDiameterMarkOperation.Execute, passing a flag that is true for plans and false for 3D.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using ZalreNor.WinForm;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.HVAC.LevelIndependentTag;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 功能：独立标注管道管径
    /// </summary>
    [Journaling(JournalingMode.NoCommandData)]
    [TransactionAttribute(TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class PipeDiameterMark : IExternalCommand
    {
        //Windows窗体句柄
        public static WindowHandle wndRevit;
        /// <summary>
        /// 是否为平面视图
        /// </summary>
        private Boolean IsThreeViewType=true;

        #region Window消息发送函数的声明================================
        /// <summary>
        /// Windows消息发送函数
        /// </summary>
        /// <param name="hwnd">消息所发送的目的窗体的句柄</param>
        /// <param name="wMsg">消息类型</param>
        /// <param name="wParam">消息的WParam参数(32位参数)</param>
        /// <param name="lParam">消息的LParam参数(32位参数)</param>
        /// <returns>返回消息处理的状态结果</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion

        /// <summary>
        /// 功能：批量独立标注命令实现文件
        /// </summary>
        /// <param name="commandData">Revit程序接口</param>
        /// <param name="message">错误信息</param>
        /// <param name="elements">元素集</param>
        /// <returns>返回命令执行状态</returns>
        Autodesk.Revit.UI.Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            //EMI授权
            if (EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.Mep) == false)
            {
                // The licence check comes before the null check on commandData, so an unlicensed
                // run ends as failed even when commandData is null.
                return Result.Failed;
            }
            if (commandData == null)
            {
                throw new ArgumentNullException("commandData", "尝试将空资源读入程序集 “Revit”。 这通常是在定制资源中所包含的构建时。 请尝试重新生成解决方案。");
            }
            if (wndRevit == null)
            {
                Process curProcess = Process.GetCurrentProcess();
                wndRevit = new WindowHandle(curProcess.MainWindowHandle);
            }
            #region 声明一系列变量
            UIDocument curUIDoc = commandData.Application.ActiveUIDocument;
            Document curDoc = curUIDoc.Document;
            List<ViewType> listViewType = new List<ViewType>();
            listViewType.Add(ViewType.FloorPlan);
            listViewType.Add(ViewType.ThreeD);
            listViewType.Add(ViewType.CeilingPlan);
            //选择视图类型不是指定的视图类型，则结束命令
            if (BradaDor.ViewCheck(curUIDoc, listViewType, false, "") == false)
            {
                return Result.Cancelled;
            }
            #endregion
            // The shared parameters are committed before the lock check, so they remain loaded
            // even if the command stops at the next step.
            Transaction t = new Transaction(curDoc, "HY-LoadParametes");
            t.Start();
            MarkOperation op = new MarkOperation();
            op.AddAllShareParametes(commandData.Application);
            t.Commit();
            //判断视图类型
            if (curDoc.ActiveView.ViewType == ViewType.ThreeD)
            {
                // An unlocked 3D view only produces a warning and a cancelled result. No form has
                // been shown yet.
                if (curDoc.ActiveView.ViewType == ViewType.ThreeD && (curDoc.ActiveView as View3D).IsLocked == false)
                {
                    BelbeTec.Warning("请先锁定您要标注的三维视图！");
                    return Result.Cancelled;
                }
                IsThreeViewType = false;
            }
            else
            {
                IsThreeViewType = true;
            }

            #region 设置Revit窗口焦点=======================================
            //向Revit主窗口发送焦点消息
            int msg = 7;
            // 7 is the focus message named in the comment above. It is sent to the main window
            // handle even when that handle is zero.
            SendMessage(wndRevit.Handle, msg, IntPtr.Zero, IntPtr.Zero);
            #endregion
            
            FormPipeDiameterMark frmpipeDiameterMark = new FormPipeDiameterMark();
            // The form is modeless, and when the handle is zero it is shown without an owner.
            if (wndRevit.Handle != IntPtr.Zero) frmpipeDiameterMark.Show(wndRevit); else frmpipeDiameterMark.Show();
            // Called after Show, with the same flag the operation receives.
            frmpipeDiameterMark.SetControlStatueByView(IsThreeViewType);
            #region 调用信息绑定函数=========================================
            PipeDiameterMarkOperation pipeDiameterMarkOperation = new PipeDiameterMarkOperation(commandData, frmpipeDiameterMark);
            //执行标注命令
            pipeDiameterMarkOperation.Execute(IsThreeViewType);
            #endregion
            // Reports success whatever happened inside Execute.
            return Result.Succeeded;
        }
    }
}
