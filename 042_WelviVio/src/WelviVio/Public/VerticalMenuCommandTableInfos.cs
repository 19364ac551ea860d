/*
 * Groups the menu's tables into one list and derives their titles from it. Titles is rebuilt from
 * TableInofList on every read, so it matches the current tables in the same order.
 */
using System.Collections.Generic;

namespace WelviVio.Public
{
    public class VerticalMenuCommandTableInfos
    {
        #region 属性
        /// <summary>
        /// 表格信息列表
        /// </summary>
        public List<VerticalMenuTableInfos> TableInofList { get; set; }

        /// <summary>
        /// 标题列表
        /// </summary>
        public List<string> Titles
        {
            get
            {
                List<string> titles = new List<string>();
                // A null TableInofList, possible through the list constructor, throws
                // NullReferenceException here. Example: tables named "Edit" and "View" give
                // ["Edit", "View"]. Duplicate or null names are kept as they are.
                foreach (var item in TableInofList)
                {
                    titles.Add(item.TableName);
                }

                return titles;
            }
        }
        #endregion

        #region 构造
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public VerticalMenuCommandTableInfos()
        {
            TableInofList = new List<VerticalMenuTableInfos>();
        }

        /// <summary>
        /// 有参构造函数
        /// </summary>
        /// <param name="tableInofList"></param>
        public VerticalMenuCommandTableInfos(List<VerticalMenuTableInfos> tableInofList)
        {
            TableInofList = tableInofList;
        }

        /// <summary>
        /// 复参构造函数
        /// </summary>
        /// <param name="infos"></param>
        public VerticalMenuCommandTableInfos(VerticalMenuCommandTableInfos infos)
        {
            // Shares the same list object as infos, so adding or removing tables through either
            // instance affects both.
            TableInofList = infos.TableInofList;
        }
        #endregion
    }
}
