/*
 * Runs as a Revit command that deletes HyGPS protection lines for elements chosen through
 * ClearGPSProtectRangeForm. The transaction is started before the dialog opens. After a non-Cancel
 * close, the form's FilterList and protectRangeMajors go to the ClearProtectRange constructor,
 * which does the deleting on doc. In finally, a transaction still in the Started state is
 * committed, and one in Error or Proceed is rolled back.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Windows.Forms;

namespace WelviVio.MEP
{
    /// <summary>
    /// 这里展示保护线的删除模式
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class HyGPSClearRangeCheck : IExternalCommand
    {
        /// <summary>
        /// Fixed at declaration and passed unchanged to ClearProtectRange.
        /// </summary>
        private HyRangeCheckMajor protectRangeMajors = HyRangeCheckMajor.HyGPS;  // 保护线类型是：管井保护线

        /// <summary>
        /// external command main entry point
        /// </summary>
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            if (commandData == null)
            {
                throw new System.ArgumentNullException(nameof(commandData), "提供的变量为空");
            }

            //获取应用程序
            UIApplication uiApp = commandData.Application;
            //获取当前文档
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            //获取当前文档数据库
            Document doc = uiDoc.Document;

            Result result = Result.Succeeded;
            // The transaction is started ahead of the dialog, so the finally has one to settle on
            // every exit path.
            Transaction trans = new Transaction(doc, "删除保护线");
            trans.Start();
            try
            {
                // The form gets commandData, so it has access to the running application and
                // document.
                ClearGPSProtectRangeForm cPRF = new ClearGPSProtectRangeForm(commandData);
                DialogResult resultDialogForm = cPRF.ShowDialog();
                // Cancel returns Cancelled, but the transaction opened above is still in the
                // Started state, so the finally commits it.
                if (resultDialogForm == DialogResult.Cancel)
                {
                    cPRF.Close();
                    return Result.Cancelled;
                }
                // The filters collected by the form decide which elements ClearProtectRange looks
                // at.
                var filterList = cPRF.FilterList;
                new ClearProtectRange(doc, filterList, protectRangeMajors);
            }
            catch (OperationCanceledException)
            {
                // Resolved through using System, so this is System.OperationCanceledException and
                // it maps to Cancelled.
                result = Result.Cancelled;
            }
            catch (Exception ex)
            {
                // The exception text reaches Revit through message, and the result becomes Failed.
                message = ex.Message;
                result = Result.Failed;
            }
            finally
            {
                if (trans != null)
                {
                    var status = trans.GetStatus();
                    if (status == TransactionStatus.Started) //成功信息
                    {
                        trans.Commit();
                    }
                    else if (status == TransactionStatus.Error || status == TransactionStatus.Proceed)
                    {//失败信息
                        trans.RollBack();
                    }
                }

            }
            return result;
        }
    }
}
