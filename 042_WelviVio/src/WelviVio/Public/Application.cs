/*
 * Revit external application that builds this product's ribbon at startup, tracks command clicks
 * and cleans up add-in files. OnStartup may first run an external program, depending on a per-user
 * registry value. It then hooks ribbon and idling events, temporarily replaces the process PATH,
 * and makes sure the working folders and user config exist. Next it builds tabs from the data
 * files named in the INI config, reorders those tabs and attaches tooltips. It always restores
 * PATH and deletes the listed plugin files, whether or not startup succeeded. Idling reacts to the
 * current selection by hiding split buttons in one panel, and OnShutdown undoes startup state and
 * renames matching add-in files.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Windows;
using App.Commands;
using App.Ribbon;
using WelviVio.LIB;
using WelviVio.Public.Encrypt;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RibbonItem = Autodesk.Windows.RibbonItem;
using RibbonPanel = Autodesk.Windows.RibbonPanel;
using TaskDialog = Autodesk.Revit.UI.TaskDialog;

namespace WelviVio.Public
{
    /// <summary>
    /// Entry class Revit creates once per session; it keeps state between OnStartup, the Idling
    /// handler and OnShutdown, so the fields below live for the whole session.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]

    /// <summary>
    /// 自定义的Revit插件应用程序
    /// </summary>
    public class Application : IExternalApplication
    {
        #region 成员变量

        /// <summary>
        /// Panels returned by Ribbon.CreateTabs; CreateRibbon stops early when this is null.
        /// </summary>
        private List<Autodesk.Revit.UI.RibbonPanel> tabpanels;

        private UIControlledApplication uiCtrlApp = null;

        /// <summary>
        /// Tabs pulled off the ribbon in CreateRibbon so they can be put back at the front in
        /// panelNames order.
        /// </summary>
        List<Autodesk.Windows.RibbonTab> linshiTab = null;

        /// <summary>
        /// Set on every Idling tick and read afterwards by SelectionChangeManager, so that method
        /// depends on Idling having just run.
        /// </summary>
        UIDocument uiDoc;

        /// <summary>
        /// PATH value captured by SetPath so RollBackPath can put it back; it is static, so only
        /// the most recent capture is kept.
        /// </summary>
        private static string envVar = string.Empty;

        #endregion 成员变量

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        private static string IniRead(string section, string key, string defVal = "")
        {
            // Reads from the per-user config file, which FirstWork copies from the default file
            // when it is missing.
            return IniHelper.GetSetting(section, key, Product.ConfigFile, defVal);
        }

        /// <summary>
        /// 读取默认配置文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        private static string IniReadDef(string section, string key, string defVal = "")
        {
            // Reads from the shipped default config rather than the user copy, so these settings
            // cannot be changed by editing the user file.
            return IniHelper.GetSetting(section, key, Product.DefaultConfigFile, defVal);
        }

        /// <summary>
        /// 获取专业信息
        /// </summary>
        /// <returns></returns>
        public static int GetDisciplineType()
        {
            // The stored value is a bit mask of licensed disciplines, decoded later by
            // HasDiscipline.
            var type = IniRead(Globals.Globals_15, Globals.Globals_16, Globals.Globals_17);

            int value = (int)Discipline.ELECTRICAL;
            // When parsing fails, TryParse writes 0 into value and overwrites the ELECTRICAL
            // default; the range check below then decides whether that 0 is replaced.
            int.TryParse(type, out value);

            // Any value outside the enum's span falls back to ELECTRICAL, so callers always get a
            // value inside the range.
            if (value < (int)Discipline.ALL || value > (int)Discipline.HVACPLUMBINGELECTRICAL_FIRE_AUTOMATIC_CONTROL)
            {
                value = (int)Discipline.ELECTRICAL;
            }

            return value;
        }

        /// <summary>
        /// 判断专业
        /// </summary>
        /// <param name="type">用户拥有得专业总和</param>
        /// <param name="dt">判断的专业类型</param>
        /// <returns></returns>
        public static bool HasDiscipline(int type, int dt)
        {
            // Discipline numbers are 1-based bit positions: dt 1 tests bit 0. For example, type 5
            // (binary 101) with dt 3 gives (5>>2)&1 = 1, which is true, and with dt 2 gives
            // (5>>1)&1 = 0, which is false.
            var itemp = dt - 1;
            // dt of 0 or less has no bit and is treated as not owned.
            if (itemp < 0)
                return false;

            return ((type >> itemp) & 1) == 1;
        }

        /// <summary>
        /// 从配置node节点读取数据
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private string[] GetDataFileNameFromConfigFile(string node)
        {
            string[] readValues = null;

            try
            {
                string seperator = Globals.Globals_24;
                // Every character of the separator string is a split point, and empty entries are
                // kept, so a blank setting yields one empty entry rather than null.
                readValues = IniReadDef(Globals.Globals_25, node, "").Trim().Split(seperator.ToCharArray());
            }
            catch
            {
                // Any exception while reading or splitting becomes null, which RimoveDuplicateData
                // treats as nothing to add.
                readValues = null;
            }

            return readValues;
        }

        /// <summary>
        /// 去除重复数据
        /// 在合并数据的时候去除重复数据
        /// </summary>
        /// <param name="allData"></param>
        /// <param name="sourceData"></param>
        /// <returns></returns>
        private static void RimoveDuplicateData(List<string> allData, IEnumerable<string> sourceData)
        {
            // Null or empty input leaves allData untouched.
            if (sourceData == null || sourceData.Count() == 0)
                return;

            foreach (var srd in sourceData)
            {
                // Contains compares exact, case-sensitive strings, so first-seen order is kept and
                // names that differ only by case or spacing both stay.
                if (!allData.Contains(srd))
                    allData.Add(srd);
            }
        }

        /// <summary>
        /// 获取需要创建菜单的文件名集合
        /// </summary>
        private IEnumerable<string> LoadDataFile()
        {
            // Read up front but used only by the discipline branch below.
            int type = GetDisciplineType();

            List<string> datalist = new List<string>();
            // Product checks run in order and the first match decides the single config node; only
            // the final fallback can combine several lists.
            if (Product.IsArchitecture() || Product.IsFamliyLeader())
            {
                RimoveDuplicateData(datalist, GetDataFileNameFromConfigFile(Globals.Globals_27));
            }
            else if (Product.IsTunnel())
            {
                RimoveDuplicateData(datalist, GetDataFileNameFromConfigFile(Globals.Globals_28));
            }
            else if (Product.IsEDD())
            {
                RimoveDuplicateData(datalist, GetDataFileNameFromConfigFile(Globals.Globals_29));
            }
            else if (Product.IsMEI() || Product.IsMEIPRO())
            {
                //这个是一个专业的版本，机电集成版
                RimoveDuplicateData(datalist, GetDataFileNameFromConfigFile(Globals.Globals_30));
            }
            else if (Product.IsPC())
            {
                RimoveDuplicateData(datalist, GetDataFileNameFromConfigFile(Globals.Globals_31));
            }
            else
            {
                // Each owned discipline adds its own list, so a mask with several bits merges
                // several lists without duplicates.
                if (HasDiscipline(type, (int)Discipline.ELECTRICAL))
                    RimoveDuplicateData(datalist, GetDataFileNameFromConfigFile(Globals.Globals_32));

                if (HasDiscipline(type, (int)Discipline.PLUMBING))
                    RimoveDuplicateData(datalist, GetDataFileNameFromConfigFile(Globals.Globals_33));

                if (HasDiscipline(type, (int)Discipline.HVAC))
                    RimoveDuplicateData(datalist, GetDataFileNameFromConfigFile(Globals.Globals_34));
            }

            var count = datalist.Count();
            string[] readValues = new string[count];
            for (int io = 0; io < count; io++)
            {
                // Trimming happens after de-duplication, so " a" and "a" can both reach this point
                // as separate entries.
                var dat = datalist.ElementAt(io).Trim();
                // The extension is appended only when missing, compared without case, so "Menu"
                // and "Menu" plus the extension in any case end up the same way.
                if (!dat.EndsWith(Globals.Globals_35, System.StringComparison.OrdinalIgnoreCase))
                    dat += Globals.Globals_35;

                // Result entries are absolute paths under DataLocation, in the order they were
                // merged.
                readValues[io] = Path.Combine(Product.DataLocation, dat);
            }

            return readValues;
        }

        /// <summary>
        /// 删除平台插件目录中配置文件所列出的插件文件
        /// 同时启动时只复制指定的插件文件
        /// </summary>
        /// <returns></returns>
        private bool BeClean()
        {
            try
            {
                // When started together with another product, this only copies the chosen add-in
                // file and returns before any deletion.
                if (Product.BeStartingAtTheSameTime())
                {
                    Product.CopySpecAddInFile();
                    return true;
                }

                // Target folder comes from the user config, while the file list comes from the
                // default config; an empty folder makes Path.Combine resolve names against the
                // current directory.
                var dirPath = IniRead(Globals.Globals_36, Globals.Globals_37, string.Empty);

                string names = IniReadDef(Globals.Globals_38, Globals.Globals_39, Globals.Globals_40);
                if (string.IsNullOrEmpty(names))
                    return false;

                var strs = new char[] { ',' };
                // The list is comma-separated; RemoveEmptyEntries drops empty items such as those
                // produced by a trailing comma.
                var files = names.Split(strs, StringSplitOptions.RemoveEmptyEntries);
                if (files == null || files.Length == 0)
                    return false;

                foreach (var file in files)
                {
                    var f = file.Trim();
                    if (!f.EndsWith(Globals.Globals_41, System.StringComparison.OrdinalIgnoreCase))
                        f += Globals.Globals_42;

                    // A fixed prefix is inserted before each name, so the files deleted are the
                    // prefixed names, not the names as listed.
                    var srcFile = Path.Combine(dirPath, f.Insert(0, Globals.Globals_43));
                    // Missing files are skipped, so repeated calls do nothing once the files are
                    // gone.
                    if (File.Exists(srcFile))
                        File.Delete(srcFile);
                }

                return true;
            }
            catch (Exception excp)
            {
                excp.ToString();
                // Any exception ends the loop and reports false; both callers in this class ignore
                // the return value.
                return false;
            }
        }

        /// <summary>
        /// 首字母加*
        /// </summary>
        private List<string> FileNameAddx(List<string> datas)
        {
            // Null or empty input is returned as the same object; otherwise a new list is built
            // and the input is not changed.
            if (datas == null || datas.Count < 1)
                return datas;

            List<string> filenames = new List<string>();
            for (int io = 0; io < datas.Count; io++)
            {
                // Example: with prefix P, ["a","b"] becomes ["Pa","Pb"].
                filenames.Add(datas[io].Insert(0, Globals.Globals_44));
            }

            return filenames;
        }

        /// <summary>
        /// 获取斑马2：创建Ribbon菜单需要的数据
        /// </summary>
        /// <returns>创建一个菜单需要的信息</returns>
        public VerticalMenuCommandTableInfos GetHYMenuInfos()
        {
            var datafiles = LoadDataFile();
            // Returns null when no data files are configured, so callers must handle a missing
            // menu.
            if (datafiles == null || datafiles.Count() == 0)
                return null;

            Ribbon ribbon = new Ribbon();
            return ribbon.GetHYMenuInfos(datafiles, Product.BinLocation, Product.ResLocation);
        }

        private static void FileCopy()
        {
            // Destination is the host process base folder, not the add-in's own folder.
            string path = System.AppDomain.CurrentDomain.BaseDirectory;
            string[] dlls = { Globals.Globals_45, Globals.Globals_46, Globals.Globals_47, Globals.Globals_48 };
            try
            {
                foreach (string dll in dlls)
                {
                    string srcPath = Path.Combine(Product.BinLocation, dll);
                    string destFile = Path.Combine(path, dll);
                    // overwrite is false, so an existing destination file throws; because the try
                    // wraps the whole loop, the first failure stops the copies of the remaining
                    // files.
                    File.Copy(srcPath, destFile, false);
                }
            }
            catch (Exception e)
            {
            
            }
        }

        /// <summary>
        /// 设置环境变量Path
        /// </summary>
        private static void SetPath()
        {
            // Captures the process-level value before replacing it, so RollBackPath can restore
            // it.
            envVar = Environment.GetEnvironmentVariable(Globals.Globals_49, EnvironmentVariableTarget.Process);

            // The new value replaces the variable for this process only; machine and user settings
            // are not changed.
            string addPath = Product.BinLocation + Globals.Globals_50; Environment.SetEnvironmentVariable(Globals.Globals_49, addPath, EnvironmentVariableTarget.Process);
        }

        /// <summary>
        /// 还原环境变量Path
        /// </summary>
        private static void RollBackPath()
        {
            // Writes the saved value back at process level.
            Environment.SetEnvironmentVariable(Globals.Globals_51, envVar, EnvironmentVariableTarget.Process);
        }

        /// <summary>
        /// Implements the OnStartup event handler
        /// </summary>
        /// <param name="application">The singleton Autodesk Revit application object.</param>
        /// <returns>Indicates if the external application completes its work successfully.</returns>
        public Result OnStartup(UIControlledApplication application)
        {
            System.Diagnostics.Trace.WriteLine(Globals.Globals_52);
            // Both settings come from the default config and are joined under a fixed root to form
            // a registry subkey path under HKEY_CURRENT_USER.
            string node = IniHelper.GetSetting(Globals.Globals_53, Globals.Globals_54, Product.DefaultConfigFile, Globals.Globals_55);
            System.Diagnostics.Trace.WriteLine(Globals.Globals_56 + node);

            string teps = IniHelper.GetSetting(Globals.Globals_57, Globals.Globals_58, Product.DefaultConfigFile, Globals.Globals_59);
            System.Diagnostics.Trace.WriteLine(Globals.Globals_60 + teps);

            string platexe = Path.Combine(Globals.Globals_61, node, teps);
            System.Diagnostics.Trace.WriteLine(Globals.Globals_62 + platexe);

            // Read returns its default argument on any failure, so a missing key or value still
            // yields a string to compare.
            string way = Read(Globals.Globals_64, Globals.Globals_65, platexe);
            System.Diagnostics.Trace.WriteLine(Globals.Globals_66 + way);
            System.Diagnostics.Trace.WriteLine(Globals.Globals_67 + way);

            // Only on a match does startup launch an external program from the install folder.
            if (way.Equals(Globals.Globals_68))
            {
                try
                {
                    System.Diagnostics.Trace.WriteLine(Globals.Globals_69);
                    string filename = Path.Combine(Product.InstallLocation, Globals.Globals_70);
                    System.Diagnostics.Trace.WriteLine(Globals.Globals_71 + filename);
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(filename);
                    // Revit startup blocks here until that program exits.
                    p.WaitForExit();

                    System.Diagnostics.Trace.WriteLine(Globals.Globals_72);
                }
                catch (Exception ex)
                {
                    // Launch errors are shown to the user and startup continues.
                    MessageBox.Show(Globals.Globals_73 + ex.ToString(), Globals.Globals_74, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // Ribbon item executed and UI element activated events are forwarded to the
            // Encrypt.Program start and end callbacks below.
            ComponentManager.ItemExecuted += new EventHandler<Autodesk.Internal.Windows.RibbonItemExecutedEventArgs>(ButtonClickEventHandler);
            ComponentManager.UIElementActivated += new EventHandler<UIElementActivatedEventArgs>(ComponentManager_UIElementActivated);

            //在打开Revit没有打开文档的时候通过这个事件来决定是否显示控件
            application.Idling += new EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs>(Idling);

            try
            {
                System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // Reflection calls a non-public instance member of UIControlledApplication to get
                // a UIApplication; any failure here is swallowed so ribbon setup still runs.
                var parameter = (UIApplication)application.GetType().InvokeMember(Globals.Globals_75, flags, Type.DefaultBinder, application, null);
                FileTools.CopyRevitApiDll(parameter);
            }
            catch (Exception excep)
            { 
            
            }

            // PATH is replaced before ribbon creation, so libraries loaded while the ribbon is
            // built can be resolved from BinLocation. FirstWork must run before CreateRibbon
            // because LoadDataFile reads the user config, which FirstWork creates.
            SetPath(); FirstWork();
            RibbonManager.SetRibbonLocked(true);
            // The UIControlledApplication is stored in shared RibbonManager state before the
            // ribbon is built.
            RibbonManager.cachedApplication = application;

            try
            {
                // Init is called before CreateRibbon and OnUpdate after it, receiving the Revit
                // main window handle.
                WelviVio.Public.Encrypt.Program.Init(null);

                CreateRibbon(application);

                WelviVio.Public.Encrypt.Program.OnUpdate(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);

                return Result.Succeeded;
            }
            catch (Exception excep)
            {
                string txt = excep.Message;
                // Any exception from Init, CreateRibbon or OnUpdate ends here: the user sees a
                // dialog and Revit is told the application failed.
                Autodesk.Revit.UI.TaskDialog.Show(Globals.Globals_76, Globals.Globals_77 + Environment.NewLine + Globals.Globals_78 + Environment.NewLine + Globals.Globals_79);
                return Result.Failed;
            }
            finally
            {
                // Runs on both success and failure: PATH is restored and the listed plugin files
                // are removed.
                RollBackPath(); BeClean();
            }
        }

        /// <summary>
        /// 在打开Revit没有打开文档的时候通过这个事件来决定是否显示控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Idling(object sender, Autodesk.Revit.UI.Events.IdlingEventArgs e)
        {
            // Idling fires repeatedly, so everything below runs on every tick while Revit is idle.
            var uiapp = sender as UIApplication;
            uiDoc = uiapp.ActiveUIDocument;
            // With no active document there is nothing to inspect.
            if (uiDoc == null)
                return;

            var ids = uiDoc.Selection.GetElementIds().ToList();

            // An empty selection returns before HideAllInArray, so the ribbon is left as it was.
            if (ids.Count == 0)
            {
                return;
            }

            // Split buttons are hidden on every tick that has a selection, before the category
            // test runs.
            HideAllInArray();

            List<Element> eles = new List<Element>();
            foreach (var id in ids)
            {
                eles.Add(uiDoc.Document.GetElement(id));
            }

            // A single element always goes on to SelectionChangeManager with its category id.
            if (ids.Count == 1)
            {
                Element old = uiDoc.Document.GetElement(ids[0]) as Element;
                SelectionChangeManager(old.Category.Id.IntegerValue, eles);
            }
            else // 设置两个选择的时候，规则也适用
            {
                Element old = uiDoc.Document.GetElement(ids[0]) as Element;
                int id = old.Category.Id.IntegerValue;
                bool AllCateIdDiffAndSame = true;
                // Compares every selected element's category with the first one's; the loop breaks
                // on the first mismatch, and a mixed selection then stops after hiding.
                foreach (var i in ids)
                {
                    if (uiDoc.Document.GetElement(i).Category.Id.IntegerValue != id)
                    {
                        AllCateIdDiffAndSame = false;
                        break;
                    }
                }
                if (AllCateIdDiffAndSame)
                {
                    SelectionChangeManager(old.Category.Id.IntegerValue, eles);
                }
            }
        }

        /// <summary>
        /// 菜单显示隐藏的统一管理
        /// </summary>
        /// <param name="i"></param>
        /// <param name="element"></param>
        private void SelectionChangeManager(int i, List<Element> element)
        {
            // Uses the uiDoc that Idling just set.
            Autodesk.Revit.DB.Document doc = uiDoc.Document;
            var Ribbon = ComponentManager.Ribbon;
            if (Ribbon == null)
                return;
            // Each lookup level (ribbon, tab by title substring, panel by automation name) returns
            // quietly when nothing is found.
            var MenuRibbonTab = Ribbon.Tabs.FirstOrDefault(c => c.Title.Contains(Globals.Globals_82));
            if (MenuRibbonTab == null)
                return;
            var MenuRibbonPanel = MenuRibbonTab.Panels.FirstOrDefault(c => c.Source.AutomationName == Globals.Globals_83);
            if (MenuRibbonPanel == null)
                return;
        }

        private void HideAllInArray()
        {
            var Ribbon = ComponentManager.Ribbon;
            if (Ribbon == null)
                return;
            var MenuRibbonTab = Ribbon.Tabs.FirstOrDefault(c => c.Title.Contains(Globals.Globals_84));
            if (MenuRibbonTab == null)
                return;
            var MenuRibbonPanel = MenuRibbonTab.Panels.FirstOrDefault(c => c.Source.AutomationName == Globals.Globals_85);
            if (MenuRibbonPanel == null)
                return;
            // Only items directly in this panel are checked, so split buttons nested in row panels
            // are not reached.
            var items = MenuRibbonPanel.Source.Items;

            //整个过程不要操作Ribbon数组，当找不到元素时，因为制作不规范的插件
            foreach (var ri in items)
            {
                if (ri is RibbonSplitButton)
                {
                    // Hides the button without removing it from the collection.
                    ri.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Implements the OnShutdown event handler
        /// </summary>
        /// <param name="application">The singleton Autodesk Revit application object.</param>
        /// <returns>Indicates if the external application completes its work successfully.</returns>
        public Result OnShutdown(UIControlledApplication application)
        {
            // Repeats the same PATH restore and file deletion done at the end of OnStartup, then
            // renames add-in files and releases the authorization and Encrypt state.
            RollBackPath(); BeClean();
            FirstWork_Clean();
            WelviVio.LIB.EMIAutorizeCheck.UnLoad();
            WelviVio.Public.Encrypt.Program.Clear();

            // Only the Idling handler is detached here.
            application.Idling -= Idling;
            return Result.Succeeded;
        }

        /// <summary>
        /// 搭建整个Ribbon框架，根据加载的文件生成响应的菜单
        /// </summary>
        /// <param name="e"></param>
        private void CreateRibbon(UIControlledApplication e)
        {
            IEnumerable<string> datafiles = LoadDataFile();
            // No configured data files means no tabs are created and the ribbon is left as Revit
            // built it.
            if (datafiles == null || datafiles.Count() == 0)
                return;

            Ribbon ribbon = new Ribbon();
            tabpanels = ribbon.CreateTabs(e, Product.BinLocation, datafiles, Product.ResLocation);
            // Stops unless tabs were created, panel names were recorded by the Ribbon builder, and
            // the Windows ribbon already has tabs.
            if (tabpanels == null || RibbonManager.panelNames == null || RibbonManager.panelNames.Count() == 0
                || ComponentManager.Ribbon == null || ComponentManager.Ribbon.Tabs == null || ComponentManager.Ribbon.Tabs.Count == 0)
                return;

            linshiTab = new List<Autodesk.Windows.RibbonTab>();

            foreach (var tab in RibbonManager.panelNames)
            {
                // Tabs are matched by exact title against each recorded panel name; names without
                // a matching tab are skipped.
                var ribbonTab = ComponentManager.Ribbon.Tabs.FirstOrDefault(p => p.Title == tab);
                if (ribbonTab != null)
                {
                    if (ribbonTab.AutomationName == Globals.Globals_89)
                    {
                        // Int32.Parse throws on a non-numeric version; that exception reaches the
                        // catch in OnStartup, which reports failure.
                        if (Int32.Parse(WelviVio.Revit.RevitVersion.Version) != 2016)
                        {
                            // First throws if no tab has this title, which also ends startup as a
                            // failure.
                            var tb45 = ComponentManager.Ribbon.Tabs.First(p => p.Title == Globals.Globals_90);
                            foreach (RibbonPanel i in ribbonTab.Panels)
                            {
                                if (i.Source != null)
                                {
                                    if (i.Source.Items != null)
                                    {
                                        foreach (RibbonItem item in i.Source.Items)
                                        {
                                            SetupRibbonToolTip(ribbonTab.Title, i.Source.Title, item);
                                        }
                                        // Each panel with items gets tooltips, then is added to
                                        // the other tab, so its commands are shown there instead
                                        // of in their own tab.
                                        tb45.Panels.Add(i);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other matched tab is queued so it can be reinserted at the front.
                        linshiTab.Add(ribbonTab);
                    }
                    // Every matched tab is removed; a tab handled by the branch above is not
                    // reinserted, and on 2016 its panels are not moved either.
                    ComponentManager.Ribbon.Tabs.Remove(ribbonTab);
                }
            }

            int index = 0;
            foreach (var tab in linshiTab)
            {
                // Reinserting at 0, 1, 2 keeps panelNames order at the left of the ribbon: names
                // [A, B] place A first and B second, ahead of the built-in tabs.
                ComponentManager.Ribbon.Tabs.Insert(index++, tab);
                if (tab.Panels != null && tab.Panels.Count() != 0)
                {
                    foreach (RibbonPanel i in tab.Panels)
                    {
                        if (i.Source != null)
                        {
                            if (i.Source.Items != null)
                            {
                                foreach (RibbonItem item in i.Source.Items)
                                {
                                    SetupRibbonToolTip(tab.Title, i.Source.Title, item);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 处理RibbonToolTip,设置ToolTip信息
        /// </summary>
        private void SetupRibbonToolTip(string tabname, string panelname, RibbonItem item)
        {
            // Row panels and list buttons only group other items; the method recurses into their
            // children, and the container itself gets no tooltip.
            if (item is RibbonRowPanel)
            {
                RibbonRowPanel i2 = item as RibbonRowPanel;
                if (i2 != null && i2.Items != null)
                {
                    foreach (var child in i2.Items)
                    {
                        SetupRibbonToolTip(tabname, panelname, child);
                    }
                }
                return;
            }
            else if (item is RibbonListButton)
            {
                var i4 = item as RibbonListButton;
                if (i4.Items == null)
                    return;
                foreach (var child in i4.Items)
                {
                    SetupRibbonToolTip(tabname, panelname, child);
                }
                return;
            }

            // Every item that is not a container gets its tooltip from the command cache.
            ReplaseTooltip(tabname, panelname, item);
        }

        private void ReplaseTooltip(string tabname, string panelname, RibbonItem item)
        {
            if (item == null)
                return;
            // The lookup key combines tab title, panel title and item text, so renaming any of
            // them stops the match.
            var key = CommandInfo.JoinFields(tabname, panelname, item.Text);
            CommandInfo help = null;
            // Items without a cache entry keep their existing tooltip.
            if (!RibbonManager.commandCache.TryGetValue(key, out help))
                return;

            RibbonToolTip ribbonToolTip = new RibbonToolTip()
            {
                Title = help.GetContextualHelp(),
                Content = help.GetHelpUrl()
            };
            // TempImage is the same tooltip object; the optional parts below are set only when
            // they have text.
            var TempImage = ribbonToolTip as RibbonToolTip;
            if (!string.IsNullOrEmpty(help.ExpandedContent))
            {
                TempImage.ExpandedContent = help.ExpandedContent;
            }
            if (!string.IsNullOrEmpty(help.GetClassName()))
            {
                // The Uri constructor with UriKind.Absolute throws on a relative or malformed
                // string, and that exception travels up through CreateRibbon to OnStartup.
                TempImage.ExpandedImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(help.GetClassName(), UriKind.Absolute));
            }
            if (!string.IsNullOrEmpty(help.ExpandedVideo))
            {
                TempImage.ExpandedVideo = new Uri(help.ExpandedVideo, UriKind.Absolute);
            }

            item.ToolTip = ribbonToolTip;
        }

        private void OnRibbonItemHostEvent(object sender, Autodesk.Internal.Windows.HostEventArgs e)
        {
            TaskDialog.Show(Globals.Globals_93, Globals.Globals_94);
            // A dialog is shown on every host event, and a second one when the target is a
            // submenu.
            if (e.Target == Autodesk.Internal.Windows.RibbonHostEventTargets.SubMenu)
            {
                TaskDialog.Show(Globals.Globals_95, Globals.Globals_96);
            }
        }

        private static void ButtonClickEventHandler(object sender, Autodesk.Internal.Windows.RibbonItemExecutedEventArgs e)
        {
            try
            {
                // Marks the end of a command by passing the clicked item's Id to the Encrypt
                // layer.
                if (e.Item != null && e.Item.Id != null)
                    WelviVio.Public.Encrypt.Program.OnTriggerEnd(e.Item.Id);
            }
            catch (Exception excep)
            { 
            
            }
        }

        private static void ComponentManager_UIElementActivated(object sender, UIElementActivatedEventArgs e)
        {
            try
            {
                var com = e.Item;
                if (com != null && com.Id != null)
                {
                    // Start counterpart to ButtonClickEventHandler: activation of a UI element is
                    // reported before its execution.
                    WelviVio.Public.Encrypt.Program.OnTriggerStart(com.Id);
                }
            }
            catch(Exception excep)
            { 
            }
        }

        /// <summary>
        /// 将平台插件目录中匹配的文件改为指定的扩展名
        /// </summary>
        private void FirstWork_Clean()
        {
            List<string> platformFolders = Product.GetPlatformAllAddInFolders();
            // Does nothing unless at least one platform add-in folder is known and the main add-in
            // folder exists.
            if (platformFolders == null || platformFolders.Count < 1)
                return;

            string platformAddInFolder = Product.GetPlatformAddInFolder();
            if (!Directory.Exists(platformAddInFolder))
                return;

            // Only files matching the search pattern are renamed.
            var files = Directory.GetFiles(platformAddInFolder, Globals.Globals_97);
            foreach (var file in files)
            {
                try
                {
                    FileInfo fi = new FileInfo(file);
                    string fn = fi.Name;
                    string ext = Path.GetExtension(fn);
                    // string.Replace changes every occurrence of the extension text in the name,
                    // not just the ending; "x.abc" with extension ".abc" becomes "x" followed by
                    // the new extension.
                    string newext = fn.Replace(ext, Globals.Globals_98);
                    string destFile = Path.Combine(platformAddInFolder, newext);
                    // An existing target is never overwritten; that file is skipped.
                    if (fi.Exists && !File.Exists(destFile))
                    {
                        fi.MoveTo(destFile);
                    }
                }
                catch (Exception excep)
                {
                    
                }
            }
        }

        /// <summary>
        /// 第一次启动程序时创建工作目录和用户数据目录，并拷贝默认配置文件
        /// </summary>
        private void FirstWork()
        {
            if (!Directory.Exists(Product.WorkingLocation))
            {
                Directory.CreateDirectory(Product.WorkingLocation);
            }

            if (!Directory.Exists(Product.UserDataLocation))
            {
                Directory.CreateDirectory(Product.UserDataLocation);
            }

            // Copies the default config only when the user copy is missing, so settings the user
            // has changed are kept across sessions.
            if (File.Exists(Product.DefaultConfigFile) && !File.Exists(Product.ConfigFile))
            {
                File.Copy(Product.DefaultConfigFile, Product.ConfigFile, false);
            }
        }

        private static void LoadFile(UIControlledApplication application)
        {
            // Comma-separated add-in names come from the default config; an empty setting loads
            // nothing.
            string names = IniReadDef(Globals.Globals_100, Globals.Globals_101, string.Empty);
            if (string.IsNullOrEmpty(names))
                return;

            var strs = new char[] { ',' };
            var files = names.Split(strs, StringSplitOptions.RemoveEmptyEntries);
            if (files == null || files.Length == 0)
                return;

            foreach (var file in files)
            {
                var f = file.Trim();
                if (!f.EndsWith(Globals.Globals_102, System.StringComparison.OrdinalIgnoreCase))
                    f += Globals.Globals_103;

                // Joined by plain string concatenation with a separator constant, not
                // Path.Combine.
                var srcFile = Product.DataLocation + Globals.Globals_104 + f;
                if (File.Exists(srcFile))
                {
                    // Only files that exist are passed to LoadAddIn; missing names are skipped.
                    application.LoadAddIn(srcFile);
                }
            }
        }

        /// <summary>
        /// 读取注册表值
        /// </summary>
        private string Read(string node, string exements, string pubWindowsReg)
        {
            try
            {
                // Opens the subkey read-only under HKEY_CURRENT_USER; a null key makes the next
                // line throw, which the catch turns into the default.
                Microsoft.Win32.RegistryKey key2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(pubWindowsReg);
                System.Diagnostics.Trace.WriteLine(Globals.Globals_105 + key2.ToString());
                System.Diagnostics.Trace.WriteLine(Globals.Globals_106 + node);

                // The stored value, or the default when it is absent, is converted to int, so a
                // non-numeric value also falls to the catch; success returns the decimal text of
                // that integer.
                int obj = Convert.ToInt32(key2.GetValue(node, exements));
                System.Diagnostics.Trace.WriteLine(Globals.Globals_107 + obj.ToString());

                string dllPath = Convert.ToString(obj);
                System.Diagnostics.Trace.WriteLine(Globals.Globals_108 + dllPath.ToString());
                key2.Close();

                return dllPath;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(Globals.Globals_109 + e.Message.ToString());
                // Every failure returns the caller's default unchanged.
                return exements;
            }
        }
    }
}
