/*
 * A Windows Forms dialog for picking a radiator family and type from a caller-supplied tree,
 * entering a height above floor and a distance to the wall, and loading the chosen type into the
 * Revit document when OK is clicked. The constructor adopts the caller's TreeView and restores the
 * last used inputs and selection from user settings. Clicking a family node fills the type list
 * and the preview image. OK checks the text boxes, saves the settings, builds a RadiatorParam,
 * creates the FamilySymbol, reads the layout mode and then sets DialogResult to OK. After the
 * dialog closes, the caller reads the results from the public fields fs, radiatorPara, layType and
 * layWindowParam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using WelviVio.Revit;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.Controls;

using WeldeRex;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 布置散热器
    /// </summary>
    public class LayRadiatorForms : System.Windows.Forms.Form
    {
        /// <summary>
        /// Family type created in doc by LoadRadiatorFamily; it is null when the chosen type could
        /// not be found, and in that case the dialog stays open.
        /// </summary>
        public FamilySymbol fs;

        /// <summary>
        /// Revit document that the chosen type is created in; only the two-argument constructor
        /// sets it.
        /// </summary>
        private Autodesk.Revit.DB.Document doc;

        /// <summary>
        /// Rebuilt on every OK click from the two text boxes and the check box, before any family
        /// is loaded.
        /// </summary>
        public RadiatorParam radiatorPara;

        public LayLineParameter layLineParam;   //连接线参数

        /// <summary>
        /// Only filled when the user-layout button's dialog is shown; otherwise it keeps its
        /// default.
        /// </summary>
        public LayWindowParameter layWindowParam;   //连接散热器两个阀门的水管参数

        /// <summary>
        /// Holds 0 by default, so it reads as system layout if neither toolbar button is checked.
        /// </summary>
        public int layType;  //=0，系统布置；=2，用户布置


        /// <summary>
        /// The instance created in the constructors is replaced by the caller's tree in the
        /// two-argument constructor.
        /// </summary>
        private System.Windows.Forms.TreeView treeView1;

        /// <summary>
        /// Last clicked node whose Tag is a DbFamily. The OK, settings and property code read the
        /// family from here, so it must be set before any of them run.
        /// </summary>
        private System.Windows.Forms.TreeNode oldTreeNode;

        /// <summary>
        /// Reads type parameters and family symbols for a DbFamily; it is null when the
        /// parameterless constructor is used.
        /// </summary>
        private HVACDataReader idataReader;

        /// <summary>
        /// Rebuilt by DisplayProperty each time and passed to ParameterDisplayForm.
        /// </summary>
        private HYPropertys hyPropertys;//属性编辑框

        private DataModel.UserSetting userSetting;

        /// <summary>
        /// Holds the family text at index 0 and the type name at index 1, split from the stored
        /// value "family|type".
        /// </summary>
        private string[] layerValue;//最近一次选择的构件类型

        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.GroupBox groupBox2;
        protected System.Windows.Forms.PictureBox picBoxpreview;
        private System.Windows.Forms.GroupBox groupBox1;
        private HYTextBox txtOff;
        private System.Windows.Forms.Label labelOff;
        private System.Windows.Forms.ListBox listBox;
        protected System.Windows.Forms.Button btnOk;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Button btnMoreParameter;
        private System.Windows.Forms.CheckBox chkBasedOnWindow;
        private System.Windows.Forms.ToolStrip ccStrip;
        private System.Windows.Forms.ToolStripButton tsbtnSystemLayOut;
        private System.Windows.Forms.ToolStripButton tsbtnUserLayOut;
        private HYTextBox txtWallDis;
        private System.Windows.Forms.Label labelWallDis;

        #region 构造函数

        /// <summary>
        /// Leaves doc and idataReader null and never adds the tree to Controls, so this form can
        /// show its layout but cannot load a family.
        /// </summary>
        public LayRadiatorForms()
        {
            treeView1 = new System.Windows.Forms.TreeView();

            userSetting = new DataModel.UserSetting();

            InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);


        }

        public LayRadiatorForms(System.Windows.Forms.TreeView tv, Document doc)
        {
            treeView1 = new System.Windows.Forms.TreeView();

            userSetting = new DataModel.UserSetting();

            InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);

            this.idataReader = new HVACDataReader(doc);

            // ReadSetting only touches the text boxes and the check box, so it can run before the
            // tree is attached.
            ReadSetting();

            treeView1 = tv;

            this.Controls.Add(this.treeView1);

            // The click handler is attached to the caller's tree here, so node clicks on it update
            // this form.
            SetTreeView();

            this.doc = doc;

            // Runs last because it needs the attached tree in order to find and select the
            // remembered node.
            SetDefaultValue();
        }
        #endregion


        #region 初始化参数

        /// <summary>
        /// 读取最近一次使用记录
        /// </summary>
        private void ReadSetting()
        {
            // A stored value replaces the designer defaults of 150 and 60.
            txtOff.Text = userSetting.GetValue(UserSettingName.LayRadiator, UserSettingName.LayRadiator_OffSet);

            txtWallDis.Text = userSetting.GetValue(UserSettingName.LayRadiator, UserSettingName.LayRadiator_DistanceToWall);

            try
            {
                // An unreadable stored value makes Convert.ToBoolean throw, and the empty catch
                // then leaves the check box at its designer state.
                chkBasedOnWindow.Checked = Convert.ToBoolean(userSetting.GetValue(UserSettingName.LayRadiator, UserSettingName.LayRadiator_BasedOnWindow));
            }
            catch (Exception)
            {
            }
        }

        #endregion


        #region 设置TreeView

        /// <summary>
        /// 设置TreeView
        /// </summary>
        private void SetTreeView()
        {
            treeView1.Location = new System.Drawing.Point(14, 16);
            treeView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeView1.Width = 200;
            treeView1.Height = 242;

            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
           
        }

        #endregion

        /// <summary>
        /// 设置默认值
        /// </summary>
        private void SetDefaultValue()
        {
            // String.Split always returns at least one element, so the first check passes for any
            // non-null value. Example: "FamilyA|600" selects node FamilyA and type 600. A family
            // name that itself contains '|' splits wrongly: "A|B|600" looks for node "A" and type
            // "B".
            layerValue = userSetting.GetValue(UserSettingName.LayRadiator_RecentFamilyName, UserSettingName.LayRadiator).Split(new char[] { '|' });
            if (layerValue.Count() > 0)
            {
                System.Windows.Forms.TreeNode node = GetNodeByText(layerValue[0]);
                if (node != null)
                {
                    this.treeView1.SelectedNode = node;
                }
                else if(this.treeView1.Nodes!=null && this.treeView1.Nodes.Count>0)
                {
                    // Used when no node matches the remembered family text, so that the form still
                    // opens with some family selected if the tree has nodes.
                    node = TreeViewTools.GetFirstNode(this.treeView1.Nodes[0]);
                    this.treeView1.SelectedNode =node;
                }
                // This also picks the first type in the list when none is selected, and the
                // remembered type set below then overrides that pick.
                DisPlayImgAndParameter(node);
            }
            if (layerValue.Count() > 1)
            {
                listBox.SelectedItem = layerValue[1];
            }
        }

        /// <summary>
        /// 根据名称查找TreeView节点
        /// </summary>
        /// <param name="strFamilyName"></param>
        /// <returns></returns>
        private System.Windows.Forms.TreeNode GetNodeByText(string strFamilyName)
        {
            System.Windows.Forms.TreeNode tnResult = null;

            // Searches each root and its subtree in turn and stops at the first match.
            foreach (var node in this.treeView1.Nodes)
            {
                tnResult = TreeViewTools.GetSelectedNode((System.Windows.Forms.TreeNode)node, strFamilyName);

                if (tnResult != null)
                {
                    break;
                }
            }
            return tnResult;
        }



        /// <summary>
        /// 节点鼠标单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            DisPlayImgAndParameter(e.Node);
        }

        /// <summary>
        /// 显示图片、构件类型及参数
        /// </summary>
        /// <param name="treeNode"></param>
        protected void DisPlayImgAndParameter(System.Windows.Forms.TreeNode treeNode)
        {
            try
            {
                // Nodes whose Tag is not a DbFamily are ignored, so oldTreeNode and the type list
                // keep the last family.
                if (treeNode != null && treeNode.Tag is DbFamily)
                {
                    System.Drawing.Image img = (treeNode.Tag as DbFamily).Image;
                    this.picBoxpreview.Image = img;

                    DisPlayListBox(treeNode);

                    // The highlight is painted by hand, so the previous node's colours must be
                    // reset before oldTreeNode is moved to the new node.
                    if (oldTreeNode != null)
                    {
                        oldTreeNode.BackColor = System.Drawing.Color.Transparent;
                        oldTreeNode.ForeColor = System.Drawing.Color.Black;
                    }
                    oldTreeNode = treeNode;
                    treeNode.BackColor = System.Drawing.Color.DodgerBlue;
                    treeNode.ForeColor = System.Drawing.Color.White;
                    // Clearing the list in DisPlayListBox drops the old selection, so a newly
                    // clicked family defaults to its first type.
                    if (listBox.SelectedItem == null && listBox.Items.Count > 0)
                    {
                        listBox.SelectedItem = listBox.Items[0];
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void DisPlayListBox(System.Windows.Forms.TreeNode tn)
        {
            if (tn != null && tn.Tag is DbFamily)
            {
                listBox.Items.Clear();
                List<string> ls = (tn.Tag as DbFamily).Symbols;

                // ListSortByNumber sets the display order of the types. The list returned by
                // Symbols is sorted in place and is not copied.
                IComparer<string> myComparer = new ListSortByNumber();

                ls.Sort(myComparer);

                foreach (var item in ls)
                {
                    listBox.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// 显示属性
        /// </summary>
        private void DisplayProperty()
        {
            // Needs oldTreeNode to be set; the only caller checks just the list selection.
            DbFamily df = oldTreeNode.Tag as DbFamily;
            string symbolName = "";

            if (listBox.SelectedItem != null)
            {
                symbolName = listBox.SelectedItem.ToString();
                List<WeldeRex.DbParameter> dbParameterList = new List<WeldeRex.DbParameter>();

                dbParameterList = idataReader.GetSymbolParameter(df, symbolName);

                this.hyPropertys = new HYPropertys();

                // The array is sized for every parameter, but i only advances on entries with a
                // definition and a value, so skipped entries leave no gap in hyPropertys. Example:
                // Value 600 with Unit "mm" is shown as "600 mm".
                HYProperty[] properties = new HYProperty[dbParameterList.Count];

                int i = 0;

                foreach (WeldeRex.DbParameter item in dbParameterList)
                {
                    properties[i] = new HYProperty();

                    if (item != null && item.ParamDefinition != null && item.Value != null)
                    {
                        properties[i].Name = item.ParamDefinition.Name;
                        properties[i].Description = item.ParamDefinition.Name;
                        properties[i].Value = item.Value + " " + item.ParamDefinition.Unit;
                        properties[i].Category = "构件参数";
                        hyPropertys.Add(properties[i]);
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// 点击确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            #region 检查用户输入框
            if ((txtOff.Text.Trim() == "" || txtWallDis.Text.Trim() == ""))
            {
                MessageBox.Show("请正确输入参数！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            #endregion

            // Settings are saved before the family is loaded, so they persist even if loading
            // fails or the dialog stays open.
            WriteSetting();

            SelectRadiatorParam();

            #region 插入构件

            try
            {
                #region 是否已选择构件
                if (listBox.SelectedItem != null && oldTreeNode != null && listBox.SelectedItem.ToString() != "")
                {
                    LoadRadiatorFamily();
                    if (fs == null)
                    {
                        return;
                    }

                    SelectLayType();

                    if (layType != 0 && RevitVersion.Version != "2011")
                    {
                        MessageBox.Show("2011不支持选择'用户布置'", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    // btnOk has no DialogResult of its own, so the form closes only when this line
                    // runs.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("请选择构件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            #endregion
        }

        /// <summary>
        /// 加载构件
        /// </summary>
        private void LoadRadiatorFamily()
        {

            DbFamily df = oldTreeNode.Tag as DbFamily;
            string fn = listBox.SelectedItem.ToString();

            // A missing type returns null here, while a type that is found but fails to create
            // throws. The throw propagates to btnOk_Click's catch and is shown as an error.
            WeldeRex.DbFamilySymbol dfs = idataReader.GetFamilySymbol(df, fn);

            // When the symbol is not found, a message is shown, fs is cleared and the method
            // returns normally. The caller then keeps the dialog open.
            if (dfs != null)
            {
                fs = dfs.Create(doc);
                if (fs == null)
                {
                    throw new Exception("在Revit中加载构件' 失败！");

                }

            }
            else
            {
                MessageBox.Show("未找到构件，请使构件预览可见后再使用本工具！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                fs = null;
                return;
            }
        }

        /// <summary>
        /// 写入用户操作记录
        /// </summary>
        private void WriteSetting()
        {
            try
            {
                string recentfamily = "";

                if (oldTreeNode != null && listBox.SelectedItem != null && listBox.SelectedItem.ToString() != "")
                {
                    // The node text and the type name are joined with '|', the same separator
                    // SetDefaultValue splits on, and stored under the same key pair.
                    recentfamily = oldTreeNode.Text + "|" + listBox.SelectedItem.ToString();
                    userSetting.WriteValue(UserSettingName.LayRadiator_RecentFamilyName, UserSettingName.LayRadiator, recentfamily);

                }
                userSetting.WriteValue(UserSettingName.LayRadiator, UserSettingName.LayRadiator_OffSet, txtOff.Text);
                userSetting.WriteValue(UserSettingName.LayRadiator, UserSettingName.LayRadiator_DistanceToWall, txtWallDis.Text);
                userSetting.WriteValue(UserSettingName.LayRadiator, UserSettingName.LayRadiator_BasedOnWindow, chkBasedOnWindow.Checked.ToString());

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 查看参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMoreParameter_Click(object sender, EventArgs e)
        {
            // hyPropertys is only rebuilt when a type is selected; this check keeps a stale or
            // null set from being shown.
            if (listBox.SelectedItem != null && listBox.SelectedItem.ToString() != "")
            {
                DisplayProperty();
                ParameterDisplayForm pdf = new ParameterDisplayForm(hyPropertys);
                pdf.ShowDialog();
            }
            else
            {
                MessageBox.Show("请选择构件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 开始布管
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLayPipe_Click(object sender, EventArgs e)
        {
            if ((listBox.SelectedItem == null || oldTreeNode == null || listBox.SelectedItem.ToString() == ""))
            {
                MessageBox.Show("请选择构件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

        }

        /// <summary>
        /// 选择布置方式
        /// </summary>
        private void SelectLayType()
        {
            // System layout is checked first, so it wins if both buttons are somehow checked. If
            // neither is checked, layType keeps its earlier value.
            if (tsbtnSystemLayOut.CheckState == CheckState.Checked)
            {
                layType = 0;
                return;
            }
            if (tsbtnUserLayOut.CheckState == CheckState.Checked)
            {
                //布置类型
                layType = 2;
                return;
            }
        }

        /// <summary>
        /// 选择散热器参数
        /// </summary>
        private void SelectRadiatorParam()
        {
            radiatorPara = new RadiatorParam();
            radiatorPara.OffSet = Convert.ToDouble(txtOff.Text.Trim());
            radiatorPara.DistanceToWall = Convert.ToDouble(this.txtWallDis.Text.Trim());
            // The along-window choice is passed on through Tag as a bool.
            radiatorPara.Tag = chkBasedOnWindow.Checked;
        }

        /// <summary>
        /// 查看阀门等管件连接方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLinkMethod_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 阀门等管件连接方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbtnSetToolLink_Click(object sender, EventArgs e)
        {
            LayRadiatorWindowForms lfLor = new LayRadiatorWindowForms(userSetting);
            // The result is copied whether that dialog was confirmed or cancelled.
            lfLor.ShowDialog();
            this.layWindowParam = lfLor.layWindowParameter;
        }

        /// <summary>
        /// 布置方式规则互斥
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ccStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Every item is cast to ToolStripButton, so adding any other kind of item to ccStrip
            // would throw InvalidCastException here. Unchecking all of them and then checking the
            // clicked one leaves exactly one button checked.
            foreach (var item in ccStrip.Items)
            {
                ((ToolStripButton)(ToolStripItem)item).CheckState = CheckState.Unchecked;
            }
            ((ToolStripButton)e.ClickedItem).CheckState = CheckState.Checked;
        }

        /// <summary>
        /// 窗口LOAD隐藏工具栏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayRadiatorForms_Load(object sender, EventArgs e)
        {
            // With the strip hidden, the designer's checked system-layout button stays in effect,
            // so SelectLayType yields 0 unless the check states are changed elsewhere.
            ccStrip.Hide();
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// Builds the layout. chkBasedOnWindow and btnMoreParameter start invisible,
        /// tsbtnSystemLayOut starts checked, btnOk is the Enter key button and btnCancel closes
        /// with Cancel. tsbtnUserLayOut's Click opens the valve-connection dialog, in addition to
        /// the strip's ItemClicked toggle.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayRadiatorForms));
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.labelWallDis = new System.Windows.Forms.Label();
            this.chkBasedOnWindow = new System.Windows.Forms.CheckBox();
            this.btnMoreParameter = new System.Windows.Forms.Button();
            this.labelOff = new System.Windows.Forms.Label();
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.listBox = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ccStrip = new System.Windows.Forms.ToolStrip();
            this.tsbtnSystemLayOut = new System.Windows.Forms.ToolStripButton();
            this.tsbtnUserLayOut = new System.Windows.Forms.ToolStripButton();
            this.picBoxpreview = new System.Windows.Forms.PictureBox();
            this.txtWallDis = new WelviVio.Controls.HYTextBox();
            this.txtOff = new WelviVio.Controls.HYTextBox();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.ccStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.txtWallDis);
            this.groupBox2.Controls.Add(this.labelWallDis);
            this.groupBox2.Controls.Add(this.chkBasedOnWindow);
            this.groupBox2.Controls.Add(this.txtOff);
            this.groupBox2.Controls.Add(this.btnMoreParameter);
            this.groupBox2.Controls.Add(this.labelOff);
            this.groupBox2.Location = new System.Drawing.Point(226, 305);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(185, 114);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "布置参数";
            // 
            // labelWallDis
            // 
            this.labelWallDis.AutoSize = true;
            this.labelWallDis.Location = new System.Drawing.Point(18, 59);
            this.labelWallDis.Name = "labelWallDis";
            this.labelWallDis.Size = new System.Drawing.Size(89, 12);
            this.labelWallDis.TabIndex = 23;
            this.labelWallDis.Text = "距墙距离(mm):";
            // 
            // chkBasedOnWindow
            // 
            this.chkBasedOnWindow.AutoSize = true;
            this.chkBasedOnWindow.Location = new System.Drawing.Point(20, 88);
            this.chkBasedOnWindow.Name = "chkBasedOnWindow";
            this.chkBasedOnWindow.Size = new System.Drawing.Size(60, 16);
            this.chkBasedOnWindow.TabIndex = 22;
            this.chkBasedOnWindow.Text = "沿窗布置";
            this.chkBasedOnWindow.UseVisualStyleBackColor = true;
            this.chkBasedOnWindow.Visible = false;
            // 
            // btnMoreParameter
            // 
            this.btnMoreParameter.Location = new System.Drawing.Point(90, 85);
            this.btnMoreParameter.Name = "btnMoreParameter";
            this.btnMoreParameter.Size = new System.Drawing.Size(89, 23);
            this.btnMoreParameter.TabIndex = 4;
            this.btnMoreParameter.Text = "更多参数...";
            this.btnMoreParameter.UseVisualStyleBackColor = true;
            this.btnMoreParameter.Visible = false;
            this.btnMoreParameter.Click += new System.EventHandler(this.btnMoreParameter_Click);
            // 
            // labelOff
            // 
            this.labelOff.AutoSize = true;
            this.labelOff.Location = new System.Drawing.Point(18, 30);
            this.labelOff.Name = "labelOff";
            this.labelOff.Size = new System.Drawing.Size(83, 12);
            this.labelOff.TabIndex = 17;
            this.labelOff.Text = "离地高度(mm):";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.listBox);
            this.groupBox1.Location = new System.Drawing.Point(226, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(185, 287);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "构件类型";
            // 
            // listBox
            // 
            this.listBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.listBox.FormattingEnabled = true;
            this.listBox.HorizontalScrollbar = true;
            this.listBox.ItemHeight = 12;
            this.listBox.Location = new System.Drawing.Point(7, 20);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(172, 256);
            this.listBox.TabIndex = 9;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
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
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(329, 437);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ccStrip
            // 
            this.ccStrip.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ccStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.ccStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ccStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnSystemLayOut,
            this.tsbtnUserLayOut});
            this.ccStrip.Location = new System.Drawing.Point(14, 435);
            this.ccStrip.Name = "ccStrip";
            this.ccStrip.Padding = new System.Windows.Forms.Padding(0);
            this.ccStrip.Size = new System.Drawing.Size(48, 25);
            this.ccStrip.TabIndex = 14;
            this.ccStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ccStrip_ItemClicked);
            // 
            // tsbtnSystemLayOut
            // 
            this.tsbtnSystemLayOut.Checked = true;
            this.tsbtnSystemLayOut.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbtnSystemLayOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSystemLayOut.Image = WelviVio.HVAC.Properties.Resources.SystemLayOut;
            this.tsbtnSystemLayOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSystemLayOut.Name = "tsbtnSystemLayOut";
            this.tsbtnSystemLayOut.Size = new System.Drawing.Size(23, 22);
            this.tsbtnSystemLayOut.Text = "布置方式";
            this.tsbtnSystemLayOut.ToolTipText = "系统布置";
            // 
            // tsbtnUserLayOut
            // 
            this.tsbtnUserLayOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnUserLayOut.Image = WelviVio.HVAC.Properties.Resources.UserLayOut;
            this.tsbtnUserLayOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnUserLayOut.Name = "tsbtnUserLayOut";
            this.tsbtnUserLayOut.Size = new System.Drawing.Size(23, 22);
            this.tsbtnUserLayOut.Text = "布置方式";
            this.tsbtnUserLayOut.ToolTipText = "用户布置";
            this.tsbtnUserLayOut.Click += new System.EventHandler(this.tsbtnSetToolLink_Click);
            // 
            // picBoxpreview
            // 
            this.picBoxpreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.picBoxpreview.BackColor = System.Drawing.Color.White;
            this.picBoxpreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picBoxpreview.Location = new System.Drawing.Point(14, 263);
            this.picBoxpreview.Name = "picBoxpreview";
            this.picBoxpreview.Size = new System.Drawing.Size(200, 161);
            this.picBoxpreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBoxpreview.TabIndex = 11;
            this.picBoxpreview.TabStop = false;
            // 
            // txtWallDis
            // 
            this.txtWallDis.Efficacious = 2;
            this.txtWallDis.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtWallDis.IsEmpty = false;
            this.txtWallDis.IsInputMinus = true;
            this.txtWallDis.IsInputPlus = false;
            this.txtWallDis.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtWallDis.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtWallDis.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txtWallDis.IsRecord = false;
            this.txtWallDis.IsRemoveZero = true;
            this.txtWallDis.Location = new System.Drawing.Point(99, 56);
            this.txtWallDis.Name = "txtWallDis";
            this.txtWallDis.Prefix = "";
            this.txtWallDis.Size = new System.Drawing.Size(73, 21);
            this.txtWallDis.TabIndex = 24;
            this.txtWallDis.Text = "60";
            // 
            // txtOff
            // 
            this.txtOff.Efficacious = 2;
            this.txtOff.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtOff.IsEmpty = false;
            this.txtOff.IsInputMinus = true;
            this.txtOff.IsInputPlus = false;
            this.txtOff.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtOff.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtOff.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txtOff.IsRecord = false;
            this.txtOff.IsRemoveZero = true;
            this.txtOff.Location = new System.Drawing.Point(99, 27);
            this.txtOff.Name = "txtOff";
            this.txtOff.Prefix = "";
            this.txtOff.Size = new System.Drawing.Size(73, 21);
            this.txtOff.TabIndex = 0;
            this.txtOff.Text = "150";
            // 
            // LayRadiatorForms
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(416, 472);
            this.Controls.Add(this.ccStrip);
            this.Controls.Add(this.picBoxpreview);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LayRadiatorForms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "布置散热器";
            this.Load += new System.EventHandler(this.LayRadiatorForms_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ccStrip.ResumeLayout(false);
            this.ccStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
