/*
 * Outputs a finished TableInfos either as a drawing in a Revit view or as an Excel file. Drawing
 * asks the user to pick a view through DraftingViewCreator only when none is given, then hands the
 * table to TableDrawingToRevitKit. Export first makes sure the table's source workbook path
 * exists. When it does not, FindFilePath and CopyFile copy a file into the working location.
 * Export then runs TableExportKit inside a document transaction.
 */
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DraftingViews;
using WelviVio.LIB;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using TableTools.DataDefine;
using TableTools.Kits;

namespace TableTools.Designer
{
    /// <summary>
    /// 通用表格输出工具包
    /// 提供通用表格的绘图、导出等功能
    /// </summary>
    public class GeneralTableOutputKit
    {
        /// <summary>
        /// 外部命令数据
        /// </summary>
        private ExternalCommandData _cmdData;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData">外部命令数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)] public GeneralTableOutputKit(ExternalCommandData cmdData)
        {
            this._cmdData = cmdData;
        }

        /// <summary>
        /// 在视图中绘制表格
        /// </summary>
        /// <param name="tableInfos">表格信息对象</param>
        /// <param name="message">输出的消息</param>
        /// <param name="view">视图对象，为null时先选择视图</param>
        /// <param name="drag">是否允许拖动放置</param>
        /// <returns>执行结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] public Result Drawing(TableInfos tableInfos, ref string message, Autodesk.Revit.DB.View view = null, bool drag = true)
        {
            // A null table fails at once with a message; later failures in this method leave
            // message untouched.
            if (tableInfos == null) { message = "表格数据为空，无法绘制！"; return Result.Failed; }

            // Selection runs only when no view is given; SelectView returning 0 ends with Failed
            // before the kit is created.
            if (view == null && new DraftingViewCreator(_cmdData, DraftingViewCreator.CreationMode.Default).SelectView(100) == 0)
            {
                return Result.Failed;
            }

            // The view argument is passed as received, null included, once selection has
            // succeeded.
            TableDrawingToRevitKit drawingKit = new TableDrawingToRevitKit(_cmdData, tableInfos, view);
            try
            {
                // Returns the kit's own Result; any exception becomes Failed without a message.
                return drawingKit.Drawing(drag);
            }
            catch
            {
                return Result.Failed;
            }
        }

        /// <summary>
        /// 导出表格到Excel文件
        /// </summary>
        /// <param name="tableInfos">表格信息对象</param>
        /// <param name="message">输出的消息</param>
        /// <returns>执行结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)] public Result Export(TableInfos tableInfos, ref string message)
        {
            if (tableInfos == null)
            {
                message = "表格数据为空，无法绘制！";
                return Result.Failed;
            }

            string filePath = tableInfos.Head.TableSourceInfo.Name;
            if (!File.Exists(filePath))
            {
                // Keeps only the text after the last backslash, e.g. C:\data\t.xlsx becomes
                // t.xlsx; with no backslash LastIndexOf gives -1 and the whole string is kept.
                int idx = filePath.LastIndexOf("\\");
                string fileName = filePath.Substring(idx + 1, filePath.Length - (idx + 1));
                tableInfos.Head.TableSourceInfo.Name = FindFilePath(fileName);
            }
            TableExportKit exporter = new TableExportKit(tableInfos, true, default(TableExportKit.FontSetting));
            // The export runs inside a transaction on the active document, committed on success
            // and rolled back on any exception.
            Transaction transaction = new Transaction(_cmdData.Application.ActiveUIDocument.Document);
            transaction.Start("导出表格");
            try
            {
                exporter.ExportToExcel();
                transaction.Commit();
            }
            catch
            {
                transaction?.RollBack();
                message = "导出失败！";
                return Result.Failed;
            }
            return Result.Succeeded; ;
        }

		/// <summary>
		/// 查找文件路径
		/// </summary>
		/// <param name="filename">文件名</param>
		/// <returns>文件完整路径</returns>
		[MethodImpl(MethodImplOptions.NoInlining)] private string FindFilePath(string filename)
        {
            // The copy in the working location is used as is when present; otherwise the file of
            // the same name under the application root folder is copied there first. The
            // working-location path is returned either way.
            string path = Product.WorkingLocation + "\\" + filename;
            if (!File.Exists(path))
            {
                string path2 = AssistFunc.GetAppRootPath() + "\\示例文件\\" + filename;
                CopyFile(path2, path);
            }
            return path;
		}

		/// <summary>
		/// 复制文件
		/// </summary>
		/// <param name="sourceFile">源文件路径</param>
		/// <param name="targetFile">目标文件路径</param>
		[MethodImpl(MethodImplOptions.NoInlining)] private void CopyFile(string sourceFile, string targetFile)
        {
            try
            {
                // Any exception from the copy, such as a missing source, is swallowed, so
                // FindFilePath can return a path that still does not exist.
                File.Copy(sourceFile, targetFile);
            }
            catch (Exception)
            {
            }
        }
    }
}
