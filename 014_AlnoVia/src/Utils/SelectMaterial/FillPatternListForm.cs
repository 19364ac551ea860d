/*
 * Picker dialog that lists the fill patterns of a Revit document, with a name and a preview image
 * per row. On Load it collects every FillPatternElement, keeps the first pattern of each name,
 * sorts them by name, builds one row per pattern in that order, and preselects the row matching
 * the pattern passed in. The closing handler refuses to close without a selection unless the
 * result is Cancel. The caller then reads the choice through SelectedFillPattern, which relies on
 * row index matching list index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

namespace AlnoVia.Utils.SelectMaterial
{
    public class FillPatternListForm : System.Windows.Forms.Form
    {
        Autodesk.Revit.DB.Document currentDoc;
        /// <summary>
        /// Patterns in display order: row i of the grid shows element i.
        /// </summary>
        List<FillPattern> fillPatternList;
        FillPattern currentFillPattern;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView fillPatternListView;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn fillPatternName;
        private System.Windows.Forms.DataGridViewImageColumn fillPatternImage;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FillPatternListForm(Document doc, FillPattern currentFillPattern)
        {            
            fillPatternList = new List<FillPattern>();
            this.currentDoc = doc;
            this.currentFillPattern = currentFillPattern;
            InitializeComponent();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillPatternListFormLoad(object sender, EventArgs e)
        {
            InitFillPatternList();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FillPattern SelectedFillPattern()
        {
            // Throws if no row is selected. The closing handler ensures a selection only when the
            // dialog closes with a result other than Cancel.
            int nIdx = fillPatternListView.SelectedRows[0].Index;
            return fillPatternList[nIdx];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitFillPatternList()
        {
            FilteredElementCollector collector = new FilteredElementCollector(currentDoc);
            IList<Element> fillPatternElements = collector.OfClass(typeof(FillPatternElement)).ToElements();
            fillPatternList.Clear();
            fillPatternListView.Rows.Clear();

            int nSelect = -1;
            int nRow = 0;
            foreach (Element element in fillPatternElements)
            {
                FillPatternElement fillPatternElement = (element as FillPatternElement);
                FillPattern tempFillPattern = fillPatternElement.GetFillPattern();

                // Names are compared with string.CompareTo, which is culture-sensitive. When
                // several elements share a name, the first one collected is kept and the others
                // are dropped.
                if (fillPatternList.FindIndex(fp => fp.Name.CompareTo(tempFillPattern.Name) == 0) == -1)
                {
                    fillPatternList.Add(tempFillPattern);
                }
            }
            fillPatternList.Sort(new FillPatternComparer());

            foreach (FillPattern fillPattern in fillPatternList)
            {
                DataGridViewRow dataRow = new DataGridViewRow();
                dataRow.Height = 40;

                DataGridViewTextBoxCell textCell = new DataGridViewTextBoxCell();
                textCell.Value = fillPattern.Name;
                dataRow.Cells.Add(textCell);

                DataGridViewImageCell imageCell = new DataGridViewImageCell();
                // The preview is drawn at the column's width and the 40-pixel row height. An image
                // already cached under the same name is reused at its stored size.
                imageCell.Value = FillPatternDrawingKit.CreateFillPatternImage(fillPattern, fillPatternImage.Width, dataRow.Height); 
                dataRow.Cells.Add(imageCell);

                fillPatternListView.Rows.Add(dataRow);
                if (null != currentFillPattern)
                {
                    // If more than one row matches, the last one is selected.
                    if (fillPattern.IsEqual(currentFillPattern))
                    {
                        nSelect = nRow;
                    }
                }
                nRow++;
            }

            if (-1 != nSelect)
            {
                fillPatternListView.Rows[nSelect].Selected = true;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillPatternListFormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, from the button or from the Escape key through CancelButton, closes without
            // needing a selection.
            if (DialogResult == DialogResult.Cancel)
            {
                return;
            }
            if (0 == fillPatternListView.SelectedRows.Count)
            {
                System.Windows.Forms.MessageBox.Show("Please select at least one type, or press 'Cancel' to exit.", "Waning");
                e.Cancel = true;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: single full-row selection, read-only columns, and the Load and
        /// FormClosing handlers wired to this form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FillPatternListForm));
            this.fillPatternListView = new System.Windows.Forms.DataGridView();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.fillPatternName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fillPatternImage = new System.Windows.Forms.DataGridViewImageColumn();
            ((System.ComponentModel.ISupportInitialize)(this.fillPatternListView)).BeginInit();
            this.SuspendLayout();
            // 
            // fillPatternListView
            // 
            this.fillPatternListView.AllowUserToAddRows = false;
            this.fillPatternListView.AllowUserToDeleteRows = false;
            this.fillPatternListView.AllowUserToResizeColumns = false;
            this.fillPatternListView.AllowUserToResizeRows = false;
            this.fillPatternListView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.fillPatternListView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fillPatternListView.ColumnHeadersHeight = 24;
            this.fillPatternListView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.fillPatternListView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.fillPatternName,
            this.fillPatternImage});
            this.fillPatternListView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.fillPatternListView.GridColor = System.Drawing.SystemColors.ControlLight;
            this.fillPatternListView.Location = new System.Drawing.Point(10, 12);
            this.fillPatternListView.MultiSelect = false;
            this.fillPatternListView.Name = "fillPatternListView";
            this.fillPatternListView.RowHeadersVisible = false;
            this.fillPatternListView.RowTemplate.Height = 20;
            this.fillPatternListView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.fillPatternListView.Size = new System.Drawing.Size(225, 283);
            this.fillPatternListView.StandardTab = true;
            this.fillPatternListView.TabIndex = 26;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(131, 306);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 28;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(40, 306);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 27;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // fillPatternName
            // 
            this.fillPatternName.HeaderText = "Name";
            this.fillPatternName.Name = "fillPatternName";
            this.fillPatternName.ReadOnly = true;
            this.fillPatternName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // fillPatternImage
            // 
            this.fillPatternImage.HeaderText = "Pattern";
            this.fillPatternImage.Name = "fillPatternImage";
            this.fillPatternImage.ReadOnly = true;
            // 
            // FillPatternListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(246, 341);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.fillPatternListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FillPatternListForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fill Patterns";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FillPatternListFormClosing);
            this.Load += new System.EventHandler(this.FillPatternListFormLoad);
            ((System.ComponentModel.ISupportInitialize)(this.fillPatternListView)).EndInit();
            this.ResumeLayout(false);
        }
    }
    /// <summary>
    /// Orders patterns by Name with the culture-sensitive string.CompareTo, for the list sort.
    /// </summary>
    public class FillPatternComparer : IComparer<FillPattern>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(FillPattern lhv, FillPattern rhv)
        {
            return lhv.Name.CompareTo(rhv.Name);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FillPatternComparer()
        {            
        }
    }
}
