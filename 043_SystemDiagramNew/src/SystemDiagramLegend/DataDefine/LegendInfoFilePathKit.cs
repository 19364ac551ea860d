/*
 * Keeps working copies of two legend data files in step with the product data folder and returns
 * the working copy's path. Each public method builds the source path under Product.DataLocation
 * and the destination under Product.WorkingLocation. It copies when the destination is missing or
 * older than the source, then returns the destination path whether or not the copy succeeded.
 */
using System;
using System.IO;
using WelviVio.LIB;

namespace SystemDiagramNew.SystemDiagramLegend.DataDefine
{
    /// <summary>
    /// 图例信息工厂 - 用于获取图例信息数据文件路径的类
    /// </summary>
    public class LegendInfoFilePathKit
    {

        /// <summary>
        /// 读取图例信息数据文件路径
        /// </summary>
        /// <returns></returns>
        public static string LegendDataFilePath()
        {
            string srcData = System.IO.Path.Combine(Product.DataLocation, "100移电系统图\\IMagcIFileMAI.data");
            string destData = System.IO.Path.Combine(Product.WorkingLocation, "100移电系统图\\IMagcIFileMAI.data");

            bool needCopy = false;
            if (!File.Exists(destData))
            {
                needCopy = true;
            }
            // A missing destination is already flagged above; this check refreshes a copy whose
            // last write time is earlier than the source's.
            if (File.GetLastWriteTime(destData) < File.GetLastWriteTime(srcData))
            {
                needCopy = true;
            }
            if (needCopy)
            {
                CopyFile(srcData, destData);
            }

            return destData;
        }
        /// <summary>
        /// 读取图例映射信息数据文件路径
        /// </summary>
        /// <returns></returns>
        public static string LegendMappingInfoFilePath()
        {
            // Same sync steps as LegendDataFilePath, applied to the mapping data file.
            string srcData = System.IO.Path.Combine(Product.DataLocation, "100移电系统图\\IMagcMAPD.data");
            string destData = System.IO.Path.Combine(Product.WorkingLocation, "100移电系统图\\IMagcMAPD.data");

            bool needCopy = false;
            if (!File.Exists(destData))
            {
                needCopy = true;
            }
            if (File.GetLastWriteTime(destData) < File.GetLastWriteTime(srcData))
            {
                needCopy = true;
            }
            if (needCopy)
            {
                CopyFile(srcData, destData);
            }

            return destData;
        }

        /// <summary>
        /// Creates the destination folder first because File.Copy does not create directories, and
        /// overwrites any existing file. Every exception is swallowed, leaving whatever file, if
        /// any, was already at the destination.
        /// </summary>
        private static void CopyFile(string srcData, string destData)
        {
            try
            {
                var dirName = System.IO.Path.GetDirectoryName(destData);
                Directory.CreateDirectory(dirName);
                File.Copy(srcData, destData, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
