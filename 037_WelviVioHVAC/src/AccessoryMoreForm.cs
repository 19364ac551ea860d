/*
 * Shows a dialog where the user picks a family from a catalog tree and an icon list, then creates
 * a family symbol in the Revit document and leaves it in fs for the caller. The constructor uses
 * the accessory type to choose which data readers and family category to query. It may merge a
 * second tree, flattens the nodes into lstNode, and fills the list view from nodes whose Tag is a
 * DbFamily. Tree and list selections stay in step through shared nodeOld and lvi. OK, Enter, or a
 * double click on a leaf node or list item all go through btnOk_Click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
    public class AccessoryMoreForm:System.Windows.Forms.Form
    {
        #region VarDefind

        /// <summary>
        /// Output of the dialog: set by LoadFamily just before the form closes with
        /// DialogResult.OK, so callers should read it only after an OK result.
        /// </summary>
        public FamilySymbol fs;
        private Document m_document;
        private string sType;
        private string sChooseType;
        private TreeView tv = null;
        private ListViewItem lvi = null;
        /// <summary>
        /// Node currently painted with the highlight colours; the select handlers repaint it white
        /// and black before moving the highlight elsewhere.
        /// </summary>
        private TreeNode nodeOld = null; //原来选中的节点
        private HVACDataReader hVACDataReader;
        private PlumbingDataReader plumbingDataReader;
        public string strFamilyName;
        /// <summary>
        /// Master list of nodes built once by InitTreeViewWithLitView; the search box always
        /// filters from this list, so clearing the tree never loses entries.
        /// </summary>
        private List<TreeNode> lstNode;
        /// <summary>
        /// Set true once any list item has been selected and never reset in the shown code, so the
        /// fallback branch in listView_SelectedIndexChanged runs only until the first list
        /// selection.
        /// </summary>
        private bool bFlag = false;

        #endregion

        #region 方法

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, // handle to destination window 
            int Msg, // message
            int wParam, // first message parameter
            int lParam // second message parameter
        );

        /// <summary>
        /// 改变Listview的宽和高
        /// </summary>
        /// <param name="lst">Listview对象</param>
        /// <param name="x">宽</param>
        /// <param name="y">高</param>
        public static void SetListViewSpacing(ListView lst, int x, int y)
        {
            // Packs width into the high 16 bits and height into the low 16 bits of lParam, e.g.
            // x=110, y=90 gives 110*65536+90 = 7209050.
            SendMessage(lst.Handle.ToInt32(), 0x1035, 0, (x << 16) + y);
        }

        #endregion

        #region 构造函数
        public AccessoryMoreForm()
        {
            sType = string.Empty;
            sChooseType = string.Empty;
            strFamilyName = string.Empty;
            InitializeComponent();
            
            HYProcessTools processTools = new HYProcessTools();
            processTools.ShowInTaskbarChange(this);
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
        }

        #region 明细菜单
        public AccessoryMoreForm(Document doc, string accessoryType,string chooseType)
        {
            sType = string.Empty;
            sChooseType = string.Empty;
            strFamilyName = string.Empty;
            InitializeComponent();
         
            HYProcessTools processTools = new HYProcessTools();
            processTools.ShowInTaskbarChange(this);
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            m_document = doc;
            sType = accessoryType;
            sChooseType = chooseType;
            // accessoryType must match one of these cases, because every step after the switch
            // reads tv and it stays null otherwise.
            switch (sType)
            {
                case "Hvac":
                    this.Text = "添加风管管件";
                    groupBox2.Text = "添加风管管件";
                    groupBox1.Text = "风管管件目录";
                    if (hVACDataReader == null)
                    {
                        hVACDataReader = new HVACDataReader(m_document);
                    }

                    tv = hVACDataReader.GetFamilyAllInfoTree(FamilyType.AirPipingFamily);
                    break;
                case "Air":
                    // Both branches query the same AirPlantFamily tree; only the captions and the
                    // OK button text differ.
                    if (sChooseType == "风口")
                    {
                        this.Text = "添加风口";
                        groupBox2.Text = "添加风口";
                        groupBox1.Text = "风口目录";
                        this.btnOk.Text = "确定放置";

                        if (hVACDataReader == null)
                        {
                            hVACDataReader = new HVACDataReader(m_document);
                        }

                        tv = hVACDataReader.GetFamilyAllInfoTree(FamilyType.AirPlantFamily);
                    }
                    else
                    {
                        this.Text = "添加风阀附件";
                        groupBox2.Text = "添加风口";
                        groupBox1.Text = "风口目录";
                        if (hVACDataReader == null)
                        {
                            hVACDataReader = new HVACDataReader(m_document);
                        }

                        tv = hVACDataReader.GetFamilyAllInfoTree(FamilyType.AirPlantFamily);
                    }

                    break;
                case "AirTerminal":
                    this.Text = "添加风口";
                    groupBox2.Text = "添加风口";
                    groupBox1.Text = "风口目录";
                    this.btnOk.Text = "确定放置";
                    if (hVACDataReader == null)
                    {
                        hVACDataReader = new HVACDataReader(m_document);
                    }

                    tv = hVACDataReader.GetFamilyAllInfoTree(FamilyType.AirPlantFamily);
                    if (plumbingDataReader == null)
                    {
                        plumbingDataReader = new PlumbingDataReader(m_document);
                    }

                    // Adds the plumbing reader's air-terminal nodes to the HVAC tree, so this
                    // dialog lists families from both readers.
                    MergeTreeView(ref tv,
                        plumbingDataReader.GetFamilyAllInfoTree(FamilyType.AirPlantFamily));
                    break;
                case "Plumbing":
                    this.Text = "添加水管管件";
                    groupBox2.Text = "添加水管管件";
                    groupBox1.Text = "水管管件目录";
                    if (plumbingDataReader == null)
                    {
                        plumbingDataReader = new PlumbingDataReader(m_document);
                    }

                    tv = plumbingDataReader.GetFamilyAllInfoTree(FamilyType.PlumbingPipingFamily);
                    break;
                case "PlumbingEquipment":
                    this.Text = "添加水管附件";
                    groupBox2.Text = "添加水管附件";
                    groupBox1.Text = "水管附件目录";
                    if (plumbingDataReader == null)
                    {
                        plumbingDataReader = new PlumbingDataReader(m_document);
                    }

                    tv = plumbingDataReader.GetFamilyAllInfoTree(FamilyType.PlumbingEquipementFamily1);
                    break;
                case "PlatingAccessories":
                    this.Text = "添加水管附属";
                    groupBox2.Text = "添加水管附属";
                    groupBox1.Text = "水管附属目录";
                    if (plumbingDataReader == null)
                    {
                        plumbingDataReader = new PlumbingDataReader(m_document);
                    }

                    tv = plumbingDataReader.GetFamilyAllInfoTree(FamilyType.PlumbingFixtureFamily);
                    if (hVACDataReader == null)
                    {
                        hVACDataReader = new HVACDataReader(m_document);
                    }

                    MergeTreeView(ref tv,
                        hVACDataReader.GetFamilyAllInfoTree(FamilyType.PlumbingFixtureFamily));
                    break;
            }
            // Order matters: the tree is flattened first, then hosted in panel1, then wired to
            // handlers and given a default selection, and only then is the list view filled from
            // its nodes.
            InitTreeViewWithLitView();
            panel1.Controls.Add(tv);
            InitTreeView(tv);
            SetListView(tv);
        }
        #endregion

        #endregion

        /// <summary>
        /// 搜索初始化
        /// </summary>
        private void InitTreeViewWithLitView()
        {
            // Collects the nodes returned for every top-level node into lstNode, then rebuilds tv
            // from that list so the tree and the search index hold the same nodes.
            lstNode= new List<TreeNode>();
            foreach (TreeNode o in tv.Nodes)
            {
                lstNode.AddRange(TreeViewTools.GetAllChildNode(o));
            }
            tv.Nodes.Clear();
            foreach (TreeNode o in lstNode)
            {
                tv.Nodes.Add(o);
            }
        }

        /// <summary>
        /// 合并列表
        /// </summary>
        /// <param name="combine"></param>
        /// <param name="main"></param>
        private void MergeTreeView( ref TreeView combine,TreeView main)
        {
            foreach (TreeNode o in main.Nodes)
            {
                // Contains compares node references, so a node from main is skipped only if that
                // same object is already in combine, not one with the same text.
                if (combine.Nodes.Contains(o) == false)
                {
                    combine.Nodes.Add(o);
                }
            }
        }
        /// <summary>
        /// 初始化ListView列表菜单
        /// </summary>
        /// <param name="e">树列表</param>
        private void SetListView(TreeView e)
        {
            // Local list shadows the lstNode field, so filling the list view never changes the
            // search index.
            List<TreeNode> lstNode = new List<TreeNode>();
            foreach (TreeNode o in e.Nodes)
            {
                lstNode.AddRange(TreeViewTools.GetAllChildNode(o));
            }

            listView.Items.Clear();
            foreach (TreeNode o in lstNode)
            {
                // Only nodes tagged with a DbFamily become list items; folder or category nodes
                // without such a tag are left out.
                if (o.Tag is WeldeRex.DbFamily)
                {
                    var family = o.Tag as WeldeRex.DbFamily;
                    // The family name is both the image key and the item text, and
                    // treeView_AfterSelect and listView_SelectedIndexChanged match tree and list
                    // by that text.
                    listView.LargeImageList.Images.Add(family.Name, family.Image);
                    ListViewItem item = new ListViewItem();
                    item.Text = family.Name;
                    item.Tag = family;
                    item.ImageKey = family.Name;
                    listView.Items.Add(item);
                    // Spacing is the 80x80 image size plus 30 horizontally and 10 vertically, e.g.
                    // 110 by 90; it is recomputed for each added item with the same result.
                    SetListViewSpacing(listView, listView.LargeImageList.ImageSize.Width + 30,
                        listView.LargeImageList.ImageSize.Height + 10);
                }
            }
        }

        /// <summary>
        /// 初始化TreeViewMenu菜单
        /// </summary>
        /// <param name="e">树列表</param>
        private void InitTreeView(TreeView e)
        {
            e.Dock = DockStyle.Fill;
            e.FullRowSelect = true;
            // Removing each handler before adding it keeps InitTreeView re-entrant, since the
            // search handler calls it again on the same tree; without the removal each search
            // would attach the handlers one more time.
            e.AfterSelect -= treeView_AfterSelect;
            e.AfterSelect += treeView_AfterSelect; //加载默认
            e.BeforeSelect -= treeView_BeforeSelect;
            e.BeforeSelect += treeView_BeforeSelect; //加载树的节点更改事件

            e.NodeMouseDoubleClick -= treeView_NodeMouseDoubleClick;
            e.NodeMouseDoubleClick += treeView_NodeMouseDoubleClick; //双击事件
            if (e.Nodes != null && e.Nodes.Count > 0)
            {
                // Default selection is whatever TreeViewTools.GetFirstNode returns for the first
                // root. Setting SelectedNode raises AfterSelect, which pre-selects the matching
                // list item.
                TreeNode rootNode = e.Nodes[0];
                nodeOld = TreeViewTools.GetFirstNode(rootNode);
                e.SelectedNode = nodeOld;
            }
        }

        #region 初始化筛选

        protected void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            foreach (ListViewItem item in listView.Items)
            {
                // Selecting list items here raises listView.SelectedIndexChanged, which repaints
                // both views and updates lvi. With MultiSelect off, only one item stays selected.
                if (item.Text == e.Node.Text)
                {
                    item.Selected = true;
                }
                else
                {
                    item.Selected = false;
                }
            }
        }

        protected void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (nodeOld != null)
            {
                nodeOld.BackColor = System.Drawing.Color.White;
                nodeOld.ForeColor = System.Drawing.Color.Black;
            }
        }

        #endregion

        #region 双击事件
        protected void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only leaf nodes with no child nodes trigger placement; double-clicking a branch just
            // expands or collapses it.
            if (e.Node.Nodes == null || e.Node.Nodes.Count < 1)
            {
                tv.SelectedNode = e.Node;
                btnOk_Click(null, null);
            }
        }
        #endregion
        /// <summary>
        /// 搜索文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSearchTree_TextChanged(object sender, EventArgs e)
        {
            tv.Nodes.Clear();
            listView.Items.Clear();
            foreach (TreeNode node in lstNode)
            {
                // Matches on node Name, not Text. An empty or all-space box matches every node,
                // because Contains("") is true, so clearing the search restores the full list.
                if (node.Name.Contains(txtSearchTree.Text.Trim()))
                {
                    // Adds clones rather than the nodes in lstNode, so the master list keeps its
                    // own node objects for later searches.
                    tv.Nodes.Add((TreeNode)node.Clone());
                }
            }

            InitTreeView(tv);
            SetListView(tv);
        }

        /// <summary>
        /// 点击确定放置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The form closes only on success. LoadFamily reports missing selections or unloaded
            // families itself and returns false, leaving the dialog open.
            if (LoadFamily())
            {
                DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #region 加载选取的族
        /// <summary>
        /// 加载选取的族
        /// </summary>
        /// <returns></returns>
        private bool LoadFamily()
        {
            // lvi is set only by listView_SelectedIndexChanged, so nothing can be placed until a
            // list item has been selected at least once.
            if (lvi == null)
            {
                BelbeTec.Information("未选择族对象!");
                return false;
            }
            WeldeRex.DbFamily family = lvi.Tag as WeldeRex.DbFamily;
            WeldeRex.DbFamilySymbol familySymbol = null;
            // The HVAC reader is used whenever it exists; the plumbing reader is used only for the
            // plumbing cases, which never create an HVAC reader.
            if (hVACDataReader == null)
            {
                familySymbol = plumbingDataReader.GetFirstFamilySymbol(family);
            }
            else
            {
                familySymbol = hVACDataReader.GetFirstFamilySymbol(family);
            }

            if (familySymbol != null)
            {
                fs = familySymbol.Create(m_document);
                if (fs == null)
                {
                    // A symbol that the reader found but that yields no FamilySymbol in the
                    // document is treated as an error and thrown, rather than shown as a message.
                    throw new Exception("载入族未发现!");
                }

                return true;
            }
            else
            {
                BelbeTec.Information("未载入此族!\r\n请从族库载入!");
                return false;
            }
        }
        #endregion

        /// <summary>
        /// ListView选中项变化则同步树中的选中节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Handles the first selected item: the old highlighted node is repainted, the tree
            // node with the same text becomes selected and highlighted, and the item gets the same
            // colours. Unselected items passed before it are repainted white.
            foreach (ListViewItem item in listView.Items)
            {
                if (item.Selected)
                {
                    bFlag = true;
                    if (tv.SelectedNode != null)
                    {
                        nodeOld = tv.SelectedNode;
                        nodeOld.BackColor = System.Drawing.Color.White;
                        nodeOld.ForeColor = System.Drawing.Color.Black;
                    }

                    // Assigning SelectedNode raises BeforeSelect and AfterSelect on the tree,
                    // which feed back into this list's selection.
                    tv.SelectedNode = TreeViewTools.GetSelectedNode(tv, item.Text);
                    nodeOld = tv.SelectedNode;
                    nodeOld.BackColor = System.Drawing.Color.DodgerBlue;
                    nodeOld.ForeColor = System.Drawing.Color.White;
                    item.BackColor = System.Drawing.Color.DodgerBlue;
                    item.ForeColor = System.Drawing.Color.White;
                    item.EnsureVisible();
                    break;
                }
                else
                {
                    item.BackColor = System.Drawing.Color.White;
                    item.ForeColor = System.Drawing.Color.Black;
                }
            }

            // Runs when no item has ever been selected through the list and selects the item
            // matching the tree's current node instead.
            if (bFlag == false)
            {
                if (tv.SelectedNode != null)
                {
                    foreach (ListViewItem item in listView.Items)
                    {
                        if (item.Text == tv.SelectedNode.Text)
                        {
                            item.Selected = true;
                            item.BackColor = System.Drawing.Color.DodgerBlue;
                            item.ForeColor = System.Drawing.Color.White;
                            item.EnsureVisible();
                        }
                        else
                        {
                            item.Selected = false;
                            item.BackColor = System.Drawing.Color.White;
                            item.ForeColor = System.Drawing.Color.Black;
                        }
                    }
                }
            }

            // Records the last selected item in lvi for LoadFamily. When nothing is selected, lvi
            // keeps its previous value.
            foreach (ListViewItem item in listView.Items)
            {
                if (item.Selected)
                {
                    lvi = item as ListViewItem;
                }
            }
        }

        /// <summary>
        /// 双击加载选取的族
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a list item places the currently recorded selection lvi, the same as
            // pressing OK.
            btnOk_Click(null, null);
        }

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private Button btnOk;
        private Button btnCancel;
        private ListView listView;
        private Label label1;
        private HYTextBox txtSearchTree;
        private GroupBox groupBox2;
        private ImageList imageList1;
        private GroupBox groupBox1;
        /// <summary>
        /// Although named panel1, this is a TreeView; the constructor adds the catalog tree tv into
        /// its Controls and docks it to fill.
        /// </summary>
        private TreeView panel1;
        private GroupBox groupBox3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Because AcceptButton is btnOk, Enter also runs btnOk_Click. btnCancel both sets
        /// DialogResult.Cancel and is the CancelButton, so Escape closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.listView = new ListView();
            this.imageList1 = new ImageList(this.components);
            this.label1 = new Label();
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.txtSearchTree = new HYTextBox();
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.panel1 = new TreeView();
            this.groupBox3 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(525, 487);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(606, 487);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // listView
            // 
            this.listView.Dock = DockStyle.Fill;
            this.listView.LargeImageList = this.imageList1;
            this.listView.Location = new System.Drawing.Point(3, 17);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(498, 449);
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.SelectedIndexChanged += new EventHandler(this.listView_SelectedIndexChanged);
            this.listView.DoubleClick += new EventHandler(this.listView_DoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(80, 80);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "族名称：";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.listView);
            this.groupBox2.Location = new System.Drawing.Point(179, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(504, 469);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "族列表";
            // 
            // txtSearchTree
            // 
            this.txtSearchTree.Efficacious = -1;
            this.txtSearchTree.ImeMode = ImeMode.NoControl;
            this.txtSearchTree.IsEmpty = true;
            this.txtSearchTree.IsInputMinus = true;
            this.txtSearchTree.IsInputPlus = false;
            this.txtSearchTree.IsInt = default(NumberType);
            this.txtSearchTree.IsNumber = default(InputSelection);
            this.txtSearchTree.IsPositive = default(SymbolSelect);
            this.txtSearchTree.IsRecord = false;
            this.txtSearchTree.IsRemoveZero = false;
            this.txtSearchTree.Location = new System.Drawing.Point(65, 21);
            this.txtSearchTree.MostValue = new MostValue(0d, 0d);
            this.txtSearchTree.Name = "txtSearchTree";
            this.txtSearchTree.Prefix = null;
            this.txtSearchTree.Size = new System.Drawing.Size(88, 21);
            this.txtSearchTree.TabIndex = 3;
            this.txtSearchTree.TextChanged += new EventHandler(this.txtSearchTree_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)));
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(12, 70);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(161, 411);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "族目录";
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 17);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(155, 391);
            this.panel1.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.txtSearchTree);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(161, 52);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "搜索";
            // 
            // AccessoryMoreForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(693, 513);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 250);
            this.Name = "AccessoryMoreForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "添加族";
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }

}
