/*
 * Shows a Revit dialog for choosing coil or mechanical equipment and the settings it is placed
 * with, then hands the choice back through public fields. The first tab reads equipment records
 * from SpaceFamilyDataReader, builds a four-level filter tree (factory, structure type, install
 * type, connect type) that drives four cascading combo boxes, and lists the matching records in a
 * grid with a preview image. The second tab lists project families whose names match fixed
 * substrings and reads airflow and power formulas from the selected type. Both placement paths
 * save settings through HVACUserSetting, set fs and equipmentCoilPara, and close the form through
 * DialogResult; when isOnFace is 5 a plane selection dialog runs first. lockEvent keeps the combo
 * handler from refiltering while the combos are filled by code.
 */
using Autodesk.Revit.DB;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.MEP;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public class DuctEquipmentCoilForms: System.Windows.Forms.Form
    {
        /// <summary>
        /// Only the value 5 is tested here: it makes both placement paths open SelectPlaneForm
        /// before the form closes.
        /// </summary>
        public int isOnFace;
        public LayAreaParameter layAreaParam;
        public LayLineParameter layLineParam;
        public LayMidParameter layMidParam;

        public EquipmentCoilSetDetailParas equipmentCoilSetDetailParas;
        /// <summary>
        /// Set to 0 by a real button click (non-null EventArgs), to 3 by btnLayRect_Click, or
        /// copied from LayFamilyForm; with isOnFace 5 a non-zero value is accepted only when
        /// RevitVersion.Version is "Revit_v2022".
        /// </summary>
        public int layType;

        /// <summary>
        /// Filled only when SelectPlaneForm returns OK; otherwise it keeps its earlier value.
        /// </summary>
        public ListItemPlane planeParameter;
        private Document _doc;
        /// <summary>
        /// The chosen family symbol that the caller reads after the dialog closes; btnOk_Click
        /// clears it before each lookup, so null there means nothing was found.
        /// </summary>
        public FamilySymbol fs;
        /// <summary>
        /// Rebuilt by LayParaSetSave with the offset from the active tab; btnLayFamily_Click only
        /// overwrites its offset.
        /// </summary>
        public EquipmentCoilParam equipmentCoilPara;

        /// <summary>
        /// Copies of every record from the reader, numbered "1", "2", ... in reader order; the grid
        /// starts bound to this list and UpDateInfoTableName edits entries in it.
        /// </summary>
        private List<EquipmentCoilParameter> eCoilParas;
        /// <summary>
        /// The filtered subset shown in the grid. It holds the same objects as eCoilParas, so
        /// renumbering here also changes the Id of those master entries.
        /// </summary>
        private List<EquipmentCoilParameter> eCoilParas2;

        /// <summary>
        /// 筛选条件树
        /// </summary>
        private List<TreeNode> treeViewCollection;

        /// <summary>
        /// 自定义属性
        /// </summary>
        private HYPropertys hyPropertys;

        /// <summary>
        /// 设备族类别名称
        /// </summary>
        private string categoryName;

        /// <summary>
        /// Supplies the equipment records, the name/value list of a family by id, the symbol lookup
        /// and the write-back through SetInfoById.
        /// </summary>
        private SpaceFamilyDataReader hyReader;
        /// <summary>
        /// Set to true only when a family is picked through btnLayFamily_Click.
        /// </summary>
        public bool IsDbFamily;
        private HVACUserSetting hyUserSetting;
        /// <summary>
        /// Starts true and is set to false by onSelectTvwFamilyClick, so after the dialog it shows
        /// whether the second-tab placement path ran.
        /// </summary>
        public bool welviVio;

        /// <summary>
        /// True during construction and while displayDataGridByKeyWord sets the combo indexes;
        /// cmbFilterSelectedIndexChanged returns early while it is set. OnFormLoad clears it.
        /// </summary>
        private bool lockEvent;
        /// <summary>
        /// The raw record whose FamilyId matches the placed family, or an empty instance when none
        /// matches.
        /// </summary>
        public EquipmentCoilParameter eCoilParam;
        /// <summary>
        /// The reader's records as returned; the filter tree is built from it and LayResetPara
        /// searches it by FamilyId.
        /// </summary>
        private List<EquipmentCoilParameter> objList;
        /// <summary>
        /// Rectangle layout settings taken from the area layout dialog or from LayFamilyForm.
        /// </summary>
        public RectLayParamers RectLayParas;
        private IContainer components;
        private DataGridView DataTable;
        private HYTextBox txtHeight;

        private CheckBox cbGZ;
        private Label lblHSpace;

        protected PictureBox picBoxpreview;

        private Label label9;

        private Label label10;

        protected Button btnOk;

        protected Button btnCancel;

        private ToolTip toolTip;

        private Button btnYE;

        private Label label4;

        private TabControl TabCtl;

        private TabPage TabPage1;

        private TabPage TabPage2;

        protected WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox2;

        private Button btnOK;

        private Button btnCancelPreview;

        private HYTextBox txtYSpace;

        private Label label1;

        protected PictureBox picBoxView;

        private HYTextBox txtLength;
        private HYTextBox txtWidth;
        private HYTextBox txtSupplyAirDamperOSpace;

        private Label label3;

        private Label label7;

        private Label label8;

        private TreeView TreeView1;

        protected WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpParaSet;

        protected Button btnLaySingle;

        private Label labelFamillyName;

        private Label label6;

        private Assist.HYComboBox cmbStructType;

        private Assist.HYComboBox cmbInstallType;

        private Assist.HYComboBox cmbConnectType;
        private Assist.HYComboBox cmbFactory;

        /// <summary>
        /// Builds the controls and default settings only; _doc and hyReader stay unset, so none of
        /// the data loading runs with this constructor.
        /// </summary>
        public DuctEquipmentCoilForms()
        {
            this.treeViewCollection = new List<TreeNode>();
            this.eCoilParas = new List<EquipmentCoilParameter>();
            this.eCoilParas2 = new List<EquipmentCoilParameter>();
            this.categoryName = "";
            this.hyUserSetting = new HVACUserSetting();
            this.welviVio = true;
            this.InitializeComponent();

            //处理任务栏最小化显示问题
            var processTools = new HYProcessTools();
            processTools.ShowInTaskbarChange(this);
        }

        /// <summary>
        /// The document and category name set here are used by every later lookup; the order of the
        /// calls below matters, because the combo setup indexes the tree that InitEquControls
        /// builds.
        /// </summary>
        public DuctEquipmentCoilForms(List<ListItem> lstDuct, Document doc, string categoryName)
        {//list可以传入空家族
            this.treeViewCollection = new List<TreeNode>();
            this.eCoilParas = new List<EquipmentCoilParameter>();
            this.eCoilParas2 = new List<EquipmentCoilParameter>();
            this.categoryName = "";
            this.hyUserSetting = new HVACUserSetting();
            this.welviVio = true;
            this.InitializeComponent();

            //处理任务栏最小化显示问题
            var processTools = new HYProcessTools();
            processTools.ShowInTaskbarChange(this);

            this.Icon = Resource.WelviVioIcon;
            this._doc = doc;
            this.categoryName = categoryName;

            this.hyReader = new SpaceFamilyDataReader();
            // Set before any combo is filled, so the SelectedIndex changes made during setup do
            // not run the filter handler.
            this.lockEvent = true;
            // Reads the records, builds treeViewCollection and binds the unfiltered grid;
            // InitEquTypeParameterComboBox needs the tree and the grid rows to exist first.
            this.InitEquControls();

            this.InitEquTypeParameterComboBox();
            // Clears the second-tab value boxes and fills the family tree of the second tab.
            this.LayResetParaSet();
        }
        /// <summary>
        /// 根据条件初始化筛选下拉框
        /// </summary>
        private void displayDataGridByKeyWord(string factory, string structType, string installType, string connectType)
        {
            // Refills the four combos one level at a time, walking down the tree along the
            // requested values. At each level a value that is not found falls back to position 0,
            // e.g. an unknown factory selects the first root node, which GetTreeNodeCollection
            // inserts at index 0 as its all-records node. With an empty tree the indexing below
            // throws; the call in InitEquTypeParameterComboBox runs inside a try.
            string factoryValue = "";
            int index = 0;
            TreeNode factoryNode = null;

            cmbFactory.Items.Clear();
            for (int i = 0; i < this.treeViewCollection.Count; i++)
            {
                factoryValue = this.treeViewCollection[i].Text;

                if (factory == factoryValue)
                {
                    index = i;
                }

                // A node with empty text gets no combo entry but still advances i, so the selected
                // index is the tree position and not a count of combo entries.
                if (!string.IsNullOrEmpty(factoryValue) && factoryValue != "") this.cmbFactory.Items.Add(factoryValue);
            }

            // The next level is read from the node that matched, so the structure types offered
            // are only those under the chosen factory.
            factoryNode = this.treeViewCollection[index];

            string structTypeValue = "";

            int index2 = 0;
            TreeNode structTypeNode = null;

            this.cmbStructType.Items.Clear();
            for (int i = 0; i < factoryNode.Nodes.Count; i++)
            {
                structTypeValue = factoryNode.Nodes[i].Text;

                if (structType == structTypeValue)
                {
                    index2 = i;
                }

                if (!string.IsNullOrEmpty(structTypeValue) && structTypeValue != "") this.cmbStructType.Items.Add(structTypeValue);
            }

            // Install types come only from under the matched structure type node.
            structTypeNode = factoryNode.Nodes[index2];

            string installTypeValue = "";
            int index3 = 0;
            TreeNode installTypeNode = null;

            this.cmbInstallType.Items.Clear();
            for (int i = 0; i < structTypeNode.Nodes.Count; i++)
            {
                installTypeValue = structTypeNode.Nodes[i].Text;

                if (installType == installTypeValue)
                {
                    index3 = i;
                }

                if (!string.IsNullOrEmpty(installTypeValue) && installTypeValue != "") this.cmbInstallType.Items.Add(installTypeValue);
            }

            // Connect types come only from under the matched install type node; no node is kept
            // for this last level, because nothing lies below it.
            installTypeNode = structTypeNode.Nodes[index3];

            string connectTypeValue = "";
            int index4 = 0;

            this.cmbConnectType.Items.Clear();
            for (int i = 0; i < installTypeNode.Nodes.Count; i++)
            {
                connectTypeValue = installTypeNode.Nodes[i].Text;

                if (connectType == connectTypeValue)
                {
                    index4 = i;
                }

                if (!string.IsNullOrEmpty(connectTypeValue) && connectTypeValue != "") this.cmbConnectType.Items.Add(connectTypeValue);
            }


            // Each SelectedIndex assignment raises SelectedIndexChanged; holding lockEvent stops
            // cmbFilterSelectedIndexChanged from refilling the combos half way through. Clearing
            // it afterwards also ends the lock set in the constructor.
            this.lockEvent = true;
            this.cmbFactory.SelectedIndex = index;
            this.cmbStructType.SelectedIndex = index2;
            this.cmbInstallType.SelectedIndex = index3;
            this.cmbConnectType.SelectedIndex = index4;
            this.lockEvent = false;
        }

        /// <summary>
        /// 根据条件显示数据信息
        /// </summary>
        private void FilterDataGridByKeyWord(string factory, string structType, string installType, string connectType)
        {
            // Narrows eCoilParas stage by stage: factory, then structure type, install type and
            // connect type. A stage is skipped when its value is the literal 全部, and the factory
            // stage is also skipped when empty. For example factory 全部, structure type X, install
            // type 全部 and connect type Y keeps the records with StructType X and ConnectType Y.
            // Once a stage leaves nothing, the later stages are skipped and the grid shows no
            // rows.
            this.eCoilParas2.Clear();
            int i = 1;

            List<EquipmentCoilParameter> factoryList = this.eCoilParas;
            // Unlike the later stages, an empty factory means no factory filter; an empty value at
            // a later stage keeps only records whose property equals the empty string.
            if (!string.IsNullOrEmpty(factory) && factory != "全部")
            {
                factoryList = factoryList.Where(p => p.Factory == factory).ToList();
            }

            List<EquipmentCoilParameter> structTypeList = factoryList;
            if (structTypeList != null && structTypeList.Count > 0 && structType != "全部")
            {
                structTypeList = structTypeList.Where(p => p.StructType == structType).ToList();
            }

            List<EquipmentCoilParameter> installTypeList = structTypeList;
            if (installTypeList != null && installTypeList.Count > 0 && installType != "全部")
            {
                installTypeList = installTypeList.Where(p => p.InstallType == installType).ToList();
            }

            List<EquipmentCoilParameter> connectTypeList = installTypeList;
            if (connectTypeList != null && connectTypeList.Count > 0 && connectType != "全部")
            {
                connectTypeList = connectTypeList.Where(p => p.ConnectType == connectType).ToList();
            }

            if (connectTypeList != null)
            {
                foreach (EquipmentCoilParameter eCoilParameter in connectTypeList)
                {
                    // Renumbers the shown rows "01", "02", ...; the tenth row becomes "010",
                    // because the prefix is always a single "0".
                    eCoilParameter.Id = "0" + i.ToString();
                    this.eCoilParas2.Add(eCoilParameter);
                    i++;
                }
            }

            // The grid is rebound to the filtered list, so any row selection from before is lost.
            this.DataTableBind(this.eCoilParas2);
        }

        /// <summary>
        /// 初始化设备入户参数
        /// </summary>
        private void InitEquTypeParameterComboBox()
        {
            // Restores the last saved tab, filters and offset, then selects the saved row; the
            // empty catch means a failure at any step leaves the remaining controls as the
            // designer set them.
            EquipmentCoilParam equipmentCoilParam = this.hyUserSetting.GetEquipmentCoilText();

            // The saved tab index is used when present and 0 otherwise.
            this.TabCtl.SelectedIndex = string.IsNullOrEmpty(this.hyUserSetting.ReadValue(Resource.HVAC, Resource.DevicesCoilTabPage)) ? 0 : int.Parse(this.hyUserSetting.ReadValue(Resource.HVAC, Resource.DevicesCoilTabPage));
            try
            {
                string factory = equipmentCoilParam.Factory;
                string struType = equipmentCoilParam.StructType;
                string insType = equipmentCoilParam.InstallType;
                string conType = equipmentCoilParam.ConnectType;
                // The combos have to hold the saved values before filtering, because the filter
                // uses the same four values.
                displayDataGridByKeyWord(factory, struType, insType, conType);//先初始化筛选下拉框
                // With no saved factory the grid keeps the full list that InitEquControls bound.
                if (factory != "")
                {
                    FilterDataGridByKeyWord(factory, struType, insType, conType);//再根据所有参数筛选数据
                }

                if (this.cmbFactory.Items.Contains(equipmentCoilParam.Factory))
                {
                    factory = equipmentCoilParam.Factory;
                }
                else
                {
                    factory = "全部";
                }

                if (this.cmbStructType.Items.Contains(equipmentCoilParam.StructType))
                {
                    struType = equipmentCoilParam.StructType;
                }
                else
                {
                    struType = "全部";
                }

                if (this.cmbInstallType.Items.Contains(equipmentCoilParam.InstallType))
                {
                    insType = equipmentCoilParam.InstallType;
                }
                else
                {
                    insType = "全部";
                }

                if (this.cmbConnectType.Items.Contains(equipmentCoilParam.ConnectType))
                {
                    conType = equipmentCoilParam.ConnectType;
                }
                else
                {
                    conType = "全部";
                }

                // Both offset boxes get the one saved offset, because DuctEquipmentSaveParameter
                // stores only the offset of the active tab.
                this.txtHeight.Text = equipmentCoilParam.OffSet.ToString();
                this.txtYSpace.Text = equipmentCoilParam.OffSet.ToString();
                this.cbGZ.Checked = equipmentCoilParam.Tag;

                // The saved Name is the first-cell text of the row selected at save time, read as
                // a 1-based row number: "3", or a renumbered "03", selects row index 2. Text that
                // is not a number or a row past the end throws, and the catch ignores it.
                this.DataTable.CurrentCell = this.DataTable.Rows[(int.Parse(equipmentCoilParam.Name) - 1)].Cells[0];
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 记录风管入户参数
        /// </summary>
        private void DuctEquipmentSaveParameter()
        {
            // Saves the current tab, offset, filter values and selected row to the user settings.
            // It runs before each placement and again when the form closes.
            try
            {
                EquipmentCoilParam equipmentCoilParam = new EquipmentCoilParam();

                // The offset comes from the box on the active tab: txtHeight on the first tab,
                // txtYSpace on the second.
                double offset = this.TabCtl.SelectedIndex == 0 ? Convert.ToDouble(this.txtHeight.Text) : System.Convert.ToDouble(this.txtYSpace.Text);

                equipmentCoilParam.OffSet = offset;
                equipmentCoilParam.Tag = this.cbGZ.Checked;
                // A combo with no selection makes SelectedItem null and this throws; the catch
                // then skips the whole save, including the tab index.
                equipmentCoilParam.StructType = this.cmbStructType.SelectedItem.ToString();
                equipmentCoilParam.InstallType = this.cmbInstallType.SelectedItem.ToString();
                equipmentCoilParam.ConnectType = this.cmbConnectType.SelectedItem.ToString();
                equipmentCoilParam.Factory = this.cmbFactory.SelectedItem.ToString();

                // Name stays unset when no row is selected, so the next start cannot select a row
                // from it.
                if (this.DataTable.SelectedRows != null && this.DataTable.SelectedRows.Count > 0)
                {
                    equipmentCoilParam.Name = this.DataTable.SelectedRows[0].Cells[0].Value.ToString().Trim();
                }

                hyUserSetting.WriteEquipmentCoilText(equipmentCoilParam);

                hyUserSetting.WriteValue(Resource.HVAC, Resource.DevicesCoilTabPage, this.TabCtl.SelectedIndex.ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 读取设备数据
        /// </summary>
        private void airObjectPel()
        {
            this.ReadObjectStruct();
        }

        /// <summary>
        /// Returns true when any node directly in the collection has exactly this text;
        /// GetTreeNodeCollection uses it so that shared "all" nodes get each label only once.
        /// </summary>
        private bool isRoot(TreeNodeCollection treeNodeCollection, string thisText)
        {
            bool b = false;

            foreach (var item in treeNodeCollection)
            {
                if ((item as TreeNode).Text.Equals(thisText))
                {
                    b = true;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// Builds the filter tree that displayDataGridByKeyWord reads by level: factory, structure
        /// type, install type, connect type. Each factory gets an "all" child first, then one child
        /// per structure type; below each of those come an "all" node and the install types, then
        /// an "all" node and the connect types. An empty or null list returns an empty tree.
        /// </summary>
        private List<TreeNode> GetTreeNodeCollection(List<EquipmentCoilParameter> mListData)
        {
            List<TreeNode> treeNodeCollection = new List<TreeNode>();
            if (mListData == null || mListData.Count < 1)
            {
                return treeNodeCollection;
            }
            var groupByClass = mListData.GroupBy(e => e.Factory);
            TreeNode classNode = null;
            foreach (var group in  groupByClass)
            {
                // GroupBy keeps the order in which each key first appears, so factories follow the
                // first record of each factory in the list.
                classNode = new TreeNode(group.Key);
                treeNodeCollection.Add(classNode);

               var groupByCategory = group.GroupBy(e => e.StructType);
                if (groupByCategory.Count()> 0)
                {
                    TreeNode categoryNode = null;

                    // The factory-level "all" node collects, without duplicates, the install types
                    // found under every structure type of this factory.
                    TreeNode subCategoryNode3 = new TreeNode(Resource.All);
                    classNode.Nodes.Add(subCategoryNode3);

                    foreach (var group1 in groupByCategory)
                    {
                        categoryNode = new TreeNode(group1.Key);
                        classNode.Nodes.Add(categoryNode);

                        var groupBySubCategory = group1.GroupBy(e => e.InstallType);
                        if (groupBySubCategory.Count() > 0)
                        {
                            TreeNode subCategoryNode = null;
                            TreeNode subCategoryNode2 = new TreeNode(Resource.All);
                            // The same "all" TreeNode object is added both under the factory-level
                            // "all" node (when that node has no "all" child yet) and under the
                            // structure type node.
                            if (!isRoot(subCategoryNode3.Nodes, Resource.All))
                            {
                                subCategoryNode3.Nodes.Add(subCategoryNode2);
                            }
                            categoryNode.Nodes.Add(subCategoryNode2);
                            foreach (var group2 in groupBySubCategory)
                            {
                                subCategoryNode = new TreeNode(group2.Key);
                                // Install types already listed under the factory-level "all" node
                                // are not added there again, so a type shared by two structure
                                // types appears once.
                                if (!isRoot(subCategoryNode3.Nodes, group2.Key))
                                {
                                    subCategoryNode3.Nodes.Add(subCategoryNode);
                                }
                                categoryNode.Nodes.Add(subCategoryNode);


                               var groupByFamily = group2.ToList().GroupBy(e => e.ConnectType);

                                if (groupByFamily.Count() > 0)
                                {
                                    TreeNode familyNode = null;
                                    TreeNode familyNode2 = new TreeNode(Resource.All);
                                    // Connect types are gathered in the same way under the
                                    // install-level "all" node, with repeats skipped.
                                    if (!isRoot(subCategoryNode2.Nodes, Resource.All))
                                    {
                                        subCategoryNode2.Nodes.Add(familyNode2);
                                    }
                                    subCategoryNode.Nodes.Add(familyNode2);
                                    foreach (var group3 in groupByFamily)
                                    {
                                        familyNode = new TreeNode(group3.Key);
                                        if (!isRoot(subCategoryNode2.Nodes, group3.Key))
                                        {
                                            subCategoryNode2.Nodes.Add(familyNode);
                                        }
                                        subCategoryNode.Nodes.Add(familyNode);
                                    }
                                }
                            }
                        }
                    }
                }


            }


            // The second part builds an all-factories root from the whole list, grouped at each
            // level regardless of factory. Every level gets every key, so the all-factories branch
            // is a full product: for 2 structure types, 3 install types and 2 connect types the
            // root has 3 children, each with 4 children, each with 3 children.
            var groupByClass2 = mListData.GroupBy(e => e.Factory);
            var groupByCategory2 = mListData.GroupBy(e => e.StructType);
            var groupBySubCategory2 = mListData.GroupBy(e => e.InstallType);
            var groupByFamily2 = mListData.GroupBy(e => e.ConnectType);

            TreeNode allItemNode = null;
            if (groupByClass2.Count() > 0)
            {
                allItemNode = new TreeNode(Resource.All);
                // Inserted at index 0, so factory position 0 in the combo and the fallback in
                // displayDataGridByKeyWord both mean all factories.
                treeNodeCollection.Insert(0, allItemNode);
            }

            if (allItemNode != null && groupByCategory2.Count() > 0)
            {
                TreeNode sectionNode = new TreeNode(Resource.All);

                allItemNode.Nodes.Add(sectionNode);
                foreach (var node in groupByCategory2)
                {
                    sectionNode = new TreeNode(node.Key);
                    allItemNode.Nodes.Add(sectionNode);
                }

                // Walks every child of the all-factories root, its leading "all" node included, so
                // each gets the same install type list.
                foreach (TreeNode _classNode in allItemNode.Nodes)
                {
                    if (groupBySubCategory2.Count() > 0)
                    {
                        TreeNode categoryNode = new TreeNode(Resource.All);
                        _classNode.Nodes.Add(categoryNode);
                        foreach (var node2 in groupBySubCategory2)
                        {
                            categoryNode = new TreeNode(node2.Key);
                            _classNode.Nodes.Add(categoryNode);
                        }

                        // Each install-level node, the "all" one included, gets the full connect
                        // type list.
                        foreach (TreeNode _categoryNode in _classNode.Nodes)
                        {
                            if (groupByFamily2.Count() > 0)
                            {
                                TreeNode familyNode = new TreeNode(Resource.All);
                                _categoryNode.Nodes.Add(familyNode);
                                foreach (var node3 in groupByFamily2)
                                {
                                    familyNode = new TreeNode(node3.Key);
                                    _categoryNode.Nodes.Add(familyNode);
                                }
                            }
                        }
                    }
                }
            }
            return treeNodeCollection;
        }

        private void InitEquControls()
        {
            this.airObjectPel();
            this.DataTableBind(this.eCoilParas);
        }

        /// <summary>
        /// Fills objList from the reader, builds the filter tree from those raw records, then
        /// appends numbered copies to eCoilParas. Each call appends and does not clear; the
        /// constructor path is its only caller here.
        /// </summary>
        private void ReadObjectStruct()
        {
            this.objList = this.hyReader.GetAllEquipmentCoilInfo(this._doc);
            this.treeViewCollection = this.GetTreeNodeCollection(this.objList);

            int i = 1;
            foreach (EquipmentCoilParameter eCoilParameter in this.objList)
            {

                EquipmentCoilParameter eCoilParameter2 = new EquipmentCoilParameter();
                // Sequential ids starting at 1, matching the 1-based row number that
                // InitEquTypeParameterComboBox parses.
                eCoilParameter2.Id = i.ToString();
                eCoilParameter2.Name = eCoilParameter.Name;
                eCoilParameter2.FamilyId = eCoilParameter.FamilyId;
                eCoilParameter2.Family = eCoilParameter.Family;
                eCoilParameter2.Image = eCoilParameter.Image;
                eCoilParameter2.CoolPower = eCoilParameter.CoolPower;
                eCoilParameter2.HotPower = eCoilParameter.HotPower;
                eCoilParameter2.Flow = eCoilParameter.Flow;


                eCoilParameter2.StructType = eCoilParameter.StructType;
                eCoilParameter2.Factory = eCoilParameter.Factory;
                eCoilParameter2.InstallType = eCoilParameter.InstallType;
                eCoilParameter2.ConnectType = eCoilParameter.ConnectType;

                i++;
                eCoilParas.Add(eCoilParameter2);
            }
        }

        /// <summary>
        /// Binds a new List holding the same record objects, so later changes to the passed list
        /// itself do not show until it is rebound. Columns are looked up by property name and the
        /// grid only has them after the bind.
        /// </summary>
        private void DataTableBind(List<EquipmentCoilParameter> objList)
        {
            this.DataTable.DataSource = objList.ToList();
            this.DataTable.Columns["Id"].Width = 55;
            this.DataTable.Columns["Name"].Width = 100;
            this.DataTable.Columns["Flow"].Width = 105;
            this.DataTable.Columns["CoolPower"].Width = 95;
            this.DataTable.Columns["HotPower"].Width = 85;

            // The filter, family and image values stay in the bound objects but are hidden; other
            // handlers still read FamilyId, Image and Id from the row cells.
            this.DataTable.Columns["StructType"].Visible = false;
            this.DataTable.Columns["InstallType"].Visible = false;
            this.DataTable.Columns["ConnectType"].Visible = false;
            this.DataTable.Columns["FamilyId"].Visible = false;
            this.DataTable.Columns["Family"].Visible = false;
            this.DataTable.Columns["Image"].Visible = false;
            this.DataTable.Refresh();
        }


        /// <summary>
        /// Reads the current value of each filter combo, or empty when a combo has no selection,
        /// and refilters. The install type is read without a null check, so this handler needs an
        /// install type to be selected.
        /// </summary>
        private void cmbComboBoxesIndexChanged(object sender, EventArgs e)
        {
            string factory = "";
            string structType = "";
            string installType = this.cmbInstallType.SelectedItem.ToString().Trim();
            string connectType = "";

            if (this.cmbFactory.SelectedItem != null)
            {
                factory = this.cmbFactory.SelectedItem.ToString().Trim();
            }

            if (this.cmbStructType.SelectedItem != null)
            {
                structType = this.cmbStructType.SelectedItem.ToString().Trim();
            }

            if (this.cmbConnectType.SelectedItem != null)
            {
                connectType = this.cmbConnectType.SelectedItem.ToString().Trim();
            }

            // Filters only when an install type is chosen.
            if (installType != "")
            {
                FilterDataGridByKeyWord(factory, structType, installType, connectType);
            }
        }

        /// <summary>
        /// Same as above, but keyed on the structure type: it is read without a null check and
        /// filtering runs only when it is non-empty.
        /// </summary>
        private void clearCategoryComboxSelection(object sender, System.EventArgs e)
        {
            string factory = "";
            string structType = this.cmbStructType.SelectedItem.ToString().Trim();
            string installType = "";
            string connectType = "";

            if (this.cmbFactory.SelectedItem != null)
            {
                factory = this.cmbFactory.SelectedItem.ToString().Trim();
            }

            if (this.cmbInstallType.SelectedItem != null)
            {
                installType = this.cmbInstallType.SelectedItem.ToString().Trim();
            }

            if (this.cmbConnectType.SelectedItem != null)
            {
                connectType = this.cmbConnectType.SelectedItem.ToString().Trim();
            }

            if (structType != "")
            {
                FilterDataGridByKeyWord(factory, structType, installType, connectType);
            }
        }

        /// <summary>
        /// Reads the connect type without a null check and filters only when an install type is
        /// chosen; the factory value is not trimmed here.
        /// </summary>
        private void clearClassComboxSelection(object sender, System.EventArgs e)
        {
            string factory = "";
            string structType = "";
            string connectType = cmbConnectType.SelectedItem.ToString().Trim();
            string installType = "";

            if (this.cmbFactory.SelectedItem != null)
            {
                factory = this.cmbFactory.SelectedItem.ToString();
            }

            if (this.cmbStructType.SelectedItem != null)
            {
                structType = this.cmbStructType.SelectedItem.ToString().Trim();
            }

            if (this.cmbInstallType.SelectedItem != null)
            {
                installType = this.cmbInstallType.SelectedItem.ToString().Trim();
            }

            if (installType != "")
            {
                FilterDataGridByKeyWord(factory, structType, installType, connectType);
            }
        }
        #region Search-事件应用
        /// <summary>
        /// Opens the parameter editor for the double-clicked row. Header clicks arrive with
        /// RowIndex -1 and are ignored. When the editor reports a change, the row, the master
        /// record and the stored family data are all updated.
        /// </summary>
        private void DataTableCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // The hidden FamilyId cell identifies the family both for reading its data and for
                // writing it back.
                int eId = Convert.ToInt32(this.DataTable.Rows[e.RowIndex].Cells["FamilyId"].Value.ToString());

                // Refreshes equipmentCoilSetDetailParas from stored data before the editor opens,
                // so the editor starts from this family's values.
                this.LoadFamilyInfo(eId, this.categoryName);

                DuctEquipmentCoilParametersForm equipmentCoilParametersForm = new DuctEquipmentCoilParametersForm(this.equipmentCoilSetDetailParas);
                equipmentCoilParametersForm.ShowDialog();

                if (equipmentCoilParametersForm.IsChangePara)
                {
                    this.equipmentCoilSetDetailParas = equipmentCoilParametersForm.equipmentCoilSetDetailParas;

                    // The row's Id finds the matching entry in eCoilParas; after filtering that Id
                    // is the renumbered form such as "01", which the shared objects also carry.
                    this.UpDateInfoTableName(this.DataTable.Rows[e.RowIndex].Cells["Id"].Value.ToString(), e.RowIndex);

                    this.AddSelectedObjectInfo(eId);
                }
            }
        }

        /// <summary>
        /// Copies the edited name, heating and cooling power and airflow into the visible row, then
        /// into the first eCoilParas entry with the same Id. The master record stores these values
        /// as text.
        /// </summary>
        private void UpDateInfoTableName(string id, int rowIndex)
        {
            this.DataTable.Rows[rowIndex].Cells["Name"].Value = this.equipmentCoilSetDetailParas.Name;
            this.DataTable.Rows[rowIndex].Cells["HotPower"].Value = this.equipmentCoilSetDetailParas.HotPower;
            this.DataTable.Rows[rowIndex].Cells["CoolPower"].Value = this.equipmentCoilSetDetailParas.CoolPower;
            this.DataTable.Rows[rowIndex].Cells["Flow"].Value = this.equipmentCoilSetDetailParas.Wind;

            foreach (EquipmentCoilParameter elayFcParameter in this.eCoilParas)
            {
                if (elayFcParameter.Id == id)
                {
                    elayFcParameter.Name = this.equipmentCoilSetDetailParas.Name;
                    elayFcParameter.HotPower = this.equipmentCoilSetDetailParas.HotPower.ToString();
                    elayFcParameter.CoolPower = this.equipmentCoilSetDetailParas.CoolPower.ToString();
                    elayFcParameter.Flow = this.equipmentCoilSetDetailParas.Wind.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Converts the family's name/value list into HYProperty entries under one category. The
        /// array is sized to the full list, but index advances only for accepted items, so a
        /// rejected item's slot is reused by the next item and any spare slots at the end are left
        /// unused.
        /// </summary>
        private void InitFamilyPropertys(int id)
        {
            List<ListItem> lstDuct = new List<ListItem>();
            lstDuct = this.hyReader.GetInfoById(this.categoryName, id);

            this.hyPropertys = new HYPropertys();
            HYProperty[] properties = new HYProperty[lstDuct.Count];
            int index = 0;
            foreach (ListItem lstItem in lstDuct)
            {
                properties[index] = new HYProperty();
                if (lstItem != null && lstItem.Name != null && lstItem.Value != null)
                {
                    properties[index].Name = lstItem.Name;
                    properties[index].Description = lstItem.Name;
                    properties[index].Value = lstItem.Value;
                    properties[index].Category = "属性";
                    this.hyPropertys.Add(properties[index]);
                    index++;
                }
            }
        }

        /// <summary>
        /// First-tab placement. A null EventArgs, as passed by btnLayRect_Click, keeps the layType
        /// already set. Settings are saved before the selection is checked, so they are stored even
        /// when the user is then told to pick a row.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            if (e != null)
            {
                this.layType = 0;
            }

            this.DuctEquipmentSaveParameter();

            if (this.DataTable.SelectedRows != null && this.DataTable.SelectedRows.Count > 0)
            {
                // The family id comes from the hidden FamilyId cell of the selected row.
                int eId = Convert.ToInt32(this.DataTable.SelectedRows[0].Cells["FamilyId"].Value.ToString());

                this.fs = null;
                this.GetLayFamilySymbolInfo(eId, this.categoryName);
                // GetLayFamilySymbolInfo has already shown its own prompt, so this returns without
                // another message.
                if (this.fs == null)
                {
                    return;
                }
                // Offset, detail data and the matching record are filled in this order before the
                // form can close, because the caller reads all three.
                this.LayParaSetSave();
                this.LoadFamilyInfo(eId, this.categoryName);
                this.LayResetPara(eId);
                try
                {
                    if (5 == this.isOnFace)
                    {
                        // A non-zero layType on face placement is accepted only when the version
                        // string is "Revit_v2022"; otherwise a prompt is shown and the form stays
                        // open.
                        if (this.layType != 0 && RevitVersion.Version != "Revit_v2022")
                        {
                            MessageBox.Show(Resource.VersionNotSupportAssign, Resource.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }

                        SelectPlaneForm s = new SelectPlaneForm(this.layType, this.txtHeight.Text, this._doc);
                        DialogResult result = s.ShowDialog();
                        if (DialogResult.OK == result)
                        {
                            this.planeParameter = s.planeParam;
                        }
                        // The plane dialog's result is passed on, so cancelling it also closes
                        // this form with Cancel.
                        this.DialogResult = result;
                    }
                    else
                    {
                        // Assigning DialogResult on a modal form closes it and returns OK to the
                        // caller.
                        this.DialogResult = DialogResult.OK;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resource.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(Resource.NotSelectedDevice, Resource.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void layAreaPel()
        {
        }
        #endregion

        #region 预览画面事情
        /// <summary>
        /// Shows the preview image whose file path is held in the hidden Image cell; with no
        /// selection the preview is cleared. A missing file, a bad path or an empty cell goes to
        /// the catch, which shows a notice and keeps the old image.
        /// </summary>
        private void DataTableSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.DataTable.SelectedRows != null && this.DataTable.SelectedRows.Count > 0)
                {
                    this.picBoxpreview.Image = Image.FromFile(this.DataTable.SelectedRows[0].Cells["Image"].Value.ToString());
                }
                else
                {
                    this.picBoxpreview.Image = null;
                }
            }
            catch
            {
                BelbeTec.Information(Resource.PictureNotDisplayed);
            }
        }
        #endregion
        #region 设备族设置
        /// <summary>
        /// Looks up the symbol by family id in the mechanical equipment category. A null result is
        /// turned into an exception, so a missing symbol and a failed lookup both end in the same
        /// prompt.
        /// </summary>
        private void GetLayFamilySymbolInfo(int eId, string categoryName)
        {
            try
            {
                this.fs = this.hyReader.GetFamilySymbolById(eId, this._doc, BuiltInCategory.OST_MechanicalEquipment);
                if (this.fs == null)
                {
                    throw new Exception(Resource.NotFindFamily);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Resource.DuctExhaustNotTrueProject, Resource.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Builds a new parameter object holding only the offset of the active tab; a tab index
        /// other than 0 or 1 leaves the offset at 0. Tag is always false here, whereas the saved
        /// settings take Tag from cbGZ.
        /// </summary>
        private void LayParaSetSave()
        {
            this.equipmentCoilPara = new EquipmentCoilParam();

            switch (TabCtl.SelectedIndex)
            {
                case 0:
                    this.equipmentCoilPara.OffSet = Convert.ToDouble(this.txtHeight.Text.Trim());
                    break;

                case 1:
                    this.equipmentCoilPara.OffSet = Convert.ToDouble(this.txtYSpace.Text.Trim());
                    break;
            }

            this.equipmentCoilPara.Tag = false;
        }

        /// <summary>
        /// Maps the family's stored name/value pairs onto the detail object by matching each name
        /// against the Resource keys; names not listed fall to the default case. For example the
        /// pairs Name "" and Length "1200" give Name set to the no-view text and Length 1200.
        /// </summary>
        private void LoadFamilyInfo(int id, string categoryName)
        {
            List<ListItem> lstDuct = this.hyReader.GetInfoById(categoryName, id);

            // A new instance is created, so fields for names not present in this family's list
            // keep their defaults.
            this.equipmentCoilSetDetailParas = new EquipmentCoilSetDetailParas();
            foreach (ListItem lstItem in lstDuct)
            {
                // An empty Name value is replaced with the "no view" text before the switch, so the
                // Name field never ends up blank. Other empty values are skipped.
                if (lstItem.Value == "" && lstItem.Name != Resource.Name) continue;
                if (lstItem.Value == "") lstItem.Value = Resource.NoFamilyView;
                // Switch case labels need compile-time constants, so these Resource members are
                // constants.
                switch (lstItem.Name)
                {
                    case Resource.Name:
                        this.equipmentCoilSetDetailParas.Name = lstItem.Value.Trim();
                        break;
                    case Resource.Length:
                        // Numeric values that do not parse throw FormatException out to the
                        // caller.
                        this.equipmentCoilSetDetailParas.Length = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.Width:
                        this.equipmentCoilSetDetailParas.Width = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.High:
                        this.equipmentCoilSetDetailParas.High = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.CoolPower:
                        this.equipmentCoilSetDetailParas.CoolPower = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.HotPower:
                        this.equipmentCoilSetDetailParas.HotPower = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.Wind:
                        this.equipmentCoilSetDetailParas.Wind = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.Water:
                        this.equipmentCoilSetDetailParas.Water = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.PipeInDim:
                        this.equipmentCoilSetDetailParas.PipeInDim = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.PipeOutDim:
                        this.equipmentCoilSetDetailParas.PipeOutDim = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.PipeCoolDim:
                        this.equipmentCoilSetDetailParas.PipeCoolDim = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.DuctSupplyWidth:
                        this.equipmentCoilSetDetailParas.DuctSupplyWidth = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.DuctSupplyHigh:
                        this.equipmentCoilSetDetailParas.DuctSupplyHigh = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.DuctReturnWidth:
                        this.equipmentCoilSetDetailParas.DuctReturnWidth = double.Parse(lstItem.Value.Trim());
                        break;
                    case Resource.DuctReturnHigh:
                        this.equipmentCoilSetDetailParas.DuctReturnHigh = double.Parse(lstItem.Value.Trim());
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Finds the raw record by FamilyId compared as text: id 123 matches "123" but not "0123".
        /// When none matches, an empty record is used, so eCoilParam is never null afterwards.
        /// </summary>
        private void LayResetPara(int id)
        {
            this.eCoilParam = this.objList.FirstOrDefault(f => f.FamilyId == id.ToString());
            if (this.eCoilParam == null)
            {
                this.eCoilParam = new EquipmentCoilParameter();
            }
        }
        /// <summary>
        /// Writes every detail field back under the same names that LoadFamilyInfo reads, so the
        /// two round-trip. Numbers are stored through ToString, and a failed write only shows a
        /// notice.
        /// </summary>
        private void AddSelectedObjectInfo(int id)
        {
            List<ListItem> lstDuct = new List<ListItem>();
            lstDuct.Add(new ListItem(Resource.Name, this.equipmentCoilSetDetailParas.Name));
            lstDuct.Add(new ListItem(Resource.Length, this.equipmentCoilSetDetailParas.Length.ToString()));
            lstDuct.Add(new ListItem(Resource.Width, this.equipmentCoilSetDetailParas.Width.ToString()));
            lstDuct.Add(new ListItem(Resource.High, this.equipmentCoilSetDetailParas.High.ToString()));
            lstDuct.Add(new ListItem(Resource.CoolPower, this.equipmentCoilSetDetailParas.CoolPower.ToString()));
            lstDuct.Add(new ListItem(Resource.HotPower, this.equipmentCoilSetDetailParas.HotPower.ToString()));
            lstDuct.Add(new ListItem(Resource.Wind, this.equipmentCoilSetDetailParas.Wind.ToString()));
            lstDuct.Add(new ListItem(Resource.Water, this.equipmentCoilSetDetailParas.Water.ToString()));

            lstDuct.Add(new ListItem(Resource.PipeInDim, this.equipmentCoilSetDetailParas.PipeInDim.ToString()));
            lstDuct.Add(new ListItem(Resource.PipeOutDim, this.equipmentCoilSetDetailParas.PipeOutDim.ToString()));
            lstDuct.Add(new ListItem(Resource.PipeCoolDim, this.equipmentCoilSetDetailParas.PipeCoolDim.ToString()));

            lstDuct.Add(new ListItem(Resource.DuctSupplyWidth, this.equipmentCoilSetDetailParas.DuctSupplyWidth.ToString()));
            lstDuct.Add(new ListItem(Resource.DuctSupplyHigh, this.equipmentCoilSetDetailParas.DuctSupplyHigh.ToString()));
            lstDuct.Add(new ListItem(Resource.DuctReturnWidth, this.equipmentCoilSetDetailParas.DuctReturnWidth.ToString()));
            lstDuct.Add(new ListItem(Resource.DuctReturnHigh, this.equipmentCoilSetDetailParas.DuctReturnHigh.ToString()));

            if (!this.hyReader.SetInfoById(categoryName, id, lstDuct))
            {
                BelbeTec.Information(Resource.DataRenewalError);
            }
        }
        #endregion

        /// <summary>
        /// Column header clicks do nothing.
        /// </summary>
        private void DataTableColumnHeaderMouseClick(Object sender, DataGridViewCellMouseEventArgs e)
        {
        }
        /// <summary>
        /// The hint is shown on entering any cell, header cells included, and hidden again on
        /// leaving.
        /// </summary>
        private void DataTableCellMouseEnter(Object sender, DataGridViewCellEventArgs e)
        {
            this.toolTip.Show(Resource.DubleClikSetParameter, this.DataTable);
        }
        private void DataTableCellMouseLeave(Object sender, DataGridViewCellEventArgs e)
        {
            this.toolTip.Hide(this.DataTable);
        }


        /// <summary>
        /// Once the form is shown, user changes in the filter combos refilter the grid again.
        /// </summary>
        private void OnFormLoad(object e, System.EventArgs o)
        {
            this.lockEvent = false;
        }

        private void OnParameterChanged(object sender, System.EventArgs e)
        {
        }

        #region 散流器布置X2Y2根据线布置
        /// <summary>
        /// The line parameters are copied whatever the dialog returned.
        /// </summary>
        private void linebtnLay_Click(object sender, System.EventArgs e)
        {
            LayAirTerminalLineForm layOjectLine = new LayAirTerminalLineForm(this.hyUserSetting, Resource.DevicesCoil);
            layOjectLine.ShowDialog();
            layLineParam = layOjectLine.layLineParameter;
        }

        /// <summary>
        /// The area parameters are copied whatever the dialog returned.
        /// </summary>
        private void areabtnLay_Click(object sender, System.EventArgs e)
        {
            LayAirTerminalAreaForm layObjectArea = new LayAirTerminalAreaForm(this.hyUserSetting, Resource.DevicesCoil);
            layObjectArea.ShowDialog();
            layAreaParam = layObjectArea.layAreaParameter;
        }

        /// <summary>
        /// The middle layout parameters are copied whatever the dialog returned.
        /// </summary>
        private void midbtnLay_Click(object sender, System.EventArgs e)
        {
            LayAirTerminalMidForm layOjectMid = new LayAirTerminalMidForm(this.hyUserSetting, Resource.DevicesCoil);
            layOjectMid.ShowDialog();
            layMidParam = layOjectMid.layMidParameter;
        }

        private void OnToolStripItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        /// <summary>
        /// Handles the button of both tabs that opens the area layout dialog. It sets layType 3,
        /// and on OK runs the active tab's placement with null EventArgs so that the 3 is kept.
        /// </summary>
        private void btnLayRect_Click(object sender, System.EventArgs e)
        {
            this.layType = 3;
            LayAirTerminalAreaForm layObjectArea = new LayAirTerminalAreaForm(this.hyUserSetting, Resource.DevicesCoil);
            layObjectArea.ShowDialog();
            // layAreaParam is copied even when the dialog is cancelled; only the rectangle
            // settings and the placement depend on OK.
            layAreaParam = layObjectArea.layAreaParameter;
            if (DialogResult.OK == layObjectArea.DialogResult)
            {
                this.RectLayParas = layObjectArea.rectLayParas;

                if (this.TabCtl.SelectedIndex == 0)
                {
                    this.btnOk_Click(null, null);
                }
                else
                {
                    this.onSelectTvwFamilyClick(null, null);
                }
            }
        }


        #endregion
        #region 由内存数据初始结构
        /// <summary>
        /// Derives each record's family name and image file name from its type triple and writes
        /// both back by FamilyId. For example structure type 其它型 gives "FC__Other-" and
        /// "FC__Other.jpg"; a triple with no mapping gives "-" and ".jpg".
        /// </summary>
        private void InitEquipmentCoilInfoToMemory()
        {
            foreach (EquipmentCoilParameter eCoilParameter in this.eCoilParas)
            {
                eCoilParameter.Family = GetFamilyType(eCoilParameter.StructType, eCoilParameter.InstallType, eCoilParameter.ConnectType) + "-";
                eCoilParameter.Image = GetFamilyType(eCoilParameter.StructType, eCoilParameter.InstallType, eCoilParameter.ConnectType) + ".jpg";

                List<ListItem> lstDuct = new List<ListItem>();
                lstDuct.Add(new ListItem(Resource.Family, eCoilParameter.Family));
                lstDuct.Add(new ListItem(Resource.Image, eCoilParameter.Image));

                // FamilyId is parsed as an int here, so a record with a non-numeric FamilyId
                // throws out of the loop.
                if (!this.hyReader.SetInfoById(this.categoryName, int.Parse(eCoilParameter.FamilyId), lstDuct))
                {
                    BelbeTec.Information(Resource.DataRenewalError);
                }
            }
        }

        /// <summary>
        /// Maps structure, install and connect type to a family type name through nested switches;
        /// any combination that is not listed returns an empty string. For the vertical install
        /// type, the bottom connect type maps to the Right variants.
        /// </summary>
        private string GetFamilyType(string structType, string installType, string connectType)
        {
            string typeName = "";

            switch (structType)
            {
                case "其它型":
                    typeName = "FC__Other";
                    break;
                case Resource.Duct:
                    switch (installType)
                    {
                        case Resource.Horizontal:
                            switch (connectType)
                            {
                                case Resource.Top:
                                    typeName = Resource.FC__Duct_Horizontal;
                                    break;
                                case Resource.Bottom:
                                    typeName = Resource.FC__Duct_Horizontal_Bottom;
                                    break;
                            }
                            break;
                        case Resource.Vertical:
                            switch (connectType)
                            {
                                case Resource.Top:
                                    typeName = Resource.FC__Duct_Vertical;
                                    break;
                                case Resource.Bottom:
                                    typeName = Resource.FC__Duct_Vertical_Right;
                                    break;
                            }
                            break;
                    }
                    break;
                case Resource.Cowm:
                    switch (installType)
                    {
                        case Resource.Horizontal:
                            switch (connectType)
                            {
                                case Resource.Top:
                                    typeName = Resource.FC__COWM_Horizontal;
                                    break;
                                case Resource.Bottom:
                                    typeName = Resource.FC__COWM_Horizontal_Bottom;
                                    break;
                            }
                            break;
                        case Resource.Vertical:
                            switch (connectType)
                            {
                                case Resource.Top:
                                    typeName = Resource.FC__COWM_Vertical;
                                    break;
                                case Resource.Bottom:
                                    typeName = Resource.FC__COWM_Vertical_Right;
                                    break;
                            }
                            break;

                    }
                    break;
            }

            return typeName;
        }


        #endregion


        #region 新添加设备族操作
        /// <summary>
        /// Places a family picked from the library instead of a record. It stops with a prompt when
        /// no family folder is set for this Revit version; on OK it copies the symbol, layout type,
        /// area settings, offset and rectangle settings, then closes with OK.
        /// </summary>
        private void btnLayFamily_Click(object sender, System.EventArgs e)
        {
            if (WeldeRex.FamilyUtil.PathIni.ReadPath(this._doc.Application.VersionNumber) == "")
            {
                BelbeTec.Show(Resource.FamilyDirectoryNoSet);
                return;
            }

            var fft = ((FamilyDataReader)new HVACDataReader(this._doc)).GetFamilyAllInfoTree("设备族");
            LayFamilyForm layFamilyForms = new LayFamilyForm(fft, this._doc, Resource.DevicesCoil);
            if (layFamilyForms.ShowDialog() == DialogResult.OK)
            {
                this.fs = layFamilyForms.fs;
                IsDbFamily = true;
                this.layType = layFamilyForms.layType;
                this.layAreaParam = layFamilyForms.layAreaParam;
                // An existing parameter object is kept and only its offset is replaced.
                if (this.equipmentCoilPara == null)
                {
                    this.equipmentCoilPara = new EquipmentCoilParam();
                }
                this.equipmentCoilPara.OffSet = layFamilyForms.OffSet;
                this.RectLayParas = layFamilyForms.rectLays;
                this.DialogResult = DialogResult.OK;
            }
        }
        #endregion
        /// <summary>
        /// Clears the value boxes and then rebuilds the family tree of the second tab.
        /// </summary>
        private void LayResetParaSet()
        {
            this.setControlByRow();
            this.ResetFamilyData();
        }

        private void setControlByRow()
        {
            this.txtSupplyAirDamperOSpace.Text = "";
            this.txtLength.Text = "";
            this.txtWidth.Text = "";
        }

        /// <summary>
        /// Rebuilds the second-tab tree: a root node, then the project's mechanical equipment
        /// families whose names contain any of the three substrings, filled in by
        /// HyProjectFamily.BingTvwFamilys.
        /// </summary>
        private void ResetFamilyData()
        {
            this.TreeView1.Nodes.Clear();
            BuiltInCategory bin = BuiltInCategory.OST_MechanicalEquipment;
            this.GetFamilys(bin);

            this.TreeView1.Nodes.Add("最近使用的族");

            List<Family> famFilterss = HyProjectFamily.GetFamilys(BuiltInCategory.OST_MechanicalEquipment, this._doc);
            var famFilters = famFilterss.Where((e) =>
            (e.Name.Contains("冷盘管") || e.Name.Contains("盘管12") || e.Name.Contains("盘管14"))
            ).ToList();
            HyProjectFamily.BingTvwFamilys(famFilters, this.TreeView1);
        }
        /// <summary>
        /// Adds one node per family, keyed by element id, with one child per type; these nodes get
        /// no Tag.
        /// </summary>
        private void BingTvwFamilys(List<Family> filteredFamilys,TreeNode rootNode)
        {
            foreach (Family fam in filteredFamilys)
            {
                var node = rootNode.Nodes.Add(fam.Id.ToString(), fam.Name.ToString());

                foreach (var sym in this.GetSymbolsByFamily(fam))
                {
                    node.Nodes.Add(sym.Id.ToString(), sym.Name.ToString());
                }
            }
        }
        /// <summary>
        /// Collects every type (FamilySymbol) that belongs to the given family.
        /// </summary>
        private IList<Element> GetSymbolsByFamily(Family fam)
        {
            var symSubFilter = new FamilySymbolFilter(fam.Id);
            var symSubCollector = new FilteredElementCollector(this._doc).WherePasses(symSubFilter);
            return symSubCollector.ToElements();
        }
        /// <summary>
        /// Returns the families of the compared category whose names contain any of the three
        /// substrings.
        /// </summary>
        private List<Family> GetFamilys(BuiltInCategory category)
        {
            IList<Element> familyColls = new FilteredElementCollector(this._doc).OfClass(typeof(Family)).ToElements();

            List<Family> family = new List<Family>();

            foreach (Family fam in familyColls)
            {
                if (fam.FamilyCategory.Id.IntegerValue == -2001140)  //机械设备类别的Enum值
                {
                    if (fam.Name.Contains("冷盘管") || fam.Name.Contains("盘管12") || fam.Name.Contains("盘管14"))
                    {
                        family.Add(fam);
                    }
                }
            }
            return family;
        }
        /// <summary>
        /// Second-tab placement. It marks the tree path in welviVio, keeps layType when called with
        /// null EventArgs, and saves settings before checking the selection.
        /// </summary>
        private void onSelectTvwFamilyClick(object sender, System.EventArgs e)
        {
            this.welviVio = false;

            if (e != null)
            {
                this.layType = 0;
            }

            this.DuctEquipmentSaveParameter();

            // A family node (level 1) uses its first type; a type node (level 2) is used directly;
            // the root level clears fs and stops with a prompt.
            if (this.TreeView1.SelectedNode != null)
            {
                // Selecting a family node (level 1) uses its first type. A type node (level 2) is
                // used directly. The root level clears fs and stops with a prompt.
                if (this.TreeView1.SelectedNode.Level == 1)
                {
                    this.fs = this.TreeView1.SelectedNode.Nodes[0].Tag as FamilySymbol;
                }
                else if (this.TreeView1.SelectedNode.Level == 2)
                {
                    this.fs = this.TreeView1.SelectedNode.Tag as FamilySymbol;
                }
                else
                {
                    this.fs = null;
                }

                if (this.fs == null)
                {
                    MessageBox.Show(Resource.NotSelectedDevice, Resource.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // The detail values come from the text boxes here, not from stored family data as
                // on the first tab.
                this.LayParaSetSave();
                this.SetDetailParasByText();
                try
                {
                    if (5 == this.isOnFace)
                    {
                        if (this.layType != 0 && RevitVersion.Version != "Revit_v2022")
                        {
                            MessageBox.Show(Resource.VersionNotSupportAssign, Resource.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }

                        // This path passes the second tab's offset box to the plane dialog, where
                        // the first tab passes txtHeight.
                        SelectPlaneForm s = new SelectPlaneForm(this.layType, this.txtYSpace.Text, this._doc);
                        DialogResult result = s.ShowDialog();
                        if (DialogResult.OK == result)
                        {
                            this.planeParameter = s.planeParam;
                        }
                        this.DialogResult = result;

                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resource.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(Resource.NotSelectedDevice, Resource.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Fills cooling power, heating power and airflow from the three second-tab boxes, with
        /// empty text giving 0. A detail object left from an earlier LoadFamilyInfo is reused, so
        /// its other fields keep those values.
        /// </summary>
        private void SetDetailParasByText()
        {
            if (this.equipmentCoilSetDetailParas == null)
            {
                this.equipmentCoilSetDetailParas = new EquipmentCoilSetDetailParas();
            }

            if (string.IsNullOrEmpty(this.txtLength.Text))
            {
                this.equipmentCoilSetDetailParas.CoolPower = 0d;
            }
            else
            {
                this.equipmentCoilSetDetailParas.CoolPower = this.txtLength.Text.ToDouble(0d);
            }

            if (string.IsNullOrEmpty(this.txtWidth.Text))
            {
                this.equipmentCoilSetDetailParas.HotPower = 0d;
            }
            else
            {
                this.equipmentCoilSetDetailParas.HotPower = this.txtWidth.Text.ToDouble(0d);
            }

            if (string.IsNullOrEmpty(this.txtSupplyAirDamperOSpace.Text))
            {
                this.equipmentCoilSetDetailParas.Wind = 0d;
            }
            else
            {
                this.equipmentCoilSetDetailParas.Wind = this.txtSupplyAirDamperOSpace.Text.ToDouble(0d);
            }
        }

        #region TreeView的各种事件
        /// <summary>
        /// Highlights the new tree selection (OnTvwBeforeSelect restores the old one), shows the
        /// family image and, for a type node, fills the three value boxes from that type's family
        /// parameter formulas. The handler reads the node Tag as a Family at level 1 and as a
        /// FamilySymbol at level 2; any other Tag shows a prompt and stops before the boxes are
        /// updated.
        /// </summary>
        private void OnFamilyTypeTvwCellSelectChange(object sender, TreeViewEventArgs e)
        {
            if (this.TreeView1.SelectedNode == null) return;

            this.TreeView1.SelectedNode.BackColor = System.Drawing.Color.DodgerBlue;
            this.TreeView1.SelectedNode.ForeColor = System.Drawing.Color.White;

            Element ele = this.TreeView1.SelectedNode.Tag as Element;

            if (this.TreeView1.SelectedNode.Level == 0)
            {
                this.picBoxView.Image = null;
            }
            else
            {
                Family family = null;
                if (this.TreeView1.SelectedNode.Level == 1)
                {
                    family = this.TreeView1.SelectedNode.Tag as Family;
                }
                else if (this.TreeView1.SelectedNode.Level == 2)
                {
                    family = this.TreeView1.SelectedNode.Parent.Tag as Family;
                }

                if (family == null)
                {
                    BelbeTec.Show(Resource.SelectNotFamily);
                    return;
                }

                string path;
                // An image named after the family in the HVAC image folder is preferred; otherwise
                // HyProjectFamily.GetImageByFamily supplies a path, and the preview is cleared
                // when that file does not exist.
                if (File.Exists(System.IO.Path.Combine(Product.FamilyImageLocation, Resource.HVAC, family.Name + ".jpg")))
                {
                    path = System.IO.Path.Combine(Product.FamilyImageLocation, Resource.HVAC, family.Name + ".jpg");
                }
                else
                {
                    path = HyProjectFamily.GetImageByFamily(family, Resource.HVAC, this._doc);
                }

                if (File.Exists(path))
                {
                    this.picBoxView.Image = Image.FromFile(path);
                }
                else
                {
                    this.picBoxView.Image = null;
                }
            }

            #region 根据族类型读取其参数赋值
            if (ele is FamilySymbol)
            {
                Document familyDoc = null;
                try
                {
                    FamilySymbol famSymbol = ele as FamilySymbol;
                    // EditFamily opens the family document so that its FamilyManager formulas can
                    // be read; the finally block closes it without saving.
                    familyDoc = this._doc.EditFamily(famSymbol.Family);
                    FamilyManager familyManager = familyDoc.FamilyManager;

                    // get_Parameter returns null when the family has no parameter of that name;
                    // the NullReferenceException that follows goes to the catch, so boxes filled
                    // before the failure keep their new text and the later boxes keep their old
                    // text.
                    string fsWindyPara = familyManager.get_Parameter(Resource.Wind).Formula;
                    if (!string.IsNullOrEmpty(fsWindyPara))
                    {
                        // The last three characters are dropped before parsing, then the number is
                        // multiplied by 3600 and divided by 1000: a formula of 250 followed by
                        // three characters gives 900. A formula shorter than three characters
                        // makes Substring throw.
                        this.txtSupplyAirDamperOSpace.Text = (fsWindyPara.Substring(0, fsWindyPara.Length - 3).ToDouble(0d) * 3600d / 1000d).ToString();//m3/h换算剂量方单位m3/s
                    }
                    else
                    {
                        this.txtSupplyAirDamperOSpace.Text = "";
                    }

                    string fsColdPara = familyManager.get_Parameter(Resource.CoolPower).Formula;
                    if (!string.IsNullOrEmpty(fsColdPara))
                    {
                        // The last character is dropped and the rest is kept as text without
                        // parsing.
                        this.txtLength.Text = fsColdPara.Substring(0, fsColdPara.Length - 1).ToString();
                    }
                    else
                    {
                        this.txtLength.Text = "";
                    }

                    string fsHotPara = familyManager.get_Parameter(Resource.HotPower).Formula;
                    if (!string.IsNullOrEmpty(fsHotPara))
                    {
                        // The last character is dropped, and the rest is parsed and formatted
                        // again, unlike the cooling value.
                        this.txtWidth.Text = fsHotPara.Substring(0, fsHotPara.Length - 1).ToDouble(0d).ToString();
                    }
                    else
                    {
                        this.txtWidth.Text = "";
                    }
                }
                catch (Exception ex)
                {

                    ex.ToString();
                }
                finally
                {
                    if (familyDoc != null)
                    {
                        familyDoc.Close(false);
                    }
                }
            }
            else
            {
                // Nodes without a FamilySymbol tag, the root and family nodes included, clear the
                // three value boxes.
                this.setControlByRow();
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Setting DialogResult closes the modal form with Cancel, and the settings are then saved
        /// by OnFormClosing.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Resets the colours of the node that is losing the selection;
        /// OnFamilyTypeTvwCellSelectChange colours the new one.
        /// </summary>
        private void OnTvwBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (this.TreeView1.SelectedNode != null)
            {
                this.TreeView1.SelectedNode.BackColor = System.Drawing.Color.White;
                this.TreeView1.SelectedNode.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Blocks switching tabs while either offset box is empty, because the save and placement
        /// steps convert the active box to a number.
        /// </summary>
        private void TabCtlSelecting(object sender, TabControlCancelEventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtHeight.Text) || string.IsNullOrEmpty(this.txtYSpace.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs for all four filter combos. The values are read before the lock check, so the
        /// factory combo needs a selection even during setup. The combos are then refilled from the
        /// tree and the values read again, because a lower level that does not exist under the new
        /// parent falls back to position 0. For example, picking a factory that lacks the current
        /// structure type selects that factory's leading "all" node.
        /// </summary>
        private void cmbFilterSelectedIndexChanged(object sender, System.EventArgs e)
        {
            string fc = this.cmbFactory.SelectedItem.ToString().Trim();
            string st = "";
            string iT = "";
            string cT = "";

            if (this.cmbStructType.SelectedItem != null)
            {
                st = this.cmbStructType.SelectedItem.ToString().Trim();
            }

            if (this.cmbInstallType.SelectedItem != null)
            {
                iT = this.cmbInstallType.SelectedItem.ToString().Trim();
            }

            if (this.cmbConnectType.SelectedItem != null)
            {
                cT = this.cmbConnectType.SelectedItem.ToString().Trim();
            }

            if (this.lockEvent) return;
            displayDataGridByKeyWord(fc, st, iT, cT);
            // With an empty factory only the combos are refilled and the grid keeps its rows.
            if (fc != "")
            {
                if (this.cmbStructType.SelectedItem != null)
                {
                    st = this.cmbStructType.SelectedItem.ToString().Trim();
                }

                if (this.cmbInstallType.SelectedItem != null)
                {
                    iT = this.cmbInstallType.SelectedItem.ToString().Trim();
                }

                if (this.cmbConnectType.SelectedItem != null)
                {
                    cT = this.cmbConnectType.SelectedItem.ToString().Trim();
                }
                FilterDataGridByKeyWord(fc, st, iT, cT);
            }
        }

        private void OnSelectedValueChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Saves the settings on every close, including after a placement path has already saved
        /// them.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            this.DuctEquipmentSaveParameter();
        }
        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip, before the base
        /// form cleans up.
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
        /// Designer layout: the first tab holds the filter combos, grid, preview and offset box,
        /// and the second holds the family tree, value boxes and its own offset box. Both offset
        /// boxes start at "-0.5". The Enter key triggers btnOk, the first-tab placement, whichever
        /// tab is shown, and the Escape key triggers btnCancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.DataTable = new DataGridView();
            this.picBoxpreview = new PictureBox();
            this.label9 = new Label();
            this.label10 = new Label();
            this.cmbStructType = new Assist.HYComboBox();
            this.cmbInstallType = new Assist.HYComboBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.toolTip = new ToolTip(this.components);
            this.picBoxView = new PictureBox();
            this.btnYE = new Button();
            this.label6 = new Label();
            this.cmbConnectType = new Assist.HYComboBox();
            this.label4 = new Label();
            this.TabCtl = new TabControl();
            this.TabPage1 = new TabPage();
            this.cmbFactory = new Assist.HYComboBox();
            this.labelFamillyName = new Label();
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cbGZ = new CheckBox();
            this.txtHeight = new HYTextBox();
            this.label3 = new Label();
            this.TabPage2 = new TabPage();
            this.txtWidth = new HYTextBox();
            this.txtLength = new HYTextBox();
            this.txtSupplyAirDamperOSpace = new HYTextBox();
            this.btnOK = new Button();
            this.btnCancelPreview = new Button();
            this.btnLaySingle = new Button();
            this.label1 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.TreeView1 = new TreeView();
            this.grpParaSet = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.txtYSpace = new HYTextBox();
            this.lblHSpace = new Label();
            ((ISupportInitialize)(this.DataTable)).BeginInit();
            ((ISupportInitialize)(this.picBoxpreview)).BeginInit();
            ((ISupportInitialize)(this.picBoxView)).BeginInit();
            this.TabCtl.SuspendLayout();
            this.TabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.TabPage2.SuspendLayout();
            this.grpParaSet.SuspendLayout();
            this.SuspendLayout();
            // 
            // DataTable
            // 
            this.DataTable.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.DataTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DataTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.DataTable.DefaultCellStyle = dataGridViewCellStyle2;
            this.DataTable.EnableHeadersVisualStyles = false;
            this.DataTable.Location = new System.Drawing.Point(6, 57);
            this.DataTable.MultiSelect = false;
            this.DataTable.Name = "DataTable";
            this.DataTable.ReadOnly = true;
            this.DataTable.RowHeadersVisible = false;
            this.DataTable.RowHeadersWidth = 25;
            this.DataTable.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.DataTable.RowTemplate.Height = 23;
            this.DataTable.RowTemplate.Resizable = DataGridViewTriState.False;
            this.DataTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DataTable.ShowCellToolTips = false;
            this.DataTable.Size = new System.Drawing.Size(435, 213);
            this.DataTable.TabIndex = 0;
            this.DataTable.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.DataTableCellMouseDoubleClick);
            this.DataTable.CellMouseEnter += new DataGridViewCellEventHandler(this.DataTableCellMouseEnter);
            this.DataTable.CellMouseLeave += new DataGridViewCellEventHandler(this.DataTableCellMouseLeave);
            this.DataTable.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.DataTableColumnHeaderMouseClick);
            this.DataTable.SelectionChanged += new System.EventHandler(this.DataTableSelectionChanged);
            // 
            // picBoxpreview
            // 
            this.picBoxpreview.BackColor = System.Drawing.Color.White;
            this.picBoxpreview.BorderStyle = BorderStyle.FixedSingle;
            this.picBoxpreview.Location = new System.Drawing.Point(463, 8);
            this.picBoxpreview.Name = "picBoxpreview";
            this.picBoxpreview.Size = new System.Drawing.Size(170, 170);
            this.picBoxpreview.SizeMode = PictureBoxSizeMode.Zoom;
            this.picBoxpreview.TabIndex = 13;
            this.picBoxpreview.TabStop = false;
            this.toolTip.SetToolTip(this.picBoxpreview, "图像或是三维预览图");
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(247, 8);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 14;
            this.label9.Text = "供应商：";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(18, 34);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 12);
            this.label10.TabIndex = 15;
            this.label10.Text = "结构类型：";
            // 
            // cmbStructType
            // 
            this.cmbStructType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbStructType.FormattingEnabled = true;
            this.cmbStructType.Location = new System.Drawing.Point(314, 3);
            this.cmbStructType.Name = "cmbStructType";
            this.cmbStructType.Size = new System.Drawing.Size(112, 20);
            this.cmbStructType.TabIndex = 16;
            this.cmbStructType.SelectedIndexChanged += new System.EventHandler(this.cmbFilterSelectedIndexChanged);
            // 
            // cmbInstallType
            // 
            this.cmbInstallType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInstallType.FormattingEnabled = true;
            this.cmbInstallType.Location = new System.Drawing.Point(80, 31);
            this.cmbInstallType.Name = "cmbInstallType";
            this.cmbInstallType.Size = new System.Drawing.Size(112, 20);
            this.cmbInstallType.TabIndex = 16;
            this.cmbInstallType.SelectedIndexChanged += new System.EventHandler(this.cmbFilterSelectedIndexChanged);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(379, 289);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 17;
            this.btnOk.Text = "布置";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(551, 289);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "关闭";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // picBoxView
            // 
            this.picBoxView.BackColor = System.Drawing.Color.White;
            this.picBoxView.BorderStyle = BorderStyle.FixedSingle;
            this.picBoxView.Location = new System.Drawing.Point(463, 8);
            this.picBoxView.Name = "picBoxView";
            this.picBoxView.Size = new System.Drawing.Size(170, 170);
            this.picBoxView.SizeMode = PictureBoxSizeMode.Zoom;
            this.picBoxView.TabIndex = 7;
            this.picBoxView.TabStop = false;
            this.toolTip.SetToolTip(this.picBoxView, "图像或是三维预览图");
            // 
            // btnYE
            // 
            this.btnYE.Location = new System.Drawing.Point(463, 289);
            this.btnYE.Name = "btnYE";
            this.btnYE.Size = new System.Drawing.Size(75, 23);
            this.btnYE.TabIndex = 21;
            this.btnYE.Text = "自定义族";
            this.btnYE.UseVisualStyleBackColor = true;
            this.btnYE.Click += new System.EventHandler(this.btnLayRect_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(247, 34);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 22;
            this.label6.Text = "安装方式：";
            // 
            // cmbConnectType
            // 
            this.cmbConnectType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbConnectType.FormattingEnabled = true;
            this.cmbConnectType.Location = new System.Drawing.Point(314, 31);
            this.cmbConnectType.Name = "cmbConnectType";
            this.cmbConnectType.Size = new System.Drawing.Size(112, 20);
            this.cmbConnectType.TabIndex = 16;
            this.cmbConnectType.SelectedIndexChanged += new System.EventHandler(this.cmbFilterSelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(30, 300);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(209, 12);
            this.label4.TabIndex = 23;
            this.label4.Text = "注：设备一次层其余参数均同时设置";
            // 
            // TabCtl
            // 
            this.TabCtl.Controls.Add(this.TabPage1);
            this.TabCtl.Controls.Add(this.TabPage2);
            this.TabCtl.Location = new System.Drawing.Point(13, 13);
            this.TabCtl.Name = "TabCtl";
            this.TabCtl.SelectedIndex = 0;
            this.TabCtl.Size = new System.Drawing.Size(657, 352);
            this.TabCtl.TabIndex = 25;
            this.TabCtl.Selecting += new TabControlCancelEventHandler(this.TabCtlSelecting);
            // 
            // TabPage1
            // 
            this.TabPage1.Controls.Add(this.cmbFactory);
            this.TabPage1.Controls.Add(this.labelFamillyName);
            this.TabPage1.Controls.Add(this.cmbConnectType);
            this.TabPage1.Controls.Add(this.cmbInstallType);
            this.TabPage1.Controls.Add(this.cmbStructType);
            this.TabPage1.Controls.Add(this.DataTable);
            this.TabPage1.Controls.Add(this.groupBox2);
            this.TabPage1.Controls.Add(this.label4);
            this.TabPage1.Controls.Add(this.picBoxpreview);
            this.TabPage1.Controls.Add(this.label6);
            this.TabPage1.Controls.Add(this.label9);
            this.TabPage1.Controls.Add(this.btnYE);
            this.TabPage1.Controls.Add(this.label10);
            this.TabPage1.Controls.Add(this.btnOk);
            this.TabPage1.Controls.Add(this.btnCancel);
            this.TabPage1.Location = new System.Drawing.Point(4, 22);
            this.TabPage1.Name = "TabPage1";
            this.TabPage1.Padding = new Padding(3);
            this.TabPage1.Size = new System.Drawing.Size(649, 326);
            this.TabPage1.TabIndex = 0;
            this.TabPage1.Text = "根据设备族布置";
            this.TabPage1.UseVisualStyleBackColor = true;
            // 
            // cmbFactory
            // 
            this.cmbFactory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFactory.FormattingEnabled = true;
            this.cmbFactory.Location = new System.Drawing.Point(80, 5);
            this.cmbFactory.Name = "cmbFactory";
            this.cmbFactory.Size = new System.Drawing.Size(112, 20);
            this.cmbFactory.TabIndex = 25;
            this.cmbFactory.SelectedIndexChanged += new System.EventHandler(this.cmbFilterSelectedIndexChanged);
            // 
            // labelFamillyName
            // 
            this.labelFamillyName.AutoSize = true;
            this.labelFamillyName.Location = new System.Drawing.Point(18, 8);
            this.labelFamillyName.Name = "labelFamillyName";
            this.labelFamillyName.Size = new System.Drawing.Size(65, 12);
            this.labelFamillyName.TabIndex = 24;
            this.labelFamillyName.Text = "厂家：";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbGZ);
            this.groupBox2.Controls.Add(this.txtHeight);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(463, 185);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(168, 96);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "参数设置π";
            // 
            // cbGZ
            // 
            this.cbGZ.AutoSize = true;
            this.cbGZ.Location = new System.Drawing.Point(10, 58);
            this.cbGZ.Name = "cbGZ";
            this.cbGZ.Size = new System.Drawing.Size(60, 16);
            this.cbGZ.TabIndex = 22;
            this.cbGZ.Text = "过滤器";
            this.cbGZ.UseVisualStyleBackColor = true;
            this.cbGZ.Visible = false;
            // 
            // txtHeight
            // 
            this.txtHeight.DecimalPlaces = -1;
            this.txtHeight.Efficacious = 2;
            this.txtHeight.ImeMode = ImeMode.Disable;
            this.txtHeight.IsEmpty = false;
            this.txtHeight.IsInputMinus = false;
            this.txtHeight.IsInputPlus = false;
            this.txtHeight.IsInt = NumberType.doubles;
            this.txtHeight.IsNumber = InputSelection.number;
            this.txtHeight.IsPositive = SymbolSelect.none;
            this.txtHeight.IsRecord = false;
            this.txtHeight.IsRemoveZero = true;
            this.txtHeight.Location = new System.Drawing.Point(93, 22);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Prefix = "";
            this.txtHeight.Size = new System.Drawing.Size(69, 21);
            this.txtHeight.TabIndex = 0;
            this.txtHeight.Text = "-0.5";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(83, 12);
            this.label3.TabIndex = 17;
            this.label3.Text = "标高偏移：";
            // 
            // TabPage2
            // 
            this.TabPage2.Controls.Add(this.txtWidth);
            this.TabPage2.Controls.Add(this.txtLength);
            this.TabPage2.Controls.Add(this.txtSupplyAirDamperOSpace);
            this.TabPage2.Controls.Add(this.btnOK);
            this.TabPage2.Controls.Add(this.btnCancelPreview);
            this.TabPage2.Controls.Add(this.btnLaySingle);
            this.TabPage2.Controls.Add(this.picBoxView);
            this.TabPage2.Controls.Add(this.label1);
            this.TabPage2.Controls.Add(this.label7);
            this.TabPage2.Controls.Add(this.label8);
            this.TabPage2.Controls.Add(this.TreeView1);
            this.TabPage2.Controls.Add(this.grpParaSet);
            this.TabPage2.Location = new System.Drawing.Point(4, 22);
            this.TabPage2.Name = "TabPage2";
            this.TabPage2.Padding = new Padding(3);
            this.TabPage2.Size = new System.Drawing.Size(649, 326);
            this.TabPage2.TabIndex = 1;
            this.TabPage2.Text = "快速布置";
            this.TabPage2.UseVisualStyleBackColor = true;
            // 
            // txtWidth
            // 
            this.txtWidth.DecimalPlaces = -1;
            this.txtWidth.Efficacious = -1;
            this.txtWidth.ImeMode = ImeMode.Disable;
            this.txtWidth.IsEmpty = true;
            this.txtWidth.IsInputMinus = true;
            this.txtWidth.IsInputPlus = false;
            this.txtWidth.IsInt = NumberType.integer;
            this.txtWidth.IsNumber = InputSelection.number;
            this.txtWidth.IsPositive = SymbolSelect.positive;
            this.txtWidth.IsRecord = false;
            this.txtWidth.IsRemoveZero = true;
            this.txtWidth.Location = new System.Drawing.Point(295, 178);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Prefix = "";
            this.txtWidth.Size = new System.Drawing.Size(100, 21);
            this.txtWidth.TabIndex = 6;
            // 
            // txtLength
            // 
            this.txtLength.DecimalPlaces = -1;
            this.txtLength.Efficacious = -1;
            this.txtLength.ImeMode = ImeMode.Disable;
            this.txtLength.IsEmpty = true;
            this.txtLength.IsInputMinus = false;
            this.txtLength.IsInputPlus = true;
            this.txtLength.IsInt = NumberType.doubles;
            this.txtLength.IsNumber = InputSelection.number;
            this.txtLength.IsPositive = SymbolSelect.positive;
            this.txtLength.IsRecord = false;
            this.txtLength.IsRemoveZero = true;
            this.txtLength.Location = new System.Drawing.Point(295, 110);
            this.txtLength.Name = "txtLength";
            this.txtLength.Prefix = "";
            this.txtLength.Size = new System.Drawing.Size(100, 21);
            this.txtLength.TabIndex = 5;
            // 
            // txtSupplyAirDamperOSpace
            // 
            this.txtSupplyAirDamperOSpace.DecimalPlaces = -1;
            this.txtSupplyAirDamperOSpace.Efficacious = -1;
            this.txtSupplyAirDamperOSpace.ImeMode = ImeMode.Disable;
            this.txtSupplyAirDamperOSpace.IsEmpty = true;
            this.txtSupplyAirDamperOSpace.IsInputMinus = false;
            this.txtSupplyAirDamperOSpace.IsInputPlus = false;
            this.txtSupplyAirDamperOSpace.IsInt = NumberType.doubles;
            this.txtSupplyAirDamperOSpace.IsNumber = InputSelection.number;
            this.txtSupplyAirDamperOSpace.IsPositive = SymbolSelect.positive;
            this.txtSupplyAirDamperOSpace.IsRecord = false;
            this.txtSupplyAirDamperOSpace.IsRemoveZero = true;
            this.txtSupplyAirDamperOSpace.Location = new System.Drawing.Point(295, 45);
            this.txtSupplyAirDamperOSpace.Name = "txtSupplyAirDamperOSpace";
            this.txtSupplyAirDamperOSpace.Prefix = "";
            this.txtSupplyAirDamperOSpace.Size = new System.Drawing.Size(100, 21);
            this.txtSupplyAirDamperOSpace.TabIndex = 4;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(551, 289);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "关闭";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnCancelPreview
            // 
            this.btnCancelPreview.Location = new System.Drawing.Point(463, 289);
            this.btnCancelPreview.Name = "btnCancelPreview";
            this.btnCancelPreview.Size = new System.Drawing.Size(75, 23);
            this.btnCancelPreview.TabIndex = 10;
            this.btnCancelPreview.Text = "自定义族";
            this.btnCancelPreview.UseVisualStyleBackColor = true;
            this.btnCancelPreview.Click += new System.EventHandler(this.btnLayRect_Click);
            // 
            // btnLaySingle
            // 
            this.btnLaySingle.Location = new System.Drawing.Point(379, 289);
            this.btnLaySingle.Name = "btnLaySingle";
            this.btnLaySingle.Size = new System.Drawing.Size(75, 23);
            this.btnLaySingle.TabIndex = 9;
            this.btnLaySingle.Text = "布置";
            this.btnLaySingle.UseVisualStyleBackColor = true;
            this.btnLaySingle.Click += new System.EventHandler(this.onSelectTvwFamilyClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(293, 163);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "压缩效率：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(293, 95);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 2;
            this.label7.Text = "额定压力：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(293, 30);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 12);
            this.label8.TabIndex = 1;
            this.label8.Text = "额定风量：";
            // 
            // TreeView1
            // 
            this.TreeView1.Location = new System.Drawing.Point(6, 6);
            this.TreeView1.Name = "TreeView1";
            this.TreeView1.Size = new System.Drawing.Size(220, 284);
            this.TreeView1.TabIndex = 0;
            this.TreeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnTvwBeforeSelect);
            this.TreeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnFamilyTypeTvwCellSelectChange);
            // 
            // grpParaSet
            // 
            this.grpParaSet.Controls.Add(this.txtYSpace);
            this.grpParaSet.Controls.Add(this.lblHSpace);
            this.grpParaSet.Location = new System.Drawing.Point(463, 185);
            this.grpParaSet.Name = "grpParaSet";
            this.grpParaSet.Size = new System.Drawing.Size(168, 96);
            this.grpParaSet.TabIndex = 8;
            this.grpParaSet.TabStop = false;
            this.grpParaSet.Text = "参数设置π";
            // 
            // txtYSpace
            // 
            this.txtYSpace.DecimalPlaces = -1;
            this.txtYSpace.Efficacious = 2;
            this.txtYSpace.ImeMode = ImeMode.Disable;
            this.txtYSpace.IsEmpty = false;
            this.txtYSpace.IsInputMinus = false;
            this.txtYSpace.IsInputPlus = false;
            this.txtYSpace.IsInt = NumberType.doubles;
            this.txtYSpace.IsNumber = InputSelection.number;
            this.txtYSpace.IsPositive = SymbolSelect.none;
            this.txtYSpace.IsRecord = false;
            this.txtYSpace.IsRemoveZero = true;
            this.txtYSpace.Location = new System.Drawing.Point(93, 22);
            this.txtYSpace.Name = "txtYSpace";
            this.txtYSpace.Prefix = "";
            this.txtYSpace.Size = new System.Drawing.Size(69, 21);
            this.txtYSpace.TabIndex = 1;
            this.txtYSpace.Text = "-0.5";
            // 
            // lblHSpace
            // 
            this.lblHSpace.AutoSize = true;
            this.lblHSpace.Location = new System.Drawing.Point(8, 25);
            this.lblHSpace.Name = "lblHSpace";
            this.lblHSpace.Size = new System.Drawing.Size(83, 12);
            this.lblHSpace.TabIndex = 0;
            this.lblHSpace.Text = "标高偏移：";
            // 
            // DuctEquipmentCoilForms
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(674, 371);
            this.Controls.Add(this.TabCtl);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DuctEquipmentCoilForms";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "设备设置";
            this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            this.Load += new EventHandler(this.OnFormLoad);
            ((ISupportInitialize)(this.DataTable)).EndInit();
            ((ISupportInitialize)(this.picBoxpreview)).EndInit();
            ((ISupportInitialize)(this.picBoxView)).EndInit();
            this.TabCtl.ResumeLayout(false);
            this.TabPage1.ResumeLayout(false);
            this.TabPage1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.TabPage2.ResumeLayout(false);
            this.TabPage2.PerformLayout();
            this.grpParaSet.ResumeLayout(false);
            this.grpParaSet.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
