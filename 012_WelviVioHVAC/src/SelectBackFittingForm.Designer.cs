using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;


// ReSharper disable once CheckNamespace
namespace WelviVio.HVAC
{
    public partial class SelectBackFittingForm
    {
         

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        #endregion

        #region Dispose
        /// <inheritdoc />
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
       
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectBackFittingForm));
            this.groupBoxBackFitting = new HYGroupBoxBlackSide();
            this.buttonBackFitting = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxBackFitting.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxBackFitting
            // 
            this.groupBoxBackFitting.Controls.Add(this.buttonBackFitting);
            this.groupBoxBackFitting.Location = new System.Drawing.Point(8, 9);
            this.groupBoxBackFitting.Name = "GRCJCVvBQI";
            this.groupBoxBackFitting.Size = new System.Drawing.Size(112, 147);
            this.groupBoxBackFitting.TabIndex = 2;
            this.groupBoxBackFitting.TabStop = false;
            this.groupBoxBackFitting.Text = "Back Fitting";
            // 
            // buttonBackFitting
            // 
            this.buttonBackFitting.BackColor = System.Drawing.Color.White;
            this.buttonBackFitting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonBackFitting.Image = ((System.Drawing.Image)(resources.GetObject("Vt7JilKenR.Image")));
            this.buttonBackFitting.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonBackFitting.Location = new System.Drawing.Point(6, 20);
            this.buttonBackFitting.Name = "Vt7JilKenR";
            this.buttonBackFitting.Size = new System.Drawing.Size(100, 120);
            this.buttonBackFitting.TabIndex = 2;
            this.buttonBackFitting.Tag = "MuJntqyLtSChyV12Yp";
            this.buttonBackFitting.Text = "YW";
            this.buttonBackFitting.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.buttonBackFitting, "Double click to select.");
            this.buttonBackFitting.UseVisualStyleBackColor = false;
            this.buttonBackFitting.Click += new System.EventHandler(this.buttonBackFitting_Click);
            this.buttonBackFitting.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonBackFitting_MouseDown);
            // 
            // SelectBackFittingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(128, 163);
            this.Controls.Add(this.groupBoxBackFitting);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectBackFittingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Back Fitting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectBackFittingForm_FormClosing);
            this.Load += new System.EventHandler(this.SelectBackFittingForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SelectBackFittingForm_KeyDown);
            this.groupBoxBackFitting.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

       
        
        #region Values

        private System.Windows.Forms.Button buttonBackFitting;
       
        #endregion
        
        #region UI Components

        private ToolTip toolTip;
 
        private HYGroupBoxBlackSide groupBoxBackFitting;
        #endregion
    }
}
