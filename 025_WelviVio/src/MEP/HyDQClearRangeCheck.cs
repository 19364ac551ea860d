/*
 * Runs as a Revit command that deletes HyDQ protection lines for fire alarm devices inside one
 * transaction. Execute starts the transaction before try. It passes a single category filter and
 * protectRangeMajors to the ClearProtectRange constructor, which does the work on doc. In finally,
 * a transaction still in the Started state is committed, and one in Error or Proceed is rolled
 * back.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WelviVio.MEP
{
    /// <summary>
    /// 这里展示保护线的删除模式
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class HyDQClearRangeCheck : IExternalCommand
    {
        public HyDQClearRangeCheck()
        {
            // 保护线类型是：电气安全距离
            protectRangeMajors = HyRangeCheckMajor.HyDQ;
        }

        /// <summary>
        /// Set only in the constructor; tells ClearProtectRange which kind of protection line to
        /// remove.
        /// </summary>
        private HyRangeCheckMajor protectRangeMajors;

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

            // The transaction is started before try, so the finally always finds it and decides
            // whether to commit or roll back.
            Transaction trans = new Transaction(doc, "删除保护线");
            trans.Start();
            try
            {
                // Only fire alarm devices are passed on; to clear lines around other categories,
                // add filters to this list.
                ElementCategoryFilter filter1 = new ElementCategoryFilter(BuiltInCategory.OST_FireAlarmDevices);
                List<ElementFilter> filterList = new List<ElementFilter>
                {
                    filter1,
                };
                // The instance is not kept; only the constructor's effect on doc matters.
                new ClearProtectRange(doc, filterList, protectRangeMajors);
            }
            catch (OperationCanceledException)
            {
                // Resolved through using System, so this is System.OperationCanceledException and
                // it maps to Cancelled rather than Failed.
                result = Result.Cancelled;
            }
            catch (Exception ex)
            {
                // The exception text reaches Revit through message.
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
