/*
 * Small dialog that turns two check boxes into Revit category filters. Original_I adds a filter
 * for OST_Sprinklers, and GPS_PROTECT_M adds one for OST_MechanicalEquipment. The caller shows the
 * dialog modally and reads FilterList only after it returns DialogResult.OK. If neither box is
 * checked, a message is shown and the dialog stays open.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.MEP;
using Autodesk.Revit.DB.Structure;
using Rectangle = Autodesk.Revit.DB.Rectangle;

namespace WelviVio.MEP
{
    public class ClearGPSProtectRangeForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private CheckBox Original_I;
        private CheckBox GPS_PROTECT_M;
        private Button OK_DOWN;
        private Button quxiao;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide hyGroupBoxBlackSide1;
        ExternalCommandData m_commandData;

        /// <summary>
        /// Filled only by OK_DOWN_Click; it is empty after a cancel.
        /// </summary>
        public List<ElementFilter> FilterList
        {
            get { return filterlist; }
        }
        List<ElementFilter> filterlist = new List<ElementFilter>();

        public ClearGPSProtectRangeForm(ExternalCommandData commandData)
        {
            filterlist = new List<ElementFilter>();
            m_commandData = commandData;
            InitializeComponent();
            WelviVio.LIB.HYProcessTools self = new WelviVio.LIB.HYProcessTools();
            self.ShowInTaskbarChange(this);
        }



        /// <summary>
        /// Pre-checks Original_I, so pressing OK at once yields only the sprinkler filter.
        /// </summary>
        private void ClearGPSProtectRangeForm_Load(object sender, EventArgs e)
        {
            Original_I.Checked = true;

        }

        private void OK_DOWN_Click(object sender, EventArgs e)
        {
            // Both boxes checked adds two separate filters; the caller decides how to combine
            // them.
            if (Original_I.Checked && GPS_PROTECT_M.Checked)
            {
                ElementCategoryFilter cfbi1 = new ElementCategoryFilter(BuiltInCategory.OST_Sprinklers);
                ElementCategoryFilter cfbi2 = new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment);
                List<ElementCategoryFilter> filters = new List<ElementCategoryFilter>() { cfbi1, cfbi2 };
                this.filterlist.AddRange(filters);
                this.DialogResult = DialogResult.OK;
            }
            else if (Original_I.Checked && !GPS_PROTECT_M.Checked)
            {
                ElementCategoryFilter cfbi1 = new ElementCategoryFilter(BuiltInCategory.OST_Sprinklers);

                this.filterlist.Add(cfbi1);
                this.DialogResult = DialogResult.OK;
            }
            else if (GPS_PROTECT_M.Checked && !Original_I.Checked)
            {
                ElementCategoryFilter cfbi2 = new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment);
                this.filterlist.Add(cfbi2);
                this.DialogResult = DialogResult.OK;

            }
            else
            {
                // Returning before Close keeps the dialog open so the user can tick a box.
                MessageBox.Show("现在模式无法执行此功能，请确认是否选择了模式", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            this.Close();

        }
        /// <summary>
        /// quxiao is also the form's CancelButton with DialogResult.Cancel, so Esc and this click
        /// both leave FilterList empty.
        /// </summary>
        private void quxiao_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 释放使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components together with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 初始化对话框
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ClearGPSProtectRangeForm));
            this.GPS_PROTECT_M = new System.Windows.Forms.CheckBox();
            this.hyGroupBoxBlackSide1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.Original_I = new System.Windows.Forms.CheckBox();
            this.OK_DOWN = new System.Windows.Forms.Button();
            this.quxiao = new System.Windows.Forms.Button();
            this.hyGroupBoxBlackSide1.SuspendLayout();
            this.SuspendLayout();
            // 
            // GPS_PROTECT_M
            // 
            this.GPS_PROTECT_M.AutoSize = true;
            this.GPS_PROTECT_M.Location = new System.Drawing.Point(114, 34);
            this.GPS_PROTECT_M.Name = "GPS_PROTECT_M";
            this.GPS_PROTECT_M.Size = new System.Drawing.Size(72, 16);
            this.GPS_PROTECT_M.TabIndex = 0;
            this.GPS_PROTECT_M.Text = "水管综合";
            this.GPS_PROTECT_M.UseVisualStyleBackColor = true;
            // 
            // hyGroupBoxBlackSide1
            // 
            this.hyGroupBoxBlackSide1.Controls.Add(this.Original_I);
            this.hyGroupBoxBlackSide1.Controls.Add(this.GPS_PROTECT_M);
            this.hyGroupBoxBlackSide1.Location = new System.Drawing.Point(12, 12);
            this.hyGroupBoxBlackSide1.Name = "hyGroupBoxBlackSide1";
            this.hyGroupBoxBlackSide1.Size = new System.Drawing.Size(214, 74);
            this.hyGroupBoxBlackSide1.TabIndex = 1;
            this.hyGroupBoxBlackSide1.TabStop = false;
            this.hyGroupBoxBlackSide1.Text = "构建";
            // 
            // Original_I
            // 
            this.Original_I.AutoSize = true;
            this.Original_I.Location = new System.Drawing.Point(32, 34);
            this.Original_I.Name = "Original_I";
            this.Original_I.Size = new System.Drawing.Size(48, 16);
            this.Original_I.TabIndex = 1;
            this.Original_I.Text = "风管";
            this.Original_I.UseVisualStyleBackColor = true;
            // 
            // OK_DOWN
            // 
            this.OK_DOWN.Location = new System.Drawing.Point(26, 104);
            this.OK_DOWN.Name = "OK_DOWN";
            this.OK_DOWN.Size = new System.Drawing.Size(75, 23);
            this.OK_DOWN.TabIndex = 2;
            this.OK_DOWN.Text = "确定";
            this.OK_DOWN.UseVisualStyleBackColor = true;
            this.OK_DOWN.Click += new System.EventHandler(this.OK_DOWN_Click);
            // 
            // quxiao
            // 
            this.quxiao.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.quxiao.Location = new System.Drawing.Point(123, 104);
            this.quxiao.Name = "quxiao";
            this.quxiao.Size = new System.Drawing.Size(75, 23);
            this.quxiao.TabIndex = 3;
            this.quxiao.Text = "取消";
            this.quxiao.UseVisualStyleBackColor = true;
            this.quxiao.Click += new System.EventHandler(this.quxiao_Click);
            // 
            // ClearGPSProtectRangeForm
            // 
            this.AcceptButton = this.OK_DOWN;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.quxiao;
            this.ClientSize = new System.Drawing.Size(240, 138);
            this.Controls.Add(this.quxiao);
            this.Controls.Add(this.OK_DOWN);
            this.Controls.Add(this.hyGroupBoxBlackSide1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClearGPSProtectRangeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "空间组合退出组合模式";
            this.Load += new System.EventHandler(this.ClearGPSProtectRangeForm_Load);
            this.hyGroupBoxBlackSide1.ResumeLayout(false);
            this.hyGroupBoxBlackSide1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
