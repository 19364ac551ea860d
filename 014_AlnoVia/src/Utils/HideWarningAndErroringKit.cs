using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace AlnoVia.Utils
{
    /// <summary>
    /// Handler object for the FailuresProcessing event; it acts only on transactions whose name is
    /// in the list given at construction, and leaves all others to default handling.
    /// </summary>
    public class HideWarningAndErroringKit
    {
        List<string> transactionNames;
        public enum HideKitEnum { HideWarning, HideErroring, HideErroringAndWarning, HideNothing }; 
        HideKitEnum hideEnum = HideKitEnum.HideNothing;
        //构造函数，lstTransactionName，删除指定事务名的隐藏
        public HideWarningAndErroringKit(List<string> lstTransactionName, HideKitEnum hidKieEnum)
        {
            // The assignment to HideNothing is overwritten two lines later, so the mode always
            // comes from the argument.
            hideEnum = HideKitEnum.HideNothing;
            // The list is stored by reference, so names added to or removed from it afterwards
            // change which transactions are filtered.
            transactionNames = lstTransactionName;
            hideEnum = hidKieEnum;
        }
        /// <summary>
        /// 运行时FailuresProcessing事件的处理方法，按设置隐藏警告或错误。必须设置为public
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnFailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor failuresAccessor = e.GetFailuresAccessor();
            //GetTransactionName() : Returns the name of the relevant transaction.
            String transactionName = failuresAccessor.GetTransactionName();
            //GetFailureMessages() : Gets all the currently recorded failures available to this accessor.
            IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();
            // With no recorded failures there is nothing to hide, so processing continues without
            // looking at the transaction name.
            if (failureMessages.Count == 0)
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }
            // Matching is exact and case-sensitive by List.IndexOf, and a transaction name listed
            // twice behaves like one listed once.
            if (transactionNames.IndexOf(transactionName) != -1)
            {
                foreach (FailureMessageAccessor failureMessageAccessor in failureMessages)
                {
                    // HideNothing has no case, so in that mode no message is touched but the
                    // result is still ProceedWithCommit for a listed transaction.
                    switch (hideEnum)
                    {
                        case HideKitEnum.HideWarning:
                            //FailureSeverity.Warning 是警告
                            //GetSeverity() : Retrieves the severity of the failure as an enumerated value. 
                            if (failureMessageAccessor.GetSeverity() == FailureSeverity.Warning)
                            {
                                //DeleteWarning() : Deletes a warning already recorded by Revit. 
                                failuresAccessor.DeleteWarning(failureMessageAccessor);
                            }
                            break;
                        case HideKitEnum.HideErroring:
                            //FailureSeverity.Error 是错误
                            if (failureMessageAccessor.GetSeverity() == FailureSeverity.Error)
                            {
                                // ResolveFailure() : Marks a failure that has been resolved, but will still be reported on as an error.
                                //这是错误的情况的处理方法
                                failuresAccessor.ResolveFailure(failureMessageAccessor);
                            }
                            break;
                        case HideKitEnum.HideErroringAndWarning:
                            //同时处理
                            if (failureMessageAccessor.GetSeverity() == FailureSeverity.Warning)
                            {
                               failuresAccessor.DeleteWarning(failureMessageAccessor);
                            }
                            else if (failureMessageAccessor.GetSeverity() == FailureSeverity.Error)
                            {
                                // Resolving marks the error as handled so the commit can go on,
                                // while the error is still reported, as the API note above says.
                                failuresAccessor.ResolveFailure(failureMessageAccessor);
                            }
                            break;
                    }
                }
                //FailureProcessingResult.ProceedWithCommit : Indicates that Revit should proceed to the next phase of failure handling.
                e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
            }
            else
            {
                // Continue lets Revit apply its normal failure handling and dialogs to
                // transactions that are not listed.
                e.SetProcessingResult(FailureProcessingResult.Continue);
            }
        }

        /// <summary>
        /// 运行时FailuresProcessing事件的处理方法，用于删除所有的警告。必须设置为public
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnFailuresProcessingDelAllWaring(object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor failuresAccessor = e.GetFailuresAccessor();
            //GetTransactionName() : Returns the name of the relevant transaction.
            String transactionName = failuresAccessor.GetTransactionName();
            //DeleteAllWarnings() : Removes all warnings currently recorded in this accessor.
            //GetFailureMessages() : Gets all the currently recorded failures available to this accessor.
            if (failuresAccessor.GetFailureMessages().Count == 0)
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }
            // Errors are left alone here; only warnings are removed, and only for listed
            // transaction names.
            if (transactionNames.IndexOf(transactionName) != -1)
            {
                failuresAccessor.DeleteAllWarnings();
                //FailureProcessingResult.ProceedWithCommit : Indicates that Revit should proceed to the next phase of failure handling.
                e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
            }
            else
                e.SetProcessingResult(FailureProcessingResult.Continue);
        }
    }
}
