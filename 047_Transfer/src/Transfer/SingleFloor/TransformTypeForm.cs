/*
 * Shows a dialog in which the user picks one of the selection sets held by a SelectionSetManager,
 * ticks which component types of that set to convert, chooses an extend mode and a tolerance, and
 * renames sets in place. Whenever the chosen set or its ticks change, all of that set's elements
 * are pushed into the active Revit UI selection. Rows of the checked list are built in the same
 * order as the chosen set's TypeSelectedStateList, and every handler writes ticks back by index,
 * so the two stay parallel. After closing, the public members expose the ticked types, the
 * tolerance, the extend mode, the set's elements and which button closed the dialog. The extend
 * mode and tolerance are saved to a temp file on an OK close and reloaded on the next Load.
 */
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Transfer.CommonUnit;
using Transfer.Utils;

namespace Transfer.SingleFloor
{
    /// <summary>
    /// 批量转换构件类型对话框
    /// </summary>
    public class TransformTypeForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 命令数据
        /// </summary>
        private ExternalCommandData m_CmdData;

        /// <summary>
        /// 选择集管理类
        /// </summary>
        private SelectionSetManager m_SelectionSetManager;

        /// <summary>
        /// 选择集名输入框
        /// </summary>
        private System.Windows.Forms.TextBox m_EditTextBox
            = new System.Windows.Forms.TextBox();
        /// <summary>
        /// 选择集名输入框选择项指标
        /// -1 表示未选择
        /// </summary>
        private int m_EditIndex = -1;

