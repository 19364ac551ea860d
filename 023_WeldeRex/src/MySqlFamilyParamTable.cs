/*
 * Stores and reads a family's parameter definitions in the iscore_clfgl_fampara table of a MySQL
 * database, one row per parameter, keyed by the family GUID and the parameter name. Add and the
 * whole-family Remove run inside a transaction the caller supplies. The single Remove and both
 * indexers open the shared connection themselves when it is closed, and close it after the query.
 * SQL is built by string formatting, with text values passed through Escape first. Rows written by
 * Add are turned back into DbParamDefinition objects by the indexers, which parse the stored enum
 * names and map the parameter kind label through ToParamDefinitionType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace WeldeRex
{
    public class MySqlFamilyParamTable : IFamilyParamTable
    {
        /// <summary>
        /// Shared database wrapper: every method runs its SQL through it, and the methods that take
        /// no transaction also open and close its Connection.
        /// </summary>
        private FamilyLibDatabase database;
        public MySqlFamilyParamTable(FamilyLibDatabase db)
        {
            this.database = db;
        }

        /// <summary>
        /// Escapes the characters MySQL treats specially inside a single-quoted literal, so a name
        /// or description containing a quote can be embedded in the formatted SQL. Null stays null,
        /// and string.Format then writes it as empty text.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Reads the 参数类型 column, which the add path writes as text; numeric values are still accepted.
        /// </summary>
        private static ParamDefinitionType ToParamDefinitionType(object value)
        {
            string text = value.ToString().Trim();
            if (text == "族参数")
                return ParamDefinitionType.CustomParam;
            if (text == "类型参数")
                return ParamDefinitionType.TypeParam;
            if (text == "实例参数")
                return ParamDefinitionType.InstanceParam;
            // Any other text falls back to a numeric conversion, so a column holding 2 becomes the
            // enum member whose value is 2. Non-numeric text makes Convert.ToInt32 throw.
            return (ParamDefinitionType)Convert.ToInt32(value);
        }

        /// <summary>
        /// Inserts one row per definition, all on the caller's transaction tr, so committing or
        /// rolling back stays with the caller. It returns true once every insert has run, and the
        /// exception from a failing insert propagates.
        /// </summary>
        public bool Add(DbFamily family, List<DbParamDefinition> pdList, DbTransaction tr)
        {
            try
            {
                foreach (DbParamDefinition item in pdList)
                {
                    int limit;
                    // The flag is written as 1 or 0, and the indexers read it back with
                    // Convert.ToBoolean.
                    if (item.Limit)
                        limit = 1;
                    else
                        limit = 0;

                    // Only these three kinds produce a row, and a definition of any other kind is
                    // skipped without error. ParameterType, BuiltInParameterGroup and
                    // DisplayUnitType are enums that string.Format writes by member name, which is
                    // the form Enum.Parse in the indexers reads back.
                    if (item.ParamDefinitionType == ParamDefinitionType.CustomParam)
                    {
                        database.ExecuteCommand(string.Format("insert into iscore_clfgl_fampara(整族GUID,参数名称,参数类型,中文名称, 参数排序, 参数单位, 是否限制参数, 参数值类型, 参数组类型, 单位格式, 参数说明) values('{0}','{1}','{2}','{3}',{4},'{5}',{6},'{7}','{8}','{9}','{10}')",
                                                family.Guid.ToString(), Escape(item.Name), "族参数", Escape(item.CustomName), item.Order, Escape(item.Unit), limit, item.ParameterType, item.BuiltInParameterGroup, item.DisplayUnitType, Escape(item.Description)), tr);
                    }
                    else if (item.ParamDefinitionType == ParamDefinitionType.TypeParam)
                    {
                        database.ExecuteCommand(string.Format("insert into iscore_clfgl_fampara(整族GUID,参数名称,参数类型,中文名称, 参数排序, 参数单位, 是否限制参数, 参数值类型, 参数组类型, 单位格式, 参数说明) values('{0}','{1}','{2}','{3}',{4},'{5}',{6},'{7}','{8}','{9}','{10}')",
                                                family.Guid.ToString(), Escape(item.Name), "类型参数", Escape(item.CustomName), item.Order, Escape(item.Unit), limit, item.ParameterType, item.BuiltInParameterGroup, item.DisplayUnitType, Escape(item.Description)), tr);
                    }
                    else if (item.ParamDefinitionType == ParamDefinitionType.InstanceParam)
                    {
                        // The instance-parameter insert lists no 单位格式 column and does not use
                        // item.DisplayUnitType, so it has ten placeholders instead of eleven.
                        database.ExecuteCommand(string.Format("insert into iscore_clfgl_fampara(整族GUID,参数名称,参数类型,中文名称, 参数排序, 参数单位, 是否限制参数, 参数值类型, 参数组类型, 参数说明) values('{0}','{1}','{2}','{3}',{4},'{5}',{6},'{7}','{8}','{9}')",
                                                family.Guid.ToString(), Escape(item.Name), "实例参数", Escape(item.CustomName), item.Order, Escape(item.Unit), limit, item.ParameterType, item.BuiltInParameterGroup, Escape(item.Description)), tr);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Deletes one parameter of a family, matched by GUID and name, outside any transaction.
        /// The connection is opened if it is closed and closed again afterwards, also when the
        /// delete throws. It is closed even if it was already open on entry.
        /// </summary>
        public void Remove(DbParamDefinition paramDef, DbFamily family)
        {
            if (database.Connection.State == ConnectionState.Closed)
            {
                database.Connection.Open();
            }


            try
            {
                database.ExecuteCommand("delete from iscore_clfgl_fampara where 整族GUID='" + family.Guid.ToString() + "' and 参数名称='" + Escape(paramDef.Name) + "'");
                if (database.Connection.State == ConnectionState.Open)
                {
                    database.Connection.Close();
                }
            }
            catch (Exception e)
            {
                if (database.Connection.State == ConnectionState.Open)
                {
                    database.Connection.Close();
                }
                throw e;
            }


        }

        /// <summary>
        /// Deletes every parameter row of the family on the caller's transaction. Connection state
        /// is left entirely to the caller.
        /// </summary>
        public void Remove(DbFamily family, DbTransaction tr)
        {
            
            try
            {
                database.ExecuteCommand("delete from iscore_clfgl_fampara where 整族GUID='" + family.Guid.ToString() + "'", tr);
            }
            catch (Exception e)
            {
                
                throw e;
            }

        }

        /// <summary>
        /// Looks up one parameter by family and name. It returns null both when no row matches and
        /// when anything fails, including a stored enum value that does not parse, so callers
        /// cannot tell the two cases apart.
        /// </summary>
        public DbParamDefinition this[DbFamily family, string pName]
        {
            get
            {
                if (database.Connection.State == ConnectionState.Closed)
                {
                    database.Connection.Open();
                }

                try
                {
                    DbParamDefinition pDef = null;
                    DataTable dt = database.ExecQuery(string.Format("select * from iscore_clfgl_fampara where (参数名称='{0}' and 整族GUID='{1}')", Escape(pName), family.Guid.ToString()));
                    // Closing right after the query is possible because a DataTable keeps its rows
                    // after the connection closes, so the parsing below needs no open connection.
                    if (database.Connection.State == ConnectionState.Open)
                    {
                        database.Connection.Close();
                    }

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first row is read, so if several rows share the same GUID and
                        // name, the rest are ignored.
                        string name = dt.Rows[0]["参数名称"].ToString().Trim();
                        ParamDefinitionType pType = ToParamDefinitionType(dt.Rows[0]["参数类型"]);
                        string cName = dt.Rows[0]["中文名称"].ToString().Trim();
                        int order = Convert.ToInt32(dt.Rows[0]["参数排序"]);
                        string unit = dt.Rows[0]["参数单位"].ToString().Trim();
                        bool limit = Convert.ToBoolean(dt.Rows[0]["是否限制参数"]);
                        // Enum.Parse accepts the member name written by Add and also a numeric
                        // string. Anything else throws, and the catch below turns that into a null
                        // result.
                        Autodesk.Revit.DB.ParameterType parameterType = (Autodesk.Revit.DB.ParameterType)Enum.Parse(typeof(Autodesk.Revit.DB.ParameterType), dt.Rows[0]["参数值类型"].ToString());
                        Autodesk.Revit.DB.BuiltInParameterGroup builtInParameterGroup = (Autodesk.Revit.DB.BuiltInParameterGroup)Enum.Parse(typeof(Autodesk.Revit.DB.BuiltInParameterGroup), dt.Rows[0]["参数组类型"].ToString());
                        Autodesk.Revit.DB.DisplayUnitType displayUnitType = (Autodesk.Revit.DB.DisplayUnitType)Enum.Parse(typeof(Autodesk.Revit.DB.DisplayUnitType), dt.Rows[0]["单位格式"].ToString());
                        string description = dt.Rows[0]["参数说明"].ToString().Trim();

                        pDef = new DbParamDefinition(name, parameterType, pType, builtInParameterGroup);
                        pDef.CustomName = cName;
                        pDef.SetOrder(order);
                        pDef.Unit = unit;
                        pDef.Limit = limit;
                        pDef.DisplayUnitType = displayUnitType;
                        pDef.Description = description;
                    }
                    return pDef;
                }
                catch
                {
                    if (database.Connection.State == ConnectionState.Open)
                    {
                        database.Connection.Close();
                    }
                    return null;
                }

            }
        }

        /// <summary>
        /// Returns all parameters of a family sorted by 参数排序 ascending, or an empty list when none
        /// exist. Unlike the single lookup it has no catch, so a row that fails to parse throws to
        /// the caller instead of being skipped.
        /// </summary>
        public List<DbParamDefinition> this[DbFamily family]
        {
            get
            {
                if (database.Connection.State == ConnectionState.Closed)
                {
                    database.Connection.Open();
                }


                List<DbParamDefinition> lstPdef = new List<DbParamDefinition>();

                DataTable dt = database.ExecQuery(string.Format("select * from iscore_clfgl_fampara where 整族GUID='{0}' order by 参数排序 asc", family.Guid.ToString()));
                if (database.Connection.State == ConnectionState.Open)
                {
                    database.Connection.Close();
                }

                if (dt != null)
                {
                    // Each row is mapped exactly as in the single-parameter indexer, so both
                    // mappings must change together when columns are added or renamed.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string name = dt.Rows[i]["参数名称"].ToString().Trim();
                        ParamDefinitionType pType = ToParamDefinitionType(dt.Rows[i]["参数类型"]);
                        string cName = dt.Rows[i]["中文名称"].ToString().Trim();
                        int order = Convert.ToInt32(dt.Rows[i]["参数排序"]);
                        string unit = dt.Rows[i]["参数单位"].ToString().Trim();
                        bool limit = Convert.ToBoolean(dt.Rows[i]["是否限制参数"]);
                        Autodesk.Revit.DB.ParameterType parameterType = (Autodesk.Revit.DB.ParameterType)Enum.Parse(typeof(Autodesk.Revit.DB.ParameterType), dt.Rows[i]["参数值类型"].ToString());
                        Autodesk.Revit.DB.BuiltInParameterGroup builtInParameterGroup = (Autodesk.Revit.DB.BuiltInParameterGroup)Enum.Parse(typeof(Autodesk.Revit.DB.BuiltInParameterGroup), dt.Rows[i]["参数组类型"].ToString());
                        Autodesk.Revit.DB.DisplayUnitType displayUnitType = (Autodesk.Revit.DB.DisplayUnitType)Enum.Parse(typeof(Autodesk.Revit.DB.DisplayUnitType), dt.Rows[i]["单位格式"].ToString());
                        string description = dt.Rows[i]["参数说明"].ToString().Trim();

                        DbParamDefinition pDef = new DbParamDefinition(name, parameterType, pType, builtInParameterGroup);
                        pDef.CustomName = cName;
                        pDef.SetOrder(order);
                        pDef.Unit = unit;
                        pDef.Limit = limit;
                        pDef.DisplayUnitType = displayUnitType;
                        pDef.Description = description;

                        lstPdef.Add(pDef);
                    }
                }
                return lstPdef;
            }
        }
    }
}
