using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using WelviVio.LIB;

namespace WelviVio.DataModel
{
    /// <summary>
    /// Reads the family data file of the product (Product.DataFamilySourceFileName under
    /// Product.DataLocation, SQLite): one table per kind of family, each row a family with its
    /// UniqueId, Name (the family file) and Image (its preview picture). A missing file or table
    /// reads as no families.
    /// </summary>
    public partial class SpaceFamilyDataReader
    {
        // The tables of the family kinds.
        public const string TNT_HOT = "HotWaterFixture";
        public const string TNT_COLD = "ColdWaterFixture";
        public const string TNT_TEXT = "WaterTank";
        public const string TNT_VALVE = "Valve";
        public const string TNT_SANITARY = "SanitaryWare";
        public const string TNT_SPRINKLER = "Sprinkler";

        // The columns of a family row.
        public const string FD_ID = "UniqueId";
        public const string FD_NAME = "Name";
        public const string FD_IMAGE = "Image";
        public const string FD_FAMILY = "Family";

        private readonly string filePath;

        public SpaceFamilyDataReader()
        {
            string fileName = Product.DataFamilySourceFileName;
            filePath = string.IsNullOrEmpty(fileName) ? string.Empty : Path.Combine(Product.DataLocation, fileName);
        }

        /// <summary>Every family of the table: its name, its picture, and its id as the tag.</summary>
        public List<ListItem> GetAllNameAndImage(string tableName)
        {
            var result = new List<ListItem>();
            foreach (var row in Read("Select [" + FD_ID + "],[" + FD_NAME + "],[" + FD_IMAGE + "] From [" + tableName + "]", null))
            {
                result.Add(new ListItem(row[FD_NAME], row[FD_IMAGE], int.Parse(row[FD_ID])));
            }
            return result;
        }

        /// <summary>Every column of the family with the id, as name/value pairs.</summary>
        public List<ListItem> GetInfoById(string tableName, int id)
        {
            var result = new List<ListItem>();
            foreach (var row in Read("Select * From [" + tableName + "] Where [" + FD_ID + "]=@id", id))
            {
                foreach (var column in row)
                {
                    result.Add(new ListItem(column.Key, column.Value));
                }
            }
            return result;
        }

        /// <summary>Every water tank of the table.</summary>
        public List<ListItemWaterTank> GetAllWaterTank(string tableName)
        {
            var result = new List<ListItemWaterTank>();
            foreach (var row in Read("Select [" + FD_ID + "],[" + FD_NAME + "],[" + FD_FAMILY + "],[" + FD_IMAGE + "] From [" + tableName + "]", null))
            {
                result.Add(new ListItemWaterTank(row[FD_ID], row[FD_NAME], row[FD_FAMILY], row[FD_IMAGE]));
            }
            return result;
        }

        private List<Dictionary<string, string>> Read(string sql, int? id)
        {
            var rows = new List<Dictionary<string, string>>();
            if (!File.Exists(filePath))
            {
                return rows;
            }
            using (var connection = new SQLiteConnection("Data Source=" + filePath + ";Read Only=True"))
            {
                connection.Open();
                using (var command = new SQLiteCommand(sql, connection))
                {
                    if (id.HasValue)
                    {
                        command.Parameters.AddWithValue("@id", id.Value);
                    }
                    try
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var row = new Dictionary<string, string>();
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    row[reader.GetName(i)] = reader.IsDBNull(i) ? string.Empty : reader.GetValue(i).ToString();
                                }
                                rows.Add(row);
                            }
                        }
                    }
                    catch (SQLiteException)
                    {
                        // A table that is not in the file holds no families.
                    }
                }
            }
            return rows;
        }
    }
}
