/*
 * Builds a temporary family from edge and text data, loads it into the project and lets the user
 * drag it to pick a point. Initialize must run first: it creates a family document from a template
 * and has JigFamilyCreator draw into it. It then saves that document to the system temp folder,
 * recording _fileName and _tempPath. PickInsertPoint loads that file, starts Revit's placement
 * prompt, and registers document events; the first single-element addition is captured and Esc is
 * sent to end the prompt. It then reads the instance's location, deletes the instance and family,
 * and removes the temp files.
 */
using Assist;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using WelviVio.Revit;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB.Events;
using Application = Autodesk.Revit.ApplicationServices.Application;
using static SPCommonFuncs.SPRevitCommonFunc;


namespace TalreTor
{
    /// <summary>
    /// 拖动放置类，生成临时族并交由用户放置
    /// </summary>
    public class JigCreator
    {
        /// <summary>
        /// 外部命令数据
        /// </summary>
        private ExternalCommandData _commandData;

        /// <summary>
        /// UI应用程序
        /// </summary>
        private UIApplication _uiApp;

        /// <summary>
        /// UI程序的Document
        /// </summary>
        private UIDocument _uiDoc;

        /// <summary>
        /// 当前Revit程序
        /// </summary>
        private Application _rvtApp;

        /// <summary>
        /// 当前族文档
        /// </summary>
        private Document _geomDoc;

        /// <summary>
        /// 项目文档
        /// </summary>
        private Document _prjDoc;

        /// <summary>
        /// 族创建器
        /// </summary>
        private JigFamilyCreator _jigFamilyCreator;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="commandData"></param>
        public JigCreator(ExternalCommandData commandData)
        {
            // Caches the application objects once; the active UI document must exist here,
            // otherwise reading its Document fails before any jig work starts.
            _commandData = commandData;
            _uiApp = commandData.Application;
            _uiDoc = _uiApp.ActiveUIDocument;
            _rvtApp = _uiApp.Application;
            _prjDoc = _uiDoc.Document;
        }

        /// <summary>
        /// 析构函数，停止键盘Hook
        /// </summary>
        ~JigCreator()
        {
            // Runs only when the garbage collector finalizes the object, so it catches a hook that
            // no earlier path stopped.
            if (_keyboardHook != null)
            {
                // HookStop is also called on every exit path of the placement methods.
                _keyboardHook.HookStop();
            }
        }

        /// <summary>
        /// 暂时存放模型线的ID列表
        /// </summary>
        List<ElementId> _buff_eleId = new List<ElementId>();

        /// <summary>
        /// 临时文件路径
        /// </summary>
        private string _tempPath = "";

        /// <summary>
        /// 临时文件名
        /// </summary>
        private string _fileName = "";

        /// <summary>
        /// 键盘事件
        /// </summary>
        private KeyboardHook _keyboardHook = new KeyboardHook();

        /// <summary>
        /// 初始化创建控件族，生成临时文件
        /// </summary>
        /// <param name="curveInfoList">模型线信息</param>
        /// <param name="textInfoList">文字信息</param>
        /// <param name="ptBase">基础坐标</param>
        /// <returns></returns>
        public Result Initialize(
            List<JigEdgeInfo> curveInfoList,
            List<JigTextInfo> textInfoList,
            XYZ ptBase,
            ref string message)
        {
            // Each failure after the family document exists closes it without saving, so no
            // unsaved temporary family stays open in the session.
            try
            {
                // 创建族文档
                var result = CreateFamilyDocument(ref message);

                // On this failure no family document was created, so there is nothing to close.
                if (result != Result.Succeeded)
                    return result;

                // 创建SymbolCreator实例
                _jigFamilyCreator = new JigFamilyCreator(_commandData, _geomDoc);

                // Draws the curves and text into _geomDoc and adds the family type whose name
                // later finds the loaded symbol.
                result = _jigFamilyCreator.CreateJIGFamily(
                    curveInfoList, textInfoList, ptBase, ref message);

                if (result != Result.Succeeded)
                {
                    CloseTempDocument();

                    return result;
                }    

                // 保存临时文件
                result = SaveToTempFile();

                // SaveToTempFile closes the family document itself after saving, so on success
                // _geomDoc is no longer open.
                if (result != Result.Succeeded)
                {
                    CloseTempDocument();
                    return result;
                }

                return result;
            }
            catch (Exception ex)
            {
                // Exceptions from any step end here; only temp files are cleaned, and the message
                // is passed back to the caller.
                message = ex.Message;

                CleanupTempFiles();
                return Result.Failed;
            }
        }

