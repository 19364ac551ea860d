/*
 * Pairs a table name with the menu commands listed under it. VerticalMenuCommandTableInfos reads
 * TableName to build its Titles.
 */
using System.Collections.Generic;

namespace WelviVio.Public
{

    public class VerticalMenuTableInfos
    {
        #region 属性
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 命令信息列表
        /// </summary>
        public List<VerticalMenuCommandInfos> CommandInfoList { get; set; }
        #endregion

        #region 构造
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public VerticalMenuTableInfos()
        {
            // Only this constructor guarantees a non-null, empty command list, and TableName stays
            // null.
            CommandInfoList = new List<VerticalMenuCommandInfos>();
        }

        /// <summary>
        /// 有参构造函数
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="commandInfoList"></param>
        public VerticalMenuTableInfos(string tableName, List<VerticalMenuCommandInfos> commandInfoList)
        {
            TableName = tableName;
            // Stores the caller's list reference, which may be null, so later changes to that list
            // show up here.
            CommandInfoList = commandInfoList;
        }

        /// <summary>
        /// 复参构造函数
        /// </summary>
        /// <param name="infos"></param>
        public VerticalMenuTableInfos(VerticalMenuTableInfos infos)
        {
            TableName = infos.TableName;
            // Copies the list reference, not its items, so both instances share one command list.
            CommandInfoList = infos.CommandInfoList;
        }
        #endregion
    }
}
