using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using WelviVio.LIB;

namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    /// <summary>
    /// The cable tray fitting families the tray joins use. Each kind of fitting is the family named
    /// after it (HorizontalElbow, VerticalUpTee, ...): the one in the document, else its file
    /// (name.rfa anywhere under Product.FamilyLocation) loaded into the document.
    /// </summary>
    public static class CableTrayFittingFamilies
    {
        /// <summary>
        /// Puts the family of the fitting kind first among the tray type's rules of that kind, so
        /// the next fitting Revit makes for the tray is of it. Nothing changes when the family
        /// can't be had.
        /// </summary>
        public static void ApplyTrayFittingType(this Document doc, CableTrayFittingType type, HYCableTray<CableTray> tray)
        {
            FamilySymbol symbol = GetSymbol(doc, type.ToString());
            MEPCurveType trayType = doc.GetElement(tray.CableTray.GetTypeId()) as MEPCurveType;
            if (symbol == null || trayType == null)
            {
                return;
            }
            RoutingPreferenceRuleGroupType group = type == CableTrayFittingType.HorizontalTee ? RoutingPreferenceRuleGroupType.Junctions
                : type == CableTrayFittingType.HorizontalCross ? RoutingPreferenceRuleGroupType.Crosses
                : type == CableTrayFittingType.Transition ? RoutingPreferenceRuleGroupType.Transitions
                : type == CableTrayFittingType.Union ? RoutingPreferenceRuleGroupType.Unions
                : RoutingPreferenceRuleGroupType.Elbows;
            RoutingPreferenceManager manager = trayType.RoutingPreferenceManager;
            for (int i = manager.GetNumberOfRules(group) - 1; i >= 0; i--)
            {
                if (manager.GetRule(group, i).MEPPartId == symbol.Id)
                {
                    manager.RemoveRule(group, i);
                }
            }
            manager.AddRule(group, new RoutingPreferenceRule(symbol.Id, type.ToString()), 0);
        }

        /// <summary>The family type of a vertical fitting kind (null when it can't be had).</summary>
        public static FamilySymbol GetCableTrayFittingSymbol(Document doc, VerticalCableTrayFittingType type, HYCableTray<CableTray> tray)
        {
            return GetSymbol(doc, type.ToString());
        }

        private static FamilySymbol GetSymbol(Document doc, string familyName)
        {
            FamilySymbol symbol = FindSymbol(doc, familyName);
            string file = symbol == null && Directory.Exists(Product.FamilyLocation)
                ? Directory.GetFiles(Product.FamilyLocation, familyName + ".rfa", SearchOption.AllDirectories).FirstOrDefault()
                : null;
            if (file != null)
            {
                Family family;
                doc.LoadFamily(file, out family);
                symbol = FindSymbol(doc, familyName);
            }
            if (symbol != null && !symbol.IsActive)
            {
                symbol.Activate();
            }
            return symbol;
        }

        private static FamilySymbol FindSymbol(Document doc, string familyName)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_CableTrayFitting)
                .Cast<FamilySymbol>().FirstOrDefault(s => s.FamilyName == familyName);
        }
    }
}
