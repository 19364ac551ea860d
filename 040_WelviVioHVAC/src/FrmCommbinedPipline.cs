/*
 * A small dialog for choosing how generic models are merged: either by a chosen symbol type or by
 * type. InitializeData restores the last choice from the user settings, and FormClosed saves it
 * back through SaveData, whichever way the form closes. The pick button closes the form with
 * IsPickup set, so the caller can let the user select an element. The caller can then open the
 * form again with the element-taking constructor, which fills ElemType and the name box from that
 * element's type.
 */
using System;
using System.Windows.Forms;

using WelviVio.Controls;

namespace WelviVio.HVAC
{
	/// <summary>
	/// 合并方式设置窗体
	/// </summary>
	public class FrmCommbinedPipline : Form
	{
		/// <summary>
		/// Used only by InitializeType, to look up the element's type.
		/// </summary>
		private Autodesk.Revit.DB.Document doc;
		/// <summary>
		/// Set only by the pick button; the caller reads it after the form closes to tell a pick
		/// request from OK or Cancel.
		/// </summary>
		public bool IsPickup;
		private WelviVio.DataModel.HVACUserSetting hvsetting = new WelviVio.DataModel.HVACUserSetting();
		/// <summary>
		/// Kept in step with the radio buttons by their CheckedChanged handlers.
		/// </summary>
		public bool CombinedMethod = true; //采用的合并方法，true为按指定符号类型合并，false为按类型合并
		public Autodesk.Revit.DB.ElementType ElemType; //通用模型类型

		private System.ComponentModel.IContainer components = null;
		private RadioButton rdoBySymbol;
		private RadioButton rdoByType;
		public HYTextBox txtSymbolName;
		private Button btnPickup;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox;
		private Button btnCancel;
		private Button btnOk;

		#region 构造函数
		/// <summary>
		/// 构造窗体
		/// </summary>
		/// <param name="doc">Revit文档</param>
		public FrmCommbinedPipline(Autodesk.Revit.DB.Document doc)
		{
			InitializeComponent();
			new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
			this.doc = doc;
			this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
			hvsetting = new WelviVio.DataModel.HVACUserSetting();
			InitializeData();

			double x = 1, y = 1;
			WelviVio.LIB.HYControls.WinDPIManager.GetWinFormXYDpi(ref x, ref y);
			// Scales the design size by the DPI factors; for example, a factor of 1.5 on both axes
			// gives 240 x 255.
			Size = new System.Drawing.Size(Convert.ToInt32(160 * x), Convert.ToInt32(170 * y));
		}

		/// <summary>
		/// 构造窗体
		/// </summary>
		/// <param name="doc">Revit文档</param>
		/// <param name="ele">控制通用模型</param>
		public FrmCommbinedPipline(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Element ele)
		{
			InitializeComponent();
			this.doc = doc;
			Icon = WelviVio.LIB.Resource.WelviVioIcon;
			hvsetting = new WelviVio.DataModel.HVACUserSetting();
			InitializeType(ele);
			InitializeData();
		}
		#endregion

		//拾取图元按钮按下
		void btnPickupClick(object o, EventArgs s)
		{
			IsPickup = true;
			// Closing here still raises FormClosed, so the chosen mode is saved before the caller
			// starts picking.
			Close();
		}

		//确定按钮按下
		void OkClick(object o, EventArgs s)
		{
			if (rdoBySymbol.Checked)
			{
				// Symbol mode needs both a non-blank name and a resolved ElemType; typing a name
				// alone does not set ElemType.
				if (string.IsNullOrEmpty(txtSymbolName.Text.Trim()) || ElemType == null)
				{
					BelbeTec.Show("请指定符号类型。");
					return;
				}
			}
			// On a modal form, setting DialogResult closes it, which runs SaveData.
			DialogResult = DialogResult.OK;
		}
		void CancelClick(object o, EventArgs s)
		{
			DialogResult = DialogResult.Cancel;
		}

		//单选按钮按下
		void rdoBySymbolCheckedChanged(object o, EventArgs s)
		{
			if (rdoBySymbol.Checked)
			{
				btnPickup.Enabled = true;
				txtSymbolName.Enabled = true;
				CombinedMethod = true;
			}
		}
		void rdoByTypeCheckedChanged(object o, EventArgs s)
		{
			if (rdoByType.Checked)
			{
				btnPickup.Enabled = false;
				txtSymbolName.Enabled = false;
				CombinedMethod = false;
			}
		}


		void FrmCommbinedPiplineFormClosed(object o, FormClosedEventArgs s)
		{
			SaveData();
		}

		#region 按钮交换数据

		/// <summary>
		/// 初始化类型信息
		/// </summary>
		/// <param name="o"></param>
		void InitializeType(Autodesk.Revit.DB.Element o)
		{
			// ElemType stays null if the type id resolves to no element.
			if (doc.GetElement(o.GetTypeId()) != null)
			{
				ElemType = doc.GetElement(o.GetTypeId()) as Autodesk.Revit.DB.ElementType;
				txtSymbolName.Text = ElemType.Name;
			}
		}

