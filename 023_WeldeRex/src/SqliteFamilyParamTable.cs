/*
 * Stores and reads a family's parameter definitions in the T_FamilyParameterMap table, with one
 * row per parameter keyed by the family's Guid and the parameter name. Add writes rows within the
 * caller's transaction, the two Remove overloads delete one row or all of a family's rows, and two
 * indexers rebuild DbParamDefinition objects from rows. Every statement is built as SQL text, and
 * string values go through EscapeSql before being placed inside quotes. The constructor opens the
 * shared connection, and later calls rely on it staying open.
 */
using System;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace WeldeRex
{
    public class SqliteFamilyParamTable : IFamilyParamTable
    {
        /// <summary>
        /// The shared database that every method sends its SQL through. Its connection is opened in
        /// the constructor, not per call.
        /// </summary>
        private FamilyLibDatabase _database;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqliteFamilyParamTable(FamilyLibDatabase db)
        {
            _database = db;
            // Open is called only when the connection is Closed, so a connection that is already
            // open is used as it is.
            if (_database.Connection.State == ConnectionState.Closed)
            {
                _database.Connection.Open();
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a SQL string literal: O'Neil
        /// becomes O''Neil. Null is returned unchanged, and string.Format or concatenation then
        /// writes it as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        #region IFamilyParamTable Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Add(DbFamily family, List<DbParamDefinition> pdList, DbTransaction tr)
        {
            try
            {
                // Each definition becomes one INSERT. The three branches differ only in the
                // paramDefinitionType number written, and a definition matching none of them gets
                // no row and raises no error.
                foreach (DbParamDefinition pd in pdList)
                {
                    int lim;
                    // paramLimit is stored as 1 or 0, and the indexers read it back with
                    // Convert.ToBoolean.
                    if (pd.Limit)
                    {
                        lim = 1;
                    }
                    else
                    {
                        lim = 0;
                    }
                    if (pd.ParamDefinitionType == ParamDefinitionType.CustomParam)
                    {
                        // Enum values are written by their names as quoted text. On read,
                        // Enum.Parse accepts either a name or numeric text.
                        _database.ExecuteCommand(string.Format("Insert Into T_FamilyParameterMap (bimFamilyGuid,paramName,paramDefinitionType,paramCustomName,paramOrder,paramUnit,paramLimit,paramType,paramBuiltInGroup,paramUnitType, paramDescription) Values('{0}','{1}',{2},'{3}',{4},'{5}',{6},'{7}','{8}','{9}','{10}')", family.Guid.ToString(), EscapeSql(pd.Name), (int)ParamDefinitionType.CustomParam, EscapeSql(pd.CustomName), pd.Order, EscapeSql(pd.Unit), lim, pd.ParameterType, pd.BuiltInParameterGroup, pd.DisplayUnitType, EscapeSql(pd.Description)), tr);
                    }
                    else if (pd.ParamDefinitionType == ParamDefinitionType.TypeParam)
                    {
                        _database.ExecuteCommand(string.Format("Insert Into T_FamilyParameterMap (bimFamilyGuid,paramName,paramDefinitionType,paramCustomName,paramOrder,paramUnit,paramLimit,paramType,paramBuiltInGroup,paramUnitType, paramDescription) Values('{0}','{1}',{2},'{3}',{4},'{5}',{6},'{7}','{8}','{9}','{10}')", family.Guid.ToString(), EscapeSql(pd.Name), (int)ParamDefinitionType.TypeParam, EscapeSql(pd.CustomName), pd.Order, EscapeSql(pd.Unit), lim, pd.ParameterType, pd.BuiltInParameterGroup, pd.DisplayUnitType, EscapeSql(pd.Description)), tr);
                    }
                    else if (pd.ParamDefinitionType == ParamDefinitionType.InstanceParam)
                    {
                        // Like the family and type inserts, this one writes paramUnitType, which
                        // the readers below run Enum.Parse on.
                        _database.ExecuteCommand(string.Format("Insert Into T_FamilyParameterMap (bimFamilyGuid,paramName,paramDefinitionType,paramCustomName,paramOrder,paramUnit,paramLimit,paramType,paramBuiltInGroup,paramUnitType, paramDescription) Values('{0}','{1}',{2},'{3}',{4},'{5}',{6},'{7}','{8}','{9}','{10}')", family.Guid.ToString(), EscapeSql(pd.Name), (int)ParamDefinitionType.InstanceParam, EscapeSql(pd.CustomName), pd.Order, EscapeSql(pd.Unit), lim, pd.ParameterType, pd.BuiltInParameterGroup, pd.DisplayUnitType, EscapeSql(pd.Description)), tr);
                    }
                }

                // Reached only after every insert has run. A failed insert leaves through the
                // catch, so this method never returns false. Rows inserted before the failure stay
                // pending in tr until the caller commits or rolls back.
                return true;
            }
            catch (Exception ex)
            {
                // Passes the failure on to the caller, which owns tr and decides what happens to
                // it.
                throw ex;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(DbParamDefinition paramDef, DbFamily family)
        {
            try
            {
                // Deletes only the row that matches both the family and the parameter name. Unlike
                // the other overload, it runs without a transaction. If no row matches, nothing is
                // deleted and no error is raised.
                _database.ExecuteCommand("Delete From T_FamilyParameterMap Where bimFamilyGuid='" + family.Guid.ToString() + "' and paramName='" + EscapeSql(paramDef.Name) + "'");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(DbFamily family, DbTransaction tr)
        {
            try
            {
                // Deletes every parameter row of the family inside tr, so the delete is committed
                // or rolled back together with the caller's other commands on that transaction.
                _database.ExecuteCommand("Delete From T_FamilyParameterMap Where bimFamilyGuid='" + family.Guid.ToString() + "'", tr);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DbParamDefinition this[DbFamily family, string pName]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    DbParamDefinition pd = null;
                    // In the format string, {1} is the family Guid and {0} is the escaped name,
                    // which is the reverse of the argument order. When several rows match, only
                    // the first is read.
                    DataTable dt = _database.ExecQuery(string.Format("Select * From T_FamilyParameterMap Where bimFamilyGuid='{1}' and paramName='{0}'", EscapeSql(pName), family.Guid.ToString()));
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string name = dt.Rows[0]["paramName"].ToString().Trim();
                        ParamDefinitionType pType = (ParamDefinitionType)Convert.ToInt32(dt.Rows[0]["paramDefinitionType"]);
                        string pCustomName = dt.Rows[0]["paramCustomName"].ToString().Trim();
                        int order =Convert.ToInt32(dt.Rows[0]["paramOrder"]);
                        string unit = dt.Rows[0]["paramUnit"].ToString().Trim();
                        bool limit = Convert.ToBoolean(dt.Rows[0]["paramLimit"]);
                        // Enum.Parse accepts a member name or numeric text. Empty or unknown text
                        // throws, and the catch below turns that into null.
                        ParameterType pt = (ParameterType)Enum.Parse(typeof(ParameterType), dt.Rows[0]["paramType"].ToString());
                        BuiltInParameterGroup bipg = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), dt.Rows[0]["paramBuiltInGroup"].ToString());
                        DisplayUnitType dut=(DisplayUnitType)Enum.Parse(typeof(DisplayUnitType), dt.Rows[0]["paramUnitType"].ToString());
                        string description = dt.Rows[0]["paramDescription"].ToString().Trim();
                        // The constructor takes the name, the parameter type, the definition type
                        // and the group. The other stored fields are set afterwards, with the
                        // order going through SetOrder rather than a setter.
                        pd = new DbParamDefinition(name, pt, pType, bipg);
                        pd.CustomName = pCustomName;
                        pd.SetOrder(order);
                        pd.Unit = unit;
                        pd.Limit = limit;
                        pd.DisplayUnitType = dut;
                        pd.Description = description;

                    }

                    return pd;
                }
                catch
                {
                    // Any failure gives null, the same result as when no row is found. This
                    // includes a null family, a missing column, or a value that cannot be
                    // converted.
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns one definition per row of the family, in whatever order the query gives, because
        /// there is no ORDER BY and so no sorting by paramOrder. With no rows, or a null table, the
        /// list is empty. Unlike the single-parameter indexer, this getter has no try, so one bad
        /// row throws to the caller and no partial list comes back.
        /// </summary>
        public List<DbParamDefinition> this[DbFamily family]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                List<DbParamDefinition> paramDefList = new List<DbParamDefinition>();
                DataTable dt = _database.ExecQuery(string.Format("Select * From T_FamilyParameterMap Where bimFamilyGuid='{0}'", family.Guid.ToString()));
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string name = dt.Rows[i]["paramName"].ToString().Trim();
                        ParamDefinitionType pType = (ParamDefinitionType)Convert.ToInt32(dt.Rows[i]["paramDefinitionType"]);
                        string pCustomName = dt.Rows[i]["paramCustomName"].ToString().Trim();
                        int order = Convert.ToInt32(dt.Rows[i]["paramOrder"]);
                        string unit = dt.Rows[i]["paramUnit"].ToString().Trim();
                        bool limit = Convert.ToBoolean(dt.Rows[i]["paramLimit"]);
                        ParameterType pt = (ParameterType)Enum.Parse(typeof(ParameterType), dt.Rows[i]["paramType"].ToString());
                        BuiltInParameterGroup bipg = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), dt.Rows[i]["paramBuiltInGroup"].ToString());
                        DisplayUnitType dut = (DisplayUnitType)Enum.Parse(typeof(DisplayUnitType), dt.Rows[i]["paramUnitType"].ToString());
                        string description = dt.Rows[i]["paramDescription"].ToString().Trim();
                        DbParamDefinition pd = new DbParamDefinition(name, pt, pType, bipg);
                        pd.CustomName = pCustomName;
                        pd.SetOrder(order);
                        pd.Unit = unit;
                        pd.Limit = limit;
                        pd.DisplayUnitType = dut;
                        pd.Description = description;
                        // Each row is converted the same way as in the single-parameter indexer
                        // before it is added, so both readers depend on the text written by Add.
                        paramDefList.Add(pd);
                    }
                }

                return paramDefList;
            }
        }
        

        #endregion
    }
}
