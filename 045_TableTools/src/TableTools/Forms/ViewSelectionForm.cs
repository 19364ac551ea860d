/*
 * A dialog that lets the user either type a new view name or pick one of the supplied existing
 * names. On load it restores the radio choice and combo index saved in a temp file. When the user
 * closes with OK it checks the typed name and, only if that passes, saves the choice back to the
 * file. The caller reads the result through IsNewName, NewName and SelectViewIndex.
 */
using WelviVio.Controls;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TableTools.Forms
{
	public class ViewSelectionForm : Form
	{
		/// <summary>
		/// This constructor also keeps the active document, which the cancel handler uses for its
		/// 3D-view check.
		/// </summary>
		public ViewSelectionForm(string newName, string prefix, List<string> nameList, Autodesk.Revit.UI.ExternalCommandData cmdData)
		{
			this.InitializeComponent();
			this.thDocument = cmdData.Application.ActiveUIDocument.Document;
			this.index = newName;
			this.rdoNew.Checked = true;
			this.txeBoxIndex.Text = this.index;
			this.mark = prefix;
			this.rdoOld.Checked = false;
			this.viewNameList.AddRange(nameList);
			foreach (string text in this.viewNameList)
			{
				this.cmbViews.Items.Add(text);
			}
			// With no names, every choice control is disabled and only a new name can be entered.
			if (nameList.Count == 0)
			{
				this.rdoNew.Enabled = false;
				this.rdoOld.Enabled = false;
				this.cmbViews.Enabled = false;
				return;
			}
			this.rdoNew.Enabled = true;
			this.rdoOld.Enabled = true;
			this.cmbViews.Enabled = true;
			this.cmbViews.SelectedIndex = 0;
		}

		public ViewSelectionForm(string newName, string prefix, List<string> nameList, bool isChangeIcon = false)
		{
			this.InitializeComponent();
			if (isChangeIcon)
			{
				base.Icon = Resource.DortelinIcon;
			}
			this.index = newName;
			this.rdoNew.Checked = true;
			this.txeBoxIndex.Text = this.index;
			this.mark = prefix;
			this.rdoOld.Checked = false;
			this.viewNameList.AddRange(nameList);
			foreach (string text in this.viewNameList)
			{
				this.cmbViews.Items.Add(text);
			}
			if (nameList.Count == 0)
			{
				this.rdoNew.Enabled = false;
				this.rdoOld.Enabled = false;
				this.cmbViews.Enabled = false;
				return;
			}
			this.rdoNew.Enabled = true;
			this.rdoOld.Enabled = true;
			this.cmbViews.Enabled = true;
			this.cmbViews.SelectedIndex = 0;
		}

		/// <summary>
		/// Validation runs only on an OK close. An empty name, a name that does not contain the
		/// prefix anywhere, or a name exactly equal to an existing one each show a message and set
		/// e.Cancel, which keeps the dialog open. For example, with prefix "D-", "D-01" passes
		/// unless it is already in the list.
		/// </summary>
		private void frmSetIndex_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (base.DialogResult == DialogResult.OK)
			{
				string viewIndex = this.txeBoxIndex.Text;
				if (viewIndex.CompareTo("") == 0)
				{
					MessageBox.Show(global::StringResources.StringResources.DIS4yb8Uth(8314), global::StringResources.StringResources.DIS4yb8Uth(150));
					e.Cancel = true;
				}
				else
				{
					if (viewIndex.IndexOf(this.mark) == -1)
					{
						MessageBox.Show(global::StringResources.StringResources.DIS4yb8Uth(8336) + this.mark + global::StringResources.StringResources.DIS4yb8Uth(8358), global::StringResources.StringResources.DIS4yb8Uth(150));
						e.Cancel = true;
					}
					else
					{
						if (this.viewNameList.FindIndex((string p) => p.CompareTo(viewIndex) == 0) != -1)
						{
							MessageBox.Show(global::StringResources.StringResources.DIS4yb8Uth(8366), global::StringResources.StringResources.DIS4yb8Uth(150));
							e.Cancel = true;
						}
						else
						{
							this.SaveInTemp();
						}
					}
				}
			}
		}

		private void frmSetIndex_Load(object sender, EventArgs e)
		{
			this.LoadInTemp();
		}

		/// <summary>
		/// The temp file holds three lines: the rdoNew flag, the rdoOld flag and the combo index. A
		/// missing or unparsable file falls back to new-name mode.
		/// </summary>
		private void LoadInTemp()
		{
			string path = Path.GetTempPath() + global::StringResources.StringResources.DIS4yb8Uth(8402);
			if (!File.Exists(path))
			{
				this.rdoNew.Checked = true;
				this.rdoOld.Checked = false;
				this.ChangeCheck();
			}
			else
			{
				FileStream stream = new FileStream(path, FileMode.Open);
				StreamReader sr = new StreamReader(stream);
				sr.BaseStream.Seek(0L, SeekOrigin.Begin);
				try
				{
					this.rdoNew.Checked = Convert.ToBoolean(sr.ReadLine());
					this.rdoOld.Checked = Convert.ToBoolean(sr.ReadLine());
					int index = Convert.ToInt32(sr.ReadLine());
					// With 3 names, a stored index of 3 falls back to new-name mode. With an empty
					// list, every stored index is either -1 or at least 0, so the empty-list case
					// always falls back.
					if (index == -1 || index >= this.viewNameList.Count)
					{
						this.rdoNew.Checked = true;
						this.rdoOld.Checked = false;
						sr.Close();
						stream.Close();
						this.ChangeCheck();
						return;
					}
					// ChangeCheck brings the enabled state of the text box and combo in line with
					// the radios just loaded.
					this.ChangeCheck();
					this.cmbViews.SelectedIndex = index;
					sr.Close();
					stream.Close();
					return;
				}
				catch
				{
					this.rdoNew.Checked = true;
					this.rdoOld.Checked = false;
					this.ChangeCheck();
					sr.Close();
					stream.Close();
				}
			}
		}

		/// <summary>
		/// FileMode.Create overwrites the temp file with the same three-line layout that LoadInTemp
		/// reads.
		/// </summary>
		private void SaveInTemp()
		{
			string path = Path.GetTempPath() + global::StringResources.StringResources.DIS4yb8Uth(8402);
			FileStream stream = new FileStream(path, FileMode.Create);
			StreamWriter sw = new StreamWriter(stream);
			sw.WriteLine(this.rdoNew.Checked);
			sw.WriteLine(this.rdoOld.Checked);
			sw.WriteLine(this.cmbViews.SelectedIndex);
			sw.Flush();
			sw.Close();
			stream.Close();
		}

		private void rdoIfCreat_CheckedChanged(object sender, EventArgs e)
		{
			this.ChangeCheck();
		}

		/// <summary>
		/// Exactly one of the text box and the combo is enabled, depending on rdoNew. Only rdoNew
		/// has a CheckedChanged handler, so this also runs when rdoOld is chosen, because that
		/// unchecks rdoNew.
		/// </summary>
		private void ChangeCheck()
		{
			if (this.rdoNew.Checked)
			{
				this.txeBoxIndex.Enabled = true;
				this.cmbViews.Enabled = false;
			}
			else
			{
				this.txeBoxIndex.Enabled = false;
				this.cmbViews.Enabled = true;
			}
		}

		/// <summary>
		/// The values 256 and 260 are WM_KEYDOWN and WM_SYSKEYDOWN. Returning false leaves the key
		/// to normal processing.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			int WM_KEYDOWN = 256;
			int WM_SYSKEYDOWN = 260;
			if ((msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN) && keyData == Keys.Escape)
			{
				this.Close();
			}
			return false;
		}

		/// <summary>
		/// When the active view is a 3D view, a message is shown and the dialog stays open.
		/// Otherwise Abort closes it without the OK validation.
		/// </summary>
		private void TsbextHelp_Click(object sender, EventArgs e)
		{
			if (this.thDocument != null && this.thDocument.ActiveView is Autodesk.Revit.DB.View3D)
			{
				BelbeTec.Show(global::StringResources.StringResources.DIS4yb8Uth(8448));
			}
			else
			{
				base.DialogResult = DialogResult.Abort;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// btnOk carries DialogResult.OK, which starts the FormClosing check. The hidden btnh is
		/// the CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ViewSelectionForm));
			this.rdoNew = new RadioButton();
			this.rdoOld = new RadioButton();
			this.cmbViews = new ComboBox();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.txeBoxIndex = new TextBox();
			this.btnh = new Button();
			base.SuspendLayout();
			this.rdoNew.AutoSize = true;
			this.rdoNew.Checked = true;
			this.rdoNew.Location = new Point(18, 21);
			this.rdoNew.Name = global::StringResources.StringResources.DIS4yb8Uth(8494);
			this.rdoNew.Size = new Size(71, 16);
			this.rdoNew.TabIndex = 0;
			this.rdoNew.TabStop = true;
			this.rdoNew.Text = global::StringResources.StringResources.DIS4yb8Uth(8520);
			this.rdoNew.UseVisualStyleBackColor = true;
			this.rdoNew.CheckedChanged += new EventHandler(this.rdoIfCreat_CheckedChanged);
			this.rdoOld.AutoSize = true;
			this.rdoOld.Location = new Point(18, 63);
			this.rdoOld.Name = global::StringResources.StringResources.DIS4yb8Uth(8532);
			this.rdoOld.Size = new Size(71, 16);
			this.rdoOld.TabIndex = 1;
			this.rdoOld.Text = global::StringResources.StringResources.DIS4yb8Uth(8564);
			this.rdoOld.UseVisualStyleBackColor = true;
			this.cmbViews.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbViews.FormattingEnabled = true;
			this.cmbViews.Location = new Point(95, 62);
			this.cmbViews.Name = global::StringResources.StringResources.DIS4yb8Uth(8576);
			this.cmbViews.Size = new Size(172, 20);
			this.cmbViews.TabIndex = 2;
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(56, 101);
			this.btnOk.Name = global::StringResources.StringResources.DIS4yb8Uth(1046);
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = global::StringResources.StringResources.DIS4yb8Uth(8610);
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnCancel.Location = new Point(153, 101);
			this.btnCancel.Name = global::StringResources.StringResources.DIS4yb8Uth(8626);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = global::StringResources.StringResources.DIS4yb8Uth(8650);
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.TsbextHelp_Click);
			this.txeBoxIndex.ImeMode = ImeMode.On;
			this.txeBoxIndex.Location = new Point(95, 20);
			this.txeBoxIndex.Name = global::StringResources.StringResources.DIS4yb8Uth(8662);
			this.txeBoxIndex.Size = new Size(172, 21);
			this.txeBoxIndex.TabIndex = 5;
			this.btnh.DialogResult = DialogResult.Cancel;
			this.btnh.Location = new Point(227, 103);
			this.btnh.Margin = new Padding(2);
			this.btnh.Name = global::StringResources.StringResources.DIS4yb8Uth(1068);
			this.btnh.Size = new Size(56, 18);
			this.btnh.TabIndex = 6;
			this.btnh.Text = global::StringResources.StringResources.DIS4yb8Uth(362);
			this.btnh.UseVisualStyleBackColor = true;
			this.btnh.Visible = false;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnh;
			base.ClientSize = new Size(284, 132);
			base.Controls.Add(this.btnh);
			base.Controls.Add(this.txeBoxIndex);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnOk);
			base.Controls.Add(this.cmbViews);
			base.Controls.Add(this.rdoOld);
			base.Controls.Add(this.rdoNew);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)resources.GetObject(global::StringResources.StringResources.DIS4yb8Uth(2044));
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = global::StringResources.StringResources.DIS4yb8Uth(8684);
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = global::StringResources.StringResources.DIS4yb8Uth(8722);
			base.FormClosing += new FormClosingEventHandler(this.frmSetIndex_FormClosing);
			base.Load += new EventHandler(this.frmSetIndex_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		public bool IsNewName
		{
			get
			{
				return this.rdoNew.Checked;
			}
		}

		public string NewName
		{
			get
			{
				return this.txeBoxIndex.Text;
			}
		}

		/// <summary>
		/// This is -1 when nothing is selected.
		/// </summary>
		public int SelectViewIndex
		{
			get
			{
				return this.cmbViews.SelectedIndex;
			}
		}

		private string index = "";

		/// <summary>
		/// The substring that a typed name must contain.
		/// </summary>
		private string mark = "";

		private List<string> viewNameList = new List<string>();

		private global::Autodesk.Revit.DB.Document thDocument;

		private IContainer components;

		private RadioButton rdoNew;

		private RadioButton rdoOld;

		private ComboBox cmbViews;

		private Button btnOk;

		private Button btnCancel;

		private TextBox txeBoxIndex;

		private Button btnh;
	}
}
