/*
 * Revit external command that labels pipe diameters in the active drafting view. It first requires
 * that ExtensibleStorageManager.GetAnnotatedElementsInView returns at least one element for that
 * view. It then passes the command data to SystemDiagramManager.LabelPipeDiameter2. Any failed
 * check or thrown exception is shown through ErrorMessage and returns Result.Failed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SystemDiagramNew
{
    /// <summary>
    /// With manual transaction mode, Revit does not open a transaction for the command, so any
    /// model change must start its own.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class SystemDiagramAnnotate : IExternalCommand
    {
        /// <summary>
        /// Assigned at the start of Execute. The document, view and selection properties below read
        /// through it, so it must be set before they are used.
        /// </summary>
        private ExternalCommandData commandData { get; set; }

        private UIDocument uiDocument =>commandData.Application.ActiveUIDocument;
        private Document document=>uiDocument.Document;
        private View activeView => uiDocument.ActiveView;
        private Autodesk.Revit.UI.Selection.Selection sel => uiDocument.Selection;
        public string ErrorMessage { get; set; }

        private IEnumerable<Element> _systems { get; set; }
        /// <summary>
        /// 包含多个系统的系统
        /// </summary>
        private IEnumerable<Element> _sysGroups { get; set; }
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            this.commandData = commandData;
            //检查是否符合条件
            if (!CheckElementSatisfied())
            {
                BelbeTec.Show(ErrorMessage);
                return Result.Failed;
            }
            try
            {
                //修改模型
                if (!ModifyDocument())
                {
                    BelbeTec.Show(ErrorMessage);
                    return Result.Failed;
                }
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
                BelbeTec.Show(ErrorMessage);
                return Result.Failed;
            }
            //输出结果
            return Result.Succeeded;
        }
        /// <summary>
        /// 检查元素是否符合要求
        /// </summary>
        private bool CheckElementSatisfied()
        {
            // Parses as (activeView is ViewDrafting) == false. It is true for any other view type,
            // and also for a null view.
            if (activeView is ViewDrafting == false)
            {
                ErrorMessage = "只能在大样视图中使用本命令";
                return false;
            }
            //获取所有图集
            _systems = ExtensibleStorageManager.GetAnnotatedElementsInView(document, activeView);
            if (!_systems.Any())
            {
                ErrorMessage = "请将管线图元加入组集,并加入大样视图";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 修改模型文件
        /// </summary>
        private bool ModifyDocument()
        {
            //获取信息
            SystemDiagramManager manager = new SystemDiagramManager(commandData);
            // ModifyDocument never returns false on its own, so failures here reach the user only
            // as exceptions caught in Execute.
            manager.LabelPipeDiameter2();
            return true;
        }
    }
}
