using System;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB;

namespace WelviVio.Plumbing;

/// <summary>
/// The floating window DrawLineAndWriteLength shows while lines are drawn: the running total length (m) and
/// the area (m²) the drawn outline encloses, and whether the drawn lines are deleted at the end so only the
/// text note stays. Closing it (or Esc) ends the drawing: the command goes on only while it is visible.
/// </summary>
public class FormAllLineLength : Form
{
	public TextBox textBox1;

	public TextBox textBox2;

	public CheckBox checkBox1;

	private Label label1;

	private Label label2;

	public FormAllLineLength()
	{
		InitializeComponent();
		Icon = Resource.WelviVioIcon;
	}

	/// <summary>Shown over Revit's main window; as on Windows, an owner without a window handle shows it unowned (Mono's Show(owner) fails on it).</summary>
	public new void Show(IWin32Window owner)
	{
		if (owner != null && owner.Handle != IntPtr.Zero)
		{
			base.Show(owner);
		}
		else
		{
			base.Show();
		}
	}

	private void FormAllLineLength_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Escape)
		{
			Close();
		}
	}

	private void InitializeComponent()
	{
		label1 = new Label();
		label2 = new Label();
		textBox1 = new TextBox();
		textBox2 = new TextBox();
		checkBox1 = new CheckBox();
		SuspendLayout();
		label1.AutoSize = true;
		label1.Location = new Point(12, 15);
		label1.Name = "label1";
		label1.Text = "总长度(m)：";
		textBox1.Location = new Point(90, 12);
		textBox1.Name = "textBox1";
		textBox1.ReadOnly = true;
		textBox1.Size = new Size(110, 21);
		label2.AutoSize = true;
		label2.Location = new Point(12, 42);
		label2.Name = "label2";
		label2.Text = "总面积(m²)：";
		textBox2.Location = new Point(90, 39);
		textBox2.Name = "textBox2";
		textBox2.ReadOnly = true;
		textBox2.Size = new Size(110, 21);
		checkBox1.AutoSize = true;
		checkBox1.Location = new Point(14, 68);
		checkBox1.Name = "checkBox1";
		checkBox1.Text = "结束后删除所画线";
		base.AutoScaleDimensions = new SizeF(6f, 12f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(214, 94);
		base.Controls.Add(label1);
		base.Controls.Add(textBox1);
		base.Controls.Add(label2);
		base.Controls.Add(textBox2);
		base.Controls.Add(checkBox1);
		base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
		base.KeyPreview = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FormAllLineLength";
		base.ShowInTaskbar = false;
		base.StartPosition = FormStartPosition.Manual;
		base.Location = new Point(100, 100);
		Text = "线长度";
		base.KeyDown += FormAllLineLength_KeyDown;
		ResumeLayout(false);
		PerformLayout();
	}
}
