/*
 * A modal dialog that lists every Material in a Revit document, lets the user pick one, and edits
 * that material's colour and its surface and cut fill patterns. On Load, RefreshListView fills the
 * ListView and m_list side by side, so an item's Index is also its position in m_list; every
 * handler finds its material through that index. A change of selection calls
 * RefreshSelectedListItem, which paints the three colour buttons and the two pattern previews, and
 * each edit handler writes to the material and then calls it again. Closing with OK needs a
 * selection, after which the caller reads SelectedMaterialId.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace AlnoVia.Utils.SelectMaterial
{
    using Assist;

    public partial class MaterialManageForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Document searched for materials and fill patterns, and where new materials and pattern
        /// elements are created.
        /// </summary>
        Document m_doc;
        /// <summary>
        /// Name matched against each material name in RefreshListView to choose the item that
        /// starts out selected.
        /// </summary>
        string m_oldMaterialName = "";
        /// <summary>
        /// Kept parallel to listBoxMaterial.Items: entry i is the material shown by item i.
        /// RefreshListView is the only place that fills it.
        /// </summary>
        List<Material> m_list;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="oldMaterialName">原始材质名称</param>
        public MaterialManageForm(Document doc, string oldMaterialName)
        {
            m_list = new List<Material>();

            m_oldMaterialName = oldMaterialName;
            m_doc = doc;

            // Builds the controls, including three empty placeholder items; RefreshListView clears
            // them on Load before any index lookup happens.
            InitializeComponent();
        }

        /// <summary>
        /// 返回当前选择的材质ID
        /// </summary>
        /// <returns>ElementId</returns>
        public ElementId SelectedMaterialId()
        {
            // Depends on at least one selected item. FormClosing refuses an OK close with none, so
            // this is meant to be called after the dialog returns OK.
            int index = listBoxMaterial.SelectedItems[0].Index;

            return m_list[index].Id;
        }

        private void listBoxMaterial_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshSelectedListItem();
        }

        private void MaterialManageForm_Load(object sender, EventArgs e)
        {
            RefreshListView();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void RefreshListView()
        {
            FilteredElementCollector coll = new FilteredElementCollector(m_doc);
            IList<Element> materials = coll.OfClass(typeof(Material)).ToElements();

            // Both lists are cleared together so their indices stay aligned. BeginUpdate holds
            // repainting until EndUpdate.
            m_list.Clear();
            listBoxMaterial.BeginUpdate();
            listBoxMaterial.Items.Clear();

            ListViewItem curItem = null;
            foreach (Element e in materials)
            {
                // The OfClass filter means every element is a Material.
                Material m = e as Material;
                ListViewItem item = new ListViewItem();
                item.ImageIndex = 0;
                item.Text = m.Name;
                listBoxMaterial.Items.Add(item);
                m_list.Add(m);

                // An exact name match chooses the item. If several names match, the last one wins.
                // If none match, for example with an empty old name, nothing is selected.
                if (m.Name.CompareTo(m_oldMaterialName) == 0)
                {
                    curItem = item;
                }
            }

            if (curItem != null)
            {
                curItem.Selected = true;
            }

            listBoxMaterial.EndUpdate();
        }

        /// <summary>
        /// 刷新当前选择的列表项
        /// </summary>
        private void RefreshSelectedListItem()
        {
            // The ListView allows multiple selection, so zero or several selected items leave the
            // panel unchanged.
            if (listBoxMaterial.SelectedItems.Count != 1)
            {
                return;
            }

            int index = listBoxMaterial.SelectedItems[0].Index;
            Material m = m_list[index];
            // Button text shows the channels as "R,G,B", for example "255,0,0", over a background
            // of that same colour.
            buttonBackgroundColor.Text = m.Color.Red.ToString() + "," + m.Color.Green.ToString() + "," + m.Color.Blue.ToString();
            buttonBackgroundColor.BackColor = ToColor(m.Color);
            buttonBackgroundColor.ForeColor = ReverseColor(buttonBackgroundColor.BackColor);

            buttonSurfacePatternColor.Text = RevitVersionFuncs.GetSurfacePatternColor(m).Red.ToString() + "," +
                RevitVersionFuncs.GetSurfacePatternColor(m).Green.ToString() + "," +
                RevitVersionFuncs.GetSurfacePatternColor(m).Blue.ToString();
            buttonSurfacePatternColor.BackColor = ToColor(RevitVersionFuncs.GetSurfacePatternColor(m));
            buttonSurfacePatternColor.ForeColor = ReverseColor(buttonSurfacePatternColor.BackColor);

            FillPattern fp = null;
            // This can be null when the material has no surface pattern. In that case null is
            // passed to the drawing kit to render the preview.
            FillPatternElement fpe = RevitVersionFuncs.GetSurfacePatternWithMaterial(m, m_doc);
            if (fpe != null)
            {
                fp = fpe.GetFillPattern();
            }
            pictureBoxFillPattern.Image = FillPatternDrawingKit.CreateFillPatternImage(
                fp, pictureBoxFillPattern.Width, pictureBoxFillPattern.Height);




            // Same steps as for the surface pattern, using the cut pattern colour and element.
            buttonCutPatternColor.Text = RevitVersionFuncs.GetCutPatternColor(m).Red.ToString() + "," +
                RevitVersionFuncs.GetCutPatternColor(m).Green.ToString() + "," +
                RevitVersionFuncs.GetCutPatternColor(m).Blue.ToString();
            buttonCutPatternColor.BackColor = ToColor(RevitVersionFuncs.GetCutPatternColor(m));
            buttonCutPatternColor.ForeColor = ReverseColor(buttonCutPatternColor.BackColor);

            FillPattern cutFp = null;
            FillPatternElement cutFpe = RevitVersionFuncs.GetCutPatternWithMaterial(m, m_doc);
            if (cutFpe != null)
            {
                cutFp = cutFpe.GetFillPattern();
            }
            pictureBoxCutPattern.Image = FillPatternDrawingKit.CreateFillPatternImage(
                cutFp, pictureBoxCutPattern.Width, pictureBoxCutPattern.Height);
        }

        /// <summary>
        /// 将Color转换为RevitColor类型
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>

        private Color FromColor(System.Drawing.Color c)
        {
            // Converts a System.Drawing colour to a Revit Color. Only RGB is carried over and
            // alpha is dropped.
            return new Color(c.R, c.G, c.B);
        }

        /// <summary>
        /// 将RevitColor转换为Rdcolor类型
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private System.Drawing.Color ToColor(Color c)
        {
            // Converts a Revit Color to a System.Drawing colour with full alpha, as the
            // three-argument FromArgb gives.
            return System.Drawing.Color.FromArgb(c.Red, c.Green, c.Blue);
        }

        /// <summary>
        /// 自动适应颜色，如果颜色接近灰色，那么自动将颜色改为黑色，否则，将其颜色反色作为文字的颜色
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private System.Drawing.Color ReverseColor(System.Drawing.Color c)
        {
            // Treats a colour as mid-grey when every channel lies in 124..132. There the inverse
            // would be grey as well, so black is used for contrast.
            if (Math.Abs(c.R - 128) < 5 && Math.Abs(c.G - 128) < 5 && Math.Abs(c.B - 128) < 5)
            {
                //认为颜色是灰色，那么改为黑色
                return System.Drawing.Color.Black;
            }
            else
            {
                // Subtracting the packed ints turns each RGB channel into 255 minus the original
                // with no borrow between bytes. For example (200,50,10) becomes (55,205,245).
                return System.Drawing.Color.FromArgb(System.Drawing.Color.FromArgb(255, 255, 255).ToArgb() - c.ToArgb());
            }
        }

        /// <summary>
        /// 改变背景颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonBackgroundColor_Click(object sender, EventArgs e)
        {
            if (listBoxMaterial.SelectedItems.Count != 1)
            {
                return;
            }

            int index = listBoxMaterial.SelectedItems[0].Index;
            Material m = m_list[index];

            // The initial value only satisfies the ref parameter. SelectColor overwrites it only
            // when the user confirms.
            System.Drawing.Color c = System.Drawing.Color.Black;
            if (SelectColor(ToColor(m.Color), ref c))
            {
                try
                {
                    // If setting the colour throws, the exception is ignored and the panel is not
                    // refreshed.
                    m.Color = FromColor(c);
                    RefreshSelectedListItem();
                }
                catch (System.Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// 改变表面图案颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSurfacePatternColor_Click(object sender, EventArgs e)
        {
            if (listBoxMaterial.SelectedItems.Count != 1)
            {
                return;
            }

            int index = listBoxMaterial.SelectedItems[0].Index;
            Material m = m_list[index];

            System.Drawing.Color c = System.Drawing.Color.Black;
            if (SelectColor(ToColor(RevitVersionFuncs.GetSurfacePatternColor(m)), ref c))
            {
                try
                {
                    // The helper takes the material by ref and sets its surface pattern colour,
                    // then the panel is redrawn.
                    RevitVersionFuncs.SetSurfacePatternColor(ref m, FromColor(c));
                    RefreshSelectedListItem();
                }
                catch (System.Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// 改变截面图案颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCutPatternColor_Click(object sender, EventArgs e)
        {
            if (listBoxMaterial.SelectedItems.Count != 1)
            {
                return;
            }

            int index = listBoxMaterial.SelectedItems[0].Index;
            Material m = m_list[index];

            System.Drawing.Color c = System.Drawing.Color.Black;
            if (SelectColor(ToColor(RevitVersionFuncs.GetCutPatternColor(m)), ref c))
            {
                try
                {
                    // Cut pattern counterpart of the surface colour edit above.
                    RevitVersionFuncs.SetCutPatternColor(ref m, FromColor(c));
                    RefreshSelectedListItem();
                }
                catch (System.Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// This button is hidden in the designer. On success the whole list is rebuilt, and the
        /// selection goes back to the m_oldMaterialName match rather than the new material.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            try
            {
                // Always uses the same fixed name. Any exception returns without refreshing.
                Material.Create(m_doc, "新建材质");
            }
            catch (System.Exception ex)
            {
                return;
            }

            RefreshListView();
        }

        private void buttonDup_Click(object sender, EventArgs e)
        {
            if (listBoxMaterial.SelectedItems.Count != 1)
            {
                return;
            }

            int index = listBoxMaterial.SelectedItems[0].Index;
            Material m = m_list[index];

            try
            {
                // The copy gets the same fixed name as buttonNew uses. A failure returns without
                // refreshing.
                m.Duplicate("新建材质");
            }
            catch (System.Exception ex)
            {
                return;
            }

            RefreshListView();
        }

        private bool SelectColor(System.Drawing.Color oldColor, ref System.Drawing.Color newColor)
        {
            // Opens the full colour picker with the current colour preselected. newColor is
            // written, and true returned, only on OK.
            ColorDialog cd = new ColorDialog();
            cd.AllowFullOpen = true;
            cd.FullOpen = true;
            cd.ShowHelp = false;
            cd.Color = oldColor;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                newColor = cd.Color;
                return true;
            }
            else
            {
                return false;
            }

        }

        private void MaterialManageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A Cancel result, from the Cancel button or Escape through CancelButton, closes
            // without any check.
            if (DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }

            // Blocks an OK close with nothing selected, which guarantees SelectedMaterialId has an
            // item to read.
            if (listBoxMaterial.SelectedItems.Count == 0)
            {
                MessageBox.Show("请选择一个材质！", "清选择");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Lets the user pick a surface pattern, with the current one passed in as the starting
        /// choice.
        /// </summary>
        private void pictureBoxOn_Click(object sender, EventArgs e)
        {
            if (listBoxMaterial.SelectedItems.Count != 1)
            {
                return;
            }

            int index = listBoxMaterial.SelectedItems[0].Index;
            Material m = m_list[index];

            FillPattern fp = null;
            FillPatternElement fpe = RevitVersionFuncs.GetSurfacePatternWithMaterial(m, m_doc);
            if (fpe != null)
            {
                fp = fpe.GetFillPattern();
            }

            FillPatternListForm f = new FillPatternListForm(m_doc, fp);
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    FillPattern pattern = f.SelectedFillPattern();

                    // With no existing pattern element, a new FillPatternElement is created and
                    // assigned to the material. Otherwise the existing element's pattern is
                    // replaced in place, which changes it for whatever else references that
                    // element.
                    if (fpe == null)
                    {
                        fpe = FillPatternElement.Create(m_doc, pattern);
                        RevitVersionFuncs.SetSurfacePattern(fpe, ref m);
                    }
                    else
                    {
                        fpe.SetFillPattern(pattern);
                    }

                    RefreshSelectedListItem();
                }
                catch (System.Exception ex)
                {
                    string message = ex.Message;
                }
            }
        }

        /// <summary>
        /// Cut pattern counterpart of pictureBoxOn_Click: it reads, creates or overwrites the cut
        /// pattern element the same way.
        /// </summary>
        private void pictureBoxCutPattern_Click(object sender, EventArgs e)
        {
            if (listBoxMaterial.SelectedItems.Count != 1)
            {
                return;
            }

            int index = listBoxMaterial.SelectedItems[0].Index;
            Material m = m_list[index];

            FillPattern fp = null;
            FillPatternElement fpe = RevitVersionFuncs.GetCutPatternWithMaterial(m, m_doc);
            if (fpe != null)
            {
                fp = fpe.GetFillPattern();
            }

            FillPatternListForm f = new FillPatternListForm(m_doc, fp);
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    FillPattern pattern = f.SelectedFillPattern();

                    if (fpe == null)
                    {
                        fpe = FillPatternElement.Create(m_doc, pattern);
                        RevitVersionFuncs.SetCutPattern(fpe, ref m);
                    }
                    else
                    {
                        fpe.SetFillPattern(pattern);
                    }
                    RefreshSelectedListItem();
                }
                catch (System.Exception ex)
                {
                    string message = ex.Message;
                }
            }
        }
    }
}
