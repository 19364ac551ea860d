/*
 * Small modal prompt read after it closes. Load resets Flag to false and m_operation to None.
 * btnOK sets true and OK, btnCancel sets false and Cancel, and both then close the form. Escape
 * closes it with the reset values left in place.
 */
using System;
using System.Windows.Forms;

namespace AlnoVia.ControlUtility.Forms
{
    /// <summary>
    /// 定义一个提示窗体
    /// </summary>
    public partial class PromptForm : Form
    {
        public enum Type
        { 
            None=1,
            OK=2,
            Cancel=3
        }
        public bool Flag { get; set; }
        /// <summary>
        /// Until Load runs this holds 0, which matches no named member, since the members start at
        /// 1.
        /// </summary>
        public PromptForm.Type m_operation=new PromptForm.Type();
        /// <summary>
        /// 构造函数
        /// </summary>
        public PromptForm()
        {
            this.InitializeComponent();   
       }

        private void PromptForm_Load(object sender, EventArgs e)
        {
            Flag = false;
            m_operation = Type.None;
        }

        private void OnClickCancel(object sender, EventArgs e)
        {
            Flag = false;
            m_operation = Type.Cancel;
            this.Close();
 
        }
        private void OnClickOK(object sender, EventArgs e)
        {
            Flag = true;
            m_operation = Type.OK;
            this.Close();
       }

        private void PromptForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
    }
}
