/*
 * Separates a modeless picking window from the work it drives. The window reports break, continue
 * or manual escape. A factory gives, for each operation index, a pick method and a stack that
 * collects that operation's results.
 */
using System.Windows.Forms;

namespace VelbeNex.FormUtility.ModelessFormControlSuite.ModelLayer
{
    /// <summary> 一次拾取操作，返回拾取结果 </summary>
    public delegate object PickObjectMethod();

    /// <summary> 无切换的非模态窗口 </summary>
    public interface IModelessFormNoneSwitch
    {
        bool IfBreak { get; }

        bool IfContinue { get; }

        bool IfManualEsc { get; }

        void CloseForm();

        void ResetContinueBreak();

        /// <summary>
        /// The default null parent lets the window be shown without an owner.
        /// </summary>
        void ShowForm(IWin32Window parentForm = null);
    }

    /// <summary> 可切换操作的非模态窗口 </summary>
    public interface IModelessFormSwitch : IModelessFormNoneSwitch
    {
        int NowCaseIndex { get; }

        void FinishWorkBreakMethod();
    }

    /// <summary> 一次操作收集拾取结果的栈 </summary>
    public interface IOperateStack
    {
        void AddToStack(object inputValue);

        void ClearStack();

        bool TryFinishStack();
    }

    /// <summary> 按操作索引给出拾取方法与操作栈 </summary>
    public interface IOperateStackFactory
    {
        PickObjectMethod GetAPickMethod(int index);

        IOperateStack GetAStack(int index);
    }
}
