/*
 * Base type for stored entities such as DbCategory: it holds a Guid identity, a name and the
 * Limit, Version and Description attributes shown in a property grid, while Browsable(false) hides
 * Guid, Name and Database. Tree queries reach the attached RelationDatabase. GetAllChildren and
 * GetChildren walk CategoryTable by parent, and GetAllObject and GetFamilyCount then query
 * ObjectTable for this node and each descendant. SetDatabase must run before any of these queries.
 * Identity is by Guid alone, which keeps Equals and GetHashCode in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
namespace LevelDatabase
{
    /// <summary>
    /// 所有类型基类
    /// </summary>
    [DefaultProperty("Parent")]
    public abstract class Parent
    {
        /// <summary>
        /// Identity used by Equals, GetHashCode and as the parentid key in category queries; only
        /// subclasses set it, e.g. DbCategory starts with Guid.NewGuid() and SetId replaces it with
        /// a stored value.
        /// </summary>
        protected Guid mGuid;
        protected string mName;
        protected bool mLimit;
        protected string mVersion;
        /// <summary>
        /// Null until SetDatabase is called; every query method below dereferences it, so they fail
        /// before that.
        /// </summary>
        protected RelationDatabase mDatabase;

        [Browsable(false)]
        public Guid Guid
        {
            get { return mGuid; }
        }
        [Browsable(false)]
        public string Name
        {
            get { return this.mName; }
            set { mName = value; }
        }
        /// <summary>
        /// 受限
        /// </summary>
        [DisplayName("受限")]
        [Description("是否受限")]
        [Category("属性")]
        public bool Limit
        {
            get { return this.mLimit; }
            set { mLimit = value; }
        }
        [Category("属性")]
        [DisplayName("版本")]
        [Description("版本")]
        public string Version
        {
            get { return this.mVersion; }
            set { mVersion = value; }
        }
        /// <summary>
        /// Starts as an empty string, whereas Version and Name start as null.
        /// </summary>
        string mDescription = string.Empty;
        [Category("属性")]
        [DisplayName("描述")]
        [Description("描述")]
        public string Description
        {
            get { return this.mDescription; }
            set { this.mDescription = value; }
        }

        [Browsable(false)]
        public RelationDatabase Database
        {
            get { return mDatabase; }
        }
        /// <summary>
        /// 设置数据库
        /// </summary>
        /// <param name="db"></param>
        public void SetDatabase(RelationDatabase db)
        {
            mDatabase = db;
        }
        /// <summary>
        /// 获取所有下级定义类型
        /// </summary>
        /// <returns></returns>
        public List<DbCategory> GetAllChildren(bool isAll)
        {
            // Direct children come first, then, when isAll is true, each child's whole subtree in
            // turn, depth first; e.g. A with children B and C where B has D yields B, C, D.
            List<DbCategory> categoryList = new List<DbCategory>();
            List<DbCategory> children = mDatabase.CategoryTable[this];
            categoryList.AddRange(children);
            if (isAll)
            {
                foreach (DbCategory child in children)
                {
                    categoryList.AddRange(GetChildren(child, isAll));
                }
            }
            return categoryList;
        }
        /// <summary>
        /// The same walk as GetAllChildren but rooted at the given category; recursion stops at
        /// categories whose child list is empty.
        /// </summary>
        List<DbCategory> GetChildren(DbCategory pCategory, bool isAll)
        {
            List<DbCategory> categoryList = new List<DbCategory>();
            List<DbCategory> children = mDatabase.CategoryTable[pCategory];
            categoryList.AddRange(children);
            if (isAll)
            {
                foreach (DbCategory child in children)
                {
                    categoryList.AddRange(GetChildren(child, isAll));
                }
            }
            return categoryList;
        }
        /// <summary>
        /// 获取当前下级类型所有构件
        /// </summary>
        /// <param name="isAll"></param>
        /// <returns></returns>
        public List<DbObject> GetAllObject(bool isAll)
        {
            List<DbObject> objectList = new List<DbObject>();
            // Any exception, including one from a missing database, is swallowed and the objects
            // gathered so far are returned.
            try
            {
                IObjectTable objectTable = mDatabase.ObjectTable;
                objectList.AddRange(objectTable[this]);
                if (isAll)
                {
                    // GetAllChildren already returns every descendant, so each category's objects
                    // are added exactly once.
                    foreach (DbCategory child in GetAllChildren(isAll))
                    {
                        objectList.AddRange(objectTable[child]);
                    }
                }
            }
            catch (Exception)
            { }
            return objectList;
        }
        /// <summary>
        /// 根据需要的图元及下级图元获取图元个数
        /// </summary>
        /// <param name="isAll"></param>
        /// <returns></returns>
        public int GetFamilyCount(bool isAll)
        {
            int count = 0;
            
            // Unlike GetAllObject, any failure here reaches the caller.
            IObjectTable objectTable = mDatabase.ObjectTable;
            count = objectTable.Count(this);
            
            if (isAll)
            {
                foreach (DbCategory child in GetAllChildren(isAll))
                {
                    count += objectTable.Count(child);
                }
            }
            return count;
        }/// <summary>
         /// 根据开始位置和结束位置获取图元
         /// </summary>
         /// <param name="start"></param>
         /// <param name="end"></param>
         /// <returns></returns>
        public List<DbObject> GetFamilies(int start, int end)
        {
            List<DbObject> objectList = new List<DbObject>();
            IObjectTable objectTable = mDatabase.ObjectTable;
            // Only this node's own objects are returned; the meaning of start and end is left to
            // the ObjectTable indexer.
            objectList.AddRange(objectTable[this, start, end]);
            return objectList;
        }

        /// <summary>
        /// 添加构件类型
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool AddCategory(DbCategory category)
        {
            try
            {
                // The two-argument table Add writes the row with this object's Guid as parentid;
                // any failure is rethrown as a generic message and the original error text is
                // lost.
                return this.Database.CategoryTable.Add(this, category);
            }
            catch
            {
                throw new Exception("添加类型信息失败！");
            }
        }
        #region object
        /// <summary>
        /// 名称
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return mName;
        }
        /// <summary>
        /// 比较Guid是否相等
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Any two Parent instances with the same Guid are equal, whatever their runtime type,
            // name or other fields.
            Parent o = obj as Parent;
            if (o == null)
            {
                return false;
            }
            else
            {
                if (mGuid == o.Guid)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// 哈希值计算
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashing the same Guid that Equals compares keeps equal objects in the same bucket,
            // so Parent instances work as dictionary keys.
            return mGuid.GetHashCode();
        }
        #endregion
    }
}
