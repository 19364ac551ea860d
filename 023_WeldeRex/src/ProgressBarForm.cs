using System.Collections.Generic;

namespace WeldeRex
{
    /// <summary>
    /// UI: the stacked progress bar of a library import (one sub-bar per category), as
    /// LevelDatabase.MyProgressBar shows it; that window shows itself when made.
    /// </summary>
    public class ProgressBarForm : LevelDatabase.MyProgressBar
    {
        public ProgressBarForm(List<KeyValuePair<int, string>> subTypeInfoList, string caption, bool isCancel)
            : base(subTypeInfoList, caption, isCancel)
        {
        }

        /// <summary>The window is already shown by the constructor.</summary>
        public void Show()
        {
        }
    }
}
