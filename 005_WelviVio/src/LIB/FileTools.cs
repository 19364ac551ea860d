/*
 * File helpers for listing the top-level files of a folder, deleting a file, and picking a save
 * path under Product.UserDataLocation. The save path is one that does not exist yet, found by
 * appending a growing number to the base name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace WelviVio.LIB
{
    public class FileTools
    {
        /// <summary>
        /// 文件 索引文件夹下所有文件创建
        /// </summary>
        /// <param name="pathName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<FileInfo> GetAllFileInfo(string pathName)
        {
            DirectoryInfo di = new DirectoryInfo(pathName);//获取要打开的文件夹
            List<FileInfo> lstFI = new List<FileInfo>();
            // GetFiles without arguments returns only files directly in the folder, not those in
            // subfolders.
            foreach (FileInfo fi in di.GetFiles())
            {
                lstFI.Add(fi);
            }
            return lstFI;
        }

        /// <summary>
        /// 文件删除
        /// </summary>
        /// <param name="fileInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeleteFileInfo(FileInfo fileInfo)
        {
            bool re = false;
            try
            {
                fileInfo.Delete();
                re = true;
            }
            catch (Exception)
            {
                // Any exception from Delete reaches the caller, so the method either returns true
                // or throws.
                throw;
            }
            return re;
        }

        /// <summary>
        /// Tries name, name1, name2 and so on, recursing until a path is free. index is passed by
        /// ref so the caller learns the number used. With "plan", ".txt", index 0 and both plan.txt
        /// and plan1.txt present, the result is plan2.txt and index becomes 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSaveFilePath(string fileName, string extensionName, ref int index)
        {
            string filePath = "";
            // Index 0 means no number suffix. extensionName must include its dot, because it is
            // concatenated directly onto the name.
            if (index == 0)//初始文件名
            {
                filePath = Path.Combine(Product.UserDataLocation, fileName + extensionName);
            }
            else
            {
                filePath = Path.Combine(Product.UserDataLocation, fileName + index + extensionName);
            }

            if (File.Exists(filePath))
            {
                index++;
                filePath = GetSaveFilePath(fileName, extensionName, ref index);
            }
            return filePath;

        }
    }


}
