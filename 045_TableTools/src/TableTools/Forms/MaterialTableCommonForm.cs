/*
 * Lets the user bind each effective header cell of a statistical table to a component category.
 * For cells bound to MSG.NULL, it also lets the user set combinations of technical parameters. The
 * constructor stores its inputs, resolves the template path, fills the binding grid through Init
 * and attaches a Previewer to the preview group box. Importing a header replaces
 * theTableInfos.Head and rebuilds the grid. The preview is drawn from the header when message 1125
 * arrives with WParam 1. Grid edits and the parameter dialog write directly into the header cells'
 * Keys, so callers read the bindings back through TheTableInfos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using TableTools.DataDefine;
using TableTools.Kits;

using Utility = TopologySearch.LoopSearch.Common;
using TableCreator = TableTools.Creator.TableCreator;
using Autodesk.Revit.UI;
using Assist;
using System.IO;
using TableTools.Forms;
using WeldeRex;
using MaterialImport;

namespace TableTools.Forms
{
	/// <summary>
	/// 材料统计通用窗口基类(自定义材料统计的窗口从该类继承)
	/// </summary>
	public partial class MaterialTableCommonForm : Form
	{
		/// <summary>
		/// Passed on to TableCreator, the header selection dialog and MaterialTableImporter; the
		/// form never checks it for null.
		/// </summary>
		private ExternalCommandData cmdData = null;
		/// <summary>
		/// Decides which import path ImportTableHead takes; any value other than TT_FAMILY or
		/// TT_EXCEL only rebuilds the grid.
		/// </summary>
		private MaterialProgramInfos._Tag_TemplateType templateType;		// 当前加载的模板类型
		private string templatePath = "";									// 当前加载的模板路径
		private string currentTemplateDirPath = "";							// 当前模板路径对应的目录路径
		/// <summary>
		/// Shared state: DefWndProc draws its Head, ReBuildTableHeadCellsBindInfo reads it, and the
		/// grid handlers mutate the Keys of its effective row cells.
		/// </summary>
		private TableInfos theTableInfos = null;
		/// <summary>
		/// Entries with no attribute names become the category combo choices; in CellClick every
		/// entry is also filtered by the checked categories.
		/// </summary>
		private List<CombinationOfAttributes> totalTechParams = new List<CombinationOfAttributes>();
		/// <summary>
		/// Its checked items define the current statistics range when the technical parameter
		/// dialog is opened.
		/// </summary>
		private CheckedListBox checkedListBoxProRange = null;

		// 支持材料统计程序
		private WeldeRex.SubjectType subject;
        private Previewer previewer;

        /// <summary>
        /// Returns the same instance the form edits, so the caller sees every binding made here
        /// without any copying.
        /// </summary>
        public TableInfos TheTableInfos { get { return theTableInfos; } }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData">Revit命令数据</param>
        /// <param name="tableInfos">构件表格信息</param>
        /// <param name="checkedListBox">构件范围</param>
        /// <param name="categoryInfos">构件范围内的所有技术参数</param>
        public MaterialTableCommonForm(ExternalCommandData cmdData, TableInfos tableInfos, CheckedListBox checkedListBox,
																	List<CombinationOfAttributes> categoryInfos,
																	MaterialProgramInfos._Tag_TemplateType templateType,
																	string templatePath,
																	WeldeRex.SubjectType subjectType)
		{
			this.cmdData = cmdData;
			this.theTableInfos = tableInfos;
			this.checkedListBoxProRange = checkedListBox;

			this.totalTechParams = categoryInfos;

			this.templateType = templateType;
			this.subject = subjectType;
			// A path that does not exist, such as an empty string, falls back to the default
			// template of the current subject.
			if (File.Exists(templatePath))
				this.templatePath = templatePath;
			else
				this.templatePath = GetTemplatePath();
			// Every subject yields the same directory name; it is only used in the message shown
			// when no header family is loaded.
			this.currentTemplateDirPath = GetTemplateDirPath();

			// Must run before Init, because Init fills the grid control created here.
			InitializeComponent();		// 窗口类包含的组件在此初始化

			Init();

            // Places the preview area inside the group box at 5,15 with size 540x244, just left of
            // the grid, which starts at x 550.
            previewer = new Previewer(this, groupBoxPreview, 5, 15, 540, 244, 1u);
            // Mouse wheel events on the form are forwarded so the previewer can react to them.
            this.MouseWheel += new MouseEventHandler(previewer.MouseWheel);
        }
		/// <summary>
		/// 默认模板
		/// </summary>
		private string GetTemplatePath()
		{
			string path = "";

			// ST_MEPPS and ST_OLPS each have their own template file; any other subject gets the
			// third template, appended to the application root path.
			if (subject == WeldeRex.SubjectType.ST_MEPPS)
			{
				path = AssistFunc.GetAppRootPath() + "模板/机电材料统计模板.hz";
			}
			else if (subject == WeldeRex.SubjectType.ST_OLPS)
			{
				path = AssistFunc.GetAppRootPath() + "模板/室外管线材料统计模板.hz";
			}
			else
			{
				path = AssistFunc.GetAppRootPath() + "模板/绿化亮化材料统计模板.hz";
			}

			return path;
		}
		/// <summary>
		/// 默认模板所在的目录
		/// </summary>
		/// <returns></returns>
		private string GetTemplateDirPath()
		{
			string path = "";

			if (subject == WeldeRex.SubjectType.ST_MEPPS)
			{
				path = "模板";
			}
			else if (subject == WeldeRex.SubjectType.ST_OLPS)
			{
				path = "模板";
			}
			else
			{
				path = "模板";
			}

			return path;
		}
		/// <summary>
		/// 窗口的DefWndProc过程
		/// </summary>
		/// <param name="m"></param>
		protected override void DefWndProc(ref Message m)
		{
			// Message 1125 never reaches base.DefWndProc, even when WParam is not 1; every other
			// message is passed through.
			switch (m.Msg)
			{
				// 绘制预览图片
				case 1125:
                    {
                        if (m.WParam == (IntPtr)1)
						{
							if (theTableInfos.IsNull()) return;

							TableTools.Kits.TableDrawingKitForPicture tableDrawOnPic = new TableDrawingKitForPicture(theTableInfos.Head, theTableInfos.FontHeight());
							// Exceptions from drawing are swallowed, so the previewer still
							// receives whatever curves and texts the kit holds afterwards.
							try
							{
								tableDrawOnPic.Drawing();
							}
							catch (Exception) { }
							previewer.Curves = tableDrawOnPic.Curves;
							previewer.TextNotes = tableDrawOnPic.Texts;
							previewer.FontName = theTableInfos.FontName();
							// The font height is given in millimetres and converted to feet for
							// the previewer.
							previewer.FontHeight = Utility.MMToFeet(theTableInfos.FontHeight());
						}
					}
					break;
				default:
					base.DefWndProc(ref m);
					break;
			}
		}
        /// <summary>
        /// 导入表格页眉
        /// </summary>
        private void ImportTableHead(object sender, EventArgs e)
		{
			if (templateType == MaterialProgramInfos._Tag_TemplateType.TT_FAMILY)
			{	// 使用程序默认模版(Revit工程项目中载入的表头族)
				ImportTableHeadFromDefaultTemplate();
			}
			else if (templateType == MaterialProgramInfos._Tag_TemplateType.TT_EXCEL)
			{	// 用户自定义的模版(外部Excel文本文件)
				ImportTableHeadFromUserDefinedTemplate();
			}

			// Runs after either import path, even when the user cancelled, so the grid is always
			// rebuilt from the current header.
			Init();
		}
        /// <summary>
        /// 加载默认模板并返回页眉数据
        /// </summary>
        private void ImportTableHeadFromDefaultTemplate()
		{
			// Looks up the header family types of the "StaticalTable" kind loaded in the Revit
			// project; an empty list shows a message and stops the import.
			List<SymbolTypeHeadInfos> symbolHeadInfos = TableCreator.GetHeadSymbolTypeList(cmdData, "StaticalTable");
			if (symbolHeadInfos.Count == 0)
			{
				MessageBox.Show("Project has currently loaded" + currentTemplateDirPath + "No table head selected.", "Message");
				return;
			}

			using (SelectTableHeaderForm dlg = new SelectTableHeaderForm(cmdData, symbolHeadInfos, theTableInfos.FontName(), theTableInfos.FontHeight(), theTableInfos.FontWidthScale()))
			{
				if (dlg.ShowDialog(this) != DialogResult.OK) return;
				new MaterialTableImporter(cmdData);
				// Replacing the header discards the old cells and their Keys, so the grid rebuild
				// matches categories afresh.
				theTableInfos.Head = dlg.SelectTableHead;
			}

			Refresh();
		}
        /// <summary>
        /// 加载用户自定义模板并返回页眉数据
        /// </summary>
        private void ImportTableHeadFromUserDefinedTemplate()
		{
			OpenFileDialog file_dialog = new OpenFileDialog();

			string directory;
			// The dialog starts in the folder before the last backslash; without any backslash,
			// the whole template path is used as the initial directory.
			int index = templatePath.LastIndexOf("\\");
			if (index != -1)
			{
				directory = templatePath.Substring(0, index) + "\\";
				file_dialog.InitialDirectory = directory;
			}
			else
			{
				directory = templatePath;
				file_dialog.InitialDirectory = templatePath;
			}

			// Only .hz template files can be picked.
			file_dialog.Filter = "自定义统计表模板|*.hz";
			file_dialog.RestoreDirectory = true;
			file_dialog.FilterIndex = 1;

			if (file_dialog.ShowDialog(this) != DialogResult.OK) return;

			using (ImportExcelTableHeadForm dlg = new ImportExcelTableHeadForm(file_dialog.FileName, theTableInfos.FontName(), theTableInfos.FontHeight(), theTableInfos.FontWidthScale()))
			{
				if (dlg.ShowDialog(this) != DialogResult.OK) return;
				new MaterialTableImporter(cmdData);
				theTableInfos.Head = dlg.SelectTableHead;
			}
			Refresh();
		}
        /// <summary>
        /// 初始化绑定值
        /// </summary>
        private void Init()
		{
			ReBuildTableHeadCellsBindInfo();
		}
        /// <summary>
        /// 初始化表格页眉项的绑定值
        /// </summary>
        private void ReBuildTableHeadCellsBindInfo()
		{
			// Grid rows are rebuilt in the same order as GetEffectiveRow, so a row index also
			// indexes the header cell; the handlers below rely on this.
			dataGridView_TableHeadItemsBindInfo.Rows.Clear();

			if (theTableInfos.Head.IsNull()) return;

			List<string> CategoriesName = new List<string>();
			// Only categories without attribute names are offered as binding choices.
			foreach (CombinationOfAttributes item in totalTechParams)
			{
				if (item.AttributesName.Count <= 0)
				{
					string theCategoryName = item.CategoryName;
					CategoriesName.Add(theCategoryName);
				}
			}

			List<TableHeadCell> cells = theTableInfos.Head.GetEffectiveRow();
			int logCount = 1;
			for (int i = 0; i < cells.Count; i++)
			{
				DataGridViewRow row = new DataGridViewRow();

				DataGridViewTextBoxCell cellProName = new DataGridViewTextBoxCell();
				string theCellValue = cells[i].Value;
				cellProName.Value = theCellValue;
				row.Cells.Add(cellProName);

				DataGridViewComboBoxCell cellCatBindName = new DataGridViewComboBoxCell();
				foreach (string item in CategoriesName)
				{
					cellCatBindName.Items.Add(item);
				}
				string curtValue = "";
				// There are three cases. With no Key, the cell is auto-matched and gets a new Key.
				// With an empty KeyName, it is auto-matched and only the name is filled in.
				// Otherwise the stored name is shown as it is. Auto-matching writes into the
				// header itself, and with no match curtValue stays empty.
				if (cells[i].Key == null)
				{	// 模板不包括映射关系时,自动匹配
					int index = GetBestMatchBuiltInCategoryIndex(theCellValue, CategoriesName);
					if (index > -1)
					{
						curtValue = cellCatBindName.Items[index].ToString();
						cellCatBindName.Value = curtValue;
						cells[i].Key = new TableHeadCellKey(curtValue);
					}
				}
				else if (cells[i].Key.KeyName.CompareTo("") == 0)	// “映射名称/构件类别”
				{	// 模板包括“映射名称”,自动匹配
					int index = GetBestMatchBuiltInCategoryIndex(theCellValue, CategoriesName);
					if (index > -1)
					{
						curtValue = cellCatBindName.Items[index].ToString();
						cellCatBindName.Value = curtValue;
						cells[i].Key.KeyName = curtValue;
					}
				}
				else
				{
					curtValue = cells[i].Key.KeyName;
					cellCatBindName.Value = curtValue;
				}
				row.Cells.Add(cellCatBindName);

				DataGridViewDisableButtonCell cellTechParam = new DataGridViewDisableButtonCell();
				// 用户定义数值的可见状态
				if (curtValue.CompareTo(MSG.NULL) == 0)
				{
					cellTechParam.Value = "设置";
					cellTechParam.ToolTipText = "begin adjust the parameter value for a construction element.";
					cellTechParam.FlatStyle = FlatStyle.Standard;
					cellTechParam.Enabled = true;
				}
				else
				{
					cellTechParam.Value = "";
					cellTechParam.ToolTipText = "";
					cellTechParam.FlatStyle = FlatStyle.Flat;
					cellTechParam.Enabled = false;
				}
				row.Cells.Add(cellTechParam);

				dataGridView_TableHeadItemsBindInfo.Rows.Add(row);

				logCount++;
			}
		}
        /// <summary>
        /// 自动匹配构件
        /// </summary>
        private int GetBestMatchBuiltInCategoryIndex(string cellValue, List<string> binCategoryName)
		{
			// Full-width colons are removed from both sides. The first category where either
			// string contains the other wins; otherwise the last entry equal to MSG.NULL is used,
			// or -1. Example: "Pipe：" becomes "Pipe", and with ["Valve","Pipe Fitting"] it returns
			// 1; an empty cell value matches index 0 whenever the list is not empty.
			string curHeadName = cellValue.Replace("：", "");
			string marsType = MSG.NULL;

			int i = 0;
			int rangeNum = -1;
			for (; i < binCategoryName.Count; i++)
			{
				string json_str = binCategoryName[i];
				json_str = json_str.Replace("：", "");
				if (curHeadName.Contains(json_str) || json_str.Contains(curHeadName))
				{
					return i;
				}
				else if (json_str.CompareTo(marsType) == 0)
				{
					rangeNum = i;
				}
			}

			return rangeNum;
		}
        /// <summary>
        /// 设置“构件类别”单元面板
        /// </summary>
        private void dataGridView_TableHeadItemsBindInfo_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			System.Windows.Forms.ComboBox combo = e.Control as System.Windows.Forms.ComboBox;
			if (combo != null)
			{
				// Hooks the category combo's editing control, so a new selection updates the
				// header Key and the button in the same row.
				combo.SelectedIndexChanged += new EventHandler(TableHeadItems_SelectedIndexChanged);
			}
		}
        /// <summary>
        /// 表格页眉项绑定值改变时,更新技术参数按钮状态
        /// </summary>
        private void TableHeadItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The row comes from the grid's current cell. Choosing MSG.NULL leaves the Key
            // unchanged and only enables the button; the Key is replaced once the parameter dialog
            // is confirmed.
            int rowindex = dataGridView_TableHeadItemsBindInfo.CurrentCell.RowIndex;
            string combValue = (sender as System.Windows.Forms.ComboBox).Text;
            if (combValue.CompareTo(TableTools.Kits.MSG.NULL) != 0)
            {
                theTableInfos.Head.GetEffectiveRow()[rowindex].Key = new TableHeadCellKey(combValue);
                // Cells[2] is the TechParams button column.
                DataGridViewDisableButtonCell c = dataGridView_TableHeadItemsBindInfo.Rows[rowindex].Cells[2] as DataGridViewDisableButtonCell;
                if (c != null)
                {
                    c.Value = "";
                    c.ToolTipText = "";
                    c.FlatStyle = FlatStyle.Flat;
                    c.Enabled = false;
                }
            }
            else
            {
                DataGridViewDisableButtonCell c = dataGridView_TableHeadItemsBindInfo.Rows[rowindex].Cells[2] as DataGridViewDisableButtonCell;
                if (c != null)
                {
                    c.Value = "设置";
                    c.ToolTipText = "begin adjust the parameter value for a construction element.";
                    c.FlatStyle = FlatStyle.Standard;
                    c.Enabled = true;
                }
            }
        }
        /// <summary>
        /// 技术参数值按钮动作
        /// </summary>
        void dataGridView_TableHeadItemsBindInfo_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			int columnindex = e.ColumnIndex;
			// Column 2 is the button column; a click still raises CellClick when the button is
			// disabled, so the binding is checked against MSG.NULL before anything else.
			if (columnindex == 2)
			{
				object bindValue = (dataGridView_TableHeadItemsBindInfo.CurrentRow.Cells[1] as DataGridViewComboBoxCell).Value;
				if (bindValue == null) return;
				string binTableTitlePropertyType = bindValue.ToString();
				if (binTableTitlePropertyType.CompareTo(TableTools.Kits.MSG.NULL) != 0) return;

				// 1.获取当前统计范围下的构件名称
				List<string> categoryName = new List<string>();
				// Collects the display text of every checked component category.
				for (int i=0; i< checkedListBoxProRange.CheckedItems.Count; i++)
				{
					string json_str = checkedListBoxProRange.GetItemText(checkedListBoxProRange.CheckedItems[i]);
					categoryName.Add(json_str);
				}
				// 2.根据当前统计范围查找技术参数
				List<CombinationOfAttributes> totalTechParamsInCurCategories = new List<CombinationOfAttributes>();
				foreach (CombinationOfAttributes catInfo in totalTechParams)
				{
					// Keeps only the parameter sets whose CategoryName exactly equals a checked
					// category.
					if (categoryName.FindIndex(r => r.CompareTo(catInfo.CategoryName) == 0) >= 0)
					{
						totalTechParamsInCurCategories.Add(catInfo);
					}
				}

				// 3.绑定技术参数值项
				int curTableTitlePropertyIndex = dataGridView_TableHeadItemsBindInfo.CurrentCell.RowIndex;
				// The cell's existing combinations are passed to the dialog so they can be edited.
				List<CombinationOfAttributes> curTableTitlePropertyBindValue = theTableInfos.Head.GetEffectiveRow()[curTableTitlePropertyIndex].Key.CombinationOfAttributes;
				string tabTitleName = dataGridView_TableHeadItemsBindInfo.CurrentRow.Cells[0].Value.ToString();
				MaterialTechnicalParametersSettingForm dlg = new MaterialTechnicalParametersSettingForm(totalTechParamsInCurCategories, curTableTitlePropertyBindValue, tabTitleName);
				dlg.Text = "技术参数值范围(组合名称：" + tabTitleName + "），" + dlg.Text;
				if (dlg.ShowDialog(this) != DialogResult.OK) return;

				// On OK, the Key is replaced by a new MSG.NULL key that carries the combinations
				// chosen in the dialog.
				theTableInfos.Head.GetEffectiveRow()[curTableTitlePropertyIndex].Key = new TableHeadCellKey(MSG.NULL);
				theTableInfos.Head.GetEffectiveRow()[curTableTitlePropertyIndex].Key.CombinationOfAttributes = dlg.CurrentCombinationList;
			}
		}
        /// <summary>
        /// 当窗口关闭时,释放组件资源
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// Releases designer components only on an explicit dispose, then lets the base form
			// release the window.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

    }
}
