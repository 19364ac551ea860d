using VelbeNex.FormUtility.ModelessFormControlSuite.ModelLayer;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Assist;

namespace VelbeNex.FormUtility.ModelessFormControlSuite.ViewLayer
{
	/// <summary> 基础可循环设定窗口类 </summary>
	public class BaseSwitchForm : Form, IModelessFormSwitch, IModelessFormNoneSwitch
	{
		/// <summary> 使用的文档 </summary>
		protected UIDocument m_useUiDocument;
		/// <summary> Revit窗口操作句柄 </summary>
		protected IWin32Window m_RevitHandle;

		/// <summary> 用于判定继续操作的参数 </summary>
		protected bool m_bIfContinueTag = false;
		/// <summary> 用于判定中断操作的参数 </summary>
		protected bool m_bIfBreakTag = true;
		/// <summary> 用于判定是否为手动终止的参数 </summary>
		protected bool m_bIfManualEsc = true;
		/// <summary> 用于判定当前正在进行操作的参数 </summary>
		protected int m_nNowIndex;
		/// <summary> 用于判定是否需要强制停止Revit操作（鼠标双击快速退出时会使用） </summary>
		protected bool m_bDontSendEscTag = false;

		/// <summary> 窗体组件容器 </summary>
		private System.ComponentModel.IContainer components = null;

		#region 基础方法

		/// <summary> 基础可循环设定窗口类构造方法 </summary>
		/// <param name="inputDoc"> 文档 </param>
		/// <param name="input"> Revit窗口操作句柄 </param>
		public BaseSwitchForm(UIDocument inputDoc, IWin32Window input)
		{
			m_useUiDocument = inputDoc;
			m_RevitHandle = input;

			InitializeComponent();
		}

		/// <summary> 改变继续参数，并发送消息 </summary>
		protected void SendContinueMessage()
		{
			m_bIfContinueTag = true; m_bIfBreakTag = false; m_bIfManualEsc = false;
			// 发送操作信息
			SendEscMessageToRevitAndClearSelect();
		}

		/// <summary> 改变中断参数，并发送消息 </summary>
		protected void SendBreakMessage()
		{
			m_bIfContinueTag = false; m_bIfBreakTag = true; m_bIfManualEsc = false;
			// 发送操作信息
			SendEscMessageToRevitAndClearSelect();
		}

		/// <summary> 释放方法重载 </summary>
		/// <param name="disposing"> 是否释放 </param>
		protected override void Dispose(bool disposing)
		{
			// This mirrors BaseNoneSwitchForm. Unless CloseForm ran first, disposal reports break
			// and sends Esc to Revit.
			if (!m_bDontSendEscTag)
			{
				SendBreakMessage();
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 初始化窗体组件 </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Text = "BaseSwitchForm";
		}

		#endregion

		#region 访问器

		/// <summary> 获取是否用于判定中断操作的参数 </summary>
		public bool IfBreak { get { return m_bIfBreakTag; } }

		/// <summary> 获取是否用于判定继续操作的参数 </summary>
		public bool IfContinue { get { return m_bIfContinueTag; } }

		/// <summary> 用于判定是否为手动终止的参数 </summary>
		public bool IfManualEsc { get { return m_bIfManualEsc; } }

		#endregion

		#region 枚举方法

		/// <summary> 关闭窗口 </summary>
		public void CloseForm()
		{
			if (!IsDisposed)
			{
				// This must be set before Close so that Dispose skips the break message and the
				// Esc.
				m_bDontSendEscTag = true;
				Close();
			}
		}

		/// <summary> 窗口重置为“继续”判断参数 </summary>
		public void ResetContinueBreak()
		{
			// IfManualEsc stays true until SendContinueMessage or SendBreakMessage runs, so an Esc
			// the user types in Revit can be told apart from one the form sends itself.
			m_bIfContinueTag = false; m_bIfBreakTag = true; m_bIfManualEsc = true; 
		}

		/// <summary> 向对应窗口发送 ESC 按键消息 </summary>
		public void SendEscMessageToRevitAndClearSelect()
		{
			// The selection is cleared first so that the next pick cycle starts with nothing
			// selected.
			RevitVersionFuncs.ClearSelection(m_useUiDocument.Selection);
			if (m_RevitHandle != null)
			{
				Utility.SendEscToHandle(m_RevitHandle);
			}
		}

		/// <summary> 显示窗体，并根据窗体参数判定是否继续 </summary>
		/// <param name="parentForm"> 对话框窗体 </param>
		public void ShowForm(IWin32Window parentForm = null)
		{
			// As on Windows, an owner without a window handle shows the form unowned (Mono's Show(owner) fails on it).
			if (parentForm != null && parentForm.Handle != System.IntPtr.Zero)
				this.Show(parentForm);
			else
				this.Show();
		}

		/// <summary> 结束当前操作，调用的主程序方法 </summary>
		public virtual void FinishWorkBreakMethod() { }

		/// <summary> 获取当前操作索引 </summary>
		public int NowCaseIndex { get { return m_nNowIndex; } }

		#endregion
	}
}
