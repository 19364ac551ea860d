/*
 * Implements a dialog where the user picks which fitting family to use for each fitting category
 * of a Revit document: a tree of categories sits on the left and a list of family thumbnails on
 * the right. The message code passed to the constructor chooses one of two modes. In the
 * ANOTHEW_PIPE_RIGHT_FITTING_FORM mode the form builds a fixed two-group tree, keeps six family
 * lists with one current pick each, and saves the six names as one array on OK. In the other modes
 * the tree comes from the HVACDataReader, and earlier picks are read into arFittingInfos from a
 * settings entry chosen by readFileType; list clicks update that list and OK writes it back. The
 * flags selectFlag and disableSelect stay false while the code itself repopulates the list, so the
 * selection events this raises are not stored as user picks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WeldeRex;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;

namespace WelviVio.HVAC
{
    public class FormPipingFittingSet : Form
    {
        /// <summary>
        /// Families under 平管件 whose names contain the elbow marker; they are listed under 平管件 &gt;
        /// 等径弯头, with flatFamily as the current pick.
        /// </summary>
        private List<DbFamily> flatElbowFamilys = new List<DbFamily>();
        /// <summary>闭合三通集合
        /// </summary>
        private List<DbFamily> closedGuideFamilys = new List<DbFamily>();
        /// <summary>立管弯头集合
        /// </summary>
        private List<DbFamily> verticalElbowFamilys = new List<DbFamily>();
        #region 干支管件 字段
        /// <summary>
        /// Families under 立管件 whose names contain the reducer marker; this list is shown under 立管件
        /// &gt; 异径三通 and pairs with flatArmFamily.
        /// </summary>
        private List<DbFamily> flatElbowArmFamilys = new List<DbFamily>();
        /// <summary>闭合三通集合
        /// </summary>
        private List<DbFamily> closedGuideArmFamilys = new List<DbFamily>();
        /// <summary>立管弯头集合
        /// </summary>
        private List<DbFamily> verticalElbowArmFamilys = new List<DbFamily>();
        #endregion
        /// <summary>
        /// Tree node that ListViewIndexChanged and ChuangerV treat as current; it is set on every
        /// AfterSelect, and in the fixed-tree mode also during Load.
        /// </summary>
        private TreeNode selectedTreeNode = null;

        /// <summary>
        /// Current pick per category in the fixed-tree mode. Each one pairs with one family list
        /// and one settings index: flatFamily 0, closedFamily 1, verticalFamily 2, flatArmFamily 3,
        /// closedArmFamily 4, verticalArmFamily 5.
        /// </summary>
        private DbFamily flatFamily = null;
        private DbFamily flatArmFamily = null;

        private DbFamily closedFamily = null;
        private DbFamily closedArmFamily = null;

        private DbFamily verticalFamily = null;
        private DbFamily verticalArmFamily = null;

        /// <summary>用于存储族类型信息
        /// </summary>
        private HVACDataReader hvacRead = null;
        /// <summary>
        /// Document in which GetFitting creates the chosen family symbol.
        /// </summary>
        private Document rvtDoc = null;
        /// <summary>窗体编号
        /// </summary>
        private string messageCode = "";
        /// <summary>
        /// Symbol created by GetFitting; it stays null until that call succeeds.
        /// </summary>
        public FamilySymbol fs = null;
        /// <summary>
        /// Saved picks for the tree-from-reader modes: one entry per tree-node Name (systemClass)
        /// with the chosen family name. They are read on Load and written on OK.
        /// </summary>
        private List<FittingInfo> arFittingInfos = new List<FittingInfo>();
        /// <summary>
        /// Settings key passed to ReadPipingFittingSetInfo and WritePipingFittingSetInfo; it stays
        /// empty when messageCode matches none of the three known codes.
        /// </summary>
        private string readFileType = "";
        private HVACUserSetting userSetting = new HVACUserSetting();
        /// <summary>
        /// Set once the fixed tree exists, so AfterSelect rebuilds the list only after Load has
        /// built the tree.
        /// </summary>
        private bool isCreated = false;
        /// <summary>
        /// Fixed-tree mode only: false while AfterSelect rebuilds the list and true afterwards, so
        /// ListViewIndexChanged stores a pick only once the rebuild is done.
        /// </summary>
        private bool selectFlag = false;
        /// <summary>
        /// Plays the same role as selectFlag for the other modes: it is cleared at the start of
        /// AfterSelect and set at its end.
        /// </summary>
        private bool disableSelect = false;
        /// <summary>上一次选择的风管系统
        /// </summary>
        private TreeNode lastTreeNode = null;
        /// <summary>
        /// Centers the form, stores the document and reader, maps the message code to a settings
        /// key, fills the six family lists and picks each default from the saved name array. That
        /// array must hold at least six names in the order OkButtonClick writes them. A name not
        /// found in its list falls back to that list's first family; for example, a saved sts[0]
        /// that matches no elbow family gives flatElbowFamilys[0].
        /// </summary>
        public FormPipingFittingSet(Document doc, HVACDataReader hvacDateRead, string Message)
        {
            CenterToScreen();
            new HYProcessTools().ShowInTaskbarChange(this);
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            this.rvtDoc = doc;
            hvacRead = hvacDateRead;
            InitializeComponent();
            //获取传入窗体的消息，用于判断窗体的类型
            messageCode = Message;
            #region 管件集合
            if (messageCode == "GY_PIPE_FITTING_FORM")
            {
                readFileType = "PipePathHyFittingUserSetting";
            }
            if (messageCode == "PIPE_RIGHT_FITTING_FORM")
            {
                readFileType = "PipeRightFittingUserSetting";
            }
            if (messageCode == "ANOTHEW_PIPE_RIGHT_FITTING_FORM")
            {
                readFileType = "AnothewPipeRightFittingUserSetting";
            }
            #endregion
            #region 平管件集合
            // The first argument is the parent group in the reader and the second is the name
            // fragment to match; 堵头 is handled as a special case by GetFamilys.
            this.flatElbowFamilys = GetFamilys("平管件", "HY_WG_平管件_弯头");
            this.closedGuideFamilys = GetFamilys("平管件", "HY_WG_平管件_异径管");
            this.verticalElbowFamilys = GetFamilys("立管件", "HY_WG_平管件_弯头");
            #endregion
            #region 干支管件集合
            // These three lists feed the 立管件 > 异径三通 leaf and both 堵头 leaves of the fixed tree.
            this.flatElbowArmFamilys = GetFamilys("立管件", "HY_WG_平管件_异径管");
            this.closedGuideArmFamilys = GetFamilys("平管件", "堵头");
            this.verticalElbowArmFamilys = GetFamilys("立管件", "堵头");
            #endregion
            string[] sts = userSetting.GetDuctAlignmentPipingFittingText();
            flatFamily = GetDefultFamily(this.flatElbowFamilys, sts[0]);
            closedFamily = GetDefultFamily(this.closedGuideFamilys, sts[1]);
            verticalFamily = GetDefultFamily(this.verticalElbowFamilys, sts[2]);
            flatArmFamily = GetDefultFamily(this.flatElbowArmFamilys, sts[3]);
            closedArmFamily = GetDefultFamily(this.closedGuideArmFamilys, sts[4]);
            verticalArmFamily = GetDefultFamily(this.verticalElbowArmFamilys, sts[5]);
        }
        /// <summary>通过user.xml读取系统对应的管件类型。
        /// </summary>
        /// <returns></returns>
        private List<FittingInfo> ReadFittingSetFromXml()
        {
            // Each stored row is read as [systemClass, fittingName]. Any exception, such as one
            // from a row shorter than two items, is swallowed. The method then returns the entries
            // converted before the failure, or an empty list; the result is never null.
            List<FittingInfo> outFiInfos = new List<FittingInfo>();
            List<string[]> fittingString = new List<string[]>();
            try
            {
                fittingString = userSetting.ReadPipingFittingSetInfo(readFileType);
                if (fittingString != null)
                {
                    foreach (string[] system in fittingString)
                    {
                        FittingInfo fitInfo = new FittingInfo();
                        fitInfo.systemClass = system[0];
                        fitInfo.fittingName = system[1];
                        outFiInfos.Add(fitInfo);
                    }
                }
            }
            catch { }
            return outFiInfos;
        }
        /// <summary>
        /// 根据族分类筛选族类型
        /// </summary>
        /// <param name="parentName"></param>
        /// <param name="childName"></param>
        /// <returns></returns>
        private List<DbFamily> GetFamilys(string parentName, string childName)
        {
            // With a normal childName, a family is kept when its name contains childName as a
            // substring. 堵头 acts as a catch-all: it keeps every family of the parent group whose
            // name contains neither the elbow marker nor the reducer marker, so a family lands in
            // the 堵头 list only when it is in neither of the other two.
            List<DbFamily> fs = new List<DbFamily>();
            foreach (DbFamily Fam in hvacRead.GetFamilyAllInfoList(parentName))
            {
                if (childName != "堵头")
                {
                    if (Fam.Name.Contains(childName))
                        fs.Add(Fam);
                }
                else
                {
                    if (!Fam.Name.Contains("HY_WG_平管件_弯头") && !Fam.Name.Contains("HY_WG_平管件_异径管"))
                        fs.Add(Fam);
                }
            }
            return fs;
        }
        /// <summary>
        /// 获取默认族
        /// </summary>
        /// <param name="col"></param>
        /// <param name="CoverName"></param>
        /// <returns></returns>
        private DbFamily GetDefultFamily(List<DbFamily> col, string CoverName)
        {
            // Returns the first family whose Name equals CoverName exactly, otherwise the first
            // family in col. col must not be empty: ElementAt(0) throws
            // ArgumentOutOfRangeException on an empty list, and that exception would surface from
            // the constructor.
            DbFamily fm = null;
            foreach (DbFamily fLoop in col)
            {
                if (fLoop.Name == CoverName)
                {
                    fm = fLoop;
                    break;
                }
            }
            if (fm == null)
            {
                fm = col.ElementAt(0);
            }
            return fm;
        }
        #region 窗体初次加载
        private void FormPipingFittingSeclectFamilyP0_Load(object sender, EventArgs e)
        {
            #region ListView属性
            // Thumbnails are shown at 70x70 instead of the 16x16 set in InitializeComponent.
            listView1.LargeImageList.ImageSize = new Size(70, 70);
            listView1.MultiSelect = false;
            listView1.HideSelection = true;
            #endregion
            #region 平管件加载
            // In the fixed-tree mode the tree is built here by hand and the rest of Load is
            // skipped. Leaves are added in the order 等径弯头, 堵头, 异径三通, so each group's first child
            // is the elbow leaf that AfterSelect redirects to.
            if (messageCode == "ANOTHEW_PIPE_RIGHT_FITTING_FORM")
            {
                this.Text = "电气绘图平面管件选择窗体";
                TreeNode tn = new TreeNode("电气绘图平面管件选择");
                treeView1.Nodes.Add(tn);
                TreeNode pingNode = new TreeNode("平管件");
                TreeNode htongdouNode = new TreeNode("等径弯头");
                TreeNode hyijingNode = new TreeNode("异径三通");
                TreeNode detouNode = new TreeNode("堵头");
                TreeNode liNode = new TreeNode("立管件");
                TreeNode lminhtongdouNode = new TreeNode("等径弯头");
                TreeNode lminhyijingNode = new TreeNode("异径三通");
                TreeNode lmindetouNode = new TreeNode("堵头");
                tn.Nodes.Add(pingNode);
                tn.Nodes.Add(liNode);
                pingNode.Nodes.Add(htongdouNode);
                pingNode.Nodes.Add(detouNode);
                pingNode.Nodes.Add(hyijingNode);
                liNode.Nodes.Add(lminhtongdouNode);
                liNode.Nodes.Add(lmindetouNode);
                liNode.Nodes.Add(lminhyijingNode);
                // isCreated must be true before SelectedNode is set, because that assignment
                // raises AfterSelect, which handles leaves only once the tree is marked as built.
                isCreated = true;
                this.treeView1.SelectedNode = htongdouNode;
                this.selectedTreeNode = htongdouNode;
                this.treeView1.ExpandAll();
                // Fills the list for the initially selected leaf with flatFamily highlighted.
                CreateListView(flatElbowFamilys, flatFamily);
                return;
            }
            #endregion
            this.listView1.MultiSelect = false;
            // In the other modes the reader fills the tree under the given root, with a different
            // branch for GY_PIPE_FITTING_FORM than for the other codes. Each node's Name is later
            // used as the family-group key and as the systemClass of saved picks.
            if (hvacRead != null)
            {
                if (messageCode == "GY_PIPE_FITTING_FORM")
                {
                    hvacRead.GetDuctFittingSetFamilyAllInfoTree("电气绘图平面管件选择", "电气平风管管件", treeView1);
                }
                else
                {
                    hvacRead.GetDuctFittingSetFamilyAllInfoTree("电气绘图平面管件选择", "电气平风管干支管管件", treeView1);
                }
            }
            //建立的树图节点之后，要把没有节点的根节点删除
            foreach (TreeNode tn in (TreeViewTools.GetAllChildNode(treeView1.Nodes[0])))
            {
                if (tn.Nodes.Count < 1)
                    tn.Remove();
            }
            this.treeView1.ExpandAll();
            // Selecting the root's first child raises AfterSelect. arFittingInfos is still empty
            // at that moment, because the saved picks are read only on the next line, so that
            // first pass falls back to the first list item.
            this.treeView1.SelectedNode = treeView1.Nodes[0].FirstNode;
            #region 将之前用户选择的管件类型展示出来
            arFittingInfos = ReadFittingSetFromXml();
            #endregion
        }
        #endregion
        #region "确定"按钮
        private void OkButtonClick(object sender, EventArgs e)
        {
            // The fixed-tree mode writes the six current picks in the index order the constructor
            // reads them back, then closes the form.
            if (messageCode == "ANOTHEW_PIPE_RIGHT_FITTING_FORM")
            {
                string[] strs =new string[6];
                strs[0]=flatFamily.Name;
                strs[1]=closedFamily.Name;
                strs[2]=verticalFamily.Name;
                strs[3]=flatArmFamily.Name;
                strs[4]=closedArmFamily.Name;
                strs[5]=verticalArmFamily.Name;
                userSetting.WriteDuctAlignmentPipingFittingText(strs);
                Close();
                return;
            }
            //将选择的族类型信息保存到User.xml中
            WriteToXmlFittingSetInfo(arFittingInfos, readFileType);
        }
        #endregion
        #region 保存弯头族类型信息到User.xml中；
        /// <summary>
        /// 保存弯头族类型信息到User.xml中；
        /// </summary>
        /// <param name="fiInfos"></param>
        /// <param name="userType">配置用户文件类型</param>
        private void WriteToXmlFittingSetInfo(List<FittingInfo> fiInfos, string userType)
        {
            // Turns each entry of arFittingInfos into a two-item row [systemClass, fittingName],
            // the layout ReadFittingSetFromXml expects, and passes all rows with userType to
            // WritePipingFittingSetInfo.
            List<string[]> fittingString = new List<string[]>();
            foreach (FittingInfo system in arFittingInfos)
            {
                string[] system1 = new string[2];
                system1[0] = system.systemClass;
                system1[1] = system.fittingName;
                fittingString.Add(system1);
            }
            userSetting.WritePipingFittingSetInfo(userType, fittingString);
        }
        #endregion
        #region 创建listview节点
        /// <summary>根据族集合创建列表，并选中指定的族
        /// </summary>
        private void CreateListView(List<DbFamily> dbFamilys, DbFamily dbfamily)
        {
            // Rebuilds the list from scratch: one item per family, tagged with its DbFamily and
            // showing the image stored under the family name. Setting Selected below raises
            // ListViewIndexChanged, which callers guard with selectFlag.
            listView1.Items.Clear();
            //创建列表项
            foreach (DbFamily fa in dbFamilys)
            {
                this.listView1.LargeImageList.Images.Add(fa.Name, fa.Image);
                ListViewItem lvi = new ListViewItem();
                lvi.Text = fa.Name;
                lvi.Tag = fa;
                lvi.ImageKey = fa.Name;
                listView1.Items.Add(lvi);
                lvi.EnsureVisible();
            }
            //设置选择样式
            foreach (ListViewItem lvi in this.listView1.Items)
            {
                // The item whose text equals dbfamily.Name is selected and painted white on blue,
                // and all others are reset; dbfamily must not be null. Families are matched by
                // name, so two families with the same name would both be highlighted.
                if (lvi.Text == dbfamily.Name)
                {
                    lvi.Selected = true;
                    lvi.EnsureVisible();
                    lvi.BackColor = Color.DodgerBlue;
                    lvi.ForeColor = Color.White;
                }
                else
                {
                    lvi.Selected = false;
                    lvi.BackColor = Color.White;
                    lvi.ForeColor = Color.Black;
                }
            }
        }
        #endregion
        #region 节点选择事件
        /// <summary>
        /// 节点选择事件
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only top-level nodes are recolored here; the node being left was already reset in
            // treeView1_BeforeSelect.
            this.selectedTreeNode = treeView1.SelectedNode;
            foreach (TreeNode tConver in treeView1.Nodes)
            {
                if (!tConver.IsSelected)
                {
                    tConver.BackColor = Color.White;
                    tConver.ForeColor = Color.Black;
                }
            }
            if (messageCode == "ANOTHEW_PIPE_RIGHT_FITTING_FORM")
            {
                this.selectFlag = false;
                //当窗格创建完成之后，可以根据树节点改变窗体
                if (isCreated == true)
                {
                    // Each level 2 leaf maps to one list and one pick, matching the pairs used by
                    // ListViewIndexChanged. A click on a group (level 1) or on the root (level 0)
                    // moves the selection to its first leaf, which raises AfterSelect again and
                    // rebuilds the list there.
                    if (e.Node.Level == 2)
                    {
                        if (e.Node.Parent.Text == "平管件")
                        {
                            if (e.Node.Text == "等径弯头")
                                CreateListView(this.flatElbowFamilys, flatFamily);
                            else if (e.Node.Text == "异径三通")
                                CreateListView(this.closedGuideFamilys, closedFamily);
                            else if (e.Node.Text == "堵头")
                                CreateListView(this.closedGuideArmFamilys, closedArmFamily);
                        }
                        if (e.Node.Parent.Text == "立管件")
                        {
                            if (e.Node.Text == "等径弯头")
                                CreateListView(this.verticalElbowFamilys, verticalFamily);
                            else if (e.Node.Text == "异径三通")
                                CreateListView(this.flatElbowArmFamilys, flatArmFamily);
                            else if (e.Node.Text == "堵头")
                                CreateListView(this.verticalElbowArmFamilys, verticalArmFamily);
                        }
                    }
                    else
                    {
                        if (e.Node.Level == 1)
                        {
                            this.treeView1.SelectedNode = e.Node.Nodes[0];
                        }
                        if (e.Node.Level == 0)
                        {
                            this.treeView1.SelectedNode = e.Node.Nodes[0].Nodes[0];
                        }
                    }
                    this.selectFlag = true;
                    return;
                }
            }
            else
            {
                // In the other modes, a node with fewer than two children is treated as a family
                // group and listed from the reader by its Name. A node with two or more children
                // redirects the selection instead: the root goes back to the last shown node and
                // any other node goes to its first child, and that redirection runs this handler
                // again.
                this.disableSelect = false;
                if (e.Node.Nodes != null && e.Node.Nodes.Count < 2)
                {
                    this.listView1.Items.Clear();
                    foreach (DbFamily fa in hvacRead.GetFamilyAllInfoList(e.Node.Name))
                    {
                        this.listView1.LargeImageList.Images.Add(fa.Name, fa.Image);
                        ListViewItem lvi = new ListViewItem();
                        lvi.Text = fa.Name;
                        lvi.Tag = fa;
                        lvi.ImageKey = fa.Name;
                        listView1.Items.Add(lvi);
                        lvi.EnsureVisible();
                    }
                    foreach (ListViewItem lvi in this.listView1.Items)
                    {
                        // Preselects the item whose text equals the node's text; the saved-pick
                        // lookup below may then select another item.
                        if (lvi.Text == e.Node.Text)
                        {
                            lvi.Selected = true;
                        }
                        else
                        {
                            lvi.Selected = false;
                        }
                    }
                }
                else
                {
                    if (e.Node == this.treeView1.Nodes[0])
                        this.treeView1.SelectedNode = this.lastTreeNode;
                    else
                        this.treeView1.SelectedNode = e.Node.Nodes[0];
                }
                // Remembered so that clicking the root later returns to this node.
                this.lastTreeNode = treeView1.SelectedNode;
                // Restores the saved pick for the selected node's Name. When none matches, the
                // first list item is selected, which requires the list to hold at least one item.
                bool isSelect = false;
                if (this.arFittingInfos != null)
                {
                    foreach (FittingInfo system in this.arFittingInfos)
                    {
                        if (system.systemClass == this.treeView1.SelectedNode.Name)
                        {
                            foreach (ListViewItem lvi in this.listView1.Items)
                            {
                                if (lvi.Text == system.fittingName)
                                {
                                    lvi.Selected = true;
                                    isSelect = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!isSelect)
                {
                    this.listView1.Items[0].Selected = true;
                }
                // Only from here on do selection changes in the list count as user picks.
                this.disableSelect = true;
            }
        }
        #endregion
        #region 点击取消按钮，窗体关闭。
        /// <summary>
        /// The cancel button also carries DialogResult.Cancel, set in InitializeComponent.
        /// </summary>
        private void CancelButtonClick(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
        #region 失去选择焦点事件
        private void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Resets the colors of the node about to lose selection; ListViewIndexChanged paints
            // the current node blue after a pick.
            if (treeView1.SelectedNode != null)
            {
                treeView1.SelectedNode.BackColor = Color.White;
                treeView1.SelectedNode.ForeColor = Color.Black;
            }
        }
        #endregion
        //生成族类型
        private void GetFitting()
        {
            // Takes the DbFamily from the selected tree node's Tag, asks the reader for its first
            // symbol, creates that symbol in rvtDoc and stores it in fs. A null from Create
            // throws; a family with no symbol shows a message box instead and leaves fs unchanged.
            DbFamily dbf = (this.treeView1.SelectedNode.Tag as DbFamily);
            DbFamilySymbol dbs = hvacRead.GetFirstFamilySymbol(dbf);
            if (dbs != null)
            {
                fs = dbs.Create(this.rvtDoc);
                if (fs == null)
                {
                    throw new Exception("族类型创建失败！");
                }
            }
            else
            {

                MessageBox.Show("族文件夹中没有族文件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// 当前节点与给定分类一致时，记录列表中选中的族
        /// </summary>
        private void ChuangerV(string fileType, string treeBase, ref DbFamily dbfamily)
        {
            // Acts only when the current tree node is treeBase under fileType. It then copies the
            // selected item's DbFamily into dbfamily and resets the colors of every unselected
            // item; with multi-selection off, at most one assignment happens.
            if (selectedTreeNode.Text == treeBase && selectedTreeNode.Parent.Text == fileType)
            {
                foreach (ListViewItem lvi in this.listView1.Items)
                {
                    if (lvi.Selected)
                    {
                        dbfamily = (lvi.Tag as DbFamily);
                    }
                    else
                    {
                        lvi.BackColor = Color.White;
                        lvi.ForeColor = Color.Black;
                    }
                }
            }
        }
        /// <summary>点击LISTVIEW
        /// </summary>
        private void ListViewIndexChanged(object sender, EventArgs e)
        {
            // A selection change passes through states with no item selected, for example when the
            // old item is deselected or the list is cleared; those states are ignored and only a
            // single selected item is handled.
            if (this.listView1.SelectedItems.Count != 1)
                return;
            // Highlights the current tree node to show it has a pick.
            selectedTreeNode.BackColor = Color.DodgerBlue;
            selectedTreeNode.ForeColor = Color.White;
            if (messageCode == "ANOTHEW_PIPE_RIGHT_FITTING_FORM")
            {
                if (selectFlag == true)
                {
                    if (isCreated && treeView1.SelectedNode.Level == 2)
                    {
                        // Each call checks its own category pair against selectedTreeNode, so only
                        // the pair matching the shown leaf updates its pick; the pairs match those
                        // in treeView1_AfterSelect.
                        ChuangerV("平管件", "等径弯头", ref flatFamily);
                        ChuangerV("平管件", "异径三通", ref closedFamily);
                        ChuangerV("立管件", "等径弯头", ref verticalFamily);
                        ChuangerV("立管件", "异径三通", ref flatArmFamily);
                        ChuangerV("平管件", "堵头", ref closedArmFamily);
                        ChuangerV("立管件", "堵头", ref verticalArmFamily);
                    }
                }
            }
            else
            {
                // Skipped while AfterSelect fills and preselects the list.
                if (this.disableSelect)
                {
                    bool isSel = false;
                    if (this.arFittingInfos != null)
                    {
                        foreach (FittingInfo system in this.arFittingInfos)
                        {
                            // Updates the first entry for this category only. If the category has
                            // no entry yet, one is added below using the selected list item.
                            if (system.systemClass == this.treeView1.SelectedNode.Name)
                            {
                                foreach (ListViewItem lvi in this.listView1.Items)
                                {
                                    if (lvi.Selected)
                                    {
                                        system.fittingName = lvi.Text;
                                        BelbeTec.Show(lvi.Text);
                                        isSel = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // The new or changed entry reaches the settings file only when OK is pressed.
                    if (!isSel)
                    {
                        FittingInfo fiInfo = new FittingInfo();
                        fiInfo.fittingName = this.listView1.SelectedItems[0].Text;
                        fiInfo.systemClass = this.treeView1.SelectedNode.Name;
                        this.arFittingInfos.Add(fiInfo);
                        BelbeTec.Show(this.listView1.SelectedItems[0].Text + "添加成功");
                    }
                }
            }
        }

        /// <summary>
        /// Builds the layout: the tree sits left and the list right in a split container, with OK
        /// and Cancel anchored at the bottom right. It wires both tree selection events, the list's
        /// SelectedIndexChanged, the two button clicks and Load, so Load runs only after the
        /// constructor has filled the family lists.
        /// </summary>
        private void InitializeComponent()
        {
           this.components = new System.ComponentModel.Container();
           this.treeView1 = new System.Windows.Forms.TreeView();
           this.listView1 = new System.Windows.Forms.ListView();
           this.largeImageList = new System.Windows.Forms.ImageList(this.components);
           this.smallImageList = new System.Windows.Forms.ImageList(this.components);
           this.okButton = new System.Windows.Forms.Button();
           this.cancelButton = new System.Windows.Forms.Button();
           this.splitContainer1 = new System.Windows.Forms.SplitContainer();
           ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
           this.splitContainer1.Panel1.SuspendLayout();
           this.splitContainer1.Panel2.SuspendLayout();
           this.splitContainer1.SuspendLayout();
           this.SuspendLayout();
           // 
           // treeView1
           // 
           this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
           this.treeView1.Location = new System.Drawing.Point(0, 0);
           this.treeView1.Name = "treeView1";
           this.treeView1.Size = new System.Drawing.Size(139, 256);
           this.treeView1.TabIndex = 0;
           this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
           this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
           // 
           // listView1
           // 
           this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
           this.listView1.LargeImageList = this.largeImageList;
           this.listView1.Location = new System.Drawing.Point(0, 0);
           this.listView1.Name = "listView1";
           this.listView1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
           this.listView1.Size = new System.Drawing.Size(274, 256);
           this.listView1.SmallImageList = this.smallImageList;
           this.listView1.TabIndex = 1;
           this.listView1.UseCompatibleStateImageBehavior = false;
           this.listView1.SelectedIndexChanged += new System.EventHandler(this.ListViewIndexChanged);
           // 
           // largeImageList
           //
           this.largeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
           this.largeImageList.ImageSize = new System.Drawing.Size(16, 16);
           this.largeImageList.TransparentColor = System.Drawing.Color.Transparent;
           // 
           // smallImageList
           //
           this.smallImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
           this.smallImageList.ImageSize = new System.Drawing.Size(16, 16);
           this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
           // 
           // okButton
           // 
           this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
           this.okButton.Location = new System.Drawing.Point(263, 275);
           this.okButton.Name = "okButton";
           this.okButton.Size = new System.Drawing.Size(75, 23);
           this.okButton.TabIndex = 2;
           this.okButton.Text = "确定";
           this.okButton.UseVisualStyleBackColor = true;
           this.okButton.Click += new System.EventHandler(this.OkButtonClick);
           // 
           // cancelButton
           // 
           this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
           this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
           this.cancelButton.Location = new System.Drawing.Point(344, 275);
           this.cancelButton.Name = "cancelButton";
           this.cancelButton.Size = new System.Drawing.Size(75, 23);
           this.cancelButton.TabIndex = 3;
           this.cancelButton.Text = "取消";
           this.cancelButton.UseVisualStyleBackColor = true;
           this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
           //
           // splitContainer1
           //
           this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                       | System.Windows.Forms.AnchorStyles.Left)
                       | System.Windows.Forms.AnchorStyles.Right)));
           this.splitContainer1.Location = new System.Drawing.Point(10, 12);
           this.splitContainer1.Name = "splitContainer1";
           this.splitContainer1.Panel1.Controls.Add(this.treeView1);
           this.splitContainer1.Panel2.Controls.Add(this.listView1);
           this.splitContainer1.Size = new System.Drawing.Size(417, 256);
           this.splitContainer1.SplitterDistance = 139;
           this.splitContainer1.TabIndex = 4;
           // 
           // FormPipingFittingSet
           // 
           this.AcceptButton = this.okButton;
           this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.CancelButton = this.cancelButton;
           this.ClientSize = new System.Drawing.Size(439, 305);
           this.Controls.Add(this.splitContainer1);
           this.Controls.Add(this.cancelButton);
           this.Controls.Add(this.okButton);
           this.Name = "FormPipingFittingSet";
           this.Text = "管件选择";
           this.Load += new System.EventHandler(this.FormPipingFittingSeclectFamilyP0_Load);
           this.splitContainer1.Panel1.ResumeLayout(false);
           this.splitContainer1.Panel2.ResumeLayout(false);
           ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
           this.splitContainer1.ResumeLayout(false);
           this.ResumeLayout(false);
        }
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes the two image lists that were created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        private TreeView treeView1;
        private ListView listView1;
        private Button okButton;
        private Button cancelButton;
        private SplitContainer splitContainer1;
        /// <summary>
        /// Receives one image per family name from CreateListView and treeView1_AfterSelect.
        /// </summary>
        private ImageList largeImageList;
        private ImageList smallImageList;
    }
}