        /// <summary>
        /// 执行放置操作
        /// </summary>
        /// <returns>是否放置成功</returns>
        public bool PickInsertPoint(ref XYZ ptInsert)
        {
            // 如果族文档为空
            if (_geomDoc == null)
            { 
                // A null _geomDoc means Initialize never created the family document, so there is
                // no file to load.
                CleanupTempFiles();
                return false;
            }

            // Filled by LoadFamilySymbol from the project's families after the temp file is
            // loaded.
            FamilySymbol symbol = null;

            // 载入族并获取族类型
            if (!LoadFamilySymbol(ref symbol))
            {
                _keyboardHook.HookStop();
                CleanupTempFiles();
            }

            Transaction transaction = null;
            Element ele = null;

            try
            {
                ElementId placeEleId = null;

                // 执行放置操作
                if (!PromptForPlacement(symbol, ref placeEleId))
                {
                    // When nothing was placed, the loaded family is removed again in its own
                    // transaction so the project keeps no trace of the jig.
                    CleanupTempFiles();

                    transaction = new Transaction(_prjDoc);
                    transaction.Start(GetWord(1841));
                    RevitDocumentExtension.DeleteElement(_prjDoc, symbol.Family);
                    transaction.Commit();
                    return false;
                }

                // placeEleId is the first element id recorded by RvtApp_DocumentChanged during the
                // prompt.
                ele = _prjDoc.GetElement(placeEleId);

                LocationPoint location = ele.Location as LocationPoint;

                // The instance's location point is the value handed back; the instance itself is
                // removed just below.
                ptInsert = location.Point;
            }
            catch (Exception)
            {
                _keyboardHook.HookStop();
                // 清理临时文件
                CleanupTempFiles();
                if (transaction != null)
                {
                    transaction.RollBack();
                }
                return false;
            }

            // Removes both the placed instance and its family in one transaction; the method
            // returns true even when this step fails, since the point is already read.
            if (!DeleteTempEle(ele, symbol.Family))
            {
                _keyboardHook.HookStop();
                // 清理临时文件
                CleanupTempFiles();
            }

            // 清理临时文件
            CleanupTempFiles();

            return true;
        }

        /// <summary>
        /// 载入族并获取族类型
        /// </summary>
        /// <param name="symbol">类型</param>
        /// <returns></returns>
        private bool LoadFamilySymbol(ref FamilySymbol symbol)
        {
            // The load must happen inside a transaction on the project document because it
            // modifies that document.
            Transaction transaction = null;

            try
            {
                transaction = new Transaction(_prjDoc);
                transaction.Start("while TalreTors");

                // The family is loaded from the file saved by SaveToTempFile.
                _uiApp.ActiveUIDocument.Document.LoadFamily(_tempPath);
                // The family is looked up by _fileName, the name part of the path without the
                // suffix added in SaveToTempFile, and by the type name JigFamilyCreator created.
                symbol = GetFamilySymbol(_fileName, _jigFamilyCreator.SymbolName);

                transaction.Commit();

                return true;
            }
            catch (Exception)
            {
                // Any failure in loading or lookup undoes the load and reports false.
                if (transaction != null)
                {
                    transaction.RollBack();
                }
                return false;
            }
        }

        /// <summary>
        /// 执行放置操作
        /// </summary>
        /// <param name="symbol">族类型</param>
        /// <param name="eleId">返回放置后的族实例类型</param>
        private bool PromptForPlacement(
            FamilySymbol symbol,
            ref ElementId eleId)
        {
            // Cleared so only ids added during this prompt are examined.
            _buff_eleId.Clear();
            // 注册事件

            StartEvents();

            // 开启键盘Hook
            _keyboardHook.HookStart();

            // Both early exits undo the event registration and hook started above, so handlers do
            // not stay attached to the application.
            if (_uiApp.ActiveUIDocument == null)
            {
                EndEvents();
                _keyboardHook.HookStop();
                return false;
            }

            // 执行放置，获取返回判断
            if (!ActiveUIDocument(symbol))
            {
                EndEvents();
                _keyboardHook.HookStop();
                return false;
            }

            // 反注册
            EndEvents();

            // 返回值的判断
            if (_buff_eleId.Count == 0)
            {
                _keyboardHook.HookStop();
                return false;
            }

            eleId = _buff_eleId[0];

            _keyboardHook.HookStop();

            return true;
        }

