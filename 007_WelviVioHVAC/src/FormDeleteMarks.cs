/*
 * A dialog of ten check boxes through which the user picks which kinds of annotation marks to
 * delete. Ticking or clearing a box adds or removes the matching MarkType in ListTypes, then posts
 * a notice to the window held by CommandDeleteMarks.hWndRevit so that side can react to the change
 * at once. A ControlInfoManager restores the window position on load and is called again while the
 * form closes. Closing the form, by Esc or otherwise, finally injects a synthetic Esc key press
 * into the system input queue.
 */
namespace WelviVio.HVAC
{
    using WelviVio.LIB;
    using WelviVio.LIB.HYControls;
    using VelbeNex.FormUtility;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class FormDeleteMarks : Form
    {
        /// <summary>
        /// Selected mark types in the order their boxes were ticked; a box only adds on check and
        /// removes on uncheck, so each type appears at most once.
        /// </summary>
        public readonly List<MarkType> ListTypes = new List<MarkType>();
        private VelbeNex.FormUtility.ControlInfoManager m_thisManger;
        private IContainer components;
        private HYGroupBoxBlackSide hyGroupBoxBlackSide1;
        private FlowLayoutPanel flowLayoutPanel1;
        private CheckBox cbPipeDiameter;
        private CheckBox cbPipeLevel;
        private CheckBox cbPipeLine;
        private CheckBox cbRiserPipe;
        private CheckBox cbSlope;
        private CheckBox cbDuct;
        private CheckBox cbDuctTerminal;
        private CheckBox cbEquipment;
        private CheckBox cbRadiation;
        private CheckBox cbFloorPipe;

        public FormDeleteMarks()
        {
            this.InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            List<KeyValuePair<Control, bool>> controlInfos = new List<KeyValuePair<Control, bool>>();
            // The GUID string is the key handed to the manager; the control list passed in is
            // empty, so only form-level state is tracked.
            this.m_thisManger = new VelbeNex.FormUtility.ControlInfoManager(this, controlInfos, "{142E152E-209F-4ADC-8A46-7C4787AC1C37}", null);
            base.Icon = WelviVio.LIB.Resource.WelviVioIcon;
        }

        /// <summary>
        /// Every CheckedChanged handler follows this same pattern: sync ListTypes with the box
        /// state, then notify the command window.
        /// </summary>
        private void cbDuct_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbDuct.Checked)
            {
                this.ListTypes.Add(MarkType.Duct);
            }
            else
            {
                this.ListTypes.Remove(MarkType.Duct);
            }
            this.UpdateMessageToCommand();
        }

        private void cbDuctTerminal_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbDuctTerminal.Checked)
            {
                this.ListTypes.Add(MarkType.DuctTerminal);
            }
            else
            {
                this.ListTypes.Remove(MarkType.DuctTerminal);
            }
            this.UpdateMessageToCommand();
        }

        private void cbEquipment_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbEquipment.Checked)
            {
                this.ListTypes.Add(MarkType.Equipment);
            }
            else
            {
                this.ListTypes.Remove(MarkType.Equipment);
            }
            this.UpdateMessageToCommand();
        }

        private void cbFloorPipe_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbFloorPipe.Checked)
            {
                this.ListTypes.Add(MarkType.FloorPipe);
            }
            else
            {
                this.ListTypes.Remove(MarkType.FloorPipe);
            }
            this.UpdateMessageToCommand();
        }

        private void cbPipeDiameter_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbPipeDiameter.Checked)
            {
                this.ListTypes.Add(MarkType.PipeDiameter);
            }
            else
            {
                this.ListTypes.Remove(MarkType.PipeDiameter);
            }
            this.UpdateMessageToCommand();
        }

        private void cbPipeLevel_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbPipeLevel.Checked)
            {
                this.ListTypes.Add(MarkType.PipeLevel);
            }
            else
            {
                this.ListTypes.Remove(MarkType.PipeLevel);
            }
            this.UpdateMessageToCommand();
        }

        private void cbPipeLine_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbPipeLine.Checked)
            {
                this.ListTypes.Add(MarkType.PipeLine);
            }
            else
            {
                this.ListTypes.Remove(MarkType.PipeLine);
            }
            this.UpdateMessageToCommand();
        }

        private void cbRadiation_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbRadiation.Checked)
            {
                this.ListTypes.Add(MarkType.Radiation);
            }
            else
            {
                this.ListTypes.Remove(MarkType.Radiation);
            }
            this.UpdateMessageToCommand();
        }

        private void cbRiserPipe_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbRiserPipe.Checked)
            {
                this.ListTypes.Add(MarkType.RiserPipe);
            }
            else
            {
                this.ListTypes.Remove(MarkType.RiserPipe);
            }
            this.UpdateMessageToCommand();
        }

        private void cbSlope_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbSlope.Checked)
            {
                this.ListTypes.Add(MarkType.Slope);
            }
            else
            {
                this.ListTypes.Remove(MarkType.Slope);
            }
            this.UpdateMessageToCommand();
        }

        [DllImport("user32.dll", EntryPoint="keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        /// <summary>
        /// Releases the designer component container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs after the form is gone, so the synthetic Esc goes to whichever window holds focus
        /// next, not to this dialog.
        /// </summary>
        private void FormDeleteMarks_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.SimulationPressESC();
        }

        /// <summary>
        /// Called in FormClosing, while the controls still exist, before FormClosed injects the Esc
        /// key.
        /// </summary>
        private void FormDeleteMarks_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.m_thisManger != null)
            {
                this.m_thisManger.GetControlInfoToXml();
            }
        }

        /// <summary>
        /// Only the Escape character closes the form; this works while a check box has focus
        /// because Load turns on KeyPreview.
        /// </summary>
        private void FormDeleteMarks_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\x001b')
            {
                base.Close();
            }
        }

        private void FormDeleteMarks_Load(object sender, EventArgs e)
        {
            // If the manager has no saved placement to apply, it returns false and the form falls
            // back to the fixed screen position 230,170.
            if ((this.m_thisManger != null) && !this.m_thisManger.SetControlInfoToForm())
            {
                base.Location = new Point(230, 170);
            }
            base.KeyPreview = true;
        }

        /// <summary>
        /// Builds a group box holding a flow panel of ten check boxes and wires each one to its own
        /// handler. Because the panel is a FlowLayoutPanel, the children's Location values are
        /// overridden by the flow order set by Controls.Add.
        /// </summary>
        private void InitializeComponent()
        {
            this.hyGroupBoxBlackSide1 = new HYGroupBoxBlackSide();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.cbPipeDiameter = new CheckBox();
            this.cbPipeLevel = new CheckBox();
            this.cbPipeLine = new CheckBox();
            this.cbRiserPipe = new CheckBox();
            this.cbSlope = new CheckBox();
            this.cbDuct = new CheckBox();
            this.cbDuctTerminal = new CheckBox();
            this.cbEquipment = new CheckBox();
            this.cbRadiation = new CheckBox();
            this.cbFloorPipe = new CheckBox();
            this.hyGroupBoxBlackSide1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            base.SuspendLayout();
            this.hyGroupBoxBlackSide1.Controls.Add(this.flowLayoutPanel1);
            this.hyGroupBoxBlackSide1.Location = new Point(6, 9);
            this.hyGroupBoxBlackSide1.Name = "hyGroupBoxBlackSide1";
            this.hyGroupBoxBlackSide1.Size = new Size(0x98, 0x13d);
            this.hyGroupBoxBlackSide1.TabIndex = 0;
            this.hyGroupBoxBlackSide1.TabStop = false;
            this.hyGroupBoxBlackSide1.Text = "删除标注类型";
            this.flowLayoutPanel1.Controls.Add(this.cbPipeDiameter);
            this.flowLayoutPanel1.Controls.Add(this.cbPipeLevel);
            this.flowLayoutPanel1.Controls.Add(this.cbPipeLine);
            this.flowLayoutPanel1.Controls.Add(this.cbRiserPipe);
            this.flowLayoutPanel1.Controls.Add(this.cbSlope);
            this.flowLayoutPanel1.Controls.Add(this.cbDuct);
            this.flowLayoutPanel1.Controls.Add(this.cbDuctTerminal);
            this.flowLayoutPanel1.Controls.Add(this.cbEquipment);
            this.flowLayoutPanel1.Controls.Add(this.cbRadiation);
            this.flowLayoutPanel1.Controls.Add(this.cbFloorPipe);
            this.flowLayoutPanel1.Location = new Point(15, 20);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(0x79, 0x11c);
            this.flowLayoutPanel1.TabIndex = 0;
            this.cbPipeDiameter.AutoSize = true;
            this.cbPipeDiameter.Location = new Point(20, 6);
            this.cbPipeDiameter.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbPipeDiameter.Name = "cbPipeDiameter";
            this.cbPipeDiameter.Size = new Size(0x48, 0x10);
            this.cbPipeDiameter.TabIndex = 0;
            this.cbPipeDiameter.Text = "管径标注";
            this.cbPipeDiameter.UseVisualStyleBackColor = true;
            this.cbPipeDiameter.CheckedChanged += new EventHandler(this.cbPipeDiameter_CheckedChanged);
            this.cbPipeLevel.AutoSize = true;
            this.cbPipeLevel.Location = new Point(20, 0x22);
            this.cbPipeLevel.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbPipeLevel.Name = "cbPipeLevel";
            this.cbPipeLevel.Size = new Size(0x48, 0x10);
            this.cbPipeLevel.TabIndex = 1;
            this.cbPipeLevel.Text = "管道标高";
            this.cbPipeLevel.UseVisualStyleBackColor = true;
            this.cbPipeLevel.CheckedChanged += new EventHandler(this.cbPipeLevel_CheckedChanged);
            this.cbPipeLine.AutoSize = true;
            this.cbPipeLine.Location = new Point(20, 0x3e);
            this.cbPipeLine.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbPipeLine.Name = "cbPipeLine";
            this.cbPipeLine.Size = new Size(0x48, 0x10);
            this.cbPipeLine.TabIndex = 2;
            this.cbPipeLine.Text = "管线文字";
            this.cbPipeLine.UseVisualStyleBackColor = true;
            this.cbPipeLine.CheckedChanged += new EventHandler(this.cbPipeLine_CheckedChanged);
            this.cbRiserPipe.AutoSize = true;
            this.cbRiserPipe.Location = new Point(20, 90);
            this.cbRiserPipe.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbRiserPipe.Name = "cbRiserPipe";
            this.cbRiserPipe.Size = new Size(0x48, 0x10);
            this.cbRiserPipe.TabIndex = 3;
            this.cbRiserPipe.Text = "立管标注";
            this.cbRiserPipe.UseVisualStyleBackColor = true;
            this.cbRiserPipe.CheckedChanged += new EventHandler(this.cbRiserPipe_CheckedChanged);
            this.cbSlope.AutoSize = true;
            this.cbSlope.Location = new Point(20, 0x76);
            this.cbSlope.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbSlope.Name = "cbSlope";
            this.cbSlope.Size = new Size(0x48, 0x10);
            this.cbSlope.TabIndex = 4;
            this.cbSlope.Text = "坡度标注";
            this.cbSlope.UseVisualStyleBackColor = true;
            this.cbSlope.CheckedChanged += new EventHandler(this.cbSlope_CheckedChanged);
            this.cbDuct.AutoSize = true;
            this.cbDuct.Location = new Point(20, 0x92);
            this.cbDuct.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbDuct.Name = "cbDuct";
            this.cbDuct.Size = new Size(0x48, 0x10);
            this.cbDuct.TabIndex = 5;
            this.cbDuct.Text = "风管标注";
            this.cbDuct.UseVisualStyleBackColor = true;
            this.cbDuct.CheckedChanged += new EventHandler(this.cbDuct_CheckedChanged);
            this.cbDuctTerminal.AutoSize = true;
            this.cbDuctTerminal.Location = new Point(20, 0xae);
            this.cbDuctTerminal.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbDuctTerminal.Name = "cbDuctTerminal";
            this.cbDuctTerminal.Size = new Size(0x48, 0x10);
            this.cbDuctTerminal.TabIndex = 6;
            this.cbDuctTerminal.Text = "风口标注";
            this.cbDuctTerminal.UseVisualStyleBackColor = true;
            this.cbDuctTerminal.CheckedChanged += new EventHandler(this.cbDuctTerminal_CheckedChanged);
            this.cbEquipment.AutoSize = true;
            this.cbEquipment.Location = new Point(20, 0xca);
            this.cbEquipment.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbEquipment.Name = "cbEquipment";
            this.cbEquipment.Size = new Size(0x48, 0x10);
            this.cbEquipment.TabIndex = 7;
            this.cbEquipment.Text = "设备标注";
            this.cbEquipment.UseVisualStyleBackColor = true;
            this.cbEquipment.CheckedChanged += new EventHandler(this.cbEquipment_CheckedChanged);
            this.cbRadiation.AutoSize = true;
            this.cbRadiation.Location = new Point(20, 230);
            this.cbRadiation.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbRadiation.Name = "cbRadiation";
            this.cbRadiation.Size = new Size(0x48, 0x10);
            this.cbRadiation.TabIndex = 8;
            this.cbRadiation.Text = "散热片数";
            this.cbRadiation.UseVisualStyleBackColor = true;
            this.cbRadiation.CheckedChanged += new EventHandler(this.cbRadiation_CheckedChanged);
            this.cbFloorPipe.AutoSize = true;
            this.cbFloorPipe.Location = new Point(20, 0x102);
            this.cbFloorPipe.Margin = new System.Windows.Forms.Padding(20, 6, 6, 6);
            this.cbFloorPipe.Name = "cbFloorPipe";
            this.cbFloorPipe.Size = new Size(0x48, 0x10);
            this.cbFloorPipe.TabIndex = 9;
            this.cbFloorPipe.Text = "地热盘管";
            this.cbFloorPipe.UseVisualStyleBackColor = true;
            this.cbFloorPipe.CheckedChanged += new EventHandler(this.cbFloorPipe_CheckedChanged);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0xa4, 0x14b);
            base.Controls.Add(this.hyGroupBoxBlackSide1);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormDeleteMarks";
            this.Text = "删除标注";
            base.FormClosing += new FormClosingEventHandler(this.FormDeleteMarks_FormClosing);
            base.FormClosed += new FormClosedEventHandler(this.FormDeleteMarks_FormClosed);
            base.Load += new EventHandler(this.FormDeleteMarks_Load);
            base.KeyPress += new KeyPressEventHandler(this.FormDeleteMarks_KeyPress);
            this.hyGroupBoxBlackSide1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Sends a key-down and then a key-up (flag 2) for virtual key 0x1B, Escape, so the
        /// receiver sees one complete press.
        /// </summary>
        private void SimulationPressESC()
        {
            int bVk = 0x1b;
            int dwFlags = 0;
            int keyUpFlags = 2;
            keybd_event((byte) bVk, 0, dwFlags, 0);
            keybd_event((byte) bVk, 0, keyUpFlags, 0);
        }

        /// <summary>
        /// Does nothing when hWndRevit is null; otherwise it sends message 7 with zero parameters
        /// and waits for it to be handled, since SendMessage is synchronous.
        /// </summary>
        private void UpdateMessageToCommand()
        {
            if (CommandDeleteMarks.hWndRevit != null)
            {
                int wMsg = 7;
                SendMessage(CommandDeleteMarks.hWndRevit.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
            }
        }

        [DllImport("user32.dll", EntryPoint="SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
    }
}
