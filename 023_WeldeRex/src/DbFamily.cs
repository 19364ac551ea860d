using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.IO;
using Autodesk.Revit.DB;

namespace WeldeRex
{
    /// <summary>
    /// A family of the family library: its row (name, Guid, category, limit, version, date, use
    /// count and date, check flag, extra data), its preview image and parameter definitions, and
    /// the library it was read from, which holds its file, images and types.
    /// </summary>
    [DefaultProperty("DbFamily")]
    public class DbFamily
    {
        private string mName;
        private Guid mGuid;
        private Guid mParentId;
        private System.Drawing.Image mImage;
        private DateTime mDate;
        private DateTime mUseDate;
        private FamilyLibDatabase mDatabase;

        [Browsable(false)]
        public DbExData ExData { get; set; }
        [Browsable(false)]
        public string Name
        {
            get { return mName; }
        }
        [Browsable(false)]
        public Guid Guid
        {
            get { return mGuid; }
        }
        [Browsable(false)]
        public Guid ParentId
        {
            get { return mParentId; }
        }
        [DisplayName("图片")]
        [Category("属性")]
        [Description("族图片")]
        public System.Drawing.Image Image
        {
            get { return mImage; }
            set { mImage = value; }
        }
        /// <summary>The large preview given with a new family (stored by FamilyImgTable).</summary>
        [Browsable(false)]
        public System.Drawing.Image LargeImage { get; set; }
        /// <summary>The 2D view given with a new family (stored by FamilyImgTable).</summary>
        [Browsable(false)]
        public System.Drawing.Image TwoDImage { get; set; }
        [DisplayName("受限")]
        [Description("是否能编辑")]
        [Category("属性")]
        public bool Limit { get; set; }
        [DisplayName("版本")]
        [Category("属性")]
        [Description("版本")]
        public string Version { get; set; }
        [DisplayName("描述")]
        [Category("属性")]
        [Description("描述")]
        public string Description { get; set; }
        [DisplayName("图例名")]
        [Category("属性")]
        [Description("图例名")]
        public string KeyName { get; set; }
        [DisplayName("日期")]
        [Category("属性")]
        [Description("日期")]
        public DateTime Date
        {
            get { return mDate; }
        }
        [Browsable(false)]
        public DateTime UseDate
        {
            get { return mUseDate; }
        }
        /// <summary>Checked (audited) in the library.</summary>
        [Browsable(false)]
        public bool Check { get; set; }
        /// <summary>How many times the family was used.</summary>
        [Browsable(false)]
        public int Count { get; set; }
        [Browsable(false)]
        public List<DbParamDefinition> ParamDefinitionList { get; set; }
        [Browsable(false)]
        public FamilyLibDatabase Database
        {
            get { return mDatabase; }
        }

        public DbFamily(string name, System.Drawing.Image img, Guid guid)
        {
            mName = name;
            mImage = img;
            mGuid = guid;
            mDate = DateTime.Now;
            mUseDate = DateTime.Now;
            Version = "";
            Description = "";
            KeyName = "";
            ExData = new DbExData();
            ParamDefinitionList = new List<DbParamDefinition>();
        }

        public void SetDatabase(FamilyLibDatabase db)
        {
            mDatabase = db;
        }
        public void SetParentId(Guid id)
        {
            mParentId = id;
        }
        public void SetDate(DateTime date)
        {
            mDate = date;
        }
        public void SetUseDate(DateTime date)
        {
            mUseDate = date;
        }

        /// <summary>The names of the family's types in the library.</summary>
        [Browsable(false)]
        public List<string> Symbols
        {
            get { return mDatabase.TypeTable[this]; }
        }

        /// <summary>
        /// Renames the family in the library; a limited family can't be renamed.
        /// </summary>
        public bool Rename(string newName)
        {
            if (Limit)
            {
                throw new Exception("该族被数据库引用,无法重命名!");
            }
            mName = newName;
            if (mDatabase != null)
            {
                return mDatabase.FamilyTable.Update(this);
            }
            return true;
        }

        /// <summary>
        /// Removes the family with its file, images, parameters and types; a limited family only
        /// with force.
        /// </summary>
        public bool Remove(bool force)
        {
            if (Limit && !force)
            {
                throw new Exception("该族被数据库引用,无法删除!");
            }
            return mDatabase.FamilyTable.Remove(this);
        }

        /// <summary>
        /// One more use, dated now, written back to the library.
        /// </summary>
        public void UseCountAndDatePlus()
        {
            Count++;
            mUseDate = DateTime.Now;
            if (mDatabase != null)
            {
                mDatabase.FamilyTable.Update(this);
            }
        }

        /// <summary>
        /// The family in the document: the one of this name already there, else loaded from the
        /// library's file.
        /// </summary>
        public Family Load(Document doc)
        {
            FileInfo fileInfo = null;
            return Load(doc, ref fileInfo);
        }

        /// <summary>
        /// As Load(doc); fileInfo gets the library file when the family had to be loaded.
        /// </summary>
        public Family Load(Document doc, ref FileInfo fileInfo)
        {
            foreach (Element element in new FilteredElementCollector(doc).OfClass(typeof(Family)))
            {
                if (element.Name == mName)
                {
                    return element as Family;
                }
            }
            fileInfo = mDatabase.FamilyFileTable[this];
            Family family = null;
            bool started = false;
            Transaction transaction = null;
            if (!doc.IsModifiable)
            {
                transaction = new Transaction(doc, "载入族");
                transaction.Start();
                started = true;
            }
            doc.LoadFamily(fileInfo.FullName, out family);
            if (started)
            {
                transaction.Commit();
            }
            return family;
        }

        public override string ToString()
        {
            return mName;
        }

        /// <summary>
        /// The same family: same Guid and same date.
        /// </summary>
        public override bool Equals(object obj)
        {
            DbFamily other = obj as DbFamily;
            return other != null && mGuid.Equals(other.mGuid) && mDate.Equals(other.mDate);
        }

        public override int GetHashCode()
        {
            return mGuid.GetHashCode();
        }
    }
}
