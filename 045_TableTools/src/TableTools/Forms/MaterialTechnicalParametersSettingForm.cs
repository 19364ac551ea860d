/*
 * Shows one grid row per family category that has at least one attribute, pairing the category
 * name with its chosen attribute combination rendered as a single joined string. The constructor
 * filters the categories, keeps the caller's combination list by reference and fills the grid.
 * Double-clicking a row opens CombinationOfAttributesForm; on OK the category's entry in that same
 * list is added or updated and the row's second cell is redrawn. Because the list is shared, the
 * caller sees every accepted edit, even if this dialog itself is then closed with Cancel.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace TableTools.Forms
{
    public partial class MaterialTechnicalParametersSettingForm : Form
    {
        /// <summary>
        /// Row i of the grid corresponds to element i here; the grid forbids adding, deleting and
        /// sorting rows, which keeps that mapping intact for the double-click handler.
        /// </summary>
        private List<DataDefine.CombinationOfAttributes> allAttributesListOfCategoryList = new List<DataDefine.CombinationOfAttributes>();
        private List<DataDefine.CombinationOfAttributes> currentCombinationList = new List<DataDefine.CombinationOfAttributes>();
        private string currentColumnName = "";

        //CombinationOfAttributes
        public List<DataDefine.CombinationOfAttributes> CurrentCombinationList => currentCombinationList;//用户选择的族类型对应的属性灵活组合设置

        public MaterialTechnicalParametersSettingForm(List<DataDefine.CombinationOfAttributes> allAttributesListOfCategory, List<DataDefine.CombinationOfAttributes> currentCombinationList, string currentColumnName)
        {
            InitializeComponent();
            foreach (DataDefine.CombinationOfAttributes item in allAttributesListOfCategory)
            {
                // Categories without attributes get no row, so they cannot be configured in this
                // dialog.
                if (item.AttributesName.Count >= 1)
                {
                    allAttributesListOfCategoryList.Add(item);
                }
            }
            // Stores the caller's list object itself, not a copy, so additions and updates made
            // here are visible to the caller.
            this.currentCombinationList = currentCombinationList;
            this.currentColumnName = currentColumnName;
            // Runs after both fields are set, because the second column reads
            // currentCombinationList and the tooltips use currentColumnName.
            RefreshDataGridView();
        }

        /// <summary>
        /// 刷新显示
        /// </summary>
        private void RefreshDataGridView()
        {
            //展示构件-已选择属性
            for (int i = 0; i < allAttributesListOfCategoryList.Count; i++)
            {
                DataGridViewRow dataGridViewRow = new DataGridViewRow();
                DataGridViewTextBoxCell dataGridViewTextBoxCell = new DataGridViewTextBoxCell();
                string name = allAttributesListOfCategoryList[i].CategoryName;//类型名
                dataGridViewTextBoxCell.Value = name;//显示类型名称
                dataGridViewTextBoxCell.ToolTipText = "点击修改该" + this.currentColumnName + "下各族类别中属性的组合模式";//提示信息
                dataGridViewRow.Cells.Add(dataGridViewTextBoxCell);//添加到表格中

                DataGridViewTextBoxCell dataGridViewTextBoxCell2 = new DataGridViewTextBoxCell();
                // Empty when the category has no saved combination yet.
                string currentAttributes = GetCurrentCombinationOfAttributesByCategoryName(name);//已选属性集合-默认
                dataGridViewTextBoxCell2.Value = currentAttributes;
                dataGridViewTextBoxCell2.ToolTipText = "点击修改该" + this.currentColumnName + "下各族类别中属性的组合模式";
                dataGridViewRow.Cells.Add(dataGridViewTextBoxCell2);//添加到表格中
                this.DataGridView_AttributesSet.Rows.Add(dataGridViewRow);
            }
        }

        /// <summary>
        /// 获取当前类型-已选属性名称
        /// </summary>
        /// <param name="categoryName">族类型名称</param>
        /// <returns></returns>
        private string GetCurrentCombinationOfAttributesByCategoryName(string categoryName)
        {
            string currentAttributes = "";//属性名称集合
            // Takes the first entry whose CategoryName compares equal; later duplicates are
            // ignored.
            int index = currentCombinationList.FindIndex(a => a.CategoryName.CompareTo(categoryName) == 0);
            if (index != -1)
            {
                DataDefine.CombinationOfAttributes currentCombination = currentCombinationList[index];
                for (int i = 0; i < currentCombination.AttributesName.Count; i++)
                {
                    // Delimiter[i] sits between name i and name i+1, and the last name gets none;
                    // names A, B, C with delimiters "-" and "/" give "A-B/C". Delimiter therefore
                    // needs at least Count-1 entries.
                    if (i == currentCombination.AttributesName.Count - 1)
                    {
                        currentAttributes += currentCombination.AttributesName[i];
                    }
                    else
                    {
                        currentAttributes += currentCombination.AttributesName[i] + currentCombination.Delimiter[i];
                    }
                }
            }
            return currentAttributes;
        }

        /// <summary>
        /// 双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModificationAttributesSetForEachCategory_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            if (dataGridView.CurrentCell == null)
            {
                return;
            }
            // The row comes from the current cell rather than e.RowIndex, and indexes the filtered
            // list through the row-order mapping.
            DataDefine.CombinationOfAttributes combinationOfAttributesSelected = allAttributesListOfCategoryList[dataGridView.CurrentCell.RowIndex];
            // Stays null when the category has no saved combination, and is passed to the editor
            // as null in that case.
            DataDefine.CombinationOfAttributes combinationOfAttributesAlreadySelected = null;
            if (currentCombinationList.Count > 0)
            {
                string categoryType = dataGridView.CurrentRow.Cells[0].Value.ToString();
                int index = currentCombinationList.FindIndex(a => a.CategoryName.CompareTo(categoryType) == 0);
                if (index != -1)
                {
                    combinationOfAttributesAlreadySelected = currentCombinationList[index];
                }
            }
            using (CombinationOfAttributesForm combinationOfAttributesForm = new CombinationOfAttributesForm(combinationOfAttributesSelected, combinationOfAttributesAlreadySelected))
            {
                string categoryType = dataGridView.CurrentRow.Cells[0].Value.ToString();
                combinationOfAttributesForm.Text = "族类型:" + categoryType + "----" + this.currentColumnName + ":" + combinationOfAttributesForm.Text;
                // On Cancel nothing is changed, neither the list nor the grid.
                if (combinationOfAttributesForm.ShowDialog(this) == DialogResult.OK)
                {
                    List<string> combinationOfAttributes = new List<string>();
                    List<string> delimiter = new List<string>();
                    // The editor fills both lists in place; they are paired the same way
                    // GetCurrentCombinationOfAttributesByCategoryName expects.
                    combinationOfAttributesForm.GetCombinationOfAttributes(ref combinationOfAttributes, ref delimiter);
                    // Looked up again because the earlier lookup is skipped when the list is
                    // empty; a category seen for the first time gets a new entry instead of an
                    // update.
                    int index = currentCombinationList.FindIndex(a => a.CategoryName.CompareTo(categoryType) == 0);
                    if (index == -1)
                    {
                        DataDefine.CombinationOfAttributes combinationOfAttributesNew = new DataDefine.CombinationOfAttributes(categoryType, combinationOfAttributes, delimiter);
                        currentCombinationList.Add(combinationOfAttributesNew);
                    }
                    else
                    {
                        currentCombinationList[index].SetAttributes2ndDelimiter(combinationOfAttributes, delimiter);
                    }
                    string currentAttributes = GetCurrentCombinationOfAttributesByCategoryName(categoryType);
                    // Only this row's second cell is rewritten, from the updated entry, so the
                    // other rows stay as they were.
                    dataGridView.CurrentRow.Cells[1].Value = currentAttributes;
                }
            }
        }
    }
}
