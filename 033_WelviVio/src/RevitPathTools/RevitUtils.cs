/*
 * Static helpers for a Revit add-in: finding the first string in a list that contains a word,
 * collecting the paths of linked Revit models, converting millimetres to feet, and getting the
 * host process's main window as a WinForms Form. The methods share no state. GetRevitMainForm
 * builds on GetMainWindowHandle.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

namespace RevitPathTools
{
    class RevitUtils
    {
        #region 公共方法
        /// <summary>
        /// 在类型符号中找符合条件的类型
        /// </summary>
        public static string FindFirstContaining(List<string> list, string word)
        {
            foreach (string item in list)
            {
                // Returns the first match in list order. string.Contains here is an ordinal,
                // case-sensitive comparison.
                if (item.Contains(word)) { return item; }
            }
            return "";
        }


        /// <summary>
        /// 读取模型中的参照
        /// </summary>
        public static List<string> GetRevitLinkPaths(Document doc)
        {
            List<string> paths = new List<string>();
            foreach (ElementId id in ExternalFileUtils.GetAllExternalFileReferences(doc))
            {
                // Only elements that carry an external file reference go further. The element is
                // looked up again on the next line to read that reference.
                if (Assist.RevitVersionFuncs.GetElement(doc, id).IsExternalFileReference())
                {
                    ExternalFileReference reference = Assist.RevitVersionFuncs.GetElement(doc, id).GetExternalFileReference();
                    // Keeps only Revit model links and drops other external reference types.
                    if (reference.ExternalFileReferenceType == ExternalFileReferenceType.RevitLink)
                    {
                        // Stores the absolute path in the form a user sees, not as a ModelPath
                        // object.
                        paths.Add(ModelPathUtils.ConvertModelPathToUserVisiblePath(reference.GetAbsolutePath()));
                    }
                }
            }
            return paths;
        }


        /// <summary>
        /// 从毫米制转换成英尺制
        /// </summary>
        public static double MillimetersToFeet(double millimeters)
        {
            // One foot is exactly 304.8 mm, so 609.6 mm gives 2.0 ft. Revit stores lengths
            // internally in feet.
            return millimeters / 304.8;
        }


        /// <summary>
        /// 获取当前进程主窗口句柄
        /// </summary>
        public static IntPtr GetMainWindowHandle()
        {
            return Process.GetCurrentProcess().MainWindowHandle;
        }


        /// <summary>
        /// 获取Revit窗口
        /// </summary>
        public static Form GetRevitMainForm()
        {
            // Control.FromHandle gives null when no WinForms control wraps the handle, and the
            // method then returns null.
            return (Form)Control.FromHandle(GetMainWindowHandle());
        }
        #endregion
    }
}
