/*
 * A base form that sets the application icon, closes on Escape and remembers where each non-modal
 * form was placed. On Load, a non-modal form reads x and y through XMLUserSetting under a key made
 * of "FormLocation" plus its runtime type name, so each derived form type keeps its own position.
 * On FormClosed it writes the current location back under the same key. Modal forms skip both
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace WelviVio.Controls
{
    /// <summary>
    /// BaseForm基类
    /// </summary>
    public class HYBaseForm : Form
    {
        #region 组件设计器
        private System.ComponentModel.IContainer components;
		#endregion
 
        /// <summary>
        /// 修改的默认构造函数
        /// </summary>
        public HYBaseForm()
        {
            InitializeComponent();
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
        }

        /// <summary>
        /// 对Esc键的处理
        /// </summary>        
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 256;
            const int WM_SYSKEYDOWN = 260;
           
            // Only key-down and system key-down messages are checked; the logical OR evaluates
            // both comparisons.
            if (
                ((msg.Msg == WM_KEYDOWN) | (msg.Msg == WM_SYSKEYDOWN))
                )
            {
                if (keyData == Keys.Escape)
                {
                    this.Close();
                }
            }
            // The key is passed on to the base processing, even after Close.
            return base.ProcessCmdKey(ref msg, keyData);
        }

		private void HYBaseForm_Load(object sender, EventArgs e)
        {
            if (!this.Modal)
            {
                this.Location = new Point(0, 0);
                XMLUserSetting setting = new XMLUserSetting();
                // For a derived form type named OrderForm, the key is "FormLocationOrderForm".
                Dictionary<string, string> Dic = setting.GetFormLocationSetting("FormLocation" + this.GetType().Name);
                // Both coordinates pass "256" to GetValueFromDic together with the dictionary;
                // Convert.ToInt32 throws if the returned text is not an integer.
                int x = Convert.ToInt32(setting.GetValueFromDic("x", "256", Dic));
                int y = Convert.ToInt32(setting.GetValueFromDic("y", "256", Dic));
                this.Location = new Point(x, y);
            }
        }

		private void HYBaseForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!this.Modal)
            {
                XMLUserSetting setting = new XMLUserSetting();
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // Stored as text under the same x and y keys that Load reads back.
                dic.Add("x", this.Location.X.ToString());
                dic.Add("y", this.Location.Y.ToString());
                setting.WriteFormLocationSetting("FormLocation" + this.GetType().Name, dic);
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
		/// StartPosition is Manual so that the Location set in Load is the one used.
		/// </summary>
		private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // FormForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HYBaseForm_FormClosed);
            this.Load += new System.EventHandler(this.HYBaseForm_Load);
            this.ResumeLayout(false);

        }
    }
}
