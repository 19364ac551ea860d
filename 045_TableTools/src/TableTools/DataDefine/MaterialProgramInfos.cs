/*
 * Holds one program's settings: a name, description and id block, the table parsing info, a list
 * of summary categories and a list of filters. The name, description and id live in one BasicInfo
 * struct field and are reached through Name, Describe and Id, which write into that field
 * directly. The TableInfos object and both lists are held by reference. The constructors that take
 * existing data store what they are given, and the list setters clear the old list before
 * replacing it.
 */
using System.Collections.Generic;
namespace TableTools.DataDefine
{
    /// <summary>
    /// 程序信息
    /// </summary>
    public partial class MaterialProgramInfos
    {
        // 基础信息
        BasicInfo m_ProgramInfo;

        // 数据解析信息
        TableInfos m_TableInfos;

        // 汇总类型信息
        List<StatisticalCategory> m_StatisticalCategoryList;

        // 过滤信息
        List<FilterType> m_FilterTypeList;

        // 模板类型「族模板、excel模板」
        public enum _Tag_TemplateType
        {
            TT_FAMILY = 0,
            TT_EXCEL = 1
        };
        // 程序基础信息
        public struct BasicInfo
        {
            public string m_Name;
            public string m_Describe;
            public string m_Id;
        };

        // 过滤类型信息
        public struct FilterType
        {
            public string m_Type;
            public string m_Condition;
            public string m_Value;
        };

        // 汇总类型信息
        public struct StatisticalCategory
        {
            public string m_Name;
            public bool m_Checked;
        };

        // 基础信息
        public BasicInfo ProgramInfo
        {
            // BasicInfo is a struct, so this returns a copy. Changing fields on the returned value
            // does not change this object; use Name, Describe or Id for that.
            get { return m_ProgramInfo; }
        }

        // 程序名称
        public string Name
        {
            get { return m_ProgramInfo.m_Name; }
            set { m_ProgramInfo.m_Name = value; }
        }

        // 程序描述
        public string Describe
        {
            get { return m_ProgramInfo.m_Describe; }
            set { m_ProgramInfo.m_Describe = value; }
        }

        // 程序ID
        public string Id
        {
            get { return m_ProgramInfo.m_Id; }
            set { m_ProgramInfo.m_Id = value; }
        }

        /// <summary> 数据解析信息 </summary>
        public TableInfos TableInfos
        {
            get { return m_TableInfos; }
            set { m_TableInfos = value; }
        }

        /// <summary> 汇总类型信息 </summary>
        public List<StatisticalCategory> StatisticalCategoryList
        {
            get { return m_StatisticalCategoryList; }
            // Clears the current list in place before swapping in a different one, so anyone still
            // holding the old list sees it emptied. The new list is stored by reference, not
            // copied.
            set
            {
                // The copy constructor shares these lists, so assigning a new list here on one
                // object empties the list the other object still holds. If the current list is
                // null, as after constructing with a null argument, assigning a different value
                // makes Clear throw NullReferenceException.
                if (!ReferenceEquals(m_StatisticalCategoryList, value))
                    m_StatisticalCategoryList.Clear();
                m_StatisticalCategoryList = value;
            }
        }

        /// <summary> 过滤信息数组 </summary>
        public List<FilterType> FilterTypeList
        {
            get { return m_FilterTypeList; }
            // Same as StatisticalCategoryList: the old list, if different, is cleared in place and the given list
            // is kept by reference.
            set
            {
                if (!ReferenceEquals(m_FilterTypeList, value))
                    m_FilterTypeList.Clear();
                m_FilterTypeList = value;
            }
        }

        public MaterialProgramInfos()
        {
            m_TableInfos = new TableInfos();
            m_StatisticalCategoryList = new List<StatisticalCategory>();
            m_FilterTypeList = new List<FilterType>();
        }

        /// <summary>
        /// BasicInfo is copied by value, so later Name, Describe or Id changes stay separate.
        /// TableInfos and both lists are shared with the source object, so edits to them show in
        /// both.
        /// </summary>
        public MaterialProgramInfos(MaterialProgramInfos materialProgramInfos)
        {
            m_TableInfos = new TableInfos();
            m_StatisticalCategoryList = new List<StatisticalCategory>();
            m_FilterTypeList = new List<FilterType>();

            m_ProgramInfo = materialProgramInfos.m_ProgramInfo;
            m_TableInfos = materialProgramInfos.m_TableInfos;
            m_StatisticalCategoryList = materialProgramInfos.m_StatisticalCategoryList;
            m_FilterTypeList = materialProgramInfos.m_FilterTypeList;
        }

        /// <summary>
        /// The given TableInfos and lists are stored as passed, not copied, so the caller keeps
        /// access to the same instances.
        /// </summary>
        public MaterialProgramInfos(string name,
                                    string describe,
                                    string id,
                                    TableInfos tableInfos,
                                    List<StatisticalCategory> statisticalCategoryList,
                                    List<FilterType> filterTypeList)
        {
            m_TableInfos = new TableInfos();
            m_StatisticalCategoryList = new List<StatisticalCategory>();
            m_FilterTypeList = new List<FilterType>();

            m_ProgramInfo.m_Name = name;
            m_ProgramInfo.m_Describe = describe;
            m_ProgramInfo.m_Id = id;
            m_TableInfos = tableInfos;
            m_StatisticalCategoryList = statisticalCategoryList;
            m_FilterTypeList = filterTypeList;
        }
    }
}
