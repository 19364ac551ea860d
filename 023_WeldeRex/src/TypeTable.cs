/*
 * Keeps each family's type rows in a database table named TypeTable_ followed by the family Guid,
 * and turns those rows into Revit family types. Create, AddColumns, Add, Update, Remove and Drop
 * shape and fill the table with SQL text built from DataTable columns and rows. The indexers and
 * DataTable read it back, with SqliteFamilyParamTable supplying the parameter definitions that
 * decide which columns count as type data. GetFamilySymbol and CreateFamilySymbol load a family
 * into the project, then find or create the named type. They pass EditValve and EditFamilyDoc by
 * ref into ModityFamilySymbol or CreateNewFamilySymbolInFamily, which open a family editing
 * document, tag it with the family Guid and write database values into it. When EditValve comes
 * back true, the caller loads the edited family back into the project, looks the type up again and
 * closes the editing document without saving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using WelviVio.Revit;

using Assist;

using System.Data.Common;
using Autodesk.Revit.DB;

namespace WeldeRex
{
    /// <summary>
    /// Every SQL statement here targets the per-family table TypeTable_&lt;Guid&gt;, so the
    /// family's Guid must match the table created for it. String values are quoted through
    /// EscapeSql, while column and parameter names are inserted as they stand.
    /// </summary>
    class TypeTable:ITypeTable
    {
        // 数据库对象
        FamilyLibDatabase db;
        //构造
        public TypeTable(FamilyLibDatabase _db)
        {
            // This one database object serves every statement in the class and is handed to each
            // SqliteFamilyParamTable created here.
            db = _db;
        }

        // 转义写入SQL字符串常量中的单引号
        static string EscapeSql(string value)
        {
            // Doubling each single quote keeps a value inside its SQL literal, e.g. it's becomes
            // it''s. A null input stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        // 向Family族中添加Type表
        public bool Add(DataTable dt,DbFamily _family, DbTransaction trans)
        {
            // 去掉filePath字段
            if(dt.Columns.Contains("FilePath"))dt.Columns.Remove("FilePath");
            // Removing FilePath changes the caller's DataTable, so it is never part of the INSERT.
            // The column list follows DataTable column order, and the values below use the same
            // order, so columns and values line up by index.
            string comstr = "INSERT INTO TypeTable_"+_family.Guid.ToString()+"("+dt.Columns[0].ColumnName+"" ;
            // Starts at 1 because column 0 was written without a leading comma. For example,
            // columns Name, A, B give INSERT INTO TypeTable_<guid>(Name,A,B)VALUES(.
            for (int i = 1; i < dt.Columns.Count; i++)
            {
                comstr += ","+dt.Columns[i].ColumnName+"";
            }
            comstr += ")VALUES(";
            // Each row becomes its own INSERT statement, run inside the caller's transaction.
            for (int row = 0; row < dt.Rows.Count; row++)
            {
                // The table must have a Name column, or the DataRow indexer throws. Empty or
                // whitespace-only names are skipped after a message that shows the 1-based row
                // number.
                if (dt.Rows[row]["Name"].ToString().Trim() == "")
                {
                    MessageBox.Show(_family.Name + "的第" + (row + 1).ToString() + "个类型的名称为空，您将跳过该类型，继续导入。", "提示");
                    continue;
                }
                // Every cell is written as a quoted text literal whatever the column type, and a
                // DBNull cell becomes ''. For example, the row (W1, 12.5) gives
                // VALUES('W1','12.5').
                string commstrPlus=comstr+"'"+EscapeSql(dt.Rows[row][0].ToString())+"'";
                for(int col=1;col<dt.Columns.Count;col++)
                {
                    commstrPlus += ",'"+EscapeSql(dt.Rows[row][col].ToString())+"'";
                }
                commstrPlus += ")";

                // A failed row is reported and swallowed, so the remaining rows are still
                // inserted.
                try
                {
                    db.ExecuteCommand(commstrPlus, trans);
                }
                catch
                {
                    MessageBox.Show(_family.Name + "的第" + (row + 1).ToString() + "个类型出现问题，您将跳过该类型，继续导入。", "提示");
                }
            }
            // Empties the caller's DataTable after the inserts, so the same rows cannot be passed
            // in again.
            dt.Rows.Clear();
            // The result is true whether or not any row was skipped or failed.
            return true;

        }

        // 修改一个Type表
        public void Update(DataTable dt, DbFamily _family)
        {
            // Unlike Add, this takes no transaction. Each row is a separate ExecuteCommand call
            // whose bool result is checked.
            for (int row = 0; row < dt.Rows.Count; row++)
            {
                if (dt.Rows[row]["Name"].ToString().Trim() == "")
                {
                    MessageBox.Show("第" + (row + 1).ToString() + "个类型的名称为空，您将跳过该类型，继续导入。", "提示");
                    continue;
                }
                // The SET list covers every column, including FilePath and Name if present. For
                // columns FilePath, Name, W and the row (a.rfa, T1, 10), it builds UPDATE
                // TypeTable_g SET FilePath = 'a.rfa',Name = 'T1',W = '10' WHERE FilePath =
                // 'a.rfa'.
                string comstr = string.Format("UPDATE TypeTable_{0} SET {1} = '{2}'", _family.Guid.ToString(), dt.Columns[0].ColumnName, EscapeSql(Convert.ToString(dt.Rows[row][0])));
                for (int col = 1; col < dt.Columns.Count; col++)
                {
                    comstr+=string.Format(",{0} = '{1}'",  dt.Columns[col].ColumnName, EscapeSql(Convert.ToString(dt.Rows[row][col])));
                }
                // Rows are matched by FilePath, so the DataTable must carry a FilePath column, and
                // every stored row with that path gets the same values.
                comstr += string.Format(" WHERE FilePath = '{0}'",EscapeSql(Convert.ToString(dt.Rows[row]["FilePath"])));
                // A false result produces a message, and the loop moves on to the next row.
                if (!db.ExecuteCommand(comstr))
                {
                    MessageBox.Show("第" + (row + 1).ToString() + "个类型出现问题，您将跳过该类型，继续导入。");
                }
            }
        }

        /// <summary>
        /// 根据族ID和类型名称获取类型参数和ID
        /// </summary>
        public DbFamilySymbol this[DbFamily _family, String _typeName]
        {
            // A DbFamilySymbol bound to the database is always returned. If no row matches, no
            // parameters are added to it.
            get
            {
                // 构建返回值
                DbFamilySymbol dbFamilySymbol = new DbFamilySymbol(_family, _typeName);
                dbFamilySymbol.SetDatabase(db);

                // 查询需要的类型参数值
                DataTable dt=db.ExecQuery("select * from TypeTable_"+_family.Guid.ToString()+" where Name = '"+EscapeSql(_typeName.Trim())+"'");
                // If several rows share the name, only the first one is used.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // 去掉无用的字段
                    dt.Columns.Remove("FilePath");
                    // After dropping FilePath and Name, the remaining columns are parameter names.
                    // Remove throws if either column is absent from the table.
                    dt.Columns.Remove("Name");

                    // 设置族参数表，用于或者类型参数的元信息
                    IFamilyParamTable familyParamTable = new SqliteFamilyParamTable(db);
                    // Columns with no definition, or whose definition is an instance parameter,
                    // are skipped. Each kept value goes into DbParameter as the raw stored cell.
                    for (int col = 0; col < dt.Columns.Count; col++)
                    {
                        string paramName = dt.Columns[col].ColumnName;
                        // 根据族ID和参数名称获取参数元信息
                        DbParamDefinition paramDefinition = familyParamTable[_family, paramName];

                        // 参数定义不为空，且参数类型不是实例参数
                        if (paramDefinition != null && (paramDefinition.ParamDefinitionType != ParamDefinitionType.InstanceParam))
                        {
                            DbParameter dbParameter = new DbParameter(paramDefinition, dt.Rows[0][col]);
                            dbFamilySymbol.Params.Add(dbParameter);
                        }
                    }
                }
                return dbFamilySymbol;
            }
        }

        /// <summary>
        /// Calls through ITypeTable always throw NotSupportedException.
        /// </summary>
        DataTable ITypeTable.SelectTypes(string filter)
        {
            throw new NotSupportedException();
        }

        // 向族类型表中添加一列
        public void AddColumns(DbFamily _family, List<DbParamDefinition> paramDefinitionList, DbTransaction trans)
        {
            // Instance parameters never get a column. Each ALTER TABLE has its own try, so an
            // exception from one definition is swallowed and the rest are still tried.
            for (int i = 0; i < paramDefinitionList.Count; i++)
            {
                if (paramDefinitionList[i].ParamDefinitionType != ParamDefinitionType.InstanceParam)
                {
                    try
                    {
                        string storageType = StorageType2DbDataType(paramDefinitionList[i].StorageType);
                        // The SQL column type comes from the definition's Revit StorageType via
                        // StorageType2DbDataType.
                        db.ExecuteCommand("ALTER TABLE TypeTable_" + _family.Guid.ToString() + " ADD COLUMN " + paramDefinitionList[i].Name + " " + storageType, trans);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 获取内部参数存储类型对应的数据库参数的数据类型->(Autodesk.Revit.DB.StorageType)
        /// </summary>
        string StorageType2DbDataType(StorageType storageType)
        {
            // None, String and ElementId map to TEXT, Integer to INTEGER and Double to REAL. Any
            // other value keeps the TEXT default.
            string reType = "TEXT";
            switch (storageType)
            {
                case Autodesk.Revit.DB.StorageType.None:
                case Autodesk.Revit.DB.StorageType.String:
                case Autodesk.Revit.DB.StorageType.ElementId:
                    reType = "TEXT";
                    break;
                case Autodesk.Revit.DB.StorageType.Integer:
                    reType = "INTEGER";
                    break;
                case Autodesk.Revit.DB.StorageType.Double:
                    reType = "REAL";
                    break;
            }
            return reType;
        }

        /// <summary>
        /// 获取C#类型对应的数据库参数的数据类型
        /// </summary>
        string CSharpType2DbDataType(Type csharpType)
        {
            // string maps to TEXT, int and long to INTEGER, double to REAL and a null type to XML.
            // Any other type, such as float or DateTime, falls back to TEXT.
            string reType = "TEXT";
            if (csharpType == typeof(string))
            {
                reType = "TEXT";
            }
            else if (csharpType == typeof(int) || csharpType == typeof(long))
            {
                reType = "INTEGER";
            }
            else if (csharpType == typeof(double))
            {
                reType = "REAL";
            }
            else if (csharpType == null)
            {
                reType = "XML";
            }

            return reType;
        }

        // 创建一个Type表,含Name，标准Type属性
        public bool Create(DbFamily _family, DbTransaction trans)
        {
            try
            {
                // FilePath and Name are always the first two columns. Custom and type parameters
                // follow in ParamDefinitionList order, with names trimmed, and instance parameters
                // are left out. A custom Double Width plus an instance Mark give (FilePath TEXT,
                // Name TEXT,Width REAL).
                string comstr = string.Format("CREATE TABLE TypeTable_{0} (FilePath TEXT, Name TEXT", _family.Guid.ToString());
                for (int i = 0; i < _family.ParamDefinitionList.Count; i++)
                {
                    string paramDbDataTypeStr = StorageType2DbDataType(_family.ParamDefinitionList[i].StorageType);
                    if (_family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.CustomParam || _family.ParamDefinitionList[i].ParamDefinitionType == ParamDefinitionType.TypeParam)
                    {
                        comstr += string.Format(",{0} {1}", _family.ParamDefinitionList[i].Name.Trim(), paramDbDataTypeStr);
                    }
                }
                comstr += ")";
                // 执行创建数据表的数据库语句
                if (db.ExecuteCommand(comstr, trans))
                {
                    return true;
                }
                else return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // 根据类型表的列创建一个Type表
        public bool Create(DbFamily _family, DataTable types, DbTransaction trans)
        {
            try
            {
                // The schema comes entirely from the caller's DataTable, and no FilePath or Name
                // column is added. Column 0 is always TEXT; for example, Name, Width(double),
                // Count(int) give (Name TEXT,Width REAL,Count INTEGER).
                string comstr = string.Format("CREATE TABLE TypeTable_{0} ({1} TEXT", _family.Guid.ToString(), types.Columns[0].ColumnName.Trim());
                for (int i = 1; i < types.Columns.Count; i++)
                {
                    string paramDbDataTypeStr = CSharpType2DbDataType(types.Columns[i].DataType);
                    comstr += string.Format(",{0} {1}", types.Columns[i].ColumnName.Trim(), paramDbDataTypeStr);
                }
                comstr += ")";
                // 执行创建数据表的数据库语句
                if (db.ExecuteCommand(comstr, trans))
                {
                    return true;
                }
                else return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // Drop table
        public bool Drop(DbFamily _family, DbTransaction trans)
        {
            try
            {
                // Drops the family's whole table. Later reads or writes for this family need a
                // fresh Create.
                if (db.ExecuteCommand("DROP TABLE TypeTable_"+_family.Guid.ToString()+"", trans))
                {
                    return true;
                }
                else return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Selects FilePath plus every non-instance parameter column, in the order given by
        /// ParamDefinitionComp. Sorting changes the list returned by the parameter table.
        /// </summary>
        public DataTable DataTable(DbFamily _family)
        {
            // Query参数元信息
            SqliteFamilyParamTable paramTable = new SqliteFamilyParamTable(db);
            // 获得类型参数元信息列表
            List<DbParamDefinition> lstParamDef = paramTable[_family];
            // 按照FamilyParamDefinition中的id排序
            lstParamDef.Sort(new ParamDefinitionComp());
            string paramNameStr = "FilePath";
            for (int i = 0; i < lstParamDef.Count; i++)
            {
                if (lstParamDef[i].ParamDefinitionType != ParamDefinitionType.InstanceParam)
                {
                    // For definitions Name (type), Width (custom) and Mark (instance), this builds
                    // SELECT FilePath,Name,Width FROM TypeTable_<guid>. The type-name indexer
                    // reads a Name column from this result, so Name has to be one of the
                    // non-instance definitions.
                    paramNameStr += "," + lstParamDef[i].Name + "";
                }
            }
            return db.ExecQuery("SELECT " + paramNameStr + " FROM TypeTable_" + _family.Guid.ToString() + "");
        }

        /// <summary>
        /// 根据族ID获取该族下的所有类型名称
        /// </summary>
        public List<string> this[DbFamily _family]
        {
            get
            {
                // Returns one entry per row in row order, duplicates included. If the query
                // returns null, the list is empty.
                List<string> reTypes = new List<string>();
                DataTable dt = DataTable(_family);
                if (dt != null)
                {
                    for(int i=0;i<dt.Rows.Count;i++)
                    {
                        reTypes.Add(dt.Rows[i]["Name"].ToString());
                    }
                }
                return reTypes;
            }
        }

        /// <summary>
        /// 根据记录的行号移除该行
        /// </summary>
        public bool Remove(int row, DbFamily _family)
        {
            // The number is compared with the table's RowID, so it must be a stored rowid rather
            // than a position in a result table. Runs without a transaction and returns
            // ExecuteCommand's result.
            string cmstr = "DELETE FROM TypeTable_" + _family.Guid.ToString() + " WHERE RowID='" + row + "'";
            if (db.ExecuteCommand(cmstr))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 在Family中寻找类型名为_typeName的symbol
        /// </summary>
        Autodesk.Revit.DB.FamilySymbol findFamilySymbolInFamily(Autodesk.Revit.DB.Family _family, string _typeName)
        {
            Autodesk.Revit.DB.FamilySymbol reFamilySymbol = null;

            // 获得族表文件中类型为_typeName的族类型
            List<FamilySymbol> symbols = _family.GetSymbols();
            // 寻找族类型
            foreach (Autodesk.Revit.DB.FamilySymbol symbol in symbols)
            {
                // Matches the exact name or its all-upper or all-lower form, and the first match
                // wins. A request for Dn50 finds Dn50, DN50 or dn50 but not dN50. Returns null
                // when nothing matches.
                if (symbol.Name == _typeName || symbol.Name == _typeName.ToUpper() || symbol.Name == _typeName.ToLower())
                {
                    reFamilySymbol = symbol;
                    break;
                }
            }
            return reFamilySymbol;
        }

        // 得到类型
        public Autodesk.Revit.DB.FamilySymbol GetFamilySymbol(DbFamily _family, string _typeName, Document rvt)
        {
            // The helpers fill these two values by ref. EditValve true means the family document
            // was changed and must be loaded back into the project. EditFamilyDoc holds the
            // document opened by rvt.EditFamily, if any.
            bool EditValve = false;
            Document EditFamilyDoc=null;

            // Each phase below is wrapped in a Watch Start and Stop pair under its own label.
            Watch watch = new Watch();
            watch.Start("载入族文件");
            // Load the _family file
            Family loadedFamily = _family.Load(rvt);
            watch.Stop();

            watch.Start("获得族类型");
            // Get types from loaded _family
            Autodesk.Revit.DB.FamilySymbol familySymbol = findFamilySymbolInFamily(loadedFamily, _typeName);
            watch.Stop();
            // A type missing from the loaded family is created. An existing type only gets the
            // Guid tag and any missing custom parameters.
            if (familySymbol == null)
            {
                watch.Start("新建族类型");
                // Create a _typeName type that is not exsited, and then write some "un-initialized" types and instances to the file
                CreateNewFamilySymbolInFamily(_family, _typeName, rvt, ref EditValve, ref EditFamilyDoc, loadedFamily);
                watch.Stop();
            }
            else
            {
                watch.Start("编辑族类型");
                //Get the type needed and modify it if it is not so modified
                ModityFamilySymbol(_family, _typeName, rvt, ref EditValve, ref EditFamilyDoc, loadedFamily, familySymbol);
                watch.Stop();
            }
            if (EditValve)
            {
                watch.Start("加载修改后的族文件");
                // Each edit session reloads the edited family into the project with HYFamilyOptions,
                // so this symbol comes from the reloaded family, not the one found before editing.
                loadedFamily = EditFamilyDoc.LoadFamily(rvt, new HYFamilyOptions());
                familySymbol = findFamilySymbolInFamily(loadedFamily, _typeName);
                watch.Stop();
            }

            // The editing document is closed without saving. This also happens when it was opened
            // but EditValve stayed false, in which case the project keeps the family as first
            // loaded.
            if (EditFamilyDoc != null)
            {
                EditFamilyDoc.Close(false);
                EditFamilyDoc.Dispose();
            }
            // Can be null, for example when the editing document was not a family document, so no
            // type was created.
            return familySymbol;
        }

        /// <summary>
        /// 根据参数表信息统一修改族文件里的某个Symbol
        /// </summary>
        void ModityFamilySymbol(DbFamily _family, string _typeName, Document rvt, ref bool EditValve, ref Document EditFamilyDoc, Family loadedFamily, FamilySymbol familySymbol)
        {
            // 判断族符号是否已经修改过,，如果修改过就不必再添加族ID参数
            Parameter param = familySymbol.GetParameter("徽有北风-族ID");
            // A missing or empty tag value means the symbol has not been tagged yet. Only then is
            // the editing document opened here; otherwise editing happens only if a custom
            // parameter is missing below.
            if ((param == null || param.AsString() == ""))
            {
                // 如果族文档还不存在，就要新建一个
                if (EditFamilyDoc == null)
                {
                    // 先新建一个族文档，编辑完成后再把它Load到原来的文档中
                    EditFamilyDoc = rvt.EditFamily(loadedFamily);
                }
                // 锁定族文档
                FamilyManager famManager = EditFamilyDoc.FamilyManager;
                // 为了识别修改端口,增加一个表示_family guid的参数，这个参数是实例参数
                Transaction trans1 = new Transaction(EditFamilyDoc, "新建FamilyGuid参数11");
                // Any exception inside is swallowed after rolling back, so the caller still
                // proceeds to the database step.
                trans1.Start();
                try
                {
                    // EditValve becomes true as soon as the document is a family document, even if
                    // the parameter already exists in the FamilyManager, so the family is reloaded
                    // either way.
                    if (EditFamilyDoc.IsFamilyDocument)
                    {
                        // 族文档已修改，需要重新载入
                        EditValve = true;

                        // 先设置族里的当前类型
                        foreach (Autodesk.Revit.DB.FamilyType type in famManager.Types)
                        {
                            // Making the matching type current is needed because FamilyManager.Set
                            // writes values for the current type. The match uses the symbol's
                            // exact name, not the requested name.
                            if (type.Name == familySymbol.Name)
                            {
                                famManager.CurrentType = type;
                                break;
                            }
                        }

                        // Added only when the family lacks the parameter. The final AddParameter
                        // argument false makes it a text type parameter, whose value is the family
                        // Guid for the current type.
                        if (famManager.get_Parameter("徽有北风-族ID") == null)
                        {
                            // 添加参数:徽有北风-族ID
                            FamilyParameter newParam = famManager.AddParameter("徽有北风-族ID", BuiltInParameterGroup.PG_TEXT, Autodesk.Revit.DB.ParameterType.Text, false);
                            // 为参数设置值
                            famManager.Set(newParam, _family.Guid.ToString());
                        }
                    }
                    // The transaction is committed whether or not the ID parameter was added.
                    trans1.Commit();
                }
                catch
                {
                    trans1.RollBack();
                }
            }

            // 用sql语句按类型名查询该类型的一行参数值
            DataTable dt = db.ExecQuery("select * from TypeTable_" + _family.Guid.ToString() + " where Name = '" + EscapeSql(_typeName.Trim()) + "'");
            // Reads the same row the type-name indexer reads: the first row whose Name equals the
            // trimmed type name.
            if (dt != null && dt.Rows.Count > 0)
            {
                // 去掉不需要的字段
                dt.Columns.Remove("FilePath");
                dt.Columns.Remove("Name");

                // 设置参数表接口，以便创建族符号的参数
                IFamilyParamTable familyParamTable = new SqliteFamilyParamTable(db);

                // Only custom parameters with a non-empty value are handled here, and type
                // parameters are left as they are. A custom parameter the symbol already has keeps
                // its current value.
                for (int col = 0; col < dt.Columns.Count; col++)
                {
                    string paramName = dt.Columns[col].ColumnName;
                    // 根据族ID和参数名称获取参数元信息
                    DbParamDefinition paramDefinition = familyParamTable[_family, paramName];

                    // 一般参数且有值
                    if (paramDefinition != null && paramDefinition.ParamDefinitionType == ParamDefinitionType.CustomParam && dt.Rows[0][col] != null && Convert.ToString(dt.Rows[0][col]) != "")
                    {
                        DbParameter dbParameter = new DbParameter(paramDefinition, dt.Rows[0][col]);

                        // 族类型中还没有这个参数，就添加这个参数
                        if (dbParameter.ParamDefinition.ParamDefinitionType == ParamDefinitionType.CustomParam && familySymbol.GetParameter(dbParameter.ParamDefinition.Name) == null)
                        {
                            // The editing document is opened lazily and reused if the tagging step
                            // already opened it.
                            if (EditFamilyDoc == null)
                            {
                                EditFamilyDoc = rvt.EditFamily(loadedFamily);
                            }
                            FamilyManager paramManager = EditFamilyDoc.FamilyManager;
                            // Each new parameter gets its own transaction, so a failure rolls back
                            // only that parameter.
                            Transaction trans2 = new Transaction(EditFamilyDoc, "添加参数");
                            trans2.Start();
                            try
                            {
                                EditValve = true;
                                FamilyParameter newParam = paramManager.AddParameter(dbParameter.ParamDefinition.Name, BuiltInParameterGroup.PG_TEXT, Autodesk.Revit.DB.ParameterType.Text, false);
                                // The value is written by the new parameter's storage type:
                                // Integer through Convert.ToInt32, Double through
                                // AssistFunc.mmToFeet and String as text. None and ElementId are
                                // left unset.
                                switch (newParam.StorageType)
                                {
                                    case StorageType.None:
                                        break;
                                    case StorageType.Integer:
                                        paramManager.Set(newParam, Convert.ToInt32(dbParameter.Value));
                                        break;
                                    case StorageType.Double:
                                        // mm2feet
                                        paramManager.Set(newParam, AssistFunc.mmToFeet(Convert.ToDouble(dbParameter.Value)));
                                        break;
                                    case StorageType.String:
                                        paramManager.Set(newParam, Convert.ToString(dbParameter.Value));
                                        break;
                                    case StorageType.ElementId:
                                        break;
                                }
                                trans2.Commit();
                            }
                            catch
                            {
                                trans2.RollBack();
                            }
                        }
                    }
                }// 每列遍历结束 ends！
            }
        }

        /// <summary>
        /// 统一在族文件里创建一个新的symbol
        /// </summary>
        void CreateNewFamilySymbolInFamily(DbFamily _family, string _typeName, Document rvt, ref bool EditValve, ref Document EditFamilyDoc, Family loadedFamily)
        {
            // 新建一个族文档
            EditFamilyDoc = rvt.EditFamily(loadedFamily);
            // 判断当前文档能否被改动，如果能，就新添类型
            if (EditFamilyDoc != null && EditFamilyDoc.IsFamilyDocument)
            {
                // 锁定族文档
                FamilyManager famManager = EditFamilyDoc.FamilyManager;
                // One outer transaction wraps tagging, type creation and all parameter writes,
                // with a subtransaction isolating each step. An exception outside the
                // subtransactions rolls everything back and is rethrown, and finally always
                // disposes the transaction.
                Transaction trans1 = new Transaction(EditFamilyDoc, "新建类型");
                trans1.Start();
                try
                {
                    // The tag step has its own subtransaction, so a failure there drops only the
                    // tag and type creation still goes ahead.
                    SubTransaction subTrans = new SubTransaction(EditFamilyDoc);
                    subTrans.Start();
                    // 为了识别修改端口,增加一个表示_family guid的参数，这个参数是实例参数
                    try
                    {
                        if (famManager.get_Parameter("徽有北风-族ID") == null)
                        {
                            // EditValve is also set after the new type is created, so the family
                            // is reloaded into the project whether or not the parameter is added here.
                            EditValve = true;
                            // 添加参数:徽有北风-族ID
                            FamilyParameter newParam = famManager.AddParameter("徽有北风-族ID", BuiltInParameterGroup.PG_TEXT, Autodesk.Revit.DB.ParameterType.Text, false);
                            // 为参数设置值
                            famManager.Set(newParam, _family.Guid.ToString());
                        }
                        subTrans.Commit();
                    }
                    catch
                    {
                        subTrans.RollBack();
                    }
                    // 这个操作会自动的添加一些类型，添加类型后会自动修改已存在的类型，为新添加的类型添加参数值，所以要先在前面添加参数
                    famManager.NewType(_typeName);
                    // Set unconditionally after NewType, so a newly created type always triggers
                    // the reload in the caller. An exception from NewType reaches the outer catch.
                    EditValve = true;

                    // 经过增加类型的操作，类型会激活，然后比对参数表信息为族添加参数
                    // 用sql语句按类型名查询该类型的一行参数值
                    DataTable dt = db.ExecQuery("select * from TypeTable_" + _family.Guid.ToString() + " where Name = '" + EscapeSql(_typeName.Trim()) + "'");
                    // With no matching row, the new type keeps only the values NewType gave it.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // 去掉不需要的字段
                        dt.Columns.Remove("FilePath");
                        dt.Columns.Remove("Name");

                        // 设置参数表接口，以便创建族符号的参数
                        IFamilyParamTable familyParamTable = new SqliteFamilyParamTable(db);
                        for (int col = 0; col < dt.Columns.Count; col++)
                        {
                            string paramName = dt.Columns[col].ColumnName;
                            // 根据族ID和参数名称获取参数元信息
                            DbParamDefinition paramDefinition = familyParamTable[_family, paramName];

                            // Instance parameters and empty or null values are skipped, so those
                            // stay at the new type's defaults.
                            if (paramDefinition != null && paramDefinition.ParamDefinitionType != ParamDefinitionType.InstanceParam)
                            {
                                // 生成一个族符号的参数
                                if (dt.Rows[0][col] != null && Convert.ToString(dt.Rows[0][col]) != "")
                                {
                                    DbParameter dbParameter = new DbParameter(paramDefinition, dt.Rows[0][col]);
                                    // Type parameters must already exist in the family. Only their
                                    // value is set, for the new type that NewType made current.
                                    if (dbParameter.ParamDefinition.ParamDefinitionType == ParamDefinitionType.TypeParam)
                                    {
                                        // 类型参数
                                        SubTransaction subTrans1 = new SubTransaction(EditFamilyDoc);
                                        subTrans1.Start();
                                        try
                                        {
                                            // 寻找指定名称的参数
                                            FamilyParameter famPar1 = famManager.get_Parameter(dbParameter.ParamDefinition.Name);
                                            // Missing or read-only parameters are skipped
                                            // silently, and the empty subtransaction is still
                                            // committed.
                                            if (famPar1 != null && !famPar1.IsReadOnly)
                                            {
                                                switch (famPar1.StorageType)
                                                {
                                                    case StorageType.None:
                                                        break;
                                                    case StorageType.Integer:
                                                        famManager.Set(famPar1, Convert.ToInt32(dbParameter.Value));
                                                        break;
                                                    case StorageType.Double:
                                                        // Doubles are divided by
                                                        // UnitConvertC.ImperialDutRatio for the definition's
                                                        // DisplayUnitType; with a ratio of 10, a stored 250
                                                        // becomes 25. Custom parameters below use
                                                        // AssistFunc.mmToFeet instead.
                                                        famManager.Set(famPar1, Convert.ToDouble(dbParameter.Value) / Convert.ToDouble(UnitConvertC.ImperialDutRatio(dbParameter.ParamDefinition.DisplayUnitType)));
                                                        break;
                                                    case StorageType.String:
                                                        famManager.Set(famPar1, Convert.ToString(dbParameter.Value));
                                                        break;
                                                    case StorageType.ElementId:
                                                        break;
                                                }
                                            }
                                            subTrans1.Commit();
                                        }
                                        catch
                                        {
                                            subTrans1.RollBack();
                                        }
                                    }
                                    else if (dbParameter.ParamDefinition.ParamDefinitionType == ParamDefinitionType.CustomParam)
                                    {
                                        // 一般参数
                                        SubTransaction subTrans2 = new SubTransaction(EditFamilyDoc);
                                        subTrans2.Start();
                                        try
                                        {
                                            // 添加新参数前先设置参数生效
                                            FamilyParameter newParam = famManager.AddParameter(dbParameter.ParamDefinition.Name, BuiltInParameterGroup.PG_TEXT, Autodesk.Revit.DB.ParameterType.Text, false);
                                            if (newParam != null && !newParam.IsReadOnly)
                                            {
                                                switch (newParam.StorageType)
                                                {
                                                    case StorageType.None:
                                                        break;
                                                    case StorageType.Integer:
                                                        famManager.Set(newParam, Convert.ToInt32(dbParameter.Value));
                                                        break;
                                                    case StorageType.Double:
                                                        famManager.Set(newParam, AssistFunc.mmToFeet(Convert.ToDouble(dbParameter.Value)));
                                                        break;
                                                    case StorageType.String:
                                                        famManager.Set(newParam, Convert.ToString(dbParameter.Value));
                                                        break;
                                                    case StorageType.ElementId:
                                                        break;
                                                }
                                            }
                                            subTrans2.Commit();
                                        }
                                        catch
                                        {
                                            subTrans2.RollBack();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Committing makes the new type and all surviving parameter writes part of the
                    // editing document before the caller reloads it.
                    trans1.Commit();
                }
                catch (Exception ee)
                {
                    trans1.RollBack();
                    throw ee;
                }
                finally
                {
                    trans1.Dispose();
                }

            }
        }

        /// <summary>
        /// 载入族文档中的文件，然后在文档对应的Family中寻找类型名为_typeName的symbol
        /// </summary>
        public Autodesk.Revit.DB.FamilySymbol CreateFamilySymbol(DbFamily _family, string _typeName, Document rvt, ref int MCID)
        {
            // Load the _family file
            Family loadedFamily = _family.Load(rvt);
            // MCID is set from the loaded family's category id parameter and is left unchanged
            // when that parameter is null. The rest follows GetFamilySymbol, without the Watch
            // timing.
            Parameter parMCID = loadedFamily.get_Parameter(BuiltInParameter.FAMILY_CATEGORY_ID);
            if (parMCID != null)
            {
                MCID = parMCID.AsInteger();
            }
            bool EditValve = false;
            Document EditFamilyDoc = null;
            // Get types from loaded _family
            Autodesk.Revit.DB.FamilySymbol familySymbol = findFamilySymbolInFamily(loadedFamily, _typeName);
            if (familySymbol == null)
            {
                // Create a _typeName type that is not exsited, and then write some "un-initialized" types and instances to the file
                CreateNewFamilySymbolInFamily(_family, _typeName, rvt, ref EditValve, ref EditFamilyDoc, loadedFamily);
            }
            else
            {
                //Get the type needed and modify it if it is not so modified
                ModityFamilySymbol(_family, _typeName, rvt, ref EditValve, ref EditFamilyDoc, loadedFamily, familySymbol);
            }
            // Loading the edited family back replaces loadedFamily, so the type must be looked up
            // again in the reloaded family.
            if (EditValve)
            {
                loadedFamily = EditFamilyDoc.LoadFamily(rvt, new HYFamilyOptions());
                familySymbol = findFamilySymbolInFamily(loadedFamily, _typeName);
            }

            if (EditFamilyDoc != null)
            {
                EditFamilyDoc.Close(false);
                EditFamilyDoc.Dispose();
            }
            return familySymbol;
        }

        // 判断Guid同名参数类型是否相同
        bool compareTwoParamType(Autodesk.Revit.DB.Parameter curParam, DbParameter dbParam)
        {
            // Returns true when the Revit parameter's value equals the stored value for its
            // storage type. None always counts as the same.
            bool isSame = false;
            switch (curParam.StorageType)
            {
                case StorageType.None:
                    isSame = true;
                    break;
                case StorageType.Double:
                    double curValue = curParam.AsDouble();
                    double dbValue = AssistFunc.mmToFeet(Convert.ToDouble(dbParam.Value));
                    // The stored number is converted with AssistFunc.mmToFeet and compared with
                    // exact ==, so any rounding difference counts as not the same.
                    if(curValue==dbValue)
                    {
                        isSame = true;
                    }
                    break;
                case StorageType.Integer:
                    int aValue = curParam.AsInteger();
                    int bValue = Convert.ToInt32(dbParam.Value);
                    if (aValue == bValue)
                    {
                        isSame = true;
                    }
                    break; 
                case StorageType.String:
                    string cValue = curParam.AsString();
                    string cValue1 = curParam.AsValueString();
                    string dValue = Convert.ToString(dbParam.Value);
                    // Matches either the raw string or the formatted value string, so a stored
                    // value equal to the displayed text also counts as the same.
                    if (cValue == dValue || cValue1 == dValue)
                    {
                        isSame = true;
                    }
                    break;
                case StorageType.ElementId:
                    // ElementId parameters are compared by IntegerValue against the stored value
                    // converted with Convert.ToInt32.
                    int eValue = curParam.AsElementId().IntegerValue;
                    int fValue = Convert.ToInt32(dbParam.Value);
                    if(eValue==fValue)
                    {
                        isSame = true;
                    }
                    break;
            }
            return isSame;
        }
    }
}
