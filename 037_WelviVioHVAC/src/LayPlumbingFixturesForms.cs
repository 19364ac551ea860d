/*
 * Shows a dialog where the user picks a plumbing fixture family from a tree supplied by the
 * caller, chooses one of its types, and sets offset, angle increment and reverse options before
 * placing it in a Revit document. Clicking a tree node shows the family's preview image and fills
 * the type list with its symbol names, sorted by ListSortByNumber. The constructor restores the
 * last chosen node, type and option values from user settings, and OK saves them again. On OK the
 * form builds plumbingFixturesPara from the text boxes, creates the FamilySymbol into fs and maps
 * the checked toolbar button to layType. For face-hosted types it also runs SelectPlaneForm to
 * fill planeParameter, and callers read these public fields after the dialog returns.
 */
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.Revit;
using WeldeRex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WelviVio.HVAC.Properties;

namespace WelviVio.HVAC
{
    public class LayPlumbingFixturesForms : Form
    {
        protected GroupBox groupBox2;
        protected PictureBox picBoxpreview;
        private GroupBox groupBox1;
        private HYTextBox tbxOffSet;
        private Label label2;
        private ListBox lstBoxType;
        protected Button btnOk;
        protected Button btnCancel;
        protected Button btnMoreParameter;
        private CheckBox ckbxisReverse;
        private CheckBox ckbxIsSetorRotation;
        private HYTextBox tbxAngle;
        private Label label4;
        /// <summary>
        /// Filled by DbFamilySymbol.Create through its ref parameter in GetSymbol; the value 5
        /// sends btnDefault_Click into the branch that picks a host plane.
        /// </summary>
        public int isOnFace;
        private TreeView treeView;
        /// <summary>
        /// The node whose family is shown now. It is kept so its highlight can be reset when
        /// another node is chosen, and Getp, GetSymbol and SaveUserChoiceRecord read it.
        /// </summary>
        private TreeNode tnCurrent;
        private PlumbingDataReader dataReader;
        private HYPropertys propertyList;
        /// <summary>
        /// Set only when SelectPlaneForm closes with OK.
        /// </summary>
        public ListItemPlane planeParameter;
        public Autodesk.Revit.DB.FamilySymbol fs;
        private Autodesk.Revit.DB.Document doc;
        private DataModel.UserSetting userSetting;
        public PlumbingFixturesParam plumbingFixturesPara;
        public LayAreaParameter layAreaParam;
        public LayLineParameter layLineParam;
        public LayMidParameter layMidParam;
        /// <summary>
        /// Placement mode 0 to 4, which Revit2019ToolTime sets from the checked toolbar button.
        /// </summary>
        public int layType;
        /// <summary>
        /// The saved choice split on '|': index 0 is the tree node text and index 1 is the type
        /// name.
        /// </summary>
        private string[] strRecord;
        private System.ComponentModel.IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripOneLine;
        private ToolStripButton toolStripOneArea;
        private ToolStripButton toolStripTwoLine;
        private ToolStripButton toolStripTwoArea;
        private ToolStripButton toolStripThreeArea;

        /// <summary>
        /// dataReader, doc and the tree contents stay unset here; only the two-argument constructor
        /// loads them.
        /// </summary>
        public LayPlumbingFixturesForms()
        {
            treeView = new TreeView();
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
        }


        /// <summary>
        /// The order matters. The controls must exist before LoadLayParameter writes into them, and
        /// the caller's tree must be attached and wired before SetParaMeter selects a node in it.
        /// </summary>
        public LayPlumbingFixturesForms(TreeView tv, Autodesk.Revit.DB.Document doc)
        {
            // This placeholder tree is replaced by tv below; only tv is added to Controls.
            treeView = new TreeView();
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);

            dataReader = new PlumbingDataReader(doc);

            LoadLayParameter();

            treeView = tv;
            Controls.Add(treeView);

            SetTreeView();

            this.doc = doc;

            SetParaMeter();
        }

