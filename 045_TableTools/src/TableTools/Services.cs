/*
 * Provides a static entry point, TableInterface, through which table-related Revit commands are
 * run. Each entry point builds a fresh command, legend or drawing helper from the
 * ExternalCommandData and returns that helper's Revit Result. Most wrappers catch any exception,
 * show its text in a message box titled for the command, and return Result.Cancelled so the
 * exception does not reach Revit. The general-table overloads first turn row and column counts
 * plus cell lists into a TableInfos, then draw or export it. ImportTableCell, ImportTableRow and
 * ImportMaterialTableInfos nest cells into rows and rows into the data that DrawMaterialTable and
 * ExportMaterialTable pass on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using WeldeRex;
using ZalreNor.WinForm;
using WelviVio.Controls;
using Autodesk.Revit.DB;

using MaterialTableAddIn;
using DraftingViews;
using LegendTools;
using GraphPaperExport;
using ExcelImport;
using TableTools.Commands;

namespace TableTools
{
    /// <summary>
    /// Has no fields, and every method is static and builds its own helper objects, so nothing
    /// carries over from one call to the next.
    /// </summary>
    public class TableInterface
    {
        /// <summary>
        /// 绘制图集目录.
        /// </summary>
        /// <param name="message">返回操作过程中可能出现的异常信息.</param>
        public static Result DrawGraphPaperDirectory(ExternalCommandData cmdData, ref string message)
        {
            // This try/catch shape recurs below: any exception from building or running the
            // command is shown with the command's title, and Cancelled is returned while message
            // is left as it was.
            try
            {
                // The command is built per call from cmdData, and Execute may write its error text
                // into message through the ref parameter.
                GraphPaperCommand dgpd = new GraphPaperCommand(cmdData);
                return dgpd.Execute(ref message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "绘制图集目录");
                return Result.Cancelled;
            }
        }
        /// <summary>
        /// 绘制【门窗明细统计表】
        /// </summary>
        /// <param name="message">返回操作过程中可能出现的异常信息.</param>
        public static Result DrawDoorWindowDetailedStatement(ExternalCommandData cmdData, ref string message)
        {
            try
            {
                // Same wrapper shape as the atlas directory command, but it runs
                // TableExportCommand for the door and window schedule.
                TableExportCommand dgpd = new TableExportCommand(cmdData);
                return dgpd.Execute(ref message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "绘制门窗明细统计表");
                return Result.Cancelled;
            }
        }
        /// <summary>
        /// 绘制门窗统计表中的门窗图例.
        /// </summary>
        /// <param name="hWndRevit">Revit主窗体的句柄.</param>
        public static Result DrawDoorWindowLegend(ExternalCommandData cmdData, WindowHandle hWndRevit, ref string message)
        {
            try
            {
                // The Revit main window handle goes straight through to ArrangeFamilyDimensions
                // unchanged.
                LegendDrawer dwLegend = new LegendDrawer(cmdData);
                return dwLegend.ArrangeFamilyDimensions(hWndRevit, ref message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "绘制门窗图例");
                return Result.Cancelled;
            }
        }
        /// <summary>
        /// 重画【门窗明细统计表】中的门窗图例.
        /// </summary>
        /// <param name="lstUseGroups"> '可重新使用的门窗图例图元组'的列表</param>
        public static Result RefreshDoorWindowLegend(ExternalCommandData cmdData, WindowHandle hWndRevit, List<Group> lstUseGroups, ref string message)
        {
            try
            {
                // Uses the same LegendDrawer as DrawDoorWindowLegend but calls Refresh with the
                // caller's group list, which is forwarded as given, including when it is null.
                LegendDrawer dwLegend = new LegendDrawer(cmdData);
                return dwLegend.Refresh(hWndRevit, lstUseGroups, ref message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "绘制门窗图例");
                return Result.Cancelled;
            }
        }
        public static Result ImportExcelTable(ExternalCommandData cmdData, ref string message)
        {
            try
            {
                // Follows the same pattern for Excel import: build ExcelImportCommand, run
                // Execute, and turn any exception into a titled message plus Cancelled.
                ExcelImportCommand op = new ExcelImportCommand(cmdData);
                return op.Execute(ref message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "导入表格");
                return Result.Cancelled;
            }
        }
        public static Result DrawSingleDoorWindowLegend(ExternalCommandData cmdData, ref string message)
        {
            // Any active view that is not a floor plan returns Cancelled before the settings
            // dialog or the LegendDrawer is created.
            if(cmdData.Application.ActiveUIDocument.Document.ActiveView.ViewType != ViewType.FloorPlan)
            {
                MessageBox.Show("该命令只能在【平面】视图下运行.", "绘制门窗图例");
                return Result.Cancelled;
            }
            string strMsg = null;
            // One dialog and one LegendDrawer are reused on every pass of the loop below, so the
            // user can place several symbols in a row.
            Forms.LegendSettingForm dlgSetting = new Forms.LegendSettingForm(cmdData);
            LegendDrawer dwLegend = new LegendDrawer(cmdData);
            // The four selections are read once before the loop and written back into the dialog
            // on each pass, so it reopens on the user's last choice; for example, family index 2
            // and symbol index 5 stay selected after a symbol is placed.
            int viewType = dlgSetting.SelectedViewType;
            bool isDoor = dlgSetting.IsDoor;
            int famiIndex = dlgSetting.SelectedFamilyIndex;
            int symIndex = dlgSetting.SelectedSymbolIndex;
            while (true)
            {
                dlgSetting.SelectedViewType = viewType;
                dlgSetting.IsDoor = isDoor;
                dlgSetting.SelectedFamilyIndex = famiIndex;
                dlgSetting.SelectedSymbolIndex = symIndex;
                // Closing the dialog with any result other than OK ends the loop, which is the
                // normal way out.
                if (dlgSetting.ShowDialog() != DialogResult.OK)
                    break;
                // The choices are saved right after OK and before placement, so they survive even
                // when placement fails.
                viewType = dlgSetting.SelectedViewType;
                isDoor = dlgSetting.IsDoor;
                famiIndex = dlgSetting.SelectedFamilyIndex;
                symIndex = dlgSetting.SelectedSymbolIndex;
                FamilySymbol symbol = dlgSetting.SelectedSymbol();
                // Placement uses the dialog's view type and zoom scale. A Cancelled result ends
                // the loop, Failed shows a message box and reopens the dialog, and Succeeded
                // simply reopens it.
                Result res = dwLegend.PlaceLegendSymbol(symbol, viewType, dlgSetting.ZoomScale, ref message);
                if (res == Result.Cancelled)
                    break;
                if (res == Result.Failed)
                    MessageBox.Show(strMsg, "绘制门窗图例");
            }
            // Reached only by leaving the loop, and it returns Succeeded whether the user closed
            // the dialog or placement returned Cancelled.
            return Result.Succeeded;
        }
        public static Result AddMaterialTableProgram(ExternalCommandData cmdData,SubjectType
            subjectType, 
            TableTools.DataDefine.MaterialProgramInfos._Tag_TemplateType
            templateType, ref string message)
        {
            try
            {
                // Adding and editing call the same Setting method and differ only in the program
                // id: an empty string here, the caller's programId in EditMaterialTableProgram.
                MaterialTableCommand mtKit = new MaterialTableCommand(cmdData);
                return mtKit.Setting(ref message, subjectType, templateType, "");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "材料表程序设置");
                return Result.Cancelled;
            }
        }
        public static Result EditMaterialTableProgram(ExternalCommandData cmdData,string programName, string programId,
            SubjectType
            subjectType,
            TableTools.DataDefine.MaterialProgramInfos._Tag_TemplateType
            templateType, ref string message)
        {
            try
            {
                // Here the caller's programId goes to Setting. Both entry points share the same
                // exception handling and title.
                MaterialTableCommand mtKit = new MaterialTableCommand(cmdData);
                return mtKit.Setting(ref message, subjectType, templateType, programId);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "材料表程序设置");
                return Result.Cancelled;
            }
        }
        public static Result DrawMaterialTable(ExternalCommandData cmdData,string programName, string programId,
           ImportMaterialTableInfos importTableInfos, ref string message)
        {
            try
            {
                // The material table is drawn from the chosen program id together with the
                // caller's rows, which are passed through as given.
                MaterialTableCommand mtKit = new MaterialTableCommand(cmdData);
                return mtKit.ImportMaterialTable(programId, importTableInfos, ref message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "绘制材料表");
                return Result.Cancelled;
            }
        }

        public static Result ExportMaterialTable(ExternalCommandData cmdData,string programName, string programId, ImportMaterialTableInfos importTableInfos, ref string message)
        {
            try
            {
                // Uses the same inputs as DrawMaterialTable, but calls ExportMaterialTable instead
                // of drawing into the model.
                MaterialTableCommand mtKit = new MaterialTableCommand(cmdData);
                return mtKit.ExportMaterialTable(programId, importTableInfos, ref message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "导出材料表");
                return Result.Cancelled;
            }
        }
        /// <summary>
        /// 直接绘制通用表格。
        /// </summary>
        public static Result DrawGeneralTable(ExternalCommandData cmdData, DataDefine.TableInfos tableInfos, ref string message)
        {
            try
            {
                // Passes a null view and drag true. The overload further down that takes a view
                // passes that view and a drag flag that defaults to false.
                Designer.GeneralTableOutputKit gridKit = new Designer.GeneralTableOutputKit(cmdData);
                return gridKit.Drawing(tableInfos, ref message, null, true);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "绘制通用表格");
                return Result.Cancelled;
            }
        }

        /// <summary>
        /// 直接绘制通用表格。
        /// </summary>
        public static Result DrawGeneralTable(ExternalCommandData cmdData, int rowCount, int colCount, List<Designer.CellInfo> cellInfos,
            ref string message, List<double> rowHeightList = null, List<double> colWidthList = null, bool drag = true)
        {
            // CreateTableInfos runs before the try block, so an exception while building the table
            // data is not caught here and reaches the caller.
            DataDefine.TableInfos tableInfos= Designer.GeneralTableCreator.CreateTableInfos(cmdData.Application.ActiveUIDocument.Document
                , rowCount, colCount, cellInfos, rowHeightList, colWidthList);
            try
            {
                Designer.GeneralTableOutputKit gridKit = new Designer.GeneralTableOutputKit(cmdData);
                return gridKit.Drawing(tableInfos, ref message, null,drag);
            }
            catch (Exception ex)
            {
                // This overload reports errors through BelbeTec.Show with the bare exception
                // message, not through a titled MessageBox.
                BelbeTec.Show(ex.Message);
                return Result.Cancelled;
            }
        }
        /// <summary>
        /// 直接导出通用表格。
        /// </summary>
        public static Result ExportGeneralTable(ExternalCommandData cmdData, DataDefine.TableInfos tableInfos, ref string message)
        {
            try
            {
                Designer.GeneralTableOutputKit gridKit = new Designer.GeneralTableOutputKit(cmdData);
                // Export takes the ready-made TableInfos; unlike Drawing it gets no view or drag
                // argument.
                return gridKit.Export(tableInfos, ref message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "导出通用表格");
                return Result.Cancelled;
            }
        }
        /// <summary>
        /// 直接导出通用表格。
        /// </summary>
        public static Result ExportGeneralTable(ExternalCommandData cmdData, int rowCount, int colCount, List<Designer.CellInfo> cellInfos,
            ref string message, List<double> rowHeightList=null, List<double> colWidthList=null)
        {
            // As with the drawing overload, the table data is built outside the try block, so
            // failures there reach the caller.
            DataDefine.TableInfos tableInfos= Designer.GeneralTableCreator.CreateTableInfos(cmdData.Application.ActiveUIDocument.Document
                ,rowCount,colCount,cellInfos,rowHeightList,colWidthList);
            try
            {
                Designer.GeneralTableOutputKit gridKit = new Designer.GeneralTableOutputKit(cmdData);
                return gridKit.Export(tableInfos, ref message);
            }
            catch (Exception ex)
            {
                BelbeTec.Show(ex.Message);
                return Result.Cancelled;
            }
        }
        /// <summary>
        /// 直接绘制通用表格。
        /// </summary>
        public static Result DrawGeneralTable(ExternalCommandData cmdData, int rowCount, int colCount,
            List<Designer.CellInfo> cellInfos, Autodesk.Revit.DB.View view, TextNoteType textStyle, ref string message,
            List<double> rowHeightList = null, List<double> colWidthList = null,bool drag=false)
        {
            DataDefine.TableInfos tableInfos = Designer.GeneralTableCreator.CreateTableInfos(cmdData.Application.ActiveUIDocument.Document
                , rowCount, colCount, cellInfos, rowHeightList, colWidthList);
            try
            {
                Designer.GeneralTableOutputKit gridKit = new Designer.GeneralTableOutputKit(cmdData);
                // The given TextNoteType replaces FontSetting after the table data is built and
                // before drawing, so this call's text style wins over whatever CreateTableInfos
                // set.
                tableInfos.FontSetting = textStyle;
                return gridKit.Drawing(tableInfos, ref message, view,drag);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "绘制通用表格");
                return Result.Cancelled;
            }
        }

        public static List<DataDefine.MaterialProgramInfos.BasicInfo>
            GetProgramInfoList(SubjectType subjectType, bool isExcelTemplate,ExternalCommandData cmdData)
        {
            // Starts with an empty list so that on any exception the caller gets an empty list
            // rather than null, and no message is shown.
            List<DataDefine.MaterialProgramInfos.BasicInfo> lstDepict = new List<DataDefine.MaterialProgramInfos.BasicInfo>();
            try
            {
                MaterialTableCommand mtKit = new MaterialTableCommand(cmdData);
                // The list is replaced with whatever GetProgramInfos returns, so on success the
                // result is that list as returned.
                lstDepict = mtKit.GetProgramInfos(subjectType, isExcelTemplate);
                return lstDepict;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return lstDepict;
            }
        }

        public static void RemoveProgram(SubjectType subjectType, string programName,string programId,ExternalCommandData cmdData)
        {
            try
            {               
                // Removal goes by subjectType and programId. The method returns nothing, so a
                // failure shows up only as the message box in the catch.
                MaterialTableCommand mtKit = new MaterialTableCommand(cmdData);
                mtKit.RemoveProgram(subjectType, programId);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "删程序");
            }
        }

        /// <summary>
        /// 获取材料表的统计信息.
        /// </summary>
        /// <param name="selectedCategoryNameList">构件类别名称集合</param>
        /// <param name="filterTypeList">过滤类型集合.</param>
        public static Result GetStatisticsDetailsWithMaterialTable(SubjectType subjectType, ExternalCommandData cmdData, string programName, string programId,
            ref List<string> selectedCategoryNameList,
            ref List<DataDefine.CombinationOfAttributes> combinationOfAttributesList,
            ref List<DataDefine.MaterialProgramInfos.FilterType> filterTypeList, ref string message)
        {
            try
            {
                MaterialTableCommand mtKit = new MaterialTableCommand(cmdData);
                // LoadFilterOptions fills the three ref lists. True maps to Succeeded and false to
                // Failed, with message passed through; an exception maps to Cancelled.
                if (mtKit.LoadFilterOptions(subjectType, cmdData, programId, ref selectedCategoryNameList, ref combinationOfAttributesList, ref filterTypeList, ref message))
                   return Result.Succeeded;
                else
                    return Result.Failed;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "初始材料表");
                return Result.Cancelled;
            }
        }

        /// <summary>
        /// 已废弃的接口.
        /// </summary>
        [Obsolete("该接口在3.0已废弃，请选择AddMaterialTableProgram或者EditMaterialTableProgram接口进行材料表定义.")] 
        public static Result MaterialTableSetting(ExternalCommandData cmdData, ref string message,
            SubjectType subjectType, List<string> subjectFieldList)
        {
            // Both obsolete overloads ignore their inputs and only set message and return Failed,
            // so existing callers still compile but get no work done.
            message = "接口已废弃.";
            return Result.Failed;
        }
        /// <summary>
        /// 已废弃的接口.
        /// </summary>
        [Obsolete("该接口在3.0已废弃，请选择AddMaterialTableProgram或者EditMaterialTableProgram接口进行材料表定义.")]
        public static Result MaterialTableSetting(ExternalCommandData cmdData, ref string message,
            SubjectType subjectType, List<string> subjectFieldList,
            ref List<DataDefine.CombinationOfAttributes> userSelectSubjectFieldList)
        {
            message = "接口已废弃.";
            return Result.Failed;
        }

        /// <summary>
        /// 切换【电缆沟】的视图.
        /// </summary>
        public static Result SwitchCableTrenchSectionView(ExternalCommandData cmdData)
        {
            // The cable-trench mode of DraftingViewCreator chooses which drafting view SelectView
            // works with; 100 is passed as given.
            DraftingViewCreator drow = new DraftingViewCreator(cmdData, DraftingViewCreator.CreationMode.CableTrench);
            // Only the VSR_Cancel result is treated as failure; every other selection result counts as
            // success.
            if (drow.SelectView(100) == Designer.ViewSelectResult.VSR_Cancel)
                return Result.Failed;
            return Result.Succeeded;
        }
        /// <summary>
        /// 切换【坡道延长】的视图.
        /// </summary>
        public static Result SwitchRampExpandedView(ExternalCommandData cmdData)
        {
            // Same rule for the ramp view: only VSR_Cancel maps to Failed.
            DraftingViewCreator drow = new DraftingViewCreator(cmdData, DraftingViewCreator.CreationMode.RampExpanded);
            if (drow.SelectView(100) == Designer.ViewSelectResult.VSR_Cancel)
                return Result.Failed;
            return Result.Succeeded;
        }
        /// <summary>
        /// Returns the raw ViewSelectResult so the caller can tell each outcome apart. GridName
        /// defaults to the tool's title when left out.
        /// </summary>
        public static Designer.ViewSelectResult GridDrawView(ExternalCommandData cmdData, string GridName = "表格工具")
        {
            DraftingViewCreator drow = new DraftingViewCreator(cmdData, DraftingViewCreator.CreationMode.Grid, GridName);
            return drow.SelectView(100);
        }
        public static Result GridNewDrawView(ExternalCommandData cmdData, string GridName = "表格工具")
        {
            DraftingViewCreator drow = new DraftingViewCreator(cmdData, DraftingViewCreator.CreationMode.Grid, GridName);
            // Unlike GridDrawView, this always creates a new drafting view, and a false return
            // from CreateDraftingView maps to Failed.
            if (!drow.CreateDraftingView(100))
                return Result.Failed;
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Holds one imported cell. Its type, header name and value are set only in the constructor and
    /// exposed read-only.
    /// </summary>
    public class ImportTableCell
    {
        _Tag_ImportCellValueType type;
        string cellName;
        string cellValue;
        public _Tag_ImportCellValueType CellType
        {
            get { return type; }
        }

        public string CellName
        {
            get { return cellName; }
        }
        public string CellValue
        {
            get { return cellValue; }
        }
        public ImportTableCell(_Tag_ImportCellValueType type ,string cellName,string value)
        {
            this.type = type;
            this.cellName = cellName;
            this.cellValue = value;
        }
    }
    /// <summary>
    /// Holds one imported row: a category label plus its cells in column order.
    /// </summary>
    public class ImportTableRow
    {
        string category;
        public string Category
        {
            get { return category; }
        }
            
        List<ImportTableCell> row;
        public List<ImportTableCell> Row
        {
            get { return row; }
        }
        public ImportTableRow(string category, List<ImportTableCell> row)
        {
            // The constructor copies the caller's list into a new list, so later adds or removes
            // on the caller's list leave this row unchanged, though the cell objects themselves
            // are shared. A null row argument makes AddRange throw.
            this.row = new List<ImportTableCell>();
            this.category = category;
            this.row.Clear();
            this.row.AddRange(row);
        }
        /// <summary>
        /// 根据表头名称来找到表格的列
        /// </summary>
        public int FindCellByCellName(string cellName)
        {
            // Does a linear scan that returns the index of the first cell whose name matches, or
            // -1. For example, with cells named A, B and C, looking up "B" returns 1. CompareTo
            // compares using the current culture, and a cell with a null CellName would throw
            // here.
            for (int i = 0; i < row.Count; i++)
            {
                if (row[i].CellName.CompareTo(cellName) == 0)
                    return i;
            }
            return -1;
        }
    }

    /// <summary>
    /// Groups imported rows under one SubjectType, which is fixed at construction.
    /// </summary>
    public class ImportMaterialTableInfos
    {
        SubjectType subject;
        public SubjectType ImportSubjectType { get { return subject; } }
        /// <summary>
        /// Stays null until the first AddTableRecord call, so TableData returns null, not an empty
        /// list, for an object with no rows added.
        /// </summary>
        List<ImportTableRow> tableData;
        public List<ImportTableRow> TableData { get { return tableData; } }
        public ImportMaterialTableInfos(SubjectType subject)
        {
            this.subject = subject;
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        public bool AddTableRecord(ImportTableRow row)
        {
            // Creates the list on first use. Rows are appended in call order with no check for
            // duplicates or null, and the method always returns true.
            if (tableData == null)
            {
                tableData = new List<ImportTableRow>();
            }
            tableData.Add(row);
            return true;
        }
    }

}
