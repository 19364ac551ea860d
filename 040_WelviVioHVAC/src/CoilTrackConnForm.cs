/*
 * Runs a modal dialog over a Revit document that collects connection settings for three pipe
 * groups: supply, return and condensate/sanitary. For each group it gathers a piping system type,
 * a pipe type, a diameter, an elevation offset and a distance offset. On load it reads the last
 * saved values from HVACUserSetting and fills the combo boxes from the document's PipingSystemType
 * and PipeType elements, preselecting entries by saved name. Each numeric box checks its range in
 * a Validating handler. OK builds CoilConn from the texts, saves it back to the settings, and
 * builds ConnSetId from the combo boxes' ElementId values.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Drawing = System.Drawing;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 末端翻口
    /// </summary>
    public class CoilTrackConnForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until OK is clicked; holds the names and numbers typed in, the same object that is
        /// written to the user settings.
        /// </summary>
        public CoilTrackConn CoilConn { get; set; }

        /// <summary>
        /// Set only in btOK_Click, from the SelectedValue of each combo box, so callers can use the
        /// chosen Revit element ids directly.
        /// </summary>
        public HYConnSetId ConnSetId { get; set; }

        /// <summary>
        /// Queried in the Load handler for piping system types and pipe types; the combo boxes are
        /// filled from it.
        /// </summary>
        Document doc;

        /// <summary>
        /// Settings store, read once when the form loads and written once when OK is clicked.
        /// </summary>
        HVACUserSetting s;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="document"></param>
        public CoilTrackConnForm(Document document)
        {
            // Must run first: it creates every control that the Load handler later fills, and it
            // subscribes that Load handler.
            InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);

            doc = document;
            s = new HVACUserSetting();
            Icon = Resource.WelviVioIcon;
        }

        private void CoilTrackConnForm_Load(object sender, EventArgs e)
        {
            // Saved values from the last OK; the names are used to preselect combo entries and the
            // numbers become the text box contents.
            CoilTrackConn t = s.GetCoilTrackConn();

            // The last argument picks the classification filter: 1 for supply, 2 for return, 3 for
            // sanitary or condensate drain.
            SetComboboxPipeSysType(doc, cbSupplySys, t.SupplySysName, 1);
            SetComboboxPipeType(doc, cbSupplyPipe, t.SupplyPipeName);

            SetComboboxPipeSysType(doc, cbReturnSys, t.ReturnSysName, 2);
            SetComboboxPipeType(doc, cbReturnPipe, t.ReturnPipeName);

            SetComboboxPipeSysType(doc, cbSanitarySys, t.SanitarySysName, 3);
            SetComboboxPipeType(doc, cbSanitaryPipe, t.SanitaryPipeName);

            // The numbers are shown with ToString, and btOK_Click parses them back with Convert,
            // so both use the current culture.
            txtSupplyDiameter.Text = t.SupplyDiameter.ToString();
            txtSupplyDistance.Text = t.SupplyDistance.ToString();
            txtSupplyOffset.Text = t.SupplyOffset.ToString();

            txtReturnDiameter.Text = t.ReturnDiameter.ToString();
            txtReturnDistance.Text = t.ReturnDistance.ToString();
            txtReturnOffset.Text = t.ReturnOffset.ToString();

            txtSanitaryDiameter.Text = t.SanitaryDiameter.ToString();
            txtSanitaryDistance.Text = t.SanitaryDistance.ToString();
            txtSanitaryOffset.Text = t.SanitaryOffset.ToString();
        }

        /// <summary>
        /// Fills a combo box with the document's piping system types of one classification and
        /// selects the one named s1. An s2 other than 1, 2 or 3 adds nothing, so the list stays
        /// empty.
        /// </summary>
        private void SetComboboxPipeSysType(Document doc, ComboBox source, string s1, int s2)
        {
            FilteredElementCollector colle = new FilteredElementCollector(doc);

            List<Element> collE = new List<Element>();
            List<Element> posts = colle.OfClass(typeof(PipingSystemType)).ToList();

            List<PipingSystemType> li = new List<PipingSystemType>();

            foreach (Element e in posts)
            {
                PipingSystemType pipeSysType = e as PipingSystemType;

                if (s2 == 1
                    && pipeSysType.SystemClassification == MEPSystemClassification.SupplyHydronic)
                {
                    li.Add(pipeSysType);
                }

                if (s2 == 2
                    && pipeSysType.SystemClassification == MEPSystemClassification.ReturnHydronic)
                {
                    li.Add(pipeSysType);
                }

                // Sanitary and condensate drain types both go into the third group's list.
                if (s2 == 3)
                {
                    if (pipeSysType.SystemClassification == MEPSystemClassification.Sanitary
                        || pipeSysType.SystemClassification == MEPSystemClassification.CondensateDrain)
                    {
                        li.Add(pipeSysType);
                    }
                }
            }

            // Wrapping each type in HYPipeSysType gives the combo box the SysTypeId and
            // SysTypeName properties it binds to below.
            List<HYPipeSysType> li2 = new List<HYPipeSysType>();

            int index1 = 0;
            int index2 = 0;

            foreach (PipingSystemType pipeSysType in li)
            {
                HYPipeSysType pipeSysType2 = new HYPipeSysType();

                pipeSysType2.SysTypeId = pipeSysType.Id;
                pipeSysType2.SysTypeName = pipeSysType.Name;
                li2.Add(pipeSysType2);

                // The last type with a matching name wins; with no match, index2 stays 0. For
                // example, names [A, B, C] and s1 "B" give index2 1.
                if (pipeSysType.Name == s1)
                { index2 = index1; }

                index1++;
            }

            // Binding with ValueMember SysTypeId makes SelectedValue an ElementId, which
            // btOK_Click casts directly.
            source.DataSource = li2;
            source.ValueMember = "SysTypeId";
            source.DisplayMember = "SysTypeName";
            // Setting SelectedIndex to 0 on an empty list would throw ArgumentOutOfRangeException,
            // so an empty classification leaves nothing selected.
            if (li2.Count > 0)
            { source.SelectedIndex = index2; }
        }

        /// <summary>
        /// Same pattern for pipe types, but every PipeType in the document is listed unfiltered.
        /// The first one is selected when no name equals s1.
        /// </summary>
        private void SetComboboxPipeType(Document doc, ComboBox source, string s1)
        {
            FilteredElementCollector colle = new FilteredElementCollector(doc);
            List<Element> collE = new List<Element>();
            List<Element> posts = colle.OfClass(typeof(PipeType)).ToList();

            List<HYPipeType> li = new List<HYPipeType>();

            int index1 = 0;
            int index2 = 0;

            foreach (Element e in posts)
            {
                HYPipeType t = new HYPipeType();

                t.PipeTypeId = e.Id;
                t.PipeTypeName = e.Name;
                li.Add(t);

                if (e.Name == s1)
                { index2 = index1; }

                index1++;
            }

            source.DataSource = li;
            source.ValueMember = "PipeTypeId";
            source.DisplayMember = "PipeTypeName";
            source.SelectedIndex = index2;
        }

        #region 两通管

        /// <summary>
        /// Diameter rule: an integer from 10 to 5000 inclusive. Setting e.Cancel keeps focus in the
        /// box until the value is fixed.
        /// </summary>
        private void FilterTxtDiameter(object sender, CancelEventArgs e)
        {
            HYTextBox t = sender as HYTextBox;
            if (t == null) { return; }

            try
            {
                // Empty or non-integer text such as "12.5" makes Convert.ToInt32 throw, which
                // lands in the catch and shows the error. "8" parses but fails the range check.
                int s1 = Convert.ToInt32(t.Text);

                if (s1 < 10 || s1 > 5000)
                {
                    BelbeTec.Information("两通管管径值范围必须是：10-5000");
                    e.Cancel = true;
                }
            }
            catch (Exception)
            {
                BelbeTec.Error("两通管管径必须输入整数值");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Elevation offset rule: any number from -20 to 20 inclusive. The label gives the unit as
        /// metres, so "1.5" passes and "25" is refused.
        /// </summary>
        private void FilterTxtOffset(object sender, CancelEventArgs e)
        {
            HYTextBox t = sender as HYTextBox;
            if (t == null) { return; }

            try
            {
                double s1 = Convert.ToDouble(t.Text);

                if (s1 < -20 || s1 > 20)
                {
                    BelbeTec.Information("两通管标高偏移值范围必须是：-20～20");
                    e.Cancel = true;
                }
            }
            catch (Exception)
            {
                BelbeTec.Error("两通管标高偏移值必须输入数值");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Distance offset rule: an integer from -5000 to 5000 inclusive, in millimetres per its
        /// label. Shared by the distance boxes of all three groups.
        /// </summary>
        private void FilterTxtOffset2(object sender, CancelEventArgs e)
        {
            HYTextBox t = sender as HYTextBox;
            if (t == null) { return; }

            try
            {
                int s1 = Convert.ToInt32(t.Text);

                if (s1 < -5000 || s1 > 5000)
                {
                    BelbeTec.Information("两通管距离偏移值范围必须是：-5000～5000");
                    e.Cancel = true;
                }
            }
            catch (Exception)
            {
                BelbeTec.Error("两通管距离偏移值必须输入整数值");
                e.Cancel = true;
            }
        }

        #endregion

        #region 按钮事件

        /// <summary>
        /// Parses every box again with the same Convert calls the validators use. Then it stores
        /// the combo texts as names, so the next load can preselect them.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            CoilConn = new CoilTrackConn();

            CoilConn.SupplyDiameter = Convert.ToInt32(txtSupplyDiameter.Text);
            CoilConn.SupplyDistance = Convert.ToInt32(txtSupplyDistance.Text);
            CoilConn.SupplyOffset = Convert.ToDouble(txtSupplyOffset.Text);
            CoilConn.SupplySysName = cbSupplySys.Text;
            CoilConn.SupplyPipeName = cbSupplyPipe.Text;

            CoilConn.ReturnDiameter = Convert.ToInt32(txtReturnDiameter.Text);
            CoilConn.ReturnDistance = Convert.ToInt32(txtReturnDistance.Text);
            CoilConn.ReturnOffset = Convert.ToDouble(txtReturnOffset.Text);
            CoilConn.ReturnSysName = cbReturnSys.Text;
            CoilConn.ReturnPipeName = cbReturnPipe.Text;

            CoilConn.SanitaryDiameter = Convert.ToInt32(txtSanitaryDiameter.Text);
            CoilConn.SanitaryDistance = Convert.ToInt32(txtSanitaryDistance.Text);
            CoilConn.SanitaryOffset = Convert.ToDouble(txtSanitaryOffset.Text);
            CoilConn.SanitarySysName = cbSanitarySys.Text;
            CoilConn.SanitaryPipeName = cbSanitaryPipe.Text;

            // Saved before the ids are read, so the names and numbers persist even though the ids
            // do not.
            s.WriteCoilTrackConn(CoilConn);

            ConnSetId = new HYConnSetId();

            // When a combo box has no items, SelectedValue is null and the cast yields a null
            // ElementId.
            ConnSetId.SupplySysId = (ElementId)cbSupplySys.SelectedValue;
            ConnSetId.SupplyPipeTypeId = (ElementId)cbSupplyPipe.SelectedValue;

            ConnSetId.ReturnSysId = (ElementId)cbReturnSys.SelectedValue;
            ConnSetId.ReturnPipeTypeId = (ElementId)cbReturnPipe.SelectedValue;

            ConnSetId.SanitarySysId = (ElementId)cbSanitarySys.SelectedValue;
            ConnSetId.SanitaryPipeTypeId = (ElementId)cbSanitaryPipe.SelectedValue;

            // Setting DialogResult on a modal form closes it; callers read CoilConn and ConnSetId
            // only after OK.
            DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // btCancel also carries DialogResult.Cancel and is the form's CancelButton, so Escape
            // closes the dialog the same way.
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region 窗体设计

        /// <summary>
        /// The shown code never assigns it, so Dispose skips it and only base disposal runs.
        /// </summary>
        private IContainer components = null;

        private GroupBox gbSupply;
        private Label lblSupplyDistance;
        private Label lblSupplyOffset;
        private Label lblSupplyDiameter;
        private Label lblSupplyPipe;
        private Label lblSupplySys;
        private ComboBox cbSupplySys;
        private HYTextBox txtSupplyDistance;
        private HYTextBox txtSupplyOffset;
        private HYTextBox txtSupplyDiameter;
        private ComboBox cbSupplyPipe;

        private GroupBox gbReturn;
        private HYTextBox txtReturnDistance;
        private HYTextBox txtReturnOffset;
        private HYTextBox txtReturnDiameter;
        private ComboBox cbReturnPipe;
        private ComboBox cbReturnSys;
        private Label lblReturnDistance;
        private Label lblReturnOffset;
        private Label lblReturnDiameter;
        private Label lblReturnPipe;
        private Label lblReturnSys;

        private GroupBox gbSanitary;
        private HYTextBox txtSanitaryDistance;
        private HYTextBox txtSanitaryOffset;
        private HYTextBox txtSanitaryDiameter;
        private ComboBox cbSanitaryPipe;
        private ComboBox cbSanitarySys;
        private Label lblSanitaryDistance;
        private Label lblSanitaryOffset;
        private Label lblSanitaryDiameter;
        private Label lblSanitaryPipe;
        private Label lblSanitarySys;

        private Button btCancel;
        private Button btOK;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds all controls, then lays out the three groups through InitPipeGroup. The groups
        /// sit at y 12, 164 and 316, each 146 high with a 6-pixel gap (12 + 146 + 6 = 164). The
        /// buttons follow at 316 + 146 + 6 = 468. Layout is suspended around the setup so the
        /// controls are positioned in one pass.
        /// </summary>
        private void InitializeComponent()
        {
            gbSupply = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            txtSupplyDistance = new HYTextBox();
            txtSupplyOffset = new HYTextBox();
            txtSupplyDiameter = new HYTextBox();
            cbSupplyPipe = new Assist.HYComboBox();
            cbSupplySys = new Assist.HYComboBox();
            lblSupplyDistance = new Label();
            lblSupplyOffset = new Label();
            lblSupplyDiameter = new Label();
            lblSupplyPipe = new Label();
            lblSupplySys = new Label();

            gbReturn = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            txtReturnDistance = new HYTextBox();
            txtReturnOffset = new HYTextBox();
            txtReturnDiameter = new HYTextBox();
            cbReturnPipe = new Assist.HYComboBox();
            cbReturnSys = new Assist.HYComboBox();
            lblReturnDistance = new Label();
            lblReturnOffset = new Label();
            lblReturnDiameter = new Label();
            lblReturnPipe = new Label();
            lblReturnSys = new Label();

            gbSanitary = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            txtSanitaryDistance = new HYTextBox();
            txtSanitaryOffset = new HYTextBox();
            txtSanitaryDiameter = new HYTextBox();
            cbSanitaryPipe = new Assist.HYComboBox();
            cbSanitarySys = new Assist.HYComboBox();
            lblSanitaryDistance = new Label();
            lblSanitaryOffset = new Label();
            lblSanitaryDiameter = new Label();
            lblSanitaryPipe = new Label();
            lblSanitarySys = new Label();

            btCancel = new Button();
            btOK = new Button();

            gbSupply.SuspendLayout();
            gbReturn.SuspendLayout();
            gbSanitary.SuspendLayout();
            SuspendLayout();

            InitPipeGroup(gbSupply, "Supply", "供水管", new Drawing.Point(12, 12), 0,
                cbSupplySys, cbSupplyPipe, txtSupplyDiameter, txtSupplyOffset, txtSupplyDistance,
                lblSupplySys, lblSupplyPipe, lblSupplyDiameter, lblSupplyOffset, lblSupplyDistance);

            InitPipeGroup(gbReturn, "Return", "回水管", new Drawing.Point(12, 164), 1,
                cbReturnSys, cbReturnPipe, txtReturnDiameter, txtReturnOffset, txtReturnDistance,
                lblReturnSys, lblReturnPipe, lblReturnDiameter, lblReturnOffset, lblReturnDistance);

            InitPipeGroup(gbSanitary, "Sanitary", "冷凝水管", new Drawing.Point(12, 316), 10,
                cbSanitarySys, cbSanitaryPipe, txtSanitaryDiameter, txtSanitaryOffset, txtSanitaryDistance,
                lblSanitarySys, lblSanitaryPipe, lblSanitaryDiameter, lblSanitaryOffset, lblSanitaryDistance);

            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Location = new Drawing.Point(200, 468);
            btCancel.Name = "btCancel";
            btCancel.Size = new Drawing.Size(65, 25);
            btCancel.TabIndex = 11;
            btCancel.Text = "取消";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += new EventHandler(btCancel_Click);

            btOK.Location = new Drawing.Point(119, 468);
            btOK.Name = "btOK";
            btOK.Size = new Drawing.Size(65, 25);
            btOK.TabIndex = 12;
            btOK.Text = "确定";
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += new EventHandler(btOK_Click);

            AcceptButton = btOK;
            AutoScaleDimensions = new Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btCancel;
            ClientSize = new Drawing.Size(278, 499);
            Controls.Add(btOK);
            Controls.Add(btCancel);
            Controls.Add(gbSanitary);
            Controls.Add(gbReturn);
            Controls.Add(gbSupply);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CoilTrackConnForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "末端翻口";
            Load += new EventHandler(CoilTrackConnForm_Load);

            gbSupply.ResumeLayout(false);
            gbSupply.PerformLayout();
            gbReturn.ResumeLayout(false);
            gbReturn.PerformLayout();
            gbSanitary.ResumeLayout(false);
            gbSanitary.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Configures one group box and its ten children. The key builds names such as
        /// "txtSupplyDistance" so each matches its field. The rows sit at y 19, 44, 69, 94 and 119,
        /// 25 pixels apart, with each label 4 pixels lower to line up with its box.
        /// </summary>
        private void InitPipeGroup(GroupBox group, string key, string title, Drawing.Point location, int tabIndex,
            ComboBox sysBox, ComboBox pipeBox, HYTextBox diameterBox, HYTextBox offsetBox, HYTextBox distanceBox,
            Label sysLabel, Label pipeLabel, Label diameterLabel, Label offsetLabel, Label distanceLabel)
        {
            group.Controls.Add(distanceBox);
            group.Controls.Add(offsetBox);
            group.Controls.Add(diameterBox);
            group.Controls.Add(pipeBox);
            group.Controls.Add(sysBox);
            group.Controls.Add(distanceLabel);
            group.Controls.Add(offsetLabel);
            group.Controls.Add(diameterLabel);
            group.Controls.Add(pipeLabel);
            group.Controls.Add(sysLabel);
            group.Location = location;
            group.Name = "gb" + key;
            group.Size = new Drawing.Size(253, 146);
            group.TabIndex = tabIndex;
            group.TabStop = false;
            group.Text = title;

            // Each box gets its own rule: distance takes integer input checked by
            // FilterTxtOffset2, offset takes decimal input checked by FilterTxtOffset, and
            // diameter takes integer input checked by FilterTxtDiameter.
            InitNumberBox(distanceBox, "txt" + key + "Distance", NumberType.Integer, new Drawing.Point(107, 119), 9, FilterTxtOffset2);
            InitNumberBox(offsetBox, "txt" + key + "Offset", NumberType.Decimal, new Drawing.Point(107, 94), 8, FilterTxtOffset);
            InitNumberBox(diameterBox, "txt" + key + "Diameter", NumberType.Integer, new Drawing.Point(107, 69), 7, FilterTxtDiameter);

            InitComboBox(pipeBox, "cb" + key + "Pipe", new Drawing.Point(107, 44), 6);
            InitComboBox(sysBox, "cb" + key + "Sys", new Drawing.Point(107, 19), 5);

            InitLabel(distanceLabel, "lbl" + key + "Distance", "距离偏移(mm)：", new Drawing.Point(6, 123), new Drawing.Size(101, 12), 4);
            InitLabel(offsetLabel, "lbl" + key + "Offset", "标高偏移(m)：", new Drawing.Point(24, 98), new Drawing.Size(83, 12), 3);
            InitLabel(diameterLabel, "lbl" + key + "Diameter", "管径(mm)：", new Drawing.Point(42, 73), new Drawing.Size(65, 12), 2);
            InitLabel(pipeLabel, "lbl" + key + "Pipe", "管道类型：", new Drawing.Point(42, 48), new Drawing.Size(65, 12), 1);
            InitLabel(sysLabel, "lbl" + key + "Sys", "系统类型：", new Drawing.Point(42, 23), new Drawing.Size(65, 12), 0);
        }

        /// <summary>
        /// Gives every numeric box the same size and input settings; only the name, number type,
        /// position, tab order and Validating handler differ.
        /// </summary>
        private void InitNumberBox(HYTextBox box, string name, NumberType numberType, Drawing.Point location, int tabIndex, CancelEventHandler validating)
        {
            box.Efficacious = -1;
            box.ImeMode = ImeMode.Disable;
            box.IsEmpty = true;
            box.IsInputMinus = true;
            box.IsInputPlus = false;
            box.IsInt = numberType;
            box.IsNumber = InputSelection.Number;
            box.IsPositive = SymbolSelect.All;
            box.IsRecord = true;
            box.IsRemoveZero = true;
            box.Location = location;
            box.MostValue = new MostValue(0d, 0d);
            box.Name = name;
            box.Prefix = "";
            box.Size = new Drawing.Size(140, 21);
            box.TabIndex = tabIndex;
            // Adds the handler with +=, so calling this twice on one box would run the check
            // twice.
            box.Validating += validating;
        }

        /// <summary>
        /// Only position, name, size and tab order vary; the items are bound later in the Load
        /// handler.
        /// </summary>
        private void InitComboBox(ComboBox box, string name, Drawing.Point location, int tabIndex)
        {
            box.FormattingEnabled = true;
            box.Location = location;
            box.Name = name;
            box.Size = new Drawing.Size(140, 20);
            box.TabIndex = tabIndex;
        }

        /// <summary>
        /// Labels use AutoSize, so the width shown follows the text.
        /// </summary>
        private void InitLabel(Label label, string name, string text, Drawing.Point location, Drawing.Size size, int tabIndex)
        {
            label.AutoSize = true;
            label.Location = location;
            label.Name = name;
            label.Size = size;
            label.TabIndex = tabIndex;
            label.Text = text;
        }

        #endregion
    }
}
