/*
 * Holds one equipment rule: a Revit category, a family-name regex pattern, and a kind string that
 * selects the equipment type.
 */
using Autodesk.Revit.DB;

namespace EquipRules
{
    internal class CategoryRule
    {
        public BuiltInCategory Category;
        public string NamePattern;
        public string EquipKind;

        public CategoryRule(BuiltInCategory category, string name, string type)
        {
            this.Category = category;
            this.EquipKind = type;
            this.NamePattern = name;
        }
    }
}
