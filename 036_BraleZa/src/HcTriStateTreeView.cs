using System.Windows.Forms;

namespace BraleZa
{
    /// <summary>
    /// The check-box tree of DlgModelView (no part held it): a Windows Forms TreeView; the form's
    /// AfterCheck handler carries a node's check to its children.
    /// </summary>
    public class HcTriStateTreeView : TreeView
    {
    }
}
