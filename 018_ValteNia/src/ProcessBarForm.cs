/*
 * Small always-on-top progress window with a label and a bar, driven by the caller through three
 * setters. Each setter calls Refresh so the change is painted at once, even while the calling
 * thread is busy with the tracked work.
 */
using System;
using System.Windows.Forms;

namespace ValteNia {
  /// <summary>
  /// 跳出的进程条
  /// </summary>
  public partial class ProcessBarForm : Form {
public ProcessBarForm() {
   this.InitializeComponent();
    }

private void ProcessBarForm_Load(object sender, EventArgs e) {

    }

protected override void DefWndProc(ref Message m) {
      base.DefWndProc(ref m);
    }
    #region 公共过程
    /// <summary>
    /// 设置进度条显示文本
    /// </summary>
    /// <param name="input"></param>
public void SetText(string input) {
      this.label1.Text = input;  //设置进度条显示文本内容
      this.Refresh();  //刷新进度条
    }
    /// <summary>
    /// 设置进度条的总数
    /// </summary>
    /// <param name="maxCount"></param>
public void SetProcessBarMax(int maxCount) {
      // Counts below 1 give a maximum of 0.
      if (maxCount < 1) {
        this.progressBar1.Maximum = 0;
      } else {
        this.progressBar1.Maximum = maxCount;
      }
      this.Refresh();  //刷新进度条
    }
    /// <summary>
    /// 设置进度条的*当前*值
    /// </summary>
    /// <param name="nowValue"></param>
public void SetProcessBarNowValue(int nowValue) {
      // Values below 1 show as 0. A value above Maximum is passed on, and ProgressBar throws
      // ArgumentOutOfRangeException for it, so set the maximum first.
      if (nowValue < 1) {
        this.progressBar1.Value = 0;
      } else {
        this.progressBar1.Value = nowValue;
      }
      this.Refresh();  //刷新进度条
    }
    #endregion
  }
}