		/// <summary>
		/// 初始化控件信息
		/// </summary>
		void InitializeData()
		{
			// A missing or empty setting defaults to symbol mode, and any value other than "true"
			// selects type mode. Checking a radio button fires its handler, which sets
			// CombinedMethod and the enabled state.
			string CombinedMethod = hvsetting.ReadValue("CombinedMethod", "CombinedMethod");
			if (string.IsNullOrEmpty(CombinedMethod) || hvsetting.ReadValue("CombinedMethod", "CombinedMethod") == "true")
			{
				rdoBySymbol.Checked = true;
			}
			else
			{
				rdoByType.Checked = true;
			}
		}

		/// <summary>
        /// 保存信息
        /// </summary>
        void SaveData()
		{
			// Written as the text "true" or "false", the values InitializeData compares against.
			if (rdoBySymbol.Checked)
			{
				hvsetting.WriteValue("CombinedMethod", "CombinedMethod", "true");
			}
			else
			{
				hvsetting.WriteValue("CombinedMethod", "CombinedMethod", "false");
			}
		}
		#endregion

		#region 窗体设计

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnCancel = new Button();
			this.btnOk = new Button();
			this.groupBox = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.txtSymbolName = new HYTextBox();
			this.rdoByType = new RadioButton();
			this.rdoBySymbol = new RadioButton();
			this.btnPickup = new Button();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(77, 104);
			this.btnCancel.Margin = new Padding(2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(49, 24);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.CancelClick);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(15, 104);
			this.btnOk.Margin = new Padding(2);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(49, 24);
			this.btnOk.TabIndex = 11;
			this.btnOk.Text = "确定";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new EventHandler(this.OkClick);
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.txtSymbolName);
			this.groupBox.Controls.Add(this.rdoByType);
			this.groupBox.Controls.Add(this.rdoBySymbol);
			this.groupBox.Controls.Add(this.btnPickup);
			this.groupBox.Location = new System.Drawing.Point(2, 2);
			this.groupBox.Margin = new Padding(2);
			this.groupBox.Name = "groupBox";
			this.groupBox.Padding = new Padding(2);
			this.groupBox.Size = new System.Drawing.Size(135, 97);
			this.groupBox.TabIndex = 1;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "合并方式";
			// 
			// txtSymbolName
			// 
			this.txtSymbolName.Efficacious = -1;
			this.txtSymbolName.ImeMode = ImeMode.NoControl;
			this.txtSymbolName.IsEmpty = true;
			this.txtSymbolName.IsInputMinus = true;
			this.txtSymbolName.IsInputPlus = false;
			this.txtSymbolName.IsInt = default(NumberType);
			this.txtSymbolName.IsNumber = default(InputSelection);
			this.txtSymbolName.IsPositive = default(SymbolSelect);
			this.txtSymbolName.IsRecord = false;
			this.txtSymbolName.IsRemoveZero = false;
			this.txtSymbolName.Location = new System.Drawing.Point(10, 45);
			this.txtSymbolName.Margin = new Padding(2);
			this.txtSymbolName.MostValue = new MostValue(0d, 0d);
			this.txtSymbolName.Name = "txtSymbolName";
			this.txtSymbolName.Prefix = null;
			this.txtSymbolName.Size = new System.Drawing.Size(116, 21);
			this.txtSymbolName.TabIndex = 2;
			// 
			// rdoByType
			// 
			this.rdoByType.AutoSize = true;
			this.rdoByType.Location = new System.Drawing.Point(10, 74);
			this.rdoByType.Name = "rdoByType";
			this.rdoByType.Size = new System.Drawing.Size(71, 16);
			this.rdoByType.TabIndex = 2;
			this.rdoByType.TabStop = true;
			this.rdoByType.Text = "按类型合并";
			this.rdoByType.UseVisualStyleBackColor = true;
			this.rdoByType.CheckedChanged += new EventHandler(this.rdoByTypeCheckedChanged);
			// 
			// rdoBySymbol
			// 
			this.rdoBySymbol.AutoSize = true;
			this.rdoBySymbol.Location = new System.Drawing.Point(10, 20);
			this.rdoBySymbol.Name = "rdoBySymbol";
			this.rdoBySymbol.Size = new System.Drawing.Size(71, 16);
			this.rdoBySymbol.TabIndex = 1;
			this.rdoBySymbol.TabStop = true;
			this.rdoBySymbol.Text = "按符号合并";
			this.rdoBySymbol.UseVisualStyleBackColor = true;
			this.rdoBySymbol.CheckedChanged += new EventHandler(this.rdoBySymbolCheckedChanged);
			// 
			// btnPickup
			// 
			this.btnPickup.Location = new System.Drawing.Point(86, 16);
			this.btnPickup.Margin = new Padding(2);
			this.btnPickup.Name = "btnPickup";
			this.btnPickup.Size = new System.Drawing.Size(40, 25);
			this.btnPickup.TabIndex = 1;
			this.btnPickup.Text = "...";
			this.btnPickup.UseVisualStyleBackColor = true;
			this.btnPickup.Click += new EventHandler(this.btnPickupClick);
			// 
			// FrmCommbinedPipline
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(144, 132);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.groupBox);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmCommbinedPipline";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "合并通用模型";
			this.FormClosed += new FormClosedEventHandler(this.FrmCommbinedPiplineFormClosed);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
