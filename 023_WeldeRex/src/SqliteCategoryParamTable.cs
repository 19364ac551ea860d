/*
 * Stores and reads the parameter definitions attached to a category in the SQLite library, one row
 * per definition, keyed by the category's Guid text. Add writes the rows, the indexer reads them
 * back and Remove drops them all. Each runs its own command on the database's shared connection.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace WeldeRex
{
    /// <summary>
    /// The parameter definitions of the SQLite library's categories (FamilyLibCategoryParam: Name,
    /// CategoryGuid, Unit, Description), as the SQL Server library keeps them.
    /// </summary>
    public class SqliteCategoryParamTable : ICategoryParamTable
    {
        private FamilyLibDatabase db;
        public SqliteCategoryParamTable(FamilyLibDatabase db)
        {
            this.db = db;
        }

        /// <summary>
        /// A null value is stored as an empty string, so these columns are filled even when a
        /// definition's Unit or Description is null.
        /// </summary>
        static void AddParameter(DbCommand cmd, string name, object value)
        {
            System.Data.Common.DbParameter p = cmd.CreateParameter();
            p.ParameterName = name;
            p.Value = value ?? string.Empty;
            cmd.Parameters.Add(p);
        }

        public void Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            // Runs one INSERT per definition, each in its own command; an empty list writes
            // nothing.
            for (int i = 0; i < cpdl.Count; i++)
            {
                using (DbCommand cmd = db.Connection.CreateCommand())
                {
                    cmd.CommandText = "INSERT INTO FamilyLibCategoryParam (Name,CategoryGuid,Unit,Description) VALUES(@Name,@CategoryGuid,@Unit,@Description)";
                    AddParameter(cmd, "@Name", cpdl[i].Name);
                    AddParameter(cmd, "@CategoryGuid", category.Guid.ToString());
                    AddParameter(cmd, "@Unit", cpdl[i].Unit);
                    AddParameter(cmd, "@Description", cpdl[i].Description);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public List<DbParamDefinition> this[DbCategory category]
        {
            get
            {
                List<DbParamDefinition> cpdList = new List<DbParamDefinition>();
                using (DbCommand cmd = db.Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT Name,Unit,Description FROM FamilyLibCategoryParam WHERE CategoryGuid = @CategoryGuid";
                    // The Guid is compared as text, in the same Guid.ToString form that Add
                    // writes.
                    AddParameter(cmd, "@CategoryGuid", category.Guid.ToString());
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Only name, unit and description are stored, so the Revit parameter
                            // type and group come back as Invalid.
                            DbParamDefinition cpd = new DbParamDefinition(reader[0].ToString().Trim(), Autodesk.Revit.DB.ParameterType.Invalid, ParamDefinitionType.CaregoryParam, Autodesk.Revit.DB.BuiltInParameterGroup.INVALID);
                            cpd.Unit = reader[1].ToString().Trim();
                            cpd.Description = reader[2].ToString().Trim();
                            cpdList.Add(cpd);
                        }
                    }
                }
                return cpdList;
            }
        }

        public void Remove(DbCategory category)
        {
            using (DbCommand cmd = db.Connection.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM FamilyLibCategoryParam WHERE CategoryGuid = @CategoryGuid";
                // Deletes every definition row of the category at once; a category with none
                // affects no rows.
                AddParameter(cmd, "@CategoryGuid", category.Guid.ToString());
                cmd.ExecuteNonQuery();
            }
        }
    }
}
