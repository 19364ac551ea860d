/*
 * Runs an interactive table import. It looks up the 3.5 table text style in the active document
 * and reads its text size and width scale, falling back to defaults when the style is missing.
 * These values go to ImportExcelTableForm. When the user confirms, the chosen table head is
 * wrapped in a TableInfos with the style's font settings and handed to DrawTable. DrawTable asks
 * for a view through DraftingViewCreator and then has TableDrawingToRevitKit place the table. The
 * command data given to the constructor is the only shared state and supplies the document for
 * every step.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DraftingViews;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TableTools.DataDefine;
using TableTools.Forms;
using TableTools.Kits;

namespace ExcelImport
{
    /// <summary>
    /// 导入Excel表格并在Revit中创建表格的工具类
    /// </summary>
    internal class ExcelImportCommand
    {
        /// <summary>
        /// 外部命令数据
        /// </summary>
        private ExternalCommandData _cmdData;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData">外部命令数据对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)] public ExcelImportCommand(ExternalCommandData cmdData)
        {
            this._cmdData = cmdData;
        }

        /// <summary>
        /// 执行导入Excel表格并在Revit中创建表格的主逻辑
        /// </summary>
        /// <param name="message">用于返回执行结果的消息</param>
        /// <returns>执行结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] public Result Execute(ref string message)
        {
            // May be null when no type in the document has exactly the 3.5 style name; the two
            // getters below then return defaults instead of failing.
            TextNoteType textNoteType = GetGeneralTableType();
            double fontSize = GetTextSize(textNoteType);
            double fontScale = GetTextScale(textNoteType);
            // Without the 3.5 style the form receives the style name together with the default size
            // and scale.
            using (ImportExcelTableForm form = new ImportExcelTableForm(textNoteType != null ? textNoteType.Name : "通用表格3.5号#zenrinex", fontSize, fontScale))
            {
                // Any result other than OK, such as cancelling or closing the dialog, skips
                // drawing and falls through to Result.Succeeded, so a cancel is not reported as a
                // failure.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    TableInfos tableInfos = new TableInfos();
                    // SelectTableHead is read while the form is still alive inside the using
                    // block; the dialog is disposed only after DrawTable returns.
                    tableInfos.Head = form.SelectTableHead;
                    tableInfos.SetFontSetting(textNoteType);
                    return DrawTable(ref message, tableInfos);
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 获取通用表格文本类型
        /// </summary>
        /// <returns>通用表格文本类型对象</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] private TextNoteType GetGeneralTableType()
        {
            TextNoteType textNoteType = null;
            // Uses the active UI document, so an open document is required; the first type whose
            // name CompareTo reports as equal is taken and the scan stops.
            FilteredElementCollector filteredElements = new FilteredElementCollector(this._cmdData.Application.ActiveUIDocument.Document);
            filteredElements.OfClass(typeof(TextNoteType));
            foreach (TextNoteType textNoteType2 in filteredElements)
            {
                if (textNoteType2.Name.CompareTo("通用表格3.5号#zenrinex") == 0)
                {
                    textNoteType = textNoteType2;
                    break;
                }
            }
            return textNoteType;
        }

        /// <summary>
        /// 获取文字大小参数
        /// </summary>
        /// <param name="textType">文本类型对象</param>
        /// <returns>文字大小（毫米）</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] private double GetTextSize(TextNoteType textType)
        {
            if (textType == null)
            {
                // Default size in millimetres, used only when the style is missing.
                return 2.5;
            }
            Parameter parameter = textType.get_Parameter(BuiltInParameter.TEXT_SIZE);
            if (parameter == null)
            {
                // A style that exists but lacks the parameter is treated as an error rather than a
                // default case, and the exception propagates out of Execute.
                throw new Exception("通用表格3.5号#zenrinex 没有文字大小参数！");
            }
            // TEXT_SIZE is stored in Revit internal feet and converted here to millimetres, e.g. a
            // stored value of about 0.01148 ft comes back as 3.5.
            return Assist.AssistFunc.feetToMM(parameter.AsDouble());
        }

        /// <summary>
        /// 获取文字宽度比例参数
        /// </summary>
        /// <param name="textType">文本类型对象</param>
        /// <returns>文字宽度比例</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] private double GetTextScale(TextNoteType textType)
        {
            if (textType == null)
            {
                return 0.7;
            }
            Parameter parameter = textType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE);
            if (parameter == null)
            {
                throw new Exception("通用表格3.5号#zenrinex 没有宽度比参数！");
            }
            // The width scale is a plain ratio, so no unit conversion is applied.
            return parameter.AsDouble();
        }

        /// <summary>
        /// 将导入的表格数据绘制到Revit中
        /// </summary>
        /// <param name="message">用于返回程序报错信息的结果</param>
        /// <param name="tableInfos">导入的表格的数据对象</param>
        /// <returns>执行结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] private Result DrawTable(ref string message, TableInfos tableInfos)
        {
            DraftingViewCreator viewCreator = new DraftingViewCreator(_cmdData, DraftingViewCreator.CreationMode.正视图);
            // A return of 0 from SelectView ends the command as failed before anything is drawn.
            if (viewCreator.SelectView(100) == 0)
            {
                return Result.Failed;
            }
            TableDrawingToRevitKit tableDrawingToRevitKit = new TableDrawingToRevitKit(_cmdData, tableInfos, null);
            // Any exception from drawing is caught and reported only as Result.Failed; message is
            // not set on this path.
            try
            {
                tableDrawingToRevitKit.Drawing(drag: true);
            }
            catch
            {
                return Result.Failed;
            }
            return Result.Succeeded;
		}
	}
}
