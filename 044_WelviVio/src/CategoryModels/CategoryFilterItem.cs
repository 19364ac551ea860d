/*
 * Pairs a Revit built-in category with a Windows Forms check box, so each configured category can
 * be offered as a tickable option; the attributes supply property labels.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;


namespace CategoryModels
{
    class CategoryFilterItem
    {
        private BuiltInCategory category;
        [System.ComponentModel.Description("类型")]
        [System.ComponentModel.DisplayName("类型")]
        public BuiltInCategory Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }
        /// <summary>
        /// ConfigReader sets only Category, so this stays null on the items it builds.
        /// </summary>
        private System.Windows.Forms.CheckBox selector;
        [System.ComponentModel.Description("组合框")]
        [System.ComponentModel.DisplayName("组合框")]
        public System.Windows.Forms.CheckBox Selector
        {
            get
            {
                return selector;
            }
            set
            {
                selector = value;
            }
        }
    }
}
