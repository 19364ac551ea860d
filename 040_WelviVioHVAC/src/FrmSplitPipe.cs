/*
 * Collects options for an MEP run in a Revit document: a section scope, a choice between a fitting
 * family taken from the selected element's type and a fixed list of family names, and numbering
 * flags. Callers read the results from SectionType, IsPickup, FsName and the public controls. Both
 * constructors first restore the last choices from HVACUserSetting, then set which options are
 * enabled for the active view. Next they fill the lists by the kind of run; the element
 * constructor also fills them from the element's type. Confirming or picking writes the choices
 * back, keyed by the controls' Text values.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
namespace WelviVio.HVAC
{
    public class FrmSplitPipe : System.Windows.Forms.Form
    {
        /// <summary>
        /// Backing field for FsName, filled by InitPipe with the name of the elbow symbol found in
        /// the pipe or duct type's routing preferences.
        /// </summary>
        private string fsName;
        public string FsName
        {
            get
            {
                return fsName;
            }
            set
            {
                fsName = value;
            }
        }

        /// <summary>
        /// Stays None in this class, so the document-only constructor shows an empty common-type
        /// list and leaves the size boxes unchanged.
        /// </summary>
        private FamilyType familyType;


        private Document doc;


        /// <summary>
        /// True when the dialog closed through btSearch, so the caller can tell a request to pick
        /// an element apart from a confirmed OK.
        /// </summary>
        public bool IsPickup;


        /// <summary>
        /// Stays none until btOk maps the checked section radio onto it.
        /// </summary>
        public SectionType SectionType;


        private HVACUserSetting userSetting;


        /// <summary>
        /// Gate for cbNumber_CheckedChanged; once InitElementSplitType clears it for conduits and
        /// cable trays, toggling the checkbox no longer re-enables the numbering group.
        /// </summary>
        private bool isChange;

        private System.ComponentModel.IContainer components;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupSymbol;
        public HYTextBox txtSymbolName;
        private System.Windows.Forms.Button btSearch;
        private System.Windows.Forms.Label labelSymbol;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupSection;
        private System.Windows.Forms.RadioButton radBProject;
        private System.Windows.Forms.RadioButton radBLevel;
        private System.Windows.Forms.RadioButton radBPipe;
        private System.Windows.Forms.Label labelSize;
        private System.Windows.Forms.Label labelLength;
        public HYTextBox hyTextBox2;
        public HYTextBox hyTextBox3;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupType;
        private System.Windows.Forms.RadioButton radioButton5;
        public System.Windows.Forms.RadioButton radiob4;
        public System.Windows.Forms.CheckBox cbNumber;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCloose;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupPipeNumberBy;
        public System.Windows.Forms.RadioButton rbNumberByPipe;
        public System.Windows.Forms.RadioButton rbNumberBySys;
        public Assist.HYComboBox cmbCommonType;
        public Assist.HYComboBox cmbProjectType;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupSize;
        private System.Windows.Forms.RadioButton rdbPointCurrent;

        public FrmSplitPipe(Document Doc)
        {
            familyType = FamilyType.None;
            this.SectionType = SectionType.none;
            userSetting = new HVACUserSetting();
            isChange = true;
            this.InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            doc = Doc;
            Icon = Resource.WelviVioIcon;
            this.LoadUserSetting();
            this.InitPipeRadioEnable();
            this.InitCombox(familyType);
        }

        /// <summary>
        /// Same setup as the document-only constructor, but the element's type drives the common
        /// list, the project list, the symbol name and the numbering state. InitElementSplitType
        /// runs last so its isChange value is the one that stays.
        /// </summary>
        public FrmSplitPipe(Document Doc, Element ele)
        {
            familyType = FamilyType.None;
            this.SectionType = SectionType.none;
            userSetting = new HVACUserSetting();
            isChange = true;
            this.InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            doc = Doc;
            Icon = Resource.WelviVioIcon;
            this.LoadUserSetting();
            this.InitPipeRadioEnable();
            this.InitCombox(this.GetElementFamilyType(doc, ele));
            this.InitElementType(ele);
            this.InitElementSplitType(ele);
        }

        private void RadioButton1_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateTypeEnable();
        }

        private void RadioButton2_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateTypeEnable();
        }

        /// <summary>
        /// Saves first because Close follows immediately and nothing else persists the choices on
        /// this path.
        /// </summary>
        private void btSearch_Click(object sender, System.EventArgs e)
        {
            this.SaveSetting();
            IsPickup = true;
            this.Close();
        }

        private void btOk_Click(object sender, System.EventArgs e)
        {
            // LoadUserSetting runs before InitPipeRadioEnable, so a saved "by pipe" choice can
            // still be checked after the 3D-view check has disabled the radio; this blocks that
            // case.
            if (!radBPipe.Enabled && radBPipe.Checked)
            {
                BelbeTec.Information("此绘图环境不可按管径生成系统");
                return;
            }
            // The project list holds only what InitPipe or InitCableTray added, so this rejects
            // the case where that list shows its fixed placeholder item.
            if (radiob4.Checked && cmbProjectType.SelectedItem != null && cmbProjectType.SelectedItem.ToString().Trim() == "无匹配项")
            {
                BelbeTec.Information("当前选择的管道类型没有S注释族,无法设置拆分");
                return;
            }
            // The section radios share one group, so at most one branch applies; if none is
            // checked, SectionType keeps its previous value.
            if (radBPipe.Checked)
            {
                SectionType = SectionType.Area;
            }
            else
            {
                if (radBLevel.Checked)
                {
                    SectionType = SectionType.Level;
                }
                else
                {
                    if (radBProject.Checked)
                    {
                        SectionType = SectionType.Project;
                    }
                    else
                    {
                        if (rdbPointCurrent.Checked) SectionType = SectionType.Current;
                    }
                }
            }

            IsPickup = false;
            // On a form shown modally, setting DialogResult closes it, so no Close call is needed
            // here.
            DialogResult = DialogResult.OK;
            this.SaveSetting();
        }

        private void btCloose_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void cbNumber_CheckedChanged(object sender, System.EventArgs e)
        {
            // The value is read before the isChange gate, but it is only used when the gate is
            // open.
            bool bo = cbNumber.Checked;
            if (isChange == false)
            {
                return;
            }

            groupPipeNumberBy.Enabled = bo;
        }

        /// <summary>
        /// Wired to both type radios, so whichever one becomes checked fires it. Only the combo
        /// that matches the checked radio stays editable.
        /// </summary>
        private void UpdateTypeEnable()
        {
            if (radiob4.Checked)
            {
                cmbProjectType.Enabled = true;
                cmbCommonType.Enabled = false;
            }
            else
            {
                cmbProjectType.Enabled = false;
                cmbCommonType.Enabled = true;
            }
        }

        /// <summary>
        /// Keyed only on the view type: a 3D view disables the "by pipe" scope, and every other
        /// view type enables it.
        /// </summary>
        private void InitPipeRadioEnable()
        {
            // 当平面视图 和三维视图,开放按管径生成.
            if (doc.ActiveView.ViewType == ViewType.ThreeD)
            {
                radBPipe.Enabled = false;
            }
            else
            {
                radBPipe.Enabled = true;
            }
        }

        /// <summary>
        /// Classifies the element by the class of its type element, not by the element itself. A
        /// type that matches none of the four classes gives None.
        /// </summary>
        private FamilyType GetElementFamilyType(Document o, Element element)
        {
            Element ele = o.GetElement(element.GetTypeId());
            if (ele is PipeType)
            {
                return FamilyType.Pipe;
            }
            else if (ele is DuctType)
            {
                return FamilyType.Duct;
            }
            else if (ele is ConduitType)
            {
                return FamilyType.Conduit;
            }
            else if (ele is CableTrayType)
            {
                return FamilyType.CableTray;
            }
            else
            {
                return FamilyType.None;
            }
        }

        /// <summary>
        /// For None no case matches, so the common list is bound empty and the two size boxes keep
        /// their designer text. The boxes get the size and length captions, not the labels.
        /// </summary>
        private void InitCombox(FamilyType t)
        {
            List<string> list = new List<string>();
            switch (t)
            {
                case FamilyType.Pipe:
                    {
                        list.Add("管道套管附件");
                        list.Add("管道套管附件_矩形");
                        list.Add("管道对开法兰");
                        list.Add("管道管箍");
                        list.Add("管道节流管箍");
                        list.Add("管道支吊架系统");
                        list.Add("管道固定支架");
                        list.Add("管道橡胶法兰(注释)");
                        hyTextBox2.Text = "管道直径";
                        hyTextBox3.Text = "管长";
                        break;
                    }

                case FamilyType.Duct:
                    {
                        list.Add("90度水平弯头_覆盖层");
                        list.Add("90度立体弯头_覆盖层");
                        list.Add("分支风管文字");
                        list.Add("内衬风道穿墙附件");
                        hyTextBox2.Text = "风道边长";
                        hyTextBox3.Text = "管长";
                        break;
                    }

                case FamilyType.Conduit:
                    {
                        list.Add("套管附件");
                        list.Add("隔热层家族");
                        hyTextBox2.Text = "配管直径";
                        hyTextBox3.Text = "管长";
                        break;
                    }

                case FamilyType.CableTray:
                    {
                        list.Add("线管附件-D(注释)");
                        list.Add("线管吊架");
                        list.Add("线管附件-L(注释)");
                        hyTextBox2.Text = "电缆桥架宽度";
                        hyTextBox3.Text = "管长";
                        break;
                    }
            }


            cmbCommonType.DataSource = list;
        }

        /// <summary>
        /// For a conduit or cable tray, the numbering group is disabled and forced to "by pipe".
        /// isChange is cleared last, so the forced check cannot re-enable the group through
        /// cbNumber_CheckedChanged.
        /// </summary>
        private void InitElementSplitType(Element ele)
        {
            if (doc.GetElement(ele.GetTypeId()) != null)
            {
                txtSymbolName.Text = doc.GetElement(ele.GetTypeId()).Name;
                isChange = true;
                if (ele is Conduit || ele is CableTray)
                {
                    groupPipeNumberBy.Enabled = false;
                    rbNumberByPipe.Checked = true;
                    isChange = false;
                }
            }
        }

        private void InitElementType(Element ele)
        {
            if (doc.GetElement(ele.GetTypeId()) != null)
            {
                txtSymbolName.Text = doc.GetElement(ele.GetTypeId()).Name;
                if (ele is Pipe || ele is Duct)
                {
                    this.InitPipe(ele);
                }
                else
                {
                    if (ele is Conduit || ele is CableTray)
                    {
                        this.InitCableTray(ele);
                    }
                }
            }
        }

        /// <summary>
        /// Uses only the first elbow rule of the type's routing preferences. For example, a pipe
        /// type whose first elbow rule points at symbol id 1234 adds that symbol's family name as
        /// the only project item and stores the symbol name in FsName.
        /// </summary>
        private void InitPipe(Element ele)
        {
            ElementType pType = (ElementType)doc.GetElement(ele.GetTypeId());
            // 计算管道或者风管上的默认自动管件
            ElementId eleId = null;
            if (pType is MEPCurveType)
            {
                if ((pType as MEPCurveType).RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Elbows) > 0)
                {
                    eleId = (pType as MEPCurveType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId;
                }
            }

            // A null id, or an id whose IntegerValue is not positive, means no elbow part, so the
            // project list stays empty.
            if (eleId != null && eleId.IntegerValue > 0)
            {
                FamilySymbol fms = doc.GetElement(eleId) as FamilySymbol;
                cmbProjectType.Items.Add(fms.FamilyName);
                FsName = fms.Name;
                cmbProjectType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Reads the type's parameters that carry the given name and shows the first one's value
        /// string as the only project item.
        /// </summary>
        private void InitCableTray(Element ele)
        {
            List<Parameter> para = doc.GetElement(ele.GetTypeId()).GetParameters("族名称").ToList();
            if (para != null && para.Count > 0)
            {
                Parameter p = para.FirstOrDefault();
                cmbProjectType.Items.Add(p.AsValueString());
                cmbProjectType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Each stored value is compared with the Text that SaveSetting wrote, so renaming
        /// radBPipe, radBLevel, rdbPointCurrent or radiob4 in InitializeComponent breaks the round
        /// trip. Any other stored value, including none, falls back to radBProject.
        /// </summary>
        private void LoadUserSetting()
        {
            if (userSetting.ReadValue(HYConstText.DATAHEIDUTF, "RadioButtonSection") == "RadBPipe")
            {
                radBPipe.Checked = true;
            }
            else
            {
                if (userSetting.ReadValue(HYConstText.DATAHEIDUTF, "RadioButtonSection") == "RadBLevel")
                {
                    radBLevel.Checked = true;
                }
                else
                {
                    if (userSetting.ReadValue(HYConstText.DATAHEIDUTF, "RadioButtonSection") == "RbPointCurrent")
                    {
                        rdbPointCurrent.Checked = true;
                    }
                    else
                    {
                        radBProject.Checked = true;
                    }
                }
            }

            // Checking either type radio here fires its CheckedChanged handler, which sets the two
            // combos' enabled states during construction.
            if (userSetting.ReadValue(HYConstText.DATAHEIDUTF, "PropertyKey") == "SectionName")
            {
                radiob4.Checked = true;
            }
            else
            {
                radioButton5.Checked = true;
            }

            // An empty stored value counts as unchecked; otherwise the text written by
            // bool.ToString is parsed back. The group's enabled state is set here directly because
            // the handler only fires on a change.
            cbNumber.Checked = userSetting.ReadValue(HYConstText.DATAHEIDUTF, "PipeAutomaticNumber") != "" && Convert.ToBoolean(userSetting.ReadValue(HYConstText.DATAHEIDUTF, "PipeAutomaticNumber"));
            groupPipeNumberBy.Enabled = cbNumber.Checked;
            // The key comes from HYConstText.STR01614, and the stored value is compared with
            // rbNumberBySys.Text; any other value selects "by pipe".
            if (userSetting.ReadValue(HYConstText.DATAHEIDUTF, HYConstText.STR01614) == rbNumberBySys.Text)
            {
                rbNumberBySys.Checked = true;
            }
            else
            {
                rbNumberByPipe.Checked = true;
            }
        }

        /// <summary>
        /// Mirrors LoadUserSetting key by key, writing the checked control's Text. Both btOk and
        /// btSearch call it.
        /// </summary>
        private void SaveSetting()
        {
            if (radBPipe.Checked)
            {
                userSetting.WriteValue(HYConstText.DATAHEIDUTF, "RadioButtonSection", radBPipe.Text);
            }
            else
            {
                if (radBLevel.Checked)
                {
                    userSetting.WriteValue(HYConstText.DATAHEIDUTF, "RadioButtonSection", radBLevel.Text);
                }
                else
                {
                    if (radBProject.Checked)
                    {
                        userSetting.WriteValue(HYConstText.DATAHEIDUTF, "RadioButtonSection", radBProject.Text);
                    }
                    else
                    {
                        if (rdbPointCurrent.Checked) userSetting.WriteValue(HYConstText.DATAHEIDUTF, "RadioButtonSection", rdbPointCurrent.Text);
                    }
                }
            }

            if (radiob4.Checked)
            {
                userSetting.WriteValue(HYConstText.DATAHEIDUTF, "PropertyKey", radiob4.Text);
            }
            else
            {
                userSetting.WriteValue(HYConstText.DATAHEIDUTF, "PropertyKey", radioButton5.Text);
            }

            userSetting.WriteValue(HYConstText.DATAHEIDUTF, "PipeAutomaticNumber", cbNumber.Checked.ToString());
            if (rbNumberBySys.Checked)
            {
                userSetting.WriteValue(HYConstText.DATAHEIDUTF, HYConstText.STR01614, rbNumberBySys.Text);
            }
            else
            {
                userSetting.WriteValue(HYConstText.DATAHEIDUTF, HYConstText.STR01614, rbNumberByPipe.Text);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. cbNumber, groupPipeNumberBy and its radios are created hidden, so the
        /// numbering options only take part through code. CancelButton maps Esc to btCloose.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbNumber = new System.Windows.Forms.CheckBox();
            this.btOk = new System.Windows.Forms.Button();
            this.btCloose = new System.Windows.Forms.Button();
            this.groupSize = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.labelLength = new System.Windows.Forms.Label();
            this.labelSize = new System.Windows.Forms.Label();
            this.hyTextBox2 = new HYTextBox();
            this.hyTextBox3 = new HYTextBox();
            this.groupPipeNumberBy = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbNumberByPipe = new System.Windows.Forms.RadioButton();
            this.rbNumberBySys = new System.Windows.Forms.RadioButton();
            this.groupType = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cmbCommonType = new Assist.HYComboBox();
            this.cmbProjectType = new Assist.HYComboBox();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radiob4 = new System.Windows.Forms.RadioButton();
            this.groupSection = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rdbPointCurrent = new System.Windows.Forms.RadioButton();
            this.radBProject = new System.Windows.Forms.RadioButton();
            this.radBLevel = new System.Windows.Forms.RadioButton();
            this.radBPipe = new System.Windows.Forms.RadioButton();
            this.groupSymbol = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.txtSymbolName = new HYTextBox();
            this.btSearch = new System.Windows.Forms.Button();
            this.labelSymbol = new System.Windows.Forms.Label();
            this.groupSize.SuspendLayout();
            this.groupPipeNumberBy.SuspendLayout();
            this.groupType.SuspendLayout();
            this.groupSection.SuspendLayout();
            this.groupSymbol.SuspendLayout();
            this.SuspendLayout();
            //
            // cbNumber
            //
            this.cbNumber.AutoSize = true;
            this.cbNumber.Location = new System.Drawing.Point(182, 363);
            this.cbNumber.Margin = new System.Windows.Forms.Padding(2);
            this.cbNumber.Name = "cbNumber";
            this.cbNumber.Size = new System.Drawing.Size(72, 16);
            this.cbNumber.TabIndex = 8;
            this.cbNumber.Text = "";
            this.cbNumber.UseVisualStyleBackColor = true;
            this.cbNumber.Visible = false;
            this.cbNumber.CheckedChanged += new System.EventHandler(this.cbNumber_CheckedChanged);
            //
            // btOk
            //
            this.btOk.Location = new System.Drawing.Point(12, 426);
            this.btOk.Margin = new System.Windows.Forms.Padding(2);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(71, 24);
            this.btOk.TabIndex = 9;
            this.btOk.Text = "";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            //
            // btCloose
            //
            this.btCloose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCloose.Location = new System.Drawing.Point(92, 426);
            this.btCloose.Margin = new System.Windows.Forms.Padding(2);
            this.btCloose.Name = "btCloose";
            this.btCloose.Size = new System.Drawing.Size(71, 24);
            this.btCloose.TabIndex = 10;
            this.btCloose.Text = "";
            this.btCloose.UseVisualStyleBackColor = true;
            this.btCloose.Click += new System.EventHandler(this.btCloose_Click);
            //
            // groupSize
            //
            this.groupSize.Controls.Add(this.labelLength);
            this.groupSize.Controls.Add(this.labelSize);
            this.groupSize.Controls.Add(this.hyTextBox2);
            this.groupSize.Controls.Add(this.hyTextBox3);
            this.groupSize.Location = new System.Drawing.Point(12, 93);
            this.groupSize.Name = "groupSize";
            this.groupSize.Size = new System.Drawing.Size(151, 78);
            this.groupSize.TabIndex = 11;
            this.groupSize.TabStop = false;
            this.groupSize.Text = "";
            //
            // labelLength
            //
            this.labelLength.AutoSize = true;
            this.labelLength.Location = new System.Drawing.Point(7, 53);
            this.labelLength.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLength.Name = "labelLength";
            this.labelLength.Size = new System.Drawing.Size(83, 12);
            this.labelLength.TabIndex = 4;
            this.labelLength.Text = "";
            //
            // labelSize
            //
            this.labelSize.AutoSize = true;
            this.labelSize.Location = new System.Drawing.Point(7, 24);
            this.labelSize.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(83, 12);
            this.labelSize.TabIndex = 3;
            this.labelSize.Text = "";
            //
            // hyTextBox2
            //
            this.hyTextBox2.DecimalPlaces = -1;
            this.hyTextBox2.Efficacious = -1;
            this.hyTextBox2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hyTextBox2.IsEmpty = true;
            this.hyTextBox2.IsInputMinus = true;
            this.hyTextBox2.IsInputPlus = false;
            this.hyTextBox2.IsInt = NumberType.Double;
            this.hyTextBox2.IsNumber = InputSelection.Number;
            this.hyTextBox2.IsPositive = SymbolSelect.All;
            this.hyTextBox2.IsRecord = false;
            this.hyTextBox2.IsRemoveZero = false;
            this.hyTextBox2.Location = new System.Drawing.Point(96, 20);
            this.hyTextBox2.Margin = new System.Windows.Forms.Padding(2);
            this.hyTextBox2.MostValue = new MostValue(0d, 0d);
            this.hyTextBox2.Name = "hyTextBox2";
            this.hyTextBox2.Prefix = "";
            this.hyTextBox2.Size = new System.Drawing.Size(45, 21);
            this.hyTextBox2.TabIndex = 5;
            //
            // hyTextBox3
            //
            this.hyTextBox3.DecimalPlaces = -1;
            this.hyTextBox3.Efficacious = -1;
            this.hyTextBox3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hyTextBox3.IsEmpty = true;
            this.hyTextBox3.IsInputMinus = true;
            this.hyTextBox3.IsInputPlus = false;
            this.hyTextBox3.IsInt = NumberType.Double;
            this.hyTextBox3.IsNumber = InputSelection.Number;
            this.hyTextBox3.IsPositive = SymbolSelect.All;
            this.hyTextBox3.IsRecord = false;
            this.hyTextBox3.IsRemoveZero = false;
            this.hyTextBox3.Location = new System.Drawing.Point(97, 49);
            this.hyTextBox3.Margin = new System.Windows.Forms.Padding(2);
            this.hyTextBox3.MostValue = new MostValue(0d, 0d);
            this.hyTextBox3.Name = "hyTextBox3";
            this.hyTextBox3.Prefix = "";
            this.hyTextBox3.Size = new System.Drawing.Size(44, 21);
            this.hyTextBox3.TabIndex = 6;
            //
            // groupPipeNumberBy
            //
            this.groupPipeNumberBy.Controls.Add(this.rbNumberByPipe);
            this.groupPipeNumberBy.Controls.Add(this.rbNumberBySys);
            this.groupPipeNumberBy.Location = new System.Drawing.Point(174, 387);
            this.groupPipeNumberBy.Margin = new System.Windows.Forms.Padding(2);
            this.groupPipeNumberBy.Name = "groupPipeNumberBy";
            this.groupPipeNumberBy.Padding = new System.Windows.Forms.Padding(2);
            this.groupPipeNumberBy.Size = new System.Drawing.Size(151, 72);
            this.groupPipeNumberBy.TabIndex = 7;
            this.groupPipeNumberBy.TabStop = false;
            this.groupPipeNumberBy.Text = "";
            this.groupPipeNumberBy.Visible = false;
            //
            // rbNumberByPipe
            //
            this.rbNumberByPipe.AutoSize = true;
            this.rbNumberByPipe.Location = new System.Drawing.Point(10, 45);
            this.rbNumberByPipe.Name = "rbNumberByPipe";
            this.rbNumberByPipe.Size = new System.Drawing.Size(131, 16);
            this.rbNumberByPipe.TabIndex = 1;
            this.rbNumberByPipe.TabStop = true;
            this.rbNumberByPipe.Text = "";
            this.rbNumberByPipe.UseVisualStyleBackColor = true;
            this.rbNumberByPipe.Visible = false;
            //
            // rbNumberBySys
            //
            this.rbNumberBySys.AutoSize = true;
            this.rbNumberBySys.Location = new System.Drawing.Point(10, 19);
            this.rbNumberBySys.Name = "rbNumberBySys";
            this.rbNumberBySys.Size = new System.Drawing.Size(131, 16);
            this.rbNumberBySys.TabIndex = 0;
            this.rbNumberBySys.TabStop = true;
            this.rbNumberBySys.Text = "";
            this.rbNumberBySys.UseVisualStyleBackColor = true;
            this.rbNumberBySys.Visible = false;
            //
            // groupType
            //
            this.groupType.Controls.Add(this.cmbCommonType);
            this.groupType.Controls.Add(this.cmbProjectType);
            this.groupType.Controls.Add(this.radioButton5);
            this.groupType.Controls.Add(this.radiob4);
            this.groupType.Location = new System.Drawing.Point(12, 176);
            this.groupType.Margin = new System.Windows.Forms.Padding(2);
            this.groupType.Name = "groupType";
            this.groupType.Padding = new System.Windows.Forms.Padding(2);
            this.groupType.Size = new System.Drawing.Size(151, 118);
            this.groupType.TabIndex = 7;
            this.groupType.TabStop = false;
            this.groupType.Text = "";
            //
            // cmbCommonType
            //
            this.cmbCommonType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCommonType.FormattingEnabled = true;
            this.cmbCommonType.Location = new System.Drawing.Point(12, 86);
            this.cmbCommonType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbCommonType.Name = "cmbCommonType";
            this.cmbCommonType.Size = new System.Drawing.Size(121, 20);
            this.cmbCommonType.TabIndex = 3;
            //
            // cmbProjectType
            //
            this.cmbProjectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProjectType.FormattingEnabled = true;
            this.cmbProjectType.Location = new System.Drawing.Point(12, 40);
            this.cmbProjectType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbProjectType.Name = "cmbProjectType";
            this.cmbProjectType.Size = new System.Drawing.Size(122, 20);
            this.cmbProjectType.TabIndex = 2;
            //
            // radioButton5
            //
            this.radioButton5.AutoSize = true;
            this.radioButton5.Location = new System.Drawing.Point(14, 66);
            this.radioButton5.Margin = new System.Windows.Forms.Padding(2);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(71, 16);
            this.radioButton5.TabIndex = 1;
            this.radioButton5.TabStop = true;
            this.radioButton5.Text = "";
            this.radioButton5.UseVisualStyleBackColor = true;
            this.radioButton5.CheckedChanged += new System.EventHandler(this.RadioButton2_CheckedChanged);
            //
            // radiob4
            //
            this.radiob4.AutoSize = true;
            this.radiob4.Location = new System.Drawing.Point(14, 20);
            this.radiob4.Margin = new System.Windows.Forms.Padding(2);
            this.radiob4.Name = "radiob4";
            this.radiob4.Size = new System.Drawing.Size(83, 16);
            this.radiob4.TabIndex = 0;
            this.radiob4.TabStop = true;
            this.radiob4.Text = "SectionName";
            this.radiob4.UseVisualStyleBackColor = true;
            this.radiob4.CheckedChanged += new System.EventHandler(this.RadioButton1_CheckedChanged);
            //
            // groupSection
            //
            this.groupSection.Controls.Add(this.rdbPointCurrent);
            this.groupSection.Controls.Add(this.radBProject);
            this.groupSection.Controls.Add(this.radBLevel);
            this.groupSection.Controls.Add(this.radBPipe);
            this.groupSection.Location = new System.Drawing.Point(12, 298);
            this.groupSection.Margin = new System.Windows.Forms.Padding(2);
            this.groupSection.Name = "groupSection";
            this.groupSection.Padding = new System.Windows.Forms.Padding(2);
            this.groupSection.Size = new System.Drawing.Size(151, 124);
            this.groupSection.TabIndex = 1;
            this.groupSection.TabStop = false;
            this.groupSection.Text = "";
            //
            // rdbPointCurrent
            //
            this.rdbPointCurrent.AutoSize = true;
            this.rdbPointCurrent.Location = new System.Drawing.Point(33, 26);
            this.rdbPointCurrent.Margin = new System.Windows.Forms.Padding(2);
            this.rdbPointCurrent.Name = "rdbPointCurrent";
            this.rdbPointCurrent.Size = new System.Drawing.Size(107, 16);
            this.rdbPointCurrent.TabIndex = 3;
            this.rdbPointCurrent.TabStop = true;
            this.rdbPointCurrent.Text = "RbPointCurrent";
            this.rdbPointCurrent.UseVisualStyleBackColor = true;
            //
            // radBProject
            //
            this.radBProject.AutoSize = true;
            this.radBProject.Location = new System.Drawing.Point(33, 88);
            this.radBProject.Margin = new System.Windows.Forms.Padding(2);
            this.radBProject.Name = "radBProject";
            this.radBProject.Size = new System.Drawing.Size(83, 16);
            this.radBProject.TabIndex = 2;
            this.radBProject.TabStop = true;
            this.radBProject.Text = "";
            this.radBProject.UseVisualStyleBackColor = true;
            //
            // radBLevel
            //
            this.radBLevel.AutoSize = true;
            this.radBLevel.Location = new System.Drawing.Point(33, 67);
            this.radBLevel.Margin = new System.Windows.Forms.Padding(2);
            this.radBLevel.Name = "radBLevel";
            this.radBLevel.Size = new System.Drawing.Size(83, 16);
            this.radBLevel.TabIndex = 1;
            this.radBLevel.TabStop = true;
            this.radBLevel.Text = "RadBLevel";
            this.radBLevel.UseVisualStyleBackColor = true;
            //
            // radBPipe
            //
            this.radBPipe.AutoSize = true;
            this.radBPipe.Location = new System.Drawing.Point(33, 46);
            this.radBPipe.Margin = new System.Windows.Forms.Padding(2);
            this.radBPipe.Name = "radBPipe";
            this.radBPipe.Size = new System.Drawing.Size(107, 16);
            this.radBPipe.TabIndex = 0;
            this.radBPipe.TabStop = true;
            this.radBPipe.Text = "RadBPipe";
            this.radBPipe.UseVisualStyleBackColor = true;
            //
            // groupSymbol
            //
            this.groupSymbol.Controls.Add(this.txtSymbolName);
            this.groupSymbol.Controls.Add(this.btSearch);
            this.groupSymbol.Controls.Add(this.labelSymbol);
            this.groupSymbol.Location = new System.Drawing.Point(10, 10);
            this.groupSymbol.Margin = new System.Windows.Forms.Padding(2);
            this.groupSymbol.Name = "groupSymbol";
            this.groupSymbol.Padding = new System.Windows.Forms.Padding(2);
            this.groupSymbol.Size = new System.Drawing.Size(151, 78);
            this.groupSymbol.TabIndex = 0;
            this.groupSymbol.TabStop = false;
            this.groupSymbol.Text = "";
            //
            // txtSymbolName
            //
            this.txtSymbolName.DecimalPlaces = -1;
            this.txtSymbolName.Efficacious = -1;
            this.txtSymbolName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtSymbolName.IsEmpty = true;
            this.txtSymbolName.IsInputMinus = true;
            this.txtSymbolName.IsInputPlus = false;
            this.txtSymbolName.IsInt = NumberType.Int;
            this.txtSymbolName.IsNumber = InputSelection.Text;
            this.txtSymbolName.IsPositive = SymbolSelect.All;
            this.txtSymbolName.IsRecord = false;
            this.txtSymbolName.IsRemoveZero = false;
            this.txtSymbolName.Location = new System.Drawing.Point(10, 47);
            this.txtSymbolName.Margin = new System.Windows.Forms.Padding(2);
            this.txtSymbolName.MostValue = new MostValue(0d, 0d);
            this.txtSymbolName.Name = "txtSymbolName";
            this.txtSymbolName.Prefix = null;
            this.txtSymbolName.ReadOnly = true;
            this.txtSymbolName.Size = new System.Drawing.Size(131, 21);
            this.txtSymbolName.TabIndex = 2;
            this.txtSymbolName.Text = "";
            //
            // btSearch
            //
            this.btSearch.Location = new System.Drawing.Point(79, 16);
            this.btSearch.Margin = new System.Windows.Forms.Padding(2);
            this.btSearch.Name = "btSearch";
            this.btSearch.Size = new System.Drawing.Size(62, 25);
            this.btSearch.TabIndex = 1;
            this.btSearch.Text = "";
            this.btSearch.UseVisualStyleBackColor = true;
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            //
            // labelSymbol
            //
            this.labelSymbol.AutoSize = true;
            this.labelSymbol.Location = new System.Drawing.Point(8, 23);
            this.labelSymbol.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelSymbol.Name = "labelSymbol";
            this.labelSymbol.Size = new System.Drawing.Size(65, 12);
            this.labelSymbol.TabIndex = 0;
            this.labelSymbol.Text = "";
            //
            // FrmSplitPipe
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCloose;
            this.ClientSize = new System.Drawing.Size(172, 456);
            this.Controls.Add(this.groupSize);
            this.Controls.Add(this.btCloose);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.cbNumber);
            this.Controls.Add(this.groupPipeNumberBy);
            this.Controls.Add(this.groupType);
            this.Controls.Add(this.groupSection);
            this.Controls.Add(this.groupSymbol);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSplitPipe";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "";
            this.groupSize.ResumeLayout(false);
            this.groupSize.PerformLayout();
            this.groupPipeNumberBy.ResumeLayout(false);
            this.groupPipeNumberBy.PerformLayout();
            this.groupType.ResumeLayout(false);
            this.groupType.PerformLayout();
            this.groupSection.ResumeLayout(false);
            this.groupSection.PerformLayout();
            this.groupSymbol.ResumeLayout(false);
            this.groupSymbol.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
