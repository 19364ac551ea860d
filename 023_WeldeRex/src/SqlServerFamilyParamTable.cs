/*
 * Stores and reads a family's parameter definitions as rows of the FamliyParamMapProject table,
 * keyed by the family's Guid and the parameter Name. Add writes one row per definition through
 * _database inside the caller's transaction, spelling the definition type as a word and enum
 * values as their names. The two indexers read rows back and turn those texts into enums again
 * with ParseDefType and Enum.Parse, so the written form and the parsed form have to stay in step.
 * Text values pass through Quote before they are placed in the SQL strings, and the Remove
 * overloads delete one parameter or all of a family's rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WeldeRex
{
    public class SqlServerFamilyParamTable: IFamilyParamTable
    {
        /// <summary>
        /// The database wrapper that every query and command in this class goes through; it is set
        /// once by the constructor.
        /// </summary>
        FamilyLibDatabase _database;

        public SqlServerFamilyParamTable(FamilyLibDatabase db)
        {
            this._database = db;
        }     

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' literal, e.g. O'Neil becomes
        /// O''Neil. A null stays null, which string.Format writes as an empty string, so a null
        /// Name or Unit is stored as ''.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Reads a stored Type value, either the word written by Add or an integer.
        /// </summary>
        private static ParamDefinitionType ParseDefType(object value)
        {
            // Trim drops surrounding spaces before matching, so "Type " still maps to TypeParam. A
            // database null becomes an empty string here and ends in the FormatException.
            string s = value.ToString().Trim();
            int n;
            // An integer is cast straight to the enum with no range check, e.g. "1" gives whatever
            // member has the value 1.
            if (int.TryParse(s, out n)) return (ParamDefinitionType)n;
            if (s == "Project") return ParamDefinitionType.CustomParam;
            if (s == "Type") return ParamDefinitionType.TypeParam;
            if (s == "Instance") return ParamDefinitionType.InstanceParam;
            throw new FormatException("Unknown parameter definition type: " + s);
        }
        
        public bool Add(DbFamily family, List<DbParamDefinition> pdList, System.Data.Common.DbTransaction tr) 
        {
            try
            {
                foreach (DbParamDefinition dpd in pdList)
                {
                    int i;
                    // Limit is stored as 1 or 0 in Paramlimit; the readers turn it back with
                    // Convert.ToBoolean, which maps 1 to true and 0 to false.
                    if (dpd.Limit)
                    {
                        i = 1;
                    }
                    else 
                    {
                        i = 0;
                    }
                    // The three branches differ only in the word written to Type (Project, Type,
                    // Instance), which ParseDefType maps back; a definition of any other type gets
                    // no row and raises no error.
                    if (dpd.ParamDefinitionType == ParamDefinitionType.CustomParam)
                    {
                        // Order and the Limit flag go in unquoted as numbers, while ParameterType,
                        // BuiltInParameterGroup and DisplayUnitType are formatted by their names,
                        // which the readers' Enum.Parse needs. Every row is written on tr, so the
                        // rows commit or roll back with the caller's other work.
                        this._database.ExecuteCommand(string.Format(@"INSERT INTO FamliyParamMapProject(Guid,Name,Type,CNName,
                            Paramorder,Paramunit,Paramlimit,ParamType,Paramgroup,Displaytype,Desc) Values(
                            '{0}','{1}','{2}','{3}',{4},'{5}',{6},'{7}','{8}','{9}','{10}')", family.Guid.ToString(), Quote(dpd.Name), "Project", Quote(dpd.CustomName), dpd.Order, Quote(dpd.Unit), i, dpd.ParameterType, dpd.BuiltInParameterGroup, dpd.DisplayUnitType, Quote(dpd.Description)), tr);
                    }
                    else if (dpd.ParamDefinitionType == ParamDefinitionType.TypeParam)
                    {
                        this._database.ExecuteCommand(string.Format(@"INSERT INTO FamliyParamMapProject(Guid,Name,Type,CNName,
                            Paramorder,Paramunit,Paramlimit,ParamType,Paramgroup,Displaytype,Desc) Values(
                            '{0}','{1}','{2}','{3}',{4},'{5}',{6},'{7}','{8}','{9}','{10}')", family.Guid.ToString(), Quote(dpd.Name), "Type", Quote(dpd.CustomName), dpd.Order, Quote(dpd.Unit), i, dpd.ParameterType, dpd.BuiltInParameterGroup, dpd.DisplayUnitType, Quote(dpd.Description)), tr);
                    }
                    else if (dpd.ParamDefinitionType == ParamDefinitionType.InstanceParam)
                    {
                        this._database.ExecuteCommand(string.Format(@"INSERT INTO FamliyParamMapProject(Guid,Name,Type,CNName,
                            Paramorder,Paramunit,Paramlimit,ParamType,Paramgroup,Displaytype,Desc) Values(
                            '{0}','{1}','{2}','{3}',{4},'{5}',{6},'{7}','{8}','{9}','{10}')", family.Guid.ToString(), Quote(dpd.Name), "Instance", Quote(dpd.CustomName), dpd.Order, Quote(dpd.Unit), i, dpd.ParameterType, dpd.BuiltInParameterGroup, dpd.DisplayUnitType, Quote(dpd.Description)), tr);
                    }
                }
                // True only means the loop finished; a failing insert leaves through the exception
                // instead, and rows inserted before it stay pending in tr.
                return true;
            }
            catch (Exception ex)
            {   
                throw ex;
            }
        }

        public void Remove(DbParamDefinition paramDef, DbFamily family)
        {
            try
            {
                // Deletes every row of this family whose Name matches, without a transaction, so
                // the delete takes effect on its own.
                _database.ExecuteCommand("delete from FamliyParamMapProject where Guid ='"+family.Guid.ToString()+"' and Name ='"+Quote(paramDef.Name)+"'");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Remove(DbFamily family,System.Data.Common.DbTransaction tr)
        {
            try
            {
                // Removes all parameter rows of the family as part of tr.
                _database.ExecuteCommand("delete from FamliyParamMapProject where Guid ='" + family.Guid.ToString() + "';",tr);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up one parameter by family and name, using only the first matching row. No row, a
        /// null table, or any failure while querying or parsing (an unknown Type word, an enum name
        /// that does not parse) all return null, so callers cannot tell these cases apart.
        /// </summary>
        public DbParamDefinition this[DbFamily family, string pName]
        {
            get
            {
                try
                {
                    DbParamDefinition paramDef = null;
                    System.Data.DataTable dt = _database.ExecQuery(string.Format("select * from FamliyParamMapProject where Name ='{0}' and Guid ='{1}'", Quote(pName), family.Guid.ToString()));
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string name = dt.Rows[0]["Name"].ToString().Trim();
                        ParamDefinitionType defType = ParseDefType(dt.Rows[0]["Type"]);
                        string cnName = dt.Rows[0]["CNName"].ToString().Trim();
                        int order = System.Convert.ToInt32(dt.Rows[0]["Paramorder"]);
                        string unit = dt.Rows[0]["Paramunit"].ToString().Trim();
                        bool limit = System.Convert.ToBoolean(dt.Rows[0]["Paramlimit"]);
                        Autodesk.Revit.DB.ParameterType paramType = (Autodesk.Revit.DB.ParameterType)System.Enum.Parse(typeof(Autodesk.Revit.DB.ParameterType), dt.Rows[0]["ParamType"].ToString().Trim());
                        Autodesk.Revit.DB.BuiltInParameterGroup buildInParamGroup = (Autodesk.Revit.DB.BuiltInParameterGroup)System.Enum.Parse(typeof(Autodesk.Revit.DB.BuiltInParameterGroup), dt.Rows[0]["Paramgroup"].ToString().Trim());
                        Autodesk.Revit.DB.DisplayUnitType displayUnitType = (Autodesk.Revit.DB.DisplayUnitType)System.Enum.Parse(typeof(Autodesk.Revit.DB.DisplayUnitType), dt.Rows[0]["Displaytype"].ToString().Trim());
                        string Desc = dt.Rows[0]["Desc"].ToString().Trim();

                        // defType goes to the constructor; the remaining column values are set
                        // afterwards, with Paramorder going through SetOrder.
                        paramDef = new DbParamDefinition(name, paramType, defType, buildInParamGroup);
                        paramDef.CustomName = cnName;
                        paramDef.SetOrder(order);
                        paramDef.Unit = unit;
                        paramDef.Limit = limit;
                        paramDef.DisplayUnitType = displayUnitType;
                        paramDef.Description = Desc;
                    }
                    return paramDef;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns every stored parameter of the family in the order the query yields them, or an
        /// empty list when the query gives no table. Unlike the name indexer this has no catch, so
        /// a row that fails to parse throws to the caller and no partial list is returned.
        /// </summary>
        public List<DbParamDefinition> this[DbFamily family] 
        {
            get
            {
                List<DbParamDefinition> resList = new List<DbParamDefinition>();
                System.Data.DataTable dt = _database.ExecQuery(string.Format("select * from FamliyParamMapProject where Guid ='{0}'", family.Guid.ToString()));
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string name = dt.Rows[i]["Name"].ToString().Trim();
                        // Type is read as the word written by Add, or as an integer, and mapped
                        // to ParamDefinitionType.
                        ParamDefinitionType defType = ParseDefType(dt.Rows[i]["Type"]);
                        string cnName = dt.Rows[i]["CNName"].ToString().Trim();
                        int order = System.Convert.ToInt32(dt.Rows[i]["Paramorder"]);
                        string unit = dt.Rows[i]["Paramunit"].ToString().Trim();
                        bool limit = System.Convert.ToBoolean(dt.Rows[i]["Paramlimit"]);
                        Autodesk.Revit.DB.ParameterType paramType = (Autodesk.Revit.DB.ParameterType)System.Enum.Parse(typeof(Autodesk.Revit.DB.ParameterType), dt.Rows[i]["ParamType"].ToString().Trim());
                        Autodesk.Revit.DB.BuiltInParameterGroup buildInParamGroup = (Autodesk.Revit.DB.BuiltInParameterGroup)System.Enum.Parse(typeof(Autodesk.Revit.DB.BuiltInParameterGroup), dt.Rows[i]["Paramgroup"].ToString().Trim());
                        Autodesk.Revit.DB.DisplayUnitType displayUnitType = (Autodesk.Revit.DB.DisplayUnitType)System.Enum.Parse(typeof(Autodesk.Revit.DB.DisplayUnitType), dt.Rows[i]["Displaytype"].ToString().Trim());
                        string Desc = dt.Rows[i]["Desc"].ToString().Trim();

                        DbParamDefinition paramDef = new DbParamDefinition(name, paramType, defType, buildInParamGroup);
                        paramDef.CustomName = cnName;
                        paramDef.SetOrder(order);
                        paramDef.Unit = unit;
                        paramDef.Limit = limit;
                        paramDef.DisplayUnitType = displayUnitType;
                        paramDef.Description = Desc;
                        paramDef.ParamDefinitionType = defType;
                        resList.Add(paramDef);
                    }
                }
                return resList;
            }
        }
    }
}
