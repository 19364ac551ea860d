/*
 * Stores the types of each family as rows in a SQL table named after the family's Guid, building
 * every statement as text through EscapeValue and QuoteName. Create or the DataTable-based Create
 * makes that table, AddColumns widens it, and Drop removes it. Add, Update and Remove write rows,
 * while the two indexers and DataTable read them back. Parameter definitions come from
 * SqliteFamilyParamTable, and only non-instance parameters are attached to symbols or selected.
 * Every method runs through the database passed to the constructor; Add, AddColumns, Create and
 * Drop join the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace WeldeRex
{
    class MyTypeTable : ITypeTable
    {
        /// <summary>
        /// Connection wrapper shared by every method; set once in the constructor.
        /// </summary>
        FamilyLibDatabase database;
        public MyTypeTable(FamilyLibDatabase db)
        {
            database = db;
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil.
        /// </summary>
        private static string EscapeValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        /// <summary>
        /// Wraps an identifier in double quotes and doubles inner quotes, e.g. a"b becomes "a""b".
        /// </summary>
        private static string QuoteName(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
        /// <summary>
        /// Writes each row with REPLACE INTO and returns true only if no row failed. On return the
        /// caller's table holds only the failed rows; skipped and stored rows are removed.
        /// </summary>
        public bool Add(DataTable dt, DbFamily family, DbTransaction sqlTransaction)
        {
            //开始合法性检查
            if (dt.Columns.Contains("ELEMID_"))
            {
                // The caller's table loses its ELEMID_ column, so the statement never names the
                // key column.
                dt.Columns.Remove("ELEMID_");
            }
            //合法性检查结束
            string cmdNamePara = "REPLACE INTO "+ family.Guid.ToString() +"(" + QuoteName(dt.Columns[0].ColumnName) + " ";
            for (int i = 1; i < dt.Columns.Count; i++)
            {
                cmdNamePara = cmdNamePara + "," + QuoteName(dt.Columns[i].ColumnName) + " ";
            }
            cmdNamePara = cmdNamePara + ") VALUES (";
            List<DataRow> failedRows = new List<DataRow>();
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                // Requires a NAME_ column. Blank-named rows are skipped with a message and,
                // because they are not in failedRows, are removed from the table below.
                if (dt.Rows[j]["NAME_"].ToString().Trim() == "")
                {
                    MessageBox.Show(family.Name +"族中第"+ (j+1).ToString()+ "行,族类型名称为空,将不会被存储", "提示");
                    continue;
                }
                string command = cmdNamePara + "'" + EscapeValue(dt.Rows[j][0]) + "'";
                for (int k = 1; k < dt.Columns.Count; k++)
                {
                    command = command + ",'" + EscapeValue(dt.Rows[j][k]) + "'";
                }
                command = command + ")";
                // A failing row is reported and kept for retry; the loop goes on with the next
                // row.
                try
                {
                    database.ExecuteCommand(command, sqlTransaction);
                }
                catch
                {
                    MessageBox.Show(family.Name + "族中第" + (j + 1).ToString() + "行存储出现问题，请修正后进行存储", "提示");
                    failedRows.Add(dt.Rows[j]);
                    continue;
                }

            }
            // Rows that failed to store are kept in the table so they can be corrected and saved
            // again; all other rows are removed. The method returns false if any row failed.
            for (int r = dt.Rows.Count - 1; r >= 0; r--)
            {
                if (!failedRows.Contains(dt.Rows[r]))
                    dt.Rows.RemoveAt(r);
            }
            return failedRows.Count == 0;
        }
        /// <summary>
        /// Rewrites every row by its ELEMID_, outside any transaction, and reports failures per row
        /// without stopping. Column 0 is never written; columns 1 onward are set as quoted text.
        /// </summary>
        public void Update(DataTable dt, DbFamily family)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["NAME_"].ToString().Trim() == "")
                {
                    MessageBox.Show("第" + (i+1).ToString() + "行存储时出现问题", "提示");
                    continue;
                }
                string command = String.Format("UPDATE {0} set {1}='{2}' ", family.Guid.ToString(), QuoteName(dt.Columns[1].ColumnName), EscapeValue(dt.Rows[i][1]));
                for (int j = 2; j < dt.Columns.Count; j++)
                {
                    command += String.Format(",{0}='{1}'", QuoteName(dt.Columns[j].ColumnName), EscapeValue(dt.Rows[i][j]));
                }
                // The ELEMID_ value is inserted unquoted, so the row must hold a numeric key.
                command += String.Format(" WHERE ELEMID_ = {0}", dt.Rows[i]["ELEMID_"]);
                bool flag=database.ExecuteCommand(command);
                if (!flag)
                {
                    MessageBox.Show("第" + (i + 1).ToString() + "行存储时出现问题");
                }
            }
        }
        /// <summary>
        /// Builds a symbol for the named type, with its parameters filled from the first row whose
        /// NAME_ matches the trimmed name. If no row matches, the symbol comes back without
        /// parameters from this query.
        /// </summary>
        public DbFamilySymbol this[DbFamily dbFamily,string type]
        {
            get
            {
                DbFamilySymbol tableFamilySymbol = new DbFamilySymbol(dbFamily, type);
                tableFamilySymbol.SetDatabase(database);
                //获取这条记录
                string command = String.Format("SELECT * FROM {0} WHERE NAME_='{1}'", dbFamily.Guid.ToString(), EscapeValue(type.Trim()));
                DataTable dt = database.ExecQuery(command);
                if(dt!=null && dt.Rows.Count>0)
                {
                   
                   // ELEMID_ and NAME_ are dropped first so every remaining column is a parameter
                   // column.
                   dt.Columns.Remove("ELEMID_");
                    dt.Columns.Remove("NAME_");
                   
                    IFamilyParamTable pt = new SqliteFamilyParamTable(database);
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        string p_name = dt.Columns[i].ColumnName;
                        DbParamDefinition pd = pt[dbFamily, p_name];
                        // Columns with no definition in the parameter table, and instance
                        // parameters, are left off the symbol.
                        if (pd != null)
                        {
                            if (pd.ParamDefinitionType != ParamDefinitionType.InstanceParam)
                            {
                                DbParameter dp = new DbParameter(pd, dt.Rows[0][i]);
                                tableFamilySymbol.Params.Add(dp);
                            }
                        }
                    }
                }
                return tableFamilySymbol;
            }
        }
        /// <summary>
        /// Always returns null; the command is not used.
        /// </summary>
        DataTable ITypeTable.SelectTypes(string command)
        {
            return null;
        }

        /// <summary>
        /// Adds one TEXT column per definition, whatever its storage type. Any statement that
        /// throws, such as one for an existing column, is skipped and the rest are still tried.
        /// </summary>
        public void AddColumns(DbFamily family, List<DbParamDefinition> paramList, DbTransaction sqlTransaction)
        {
            for (int i = 0; i < paramList.Count; i++)
            {
                try
                {
                    database.ExecuteCommand("ALTER TABLE " + family.Guid.ToString() + " ADD COLUMN " + QuoteName(paramList[i].Name) + " TEXT", sqlTransaction);
                }
                catch
                {
                    continue;
                }
            }
        }
        /// <summary>
        /// 建族
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        public bool Create(DbFamily family, DbTransaction sqlTransaction)
        {
            try
            {
                // ELEMID_ is the autoincrement key. Only instance and type parameters get columns,
                // so any other definition type is left out of the table.
                string command = string.Format("CREATE TABLE IF NOT EXISTS {0} (ELEMID_ InTEGER PRIMARY KEY AUTOINCREMENT", family.Guid.ToString());
                for (int i = 0; i < family.ParamDefinitionList.Count; i++)
                {
                    string dataType = GetDataType(family.ParamDefinitionList[i].StorageType);
                    if ((family.ParamDefinitionList[i].ParamDefinitionType== ParamDefinitionType.InstanceParam)||((family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.TypeParam)))
                    {
                        command += string.Format(",{0} {1}", QuoteName(family.ParamDefinitionList[i].Name.Trim()), dataType);
                    }
                }
                command += ")";
                // Returns the result of ExecuteCommand. Exceptions propagate to the caller.
                if (database.ExecuteCommand(command, sqlTransaction))
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Maps Double to BLOB and every other storage type, listed or not, to TEXT.
        /// </summary>
        private string GetDataType(Autodesk.Revit.DB.StorageType revitDatatype)
        { 
            string dataType = "TEXT"; //revit默认为字符串类型
            switch (revitDatatype)
            {
                case Autodesk.Revit.DB.StorageType.None:
                    dataType = "TEXT";
                    break;
                case Autodesk.Revit.DB.StorageType.Integer:
                    dataType = "TEXT";
                    break;
                case Autodesk.Revit.DB.StorageType.String:
                    dataType = "TEXT";
                    break;
                case Autodesk.Revit.DB.StorageType.Double:
                    dataType = "BLOB";
                    break;
                case Autodesk.Revit.DB.StorageType.ElementId:
                    dataType = "TEXT";
                    break;
            }
            return dataType;
        }
        /// <summary>
        /// 删除族
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        public bool Drop(DbFamily family, DbTransaction sqlTransaction)
        {
            try
            {
                if (database.ExecuteCommand("DROP TABLE " + family.Guid.ToString() + " ", sqlTransaction))
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Selects ELEMID_ plus one column per non-instance parameter, in ParamDefinitionComp
        /// order. For one parameter NAME_ the text is SELECT ELEMID_ ,"NAME_" FROM &lt;guid&gt;.
        /// The parameter list must be non-null for the sort to run.
        /// </summary>
        public DataTable DataTable(DbFamily family)
        {
            SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(database);
            List<DbParamDefinition> paramList = paramTable[family];
            paramList.Sort(new ParamDefinitionComp());
            string paramStrList = "ELEMID_ ";
            for (int i = 0; i < paramList.Count; i++)
            {
                if (paramList[i].ParamDefinitionType != ParamDefinitionType.InstanceParam)
                {
                    paramStrList = paramStrList + "," + QuoteName(paramList[i].Name) + " ";
                }
            }
            return database.ExecQuery("SELECT " + paramStrList + "FROM " + family.Guid.ToString() + " ");
        }
        /// <summary>
        /// Lists every NAME_ value in table order. This needs a non-instance definition named
        /// NAME_, because DataTable selects only defined parameters.
        /// </summary>
        public List<string> this[DbFamily dbFamily]
        {
            get
            {
                List<string> lctype = new List<string>();
                DataTable dt = DataTable(dbFamily);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    lctype.Add(dt.Rows[i]["NAME_"].ToString());
                }
                return lctype;
            }
        }
        /// <summary>
        /// Deletes the row with this ELEMID_ outside any transaction and returns the result of
        /// ExecuteCommand.
        /// </summary>
        public bool Remove(int elemID,DbFamily dbFamily)
        {
            string command =( "DELETE FROM " + dbFamily.Guid.ToString() + " " + "WHERE ELEMID_=" + elemID + " ");
            if (database.ExecuteCommand(command))
                return true;
            else
                return false;
        }
        /// <summary>
        /// 建表
        /// </summary>
        /// <param name="dbFamily"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool Create(DbFamily dbFamily, DataTable dt, DbTransaction sqlTransaction)
        {
            try
            {
                string command = string.Format("CREATE TABLE IF NOT EXISTS {0} ({1} INTEGER PRIMARY KEY AUTOINCREMENT", dbFamily.Guid.ToString(), QuoteName(dt.Columns[0].ColumnName.Trim()));
                for (int i = 1; i < dt.Columns.Count; i++)
                {
                    string dataType = GetDataType(dt.Columns[i].DataType);
                    command += string.Format(",{0} {1}", QuoteName(dt.Columns[i].ColumnName.Trim()), dataType);
                }
                command = command + ")";
                if (database.ExecuteCommand(command, sqlTransaction))
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// String maps to TEXT, Int32 and Int64 to INTEGER, Double to BLOB and null to NULL. Any
        /// other type, such as Boolean, falls through to TEXT.
        /// </summary>
        private string GetDataType(System.Type SysDataType)
        {
            string dataType = "TEXT"; //System.String类型为字符串类型
            if (SysDataType == typeof(System.String))
            {
                dataType = "TEXT";
            }
            else if ((SysDataType == typeof(System.Int32)) || (SysDataType == typeof(System.Int64)))
            {
                dataType = "INTEGER";
            }
            else if (SysDataType == typeof(System.Double))
            {
                dataType = "BLOB";
            }
            else if (SysDataType == null)
            {
                dataType = "NULL";
            }
            return dataType;
        }
    }
}
