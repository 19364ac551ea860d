using System.Windows.Forms;

namespace AlriNo.ConfigForm
{
    partial class OpeningCreateReportForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
		private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button cancelbtn;
        private System.Windows.Forms.Button okbtn;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private TextBox grdyRow;
        private CheckBox ckbcKey;
        private Button btnMode;
        private DataGridViewCheckBoxColumn 全选;
        private DataGridViewTextBoxColumn 序号;
        private DataGridViewTextBoxColumn 孔洞编号;
        private DataGridViewTextBoxColumn 轴网标高X1Y2;
        private DataGridViewTextBoxColumn 轴网标高Y1X2列;
        private DataGridViewTextBoxColumn 所属构件;
        private DataGridViewTextBoxColumn 宿主构件;
        private DataGridViewTextBoxColumn 楼层平面名称列;
        private DataGridViewTextBoxColumn 孔洞尺寸列;
        private DataGridViewTextBoxColumn 洞口尺寸列;
        private DataGridViewTextBoxColumn 设计日期列;
        private DataGridViewTextBoxColumn 备注信息列;
        private CheckBox ckbSend;
        private CheckBox ckbNoSend;
        private DataGridView sectionGridView;
        private DataGridViewCheckBoxColumn 全选2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn 所属墙壁类型;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn 轴网标高Y1X2;
        private DataGridViewTextBoxColumn 楼层平面名称;
        private DataGridViewTextBoxColumn 编辑;
        private DataGridViewTextBoxColumn 管道规格;
        private DataGridViewTextBoxColumn 孔洞尺寸;
        private DataGridViewTextBoxColumn 洞口尺寸;
        private DataGridViewTextBoxColumn 设计日期;
        private DataGridViewTextBoxColumn 备注信息;
        private Button btnEx;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpeningCreateReportForm));
			this.cancelbtn = new System.Windows.Forms.Button();
			this.okbtn = new System.Windows.Forms.Button();
			this.panel4 = new System.Windows.Forms.Panel();
			this.btnEx = new System.Windows.Forms.Button();
			this.btnMode = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ckbNoSend = new System.Windows.Forms.CheckBox();
			this.ckbSend = new System.Windows.Forms.CheckBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.grdyRow = new System.Windows.Forms.TextBox();
			this.ckbcKey = new System.Windows.Forms.CheckBox();
			this.全选 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.序号 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.孔洞编号 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.轴网标高X1Y2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.轴网标高Y1X2列 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.所属构件 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.宿主构件 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.楼层平面名称列 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.孔洞尺寸列 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.洞口尺寸列 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.设计日期列 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.备注信息列 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.sectionGridView = new System.Windows.Forms.DataGridView();
			this.全选2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.所属墙壁类型 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.轴网标高Y1X2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.楼层平面名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.编辑 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.管道规格 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.孔洞尺寸 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.洞口尺寸 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.设计日期 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.备注信息 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panel4.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// cancelbtn
			// 
			this.cancelbtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelbtn.Location = new System.Drawing.Point(158, 4);
			this.cancelbtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.cancelbtn.Name = "cancelbtn";
			this.cancelbtn.Size = new System.Drawing.Size(63, 22);
			this.cancelbtn.TabIndex = 2;
			this.cancelbtn.Text = "取消";
			this.cancelbtn.UseVisualStyleBackColor = true;
			this.cancelbtn.Click += new System.EventHandler(this.BtnCancel);
			// 
			// okbtn
			// 
			this.okbtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okbtn.Location = new System.Drawing.Point(5, 4);
			this.okbtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.okbtn.Name = "okbtn";
			this.okbtn.Size = new System.Drawing.Size(63, 22);
			this.okbtn.TabIndex = 1;
			this.okbtn.Text = "创建孔洞";
			this.okbtn.UseVisualStyleBackColor = true;
			this.okbtn.Click += new System.EventHandler(this.BtnOk);
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.btnEx);
			this.panel4.Controls.Add(this.cancelbtn);
			this.panel4.Controls.Add(this.okbtn);
			this.panel4.Location = new System.Drawing.Point(7, 253);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(238, 35);
			this.panel4.TabIndex = 6;
			// 
			// btnEx
			// 
			this.btnEx.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnEx.Location = new System.Drawing.Point(74, 4);
			this.btnEx.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.btnEx.Name = "btnEx";
			this.btnEx.Size = new System.Drawing.Size(79, 22);
			this.btnEx.TabIndex = 3;
			this.btnEx.Text = "输出到Excel";
			this.btnEx.UseVisualStyleBackColor = true;
			this.btnEx.Click += new System.EventHandler(this.BtnEx);
			// 
			// btnMode
			// 
			this.btnMode.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnMode.Location = new System.Drawing.Point(823, 249);
			this.btnMode.Name = "btnMode";
			this.btnMode.Size = new System.Drawing.Size(32, 22);
			this.btnMode.TabIndex = 8;
			this.btnMode.Text = "输出到Excel";
			this.btnMode.UseVisualStyleBackColor = true;
			this.btnMode.Click += new System.EventHandler(this.BtnExtraSetting);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ckbNoSend);
			this.panel1.Controls.Add(this.ckbSend);
			this.panel1.Location = new System.Drawing.Point(8, 233);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(167, 30);
			this.panel1.TabIndex = 5;
			// 
			// ckbNoSend
			// 
			this.ckbNoSend.AutoSize = true;
			this.ckbNoSend.Location = new System.Drawing.Point(95, 6);
			this.ckbNoSend.Name = "ckbNoSend";
			this.ckbNoSend.Size = new System.Drawing.Size(60, 16);
			this.ckbNoSend.TabIndex = 4;
			this.ckbNoSend.Text = "有必要";
			this.ckbNoSend.CheckedChanged += new System.EventHandler(this.SetAllRowCheckedTwo);
			// 
			// ckbSend
			// 
			this.ckbSend.AutoSize = true;
			this.ckbSend.Location = new System.Drawing.Point(10, 6);
			this.ckbSend.Name = "ckbSend";
			this.ckbSend.Size = new System.Drawing.Size(60, 16);
			this.ckbSend.TabIndex = 3;
			this.ckbSend.Text = "已经提";
			this.ckbSend.CheckedChanged += new System.EventHandler(this.SetAllRowChecked);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.grdyRow);
			this.panel2.Controls.Add(this.ckbcKey);
			this.panel2.Location = new System.Drawing.Point(195, 230);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(202, 30);
			this.panel2.TabIndex = 10;
			// 
			// grdyRow
			// 
			this.grdyRow.Location = new System.Drawing.Point(122, 3);
			this.grdyRow.Name = "grdyRow";
			this.grdyRow.Size = new System.Drawing.Size(77, 21);
			this.grdyRow.TabIndex = 1;
			this.grdyRow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GrdyRow_KeyPress);
			this.grdyRow.Leave += new System.EventHandler(this.YpCountChanged);
			// 
			// ckbcKey
			// 
			this.ckbcKey.AutoSize = true;
			this.ckbcKey.Location = new System.Drawing.Point(0, 6);
			this.ckbcKey.Name = "ckbcKey";
			this.ckbcKey.Size = new System.Drawing.Size(132, 16);
			this.ckbcKey.TabIndex = 2;
			this.ckbcKey.Text = "大于设定的预留尺寸";
			this.ckbcKey.CheckedChanged += new System.EventHandler(this.CkbcKey_CheckedChanged);
			// 
			// 全选
			// 
			this.全选.HeaderText = "";
			this.全选.Name = "全选";
			this.全选.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.全选.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.全选.Width = 30;
			// 
			// 序号
			// 
			this.序号.HeaderText = "";
			this.序号.Name = "序号";
			this.序号.ReadOnly = true;
			this.序号.Width = 30;
			// 
			// 孔洞编号
			// 
			this.孔洞编号.HeaderText = "标识";
			this.孔洞编号.Name = "孔洞编号";
			// 
			// 轴网标高X1Y2
			// 
			this.轴网标高X1Y2.HeaderText = "孔洞编号";
			this.轴网标高X1Y2.Name = "轴网标高X1Y2";
			this.轴网标高X1Y2.ReadOnly = true;
			this.轴网标高X1Y2.Width = 35;
			// 
			// 轴网标高Y1X2列
			// 
			this.轴网标高Y1X2列.HeaderText = "轴网标高-X1-Y2";
			this.轴网标高Y1X2列.Name = "轴网标高Y1X2";
			this.轴网标高Y1X2列.ReadOnly = true;
			this.轴网标高Y1X2列.Width = 35;
			// 
			// 所属构件
			// 
			this.所属构件.HeaderText = "轴网标高-Y1-X2";
			this.所属构件.Name = "所属构件";
			this.所属构件.ReadOnly = true;
			this.所属构件.Width = 80;
			// 
			// 宿主构件
			// 
			this.宿主构件.HeaderText = "所属构件";
			this.宿主构件.Name = "宿主构件";
			this.宿主构件.ReadOnly = true;
			this.宿主构件.Width = 80;
			// 
			// 楼层平面名称列
			// 
			this.楼层平面名称列.HeaderText = "宿主构件";
			this.楼层平面名称列.Name = "楼层平面名称";
			this.楼层平面名称列.ReadOnly = true;
			this.楼层平面名称列.Width = 120;
			// 
			// 孔洞尺寸列
			// 
			this.孔洞尺寸列.HeaderText = "楼层平面名称";
			this.孔洞尺寸列.Name = "孔洞尺寸";
			this.孔洞尺寸列.ReadOnly = true;
			// 
			// 洞口尺寸列
			// 
			this.洞口尺寸列.HeaderText = "孔洞尺寸";
			this.洞口尺寸列.Name = "洞口尺寸";
			this.洞口尺寸列.ReadOnly = true;
			// 
			// 设计日期列
			// 
			this.设计日期列.HeaderText = "洞口尺寸";
			this.设计日期列.Name = "设计日期";
			this.设计日期列.ReadOnly = true;
			// 
			// 备注信息列
			// 
			this.备注信息列.HeaderText = "设计日期";
			this.备注信息列.Name = "备注信息";
			// 
			// sectionGridView
			// 
			this.sectionGridView.AllowUserToAddRows = false;
			this.sectionGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sectionGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.sectionGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.全选2,
            this.dataGridViewTextBoxColumn3,
            this.所属墙壁类型,
            this.Column4,
            this.轴网标高Y1X2,
            this.楼层平面名称,
            this.编辑,
            this.管道规格,
            this.孔洞尺寸,
            this.洞口尺寸,
            this.设计日期,
            this.备注信息});
			this.sectionGridView.Location = new System.Drawing.Point(6, 3);
			this.sectionGridView.Name = "sectionGridView";
			this.sectionGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.sectionGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.sectionGridView.Size = new System.Drawing.Size(852, 183);
			this.sectionGridView.TabIndex = 11;
			this.sectionGridView.TabStop = false;
			this.sectionGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView1_MouseDoubleClick);
			// 
			// 全选2
			// 
			this.全选2.HeaderText = "";
			this.全选2.Name = "全选2";
			this.全选2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.全选2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.全选2.Width = 30;
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.HeaderText = "";
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.ReadOnly = true;
			this.dataGridViewTextBoxColumn3.Width = 30;
			// 
			// 所属墙壁类型
			// 
			this.所属墙壁类型.HeaderText = "标识";
			this.所属墙壁类型.Name = "所属墙壁类型";
			// 
			// Column4
			// 
			this.Column4.HeaderText = "轴网标高-X1-Y2";
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			this.Column4.Width = 35;
			// 
			// 轴网标高Y1X2
			// 
			this.轴网标高Y1X2.HeaderText = "轴网标高-Y1-X2";
			this.轴网标高Y1X2.Name = "轴网标高Y1X2";
			this.轴网标高Y1X2.ReadOnly = true;
			this.轴网标高Y1X2.Width = 35;
			// 
			// 楼层平面名称
			// 
			this.楼层平面名称.HeaderText = "所属构件";
			this.楼层平面名称.Name = "楼层平面名称";
			this.楼层平面名称.ReadOnly = true;
			this.楼层平面名称.Width = 80;
			// 
			// 编辑
			// 
			this.编辑.HeaderText = "宿主构件";
			this.编辑.Name = "编辑";
			this.编辑.ReadOnly = true;
			this.编辑.Width = 80;
			// 
			// 管道规格
			// 
			this.管道规格.HeaderText = "楼层平面名称";
			this.管道规格.Name = "管道规格";
			this.管道规格.ReadOnly = true;
			this.管道规格.Width = 120;
			// 
			// 孔洞尺寸
			// 
			this.孔洞尺寸.HeaderText = "孔洞尺寸";
			this.孔洞尺寸.Name = "孔洞尺寸";
			this.孔洞尺寸.ReadOnly = true;
			// 
			// 洞口尺寸
			// 
			this.洞口尺寸.HeaderText = "洞口尺寸";
			this.洞口尺寸.Name = "洞口尺寸";
			this.洞口尺寸.ReadOnly = true;
			// 
			// 设计日期
			// 
			this.设计日期.HeaderText = "设计日期";
			this.设计日期.Name = "设计日期";
			this.设计日期.ReadOnly = true;
			// 
			// 备注信息
			// 
			this.备注信息.HeaderText = "备注信息";
			this.备注信息.Name = "备注信息";
			// 
			// OpeningCreateReportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelbtn;
			this.ClientSize = new System.Drawing.Size(864, 285);
			this.Controls.Add(this.sectionGridView);
			this.Controls.Add(this.btnMode);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "OpeningCreateReportForm";
			this.Text = "创建孔洞";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OpeningCreateReportForm_FormClosed);
			this.Load += new System.EventHandler(this.LoadCheckBox);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OpeningCreateReportForm_KeyDown);
			this.Resize += new System.EventHandler(this.OpeningCreateReportForm_Resize);
			this.panel4.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionGridView)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
    }
}
