// Stands in for LaMarvin.Windows.Forms.ColorPicker (an outside WinForms control library): a small
// working colour picker with only what the add-in calls (a parameterless constructor and Color),
// written from the callers in 005_WelviVio (CColorPicker, ColorPickerCell).
namespace LaMarvin.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows a colour swatch with the colour's name; a click, Enter, Space or F4 opens the colour
    /// dialog, and the colour chosen there becomes Color.
    /// </summary>
    public class ColorPicker : Control
    {
        private Color color;

        public ColorPicker()
        {
            this.color = Color.Black;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            this.BackColor = SystemColors.Window;
            this.TabStop = true;
        }

        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                this.color = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle swatch = new Rectangle(2, 2, Math.Max(0, Math.Min(25, this.Width - 4)), Math.Max(0, this.Height - 5));
            using (SolidBrush brush = new SolidBrush(this.color))
            {
                e.Graphics.FillRectangle(brush, swatch);
            }
            e.Graphics.DrawRectangle(Pens.Black, swatch);
            RectangleF text = RectangleF.FromLTRB(swatch.Right + 5, swatch.Top + 2, this.Width - 2, swatch.Bottom);
            using (SolidBrush textBrush = new SolidBrush(this.ForeColor))
            {
                e.Graphics.DrawString(this.color.Name, this.Font, textBrush, text);
            }
            if (this.Focused)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, this.ClientRectangle);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            this.Focus();
            this.ChooseColor();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space || e.KeyCode == Keys.F4)
            {
                e.Handled = true;
                this.ChooseColor();
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.Invalidate();
        }

        private void ChooseColor()
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = this.color;
                dialog.FullOpen = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.Color = dialog.Color;
                }
            }
        }
    }
}
