using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace WelviVio.HVAC
{
    /// <summary>
    /// The equipment layout dialog (LayDuctEquipmentForms) for the plumbing library's fire
    /// hydrants, water tanks and pumps: the same choice of family, type and offset, under the
    /// caller's title.
    /// </summary>
    public class LayFireHydrantForms : LayDuctEquipmentForms
    {
        public LayFireHydrantForms(TreeView tv, Document doc, string title) : base(tv, doc)
        {
            this.Text = title;
        }
    }
}
