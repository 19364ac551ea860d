/*
 * Lets the user pick a duct fitting family and one of its types, then creates that type's
 * FamilySymbol in a Revit document. The caller supplies a family tree, the document and a fitting
 * name. Clicking a node whose Tag is a DbFamily shows its preview image and its sorted type names.
 * The last node and type picked for each fitting name are saved in user settings and restored when
 * the form opens. OK or Continue saves the choice and calls LoadFamily, which stores the created
 * symbol in fs for the caller. m_SelectedNode, set when a family node is displayed, is what
 * LoadFamily and the parameter view read.
 */
#pragma warning disable 1591

namespace WelviVio.HVAC
{
    #region Namespaces
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Drawing;
    using Autodesk.Revit.DB;
    using WelviVio.Controls;
    using WelviVio.LIB;
    using WelviVio.LIB.HYControls;
    using WelviVio.DataModel;
    using WeldeRex;
    using Form = System.Windows.Forms.Form;
    using Point = System.Drawing.Point;
    using Color = System.Drawing.Color;

    #endregion

    public class LayDuctFittingForms : Form
    {
        /// <summary>
        /// 族的Symbol对象
        /// </summary>
        public FamilySymbol fs = null;
        /// <summary>
        /// 文档对象
        /// </summary>
        private Document doc = null;
        /// <summary>
        /// TreeView对象
        /// </summary>
        private TreeView m_TreeView = new TreeView();
        /// <summary>
        /// TreeView选中节点对象
        /// </summary>
        private TreeNode m_SelectedNode = null;
        /// <summary>
        /// Revit数据读取对象
        /// </summary>
        private HVACDataReader hvacDataReader = null;
        /// <summary>
        /// Continue button, added and wired only by the three-argument constructor; its click runs
        /// the same steps as OK but sets DialogResult to Retry.
        /// </summary>
        protected Button btnConnect = new Button();
        /// <summary>
        /// Family实例参数
        /// </summary>
        private HYPropertys hYPropertys = null;
        /// <summary>
        /// 用户设置项
        /// </summary>
        private DataModel.UserSetting userSetting = new DataModel.UserSetting();
        /// <summary>
        /// 上一次选择的节点及类型
        /// </summary>
        private string[] prev = null;
        /// <summary>
        /// 风管管件类型
        /// </summary>
        public string fittingType = "90°弯头";
        private System.ComponentModel.IContainer components = null;
        protected PictureBox picBoxpreview;
        private GroupBox groupBoxSymbol;
        private ListBox lbSymbols;
        protected Button btnOk;
        protected Button btnCancel;
        protected Button btnMoreParameter;
        /// <summary>
        /// 构造函数
        /// </summary>
        public LayDuctFittingForms()
        {
            // Builds only the designer controls: no tree, data reader or document is set, and the
            // Continue button is not added.
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public LayDuctFittingForms(TreeView tv, Document doc, string fittingName)
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            hvacDataReader = new HVACDataReader(doc);
            // The caller's TreeView replaces the empty one made by the field initializer and joins
            // this form's controls, so it is disposed with the form.
            m_TreeView = tv;
            this.Controls.Add(m_TreeView);
            InitializeShortcutTreeView();
            this.Controls.Add(btnConnect);
            btnConnect.Location = new Point(69, 289);
            btnConnect.Size = new Size(75, 23);
            btnConnect.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            btnConnect.Click += new EventHandler(btnConnect_Click);
            btnConnect.Text = "继续";
            btnConnect.TabIndex = 2;
            // Makes Continue the Enter-key button in place of the OK button that
            // InitializeComponent set.
            this.AcceptButton = this.btnConnect;
            this.CancelButton = this.btnCancel;
            this.doc = doc;
            // Must be set before the saved choice is restored, because the settings key is derived
            // from fittingType.
            this.fittingType = fittingName;
            SetTreeNodeSelectedNodeAndParameters();
            // Appends the fitting name to the title set in InitializeComponent, so the title reads
            // "布置风管管件-四通" for a four-way fitting.
            this.Text += "-" + fittingType;
        }
        #region treeView事件
        /// <summary>
        /// 初始化树状列表
        /// </summary>
        private void InitializeShortcutTreeView()
        {
            m_TreeView.Location = new Point(14, 12);
            m_TreeView.Anchor = AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Top;
            m_TreeView.Width = 180;
            m_TreeView.Height = 262;
            // Fixes the tree's size and anchors so it fills the left column, beside the preview
            // and type list that start at x=205.
            m_TreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);
        }
        /// <summary>
        /// 从配置ini文件中读取之前用户选过的节点及类型
        /// </summary>
        private void SetTreeNodeSelectedNodeAndParameters()
        {
            // The stored value has the form "node text|type name", as written by
            // WriteSelectedNodeAndSymbol; index 0 names the node and index 1 the type.
            prev = userSetting.GetValue("RevitCreate", GetFittingKeyName(fittingType)).Split('|');
            if (prev.Count() > 0)
            {
                //展开查找节点
                var node = SearchTreeNode(prev[0]);
                //选择节点
                if (node != null)
                {
                    this.m_TreeView.SelectedNode = node;
                }
                else if (m_TreeView.Nodes != null && m_TreeView.Nodes.Count > 0)
                {
                    // When the saved node text is not found, falls back to the node that
                    // TreeViewTools.GetFirstNode returns for the first root.
                    node = TreeViewTools.GetFirstNode(m_TreeView.Nodes[0]);
                    this.m_TreeView.SelectedNode = node;
                }
                // Runs even when node is still null, which DisPlayImgAndParameter ignores.
                DisPlayImgAndParameter(node);
            }
            //选择类型
            if (prev.Count() > 1)
            {
                // Has to follow DisPlayImgAndParameter, which filled the list and picked its first
                // item; the saved type name then replaces that pick.
                lbSymbols.SelectedItem = prev[1];
            }
        }
        /// <summary>
        /// 展开查找节点
        /// </summary>
        private TreeNode SearchTreeNode(string nodeName)
        {
            TreeNode result = null;
            foreach (TreeNode node in m_TreeView.Nodes)
            {
                // Searches each root's subtree in turn and stops at the first match, so with
                // duplicate node texts a node under an earlier root is chosen.
                result = TreeViewTools.GetSelectedNode(node, nodeName);
                if (result != null)
                    break;
            }
            return result;
        }

