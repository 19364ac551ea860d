/*
 * Adds a timed auto-save to Revit and keeps a limited set of date-stamped backup copies beside the
 * model. OnStartup reads the on/off flag, the interval in minutes and the backup count from a
 * settings file, and creates a repeating timer. Each tick runs on a thread-pool thread, so it only
 * brings Revit forward and raises a pending flag. The Idling handler, running in Revit's API
 * context, turns that flag into a posted Save command. DocSavedHandler then clears the flag,
 * date-stamps the Revit backup nearest in time to the model, and deletes the stamped copies beyond
 * the configured count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using System.Runtime.InteropServices;
using ZalreNor.WinForm;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;
using System.Windows.Forms;

namespace MelsaNor {
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class AutoSaveApp : IExternalApplication
    {
        /// <summary>
        /// Orders path/age pairs by the TimeSpan alone, ascending, so the stamped copies written
        /// closest before the model come first; the path plays no part in the comparison.
        /// </summary>
        public class FileTimeComparer : IComparer<KeyValuePair<string,TimeSpan>>
        {
            public int Compare(KeyValuePair<string, TimeSpan> lhv, KeyValuePair<string, TimeSpan> rhv)
            {
                return TimeSpan.Compare(lhv.Value, rhv.Value);
            }
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();
        
        [DllImport("user32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hwnd);
        [DllImport("user32.dll")]
        static extern bool ShowWindowAsync(IntPtr p0, int p1);
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr p0);


        /// <summary>
        /// Revit顶层窗体句柄。
        /// </summary>
        public static WindowHandle _hWndRevit;
        UIControlledApplication _uiCtrApp;

        /// <summary>
        /// Created in OnStartup with AutoReset on; SetAutoSaveMark and SetTimerInterval dereference
        /// it, so they can only run between OnStartup and OnShutdown.
        /// </summary>
        System.Timers.Timer _sTimer;

        /// <summary>
        /// Gates both the Idling and DocumentSaved handlers; turning it off stops the timer but
        /// leaves a pending _isDocSaved flag as it is.
        /// </summary>
        bool _isAutoSave = false;
                
        /// <summary>
        /// Raised from the timer's thread in AutoSave and cleared only in DocSavedHandler, so Save
        /// keeps being posted on later idle events until a save completes.
        /// </summary>
        bool _isDocSaved = false;   //标记自动保存待执行

        /// <summary>
        /// How many date-stamped copies survive pruning; 5 keeps the five closest to the model's
        /// write time, and 0 deletes all of them.
        /// </summary>
        int _autoSavedFileCount = 5;

        public Result OnStartup(UIControlledApplication application)
        {           
            // Save reference to Revit app
            _uiCtrApp = application;

            // The handle is static and captured only while still null, so later instances reuse
            // the process main window handle taken first.
            if (_hWndRevit == null)
            {
                _hWndRevit = new WindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
            }

            //注册Idling事件
            _uiCtrApp.Idling += new EventHandler<IdlingEventArgs>(UIAppEvent_Idling_Handler);

            //从文件中读取设置
            string path = Assist.AssistFunc.GetAppRootPath() + "\\AutoSaveMapping.xml";
            double temptimeinterval = 0;
            // When reading the settings fails, auto-save is off and 30 minutes and 5 copies are
            // used instead of whatever the call left in the ref arguments.
            if (!AutoSaveSettingFileReadWriteKit.ReadMappingFile(path, ref _isAutoSave, ref temptimeinterval, ref _autoSavedFileCount))
            {
                this._isAutoSave = false;
                temptimeinterval = 30;
                this._autoSavedFileCount = 5;
            }
            // The file stores minutes but the timer wants milliseconds: 30 becomes 30 * 60 * 1000
            // = 1,800,000.
            temptimeinterval = temptimeinterval * 60 * 1000;

            _sTimer = new System.Timers.Timer(temptimeinterval);

            _sTimer.Elapsed += new ElapsedEventHandler(AutoSave);
            _sTimer.AutoReset = true;

            
            this.SetAutoSaveMark(_isAutoSave);

            //注册Save之后需要执行的内容
            application.ControlledApplication.DocumentSaved += new EventHandler<DocumentSavedEventArgs>(DocSavedHandler);

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            if (_sTimer != null)
            {
                this.SetAutoSaveMark(false);
                _sTimer = null;
            }

            // Removing with a new delegate instance works because delegates compare equal when
            // they wrap the same method on the same target.
            application.ControlledApplication.DocumentSaved -= new EventHandler<DocumentSavedEventArgs>(DocSavedHandler);
            application.Idling -= new EventHandler<IdlingEventArgs>(UIAppEvent_Idling_Handler);
            return Result.Succeeded;
        }

        public void SetAutoSaveMark(bool autoSave)
        {
            _isAutoSave = autoSave;
            if (_isAutoSave)
            {
                _sTimer.Enabled = true;
            }
            else
            {
                _sTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Takes milliseconds, unlike the minutes in the settings file.
        /// </summary>
        public void SetTimerInterval(double interval)
        {
            _sTimer.Interval = interval;
        }

        public void SetFileCount(int count)
        {
            this._autoSavedFileCount = count;
        }

        /// <summary>
        /// 这个方法是计时器事件的实现
        /// </summary>
        private void AutoSave(object source, ElapsedEventArgs e)
        {
            // If bringing Revit forward fails, this tick is skipped and the next tick tries again.
            if (!this.SetRevitWindowFront())
            {
                return;
            }

            //切换该值 交由下一步idle事件来处理后续内容
            _isDocSaved = true;
        }

        public void UIAppEvent_Idling_Handler(object sender, IdlingEventArgs args)
        {
            if (!_isAutoSave)
                return;

            if (!this._isDocSaved)
                return;

            // Relies on Revit passing the UIApplication as the Idling sender; PostCommand only
            // queues Save, which runs after this handler returns and then triggers
            // DocSavedHandler.
            UIApplication uiapp = sender as UIApplication;
            RevitCommandId saveId = RevitCommandId.LookupPostableCommandId(PostableCommand.Save);
            try
            {
                // If Save cannot be posted or posting throws, the flag stays raised and the next
                // idle event retries.
                if (uiapp.CanPostCommand(saveId))
                {
                    uiapp.PostCommand(saveId);  //这个问题是会报错
                }
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {

            }

        }

        private void DocSavedHandler(object sender, RevitAPIPostDocEventArgs e)
        {
            Document _doc = e.Document;
            //仅处理由自动保存触发的保存
            if (this._isAutoSave && _isDocSaved)
            {
                // Clearing the flag stops further posted saves; since only the flags are checked,
                // a manual save made while a tick is pending is handled as the auto-save.
                _isDocSaved = false;

                #region NEW VERSION
                // For C:\P\M.rvt, tempModelFileName is "rvt" (the extension without its dot),
                // tempModelFolderPath is C:\P\ with its trailing separator, tempModelName is
                // "M.rvt" and tempModelPrefixName is "M".
                string tempDocPath = _doc.PathName;    //path (includes filename)
                string tempModelFileName = GetModelName(tempDocPath);   // extension
                string tempModelFolderPath = GetFolderPath(tempDocPath);   // path (without filename)
                string tempModelName = GetFileNameWithoutExtention(tempDocPath);    // filename (with extension)
                string tempModelPrefixName = GetModelPrefixName(tempModelName);    // filename (without extension)
                FileInfo tempFileInfo = new FileInfo(tempDocPath);
                DateTime tempModelFileChangeTime = tempFileInfo.LastWriteTime;  //获取文档最近修改时间
                TimeSpan tempDiffValue = TimeSpan.MaxValue;

                // The search pattern becomes "*rvt" in the model's folder, so the model, Revit's
                // numbered backups and the @-stamped copies are all found.
                List<string> fileAbsolutedPathCollection = new List<string>();
                //获得文件夹下备份文件路径
                fileAbsolutedPathCollection = GetFileCollection(tempModelFolderPath, tempModelFileName);

                int tempBeNeedUpdateFileIndex = -1;

                //通过比较最近修改时间差值获取最近的备份文件
                for (int i = 0; i < fileAbsolutedPathCollection.Count; i++)
                {
                    // Picks the backup (folder + name + ".", as Revit's M.0001.rvt), other than the
                    // model itself, whose write time is closest before the model's.
                    if ((fileAbsolutedPathCollection[i].IndexOf(tempModelFolderPath + tempModelPrefixName + ".") != -1)
                        && (String.Compare(fileAbsolutedPathCollection[i], tempDocPath) != 0))
                    {
                        System.IO.FileInfo tempBackFileInfo = new System.IO.FileInfo(fileAbsolutedPathCollection[i]);
                        DateTime tempBackModelFileChangeTime = tempBackFileInfo.LastWriteTime;
                        // Age is the model's write time minus the backup's write time. For a model
                        // at 10:30:00 and M.0001.rvt at 10:00:00, M.0002.rvt at 10:29:50, the ages
                        // are 30 min and 10 s, so M.0002.rvt is chosen. A backup newer than the
                        // model gets a negative age, which beats any positive one.
                        TimeSpan tempBackDiffValue = tempModelFileChangeTime.Subtract(tempBackModelFileChangeTime);
                        if (tempBackDiffValue < tempDiffValue)
                        {
                            tempDiffValue = tempBackDiffValue;
                            tempBeNeedUpdateFileIndex = i;
                        }
                    }
                }

                // With no numbered backup found, nothing is renamed and no pruning happens.
                if (tempBeNeedUpdateFileIndex != -1)
                {
                    FileInfo tempBackFileInfo = new System.IO.FileInfo(fileAbsolutedPathCollection[tempBeNeedUpdateFileIndex]);
                    DateTime tempBackModelFileChangeTime = tempBackFileInfo.LastWriteTime;

                    // Stamp parts are not zero-padded: a write at 9:05:07 contributes "9.5.7".
                    string str_Year = tempBackModelFileChangeTime.Year.ToString();
                    string str_Month = tempBackModelFileChangeTime.Month.ToString();
                    string str_Day = tempBackModelFileChangeTime.Day.ToString();
                    string str_Hour = tempBackModelFileChangeTime.Hour.ToString();
                    string str_Minute = tempBackModelFileChangeTime.Minute.ToString();
                    string str_Second = tempBackModelFileChangeTime.Second.ToString();
                    string str_TotalSign = str_Year + "." + str_Month + "." + str_Day + "." + str_Hour + "." + str_Minute + "." + str_Second;


                    // Yields C:\P\M@stamp@rvt, with no dot before the extension text, so the name
                    // still matches the "*rvt" search and the "M@" prefix used below.
                    string tempModelAbsoluteFileName = tempModelFolderPath + tempModelPrefixName + "@" + str_TotalSign + "@" + tempModelFileName;
                    try
                    {
                        // A failed move, for example when the stamped name already exists, is
                        // ignored and pruning still runs.
                        System.IO.File.Move(fileAbsolutedPathCollection[tempBeNeedUpdateFileIndex], tempModelAbsoluteFileName);
                    }
                    catch (System.Exception)
                    {
                    }

                    //获得文件夹下所有符合自动保存规则的备份文件路径
                    fileAbsolutedPathCollection.Clear();
                    fileAbsolutedPathCollection = GetFileCollection(tempModelFolderPath, tempModelFileName);
                    // Only paths containing folder + prefix + "@" count as stamped copies; Revit's
                    // numbered backups are left alone.
                    string tempTotalSignName = tempModelFolderPath + tempModelPrefixName + "@";

                    //需要根据TotalSign相关的文档队列
                    List<KeyValuePair<string, TimeSpan>> fileTimeShortCut = new List<KeyValuePair<string, TimeSpan>>();
                    for (int i = 0; i < fileAbsolutedPathCollection.Count; i++)
                    {
                        //如果有相同signName的文档 将其存到队列内
                        if (fileAbsolutedPathCollection[i].IndexOf(tempTotalSignName) != -1 && (String.Compare(fileAbsolutedPathCollection[i], tempDocPath) != 0))
                        {
                            System.IO.FileInfo tempSignFileInfo = new System.IO.FileInfo(fileAbsolutedPathCollection[i]);
                            DateTime tempSignModelFileChangeTime = tempSignFileInfo.LastWriteTime;
                            TimeSpan tempSignDiffValue = tempModelFileChangeTime.Subtract(tempSignModelFileChangeTime);
                            KeyValuePair<string, TimeSpan> tItem = new KeyValuePair<string, TimeSpan>(fileAbsolutedPathCollection[i], tempSignDiffValue);
                            fileTimeShortCut.Add(tItem);
                        }
                    }

                    // After sorting, the copy closest to the model's write time sits at index 0
                    // and the oldest at the end.
                    fileTimeShortCut.Sort(new FileTimeComparer());

                    //排序完毕 删除超出备份个数的文件
                    for (int i = 0; i < fileTimeShortCut.Count; i++)
                    {
                        // With 5 kept and 7 stamped copies, indexes 5 and 6 (the two oldest) are
                        // deleted; failed deletes are ignored.
                        if (i + 1 > this._autoSavedFileCount)
                        {
                            try
                            {
                                System.IO.File.Delete(fileTimeShortCut[i].Key.ToString());
                            }
                            catch (System.Exception)
                            {
                            }
                        }

                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Returns the full paths of files directly in the folder whose names end with the given
        /// text; subfolders are not searched.
        /// </summary>
        private List<string> GetFileCollection(String tempModelFolderPath, String tempModelFileName)
        {
            List<string> tempFileCollection = new List<string>();
            DirectoryInfo TheFolder = new DirectoryInfo(tempModelFolderPath);
            String tempSearchString = "*" + tempModelFileName;
            //遍历文件
            foreach (System.IO.FileInfo NextFile in TheFolder.GetFiles(tempSearchString))
            {
                tempFileCollection.Add(NextFile.FullName);
            }
            return tempFileCollection;
        }

        private string GetFileNameWithoutExtention(String inputString)
        {
            // Returns the text after the last separator, i.e. the file name with extension; with
            // no separator, the whole string.
            int lastSlash = inputString.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            return inputString.Substring(lastSlash + 1, inputString.Length - lastSlash - 1);
        }

        private string GetFolderPath(String inputString)
        {
            int lastSlash = inputString.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            // Keeps the trailing separator so names can be appended directly; with no separator,
            // returns an empty string.
            return inputString.Substring(0, lastSlash + 1);
        }

        /// <summary>
        /// Returns everything before the last dot, so "M.rvt" gives "M"; the input needs a dot,
        /// since -1 from LastIndexOf makes Substring throw.
        /// </summary>
        private string GetModelPrefixName(String inputString)
        {
            int lastSlash = inputString.LastIndexOf(".");
            return inputString.Substring(0, lastSlash);
        }

        /// <summary>
        /// Returns the text after the last dot, so C:\P\M.rvt gives "rvt"; with no dot, the whole
        /// string comes back.
        /// </summary>
        private string GetModelName(String inputString)
        {
            int lastSlash = inputString.LastIndexOf(".");
            return inputString.Substring(lastSlash + 1, inputString.Length - lastSlash - 1);
        }

        /// <summary> 
        /// 将Revit程序窗口置为最前 
        /// </summary> 
        private bool SetRevitWindowFront()
        {
            // Returns false only if SetForegroundWindow throws. The native bool results are not
            // read, so a refused foreground request still counts as success. If ShowWindowAsync
            // throws, SetForegroundWindow is still attempted.
            try
            {
                ShowWindowAsync(_hWndRevit.Handle, 8);
            }
            catch (Exception e)
            {
                try
                {
                    SetForegroundWindow(_hWndRevit.Handle);
                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
            try
            {
                SetForegroundWindow(_hWndRevit.Handle);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }
}
