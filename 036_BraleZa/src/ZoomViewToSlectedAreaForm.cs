/*
 * Shows the view names in a checked list that fills the form below a label, with the active view's
 * entry checked. GetSelectViewIndex reports the checked positions, which line up with the caller's
 * viewNames because the items are added in that order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using View = Autodesk.Revit.DB.View;

namespace BraleZa
{
    /// <summary>
    /// 视图跟随选择缩放 settings (no part held it): the open views by name, checked ones follow
    /// the picks of CmdZoomViewToSlectedArea. The active view starts checked.
    /// </summary>
    public class ZoomViewToSlectedAreaForm : System.Windows.Forms.Form
    {
        private readonly CheckedListBox m_viewList;

        public ZoomViewToSlectedAreaForm(ExternalCommandData cmdData, View activeView, List<string> viewNames)
        {
            Text = "视图跟随选择缩放";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(240, 220);
            Controls.Add(new Label { Text = "跟随缩放的视图：", Dock = DockStyle.Top, Height = 20 });
            m_viewList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            Controls.Add(m_viewList);
            // Docked controls are laid out in reverse z-order. Bringing the list to the front lets
            // Fill take the space left below the label instead of sitting under it.
            m_viewList.BringToFront();
            foreach (string viewName in viewNames)
            {
                // The match is by name, so every view sharing the active view's name starts
                // checked; a null active view leaves all entries unchecked.
                m_viewList.Items.Add(viewName, activeView != null && viewName == activeView.Name);
            }
        }

        public List<int> GetSelectViewIndex()
        {
            List<int> indices = new List<int>();
            // Positions come in item order; for example, checks on the first and third items give
            // 0 and 2.
            foreach (int index in m_viewList.CheckedIndices)
            {
                indices.Add(index);
            }
            return indices;
        }
    }
}
