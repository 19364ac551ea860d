/*
 * Runs the air-terminal placement dialog. It restores the last inputs and family choice from user
 * settings, lets the user pick a terminal category, a family node and a size symbol, and on OK
 * turns the inputs into public fields that the caller reads after ShowDialog returns. The category
 * combo rebuilds the family tree from HVACDataReader, a tree click fills the symbol list and
 * preview, and the toolbar picks one of five lay types. Some toolbar buttons open further
 * parameter dialogs. Restoring a saved choice depends on a combo selection change firing its
 * handler, which rebuilds the tree before any node is looked up.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WeldeRex;
using WelviVio.LIB;
using Autodesk.Revit.DB;
using WelviVio.DataModel;
using WelviVio.Controls;
using WelviVio.Revit;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Form = System.Windows.Forms.Form;
using Assist;
using System.Linq;

namespace WelviVio.HVAC
{
    public partial class LayAirTerminalForms : Form
    {
        #region
        /// <summary>
        /// Family symbol created in the Revit document by MakeSymbolInstance. It stays unset if the
        /// chosen symbol cannot be found.
        /// </summary>
        public FamilySymbol fs;
        /// <summary>
        /// Filled through the ref argument of DbFamilySymbol.Create. btnOk_Click compares it with 5
        /// to decide whether a plane must be picked in SelectPlaneForm.
        /// </summary>
        public int isOnFace;
        private Document _doc;
        /// <summary>
        /// Results of the area, line and middle dialogs opened from the toolbar buttons. Each is
        /// overwritten every time its dialog is shown.
        /// </summary>
        public LayAreaParameter layAreaParam;
        public LayLineParameter layLineParam;
        public AirTerminalParam airTerminalPara;
        public LayMidParameter layMidParam;
        public string strAirPortType;
        /// <summary>
        /// Read from the "MidParameter" settings section when the form loads and passed on to
        /// AirPortSelForm. This form never edits it.
        /// </summary>
        public double dAirVolume;
        public bool bIsShowTerminalZone;
        /// <summary>
        /// 0 when the zone combo reads "主管", 1 for any other text; set by
        /// cmbTerminalZone_SelectedIndexChanged.
        /// </summary>
        public int nTerminalZoneType;
        /// <summary>
        /// Set in btnOk_Click from txtRadius, txtChang and txtWidth after scaling by 1000/304.8.
        /// </summary>
        public double dRadius;
        public double dWidth;
        public double dLength;
        /// <summary>
        /// 0 to 4 in toolbar order (recessed, flush, sideways, inner face, vertical), set by
        /// SetLayType when OK is clicked.
        /// </summary>
        public int layType;
        public ListItemPlane planeParameter; //面板布置时的回显参数
        /// <summary>
        /// Replaced as a whole whenever the category changes, so handlers must read the field each
        /// time and not keep an old reference.
        /// </summary>
        private TreeView _treeViewFamil = new TreeView();
        /// <summary>
        /// Highlighted family node. DisPlayImgAndParameter and btnAirPortSel_Click update it, and
        /// MakeSymbolInstance and txtParameterSetting_BeiginClick read its DbFamily tag.
        /// </summary>
        private TreeNode _selectedNode;
        private HVACDataReader _hvacDataReader;
        private HYPropertys _propertySetting;
        private DataModel.UserSetting _userSetting;
        /// <summary>
        /// Last saved selection as "category|node text|symbol", split on '|'; index 0 is the
        /// category, 1 the node text, 2 the symbol.
        /// </summary>
        private string[] _tag;
        #endregion
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LayAirTerminalForms()
        {
            // Builds only the controls. No settings, data reader or family tree are loaded, so
            // _hvacDataReader and _doc stay null.
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LayAirTerminalForms(TreeView tv, Document doc)
        {
            InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);

            // The reader must exist before LoadFamilyTree, which queries it for categories and
            // trees.
            _hvacDataReader = new HVACDataReader(doc);
            //加载上一次的数据
            LoadLastTimeData();
            ////载入风口信息
            LoadFamilyTree();

            // Adds the tree that is current at this point. LoadFamilyTree may already have
            // replaced it through the category combo handler.
            Controls.Add(_treeViewFamil);
            ConfigurationControl();
            // _doc is assigned only after loading, so nothing in LoadLastTimeData or
            // LoadFamilyTree may use the document.
            _doc = doc;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadLastTimeData()
        {
            // Each key is read into the text box shown. The "Lenght"/"Width" pairing with
            // txtWidth/txtChang is the same one SetUserSetting writes back.
            DataModel.UserSetting userSetting = new DataModel.UserSetting();
            txtName.Text = userSetting.GetValue("FamilyPlacement", "NameOffsetValue");
            txtWindSpeed.Text = userSetting.GetValue("FamilyPlacement", "AirOutile");
            txtWindVolume.Text = userSetting.GetValue("FamilyPlacement", "WindVolume");
            txtFlangeDistance.Text = userSetting.GetValue("FamilyPlacement", "Minjar");
            txtAngle.Text = userSetting.GetValue("FamilyPlacement", "Minneck");
            dAirVolume = Convert.ToDouble(userSetting.GetValue("MidParameter", "dAirVolume"));
            txtRadius.Text = userSetting.GetValue("FamilyPlacement", "Radius");
            txtChang.Text = userSetting.GetValue("FamilyPlacement", "Width");
            txtWidth.Text = userSetting.GetValue("FamilyPlacement", "Lenght");
            // Setting Checked fires IsCalTerminalZone_CheckedChanged only when the value actually
            // changes.
            chkIsLiCalc.Checked = Convert.ToBoolean(userSetting.GetValue("FamilyPlacement", "IsCalTerminalZone"));
            cmbTerminalZone.Text = userSetting.GetValue("FamilyPlacement", "TerminalZoneType");
            // The explicit call syncs the enabled state of the zone inputs even when the restored
            // value equals the current one and no event fired.
            IsCalTerminalZone_CheckedChanged(chkIsLiCalc.Checked);
            // Convert.ToBoolean throws FormatException on text other than "True"/"False"; the
            // catch keeps the rest of loading going and leaves both boxes as they were.
            try
            {
                // Checking this box raises chkAdaptNeckSize_CheckedChanged, which enables
                // txtAngle.
                chkAdaptNeckSize.Checked = Convert.ToBoolean(userSetting.GetValue("FamilyPlacement", "IsAdaptNeckSize"));
                chkIsAngle.Checked = Convert.ToBoolean(userSetting.GetValue("FamilyPlacement", "IsInstallingAngleFace"));
            }
            catch (Exception e)
            {
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConfigurationControl()
        {
            // The tree fills the upper-left area above the preview picture box, which starts at y
            // = 340.
            _treeViewFamil.Location = new Point(14, 36);
            _treeViewFamil.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _treeViewFamil.Width = 200;
            _treeViewFamil.Height = 300;
            // Runs after each tree replacement, because a new TreeView instance has none of the
            // old one's handlers.
            _treeViewFamil.NodeMouseClick += treeView_NodeMouseClick;
            foreach (TreeNode item in _treeViewFamil.Nodes)
            {
                item.Expand();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadFamilyTree()
        {
            // "全部" comes first; cmbAirPortType_SelectedIndexChanged maps it to the whole "风口"
            // tree.
            cmbAirPortType.Items.Add("全部");
            foreach (string sortName in _hvacDataReader.GetFamilySort("风口"))
            {
                cmbAirPortType.Items.Add(sortName);
            }
            DataModel.UserSetting userSetting = new DataModel.UserSetting();
            // Record written by SetUserSetting on OK, e.g. "全部|some family|200x200" gives three
            // entries.
            _tag = userSetting.GetValue("HVAC_Familys", "ValueSet").Split('|');

            if (_tag.Count() > 0)
            {
                // Setting the selected item fires cmbAirPortType_SelectedIndexChanged, which swaps
                // in the matching tree before node lookup below. An item not in the list leaves
                // the selection unchanged.
                cmbAirPortType.SelectedItem = _tag[0];
            }
            else
            {
                cmbAirPortType.SelectedItem = "全部";
            }
            //获取上一次选中的等级
            if (_tag.Count() > 1)
            {
                // Searches the tree by the node text saved at index 1.
                TreeNode treeNode = GetSelectedTreeNodeByRecord(_tag[1]);
                if (treeNode != null)
                {
                    _treeViewFamil.SelectedNode = treeNode;
                }
                else if (_treeViewFamil.Nodes != null && _treeViewFamil.Nodes.Count > 0)
                {
                    // Falls back to the first node found under the first root when the saved node
                    // no longer exists.
                    treeNode = TreeViewTools.GetFirstNode(_treeViewFamil.Nodes[0]);
                    _treeViewFamil.SelectedNode = treeNode;
                }
                // Fills the symbol list and preview. A null node, when the tree is empty, is
                // ignored there.
                DisPlayImgAndParameter(treeNode, ref _selectedNode);
            }
            if (_tag.Count() > 2)
            {
                // Runs after the symbol list was filled above. Setting an item the ListBox does
                // not hold leaves the first symbol chosen by DisPlayImgAndParameter.
                lbSymbols.SelectedItem = _tag[2];
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private TreeNode GetSelectedTreeNodeByRecord(string record)
        {
            // Returns the first match across root nodes in order, or null when no root's subtree
            // holds the record.
            TreeNode treeNode = null;
            foreach (TreeNode item in _treeViewFamil.Nodes)
            {
                treeNode = TreeViewTools.GetSelectedNode(item, record);
                if (treeNode != null)
                {
                    break;
                }
            }
            return treeNode;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void cmbAirPortType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null or empty selection leaves the current tree and symbol list in place.
            if (cmbAirPortType.SelectedItem != null && "" != cmbAirPortType.SelectedItem.ToString())
            {
                TreeView sortTreeView = null;
                if ("全部" == cmbAirPortType.SelectedItem.ToString() ||
                    "" == cmbAirPortType.SelectedItem.ToString())
                {
                    sortTreeView = _hvacDataReader.GetFamilyAllInfoTree("风口");
                }
                else
                {
                    sortTreeView = _hvacDataReader.GetFamilyAllInfoTree(cmbAirPortType.SelectedItem.ToString());
                }
                // If the reader returns null, the old tree and its symbol list stay shown.
                if (sortTreeView != null)
                {
                    // The old tree control is removed before the new one is added, so only one
                    // tree sits on the form.
                    Controls.Remove(_treeViewFamil);
                    _treeViewFamil = sortTreeView;
                    Controls.Add(_treeViewFamil);
                    ConfigurationControl();
                    // Symbols belonged to a node of the old tree, so they are cleared until a node
                    // in the new tree is clicked.
                    lbSymbols.Items.Clear();
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            DisPlayImgAndParameter(e.Node, ref _selectedNode);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void DisPlayImgAndParameter(TreeNode treeNode, ref TreeNode tSelectedNode)
        {
            try
            {
                if (treeNode != null)
                {
                    // Only nodes tagged with a DbFamily react; category nodes carry other tags and
                    // are ignored.
                    if (treeNode.Tag is DbFamily)
                    {
                        //选中项
                        Image image = (treeNode.Tag as DbFamily).Image; ;//图片
                        picBoxpreview.Image = image;
                        UpdataComboxBoxData(treeNode);
                        // Moves the highlight: the previous node gets default colours back before
                        // the new node is painted blue. Passing _selectedNode by ref updates the
                        // form's field.
                        if (tSelectedNode != null)
                        {
                            tSelectedNode.BackColor = Color.Transparent;
                            tSelectedNode.ForeColor = Color.Black;
                        }
                        tSelectedNode = treeNode;
                        treeNode.BackColor = Color.DodgerBlue;
                        treeNode.ForeColor = Color.White;
                        // UpdataComboxBoxData has just cleared the list, so this picks the first
                        // symbol whenever the family has any.
                        if (lbSymbols.SelectedItem == null && lbSymbols.Items.Count > 0)
                        {
                            lbSymbols.SelectedItem = lbSymbols.Items[0];
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UpdataComboxBoxData(TreeNode seletedNode)
        {
            if (seletedNode != null)
            {
                if (seletedNode.Tag is DbFamily)
                {
                    lbSymbols.Items.Clear();
                    List<string> symbols = (seletedNode.Tag as DbFamily).Symbols;
                    // Sorts with ListSortByNumber before listing, so the list order follows that
                    // comparer, not the stored order.
                    IComparer<string> icp = new ListSortByNumber();
                    symbols.Sort(icp);
                    foreach (string symbol in symbols)
                    {
                        lbSymbols.Items.Add(symbol);
                    }
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void cmbSymbols_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtParameterSetting_BeiginClick()
        {
            // Called only after btnMoreParameter_Click_1 has checked that a symbol is selected.
            // _selectedNode must also be set or Tag is read from null.
            DbFamily dbFamily = _selectedNode.Tag as DbFamily;
            string symbol = "";
            if (lbSymbols.SelectedItem != null)
            {
                symbol = lbSymbols.SelectedItem.ToString();
                List<DbParameter> list = new List<DbParameter>();
                List<DbParameter> dbParameter = _hvacDataReader.GetSymbolParameter(dbFamily, symbol);
                _propertySetting = new HYPropertys();
                // Sized for every parameter, but index moves only for accepted ones, so a skipped
                // entry's slot is reused by the next accepted parameter.
                HYProperty[] hyPropertys = new HYProperty[dbParameter.Count];
                int index = 0;
                foreach (DbParameter parameter in dbParameter)
                {
                    hyPropertys[index] = new HYProperty();
                    // Parameters without a definition or with a blank value are left out of the
                    // property list.
                    if (parameter != null && parameter.ParamDefinition != null && parameter.Value != null &&
                        "" != parameter.Value.ToString().Trim())
                    {
                        hyPropertys[index].Name = parameter.ParamDefinition.Name;
                        hyPropertys[index].Description = parameter.ParamDefinition.Name;
                        // Value and unit are joined with '|', e.g. value 200 with unit "mm"
                        // becomes "200|mm".
                        hyPropertys[index].Value = parameter.Value + "|" + parameter.ParamDefinition.Unit;
                        hyPropertys[index].Category = "风口参数";
                        _propertySetting.Add(hyPropertys[index]);
                        index++;
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Only these five boxes must be non-empty; the zone size boxes may stay blank until
            // converted below.
            if (txtName.Text.Trim() == "" || txtWindSpeed.Text.Trim() == "" || txtWindVolume.Text.Trim() == "" ||
                txtFlangeDistance.Text.Trim() == "" || txtAngle.Text.Trim() == "")
            {
                MessageBox.Show(@"参数不能为空", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Settings are saved before any conversion, so inputs are remembered even if the
            // conversions below throw.
            SetUserSetting();
            try
            {
                // Scales by 1000 and then by 304.8, the millimetres in a foot: 0.5 becomes
                // 500/304.8 ≈ 1.640 in Revit's internal feet. Note dLength comes from txtWidth and
                // dWidth from txtChang.
                dLength = Convert.ToDouble(txtWidth.Text)*1000/304.8;
                dWidth = Convert.ToDouble(txtChang.Text)* 1000 / 304.8;
                dRadius = Convert.ToDouble(txtRadius.Text) * 1000 / 304.8;
                FillMidParameter();
                // Needs a non-empty symbol and a highlighted family node; otherwise the "风口族不能为空"
                // message is shown and the dialog stays open.
                if (lbSymbols.SelectedItem != null && _selectedNode != null && "" != lbSymbols.SelectedItem.ToString())
                {
                    //创建族实例
                    MakeSymbolInstance();
                    SetLayType();
                    if (5 == isOnFace)
                    {
                        // On that placement mode, any lay type other than 0 is refused unless
                        // RevitVersion.Version is "2018".
                        if (layType != 0 && RevitVersion.Version != "2018")
                        {
                            MessageBox.Show(@"该版本Revit不支持三维旋转!", @"提示", MessageBoxButtons.OK,
                                 MessageBoxIcon.Information);
                            return;
                        }
                        SelectPlaneForm selectPlaneForm = new SelectPlaneForm(layType, txtName.Text, _doc);
                        DialogResult dResult = selectPlaneForm.ShowDialog();
                        if (DialogResult.OK == dResult)
                        {
                            planeParameter = selectPlaneForm.planeParam;
                        }
                        // The plane dialog's result becomes this form's result; a cancel there
                        // closes this form with that cancel result.
                        this.DialogResult = dResult;
                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    MessageBox.Show(@"风口族不能为空", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, @"提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetLayType()
        {
            // Checked in toolbar order; if no button were checked, layType would keep its earlier
            // value.
            if (planeRecessedTSB.CheckState == CheckState.Checked)
            {
                layType = 0;
            }
            else if (planeFlushTSB.CheckState == CheckState.Checked)
            {
                layType = 1;
            }
            else if (planeSidewaysTSB.CheckState == CheckState.Checked)
            {
                layType = 2;
            }
            else if (planeInSideFaceTSB.CheckState == CheckState.Checked)
            {
                layType = 3;
            }
            else if (planeVertTSB.CheckState == CheckState.Checked)
            {
                layType = 4;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MakeSymbolInstance()
        {
            DbFamily dbFamily = _selectedNode.Tag as DbFamily;
            string symbol = lbSymbols.SelectedItem.ToString();
            DbFamilySymbol nsymbol = _hvacDataReader.GetFamilySymbol(dbFamily, symbol);
            if (nsymbol != null)
            {
                // isOnFace is passed by ref so Create can report how the instance is placed.
                fs = nsymbol.Create(_doc, ref isOnFace);
            }
            else
            {
                // fs stays unchanged here, and btnOk_Click still goes on to close the dialog.
                MessageBox.Show(@"风口不存在，默认开启流水号!", 
                    @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SetUserSetting()
        {
            try
            {
                DataModel.UserSetting userSetting = new DataModel.UserSetting();

                string s = "";
                // The selection record is written only when both a node and a symbol are selected,
                // so the earlier record survives otherwise.
                if (_selectedNode != null && lbSymbols.SelectedItem != null && lbSymbols.SelectedItem.ToString() != "")
                {
                    // cmbAirPortType.SelectedItem is assumed non-null here; the catch below
                    // swallows the exception if it is null.
                    s = cmbAirPortType.SelectedItem.ToString() + "|" + _selectedNode.Text + "|" + lbSymbols.SelectedItem.ToString();
                    userSetting.WriteValue("HVAC_Familys", "ValueSet", s);
                }
                //风口放置
                userSetting.WriteValue("FamilyPlacement", "NameOffsetValue", txtName.Text);
                userSetting.WriteValue("FamilyPlacement", "AirOutile", txtWindSpeed.Text);
                userSetting.WriteValue("FamilyPlacement", "WindVolume", txtWindVolume.Text);
                userSetting.WriteValue("FamilyPlacement", "Minjar", txtFlangeDistance.Text);
                userSetting.WriteValue("FamilyPlacement", "Minneck", txtAngle.Text);
                userSetting.WriteValue("FamilyPlacement", "IsCalTerminalZone", Convert.ToString(chkIsLiCalc.Checked));
                userSetting.WriteValue("FamilyPlacement", "TerminalZoneType", cmbTerminalZone.Text);
                userSetting.WriteValue("FamilyPlacement", "Lenght", txtWidth.Text);
                userSetting.WriteValue("FamilyPlacement", "Width", txtChang.Text);
                userSetting.WriteValue("FamilyPlacement", "Radius", txtRadius.Text);
                userSetting.WriteValue("FamilyPlacement", "IsAdaptNeckSize", chkAdaptNeckSize.Checked.ToString());
                userSetting.WriteValue("FamilyPlacement", "IsInstallingAngleFace", chkIsAngle.Checked.ToString());
                
            }
            catch (Exception e)
            {
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillMidParameter()
        {
            airTerminalPara = new AirTerminalParam();
            airTerminalPara.OffSet = Convert.ToDouble(txtName.Text.Trim());
            airTerminalPara.Flow = Convert.ToDouble(txtWindSpeed.Text.Trim());
            airTerminalPara.Speed = Convert.ToDouble(txtWindVolume.Text.Trim());
            airTerminalPara.Drop = Convert.ToDouble(txtFlangeDistance.Text.Trim());

            // The angle is read only when the box is enabled, that is when chkAdaptNeckSize is
            // checked; otherwise Angle keeps what AirTerminalParam's constructor gives it.
            if (txtAngle.Enabled)
            {
                airTerminalPara.Angle = Convert.ToDouble(txtAngle.Text.Trim());
            }
            airTerminalPara.Tag = chkIsAngle.Checked;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            //简单暴力点先使得各个风口类型都默认不被选中
            foreach (var item in toolStrip.Items)
            {
                (item as ToolStripButton).CheckState = CheckState.Unchecked;
            }
            (e.ClickedItem as ToolStripButton).CheckState = CheckState.Checked;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void btnAirPortSel_Click(object sender, EventArgs e)
        {
            // dAirVolume is the value loaded from settings, passed on so the selection dialog can
            // use it.
            AirPortSelForm airPortSelForm = new AirPortSelForm(_doc, dAirVolume);
            DialogResult dr = airPortSelForm.ShowDialog(this);
            switch (dr)
            {
                case DialogResult.OK:
                    // OK with an empty family type or name leaves the form as it was.
                    if (airPortSelForm.strFamilyType == "" || airPortSelForm.strFamilyName == "")
                        return;
                    //先选中风口大类
                    for (int i = 0; i < cmbAirPortType.Items.Count; i++)
                    {
                        // Selecting the category here also fires
                        // cmbAirPortType_SelectedIndexChanged, which already swaps the tree; the
                        // explicit reload below then replaces it once more.
                        if (cmbAirPortType.Items[i].ToString() == airPortSelForm.strAirPortType)
                        {
                            cmbAirPortType.SelectedItem = cmbAirPortType.Items[i];
                        }
                    }
                    //加载对应的风口类型
                    TreeView airTreeView = _hvacDataReader.GetFamilyAllInfoTree(airPortSelForm.strAirPortType);
                    if (airTreeView != null)
                    {
                        Controls.Remove(_treeViewFamil);
                        _treeViewFamil = airTreeView;
                        Controls.Add(_treeViewFamil);
                        ConfigurationControl();
                        lbSymbols.Items.Clear();
                    }

                    //在TreeView中进行选中
                    if (_treeViewFamil.Nodes.Count != 0)
                    {
                        // TreeNodeCollection.Find matches the node's Name key, not its Text, and
                        // searches all descendants because of the true argument.
                        TreeNode[] tn = _treeViewFamil.Nodes.Find(airPortSelForm.strFamilyName, true);
                        if (tn.Length == 0)
                            return;
                        _treeViewFamil.SelectedNode = tn[0];
                        // Highlighted by hand because DisPlayImgAndParameter is not called on this
                        // path.
                        _treeViewFamil.SelectedNode.BackColor = System.Drawing.Color.DodgerBlue;
                        _treeViewFamil.SelectedNode.ForeColor = System.Drawing.Color.White;
                        _selectedNode = _treeViewFamil.SelectedNode;
                    }

                    if (_treeViewFamil.SelectedNode != null)
                    {
                        if (_treeViewFamil.SelectedNode.Tag is DbFamily)
                        {
                            lbSymbols.Items.Clear();
                            List<string> symbols = (_treeViewFamil.SelectedNode.Tag as DbFamily).Symbols;
                            IComparer<string> icp = new ListSortByNumber();
                            symbols.Sort(icp);
                            foreach (string symbol in symbols)
                            {
                                lbSymbols.Items.Add(symbol);
                            }
                        }
                    }
                    //选择风口类型，输出到风口放置界面
                    if (lbSymbols.Items.Count != 0)
                    {
                        // Only the first symbol whose text equals the chosen family type is
                        // selected.
                        for (int ix = 0; ix < lbSymbols.Items.Count; ix++)
                        {
                            if (lbSymbols.Items[ix].ToString() == airPortSelForm.strFamilyType)
                            {
                                lbSymbols.SelectedItem = lbSymbols.Items[ix];
                                break;
                            }
                        }
                    }
                    break;
                // Yes closes this form at once with Yes, passing only the category in
                // strAirPortType to the caller.
                case DialogResult.Yes:
                    strAirPortType = airPortSelForm.strAirPortType;

                    this.DialogResult = DialogResult.Yes;
                    this.Close();
                    break;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void chkAdaptNeckSize_CheckedChanged(object sender, EventArgs e)
        {
            // txtAngle is usable only while this box is checked; FillMidParameter relies on that
            // Enabled state.
            if (chkAdaptNeckSize.Checked)
            {
                txtAngle.Enabled = true;
            }
            else
            {
                txtAngle.Enabled = false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnMoreParameter_Click_1(object sender, EventArgs e)
        {
            if (lbSymbols.SelectedItem != null && lbSymbols.SelectedItem.ToString() != "")
            {
                // Rebuilds _propertySetting for the current symbol before it is handed to the
                // display dialog.
                txtParameterSetting_BeiginClick();
                ParameterDisplayForm propertyWindowForm = new ParameterDisplayForm(_propertySetting);
                propertyWindowForm.ShowDialog();
            }
            else
            {
                MessageBox.Show(@"风口族不能为空", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void leveling_Click(object sender, EventArgs e)
        {
            // Opened by the inner-face button. Its result is read after the modal dialog closes,
            // whatever button closed it.
            LayAirTerminalAreaForm dialogLayArea = new LayAirTerminalAreaForm(_userSetting,  "风口");
            dialogLayArea.ShowDialog();
            layAreaParam = dialogLayArea.layAreaParameter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RoundTSB_Click(object sender, EventArgs e)
        {
            // Opened by the flush button; its line parameters are stored for the caller.
            LayAirTerminalLineForm dialogLayLine = new LayAirTerminalLineForm(_userSetting, "风口");
            dialogLayLine.ShowDialog();
            layLineParam = dialogLayLine.layLineParameter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PolygonTSB_Click(object sender, EventArgs e)
        {
            // Opened by the vertical button; its middle parameters are stored for the caller.
            LayAirTerminalMidForm dialogLayMid = new LayAirTerminalMidForm(_userSetting, "风口");
            dialogLayMid.ShowDialog();
            layMidParam = dialogLayMid.layMidParameter;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ToolStripDropDownButton1_Click(object sender, EventArgs e)
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void IsCalTerminalZone_CheckedChanged(object sender, EventArgs e)
        {
            // Reuses the bool overload for the enabled state, then records the checkbox value for
            // the caller.
            IsCalTerminalZone_CheckedChanged(chkIsLiCalc.Checked);
            bIsShowTerminalZone = chkIsLiCalc.Checked;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void IsCalTerminalZone_CheckedChanged(bool bIsCal = false)
        {
            // Zone inputs can be edited only while branch airflow calculation is checked;
            // visibility is handled apart in ChangeTerminalZone.
            cmbTerminalZone.Enabled = bIsCal;
            txtRadius.Enabled = bIsCal;
            txtWidth.Enabled = bIsCal;
            txtChang.Enabled = bIsCal;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ChangeTerminalZone(bool bIsMain = false)
        {
            // "主管" shows the width and length pair; any other choice shows the radius box and
            // labelChang instead.
            labelWid.Visible = bIsMain;
            labelLength.Visible = bIsMain;
            txtWidth.Visible = bIsMain;
            txtChang.Visible = bIsMain;

            bool bIsInster = !bIsMain;
            labelChang.Visible = bIsInster;
            txtRadius.Visible = bIsInster;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void cmbTerminalZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Compares the display text, so any entry other than exactly "主管", including empty
            // text, counts as the branch case with type 1.
            if (cmbTerminalZone.Text == "主管")
            {
                ChangeTerminalZone(true);
                nTerminalZoneType = 0;
            }
            else
            {
                ChangeTerminalZone(false);
                nTerminalZoneType = 1;
            }
        }
    }
}