        /// <summary>
        /// Restores the last saved offset and angle texts and the reverse flag. A stored value that
        /// is not a valid boolean leaves the check box as designed, because the exception is
        /// swallowed.
        /// </summary>
        private void LoadLayParameter()
        {
            DataModel.UserSetting userSeting = new DataModel.UserSetting();
            // These section and key pairs match the ones SaveUserChoiceRecord writes.
            tbxOffSet.Text = userSeting.GetValue("卫浴设备", "默认偏移");
            tbxAngle.Text = userSeting.GetValue("卫浴设备", "默认角度");
            try
            {
                ckbxisReverse.Checked = Convert.ToBoolean(userSeting.GetValue("卫浴设备", "随机角度"));
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Places the caller's tree in the left column above the preview box and sends node clicks
        /// to the preview and type list.
        /// </summary>
        private void SetTreeView()
        {
            treeView.Location = new Point(14, 16);
            treeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeView.Width = 200;
            treeView.Height = 242;
            treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);
        }

        /// <summary>
        /// Restores the last choice: first the node that TreeViewTools.GetSelectedNode finds for
        /// the saved text, else the first node under the first root. It then restores the saved
        /// type name. For example, the record "Basin|600x450" looks up Basin and then selects
        /// 600x450.
        /// </summary>
        private void SetParaMeter()
        {
            DataModel.UserSetting userSeting = new DataModel.UserSetting();
            strRecord = userSeting.GetValue("用户选择记录", "卫浴设备").Split('|');

            // Split returns at least one element, so this branch also runs when the record is
            // empty, falling back to the first node if the lookup matches nothing.
            if (strRecord.Count() > 0)
            {
                TreeNode tn = getSelectedNível(strRecord[0]);
                if (tn != null)
                {
                    treeView.SelectedNode = tn;
                }
                else
                {
                    if (treeView.Nodes != null && treeView.Nodes.Count > 0)
                    {
                        tn = TreeViewTools.GetFirstNode(treeView.Nodes[0]);
                        treeView.SelectedNode = tn;
                    }
                }
                // Called even when tn is null; DisPlayImgAndParameter then does nothing.
                DisPlayImgAndParameter(tn);
            }
            if (strRecord.Count() > 1)
            {
                // Runs after DisPlayImgAndParameter has filled the list and chosen item 0, so the
                // saved type name can replace that default.
                lstBoxType.SelectedItem = strRecord[1];
            }
        }

        /// <summary>
        /// Searches each root in turn and returns the first match, or null when none matches or the
        /// tree has no roots.
        /// </summary>
        private TreeNode getSelectedNível(string str)
        {
            TreeNode tn = null;
            foreach (TreeNode tnC in treeView.Nodes)
            {
                tn = TreeViewTools.GetSelectedNode(tnC, str);
                if (tn != null)
                {
                    break;
                }
            }
            return tn;
        }

        protected void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            DisPlayImgAndParameter(e.Node);
        }

