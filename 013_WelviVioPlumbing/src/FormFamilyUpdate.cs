using System;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB;

namespace WelviVio.Plumbing;

/// <summary>
/// FamilyUpdate's choice of mode: Yes replaces picked instances one at a time, No replaces every instance of
/// the picked type, closing the window cancels. istrue (the check box) asks for the instances to be deleted
/// and placed again with the new family (BradaDor.FamilyInstanceReplaces) instead of having their type swapped.
/// </summary>
public class FormFamilyUpdate : Form
{
	public bool istrue;

	private Button buttonOneByOne;

	private Button buttonAll;

	private CheckBox checkBoxReplaces;

	public FormFamilyUpdate()
	{
		InitializeComponent();
		Icon = Resource.WelviVioIcon;
	}

	private void checkBoxReplaces_CheckedChanged(object sender, EventArgs e)
	{
		istrue = checkBoxReplaces.Checked;
	}

	private void InitializeComponent()
	{
		buttonOneByOne = new Button();
		buttonAll = new Button();
		checkBoxReplaces = new CheckBox();
		SuspendLayout();
		checkBoxReplaces.AutoSize = true;
		checkBoxReplaces.Location = new Point(14, 14);
		checkBoxReplaces.Name = "checkBoxReplaces";
		checkBoxReplaces.Text = "删除原族实例后重新布置";
		checkBoxReplaces.CheckedChanged += checkBoxReplaces_CheckedChanged;
		buttonOneByOne.DialogResult = DialogResult.Yes;
		buttonOneByOne.Location = new Point(14, 44);
		buttonOneByOne.Name = "buttonOneByOne";
		buttonOneByOne.Size = new Size(90, 23);
		buttonOneByOne.Text = "逐个替换";
		buttonAll.DialogResult = DialogResult.No;
		buttonAll.Location = new Point(112, 44);
		buttonAll.Name = "buttonAll";
		buttonAll.Size = new Size(90, 23);
		buttonAll.Text = "同类型全部替换";
		base.AutoScaleDimensions = new SizeF(6f, 12f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(216, 80);
		base.Controls.Add(checkBoxReplaces);
		base.Controls.Add(buttonOneByOne);
		base.Controls.Add(buttonAll);
		base.FormBorderStyle = FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FormFamilyUpdate";
		base.ShowInTaskbar = false;
		base.StartPosition = FormStartPosition.CenterScreen;
		Text = "族实例更新";
		ResumeLayout(false);
		PerformLayout();
	}
}
