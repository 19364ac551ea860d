/*
 * Extension methods list a family's types. GetSymbols resolves each id from GetFamilySymbolIds in
 * the family's document, and GetSymbolIds builds on it, returning ids only for entries that
 * resolved.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    public static class RevitFamilyExtension
    {
        public static List<FamilySymbol> GetSymbols(this Family family)
        {
            List<FamilySymbol> symbols = new List<FamilySymbol>();
            foreach (ElementId id in family.GetFamilySymbolIds())
            {
                // The as cast yields null when an id does not resolve to a FamilySymbol, and that
                // null is still added, so the list may contain nulls.
                FamilySymbol sym = family.Document.GetElement(id) as FamilySymbol;
                symbols.Add(sym);
            }
            return symbols;
        }

        public static List<ElementId> GetSymbolIds(this Family family)
        {
            List<ElementId> symbols = new List<ElementId>();
            List<FamilySymbol> fsyms = family.GetSymbols();
            foreach (FamilySymbol fsym in fsyms)
            {
                // Drops those null entries before taking ids.
                if (fsym != null)
                {
                    symbols.Add(fsym.Id);
                }
            }
            return symbols;
        }
    }
}