        /// <summary>
        /// Only nodes tagged with a DbFamily react, and other nodes are ignored. The colours of the
        /// previous node are reset before the new one is highlighted, so at most one node looks
        /// selected. Any exception is swallowed, leaving the form as far as it got.
        /// </summary>
        protected void DisPlayImgAndParameter(TreeNode treeNode)
        {
            try
            {
                if (treeNode != null && treeNode.Tag is DbFamily)
                {
                    Image img = (treeNode.Tag as DbFamily).Image;
                    picBoxpreview.Image = img;
                    LoadParameter(treeNode);
                    if (tnCurrent != null)
                    {
                        tnCurrent.BackColor = Color.Transparent;
                        tnCurrent.ForeColor = Color.Black;
                    }
                    tnCurrent = treeNode;
                    treeNode.BackColor = Color.DodgerBlue;
                    treeNode.ForeColor = Color.White;

                    // LoadParameter has just cleared the list, so this picks the first type by
                    // default and OK can proceed without an explicit click.
                    if (lstBoxType.SelectedItem == null && lstBoxType.Items.Count > 0)
                    {
                        lstBoxType.SelectedItem = lstBoxType.Items[0];
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Replaces the type list with the family's symbol names, sorted by ListSortByNumber before
        /// they are added.
        /// </summary>
        private void LoadParameter(TreeNode e)
        {
            if (e != null && e.Tag is DbFamily)
            {
                lstBoxType.Items.Clear();
                var items = (e.Tag as DbFamily).Symbols;
                IComparer<string> comparerObj = new ListSortByNumber();
                items.Sort(comparerObj);
                foreach (var item in items)
                {
                    lstBoxType.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Builds propertyList for the parameter dialog from the parameters that dataReader returns
        /// for the selected type. Entries without a definition or value are not added, and k counts
        /// only the added entries.
        /// </summary>
        private void Getp()
        {
            var loadedFamily = tnCurrent.Tag as DbFamily;
            string selectSymbol = "";
            if (lstBoxType.SelectedItem != null)
            {
                selectSymbol = lstBoxType.SelectedItem.ToString();
                List<DbParameter> symbolP = new List<DbParameter>();
                symbolP = dataReader.GetSymbolParameter(loadedFamily, selectSymbol);
                propertyList = new HYPropertys();
                HYProperty[] hyp = new HYProperty[symbolP.Count];
                int k = 0;
                foreach (var item in symbolP)
                {
                    hyp[k] = new HYProperty();
                    if (item != null && item.ParamDefinition != null && item.Value != null)
                    {
                        hyp[k].Name = item.ParamDefinition.Name;
                        hyp[k].Description = item.ParamDefinition.Name;
                        hyp[k].Value = item.Value + "(" + item.ParamDefinition.Unit;
                        hyp[k].Category = "几何";
                        propertyList.Add(hyp[k]);
                        k++;
                    }
                }
            }
        }

        /// <summary>
        /// Settings are saved before any check, so even an OK that fails stores the current choice.
        /// LayViewPluginRibbonExecuter throws on offset or angle text that is not a number, and the
        /// catch reports this without closing the dialog.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            SaveUserChoiceRecord();

            try
            {
                LayViewPluginRibbonExecuter();

                if (lstBoxType.SelectedItem != null && tnCurrent != null && "" != lstBoxType.SelectedItem.ToString())
                {
                    GetSymbol();
                    // GetSymbol has already shown a message for a missing type; returning leaves
                    // DialogResult unset, so the dialog stays open.
                    if (fs == null)
                    {
                        return;
                    }

                    // The mode must be read after GetSymbol and before the isOnFace check, which
                    // tests layType.
                    Revit2019ToolTime();

                    // GetSymbol sets isOnFace through Create's ref parameter. When it is 5, a host
                    // plane must be picked, and only layout 0 is allowed unless
                    // RevitVersion.Version is "2015".
                    if (5 == isOnFace)
                    {
                        if ((0 != layType) && (RevitVersion.Version != "2015"))
                        {
                            MessageBox.Show("挂墙安装请选择识别为 设置或拖动 的方式，放置!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        SelectPlaneForm spf = new SelectPlaneForm(layType, tbxOffSet.Text, doc);
                        DialogResult dialogResult = spf.ShowDialog();
                        if (DialogResult.OK == dialogResult)
                        {
                            planeParameter = spf.planeParam;
                        }
                        // A cancelled plane pick closes this form with the same result, so Cancel
                        // there cancels the whole placement.
                        this.DialogResult = dialogResult;
                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    MessageBox.Show("请选择族类型!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Parse errors and the creation failure thrown by GetSymbol end up here, and the
                // form stays open.
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps the checked button to layType: OneLine 0, OneArea 1, TwoLine 2, TwoArea 3,
        /// ThreeArea 4. If none is checked, layType keeps its previous value.
        /// </summary>
        private void Revit2019ToolTime()
        {
            if (toolStripOneLine.CheckState == CheckState.Checked)
            {
                layType = 0;
                return;
            }

            if (toolStripOneArea.CheckState == CheckState.Checked)
            {
                layType = 1;
                return;
            }

            if (toolStripTwoLine.CheckState == CheckState.Checked)
            {
                layType = 2;
                return;
            }

            if (toolStripTwoArea.CheckState == CheckState.Checked)
            {
                layType = 3;
                return;
            }

            if (toolStripThreeArea.CheckState == CheckState.Checked)
            {
                layType = 4;
                return;
            }
        }

        /// <summary>
        /// When the type is not found, only a message is shown and fs is cleared, so the caller
        /// keeps the dialog open.
        /// </summary>
        private void GetSymbol()
        {
            DbFamily loadedFamily = tnCurrent.Tag as DbFamily;
            string selectSymbol = lstBoxType.SelectedItem.ToString();
            DbFamilySymbol dbfs = dataReader.GetFamilySymbol(loadedFamily, selectSymbol);

            if (dbfs != null)
            {
                // Create may change isOnFace. A null result becomes an exception that
                // btnDefault_Click reports.
                fs = dbfs.Create(doc, ref isOnFace);
                if (fs == null)
                {
                    throw new Exception("创建族类型失败！");
                }
            }
            else
            {
                MessageBox.Show("该族类型在系统中不存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                fs = null;
            }
        }

        /// <summary>
        /// Stores the current choice in the '|'-joined form that SetParaMeter splits, so node Basin
        /// with type 600x450 is saved as "Basin|600x450". The record is written only when a node
        /// and a non-empty type are selected, while the three option values are always written.
        /// Errors from the settings store are swallowed.
        /// </summary>
        private void SaveUserChoiceRecord()
        {
            try
            {
                DataModel.UserSetting userSetting = new DataModel.UserSetting();
                string userChoicerecord = "";
                if (tnCurrent != null && lstBoxType.SelectedItem != null && lstBoxType.SelectedItem.ToString() != "")
                {
                    userChoicerecord = tnCurrent.Text + "|" + lstBoxType.SelectedItem.ToString();
                    userSetting.WriteValue("用户选择记录", "卫浴设备", userChoicerecord);
                }
                userSetting.WriteValue("卫浴设备", "默认偏移", tbxOffSet.Text);
                userSetting.WriteValue("卫浴设备", "默认角度", tbxAngle.Text);
                userSetting.WriteValue("卫浴设备", "随机角度", ckbxisReverse.Checked.ToString());
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Getp builds the selected type's parameters and ParameterDisplayForm shows them; without
        /// a selected type only a message is shown.
        /// </summary>
        private void btnDefineParameters_Click(object sender, EventArgs e)
        {
            if (lstBoxType.SelectedItem != null && lstBoxType.SelectedItem.ToString() != "")
            {
                Getp();
                ParameterDisplayForm pdf = new ParameterDisplayForm(propertyList);
                pdf.ShowDialog();
                return;
            }
            MessageBox.Show("请选择族类型!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnAllocationName_Click(object sender, EventArgs e)
        {
            if (lstBoxType.SelectedItem == null || tnCurrent == null || "" == lstBoxType.SelectedItem.ToString())
            {
                MessageBox.Show("请选择族类型!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        /// <summary>
        /// Reads the option boxes into a new plumbingFixturesPara, with Tag carrying the reverse
        /// check box. Angle is read only while its box is enabled, so with rotation unticked Angle
        /// keeps whatever the PlumbingFixturesParam constructor gives it.
        /// </summary>
        private void LayViewPluginRibbonExecuter()
        {
            plumbingFixturesPara = new PlumbingFixturesParam();
            plumbingFixturesPara.OffSet = Convert.ToDouble(tbxOffSet.Text.Trim());
            plumbingFixturesPara.Tag = ckbxisReverse.Checked;
            if (tbxAngle.Enabled)
            {
                plumbingFixturesPara.Angle = Convert.ToDouble(tbxAngle.Text.Trim());
            }
        }

        /// <summary>
        /// The angle increment box can be edited only while rotation is ticked; it starts disabled
        /// in InitializeComponent.
        /// </summary>
        private void ckbxIsSetorRotation_CheckedChanged(object sender, EventArgs e)
        {
            if (ckbxIsSetorRotation.Checked)
            {
                tbxAngle.Enabled = true;
            }
            else
            {
                tbxAngle.Enabled = false;
            }
        }


        /// <summary>
        /// Makes the toolbar act as a radio group: every button is cleared and only the clicked one
        /// is checked, so Revit2019ToolTime finds a single mode.
        /// </summary>
        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            foreach (var item in toolStrip1.Items)
            {
                (item as ToolStripButton).CheckState = CheckState.Unchecked;
            }

            (e.ClickedItem as ToolStripButton).CheckState = CheckState.Checked;
        }

        /// <summary>
        /// Opens the line layout settings and keeps their result in layLineParam.
        /// InitializeComponent wires this handler to the toolStripOneArea button.
        /// </summary>
        private void toolStripOneLine_Click(object sender, EventArgs e)
        {
            LayAirTerminalLineForm layAirTerminalLineForm = new LayAirTerminalLineForm(userSetting, "卫生洁具");
            layAirTerminalLineForm.ShowDialog();
            layLineParam = layAirTerminalLineForm.layLineParameter;

        }

        /// <summary>
        /// Opens the area layout settings and keeps their result in layAreaParam.
        /// </summary>
        private void toolStripTwoArea_Click(object sender, EventArgs e)
        {
            LayAirTerminalAreaForm layAirTerminalAreaForm = new LayAirTerminalAreaForm(userSetting, "卫生洁具");
            layAirTerminalAreaForm.ShowDialog();
            layAreaParam = layAirTerminalAreaForm.layAreaParameter;
        }

        /// <summary>
        /// Opens the in-room layout settings and keeps their result in layMidParam.
        /// </summary>
        private void toolStripThreeArea_Click(object sender, EventArgs e)
        {
            LayAirTerminalMidForm layAirTerminalMidForm = new LayAirTerminalMidForm(userSetting, "卫生洁具");
            layAirTerminalMidForm.ShowDialog();
            layMidParam = layAirTerminalMidForm.layMidParameter;
        }

        /// <summary>
        /// Releases the designer components together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form. The tree sits at the left above the preview box, the type list and
        /// option group are on the right, and the mode toolbar, OK and Cancel run along the bottom.
        /// tbxOffSet starts at 0.20 and tbxAngle at 360.000 until LoadLayParameter overwrites them.
        /// The first toolbar button starts checked, which gives layType 0.
        /// </summary>
        private void InitializeComponent()
        {
           
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayPlumbingFixturesForms));
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.ckbxIsSetorRotation = new System.Windows.Forms.CheckBox();
            this.ckbxisReverse = new System.Windows.Forms.CheckBox();
            this.tbxAngle = new WelviVio.Controls.HYTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbxOffSet = new WelviVio.Controls.HYTextBox();
            this.btnMoreParameter = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.lstBoxType = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.picBoxpreview = new System.Windows.Forms.PictureBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripOneLine = new System.Windows.Forms.ToolStripButton();
            this.toolStripOneArea = new System.Windows.Forms.ToolStripButton();
            this.toolStripTwoLine = new System.Windows.Forms.ToolStripButton();
            this.toolStripTwoArea = new System.Windows.Forms.ToolStripButton();
            this.toolStripThreeArea = new System.Windows.Forms.ToolStripButton();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.ckbxIsSetorRotation);
            this.groupBox2.Controls.Add(this.ckbxisReverse);
            this.groupBox2.Controls.Add(this.tbxAngle);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.tbxOffSet);
            this.groupBox2.Controls.Add(this.btnMoreParameter);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(226, 305);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(185, 114);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "参数管理";
            // 
            // ckbxIsSetorRotation
            // 
            this.ckbxIsSetorRotation.AutoSize = true;
            this.ckbxIsSetorRotation.Location = new System.Drawing.Point(18, 62);
            this.ckbxIsSetorRotation.Name = "ckbxIsSetorRotation";
            this.ckbxIsSetorRotation.Size = new System.Drawing.Size(15, 14);
            this.ckbxIsSetorRotation.TabIndex = 25;
            this.ckbxIsSetorRotation.UseVisualStyleBackColor = true;
            this.ckbxIsSetorRotation.CheckedChanged += new System.EventHandler(this.ckbxIsSetorRotation_CheckedChanged);
            // 
            // ckbxisReverse
            // 
            this.ckbxisReverse.AutoSize = true;
            this.ckbxisReverse.Location = new System.Drawing.Point(18, 89);
            this.ckbxisReverse.Name = "ckbxisReverse";
            this.ckbxisReverse.Size = new System.Drawing.Size(60, 16);
            this.ckbxisReverse.TabIndex = 22;
            this.ckbxisReverse.Text = "是否反向";
            this.ckbxisReverse.UseVisualStyleBackColor = true;
            // 
            // tbxAngle
            // 
            this.tbxAngle.Efficacious = ((short)(-1));
            this.tbxAngle.Enabled = false;
            this.tbxAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbxAngle.IsEmpty = false;
            this.tbxAngle.IsInputMinus = true;
            this.tbxAngle.IsInputPlus = false;
            this.tbxAngle.IsInt = WelviVio.Controls.NumberType.doubles;
            this.tbxAngle.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbxAngle.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.tbxAngle.IsRecord = false;
            this.tbxAngle.IsRemoveZero = true;
            this.tbxAngle.Location = new System.Drawing.Point(99, 58);
            this.tbxAngle.MostValue = new WelviVio.Controls.MostValue(0, 0);
            this.tbxAngle.Name = "tbxAngle";
            this.tbxAngle.Prefix = "";
            this.tbxAngle.Size = new System.Drawing.Size(73, 21);
            this.tbxAngle.TabIndex = 24;
            this.tbxAngle.Text = "360.000";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(40, 62);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 26;
            this.label4.Text = "角度增量：";
            // 
            // tbxOffSet
            // 
            this.tbxOffSet.Efficacious = ((short)(2));
            this.tbxOffSet.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbxOffSet.IsEmpty = false;
            this.tbxOffSet.IsInputMinus = true;
            this.tbxOffSet.IsInputPlus = false;
            this.tbxOffSet.IsInt = WelviVio.Controls.NumberType.doubles;
            this.tbxOffSet.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbxOffSet.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.tbxOffSet.IsRecord = false;
            this.tbxOffSet.IsRemoveZero = true;
            this.tbxOffSet.Location = new System.Drawing.Point(99, 31);
            this.tbxOffSet.MostValue = new WelviVio.Controls.MostValue(0, 0);
            this.tbxOffSet.Name = "tbxOffSet";
            this.tbxOffSet.Prefix = "";
            this.tbxOffSet.Size = new System.Drawing.Size(73, 21);
            this.tbxOffSet.TabIndex = 0;
            this.tbxOffSet.Text = "0.20";
            // 
            // btnMoreParameter
            // 
            this.btnMoreParameter.Location = new System.Drawing.Point(90, 85);
            this.btnMoreParameter.Name = "btnMoreParameter";
            this.btnMoreParameter.Size = new System.Drawing.Size(89, 23);
            this.btnMoreParameter.TabIndex = 4;
            this.btnMoreParameter.Text = "参数...";
            this.btnMoreParameter.UseVisualStyleBackColor = true;
            this.btnMoreParameter.Click += new System.EventHandler(this.btnDefineParameters_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(22, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 12);
            this.label2.TabIndex = 17;
            this.label2.Text = "偏移增量（m）：";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lstBoxType);
            this.groupBox1.Location = new System.Drawing.Point(226, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(185, 287);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "族类型";
            // 
            // lstBoxType
            // 
            this.lstBoxType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstBoxType.FormattingEnabled = true;
            this.lstBoxType.HorizontalScrollbar = true;
            this.lstBoxType.ItemHeight = 12;
            this.lstBoxType.Location = new System.Drawing.Point(7, 20);
            this.lstBoxType.Name = "lstBoxType";
            this.lstBoxType.Size = new System.Drawing.Size(172, 256);
            this.lstBoxType.TabIndex = 9;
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
            this.btnOk.Click += new System.EventHandler(this.btnDefault_Click);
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
            // picBoxpreview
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
            // toolStrip1
            // 
            this.toolStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripOneLine,
            this.toolStripOneArea,
            this.toolStripTwoLine,
            this.toolStripTwoArea,
            this.toolStripThreeArea});
            this.toolStrip1.Location = new System.Drawing.Point(14, 438);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip1.Size = new System.Drawing.Size(117, 25);
            this.toolStrip1.TabIndex = 27;
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // toolStripOneLine
            // 
            this.toolStripOneLine.Checked = true;
            this.toolStripOneLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripOneLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripOneLine.Image = global::WelviVio.HVAC.Properties.Resources.pack_img_14_19;
            this.toolStripOneLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripOneLine.Name = "toolStripOneLine";
            this.toolStripOneLine.Size = new System.Drawing.Size(23, 22);
            this.toolStripOneLine.Text = "toolStripButton1";
            this.toolStripOneLine.ToolTipText = "放置到直线面";
            // 
            // toolStripOneArea
            // 
            this.toolStripOneArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripOneArea.Image = global::WelviVio.HVAC.Properties.Resources.pack_img_14_20;
            this.toolStripOneArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripOneArea.Name = "toolStripOneArea";
            this.toolStripOneArea.Size = new System.Drawing.Size(23, 22);
            this.toolStripOneArea.Text = "toolStripButton1";
            this.toolStripOneArea.ToolTipText = "放置到平面";
            this.toolStripOneArea.Click += new System.EventHandler(this.toolStripOneLine_Click);
            // 
            // toolStripTwoLine
            // 
            this.toolStripTwoLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripTwoLine.Image = global::WelviVio.HVAC.Properties.Resources.pack_img_14_21;
            this.toolStripTwoLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripTwoLine.Name = "toolStripTwoLine";
            this.toolStripTwoLine.Size = new System.Drawing.Size(23, 22);
            this.toolStripTwoLine.Text = "toolStripButton1";
            this.toolStripTwoLine.ToolTipText = "放置到直线面(Revit2019以上)";
            // 
            // toolStripTwoArea
            // 
            this.toolStripTwoArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripTwoArea.Image = global::WelviVio.HVAC.Properties.Resources.pack_img_14_22;
            this.toolStripTwoArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripTwoArea.Name = "toolStripTwoArea";
            this.toolStripTwoArea.Size = new System.Drawing.Size(23, 22);
            this.toolStripTwoArea.Text = "toolStripButton1";
            this.toolStripTwoArea.ToolTipText = "放置到面(Revit2019以上)";
            this.toolStripTwoArea.Click += new System.EventHandler(this.toolStripTwoArea_Click);
            // 
            // toolStripThreeArea
            // 
            this.toolStripThreeArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripThreeArea.Image = global::WelviVio.HVAC.Properties.Resources.pack_img_14_23;
            this.toolStripThreeArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripThreeArea.Name = "toolStripThreeArea";
            this.toolStripThreeArea.Size = new System.Drawing.Size(23, 22);
            this.toolStripThreeArea.Text = "toolStripButton1";
            this.toolStripThreeArea.ToolTipText = "放入房间内";
            this.toolStripThreeArea.Click += new System.EventHandler(this.toolStripThreeArea_Click);
            // 
            // LayPlumbingFixturesForms
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(416, 472);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.picBoxpreview);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LayPlumbingFixturesForms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "卫浴设备放置工具";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
