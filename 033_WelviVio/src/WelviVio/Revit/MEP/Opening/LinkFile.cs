// LinkFile.cs
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// Finds the Revit links loaded in a document and keeps those whose file still exists on disk.
    /// GetLinkDocs gathers each placed link instance's loaded document that has a path.
    /// GetLinkFiles wraps each of those paths as a RevitLink-typed LinkFile and filters them
    /// through IsInvalid, which returns true when the file exists.
    /// </summary>
    public class LinkFile
    {
        /// <summary>
        /// 文件的类型
        /// </summary>
        public ExternalFileReferenceType FlieType { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 构造函数【初始化文件类型，文件名】
        /// </summary>
        /// <param name="fileName">链接文件的路径</param>
        /// <param name="type">外部文件类型</param>
        public LinkFile(string fileName, ExternalFileReferenceType type)
        {
            FlieType = type;
            FileName = fileName;
        }

        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <returns>包含的文件是否存在</returns>
        public bool IsInvalid()
        {
            try
            {
                // Exists is false for a missing path; constructing FileInfo on an empty or
                // malformed path throws, and the catch turns that into false.
                return new FileInfo(this.FileName).Exists;
            }
            catch
            {
            }
            // Reached only after FileInfo threw, so unreadable paths count as not existing.
            return false;
        }

        /// <summary>
        /// 得到文档中的关联文件列表
        /// </summary>
        /// <param name="doc">当前打开的文档</param>
        /// <returns>关联文件对象列表</returns>
        public static List<LinkFile> GetLinkFiles(Document doc)
        {
            try
            {
                List<LinkFile> list = new List<LinkFile>();
                List<Document> linkDocs = LinkFile.GetLinkDocs(doc);
                foreach (Document item in linkDocs)
                {
                    // PathName is non-empty here because GetLinkDocs drops documents without a
                    // path.
                    LinkFile linkFile = new LinkFile(item.PathName,ExternalFileReferenceType.RevitLink);
                    //检查文件是否存在。某些族文件在项目文档中保留引用链接，但实际文件已经不存在，导致无法访问元素几何造成程序错误。略过该部分链接文件。
                    if (linkFile.IsInvalid())
                    {
                        // Only links whose file exists are added, so links with no file behind
                        // them drop out and their elements are never accessed.
                        list.Add(linkFile);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 得到文档中的关联文件列表
        /// </summary>
        /// <param name="doc">当前打开的文档</param>
        /// <returns>关联文档对象列表</returns>
        public static List<Document> GetLinkDocs(Document doc)
        {
            List<Document> documents = new List<Document>();
            try
            {
                FilteredElementCollector filteredElementCollector = new FilteredElementCollector(doc);
                // One entry per placed instance; nothing removes duplicates, so a link placed
                // twice adds its document twice.
                List<RevitLinkInstance> list = (from e in filteredElementCollector.OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                                               select e).ToList();
                foreach (RevitLinkInstance item in list)
                {
                    // GetLinkDocument gives null for an unloaded link, which the check below
                    // skips.
                    Document linkDocument = item.GetLinkDocument();
                    if (linkDocument != null && !string.IsNullOrEmpty(linkDocument.PathName))
                    {
                        documents.Add(linkDocument);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Empty when the document has no loaded links with a path.
            return documents;
        }
    }

}