        /// <summary>
        /// 选择选择集返回依据：
        /// true 直接返回给选择的图元集合
        /// false 返回选中的转换类型处理
        /// </summary>
        private bool m_IsSelectElement = false;
        /// <summary>
        /// 获取返回结果选择依据
        /// true 直接返回给选择的图元集合
        /// false 返回选中的转换类型处理
        /// </summary>
        public bool DialogResultIsSelecteElement
        {
            // Set to true by ReturnElements_Click and to false by OK_Click before the dialog
            // closes; it stays false if neither button was pressed.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_IsSelectElement; }
        }

        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnUncheckAll;
        private System.Windows.Forms.Button btnCheckAll;
        /// <summary>
        /// Row i always stands for TypeSelectedStateList[i] of the chosen set, because
        /// RefreshTypeList adds exactly one row per state in order.
        /// </summary>
        private System.Windows.Forms.CheckedListBox chkTypeList;
        private System.Windows.Forms.GroupBox grpTransformType;
        private System.Windows.Forms.Button btnReturnElements;
        private System.Windows.Forms.ComboBox cmbExtendMode;
        private System.Windows.Forms.Label lblExtendMode;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpSelectionSet;
        /// <summary>
        /// Row i is the name of SelectionSetList[i]; renames are made here first and only copied
        /// into the manager on an OK close.
        /// </summary>
        private System.Windows.Forms.ListBox lstSelectionSet;
        private System.Windows.Forms.Label lblTolerance;
        /// <summary>
        /// Holds millimetres, as lblUnit shows; Tolerance_Validating only lets whole numbers leave
        /// the box.
        /// </summary>
        private System.Windows.Forms.TextBox txtTolerance;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.Button btnInvert;
        private System.Windows.Forms.TextBox txtHint;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TransformTypeForm(ExternalCommandData cmdData,
            SelectionSetManager selectionSetManager)
        {
            // Must run first, because InitializeData fills lstSelectionSet, chkTypeList and
            // txtTolerance, which the designer code creates.
            InitializeComponent();

            #region 判定当前输入框状态
            // The rename box is wired here but only gets a parent, bounds and visibility when a
            // list row is double-clicked.
            m_EditTextBox.KeyDown += EditTextBox_KeyDown;
            m_EditTextBox.ImeMode = ImeMode.OnHalf;
            m_EditTextBox.Visible = false;
            #endregion
            m_CmdData = cmdData;
            m_SelectionSetManager = selectionSetManager;

            // Runs before Form_Load, so a saved preset loaded there overrides the extend mode and
            // tolerance that InitializeData sets.
            InitializeData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InitializeData()
        {
            //装载选择集
            foreach (SelectionSet ss in m_SelectionSetManager.SelectionSetList)
            {
                // Names are added in manager order, so a list index is also an index into
                // SelectionSetList, which every handler relies on.
                lstSelectionSet.Items.Add(ss.SetName);
            }
            if (lstSelectionSet.Items.Count > 0)
            {
                // Preselects the last set; for example, three sets select index 2. With no sets,
                // SelectedIndex stays -1, and the methods below return early or return empty
                // lists.
                lstSelectionSet.SelectedIndex = lstSelectionSet.Items.Count - 1;
            }

            RefreshTypeList();//刷新转换类型列表
            cmbExtendMode.SelectedIndex = 0;//判定依据
            txtTolerance.Text = Config.DefaultTolerance.ToString();//公差

            SelectComponents();
        }
        /// <summary>
        /// 刷新转换类型列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshTypeList()
        {
            if (lstSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            //初始化转换类型列表
            chkTypeList.Focus();

            SelectionSet ss
                = m_SelectionSetManager.SelectionSetList[lstSelectionSet.SelectedIndex];
            // Rebuilds from scratch, so that row i matches state i again after a different set is
            // chosen.
            chkTypeList.Items.Clear();
            for (int iIndex = 0; iIndex < ss.TypeSelectedStateList.Count; ++iIndex)
            {
                string strCat = "";//类型
                SelectionSet.TypeSelectedState typeSelectedState
                    = ss.TypeSelectedStateList[iIndex];
                strCat = typeSelectedState.TheType.m_Category;
                // Adds the type name only when the category occurs more than once; for example,
                // category A with types X and Y shows as A(X) and A(Y), while a category that
                // occurs once shows just its name.
                if (ss.TypeSelectedStateList.FindAll(t => t.TheType.m_Category.CompareTo(strCat) == 0).Count > 1)
                {
                    strCat = strCat + "(" + typeSelectedState.TheType.m_Type + ")";
                }
                chkTypeList.Items.Add(strCat);
                // SetItemChecked raises TypeList_ItemCheck, which writes the same value back into
                // the state list.
                chkTypeList.SetItemChecked(iIndex, typeSelectedState.TheChecked);
            }
        }

        /// <summary>
        /// 选取分类下图元
        /// </summary>
        /// <returns>图元列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Element> SelectElements()
        {
            List<Element> elementList = new List<Element>();
            if (lstSelectionSet.SelectedIndex < 0)
            {
                return elementList;
            }
            // The ids are resolved against the active document each time, so elements deleted
            // since the set was made drop out.
            Document curDoc = m_CmdData.Application.ActiveUIDocument.Document;
            List<ElementId> selectedElementIDs
                = m_SelectionSetManager.SelectionSetList[lstSelectionSet.SelectedIndex].SelectedElementIdList;
            foreach (ElementId elemiD in selectedElementIDs)
            {
                Element transformElem = null;
                // An id whose lookup throws is skipped, and one that resolves to null is also
                // dropped, so the result can be shorter than SelectedElementIdList.
                try
                {
                    transformElem = curDoc.GetElement(elemiD);
                }
                catch (Exception)
                {
                    //失败一般因为该图元已删除
                    continue;
                }
                if (transformElem != null)
                {
                    elementList.Add(transformElem);
                }
            }
            return elementList;
        }

        /// <summary>
        /// 选择的转换类型集合
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<ComponentType> SelectedTypeList()
        {
            List<ComponentType> tdcsList = new List<ComponentType>();

            if (lstSelectionSet.SelectedIndex < 0)
            {
                return tdcsList;
            }
            //返回选中类型下的转换类型
            //获取该构件名称和图元类型名称
            List<SelectionSet.TypeSelectedState> typeSelectedStateList
                = m_SelectionSetManager.SelectionSetList[lstSelectionSet.SelectedIndex].TypeSelectedStateList;
            // Keeps the state list's order and returns only ticked entries; with nothing ticked
            // the result is empty.
            foreach (SelectionSet.TypeSelectedState it in typeSelectedStateList)
            {
                if (it.TheChecked)
                {
                    tdcsList.Add(it.TheType);
                }
            }
            return tdcsList;
        }

        /// <summary>
        /// 容差大小
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double Tolerance()
        {
            return Common.MMToFeet(Convert.ToDouble(txtTolerance.Text));
        }

        /// <summary>
        /// 图元处理方式
        /// true 按墙认识
        /// false 需要按建筑扩建处理
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsByWall()
        {
            // Index 0 is the first combo entry; index 1, or -1 when nothing is selected, returns
            // false.
            if (cmbExtendMode.SelectedIndex == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 全部勾选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckAll_Click(object sender, EventArgs e)
        {
            if (lstSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            SelectionSet ss = m_SelectionSetManager.SelectionSetList[lstSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> typeSelectedStateList
                = ss.TypeSelectedStateList;
            // Relies on row i matching state i; each SetItemChecked call also raises
            // TypeList_ItemCheck with the same value.
            for (int i = 0; i < chkTypeList.Items.Count; ++i)
            {
                chkTypeList.SetItemChecked(i, true);
                typeSelectedStateList[i].TheChecked = true;
            }

            ss.TypeSelectedStateList = typeSelectedStateList;
        }

        /// <summary>
        /// 全部取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UncheckAll_Click(object sender, EventArgs e)
        {
            if (lstSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            SelectionSet ss = m_SelectionSetManager.SelectionSetList[lstSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> typeSelectedStateList
                = ss.TypeSelectedStateList;
            for (int i = 0; i < chkTypeList.Items.Count; ++i)
            {
                chkTypeList.SetItemChecked(i, false);
                typeSelectedStateList[i].TheChecked = false;
            }

            ss.TypeSelectedStateList = typeSelectedStateList;
        }

        /// <summary>
        /// 反选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InvertCheck_Click(object sender, EventArgs e)
        {
            if (lstSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            SelectionSet ss = m_SelectionSetManager.SelectionSetList[lstSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> typeSelectedStateList
                = ss.TypeSelectedStateList;
            for (int i = 0; i < chkTypeList.Items.Count; ++i)
            {
                // Reads the row's current tick and flips it, so ticked rows become unticked and
                // the reverse; the state list gets the same flipped value.
                bool state = !chkTypeList.GetItemChecked(i);
                chkTypeList.SetItemChecked(i, state);
                typeSelectedStateList[i].TheChecked = state;
            }

            ss.TypeSelectedStateList = typeSelectedStateList;
        }

        /// <summary>
        /// 公差输入框判定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Tolerance_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Only whole numbers pass: 2.5 or blank text raises FormatException and lands in
                // the catch block. The check then rejects values below 0 or above 1000, so for
                // example -1 and 1001 show the message.
                int num = int.Parse(txtTolerance.Text);
                if (num < 0 || num > 1000)
                {
                    MessageBox.Show("数值范围为 (0,1000]",
                        "提示");

                    // Setting Cancel keeps focus in the box, so the user cannot move to another
                    // control until the value passes.
                    e.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show("数值范围为 (0,1000]",
                    "提示");

                e.Cancel = true;
            }
        }

        /// <summary>
        /// 加载预设转换信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form_Load(object sender, EventArgs e)
        {
            // Runs after the constructor's InitializeData, so a saved preset replaces the default
            // extend mode and tolerance.
            LoadPresetInfo();
        }

        /// <summary>
        /// 关闭（窗体）事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK result validates, saves and renames; closing through Cancel or the title
            // bar skips all three, while the Revit selection is cleared on every close.
            if (((System.Windows.Forms.Form)sender).DialogResult == DialogResult.OK)
            {
                // ReturnElements hands back the set's elements as they are, so that path needs no
                // ticked type.
                if (!m_IsSelectElement)
                {
                    //如果选择的是选择集则不用检查

                    if (!m_IsSelectElement && m_SelectionSetManager.SelectionSetList.Count < 1)
                    {
                        MessageBox.Show("未选择任何图元！",
                            "提示");
                        e.Cancel = true;
                        return;
                    }
                    // Counts ticked rows; zero ticked rows cancels the close and leaves the dialog
                    // open for correction.
                    int temp = 0;
                    for (int i = 0; i < chkTypeList.Items.Count; ++i)
                    {
                        if (chkTypeList.GetItemChecked(i)) ++temp;//统计选中项
                    }
                    if (temp == 0)
                    {
                        MessageBox.Show("未选择任何类型转换！",
                            "提示");
                        e.Cancel = true;
                        return;
                    }
                }
                //保留预设转换
                SavePresetInfo();


                //更改选择集名称
                for (int iIndex = 0; iIndex < lstSelectionSet.Items.Count; ++iIndex)
                {
                    // Copies names edited in place back into the manager by index. This needs the
                    // list to keep the same count and order as SelectionSetList, as InitializeData
                    // built it.
                    m_SelectionSetManager.SelectionSetList[iIndex].SetName
                        = lstSelectionSet.Items[iIndex].ToString();
                }

            }
            //清空选中的图元
            RevitVersionFuncs.ClearSelection(m_CmdData.Application.ActiveUIDocument.Selection);
        }

        /// <summary>
        /// 初始化预设转换信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPresetInfo()
        {
            // The file holds two lines, the combo index and then the tolerance text, in the order
            // SavePresetInfo writes them.
            string path = System.IO.Path.GetTempPath() + "\\ComponentTransformAssistInfo.txt";
            // With no saved file, the defaults from InitializeData stay in place.
            if (!System.IO.File.Exists(path)) return;

            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open);
            System.IO.StreamReader sr = new System.IO.StreamReader(fs);
            sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);

            // Convert.ToInt32 of a missing line (null) gives 0, the first mode; a number outside 0
            // to 1 makes the SelectedIndex setter throw ArgumentOutOfRangeException.
            cmbExtendMode.SelectedIndex = System.Convert.ToInt32(sr.ReadLine());
            // The text is not checked here; Tolerance_Validating runs only when the box loses
            // focus.
            txtTolerance.Text = sr.ReadLine();

            sr.Close();
            fs.Close();
        }

        /// <summary>
        /// 保存预设转换信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SavePresetInfo()
        {
            // FileMode.Create replaces any earlier preset, so only the last OK close is
            // remembered.
            System.IO.FileStream fs = new System.IO.FileStream(
                System.IO.Path.GetTempPath() + "\\ComponentTransformAssistInfo.txt",
                System.IO.FileMode.Create);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);

            // The line order must match what LoadPresetInfo reads back.
            sw.WriteLine(cmbExtendMode.SelectedIndex);
            sw.WriteLine(txtTolerance.Text);

            sw.Flush();
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// 选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectComponents()
        {
            Selection sel = m_CmdData.Application.ActiveUIDocument.Selection;

            //获取选择的构件类型
            List<ComponentType> componentTypeList = SelectedTypeList();

            //根据选择的构金类型，获取需要选择的图元
            List<Element> elementList = SelectElements();

            //直接选择前台选中构件
            RevitVersionFuncs.SetSelection(sel, elementList);
        }

        /// <summary>
        /// 判定选择集中是否需要选择
        /// </summary>
        /// <param name="e"></param>
        /// <param name="componentTypeList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsTypeSelected(Element e, List<ComponentType> componentTypeList)
        {
            // Builds a key from the element's .NET class name and its category name, and returns
            // true only if some entry in componentTypeList matches it through IsEquals.
            string type = e.GetType().Name;//ElementType.ClassName
            string category = e.Category.Name;//Category.Name
            ComponentType cmpType = new ComponentType(type, category);
            if (componentTypeList.FindIndex(t => t.IsEquals(cmpType)) < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 选择框勾选状态修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TypeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            SelectionSet ss = m_SelectionSetManager.SelectionSetList[lstSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> typeSelectedStateList
                = ss.TypeSelectedStateList;
            // Copies every row's current tick into the state list, then refreshes the Revit
            // selection from the chosen set.
            for (int i = 0; i < chkTypeList.Items.Count; ++i)
            {
                bool state = chkTypeList.GetItemChecked(i);
                typeSelectedStateList[i].TheChecked = state;
            }

            ss.TypeSelectedStateList = typeSelectedStateList;
            SelectComponents();
        }

        /// <summary>
        /// 勾选状态即将改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TypeList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (lstSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            SelectionSet ss = m_SelectionSetManager.SelectionSetList[lstSelectionSet.SelectedIndex];
            List<SelectionSet.TypeSelectedState> typeSelectedStateList
                = ss.TypeSelectedStateList;
            // ItemCheck fires before the row's tick changes, so GetItemChecked would still return
            // the old value; e.NewValue is the value about to apply.
            typeSelectedStateList[e.Index].TheChecked = e.NewValue == CheckState.Checked;
            ss.TypeSelectedStateList = typeSelectedStateList;
        }

        /// <summary>
        /// 选择集列表绘制项事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectionSetList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The background and focus rectangle are drawn even for index -1, which is raised when
            // the list is empty, so the control still repaints.
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0)
                return;
            // The list is owner-drawn, so only the name text appears, in the item's foreground
            // colour and within its bounds.
            e.Graphics.DrawString(lstSelectionSet.Items[e.Index].ToString(),
                e.Font,
                new System.Drawing.SolidBrush(e.ForeColor),
                e.Bounds);
        }

        /// <summary>
        /// 选择集输入框 键按下消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EditTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return commits the text to the currently selected row; Escape hides the box and
            // drops the edit.
            if (e.KeyCode == Keys.Return)
            {
                // Text that is only whitespace fails the Trim check and leaves the old name in
                // place.
                if (m_EditTextBox.Text.Trim().CompareTo("") != 0 && lstSelectionSet.SelectedIndex >= 0)
                    lstSelectionSet.Items[lstSelectionSet.SelectedIndex] = m_EditTextBox.Text;
                m_EditTextBox.Visible = false;
            }
            if (e.KeyCode == Keys.Escape)
            {
                m_EditTextBox.Visible = false;
            }
        }

        /// <summary>
        /// 编辑选择集输入框完成
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EndEditSelectionSetName()
        {
            if (m_EditTextBox.Visible)
            {
                // Writes to the row recorded at double-click time, not the current selection, so
                // clicking another row still renames the row that was being edited.
                if (m_EditIndex != -1 && m_EditTextBox.Text.Trim().CompareTo("") != 0)
                    lstSelectionSet.Items[m_EditIndex] = m_EditTextBox.Text;
                m_EditTextBox.Visible = false;
            }
        }

        /// <summary>
        /// 鼠标单击事件消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectionSetList_MouseClick(object sender, MouseEventArgs e)
        {
            // Ends any open edit first, so its text lands in the list before the type list is
            // rebuilt.
            EndEditSelectionSetName();
            if (lstSelectionSet.SelectedIndex >= 0)
            {
                RefreshTypeList();//刷新转换类型列表
                SelectComponents();
            }
            // Resets the edit row, so a later EndEditSelectionSetName commits nothing until the
            // next double-click.
            m_EditIndex = -1;
        }

        /// <summary>
        /// 选择集名列表鼠标双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectionSetList_DoubleClick(object sender, EventArgs e)
        {
            if (lstSelectionSet.SelectedIndex < 0)
            {
                return;
            }
            int selIndex = lstSelectionSet.SelectedIndex;
            string text = lstSelectionSet.Items[selIndex].ToString();
            // The box's parent is the list, so the row rectangle, given in list coordinates,
            // places the box exactly over the row.
            System.Drawing.Rectangle rect = lstSelectionSet.GetItemRectangle(selIndex);
            m_EditTextBox.Parent = lstSelectionSet;
            m_EditTextBox.Bounds = rect;
            // Multiline lets the box take the row's full height instead of a single-line height
            // fixed by its font.
            m_EditTextBox.Multiline = true;
            m_EditTextBox.Visible = true;
            m_EditTextBox.Text = text;
            m_EditTextBox.Focus();
            m_EditTextBox.SelectAll();
            // Recorded so that EndEditSelectionSetName knows which row to rename.
            m_EditIndex = selIndex;

            RefreshTypeList();
            SelectComponents();
        }

        /// <summary>
        /// 直接返回选择集图元按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReturnElements_Click(object sender, EventArgs e)
        {
            // Commits any open rename before closing, so Form_FormClosing copies the new name into
            // the manager.
            EndEditSelectionSetName();//失去焦点以获取需要的设置
            // The button's DialogResult is OK, so the dialog closes after this handler returns and
            // Form_FormClosing sees the flag as true.
            m_IsSelectElement = true;

        }

        /// <summary>
        /// 传递用户设置结果至外部，确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OK_Click(object sender, EventArgs e)
        {
            EndEditSelectionSetName();//失去焦点以获取需要的设置
            // Selects the conversion path, for which Form_FormClosing requires at least one set
            // and one ticked type.
            m_IsSelectElement = false;
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so here base.Dispose, which disposes
            // the child controls, does the work.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformTypeForm));
            btnUncheckAll = new System.Windows.Forms.Button();
            btnCheckAll = new System.Windows.Forms.Button();
            chkTypeList = new System.Windows.Forms.CheckedListBox();
            grpTransformType = new System.Windows.Forms.GroupBox();
            btnInvert = new System.Windows.Forms.Button();
            cmbExtendMode = new System.Windows.Forms.ComboBox();
            lblExtendMode = new System.Windows.Forms.Label();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            grpSelectionSet = new System.Windows.Forms.GroupBox();
            txtHint = new System.Windows.Forms.TextBox();
            btnReturnElements = new System.Windows.Forms.Button();
            lstSelectionSet = new System.Windows.Forms.ListBox();
            lblTolerance = new System.Windows.Forms.Label();
            txtTolerance = new System.Windows.Forms.TextBox();
            lblUnit = new System.Windows.Forms.Label();
            grpTransformType.SuspendLayout();
            grpSelectionSet.SuspendLayout();
            SuspendLayout();
            // 
            // btnUncheckAll
            // 
            btnUncheckAll.Location = new System.Drawing.Point(219, 54);
            btnUncheckAll.Name = "btnUncheckAll";
            btnUncheckAll.Size = new System.Drawing.Size(60, 23);
            btnUncheckAll.TabIndex = 3;
            btnUncheckAll.Text = "全部取消";
            btnUncheckAll.UseVisualStyleBackColor = true;
            btnUncheckAll.Click += new System.EventHandler(this.UncheckAll_Click);
            // 
            // btnCheckAll
            // 
            btnCheckAll.Location = new System.Drawing.Point(219, 16);
            btnCheckAll.Name = "btnCheckAll";
            btnCheckAll.Size = new System.Drawing.Size(60, 23);
            btnCheckAll.TabIndex = 2;
            btnCheckAll.Text = "全部勾选";
            btnCheckAll.UseVisualStyleBackColor = true;
            btnCheckAll.Click += new System.EventHandler(this.CheckAll_Click);
            // 
            // chkTypeList
            // 
            chkTypeList.CheckOnClick = true;
            chkTypeList.FormattingEnabled = true;
            chkTypeList.HorizontalScrollbar = true;
            chkTypeList.Location = new System.Drawing.Point(7, 16);
            chkTypeList.Name = "chkTypeList";
            chkTypeList.Size = new System.Drawing.Size(201, 180);
            chkTypeList.TabIndex = 1;
            chkTypeList.SelectedIndexChanged += new System.EventHandler(this.TypeList_SelectedIndexChanged);
            chkTypeList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.TypeList_ItemCheck);
            // 
            // grpTransformType
            // 
            grpTransformType.Controls.Add(btnInvert);
            grpTransformType.Controls.Add(btnUncheckAll);
            grpTransformType.Controls.Add(btnCheckAll);
            grpTransformType.Controls.Add(chkTypeList);
            grpTransformType.Location = new System.Drawing.Point(145, 2);
            grpTransformType.Name = "grpTransformType";
            grpTransformType.Size = new System.Drawing.Size(285, 207);
            grpTransformType.TabIndex = 7;
            grpTransformType.TabStop = false;
            grpTransformType.Text = "转换类型";
            // 
            // btnInvert
            // 
            btnInvert.Location = new System.Drawing.Point(219, 93);
            btnInvert.Name = "btnInvert";
            btnInvert.Size = new System.Drawing.Size(60, 23);
            btnInvert.TabIndex = 4;
            btnInvert.Text = "反选";
            btnInvert.UseVisualStyleBackColor = true;
            btnInvert.Click += new System.EventHandler(this.InvertCheck_Click);
            // 
            // cmbExtendMode
            // 
            cmbExtendMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbExtendMode.FormattingEnabled = true;
            cmbExtendMode.Items.AddRange(new object[] { "按墙见", "非基础梁（或墙）扩建" });
            cmbExtendMode.Location = new System.Drawing.Point(64, 219);
            cmbExtendMode.Name = "cmbExtendMode";
            cmbExtendMode.Size = new System.Drawing.Size(70, 20);
            cmbExtendMode.TabIndex = 8;
            // 
            // lblExtendMode
            // 
            lblExtendMode.AutoSize = true;
            lblExtendMode.Location = new System.Drawing.Point(8, 222);
            lblExtendMode.Name = "lblExtendMode";
            lblExtendMode.Size = new System.Drawing.Size(53, 12);
            lblExtendMode.TabIndex = 9;
            lblExtendMode.Text = "扩建处理";
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(295, 218);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(60, 23);
            btnOK.TabIndex = 10;
            btnOK.Text = "确定";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(this.OK_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(365, 218);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(60, 23);
            btnCancel.TabIndex = 11;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpSelectionSet
            // 
            grpSelectionSet.Controls.Add(txtHint);
            grpSelectionSet.Controls.Add(btnReturnElements);
            grpSelectionSet.Controls.Add(lstSelectionSet);
            grpSelectionSet.Location = new System.Drawing.Point(8, 2);
            grpSelectionSet.Name = "grpSelectionSet";
            grpSelectionSet.Size = new System.Drawing.Size(127, 207);
            grpSelectionSet.TabIndex = 12;
            grpSelectionSet.TabStop = false;
            grpSelectionSet.Text = "选择集";
            // 
            // txtHint
            // 
            txtHint.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtHint.Location = new System.Drawing.Point(7, 123);
            txtHint.Multiline = true;
            txtHint.Name = "txtHint";
            txtHint.ReadOnly = true;
            txtHint.Size = new System.Drawing.Size(112, 44);
            txtHint.TabIndex = 2;
            txtHint.Text = "双击编辑选择集名称";
            // 
            // btnReturnElements
            // 
            btnReturnElements.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnReturnElements.Location = new System.Drawing.Point(7, 174);
            btnReturnElements.Name = "btnReturnElements";
            btnReturnElements.Size = new System.Drawing.Size(112, 23);
            btnReturnElements.TabIndex = 1;
            btnReturnElements.Text = "读取预设转换";
            btnReturnElements.UseVisualStyleBackColor = true;
            btnReturnElements.Click += new System.EventHandler(this.ReturnElements_Click);
            // 
            // lstSelectionSet
            // 
            lstSelectionSet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            lstSelectionSet.FormattingEnabled = true;
            lstSelectionSet.HorizontalScrollbar = true;
            lstSelectionSet.ItemHeight = 16;
            lstSelectionSet.Location = new System.Drawing.Point(7, 16);
            lstSelectionSet.Name = "lstSelectionSet";
            lstSelectionSet.Size = new System.Drawing.Size(112, 100);
            lstSelectionSet.TabIndex = 0;
            lstSelectionSet.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SelectionSetList_MouseClick);
            lstSelectionSet.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.SelectionSetList_DrawItem);
            lstSelectionSet.DoubleClick += new System.EventHandler(this.SelectionSetList_DoubleClick);
            // 
            // lblTolerance
            // 
            lblTolerance.AutoSize = true;
            lblTolerance.Location = new System.Drawing.Point(150, 222);
            lblTolerance.Name = "lblTolerance";
            lblTolerance.Size = new System.Drawing.Size(29, 12);
            lblTolerance.TabIndex = 13;
            lblTolerance.Text = "容差";
            // 
            // txtTolerance
            // 
            txtTolerance.Location = new System.Drawing.Point(183, 219);
            txtTolerance.Name = "txtTolerance";
            txtTolerance.Size = new System.Drawing.Size(31, 21);
            txtTolerance.TabIndex = 14;
            txtTolerance.Validating += new System.ComponentModel.CancelEventHandler(this.Tolerance_Validating);
            // 
            // lblUnit
            // 
            lblUnit.AutoSize = true;
            lblUnit.Location = new System.Drawing.Point(218, 222);
            lblUnit.Name = "lblUnit";
            lblUnit.Size = new System.Drawing.Size(17, 12);
            lblUnit.TabIndex = 15;
            lblUnit.Text = "mm";
            // 
            // TransformTypeForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(438, 250);
            Controls.Add(lblUnit);
            Controls.Add(txtTolerance);
            Controls.Add(lblTolerance);
            Controls.Add(grpSelectionSet);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(lblExtendMode);
            Controls.Add(cmbExtendMode);
            Controls.Add(grpTransformType);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TransformTypeForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "批量转换构件类型";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            Load += new System.EventHandler(this.Form_Load);
            grpTransformType.ResumeLayout(false);
            grpSelectionSet.ResumeLayout(false);
            grpSelectionSet.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
