/*
 * Loads the steel casing rows from ConfigDataOperate into three text columns that can be edited in
 * place. On OK, it rebuilds the whole list from the grid, hands it back to ConfigDataOperate and
 * closes with OK. Cancel closes without writing, so any edits are dropped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// The steel casing size table (ConfigDataOperate's steel drive-pipe file): casing size against the metal
    /// and plastic pipe sizes it takes; edited in a grid and written back on OK.
    /// </summary>
    public class SteelDrivepipeSizeTableForm : Form
    {
        private readonly DataGridView m_grid = new DataGridView();

        public SteelDrivepipeSizeTableForm()
        {
            Text = "套管尺寸表";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 360);
            m_grid.SetBounds(10, 10, 400, 300);
            // The column order matters: BtnOk_Click reads the cells by index 0, 1 and 2, which
            // must stay DrivePipeDn, MetalPipeDn and PlasticPipeDn.
            m_grid.Columns.Add("DrivePipeDn", "套管DN");
            m_grid.Columns.Add("MetalPipeDn", "金属管DN");
            m_grid.Columns.Add("PlasticPipeDn", "塑料管DN");
            foreach (SteelDrivePipeData data in ConfigDataOperate.ReadSteelDrivePipeSizeConfigData())
            {
                m_grid.Rows.Add(data.DrivePipeDn, data.MetalPipeDn, data.PlasticPipeDn);
            }
            Button btnOk = new Button { Text = "确定", Bounds = new Rectangle(250, 322, 75, 25) };
            btnOk.Click += BtnOk_Click;
            Button btnCancel = new Button { Text = "取消", Bounds = new Rectangle(335, 322, 75, 25), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { m_grid, btnOk, btnCancel });
            // No AcceptButton is set, so pressing Enter while editing does not trigger the write.
            CancelButton = btnCancel;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            List<SteelDrivePipeData> lstData = new List<SteelDrivePipeData>();
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                // Only the placeholder row is skipped. Blank rows are still collected, and an
                // empty cell gives an empty string, because Convert.ToString turns null into
                // string.Empty.
                if (!row.IsNewRow)
                {
                    lstData.Add(new SteelDrivePipeData
                    {
                        DrivePipeDn = Convert.ToString(row.Cells[0].Value),
                        MetalPipeDn = Convert.ToString(row.Cells[1].Value),
                        PlasticPipeDn = Convert.ToString(row.Cells[2].Value)
                    });
                }
            }
            // The full list goes over in one call, in the grid's row order, so rows added or
            // deleted in the grid are reflected in what is passed.
            ConfigDataOperate.WriteSteelDrivePipeSizeConfigData(lstData);
            DialogResult = DialogResult.OK;
        }
    }
}
