using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WeldeRex;
using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.DataModel
{
    /// <summary>
    /// Reads one discipline's family library of 023 (FamilyLibDatabase.GetDb for the document's
    /// Revit version): its categories by name, the families under them, their types and the
    /// types' parameters, and loads a library family into a document. A library that can't be
    /// opened reads as empty.
    /// </summary>
    public class FamilyDataReader
    {
        protected FamilyLibDatabase database;
        protected Document document;

        public FamilyDataReader(SubjectType subject, Document doc)
        {
            document = doc;
            database = FamilyLibDatabase.GetDb(doc != null ? RevitVersion.GetVersionNumber(doc) : RevitVersion.Version, subject);
        }

        /// <summary>The category of this name, or null.</summary>
        protected DbCategory GetCategory(string categoryName)
        {
            if (database == null || string.IsNullOrEmpty(categoryName))
            {
                return null;
            }
            try
            {
                return database.CategoryTable[categoryName];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The names of the categories directly under the category.</summary>
        public List<string> GetFamilySort(string categoryName)
        {
            DbCategory category = GetCategory(categoryName);
            return category == null ? new List<string>() : category.GetAllChildren(false).Select(c => c.Name).ToList();
        }

        /// <summary>Every family of the category and of the categories under it.</summary>
        public List<DbFamily> GetFamilyAllInfoList(string categoryName)
        {
            DbCategory category = GetCategory(categoryName);
            return category == null ? new List<DbFamily>() : category.GetAllFamilies(true, CheckType.All);
        }

        /// <summary>Every family of the library's kind (a WelviVio.HVAC.FamilyType value).</summary>
        public List<DbFamily> GetFamilyAllInfoList(int familyType)
        {
            return GetFamilyAllInfoList(((WelviVio.HVAC.FamilyType)familyType).ToString());
        }

        /// <summary>
        /// The category as a tree: a node per category under it (its name as text and key), a node
        /// per family (its name, the DbFamily as tag).
        /// </summary>
        public TreeView GetFamilyAllInfoTree(string categoryName)
        {
            TreeView tree = new TreeView();
            DbCategory category = GetCategory(categoryName);
            if (category != null)
            {
                FillNodes(tree.Nodes, category);
            }
            return tree;
        }

        public TreeView GetFamilyAllInfoTree(WelviVio.HVAC.FamilyType familyType)
        {
            return GetFamilyAllInfoTree(familyType.ToString());
        }

        /// <summary>
        /// Adds to the tree a root node (the root's name) holding the categories under the
        /// category, each with the categories under it (text and key their names).
        /// </summary>
        public void GetDuctFittingSetFamilyAllInfoTree(string rootName, string categoryName, TreeView tree)
        {
            TreeNode root = tree.Nodes.Add(rootName, rootName);
            DbCategory category = GetCategory(categoryName);
            if (category != null)
            {
                FillCategories(root.Nodes, category);
            }
        }

        private void FillCategories(TreeNodeCollection nodes, DbCategory category)
        {
            foreach (DbCategory child in category.GetAllChildren(false))
            {
                FillCategories(nodes.Add(child.Name, child.Name).Nodes, child);
            }
        }

        private void FillNodes(TreeNodeCollection nodes, DbCategory category)
        {
            foreach (DbCategory child in category.GetAllChildren(false))
            {
                FillNodes(nodes.Add(child.Name, child.Name).Nodes, child);
            }
            foreach (DbFamily family in category.GetAllFamilies(false, CheckType.All))
            {
                nodes.Add(family.Name, family.Name).Tag = family;
            }
        }

        /// <summary>The families of the category as list items (name, name, the DbFamily).</summary>
        public object[] GetFamilyArray(string categoryName)
        {
            return GetFamilyAllInfoList(categoryName).Select(f => (object)new DBFamilyListItem(f.Name, f.Name, f)).ToArray();
        }

        /// <summary>The family of this name, or null.</summary>
        public DbFamily GetFamilyByName(string familyName)
        {
            if (database == null)
            {
                return null;
            }
            try
            {
                return database.FamilyTable[familyName];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The type of this name of the family, or null.</summary>
        public DbFamilySymbol GetFamilySymbol(DbFamily family, string symbolName)
        {
            if (family == null || family.Database == null)
            {
                return null;
            }
            return family.Database.TypeTable[family, symbolName];
        }

        /// <summary>The family's first type, or null.</summary>
        public DbFamilySymbol GetFirstFamilySymbol(DbFamily family)
        {
            if (family == null || family.Database == null)
            {
                return null;
            }
            string first = family.Symbols.FirstOrDefault();
            return first == null ? null : GetFamilySymbol(family, first);
        }

        /// <summary>The parameters of the family's type of this name (empty when there is none).</summary>
        public List<DbParameter> GetSymbolParameter(DbFamily family, string symbolName)
        {
            DbFamilySymbol symbol = GetFamilySymbol(family, symbolName);
            return symbol == null ? new List<DbParameter>() : symbol.Params;
        }

        /// <summary>Loads the family into the document and answers its first type.</summary>
        public FamilySymbol FamilyLoad(DbFamily family, Document doc)
        {
            return FamilyLoad(family, null, doc);
        }

        /// <summary>
        /// Loads the family into the document and answers its type of this name, else its first
        /// type; null when there is no family.
        /// </summary>
        public FamilySymbol FamilyLoad(DbFamily family, string symbolName, Document doc)
        {
            if (family == null)
            {
                return null;
            }
            Family loaded = family.Load(doc);
            if (loaded == null)
            {
                return null;
            }
            List<FamilySymbol> symbols = loaded.GetFamilySymbolIds().Select(id => doc.GetElement(id) as FamilySymbol).Where(s => s != null).ToList();
            return symbols.FirstOrDefault(s => s.Name == symbolName) ?? symbols.FirstOrDefault();
        }
    }

    /// <summary>The HVAC family library.</summary>
    public class HVACDataReader : FamilyDataReader
    {
        public HVACDataReader() : this(null) { }
        public HVACDataReader(Document doc) : base(SubjectType.HVAC, doc) { }
    }

    /// <summary>The plumbing family library.</summary>
    public class PlumbingDataReader : FamilyDataReader
    {
        public PlumbingDataReader() : this(null) { }
        public PlumbingDataReader(Document doc) : base(SubjectType.Plumbing, doc) { }
    }
}
