/*
 * Describes what a header cell's key refers to. TableHeadCellKey holds a single attribute name
 * and, optionally, a list of CombinationOfAttributes entries. Each entry ties a category name to
 * several attribute names and the separators placed between them. KeyType decides the key kind
 * from these two parts and IsNull builds on it, while the lookup and removal methods find an entry
 * by matching its category name.
 */
using System.Collections.Generic;
namespace TableTools.DataDefine
{
    /// <summary>
    /// 头 - 单元 - key
    /// </summary>
    public class CombinationOfAttributes
    {
        private string m_CategoryName;                  // 类别名
        private List<string> m_AttributesName;          // 多个属性名
        private List<string> m_Delimiter;               // 分隔符「数量要比属性名少1」

        public string CategoryName
        {
            get { return m_CategoryName; }
        }

        public List<string> AttributesName
        {
            get { return m_AttributesName; }
        }

        public List<string> Delimiter
        {
            get { return m_Delimiter; }
        }

        public CombinationOfAttributes()
        {
            m_CategoryName = "";
            m_AttributesName = new List<string>();
            m_Delimiter = new List<string>();
        }

        /// <summary>
        /// Copies the category name and both lists into new lists, so the copy's lists can change
        /// without touching the source.
        /// </summary>
        public CombinationOfAttributes(CombinationOfAttributes comb)
        {
            m_CategoryName = "";
            m_AttributesName = new List<string>();
            m_Delimiter = new List<string>();

            m_CategoryName = comb.m_CategoryName;
            m_AttributesName.Clear();
            m_AttributesName.AddRange(comb.m_AttributesName);
            m_Delimiter.Clear();
            m_Delimiter.AddRange(comb.m_Delimiter);
        }

        public CombinationOfAttributes(string categoryName, List<string> attributesName, List<string> delimiter)
        {
            m_CategoryName = "";
            m_AttributesName = new List<string>();
            m_Delimiter = new List<string>();

            m_CategoryName = categoryName;
            m_AttributesName.Clear();
            m_AttributesName.AddRange(attributesName);
            m_Delimiter.Clear();
            m_Delimiter.AddRange(delimiter);
        }

        /// <summary>
        /// The attribute list is replaced before the delimiter count is checked, so on a false
        /// return the attributes have already changed while the delimiters stay as they were.
        /// </summary>
        public bool SetAttributes2ndDelimiter(List<string> Attributes, List<string> delimiter)
        {
            m_AttributesName.Clear();
            m_AttributesName.AddRange(Attributes);
            // 添加
            if (delimiter.Count == m_AttributesName.Count - 1)
            {
                m_Delimiter.Clear();
                m_Delimiter.AddRange(delimiter);
                m_Delimiter.Add("\n");
                return true;
            }
            else if (delimiter.Count == m_AttributesName.Count)
            {
                m_Delimiter.Clear();
                m_Delimiter.AddRange(delimiter);
                return true;
            }
            else
                return false;
        }
    }

    /// <summary>
    /// 头 - 单元 - key
    /// </summary>
    public class TableHeadCellKey
    {
        // 单个属性名
        private string m_KeyName;

        // 复合类键名「为空时为单类型键名，否则为复合类键名」
        private List<CombinationOfAttributes> m_CombinationOfAttributes;        

        public TableHeadCellKey()
        {
            m_KeyName = "";
            m_CombinationOfAttributes = new List<CombinationOfAttributes>();            
        }

        public TableHeadCellKey(string keyName)
        {
            m_KeyName = "";
            m_CombinationOfAttributes = new List<CombinationOfAttributes>();

            m_KeyName = keyName;
        }

        /// <summary>
        /// Builds a new list but adds the same CombinationOfAttributes objects, so editing an
        /// entry's lists in the copy also changes the source key.
        /// </summary>
        public TableHeadCellKey(TableHeadCellKey key)
        {
            m_KeyName = "";
            m_CombinationOfAttributes = new List<CombinationOfAttributes>();

            m_KeyName = key.m_KeyName;
            m_CombinationOfAttributes.Clear();
            m_CombinationOfAttributes.AddRange(key.m_CombinationOfAttributes);
        }
        public TableHeadCellKey( string keyName, 
            List<CombinationOfAttributes> combinationOfAttributes)
        {
            m_KeyName = "";
            m_CombinationOfAttributes = new List<CombinationOfAttributes>();

            m_KeyName = keyName;
            m_CombinationOfAttributes.Clear();
            m_CombinationOfAttributes.AddRange(combinationOfAttributes);
        }

        public string KeyName
        {
            get { return m_KeyName; }
            set { m_KeyName = value; }
        }

        public List<CombinationOfAttributes> CombinationOfAttributes
        {
            get { return m_CombinationOfAttributes; }
            // The setter stores the given list itself, unlike the constructors, which copy the
            // entries into a fresh list.
            set { m_CombinationOfAttributes = value; }
        }

        /// <summary>
        /// An empty KeyName gives HT_NULL even when combinations exist. Otherwise, no combinations
        /// means HT_SINGLE and one or more means HT_COMPOSITE. Example: KeyName "Width" with no
        /// entries gives HT_SINGLE. A null KeyName throws NullReferenceException at CompareTo.
        /// </summary>
        public _Tag_KeyType KeyType()
        {
            if (0 == m_KeyName.CompareTo(""))
            {
                return _Tag_KeyType.HT_NULL;
            }
            else if (m_CombinationOfAttributes.Count == 0)
            {
                return _Tag_KeyType.HT_SINGLE;
            }
            else
            {
                return _Tag_KeyType.HT_COMPOSITE;
            }
        }

        public bool IsNull()
        {
            if (KeyType() == _Tag_KeyType.HT_NULL)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry whose category name matches under culture-sensitive CompareTo,
        /// and hands back that entry's own lists, so editing them changes the key. When nothing
        /// matches, both ref arguments are left unchanged and the method returns false.
        /// </summary>
        public bool FindAttributes2ndDelimitersByCategory(string categoryName,
            ref List<string> attributes,
            ref List<string> delimiters)
        {
            for (int i = 0; i < m_CombinationOfAttributes.Count; i++)
            {
                // 检测匹配
                CombinationOfAttributes temp = m_CombinationOfAttributes[i];
                if (0 == temp.CategoryName.CompareTo(categoryName))
                {
                    attributes = temp.AttributesName;
                    delimiters = temp.Delimiter;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes only the first matching entry and then returns. A name with no match leaves the
        /// list unchanged.
        /// </summary>
        public void RemoveAttributesByCategory(string categoryName)
        {            
            for (int i = 0; i < m_CombinationOfAttributes.Count; i++)
            {
                // 检测匹配
                CombinationOfAttributes temp = m_CombinationOfAttributes[i];
                if (0 == temp.CategoryName.CompareTo(categoryName))
                {
                    m_CombinationOfAttributes.RemoveAt(i);
                    return;
                }
            }
        }

        // 头 - 类型
        public enum _Tag_KeyType
        {
            /// <summary>
            /// The explicit -1 puts HT_SINGLE at 0 and HT_COMPOSITE at 1.
            /// </summary>
            HT_NULL = -1,       // 空类型，默认类型  1 * 1
            HT_SINGLE,          // 单类型。作为过滤类型 m * n
            HT_COMPOSITE        // 复合类型 ，作为统计类型 m * n
        };
    }
}
