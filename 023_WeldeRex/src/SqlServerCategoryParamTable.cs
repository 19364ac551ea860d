/*
 * Stores and reads the parameter definitions attached to one category, keyed by the category's
 * Guid in FamilyLibCategoryParam. Add makes one stored-procedure call per definition. The indexer
 * rebuilds definitions from the table's first three columns, and Remove deletes every row for the
 * category. All three run on the connection of the FamilyLibDatabase passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace WeldeRex
{
    public class SqlServerCategoryParamTable : ICategoryParamTable
    {
        private FamilyLibDatabase db;

        public SqlServerCategoryParamTable(FamilyLibDatabase db)
        {
            this.db = db;
        }

        /// <summary>
        /// Each definition goes out in its own command, so a list of three makes three calls to
        /// proc_AddFamilyCategoryParam. The calls share no transaction, so rows added before an
        /// exception stay stored. A null Name, Unit or Description is sent as an empty string.
        /// </summary>
        public void Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            for (int i = 0; i < cpdl.Count; i++)
            {
                // The cast requires db.Connection to be a SqlConnection.
                using (SqlCommand cmd = ((SqlConnection)db.Connection).CreateCommand())
                {
                    cmd.CommandText = "EXECUTE [dbo].[proc_AddFamilyCategoryParam] @Name = @Name, @CategoryGuid = @CategoryGuid ,@Unit = @Unit ,@Description = @Description ";
                    cmd.Parameters.AddWithValue("@Name", (object)cpdl[i].Name ?? string.Empty);
                    cmd.Parameters.AddWithValue("@CategoryGuid", category.Guid.ToString());
                    cmd.Parameters.AddWithValue("@Unit", (object)cpdl[i].Unit ?? string.Empty);
                    cmd.Parameters.AddWithValue("@Description", (object)cpdl[i].Description ?? string.Empty);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public List<DbParamDefinition> this[DbCategory category]
        {
            get
            {
                List<DbParamDefinition> cpdList = new List<DbParamDefinition>();
                // Columns are read by position: 0 as the name, 1 as the unit and 2 as the
                // description. The column order of FamilyLibCategoryParam therefore matters, and
                // an empty or null result gives an empty list.
                DataTable dt = db.ExecQuery("SELECT * FROM FamilyLibCategoryParam WHERE CategoryGuid = '" +
                    category.Guid.ToString() + "'");
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Type and group are not stored in this table, so each definition gets the
                        // Revit Invalid values for them.
                        DbParamDefinition cpd =
                            new DbParamDefinition(dt.Rows[i][0].ToString().Trim(), Autodesk.Revit.DB.ParameterType.Invalid, ParamDefinitionType.CaregoryParam, Autodesk.Revit.DB.BuiltInParameterGroup.INVALID);
                        cpd.Unit = dt.Rows[i][1].ToString().Trim();
                        cpd.Description = dt.Rows[i][2].ToString().Trim();
                        cpdList.Add(cpd);
                    }
                }
                return cpdList;
            }
        }

        public void Remove(DbCategory category)
        {
            db.ExecuteCommand("DELETE FROM FamilyLibCategoryParam WHERE CategoryGuid = '" +
                category.Guid.ToString() + "'");
        }
    }
}
