/*
 * Holds one category being copied between two databases, plus the objects under it that may be
 * added. The comparison tree keeps one instance per category node, and Import walks its
 * FamilyList.
 */
using System.Collections.Generic;

namespace LevelDatabase
{
    /// <summary>
    /// 类型在两个数据库中的信息
    /// </summary>
    public class CategoryForAdd
    {
        private List<ObjectForAdd> familyList;
        /// <summary>
        /// The constructor does not set this field, so it stays null until assigned.
        /// </summary>
        private DbCategory parent = null;
        private DbCategory category;
        public List<ObjectForAdd> FamilyList
        {
            get { return familyList; }
            set { familyList = value; }
        }
        public DbCategory Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        public DbCategory Category
        {
            get { return category; }
            set { category = value; }
        }
        public CategoryForAdd(DbCategory category)
        {
            Category = category;
            // The list starts empty, so FamilyList is not null right after construction.
            FamilyList = new List<ObjectForAdd>();
        }

        public override string ToString()
        {
            // ToString needs a non-null Category, since it reads Category.Name.
            return Category.Name;
        }
    }
}
