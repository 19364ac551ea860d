/*
 * A Windows Forms dialog for choosing a sprinkler family and type from a tree supplied by the
 * caller, setting a top offset and a radius, and picking one of five layout modes. The
 * two-argument constructor loads saved offset, radius and checkbox values from user settings,
 * attaches the caller's tree, and restores the last chosen node and type from a saved "node|type"
 * string. Clicking a family node shows its preview image and refills the type list; oldNode
 * remembers that node as the current family. On OK the inputs are saved back to settings, layType
 * and sprinklersPara are filled, and the chosen type is activated as a FamilySymbol in the
 * document before the dialog closes with OK. The caller reads the public fields fs, layType,
 * sprinklersPara, layAreaParam, layLineParam and layMidParam after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Collections;

using WeldeRex;
using Form = System.Windows.Forms.Form;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;

using WelviVio.Controls;

using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.HVAC;


namespace WelviVio.HVAC
{
    public class LaySprinklersForms : Form
    {
        #region Data Members
        /// <summary>
        /// Set only by SetCurrentFamilySymbol on a successful OK, to the symbol created in m_doc
        /// for the chosen family and type.
        /// </summary>
        public FamilySymbol fs;       
        Document m_doc = null;
        public LayAreaParameter layAreaParam;
        public LayLineParameter layLineParam;
        public SprinklersParam sprinklersPara;
        public LayMidParameter layMidParam;
        /// <summary>
        /// 0 to 4, matching the toolbar buttons in the order GetlayType tests them; it keeps its
        /// previous value if no button is checked.
        /// </summary>
        public int layType;
        /// <summary>
        /// Replaced by the tree passed to the two-argument constructor, which is then added to
        /// Controls.
        /// </summary>
        private TreeView treeView = new TreeView();
        /// <summary>
        /// The family node last shown and highlighted; btnOk_Click, DisPlayParaUnit and
        /// SetCurrentFamilySymbol take the current DbFamily from its Tag.
        /// </summary>
        private TreeNode oldNode;
        private PlumbingDataReader reader;
        private HYPropertys parameters;
        private DataModel.UserSetting setting;
        /// <summary>
        /// The saved "node text|type name" value split on '|'; index 0 is the node text, index 1
        /// the type name.
        /// </summary>
        private string[] selectedPath;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds only the controls and the taskbar setting; reader, m_doc and the tree stay unset,
        /// so the parameter lookups and symbol creation need the two-argument constructor.
        /// </summary>
        public LaySprinklersForms()
        {
            InitializeComponent();
            HYProcessTools tool = new HYProcessTools();
            tool.ShowInTaskbarChange(this);
        }

        /// <summary>
        /// The tree must be attached and hooked by ModifierTreeViewInfo before InitializetView,
        /// which searches treeView.Nodes and selects a node in it.
        /// </summary>
        public LaySprinklersForms(TreeView tv, Document doc)
        {
            InitializeComponent();//界面控件

            //创建读取族数据的实例
            reader = new PlumbingDataReader(doc);

            HYProcessTools tool = new HYProcessTools();
            tool.ShowInTaskbarChange(this);//在任务栏上显示

            InitialForm();

            this.treeView = tv;
            Controls.Add(treeView);

            ModifierTreeViewInfo();


            m_doc = doc;
            InitializetView();
        }



        private void InitialForm()
        {
            //读取配置文件,填入界面

            DataModel.UserSetting setting = new DataModel.UserSetting();
            // These replace the designer defaults of "-2.40" and "0" with the values saved by
            // btnDialogOK.
            txtOffSet.Text = setting.GetValue(AppSetting.JSON_LAYOUT_FAMILY_NUM, AppSetting.JSON_FAMILY_CONFIGURE_DIALOGUY_OFFSET);
            txtRadius.Text = setting.GetValue(AppSetting.JSON_LAYOUT_FAMILY_NUM, AppSetting.JSON_FAMILY_CONFIGURE_RADIUS);
            // Convert.ToBoolean throws FormatException for text other than "True" or "False"; the
            // catch keeps whatever state each checkbox had, so cbTag can load even if cbRange
            // fails.
            try
            {
                cbTag.Checked = Convert.ToBoolean(setting.GetValue(AppSetting.JSON_LAYOUT_FAMILY_NUM, AppSetting.JSON_FAMILY_CONFIGURE_TAG));
                cbRange.Checked = Convert.ToBoolean(setting.GetValue(AppSetting.JSON_LAYOUT_FAMILY_NUM, AppSetting.JSON_FAMILY_CONFIGURE_RANGE));
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// 族列表左侧
        /// </summary>
        void ModifierTreeViewInfo()
        {
            treeView.Location = new System.Drawing.Point(14, 16);
            treeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeView.Width = 200;
            treeView.Height = 242;
            // Only mouse clicks refresh the preview and type list; keyboard selection in the tree
            // does not.
            treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);
        }


        private void InitializetView()
        {
            DataModel.UserSetting setting = new DataModel.UserSetting();
            // For example "A|B" splits into ["A","B"]; splitting a non-null string always yields
            // at least one element, so the first branch runs whenever a value is read.
            selectedPath = setting.GetValue(AppSetting.CONFIGURATION_MEP_LASTSELF, AppSetting.JSON_LAYOUT_FAMILY_NUM).Split('|');

            if (selectedPath.Count() > 0)
            {
                TreeNode node = GetSelectedNodePath(selectedPath[0]);
                if (node != null)
                {
                    treeView.SelectedNode = node;
                }
                else
                {
                    if (treeView.Nodes != null && treeView.Nodes.Count > 0)
                    {
                        // Falls back to the node TreeViewTools.GetFirstNode picks under the first
                        // root when the saved node text is not found.
                        node = TreeViewTools.GetFirstNode(treeView.Nodes[0]);
                        treeView.SelectedNode = node;
                    }
                }
                // May pass null when the tree is empty; DisPlayImgAndParameter then changes
                // nothing.
                DisPlayImgAndParameter(node);
            }
            if (selectedPath.Count() > 1)
            {
                // Runs after DisPlayImgAndParameter filled lsbxType and selected its first item,
                // so the saved type name replaces that default.
                lsbxType.SelectedItem = selectedPath[1];
            }
        }


        /// <summary>
        /// Searches each root in turn with TreeViewTools.GetSelectedNode and returns the first
        /// match, or null if no root yields one.
        /// </summary>
        private TreeNode GetSelectedNodePath(string path)
        {
            TreeNode node = null;
            foreach (TreeNode nd in treeView.Nodes)
            {
                node = TreeViewTools.GetSelectedNode(nd, path);
                if (node != null)
                {
                    break;
                }
            }
            return node;
        }
        #endregion

        #region Methods
        protected void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            DisPlayImgAndParameter(e.Node);

        }
        /// <summary>
        /// Nodes whose Tag is not a DbFamily are ignored, leaving the preview, type list and
        /// highlight as they were.
        /// </summary>
        protected void DisPlayImgAndParameter(TreeNode treeNode)
        {
            try
            {
                if (treeNode != null && treeNode.Tag is DbFamily)
                {

                    Image img = (treeNode.Tag as DbFamily).Image;
                    picBoxpreview.Image = img;
                    GetTypeComboBoxState(treeNode);
                    // Clears the highlight of the previously shown node before marking the new
                    // one, so only one node is highlighted.
                    if (oldNode != null)
                    {
                        oldNode.BackColor = Color.Transparent;
                        oldNode.ForeColor = Color.Black;
                    }
                    oldNode = treeNode;
                    treeNode.BackColor = Color.DodgerBlue;
                    treeNode.ForeColor = Color.White;
                    // GetTypeComboBoxState cleared the list, which also clears the selection, so
                    // each newly shown family starts with its first type selected.
                    if (lsbxType.SelectedItem == null && lsbxType.Items.Count > 0)
                    {
                        lsbxType.SelectedItem = lsbxType.Items[0];
                    }
                }

            }

            catch (Exception ex)
            {

            }
        }

        private void GetTypeComboBoxState(TreeNode tn)
        {
            if (tn != null && tn.Tag is DbFamily)
            {
                lsbxType.Items.Clear();
                // Sort reorders the list returned by Symbols in place with ListSortByNumber before
                // the names are added.
                List<string> symbols = (tn.Tag as DbFamily).Symbols;
                IComparer<string> customComparer = new ListSortByNumber();
                symbols.Sort(customComparer);
                foreach (string symbol in symbols)
                {
                    lsbxType.Items.Add(symbol);
                }
            }
        }

        private void lsbxType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 读取族类型参数,用于更多参数显示
        /// </summary>
        private void DisPlayParaUnit()
        {
            // Needs oldNode to be set; btnMoreParameter_Click calls this only once a type is
            // selected, which DisPlayImgAndParameter sets together with oldNode.
            DbFamily family = oldNode.Tag as DbFamily;
            string typeName = "";
            if (lsbxType.SelectedItem != null)
            {
                typeName = lsbxType.SelectedItem.ToString();
                List<DbParameter> paramList = reader.GetSymbolParameter(family, typeName);
                parameters = new HYPropertys();
                HYProperty[] props = new HYProperty[paramList.Count];
                int index = 0;
                foreach (DbParameter param in paramList)
                {
                    props[index] = new HYProperty();
                    // Entries with a null parameter, definition or value are not added to
                    // parameters.
                    if (param != null && param.ParamDefinition != null && param.Value != null)
                    {
                        props[index].Name = param.ParamDefinition.Name;
                        props[index].Description = param.ParamDefinition.Name;
                        // A value of 15 with unit "mm" gives "15 mm".
                        props[index].Value = string.Concat(param.Value, " ", param.ParamDefinition.Unit);
                        props[index].Category = "参数";
                        parameters.Add(props[index]);
                        index++;
                    }
                }
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Both fields must be non-empty because ShowSprayHeadParam converts them to numbers.
            if ("" == txtOffSet.Text.Trim() || "" == txtRadius.Text.Trim())
            {
                MessageBox.Show("以下数据为空，请重新输入", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Settings are saved here, before the family type is checked below.
            btnDialogOK();

            // Must run before ShowSprayHeadParam, which copies the area values only when layType
            // is 3.
            GetlayType();
            ShowSprayHeadParam();
            try
            {
                if (null != lsbxType.SelectedItem && null != oldNode && "" != (string)lsbxType.SelectedItem)
                {

                    SetCurrentFamilySymbol();
                    // Setting DialogResult on a modally shown form closes it; on an exception the
                    // message box is shown and the dialog stays open.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("请选择族类型", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void GetlayType()
        {
            // The first checked button in this order wins; tsbtnLayMode_ItemClicked keeps at most
            // one checked.
            if (tsSingleSprinklers.CheckState == CheckState.Checked)
            {
                layType = 0;
            }
            else if (tsBatchSprinklers.CheckState == CheckState.Checked)
            {
                layType = 1;
            }
            else if (tslineSprinklers.CheckState == CheckState.Checked)
            {
                layType = 2;
            }
            else if (tslSprinklersArea.CheckState == CheckState.Checked)
            {
                layType = 3;
            }
            else if (tslairTerminalMid.CheckState == CheckState.Checked)
            {
                layType = 4;
            }
        }

        /// <summary>
        /// Both exceptions carry user-facing messages that btnOk_Click shows in a message box.
        /// </summary>
        private void SetCurrentFamilySymbol()
        {
            DbFamily family = oldNode.Tag as DbFamily;
            string typeName = lsbxType.SelectedItem.ToString();
            DbFamilySymbol fsymbol = reader.GetFamilySymbol(family, typeName);
            if (fsymbol != null)
            {
                // Create activates the reader's symbol in m_doc; a null result is reported as a
                // family that cannot be activated in the project.
                this.fs = fsymbol.Create(m_doc);

                if (this.fs == null)
                {
                    throw new Exception("您选择的族，无法在项目文件中激活！");
                }
            }
            else
            {
                throw new Exception("请选择族类型");
            }
        }


        private void btnDialogOK()
        {

            #region 文本框去零,并重给文本框赋值
            // Normalizes the text before it is saved, so the stored values match what the fields
            // show.
            txtOffSet.Text = StringTools.RemoveZero(txtOffSet.Text.Trim());
            txtRadius.Text = StringTools.RemoveZero(txtRadius.Text.Trim());
            #endregion

            #region 根据复选框判断对话框中数据的写入情况并写入配置文件
            try
            {

                DataModel.UserSetting setting = new DataModel.UserSetting();
                string lastSelfpath = "";
                // The node text saved here is what GetSelectedNodePath looks for the next time the
                // form opens.
                if (oldNode != null && lsbxType.SelectedItem != null && lsbxType.SelectedItem.ToString() != "")
                {
                    lastSelfpath = oldNode.Text + "|" + lsbxType.SelectedItem.ToString();
                    setting.WriteValue(AppSetting.CONFIGURATION_MEP_LASTSELF, AppSetting.JSON_LAYOUT_FAMILY_NUM, lastSelfpath);
                }

                // Any exception while writing is swallowed, so a failed save does not stop OK.
                setting.WriteValue(AppSetting.JSON_LAYOUT_FAMILY_NUM, AppSetting.JSON_FAMILY_CONFIGURE_DIALOGUY_OFFSET, txtOffSet.Text);
                setting.WriteValue(AppSetting.JSON_LAYOUT_FAMILY_NUM, AppSetting.JSON_FAMILY_CONFIGURE_RADIUS, txtRadius.Text);
                setting.WriteValue(AppSetting.JSON_LAYOUT_FAMILY_NUM, AppSetting.JSON_FAMILY_CONFIGURE_TAG, cbTag.Checked.ToString());
                setting.WriteValue(AppSetting.JSON_LAYOUT_FAMILY_NUM, AppSetting.JSON_FAMILY_CONFIGURE_RANGE, cbRange.Checked.ToString());

            }
            catch (Exception ex)
            {
            }
            #endregion


        }


        private void btnMoreParameter_Click(object sender, EventArgs e)
        {
            // DisPlayParaUnit fills parameters for the selected type just before it is shown in
            // ParameterDisplayForm.
            if (lsbxType.SelectedItem != null && lsbxType.SelectedItem.ToString() != "")
            {
                DisPlayParaUnit();
                ParameterDisplayForm pf = new ParameterDisplayForm(parameters);
                pf.ShowDialog();
            }
            else
            {
                MessageBox.Show("请选择族类型", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 布置拾取面积的按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLayArea_Click(object sender, EventArgs e)
        {
            // Only checks that a family type is chosen; the designer creates this button with
            // Visible set to false.
            if (lsbxType.SelectedItem == null || oldNode == null || "" == (string)lsbxType.SelectedItem)
            {
                MessageBox.Show("请选择族类型", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }           
        }

        private void ShowSprayHeadParam()
        {
            sprinklersPara = new SprinklersParam();
            sprinklersPara.OffSet = Convert.ToDouble(txtOffSet.Text.Trim());
            sprinklersPara.Radius = Convert.ToDouble(txtRadius.Text.Trim());
            sprinklersPara.Tag = cbTag.Checked;
            sprinklersPara.Range = cbRange.Checked;
            // The danger level and row and column spacing come only from the area dialog opened by
            // tsbPGLayMode_Click.
            if (layType == 3 && layAreaParam != null)
            {
                sprinklersPara.Danger = layAreaParam.Danger;
                sprinklersPara.RowDistance = layAreaParam.RowDistance;
                sprinklersPara.ColDistance = layAreaParam.ColDistance;
            }
        }
        #endregion


        #region 工具栏按钮的操作
        /// <summary>
        /// 工具栏按钮的互斥操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbtnLayMode_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Unchecks all five buttons, then checks the clicked one, so the buttons act as a
            // single choice.
            foreach (ToolStripButton ctr in tsLayMode.Items)
            {

                ctr.CheckState = CheckState.Unchecked;
            }
            (e.ClickedItem as ToolStripButton).CheckState = CheckState.Checked;
        }

        private void tsbPGLayMode_Click(object sender, EventArgs e)
        {
            // Opens the area dialog modally and keeps its layAreaParameter for ShowSprayHeadParam.
            LaySprinklersAreaForm lsaf = new LaySprinklersAreaForm(setting);
            lsaf.ShowDialog();

            layAreaParam = lsaf.layAreaParameter;
            if (lsaf.layAreaParameter.LimitFlag == 2)
            {
                // With LimitFlag 2 the dialog's radius divided by 1000 replaces the radius text,
                // so 3600 becomes "3.6".
                this.txtRadius.Text = (layAreaParam.Radius / 1000.00).ToString();
            }
        }

        /// <summary>
        /// Wired to tsBatchSprinklers in InitializeComponent; the line dialog's result is kept in
        /// layLineParam.
        /// </summary>
        private void tsbtnSLayMode_Click(object sender, EventArgs e)
        {
            LaySprinklersLineForm lslf = new LaySprinklersLineForm(setting);
            lslf.ShowDialog();

            layLineParam = lslf.layLineParameter;

        }

        private void tsbtnMidLayMode_Click(object sender, EventArgs e)
        {
            // Wired to tslairTerminalMid; the mid dialog's result is kept in layMidParam.
            LayAirTerminalMidForm laytmf = new LayAirTerminalMidForm(setting,"喷淋");
            laytmf.ShowDialog();

            layMidParam = laytmf.layMidParameter;
        }

        private void cbTag_CheckedChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region 资源释放
        /// <summary>
        /// 资源释放
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal, not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 窗体设计器生成的代码
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LaySprinklersForms));
            this.picBoxpreview = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cbRange = new System.Windows.Forms.CheckBox();
            this.txtRadius = new WelviVio.Controls.HYTextBox();
            this.txtOffSet = new WelviVio.Controls.HYTextBox();
            this.btnMoreParameter = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.grpbxType = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.lsbxType = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnLayArea = new System.Windows.Forms.Button();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.tsLayMode = new System.Windows.Forms.ToolStrip();
            this.tsSingleSprinklers = new System.Windows.Forms.ToolStripButton();
            this.tsBatchSprinklers = new System.Windows.Forms.ToolStripButton();
            this.tslineSprinklers = new System.Windows.Forms.ToolStripButton();
            this.tslSprinklersArea = new System.Windows.Forms.ToolStripButton();
            this.tslairTerminalMid = new System.Windows.Forms.ToolStripButton();
            this.cbTag = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.grpbxType.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.tsLayMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // picBoxPreview
            // 
            this.picBoxpreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picBoxpreview.BackColor = System.Drawing.Color.White;
            this.picBoxpreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picBoxpreview.Location = new System.Drawing.Point(14, 263);
            this.picBoxpreview.Name = "picBoxpreview";
            this.picBoxpreview.Size = new System.Drawing.Size(200, 161);
            this.picBoxpreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBoxpreview.TabIndex = 11;
            this.picBoxpreview.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.btnMoreParameter);
            this.groupBox2.Controls.Add(this.cbRange);
            this.groupBox2.Controls.Add(this.cbTag);
            this.groupBox2.Controls.Add(this.txtRadius);
            this.groupBox2.Controls.Add(this.txtOffSet);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(226, 288);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(185, 134);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "布置参数";
            // 
            // cbRange
            // 
            this.cbRange.AutoSize = true;
            this.cbRange.Location = new System.Drawing.Point(23, 83);
            this.cbRange.Name = "cbRange";
            this.cbRange.Size = new System.Drawing.Size(72, 16);
            this.cbRange.TabIndex = 22;
            this.cbRange.Text = "显示范围";
            this.cbRange.UseVisualStyleBackColor = true;
            // 
            // txtRadius
            // 
            this.txtRadius.Efficacious = 2;
            this.txtRadius.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRadius.IsEmpty = false;
            this.txtRadius.IsInputMinus = true;
            this.txtRadius.IsInputPlus = false;
            this.txtRadius.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtRadius.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtRadius.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtRadius.IsRecord = false;
            this.txtRadius.IsRemoveZero = true;
            this.txtRadius.Location = new System.Drawing.Point(99, 53);
            this.txtRadius.MostValue = new WelviVio.Controls.MostValue(0, 0);
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.Prefix = "";
            this.txtRadius.Size = new System.Drawing.Size(73, 21);
            this.txtRadius.TabIndex = 1;
            this.txtRadius.Text = "0";
            // 
            // txtOffSet
            // 
            this.txtOffSet.Efficacious = 2;
            this.txtOffSet.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtOffSet.IsEmpty = false;
            this.txtOffSet.IsInputMinus = true;
            this.txtOffSet.IsInputPlus = false;
            this.txtOffSet.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtOffSet.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtOffSet.IsPositive = WelviVio.Controls.SymbolSelect.negative;
            this.txtOffSet.IsRecord = false;
            this.txtOffSet.IsRemoveZero = true;
            this.txtOffSet.Location = new System.Drawing.Point(99, 26);
            this.txtOffSet.MostValue = new WelviVio.Controls.MostValue(0, 0);
            this.txtOffSet.Name = "txtOffSet";
            this.txtOffSet.Prefix = "";
            this.txtOffSet.Size = new System.Drawing.Size(73, 21);
            this.txtOffSet.TabIndex = 0;
            this.txtOffSet.Text = "-2.40";
            // 
            // btnMoreParameter
            // 
            this.btnMoreParameter.Location = new System.Drawing.Point(90, 100);
            this.btnMoreParameter.Name = "btnMoreParameter";
            this.btnMoreParameter.Size = new System.Drawing.Size(89, 23);
            this.btnMoreParameter.TabIndex = 4;
            this.btnMoreParameter.Text = "更多参数>>";
            this.btnMoreParameter.UseVisualStyleBackColor = true;
            this.btnMoreParameter.Click += new System.EventHandler(this.btnMoreParameter_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(22, 29);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 12);
            this.label7.TabIndex = 17;
            this.label7.Text = "顶部偏移量";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 57);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 12);
            this.label6.TabIndex = 15;
            this.label6.Text = "喷淋头半径：";
            // 
            // grpbxType
            // 
            this.grpbxType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpbxType.Controls.Add(this.lsbxType);
            this.grpbxType.Location = new System.Drawing.Point(226, 9);
            this.grpbxType.Name = "grpbxType";
            this.grpbxType.Size = new System.Drawing.Size(185, 273);
            this.grpbxType.TabIndex = 13;
            this.grpbxType.TabStop = false;
            this.grpbxType.Text = "类型选择";
            // 
            // lsbxType
            // 
            this.lsbxType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lsbxType.FormattingEnabled = true;
            this.lsbxType.HorizontalScrollbar = true;
            this.lsbxType.ItemHeight = 12;
            this.lsbxType.Location = new System.Drawing.Point(7, 20);
            this.lsbxType.Name = "lsbxType";
            this.lsbxType.Size = new System.Drawing.Size(172, 244);
            this.lsbxType.TabIndex = 9;
            this.lsbxType.SelectedIndexChanged += new System.EventHandler(this.lsbxType_SelectedIndexChanged);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(246, 437);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(329, 437);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnLayArea
            // 
            this.btnLayArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLayArea.Location = new System.Drawing.Point(165, 437);
            this.btnLayArea.Name = "btnLayArea";
            this.btnLayArea.Size = new System.Drawing.Size(75, 23);
            this.btnLayArea.TabIndex = 5;
            this.btnLayArea.Text = "布置区域";
            this.btnLayArea.UseVisualStyleBackColor = true;
            this.btnLayArea.Visible = false;
            this.btnLayArea.Click += new System.EventHandler(this.btnLayArea_Click);
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(150, 2);
            this.toolStripContainer1.Location = new System.Drawing.Point(14, 434);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(150, 27);
            this.toolStripContainer1.TabIndex = 19;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tsLayMode);
            this.toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // tsLayMode
            // 
            this.tsLayMode.Dock = System.Windows.Forms.DockStyle.None;
            this.tsLayMode.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsLayMode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSingleSprinklers,
            this.tsBatchSprinklers,
            this.tslineSprinklers,
            this.tslSprinklersArea,
            this.tslairTerminalMid});
            this.tsLayMode.Location = new System.Drawing.Point(3, 0);
            this.tsLayMode.Name = "tsLayMode";
            this.tsLayMode.Padding = new System.Windows.Forms.Padding(0);
            this.tsLayMode.Size = new System.Drawing.Size(117, 25);
            this.tsLayMode.TabIndex = 0;
            this.tsLayMode.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsbtnLayMode_ItemClicked);
            // 
            // tsSingleSprinklers
            // 
            this.tsSingleSprinklers.Checked = true;
            this.tsSingleSprinklers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsSingleSprinklers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsSingleSprinklers.Image = global::WelviVio.HVAC.Properties.Resources.danimogai;
            this.tsSingleSprinklers.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSingleSprinklers.Name = "tsSingleSprinklers";
            this.tsSingleSprinklers.Size = new System.Drawing.Size(23, 22);
            this.tsSingleSprinklers.Text = " ";
            this.tsSingleSprinklers.ToolTipText = "手动布置";
            // 
            // tsBatchSprinklers
            // 
            this.tsBatchSprinklers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBatchSprinklers.Image = global::WelviVio.HVAC.Properties.Resources.PLbianyuan;
            this.tsBatchSprinklers.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBatchSprinklers.Name = "tsBatchSprinklers";
            this.tsBatchSprinklers.Size = new System.Drawing.Size(23, 22);
            this.tsBatchSprinklers.Text = " ";
            this.tsBatchSprinklers.ToolTipText = "基于房间边界布置";
            this.tsBatchSprinklers.Click += new System.EventHandler(this.tsbtnSLayMode_Click);
            // 
            // tslineSprinklers
            // 
            this.tslineSprinklers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tslineSprinklers.Image = global::WelviVio.HVAC.Properties.Resources.SBianyuan;
            this.tslineSprinklers.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tslineSprinklers.Name = "tslineSprinklers";
            this.tslineSprinklers.Size = new System.Drawing.Size(23, 22);
            this.tslineSprinklers.Text = " ";
            this.tslineSprinklers.ToolTipText = "基于线布置";
            // 
            // tslSprinklersArea
            // 
            this.tslSprinklersArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tslSprinklersArea.Image = global::WelviVio.HVAC.Properties.Resources.DQBianyuan;
            this.tslSprinklersArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tslSprinklersArea.Name = "tslSprinklersArea";
            this.tslSprinklersArea.Size = new System.Drawing.Size(23, 22);
            this.tslSprinklersArea.Text = " ";
            this.tslSprinklersArea.ToolTipText = "危险等级区域布置";
            this.tslSprinklersArea.Click += new System.EventHandler(this.tsbPGLayMode_Click);
            // 
            // tslairTerminalMid
            // 
            this.tslairTerminalMid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tslairTerminalMid.Image = global::WelviVio.HVAC.Properties.Resources.JMBianyuan;
            this.tslairTerminalMid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tslairTerminalMid.Name = "tslairTerminalMid";
            this.tslairTerminalMid.Size = new System.Drawing.Size(23, 22);
            this.tslairTerminalMid.Text = " ";
            this.tslairTerminalMid.ToolTipText = "基于中心线布置";
            this.tslairTerminalMid.Click += new System.EventHandler(this.tsbtnMidLayMode_Click);
            // 
            // cbTag
            // 
            this.cbTag.AutoSize = true;
            this.cbTag.Location = new System.Drawing.Point(24, 108);
            this.cbTag.Name = "cbTag";
            this.cbTag.Size = new System.Drawing.Size(60, 16);
            this.cbTag.TabIndex = 22;
            this.cbTag.Text = "显示间距";
            this.cbTag.UseVisualStyleBackColor = true;
            this.cbTag.CheckedChanged += new System.EventHandler(this.cbTag_CheckedChanged);
            // 
            // LaySprinklersForms
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(416, 472);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.picBoxpreview);
            this.Controls.Add(this.btnLayArea);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpbxType);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LaySprinklersForms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "喷淋布置";
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grpbxType.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.tsLayMode.ResumeLayout(false);
            this.tsLayMode.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


        private IContainer components;
        protected GroupBox groupBox2;
        protected PictureBox picBoxpreview;
        private GroupBox grpbxType;
        private HYTextBox txtRadius;
        /// <summary>
        /// Set up in the designer to allow negative input with a default of "-2.40", while
        /// txtRadius takes positive input with a default of "0".
        /// </summary>
        private HYTextBox txtOffSet;
        private Label label7;
        private Label label6;
        /// <summary>
        /// Holds type names as strings; btnOk_Click and btnLayArea_Click cast SelectedItem to
        /// string.
        /// </summary>
        private ListBox lsbxType;
        protected Button btnOk;
        protected Button btnCancel;
        protected Button btnLayArea;
        protected Button btnMoreParameter;
        private CheckBox cbRange;
        private ToolStripContainer toolStripContainer1;
        /// <summary>
        /// Holds the five layout-mode buttons whose checked state GetlayType maps to layType 0 to
        /// 4.
        /// </summary>
        private ToolStrip tsLayMode;
        private ToolStripButton tsSingleSprinklers;
        private ToolStripButton tsBatchSprinklers;
        private ToolStripButton tslineSprinklers;
        private ToolStripButton tslSprinklersArea;
        private ToolStripButton tslairTerminalMid;
        private CheckBox cbTag;

    }

}
