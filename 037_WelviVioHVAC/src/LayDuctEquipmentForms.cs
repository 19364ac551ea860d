/*
 * Lets the user pick an equipment family and one of its types from a tree supplied by the caller,
 * showing the family's preview image and sorted type names. On OK it turns the choice into a
 * FamilySymbol in the given Revit document, plus an EquipmentParam holding the bottom offset and
 * the check box state. Clicking a tree node whose Tag is a DbFamily makes it the current family in
 * previousTreeNode, which the OK, property table and settings steps all read. The last family text
 * and type name, the offset text and the check box state are written to UserSetting on OK and read
 * back by the two-argument constructor to restore the earlier choice. Callers read fs and
 * equipmentPara after the dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System.Windows.Forms;
using System.Drawing;
using WelviVio.Controls;
using WelviVio.DataModel;
using Autodesk.Revit.DB;


namespace WelviVio.HVAC
{
    public class LayDuctEquipmentForms : System.Windows.Forms.Form
    {
        /// <summary>
        /// 构件的族类型对象。
        /// </summary>
        public FamilySymbol fs;

        /// <summary>
        /// 图纸或者项目文件的doc对象。
        /// </summary>
        Document doc;

        /// <summary>
        /// 要进行集成创建的构件参数集合
        /// </summary>
        public EquipmentParam equipmentPara;

        #region 族树

        /// <summary>
        /// 树状结构控件，用来显示族类表结构。
        /// </summary>
        TreeView treeView = new TreeView();

        /// <summary>
        /// 树状结构节点，用来记录之前选择的结构节点TreeNode对象。
        /// </summary>
        System.Windows.Forms.TreeNode previousTreeNode = null;

        /// <summary>
        /// 族库元素dataReader对象。
        /// </summary>
        private HVACDataReader dataReader;

        /// <summary>
        /// 构件属性控件对象，用来显示属性。
        /// </summary>
        private HYPropertys HYPropertys;

        /// <summary>
        /// 自定义用户配置文件对象。
        /// </summary>
        DataModel.UserSetting userSetting = new DataModel.UserSetting();

        /// <summary>
        /// 自定义用户保存的族结构对象。
        /// </summary>
        string[] userPath;

        #endregion

        private System.ComponentModel.IContainer components;
        protected GroupBox groupBox2;
        protected PictureBox picBoxpreview;
        private GroupBox groupBox1;
        private HYTextBox hYTextBox_offset;
        private Label label10;
        private ListBox listBox_size;
        protected Button btnOk;
        protected Button btnCancel;
        protected Button btnMoreParameter;
        private CheckBox TrueSize_check;

        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public LayDuctEquipmentForms()
        {
            // Sets up only the designer controls; the reader, the document and the caller's tree
            // are not set here.
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
        }

        /// <summary>
        /// 构造函数（接受树状结构控件和文档对象传入）。
        /// </summary>
        /// <param name="tv"></param>
        /// <param name="doc"></param>
        public LayDuctEquipmentForms(TreeView tv, Document doc)
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            dataReader = new HVACDataReader(doc);
            //重构用户保存值
            reset_value();

            // The caller's tree replaces the empty one from the field initializer, so InitControl
            // must run after this assignment to position and wire the tree actually shown.
            this.treeView = tv;
            this.Controls.Add(this.treeView);
            InitControl();
            this.doc = doc;
            // Runs last so the tree is placed and wired before a saved node is selected and
            // highlighted.
            SetTreeViewSelectNode();
        }

        /// <summary>
        /// 重构用户保存值。
        /// </summary>
        private void reset_value()
        {

            // The saved offset text is restored unchecked; an invalid value only fails later in
            // GetCheckValue.
            hYTextBox_offset.Text = userSetting.GetValue("Confiuration", "OffSet");
            try
            {
                // Convert.ToBoolean accepts the "True"/"False" text that UpDataConfigSetting
                // writes; other text throws and is ignored, leaving the check box unchecked as in
                // the designer.
                TrueSize_check.Checked = Convert.ToBoolean(userSetting.GetValue("Confiuration", "TrueSize"));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 初始化设置控件属性。
        /// </summary>
        private void InitControl()
        {
            // Left column above the preview box: 16 + 242 = 258, just above the preview's top at
            // 263.
            treeView.Location = new System.Drawing.Point(14, 16);
            treeView.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right);
            treeView.Width = 200;
            treeView.Height = 242;
            // Only mouse clicks raise this event, not setting SelectedNode in code, which is why
            // SetTreeViewSelectNode calls DisPlayImgAndParameter itself.
            treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);
        }

        /// <summary>
        /// 设置treeView的选择节点。
        /// </summary>
        private void SetTreeViewSelectNode()
        {
            // The saved value has the form "node text|type name" written by UpDataConfigSetting;
            // for "A|B" the tree is searched for A and B is then selected in the type list. Split
            // always returns at least one element, so the first branch runs even when nothing was
            // saved.
            userPath = userSetting.GetValue("User", "Confiuration").Split('|');
            //存在如下两种情况。
            if (userPath.Count() > 0)
            {
                //1、用户保存机电族库路径，进入后然后直接选择；
                System.Windows.Forms.TreeNode node = SearchTreeNode(userPath[0]);
                if (node != null)
                {
                    treeView.SelectedNode = node;
                }
                //2、首次进入p，则将树结构定位第一位，并读取第一个族库。
                else if (treeView.Nodes != null && treeView.Nodes.Count > 0)
                {
                    // Fallback when the saved text matches no node: the node GetFirstNode returns
                    // under the first root.
                    node = LIB.TreeViewTools.GetFirstNode(treeView.Nodes[0]);
                    treeView.SelectedNode = node;
                }
                //加载图片和属性。
                DisPlayImgAndParameter(node);
            }
            //判断是否存在第二个元素.
            if (userPath.Count() > 1)
            {
                // Runs after DisPlayImgAndParameter has filled the list and picked its first item,
                // so a saved type name overrides that default.
                listBox_size.SelectedItem = userPath[1];
            }
        }

        /// <summary>
        /// 根据userSetting中保存的节点元素，树状结构定位该节点。
        /// </summary>
        /// <returns></returns>
        private System.Windows.Forms.TreeNode SearchTreeNode(string setPath)
        {
            System.Windows.Forms.TreeNode getNode = null;
            foreach (System.Windows.Forms.TreeNode node in treeView.Nodes)
            {
                // Stops at the first root whose subtree yields a match, so roots are searched in
                // display order.
                getNode = TreeViewTools.GetSelectedNode(node, setPath);
                if (getNode != null)
                {
                    break;
                }
            }
            return getNode;
        }

        /// <summary>
        /// 节点单击事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            DisPlayImgAndParameter(e.Node);
        }

        /// <summary>
        /// 加载图片和属性。
        /// </summary>
        /// <param name="treeNode"></param>
        protected void DisPlayImgAndParameter(TreeNode treeNode)
        {
            // Errors from the image or the type list are swallowed, which can leave the highlight
            // and previousTreeNode unchanged.
            try
            {
                // Nodes without a DbFamily tag change nothing, so the current family and its type
                // list stay as they were.
                if (treeNode != null && treeNode.Tag is WeldeRex.DbFamily)
                {
                    System.Drawing.Image img = (treeNode.Tag as WeldeRex.DbFamily).Image;
                    this.picBoxpreview.Image = img;
                    //参数赋值。
                    List_dbFamily(treeNode);
                    // The old highlight is reset before the new node is marked, so this path keeps
                    // one node shown in blue and white.
                    if (previousTreeNode != null)
                    {
                        previousTreeNode.BackColor = System.Drawing.Color.Transparent;
                        previousTreeNode.ForeColor = System.Drawing.Color.Black;
                    }
                    // Despite its name, previousTreeNode holds the current family; GetParameter,
                    // GetFamilySymbol and the OK checks all read it.
                    previousTreeNode = treeNode;
                    treeNode.BackColor = System.Drawing.Color.DodgerBlue;
                    treeNode.ForeColor = System.Drawing.Color.White;
                    //初始化选中中结构
                    if (listBox_size.SelectedItem == null && listBox_size.Items.Count > 0)
                    {
                        // List_dbFamily has just cleared the list, so this selects the first type
                        // whenever the family has any.
                        listBox_size.SelectedItem = listBox_size.Items[0];
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 判断执行赋值。
        /// </summary>
        /// <param name="dbFamilyNode"></param>
        private void List_dbFamily(TreeNode dbFamilyNode)
        {
            if (dbFamilyNode != null && dbFamilyNode.Tag is WeldeRex.DbFamily)
            {
                // Cleared first so types from the previously shown family do not remain.
                listBox_size.Items.Clear();
                List<string> symbols = (dbFamilyNode.Tag as WeldeRex.DbFamily).Symbols;
                IComparer<string> comp = new ListSortByNumber(); //创建按数字排序的比较器对象
                // The type names are shown in the comparer's order, not in the order the family
                // provides them.
                symbols.Sort(comp); //用比较器对类型名集合进行排序。
                foreach (string s in symbols)
                {
                    listBox_size.Items.Add(s);
                }
            }
        }

        /// <summary>
        /// 获取属性参数集合。
        /// </summary>
        private void GetParameter()
        {
            // The current family comes from previousTreeNode, which DisPlayImgAndParameter sets.
            WeldeRex.DbFamily curDbFamily = previousTreeNode.Tag as WeldeRex.DbFamily;
            string size = "";
            if (listBox_size.SelectedItem != null)
            {
                size = listBox_size.SelectedItem.ToString();
                List<WeldeRex.DbParameter> parameters = new List<WeldeRex.DbParameter>();
                //根据族名，类型名获取属性参数。
                parameters = dataReader.GetSymbolParameter(curDbFamily, size);
                // A new collection is built on each call, so the table shows only the selected
                // type's parameters.
                HYPropertys = new HYPropertys();
                // The array has one slot per parameter, but a only advances on usable entries, so
                // the next entry reuses a skipped entry's slot; with three parameters and a null
                // Value on the second, slots 0 and 1 are filled and HYPropertys gets two entries.
                HYProperty[] HYProperty1 = new HYProperty[parameters.Count];
                int a = 0;
                foreach (WeldeRex.DbParameter para in parameters)
                {
                    HYProperty1[a] = new HYProperty();
                    if (para != null && para.ParamDefinition != null && para.Value != null)
                    {
                        HYProperty1[a].Name = para.ParamDefinition.Name;
                        HYProperty1[a].Description = para.ParamDefinition.Name;
                        // Value and unit are joined with a space, so a value of 300 with unit mm
                        // shows as "300 mm".
                        HYProperty1[a].Value = para.Value + " " + para.ParamDefinition.Unit;
                        HYProperty1[a].Category = "机电属性";
                        HYPropertys.Add(HYProperty1[a]);
                        a += 1;
                    }
                }
            }
        }

        /// <summary>
        /// “OK”按钮的单击事件。
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Settings are saved before validation, so the offset and check box are stored even
            // when the offset fails to parse or no type is chosen.
            UpDataConfigSetting();
            try
            {
                GetCheckValue();
                if (listBox_size.SelectedItem != null && previousTreeNode != null && "" != listBox_size.SelectedItem.ToString())
                {
                    // Cleared so that a symbol from an earlier attempt cannot let the dialog
                    // close.
                    fs = null;
                    GetFamilySymbol();
                    // Not reached when GetFamilySymbol only showed its message for a missing
                    // symbol, in which case fs is still null.
                    if (fs != null)
                    {
                        // Setting DialogResult closes the modal dialog and returns OK to the
                        // caller, which then reads fs and equipmentPara.
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    MessageBox.Show(@"请选择族文件！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 获取族类型对象。
        /// </summary>
        private void GetFamilySymbol()
        {
            WeldeRex.DbFamily dbFamily = previousTreeNode.Tag as WeldeRex.DbFamily;
            string size = listBox_size.SelectedItem.ToString();
            // The reader resolves the family and type name to a DbFamilySymbol, and Create then
            // yields the FamilySymbol in doc.
            WeldeRex.DbFamilySymbol dbFamilySymbol = dataReader.GetFamilySymbol(dbFamily, size);
            if (dbFamilySymbol != null)
            {
                fs = dbFamilySymbol.Create(doc);
                if (fs == null)
                {
                    // Caught in btnOk_Click, which shows this text and leaves the dialog open.
                    throw new Exception("找不到该族类型！");
                }
            }
            else
            {
                MessageBox.Show(@"无参数族不支持外部参数设置，请选择族类型", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 更新配置文件集合信息。    
        /// </summary>
        private void UpDataConfigSetting()
        {
            // Any write error is swallowed, so btnOk_Click goes on to validation regardless.
            try
            {
                string userPath = "";
                // The family and type are written only when both are chosen; otherwise the earlier
                // saved pair is kept.
                if (previousTreeNode != null && listBox_size.SelectedItem != null && listBox_size.SelectedItem.ToString() != "")
                {
                    // Joined with '|' so that SetTreeViewSelectNode can split it back into node
                    // text and type name.
                    userPath = previousTreeNode.Text + "|" + listBox_size.SelectedItem.ToString();
                    userSetting.WriteValue("User", "Confiuration", userPath);
                }
                userSetting.WriteValue("Confiuration", "OffSet", hYTextBox_offset.Text);
                userSetting.WriteValue("Confiuration", "TrueSize", TrueSize_check.Checked.ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// MoreParamter按钮的单击事件。
        /// </summary>
        private void btnMoreParameter_Click(object sender, EventArgs e)
        {
            // A chosen type is required because GetParameter fills HYPropertys only when one is
            // selected.
            if (listBox_size.SelectedItem != null && listBox_size.SelectedItem.ToString() != "")
            {
                GetParameter();
                ParameterDisplayForm parameterDisplayForm = new ParameterDisplayForm(HYPropertys);
                parameterDisplayForm.ShowDialog();
            }
            else
            {
                MessageBox.Show(@"请选择族文件！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Cancle按钮的单击事件。
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (listBox_size.SelectedItem == null || previousTreeNode == null || "" == listBox_size.SelectedItem.ToString())
            {
                MessageBox.Show(@"请选择族文件！", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        /// <summary>
        /// 获取选择项的值
        /// </summary>
        private void GetCheckValue()
        {
            equipmentPara = new EquipmentParam();
            // Parsed with the current culture after trimming; empty text throws FormatException.
            equipmentPara.OffSet = Convert.ToDouble(hYTextBox_offset.Text.Trim());
            // Tag carries the check box state back to the caller.
            equipmentPara.Tag = TrueSize_check.Checked;
        }

        /// <summary>
        /// Releases the designer components container along with the form and its controls.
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
        /// AcceptButton makes Enter trigger btnOk. btnCancel has DialogResult Cancel and is the
        /// CancelButton, so clicking it or pressing Escape closes the dialog with Cancel. The
        /// offset box starts at "0".
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayDuctEquipmentForms));
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.TrueSize_check = new System.Windows.Forms.CheckBox();
            this.hYTextBox_offset = new WelviVio.Controls.HYTextBox();
            this.btnMoreParameter = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.listBox_size = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.picBoxpreview = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.TrueSize_check);
            this.groupBox2.Controls.Add(this.hYTextBox_offset);
            this.groupBox2.Controls.Add(this.btnMoreParameter);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Location = new System.Drawing.Point(226, 305);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(185, 114);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "实例参数";
            // 
            // TrueSize_check
            // 
            this.TrueSize_check.AutoSize = true;
            this.TrueSize_check.Location = new System.Drawing.Point(20, 71);
            this.TrueSize_check.Name = "TrueSize_check";
            this.TrueSize_check.Size = new System.Drawing.Size(60, 16);
            this.TrueSize_check.TabIndex = 22;
            this.TrueSize_check.Text = "尺寸标注";
            this.TrueSize_check.UseVisualStyleBackColor = true;
            // 
            // hYTextBox_offset
            // 
            this.hYTextBox_offset.Efficacious = 2;
            this.hYTextBox_offset.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hYTextBox_offset.IsEmpty = false;
            this.hYTextBox_offset.IsInputMinus = true;
            this.hYTextBox_offset.IsInputPlus = false;
            this.hYTextBox_offset.IsInt = WelviVio.Controls.NumberType.doubles;
            this.hYTextBox_offset.IsNumber = WelviVio.Controls.InputSelection.number;
            this.hYTextBox_offset.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.hYTextBox_offset.IsRecord = false;
            this.hYTextBox_offset.IsRemoveZero = true;
            this.hYTextBox_offset.Location = new System.Drawing.Point(99, 31);
            this.hYTextBox_offset.MostValue = new WelviVio.Controls.MostValue(0, 0);
            this.hYTextBox_offset.Name = "hYTextBox_offset";
            this.hYTextBox_offset.Prefix = "";
            this.hYTextBox_offset.Size = new System.Drawing.Size(73, 21);
            this.hYTextBox_offset.TabIndex = 0;
            this.hYTextBox_offset.Text = "0";
            // 
            // btnMoreParameter
            // 
            this.btnMoreParameter.Location = new System.Drawing.Point(90, 68);
            this.btnMoreParameter.Name = "btnMoreParameter";
            this.btnMoreParameter.Size = new System.Drawing.Size(89, 23);
            this.btnMoreParameter.TabIndex = 4;
            this.btnMoreParameter.Text = "属性表";
            this.btnMoreParameter.UseVisualStyleBackColor = true;
            this.btnMoreParameter.Click += new System.EventHandler(this.btnMoreParameter_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(22, 34);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(83, 12);
            this.label10.TabIndex = 17;
            this.label10.Text = "设备底部标高";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.listBox_size);
            this.groupBox1.Location = new System.Drawing.Point(226, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(185, 287);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "机电族实例";
            // 
            // listBox_size
            // 
            this.listBox_size.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox_size.FormattingEnabled = true;
            this.listBox_size.HorizontalScrollbar = true;
            this.listBox_size.ItemHeight = 12;
            this.listBox_size.Location = new System.Drawing.Point(7, 20);
            this.listBox_size.Name = "listBox_size";
            this.listBox_size.Size = new System.Drawing.Size(172, 256);
            this.listBox_size.TabIndex = 9;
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
            this.btnCancel.Text = "退出";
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
            // LayDuctEquipmentForms
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(416, 472);
            this.Controls.Add(this.picBoxpreview);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LayDuctEquipmentForms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择机电设备";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
