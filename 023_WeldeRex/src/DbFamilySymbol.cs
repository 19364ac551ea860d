/*
 * Represents one named family type from a library database and produces the matching Revit
 * FamilySymbol in a document. Creation loads the owning DbFamily into the document and searches
 * for a type whose name matches exactly, in upper case or in lower case. If no type matches, it
 * duplicates the family's first type under this name and writes the stored Params onto the copy
 * inside one transaction. The Place overloads build on Create: one prompts the user to place
 * instances, the other creates an instance at a point on a host. Each Create path ends by calling
 * the family's UseCountAndDatePlus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;
using WelviVio.Revit;

namespace WeldeRex
{
    public class DbFamilySymbol
    {
        /// <summary>
        /// The type name, used both to search for an existing symbol and as the name given to a
        /// duplicate; only the constructor sets it.
        /// </summary>
        protected string mName;

        protected DbFamily mFamily;

        /// <summary>
        /// The constructor does not set this, so it stays null until SetDatabase is called.
        /// </summary>
        protected FamilyLibDatabase mDatabase;

        /// <summary>
        /// Values written onto a newly duplicated type. The list starts empty and callers fill it.
        /// The values are applied only when a type is created, never to a type that already exists.
        /// </summary>
        public List<DbParameter> Params;

        public string Name 
        {
            get { return mName; }
        }

        public DbFamily Family 
        {
            get { return mFamily; }
        }

        public FamilyLibDatabase Database
        {
            get { return mDatabase; }
        }

        public void SetDatabase(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        public DbFamilySymbol(DbFamily family, string name)
        {
            Params = new List<DbParameter>();
            this.mFamily = family;
            this.mName = name;
        }

        /// <summary>
        /// Behaves like Create(Document), except that the family is loaded through the Load
        /// overload that takes a FileInfo by reference, which is passed in as null.
        /// </summary>
        public Autodesk.Revit.DB.FamilySymbol Create1(Autodesk.Revit.DB.Document doc)
        {
            FileInfo fileInfo = null;

            Autodesk.Revit.DB.Family rFamily = this.Family.Load(doc, ref fileInfo);

            // A type counts as existing if it matches the exact, upper-case or lower-case name.
            // For "Beam", a type named "BEAM" or "beam" is reused, while "bEAM" is not matched and
            // a new type is created.
            if( FamilyUtil.FindSymbol(rFamily, mName) == null
                && FamilyUtil.FindSymbol(rFamily,mName.ToUpper()) == null
                 && FamilyUtil.FindSymbol(rFamily, mName.ToLower()) == null)
            {
                Autodesk.Revit.DB.FamilySymbol tmpSymbol = null;

                // The first non-null symbol of the family serves as the template, and its values
                // stay on the duplicate wherever Params does not override them.
                foreach (Autodesk.Revit.DB.FamilySymbol symbol in rFamily.GetSymbols())
                {
                    if (symbol != null)
                    {
                        tmpSymbol = symbol;
                        break;
                    }
                }

                // Revit allows duplicating a type and setting its parameters only inside a started
                // transaction. The transaction name includes the current time.
                Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(doc, "创建族示例" + " - " + DateTime.Now.ToString());
                
                transaction.Start();

                var newSymbol = (Autodesk.Revit.DB.ElementType)tmpSymbol.Duplicate(mName);

                foreach (DbParameter dbParameter in this.Params)
                {
                    // An entry is skipped if its value is null, if its value converts to an empty
                    // string, or if it has no definition. The duplicate then keeps the template's
                    // value for that parameter.
                    if (dbParameter.Value != null && Convert.ToString(dbParameter.Value) != "" && dbParameter.ParamDefinition != null)
                    {
                        // Any exception while looking up or setting a single parameter is
                        // swallowed, so one bad entry does not stop the remaining entries or the
                        // commit.
                        try
                        {
                            Autodesk.Revit.DB.Parameter param = newSymbol.GetParameter(dbParameter.ParamDefinition.Name);

                            // The branch follows the storage type of the parameter on the new
                            // type, not the StorageType recorded in the definition.
                            switch (param.StorageType)
                            {
                                case Autodesk.Revit.DB.StorageType.Integer:
                                    param.Set(Convert.ToInt32(dbParameter.Value));
                                    break;
                                // A double is divided by the ratio for the definition's
                                // DisplayUnitType before it is set. For example, a value of 600
                                // with a ratio of 2 is stored as 300.
                                case Autodesk.Revit.DB.StorageType.Double:
                                    {
                                        double tmpVal = Convert.ToDouble(dbParameter.Value);
                                        double tmpRatio = Convert.ToDouble(UnitConvertC.ImperialDutRatio(dbParameter.ParamDefinition.DisplayUnitType));
                                        param.Set(tmpVal / tmpRatio);
                                    }
                                    break;
                                // ElementId, None and any other storage types leave the parameter
                                // unchanged.
                                case Autodesk.Revit.DB.StorageType.ElementId:
                                    break;
                                case Autodesk.Revit.DB.StorageType.String:
                                    param.Set(Convert.ToString(dbParameter.Value));
                                    break;
                                case Autodesk.Revit.DB.StorageType.None:
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // The commit happens even if every parameter write failed, so the duplicate still
                // exists and carries the template's values.
                transaction.Commit();
            }

            // The lookup tries the same three spellings as the check above.
            Autodesk.Revit.DB.FamilySymbol retSymbol = FamilyUtil.FindSymbol(rFamily, mName)
                ?? FamilyUtil.FindSymbol(rFamily, mName.ToUpper())
                ?? FamilyUtil.FindSymbol(rFamily, mName.ToLower());

            // Called whether the type already existed or was just created.
            Family.UseCountAndDatePlus();

            return retSymbol;
        }

        /// <summary>
        /// Loads the family through the plain Load overload, then reuses or creates the type in the
        /// same way as Create1.
        /// </summary>
        public Autodesk.Revit.DB.FamilySymbol Create(Autodesk.Revit.DB.Document doc)
        {
            Autodesk.Revit.DB.Family rFamily = this.Family.Load(doc);

            if (FamilyUtil.FindSymbol(rFamily, mName) == null
                && FamilyUtil.FindSymbol(rFamily, mName.ToUpper()) == null
                 && FamilyUtil.FindSymbol(rFamily, mName.ToLower()) == null)
            {
                Autodesk.Revit.DB.FamilySymbol tmpSymbol = null;

                foreach (Autodesk.Revit.DB.FamilySymbol symbol in rFamily.GetSymbols())
                {
                    if (symbol != null)
                    {
                        tmpSymbol = symbol;
                        break;
                    }
                }

                Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(doc, "创建族示例" + " - " + DateTime.Now.ToString());

                transaction.Start();

                var newSymbol = (Autodesk.Revit.DB.ElementType)tmpSymbol.Duplicate(mName);

                foreach (DbParameter dbParameter in this.Params)
                {
                    if (dbParameter.Value != null && Convert.ToString(dbParameter.Value) != "" && dbParameter.ParamDefinition != null)
                    {
                        try
                        {
                            Autodesk.Revit.DB.Parameter param = newSymbol.GetParameter(dbParameter.ParamDefinition.Name);

                            switch (param.StorageType)
                            {
                                case Autodesk.Revit.DB.StorageType.Integer:
                                    param.Set(Convert.ToInt32(dbParameter.Value));
                                    break;
                                case Autodesk.Revit.DB.StorageType.Double:
                                    {
                                        double tmpVal = Convert.ToDouble(dbParameter.Value);
                                        double tmpRatio = Convert.ToDouble(UnitConvertC.ImperialDutRatio(dbParameter.ParamDefinition.DisplayUnitType));


                                        param.Set(tmpVal / tmpRatio);
                                    }
                                    break;
                                case Autodesk.Revit.DB.StorageType.ElementId:
                                    break;
                                case Autodesk.Revit.DB.StorageType.String:
                                    param.Set(Convert.ToString(dbParameter.Value));
                                    break;
                                case Autodesk.Revit.DB.StorageType.None:
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                transaction.Commit();
            }

            // The result is searched for by name again instead of being taken from the duplicate,
            // so the reuse path and the create path return through the same search.
            Autodesk.Revit.DB.FamilySymbol retSymbol = FamilyUtil.FindSymbol(rFamily, mName)
                ?? FamilyUtil.FindSymbol(rFamily, mName.ToUpper())
                ?? FamilyUtil.FindSymbol(rFamily, mName.ToLower());
            Family.UseCountAndDatePlus();

            return retSymbol;
        }

        /// <summary>
        /// host receives the family's FAMILY_HOSTING_BEHAVIOR value as an integer and is left
        /// unchanged if the family has no such parameter. The call to Create(doc) then loads the
        /// family a second time.
        /// </summary>
        public Autodesk.Revit.DB.FamilySymbol Create(Autodesk.Revit.DB.Document doc,ref int host)
        {
            Autodesk.Revit.DB.Family rFamily = this.Family.Load(doc);

            var x  =  rFamily.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
            if (x != null)
                host = x.AsInteger();

            return Create(doc);
        }

        /// <summary>
        /// Revit raises OperationCanceledException when the user cancels placement. Catching it
        /// lets a cancel end the method without an error.
        /// </summary>
        public void Place(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            try
            {
                uiDoc.PromptForFamilyInstancePlacement(this.Create(uiDoc.Document));
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Create runs first, so a type missing from the document is duplicated before the instance
        /// is placed at pt on host.
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance Place(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.XYZ pt, Autodesk.Revit.DB.Element host, Autodesk.Revit.DB.Structure.StructuralType sType)
        {
            return doc.Create.NewFamilyInstance(pt, this.Create(doc), host, sType);
        }

        public override string ToString()
        {
            return this.mName;
        }

        /// <summary>
        /// Uses the base object hash, and Equals is not overridden here, so two instances with the
        /// same name remain distinct as keys.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}
