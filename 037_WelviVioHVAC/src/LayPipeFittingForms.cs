/*
 * Lets the user pick a family from a supplied TreeView and one of its types from a list, then
 * creates that family symbol in the Revit document. The main constructor moves the tree onto the
 * form and adds a connect button. It then reads the last "node text|type name" pair saved for the
 * current fittingType, selects the matching node (or the first node), and shows its preview.
 * Clicking a node shows its image, refills the type list sorted by ListSortByNumber, and
 * highlights the node in treeNodeClick, which LoadPropertys and CreateFamily both read. OK and
 * Connect both save the choice, create the symbol into fs, and close the form with OK or Retry
 * respectively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WelviVio.LIB;
using WelviVio.Controls;
using System.Drawing;
using System.IO;
using WelviVio.DataModel;
using Autodesk.Revit.UI;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;

namespace WelviVio.HVAC
{
    // 弹簧支吊架管件布置 2021.1.13
    public partial class LayPipeFittingForms : Form
    {
        #region 构造函数

        #region 构造函数（手动测试注释此段代码）
        /// <summary>
        /// Only builds the designer controls: treeView stays the empty default tree and is never
        /// added to Controls, and dataReader stays null, so no family can be chosen through this
        /// path.
        /// </summary>
        public LayPipeFittingForms()
        {
            InitializeComponent();
            //父页面关闭，子页面也关闭
            new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
        }
        #endregion

        /// <summary>
        /// The steps run in order: the tree and the connect button must exist before the saved
        /// selection is restored, and fittingType must be set before the settings lookup keyed on
        /// it.
        /// </summary>
        public LayPipeFittingForms(TreeView tv, Document doc, string fittingName)
        {
            InitializeComponent();
            //父页面关闭，子页面也关闭
            new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
            //构造TreeView信息
            dataReader = new HVACDataReader(doc);

            //TreeView
            this.treeView = tv;
            // Adding tv to Controls makes this form its parent; anchoring on all four sides lets
            // it stretch as the form is resized.
            this.Controls.Add(this.treeView);
            this.treeView.Location = new Point(14, 12);
            this.treeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeView.Width = 180;
            this.treeView.Height = 262;
            this.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);

            #region 添加连接按钮 2021.5.14
            // btnConnect comes from a field initializer rather than the designer, so all its
            // layout is set here; making it the AcceptButton means Enter triggers Connect instead
            // of OK.
            this.Controls.Add(this.btnConnect);
            btnConnect.Location = new Point(69, 289);
            btnConnect.Size = new Size(75, 23);
            btnConnect.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnConnect.Click += new EventHandler(btnConnect_Click);
            btnConnect.Text = "连 接 [\u25ef]";
            btnConnect.TabIndex = 2;
            this.AcceptButton = btnConnect;
            this.CancelButton = btnCancel;
            #endregion

            DocInstance = doc;
            // Must be set before the next step, because GetFlagByfittingType reads it to choose
            // the settings slot.
            fittingType = fittingName;

            #region 属性
            // The stored value has the form written by GetMemoryHistory, for example "NodeA|DN50",
            // which gives paramNames[0]="NodeA" (the node text) and paramNames[1]="DN50" (the type
            // name); each fitting kind uses its own slot.
            paramNames = userSettings.GetValue(MagicOperatorOperation.HangTypeRemberFlagSpring, GetFlagByfittingType(fittingType)).Split('|');

            if (paramNames.Count() > 0)
            {
                TreeNode treeNodeFind = SeachTreeNode(paramNames[0]);

                if (treeNodeFind != null)
                {
                    this.treeView.SelectedNode = treeNodeFind;
                }
                else
                {
                    // If no node matches the remembered text, the first node found under the first
                    // root is selected instead.
                    if (this.treeView.Nodes != null && this.treeView.Nodes.Count > 0)
                    {
                        treeNodeFind = TreeViewTools.GetFirstNode(this.treeView.Nodes[0]);
                        this.treeView.SelectedNode = treeNodeFind;
                    }
                }
                // A null node or a node without a DbFamily tag leaves the preview and type list
                // unchanged.
                DisPlayImgAndParameter(treeNodeFind);
            }

            if (paramNames.Count() > 1)
            {
                // This must come after DisPlayImgAndParameter, which fills the list that this type
                // name is matched against.
                cboFittingTyes.SelectedItem = paramNames[1];
            }
            #endregion



            this.Text += " - " + fittingType;
        }
        #endregion

        #region 搜索树结点，根据管件名称匹配，匹配到返回此树，否则返回空

        /// <summary>
        /// Searches each root subtree in turn and returns the first match, or null when no root
        /// contains one.
        /// </summary>
        private TreeNode SeachTreeNode(string name)
        {
            TreeNode treeNodeFind = null;
            foreach (var node in this.treeView.Nodes)
            {
                treeNodeFind = TreeViewTools.GetSelectedNode(node as TreeNode, name);
                if (treeNodeFind != null)
                {
                    break;
                }
            }
            return treeNodeFind;
        }
        #endregion

        #region TreeView 的 NodeMouseClick 事件
        protected void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            DisPlayImgAndParameter(e.Node);
        }
        #endregion

        #region 界面预览
        /// <summary>
        /// Only nodes tagged with a DbFamily react; any exception ends the update quietly, leaving
        /// the steps already done in place.
        /// </summary>
        protected void DisPlayImgAndParameter(TreeNode treeNode)
        {
            try
            {
                if (treeNode != null && treeNode.Tag is WeldeRex.DbFamily)
                {
                    Image img = (treeNode.Tag as WeldeRex.DbFamily).Image;
                    this.picBoxpreview.Image = img;
                    // 加载类型选择
                    LodFamilyTypes(treeNode);
                    //取消原选中节点颜色
                    if (treeNodeClick != null)
                    {
                        // Restores the colours of the previously highlighted node so that only one
                        // node appears selected.
                        this.treeNodeClick.BackColor = Color.Transparent;
                        this.treeNodeClick.ForeColor = Color.Black;
                    }
                    //设置点击的节点为蓝色
                    treeNodeClick = treeNode;
                    treeNode.BackColor = Color.DodgerBlue;
                    treeNode.ForeColor = Color.White;
                    // LodFamilyTypes has just cleared the list, so the first type is preselected
                    // and OK works without a further click.
                    if (cboFittingTyes.SelectedItem == null && cboFittingTyes.Items.Count > 0)
                    {
                        cboFittingTyes.SelectedItem = cboFittingTyes.Items[0];
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        #endregion

        #region 加载族类型

        /// <summary>
        /// 加载选中族文件下的所有类型 2021.9.16
        /// </summary>
        /// <param name="treeNode"></param>
        private void LodFamilyTypes(TreeNode treeNode)
        {
            // Replaces the whole list with the family's type names; nodes without a DbFamily tag
            // leave it as it is.
            if (treeNode != null && treeNode.Tag is WeldeRex.DbFamily)
            {
                cboFittingTyes.Items.Clear();
                //按数字规则排序 
                var symbs = (treeNode.Tag as WeldeRex.DbFamily).Symbols;
                IComparer<string> listSort = new ListSortByNumber();
                // Sorts the family's own Symbols list in place, so the list held by the node's tag
                // stays in this order.
                symbs.Sort(listSort);
                foreach (var flName in symbs)
                {
                    cboFittingTyes.Items.Add(flName);
                }
            }
        }
        #endregion

        #region 加载参数
        /// <summary>
        /// 加载选中类型的参数
        /// </summary>
        private void LoadPropertys()
        {
            // Needs treeNodeClick to be set; the list only gains items when a family node is
            // displayed, and that same step sets it.
            WeldeRex.DbFamily familyObject = this.treeNodeClick.Tag as WeldeRex.DbFamily;
            string familyTypeName = "";

            if (this.cboFittingTyes.SelectedItem != null)
            {
                familyTypeName = this.cboFittingTyes.SelectedItem.ToString();

                List<WeldeRex.DbParameter> types = new List<WeldeRex.DbParameter>();
                types = this.dataReader.GetSymbolParameter(familyObject, familyTypeName);
                // propertys is rebuilt only when a type is selected; otherwise it keeps the set
                // from the previous call.
                propertys = new HYPropertys();
                // The array is sized for every parameter, but i advances only for entries that
                // have a definition and a value, so a skipped entry's slot is reused by the next
                // parameter. For example, 5 parameters with one missing value yield 4 properties.
                HYProperty[] property = new HYProperty[types.Count];
                int i = 0;
                foreach (var symbol in types)
                {
                    property[i] = new HYProperty();
                    if (symbol != null && symbol.ParamDefinition != null && symbol.Value != null)
                    {
                        property[i].Name = symbol.ParamDefinition.Name;
                        property[i].Description = symbol.ParamDefinition.Name;
                        // The shown value joins the value and its unit with two spaces, for
                        // example "25  mm".
                        property[i].Value = symbol.Value + "  " + symbol.ParamDefinition.Unit;
                        property[i].Category = "固定参数";
                        this.propertys.Add(property[i]);
                        i++;
                    }
                }
            }
        }
        #endregion

        #region 创建族
        /// <summary>
        /// 创建族 2021.1.4
        /// </summary>
        private void CreateFamily()
        {
            WeldeRex.DbFamily familyObject = this.treeNodeClick.Tag as WeldeRex.DbFamily;
            // Both click handlers check that a type is selected before calling this.
            string familyTypeName = this.cboFittingTyes.SelectedItem.ToString();
            WeldeRex.DbFamilySymbol familySymbol = this.dataReader.GetFamilySymbol(familyObject, familyTypeName);
            if (familySymbol != null)
            {
                // The created symbol is exposed through the public field fs for the code that
                // opened the form; both failure cases throw, and the click handlers show the
                // message.
                fs = familySymbol.Create(DocInstance);
                if (fs == null)
                {
                    throw new Exception("族类型创建失败！");
                }
            }
            else
            {
                throw new Exception("未找到所选的管件类型！");
            }
        }
        #endregion

        #region 窗体控件方法
        private void btnOk_Click(object sender, EventArgs e)
        {
            // 记忆族类型
            GetMemoryHistory();

            try
            {
                if (this.cboFittingTyes.SelectedItem != null && treeNodeClick != null && "" != this.cboFittingTyes.SelectedItem.ToString())//条件满足
                {
                    CreateFamily();
                    // Setting DialogResult closes a form shown with ShowDialog and returns OK to
                    // its caller.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("请选择需要生成的管件类型！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 弹簧记忆选项 2021.1.11
        private void GetMemoryHistory()
        {
            try
            {
                string history = "";

                if (treeNodeClick != null && this.cboFittingTyes.SelectedItem != null && this.cboFittingTyes.SelectedItem.ToString() != "")
                {
                    history = treeNodeClick.Text + "|" + this.cboFittingTyes.SelectedItem.ToString();
                    // Written to the same slot the constructor reads, so the next dialog for this
                    // fittingType reopens on this node and type.
                    userSettings.WriteValue(MagicOperatorOperation.HangTypeRemberFlagSpring, GetFlagByfittingType(fittingType), history);
                }
            }
            catch (Exception)
            {

                return;
            }
        }

        //查看更多信息
        private void MoreParameter_Click(object sender, EventArgs e)
        {
            // Requires a selected type; LoadPropertys fills propertys just before the display form
            // is shown.
            if (this.cboFittingTyes.SelectedItem != null && this.cboFittingTyes.SelectedItem.ToString() != "")
            {
                //部分参数显示程序
                LoadPropertys();
                ParameterDisplayForm dispalyForm = new ParameterDisplayForm(propertys);
                dispalyForm.ShowDialog();
            }
            else
            {
                MessageBox.Show("请选择需要生成的管件类型！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        //取消按钮
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (this.cboFittingTyes.SelectedItem == null || treeNodeClick == null || "" == this.cboFittingTyes.SelectedItem.ToString())
            {
                MessageBox.Show("请选择需要生成的管件类型！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same as OK except the form closes with Retry, which lets the caller tell a connect
        /// request apart from a plain placement.
        /// </summary>
        protected void btnConnect_Click(object sender, EventArgs e)
        {
            // 记忆族类型
            GetMemoryHistory();

            try
            {
                if (this.cboFittingTyes.SelectedItem != null && treeNodeClick != null && "" != this.cboFittingTyes.SelectedItem.ToString())
                {
                    CreateFamily();
                    // Retry is the only value that marks a connect request.
                    this.DialogResult = DialogResult.Retry;
                }
                else
                {
                    MessageBox.Show("请选择需要生成的管件类型！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region 弹簧管件对应标志 2021.5.12

        /// <summary>
        /// 弹簧管件对应标志 2021.5.12
        /// </summary>
        /// <param name="fittingType"></param>
        /// <returns></returns>
        private string GetFlagByfittingType(string fittingType)
        {
            // Any fittingType not listed below keeps this default, the same slot as TeeFitting;
            // for example, ElbowFitting maps to HangTypeRemberFlagSpringHanger.
            string flag = MagicOperatorOperation.HangTypeRemberFlagPipeShape;
            switch (fittingType)
            {
                case MagicOperatorOperation.TeeFitting:
                    flag = MagicOperatorOperation.HangTypeRemberFlagPipeShape;
                    break;
                case MagicOperatorOperation.ElbowFitting:
                    flag = MagicOperatorOperation.HangTypeRemberFlagSpringHanger;
                    break;
                case MagicOperatorOperation.HeadFitting:
                    flag = MagicOperatorOperation.HangTypeRemberFlagSpringEase;
                    break;
                case MagicOperatorOperation.CrossFitting:
                    flag = MagicOperatorOperation.HangTypeRemberFlagSpringLongTube;
                    break;
            }
            return flag;
        }
        #endregion

        #region 变量
        /// <summary>
        /// Null until CreateFamily succeeds.
        /// </summary>
        public FamilySymbol fs;
        private Document DocInstance;
        /// <summary>
        /// The main constructor replaces this empty tree with the one passed in.
        /// </summary>
        private TreeView treeView = new TreeView();
        private TreeNode treeNodeClick;
        private HVACDataReader dataReader;
        protected Button btnConnect = new Button();
        private HYPropertys propertys;
        /// <summary>
        /// Holds the remembered selections, read in the constructor and written by
        /// GetMemoryHistory.
        /// </summary>
        private DataModel.UserSetting userSettings = new DataModel.UserSetting();
        /// <summary>
        /// Parts of the remembered value after splitting on '|': node text first, then type name.
        /// </summary>
        string[] paramNames;
        //管件类型 2021.1.15
        public string fittingType = MagicOperatorOperation.TeeFitting;
        #endregion
    }
}
