/*
 * A Revit dialog where the user picks, for rectangular and round ducts, which family to use for
 * each duct fitting kind, and then loads those families into the document. On Load, each combo box
 * is filled with the families that dbreader returns for its fitting kind. The names chosen last
 * time are then restored from userset by setting each combo's Text. Create writes the current
 * texts back to userset, loads every selected family into doc while the progress bar advances, and
 * closes with OK. The lists must be filled before the saved texts are applied, so that a saved
 * name can match a listed item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using ComboBox = System.Windows.Forms.ComboBox;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管管件设置窗口
    /// </summary>
    public class DuctFittingSetForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the chosen family names between sessions: read on Load and written when Create is
        /// clicked.
        /// </summary>
        private WelviVio.DataModel.HVACUserSetting userset = null;
        /// <summary>
        /// Supplies the family list for each fitting kind and loads a chosen family into doc; it is
        /// built from the same document that the families are loaded into.
        /// </summary>
        private WelviVio.DataModel.HVACDataReader dbreader;
        private Document doc;

//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// components is only non-null when the designer has added container-owned components,
			// so the check avoids a null dereference on dispose.
			if(disposing && components != null)
			{
                components.Dispose();
			}
			base.Dispose(disposing);
		}

//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ComboBox m_RectElbowCombo;
        private System.Windows.Forms.ComboBox m_RectTeeCombo;
        private System.Windows.Forms.ComboBox m_RectXCombo;
        private System.Windows.Forms.ComboBox m_RectTakeoff;
        private System.Windows.Forms.Label m_RectElbow;
        private System.Windows.Forms.Label m_RectTee;
        private System.Windows.Forms.Label m_RectX;
        private System.Windows.Forms.Label m_RectTransition;
        private System.Windows.Forms.Label m_RectTakeoffLabel;
        private System.Windows.Forms.Label m_RectTYDFLabel;
        private System.Windows.Forms.ComboBox m_RectTransitionCombo;
        private System.Windows.Forms.ComboBox m_RectTYDF;
        private System.Windows.Forms.TabControl Panle;
        private System.Windows.Forms.TabPage m_RectPage;
        private System.Windows.Forms.TabPage m_RoundPage;
        private System.Windows.Forms.ComboBox m_RoundElbowCombo;
        private System.Windows.Forms.Label m_RoundTYDFLabel;
        private System.Windows.Forms.ComboBox m_RoundTeeCombo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_RoundXCombo;
        private System.Windows.Forms.Label m_RoundX;
        private System.Windows.Forms.ComboBox m_RoundTransitionCombo;
        private System.Windows.Forms.Label m_RoundTee;
        private System.Windows.Forms.ComboBox m_RoundTYDF;
        private System.Windows.Forms.Label m_RoundElbow;
        private System.Windows.Forms.ProgressBar OkBar;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc"></param>
        public DuctFittingSetForm(Document doc)
        {
            // userset needs no document, so it can exist before the controls are created.
            userset = new WelviVio.DataModel.HVACUserSetting();
//This call is required by the Windows Form Designer.
            InitializeComponent();
            new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
            Icon = WelviVio.LIB.Resource.WelviVioIcon;
            this.doc = doc;
            // dbreader needs the document, so it is created here; both the Load handler and the
            // Create handler depend on it.
            dbreader = new WelviVio.DataModel.HVACDataReader(doc);
		}

            #region  按钮处理程序
        /// <summary>
        /// 取消按钮处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Assigning DialogResult on a modal form closes it and returns Cancel to the caller of
            // ShowDialog.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 更新选择列表
        /// </summary>
        private void UpdateSelectComboList()
        {
            // Display settings are applied before the items are added, so each entry shows its
            // Text property from the moment it appears.
            HYComboBoxInit(m_RectElbowCombo);

            // GetFamilyArray is called once per combo, so every time the form opens the lists
            // reflect what dbreader reports for the document at that moment.
            m_RectElbowCombo.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RectElbow));
            HYComboBoxInit(m_RectTeeCombo);
            m_RectTeeCombo.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RectTee));
            HYComboBoxInit(m_RectXCombo);
            m_RectXCombo.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RectX));
            HYComboBoxInit(m_RectTransitionCombo);
            m_RectTransitionCombo.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RectTransition));
            HYComboBoxInit(m_RectTakeoff);
            m_RectTakeoff.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RectTakeoff));
            HYComboBoxInit(m_RectTYDF);
            m_RectTYDF.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RectDuctTerminal));

            // 圆弯管
            HYComboBoxInit(m_RoundElbowCombo);
            // The round page is filled the same way; it has no takeoff combo, so only five lists
            // are built here against six on the rectangular page.
            m_RoundElbowCombo.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RoundElbow));
            HYComboBoxInit(m_RoundTeeCombo);
            m_RoundTeeCombo.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RoundTee));
            HYComboBoxInit(m_RoundXCombo);
            m_RoundXCombo.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RoundX));
            HYComboBoxInit(m_RoundTransitionCombo);
            m_RoundTransitionCombo.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RoundTransition));
            HYComboBoxInit(m_RoundTYDF);
            m_RoundTYDF.Items.AddRange(dbreader.GetFamilyArray(HVACFacName.RectDuctTerminal));

        }

        /// <summary>
        /// With items added directly rather than through DataSource, the combo uses only
        /// DisplayMember to render each item. The items therefore need a public property named
        /// Text; otherwise ToString is shown.
        /// </summary>
        private void HYComboBoxInit(ComboBox cb)
        {
            cb.DisplayMember = "Text";
            cb.ValueMember = "Value";
        }

        /// <summary>
        /// 初始化 从用户设置中读取上次选择的族
        /// </summary>
        private void UpdateSelectComboValue()
        {
            // Any exception ends the restore early: combos set before the failure keep their saved
            // names, and the rest keep their list default, so a missing or bad setting never stops
            // the form from opening.
            try
            {
                // Takeoff is stored only for the rectangular set; the round set carries elbow,
                // tee, cross, transition and TYDF.
                WelviVio.LIB.DuctFittingSet set = userset.GetDuctFittingSetText();
                this.m_RectElbowCombo.Text = set.RectFitting.Elbow;
                this.m_RectTeeCombo.Text = set.RectFitting.Tee;
                this.m_RectXCombo.Text = set.RectFitting.Cross;
                this.m_RectTakeoff.Text = set.RectFitting.TakeOff;
                this.m_RectTransitionCombo.Text = set.RectFitting.Transition;
                this.m_RectTYDF.Text = set.RectFitting.TYDF;

                this.m_RoundElbowCombo.Text = set.RoundFitting.Elbow;
                this.m_RoundTeeCombo.Text = set.RoundFitting.Tee;
                this.m_RoundXCombo.Text = set.RoundFitting.Cross;
                this.m_RoundTransitionCombo.Text = set.RoundFitting.Transition;
                this.m_RoundTYDF.Text = set.RoundFitting.TYDF;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Saves each combo's visible Text rather than its SelectedItem, so a typed name that
        /// matches no list entry is still persisted and will be tried again on the next open.
        /// </summary>
        private void SaveDuctFittingSetForm()
        {
            try
            {
                // A fresh set is built on every save, so every stored field is overwritten,
                // including with empty strings where a combo is blank.
                WelviVio.LIB.DuctFittingSet set = new WelviVio.LIB.DuctFittingSet();
                set.RectFitting.Elbow = this.m_RectElbowCombo.Text;
                set.RectFitting.Tee = this.m_RectTeeCombo.Text;
                set.RectFitting.Cross = this.m_RectXCombo.Text;
                set.RectFitting.TakeOff = this.m_RectTakeoff.Text;
                set.RectFitting.Transition = this.m_RectTransitionCombo.Text;
                set.RectFitting.TYDF = this.m_RectTYDF.Text;
                set.RoundFitting.Elbow = this.m_RoundElbowCombo.Text;
                set.RoundFitting.Tee = this.m_RoundTeeCombo.Text;
                set.RoundFitting.Cross = this.m_RoundXCombo.Text;
                set.RoundFitting.Transition = this.m_RoundTransitionCombo.Text;
                set.RoundFitting.TYDF = this.m_RoundTYDF.Text;

                // Exceptions from writing are swallowed, so a failed save does not stop the
                // families from loading.
                userset.WriteDuctFittingSetText(set);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The choices are saved before any family is loaded, so they persist even if a load
        /// throws. A throw would leave DialogResult unset and the form open.
        /// </summary>
        private void CreateButton_Click(object sender, EventArgs e)
        {
            SaveDuctFittingSetForm();
            LoadFamilyDefaultParameters();
            // Setting DialogResult only after all eleven loads means the caller sees OK only when
            // loading ran to the end.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 加载当前选择的族类型到设计环境
        /// </summary>
        private void LoadFamilyDefaultParameters()
        {
            // The bar is hidden in the Load handler and shown only here, so it appears only during
            // loading.
            this.OkBar.Visible = true;
            // Eleven combos are processed in turn, and the bar moves by 9 after each: 9, 18 … 90.
            // The last step jumps to 100, the bar's default Maximum, rather than 99, so it ends
            // full.
            OkBar.Value = 0;

            //矩形弯管
            LIB.DBFamilyListItem dbitem = m_RectElbowCombo.SelectedItem as LIB.DBFamilyListItem;
            // A null SelectedItem, meaning nothing was picked or the text matched no item, skips
            // the load, but the bar still advances so its steps stay aligned.
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 9;

            //矩形三通
            dbitem = this.m_RectTeeCombo.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 18;

            //矩形四通
            dbitem = this.m_RectXCombo.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 27;

            //矩形变径
            dbitem = this.m_RectTransitionCombo.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 36;

            // The rectangular takeoff follows the same skip-or-load pattern; it has no round
            // counterpart in the sequence below.
            dbitem = this.m_RectTakeoff.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 45;

            //矩形风口
            dbitem = this.m_RectTYDF.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 54;

            //圆弯头
            dbitem = this.m_RoundElbowCombo.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 63;

            //圆三通
            dbitem = this.m_RoundTeeCombo.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 72;

            //圆四通
            dbitem = this.m_RoundXCombo.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 81;

            //圆变径
            dbitem = this.m_RoundTransitionCombo.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            OkBar.Value = 90;

            //圆风口
            dbitem = this.m_RoundTYDF.SelectedItem as LIB.DBFamilyListItem;
            if (dbitem != null) dbreader.FamilyLoad(dbitem.Family as WeldeRex.DbFamily, doc);
            // This is the last of the eleven steps, leaving the bar at 100 just before the Create
            // handler closes the form.
            OkBar.Value = 100;

        }

        /// <summary>
        /// 窗口开启事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DuctFittingSetForm_Load(object sender, EventArgs e)
        {
            // The bar is hidden before the lists are built so it stays out of view until Create
            // starts loading.
            OkBar.Visible = false;
           
            //更新选择列表
            UpdateSelectComboList();
            //初始化 从用户设置中读取上次选择的族
            UpdateSelectComboValue();
        }

	#endregion

    #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor
		/// </summary>
		private void InitializeComponent()
        {
            this.btnCreate = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.m_RectElbowCombo = new Assist.HYComboBox();
            this.m_RectTeeCombo = new Assist.HYComboBox();
            this.m_RectXCombo = new Assist.HYComboBox();
            this.m_RectTakeoff = new Assist.HYComboBox();
            this.m_RectElbow = new System.Windows.Forms.Label();
            this.m_RectTee = new System.Windows.Forms.Label();
            this.m_RectX = new System.Windows.Forms.Label();
            this.m_RectTransition = new System.Windows.Forms.Label();
            this.m_RectTakeoffLabel = new System.Windows.Forms.Label();
            this.m_RectTYDFLabel = new System.Windows.Forms.Label();
            this.m_RectTransitionCombo = new Assist.HYComboBox();
            this.m_RectTYDF = new Assist.HYComboBox();
            this.Panle = new System.Windows.Forms.TabControl();
            this.m_RectPage = new System.Windows.Forms.TabPage();
            this.m_RoundPage = new System.Windows.Forms.TabPage();
            this.m_RoundElbowCombo = new Assist.HYComboBox();
            this.m_RoundTYDFLabel = new System.Windows.Forms.Label();
            this.m_RoundTeeCombo = new Assist.HYComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_RoundXCombo = new Assist.HYComboBox();
            this.m_RoundX = new System.Windows.Forms.Label();
            this.m_RoundTransitionCombo = new Assist.HYComboBox();
            this.m_RoundTee = new System.Windows.Forms.Label();
            this.m_RoundTYDF = new Assist.HYComboBox();
            this.m_RoundElbow = new System.Windows.Forms.Label();
            this.OkBar = new System.Windows.Forms.ProgressBar();
            this.Panle.SuspendLayout();
            this.m_RectPage.SuspendLayout();
            this.m_RoundPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(88, 226);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(80, 23);
            this.btnCreate.TabIndex = 0;
            this.btnCreate.Text = "创建";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.CreateButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(174, 226);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "取消";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // m_RectElbowCombo
            // 
            this.m_RectElbowCombo.FormattingEnabled = true;
            this.m_RectElbowCombo.Location = new System.Drawing.Point(73, 9);
            this.m_RectElbowCombo.Name = "m_RectElbowCombo";
            this.m_RectElbowCombo.Size = new System.Drawing.Size(155, 20);
            this.m_RectElbowCombo.TabIndex = 1;
            // 
            // m_RectTeeCombo
            // 
            this.m_RectTeeCombo.FormattingEnabled = true;
            this.m_RectTeeCombo.Location = new System.Drawing.Point(73, 38);
            this.m_RectTeeCombo.Name = "m_RectTeeCombo";
            this.m_RectTeeCombo.Size = new System.Drawing.Size(155, 20);
            this.m_RectTeeCombo.TabIndex = 1;
            // 
            // m_RectXCombo
            // 
            this.m_RectXCombo.FormattingEnabled = true;
            this.m_RectXCombo.Location = new System.Drawing.Point(73, 66);
            this.m_RectXCombo.Name = "m_RectXCombo";
            this.m_RectXCombo.Size = new System.Drawing.Size(155, 20);
            this.m_RectXCombo.TabIndex = 1;
            // 
            // m_RectTakeoff
            // 
            this.m_RectTakeoff.FormattingEnabled = true;
            this.m_RectTakeoff.Location = new System.Drawing.Point(73, 95);
            this.m_RectTakeoff.Name = "m_RectTakeoff";
            this.m_RectTakeoff.Size = new System.Drawing.Size(155, 20);
            this.m_RectTakeoff.TabIndex = 1;
            // 
            // m_RectElbow
            // 
            this.m_RectElbow.AutoSize = true;
            this.m_RectElbow.Location = new System.Drawing.Point(30, 12);
            this.m_RectElbow.Name = "m_RectElbow";
            this.m_RectElbow.Size = new System.Drawing.Size(41, 12);
            this.m_RectElbow.TabIndex = 2;
            this.m_RectElbow.Text = "弯管：";
            // 
            // m_RectTee
            // 
            this.m_RectTee.AutoSize = true;
            this.m_RectTee.Location = new System.Drawing.Point(30, 41);
            this.m_RectTee.Name = "m_RectTee";
            this.m_RectTee.Size = new System.Drawing.Size(41, 12);
            this.m_RectTee.TabIndex = 2;
            this.m_RectTee.Text = "三通：";
            // 
            // m_RectX
            // 
            this.m_RectX.AutoSize = true;
            this.m_RectX.Location = new System.Drawing.Point(30, 69);
            this.m_RectX.Name = "m_RectX";
            this.m_RectX.Size = new System.Drawing.Size(41, 12);
            this.m_RectX.TabIndex = 2;
            this.m_RectX.Text = "四通：";
            // 
            // m_RectTransition
            // 
            this.m_RectTransition.AutoSize = true;
            this.m_RectTransition.Location = new System.Drawing.Point(18, 99);
            this.m_RectTransition.Name = "m_RectTransition";
            this.m_RectTransition.Size = new System.Drawing.Size(53, 12);
            this.m_RectTransition.TabIndex = 2;
            this.m_RectTransition.Text = "变径管：";
            // 
            // m_RectTakeoffLabel
            // 
            this.m_RectTakeoffLabel.AutoSize = true;
            this.m_RectTakeoffLabel.Location = new System.Drawing.Point(30, 126);
            this.m_RectTakeoffLabel.Name = "m_RectTakeoffLabel";
            this.m_RectTakeoffLabel.Size = new System.Drawing.Size(41, 12);
            this.m_RectTakeoffLabel.TabIndex = 2;
            this.m_RectTakeoffLabel.Text = "接管：";
            // 
            // m_RectTYDFLabel
            // 
            this.m_RectTYDFLabel.AutoSize = true;
            this.m_RectTYDFLabel.Location = new System.Drawing.Point(6, 156);
            this.m_RectTYDFLabel.Name = "m_RectTYDFLabel";
            this.m_RectTYDFLabel.Size = new System.Drawing.Size(65, 12);
            this.m_RectTYDFLabel.TabIndex = 2;
            this.m_RectTYDFLabel.Text = "条缝管理口：";
            // 
            // m_RectTransitionCombo
            // 
            this.m_RectTransitionCombo.FormattingEnabled = true;
            this.m_RectTransitionCombo.Location = new System.Drawing.Point(73, 123);
            this.m_RectTransitionCombo.Name = "m_RectTransitionCombo";
            this.m_RectTransitionCombo.Size = new System.Drawing.Size(155, 20);
            this.m_RectTransitionCombo.TabIndex = 1;
            // 
            // m_RectTYDF
            // 
            this.m_RectTYDF.FormattingEnabled = true;
            this.m_RectTYDF.Location = new System.Drawing.Point(73, 153);
            this.m_RectTYDF.Name = "m_RectTYDF";
            this.m_RectTYDF.Size = new System.Drawing.Size(155, 20);
            this.m_RectTYDF.TabIndex = 1;
            // 
            // Panle
            // 
            this.Panle.Controls.Add(this.m_RectPage);
            this.Panle.Controls.Add(this.m_RoundPage);
            this.Panle.Location = new System.Drawing.Point(7, 8);
            this.Panle.Name = "Panle";
            this.Panle.SelectedIndex = 0;
            this.Panle.Size = new System.Drawing.Size(246, 208);
            this.Panle.TabIndex = 3;
            // 
            // m_RectPage
            // 
            this.m_RectPage.Controls.Add(this.m_RectElbowCombo);
            this.m_RectPage.Controls.Add(this.m_RectTYDFLabel);
            this.m_RectPage.Controls.Add(this.m_RectTeeCombo);
            this.m_RectPage.Controls.Add(this.m_RectTakeoffLabel);
            this.m_RectPage.Controls.Add(this.m_RectXCombo);
            this.m_RectPage.Controls.Add(this.m_RectTransition);
            this.m_RectPage.Controls.Add(this.m_RectTakeoff);
            this.m_RectPage.Controls.Add(this.m_RectX);
            this.m_RectPage.Controls.Add(this.m_RectTransitionCombo);
            this.m_RectPage.Controls.Add(this.m_RectTee);
            this.m_RectPage.Controls.Add(this.m_RectTYDF);
            this.m_RectPage.Controls.Add(this.m_RectElbow);
            this.m_RectPage.Location = new System.Drawing.Point(4, 22);
            this.m_RectPage.Name = "m_RectPage";
            this.m_RectPage.Padding = new System.Windows.Forms.Padding(3);
            this.m_RectPage.Size = new System.Drawing.Size(238, 182);
            this.m_RectPage.TabIndex = 0;
            this.m_RectPage.Text = "矩形";
            this.m_RectPage.UseVisualStyleBackColor = true;
            // 
            // m_RoundPage
            // 
            this.m_RoundPage.Controls.Add(this.m_RoundElbowCombo);
            this.m_RoundPage.Controls.Add(this.m_RoundTYDFLabel);
            this.m_RoundPage.Controls.Add(this.m_RoundTeeCombo);
            this.m_RoundPage.Controls.Add(this.label1);
            this.m_RoundPage.Controls.Add(this.m_RoundXCombo);
            this.m_RoundPage.Controls.Add(this.m_RoundX);
            this.m_RoundPage.Controls.Add(this.m_RoundTransitionCombo);
            this.m_RoundPage.Controls.Add(this.m_RoundTee);
            this.m_RoundPage.Controls.Add(this.m_RoundTYDF);
            this.m_RoundPage.Controls.Add(this.m_RoundElbow);
            this.m_RoundPage.Location = new System.Drawing.Point(4, 22);
            this.m_RoundPage.Name = "m_RoundPage";
            this.m_RoundPage.Padding = new System.Windows.Forms.Padding(3);
            this.m_RoundPage.Size = new System.Drawing.Size(238, 182);
            this.m_RoundPage.TabIndex = 1;
            this.m_RoundPage.Text = "圆形";
            this.m_RoundPage.UseVisualStyleBackColor = true;
            // 
            // m_RoundElbowCombo
            // 
            this.m_RoundElbowCombo.FormattingEnabled = true;
            this.m_RoundElbowCombo.Location = new System.Drawing.Point(73, 9);
            this.m_RoundElbowCombo.Name = "m_RoundElbowCombo";
            this.m_RoundElbowCombo.Size = new System.Drawing.Size(155, 20);
            this.m_RoundElbowCombo.TabIndex = 3;
            // 
            // m_RoundTYDFLabel
            // 
            this.m_RoundTYDFLabel.AutoSize = true;
            this.m_RoundTYDFLabel.Location = new System.Drawing.Point(6, 156);
            this.m_RoundTYDFLabel.Name = "m_RoundTYDFLabel";
            this.m_RoundTYDFLabel.Size = new System.Drawing.Size(65, 12);
            this.m_RoundTYDFLabel.TabIndex = 9;
            this.m_RoundTYDFLabel.Text = "条缝管理口：";
            // 
            // m_RoundTeeCombo
            // 
            this.m_RoundTeeCombo.FormattingEnabled = true;
            this.m_RoundTeeCombo.Location = new System.Drawing.Point(73, 42);
            this.m_RoundTeeCombo.Name = "m_RoundTeeCombo";
            this.m_RoundTeeCombo.Size = new System.Drawing.Size(155, 20);
            this.m_RoundTeeCombo.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "接管：";
            // 
            // m_RoundXCombo
            // 
            this.m_RoundXCombo.FormattingEnabled = true;
            this.m_RoundXCombo.Location = new System.Drawing.Point(73, 78);
            this.m_RoundXCombo.Name = "m_RoundXCombo";
            this.m_RoundXCombo.Size = new System.Drawing.Size(155, 20);
            this.m_RoundXCombo.TabIndex = 5;
            // 
            // m_RoundX
            // 
            this.m_RoundX.AutoSize = true;
            this.m_RoundX.Location = new System.Drawing.Point(30, 81);
            this.m_RoundX.Name = "m_RoundX";
            this.m_RoundX.Size = new System.Drawing.Size(41, 12);
            this.m_RoundX.TabIndex = 12;
            this.m_RoundX.Text = "四通：";
            // 
            // m_RoundTransitionCombo
            // 
            this.m_RoundTransitionCombo.FormattingEnabled = true;
            this.m_RoundTransitionCombo.Location = new System.Drawing.Point(73, 117);
            this.m_RoundTransitionCombo.Name = "m_RoundTransitionCombo";
            this.m_RoundTransitionCombo.Size = new System.Drawing.Size(155, 20);
            this.m_RoundTransitionCombo.TabIndex = 7;
            // 
            // m_RoundTee
            // 
            this.m_RoundTee.AutoSize = true;
            this.m_RoundTee.Location = new System.Drawing.Point(30, 45);
            this.m_RoundTee.Name = "m_RoundTee";
            this.m_RoundTee.Size = new System.Drawing.Size(41, 12);
            this.m_RoundTee.TabIndex = 13;
            this.m_RoundTee.Text = "三通：";
            // 
            // m_RoundTYDF
            // 
            this.m_RoundTYDF.FormattingEnabled = true;
            this.m_RoundTYDF.Location = new System.Drawing.Point(73, 153);
            this.m_RoundTYDF.Name = "m_RoundTYDF";
            this.m_RoundTYDF.Size = new System.Drawing.Size(155, 20);
            this.m_RoundTYDF.TabIndex = 8;
            // 
            // m_RoundElbow
            // 
            this.m_RoundElbow.AutoSize = true;
            this.m_RoundElbow.Location = new System.Drawing.Point(30, 12);
            this.m_RoundElbow.Name = "m_RoundElbow";
            this.m_RoundElbow.Size = new System.Drawing.Size(41, 12);
            this.m_RoundElbow.TabIndex = 14;
            this.m_RoundElbow.Text = "弯管：";
            // 
            // OkBar
            // 
            this.OkBar.Location = new System.Drawing.Point(7, 226);
            this.OkBar.Name = "OkBar";
            this.OkBar.Size = new System.Drawing.Size(75, 23);
            this.OkBar.TabIndex = 4;
            // 
            // DuctFittingSetForm
            // 
            this.AcceptButton = this.btnCreate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(259, 267);
            this.Controls.Add(this.OkBar);
            this.Controls.Add(this.Panle);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.btnCreate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DuctFittingSetForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新建管件类型";
            this.Load += new System.EventHandler(this.DuctFittingSetForm_Load);
            this.Panle.ResumeLayout(false);
            this.m_RectPage.ResumeLayout(false);
            this.m_RectPage.PerformLayout();
            this.m_RoundPage.ResumeLayout(false);
            this.m_RoundPage.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
