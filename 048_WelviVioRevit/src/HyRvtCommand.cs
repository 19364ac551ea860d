/*
 * Defines two Revit external commands. SystemSearchCmd runs a search by system type and saves the
 * result, showing either success or the search's error in a task dialog. UpdateLinkedDocument asks
 * for an XML file and loads the update records for the active document's title. The loader also
 * reports the major system type, which selects the updater; the outcome is then reported through
 * BelbeTec.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using WelviVio.Controls;

namespace WelviVio.Revit
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class SystemSearchCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {

            SearchSystem uiSvc = new SearchSystem(cmdData.Application.ActiveUIDocument, SearchSystemFilter.ByType);

            // A failed run ends the command before Save is reached, and the search's error message
            // is shown.
            if (!uiSvc.Run(string.Empty))
            {
                TaskDialog.Show("工作集专员", uiSvc.ErrorMessage);
                return Result.Failed;
            }

            if (uiSvc.Save())
            {
                TaskDialog.Show("工作集专员", "保存成功");
                return Result.Succeeded;
            }
            else
            {
                TaskDialog.Show("工作集专员", uiSvc.ErrorMessage);
                return Result.Failed;
            }
        }
    }


    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class UpdateLinkedDocument : HYNoTranExternalCommand
    {

      
        public override Result HYExecute()
        {

            try
            {
                string filePath = string.Empty;

                //选择Excelle表格
                OpenFileDialog mDialog = new OpenFileDialog();
                // Only .xml files are offered in the dialog.
                mDialog.Filter = "Excel Files(*.xml)|*.xml";
                mDialog.RestoreDirectory = true;
                mDialog.FilterIndex = 1;

                if (mDialog.ShowDialog() == DialogResult.OK)
                {
                    #region 更新
                    filePath =  mDialog.FileName;

                    // The title is trimmed the same way as in ElementsUpdater.UpdateElementInfo,
                    // so the loader receives the same title the updater later compares against
                    // each record.
                    string docTitle = Doc.Title;
                    if (docTitle.LastIndexOf("- 已链接") > 0)
                    {
                        docTitle = docTitle.Substring(0, docTitle.LastIndexOf("- 已链接"));
                    }

                  // Starts as UndefinedSystem. The loader can set it through ref; if it is left
                  // unchanged, CreateUpdater falls back to the base ElementsUpdater.
                  MajorSystemType type  = MajorSystemType.UndefinedSystem;

                    List<HYUpdateElementInfo> listInfo = HYUpdateLinkedDocXML.LoadXMLToElementList(filePath, docTitle, ref type);

                   ElementsUpdater updater = this.CreateUpdater(type,listInfo);

                   if (updater.UpdateElementInfo())
                   {
                       BelbeTec.Information("更新管道信息完成");
                   }
                    else
                   {
                       // The reason shown is the updater's FailedString, such as the
                       // title-mismatch text, the incomplete-input text or exception details.
                       BelbeTec.Error($"更新失败，原因：{updater.FailedString }");
                   }
                    #endregion

                }
                else
                {
                    // Dismissing the dialog returns Cancelled without touching the document.
                    return Result.Cancelled;
                }



            }
            catch (Exception ex)
            {

                // Exceptions from loading, from creating the updater or from the report calls end
                // the command as Failed, with only the message shown.
                BelbeTec.Show(ex.Message);
                return Result.Failed;
            }

            return Result.Succeeded;

        }

        public override void FilterProcess()
        {
            // Floor plan, ceiling plan and 3D views are added to FilterViewType before the base
            // processing runs.
            FilterViewType.Add(ViewType.FloorPlan);
            FilterViewType.Add(ViewType.CeilingPlan);
            FilterViewType.Add(ViewType.ThreeD);
            base.FilterProcess();
        }

        /// <summary>
        /// 根据系统类型创建不同的更新器
        /// </summary>
        protected ElementsUpdater CreateUpdater(MajorSystemType type , List<HYUpdateElementInfo> nodes)
        {
            // Each of the three known system types maps to its own updater. Any other value,
            // including UndefinedSystem, gets the base class, which changes pipes only.
            ElementsUpdater updater = null;

            switch (type)
            {
                case MajorSystemType.PlumbingSystem:
                    updater = new PlumbingSystemUpdater(Doc, nodes);
                    break;
                case MajorSystemType.DuctOfHVACSystem:
                    updater = new HVACDuctUpdater(Doc, nodes);
                    break;
                case MajorSystemType.PipeOfHVACSystem:
                    updater = new HVACPipeUpdater(Doc, nodes);
                    break;
                default:
                    updater = new ElementsUpdater(Doc, nodes);
                    break;

            }

            return updater;
        }

    }
}
