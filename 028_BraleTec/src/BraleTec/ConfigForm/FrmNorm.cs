/*
 * Edits, in a dialog, the named rule tables for openings: for the "圆形套管" type each table row holds
 * DN, D and T strings, and for any other type DN and D. The constructor copies the shared rule
 * dictionaries of OpeningProfileBase into static snapshot dictionaries, and every tree and grid
 * action changes only those snapshots, keeping each table's list in the same order as the grid
 * rows. The tree lists table names under its first root node, and choosing one shows its rows
 * through OpeningCutHelper.ShowRuleRows. OK hands the snapshot to OpeningProfileBase, rewrites the
 * matching XML file and, after a table was added, removed or renamed, refills the rule combo boxes
 * of the wall, beam and floor pages of the design settings form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using WelviVio.LIB;
using SeltaZo.OpeningProfile;
using OpeningCutting;

namespace BraleTec.ConfigForm
{
    public class FrmNorm : Form
    {
        /// <summary>
        /// Decides which of the two rule sets the form works on; it is compared with "圆形套管"
        /// throughout, and a selected node with this same text is treated as the root that cannot
        /// be cloned or deleted.
        /// </summary>
        private string strType = string.Empty;
        /// <summary>
        /// Name of the table to select when the form is first shown.
        /// </summary>
        private string strSelType = string.Empty;
        /// <summary>
        /// Pipe rule file under the user data location; setXMLPipeRuleData writes it only when it
        /// already exists.
        /// </summary>
        private string strXMLPipePath = Product.UserDataLocation + @"\Data\HYPipeRule.xml";
        /// <summary>
        /// Casing rule file, written by setXMLCasingRuleData only when it already exists.
        /// </summary>
        private string strXMDCasingPath = Product.UserDataLocation + @"\Data\HYCasingRule.xml";
        /// <summary>
        /// Node that was selected before the latest mouse press; tvwName_NodeMouseClick compares it
        /// with the new selection to tell a second click on the same node from a click on another
        /// one.
        /// </summary>
        private TreeNode tnSnapNode;
        /// <summary>
        /// 开洞设计设置窗体
        /// </summary>
        OpeningDesignSettingForm revofrmODS;
        /// <summary>
        /// 是否修改过规则数据
        /// </summary>
        bool isChangePipeRule = false;

        /// <summary>
        /// 修改过得圆形规则数据
        /// </summary>
        public static Dictionary<string, List<PipeRuleData>> xmlSnapPipeRuleData = new Dictionary<string, List<PipeRuleData>>();
        /// <summary>
        /// 修改过得盒子规则数据
        /// </summary>
        public static Dictionary<string, List<CasingRuleData>> xmlSnapCasingRuleData = new Dictionary<string, List<CasingRuleData>>();

        /// <summary>
        /// Text of the cell last clicked, written back by dgvData_CellValueChanged when that cell
        /// is emptied; empty when the clicked cell had no value.
        /// </summary>
        private string DataSnap = "";

        private IContainer components;
        private Button btnTreeAdd;
        private Button btnTreeDel;
        private Button btnDataDel;
        private Button btnDataAdd;
        private Button btnOK;
        private Button btnCancel;
        public TreeView tvwName;
        public DataGridView dgvData;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmNorm(string Type, string selType, OpeningDesignSettingForm frmODS)
        {
            // InitializeComponent must run first, because the columns below are added to dgvData,
            // which it creates.
            InitializeComponent();
            Icon = WelviVio.LIB.Resource.WelviVioIcon;

            strType = Type;
            strSelType = selType;
            revofrmODS = frmODS;

            // Fresh dictionaries are made on every construction, so after an earlier OK handed the
            // previous snapshot to OpeningProfileBase, this form does not edit that saved object.
            xmlSnapPipeRuleData = new Dictionary<string, List<PipeRuleData>>();
            xmlSnapCasingRuleData = new Dictionary<string, List<CasingRuleData>>();

            //克隆xmlPipeRuleData,防止xmlSnapPipeRuleData再将原始数据给改了
            foreach (var item in OpeningProfileBase.xmlPipeRuleData)
            {
                // Each key gets a new list holding the same entries, so adding, removing or
                // replacing rows in the snapshot leaves the source lists as they were.
                List<PipeRuleData> data = new List<PipeRuleData>();
                item.Value.ForEach(r => data.Add(r));
                xmlSnapPipeRuleData.Add(item.Key,data);
            }
            //克隆xmlCasingRuleData
            foreach (var item in OpeningProfileBase.xmlCasingRuleData)
            {
                List<CasingRuleData> data = new List<CasingRuleData>();
                item.Value.ForEach(r => data.Add(r));
                xmlSnapCasingRuleData.Add(item.Key, data);
            }

            if (strType == "圆形套管")
            {
                // The column count must match the cells built by PipeAddRow and CasingAddRow and
                // read by dgvData_CellValueChanged: three for "圆形套管", two otherwise.
                dgvData.Columns.Add("DN", "DN");
                dgvData.Columns.Add("D", "套管外径D");
                dgvData.Columns.Add("T", "管壁壁厚T");
            }
            else
            {
                dgvData.Columns.Add("DN", "DN");
                dgvData.Columns.Add("D", "套管D");
            }
            DataSnap = "";
        }

        /// <summary>
        /// Picks a name for a cloned node by appending i to the selected node's text, moving to the
        /// next number while any child of the first root already has that text, and writes the
        /// first free name into newNode. For example, with the selected node "R" and children "R"
        /// and "R1", "R1" is taken, so the recursion tries i = 2 and names the clone "R2".
        /// </summary>
        public void CheckNodeText(ref TreeNode newNode,int i)
        {
            int isColumn = 0;
            foreach (TreeNode node in tvwName.Nodes[0].Nodes)
            {
                if (tvwName.SelectedNode.Text + i.ToString() == node.Text)
                {
                    isColumn = 1;
                    break;
                }
            }
            if (isColumn == 1)
            {
                i++;
                CheckNodeText(ref newNode, i);
            }
            else
            {
                newNode.Text = tvwName.SelectedNode.Text + i.ToString();
            }
        }

        /// <summary>
        /// Accepts a rename only when there is a new label, it starts with a letter or CJK
        /// character, and it is not already a key of the current snapshot; it then moves the table
        /// to the new key and marks the table names as changed.
        /// </summary>
        private void tvwName_AfterLabelEdit(object sender,NodeLabelEditEventArgs e)
        {
            // Label is null when the edit ended without a new text, so the node keeps its name.
            if(e.Label == null)
            {
                e.CancelEdit = true;
                return;
            }
            //判断是否满足首位为中文或字母
            if(HasSpecialCahrater(e.Label))
            {
                e.CancelEdit = true;
                MessageBox.Show("首位不能为数字和特殊字符");
                return;
            }
            if (strType == "圆形套管")
            {
                // Refusing a name that is already a key here also keeps the Add below from
                // throwing on a duplicate key.
                foreach (KeyValuePair<string, List<PipeRuleData>> item in xmlSnapPipeRuleData)
                {
                    if (item.Key == e.Label)
                    {
                        e.CancelEdit = true;
                        MessageBox.Show("该预设中已有名称存在");
                        return;
                    }
                }
                // Finds the table by the node's text, which still holds the old name here.
                int i = e.Node.Index;
                string strKey = e.Node.Text;
                // The list is moved, not copied, so rows already edited under the old name stay
                // with the table.
                List<PipeRuleData> value = xmlSnapPipeRuleData[strKey];
                xmlSnapPipeRuleData.Remove(strKey);
                xmlSnapPipeRuleData.Add(e.Label, value);
            }
            else
            {
                foreach (KeyValuePair<string, List<CasingRuleData>> item in xmlSnapCasingRuleData)
                {
                    if (item.Key == e.Label)
                    {
                        e.CancelEdit = true;
                        MessageBox.Show("该预设中已有名称存在");
                        return;
                    }
                }
                int i = e.Node.Index;
                string strKey = e.Node.Text;
                List<CasingRuleData> value = xmlSnapCasingRuleData[strKey];
                xmlSnapCasingRuleData.Remove(strKey);
                xmlSnapCasingRuleData.Add(e.Label,value);
            }
            // Set only after a rename went through, so btnOK_Click rebuilds the combo boxes.
            isChangePipeRule = true;
        }

        /// <summary>
        /// 检测第一个字符是否是数字和符号和下划线
        /// 如果是下划线则是特殊字符
        /// </summary>
        private bool HasSpecialCahrater(string str)
        {
            // Null or empty counts as special, so an empty label is refused.
            if (string.IsNullOrEmpty(str))
            {
                return true;
            }
            StringBuilder sb = new StringBuilder();
            // Only the first character decides: ASCII A–Z (65–90), a–z (97–122) or code points
            // 0x4E00–0x9FBB return false, anything else true. For example "A1" starts with 65 and
            // passes, while "1A" starts with 49 and "_x" with 95, so both are refused.
            int Ucode = str[0];
            //字母或中文
            if ((Ucode >= 65 && Ucode <= 90)||(Ucode >= 97 && Ucode <= 122) || (Ucode >= 0x4e00 && Ucode <= 0x9fbb))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 选择树结构item
        /// </summary>
        private void tvwName_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            //当选中项存在，且与鼠标点击区域相同时
            if (tnSnapNode != null && tvwName.SelectedNode != null && tnSnapNode.Text == tvwName.SelectedNode.Text)
            {
                //类型节点不能修改名称
                if (tnSnapNode.Text != "圆形套管" && tnSnapNode.Text != "自预设规则表--非常规构建")
                {
                    // LabelEdit is switched on just before BeginEdit, since tvwName_MouseDown
                    // switches it off on every press; this is how a second click on the selected
                    // node starts a rename.
                    tvwName.LabelEdit = true;
                    tvwName.SelectedNode.BeginEdit();
                }
            }
            else
            {
                // A click on a node other than the one selected before shows that node's rows in
                // the grid.
                OpeningCutHelper.ShowRuleRows(strType, tvwName, dgvData, xmlSnapPipeRuleData, xmlSnapCasingRuleData);
            }
        }

        /// <summary>
        /// 获取右键点击的树结构item
        /// </summary>
        private void tvwName_MouseDown(object sender, MouseEventArgs e)
        {
            // MouseDown comes before NodeMouseClick, so the earlier selection is stored here and
            // the node under the pointer is then selected, which lets the click handler compare
            // the two; a right-button press selects the node as well.
            tvwName.LabelEdit = false;
            tnSnapNode = tvwName.SelectedNode;
            if (sender is TreeView)
            {
                tvwName.SelectedNode = tvwName.GetNodeAt(e.X, e.Y);
            }
        }

        /// <summary>
        /// 选中开洞设计中所选类名
        /// </summary>
        private void FrmSnap5_Shown(object sender, EventArgs e)
        {
            // Selects the child of the first root whose text equals strSelType and fills the grid
            // for it; with no match the selection and grid are left as they are.
            foreach (TreeNode nodeAction in tvwName.Nodes[0].Nodes)
            {
                if (nodeAction.Text == strSelType)
                {
                    tvwName.SelectedNode = nodeAction;
                    OpeningCutHelper.ShowRuleRows(strType, tvwName, dgvData, xmlSnapPipeRuleData, xmlSnapCasingRuleData);
                    break;
                }
            }
        }

        /// <summary>
        /// 克隆当前列表项
        /// </summary>
        private void btnTreeAdd_Click(object sender, EventArgs e)
        {
            // An empty selection, or the node whose text is strType, cannot be cloned.
            if (tvwName.SelectedNode == null || tvwName.SelectedNode.Text == strType)
            {
                if (strType == "圆形套管")
                {
                    MessageBox.Show("请在列表中选择您所修改的项");
                }
                else
                {
                    MessageBox.Show("请在列表中选择您所修改的项");
                }
            }
            else
            {
                // The clone gets a unique name from CheckNodeText before it is added, and the
                // dictionary key below uses that same name.
                TreeNode origtNode = (TreeNode)tvwName.SelectedNode.Clone();
                int n = 1;
                CheckNodeText(ref origtNode, n);
                tvwName.Nodes[0].Nodes.Add(origtNode);

                if (strType == "圆形套管")
                {
                    // The loop breaks right after Add, since moving on through the dictionary
                    // after changing it would throw.
                    foreach (KeyValuePair<string, List<PipeRuleData>> item in xmlSnapPipeRuleData)
                    {
                        if (item.Key == tvwName.SelectedNode.Text)
                        {
                            // The new table gets its own list of the same entries, so adding,
                            // removing or replacing rows in one table does not change the other.
                            List<PipeRuleData> data = new List<PipeRuleData>();
                            item.Value.ForEach(r => data.Add(r));
                            xmlSnapPipeRuleData.Add(origtNode.Text, data);
                            break;
                        }
                    }
                }
                else
                {
                    foreach (KeyValuePair<string, List<CasingRuleData>> item in xmlSnapCasingRuleData)
                    {
                        if (item.Key == tvwName.SelectedNode.Text)
                        {
                            List<CasingRuleData> data = new List<CasingRuleData>();
                            item.Value.ForEach(r => data.Add(r));
                            xmlSnapCasingRuleData.Add(origtNode.Text, data);
                            break;
                        }
                    }
                }

                // Selecting the clone makes later grid edits apply to the new table.
                tvwName.SelectedNode = origtNode;
                OpeningCutHelper.ShowRuleRows(strType, tvwName, dgvData, xmlSnapPipeRuleData, xmlSnapCasingRuleData);
                isChangePipeRule = true;
            }
        }

        /// <summary>
        /// 删除当前列表项
        /// </summary>
        private void btnTreeDel_Click(object sender, EventArgs e)
        {
            if (tvwName.SelectedNode == null || tvwName.SelectedNode.Text == strType)
            {
                if (strType == "圆形套管")
                {
                    MessageBox.Show("请在列表中选择您所删除的项");
                }
                else
                {
                    MessageBox.Show("请在列表中选择您所删除的项");
                }
                return;
            }

            // A table can be deleted only while the first root has two or more children.
            if (tvwName.Nodes[0].Nodes.Count <= 1)
            {
                if (strType == "圆形套管")
                {
                    MessageBox.Show("至少保留一条规则");
                }
                else
                {
                    MessageBox.Show("至少保留一条规则");
                }
                return;
            }
            // The node to select afterwards is taken first: the next sibling, or the previous one
            // when the deleted node is last.
            TreeNode selectNode = tvwName.SelectedNode.NextNode;
            if (selectNode == null)
            {
                selectNode = tvwName.SelectedNode.PrevNode;
            }

            if (strType == "圆形套管")
            {
                OpeningCutHelper.ShowRuleRows(strType, tvwName, dgvData, xmlSnapPipeRuleData, xmlSnapCasingRuleData);
                foreach (KeyValuePair<string, List<PipeRuleData>> item in xmlSnapPipeRuleData)
                {
                    // Removing and then breaking at once ends the enumeration before it could see
                    // the changed dictionary.
                    if (item.Key == tvwName.SelectedNode.Text)
                    {
                        xmlSnapPipeRuleData.Remove(item.Key);
                        break;
                    }
                }
            }
            else
            {
                OpeningCutHelper.ShowRuleRows(strType, tvwName, dgvData, xmlSnapPipeRuleData, xmlSnapCasingRuleData);
                foreach (KeyValuePair<string, List<CasingRuleData>> item in xmlSnapCasingRuleData)
                {
                    if (item.Key == tvwName.SelectedNode.Text)
                    {
                        xmlSnapCasingRuleData.Remove(item.Key);
                        break;
                    }
                }
            }
            // The node goes after its key, then the neighbour is selected and its rows are shown.
            tvwName.Nodes[0].Nodes.Remove(tvwName.SelectedNode);
            tvwName.SelectedNode = selectNode;
            OpeningCutHelper.ShowRuleRows(strType, tvwName, dgvData, xmlSnapPipeRuleData, xmlSnapCasingRuleData);
            isChangePipeRule = true;
        }

        /// <summary>
        /// 添加表格新行
        /// </summary>
        private void btnDataAdd_Click(object sender, EventArgs e)
        {
            DataGridViewRow Selrow = dgvData.CurrentRow;
            if (Selrow == null)
            {
                if (strType == "圆形套管")
                {
                    // With no current row, a row is appended only while the grid has at most one
                    // row, and the matching empty rule is added to the selected table's list so
                    // list and grid keep the same length; with more rows the user must pick one.
                    if (dgvData.RowCount <= 1)
                    {
                        List<PipeRuleData> rules;
                        if (tvwName.SelectedNode != null && xmlSnapPipeRuleData.TryGetValue(tvwName.SelectedNode.Text, out rules))
                        {
                            rules.Add(new PipeRuleData { strDN = "", strD = "", strT = "" });
                        }
                        dgvData.Rows.Add();
                    }
                    else
                    {
                        MessageBox.Show("请选择要插入的类型");
                    }
                }
                else
                {
                    if (dgvData.RowCount <= 1)
                    {
                        List<CasingRuleData> rules;
                        if (tvwName.SelectedNode != null && xmlSnapCasingRuleData.TryGetValue(tvwName.SelectedNode.Text, out rules))
                        {
                            rules.Add(new CasingRuleData { strDN = "", strD = "" });
                        }
                        dgvData.Rows.Add();
                    }
                    else
                    {
                        MessageBox.Show("请选择要插入的类型");
                    }
                }
            }
            else
            {
                if (strType == "圆形套管")
                {
                    // With a current row, a copy of it is inserted through PipeAddRow or
                    // CasingAddRow.
                    PipeAddRow(Selrow);
                }
                else
                {
                    CasingAddRow(Selrow);
                }
            }
        }

        /// <summary>
        /// 删除表格当前行
        /// </summary>
        private void btnDataDel_Click(object sender, EventArgs e)
        {
            DataGridViewRow Selrow = dgvData.CurrentRow;
            if (Selrow == null)
            {
                if (strType == "圆形套管")
                {
                    MessageBox.Show("请选择要删除的数据");
                }
                else
                {
                    MessageBox.Show("请选择要删除的数据");
                }
                return;
            }
            // The row's position is taken before the grid row is removed, and the rule at that
            // position is removed.
            int iRow = Selrow.Index;
            dgvData.Rows.Remove(Selrow);
            if (strType == "圆形套管")
            {
                foreach (KeyValuePair<string, List<PipeRuleData>> item in xmlSnapPipeRuleData)
                {
                    if (item.Key == tvwName.SelectedNode.Text)
                    {
                        // The rule is found by position, which matches the grid row order.
                        item.Value.RemoveAt(iRow);
                        break;
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, List<CasingRuleData>> item in xmlSnapCasingRuleData)
                {
                    if (item.Key == tvwName.SelectedNode.Text)
                    {
                        item.Value.RemoveAt(iRow);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 添加表格新行
        /// </summary>
        public void PipeAddRow(DataGridViewRow SelRow)
        {
            //添加界面列表
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            DataGridViewTextBoxCell tbcDN = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell tbcD = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell tbcT = new DataGridViewTextBoxCell();
            tbcDN.Value = SelRow.Cells[0].Value;
            tbcD.Value = SelRow.Cells[1].Value;
            tbcT.Value = SelRow.Cells[2].Value;
            dataGridViewRow.Cells.Add(tbcDN);
            dataGridViewRow.Cells.Add(tbcD);
            dataGridViewRow.Cells.Add(tbcT);
            // Inserting at SelRow.Index puts the copy above the selected row and moves the
            // selected row down one, so SelRow.Index is one larger from here on.
            dgvData.Rows.Insert(SelRow.Index, dataGridViewRow);

            foreach (KeyValuePair<string, List<PipeRuleData>> item in xmlSnapPipeRuleData)
            {
                if (item.Key == tvwName.SelectedNode.Text)
                {
                    PipeRuleData pipeRuleData = new PipeRuleData();
                    // Null cells are stored as empty strings.
                    if(SelRow.Cells[0].Value != null)
                    {
                        pipeRuleData.strDN = SelRow.Cells[0].Value.ToString();
                    }else
                    {
                        pipeRuleData.strDN = "";
                    }
                    if (SelRow.Cells[1].Value != null)
                    {
                        pipeRuleData.strD = SelRow.Cells[1].Value.ToString();
                    }
                    else
                    {
                        pipeRuleData.strD = "";
                    }
                    if (SelRow.Cells[2].Value != null)
                    {
                        pipeRuleData.strT = SelRow.Cells[2].Value.ToString();
                    }
                    else
                    {
                        pipeRuleData.strT = "";
                    }
                    // The rule goes in at the selected row's new index, one past the copy's; both
                    // hold the same values, so list and grid still match row for row. For rows A,
                    // B with B selected, the grid becomes A, B', B and the list A, B, B'.
                    item.Value.Insert(SelRow.Index, pipeRuleData);
                    break;
                }
            }
        }

        /// <summary>
        /// 添加表格新行
        /// </summary>
        public void CasingAddRow(DataGridViewRow SelRow)
        {
            //添加界面列表
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            DataGridViewTextBoxCell tbcDN = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell tbcD = new DataGridViewTextBoxCell();
            tbcDN.Value = SelRow.Cells[0].Value;
            tbcD.Value = SelRow.Cells[1].Value;
            dataGridViewRow.Cells.Add(tbcDN);
            dataGridViewRow.Cells.Add(tbcD);
            // Works as PipeAddRow with two cells: the copy goes above SelRow, and the rule is
            // inserted below at SelRow's shifted index.
            dgvData.Rows.Insert(SelRow.Index, dataGridViewRow);

            foreach (KeyValuePair<string, List<CasingRuleData>> item in xmlSnapCasingRuleData)
            {
                if (item.Key == tvwName.SelectedNode.Text)
                {
                    CasingRuleData casingRuleData = new CasingRuleData();
                    if (SelRow.Cells[0].Value != null)
                    {
                        casingRuleData.strDN = SelRow.Cells[0].Value.ToString();
                    }
                    else
                    {
                        casingRuleData.strDN = "";
                    }
                    if (SelRow.Cells[1].Value != null)
                    {
                        casingRuleData.strD = SelRow.Cells[1].Value.ToString();
                    }
                    else
                    {
                        casingRuleData.strD = "";
                    }
                    item.Value.Insert(SelRow.Index, casingRuleData);
                    break;
                }
            }
        }

        /// <summary>
        /// 确认按钮
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (strType == "圆形套管")
            {
                // The snapshot dictionary itself, not a copy, becomes the shared pipe rule data
                // and is then written to the pipe XML file.
                OpeningProfileBase.xmlPipeRuleData = xmlSnapPipeRuleData;
                setXMLPipeRuleData(OpeningProfileBase.xmlPipeRuleData);

                // The combo boxes are rebuilt only after a table was added, removed or renamed;
                // edits to rows leave their items as they are.
                if (isChangePipeRule)
                {
                    //书院对包洞类型的水管规则商收到了影响，必须保证变化前是么样的规则切换
                    string selectWallText = revofrmODS.ODPageWall.cmbPipeRule.Text;
                    string selectBeamText = revofrmODS.ODPageBeam.cmbPipeRule.Text;
                    string selectFloorText = revofrmODS.ODPageFloor.cmbPipeRule.Text;

                    revofrmODS.ODPageWall.cmbPipeRule.Items.Clear();
                    revofrmODS.ODPageBeam.cmbPipeRule.Items.Clear();
                    revofrmODS.ODPageFloor.cmbPipeRule.Items.Clear();
                    foreach (KeyValuePair<string, List<PipeRuleData>> item in OpeningProfileBase.xmlPipeRuleData)
                    {
                        revofrmODS.ODPageWall.cmbPipeRule.Items.Add(item.Key);
                        revofrmODS.ODPageBeam.cmbPipeRule.Items.Add(item.Key);
                        revofrmODS.ODPageFloor.cmbPipeRule.Items.Add(item.Key);
                    }
                    // A selection whose name still exists is restored, otherwise the first name is
                    // chosen, and the page data takes the resulting text. For example, if the wall
                    // page used a table renamed from "R" to "S", "R" is gone, so index 0 is
                    // selected.
                    if (!OpeningProfileBase.xmlPipeRuleData.Keys.Contains(selectWallText))
                    {
                        revofrmODS.ODPageWall.cmbPipeRule.SelectedIndex = 0;
                        OpeningProfileBase.WallPageData.strPipeRule = revofrmODS.ODPageWall.cmbPipeRule.Text;
                    }
                    else
                    {
                        revofrmODS.ODPageWall.cmbPipeRule.Text = selectWallText;
                        OpeningProfileBase.WallPageData.strPipeRule = revofrmODS.ODPageWall.cmbPipeRule.Text;
                    }
                   
                    //完成壁规则更新
                    if (!OpeningProfileBase.xmlPipeRuleData.Keys.Contains(selectBeamText))
                    {
                        revofrmODS.ODPageBeam.cmbPipeRule.SelectedIndex = 0;
                        OpeningProfileBase.BeamPageData.strPipeRule = revofrmODS.ODPageBeam.cmbPipeRule.Text;
                    }
                    else
                    {
                        revofrmODS.ODPageBeam.cmbPipeRule.Text = selectBeamText;
                        OpeningProfileBase.BeamPageData.strPipeRule = revofrmODS.ODPageBeam.cmbPipeRule.Text;
                    }

                    //完成梁规则更新
                    if (!OpeningProfileBase.xmlPipeRuleData.Keys.Contains(selectFloorText))
                    {
                        revofrmODS.ODPageFloor.cmbPipeRule.SelectedIndex = 0;
                        OpeningProfileBase.FloorPageData.strPipeRule = revofrmODS.ODPageFloor.cmbPipeRule.Text;
                    }
                    else
                    {
                        revofrmODS.ODPageFloor.cmbPipeRule.Text = selectFloorText;
                        OpeningProfileBase.FloorPageData.strPipeRule = revofrmODS.ODPageFloor.cmbPipeRule.Text;
                    }

                    //完成板规则更新
                }
            }
            else
            {
                // Same flow for casing tables, using the casing XML file and the cmbCasingRule
                // boxes.
                OpeningProfileBase.xmlCasingRuleData = xmlSnapCasingRuleData;
                setXMLCasingRuleData(OpeningProfileBase.xmlCasingRuleData);
                
                if (isChangePipeRule)
                {
                    string selectWallText = revofrmODS.ODPageWall.cmbCasingRule.Text;
                    string selectBeamText = revofrmODS.ODPageBeam.cmbCasingRule.Text;
                    string selectFloorText = revofrmODS.ODPageFloor.cmbCasingRule.Text;

                    revofrmODS.ODPageWall.cmbCasingRule.Items.Clear();
                    revofrmODS.ODPageBeam.cmbCasingRule.Items.Clear();
                    revofrmODS.ODPageFloor.cmbCasingRule.Items.Clear();
                    foreach (KeyValuePair<string, List<CasingRuleData>> item in OpeningProfileBase.xmlCasingRuleData)
                    {
                        revofrmODS.ODPageWall.cmbCasingRule.Items.Add(item.Key);
                        revofrmODS.ODPageBeam.cmbCasingRule.Items.Add(item.Key);
                        revofrmODS.ODPageFloor.cmbCasingRule.Items.Add(item.Key);
                    }

                    if (!OpeningProfileBase.xmlCasingRuleData.Keys.Contains(selectWallText))
                    {
                        revofrmODS.ODPageWall.cmbCasingRule.SelectedIndex = 0;
                        OpeningProfileBase.WallPageData.strCasingRule = revofrmODS.ODPageWall.cmbCasingRule.Text;
                    }
                    else
                    {
                        revofrmODS.ODPageWall.cmbCasingRule.Text = selectWallText;
                        OpeningProfileBase.WallPageData.strCasingRule = revofrmODS.ODPageWall.cmbCasingRule.Text;
                    }
                    //完成壁规则更新
                    if (!OpeningProfileBase.xmlCasingRuleData.Keys.Contains(selectBeamText))
                    {
                        revofrmODS.ODPageBeam.cmbCasingRule.SelectedIndex = 0;
                        OpeningProfileBase.BeamPageData.strCasingRule = revofrmODS.ODPageBeam.cmbCasingRule.Text;
                    }
                    else
                    {
                        revofrmODS.ODPageBeam.cmbCasingRule.Text = selectBeamText;
                        OpeningProfileBase.BeamPageData.strCasingRule = revofrmODS.ODPageBeam.cmbCasingRule.Text;
                    }
                    //完成梁规则更新
                    if (!OpeningProfileBase.xmlCasingRuleData.Keys.Contains(selectFloorText))
                    {
                        revofrmODS.ODPageFloor.cmbCasingRule.SelectedIndex = 0;
                        OpeningProfileBase.FloorPageData.strCasingRule = revofrmODS.ODPageFloor.cmbCasingRule.Text;
                    }
                    else
                    {
                        revofrmODS.ODPageFloor.cmbCasingRule.Text = selectFloorText;
                        OpeningProfileBase.FloorPageData.strCasingRule = revofrmODS.ODPageFloor.cmbCasingRule.Text;
                    }
                    //完成板规则更新
                }
            }
            // The form closes whether or not anything changed.
            Close();

        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing without OK leaves the dictionaries of OpeningProfileBase and the XML files
            // as they were; the snapshot changes are replaced at the next construction.
            Close();
        }

        /// <summary>
        /// 修改xml规则表
        /// </summary>
        /// <param name="xmlPipeRuleData">数据</param>
        public void setXMLPipeRuleData(Dictionary<string, List<PipeRuleData>> xmlPipeRuleData)
        {
            XmlDocument doc = new XmlDocument();
            // Nothing is written when the file does not exist, so a missing file is not created
            // here.
            if (File.Exists(strXMLPipePath))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                // Comments are skipped on load, so they are not carried into the rewritten file.
                XmlReader reader = XmlReader.Create(strXMLPipePath, settings);
                doc.Load(reader);
                XmlNode rootNode = doc.SelectSingleNode("Rule");
                // RemoveAll clears the root's children and attributes, so the file is rebuilt from
                // the dictionary alone: one RuleType element named by its Name attribute per
                // table, and one RuleData element per row carrying strDN, strD and strT.
                rootNode.RemoveAll();

                //将添加数据添加到xml文件

                foreach (KeyValuePair<string, List<PipeRuleData>> item in xmlPipeRuleData)
                {
                    XmlElement xeName = doc.CreateElement("RuleType");
                    xeName.SetAttribute("Name", item.Key);
                    rootNode.AppendChild(xeName);
                    foreach (PipeRuleData pipeRuleData in item.Value)
                    {
                        XmlElement xeData = doc.CreateElement("RuleData");
                        xeData.SetAttribute("strDN", pipeRuleData.strDN);
                        xeData.SetAttribute("strD", pipeRuleData.strD);
                        xeData.SetAttribute("strT", pipeRuleData.strT);
                        xeName.AppendChild(xeData);
                    }
                }
                // The reader is closed before Save, because it still has the file open.
                reader.Close();
                doc.Save(strXMLPipePath);
            }
        }

        /// <summary>
        /// 修改xml规则表
        /// </summary>
        /// <param name="xmlCasingRuleData">数据</param>
        public void setXMLCasingRuleData(Dictionary<string, List<CasingRuleData>> xmlCasingRuleData)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(strXMDCasingPath))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                XmlReader reader = XmlReader.Create(strXMDCasingPath, settings);
                doc.Load(reader);
                XmlNode rootNode = doc.SelectSingleNode("Rule");
                // The root is cleared so the file is rebuilt from the dictionary alone.
                rootNode.RemoveAll();

                //将添加数据添加到xml文件

                foreach (KeyValuePair<string, List<CasingRuleData>> item in xmlCasingRuleData)
                {
                    // Unlike the pipe file, each table becomes an element named by its key, and
                    // each row an element named by its strDN with strD as its only attribute, so
                    // these strings are used as XML element names.
                    XmlElement xeName = doc.CreateElement(item.Key);
                    rootNode.AppendChild(xeName);
                    foreach (CasingRuleData casingRuleData in item.Value)
                    {
                        XmlElement xeData = doc.CreateElement(casingRuleData.strDN);
                        xeData.SetAttribute("strD", casingRuleData.strD);
                        xeName.AppendChild(xeData);
                    }
                }
                reader.Close();
                doc.Save(strXMDCasingPath);
            }
        }

        /// <summary>
        /// 单元格值修改后同步规则数据
        /// </summary>
        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // An emptied cell is reset to the text recorded by dgvData_CellClick; setting the
            // value raises this handler again with a value, so the table's list is updated from
            // the restored text.
            if(dgvData.CurrentCell.Value == null)
            {
                dgvData.CurrentCell.Value = DataSnap;
                MessageBox.Show("不能留空");
                return;
            }
            if (strType == "圆形套管")
            {
                foreach (KeyValuePair<string, List<PipeRuleData>> item in xmlSnapPipeRuleData)
                {
                    if (item.Key == tvwName.SelectedNode.Text)
                    {
                        // The row's index is its position in the list; a new entry replaces the
                        // one there and is filled from all of the row's cells, not just the edited
                        // one, with null cells stored as empty strings.
                        int i1 = dgvData.CurrentRow.Index;
                        PipeRuleData data = new PipeRuleData();
                        item.Value[i1] = data;
                        if (dgvData.CurrentRow.Cells[0].Value != null)
                        {
                            data.strDN = dgvData.CurrentRow.Cells[0].Value.ToString();
                        }
                        else
                        {
                            data.strDN = "";
                        }
                        if (dgvData.CurrentRow.Cells[1].Value != null)
                        {
                            data.strD = dgvData.CurrentRow.Cells[1].Value.ToString();
                        }
                        else
                        {
                            data.strD = "";
                        }
                        if (dgvData.CurrentRow.Cells[2].Value != null)
                        {
                            data.strT = dgvData.CurrentRow.Cells[2].Value.ToString();
                        }
                        else
                        {
                            data.strT = "";
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, List<CasingRuleData>> item in xmlSnapCasingRuleData)
                {
                    if (item.Key == tvwName.SelectedNode.Text)
                    {
                        // Same for casing tables, with the two cells DN and D.
                        int i1 = dgvData.CurrentRow.Index;
                        CasingRuleData data = new CasingRuleData();
                        item.Value[i1] = data;
                        if (dgvData.CurrentRow.Cells[0].Value != null)
                        {
                            data.strDN = dgvData.CurrentRow.Cells[0].Value.ToString();
                        }
                        else
                        {
                            data.strDN = "";
                        }
                        if (dgvData.CurrentRow.Cells[1].Value != null)
                        {
                            data.strD = dgvData.CurrentRow.Cells[1].Value.ToString();
                        }
                        else
                        {
                            data.strD = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 按下F2建重命名
        /// </summary>
        private void tvwName_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 starts the same rename as a second click on the selected node; LabelEdit is
            // switched on here because tvwName_MouseDown switches it off.
            if ((e.KeyCode == Keys.F2) && (tvwName.SelectedNode != null))
            {
                //类型节点不能修改名称
                if (tvwName.SelectedNode.Text != "圆形套管" && tvwName.SelectedNode.Text != "自预设规则表--非常规构建")
                {
                    tvwName.LabelEdit = true;
                    tvwName.SelectedNode.BeginEdit();
                }
            }
        }

        /// <summary>
        /// 记录单元格修改前的值
        /// </summary>
        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The recorded text is what dgvData_CellValueChanged writes back when the cell is
            // emptied.
            if (dgvData.CurrentCell.Value != null)
            {
                DataSnap = dgvData.CurrentCell.Value.ToString();
            }
            else
            {
                DataSnap = "";
            }
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private void FrmSnap_FormClosed(object sender, FormClosedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 按ESC键可退出窗口
        /// </summary>
        private void FrmSnap_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so Esc reaches this handler even while a child control has
                // focus; closing this way writes nothing, as with Cancel.
                Keys key = e.KeyCode;
                switch (key)
                {
                    case Keys.Escape:    //ESC键
                        this.Close();
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Disposes the component container, when there is one, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires every handler used above: tree edits and
        /// clicks, grid clicks and value changes, the four add and delete buttons, OK, Cancel, and
        /// the form's Shown, KeyDown and FormClosed events. AllowUserToAddRows is false, so rows
        /// are added only through btnDataAdd_Click.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmNorm));
            tvwName = new TreeView();
            btnTreeAdd = new Button();
            btnTreeDel = new Button();
            dgvData = new DataGridView();
            btnDataDel = new Button();
            btnDataAdd = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            ((ISupportInitialize)dgvData).BeginInit();
            SuspendLayout();
            // 
            // tvwName
            // 
            tvwName.HideSelection = false;
            tvwName.Location = new Point(12, 12);
            tvwName.Name = "tvwName";
            tvwName.ShowPlusMinus = false;
            tvwName.ShowRootLines = false;
            tvwName.Size = new Size(206, 392);
            tvwName.TabIndex = 0;
            tvwName.AfterLabelEdit += new NodeLabelEditEventHandler(tvwName_AfterLabelEdit);
            tvwName.NodeMouseClick += new TreeNodeMouseClickEventHandler(tvwName_NodeMouseClick);
            tvwName.KeyDown += new KeyEventHandler(tvwName_KeyDown);
            tvwName.MouseDown += new MouseEventHandler(tvwName_MouseDown);
            // 
            // btnTreeAdd
            // 
            btnTreeAdd.Image = (Image)resources.GetObject("btnTreeAdd.Image");
            btnTreeAdd.Location = new Point(12, 410);
            btnTreeAdd.Name = "btnTreeAdd";
            btnTreeAdd.Size = new Size(30, 30);
            btnTreeAdd.TabIndex = 1;
            btnTreeAdd.UseVisualStyleBackColor = true;
            btnTreeAdd.Click += new EventHandler(btnTreeAdd_Click);
            // 
            // btnTreeDel
            // 
            btnTreeDel.Image = (Image)resources.GetObject("btnTreeDel.Image");
            btnTreeDel.Location = new Point(48, 410);
            btnTreeDel.Name = "btnTreeDel";
            btnTreeDel.Size = new Size(30, 30);
            btnTreeDel.TabIndex = 2;
            btnTreeDel.UseVisualStyleBackColor = true;
            btnTreeDel.Click += new EventHandler(btnTreeDel_Click);
            // 
            // dgvData
            // 
            dgvData.AllowUserToAddRows = false;
            dgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvData.BackgroundColor = SystemColors.Window;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvData.Location = new Point(224, 12);
            dgvData.Name = "dgvData";
            dgvData.RowHeadersVisible = false;
            dgvData.RowTemplate.Height = 23;
            dgvData.Size = new Size(279, 392);
            dgvData.TabIndex = 3;
            dgvData.CellClick += new DataGridViewCellEventHandler(dgvData_CellClick);
            dgvData.CellValueChanged += new DataGridViewCellEventHandler(dgvData_CellValueChanged);
            // 
            // btnDataDel
            // 
            btnDataDel.Image = (Image)resources.GetObject("btnDataDel.Image");
            btnDataDel.Location = new Point(260, 410);
            btnDataDel.Name = "btnDataDel";
            btnDataDel.Size = new Size(30, 30);
            btnDataDel.TabIndex = 5;
            btnDataDel.UseVisualStyleBackColor = true;
            btnDataDel.Click += new EventHandler(btnDataDel_Click);
            // 
            // btnDataAdd
            // 
            btnDataAdd.Image = (Image)resources.GetObject("btnDataAdd.Image");
            btnDataAdd.Location = new Point(224, 410);
            btnDataAdd.Name = "btnDataAdd";
            btnDataAdd.Size = new Size(30, 30);
            btnDataAdd.TabIndex = 4;
            btnDataAdd.UseVisualStyleBackColor = true;
            btnDataAdd.Click += new EventHandler(btnDataAdd_Click);
            // 
            // btnOK
            // 
            btnOK.Location = new Point(347, 449);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 6;
            btnOK.Text = "确定";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(428, 449);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // FrmNorm
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(515, 484);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(btnDataDel);
            Controls.Add(btnDataAdd);
            Controls.Add(dgvData);
            Controls.Add(btnTreeDel);
            Controls.Add(btnTreeAdd);
            Controls.Add(tvwName);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmNorm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "FrmNorm";
            FormClosed += new FormClosedEventHandler(FrmSnap_FormClosed);
            Shown += new EventHandler(FrmSnap5_Shown);
            KeyDown += new KeyEventHandler(FrmSnap_KeyDown);
            ((ISupportInitialize)dgvData).EndInit();
            ResumeLayout(false);
        }
    }
}