        /// <summary>
        /// tv_FamilyCatalog单击事件，显示鼠标点击节点的信息
        /// </summary>
        protected void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            DisPlayImgAndParameter(e.Node);
        }
        /// <summary>
        /// 显示预览图片及类型选项
        /// 并记录节点和上一次选择的节点
        /// </summary>
        /// <param name="treeNode"></param>
        protected void DisPlayImgAndParameter(TreeNode treeNode)
        {
            try
            {
                if (treeNode != null)
                {
                    // A node whose Tag is not a DbFamily changes nothing: the preview, the type
                    // list and the highlight stay as they were.
                    if (treeNode.Tag is DbFamily)
                    {
                        System.Drawing.Image img = (treeNode.Tag as DbFamily).Image;
                        picBoxpreview.Image = img;
                        SetSymbolList(treeNode);
                        // Only one node is highlighted at a time: the previous one gets its
                        // default colors back before the new one turns white on blue.
                        if (m_SelectedNode != null)
                        {
                            m_SelectedNode.BackColor = Color.Transparent;
                            m_SelectedNode.ForeColor = Color.Black;
                        }
                        m_SelectedNode = treeNode;
                        treeNode.BackColor = Color.DodgerBlue;
                        treeNode.ForeColor = Color.White;

                        //自动选择第一个类型
                        if (lbSymbols.SelectedItem == null && lbSymbols.Items.Count > 0)
                        {
                            lbSymbols.SelectedItem = lbSymbols.Items[0];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 显示Symbol选项
        /// </summary>
        /// <param name="e"></param>
        private void SetSymbolList(TreeNode e)
        {
            // 判断所选节点
            if (e != null && e.Tag is DbFamily)
            {
                // 清空类型列表
                lbSymbols.Items.Clear();
                // 获得当前节点族数据
                var family = e.Tag as DbFamily;
                List<string> symbols = family.Symbols;
                // The type names are sorted with ListSortByNumber before being added, so the list
                // shows them in that comparer's order.
                IComparer<string> comparer = new ListSortByNumber();
                symbols.Sort(comparer);
                foreach (string type in symbols)
                {
                    lbSymbols.Items.Add(type);
                }
            }
        }
        #endregion

        #region 族样板文件操作
        /// <summary>
        /// 读取类型参数
        /// </summary>
        private void DisplayTypeProperties()
        {
            // Relies on m_SelectedNode having been set by DisPlayImgAndParameter;
            // btnMoreParameter_Click checks only the list selection before calling this.
            DbFamily dbfamily = m_SelectedNode.Tag as DbFamily;
            string stype = "";
            if (lbSymbols.SelectedItem != null)
            {
                stype = lbSymbols.SelectedItem.ToString();
                List<DbParameter> list = new List<DbParameter>();
                list = hvacDataReader.GetSymbolParameter(dbfamily, stype);
                // 转换DbParameter为HYProperty对象
                hYPropertys = new HYPropertys();
                // The array is sized for every parameter, but only entries with both a definition
                // and a value are added to hYPropertys and advance q; the slot of a skipped entry
                // is reused by the next one.
                HYProperty[] hyps = new HYProperty[list.Count];
                int q = 0;
                foreach (DbParameter param in list)
                {
                    hyps[q] = new HYProperty();
                    // 防止出现null
                    if (param != null)
                    {
                        if (param.ParamDefinition == null) continue;
                        if (param.Value == null) continue;
                        hyps[q].Name = param.ParamDefinition.Name;
                        hyps[q].Description = param.ParamDefinition.Name;
                        // Shows the value with its unit appended: a Value of 500 and a Unit of
                        // "mm" give "500 mm".
                        hyps[q].Value = param.Value + " " + param.ParamDefinition.Unit;
                        hyps[q].Category = "族参数";
                        hYPropertys.Add(hyps[q]);
                        q++;
                    }
                }
            }
        }
        /// <summary>
        /// 载入/放置族
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The choice is saved before the checks and the load, so it is remembered even if
            // creating the family then fails.
            WriteSelectedNodeAndSymbol();
            try
            {
                // An empty type name counts as no selection, the same as no item or no family
                // node.
                if (lbSymbols.SelectedItem != null && m_SelectedNode != null && "" != lbSymbols.SelectedItem.ToString())
                {
                    // 把族载入到项目中
                    LoadFamily();
                    // Reached only when LoadFamily returns normally; Continue sets Retry at this
                    // point instead, and both leave the created symbol in fs.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("请选择族类型 ! ", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 把族载入到项目中
        /// </summary>
        private void LoadFamily()
        {
            DbFamily dbfamily = m_SelectedNode.Tag as DbFamily;
            string stype = lbSymbols.SelectedItem.ToString();
            // Looks up the selected type name in the chosen family through the data reader; null
            // means the family has no type by that name.
            var fsym = hvacDataReader.GetFamilySymbol(dbfamily, stype);
            if (null != fsym)
            {
                // fs is the public result the caller reads after the dialog closes. When the type
                // is missing, the button handlers catch the exception below and show its message;
                // DialogResult is not set, so the dialog stays open.
                fs = fsym.Create(doc);
                if (fs == null)
                {
                    throw new Exception("创建族失败 .");
                }
            }
            else
            {
                throw new Exception("该族无此类型.");
            }
        }
        #endregion
        #region 按钮相关事件
        /// <summary>
        /// 写入本次所选择的节点与类型
        /// </summary>
        private void WriteSelectedNodeAndSymbol()
        {
            try
            {
                var value = "";
                if (m_SelectedNode != null && lbSymbols.SelectedItem != null && lbSymbols.SelectedItem.ToString() != "")
                {
                    // A node text of "Elbow" and a type of "Standard" are stored as
                    // "Elbow|Standard" under the fitting's key in section "RevitCreate".
                    value = m_SelectedNode.Text + "|" + lbSymbols.SelectedItem.ToString();
                    //写ini配置
                    userSetting.WriteValue("RevitCreate", GetFittingKeyName(fittingType), value);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 显示更多参数
        /// </summary>
        private void btnMoreParameter_Click(object sender, EventArgs e)
        {
            if (lbSymbols.SelectedItem != null && lbSymbols.SelectedItem.ToString() != "")
            {
                //初始化hYProperties类型参数
                DisplayTypeProperties();
                // hYPropertys is rebuilt from the type selected now each time the button is
                // clicked, before the modal parameter window opens.
                ParameterDisplayForm frm = new ParameterDisplayForm(hYPropertys);
                frm.ShowDialog();
            }
            else
            {
                MessageBox.Show("请选择族类型 ! ", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // Checks only that a family node and a non-empty type are chosen, and shows the same
            // prompt as the other buttons when they are not.
            if (lbSymbols.SelectedItem == null || m_SelectedNode == null || "" == lbSymbols.SelectedItem.ToString())
            {
                MessageBox.Show("请选择族类型 ! ", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        /// <summary>
        /// 放置族
        /// </summary>
        protected void btnConnect_Click(object sender, EventArgs e)
        {
            WriteSelectedNodeAndSymbol();
            try
            {
                if (lbSymbols.SelectedItem != null && m_SelectedNode != null && "" != lbSymbols.SelectedItem.ToString())
                {
                    // 把族载入到项目中
                    LoadFamily();
                    // Same steps as btnOk_Click, with Retry set as the dialog result instead of
                    // OK.
                    DialogResult = DialogResult.Retry;
                }
                else
                {
                    MessageBox.Show("请选择族类型 ! ", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 取得风管管件对应键值
        /// </summary>
        /// <param name="fittingType"></param>
        /// <returns></returns>
        private string GetFittingKeyName(string fittingType)
        {
            // The six listed names are returned as they are; any other name, null included, maps
            // to "90°弯头", so all such fittings share one saved choice.
            string keyName = "90°弯头";
            // 风管管件
            switch (fittingType)
            {
                case "90°弯头":
                    keyName = "90°弯头";
                    break;
                case "四通":
                    keyName = "四通";
                    break;
                case "羽毛":
                    keyName = "羽毛";
                    break;
                case "静压箱":
                    keyName = "静压箱";
                    break;
                case "帆布接头":
                    keyName = "帆布接头";
                    break;
                case "Y形正三通":
                    keyName = "Y形正三通";
                    break;
            }
            return keyName;
        }
        #endregion

        #region 窗体设计
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when managed resources are released; base.Dispose
            // then disposes the child controls, including the caller's tree.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 初始化窗体控件
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayDuctFittingForms));
            this.btnMoreParameter = new Button();
            this.groupBoxSymbol = new HYGroupBoxBlackSide();
            this.lbSymbols = new ListBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.picBoxpreview = new PictureBox();
            this.groupBoxSymbol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).BeginInit();
            this.SuspendLayout();
            // btnMoreParameter
            this.btnMoreParameter.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnMoreParameter.Location = new Point(316, 289);
            this.btnMoreParameter.Name = "btnMoreParameter";
            this.btnMoreParameter.Size = new Size(89, 23);
            this.btnMoreParameter.TabIndex = 8;
            this.btnMoreParameter.Text = "更多参数";
            this.btnMoreParameter.UseVisualStyleBackColor = true;
            this.btnMoreParameter.Click += new EventHandler(this.btnMoreParameter_Click);
            // groupBoxSymbol
            this.groupBoxSymbol.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.groupBoxSymbol.Controls.Add(this.lbSymbols);
            this.groupBoxSymbol.Location = new Point(205, 179);
            this.groupBoxSymbol.Name = "groupBoxSymbol";
            this.groupBoxSymbol.Size = new Size(197, 95);
            this.groupBoxSymbol.TabIndex = 13;
            this.groupBoxSymbol.TabStop = false;
            this.groupBoxSymbol.Text = "族类型";
            // lbSymbols
            this.lbSymbols.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.lbSymbols.FormattingEnabled = true;
            this.lbSymbols.HorizontalScrollbar = true;
            this.lbSymbols.ItemHeight = 12;
            this.lbSymbols.Location = new Point(7, 20);
            this.lbSymbols.Name = "lbSymbols";
            this.lbSymbols.Size = new Size(184, 64);
            this.lbSymbols.TabIndex = 9;
            // btnOk
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Location = new Point(152, 289);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // btnCancel
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(235, 289);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // picBoxpreview
            this.picBoxpreview.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picBoxpreview.BackColor = Color.White;
            this.picBoxpreview.BorderStyle = BorderStyle.FixedSingle;
            this.picBoxpreview.Location = new Point(205, 12);
            this.picBoxpreview.Name = "picBoxpreview";
            this.picBoxpreview.Size = new Size(200, 161);
            this.picBoxpreview.SizeMode = PictureBoxSizeMode.Zoom;
            this.picBoxpreview.TabIndex = 11;
            this.picBoxpreview.TabStop = false;
            // LayDuctFittingForms
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(411, 329);
            this.Controls.Add(this.picBoxpreview);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnMoreParameter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBoxSymbol);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LayDuctFittingForms";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "布置风管管件";
            this.groupBoxSymbol.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
