/*
 * Builds a fixed-size dialog in code that lists batches of openings, with every row checked at the
 * start. On OK, each checked batch is asked to remove its openings through the Revit window
 * handle. Before the rows are added, each batch is given the document.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using ZalreNor.WinForm;

namespace AlriNo.ConfigForm
{
    /// <summary>
    /// The openings of the active workset, one row per batch (designer, date, discipline, count, newest first); the
    /// checked batches are removed with their marks when the user presses OK.
    /// </summary>
    public class OpeningRemoveForm : System.Windows.Forms.Form
    {
        private readonly WindowHandle m_HWndRevit;
        private readonly List<OpeningData> m_ListOpeningData;
        private readonly CheckedListBox listOpenings = new CheckedListBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public OpeningRemoveForm(Document doc, WindowHandle hWndRevit, List<OpeningData> listOpeningData)
        {
            m_HWndRevit = hWndRevit;
            m_ListOpeningData = listOpeningData;
            // The sort works in place, so the caller's list is reordered too. Row positions in the
            // list box match positions in this sorted list, and btnOK_Click depends on that.
            m_ListOpeningData.Sort();
            Text = "清除洞口";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(420, 260);
            listOpenings.SetBounds(12, 12, 396, 200);
            listOpenings.CheckOnClick = true;
            foreach (OpeningData data in m_ListOpeningData)
            {
                data.m_doc = doc;
                // Passing true checks the row, so pressing OK straight away removes every batch.
                listOpenings.Items.Add(string.Format("{0}  {1}  {2}  ({3})", data.m_strUserName, data.m_strCreateData,
                    data.m_strSpeciality, data.m_ListOpening3D.Count), true);
            }
            btnOK.Text = "确定";
            btnOK.SetBounds(236, 224, 80, 26);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = "取消";
            // Cancel closes the dialog through its DialogResult alone, and nothing is removed.
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(328, 224, 80, 26);
            Controls.AddRange(new Control[] { listOpenings, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Batches are taken in ascending row order. The first RemoveOpenings call that returns
            // false stops the remaining batches, yet the dialog still closes with OK.
            foreach (int index in listOpenings.CheckedIndices)
            {
                if (!m_ListOpeningData[index].RemoveOpenings(m_HWndRevit))
                    break;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
