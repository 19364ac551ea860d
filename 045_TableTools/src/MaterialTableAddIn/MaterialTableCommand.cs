/*
 * Drives material-table work for a Revit command: it opens the program setup dialog, draws a
 * stored table program into a view, exports it to Excel, and lists, filters or removes programs.
 * Every entry point resolves the per-subject program file through GetProgramFilePath, which copies
 * the file from the install folder when the working location lacks it. Import and export store the
 * caller's ImportMaterialTableInfos in m_ImportInfos first, because CreateTableInfos and
 * GetTemplateFilePath read it later. Before building a table, both also check that the program
 * file exists and can be opened through the kernel32 _lopen call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DraftingViews;
using WeldeRex;
using MaterialImport;
using TableTools;
using TableTools.Creator;
using TableTools.DataDefine;
using TableTools.Forms;
using TableTools.Kits;

namespace MaterialTableAddIn
{
    /// <summary>
    /// Holds the command data of the running Revit command and the import settings of the latest
    /// import or export call, so one instance can serve several calls in sequence.
    /// </summary>
    internal class MaterialTableCommand
    {
        public MaterialTableCommand(ExternalCommandData commandData)
        {
            // _lopen reports failure with a handle of -1, and CheckFileWritable compares its
            // result against this value.
            this.invalidHandle = new IntPtr(-1);
            this.m_CommandData = commandData;
        }

        /// <summary>
        /// Win32 open used only to test whether the program file can be opened; the handle is
        /// closed straight after the test.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "_lopen")]
        public static extern IntPtr _lopen(string lpPathName, int iReadWrite);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Shows the modal setup form for the subject's program file. Any dialog result other than
        /// OK maps to Cancelled, and the using block disposes the form in both cases.
        /// </summary>
        public Result Setting(ref string message, SubjectType subjectType, MaterialProgramInfos._Tag_TemplateType templateType, string programId)
        {
            string programFilePath = GetProgramFilePath(subjectType);
            using (MaterialTableForm materialTableForm = new MaterialTableForm(m_CommandData, programFilePath, templateType, subjectType, programId))
            {
                if (materialTableForm.ShowDialog() != DialogResult.OK)
                {
                    return Result.Cancelled;
                }
                return Result.Succeeded;
            }
        }

        /// <summary>
        /// Builds a table from the named program and the given import settings and draws it into a
        /// view the user picks. View selection comes first, so a cancelled pick returns Failed
        /// without touching the program file. A program file that is missing or cannot be opened
        /// returns Cancelled with errorText set. An exception while drawing returns Failed and is
        /// not rethrown.
        /// </summary>
        public Result ImportMaterialTable(string sNewName, ImportMaterialTableInfos importMaterialTableInfos, ref string errorText)
        {
            // Must be set before CreateTableInfos, which passes it to BuildTableBody.
            m_ImportInfos = importMaterialTableInfos;
            DraftingViewCreator draftingViewCreator = new DraftingViewCreator(m_CommandData, DraftingViewCreator.CreationMode.TransactionMode3);
            // A zero result from SelectView is treated as no view having been chosen.
            if ((int)draftingViewCreator.SelectView(100) == 0)
            {
                return Result.Failed;
            }
            if (!CheckProgramFile(m_ImportInfos.ImportSubjectType, ref errorText))
            {
                return Result.Cancelled;
            }
            TableInfos tableInfos = CreateTableInfos(m_ImportInfos.ImportSubjectType, sNewName);
            TableDrawingToRevitKit tableDrawingToRevitKit = new TableDrawingToRevitKit(m_CommandData, tableInfos, null);
            try
            {
                tableDrawingToRevitKit.Drawing(true);
            }
            catch
            {
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Builds the same table as ImportMaterialTable, but writes it to Excel instead of drawing
        /// it. When the template path stored in the table head no longer points at an existing
        /// file, that path is rebuilt first.
        /// </summary>
        public Result ExportMaterialTable(string sNewName, ImportMaterialTableInfos importMaterialTableInfos, ref string errorText)
        {
            m_ImportInfos = importMaterialTableInfos;
            if (!CheckProgramFile(m_ImportInfos.ImportSubjectType, ref errorText))
            {
                return Result.Cancelled;
            }
            TableInfos tableInfos = CreateTableInfos(m_ImportInfos.ImportSubjectType, sNewName);
            // The table head keeps the template path that was stored with the program, and that
            // path may point at a file that no longer exists.
            string sourcePath = tableInfos.Head.TableSourceInfo.Name;
            if (!File.Exists(sourcePath))
            {
                // Keeps only the text after the last separator. If the separator is absent,
                // LastIndexOf gives -1, the start index becomes 0, and the whole stored name is
                // used as the file name.
                int separatorIndex = sourcePath.LastIndexOf(StringResources.StringResources.DIS4yb8Uth(3934));
                string fileName = sourcePath.Substring(separatorIndex + 1, sourcePath.Length - (separatorIndex + 1));
                tableInfos.Head.TableSourceInfo.Name = this.GetTemplateFilePath(fileName);
            }
            TableExportKit tableExportKit = new TableExportKit(tableInfos, true, default(TableExportKit.FontSetting));
            // The export runs inside a transaction on the active document. Document changes made
            // during the export are committed only when ExportToExcel returns normally; on any
            // exception they are rolled back and Failed is returned.
            Transaction transaction = new Transaction(m_CommandData.Application.ActiveUIDocument.Document);
            transaction.Start(StringResources.StringResources.DIS4yb8Uth(8734));
            try
            {
                tableExportKit.ExportToExcel();
                transaction.Commit();
            }
            catch
            {
                if (transaction != null)
                {
                    transaction.RollBack();
                }
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Finds a template by file name for the current import subject. It looks in a
        /// subject-specific folder under the working location and, if the file is not there, copies
        /// it from the matching folder under the application root. The working-location path is
        /// returned whether or not the copy succeeded.
        /// </summary>
        private string GetTemplateFilePath(string fileName)
        {
            string templatePath = "";
            string path;
            if (m_ImportInfos.ImportSubjectType == SubjectType.DoorWindowDetailedStatement)
            {
                templatePath = WelviVio.LIB.Product.WorkingLocation + StringResources.StringResources.DIS4yb8Uth(9632) + fileName;
            }
            else if (m_ImportInfos.ImportSubjectType == SubjectType.RoomDetailedStatement)
            {
                templatePath = WelviVio.LIB.Product.WorkingLocation + StringResources.StringResources.DIS4yb8Uth(9658) + fileName;
            }
            else
            {
                templatePath = WelviVio.LIB.Product.WorkingLocation + StringResources.StringResources.DIS4yb8Uth(9672) + fileName;
            }
            if (!File.Exists(templatePath))
            {
                if (m_ImportInfos.ImportSubjectType == SubjectType.DoorWindowDetailedStatement)
                {
                    path = AssistFunc.GetAppRootPath() + StringResources.StringResources.DIS4yb8Uth(4784) + fileName;
                }
                else if (m_ImportInfos.ImportSubjectType == SubjectType.RoomDetailedStatement)
                {
                    path = AssistFunc.GetAppRootPath() + StringResources.StringResources.DIS4yb8Uth(4830) + fileName;
                }
                else
                {
                    path = AssistFunc.GetAppRootPath() + StringResources.StringResources.DIS4yb8Uth(4864) + fileName;
                }
                // Makes later exports find the template in the working location without copying it
                // again.
                this.CopyFile(path, templatePath);
            }
            return templatePath;
        }

        /// <summary>
        /// File.Copy is called without overwrite, and any exception is discarded. This covers a
        /// missing source and an already existing target, so callers cannot tell whether a copy
        /// took place.
        /// </summary>
        private void CopyFile(string sourcePath, string targetPath)
        {
            try
            {
                File.Copy(sourcePath, targetPath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the category, sort and filter definitions of one template from the subject's
        /// program file into the ref lists. The return value comes straight from
        /// ReadCategoriesAndFilters.
        /// </summary>
        public bool LoadFilterOptions(SubjectType subjectType, ExternalCommandData commandData, string templateId, ref List<string> LstFilterDefine, ref List<CombinationOfAttributes> LstSortDefine, ref List<MaterialProgramInfos.FilterType> LstFilterType, ref string strFileName)
        {
            string programFilePath = GetProgramFilePath(subjectType);
            MaterialTableImporter materialTableImporter = new MaterialTableImporter(commandData);
            return materialTableImporter.ReadCategoriesAndFilters(programFilePath, templateId, ref LstFilterDefine, ref LstSortDefine, ref LstFilterType, ref strFileName);
        }

        /// <summary>
        /// Lists the programs stored in the subject's program file; the option flag is passed
        /// through to GetProgramInfoList unchanged.
        /// </summary>
        public List<MaterialProgramInfos.BasicInfo> GetProgramInfos(SubjectType subjectType, bool option)
        {
            string programFilePath = GetProgramFilePath(subjectType);
            TableCreator tableCreator = new TableCreator();
            return tableCreator.GetProgramInfoList(programFilePath, option);
        }

        /// <summary>
        /// Removes the program with the given id from the subject's program file, copying the file
        /// into the working location first if it is missing there.
        /// </summary>
        public void RemoveProgram(SubjectType subjectType, string programId)
        {
            string programFilePath = GetProgramFilePath(subjectType);
            TableCreator tableCreator = new TableCreator();
            tableCreator.RemoveProgram(programFilePath, programId);
        }

        /// <summary>
        /// Loads the named program from the subject's program file, then fills the table body from
        /// the effective column parameters and m_ImportInfos. The calling public method must
        /// already have set m_ImportInfos.
        /// </summary>
        private TableInfos CreateTableInfos(SubjectType subjectType, string programName)
        {
            string programFilePath = GetProgramFilePath(subjectType);
            MaterialTableImporter materialTableImporter = new MaterialTableImporter(m_CommandData);
            MaterialProgramInfos materialProgramInfos = new MaterialProgramInfos();
            materialTableImporter.LoadMaterialProgram(programFilePath, programName, ref materialProgramInfos);
            TableInfos tableInfos = materialProgramInfos.TableInfos;
            tableInfos.Body = materialTableImporter.BuildTableBody(tableInfos.EffectiveColumnParameterList(), m_ImportInfos);
            return tableInfos;
        }

        /// <summary>
        /// Returns false with a resource message when the file does not exist or when _lopen cannot
        /// open it. The handle is closed at once, and nothing is read or written.
        /// </summary>
        private bool CheckFileWritable(string path, ref string errorText)
        {
            if (!File.Exists(path))
            {
                errorText = StringResources.StringResources.DIS4yb8Uth(9694);
                return false;
            }
            IntPtr intPtr = _lopen(path, 66);
            if (intPtr == this.invalidHandle)
            {
                errorText = StringResources.StringResources.DIS4yb8Uth(9710);
                return false;
            }
            CloseHandle(intPtr);
            return true;
        }

        /// <summary>
        /// Maps the subject to its program file: door/window statements and room statements each
        /// have their own file name, and every other subject shares a third. If the file is missing
        /// in the working location, it is copied from the application root. The working-location
        /// path is returned regardless of the copy's outcome.
        /// </summary>
        private string GetProgramFilePath(SubjectType subjectType)
        {
            string programFilePath = "";
            if (subjectType == SubjectType.DoorWindowDetailedStatement)
            {
                programFilePath = WelviVio.LIB.Product.WorkingLocation + StringResources.StringResources.DIS4yb8Uth(9726);
            }
            else if (subjectType == SubjectType.RoomDetailedStatement)
            {
                programFilePath = WelviVio.LIB.Product.WorkingLocation + StringResources.StringResources.DIS4yb8Uth(9794);
            }
            else
            {
                programFilePath = WelviVio.LIB.Product.WorkingLocation + StringResources.StringResources.DIS4yb8Uth(9854);
            }
            if (!File.Exists(programFilePath))
            {
                string installedPath = "";
                if (subjectType == SubjectType.DoorWindowDetailedStatement)
                {
                    installedPath = AssistFunc.GetAppRootPath() + StringResources.StringResources.DIS4yb8Uth(9922);
                }
                else if (subjectType == SubjectType.RoomDetailedStatement)
                {
                    installedPath = AssistFunc.GetAppRootPath() + StringResources.StringResources.DIS4yb8Uth(10032);
                }
                else
                {
                    installedPath = AssistFunc.GetAppRootPath() + StringResources.StringResources.DIS4yb8Uth(10122);
                }
                this.CopyFile(installedPath, programFilePath);
            }
            return programFilePath;
        }

        /// <summary>
        /// Gives the subject's display name, used only to prefix the error text in
        /// CheckProgramFile. It follows the same three-way split as GetProgramFilePath.
        /// </summary>
        private string GetSubjectName(SubjectType subjectType)
        {
            string subjectName = "";
            if (subjectType == SubjectType.DoorWindowDetailedStatement)
            {
                subjectName = StringResources.StringResources.DIS4yb8Uth(4906);
            }
            else if (subjectType == SubjectType.RoomDetailedStatement)
            {
                subjectName = StringResources.StringResources.DIS4yb8Uth(4914);
            }
            else
            {
                subjectName = StringResources.StringResources.DIS4yb8Uth(4922);
            }
            return subjectName;
        }

        /// <summary>
        /// Resolves the program file, copying it from the install folder if needed, then checks
        /// that it can be opened. On failure, the specific message from CheckFileWritable is
        /// replaced by the subject name plus a fixed suffix.
        /// </summary>
        private bool CheckProgramFile(SubjectType subjectType, ref string errorText)
        {
            string programFilePath = GetProgramFilePath(subjectType);
            string subjectName = GetSubjectName(subjectType);
            if (!CheckFileWritable(programFilePath, ref errorText))
            {
                errorText = subjectName + StringResources.StringResources.DIS4yb8Uth(10228);
                return false;
            }
            return true;
        }

        private ExternalCommandData m_CommandData;

        /// <summary>
        /// Import settings of the latest ImportMaterialTable or ExportMaterialTable call; null
        /// until one of them runs.
        /// </summary>
        private ImportMaterialTableInfos m_ImportInfos;

        public readonly IntPtr invalidHandle;
    }
}
