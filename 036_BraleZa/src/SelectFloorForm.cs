/*
 * Dialog with a checked list of either view-plan names or level names, every entry checked at the
 * start, plus buttons to check all, clear all or invert the checks. OK and Cancel close it through
 * their DialogResult values. The caller then reads the checked positions from SelectedViewIndexs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace BraleZa
{
    // 选择视图界面
    public class SelectFloorForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private List<ViewPlan> m_viewPlans = new List<ViewPlan>();
        private List<Level> m_levels = new List<Level>();
        /// <summary>
        /// Applied as the window title on Load when it is not null or empty, so it has to be set
        /// before the dialog is shown.
        /// </summary>
        public string strFormCaption;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancle;
        private System.Windows.Forms.Button BtnReverseSelect;
        private System.Windows.Forms.Button RemoveAllBtn;
        private System.Windows.Forms.Button SelectAllBtn;
        private System.Windows.Forms.CheckedListBox chklViewOrLevel;

        public CheckedListBox ChklViewOrLevel
        {
            get { return chklViewOrLevel; }
        }

        /// <summary>
        /// Returns the positions of checked items in ascending order, or an empty list when nothing
        /// is checked.
        /// </summary>
        public List<int> SelectedViewIndexs()
        {
            List<int> listLevelIndex = new List<int>();
            for (int i = 0; i < chklViewOrLevel.Items.Count; i++)
            {
                if (chklViewOrLevel.GetItemChecked(i))
                {
                    listLevelIndex.Add(i);
                }
            }
            return listLevelIndex;
        }

        public SelectFloorForm()
        {
            InitializeComponent();
        }

        public SelectFloorForm(List<ViewPlan> views)
        {
            m_viewPlans = views;
            InitializeComponent();
            // Template views get no item, so item positions match positions in views only when
            // views contains no templates.
            for (int i = 0; i < m_viewPlans.Count; i++)
            {
                ViewPlan viewPlan = m_viewPlans[i];
                if (viewPlan.IsTemplate)
                {
                    continue;
                }
                // Items.Add returns the new item's position, which is the index that must be
                // checked here.
                int nItemIndex = chklViewOrLevel.Items.Add(viewPlan.Name);
                chklViewOrLevel.SetItemChecked(nItemIndex, true);
            }
        }

        public SelectFloorForm(List<Level> levels)
        {
            m_levels = levels;
            InitializeComponent();
            for (int i = 0; i < m_levels.Count; i++)
            {
                Level level = m_levels[i];
                chklViewOrLevel.Items.Add(level.Name);
                // Every level adds exactly one item, so i is also that item's position.
                chklViewOrLevel.SetItemChecked(i, true);
            }
        }

        private void SelectAllBtn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chklViewOrLevel.Items.Count; i++)
            {
                chklViewOrLevel.SetItemChecked(i, true);
            }
        }

        private void RemoveAllBtn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chklViewOrLevel.Items.Count; i++)
            {
                chklViewOrLevel.SetItemChecked(i, false);
            }
        }

        private void BtnReverseSelect_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chklViewOrLevel.Items.Count; i++)
            {
                bool bRet = !chklViewOrLevel.GetItemChecked(i);
                chklViewOrLevel.SetItemChecked(i, bRet);
            }
        }

        // 触发的窗体 Icon更换事件
        private void OnSelectFloorForm_Loaded(object sender, EventArgs e)
        {
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            // 如果设定了按钮标题，则换上
            if (!string.IsNullOrEmpty(strFormCaption))
            {
                this.Text = strFormCaption;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BtnOK and BtnCancle carry DialogResult values, so clicking either closes the modal
        /// dialog with OK or Cancel without needing a click handler. CancelButton also maps Esc to
        /// Cancel, and CheckOnClick makes a single click toggle an item.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancle = new System.Windows.Forms.Button();
            this.BtnReverseSelect = new System.Windows.Forms.Button();
            this.RemoveAllBtn = new System.Windows.Forms.Button();
            this.SelectAllBtn = new System.Windows.Forms.Button();
            this.chklViewOrLevel = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // BtnOK
            // 
            this.BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnOK.Location = new System.Drawing.Point(201, 217);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 1;
            this.BtnOK.Text = "确定";
            this.BtnOK.UseVisualStyleBackColor = true;
            // 
            // BtnCancle
            // 
            this.BtnCancle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancle.Location = new System.Drawing.Point(201, 249);
            this.BtnCancle.Name = "BtnCancle";
            this.BtnCancle.Size = new System.Drawing.Size(75, 23);
            this.BtnCancle.TabIndex = 2;
            this.BtnCancle.Text = "取消";
            this.BtnCancle.UseVisualStyleBackColor = true;
            // 
            // BtnReverseSelect
            // 
            this.BtnReverseSelect.Location = new System.Drawing.Point(201, 90);
            this.BtnReverseSelect.Name = "BtnReverseSelect";
            this.BtnReverseSelect.Size = new System.Drawing.Size(75, 23);
            this.BtnReverseSelect.TabIndex = 9;
            this.BtnReverseSelect.Text = "反选";
            this.BtnReverseSelect.UseVisualStyleBackColor = true;
            this.BtnReverseSelect.Click += new System.EventHandler(this.BtnReverseSelect_Click);
            // 
            // RemoveAllBtn
            // 
            this.RemoveAllBtn.Location = new System.Drawing.Point(201, 51);
            this.RemoveAllBtn.Name = "RemoveAllBtn";
            this.RemoveAllBtn.Size = new System.Drawing.Size(75, 23);
            this.RemoveAllBtn.TabIndex = 8;
            this.RemoveAllBtn.Text = "全不选";
            this.RemoveAllBtn.UseVisualStyleBackColor = true;
            this.RemoveAllBtn.Click += new System.EventHandler(this.RemoveAllBtn_Click);
            // 
            // SelectAllBtn
            // 
            this.SelectAllBtn.Location = new System.Drawing.Point(201, 12);
            this.SelectAllBtn.Name = "SelectAllBtn";
            this.SelectAllBtn.Size = new System.Drawing.Size(75, 23);
            this.SelectAllBtn.TabIndex = 7;
            this.SelectAllBtn.Text = "全选";
            this.SelectAllBtn.UseVisualStyleBackColor = true;
            this.SelectAllBtn.Click += new System.EventHandler(this.SelectAllBtn_Click);
            // 
            // chklViewOrLevel
            // 
            this.chklViewOrLevel.CheckOnClick = true;
            this.chklViewOrLevel.FormattingEnabled = true;
            this.chklViewOrLevel.HorizontalScrollbar = true;
            this.chklViewOrLevel.Location = new System.Drawing.Point(12, 12);
            this.chklViewOrLevel.Name = "chklViewOrLevel";
            this.chklViewOrLevel.Size = new System.Drawing.Size(181, 260);
            this.chklViewOrLevel.TabIndex = 6;
            // 
            // SelectFloorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancle;
            this.ClientSize = new System.Drawing.Size(288, 287);
            this.Controls.Add(this.BtnReverseSelect);
            this.Controls.Add(this.RemoveAllBtn);
            this.Controls.Add(this.SelectAllBtn);
            this.Controls.Add(this.chklViewOrLevel);
            this.Controls.Add(this.BtnCancle);
            this.Controls.Add(this.BtnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectFloorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择视图";
            this.Load += new System.EventHandler(this.OnSelectFloorForm_Loaded);
            this.ResumeLayout(false);

        }
    }
}
