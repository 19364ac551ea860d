/*
 * Collects how air terminals are to be laid out in Revit: the terminal type, its sizes, an offset,
 * flow and speed figures and the layout mode. Callers read these from public fields after the form
 * closes with OK. The type comes from one of two sources: a menu-library grid filled from
 * SpaceFamilyDataReader records, or a tree of duct-terminal families loaded in the document and
 * filtered by a radio choice. menuOption records which source is active and decides how fs is
 * resolved. Picking a row or radio loads sizes into the shared airTerminalParaNew, pushes them to
 * the text boxes and recomputes flow and throat speed, partly through TextChanged events. The
 * finish buttons set layType and the matching parameter object, some after a sub-dialog, and
 * closing the form saves the last choices for the constructor to restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using WelviVio.LIB;
using WelviVio.DataModel;
using WelviVio.Controls;
using WelviVio.LIB.HYControls;
using WelviVio.MEP;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 布置装饰风口
    /// </summary>
    public class LayAirTerminalFormNew : System.Windows.Forms.Form
    {

        /// <summary>
        /// Taken from the active UI document in the constructor; used to collect families, resolve
        /// type ids and find family images.
        /// </summary>
        Document doc = null;
        Selection selection = null;
        /// <summary>
        /// 当前选中的风口类型行
        /// </summary>
        int optionAirTerminal = 0;
        /// <summary>
        /// Holds UserInterfaceTextCn.Face, Circle or OutFace, kept in step with the highlighted
        /// outlet picture by ChangeAirTerminalBackColor. It is copied into
        /// airTerminalParaNew.TerminalType on finish and saved as entry 1 of the last-used
        /// settings.
        /// </summary>
        string panelCutAirTerminalType = UserInterfaceTextCn.OutFace;
        /// <summary>
        /// 族
        /// </summary>
        public FamilySymbol fs = null;

        public int isOnFace;

        /// <summary>
        /// 矩形阵列参数，包括水平，垂直
        /// </summary>
        public LayAreaParameter layAreaParam;

        /// <summary>
        /// 线性阵列参数
        /// </summary>
        public LayLineParameter layLineParam;

        /// <summary>
        /// 风口参数
        /// </summary>
        public AirTerminalParamNew airTerminalParaNew;

        /// <summary>
        /// 侧送风布置参数
        /// </summary>
        public LaySideParameter laySideParam;

        /// <summary>
        /// 镜像布置参数
        /// </summary>
        public LayMidParameter layMidParam;
        /// <summary>
        /// 自动布置参数
        /// </summary>
        public LayAutoParameter layAutoParam;

        /// <summary>
        /// 布置类型，风口
        /// </summary>
        public int layType;

        public ListItemPlane planeParameter;
        /// <summary>
        /// 是否是侧送风口
        /// </summary>
        public bool BeSideTerminal = false;
        /// <summary>
        /// 侧送风口连接端宽度
        /// </summary>
        public double CheckEndWidth = 0;

        /// <summary>
        /// Reads and writes the eight-entry last-used settings array, and is also handed to the
        /// sub-dialogs opened by btnOk_Click and btnAutoOk_Click.
        /// </summary>
        private WelviVio.DataModel.HVACUserSetting dataUserSetting = new WelviVio.DataModel.HVACUserSetting();
        /// <summary>
        /// Shared reader for menu-library records: it resolves the FamilySymbol for a grid row,
        /// loads the fixed record for each radio and takes edited sizes back through SetInfoById.
        /// </summary>
        private DataModel.SpaceFamilyDataReader familyDataReader = new DataModel.SpaceFamilyDataReader();
        /// <summary>
        /// 矩形阵列参数
        /// </summary>
        public RectLayParamers rectLayParas;

        /// <summary>
        /// Needs one or more characters, each a digit or a dot, so an empty box fails while text
        /// such as 1.2.3 passes yet still fails double.Parse.
        /// </summary>
        private Regex regNumberAndPoint = new Regex(@"^[0-9\.]+$");//验证数字和小数点
        /// <summary>
        /// 0 菜单库 1 族风口
        /// </summary>
        int menuOption = 0;
        /// <summary>
        /// Row whose TypeName matches the saved type name, found in GetAirTerminalData; it stays 0
        /// when nothing matches, and FormLayoutPlus_Load reselects it.
        /// </summary>
        int selectedAirTerminalRowIndex = 0;
        #region 构造函数
        /// <summary>
        /// The order matters here: the grid must be filled and a row handled, which creates
        /// airTerminalParaNew, before lastComTerminalText writes saved text into boxes whose
        /// TextChanged handlers read that object.
        /// </summary>
        public LayAirTerminalFormNew(ExternalCommandData commandData)
        {
            InitializeComponent();
            HYProcessTools tool = new HYProcessTools();
            tool.ShowInTaskbarChange(this);
            doc = commandData.Application.ActiveUIDocument.Document;
            selection = commandData.Application.ActiveUIDocument.Selection;
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            GetAirTerminalData();
            lastComTerminalText();
        }
        #endregion
        #region 加载数据
        /// <summary>
        /// Binds the face-terminal records to the grid and selects the row named in the saved
        /// settings. It then runs the row handler as if that row were clicked, so sizes, picture
        /// and speed are loaded before the form shows.
        /// </summary>
        public void GetAirTerminalData()
        {
            List<ListItem> lstFamily = new DataModel.SpaceFamilyDataReader().GetAllName(FamilyTypeTextCn.FaceTerminal);
            // Columns added before DataSource bind to the Value and Name properties under the
            // names Type and TypeName, which other methods look up by name.
            AddColumn("Value", "类型", "Type", 60, gvAirTerminalType);
            AddColumn("Name", "名称", "TypeName", 130, gvAirTerminalType);
            this.gvAirTerminalType.DataSource =lstFamily;
            // The hidden Key cell still carries the record id that GetInfoById,
            // GetFamilySymbolById and SetInfoById take after int.Parse.
            gvAirTerminalType.Columns["Key"].Visible = false;
            // With an empty list no row is handled, and airTerminalParaNew stays null until
            // another path creates it.
            if (gvAirTerminalType.Rows != null && gvAirTerminalType.Rows.Count > 0)
            {
                for (int i = 0; i < gvAirTerminalType.Rows.Count; i++)
                {
                    // GetAirTerminalText()[0] is the type name written by SaveAirTerminalText; the
                    // first matching row wins.
                    if (gvAirTerminalType.Rows[i].Cells["TypeName"].Value.ToString() == dataUserSetting.GetAirTerminalText()[0])
                    {
                        selectedAirTerminalRowIndex = i;
                        break;
                    }
                }
                gvAirTerminalType.Rows[selectedAirTerminalRowIndex].Selected = true;
                // Synthetic left-click arguments let the click handler be reused; the handler
                // reads only RowIndex from them.
                gvAirTerminalType_CellMouseDown(gvAirTerminalType, new DataGridViewCellMouseEventArgs(0, gvAirTerminalType.Rows[selectedAirTerminalRowIndex].Index, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            }
        }
        /// <summary>
        /// 添加列,动态加载
        /// </summary>
        /// <param name="dataFiled"></param>
        /// <param name="columnHeadText"></param>
        /// <param name="columnName"></param>
        /// <param name="width"></param>
        /// <param name="dgv"></param>
        private void AddColumn(string dataFiled, string columnHeadText, string columnName, int width, DataGridView dgv)
        {
            DataGridViewTextBoxColumn newColumn = new DataGridViewTextBoxColumn();
            newColumn.DataPropertyName = dataFiled;//映射实体属性
            newColumn.HeaderText = columnHeadText;//列标题   
            newColumn.Name = columnName;//列名
            newColumn.Width = width;
            dgv.Columns.AddRange(newColumn);
        }
        private void gvDiffuser_TypeCheck_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }
        /// <summary>
        /// Wired to CellMouseClick and also called directly with synthetic arguments. For the row
        /// it toggles the height boxes, loads the record into airTerminalParaNew and stores the row
        /// in optionAirTerminal. It then decides side-supply mode, relabels the finish buttons and
        /// shows the sizes.
        /// </summary>
        private void gvAirTerminalType_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A header click has RowIndex -1 and is ignored.
            if (e.RowIndex < 0)
            {
                return;
            }
            // Rows 0 and 2, counted by grid position, disable both height boxes; for those rows
            // TerminalSizeChange then copies the width into the height.
            if (e.RowIndex == 2 || e.RowIndex == 0)
            {
                tbAirTernimalHigh.Enabled = false;
                tbThroatHeight.Enabled = false;
            }
            else
            {
                tbAirTernimalHigh.Enabled = true;
                tbThroatHeight.Enabled = true;
            }
            //选中加载数据
            List<ListItem> lstFamily = new DataModel.SpaceFamilyDataReader().GetInfoById(FamilyTypeTextCn.FaceTerminal, int.Parse((gvAirTerminalType.Rows[e.RowIndex].Cells["Key"].Value.ToString())));
            GetTerminalParam(lstFamily);
            // Speed is recomputed from the freshly loaded throat sizes before those sizes reach
            // the text boxes.
            CalculateWindSpeed();
            optionAirTerminal = e.RowIndex;
            IsSideAirTerminal(optionAirTerminal);
            // Passes true for non-side terminals, giving btnOk the caption 下一步 and btnAutoOk the
            // caption 确定; side terminals get the reverse.
            AirTerminalTypeChanged(!BeSideTerminal);
            // Writing sizes into the boxes fires TerminalSizeChange for each box whose text
            // actually changes.
            SetParamToUi(airTerminalParaNew);
        }

        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="airTerminalParaInfo"></param>
        private void GetTerminalParam(List<ListItem> airTerminalParaInfo)
        {
            // The object is created once and reused across selections, so a key missing from a
            // record leaves the value from an earlier record in place.
            if (airTerminalParaNew == null)
            {
                airTerminalParaNew = new AirTerminalParamNew();
            }
            // Items are matched by exact name and unknown names are skipped; size values go
            // through double.Parse, which throws on non-numeric text.
            foreach (ListItem info in airTerminalParaInfo)
            {
                switch (info.Name)
                {
                    case "图片":
                        // The 图片 value is used as an image file path.
                        picAirTerminal.Image = new System.Drawing.Bitmap(info.Value);
                        break;
                    case "宽":
                        airTerminalParaNew.TerminalWidth = double.Parse(info.Value.Trim());
                        break;
                    case "高":
                        airTerminalParaNew.TerminalHeight = double.Parse(info.Value.Trim());
                        break;
                    case "直径":
                        airTerminalParaNew.TerminalDiameter = double.Parse(info.Value.Trim());
                        break;
                    case "边厚":
                        airTerminalParaNew.TerminalThick = double.Parse(info.Value.Trim());
                        break;
                    case "喉口宽":
                        airTerminalParaNew.ThroatWidth = double.Parse(info.Value.Trim());
                        break;
                    case "喉口高":
                        airTerminalParaNew.ThroatHeight = double.Parse(info.Value.Trim());
                        break;
                    case "喉口直径":
                        airTerminalParaNew.ThroatDiameter = double.Parse(info.Value.Trim());
                        break;
                    case "落差":
                        airTerminalParaNew.Drop = double.Parse(info.Value.Trim());
                        break;
                }

            }
        }

        /// <summary>
        /// 是否是侧送风口
        /// </summary>
        /// <param name="aTermlType">风口类型所在行</param>
        private void IsSideAirTerminal(int aTermlType)
        {
            // The TypeName cell decides: any name containing 侧送风 or 条缝型 counts as a side-supply
            // terminal, every other name does not.
            string term = gvAirTerminalType.Rows[aTermlType].Cells["TypeName"].Value.ToString();
            if (term.Equals("侧送风")|| term.Contains("侧送风") || term.Equals("条缝型") || term.Contains("条缝型"))
            {
                BeSideTerminal = true;
            }
            else
            {
                BeSideTerminal = false;
            }
        }

        /// <summary>
        /// 属性修改后加载界面选项
        /// </summary>
        /// <param name="aTermlType">非侧送否</param>
        private void AirTerminalTypeChanged(bool aTermlType = false)
        {
            // The argument means "not side supply". btnOk_Click reads btnOk's caption to choose
            // its path, so these captions steer behaviour as well as labelling the buttons.
            if (aTermlType)
            {
                btnOk.Text = "下一步";
                btnAutoOk.Text = "确定";
            }
            else
            {
                btnOk.Text = "确定";
                btnAutoOk.Text = "下一步";
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// 打开族库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenFamilyLib_Click(object sender, EventArgs e)
        {
            //通过族库打开外置
            if (WeldeRex.FamilyUtil.PathIni.ReadPath(doc.Application.VersionNumber) == "")
            {
                // Reached when PathIni returns an empty path for the running application's version
                // number; nothing else is opened.
                BelbeTec.Show("族库路径连接失败！联系软件提供者");
                return;
            }

            HVACDataReader reader = new HVACDataReader(doc);
            // The sub-dialog works on the Air family tree and returns the chosen symbol, the
            // layout type and all layout parameter sets.
            LayFamilyForm frm = new LayFamilyForm(reader.GetFamilyAllInfoTree(DataModel.FamilyTypeTextCn.Air), doc, FamilyTypeTextCn.FaceTerminal);
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                fs = frm.fs;
                layType = frm.layType;
                layAreaParam = frm.layAreaParam;
                layAutoParam = frm.layAutoParam;
                layLineParam = frm.layLineParam;
                layMidParam = frm.layMidParam;
                if (airTerminalParaNew == null)
                {
                    airTerminalParaNew = new AirTerminalParamNew();
                }
                airTerminalParaNew.OffSet = frm.OffSet;
                rectLayParas = frm.rectLays;
                // Setting DialogResult on a modally shown form closes it, so the caller reads the
                // copied fields right after.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
        /// <summary>
        /// 布置选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_Edit_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the radio being cleared as well as the one being set; only
            // the newly checked radio rebuilds the tree.
            RadioButton rbControl = sender as RadioButton;
            if (rbControl.Checked)
            {
                //清空树上选择
                treeFamily.Nodes.Clear();
                // The radio's display text is the filter key passed to GetFamilyByRadioCheck.
                AddTreeRootNode(GetFamilyByRadioCheck(rbControl.Text));
                treeFamily.ExpandAll();
                // Selecting the root raises AfterSelect; the root has no parent, so no symbol is
                // picked and no picture is loaded.
                treeFamily.SelectedNode = treeFamily.Nodes[0];

                // The steps run in order: enable states first, then the fixed record for the radio
                // is loaded into airTerminalParaNew, then sizes, speed and button captions are
                // pushed to the UI.
                IsFaceCheck();
                LoadRadioTerminalParam();
                SetTerminalSize();
                picAirTerminal.Image = null;
            }
        }
        /// <summary>
        /// 布置族，根据类型 type 指定族
        /// </summary>
        /// <param name="checkType"></param>
        private List<Family> GetFamilyByRadioCheck(string checkType)
        {
            // Collects every Family element in the document; only families whose category is duct
            // terminal are kept.
            IList<Element> families = new FilteredElementCollector(doc).OfClass(typeof(Family)).ToElements();
            List<Family> result = new List<Family>();
            foreach (Family f in families)
            {
                if (f.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
                {
                    // 百叶 is an exclusion filter: it keeps duct terminals whose names match none of
                    // the other radio types. 侧送风 keeps names containing 侧送风 or equal to 条缝型, and
                    // any other text is a plain substring test, so 散流 keeps a family named 散流器-方形.
                    if (checkType == "百叶")
                    {
                        if (!f.Name.Contains("面式") && !f.Name.Contains("散流") && !f.Name.Contains(UserInterfaceTextCn.Diffuser) && !f.Name.Contains("侧送风") && !f.Name.Equals("条缝型"))
                        {
                            result.Add(f);
                        }
                    }
                    else if (checkType == "侧送风")
                    {
                        if (f.Name.Contains("侧送风") || f.Name.Equals("条缝型"))
                        {
                            result.Add(f);
                        }
                    }
                    else
                    {
                        if (f.Name.Contains(checkType))
                        {
                            result.Add(f);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 树形添加父节点
        /// </summary>
        /// <param name="families"></param>
        private void AddTreeRootNode(List<Family> families)
        {

            // One root titled TerminalType holds a node per family, keyed by the family's element
            // id, and each family node holds a node per type; TreeViewTerminalAfterSelect parses
            // those keys back into ElementIds.
            TreeNode root = treeFamily.Nodes.Add(UserInterfaceTextCn.TerminalType);
            foreach (Family f in families)
            {
                TreeNode node = root.Nodes.Add(f.Id.ToString(), f.Name);
                AddDetailNode(node, f);
            }
        }
        /// <summary>
        /// 树形添加子节点
        /// </summary>
        /// <param name="svcNode"></param>
        /// <param name="f"></param>
        private void AddDetailNode(TreeNode svcNode, Family f)
        {
            // Each type node's key is the type's integer id as text.
            foreach (ElementId id in f.GetFamilySymbolIds())
            {
                FamilySymbol fs = doc.GetElement(id) as FamilySymbol;
                svcNode.Nodes.Add(fs.Id.IntegerValue.ToString(),fs.Name);
            }
        }

        /// <summary>
        /// 根据布置方式设置布置类型
        /// </summary>
        /// <param name="connectType"></param>
        private void SetLayType(string connectType)
        {
            // Maps the layout-mode text to the layType code the caller reads: Area 0, Length 1,
            // Align 2, Circle 3, Blank 4 and 自动布置 5. Text that matches none leaves layType
            // unchanged.
            if (connectType == UserInterfaceTextCn.Area)
            {
                layType = 0;
            }
            else if (connectType == "自动布置")
            {
                layType = 5;
            }
            else if (connectType == UserInterfaceTextCn.Length)
            {
                layType = 1;
            }
            else if (connectType == UserInterfaceTextCn.Align)
            {
                layType = 2;
            }
            else if (connectType == UserInterfaceTextCn.Circle)
            {
                layType = 3;
            }
            else if (connectType == UserInterfaceTextCn.Blank)
            {
                layType = 4;
            }
        }

        /// <summary>
        /// 从菜单库获取族
        /// </summary>
        private void GetFamilySymbol()
        {
            // Only the menu library resolves a symbol here, from the Key of the optionAirTerminal
            // row; in family mode fs stays whatever the tree last set, which may be null.
            if (menuOption == 0)
            {
                fs = familyDataReader.GetFamilySymbolById(int.Parse(gvAirTerminalType.Rows[optionAirTerminal].Cells["Key"].Value.ToString()), FamilyTypeTextCn.FaceTerminal, doc, BuiltInCategory.OST_DuctTerminal);
            }
        }

        /// <summary>
        /// 从界面读取布置参数
        /// </summary>
        private void SetAirTerminalLay()
        {
            if (airTerminalParaNew == null)
            {
                airTerminalParaNew = new AirTerminalParamNew();
            }
            // Offset, flow and speed go through double.Parse; empty or non-numeric text throws out
            // of the calling button handler before DialogResult is set.
            airTerminalParaNew.OffSet = double.Parse(tbOffSet.Text.Trim());
            airTerminalParaNew.Flow = double.Parse(WindFlow.Text.Trim());
            airTerminalParaNew.Speed = double.Parse(WindSpeed.Text.Trim());
            airTerminalParaNew.TerminalType = panelCutAirTerminalType;
            // CheckEndWidth is the width box divided by 609.6; a width of 100 gives about 0.164.
            CheckEndWidth = Convert.ToDouble(tbAirTerminalWidth.Text.Trim()) / 609.6;
        }

        /// <summary>
        /// 获取菜单选择
        /// </summary>
        /// <returns></returns>
        private string GetMenuOption()
        {
            // Encodes menuOption as the text saved in entry 5; SetMenuOption turns it back into a
            // mode.
            if (menuOption == 0)
            {
                return "MenuLib";
            }
            if (menuOption == 1)
            {
                return "FamilyLib";
            }
            return "";
        }


        /// <summary>
        /// 设置菜单选择
        /// </summary>
        /// <param name="text"></param>
        private void SetMenuOption(string text)
        {
            if (text == "MenuLib")
            {
                ShowLibraryMenu();
            }
            else if (text == "FamilyLib")
            {
                ShowFamilyMenu();
            }
            else
            {
                // Any other saved text, including an empty one, clicks the menu-library button,
                // which runs ShowLibraryMenu.
                lbMenuLib.PerformClick();
            }
        }

        /// <summary>
        /// 获取风口型式选择
        /// </summary>
        /// <returns></returns>
        private string GetTerminalRadio()
        {
            // The first checked radio wins; if none is checked the result is empty, which
            // SetTerminalRadio turns into radFace.
            if (radFace.Checked)
            {
                return "Face";
            }
            if (radOutFace.Checked)
            {
                return "OutFace";
            }
            if (radLineSeam.Checked)
            {
                return "LineSeam";
            }
            if (radSide.Checked)
            {
                return "Side";
            }
            if (radSideSeam.Checked)
            {
                return "SideSeam";
            }
            return "";
        }

        /// <summary>
        /// 设置风口型式选择
        /// </summary>
        /// <param name="text"></param>
        private void SetTerminalRadio(string text)
        {
            // Checking a radio raises its CheckedChanged, so restoring it also rebuilds the tree
            // and reloads the radio's fixed record.
            switch (text)
            {
                case "Face":
                    radFace.Checked = true;
                    break;
                case "OutFace":
                    radOutFace.Checked = true;
                    break;
                case "LineSeam":
                    radLineSeam.Checked = true;
                    break;
                case "Side":
                    radSide.Checked = true;
                    break;
                case "SideSeam":
                    radSideSeam.Checked = true;
                    break;
                default:
                    radFace.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// 更新出风风口类型选择
        /// </summary>
        /// <param name="text"></param>
        private void ChangeAirTerminalBackColor(string text)
        {
            // Highlights one of three outlet pictures in RoyalBlue and stores the matching text:
            // Face pairs with picRectange, Circle with picCircle and OutFace with picBlank.
            // Unknown text falls back to the circle choice.
            if (text == UserInterfaceTextCn.Face)
            {
                picCircle.BackColor = System.Drawing.Color.White;
                picRectange.BackColor = System.Drawing.Color.RoyalBlue;
                picBlank.BackColor = System.Drawing.Color.White;
                panelCutAirTerminalType = UserInterfaceTextCn.Face;
            }
            else if (text == UserInterfaceTextCn.Circle)
            {
                picCircle.BackColor = System.Drawing.Color.RoyalBlue;
                picRectange.BackColor = System.Drawing.Color.White;
                picBlank.BackColor = System.Drawing.Color.White;
                panelCutAirTerminalType = UserInterfaceTextCn.Circle;
            }
            else if (text == UserInterfaceTextCn.OutFace)
            {
                picCircle.BackColor = System.Drawing.Color.White;
                picRectange.BackColor = System.Drawing.Color.White;
                picBlank.BackColor = System.Drawing.Color.RoyalBlue;
                panelCutAirTerminalType = UserInterfaceTextCn.OutFace;
            }
            else
            {
                picCircle.BackColor = System.Drawing.Color.RoyalBlue;
                picRectange.BackColor = System.Drawing.Color.White;
                picBlank.BackColor = System.Drawing.Color.White;
                panelCutAirTerminalType = UserInterfaceTextCn.Circle;
            }
        }
        private void picRectange_MouseClick(object sender, MouseEventArgs e)
        {
            ChangeAirTerminalBackColor(UserInterfaceTextCn.Face);
        }
               

        private void picCircle_MouseClick(object sender, MouseEventArgs e)
        {
            ChangeAirTerminalBackColor(UserInterfaceTextCn.Circle);
        }

        private void picBlank_MouseClick(object sender, MouseEventArgs e)
        {
            ChangeAirTerminalBackColor(UserInterfaceTextCn.OutFace);
        }

        private void picCircle_Click(object sender, EventArgs e)
        {
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The designer also gives this button DialogResult Cancel, and it is the form's
        /// CancelButton, so Escape closes the form the same way.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            //关闭
            this.DialogResult = DialogResult.Cancel;
        }

        #endregion

        private void gvDiffuser_TypeCheck_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// 直接布置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAreaOk_Click(object sender, EventArgs e)
        {
            // Direct layout: layType 0, fields read from the UI, symbol resolved. This button is
            // the form's AcceptButton, so Enter runs it too.
            SetLayType(UserInterfaceTextCn.Area);
            SetAirTerminalLay();
            GetFamilySymbol();
            // The null check applies only in family mode, where nothing may have been chosen in
            // the tree; in library mode the form closes whatever fs holds.
            if (fs == null && menuOption == 1)
            {
                WelviVio.Controls.BelbeTec.Show("请导入阵列参数，点导入族！");
                return;
            }

            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 矩形/线性/镜像布置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The caption comes from AirTerminalTypeChanged, and 确定 means a side-supply row. That
            // path lays out directly like btnAreaOk, but it sets BeSideTerminal back to false
            // before closing.
            if (btnOk.Text == "确定")
            {
                SetLayType(UserInterfaceTextCn.Area);
                SetAirTerminalLay();
                GetFamilySymbol();
                if (fs == null && menuOption == 1)
                {
                    WelviVio.Controls.BelbeTec.Show("请导入阵列参数，点导入族！");
                    return;
                }
                BeSideTerminal = false;
                this.DialogResult = DialogResult.OK;
                return;
            }
            // Otherwise a layout sub-dialog chooses the mode and its parameters, sharing the user
            // settings object.
            LayAreaFormNew frm = new LayAreaFormNew(dataUserSetting);
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog's connectType picks layType through SetLayType.
                SetLayType(frm.connectType);
                SetAirTerminalLay();
                GetFamilySymbol();
                if (fs == null && menuOption == 1)
                {
                    WelviVio.Controls.BelbeTec.Show("请导入阵列参数，点导入族！");
                    return;
                }
                // Only Length, Circle and Blank copy a parameter set here, while rectLayParas is
                // copied for every mode; Circle stores the dialog's rectangular parameters in
                // layAreaParam.
                if (frm.connectType == UserInterfaceTextCn.Length)
                {
                    layLineParam = frm.layLineParameter;
                }
                else if (frm.connectType == UserInterfaceTextCn.Circle)
                {
                    layAreaParam = frm.layRectParameter;
                }
                else if (frm.connectType == UserInterfaceTextCn.Blank)
                {
                    layMidParam = frm.layMidParameter;
                }
                rectLayParas = frm.rectLayParas;
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// 侧送风
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAutoOk_Click(object sender, EventArgs e)
        {
            // layType is set to 5 before either branch, so it keeps that value even when a
            // sub-dialog is cancelled and this form stays open.
            SetLayType("自动布置");
            //布置类型---侧送风，否则都是自动布置
            if (BeSideTerminal)
            {
                //侧送
                LaySideAirTerminalLineForm frm = new LaySideAirTerminalLineForm(dataUserSetting);

                // Side-supply terminals collect line parameters in a sub-dialog; cancelling it
                // leaves this form open.
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SetAirTerminalLay();
                    GetFamilySymbol();
                    if (fs == null && menuOption == 1)
                    {
                        WelviVio.Controls.BelbeTec.Show("请导入阵列参数，点导入族！");
                        return;
                    }
                    laySideParam = frm.layParameter;
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            else
            {
                // Created on first use and then kept, so AllCount is the only field this form sets
                // on it.
                if (layAutoParam == null)
                {
                    layAutoParam = new LayAutoParameter();
                }

                // tbCount goes through int.Parse, which throws on empty or non-integer text.
                layAutoParam.AllCount = int.Parse(tbCount.Text.Trim());
                SetAirTerminalLay();
                GetFamilySymbol();
                if (fs == null && menuOption == 1)
                {
                    WelviVio.Controls.BelbeTec.Show("请导入阵列参数，点导入族！");
                    return;
                }
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// 关闭窗体后保存信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayDiffuserCutForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Runs on every close, OK or cancel, so the saved settings reflect the form's state at
            // closing.
            SaveAirTerminalText();
        }

        /// <summary>
        /// 总风量变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbTotalFlow_TextChanged(object sender, EventArgs e)
        {
            CalculateFlow();
        }
        /// <summary>
        /// 风口数量变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbCount_TextChanged(object sender, EventArgs e)
        {
            CalculateFlow();
        }

        /// <summary>
        /// 单个风口风量计算
        /// </summary>
        private void CalculateFlow()
        {
            // Per-terminal flow is total flow divided by count; for example 100 over 3 gives
            // 33.33…, passed through CutOffEfficacious with 2. If either box is empty, nothing is
            // updated.
            if (tbTotalFlow.Text.Trim() != "" && tbCount.Text.Trim() != "")
            {
                double totalFlow = 0;
                int count = 1;
                // A parse failure keeps the defaults reached so far. A bad total leaves total 0
                // and count 1, giving 0; a bad count leaves count 1, giving the total itself.
                try
                {
                    totalFlow = double.Parse(tbTotalFlow.Text.Trim());
                    count = int.Parse(tbCount.Text.Trim());
                }
                catch (System.Exception)
                {
                }
                // A count of 0 or less skips the update, so no division by zero takes place.
                if (count > 0)
                {
                    double flow = totalFlow / count;
                    flow = double.Parse(WelviVio.LIB.StringTools.CutOffEfficacious(flow.ToString(), 2));
                    // Setting WindFlow fires WindFlow_TextChanged, which recomputes the speed.
                    WindFlow.Text = flow.ToString();
                }
            }
        }


        /// <summary>
        /// 布置窗体载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLayoutPlus_Load(object sender, EventArgs e)
        {
            // Hidden every time the form loads, so the family-library button is not offered at
            // start.
            btnOpenFamilyLib.Visible = false;
            if (menuOption == 0)
            {
                // Re-runs the row handler for the restored row so the UI matches that row once the
                // form is laid out.
                gvAirTerminalType_CellMouseDown(gvAirTerminalType, new DataGridViewCellMouseEventArgs(0, gvAirTerminalType.Rows[selectedAirTerminalRowIndex].Index, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            }
            // Setting CurrentCell moves the grid's focus and scroll position to the restored row.
            gvAirTerminalType.CurrentCell = gvAirTerminalType.Rows[selectedAirTerminalRowIndex].Cells["Type"];
        }
        /// <summary>
        /// 加载上次布置数据
        /// </summary>
        private void lastComTerminalText()
        {
            // Restores the previous session from the array written by SaveAirTerminalText. Any
            // exception ends the restore silently and leaves later fields at their current values.
            // This covers an array shorter than eight entries, no selected row, or a parse failure
            // inside a triggered handler.
            string[] textParams = dataUserSetting.GetAirTerminalText();
            try
            {
                if (textParams.Count() >= 5)
                {
                    foreach (DataGridViewRow row in gvAirTerminalType.Rows)
                    {
                        // The first row whose TypeName matches the saved name is selected and
                        // loaded.
                        if (row.Cells["TypeName"].GetText() == textParams[0])
                        {
                            gvAirTerminalType.Rows[row.Index].Selected = true;
                            gvAirTerminalType_CellMouseDown(gvAirTerminalType, new DataGridViewCellMouseEventArgs(0, row.Index, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                            break;
                        }
                    }
                    ChangeAirTerminalBackColor(textParams[1]);
                    tbOffSet.Text = textParams[2];
                    // Setting total flow and count fires CalculateFlow, and from there the speed,
                    // through TextChanged.
                    tbTotalFlow.Text = textParams[3];
                    tbCount.Text = textParams[4];
                    // Restoring the radio raises its CheckedChanged, which rebuilds the family
                    // tree and loads the radio's fixed record even in library mode.
                    SetTerminalRadio(textParams[6]);
                    // Reloads the selected row after the radio handler, which may have overwritten
                    // airTerminalParaNew with the radio's fixed record.
                    gvAirTerminalType_CellMouseDown(gvAirTerminalType, new DataGridViewCellMouseEventArgs(0, gvAirTerminalType.SelectedRows[0].Index, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                    // The saved library mode is applied last; family mode clears fs and reloads
                    // the radio record.
                    SetMenuOption(textParams[5]);
                    // An empty saved top offset becomes 0.
                    tbTopOffSet.Text = string.IsNullOrEmpty(textParams[7]) ? "0" : textParams[7];
                }
            }
            catch (System.Exception)
            {
                return;
            }
        }

        /// <summary>
        /// 保存上次布置数据
        /// </summary>
        private void SaveAirTerminalText()
        {
            // The layout must match what lastComTerminalText reads: 0 type name, 1 outlet type, 2
            // offset, 3 total flow, 4 count, 5 library mode, 6 radio, 7 top offset.
            string[] textParams = new string[] { "", "", "", "", "", "", "", "" };
            try
            {
                if (textParams.Count() >= 5)
                {
                    // Saves the name of the optionAirTerminal row, the last grid row handled, even
                    // when family mode is active.
                    textParams[0] = gvAirTerminalType.Rows[optionAirTerminal].Cells["TypeName"].GetText().ToString();
                    textParams[1] = panelCutAirTerminalType;
                    textParams[2] = tbOffSet.Text.ToString();
                    textParams[3] = tbTotalFlow.Text.ToString();
                    textParams[4] = tbCount.Text.ToString();
                    textParams[5] = GetMenuOption();
                    textParams[6] = GetTerminalRadio();
                    textParams[7] = tbTopOffSet.Text.ToString();
                    dataUserSetting.WriteAirTerminalText(textParams);
                }
            }
            catch (System.Exception)
            {
                // A failure while reading the controls or writing the settings skips the save
                // without any message.
                return;
            }
        }

        /// <summary>
        /// 单个风口风量变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindFlow_TextChanged(object sender, EventArgs e)
        {
            // WindFlow is read-only in the designer, so this handler runs when code sets its text,
            // chiefly CalculateFlow.
            CalculateWindSpeed();
        }

        /// <summary>
        /// 风速计算
        /// </summary>
        private void CalculateWindSpeed()
        {
            double flow = 0;
            double area = 0;
            // worktemp starts at 1 but is overwritten by tbTopOffSet. If flow parses and the top
            // offset does not, worktemp stays 1.
            double worktemp = 1;
            // Empty flow text leaves the speed as it was. airTerminalParaNew must already exist,
            // because its throat fields are read without a null check.
            if (WindFlow.Text.Trim() != "")
            {
                // A rectangular throat, with width and height both above 0.0001, takes precedence
                // over a diameter. Sizes are in mm, so dividing by 1000000 gives square metres: 50
                // by 50 gives 0.0025. A round throat uses πd²/4, and a diameter of 160 gives about
                // 0.0201.
                if (airTerminalParaNew.ThroatWidth > 0.0001
                    && airTerminalParaNew.ThroatHeight > 0.0001)
                {
                    //矩形风管
                    area = airTerminalParaNew.ThroatHeight * airTerminalParaNew.ThroatWidth / 1000000;
                }
                else if (airTerminalParaNew.ThroatDiameter > 0.0001)
                {
                    //圆形风管
                    area = Math.PI * airTerminalParaNew.ThroatDiameter * airTerminalParaNew.ThroatDiameter / 4 / 1000000;
                }
                try
                {
                    flow = double.Parse(WindFlow.Text.Trim());
                    worktemp = double.Parse(tbTopOffSet.Text.Trim());
                }
                catch (System.Exception)
                {
                    //赋值有问题就直接计算默认
                }
                // Speed is flow divided by area and by 3600 times the top-offset value: 50 /
                // 0.0025 / 3600 ≈ 5.56 before CutOffEfficacious. A value of 0 or less, such as the
                // default 0, or no usable area, leaves WindSpeed unchanged.
                if (area > 0 && worktemp > 0)
                {
                    WindSpeed.Text = WelviVio.LIB.StringTools.CutOffEfficacious((flow / area / (3600 * worktemp)).ToString(), 2);
                }
            }
        }

        /// <summary>
        /// 设置风口参数到界面
        /// </summary>
        /// <param name="param"></param>
        private void SetParamToUi(AirTerminalParamNew param)
        {
            if (param != null)
            {
                // A size counts as present only above 0.0001; an absent size leaves its box text
                // unchanged.
                if (!string.IsNullOrEmpty(param.TerminalWidth.ToString()) && param.TerminalWidth > 0.0001)
                {
                    labAirTerminalWidth.Text = "散流器宽度(A)";
                    tbAirTerminalWidth.Text = param.TerminalWidth.ToString();
                }
                if (!string.IsNullOrEmpty(param.TerminalHeight.ToString()) && param.TerminalHeight > 0.0001)
                {
                    // labAirTerminalHeigh.Enabled and labThroatHeight.Enabled act as the
                    // rectangular-versus-round flags that LoadAirTerminalParainInfo and
                    // VerifyAirTerminalParam read back.
                    labAirTerminalHeigh.Enabled = true;
                    tbAirTernimalHigh.Text = param.TerminalHeight.ToString();
                }
                // Checked after the width, so a record with both a width and a diameter is shown
                // as round, with the diameter in the width box.
                if (!string.IsNullOrEmpty(param.TerminalDiameter.ToString()) && param.TerminalDiameter > 0.0001)
                {
                    labAirTerminalWidth.Text = "散流器直径(A)";
                    labAirTerminalHeigh.Enabled = false;
                    tbAirTernimalHigh.Enabled = false;
                    tbAirTerminalWidth.Text = param.TerminalDiameter.ToString();
                }
                // Thickness and drop are written even when zero.
                tbAirTernimalThick.Text = param.TerminalThick.ToString();
                if (!string.IsNullOrEmpty(param.ThroatWidth.ToString()) && param.ThroatWidth > 0.0001)
                {
                    labThroatWidth.Text = "喉部宽度(B)";
                    tbThroatWidth.Text = param.ThroatWidth.ToString();
                }
                if (!string.IsNullOrEmpty(param.ThroatHeight.ToString()) && param.ThroatHeight > 0.0001)
                {
                    labThroatHeight.Enabled = true;
                    tbThroatHeight.Text = param.ThroatHeight.ToString();
                }
                // The throat follows the same rule: a diameter above 0.0001 relabels the throat
                // width box and disables throat height.
                if (!string.IsNullOrEmpty(param.ThroatDiameter.ToString()) && param.ThroatDiameter > 0.0001)
                {
                    labThroatWidth.Text = "喉部直径(B)";
                    labThroatHeight.Enabled = false;
                    tbThroatHeight.Enabled = false;
                    tbThroatWidth.Text = param.ThroatDiameter.ToString();
                }
                tbDrop.Text = param.Drop.ToString();
            }
        }

        /// <summary>
        /// 风口尺寸变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TerminalSizeChange(object sender, EventArgs e)
        {
            // Shared TextChanged handler for the six size boxes; it rejects a zero size and keeps
            // square shapes in step.
            if (!(sender is WelviVio.Controls.HYTextBox))
            {
                return;
            }
            WelviVio.Controls.HYTextBox senderCom = sender as WelviVio.Controls.HYTextBox;
            // double.Parse throws on empty or non-numeric text, so clearing a box raises an
            // exception from this handler.
            double terminalSize = double.Parse(senderCom.Text.Trim());
            // On zero, the box is reset to the stored value in airTerminalParaNew. The width boxes
            // prefer a diameter when one above 0.001 is stored. Resetting the text re-enters this
            // handler whenever the new text differs.
            if (terminalSize == 0)
            {
                WelviVio.Controls.BelbeTec.Show("该尺寸值不能为0！");
                switch (senderCom.Name)
                {
                    case "tbAirTerminalWidth":
                        if (airTerminalParaNew.TerminalDiameter > 0.001)
                        {
                            tbAirTerminalWidth.Text = airTerminalParaNew.TerminalDiameter.ToString();
                        }
                        else
                        {
                            tbAirTerminalWidth.Text = airTerminalParaNew.TerminalWidth.ToString();
                        }
                        break;
                    case "tbAirTernimalHigh":
                        tbAirTernimalHigh.Text = airTerminalParaNew.TerminalHeight.ToString();
                        break;
                    case "tbAirTernimalThick":
                        tbAirTernimalThick.Text = airTerminalParaNew.TerminalThick.ToString();
                        break;
                    case "tbThroatWidth":
                        if (airTerminalParaNew.ThroatDiameter > 0.001)
                        {
                            tbThroatWidth.Text = airTerminalParaNew.ThroatDiameter.ToString();
                        }
                        else
                        {
                            tbThroatWidth.Text = airTerminalParaNew.ThroatWidth.ToString();
                        }
                        break;
                    case "tbThroatHeight":
                        tbThroatHeight.Text = airTerminalParaNew.ThroatHeight.ToString();
                        break;
                    case "tbDrop":
                        tbDrop.Text = airTerminalParaNew.Drop.ToString();
                        break;
                }
                return;
            }
            //同步设置
            if (labAirTerminalWidth.Text == "散流器宽度(A)" && !tbAirTernimalHigh.Enabled)
            {
                // Applies when the width label is in rectangular form and the height box is
                // disabled, as for grid rows 0 and 2 or the radFace and radLineSeam radios. Height
                // then mirrors width, so typing 200 as the width sets the height to 200, and
                // throat width likewise drives throat height.
                switch (senderCom.Name)
                {
                    case "tbAirTerminalWidth":
                         tbAirTernimalHigh.Text = terminalSize.ToString();
                        break;
                    case "tbThroatWidth":
                        tbThroatHeight.Text = terminalSize.ToString();
                        break;
                }
            }

        }

        /// <summary>
        /// 从界面加载风口参数
        /// </summary>
        private void LoadAirTerminalParainInfo()
        {
            // Runs when the size group box is validated. The two label flags choose which fields
            // the boxes fill; the other fields keep their previous values and are still written
            // back.
            airTerminalParaNew.Drop = double.Parse(tbDrop.Text.Trim());
            if (labAirTerminalHeigh.Enabled)
            {
                airTerminalParaNew.TerminalWidth = double.Parse(tbAirTerminalWidth.Text.Trim());
                airTerminalParaNew.TerminalHeight = double.Parse(tbAirTernimalHigh.Text.Trim());
            }
            else
            {
                airTerminalParaNew.TerminalDiameter = double.Parse(tbAirTerminalWidth.Text.Trim());
            }

            airTerminalParaNew.TerminalThick = double.Parse(tbAirTernimalThick.Text.Trim());
            if (labThroatHeight.Enabled)
            {
                airTerminalParaNew.ThroatWidth = double.Parse(tbThroatWidth.Text.Trim());
                airTerminalParaNew.ThroatHeight = double.Parse(tbThroatHeight.Text.Trim());
            }
            else
            {
                airTerminalParaNew.ThroatDiameter = double.Parse(tbThroatWidth.Text.Trim());
            }


            // When the check fails, the parsed values stay in airTerminalParaNew but are neither
            // written to the library nor used for a new speed.
            if (!VerifyAirTerminalParam())
                return;

            // These keys match the names GetTerminalParam reads, so a written-back record reloads
            // the same way.
            List<ListItem> lstItems = new List<ListItem>();
            lstItems.Add(new ListItem("宽", airTerminalParaNew.TerminalWidth.ToString()));
            lstItems.Add(new ListItem("高", airTerminalParaNew.TerminalHeight.ToString()));
            lstItems.Add(new ListItem("直径", airTerminalParaNew.TerminalDiameter.ToString()));
            lstItems.Add(new ListItem("边厚", airTerminalParaNew.TerminalThick.ToString()));
            lstItems.Add(new ListItem("喉口宽", airTerminalParaNew.ThroatWidth.ToString()));
            lstItems.Add(new ListItem("喉口高", airTerminalParaNew.ThroatHeight.ToString()));
            lstItems.Add(new ListItem("喉口直径", airTerminalParaNew.ThroatDiameter.ToString()));
            lstItems.Add(new ListItem("落差", airTerminalParaNew.Drop.ToString()));
            // In the menu library, the edited sizes are written back to the library record of the
            // current row, so later selections of that row load these values.
            if (menuOption == 0 && !familyDataReader.SetInfoById(FamilyTypeTextCn.FaceTerminal, int.Parse(gvAirTerminalType.Rows[optionAirTerminal].Cells["Key"].Value.ToString()), lstItems))
            {
                BelbeTec.Information(WelviVio.LIB.ErrorMsg.WriteDataFail);
            }
            CalculateWindSpeed();
        }
        /// <summary>
        /// 验证风口参数
        /// </summary>
        /// <returns></returns>
        private bool VerifyAirTerminalParam()
        {
            //验证大小
            if (labAirTerminalHeigh.Enabled && labThroatHeight.Enabled)
            {
                // Rectangular mode needs both label flags, and the terminal must be strictly
                // larger than its throat in each direction: 100 over a 50 throat passes, 50 over
                // 50 fails.
                if (airTerminalParaNew.TerminalWidth <= airTerminalParaNew.ThroatWidth)
                {
                    WelviVio.Controls.BelbeTec.Show("散流器宽度要大于喉口宽度，请重新输入！");
                    return false;
                }

                if (airTerminalParaNew.TerminalHeight <= airTerminalParaNew.ThroatHeight)
                {
                    WelviVio.Controls.BelbeTec.Show("散流器高度要大于喉口高度，请重新输入！");
                    return false;
                }
            }
            else
            {
                // Any other flag combination compares diameters only, with the same strict rule.
                if (airTerminalParaNew.TerminalDiameter <= airTerminalParaNew.ThroatDiameter)
                {
                    WelviVio.Controls.BelbeTec.Show("散流器直径要大于喉口直径，请重新输入！");
                    return false;
                }
            }

            return true;
        }


        private void adt_ByAngle_Validated(object sender, EventArgs e)
        {
            // The group box's Validated event fires when focus leaves it, which is when edited
            // sizes are applied.
            LoadAirTerminalParainInfo();
        }

        /// <summary>
        /// 按风口型式加载风口参数
        /// </summary>
        private void LoadRadioTerminalParam()
        {
            // Each radio reads a fixed record id, and radOutFace and radSideSeam both read id 4.
            // With no radio checked the list stays empty and GetTerminalParam changes nothing.
            List<ListItem> lstItems = new List<ListItem>();
            if (radFace.Checked)
            {
                lstItems = familyDataReader.GetInfoById(FamilyTypeTextCn.FaceTerminal, 1);
            }
            else if (radOutFace.Checked)
            {
                lstItems = familyDataReader.GetInfoById(FamilyTypeTextCn.FaceTerminal, 4);
            }
            else if (radLineSeam.Checked)
            {
                lstItems = familyDataReader.GetInfoById(FamilyTypeTextCn.FaceTerminal, 2);
            }
            else if (radSide.Checked)
            {
                lstItems = familyDataReader.GetInfoById(FamilyTypeTextCn.FaceTerminal, 7);
            }
            else if (radSideSeam.Checked)
            {
                lstItems = familyDataReader.GetInfoById(FamilyTypeTextCn.FaceTerminal, 4);
            }
            GetTerminalParam(lstItems);
        }

        /// <summary>
        /// 更新风口尺寸及按钮
        /// </summary>
        private void SetTerminalSize()
        {
            CalculateWindSpeed();
            // Here only radSide marks a side-supply terminal, whereas the grid path decides from
            // the type name.
            if (radSide.Checked)
            {
                BeSideTerminal = true;
            }
            else
            {
                BeSideTerminal = false;
            }
            AirTerminalTypeChanged(!BeSideTerminal);
            SetParamToUi(airTerminalParaNew);
        }

        /// <summary>
        /// 圆形风口不可输入高度
        /// </summary>
        private void IsFaceCheck()
        {
            // radFace and radLineSeam disable both height boxes, which also turns on the
            // width-to-height mirroring in TerminalSizeChange.
            if (radFace.Checked || radLineSeam.Checked)
            {
                tbAirTernimalHigh.Enabled = false;
                tbThroatHeight.Enabled = false;
            }
            else
            {
                tbAirTernimalHigh.Enabled = true;
                tbThroatHeight.Enabled = true;
            }
        }

        /// <summary>
        /// 树形选择后更新风口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewTerminalAfterSelect(object sender, TreeViewEventArgs e)
        {
            // The picture is cleared first, so a node that yields no image path leaves it empty.
            picAirTerminal.Image = null;
            if (e.Node == null)
            {
                return;
            }
            // Pairs with TreeViewAfterChange, which the designer wires to BeforeSelect to reset
            // the colours of the node losing selection.
            treeFamily.SelectedNode.BackColor = System.Drawing.Color.DodgerBlue;
            treeFamily.SelectedNode.ForeColor = System.Drawing.Color.White;
            // A leaf under a parent is a type node whose key is the type's id, and a family node
            // with types takes its first type. The root has no parent and sets nothing.
            if (e.Node.Nodes.Count == 0 && e.Node.Parent!=null)
            {
                ElementId id = new ElementId(int.Parse(e.Node.Name));
                fs = doc.GetElement(id) as FamilySymbol;
            }
            if (e.Node.Parent != null)
            {
                if (e.Node.Nodes.Count != 0)
                {
                    ElementId id = new ElementId(int.Parse(e.Node.Nodes[0].Name));
                    fs = doc.GetElement(id) as FamilySymbol;
                }

                // The image is looked up by family name, a png under
                // FamilyImageLocation/FaceTerminal: a type node uses its parent's text, a family
                // node its own text. Failing that, the image from HyProjectFamily for fs.Family is
                // tried, then a fixed placeholder.
                string path = e.Node.Nodes.Count == 0 ? Path.Combine(WelviVio.LIB.Product.FamilyImageLocation, FamilyTypeTextCn.FaceTerminal, e.Node.Parent.Text + ".png") :
                              Path.Combine(WelviVio.LIB.Product.FamilyImageLocation, FamilyTypeTextCn.FaceTerminal, e.Node.Text + ".png");
                if (File.Exists(path))
                {
                    picAirTerminal.Image = new System.Drawing.Bitmap(path);
                }
                else
                {
                    path = HyProjectFamily.GetImageByFamily(fs.Family, FamilyTypeTextCn.FaceTerminal, doc);
                    if (File.Exists(path))
                    {
                        picAirTerminal.Image = new System.Drawing.Bitmap(path);
                    }
                    else
                        picAirTerminal.Image = new System.Drawing.Bitmap(System.IO.Path.Combine(WelviVio.LIB.Product.FamilyImageLocation, "暂无该风管实例图片" + ".png"));
                }
            }
        }
        /// <summary>
        /// 树形刷新后更新风口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewAfterChange(object sender, TreeViewCancelEventArgs e)
        {
            // Runs on BeforeSelect, so SelectedNode is still the node about to lose selection.
            if (treeFamily.SelectedNode != null)
            {
                treeFamily.SelectedNode.BackColor = System.Drawing.Color.White;
                treeFamily.SelectedNode.ForeColor = System.Drawing.Color.Black;
            }
        }

        private void lbMenuLib_Click(object sender, EventArgs e)
        {
            ShowLibraryMenu();
        }

        private void lbFamily_Click(object sender, EventArgs e)
        {
            ShowFamilyMenu();
        }

        /// <summary>
        /// 显示菜单库
        /// </summary>
        private void ShowLibraryMenu()
        {
            // menuOption 0 makes GetFamilySymbol resolve fs from the grid row. A selected grid row
            // must exist, because SelectedRows[0] is read without a check.
            menuOption = 0;
            lbMenuLib.BackColor = System.Drawing.Color.White;
            lbFamily.BackColor = System.Drawing.Color.Transparent;
            gvAirTerminalType.Visible = true;
            radFace.Visible = false;
            radOutFace.Visible = false;
            radLineSeam.Visible = false;
            radSide.Visible = false;
            radSideSeam.Visible = false;
            gbTerminal.Visible = false;
            treeFamily.Visible = false;
            gvAirTerminalType_CellMouseDown(gvAirTerminalType, new DataGridViewCellMouseEventArgs(0, gvAirTerminalType.SelectedRows[0].Index, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
        }

        /// <summary>
        /// 显示族风口
        /// </summary>
        private void ShowFamilyMenu()
        {
            // menuOption 1 means fs comes only from the tree. It is cleared so that finishing
            // without a tree choice hits the null check in the finish buttons.
            menuOption = 1;
            lbMenuLib.BackColor = System.Drawing.Color.Transparent;
            lbFamily.BackColor = System.Drawing.Color.White;
            gvAirTerminalType.Visible = false;
            radFace.Visible = true;
            radOutFace.Visible = true;
            radLineSeam.Visible = true;
            radSide.Visible = true;
            radSideSeam.Visible = true;
            treeFamily.Visible = true;
            gbTerminal.Visible = true;
            fs = null;
            IsFaceCheck();
            LoadRadioTerminalParam();
            SetTerminalSize();
            picAirTerminal.Image = null;
            // Re-applies the current tree node so fs and the picture follow it; with an empty
            // tree, SelectedNode is null and the handler only clears the picture.
            TreeViewTerminalAfterSelect(treeFamily, new TreeViewEventArgs(treeFamily.SelectedNode));
        }

        /// <summary>
        /// 验证输入后更新风速
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbTopOffSet_Validated(object sender, EventArgs e)
        {
            // Text that passes the pattern but fails double.Parse, such as 1.2.3, becomes 0. value
            // stays 1, so CalculateWindSpeed still runs, reads 0 and leaves the speed unchanged.
            if (regNumberAndPoint.IsMatch((this.tbTopOffSet.Text).Trim()))
            {
                double value = 1;

                try
                {
                    value = double.Parse(tbTopOffSet.Text.Trim());
                }
                catch (System.Exception)
                {
                    tbTopOffSet.Text = "0";
                }

                // A parsed value of 0 skips the recompute and keeps the last speed.
                if (value > 0)
                {
                    CalculateWindSpeed();
                }
            }
            else
            {
                // Text that fails the pattern, including empty text, is reset to 0 and focus
                // returns to the box.
                BelbeTec.Information("风速格式存在问题，只允许数字和小数点！");
                this.tbTopOffSet.Text = "0";
                this.tbTopOffSet.Focus();
            }
        }
        #region 界面资源释放

        /// <summary>
        /// 资源释放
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
        /// <summary>
        /// 界面初始化
        /// </summary>
        private void InitializeComponent()
        {
            this.btnChange = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAutoOk = new System.Windows.Forms.Button();
            this.btnAreaOk = new System.Windows.Forms.Button();
            this.btnComTerminal = new System.Windows.Forms.Button();
            this.btnOpenFamilyLib = new System.Windows.Forms.Button();
            this.treeFamily = new System.Windows.Forms.TreeView();
            this.panelLibrary = new System.Windows.Forms.Panel();
            this.gvAirTerminalType = new System.Windows.Forms.DataGridView();
            this.lbFamily = new System.Windows.Forms.Button();
            this.lbMenuLib = new System.Windows.Forms.Button();
            this.adt_ByAngle = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tbTopOffSet = new WelviVio.Controls.HYTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbAirTernimalThick = new WelviVio.Controls.HYTextBox();
            this.tbDrop = new WelviVio.Controls.HYTextBox();
            this.tbThroatHeight = new WelviVio.Controls.HYTextBox();
            this.tbThroatWidth = new WelviVio.Controls.HYTextBox();
            this.tbAirTernimalHigh = new WelviVio.Controls.HYTextBox();
            this.tbAirTerminalWidth = new WelviVio.Controls.HYTextBox();
            this.labDrop = new System.Windows.Forms.Label();
            this.labThroatHeight = new System.Windows.Forms.Label();
            this.labThroatWidth = new System.Windows.Forms.Label();
            this.labStamping = new System.Windows.Forms.Label();
            this.labAirTerminalHeigh = new System.Windows.Forms.Label();
            this.labAirTerminalWidth = new System.Windows.Forms.Label();
            this.gbOffSet = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tbOffSet = new WelviVio.Controls.HYTextBox();
            this.labOffSet = new System.Windows.Forms.Label();
            this.rble2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.picBlank = new System.Windows.Forms.PictureBox();
            this.picRectange = new System.Windows.Forms.PictureBox();
            this.picCircle = new System.Windows.Forms.PictureBox();
            this.gbPicture = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.picAirTerminal = new System.Windows.Forms.PictureBox();
            this.hyGroupBoxBlackSide1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.WindSpeed = new WelviVio.Controls.HYTextBox();
            this.WindFlow = new WelviVio.Controls.HYTextBox();
            this.tbCount = new WelviVio.Controls.HYTextBox();
            this.tbTotalFlow = new WelviVio.Controls.HYTextBox();
            this.labWindSpeed = new System.Windows.Forms.Label();
            this.labWindFlow = new System.Windows.Forms.Label();
            this.labTotalFlow = new System.Windows.Forms.Label();
            this.labCount = new System.Windows.Forms.Label();
            this.gbTerminal = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.radSideSeam = new System.Windows.Forms.RadioButton();
            this.radFace = new System.Windows.Forms.RadioButton();
            this.radOutFace = new System.Windows.Forms.RadioButton();
            this.radSide = new System.Windows.Forms.RadioButton();
            this.radLineSeam = new System.Windows.Forms.RadioButton();
            this.DiffuserTypeCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DiffuserTypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelLibrary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvAirTerminalType)).BeginInit();
            this.adt_ByAngle.SuspendLayout();
            this.gbOffSet.SuspendLayout();
            this.rble2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBlank)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRectange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCircle)).BeginInit();
            this.gbPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAirTerminal)).BeginInit();
            this.hyGroupBoxBlackSide1.SuspendLayout();
            this.gbTerminal.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnChange
            // 
            this.btnChange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChange.Location = new System.Drawing.Point(28, 428);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(0, 23);
            this.btnChange.TabIndex = 2;
            this.btnChange.Text = "更改窗体";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Visible = false;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(268, 428);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(80, 23);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = "下一步";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(348, 428);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAutoOk
            // 
            this.btnAutoOk.Location = new System.Drawing.Point(188, 428);
            this.btnAutoOk.Name = "btnAutoOk";
            this.btnAutoOk.Size = new System.Drawing.Size(80, 23);
            this.btnAutoOk.TabIndex = 11;
            this.btnAutoOk.Text = "确定";
            this.btnAutoOk.UseVisualStyleBackColor = true;
            this.btnAutoOk.Click += new System.EventHandler(this.btnAutoOk_Click);
            // 
            // btnAreaOk
            // 
            this.btnAreaOk.Location = new System.Drawing.Point(108, 428);
            this.btnAreaOk.Name = "btnAreaOk";
            this.btnAreaOk.Size = new System.Drawing.Size(80, 23);
            this.btnAreaOk.TabIndex = 10;
            this.btnAreaOk.Text = "确定";
            this.btnAreaOk.UseVisualStyleBackColor = true;
            this.btnAreaOk.Click += new System.EventHandler(this.btnAreaOk_Click);
            // 
            // btnComTerminal
            // 
            this.btnComTerminal.Location = new System.Drawing.Point(358, 428);
            this.btnComTerminal.Name = "btnComTerminal";
            this.btnComTerminal.Size = new System.Drawing.Size(80, 23);
            this.btnComTerminal.TabIndex = 3;
            this.btnComTerminal.Text = "备选参数";
            this.btnComTerminal.UseVisualStyleBackColor = true;
            this.btnComTerminal.Visible = false;
            // 
            // btnOpenFamilyLib
            // 
            this.btnOpenFamilyLib.Location = new System.Drawing.Point(7, 428);
            this.btnOpenFamilyLib.Name = "btnOpenFamilyLib";
            this.btnOpenFamilyLib.Size = new System.Drawing.Size(75, 23);
            this.btnOpenFamilyLib.TabIndex = 15;
            this.btnOpenFamilyLib.Text = "族库(&E)";
            this.btnOpenFamilyLib.UseVisualStyleBackColor = true;
            this.btnOpenFamilyLib.Click += new System.EventHandler(this.btnOpenFamilyLib_Click);
            // 
            // treeFamily
            // 
            this.treeFamily.Location = new System.Drawing.Point(8, 84);
            this.treeFamily.Name = "treeFamily";
            this.treeFamily.Size = new System.Drawing.Size(192, 113);
            this.treeFamily.TabIndex = 18;
            this.treeFamily.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.TreeViewAfterChange);
            this.treeFamily.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewTerminalAfterSelect);
            // 
            // panelLibrary
            // 
            this.panelLibrary.BackColor = System.Drawing.Color.White;
            this.panelLibrary.Controls.Add(this.gvAirTerminalType);
            this.panelLibrary.Controls.Add(this.adt_ByAngle);
            this.panelLibrary.Controls.Add(this.gbOffSet);
            this.panelLibrary.Controls.Add(this.rble2);
            this.panelLibrary.Controls.Add(this.gbPicture);
            this.panelLibrary.Controls.Add(this.hyGroupBoxBlackSide1);
            this.panelLibrary.Controls.Add(this.gbTerminal);
            this.panelLibrary.Controls.Add(this.treeFamily);
            this.panelLibrary.Location = new System.Drawing.Point(7, 32);
            this.panelLibrary.Name = "panelLibrary";
            this.panelLibrary.Size = new System.Drawing.Size(425, 390);
            this.panelLibrary.TabIndex = 23;
            // 
            // gvAirTerminalType
            // 
            this.gvAirTerminalType.BackgroundColor = System.Drawing.Color.White;
            this.gvAirTerminalType.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvAirTerminalType.EnableHeadersVisualStyles = false;
            this.gvAirTerminalType.Location = new System.Drawing.Point(8, 12);
            this.gvAirTerminalType.MultiSelect = false;
            this.gvAirTerminalType.Name = "gvAirTerminalType";
            this.gvAirTerminalType.ReadOnly = true;
            this.gvAirTerminalType.RowHeadersVisible = false;
            this.gvAirTerminalType.RowTemplate.Height = 23;
            this.gvAirTerminalType.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvAirTerminalType.Size = new System.Drawing.Size(192, 185);
            this.gvAirTerminalType.TabIndex = 0;
            this.gvAirTerminalType.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvDiffuser_TypeCheck_CellContentClick);
            this.gvAirTerminalType.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvAirTerminalType_CellMouseDown);
            this.gvAirTerminalType.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvDiffuser_TypeCheck_CellMouseDoubleClick);
            // 
            // lbFamily
            // 
            this.lbFamily.BackColor = System.Drawing.Color.Transparent;
            this.lbFamily.FlatAppearance.BorderSize = 0;
            this.lbFamily.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbFamily.Location = new System.Drawing.Point(63, 10);
            this.lbFamily.Name = "lbFamily";
            this.lbFamily.Size = new System.Drawing.Size(62, 23);
            this.lbFamily.TabIndex = 25;
            this.lbFamily.Text = "族风口";
            this.lbFamily.UseVisualStyleBackColor = false;
            this.lbFamily.Click += new System.EventHandler(this.lbFamily_Click);
            // 
            // lbMenuLib
            // 
            this.lbMenuLib.BackColor = System.Drawing.Color.White;
            this.lbMenuLib.FlatAppearance.BorderSize = 0;
            this.lbMenuLib.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbMenuLib.Location = new System.Drawing.Point(7, 10);
            this.lbMenuLib.Name = "lbMenuLib";
            this.lbMenuLib.Size = new System.Drawing.Size(56, 23);
            this.lbMenuLib.TabIndex = 24;
            this.lbMenuLib.Text = "菜单库";
            this.lbMenuLib.UseVisualStyleBackColor = false;
            this.lbMenuLib.Click += new System.EventHandler(this.lbMenuLib_Click);
            // 
            // adt_ByAngle
            // 
            this.adt_ByAngle.Controls.Add(this.tbTopOffSet);
            this.adt_ByAngle.Controls.Add(this.label1);
            this.adt_ByAngle.Controls.Add(this.tbAirTernimalThick);
            this.adt_ByAngle.Controls.Add(this.tbDrop);
            this.adt_ByAngle.Controls.Add(this.tbThroatHeight);
            this.adt_ByAngle.Controls.Add(this.tbThroatWidth);
            this.adt_ByAngle.Controls.Add(this.tbAirTernimalHigh);
            this.adt_ByAngle.Controls.Add(this.tbAirTerminalWidth);
            this.adt_ByAngle.Controls.Add(this.labDrop);
            this.adt_ByAngle.Controls.Add(this.labThroatHeight);
            this.adt_ByAngle.Controls.Add(this.labThroatWidth);
            this.adt_ByAngle.Controls.Add(this.labStamping);
            this.adt_ByAngle.Controls.Add(this.labAirTerminalHeigh);
            this.adt_ByAngle.Controls.Add(this.labAirTerminalWidth);
            this.adt_ByAngle.Location = new System.Drawing.Point(206, 12);
            this.adt_ByAngle.Name = "adt_ByAngle";
            this.adt_ByAngle.Size = new System.Drawing.Size(211, 185);
            this.adt_ByAngle.TabIndex = 14;
            this.adt_ByAngle.TabStop = false;
            this.adt_ByAngle.Text = "风口尺寸";
            this.adt_ByAngle.Validated += new System.EventHandler(this.adt_ByAngle_Validated);
            // 
            // tbTopOffSet
            // 
            this.tbTopOffSet.Efficacious = 2;
            this.tbTopOffSet.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbTopOffSet.IsEmpty = false;
            this.tbTopOffSet.IsInputMinus = false;
            this.tbTopOffSet.IsInputPlus = false;
            this.tbTopOffSet.IsInt = WelviVio.Controls.NumberType.doubles;
            this.tbTopOffSet.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbTopOffSet.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbTopOffSet.IsRecord = true;
            this.tbTopOffSet.IsRemoveZero = true;
            this.tbTopOffSet.Location = new System.Drawing.Point(102, 160);
            this.tbTopOffSet.Name = "tbTopOffSet";
            this.tbTopOffSet.Prefix = "";
            this.tbTopOffSet.Size = new System.Drawing.Size(100, 21);
            this.tbTopOffSet.TabIndex = 9;
            this.tbTopOffSet.Text = "0";
            this.tbTopOffSet.Validated += new System.EventHandler(this.tbTopOffSet_Validated);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(36, 163);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "高度偏移";
            // 
            // tbAirTernimalThick
            // 
            this.tbAirTernimalThick.Efficacious = -1;
            this.tbAirTernimalThick.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbAirTernimalThick.IsEmpty = false;
            this.tbAirTernimalThick.IsInputMinus = false;
            this.tbAirTernimalThick.IsInputPlus = false;
            this.tbAirTernimalThick.IsInt = WelviVio.Controls.NumberType.integer;
            this.tbAirTernimalThick.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbAirTernimalThick.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbAirTernimalThick.IsRecord = true;
            this.tbAirTernimalThick.IsRemoveZero = true;
            this.tbAirTernimalThick.Location = new System.Drawing.Point(102, 65);
            this.tbAirTernimalThick.Name = "tbAirTernimalThick";
            this.tbAirTernimalThick.Prefix = "";
            this.tbAirTernimalThick.Size = new System.Drawing.Size(100, 21);
            this.tbAirTernimalThick.TabIndex = 3;
            this.tbAirTernimalThick.Text = "30";
            this.tbAirTernimalThick.TextChanged += new System.EventHandler(this.TerminalSizeChange);
            // 
            // tbDrop
            // 
            this.tbDrop.Efficacious = 2;
            this.tbDrop.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbDrop.IsEmpty = false;
            this.tbDrop.IsInputMinus = false;
            this.tbDrop.IsInputPlus = false;
            this.tbDrop.IsInt = WelviVio.Controls.NumberType.doubles;
            this.tbDrop.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbDrop.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbDrop.IsRecord = true;
            this.tbDrop.IsRemoveZero = true;
            this.tbDrop.Location = new System.Drawing.Point(102, 137);
            this.tbDrop.Name = "tbDrop";
            this.tbDrop.Prefix = "";
            this.tbDrop.Size = new System.Drawing.Size(100, 21);
            this.tbDrop.TabIndex = 7;
            this.tbDrop.Text = "0.5";
            this.tbDrop.TextChanged += new System.EventHandler(this.TerminalSizeChange);
            // 
            // tbThroatHeight
            // 
            this.tbThroatHeight.Efficacious = -1;
            this.tbThroatHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbThroatHeight.IsEmpty = false;
            this.tbThroatHeight.IsInputMinus = false;
            this.tbThroatHeight.IsInputPlus = false;
            this.tbThroatHeight.IsInt = WelviVio.Controls.NumberType.integer;
            this.tbThroatHeight.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbThroatHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbThroatHeight.IsRecord = true;
            this.tbThroatHeight.IsRemoveZero = true;
            this.tbThroatHeight.Location = new System.Drawing.Point(102, 112);
            this.tbThroatHeight.Name = "tbThroatHeight";
            this.tbThroatHeight.Prefix = "";
            this.tbThroatHeight.Size = new System.Drawing.Size(100, 21);
            this.tbThroatHeight.TabIndex = 5;
            this.tbThroatHeight.Text = "50";
            this.tbThroatHeight.TextChanged += new System.EventHandler(this.TerminalSizeChange);
            // 
            // tbThroatWidth
            // 
            this.tbThroatWidth.Efficacious = -1;
            this.tbThroatWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbThroatWidth.IsEmpty = false;
            this.tbThroatWidth.IsInputMinus = false;
            this.tbThroatWidth.IsInputPlus = false;
            this.tbThroatWidth.IsInt = WelviVio.Controls.NumberType.integer;
            this.tbThroatWidth.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbThroatWidth.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbThroatWidth.IsRecord = true;
            this.tbThroatWidth.IsRemoveZero = true;
            this.tbThroatWidth.Location = new System.Drawing.Point(102, 88);
            this.tbThroatWidth.Name = "tbThroatWidth";
            this.tbThroatWidth.Prefix = "";
            this.tbThroatWidth.Size = new System.Drawing.Size(100, 21);
            this.tbThroatWidth.TabIndex = 4;
            this.tbThroatWidth.Text = "50";
            this.tbThroatWidth.TextChanged += new System.EventHandler(this.TerminalSizeChange);
            // 
            // tbAirTernimalHigh
            // 
            this.tbAirTernimalHigh.Efficacious = -1;
            this.tbAirTernimalHigh.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbAirTernimalHigh.IsEmpty = false;
            this.tbAirTernimalHigh.IsInputMinus = false;
            this.tbAirTernimalHigh.IsInputPlus = false;
            this.tbAirTernimalHigh.IsInt = WelviVio.Controls.NumberType.integer;
            this.tbAirTernimalHigh.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbAirTernimalHigh.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbAirTernimalHigh.IsRecord = true;
            this.tbAirTernimalHigh.IsRemoveZero = true;
            this.tbAirTernimalHigh.Location = new System.Drawing.Point(102, 42);
            this.tbAirTernimalHigh.Name = "tbAirTernimalHigh";
            this.tbAirTernimalHigh.Prefix = "";
            this.tbAirTernimalHigh.Size = new System.Drawing.Size(100, 21);
            this.tbAirTernimalHigh.TabIndex = 2;
            this.tbAirTernimalHigh.Text = "100";
            this.tbAirTernimalHigh.TextChanged += new System.EventHandler(this.TerminalSizeChange);
            // 
            // tbAirTerminalWidth
            // 
            this.tbAirTerminalWidth.Efficacious = -1;
            this.tbAirTerminalWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbAirTerminalWidth.IsEmpty = false;
            this.tbAirTerminalWidth.IsInputMinus = false;
            this.tbAirTerminalWidth.IsInputPlus = false;
            this.tbAirTerminalWidth.IsInt = WelviVio.Controls.NumberType.doubles;
            this.tbAirTerminalWidth.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbAirTerminalWidth.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbAirTerminalWidth.IsRecord = true;
            this.tbAirTerminalWidth.IsRemoveZero = true;
            this.tbAirTerminalWidth.Location = new System.Drawing.Point(102, 19);
            this.tbAirTerminalWidth.Name = "tbAirTerminalWidth";
            this.tbAirTerminalWidth.Prefix = "";
            this.tbAirTerminalWidth.Size = new System.Drawing.Size(100, 21);
            this.tbAirTerminalWidth.TabIndex = 1;
            this.tbAirTerminalWidth.Text = "100";
            this.tbAirTerminalWidth.TextChanged += new System.EventHandler(this.TerminalSizeChange);
            // 
            // labDrop
            // 
            this.labDrop.AutoSize = true;
            this.labDrop.Location = new System.Drawing.Point(12, 140);
            this.labDrop.Name = "labDrop";
            this.labDrop.Size = new System.Drawing.Size(83, 12);
            this.labDrop.TabIndex = 0;
            this.labDrop.Text = "落差(mm)";
            // 
            // labThroatHeight
            // 
            this.labThroatHeight.AutoSize = true;
            this.labThroatHeight.Location = new System.Drawing.Point(12, 115);
            this.labThroatHeight.Name = "labThroatHeight";
            this.labThroatHeight.Size = new System.Drawing.Size(83, 12);
            this.labThroatHeight.TabIndex = 0;
            this.labThroatHeight.Text = "喉部长度(L)";
            // 
            // labThroatWidth
            // 
            this.labThroatWidth.AutoSize = true;
            this.labThroatWidth.Location = new System.Drawing.Point(12, 91);
            this.labThroatWidth.Name = "labThroatWidth";
            this.labThroatWidth.Size = new System.Drawing.Size(83, 12);
            this.labThroatWidth.TabIndex = 0;
            this.labThroatWidth.Text = "喉部宽度(B)";
            // 
            // labStamping
            // 
            this.labStamping.AutoSize = true;
            this.labStamping.Location = new System.Drawing.Point(12, 68);
            this.labStamping.Name = "labStamping";
            this.labStamping.Size = new System.Drawing.Size(83, 12);
            this.labStamping.TabIndex = 0;
            this.labStamping.Text = "边框厚度(δ)";
            // 
            // labAirTerminalHeigh
            // 
            this.labAirTerminalHeigh.AutoSize = true;
            this.labAirTerminalHeigh.Location = new System.Drawing.Point(12, 45);
            this.labAirTerminalHeigh.Name = "labAirTerminalHeigh";
            this.labAirTerminalHeigh.Size = new System.Drawing.Size(83, 12);
            this.labAirTerminalHeigh.TabIndex = 0;
            this.labAirTerminalHeigh.Text = "散流器高度(H)";
            // 
            // labAirTerminalWidth
            // 
            this.labAirTerminalWidth.AutoSize = true;
            this.labAirTerminalWidth.Location = new System.Drawing.Point(12, 22);
            this.labAirTerminalWidth.Name = "labAirTerminalWidth";
            this.labAirTerminalWidth.Size = new System.Drawing.Size(83, 12);
            this.labAirTerminalWidth.TabIndex = 0;
            this.labAirTerminalWidth.Text = "散流器宽度(A)";
            // 
            // gbOffSet
            // 
            this.gbOffSet.Controls.Add(this.tbOffSet);
            this.gbOffSet.Controls.Add(this.labOffSet);
            this.gbOffSet.Location = new System.Drawing.Point(206, 203);
            this.gbOffSet.Name = "gbOffSet";
            this.gbOffSet.Size = new System.Drawing.Size(211, 49);
            this.gbOffSet.TabIndex = 1;
            this.gbOffSet.TabStop = false;
            this.gbOffSet.Text = "偏移";
            // 
            // tbOffSet
            // 
            this.tbOffSet.Efficacious = 2;
            this.tbOffSet.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbOffSet.IsEmpty = false;
            this.tbOffSet.IsInputMinus = true;
            this.tbOffSet.IsInputPlus = false;
            this.tbOffSet.IsInt = WelviVio.Controls.NumberType.doubles;
            this.tbOffSet.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbOffSet.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.tbOffSet.IsRecord = true;
            this.tbOffSet.IsRemoveZero = true;
            this.tbOffSet.Location = new System.Drawing.Point(99, 21);
            this.tbOffSet.Name = "tbOffSet";
            this.tbOffSet.Prefix = "";
            this.tbOffSet.Size = new System.Drawing.Size(100, 21);
            this.tbOffSet.TabIndex = 6;
            this.tbOffSet.Text = "0";
            // 
            // labOffSet
            // 
            this.labOffSet.AutoSize = true;
            this.labOffSet.Location = new System.Drawing.Point(21, 24);
            this.labOffSet.Name = "labOffSet";
            this.labOffSet.Size = new System.Drawing.Size(77, 12);
            this.labOffSet.TabIndex = 0;
            this.labOffSet.Text = "偏移量(mm)";
            // 
            // rble2
            // 
            this.rble2.Controls.Add(this.picBlank);
            this.rble2.Controls.Add(this.picRectange);
            this.rble2.Controls.Add(this.picCircle);
            this.rble2.Location = new System.Drawing.Point(8, 308);
            this.rble2.Name = "rble2";
            this.rble2.Size = new System.Drawing.Size(192, 75);
            this.rble2.TabIndex = 2;
            this.rble2.TabStop = false;
            this.rble2.Text = "出风风口类型";
            // 
            // picBlank
            // 
            this.picBlank.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picBlank.Image = global::WelviVio.HVAC.Properties.Resources.百叶;
            this.picBlank.Location = new System.Drawing.Point(129, 20);
            this.picBlank.Name = "picBlank";
            this.picBlank.Padding = new System.Windows.Forms.Padding(1);
            this.picBlank.Size = new System.Drawing.Size(49, 47);
            this.picBlank.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBlank.TabIndex = 0;
            this.picBlank.TabStop = false;
            this.picBlank.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picBlank_MouseClick);
            // 
            // picRectange
            // 
            this.picRectange.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picRectange.Image = global::WelviVio.HVAC.Properties.Resources.矩形;
            this.picRectange.Location = new System.Drawing.Point(73, 20);
            this.picRectange.Name = "picRectange";
            this.picRectange.Padding = new System.Windows.Forms.Padding(1);
            this.picRectange.Size = new System.Drawing.Size(49, 47);
            this.picRectange.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picRectange.TabIndex = 0;
            this.picRectange.TabStop = false;
            this.picRectange.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picRectange_MouseClick);
            // 
            // picCircle
            // 
            this.picCircle.BackColor = System.Drawing.Color.RoyalBlue;
            this.picCircle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picCircle.Image = global::WelviVio.HVAC.Properties.Resources.圆形;
            this.picCircle.Location = new System.Drawing.Point(17, 20);
            this.picCircle.Name = "picCircle";
            this.picCircle.Padding = new System.Windows.Forms.Padding(1);
            this.picCircle.Size = new System.Drawing.Size(49, 47);
            this.picCircle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCircle.TabIndex = 0;
            this.picCircle.TabStop = false;
            this.picCircle.Click += new System.EventHandler(this.picCircle_Click);
            this.picCircle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picCircle_MouseClick);
            // 
            // gbPicture
            // 
            this.gbPicture.Controls.Add(this.picAirTerminal);
            this.gbPicture.Location = new System.Drawing.Point(8, 203);
            this.gbPicture.Name = "gbPicture";
            this.gbPicture.Size = new System.Drawing.Size(192, 99);
            this.gbPicture.TabIndex = 2;
            this.gbPicture.TabStop = false;
            this.gbPicture.Text = "示意图";
            // 
            // picAirTerminal
            // 
            this.picAirTerminal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picAirTerminal.Location = new System.Drawing.Point(36, 10);
            this.picAirTerminal.Name = "picAirTerminal";
            this.picAirTerminal.Size = new System.Drawing.Size(117, 86);
            this.picAirTerminal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAirTerminal.TabIndex = 0;
            this.picAirTerminal.TabStop = false;
            // 
            // hyGroupBoxBlackSide1
            // 
            this.hyGroupBoxBlackSide1.Controls.Add(this.WindSpeed);
            this.hyGroupBoxBlackSide1.Controls.Add(this.WindFlow);
            this.hyGroupBoxBlackSide1.Controls.Add(this.tbCount);
            this.hyGroupBoxBlackSide1.Controls.Add(this.tbTotalFlow);
            this.hyGroupBoxBlackSide1.Controls.Add(this.labWindSpeed);
            this.hyGroupBoxBlackSide1.Controls.Add(this.labWindFlow);
            this.hyGroupBoxBlackSide1.Controls.Add(this.labTotalFlow);
            this.hyGroupBoxBlackSide1.Controls.Add(this.labCount);
            this.hyGroupBoxBlackSide1.Location = new System.Drawing.Point(206, 261);
            this.hyGroupBoxBlackSide1.Name = "hyGroupBoxBlackSide1";
            this.hyGroupBoxBlackSide1.Size = new System.Drawing.Size(211, 122);
            this.hyGroupBoxBlackSide1.TabIndex = 2;
            this.hyGroupBoxBlackSide1.TabStop = false;
            this.hyGroupBoxBlackSide1.Text = "侧送风风速计算";
            // 
            // WindSpeed
            // 
            this.WindSpeed.Efficacious = -1;
            this.WindSpeed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.WindSpeed.IsEmpty = true;
            this.WindSpeed.IsInputMinus = true;
            this.WindSpeed.IsInputPlus = false;
            this.WindSpeed.IsInt = WelviVio.Controls.NumberType.none;
            this.WindSpeed.IsNumber = WelviVio.Controls.InputSelection.character;
            this.WindSpeed.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.WindSpeed.IsRecord = false;
            this.WindSpeed.IsRemoveZero = false;
            this.WindSpeed.Location = new System.Drawing.Point(107, 96);
            this.WindSpeed.Name = "WindSpeed";
            this.WindSpeed.Prefix = "";
            this.WindSpeed.ReadOnly = true;
            this.WindSpeed.Size = new System.Drawing.Size(100, 21);
            this.WindSpeed.TabIndex = 1;
            this.WindSpeed.Text = "5";
            // 
            // WindFlow
            // 
            this.WindFlow.Efficacious = -1;
            this.WindFlow.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.WindFlow.IsEmpty = true;
            this.WindFlow.IsInputMinus = true;
            this.WindFlow.IsInputPlus = false;
            this.WindFlow.IsInt = WelviVio.Controls.NumberType.doubles;
            this.WindFlow.IsNumber = WelviVio.Controls.InputSelection.number;
            this.WindFlow.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.WindFlow.IsRecord = false;
            this.WindFlow.IsRemoveZero = false;
            this.WindFlow.Location = new System.Drawing.Point(107, 70);
            this.WindFlow.Name = "WindFlow";
            this.WindFlow.Prefix = "";
            this.WindFlow.ReadOnly = true;
            this.WindFlow.Size = new System.Drawing.Size(100, 21);
            this.WindFlow.TabIndex = 1;
            this.WindFlow.Text = "50";
            this.WindFlow.TextChanged += new System.EventHandler(this.WindFlow_TextChanged);
            // 
            // tbCount
            // 
            this.tbCount.Efficacious = -1;
            this.tbCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbCount.IsEmpty = true;
            this.tbCount.IsInputMinus = false;
            this.tbCount.IsInputPlus = false;
            this.tbCount.IsInt = WelviVio.Controls.NumberType.integer;
            this.tbCount.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbCount.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbCount.IsRecord = true;
            this.tbCount.IsRemoveZero = true;
            this.tbCount.Location = new System.Drawing.Point(107, 45);
            this.tbCount.Name = "tbCount";
            this.tbCount.Prefix = "";
            this.tbCount.Size = new System.Drawing.Size(100, 21);
            this.tbCount.TabIndex = 9;
            this.tbCount.Text = "1";
            this.tbCount.TextChanged += new System.EventHandler(this.tbCount_TextChanged);
            // 
            // tbTotalFlow
            // 
            this.tbTotalFlow.Efficacious = 2;
            this.tbTotalFlow.ForeColor = System.Drawing.Color.Black;
            this.tbTotalFlow.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbTotalFlow.IsEmpty = true;
            this.tbTotalFlow.IsInputMinus = false;
            this.tbTotalFlow.IsInputPlus = false;
            this.tbTotalFlow.IsInt = WelviVio.Controls.NumberType.doubles;
            this.tbTotalFlow.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbTotalFlow.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbTotalFlow.IsRecord = true;
            this.tbTotalFlow.IsRemoveZero = true;
            this.tbTotalFlow.Location = new System.Drawing.Point(107, 17);
            this.tbTotalFlow.Name = "tbTotalFlow";
            this.tbTotalFlow.Prefix = "";
            this.tbTotalFlow.Size = new System.Drawing.Size(100, 21);
            this.tbTotalFlow.TabIndex = 8;
            this.tbTotalFlow.Text = "50";
            this.tbTotalFlow.TextChanged += new System.EventHandler(this.tbTotalFlow_TextChanged);
            // 
            // labWindSpeed
            // 
            this.labWindSpeed.AutoSize = true;
            this.labWindSpeed.Location = new System.Drawing.Point(16, 100);
            this.labWindSpeed.Name = "labWindSpeed";
            this.labWindSpeed.Size = new System.Drawing.Size(89, 12);
            this.labWindSpeed.TabIndex = 0;
            this.labWindSpeed.Text = "风口风速(m/s)";
            // 
            // labWindFlow
            // 
            this.labWindFlow.AutoSize = true;
            this.labWindFlow.Location = new System.Drawing.Point(3, 75);
            this.labWindFlow.Name = "labWindFlow";
            this.labWindFlow.Size = new System.Drawing.Size(95, 12);
            this.labWindFlow.TabIndex = 0;
            this.labWindFlow.Text = "单风口风量(m³/h)";
            // 
            // labTotalFlow
            // 
            this.labTotalFlow.AutoSize = true;
            this.labTotalFlow.Location = new System.Drawing.Point(14, 22);
            this.labTotalFlow.Name = "labTotalFlow";
            this.labTotalFlow.Size = new System.Drawing.Size(83, 12);
            this.labTotalFlow.TabIndex = 0;
            this.labTotalFlow.Text = "总风量(m³/h)";
            // 
            // labCount
            // 
            this.labCount.AutoSize = true;
            this.labCount.Location = new System.Drawing.Point(68, 50);
            this.labCount.Name = "labCount";
            this.labCount.Size = new System.Drawing.Size(35, 12);
            this.labCount.TabIndex = 0;
            this.labCount.Text = "数量";
            // 
            // gbTerminal
            // 
            this.gbTerminal.Controls.Add(this.radSideSeam);
            this.gbTerminal.Controls.Add(this.radFace);
            this.gbTerminal.Controls.Add(this.radOutFace);
            this.gbTerminal.Controls.Add(this.radSide);
            this.gbTerminal.Controls.Add(this.radLineSeam);
            this.gbTerminal.Location = new System.Drawing.Point(8, 12);
            this.gbTerminal.Name = "gbTerminal";
            this.gbTerminal.Size = new System.Drawing.Size(192, 63);
            this.gbTerminal.TabIndex = 3;
            this.gbTerminal.TabStop = false;
            this.gbTerminal.Text = "风口型式";
            // 
            // radSideSeam
            // 
            this.radSideSeam.AutoSize = true;
            this.radSideSeam.Location = new System.Drawing.Point(73, 38);
            this.radSideSeam.Name = "radSideSeam";
            this.radSideSeam.Size = new System.Drawing.Size(47, 16);
            this.radSideSeam.TabIndex = 23;
            this.radSideSeam.TabStop = true;
            this.radSideSeam.Text = "百叶";
            this.radSideSeam.UseVisualStyleBackColor = true;
            this.radSideSeam.CheckedChanged += new System.EventHandler(this.RadioButton_Edit_CheckedChanged);
            // 
            // radFace
            // 
            this.radFace.AutoSize = true;
            this.radFace.Location = new System.Drawing.Point(10, 19);
            this.radFace.Name = "radFace";
            this.radFace.Size = new System.Drawing.Size(47, 16);
            this.radFace.TabIndex = 19;
            this.radFace.TabStop = true;
            this.radFace.Text = "面式";
            this.radFace.UseVisualStyleBackColor = true;
            this.radFace.CheckedChanged += new System.EventHandler(this.RadioButton_Edit_CheckedChanged);
            // 
            // radOutFace
            // 
            this.radOutFace.AutoSize = true;
            this.radOutFace.Location = new System.Drawing.Point(73, 19);
            this.radOutFace.Name = "radOutFace";
            this.radOutFace.Size = new System.Drawing.Size(47, 16);
            this.radOutFace.TabIndex = 20;
            this.radOutFace.TabStop = true;
            this.radOutFace.Text = "散流";
            this.radOutFace.UseVisualStyleBackColor = true;
            this.radOutFace.CheckedChanged += new System.EventHandler(this.RadioButton_Edit_CheckedChanged);
            // 
            // radSide
            // 
            this.radSide.AutoSize = true;
            this.radSide.Location = new System.Drawing.Point(10, 38);
            this.radSide.Name = "radSide";
            this.radSide.Size = new System.Drawing.Size(59, 16);
            this.radSide.TabIndex = 22;
            this.radSide.TabStop = true;
            this.radSide.Text = "侧送风";
            this.radSide.UseVisualStyleBackColor = true;
            this.radSide.CheckedChanged += new System.EventHandler(this.RadioButton_Edit_CheckedChanged);
            // 
            // radLineSeam
            // 
            this.radLineSeam.AutoSize = true;
            this.radLineSeam.Location = new System.Drawing.Point(133, 19);
            this.radLineSeam.Name = "radLineSeam";
            this.radLineSeam.Size = new System.Drawing.Size(47, 16);
            this.radLineSeam.TabIndex = 21;
            this.radLineSeam.TabStop = true;
            this.radLineSeam.Text = UserInterfaceTextCn.Diffuser;
            this.radLineSeam.UseVisualStyleBackColor = true;
            this.radLineSeam.CheckedChanged += new System.EventHandler(this.RadioButton_Edit_CheckedChanged);
            // 
            // DiffuserTypeCode
            // 
            this.DiffuserTypeCode.FillWeight = 60F;
            this.DiffuserTypeCode.HeaderText = "类型";
            this.DiffuserTypeCode.Name = "DiffuserTypeCode";
            this.DiffuserTypeCode.ReadOnly = true;
            this.DiffuserTypeCode.Width = 60;
            // 
            // DiffuserTypeName
            // 
            this.DiffuserTypeName.HeaderText = "名称";
            this.DiffuserTypeName.Name = "DiffuserTypeName";
            this.DiffuserTypeName.ReadOnly = true;
            this.DiffuserTypeName.Width = 155;
            // 
            // LayAirTerminalFormNew
            // 
            this.AcceptButton = this.btnAreaOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(437, 456);
            this.Controls.Add(this.lbFamily);
            this.Controls.Add(this.lbMenuLib);
            this.Controls.Add(this.panelLibrary);
            this.Controls.Add(this.btnOpenFamilyLib);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnComTerminal);
            this.Controls.Add(this.btnAreaOk);
            this.Controls.Add(this.btnAutoOk);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "LayAirTerminalFormNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "布置风口(风口/侧送风/极细风口/自动路由风口/风箱/条缝风口/百页风口/空调格栅风口) V2.5";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LayDiffuserCutForm_FormClosed);
            this.Load += new System.EventHandler(this.FormLayoutPlus_Load);
            this.panelLibrary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvAirTerminalType)).EndInit();
            this.adt_ByAngle.ResumeLayout(false);
            this.adt_ByAngle.PerformLayout();
            this.gbOffSet.ResumeLayout(false);
            this.gbOffSet.PerformLayout();
            this.rble2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBlank)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRectange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCircle)).EndInit();
            this.gbPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picAirTerminal)).EndInit();
            this.hyGroupBoxBlackSide1.ResumeLayout(false);
            this.hyGroupBoxBlackSide1.PerformLayout();
            this.gbTerminal.ResumeLayout(false);
            this.gbTerminal.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Its TypeName column is looked up by name for matching saved settings and for side-supply
        /// detection.
        /// </summary>
        private System.Windows.Forms.DataGridView gvAirTerminalType;
        private System.Windows.Forms.Label labOffSet;
        private WelviVio.Controls.HYTextBox tbOffSet;
        /// <summary>
        /// WindSpeed and WindFlow are read-only boxes written by CalculateWindSpeed and
        /// CalculateFlow.
        /// </summary>
        private WelviVio.Controls.HYTextBox WindSpeed;
        private WelviVio.Controls.HYTextBox WindFlow;
        private WelviVio.Controls.HYTextBox tbCount;
        private WelviVio.Controls.HYTextBox tbTotalFlow;
        private System.Windows.Forms.Label labWindSpeed;
        private System.Windows.Forms.Label labWindFlow;
        private System.Windows.Forms.Label labTotalFlow;
        private System.Windows.Forms.Label labCount;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.PictureBox picBlank;
        private System.Windows.Forms.PictureBox picRectange;
        private System.Windows.Forms.PictureBox picCircle;
        private System.Windows.Forms.PictureBox picAirTerminal;
        /// <summary>
        /// 下一步/确定
        /// </summary>
        private System.Windows.Forms.Button btnOk;
        /// <summary>
        /// 取消
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// 侧送风/自动布置
        /// </summary>
        private System.Windows.Forms.Button btnAutoOk;
        /// <summary>
        /// 直接布置
        /// </summary>
        private System.Windows.Forms.Button btnAreaOk;
        private System.Windows.Forms.Button btnComTerminal;
        private System.Windows.Forms.DataGridViewTextBoxColumn DiffuserTypeCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn DiffuserTypeName;
        private WelviVio.Controls.HYTextBox tbDrop;
        private WelviVio.Controls.HYTextBox tbThroatHeight;
        private WelviVio.Controls.HYTextBox tbThroatWidth;
        private WelviVio.Controls.HYTextBox tbAirTernimalThick;
        private WelviVio.Controls.HYTextBox tbAirTernimalHigh;
        private WelviVio.Controls.HYTextBox tbAirTerminalWidth;
        private System.Windows.Forms.Label labDrop;
        private System.Windows.Forms.Label labThroatHeight;
        private System.Windows.Forms.Label labThroatWidth;
        private System.Windows.Forms.Label labStamping;
        /// <summary>
        /// Its Enabled state doubles as the rectangular-terminal flag for the terminal size fields.
        /// </summary>
        private System.Windows.Forms.Label labAirTerminalHeigh;
        private System.Windows.Forms.Label labAirTerminalWidth;
        private System.Windows.Forms.Button btnOpenFamilyLib;
        private HYGroupBoxBlackSide gbOffSet;
        private HYGroupBoxBlackSide rble2;
        private HYGroupBoxBlackSide gbPicture;
        private HYGroupBoxBlackSide hyGroupBoxBlackSide1;
        private HYGroupBoxBlackSide adt_ByAngle;
        /// <summary>
        /// Rebuilt on each radio change; node keys are element ids, parsed back when a node is
        /// selected.
        /// </summary>
        private System.Windows.Forms.TreeView treeFamily;
        private System.Windows.Forms.RadioButton radFace;
        private System.Windows.Forms.RadioButton radOutFace;
        private System.Windows.Forms.RadioButton radLineSeam;
        private System.Windows.Forms.RadioButton radSide;
        private System.Windows.Forms.Panel panelLibrary;
        private HYGroupBoxBlackSide gbTerminal;
        private System.Windows.Forms.RadioButton radSideSeam;
        private System.Windows.Forms.Button lbFamily;
        private System.Windows.Forms.Button lbMenuLib;
        /// <summary>
        /// Besides being saved as entry 7, its value multiplies 3600 in the divisor of
        /// CalculateWindSpeed.
        /// </summary>
        private WelviVio.Controls.HYTextBox tbTopOffSet;
        private System.Windows.Forms.Label label1;
    }

}
