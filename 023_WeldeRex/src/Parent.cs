/*
 * Holds the state shared by subject and category nodes and answers tree queries through the
 * library database set by SetDatabase. GetAllChildren asks that database's CategoryTable for the
 * categories under this node, recursing for descendants. GetAllFamilies reads FamilyTable for this
 * node and each of those categories. Two nodes are equal when their Guids are equal, whatever
 * their names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace WeldeRex
{
    /// <summary>
    /// Base of the family library's tree nodes (subjects and categories): name, Guid, limit,
    /// version and description, and the library database the node was read from.
    /// </summary>
    [DefaultProperty("Parent")]
    public abstract class Parent
    {
        protected Guid mGuid;
        protected string mName;
        protected bool mLimit;
        protected string mVersion;
        /// <summary>
        /// Must be set before GetAllChildren or GetAllFamilies is called, since both read through
        /// it.
        /// </summary>
        protected FamilyLibDatabase mDatabase;
        /// <summary>
        /// Starts as an empty string rather than null, unlike the other fields.
        /// </summary>
        string mDescription = string.Empty;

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
        [Category("属性")]
        [DisplayName("描述")]
        [Description("描述")]
        public string Description
        {
            get { return this.mDescription; }
            set { this.mDescription = value; }
        }
        [Browsable(false)]
        public FamilyLibDatabase Database
        {
            get { return mDatabase; }
        }
        public void SetDatabase(FamilyLibDatabase db)
        {
            mDatabase = db;
        }
        /// <summary>
        /// The categories directly under this node, and with isAll those under them too.
        /// </summary>
        public List<DbCategory> GetAllChildren(bool isAll)
        {
            List<DbCategory> categoryList = new List<DbCategory>();
            // Each call queries the database again; no result is kept between calls.
            List<DbCategory> children = mDatabase.CategoryTable[this];
            categoryList.AddRange(children);
            if (isAll)
            {
                // Direct children come first, then each child's subtree: A and B under this node,
                // with A1 under A, give [A, B, A1].
                foreach (DbCategory child in children)
                {
                    categoryList.AddRange(child.GetAllChildren(isAll));
                }
            }
            return categoryList;
        }
        /// <summary>
        /// The families of this node, and with isAll those of every category under it.
        /// </summary>
        public List<DbFamily> GetAllFamilies(bool isAll, CheckType checkType)
        {
            List<DbFamily> familyList = new List<DbFamily>();
            IFamilyTable familyTable = mDatabase.FamilyTable;
            familyList.AddRange(familyTable[this, checkType]);
            if (isAll)
            {
                // GetAllChildren already returns every descendant, so each category's families are
                // added once.
                foreach (DbCategory child in GetAllChildren(isAll))
                {
                    familyList.AddRange(familyTable[child, checkType]);
                }
            }
            return familyList;
        }
        public override string ToString()
        {
            return mName;
        }
        public override bool Equals(object obj)
        {
            Parent o = obj as Parent;
            // Equality and the hash both rest on the Guid alone, so the node works as a dictionary
            // or set key.
            return o != null && mGuid == o.Guid;
        }
        public override int GetHashCode()
        {
            return mGuid.GetHashCode();
        }
    }
}
