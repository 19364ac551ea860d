/*
 * Shows a WinForms dialog for choosing a family and one of its types from a caller-supplied tree,
 * loads that type into the Revit document, and hands placement settings back through public
 * fields. The caller's TreeView, whose nodes carry DbFamily tags, is placed on the left; choosing
 * a node fills the preview image and the sorted type list. An optional equipment name switches
 * between a default layout and two modes that relabel the form and reveal extra buttons. Each
 * button handler validates the offset text, may open a sub-dialog, sets layType, loads the chosen
 * type into fs through doPlaceInstance, parses OffSet and closes with DialogResult.OK. After an OK
 * result the caller reads fs, layType, OffSet and whichever parameter object was filled.
 */
using WelviVio.LIB;
using WelviVio.Controls;
using WelviVio.Revit;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.DataModel;
using WeldeRex;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 布置设备的选择界面。
    /// </summary>
    public class LayFamilyForm : Form
    {
        /// <summary>
        /// Left empty by the first constructor, so setLayoutMode is not called and every handler
        /// skips its mode-specific branches.
        /// </summary>
        string equipmentName = string.Empty;

        /// <summary>
        /// A fresh setting object passed to whichever area sub-dialog btnOK opens.
        /// </summary>
        HVACUserSetting userSetting = new HVACUserSetting();

        /// <summary>
        /// Filled by reference from DbFamilySymbol.Create in doPlaceInstance; btnOK and the
        /// EquipName branch of btnClick test it for 5 and then keep the dialog open.
        /// </summary>
        int createResult;

        /// <summary>
        /// The type loaded into revitDoc by doPlaceInstance; when Create returns null an exception
        /// is thrown instead.
        /// </summary>
        public FamilySymbol fs;
 
        /// <summary>
        /// Codes come from GetLayType: 区域布置管线 gives 0, 布线设备 1, 区域布置设备 2, 区域布置 3, 中心线偏移布置 4, 点击 5;
        /// the LayoutEquipName mode writes 3 or 0 directly.
        /// </summary>
        public int layType; //布置类型

        /// <summary>
        /// Assigned in btnOK from LayAreaFormNew when it reports 区域布置, or from
        /// LayAirTerminalAreaForm; otherwise it stays null.
        /// </summary>
        public LayAreaParameter layAreaParam; //布置区域参数

        public LayLineParameter layLineParam; //布置线参数

        public LayMidParameter layMidParam; //中心线偏移布置参数

        /// <summary>
        /// Created on the first point-placement click in EquipName mode and kept, so later clicks
        /// overwrite only AllCount.
        /// </summary>
        public LayAutoParameter layAutoParam; //自动布置参数

        /// <summary>
        /// 矩形布置参数对象
        /// </summary>
        public RectLayParamers rectLays;

        /// <summary>
        /// 偏移高度值
        /// </summary>
        public double OffSet;

        /// <summary>
        /// Revit文档对象
        /// </summary>      
        private Document revitDoc;
      
        /// <summary>
        /// 族分类树
        /// </summary>
        private TreeView familyTreeView = new TreeView();



        /// <summary>
        /// 本地设备族库数据操作对象
        /// </summary>
        private HVACDataReader dataReader;



        /// <summary>
        /// 选中的tvNode
        /// </summary>
        private TreeNode selectedNode;    

        /// <summary>
        /// 窗体构造函数
        /// </summary>
        /// <param name="tv">分类树控件</param>
        /// <param name="doc">Revit文档对象</param>

        public LayFamilyForm(TreeView tv, Document doc)
        {
           
            // Must run first: initTreeView and setTreeView reach lboxSymbol and picBoxpreview,
            // which are created here.
            InitializeComponent();

            HYProcessTools process = new HYProcessTools();
            process.ShowInTaskbarChange(this);

            this.Icon = Resource.WelviVioIcon;

            // Bound to the document so that doPlaceInstance can resolve a DbFamilySymbol for the
            // chosen family and type name.
            dataReader = new HVACDataReader(doc);
            // The caller's tree replaces the placeholder instance; adding it to this form's
            // Controls also takes it out of any previous parent's collection.
            familyTreeView = tv;
            this.Controls.Add(familyTreeView);

            initTreeView();

            setTreeView();

            // Nothing on the display path reads revitDoc; only doPlaceInstance needs it, at button
            // time.
            revitDoc = doc;
        }

        /// <summary>
        /// 构造函数 - 第三个参数是设备名称，用于调整界面的布置方式
        /// </summary>
        public LayFamilyForm(TreeView tv, Document doc, string EquipmentName)
        {
          
            InitializeComponent();

            HYProcessTools process = new HYProcessTools();
            process.ShowInTaskbarChange(this);

            this.Icon = Resource.WelviVioIcon;

            dataReader = new HVACDataReader(doc);
            familyTreeView = tv;
            this.Controls.Add(familyTreeView);

            initTreeView();

            setTreeView();

            revitDoc = doc;

            // Must be set before setLayoutMode, which compares it against the two mode names.
            equipmentName = EquipmentName;

            setLayoutMode();
        }

        /// <summary>
        /// 根据设备名称调整界面
        /// </summary>
        private void setLayoutMode()
        {
            // EquipName mode offers three actions: btnOK draws a range through LayAreaFormNew,
            // btnClick places by point using the count box, and btnMore finishes.
            if (equipmentName == MEPModelUtils.EquipName)
            {
                this.Text = "区域布设管线设备";
                btnOK.Text = "绘制布置范围";
                btnClick.Visible = true;
                btnClick.Text = "点布设方式";
                btnMore.Visible = true;
                btnMore.Text = "完成布设";
                // TabIndex 0 puts the finish button first in the tab order.
                btnMore.TabIndex = 0;
                labAngle.Location = new Point(237, 373);
                offtb.Location = new Point(340, 370);
                labCount.Visible = true;
                countTB.Visible = true;
            }
            else if (equipmentName == MEPModelUtils.LayoutEquipName)
            {
                // LayoutEquipName mode reuses btnClick as its finish button; btnMore and the count
                // controls stay hidden.
                this.Text = "区域布设终端设备";
                btnOK.Text = "绘制布置范围";
                btnClick.Visible = true;
                btnClick.Text = "完成布设";
                btnClick.TabIndex = 0;
            }

            return;
        }

        private void setTreeView()
        {
            // With an empty tree, node stays null and DisPlayImgAndParameter does nothing.
            TreeNode node = null;
            if (familyTreeView.Nodes.Count > 0)
            {
                // Only the subtree under the first root is searched for the initial node.
                node = TreeViewTools.GetFirstNode(familyTreeView.Nodes[0]);
                familyTreeView.SelectedNode = node;
            }
            DisPlayImgAndParameter(node);
        }

        private void initTreeView()
        {
            // The tree fills the left column from x 14 to 214. Anchoring on all four sides lets it
            // grow with the form, while the right-hand controls are anchored right.
            familyTreeView.Location = new Point(14, 16);
            familyTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            familyTreeView.Width = 200;
            familyTreeView.Height = 390;

           
            // Only mouse clicks refresh the preview; keyboard navigation raises no NodeMouseClick.
            familyTreeView.NodeMouseClick += treeView_NodeMouseClick;

        }



        #region 数据展示的方法、事件

        /// <summary>
        /// 绑定树控件的事件处理方法
        /// </summary>
        protected void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            this.DisPlayImgAndParameter(e.Node);
        }

        /// <summary>
        /// 根据节点分类获取相应的数据并展现出来
        /// </summary>
        /// <param name="treeNode">树节点</param>
        protected void DisPlayImgAndParameter(TreeNode treeNode)
        {
            try
            {
                // Nodes whose Tag is not a DbFamily, such as category nodes, leave the current
                // preview, list and highlight unchanged.
                if (treeNode != null && treeNode.Tag is DbFamily)
                {
                    Image tempImg = ((DbFamily)treeNode.Tag).Image;
                    this.picBoxpreview.Image = tempImg;                

                    // The list is cleared and refilled here, so it has no selection when the check
                    // below runs.
                    DisPlayParameters(treeNode);

                    // The previous node is restored to transparent and black before the new one is
                    // painted blue and white, so one node is highlighted at a time.
                    if (selectedNode != null)
                    {
                        selectedNode.BackColor = Color.Transparent;
                        selectedNode.ForeColor = Color.Black;
                    }
                    selectedNode = treeNode;
                    treeNode.BackColor = Color.DodgerBlue;
                    treeNode.ForeColor = Color.White;
                    // Picks the first type of the refilled list; an empty list leaves nothing
                    // selected, and the buttons then report the missing selection.
                    if ((this.lboxSymbol.SelectedItem == null) && (this.lboxSymbol.Items.Count > 0))
                    {
                        this.lboxSymbol.SelectedItem = this.lboxSymbol.Items[0];
                    }
                }
            }
            catch (Exception)
            {
            }


        }
        /// <summary>
        /// 加载公共属性信息
        /// </summary>
        /// <param name="tn"></param>
        private void DisPlayParameters(TreeNode tn)
        {
            if ((tn != null) && (tn.Tag is DbFamily))
            {
                lboxSymbol.Items.Clear();

                List<string> list = (tn.Tag as DbFamily).Symbols;
                System.Collections.Generic.IComparer<string> comparer = new ListSortByNumber();
                // List.Sort reorders in place the list that the Symbols property returned.
                list.Sort(comparer);

                foreach (string str1 in list)
                {
                    lboxSymbol.Items.Add(str1);
                }
            }
        }
        #endregion

        #region 事件处理  

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender">事件触发者对象</param>
        /// <param name="e">事件数据</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // checkInput(false) checks only that the offset is not blank.
                if (!checkInput(false))
                {
                    return;
                }

                // The sub-dialog's connectType chooses both layType and which parameter object is
                // copied; 区域布置设备 sets layType 2 without copying any parameter.
                if (equipmentName == MEPModelUtils.EquipName)
                {
                    LayAreaFormNew connLayarea = new LayAreaFormNew(userSetting);
                    if (connLayarea.ShowDialog() == DialogResult.OK)
                    {
                        GetLayType(connLayarea.connectType);
                        if (connLayarea.connectType == "布线设备")
                        {
                            layLineParam = connLayarea.layLineParameter;
                        }
                        else if (connLayarea.connectType == "区域布置")
                        {
                            layAreaParam = connLayarea.layRectParameter;
                            this.rectLays = connLayarea.rectLayParas;
                        }
                        else if (connLayarea.connectType == "中心线偏移布置")
                        {
                            layMidParam = connLayarea.layMidParameter;
                        }

                        
                    }
                    else
                    {
                        // Cancelling the sub-dialog leaves this form open with nothing loaded.
                        return;
                    }
                }
                else if (equipmentName == MEPModelUtils.LayoutEquipName)
                {
                    // layType is set to 3 before the sub-dialog opens and stays 3 even if that
                    // dialog is cancelled.
                    this.layType = 3;
                    LayAirTerminalAreaForm layAreaForm = new LayAirTerminalAreaForm(userSetting, "布置设备");
                    if (layAreaForm.ShowDialog() == DialogResult.OK)
                    {
                        layAreaParam = layAreaForm.layAreaParameter;
                        this.rectLays = layAreaForm.rectLayParas;
                    }
                    else
                    {
                        return;
                    }
                }

                // With an empty equipmentName both branches are skipped and placement uses the
                // current layType, which is 0 unless a handler changed it earlier.
                if ((this.lboxSymbol.SelectedItem != null) && (selectedNode != null) && ("" != lboxSymbol.SelectedItem.ToString()))
                {
                    //布置族实例
                    doPlaceInstance();

                    // Parsed after the type has been loaded; a format error reaches the catch and
                    // keeps the dialog open.
                    OffSet = double.Parse(this.offtb.Text.Trim());

                    // A result of 5 keeps the dialog open even though fs has already been
                    // assigned.
                    if (5 == createResult)
                    {
                        BelbeTec.Information("聚合退出.");
                        return;
                    }

                    // Setting DialogResult on a modal form closes it and returns this value to
                    // ShowDialog.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    BelbeTec.Information("请您选择设备族图元！");
                }
            }
            catch (Exception ex)
            {
                // Errors from sub-dialogs, loading or parsing are shown as messages and the form
                // stays open.
                BelbeTec.Information(ex.Message);
            }
        }

        /// <summary>
        /// 加载选中的族类型
        /// </summary>
        private void doPlaceInstance()
        {
            // Callers check first that selectedNode and the list selection are present; the tag is
            // assumed to be a DbFamily.
            DbFamily family = selectedNode.Tag as DbFamily;
            string selectSymbol = lboxSymbol.SelectedItem.ToString();

            // A null lookup means the chosen type name was not found for this family, which
            // produces the mismatch exception.
            DbFamilySymbol dbSymbol = dataReader.GetFamilySymbol(family, selectSymbol);
            if (dbSymbol != null)
            {
                // createResult is written by Create whether or not a type comes back.
                fs = dbSymbol.Create(revitDoc, ref createResult);
                if (fs == null)
                {
                    throw new Exception("加载族类型到项目中失败!");
                }
            }
            else
            {
                throw new Exception("选择的族名称与族类型不相符。");
            }
        }
        /// <summary>
        /// 点布设按钮
        /// </summary>
        /// <param name="sender">事件触发者对象</param>
        /// <param name="e">事件数据</param>
        private void btnClick_Click(object sender, EventArgs e)
        {
            try
            {
                if (equipmentName == MEPModelUtils.EquipName)
                {
                    // Passing true also requires count text while the count box is visible.
                    if (!checkInput(true))
                    {
                        return;
                    }

                    // Maps to layType 5.
                    GetLayType("点击");

                    if (this.layAutoParam == null)
                    {
                        this.layAutoParam = new LayAutoParameter();
                    }
                    // checkInput(true) only rejects a blank count. Non-integer text such as the
                    // default keeps the default count of LayAutoParameter.
                    int allCount;
                    this.layAutoParam.AllCount = int.TryParse(this.countTB.Text.Trim(), out allCount) ? allCount : new LayAutoParameter().AllCount;

                    if ((this.lboxSymbol.SelectedItem != null) && (selectedNode != null) && ("" != lboxSymbol.SelectedItem.ToString()))
                    {
                        doPlaceInstance();

                        OffSet = double.Parse(this.offtb.Text.Trim());

                        if (5 == createResult)
                        {
                            BelbeTec.Information("聚合退出.");
                            return;
                        }
                        this.DialogResult = DialogResult.OK;

                    }
                    else
                    { BelbeTec.Information("请您选择设备族图元！"); }
                }
                else if (equipmentName == MEPModelUtils.LayoutEquipName)
                {
                    // In this mode the button finishes placement: layType 0, no sub-dialog, and
                    // createResult is not examined.
                    if (!checkInput(false))
                    {
                        return;
                    }

                    this.layType = 0;

                    if ((this.lboxSymbol.SelectedItem != null) && (selectedNode != null) && ("" != lboxSymbol.SelectedItem.ToString()))
                    {
                        doPlaceInstance();

                        OffSet = double.Parse(this.offtb.Text.Trim());

                        this.DialogResult = DialogResult.OK;

                    }
                    else
                    {
                        BelbeTec.Information("请您选择设备族图元！");
                    }
                }
            }
            catch (Exception ex)
            {
                BelbeTec.Information(ex.Message);
            }
        }

        /// <summary>
        /// 更多布置选项按钮
        /// </summary>
        /// <param name="sender">事件触发者对象</param>
        /// <param name="e">事件数据</param>
        private void btnMore_Click(object sender, EventArgs e)
        {
            try
            {
                // btnMore is made visible only in EquipName mode.
                if (!checkInput(false))
                {
                    return;
                }

                if (equipmentName == MEPModelUtils.EquipName)
                {
                    // Gives layType 0.
                    GetLayType("区域布置管线");
                }
                if ((this.lboxSymbol.SelectedItem != null) && (selectedNode != null) && ("" != lboxSymbol.SelectedItem.ToString()))
                {
                    doPlaceInstance();

                    OffSet = double.Parse(this.offtb.Text.Trim());

                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    BelbeTec.Information("请您选择设备族图元！");
                }
            }
            catch (Exception ex)
            {
                BelbeTec.Information(ex.Message);
            }
        }


        /// <summary>
        /// Unrecognised strings leave layType unchanged; for example 中心线偏移布置 gives 4.
        /// </summary>
        private void GetLayType(string stype)
        {
            if (stype == "区域布置管线")
            {
                this.layType = 0;
            }
            else if (stype == "点击")
            {
                this.layType = 5;
            }
            else if (stype == "布线设备")
            {
                this.layType = 1;
            }
            else if (stype == "区域布置设备")
            {
                this.layType = 2;
            }
            else if (stype == "区域布置")
            {
                //区域布置
                this.layType = 3;
            }
            else if (stype == "中心线偏移布置")
            {
                this.layType = 4;
            }
        }

        /// <summary>
        /// 窗体校验
        /// </summary>
        /// <param name="isCount">是否校验总数</param>
        /// <returns></returns>
        private bool checkInput(bool isCount = false)
        {
            // A blank offset is reported with MessageBox, while the count check below uses
            // BelbeTec.Information.
            if (this.offtb.Text.Trim() == "")
            {
                MessageBox.Show("偏移值不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Runs only when countTB is visible (EquipName mode) and the caller asks; btnClick in
            // that mode passes true.
            if (this.countTB.Visible && isCount && this.countTB.Text.Trim() == "")
            {
                //总数不能为空
                BelbeTec.Information("总数不能为空！");
                return false;
            }

            return true;
        }
        #endregion       

        /// <summary>
        /// 当触发Dispose时调用此方法
        /// </summary>
        /// <param name="disposing">是否手动清理托管资源</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so only the base disposal runs here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.hyGroupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.lboxSymbol = new System.Windows.Forms.ListBox();
            this.picBoxpreview = new System.Windows.Forms.PictureBox();
            this.offtb = new WelviVio.Controls.HYTextBox();
            this.labAngle = new System.Windows.Forms.Label();
            this.btnClick = new System.Windows.Forms.Button();
            this.btnMore = new System.Windows.Forms.Button();
            this.labCount = new System.Windows.Forms.Label();
            this.countTB = new WelviVio.Controls.HYTextBox();
            this.hyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(271, 423);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(352, 423);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // hyGroupBox2
            // 
            this.hyGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hyGroupBox2.Controls.Add(this.lboxSymbol);
            this.hyGroupBox2.Location = new System.Drawing.Point(233, 10);
            this.hyGroupBox2.Name = "hyGroupBox2";
            this.hyGroupBox2.Size = new System.Drawing.Size(195, 185);
            this.hyGroupBox2.TabIndex = 15;
            this.hyGroupBox2.TabStop = false;
            this.hyGroupBox2.Text = "类型[&T]";
            // 
            // lboxSymbol
            // 
            this.lboxSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lboxSymbol.FormattingEnabled = true;
            this.lboxSymbol.HorizontalScrollbar = true;
            this.lboxSymbol.ItemHeight = 12;
            this.lboxSymbol.Location = new System.Drawing.Point(6, 17);
            this.lboxSymbol.Name = "lboxSymbol";
            this.lboxSymbol.Size = new System.Drawing.Size(183, 160);
            this.lboxSymbol.TabIndex = 9;
            // 
            // picBoxpreview
            // 
            this.picBoxpreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.picBoxpreview.BackColor = System.Drawing.Color.White;
            this.picBoxpreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picBoxpreview.Location = new System.Drawing.Point(239, 201);
            this.picBoxpreview.Name = "picBoxpreview";
            this.picBoxpreview.Size = new System.Drawing.Size(183, 165);
            this.picBoxpreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBoxpreview.TabIndex = 14;
            this.picBoxpreview.TabStop = false;
            // 
            // offtb
            // 
            this.offtb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.offtb.Efficacious = 2;
            this.offtb.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.offtb.IsEmpty = false;
            this.offtb.IsInputMinus = true;
            this.offtb.IsInputPlus = false;
            this.offtb.IsInt = WelviVio.Controls.NumberType.doubles;
            this.offtb.IsNumber = WelviVio.Controls.InputSelection.number;
            this.offtb.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.offtb.IsRecord = false;
            this.offtb.IsRemoveZero = true;
            this.offtb.Location = new System.Drawing.Point(340, 370);
            this.offtb.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.offtb.Name = "offtb";
            this.offtb.Prefix = "";
            this.offtb.Size = new System.Drawing.Size(82, 21);
            this.offtb.TabIndex = 18;
            this.offtb.Text = "0.0";
            // 
            // labAngle
            // 
            this.labAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labAngle.AutoSize = true;
            this.labAngle.Location = new System.Drawing.Point(237, 373);
            this.labAngle.Name = "labAngle";
            this.labAngle.Size = new System.Drawing.Size(83, 12);
            this.labAngle.TabIndex = 19;
            this.labAngle.Text = "样本偏移高度";
            // 
            // btnClick
            // 
            this.btnClick.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClick.Location = new System.Drawing.Point(190, 423);
            this.btnClick.Name = "btnClick";
            this.btnClick.Size = new System.Drawing.Size(75, 23);
            this.btnClick.TabIndex = 20;
            this.btnClick.Text = "绘制";
            this.btnClick.UseVisualStyleBackColor = true;
            this.btnClick.Visible = false;
            this.btnClick.Click += new System.EventHandler(this.btnClick_Click);
            // 
            // btnMore
            // 
            this.btnMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMore.Location = new System.Drawing.Point(109, 423);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(75, 23);
            this.btnMore.TabIndex = 20;
            this.btnMore.Text = "拾取";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Visible = false;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // labCount
            // 
            this.labCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labCount.AutoSize = true;
            this.labCount.Location = new System.Drawing.Point(237, 396);
            this.labCount.Name = "labCount";
            this.labCount.Size = new System.Drawing.Size(65, 12);
            this.labCount.TabIndex = 21;
            this.labCount.Text = "样本总数:";
            this.labCount.Visible = false;
            // 
            // countTB
            // 
            this.countTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.countTB.Efficacious = -1;
            this.countTB.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.countTB.IsEmpty = true;
            this.countTB.IsInputMinus = true;
            this.countTB.IsInputPlus = false;
            this.countTB.IsInt = WelviVio.Controls.NumberType.integer;
            this.countTB.IsNumber = WelviVio.Controls.InputSelection.number;
            this.countTB.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.countTB.IsRecord = false;
            this.countTB.IsRemoveZero = false;
            this.countTB.Location = new System.Drawing.Point(340, 393);
            this.countTB.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.countTB.Name = "countTB";
            this.countTB.Prefix = "";
            this.countTB.Size = new System.Drawing.Size(82, 21);
            this.countTB.TabIndex = 22;
            this.countTB.Text = "自动";
            this.countTB.Visible = false;
            // 
            // LayFamilyForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(440, 455);
            this.Controls.Add(this.countTB);
            this.Controls.Add(this.labCount);
            this.Controls.Add(this.btnMore);
            this.Controls.Add(this.btnClick);
            this.Controls.Add(this.offtb);
            this.Controls.Add(this.labAngle);
            this.Controls.Add(this.hyGroupBox2);
            this.Controls.Add(this.picBoxpreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(456, 493);
            this.Name = "LayFamilyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " 布置设备";
            this.hyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Button确定
        /// </summary>
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// Button取消
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// 族类型GroupBox
        /// </summary>
        private System.Windows.Forms.GroupBox hyGroupBox2;
        /// <summary>
        /// 族类型ListBox
        /// </summary>
        private System.Windows.Forms.ListBox lboxSymbol;
        /// <summary>
        /// PictureBox预览
        /// </summary>
        protected System.Windows.Forms.PictureBox picBoxpreview;

        /// <summary>
        /// Starts as "0.0" and is parsed into OffSet after a type is loaded.
        /// </summary>
        private HYTextBox offtb;
        private System.Windows.Forms.Label labAngle;
        /// <summary>
        /// Hidden in the designer and shown only by setLayoutMode.
        /// </summary>
        private System.Windows.Forms.Button btnClick;
        private System.Windows.Forms.Button btnMore;
       
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The count label and box are hidden unless EquipName mode shows them; the box starts with
        /// the text 自动.
        /// </summary>
        private System.Windows.Forms.Label labCount;
        private HYTextBox countTB;
    }
}
