/*
 * Copies the top-level files from a Revit-version subfolder into its parent folder inside the
 * product's bin location, ignoring any copy failures.
 */
using Autodesk.Revit.UI;
using WelviVio.LIB;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace WelviVio.Public
{
    public static class FileTools
    {
        /// <summary>
        /// 拷贝RevitAPIUI文件至BIN目录
        /// </summary>
        /// <param name="uiApp"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyRevitApiDll(UIApplication uiApp)
        {
            try
            {
                if (uiApp == null)
                {
                    return;
                }
                var anDll = $@"{Product.BinLocation}2018RevitAPIFamily\";
                // The source is the subfolder named by the running Revit version and the target is
                // its parent; for version "2020", files in ...2018RevitAPIFamily\2020 land in
                // ...2018RevitAPIFamily\.
                CopyFiles(anDll + uiApp.Application.VersionNumber, anDll, true);
            }
            catch (Exception) { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyFiles(string srcDir, string tgtDir, bool overwrite)
        {
            DirectoryInfo srcInfo = new DirectoryInfo(srcDir);
            DirectoryInfo desInfo = new DirectoryInfo(tgtDir);
            // Only top-level files are copied, not subfolders, and a missing source directory
            // throws here, which only the caller above catches.
            foreach (FileInfo fsi in srcInfo.GetFiles())//复制文件
            {
                string destfName = System.IO.Path.Combine(desInfo.FullName, fsi.Name);
                try
                {
                    // Per-file errors are swallowed so that one failed copy does not stop the
                    // rest; with overwrite false, files already at the target are skipped this
                    // way.
                    File.Copy(fsi.FullName, destfName, overwrite);//拷贝文件
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }

        }

    }
}
