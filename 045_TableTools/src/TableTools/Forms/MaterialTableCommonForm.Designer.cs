using System;
using System.Windows.Forms;
using System.Drawing;

namespace TableTools.Forms
{
	partial class MaterialTableCommonForm
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 窗口包含的组件实例化
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBoxPreview = new System.Windows.Forms.GroupBox();
            this.button_ImportTableHead = new System.Windows.Forms.Button();
            this.dataGridView_TableHeadItemsBindInfo = new System.Windows.Forms.DataGridView();
            this.TableHeadItems = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProRange = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.TechParams = new TableTools.Forms.DataGridViewDisableButtonColumn();
            this.groupBoxPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_TableHeadItemsBindInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxPreview
            // 
            this.groupBoxPreview.Controls.Add(this.button_ImportTableHead);
            this.groupBoxPreview.Controls.Add(this.dataGridView_TableHeadItemsBindInfo);
            this.groupBoxPreview.Location = new System.Drawing.Point(1, 2);
            this.groupBoxPreview.Name = "groupBoxPreview";
            this.groupBoxPreview.Size = new System.Drawing.Size(758, 297);
            this.groupBoxPreview.TabIndex = 25;
            this.groupBoxPreview.TabStop = false;
            this.groupBoxPreview.Text = "预览：";
            // 
            // button_ImportTableHead
            // 
            this.button_ImportTableHead.Location = new System.Drawing.Point(471, 266);
            this.button_ImportTableHead.Name = "button_ImportTableHead";
            this.button_ImportTableHead.Size = new System.Drawing.Size(75, 23);
            this.button_ImportTableHead.TabIndex = 35;
            this.button_ImportTableHead.Text = "导入页眉";
            this.button_ImportTableHead.UseVisualStyleBackColor = true;
            this.button_ImportTableHead.Click += new System.EventHandler(this.ImportTableHead);
            // 
            // dataGridView_TableHeadItemsBindInfo
            // 
            this.dataGridView_TableHeadItemsBindInfo.AllowUserToAddRows = false;
            this.dataGridView_TableHeadItemsBindInfo.AllowUserToDeleteRows = false;
            this.dataGridView_TableHeadItemsBindInfo.AllowUserToResizeRows = false;
            this.dataGridView_TableHeadItemsBindInfo.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView_TableHeadItemsBindInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_TableHeadItemsBindInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TableHeadItems,
            this.ProRange,
            this.TechParams});
            this.dataGridView_TableHeadItemsBindInfo.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView_TableHeadItemsBindInfo.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridView_TableHeadItemsBindInfo.Location = new System.Drawing.Point(550, 18);
            this.dataGridView_TableHeadItemsBindInfo.MultiSelect = false;
            this.dataGridView_TableHeadItemsBindInfo.Name = "dataGridView_TableHeadItemsBindInfo";
            this.dataGridView_TableHeadItemsBindInfo.RowHeadersVisible = false;
            this.dataGridView_TableHeadItemsBindInfo.RowTemplate.Height = 20;
            this.dataGridView_TableHeadItemsBindInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_TableHeadItemsBindInfo.Size = new System.Drawing.Size(203, 241);
            this.dataGridView_TableHeadItemsBindInfo.StandardTab = true;
            this.dataGridView_TableHeadItemsBindInfo.TabIndex = 34;
            this.dataGridView_TableHeadItemsBindInfo.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_TableHeadItemsBindInfo_CellClick);
            this.dataGridView_TableHeadItemsBindInfo.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_TableHeadItemsBindInfo_EditingControlShowing);
            // 
            // TableHeadItems
            // 
            this.TableHeadItems.HeaderText = "表头项目";
            this.TableHeadItems.Name = "TableHeadItems";
            this.TableHeadItems.ReadOnly = true;
            this.TableHeadItems.Width = 70;
            // 
            // ProRange
            // 
            this.ProRange.HeaderText = "构件类别";
            this.ProRange.Name = "ProRange";
            this.ProRange.Width = 90;
            // 
            // TechParams
            // 
            this.TechParams.HeaderText = "";
            this.TechParams.Name = "TechParams";
            this.TechParams.Width = 40;
            // 
            // MaterialTableCommonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 299);
            this.Controls.Add(this.groupBoxPreview);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MaterialTableCommonForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MaterialTableCommonForm";
            this.groupBoxPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_TableHeadItemsBindInfo)).EndInit();
            this.ResumeLayout(false);

		}

        private GroupBox groupBoxPreview;
        private DataGridView dataGridView_TableHeadItemsBindInfo;
        private Button button_ImportTableHead;
        private DataGridViewTextBoxColumn TableHeadItems;
        private DataGridViewComboBoxColumn ProRange;
        private DataGridViewDisableButtonColumn TechParams;
    }
}
