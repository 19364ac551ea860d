using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WeldeRex
{
    /// <summary>
    /// Helpers for the library's families in a document, and the library's configured path.
    /// </summary>
    public class FamilyUtil
    {
        /// <summary>
        /// The family's type of this name (exact match), or null.
        /// </summary>
        public static FamilySymbol FindSymbol(Family family, string name)
        {
            if (family == null)
            {
                return null;
            }
            foreach (FamilySymbol symbol in family.GetSymbols())
            {
                if (symbol != null && symbol.Name == name)
                {
                    return symbol;
                }
            }
            return null;
        }

        /// <summary>
        /// The family library folder set for a Revit version ("" when none is set): the FamilyLib
        /// entry of Common.ini, read as LevelDatabase.PathIni reads it.
        /// </summary>
        public class PathIni : LevelDatabase.PathIni
        {
        }
    }
}
