/*
 * Lets the user pick one stored selection set, tick which of its component types take part, and
 * rename sets, while keeping the Revit selection showing the chosen set's elements. Row positions
 * link the data: each listBoxSets row matches the SelectionSetList entry at the same index, and
 * each checkedListBoxTypes row matches the current set's TypeSelectedStateList entry at the same
 * index. The check handlers write tick changes straight into those state objects. The align and OK
 * buttons both close the dialog with OK and set m_bSelectOriginFamilyInstance, which FormClosing
 * reads to decide whether to run its checks. On an accepted close it also saves the tolerance text
 * to a temp file, which the Load handler reads back, and copies edited names into the sets.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.IO;
using Autodesk.Revit.UI.Selection;
using Assist;
using Rectangle = System.Drawing.Rectangle;
namespace Transfer.CrossFloor
{
    /// <summary>
    /// 窗体
    /// </summary>
    public partial class TransformTypeForm : System.Windows.Forms.Form
    {
        //外部命令数据
        private ExternalCommandData m_revit;
        //选择集信息
        private SelectionSetManager m_selectionSetList;
        //临时文本框
        private System.Windows.Forms.TextBox m_tempTextBox = new System.Windows.Forms.TextBox();

        //左键按下选中项
        private int m_firstIndex = -1;

        //原始族是否选中
        private bool m_bSelectOriginFamilyInstance = false;

        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData">外部命令数据</param>
        /// <param name="selectionSetManager">选择集信息</param>
        public TransformTypeForm(ExternalCommandData cmdData, SelectionSetManager selectionSetManager)
        {
            //初始化窗体界面
            this.m_revit = cmdData;
            // Both fields must be assigned before InitializeData runs below, because it reads the
            // set manager and the Revit document through them.
            this.m_selectionSetList = selectionSetManager;
            // Creates the controls that InitializeData fills, so it must come first.
            InitializeComponent();
            //初始化窗体数据
            this.InitializeData();

            //参数微调
            this.m_tempTextBox.KeyDown += new KeyEventHandler(this.c_textbox_KeyDown);

            // The rename box is created with the form but has no parent until
            // listBoxSets_DoubleClick sets one, so it only shows up over a list row.
            m_tempTextBox.ImeMode = ImeMode.OnHalf;
            // Kept hidden until a double-click; Enter, Escape, a list click, Align or OK hide it
            // again.
            this.m_tempTextBox.Visible = false;
        }

        /// <summary>
        /// 初始化窗体数据
        /// </summary>
        protected void InitializeData()
        {
            //选择集列表
            foreach (SelectionSet selectionSet in m_selectionSetList.SelectionSetList)
            {
                //添加选择集列表选项
                this.listBoxSets.Items.Add(selectionSet.SetName);
            }
            //默认为最后一个
            if (this.listBoxSets.Items.Count > 0)
            {
                // Picks the last set, e.g. index 2 of three. listBoxSets has no
                // SelectedIndexChanged handler, so this does not refresh anything; the type list
                // is rebuilt by the explicit call below. With no sets the index stays -1 and later
                // guards return early.
                this.listBoxSets.SelectedIndex = this.listBoxSets.Items.Count - 1;
            }

            //转换族列表
            this.RefreshTypeList();

            //误差
            this.textBoxTolerance.Text = GlobalProperties.Resources.TransformType_m_uiTolerance;

            // Called with null arguments so the default set's elements are highlighted in Revit as
            // soon as the form opens.
            this.Documment_SelectionChanged(null, null);
        }

        /// <summary>
        /// 转换族列表
        /// </summary>
        private void RefreshTypeList()
        {
            //选中项不存在
            if (this.listBoxSets.SelectedIndex < 0)
            {
                // With no set chosen the type list keeps whatever rows it had.
                return;
            }

            // Focus moves to the type list before it is cleared and refilled for the current set.
            this.checkedListBoxTypes.Focus();

            //选择集
            SelectionSet selectionSet = this.m_selectionSetList.SelectionSetList[this.listBoxSets.SelectedIndex];
            //清除族列表选项
            this.checkedListBoxTypes.Items.Clear();

            //添加族列表选项
            for (int index = 0; index < selectionSet.TypeSelectedStateList.Count; ++index)
            {
                //族文本
                string text = selectionSet.TypeSelectedStateList[index].TheType.m_Category;
                // Each row is labelled with the entry's m_Category text alone, unless another
                // entry in the same set has the same m_Category, in which case " : " + m_Type +
                // "*" is appended. For example two entries with m_Category "Walls" and m_Type "A"
                // and "B" give "Walls : A*" and "Walls : B*", while a lone "Doors" stays "Doors".
                // Rows are added in state-list order, so row index equals state index.
                // SetItemChecked raises ItemCheck, which writes the same value back to that entry.
                SelectionSet.TypeSelectedState typeSelectedState = selectionSet.TypeSelectedStateList[index];
                //若类有多个
                if (selectionSet.TypeSelectedStateList.FindAll(state => state.TheType.m_Category.CompareTo(text) == 0).Count > 1)
                {
                    //添加类型名
                    text = text + " : " + typeSelectedState.TheType.m_Type + "*"; 
                }
                //添加列表项
                this.checkedListBoxTypes.Items.Add(text);
                //设置族选中状态
                this.checkedListBoxTypes.SetItemChecked(index, typeSelectedState.TheChecked);
            }
        }

        /// <summary>
        /// 选中的图元
        /// </summary>
        /// <returns>图元列表</returns>
        public List<Element> SelectElements()
        {
            //构件列表
            List<Element> elementList = new List<Element>();
            //选中项不存在
            if (this.listBoxSets.SelectedIndex < 0)
            {
                // No set chosen gives an empty list rather than null.
                return elementList;
            }
            //文档
            Document doc = m_revit.Application.ActiveUIDocument.Document;

            //选择集
            SelectionSet selectionSet = m_selectionSetList.SelectionSetList[this.listBoxSets.SelectedIndex];
            //构件列表
            foreach (ElementId elementId in selectionSet.SelectedElementIdList)
            {
                // Each stored id is resolved in the active document, in the set's stored order.
                Element element = null;
                // A lookup that throws only skips that id, so one bad id does not stop the rest
                // from being collected.
                try
                {
                    // A null result, such as for an id with no element in this document, is
                    // dropped by the check below.
                    element = doc.GetElement(elementId);
                }
                catch (System.Exception)
                {
                    // Moves on to the next id.
                    continue;
                }

                //构建存在
                if (null != element)
                {
                    //添加构件
                    elementList.Add(element);
                }
            }
            // Holds only ids that resolved to an element, so it can be shorter than
            // SelectedElementIdList.
            return elementList;
        }

        /// <summary>
        /// 选中的类型
        /// </summary>
        /// <returns>类型列表</returns>
        public List<CommonUnit.ComponentType> SelectedTypeList()
        {
            // Filled from the state list rather than from the check boxes; the check handlers keep
            // the two in step.
            List<CommonUnit.ComponentType> componentTypeList = new List<CommonUnit.ComponentType>();
            //选中项不存在
            if (this.listBoxSets.SelectedIndex < 0)
            {
                // No set chosen gives an empty list.
                return componentTypeList;
            }
            //选择集
            SelectionSet selectionSet = this.m_selectionSetList.SelectionSetList[this.listBoxSets.SelectedIndex];

            //族列表
            foreach (SelectionSet.TypeSelectedState typeSelectedState in selectionSet.TypeSelectedStateList)
            {
                //类型选中状态
                if(typeSelectedState.TheChecked)
                {
                    //添加类型
                    componentTypeList.Add(typeSelectedState.TheType);
                }
            }
            // Types come back in state-list order, which is also the row order of the type list.
            return componentTypeList;
        }
        
        /// <summary>
        /// 返回误差
        /// </summary>
        /// <returns>误差</returns>
        public double Tolerance()
        {
            return Transfer.Utils.Common.MMToFeet(System.Convert.ToDouble(this.textBoxTolerance.Text));
        }
        
        //全选
        private void buttonSelectAll_Click(object sender, System.EventArgs e)
        {
            //选中项不存在
            if (this.listBoxSets.SelectedIndex < 0)
            {
                // Nothing to tick when no set is chosen.
                return;
            }
            //当前强制转换对象
            SelectionSet selectionSet = this.m_selectionSetList.SelectionSetList[this.listBoxSets.SelectedIndex];
            //类型状态
            List<SelectionSet.TypeSelectedState> typeSelectedStateList = selectionSet.TypeSelectedStateList;
            //族个数
            for (int index = 0; index < this.checkedListBoxTypes.Items.Count; ++index)
            {
                //选中
                this.checkedListBoxTypes.SetItemChecked(index, true);
                //类型状态
                typeSelectedStateList[index].TheChecked = true;
            }

            //设置类型状态列表
            selectionSet.TypeSelectedStateList = typeSelectedStateList;

        }

        //全不选
        private void buttonSelectNone_Click(object sender, System.EventArgs e)
        {
            //选中项不存在
            if (this.listBoxSets.SelectedIndex < 0)
            {
                // Nothing to clear when no set is chosen.
                return;
            }

            //当前强制转换对象
            SelectionSet selectionSet = this.m_selectionSetList.SelectionSetList[this.listBoxSets.SelectedIndex];
            //类型状态
            List<SelectionSet.TypeSelectedState> typeSelectedStateList = selectionSet.TypeSelectedStateList;

            //族个数
            for (int index = 0; index < this.checkedListBoxTypes.Items.Count; ++index)
            {
                //取消选中
                this.checkedListBoxTypes.SetItemChecked(index, false);
                //类型状态
                typeSelectedStateList[index].TheChecked = false;
            }

            //设置类型状态列表
            selectionSet.TypeSelectedStateList = typeSelectedStateList;
        }

        /// <summary>
        /// 反选
        /// </summary>
        private void buttonInvert_Click(object sender, System.EventArgs e)
        {
            //选中项不存在
            if (this.listBoxSets.SelectedIndex < 0)
            {
                // Nothing to invert when no set is chosen.
                return;
            }

            //当前强制转换对象
            SelectionSet selectionSet = this.m_selectionSetList.SelectionSetList[this.listBoxSets.SelectedIndex];
            //类型状态
            List<SelectionSet.TypeSelectedState> typeSelectedStateList = selectionSet.TypeSelectedStateList;

            //族个数
            for (int index = 0; index < this.checkedListBoxTypes.Items.Count; ++index)
            {
                //相反状态选中
                bool bChecked = !this.checkedListBoxTypes.GetItemChecked(index);
                // Flips every row, e.g. ticks [true, false, true] become [false, true, false].
                // SetItemChecked raises ItemCheck, which already stores the new value, and the
                // next line sets the same value on the matching state entry.
                this.checkedListBoxTypes.SetItemChecked(index, bChecked);
                //类型状态
                typeSelectedStateList[index].TheChecked = bChecked;
            }


            //设置类型状态列表
            selectionSet.TypeSelectedStateList = typeSelectedStateList;
        }
        
        //对误差的合法性做检查
        private void textBoxTolerance_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //误差
            try
            {
                //转换成数字
                int tempValue = int.Parse(textBoxTolerance.Text);

                //检验
                if (tempValue < 0 || tempValue > 1000)
                {
                    //提示
                    MessageBox.Show(GlobalProperties.Resources.TransformTypeForm_zweidurm62cnf3UJcY1, GlobalProperties.Resources.TransformType_Title);
                    //取消
                    e.Cancel = true;
                }
            }
            catch (System.FormatException)
            {
                //提示
                MessageBox.Show(GlobalProperties.Resources.TransformTypeForm_zweidurm62cnf3UJcY1, GlobalProperties.Resources.TransformType_Title);
                //取消
                e.Cancel = true;
            }
        }
        
        //窗体加载
        private void TransformTypeForm_Load(object sender, System.EventArgs e)
        {
            //读取最后窗体误差
            this.ReadLastSetTolerance();
        }

        //窗体关闭中
        private void TransformTypeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //点击保存结果
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                //只选择宿主时,不判断选择集和族变换
                if (!m_bSelectOriginFamilyInstance)
                {
                    //选择为空
                    if (!m_bSelectOriginFamilyInstance && this.m_selectionSetList.SelectionSetList.Count < 1)
                    {
                        //提示
                        MessageBox.Show(GlobalProperties.Resources.TransformTypeForm_XuanZeJiBuNengWeiKong, GlobalProperties.Resources.TransformType_Title);
                        //不关闭窗体
                        e.Cancel = true;
                        // Returning here also skips the selection clear at the end of the method,
                        // so the set's elements stay highlighted while the dialog stays open.
                        return;
                    }

                    //选中选项个数
                    int selectedNum = 0;
                    // Counts ticked rows in the current set's type list; a single tick is enough
                    // to pass.
                    for (int i = 0; i < this.checkedListBoxTypes.Items.Count; ++i)
                    {
                        // Reads the row's tick directly from the control rather than from the
                        // state list.
                        if (this.checkedListBoxTypes.GetItemChecked(i) == true)
                        {
                            // Counts each ticked row once.
                            ++selectedNum;
                        }
                    }
                    //为0
                    if (selectedNum == 0)
                    {
                        //提示
                        MessageBox.Show(GlobalProperties.Resources.TransformTypeForm_QingXuanZeHuoDuXieQieXingXingShi, GlobalProperties.Resources.TransformType_Title);
                        //不关闭窗体
                        e.Cancel = true;
                        // As above, returning leaves the Revit selection in place, and the
                        // tolerance file and set names stay unchanged until an accepted close gets
                        // past these checks.
                        return;
                    }
                }

                //记录上次变换误差
                this.WriteLastSetTolerance();

                //选择集个数
                for (int setIndex = 0; setIndex < this.listBoxSets.Items.Count; ++setIndex)
                {
                    //名称修改
                    this.m_selectionSetList.SelectionSetList[setIndex].SetName = this.listBoxSets.Items[setIndex].ToString();
                }
            }

            //清空选择集
            RevitVersionFuncs.ClearSelection(this.m_revit.Application.ActiveUIDocument.Selection);
        }

        /// <summary>
        /// 读取上次变换误差
        /// </summary>
        private void ReadLastSetTolerance()
        {
            //路径
            string path = System.IO.Path.GetTempPath() + "/ConvertFamily.txt";
            //不存在
            if (!File.Exists(path))
                return;
            //打开文件
            FileStream fs = new FileStream(path, FileMode.Open);
            // Reads only the first line of the temp-folder file ConvertFamily.txt that
            // WriteLastSetTolerance writes. It replaces the default tolerance set in
            // InitializeData, because Load runs after the constructor.
            StreamReader sr = new StreamReader(fs);
            //设置指针
            sr.BaseStream.Seek(0, SeekOrigin.Begin);
            //读取第一行
            this.textBoxTolerance.Text = sr.ReadLine();

            // Closing the reader also closes the FileStream it wraps.
            sr.Close();
            // The stream is already closed by the reader, so this call adds no further effect.
            fs.Close();
        }

        /// <summary>
        /// 记录上次变换误差
        /// </summary>
        private void WriteLastSetTolerance()
        {
            // FileMode.Create truncates an existing file, so the file only ever holds the latest
            // tolerance text as its single line.
            FileStream fs = new FileStream(System.IO.Path.GetTempPath() + "/ConvertFamily.txt", FileMode.Create);
            //开始写入
            StreamWriter sw = new StreamWriter(fs);
            //写入
            sw.WriteLine(this.textBoxTolerance.Text);
            //清空缓冲区
            sw.Flush();
            //关闭流
            sw.Close();
            // The writer has already closed the stream beneath it.
            fs.Close();
        }
        
        /// <summary>
        /// 选择当前选择集中的图元
        /// </summary>
        private void Documment_SelectionChanged(object sender, System.EventArgs e)
        {
            //选中
            Selection selection = this.m_revit.Application.ActiveUIDocument.Selection;

            //1.选中类型状态
            List<CommonUnit.ComponentType>  componentTypeList = this.SelectedTypeList();
            //2.选中图元
            List<Element> elementList = this.SelectElements();

            //选择图元
            RevitVersionFuncs.SetSelection(selection, elementList);
        }

        /// <summary>
        /// 判断图元和族列表中是否有该图元的族
        /// </summary>
        /// <param name="element">图元</param>
        /// <param name="typeList">族列表</param>
        /// <returns>是否有该图元的族</returns>
        private bool HasComponentType(Element element, List<CommonUnit.ComponentType> typeList)
        {
            //需要选择的类型
            CommonUnit.ComponentType elementTyep = new CommonUnit.ComponentType(element.GetType().Name, element.Category.Name);

            //判断是否在族列表中
            int index = typeList.FindIndex(componentType => componentType.IsEquals(elementTyep));
            //元素没有相同族
            if (index < 0)
            {
                // The key is built from the element's runtime .NET class name and its category
                // name, and compared using ComponentType.IsEquals; no match means the element's
                // type is not in the list.
                return false;
            }

            // At least one list entry matched the element's type.
            return true;
        }

        //修改选中族
        private void checkedListBoxTypes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //选中项不存在
            if (this.listBoxSets.SelectedIndex < 0)
            {
                // There is no state list to sync when no set is chosen.
                return;
            }

            //选择集
            SelectionSet selectionSet = this.m_selectionSetList.SelectionSetList[this.listBoxSets.SelectedIndex];
            //类型状态
            List<SelectionSet.TypeSelectedState> typeSelectedStateList = selectionSet.TypeSelectedStateList;

            //族个数
            for (int index = 0; index < this.checkedListBoxTypes.Items.Count; ++index)
            {
                //选中状态
                bool bChecked = this.checkedListBoxTypes.GetItemChecked(index);
                //类型状态
                typeSelectedStateList[index].TheChecked = bChecked;
            }

            //设置类型状态列表
            selectionSet.TypeSelectedStateList = typeSelectedStateList;

            //选中图元
            this.Documment_SelectionChanged(null, null);
        }

        //勾选状态即将改变
        private void checkedListBoxTypes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            //选中项不存在
            if (this.listBoxSets.SelectedIndex < 0)
            {
                // ItemCheck fires before GetItemChecked shows the change, so the state is taken
                // from e.NewValue: a row being ticked stores true, and unticked or Indeterminate
                // stores false.
                return;
            }

            //选择集
            SelectionSet selectionSet = this.m_selectionSetList.SelectionSetList[this.listBoxSets.SelectedIndex];
            //类型状态
            selectionSet.TypeSelectedStateList[e.Index].TheChecked = e.NewValue == CheckState.Checked;
        }

        //选择列表绘制
        private void listBoxSets_DrawItem(object sender, DrawItemEventArgs e)
        {
            // With OwnerDrawFixed the control paints nothing itself; this fills the row with the
            // highlight colour when the row is selected.
            e.DrawBackground();
            // Draws the focus frame around the current row.
            e.DrawFocusRectangle();

            //选中项不存在
            if (e.Index < 0)
            {
                // Index is -1 when the list has no items, so only the background is painted.
                return;
            }

            // Draws the set name with e.ForeColor, so the text stays readable on the selection
            // highlight.
            e.Graphics.DrawString(listBoxSets.Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds);
        }

        //按下键
        private void c_textbox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the edit to the row that is selected now, not to m_firstIndex.
            if (e.KeyCode == Keys.Enter)
            {
                // A blank or whitespace-only name is ignored and the row keeps its old name.
                // Either way the box is hidden. The new name reaches SelectionSetList only on an
                // accepted close.
                if (m_tempTextBox.Text.Trim().CompareTo("") != 0 && this.listBoxSets.SelectedIndex >= 0)
                    listBoxSets.Items[this.listBoxSets.SelectedIndex] = m_tempTextBox.Text;

                // Hidden whether or not the name was accepted.
                m_tempTextBox.Visible = false;
            }
            // Escape discards the edit; the row keeps its text.
            if (e.KeyCode == Keys.Escape)
            {
                // Hiding without writing leaves the row as it was.
                m_tempTextBox.Visible = false;
            }
        }

        /// <summary>
        /// 隐藏多余文本框
        /// </summary>
        private void HideAdditionalTextBox()
        {
            //文本框已经显现
            if (m_tempTextBox.Visible)
            {
                //左键按下选中项存在
                if (m_firstIndex != -1 && m_tempTextBox.Text.Trim().CompareTo("") != 0)
                {
                    // Commits to the row recorded at double-click time, so a click that changed
                    // the selection still renames the row that was being edited. Whitespace-only
                    // text is discarded.
                    listBoxSets.Items[m_firstIndex] = m_tempTextBox.Text;
                }

                // Hides the box whether or not a name was written.
                m_tempTextBox.Visible = false;
            }
        }

        //选择列表按下键
        private void listBoxSets_MouseClick(object sender, MouseEventArgs e)
        {
            //隐藏多余文本框
            this.HideAdditionalTextBox();

            //选中项存在
            if (this.listBoxSets.SelectedIndex >= 0)
            {
                //刷新族列表
                this.RefreshTypeList();
                //选中类型对应图元
                this.Documment_SelectionChanged(null, null);
            }

            //第一次按下
            m_firstIndex = -1;
        }

        /// <summary>
        /// 修改选择集名称
        /// </summary>
        /// <param name="sender">发送对象</param>
        /// <param name="e">事件信息</param>
        private void listBoxSets_DoubleClick(object sender, System.EventArgs e)
        {
            //选中项不存在
            if (this.listBoxSets.SelectedIndex < 0)
            {
                // A double-click on empty space with nothing selected opens no editor.
                return;
            }
            //选中项
            int selectCount = this.listBoxSets.SelectedIndex;

            //选择集名称
            string selectName = this.listBoxSets.Items[selectCount].ToString();
            //矩形
            Rectangle selectItemRect = this.listBoxSets.GetItemRectangle(selectCount);

            //允许多行输入
            //父窗体
            this.m_tempTextBox.Parent = this.listBoxSets;
            // Since the parent is listBoxSets, the row rectangle is already in the list's
            // coordinates, so the box sits exactly over the row being renamed.
            this.m_tempTextBox.Bounds = selectItemRect;
            // A single-line TextBox sizes its height to its font, so Multiline lets the box take
            // the row height set through Bounds.
            this.m_tempTextBox.Multiline = true;
            //设置可见
            this.m_tempTextBox.Visible = true;
            //文本
            this.m_tempTextBox.Text = selectName;
            //焦点
            this.m_tempTextBox.Focus();
            //全选
            this.m_tempTextBox.SelectAll();
            //记录选中索引
            this.m_firstIndex = selectCount;

            //刷新族列表
            this.RefreshTypeList();
            //选中类型对应图元
            this.Documment_SelectionChanged(null, null);
        }

        /// <summary>
        /// 执行对齐
        /// </summary>
        /// <param name="sender">发送对象</param>
        /// <param name="e">事件信息</param>
        private void buttonAlign_Click(object sender, System.EventArgs e)
        {
            //隐藏多余文本框
            this.HideAdditionalTextBox();

            //只选择宿主
            m_bSelectOriginFamilyInstance = true;
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender">发送对象</param>
        /// <param name="e">事件信息</param>
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            //隐藏多余文本框
            this.HideAdditionalTextBox();

            //转换族
            m_bSelectOriginFamilyInstance = false;
        }
    }
}
