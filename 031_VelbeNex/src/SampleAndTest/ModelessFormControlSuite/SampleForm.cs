/*
 * Small modeless form with two radio buttons that choose line (index 0) or arc (index 1) drawing;
 * each change of choice signals the loop to continue with the new index.
 */
namespace SampleAndTest.ModelessFormControlSuite
{
  using StringTable = VelbeNex.StringTable;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Autodesk.Revit.UI;
  using VelbeNex.FormUtility.ModelessFormControlSuite.ViewLayer;

  public class SampleForm : BaseSwitchForm
  {
    private IContainer components;

    private RadioButton lineRadioButton;

    private RadioButton arcRadioButton;

    public SampleForm(UIDocument inputDoc, IWin32Window input)
      : base(inputDoc, input)
    {
      // Index 0 starts the loop in line mode.
      m_nNowIndex = 0;
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    protected override bool ProcessKeyEventArgs(ref Message m)
    {
      int keyDownMessage = 256;
      int escapeKey = 27;
      // A key-down message (256) for the Escape key (27) closes the form; the message is still
      // passed to the base handler.
      if (m.Msg == keyDownMessage && m.WParam.ToInt32() == escapeKey)
      {
        Close();
      }
      return base.ProcessKeyEventArgs(ref m);
    }

    /// <summary>
    /// Only the arc button is wired, because checking either button of the pair changes the arc
    /// button's Checked state. This keeps the index in step with the factory's mapping of 0 to line
    /// and any other value to arc.
    /// </summary>
    private void ArcRadioButton_CheckedChanged(object sender, System.EventArgs e)
    {
      if (arcRadioButton.Checked)
      {
        m_nNowIndex = 1;
      }
      else
      {
        m_nNowIndex = 0;
      }
      SendContinueMessage();
    }

    private void InitializeComponent()
    {
      lineRadioButton = new System.Windows.Forms.RadioButton();
      arcRadioButton = new System.Windows.Forms.RadioButton();
      SuspendLayout();
      lineRadioButton.AutoSize = true;
      lineRadioButton.Location = new Point(12, 12);
      lineRadioButton.Name = StringTable.StringLookup.ftR4lRkGqW(350);
      lineRadioButton.Size = new System.Drawing.Size(83, 16);
      lineRadioButton.TabIndex = 0;
      lineRadioButton.TabStop = true;
      lineRadioButton.Text = StringTable.StringLookup.ftR4lRkGqW(384);
      lineRadioButton.UseVisualStyleBackColor = true;
      arcRadioButton.AutoSize = true;
      arcRadioButton.Location = new Point(12, 34);
      arcRadioButton.Name = StringTable.StringLookup.ftR4lRkGqW(396);
      arcRadioButton.Size = new System.Drawing.Size(83, 16);
      arcRadioButton.TabIndex = 1;
      arcRadioButton.TabStop = true;
      arcRadioButton.Text = StringTable.StringLookup.ftR4lRkGqW(430);
      arcRadioButton.UseVisualStyleBackColor = true;
      arcRadioButton.CheckedChanged += ArcRadioButton_CheckedChanged;
      KeyPreview = true;
      base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
      base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      base.ClientSize = new System.Drawing.Size(170, 63);
      base.Controls.Add(arcRadioButton);
      base.Controls.Add(lineRadioButton);
      base.MaximizeBox = false;
      base.MinimizeBox = false;
      base.Name = StringTable.StringLookup.ftR4lRkGqW(442);
      base.Text = StringTable.StringLookup.ftR4lRkGqW(442);
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
