/*
 * Runs the pick-and-respond loop behind a modeless form over a Revit document. Both managers show
 * the form and then call a pick delegate again and again. A Revit OperationCanceledException or an
 * EscException is read as a signal, and the form's IfContinue, IfBreak and IfManualEsc flags,
 * reset before every pick, decide what it means; any other exception is rethrown.
 * BaseLoopMangerNoneSwitch passes each pick result to an overridable hook. BaseLoopMangerSwitch
 * gets its pick method and operation stacks from a factory keyed by the form's current case index,
 * feeds picks into the current stack and keeps each stack that finishes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using VelbeNex.FormUtility.ModelessFormControlSuite.ModelLayer;
using System.Windows.Forms;

namespace VelbeNex.FormUtility.ModelessFormControlSuite.ControlLayer
{
    public class BaseLoopMangerNoneSwitch
    {
        private Document m_doc;
        private UIDocument m_uiDoc;

        protected IModelessFormNoneSwitch m_useForm;
        protected IWin32Window m_useParentHandle;
        protected PickObjectMethod m_usePickObjectMethod;
        
        /// <summary>
        /// Document and form are required. Without a pick method, rectangle selection of elements
        /// through the document's selection is used.
        /// </summary>
        public BaseLoopMangerNoneSwitch(UIDocument inputUiDoc, IModelessFormNoneSwitch inputForm, IWin32Window inputParentHandle = null, PickObjectMethod inputPickMethod = null)
        {
            if (inputUiDoc == null || inputForm == null)
            {
                throw (new ArgumentNullException());
            }
            m_uiDoc = inputUiDoc;
            m_doc = m_uiDoc.Document;
            m_useForm = inputForm;
            m_useParentHandle = inputParentHandle;
            if (inputPickMethod == null)
            {
                m_usePickObjectMethod = PickElementsByRectangle;
            }
            else
            {
                m_usePickObjectMethod = inputPickMethod;
            }
        }

        public virtual void DoLoopWork()
        {
            m_useForm.ShowForm(m_useParentHandle);
            while (true)
            {
                // Clearing the flags first means only a choice made during this pick decides what
                // a cancellation does.
                m_useForm.ResetContinueBreak();
                try
                {
                    var re = m_usePickObjectMethod();
                    DoAfterPick(re);
                }
                catch (Exception ex)
                {
                    // On cancellation, IfContinue set starts a fresh pick. IfBreak set leaves the
                    // loop, closing the form only when IfManualEsc is set. With neither flag set,
                    // the loop simply picks again.
                    if (ex is Autodesk.Revit.Exceptions.OperationCanceledException ||
                        ex is EscException)
                    {
                        var ifCon = m_useForm.IfContinue;
                        var ifBrk = m_useForm.IfBreak;
                        if (ifCon)
                        {
                            DoBeforeContinue();
                            continue;
                        }
                        else if (ifBrk)
                        {
                            DoBeforeClose();
                            if (m_useForm.IfManualEsc)
                            {
                                m_useForm.CloseForm();
                            }
                            break;
                        }
                        continue;
                    }
                    throw (ex);
                }
            }
            DoAfterWhile();
        }

        /// <summary>
        /// Empty hooks for subclasses: after each successful pick, before a continue, before
        /// closing and once after the loop ends.
        /// </summary>
        protected virtual void DoAfterPick(Object inputValue) { }
        protected virtual void DoAfterWhile() { }
        protected virtual void DoBeforeClose() { }
        protected virtual void DoBeforeContinue() { }

        private object PickElementsByRectangle()
        {
            return (m_uiDoc.Selection.PickElementsByRectangle());
        }
    }

    public class BaseLoopMangerSwitch
    {
        private Document m_doc;
        private UIDocument m_uiDoc;

        protected IModelessFormSwitch m_useForm;
        protected IOperateStackFactory m_useFacory;
        protected IWin32Window m_useParentHandle;
        protected PickObjectMethod m_usePickObjectMethod;


        /// <summary>
        /// Stacks that reported finished, in completion order; stacks abandoned by a continue or
        /// break are cleared and never added.
        /// </summary>
        protected List<IOperateStack> m_lstAllOperateStack;

        /// <summary>
        /// When true, the loop ends after the first pick that does not throw, whether or not the
        /// current stack finished.
        /// </summary>
        protected bool m_bIfFinishBreak;

        /// <summary>
        /// The stack list is created before the null check. Document, form and factory are all
        /// required.
        /// </summary>
        public BaseLoopMangerSwitch(UIDocument inputUiDoc, IModelessFormSwitch inputForm, IOperateStackFactory inputFactory, IWin32Window inputParentHandle = null, bool ifFinishBreak = false)
        {
            m_lstAllOperateStack = new List<IOperateStack>();

            if (inputUiDoc == null || inputForm == null || inputFactory == null)
            {
                throw (new ArgumentNullException());
            }
            m_uiDoc = inputUiDoc;
            m_doc = m_uiDoc.Document;
            m_useForm = inputForm;
            m_useFacory = inputFactory;
            m_useParentHandle = inputParentHandle;
            m_bIfFinishBreak = ifFinishBreak;
        }

        public virtual void DoLoopWork()
        {
            m_useForm.ShowForm(m_useParentHandle);
            var caseIndex = m_useForm.NowCaseIndex;
            // The pick method and the first stack both follow the case index the form shows at
            // start.
            m_usePickObjectMethod = m_useFacory.GetAPickMethod(caseIndex);
            var useStack = m_useFacory.GetAStack(caseIndex);
            while (true)
            {
                m_useForm.ResetContinueBreak();
                try
                {
                    var re = m_usePickObjectMethod();

                    useStack.AddToStack(re);

                    // A finished stack is kept and replaced by a new one for the form's present
                    // case index. The pick method is replaced only on the continue path below.
                    if (useStack.TryFinishStack())
                    {
                        m_lstAllOperateStack.Add(useStack);

                        caseIndex = m_useForm.NowCaseIndex;
                        useStack = m_useFacory.GetAStack(caseIndex);
                    }

                    if (!m_bIfFinishBreak)
                    {
                        continue;
                    }
                    m_useForm.FinishWorkBreakMethod();
                }
                catch (Exception ex)
                {
                    if (ex is Autodesk.Revit.Exceptions.OperationCanceledException ||
                        ex is EscException)
                    {
                        var ifCon = m_useForm.IfContinue;
                        var ifBrk = m_useForm.IfBreak;
                        if (ifCon)
                        {
                            // Continue discards the partial stack and re-reads the case index, so
                            // the next pick uses the stack and pick method for whatever case the
                            // form now shows.
                            useStack.ClearStack();
                            useStack = null;
                            caseIndex = m_useForm.NowCaseIndex;
                            useStack = m_useFacory.GetAStack(caseIndex);
                            m_usePickObjectMethod = m_useFacory.GetAPickMethod(caseIndex);
                            DoBeforeContinue();
                            continue;
                        }
                        else if (ifBrk)
                        {
                            // Break clears only the unfinished stack; stacks that already finished
                            // stay in the list.
                            useStack.ClearStack();
                            useStack = null;
                            DoBeforeClose();
                            if (m_useForm.IfManualEsc)
                            {
                                m_useForm.CloseForm();
                            }
                            break;
                        }
                        continue;
                    }
                    throw (ex);
                }
                // Reached only when m_bIfFinishBreak is true, right after FinishWorkBreakMethod.
                break;
            }
            DoAfterWhile();
        }

        protected virtual void DoAfterWhile() { }
        protected virtual void DoBeforeClose() { }
        protected virtual void DoBeforeContinue() { }
    }
}
