/*
 * Supplies two handlers with the FailuresProcessingEventArgs signature that hide failures raised
 * while committing transactions whose names are in a caller-supplied list. The constructor stores
 * that list and a mode. OnFailuresProcessing uses the mode to delete warnings, resolve errors or
 * both, while OnFailuresProcessingDelAllWaring ignores the mode and deletes all warnings. A
 * handler does nothing until it is subscribed to Revit's failure processing. Both let unlisted
 * transactions and failure-free commits go on with Continue.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;

namespace BraleTec.Public
{
    public class HideWarningAndErroringKit
    {
        /// <summary>
        /// Names are matched by exact, case-sensitive string equality through List.IndexOf. The
        /// list is kept by reference, so entries the caller adds later count on the next failure
        /// event.
        /// </summary>
        private List<string> mlistTransactionName;
        private HideKitEnum mHideKitEnum;

        public HideWarningAndErroringKit(List<string> lstTransactionName, HideKitEnum hidKieEnum)
        {
            // The HideNothing default is overwritten two lines later, so the stored mode is always
            // the caller's argument.
            mHideKitEnum = HideKitEnum.HideNothing;
            mlistTransactionName = lstTransactionName;
            mHideKitEnum = hidKieEnum;
        }

        public void OnFailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            //获取触发此次Failures的事务  
            FailuresAccessor fa = e.GetFailuresAccessor();            
            // This is the name the failing transaction was started with, and it is the key looked
            // up in mlistTransactionName below.
            string transactionName = fa.GetTransactionName(); 
            
            //获取事务里出现的所有警告   
            IList<FailureMessageAccessor> failures = fa.GetFailureMessages();           
            // With no failure messages there is nothing to hide, so Revit continues the commit
            // normally.
            if (failures.Count == 0)
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            //判断是否要处理此事务
            if (mlistTransactionName.IndexOf(transactionName) != -1)
            {
                //枚举所有警告     

                foreach (FailureMessageAccessor failure in failures)
                {
                    // The mode is fixed per instance. HideNothing has no case here, so no failure
                    // is touched, yet a listed transaction still ends with ProceedWithRollBack
                    // below.
                    switch (mHideKitEnum)
                    {
                        case HideKitEnum.HideWarning:
                            {
                                if (failure.GetSeverity() == FailureSeverity.Warning)
                                {
                                    // The severity test ensures only warning-severity messages
                                    // reach DeleteWarning.
                                    fa.DeleteWarning(failure);
                                }
                            }
                            break;
                        case HideKitEnum.HideErroring:
                            {
                                if (failure.GetSeverity() == FailureSeverity.Error)
                                {
                                    // ResolveFailure applies the resolution currently set on the
                                    // failure instead of deleting it.
                                    fa.ResolveFailure(failure);
                                }

                            }
                            break;
                        case HideKitEnum.HideErroringAndWarning:
                            {
                                if (failure.GetSeverity() == FailureSeverity.Warning)
                                {
                                    fa.DeleteWarning(failure);
                                }
                                else if (failure.GetSeverity() == FailureSeverity.Error)
                                {
                                    fa.ResolveFailure(failure);
                                }
                            }
                            break;
                    }
                }

                //处理完毕      
                //此方法以参数 TransactionSatus.RolledBack 结束现存的 transaction，并继续操作。  
                //在这种情况下，会丢弃所有对文档的改动，
                //原本传递给提交方法（TransactionGroup.Assimilate）的任何值都找那会被忽略。
                e.SetProcessingResult(FailureProcessingResult.ProceedWithRollBack);
                return;

            }

            e.SetProcessingResult(FailureProcessingResult.Continue);
        }

        /// <summary>
        /// Uses the same name filter and outcome as OnFailuresProcessing, but removes every warning
        /// in one call whatever mHideKitEnum holds, and leaves errors as they are.
        /// </summary>
        public void OnFailuresProcessingDelAllWaring(object sender, FailuresProcessingEventArgs e)
        {
            //获取触发此次Failures的事务  
            FailuresAccessor fa = e.GetFailuresAccessor();            
            string transactionName = fa.GetTransactionName();            
            if (fa.GetFailureMessages().Count == 0)
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            //判断是否要处理此事务
            if (mlistTransactionName.IndexOf(transactionName) != -1)
            {
                // 删除所有警告
                fa.DeleteAllWarnings();

                //处理完毕      
                //此方法以参数 TransactionSatus.RolledBack 结束现存的 transaction，并继续操作。  
                //在这种情况下，会丢弃所有对文档的改动，
                //原本传递给提交方法（TransactionGroup.Assimilate）的任何值都找那会被忽略。
                e.SetProcessingResult(FailureProcessingResult.ProceedWithRollBack);
                return;

            }

            e.SetProcessingResult(FailureProcessingResult.Continue);
        }

        /// <summary>
        /// Chooses which severities OnFailuresProcessing acts on; OnFailuresProcessingDelAllWaring
        /// never reads it.
        /// </summary>
        public enum HideKitEnum
        {
            HideWarning,        // 隐藏警告
            HideErroring,       // 隐藏错误
            HideErroringAndWarning,// 隐藏所有
            HideNothing,
        }
    }
}
