/*
 * Event handlers for Revit's FailuresProcessing event that silence failures only for transactions
 * whose names are in a given list. The list and a hide mode are fixed at construction. For a
 * listed transaction, the handler deletes warnings and/or resolves errors according to the mode,
 * then asks Revit to proceed with the commit. Any other transaction, or one with no failures, is
 * left to Revit's normal processing. The second handler ignores the mode and deletes every
 * warning.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB.Events;

using Autodesk.Revit.DB;

namespace  WelviVio.HVAC.PreviewCreateModel
{
    public class HideWarningAndErroringKit
    {
        /// <summary>
        /// Chooses which severities OnFailuresProcessing removes. HideNothing matches no case, so
        /// failures are kept, but a listed transaction is still told to proceed with commit.
        /// </summary>
        public enum HideKitEnum
        {
            HideWarning,
            HideErroring,
            HideErroringAndWarning,
            HideNothing
        }

        /// <summary>
        /// Transaction names compared by exact, case-sensitive string equality against the name
        /// reported by the failures accessor.
        /// </summary>
        List<string> _lstTransactionName;

        HideKitEnum _hidKieEnum;

        public HideWarningAndErroringKit(List<string> lstTransactionName, HideKitEnum hidKieEnum)
        {
            _hidKieEnum = HideKitEnum.HideNothing;
            _lstTransactionName = lstTransactionName;

            _hidKieEnum = hidKieEnum;
        }

        /// <summary>
        /// 失败处理，根据传进来的hideEnum设置
        /// 隐藏警告，错误或者错误对话框与警告对话框
        /// </summary>
        public void OnFailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor failuresAccessor = e.GetFailuresAccessor();

            String transactionName = failuresAccessor.GetTransactionName();

            IList<FailureMessageAccessor> failures = failuresAccessor.GetFailureMessages();

            // With nothing to handle, Continue hands control back to Revit unchanged.
            if (failures.Count == 0)
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            // Only listed transactions are altered. For example, with the list holding
            // "PreviewTransaction", failures raised by a transaction of any other name go to
            // Revit's default handling.
            if (_lstTransactionName.IndexOf(transactionName) != -1)
            {
                foreach (FailureMessageAccessor failure in failures)
                {
                    // Failures of other severities, such as document corruption, are never touched
                    // in any mode.
                    switch (_hidKieEnum)
                    {
                        case HideKitEnum.HideWarning:
                            {
                                if (failure.GetSeverity() == FailureSeverity.Warning)
                                {
                                    failuresAccessor.DeleteWarning(failure);
                                }
                            }
                            break;
                        case HideKitEnum.HideErroring:
                            {
                                if (failure.GetSeverity() == FailureSeverity.Error)
                                {
                                    // Errors are not deleted but resolved through the API's
                                    // resolution mechanism for the failure.
                                    failuresAccessor.ResolveFailure(failure);
                                }
                            }
                            break;
                        case HideKitEnum.HideErroringAndWarning:
                            {
                                if (failure.GetSeverity() == FailureSeverity.Warning)
                                {
                                    failuresAccessor.DeleteWarning(failure);
                                }
                                else if (failure.GetSeverity() == FailureSeverity.Error)
                                {
                                    failuresAccessor.ResolveFailure(failure);
                                }
                            }
                            break;
                    }
                }

                // Reached for every listed transaction whatever the mode, asking Revit to go on
                // committing after the failures above were handled.
                e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
            }
            else
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
            }


        }

        /// <summary>
        /// 删除所有警告，根据事务名称
        /// </summary>
        public void OnFailuresProcessingDelAllWaring(object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor failuresAccessor = e.GetFailuresAccessor();

            String transactionName = failuresAccessor.GetTransactionName();

            IList<FailureMessageAccessor> failures = failuresAccessor.GetFailureMessages();

            if (failures.Count == 0)
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
            }
            else
            {
                if (_lstTransactionName.IndexOf(transactionName) != -1)
                {
                    // Removes all warnings at once without checking severity one by one; errors
                    // stay and still go through the ProceedWithCommit request.
                    failuresAccessor.DeleteAllWarnings();
                    e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
                }
                else
                {
                    e.SetProcessingResult(FailureProcessingResult.Continue);
                }
            }
        }
    }

}
