using System.Windows.Forms;

namespace BraleZa
{
    /// <summary>
    /// The check-box tree of DlgModelView (no part held it): a Windows Forms TreeView; the form's
    /// AfterCheck handlers are empty, so a check changes only its own node.
    /// </summary>
    public class HcTriStateTreeView : TreeView
    {
    }
}
