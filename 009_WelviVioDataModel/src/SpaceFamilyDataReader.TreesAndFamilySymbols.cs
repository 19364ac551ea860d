using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.DataModel
{
    /// <summary>
    /// The rest of the family data reader: names, trees, equipment coils, writing a family's row,
    /// and the family of a row as a type in the document (the family there of that name, else
    /// loaded from the version's family folder, Product.FamilyLocation/&lt;version&gt;/&lt;Name&gt;.rfa).
    /// </summary>
    public partial class SpaceFamilyDataReader
    {
        public const string TNT_EQUIPMENTCOIL = "EquipmentCoil";
        public const string FD_KIND = "Kind";

        /// <summary>Every family of the table: its name, and its id as the tag.</summary>
        public List<ListItem> GetAllName(string tableName)
        {
            return Read("Select [" + FD_ID + "],[" + FD_NAME + "] From [" + tableName + "]", null)
                .Select(row => new ListItem(row[FD_NAME], row[FD_NAME], int.Parse(row[FD_ID]))).ToList();
        }

        /// <summary>
        /// The families of the table as a tree, one node per family (its name; its name, picture
        /// and id as a ListItem tag). A kind above 0 takes only the rows of that kind.
        /// </summary>
        public TreeView GetAllNameAndImage2DByCategory(string tableName, int kind)
        {
            TreeView tree = new TreeView();
            string sql = "Select [" + FD_ID + "],[" + FD_NAME + "],[" + FD_IMAGE + "] From [" + tableName + "]";
            foreach (var row in Read(kind > 0 ? sql + " Where [" + FD_KIND + "]=@id" : sql, kind > 0 ? kind : (int?)null))
            {
                tree.Nodes.Add(row[FD_ID], row[FD_NAME]).Tag = new ListItem(row[FD_NAME], row[FD_IMAGE], int.Parse(row[FD_ID]));
            }
            return tree;
        }

        /// <summary>As above, the table named by the category.</summary>
        public TreeView GetAllNameAndImage2DByCategory(BuiltInCategory category, int kind)
        {
            return GetAllNameAndImage2DByCategory(category.ToString(), kind);
        }

        /// <summary>
        /// Writes the items' values into the columns of their names of the family's row; items
        /// that name no column are left out. False when the row can't be written.
        /// </summary>
        public bool SetInfoById(string tableName, int id, List<ListItem> items)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }
            List<string> columns = GetInfoById(tableName, id).Select(c => c.Name).ToList();
            List<ListItem> values = items.Where(i => columns.Contains(i.Name)).ToList();
            if (values.Count == 0)
            {
                return columns.Count > 0;
            }
            try
            {
                using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + filePath))
                {
                    connection.Open();
                    using (var command = new System.Data.SQLite.SQLiteCommand(connection))
                    {
                        var sets = new List<string>();
                        for (int i = 0; i < values.Count; i++)
                        {
                            sets.Add("[" + values[i].Name + "]=@p" + i);
                            command.Parameters.AddWithValue("@p" + i, values[i].Value);
                        }
                        command.Parameters.AddWithValue("@id", id);
                        command.CommandText = "Update [" + tableName + "] Set " + string.Join(",", sets) + " Where [" + FD_ID + "]=@id";
                        return command.ExecuteNonQuery() > 0;
                    }
                }
            }
            catch (System.Data.SQLite.SQLiteException)
            {
                return false;
            }
        }

        /// <summary>Every fan coil of the equipment coil table.</summary>
        public List<EquipmentCoilParameter> GetAllEquipmentCoilInfo(Document doc)
        {
            var result = new List<EquipmentCoilParameter>();
            foreach (var row in Read("Select * From [" + TNT_EQUIPMENTCOIL + "]", null))
            {
                string Get(string column) => row.TryGetValue(column, out string value) ? value : "";
                var coil = new EquipmentCoilParameter(Get(FD_ID), Get(FD_NAME), Get("Flow"), Get("CoolPower"), Get("HotPower"),
                    Get("StructType"), Get("InstallType"), Get("ConnectType"), Get(FD_FAMILY), Get("Factory"));
                coil.FamilyId = Get(FD_ID);
                coil.Image = Get(FD_IMAGE);
                result.Add(coil);
            }
            return result;
        }

        /// <summary>The first type of the family of the equipment coil row.</summary>
        public FamilySymbol GetFamilySymbolById(int id, Document doc, BuiltInCategory category)
        {
            return GetFamilySymbolById(id, TNT_EQUIPMENTCOIL, doc, category);
        }

        /// <summary>The first type of the family of the row.</summary>
        public FamilySymbol GetFamilySymbolById(int id, string tableName, Document doc, BuiltInCategory category)
        {
            var row = Read("Select [" + FD_NAME + "] From [" + tableName + "] Where [" + FD_ID + "]=@id", id).FirstOrDefault();
            return row == null ? null : GetFamilySymbolByName(row[FD_NAME], null, doc, category);
        }

        public FamilySymbol GetFamilySymbolByFamilyId(int id, string tableName, Document doc, SubTransaction subTransaction, BuiltInCategory category)
        {
            return GetFamilySymbolById(id, tableName, doc, category);
        }

        public FamilySymbol GetFamilySymbolByIdSubTran(int id, string tableName, SubTransaction subTransaction, Document doc)
        {
            return GetFamilySymbolById(id, tableName, doc, BuiltInCategory.INVALID);
        }

        public FamilySymbol GetFamilySymbolByNameSubTran(string familyName, string typeName, Document doc, BuiltInCategory category)
        {
            return GetFamilySymbolByName(familyName, typeName, doc, category);
        }

        /// <summary>
        /// The type of this name (else the first) of the family of this name: the family in the
        /// document, else loaded from the family folder; null when neither has it.
        /// </summary>
        private FamilySymbol GetFamilySymbolByName(string familyName, string typeName, Document doc, BuiltInCategory category)
        {
            Family family = new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>().FirstOrDefault(f => f.Name == familyName);
            if (family == null)
            {
                string path = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), familyName + ".rfa");
                if (!File.Exists(path))
                {
                    return null;
                }
                Transaction transaction = doc.IsModifiable ? null : new Transaction(doc, "载入族");
                transaction?.Start();
                doc.LoadFamily(path, out family);
                transaction?.Commit();
                if (family == null)
                {
                    return null;
                }
            }
            List<FamilySymbol> symbols = family.GetFamilySymbolIds().Select(i => doc.GetElement(i) as FamilySymbol).Where(s => s != null).ToList();
            return symbols.FirstOrDefault(s => s.Name == typeName) ?? symbols.FirstOrDefault();
        }
    }
}
