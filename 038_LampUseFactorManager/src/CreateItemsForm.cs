/*
 * A modal dialog that collects a lamp name and one of two lamp types, then appends a new
 * DataListLamp entry to the parent form's listBox1. The confirm button both runs AddRoomItem and,
 * through its DialogResult of Yes, starts closing the dialog. AddRoomItem reports success in
 * IsAdd, and the FormClosing handler reads that flag to keep the dialog open after a rejected
 * name. The AddLamp flag from the constructor decides whether a confirm click adds anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
namespace LampUseFactorManager
{
	/// <summary>
	/// UI：灯具列表添加窗体
	/// </summary>
	public class CreateItemsForm : Form
	{
		#region 变量定义

		/// <summary>
		/// 父窗体
		/// </summary>
		private LYXSTableForm ParentForm;

		/// <summary>
		/// 是否要添加灯光
		/// </summary>
		private bool AddLamp;

		/// <summary>
		/// 是否添加
		/// </summary>
		private bool IsAdd;

		/// <summary>
		/// 组件列表
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Lab_0
		/// </summary>
		private Label Lab_0;

		/// <summary>
		/// 文本框 txtName
		/// </summary>
		private TextBox txtName;

		/// <summary>
		/// 按钮 btnYes
		/// </summary>
		private Button btnYes;

		/// <summary>
		/// 按钮 btnNo
		/// </summary>
		private Button btnNo;

		/// <summary>
		/// cmbType
		/// </summary>
		private ComboBox cmbType;

		/// <summary>
		/// lbType
		/// </summary>
		private Label lbType;

		#endregion

		#region 函数定义

		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public CreateItemsForm(LYXSTableForm lyxsForm, bool isListbox)
		{
			IsAdd = true;
			this.ParentForm = lyxsForm;
			this.AddLamp = isListbox;
			InitializeComponent();
			// The combo box exists only after InitializeComponent, so the first type is chosen
			// here; its index later becomes the entry's RCR_RI string, "0" or "1".
			cmbType.SelectedIndex = 0;
		}
		#endregion

		#region 添加灯具列表项
		/// <summary>
		/// 添加灯具
		/// </summary>
		private void AddRoomItem(object sender, EventArgs e)
		{
			// Reset on each click so that a name rejected earlier does not keep a later valid name
			// from closing the dialog.
			IsAdd = true;
			ListBox lb = this.ParentForm.listBox1;
			int EditIndex = 0;
			// When AddLamp is false nothing is added and IsAdd stays true, so the dialog just
			// closes with Yes.
			if (AddLamp)
			{
				if (txtName.Text.Trim() == "")
				{
					MessageBox.Show("房间名为空！", "警告");
					IsAdd = false;
					return;
				}
				// The empty test trims, but this match compares the raw text exactly, so only an
				// identical, same-case name counts as a duplicate.
				foreach (DataListLamp str in lb.Items)
				{
					if (str != null)
					{
						if (str.LampName == txtName.Text)
						{
							MessageBox.Show("该房间名已存在，请重新输入！", "警告");
							IsAdd = false;
							return;
						}
					}
				}
				if (IsAdd)
				{
					// The new id is the largest EditId plus one: ids 1, 4 and 2 give 5, and an
					// empty list gives 1.
					for (int i = 0; i < lb.Items.Count; i++)
					{
						DataListLamp temp = (DataListLamp)lb.Items[i];
						if (temp.EditId > EditIndex)
							EditIndex = temp.EditId;
					}
					lb.Items.Add(new DataListLamp(EditIndex + 1, txtName.Text, cmbType.SelectedIndex.ToString(), null, EditType.Add, null));
					lb.SelectedIndex = DataPublicMethod.GetListBoxIndex(lb, txtName.Text);
					btnYes.DialogResult = DialogResult.Yes;
				}
			}
		}

		#endregion	

		#region 设置窗口图标
		/// <summary>
		/// 加载
		/// </summary>
		private void CreateRoom_Load(object sender, EventArgs e)
		{
			Icon = WelviVio.LIB.Resource.WelviVioIcon;
		}
		#endregion

		#region 关闭窗口事件
		/// <summary>
		/// 取消关闭窗口事件
		/// </summary>
		private void BtnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
		#endregion

		#region 添加失败时阻止关闭窗口
		/// <summary>
		/// 确定但未添加成功时取消关闭
		/// </summary>
		private void CreateItemsForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Click runs before the close, so a rejected name leaves IsAdd false and the close is
			// cancelled; the No button closes with DialogResult No and is never blocked.
			if (this.DialogResult == DialogResult.Yes && !IsAdd)
			{
				e.Cancel = true;
			}
		}
		#endregion

		#region 回收内存

		/// <summary>
		/// 回收内存函数
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region 窗口控件的初始化

		/// <summary>
		/// 组建窗口控件
		/// </summary>
		private void InitializeComponent()
		{
			this.Lab_0 = new Label();
			this.txtName = new TextBox();
			this.btnYes = new Button();
			this.btnNo = new Button();
			this.cmbType = new ComboBox();
			this.lbType = new Label();
			this.SuspendLayout();
			// 
			// Lab_0
			// 
			this.Lab_0.AutoSize = true;
			this.Lab_0.Location = new System.Drawing.Point(11, 15);
			this.Lab_0.Name = "lblHouseName";
			this.Lab_0.Size = new System.Drawing.Size(65, 12);
			this.Lab_0.TabIndex = 0;
			this.Lab_0.Text = "灯具名称：";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(104, 11);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(226, 21);
			this.txtName.TabIndex = 1;
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = DialogResult.Yes;
			this.btnYes.Location = new System.Drawing.Point(175, 65);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(75, 23);
			this.btnYes.TabIndex = 2;
			this.btnYes.Text = "确定";
			this.btnYes.UseVisualStyleBackColor = true;
			this.btnYes.Click += new EventHandler(this.AddRoomItem);
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = DialogResult.No;
			this.btnNo.Location = new System.Drawing.Point(255, 65);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(75, 23);
			this.btnNo.TabIndex = 3;
			this.btnNo.Text = "取消";
			this.btnNo.UseVisualStyleBackColor = true;
			this.btnNo.Click += new EventHandler(this.BtnCancel_Click);
			// 
			// cmbType
			// 
			this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbType.FormattingEnabled = true;
			this.cmbType.Items.AddRange(new object[] {
            "直接型",
            "间接型"});
			this.cmbType.Location = new System.Drawing.Point(104, 38);
			this.cmbType.Name = "cmbType";
			this.cmbType.Size = new System.Drawing.Size(226, 20);
			this.cmbType.TabIndex = 4;
			// 
			// lbType
			// 
			this.lbType.AutoSize = true;
			this.lbType.Location = new System.Drawing.Point(11, 42);
			this.lbType.Name = "lbType";
			this.lbType.Size = new System.Drawing.Size(89, 12);
			this.lbType.TabIndex = 5;
			this.lbType.Text = "灯具类型(RCR/RI)：";
			// 
			// CreateItemsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnNo;
			this.ClientSize = new System.Drawing.Size(340, 99);
			this.Controls.Add(this.lbType);
			this.Controls.Add(this.cmbType);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.Lab_0);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CreateRoom";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "灯具灯带";
			this.FormClosing += new FormClosingEventHandler(this.CreateItemsForm_FormClosing);
			this.Load += new EventHandler(CreateRoom_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#endregion
	}
}
