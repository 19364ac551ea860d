/*
 * Revit command that tags pipe elevations. It checks the licence and accepts floor plans, ceiling
 * plans, 3D views and sections. It loads the shared parameters in a transaction and rejects an
 * unlocked 3D view. It sets the view flag to false for 3D and section views and to true for plans.
 * It then focuses the Revit main window and shows FrmLevelIndependentTag, built and configured
 * from that flag. It runs LevelIndependentTagOperate.Execute until that returns, then closes the
 * form and calls SetActiveDocAllLoadedTags on the document.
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
{/// <summary>
/// 独立标注管道标高
/// </summary>
    [Journaling(JournalingMode.NoCommandData)]
    [TransactionAttribute(TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class PipeIndepententTag : IExternalCommand
    {
        //Windows窗体句柄
        public static WindowHandle wndRevit;
        /// <summary>
        /// 视图是否为平面视图
        /// </summary>
        private Boolean IsThreeViewType = true;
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
        /// 命令执行函数
        /// </summary>
        /// <param name="commandData">Revit应用程序接口</param>
        /// <param name="message">错误信息</param>
        /// <param name="elements">元素集</param>
        /// <returns>返回命令执行状态</returns>
        Autodesk.Revit.UI.Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            if (EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.Mep) == false)
            {
                // An unlicensed run ends as failed before the commandData null check.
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
            // Adds sections to the view types accepted by the diameter command, so this command
            // can run in section views.
            listViewType.Add(ViewType.Section);
            //选择视图类型不是指定的视图类型，则结束命令
            if (BradaDor.ViewCheck(curUIDoc, listViewType, false, "") == false)
            {
                return Result.Cancelled;
            }
            #endregion
            Transaction t = new Transaction(curDoc, "HY-LoadParametes");
            t.Start();
            MarkOperation op = new MarkOperation();
            //加载参数文件
            op.AddAllShareParametes(commandData.Application);
            // The commit happens before the lock check, so the parameters stay loaded even when
            // the command is then cancelled.
            t.Commit();
            //判断视图类型
            if (curDoc.ActiveView.ViewType == ViewType.ThreeD)
            {
                // Only 3D views are checked for a lock. Sections are sent to the next branch
                // without one.
                if (curDoc.ActiveView.ViewType == ViewType.ThreeD && (curDoc.ActiveView as View3D).IsLocked == false)
                {
                    BelbeTec.Warning("请先锁定您要标注的三维视图！");
                    return Result.Cancelled;
                }
                IsThreeViewType = false;
            }
            else if (curDoc.ActiveView.ViewType == ViewType.Section)
            {
                // Sections take the same false flag as a locked 3D view.
                IsThreeViewType = false;
            }
            else
            {
                IsThreeViewType = true;
            }

            #region 设置Revit窗口焦点
            //向Revit主窗口发送焦点消息
            int msg = 7;
            // Sends the focus message, 7, to the Revit main window before the modeless form
            // appears.
            SendMessage(wndRevit.Handle, msg, IntPtr.Zero, IntPtr.Zero);
            #endregion
            //实例化管道标高标注窗口
            FrmLevelIndependentTag ofrmIndependentTag = new FrmLevelIndependentTag(IsThreeViewType);
            #region 调用信息绑定函数
            //显示管道标高标注窗口
            if (wndRevit.Handle != IntPtr.Zero) ofrmIndependentTag.Show(wndRevit); else ofrmIndependentTag.Show();
            //操作控件的enable状态
            ofrmIndependentTag.ContorlDisable();
            // If either placement option is disabled, both are unchecked, so no placement is
            // selected. If both are enabled and neither is checked, the on-line option becomes the
            // default.
            if (ofrmIndependentTag.rdoOnLine.Enabled == false || ofrmIndependentTag.rdoBelowLine.Enabled == false)
            {
                ofrmIndependentTag.rdoOnLine.Checked = false;
                ofrmIndependentTag.rdoBelowLine.Checked = false;
            }
            else if (!ofrmIndependentTag.rdoOnLine.Checked && !ofrmIndependentTag.rdoBelowLine.Checked)
            {
                ofrmIndependentTag.rdoOnLine.Checked = true;
            }
            //转换窗体之间的值
            ofrmIndependentTag.CommomFont.LeadDistance = MarkPipeLevelUtility.GetTansferDistance(ofrmIndependentTag.CommomFont.LeadDistance, 30);
            ofrmIndependentTag.CommomFont.TubeDistance = MarkPipeLevelUtility.GetTansferDistance(ofrmIndependentTag.CommomFont.TubeDistance, 30);
            #endregion
            //实例化管道独立标注运行操作对象
            LevelIndependentTagOperate ipipeLevelMark = new LevelIndependentTagOperate(commandData, ofrmIndependentTag);
            //执行标注命令
            ipipeLevelMark.Execute(IsThreeViewType);
            //关闭标注界面
            ofrmIndependentTag.Close();
            op.SetActiveDocAllLoadedTags(curDoc, false);
            // Returns success regardless of the outcome of Execute.
            return Result.Succeeded;
        }



    }


}
