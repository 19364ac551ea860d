/*
 * Connects the dialog's controls to its output. The two radio handlers enable either the diameter
 * box or the rectangle boxes. The OK handler parses the text of the chosen shape into
 * SectionParameter and pairs it with a zero-filled BoxParameter. On a parse failure it shows a
 * message and clears DialogResult, which keeps the form open.
 */
using System;
using System.Windows.Forms;
using DBService;

namespace WelviVio.Revit.MEP.Opening
{
    public partial class DlgNewOpening : Form
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public DlgNewOpening(SolsaTo.DlgOpeningDetect dco)
        {
            detectDialog = dco;InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void buttonOk_Click(object e, EventArgs o)
        {
            bool checked_ = radioRound.Checked;
            if (checked_)
            {
                double diameter;
                // double.TryParse uses the current culture, so empty text or text with the wrong
                // decimal separator fails here.
                if (!double.TryParse(textDiameter.Text, out diameter))
                {
                    MessageBox.Show("Enter a valid number.");
                    // Clearing the result cancels the close that buttonOk's DialogResult.OK would
                    // otherwise trigger.
                    DialogResult = DialogResult.None;
                    return;
                }
                SectionParameter = new SectionParameter(diameter);
                // A round opening gets a BoxParameter built from one zero.
                BoxParameter = new BoxParameter(0.0);
            }
            else
            {
                // Width is parsed before height. If either fails to parse, SectionParameter is
                // not assigned and the dialog stays open.
                double width, height;
                // Because || short-circuits, the height text is never parsed once the width fails.
                if (!double.TryParse(textRectWidth.Text, out width) || !double.TryParse(textRectHeight.Text, out height))
                {
                    MessageBox.Show("Enter a valid number.");
                    DialogResult = DialogResult.None;
                    return;
                }
                SectionParameter = new SectionParameter(width, height);
                // A rectangular opening gets a BoxParameter built from four zeros.
                BoxParameter = new BoxParameter(0.0, 0.0, 0.0, 0.0);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void buttonCancel_Click(object e, EventArgs o)
        {
            // The button already sets DialogResult.Cancel, so the caller still sees Cancel after
            // this Close.
            Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void radioRound_CheckedChanged(object e, EventArgs o)
        {
            // CheckedChanged fires on both the radio being cleared and being set. This check makes
            // only the newly checked radio act, so one switch runs one body.
            bool checked_ = radioRound.Checked;
            if (checked_)
            {
                textRectWidth.Enabled = false;
                textRectHeight.Enabled = false;
                textReserved1.Enabled = false;
                textReserved2.Enabled = false;
                textDiameter.Enabled = true;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void radioRectangle_CheckedChanged(object e, EventArgs o)
        {
            bool checked_ = radioRectangle.Checked;
            if (checked_)
            {
                textRectWidth.Enabled = true;
                textRectHeight.Enabled = true;
                // The hidden reserved boxes are enabled together with width and height.
                textReserved1.Enabled = true;
                textReserved2.Enabled = true;
                textDiameter.Enabled = false;
            }
        }

    }
}
