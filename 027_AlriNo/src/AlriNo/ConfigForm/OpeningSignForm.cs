/*
 * Lets the user either create a new countersign plan view or open an existing one in a Revit
 * document, then makes the chosen view active. When the form is first shown, the plan views whose
 * names end in "_会签单" are gathered into two parallel lists: the combo box items and the views
 * field. The confirm handler either duplicates the active plan view under a new name inside a
 * transaction, or picks from those lists. When the form closes, closeByoperate decides whether the
 * result is forced to Cancel, and the window position is written to an XML file.
 */
using SeltaZo.Public;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AlriNo.ConfigForm
{
    public class OpeningSignForm : ConfigDataBaseForm
    {
        /// <summary>
        /// The same XML path is passed to SetFormLocation in the constructor and is rewritten with
        /// the X and Y position when the form closes.
        /// </summary>
        private string strcon = WelviVio.LIB.Product.UserDataLocation + "OpeningSignForm.xml";

        private Autodesk.Revit.UI.UIDocument _UIDoc;

        /// <summary>
        /// Filled in the same order as comboBox1.Items, so a combo index is also an index into this
        /// list.
        /// </summary>
        private List<Autodesk.Revit.DB.ViewPlan> views = new List<Autodesk.Revit.DB.ViewPlan>();

        /// <summary>
        /// Stays true unless a button path finishes on purpose, so closing by Escape or the title
        /// bar ends with a Cancel result.
        /// </summary>
        private bool closeByoperate = true;

        private IContainer components = null;

        private RadioButton radioButton1;

        private RadioButton radioButton2;

        private TextBox textBox1;

        private Button button1;

        private Button button2;

        private ComboBox comboBox1;

        public OpeningSignForm(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            InitializeComponent();
            SetFormLocation(strcon);
            this._UIDoc = uiDoc;
        }

        /// <summary>
        /// button1 carries DialogResult OK from the designer, so every failure branch sets
        /// DialogResult to None to keep the dialog open.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (this.radioButton1.Checked)
            {
                if (this.textBox1.Text == "")
                {
                    WelviVio.Controls.BelbeTec.Show("名字字段为空！");
                    base.DialogResult = DialogResult.None;
                }
                else
                {
                    foreach (Autodesk.Revit.DB.ViewPlan viewPlan in this.views)
                    {
                        // Only views already collected with the suffix are checked, so text "F1"
                        // clashes with a collected view named "F1_会签单".
                        if (viewPlan.Name == this.textBox1.Text + "_会签单" || viewPlan.Name == this.textBox1.Text)
                        {
                            WelviVio.Controls.BelbeTec.Show("名称重复！");
                            base.DialogResult = DialogResult.None;
                            return;
                        }
                    }
                    Autodesk.Revit.DB.ViewPlan viewPlan2 = null;
                    // On success the new view becomes active and closeByoperate is cleared so
                    // FormClosed keeps the OK result.
                    if (this.DuplicateViewPlan(out viewPlan2))
                    {
                        this._UIDoc.ActiveView = viewPlan2;
                        base.DialogResult = DialogResult.OK;
                        this.closeByoperate = false;
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show("创建会签单失败！");
                        base.DialogResult = DialogResult.None;
                    }
                }
            }
            else
            {
                if (this.radioButton2.Checked)
                {
                    if (this.comboBox1.Items.Count == 0)
                    {
                        WelviVio.Controls.BelbeTec.Show("当前文档内没有会签单类型平面图！");
                        base.DialogResult = DialogResult.None;
                    }
                    else
                    {
                        // This index is valid for views because each name was added to the combo
                        // box together with its view.
                        int selectedIndex = this.comboBox1.SelectedIndex;
                        if (selectedIndex < 0)
                        {
                            WelviVio.Controls.BelbeTec.Show("请选择会签单！");
                            base.DialogResult = DialogResult.None;
                            return;
                        }
                        this._UIDoc.ActiveView = this.views[selectedIndex];
                        base.DialogResult = DialogResult.OK;
                        this.closeByoperate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without starting a transaction when the active view is not a plan view or
        /// cannot be duplicated. Otherwise it duplicates and renames the view in a single
        /// transaction.
        /// </summary>
        private bool DuplicateViewPlan(out Autodesk.Revit.DB.ViewPlan viewPlanDup)
        {
            Autodesk.Revit.DB.Document document = this._UIDoc.Document;
            Autodesk.Revit.DB.ViewPlan viewPlan = document.ActiveView as Autodesk.Revit.DB.ViewPlan;
            bool result;
            if (viewPlan == null)
            {
                viewPlanDup = null;
                result = false;
            }
            else
            {
                if (!viewPlan.CanViewBeDuplicated(Autodesk.Revit.DB.ViewDuplicateOption.Duplicate))
                {
                    viewPlanDup = null;
                    result = false;
                }
                else
                {
                    Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(document, "复制视图平面");
                    try
                    {
                        transaction.Start();
                        Autodesk.Revit.DB.ElementId elementId = viewPlan.Duplicate(Autodesk.Revit.DB.ViewDuplicateOption.Duplicate);
                        // A returned id of -1 means no view was created, so the transaction is
                        // rolled back rather than committed empty.
                        if (elementId.IntegerValue == -1)
                        {
                            transaction.RollBack();
                            viewPlanDup = null;
                            result = false;
                        }
                        else
                        {
                            viewPlanDup = (document.GetElement(elementId) as Autodesk.Revit.DB.ViewPlan);
                            // For text "F1", the copy is named "F1_会签单", and the rename happens
                            // before the commit. If Revit rejects the name, the catch rolls back
                            // the duplicate too.
                            viewPlanDup.Name = this.textBox1.Text + "_会签单";
                            transaction.Commit();
                            result = true;
                        }
                    }
                    catch (Exception)
                    {
                        transaction.RollBack();
                        viewPlanDup = null;
                        result = false;
                    }
                }
            }
            return result;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // button2 also carries DialogResult OK from the designer, so it is replaced with Cancel
            // here, and clearing closeByoperate keeps FormClosed from changing it.
            base.DialogResult = DialogResult.Cancel;
            this.closeByoperate = false;
            base.Close();
        }

        private void DispalySignForm_Shown(object sender, EventArgs e)
        {
            // Seeds the name box with the active view's name, so confirming without edits proposes
            // "<active name>_会签单".
            string text = this._UIDoc.ActiveView.Name;
            this.textBox1.Text = text;
            Autodesk.Revit.DB.FilteredElementCollector filteredElementCollector = new Autodesk.Revit.DB.FilteredElementCollector(this._UIDoc.Document);
            using (IEnumerator<Autodesk.Revit.DB.Element> enumerator = filteredElementCollector.OfClass(typeof(Autodesk.Revit.DB.ViewPlan)).WhereElementIsNotElementType().ToElements().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Autodesk.Revit.DB.Element element = enumerator.Current;
                    Autodesk.Revit.DB.ViewPlan viewPlan = element as Autodesk.Revit.DB.ViewPlan;
                    if (viewPlan != null)
                    {
                        text = viewPlan.Name;
                        if (text.EndsWith("_会签单"))
                        {
                            this.comboBox1.Items.Add(text);
                            this.views.Add(viewPlan);
                        }
                    }
                }
            }
            // The open-existing option is enabled only when at least one matching view exists.
            // radioButton1 stays checked from the designer.
            if (this.comboBox1.Items.Count != 0)
            {
                this.comboBox1.SelectedIndex = 0;
                this.comboBox1.Enabled = true;
                this.radioButton2.Enabled = true;
            }
            else
            {
                this.comboBox1.Enabled = false;
                this.radioButton2.Enabled = false;
            }
        }

        private void OpeningSignForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Close paths that do not go through the buttons leave this flag true, so the dialog
            // reports Cancel.
            if (this.closeByoperate)
            {
                base.DialogResult = DialogResult.Cancel;
            }
            try
            {
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                System.Xml.XmlReader xmlReader;
                System.Xml.XmlElement documentElement;
                // An existing file keeps its root element and other content, and only the X and Y
                // attributes are overwritten.
                if (System.IO.File.Exists(this.strcon))
                {
                    System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings
                    {
                        IgnoreComments = true
                    };
                    xmlReader = System.Xml.XmlReader.Create(this.strcon, settings);
                    xmlDocument.Load(xmlReader);
                    documentElement = xmlDocument.DocumentElement;
                    documentElement.SetAttribute("X", base.Location.X.ToString());
                    documentElement.SetAttribute("Y", base.Location.Y.ToString());
                    xmlReader.Close();
                }
                else
                {
                    // A new file gets a GB2312 declaration and a root element named
                    // "DispalySignform" that holds the position.
                    System.Xml.XmlDeclaration newChild = xmlDocument.CreateXmlDeclaration("1.0", "GB2312", null);
                    xmlDocument.AppendChild(newChild);
                    System.Xml.XmlElement xmlElement = xmlDocument.CreateElement("DispalySignform");
                    xmlDocument.AppendChild(xmlElement);
                    xmlElement.SetAttribute("X", base.Location.X.ToString());
                    xmlElement.SetAttribute("Y", base.Location.Y.ToString());
                }
                xmlDocument.Save(this.strcon);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void DispalySignForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // KeyPreview is on, so Escape reaches this handler even when a child control has
                // focus. closeByoperate is still true here, so the result becomes Cancel.
                if (e.KeyChar == '\u001b')
                {
                    base.Close();
                }
            }
            catch
            {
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
        /// Both buttons get DialogResult OK here. The click handlers change it to None or Cancel
        /// where needed.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OpeningSignForm));
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.textBox1 = new TextBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.comboBox1 = new ComboBox();
            base.SuspendLayout();
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.radioButton1.Location = new Point(12, 12);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(95, 16);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "创建新会签单";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton2.AutoSize = true;
            this.radioButton2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.radioButton2.Location = new Point(12, 46);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(95, 16);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "打开已有会签单";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.textBox1.Location = new Point(113, 10);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(147, 21);
            this.textBox1.TabIndex = 2;
            this.button1.DialogResult = DialogResult.OK;
            this.button1.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.button1.Location = new Point(32, 77);
            this.button1.Name = "button1";
            this.button1.Size = new Size(83, 29);
            this.button1.TabIndex = 4;
            this.button1.Text = "确认";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.DialogResult = DialogResult.OK;
            this.button2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.button2.Location = new Point(158, 77);
            this.button2.Name = "button2";
            this.button2.Size = new Size(83, 29);
            this.button2.TabIndex = 5;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(113, 42);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(147, 20);
            this.comboBox1.TabIndex = 6;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            base.ClientSize = new Size(271, 120);
            base.Controls.Add(this.comboBox1);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.textBox1);
            base.Controls.Add(this.radioButton2);
            base.Controls.Add(this.radioButton1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.KeyPreview = true;
            base.Name = "OpeningSignForm";
            this.Text = "会签单管理";
            base.FormClosed += new FormClosedEventHandler(this.OpeningSignForm_FormClosed);
            base.Shown += new EventHandler(this.DispalySignForm_Shown);
            base.KeyPress += new KeyPressEventHandler(this.DispalySignForm_KeyPress);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