        /// <summary>
        /// 删除临时放置的控件
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="family"></param>
        /// <returns></returns>
        private bool DeleteTempEle(Element ele, Family family)
        {
            // Deleting instance and family in one transaction means a failure in either rolls both
            // back, leaving the project unchanged.
            using (Transaction transaction = new Transaction(_prjDoc))
            {
                try
                {
                    transaction.Start(GetWord(1841));
                    RevitDocumentExtension.DeleteElement(_prjDoc, ele);
                    RevitDocumentExtension.DeleteElement(_prjDoc, family);
                    transaction.Commit();
                    return true;
                }
                catch (Exception)
                {
                    if (transaction != null)
                    {
                        transaction.RollBack();
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// 获取族样板文件路径
        /// </summary>
        /// <returns>是否有效</returns>
        private bool GetTempFilePath(ref string tempPath)
        {
            // 获取程序集所在目录的上级目录
            var codeBase = GetCodeFileDir();

            // The Revit version number selects a version-specific template, so each Revit release
            // needs its own file.
            var dllName = _commandData.Application.Application.VersionNumber;

            // tempPath arrives empty from CreateFamilyDocument, so the result is the directory
            // plus the fixed pieces and the version.
            tempPath = tempPath + codeBase + GetWord(1841) + dllName + GetWord(2086);

            // Throws instead of returning false; CreateFamilyDocument turns the exception text
            // into the message.
            if (!File.Exists(tempPath))
                throw new Exception(GetWord(1864));

            return true;
        }

        /// <summary>
        /// 获取程序集所在目录的上级目录
        /// </summary>
        /// <returns></returns>
        private string GetCodeFileDir()
        {
            // 程序集路径
            string codeBase = Assembly.GetExecutingAssembly().Location;

            // 逐级取上级目录
            int index = codeBase.LastIndexOf(GetWord(2086));
            // Cuts at the last occurrence of the delimiter twice, dropping the final two segments
            // of the assembly path; if the delimiter is absent, LastIndexOf returns -1 and
            // Substring throws.
            string root = codeBase.Substring(0, index);
            index = root.LastIndexOf(GetWord(2086));
            return root.Substring(0, index);
        }

        /// <summary>
        /// 创建族文档
        /// </summary>
        /// <returns></returns>
        private Result CreateFamilyDocument(ref string message)
        {
            string tempPath = "";
            // 获取文件路径
            try
            {
                if (!GetTempFilePath(ref tempPath))
                {
                    message = GetWord(1899);
                    return Result.Failed;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }

            // 根据样板文件，新建族文档
            _geomDoc = _rvtApp.NewFamilyDocument(tempPath);
            if (_geomDoc == null)
            {
                message = GetWord(1899);
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// 关闭临时族文档
        /// </summary>
        private void CloseTempDocument()
        {
            // Closes without saving; used only on failure paths before the family has been saved.
            _geomDoc.Close(false);
        }

        /// <summary>
        /// 保存为临时文件
        /// </summary>
        /// <returns></returns>
        private Result SaveToTempFile()
        {
            // 保存为临时文件
            var tempPath = Path.GetTempPath();

            // _fileName is kept separately because LoadFamilySymbol searches for the family by
            // this name.
            _fileName = GetWord(1916);

            _tempPath = tempPath + _fileName + GetWord(1930);

            // Any leftover file from an earlier run is removed before saving.
            if (File.Exists(_tempPath))
                File.Delete(_tempPath);

            SaveAsOptions saveAsOptions = new SaveAsOptions();

            saveAsOptions.OverwriteExistingFile = true;

            RevitVersionFuncs.SaveAs(_geomDoc, _tempPath, saveAsOptions);

            // Closing with true saves again before closing; afterwards only the file on disk is
            // used.
            _geomDoc.Close(true);

            return Result.Succeeded;
        }

        /// <summary>
        /// 删除暂存的文件
        /// </summary>
        private void CleanupTempFiles()
        {
            // Removes the saved family file first, then any other top-level temp files matching
            // the pattern whose path contains the same name.
            DeleteTempFile(_tempPath);

            string tempPath = Path.GetTempPath();

            string[] alltemps = Directory.GetFiles(tempPath, GetWord(1942), SearchOption.TopDirectoryOnly);

            foreach (string temp in alltemps)
            {
                if (temp.IndexOf(GetWord(1916)) != -1)
                {
                    // Rebuilds the path from the temp directory and file name; failures are
                    // ignored by DeleteTempFile, so a locked file stays behind.
                    DeleteTempFile(tempPath + Path.GetFileName(temp));
                }
            }
        }

        /// <summary>
        /// 删除一个暂存文件
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        private bool DeleteTempFile(string filepath)
        {
            try
            {
                // Returns false both for a missing file and for a failed delete, so callers cannot
                // tell these apart and none of them check the result.
                if (!File.Exists(filepath))
                    return false;
                File.Delete(filepath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取已载入族中的族类型
        /// </summary>
        /// <param name="familyName">族名</param>
        /// <param name="symbolName">类型名</param>
        /// <returns></returns>
        private FamilySymbol GetFamilySymbol(string familyName, string symbolName)
        {
            FamilySymbol result = null;

            // 遍历文档内的族
            var eles = new FilteredElementCollector(_prjDoc).OfClass(typeof(Family)).ToElements();

            foreach (var ele in eles)
            {
                // The collector filters on Family, but the pattern match also supplies the typed
                // variable used below.
                if (!(ele is Family family))
                {
                    continue;
                }
                Category category = RevitVersionFuncs.GetFamilyCategory(family);
                // 必须满足族名称和类别这两个条件
                if (category != null
                    && familyName.ToUpper().CompareTo(ele.Name.ToUpper()) == 0
                    )
                {
                    // 遍历族内族类型
                    foreach (FamilySymbol s in RevitFamilyExtension.GetSymbols(family))
                    {
                        // 识别到目标类型，并赋值
                        if (symbolName.ToUpper().CompareTo(s.Name.ToUpper()) == 0)
                        {
                            // The first matching type is returned; null is returned when no family
                            // or type matches.
                            return s;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 进入放置状态
        /// </summary>
        /// <param name="symbol">族类型</param>
        /// <returns></returns>
        private bool ActiveUIDocument(FamilySymbol symbol)
        {
            try
            {
                // Revit keeps prompting for more instances until the user or a simulated Esc ends
                // it; the DocumentChanged handler sends that Esc after the first placement.
                _uiApp.ActiveUIDocument.PromptForFamilyInstancePlacement(symbol);
                return true;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Ending the prompt with Esc raises this exception, which is the expected end
                // after a placement, so it counts as success.
                return true;
            }
            catch (Exception ex)
            {
                _ = ex.Message;

                // Other failures undo the events and hook here; PromptForPlacement removes the
                // handlers again, and removing unsubscribed handlers is harmless in C#.
                EndEvents();

                _keyboardHook.HookStop();

                return false;
            }
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        private void StartEvents()
        {
            // Must be paired with EndEvents; calling StartEvents twice would attach each handler
            // twice.
            _rvtApp.DocumentChanged += RvtApp_DocumentChanged;
            _rvtApp.DocumentClosing += RvtApp_DocumentClosing;
            _rvtApp.DocumentCreating += RvtApp_DocumentCreating;
            _rvtApp.DocumentOpening += RvtApp_DocumentOpening;
        }

        /// <summary>
        /// 反注册事件
        /// </summary>
        private void EndEvents()
        {
            _rvtApp.DocumentChanged -= RvtApp_DocumentChanged;
            _rvtApp.DocumentClosing -= RvtApp_DocumentClosing;
            _rvtApp.DocumentCreating -= RvtApp_DocumentCreating;
            _rvtApp.DocumentOpening -= RvtApp_DocumentOpening;
        }

        /// <summary>
        /// 添加事件，获取新放置族实例ID
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RvtApp_DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            // Only a change that adds exactly one element is taken as the placement; edits adding
            // several elements are ignored.
            if (e.GetAddedElementIds().Count == 1)
            {
                _buff_eleId.AddRange(e.GetAddedElementIds());
                _keyboardHook.HookStop();
                // The simulated Esc presses end the running placement prompt so only one instance
                // is placed.
                PressDoubleESC();
                PressDoubleESC();
            }
        }

        /// <summary>
        /// Closing, creating or opening any document during placement also ends the prompt the same
        /// way, with no element recorded.
        /// </summary>
        private void RvtApp_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            _keyboardHook.HookStop();
            PressDoubleESC();
            PressDoubleESC();
        }

        private void RvtApp_DocumentCreating(object sender, DocumentCreatingEventArgs e)
        {
            _keyboardHook.HookStop();
            PressDoubleESC();
            PressDoubleESC();
        }

        private void RvtApp_DocumentOpening(object sender, DocumentOpeningEventArgs e)
        {
            _keyboardHook.HookStop();
            PressDoubleESC();
            PressDoubleESC();
        }

        #region 键盘操作部分
        /// <summary>
        /// keybd_event from user32 injects synthetic keystrokes into the system input stream, here
        /// used to send Esc to Revit.
        /// </summary>
        [DllImportAttribute("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// double press ESC button
        /// </summary>
        private void PressDoubleESC()
        {
            // 27 is the Windows virtual-key code for Esc; flag 0 sends key down and 0x0002
            // (KEYEVENTF_KEYUP) sends key up.
            int key = 27;

            int keyEvent = 0x0000;

            int keyEventUp = 0x0002;

            // Each call sends one press and release; callers call it twice in a row.
            keybd_event((byte)key, 0, keyEvent, 0);

            keybd_event((byte)key, 0, keyEventUp, 0);
        }
        #endregion    
    }
}
