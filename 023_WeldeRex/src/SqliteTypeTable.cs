/*
 * Keeps one database table per family, named by the family's Guid, with one row per family type
 * keyed by a Name column, and pushes those rows into Revit families. Create, Drop and AddColumns
 * build the schema from parameter definitions or a DataTable; Add, Update and Remove edit rows;
 * the indexers and DataTable read rows back. LoadFamilySymbol loads a family into a document and
 * looks up the named type. If the type is missing it is built from its row by RewriteFamilyBySQL;
 * if it exists, missing custom parameters are added by ModifyFamilyByDatabase. Both helpers share
 * one family document and a modified flag through ref arguments, and the edited family is reloaded
 * when that flag is set. Many methods open the shared connection when it is closed and close it
 * again afterwards, even when the caller had opened it.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace WeldeRex
{
    /// <summary>
    /// ITypeTable implementation that builds SQL text by string concatenation and runs it through
    /// the FamilyLibDatabase it was constructed with.
    /// </summary>
    internal class SqliteTypeTable : ITypeTable
    {
        /// <summary>
        /// Shared database whose Connection is opened and closed by the methods below; parameter
        /// tables created inside methods are given this same instance.
        /// </summary>
        private FamilyLibDatabase _database;

        public SqliteTypeTable(FamilyLibDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' literal, for example O'Neil
        /// becomes O''Neil; null becomes an empty string. Only values pass through here, while
        /// table and column names are inserted as they are.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts every row of dt into the family's table, one INSERT per row inside the given
        /// transaction. The Guid column is removed from the caller's table first, so the column
        /// list is taken from the remaining columns in order. Every value is written as a quoted
        /// string. The table must have a Name column, or the per-row check throws. Afterwards all
        /// rows are cleared from dt and true is returned whatever happened to the individual rows.
        /// </summary>
        public bool Add(DataTable dt, DbFamily family, DbTransaction tran)
        {
            if (dt.Columns.Contains("Guid"))
            {
                dt.Columns.Remove("Guid");
            }

            // For columns Name and Width, the statement starts as "Insert into <guid>(Name,Width )
            // Values(" and a row becomes "...Values('A','10')".
            string cmd = string.Format("Insert into {0}({1}", family.Guid.ToString(), dt.Columns[0].ColumnName);

            for (int i = 1; i < dt.Columns.Count; i++)
            {
                cmd = cmd + "," + dt.Columns[i].ColumnName + " ";
            }
            cmd = cmd + ") Values(";

            for (int j = 0; j < dt.Rows.Count; j++)
            {
                string cmd1 = "";
                // DBNull.ToString() gives "", so a null Name is skipped the same way as a blank
                // one, with a message box naming the row number counted from 1.
                if (dt.Rows[j]["Name"].ToString().Trim() == "")
                {
                    MessageBox.Show(family.Name + "表格的第" + (j + 1).ToString() + "行标识中不允许有空值", "提示");
                    continue;
                }

                    cmd1 = cmd + "'" + EscapeSql(dt.Rows[j][0].ToString()) + "'";
                    for (int i = 1; i < dt.Columns.Count; i++)
                    {
                        cmd1 = cmd1 + ",'" + EscapeSql(dt.Rows[j][i].ToString()) + "'";
                    }
                    cmd1 = cmd1 + ")";
                    // An exception from one row is caught and reported as a duplicate-key message,
                    // and the loop moves on to the next row.
                    try
                    {
                        this._database.ExecuteCommand(cmd1, tran);
                    }
                    catch
                    {
                        MessageBox.Show(family.Name + "表格的第" + (j + 1).ToString() + "行标识不能有重复", "提示");
                    }                

            }
            // Rows that were skipped or failed are cleared as well, so dt no longer shows which
            // rows were stored.
            dt.Rows.Clear();
            return true;
        }

        /// <summary>
        /// Writes each row back with one UPDATE that sets every column of dt, matched on the row's
        /// Guid value, so dt must hold both Name and Guid columns. No transaction is used, and the
        /// connection is opened here and closed at the end.
        /// </summary>
        public void Update(DataTable dt, DbFamily family)
        {
            if (_database.Connection.State == ConnectionState.Closed)
            {
                _database.Connection.Open();
            }

            for (int j = 0; j < dt.Rows.Count; j++)
            {

                if (dt.Rows[j]["Name"].ToString().Trim() == "")
                {
                    MessageBox.Show("第" + (j + 1).ToString() + "行标识中不允许有空值", "提示");
                    continue;
                }

                // Column 0 is set first, and the loop below appends the other columns, for example
                // "Update <guid> Set Name='A',Width='10' where Guid='...'".
                string cmd = string.Format("Update {0} Set {1}='{2}'", family.Guid.ToString(), dt.Columns[0].ColumnName, EscapeSql(Convert.ToString(dt.Rows[j][0])));

                for (int i = 1; i < dt.Columns.Count; i++)
                {
                    cmd = cmd + string.Format(",{0}='{1}'", dt.Columns[i].ColumnName, EscapeSql(Convert.ToString(dt.Rows[j][i])));
                }

                cmd = cmd + string.Format(" where Guid='{0}'", EscapeSql(Convert.ToString(dt.Rows[j]["Guid"])));

                // A false result from ExecuteCommand only shows a message box; the remaining rows
                // are still updated.
                if (!_database.ExecuteCommand(cmd))
                {
                    MessageBox.Show("第" + (j + 1).ToString() + "行更新时出错");
                }
            }
            if (_database.Connection.State == ConnectionState.Open)
            {
                _database.Connection.Close();
            }

        }

        /// <summary>
        /// Returns a DbFamilySymbol for typeName with parameters taken from the first row whose
        /// Name equals the trimmed typeName. If no row matches, the symbol is returned without
        /// parameters being added. Parameter definitions are looked up column by column through
        /// SqliteFamilyParamTable, and instance parameters are left out.
        /// </summary>
        public DbFamilySymbol this[DbFamily family, string typeName]
        {
            get
            {
                DbFamilySymbol familyType = new DbFamilySymbol(family, typeName);
                familyType.SetDatabase(_database);
                if (_database.Connection.State == ConnectionState.Closed)
                {
                    _database.Connection.Open();
                }
                System.Data.DataTable reader = _database.ExecQuery(string.Format("Select * from {0} where Name='{1}'", family.Guid.ToString(), EscapeSql(typeName.Trim())));
                // The query result is an in-memory DataTable, so the connection can be closed
                // before the rows are read.
                if(_database.Connection.State == ConnectionState.Open)
                {
                    _database.Connection.Close();                    
                }
                if (reader != null && reader.Rows.Count > 0)
                {
                    // Name and Guid are dropped so the remaining columns are only parameter
                    // values; DataColumnCollection.Remove throws if either column is absent.
                    reader.Columns.Remove("Name");
                    reader.Columns.Remove("Guid");
                    SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(_database);
                    for (int i = 0; i < reader.Columns.Count; i++)
                    {
                        string name = reader.Columns[i].ColumnName;
                        DbParamDefinition paramDefinition = paramTable[family, name];
                        // Columns with no matching definition, or whose definition is an instance
                        // parameter, are not added to Params.
                        if (paramDefinition != null && paramDefinition.ParamDefinitionType != ParamDefinitionType.InstanceParam)
                        {
                            DbParameter param = new DbParameter(paramDefinition, reader.Rows[0][i]);
                            familyType.Params.Add(param);
                        }
                    }
                }
                return familyType;
            }
        }

        /// <summary>
        /// Explicit interface member that always throws NotSupportedException, so it can be reached
        /// only through an ITypeTable reference.
        /// </summary>
        DataTable ITypeTable.SelectTypes(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds one column per non-instance parameter definition, with the SQL type mapped from its
        /// Revit StorageType. An exception for one column is swallowed and the next definition is
        /// still tried. The connection is opened if needed but is not closed here.
        /// </summary>
        public void AddColumns(DbFamily family, List<DbParamDefinition> paramdefs, DbTransaction tran)
        {

            for (int i = 0; i < paramdefs.Count; i++)
            {
                if (paramdefs[i].ParamDefinitionType != ParamDefinitionType.InstanceParam)
                {
                    try
                    {
                        string str = ConvertType(paramdefs[i].StorageType);
                        if (_database.Connection.State == ConnectionState.Closed)
                        {
                            _database.Connection.Open();
                        }
                        _database.ExecuteCommand("Alter Table " + family.Guid.ToString() + " Add Column " + paramdefs[i].Name + " " + str, tran);
                    }
                    catch
                    {

                    }
                }


            }
        }

        /// <summary>
        /// Maps Revit storage to a SQL type: Integer becomes INTEGER and Double becomes REAL.
        /// String, ElementId, None and any other value become TEXT.
        /// </summary>
        private string ConvertType(StorageType st)
        {
            string result = "TEXT";
            if (st == StorageType.String || st == StorageType.ElementId)
            {
                result = "TEXT";
            }
            else if (st == StorageType.Integer)
            {
                result = "INTEGER";
            }
            else if (st == StorageType.Double)
            {
                result = "REAL";
            }
            return result;
        }

        /// <summary>
        /// Maps a DataColumn type: int and long become INTEGER, double becomes REAL, and string,
        /// null or any other type such as decimal or DateTime becomes TEXT.
        /// </summary>
        private string ConvertType(Type st)
        {
            string result = "TEXT";
            if (st == typeof(string))
            {
                result = "TEXT";
            }
            else if (st == typeof(int) || st == typeof(long))
            {
                result = "INTEGER";
            }
            else if (st == typeof(double))
            {
                result = "REAL";
            }
            else if (st == null)
            {
                result = "TEXT";
            }
            return result;
        }


        /// <summary>
        /// Builds the table only from CustomParam and TypeParam definitions, in ParamDefinitionList
        /// order. Each column is followed by a comma so that the PRIMARY KEY clause closes the
        /// list, for example "Create Table &lt;guid&gt;(Width REAL,Name TEXT,PRIMARY KEY(Guid))".
        /// Returns ExecuteCommand's result and rethrows any exception.
        /// </summary>
        public bool Create(DbFamily family, DbTransaction tran)
        {
            try
            {
                string cmd = string.Format("Create Table {0}(", family.Guid.ToString());

                for (int i = 0; i < family.ParamDefinitionList.Count; i++)
                {
                    string str = ConvertType(family.ParamDefinitionList[i].StorageType);
                    if (family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.CustomParam || family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.TypeParam)
                    {
                        cmd += string.Format("{0} {1},", family.ParamDefinitionList[i].Name.Trim(), str);
                    }
                }

                cmd += "PRIMARY KEY(" + "Guid" + "))";
                if (_database.ExecuteCommand(cmd, tran))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the table from a DataTable: the first column always becomes the TEXT primary key,
        /// whatever its DataType. The other columns are mapped by ConvertType(Type). For columns
        /// Name (string) and Count (int) this gives "Create Table &lt;guid&gt;(Name TEXT PRIMARY
        /// KEY,Count INTEGER)".
        /// </summary>
        public bool Create(DbFamily family, DataTable source, DbTransaction tran)
        {
            try
            {
                string cmd = string.Format("Create Table {0}({1} TEXT PRIMARY KEY,", family.Guid.ToString(), source.Columns[0].ColumnName.Trim());

                for (int i = 1; i < source.Columns.Count; i++)
                {
                    string str = ConvertType(source.Columns[i].DataType);
                    cmd += string.Format("{0} {1},", source.Columns[i].ColumnName.Trim(), str);
                }

                // The trailing comma after the last column is dropped and the statement closed.
                cmd = cmd.TrimEnd(',') + ")";
                if (_database.ExecuteCommand(cmd, tran))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Drops the family's table inside the given transaction and returns ExecuteCommand's
        /// result; exceptions are rethrown.
        /// </summary>
        public bool Drop(DbFamily family, DbTransaction tran)
        {
            try
            {
                if (_database.ExecuteCommand(string.Format("Drop Table {0}", family.Guid.ToString()), tran))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Selects Guid plus every non-instance parameter column from the family's table. The
        /// definitions are read through MySqlFamilyParamTable and ordered by ParamDefinitionComp,
        /// so the result's column order follows that comparer. The result of ExecQuery is returned
        /// as is and may be null, which the indexer below checks for.
        /// </summary>
        public DataTable DataTable(DbFamily family)
        {
            MySqlFamilyParamTable paramTable = new MySqlFamilyParamTable(_database);
            List<DbParamDefinition> paramList = paramTable[family];
            paramList.Sort(new ParamDefinitionComp());
            string paramNames = "Guid";
            for (int i = 0; i < paramList.Count; i++)
            {
                if (paramList[i].ParamDefinitionType != ParamDefinitionType.InstanceParam)
                {
                    paramNames += "," + paramList[i].Name + " ";
                }
            }
            if (_database.Connection.State == ConnectionState.Closed)
            {
                _database.Connection.Open();
            }
            DataTable dtb = _database.ExecQuery("Select " + paramNames + " from " + family.Guid.ToString() + " ");
            if (_database.Connection.State == ConnectionState.Open)
            {
                _database.Connection.Close();                
            }
            return dtb;
        }

        /// <summary>
        /// Lists the Name value of every row returned by DataTable(family); the list is empty when
        /// the query gives null, and a missing Name column throws.
        /// </summary>
        public List<string> this[DbFamily family]
        {
            get
            {
                List<string> idList = new List<string>();
                DataTable reader = this.DataTable(family);
                if (reader != null)
                {
                    for (int i = 0; i < reader.Rows.Count; i++)
                    {
                        idList.Add(reader.Rows[i]["Name"].ToString());
                    }
                }
                return idList;
            }
        }

        /// <summary>
        /// Deletes the rows whose LabelID equals labelId, compared as a quoted literal, without a
        /// transaction. The connection is closed on both the success and the failure path.
        /// </summary>
        public bool Remove(int labelId, DbFamily family)
        {
            if (_database.Connection.State == ConnectionState.Closed)
            {
                _database.Connection.Open();                
            }
            string cmd = "Delete from " + family.Guid.ToString() + " where LabelID='" + labelId + "'";
            if (_database.ExecuteCommand(cmd))
            {
                if (_database.Connection.State == ConnectionState.Open)
                {
                    _database.Connection.Close();                    
                }
                return true;
            }
            if (_database.Connection.State == ConnectionState.Open)
            {
                _database.Connection.Close();                
            }
            return false;
        }

        /// <summary>
        /// Returns the first symbol whose name equals name exactly, in upper case or in lower case,
        /// or null. For example "ab" matches "ab" or "AB" but not "Ab".
        /// </summary>
        private FamilySymbol GetFamilySymbolByName(Family fm, string name)
        {
            FamilySymbol symbol = null;
            foreach (FamilySymbol fs in fm.GetSymbols())
            {
                if (fs.Name == name || fs.Name == name.ToUpper() || fs.Name == name.ToLower())
                {
                    symbol = fs;
                    break;
                }
            }
            return symbol;
        }

        /// <summary>
        /// Loads the family, then either creates the named type from its row or fills in parameters
        /// of the existing type. If either step changed the family document, that document is
        /// reloaded into doc and the symbol is looked up again. Each stage is timed by a Start/Stop
        /// pair on Watch. The family document shared through the ref argument is closed without
        /// saving at the end, and the connection is closed before returning.
        /// </summary>
        public FamilySymbol LoadFamilySymbol(DbFamily family, string name, Document doc)
        {
            if (_database.Connection.State == ConnectionState.Closed)
            {
                _database.Connection.Open();                
            }
            bool doModify = false;
            Document familyDoc = null;
            Watch watch = new Watch();

            watch.Start("记录开始时间");
            Family fm = family.Load(doc);
            watch.Stop();

            watch.Start("获取族类型开始开始时间");
            FamilySymbol result = GetFamilySymbolByName(fm, name);
            watch.Stop();
            if (result == null)
            {
                watch.Start("载入参数开始时间");
                RewriteFamilyBySQL(family, name, doc, ref doModify, ref familyDoc, fm);
                watch.Stop();
            }
            else
            {
                watch.Start("修改类型参数开始时间");
                ModifyFamilyByDatabase(family, name, doc, ref doModify, ref familyDoc, fm, result);
                watch.Stop();
            }
            if (doModify)
            {
                watch.Start("重载族开始时间");
                // Reloading replaces the family in doc, so the symbol is looked up again in the
                // returned family rather than kept from the earlier lookup.
                fm = familyDoc.LoadFamily(doc, new WelviVio.Revit.HYFamilyOptions());
                result = GetFamilySymbolByName(fm, name);
                watch.Stop();
            }
            if (familyDoc != null)
            {
                // Closing with false discards the family document's own copy; by this point any
                // changes have already been loaded into doc.
                familyDoc.Close(false);
                familyDoc.Dispose();
            }
            if (_database.Connection.State == ConnectionState.Open)
            {
                _database.Connection.Close();                
            }
            return result;
        }

        /// <summary>
        /// Works in two phases on an existing type. First, when the symbol lacks the tag parameter
        /// or it is empty, the family document is opened and the tag is added and set to the family
        /// Guid. Second, every CustomParam column with a non-empty value that the symbol does not
        /// already have is added as a Text parameter, each in its own transaction. The family
        /// document is opened only when first needed and is handed back through familyDoc; doModify
        /// tells the caller to reload.
        /// </summary>
        private void ModifyFamilyByDatabase(DbFamily family, string name, Document doc, ref bool doModify, ref Document familyDoc, Family fm, FamilySymbol familySymbol)
        {
            Parameter para = familySymbol.GetParameter("族中族类型标识(1)");
            if (para == null || para.AsString() == "")
            {
                if (familyDoc == null)
                {
                    familyDoc = doc.EditFamily(fm);
                }

                FamilyManager fmm = familyDoc.FamilyManager;
                // The transaction is committed whether or not the tag parameter is added.
                Transaction tr = new Transaction(familyDoc, "族中族类型标识(2)");
                tr.Start();
                try
                {
                    if (familyDoc.IsFamilyDocument)
                    {
                        doModify = true;
                        foreach (FamilyType ft in fmm.Types)
                        {
                            if (ft.Name == familySymbol.Name)
                            {
                                // Making the matching type current makes the following Set write
                                // the tag value into that type.
                                fmm.CurrentType = ft;
                                break;
                            }
                        }

                        if (fmm.get_Parameter("族中族类型标识(1)") == null)
                        {
                            FamilyParameter dparameter = fmm.AddParameter("族中族类型标识(1)",
                                    BuiltInParameterGroup.PG_DATA,
                                    ParameterType.Text, false);
                            fmm.Set(dparameter, family.Guid.ToString());
                        }
                    }
                    tr.Commit();
                }
                catch
                {
                    tr.RollBack();
                }
                finally
                {
                    tr.Dispose();
                }
            }

            if (_database.Connection.State == ConnectionState.Closed)
            {
                _database.Connection.Open();                
            }

            // The type's row is looked up by trimmed name; if there is no row, no custom
            // parameters are added.
            DataTable reader = _database.ExecQuery("Select * from " + family.Guid.ToString() + " where Name='" + EscapeSql(name.Trim()) + "'");
            if (_database.Connection.State == ConnectionState.Open)
            {
                _database.Connection.Close();                
            }
            if (reader != null && reader.Rows.Count > 0)
            {
                reader.Columns.Remove("Name");
                reader.Columns.Remove("Guid");
                SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(_database);
                for (int i = 0; i < reader.Columns.Count; i++)
                {
                    string param_name = reader.Columns[i].ColumnName;
                    DbParamDefinition temp = paramTable[family, param_name];
                    // Only CustomParam columns are applied here; type parameter values are not
                    // written into an existing type.
                    if (temp != null && temp.ParamDefinitionType == ParamDefinitionType.CustomParam)
                    {
                        if (reader.Rows[0][i] != null && Convert.ToString(reader.Rows[0][i]) != "")
                        {
                            DbParameter param = new DbParameter(temp, reader.Rows[0][i]);
                            if (param.ParamDefinition.ParamDefinitionType == ParamDefinitionType.CustomParam && familySymbol.GetParameter(param.ParamDefinition.Name) == null)
                            {
                                if (familyDoc == null)
                                {
                                    familyDoc = doc.EditFamily(fm);
                                }
                                FamilyManager manager = familyDoc.FamilyManager;
                                // One transaction per added parameter: if AddParameter or Set
                                // throws, only that parameter is rolled back.
                                Transaction tran = new Transaction(familyDoc, "ModifyFamilyByDatabase-1");
                                tran.Start();
                                try
                                {
                                    doModify = true;
                                    // The parameter is added as a Text type parameter (the false
                                    // argument) in the Data group, and the switch then writes the
                                    // row value according to the storage type Revit reports.
                                    FamilyParameter fp = manager.AddParameter(param.ParamDefinition.Name, BuiltInParameterGroup.PG_DATA, ParameterType.Text, false);
                                    switch (fp.StorageType)
                                    {
                                        case StorageType.Integer:
                                            manager.Set(fp, Convert.ToInt32(param.Value));
                                            break;
                                        case StorageType.Double:
                                            // Double values are treated as millimetres and
                                            // converted with mmToFeet before being stored.
                                            manager.Set(fp, Assist.AssistFunc.mmToFeet(Convert.ToDouble(param.Value)));
                                            break;
                                        case StorageType.ElementId:
                                            break;
                                        case StorageType.String:
                                            manager.Set(fp, Convert.ToString(param.Value));
                                            break;
                                        case StorageType.None:
                                            break;
                                        default:
                                            break;
                                    }
                                    tran.Commit();
                                }
                                catch
                                {
                                    tran.RollBack();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a fresh family document, adds the tag parameter if the family lacks it, creates
        /// the new type name, and fills it from the type's row, all under one outer transaction.
        /// Each parameter write runs in its own SubTransaction, so a failing value is rolled back
        /// alone. doModify is set only where the tag parameter is added. An exception outside those
        /// sub-steps rolls back the outer transaction and is rethrown.
        /// </summary>
        private void RewriteFamilyBySQL(DbFamily family, string name, Document doc, ref bool doModify, ref Document familyDoc, Family fm)
        {
            familyDoc = doc.EditFamily(fm);
            if (familyDoc != null && familyDoc.IsFamilyDocument)
            {
                FamilyManager fmm = familyDoc.FamilyManager;
                Transaction tran = new Transaction(familyDoc, "RewriteFamilyBySQL-1");
                tran.Start();
                try
                {
                    var subTransaction = new SubTransaction(familyDoc);
                    subTransaction.Start();
                    try
                    {
                        if (fmm.get_Parameter("族中族类型标识(1)") == null)
                        {
                            doModify = true;
                            FamilyParameter dparameter = fmm.AddParameter("族中族类型标识(1)",
                                    BuiltInParameterGroup.PG_DATA,
                                    ParameterType.Text, false);
                            fmm.Set(dparameter, family.Guid.ToString());
                        }
                        subTransaction.Commit();
                    }
                    catch
                    {
                        subTransaction.RollBack();
                    }
                    // NewType makes the new type current, so the Set calls below write into it.
                    fmm.NewType(name);

                    if (_database.Connection.State == ConnectionState.Closed)
                    {
                        _database.Connection.Open();
                    }
                    DataTable reader = _database.ExecQuery("Select * from " + family.Guid.ToString() + " where Name='" + EscapeSql(name.Trim()) + "'");
                    if (_database.Connection.State == ConnectionState.Open)
                    {
                        _database.Connection.Close();                        
                    }
                    if (reader != null && reader.Rows.Count > 0)
                    {

                        reader.Columns.Remove("Name");
                        reader.Columns.Remove("Guid");
                        SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(_database);

                        for (int i = 0; i < reader.Columns.Count; i++)
                        {
                            string param_name = reader.Columns[i].ColumnName;
                            DbParamDefinition paramDefinition = paramTable[family, param_name];
                            if (paramDefinition != null && paramDefinition.ParamDefinitionType != ParamDefinitionType.InstanceParam)
                            {
                                if (reader.Rows[0][i] != null && Convert.ToString(reader.Rows[0][i]) != "")
                                {
                                    DbParameter param = new DbParameter(paramDefinition, reader.Rows[0][i]);
                                    // TypeParam values go into family parameters that already
                                    // exist, while CustomParam values are added as new Text
                                    // parameters.
                                    if (param.ParamDefinition.ParamDefinitionType == ParamDefinitionType.TypeParam)
                                    {
                                        var subTran = new SubTransaction(familyDoc);
                                        subTran.Start();
                                        try
                                        {
                                            FamilyParameter fp = fmm.get_Parameter(param.ParamDefinition.Name);
                                            // Missing or read-only parameters are skipped, but the
                                            // sub-transaction is still committed.
                                            if (fp != null && !fp.IsReadOnly)
                                            {
                                                switch (fp.StorageType)
                                                {
                                                    case StorageType.None:
                                                        break;
                                                    case StorageType.Integer:
                                                        fmm.Set(fp, Convert.ToInt32(param.Value));
                                                        break;
                                                    case StorageType.Double:
                                                        // The stored number is divided by the ratio
                                                        // ImperialDutRatio returns for the definition's
                                                        // DisplayUnitType. Custom parameters below are
                                                        // converted with mmToFeet instead.
                                                        fmm.Set(fp, Convert.ToDouble(param.Value) / Convert.ToDouble(UnitConvertC.ImperialDutRatio(param.ParamDefinition.DisplayUnitType)));
                                                        break;
                                                    case StorageType.String:
                                                        fmm.Set(fp, Convert.ToString(param.Value));
                                                        break;
                                                    case StorageType.ElementId:
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            subTran.Commit();
                                        }
                                        catch
                                        {
                                            subTran.RollBack();
                                        }
                                    }
                                    else if (param.ParamDefinition.ParamDefinitionType == ParamDefinitionType.CustomParam)
                                    {
                                        var subTran = new SubTransaction(familyDoc);
                                        subTran.Start();
                                        try
                                        {
                                            FamilyParameter fp = fmm.AddParameter(param.ParamDefinition.Name, BuiltInParameterGroup.PG_DATA, ParameterType.Text, false);
                                            if (fp != null && !fp.IsReadOnly)
                                            {
                                                switch (fp.StorageType)
                                                {
                                                    case StorageType.None:
                                                        break;
                                                    case StorageType.Integer:
                                                        fmm.Set(fp, Convert.ToInt32(param.Value));
                                                        break;
                                                    case StorageType.Double:
                                                        fmm.Set(fp, Assist.AssistFunc.mmToFeet(Convert.ToDouble(param.Value)));
                                                        break;
                                                    case StorageType.String:
                                                        fmm.Set(fp, Convert.ToString(param.Value));
                                                        break;
                                                    case StorageType.ElementId:
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            subTran.Commit();
                                        }
                                        catch
                                        {
                                            subTran.RollBack();
                                        }
                                    }
                                }
                            }

                        }
                    }
                    // The outer commit applies the tag, the new type and every sub-step that was
                    // committed.
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.RollBack();
                    throw ex;
                }
                finally
                {
                    tran.Dispose();
                }

            }
        }

        /// <summary>
        /// Same flow as the other overload, without timing and without opening or closing the
        /// connection around it. It also returns the family's FAMILY_LABEL integer through LabelId;
        /// LabelId is left unchanged when that parameter is absent.
        /// </summary>
        public FamilySymbol LoadFamilySymbol(DbFamily family, string name, Document doc, ref int LabelId)
        {
            Family fm = family.Load(doc);
            Parameter para = fm.get_Parameter(BuiltInParameter.FAMILY_LABEL);
            if (para != null)
            {
                LabelId = para.AsInteger();
            }

            bool doModify = false;
            Document familyDoc = null;
            FamilySymbol result = GetFamilySymbolByName(fm, name);
            if (result == null)
            {
                RewriteFamilyBySQL(family, name, doc, ref doModify, ref familyDoc, fm);
            }
            else
            {
                ModifyFamilyByDatabase(family, name, doc, ref doModify, ref familyDoc, fm, result);
            }
            if (doModify)
            {
                //修改后的内存族重载到当前文档中
                fm = familyDoc.LoadFamily(doc, new WelviVio.Revit.HYFamilyOptions());
                result = GetFamilySymbolByName(fm, name);
            }
            if (familyDoc != null)
            {
                familyDoc.Close(false);
                familyDoc.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Tells whether a Revit parameter already holds a DbParameter's value, compared according
        /// to its storage type. None always counts as equal. Doubles are compared exactly after
        /// mmToFeet, so 100 matches only if the stored feet value is bit-for-bit the converted one.
        /// Strings match either the raw value or the display string, and ElementIds are compared by
        /// IntegerValue.
        /// </summary>
        private bool Compare(Parameter para, DbParameter param)
        {
            bool result = false;
            StorageType st = para.StorageType;
            switch (st)
            {
                case StorageType.None:
                    result = true;
                    break;
                case StorageType.Integer:
                    int temp = para.AsInteger();                    
                    int temp1 = Convert.ToInt32(param.Value);
                    if (temp == temp1)
                    {
                        result = true;
                    }
                    break;
                case StorageType.Double:
                    double temp2 = para.AsDouble();
                    double temp3 = Assist.AssistFunc.mmToFeet(Convert.ToDouble(param.Value));
                    if (temp2 == temp3)
                    {
                        result = true;
                    }
                    break;
                case StorageType.String:
                    string temp4 = para.AsString();
                    string temp4l= para.AsValueString();
                    string temp5 = Convert.ToString(param.Value);
                    if (temp4 == temp5|| temp4l == temp5)
                    {
                        result = true;
                    }
                    break;
                case StorageType.ElementId:
                    int temp6 = para.AsElementId().IntegerValue;                    
                    int temp7 = Convert.ToInt32(param.Value);
                    if (temp6 == temp7)
                    {
                        result = true;
                    }
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
