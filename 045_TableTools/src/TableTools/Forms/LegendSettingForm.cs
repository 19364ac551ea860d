/*
 * Runs a dialog that lets the user pick a door or window family and one of its types from the
 * active Revit document, plus a view-type index and a positive zoom factor, and shows a 100×100
 * preview of the chosen type. The constructor gathers the door and window families once. After
 * that, changes cascade: a radio button refills the family combo, selecting a family refills the
 * type combo, and selecting a type redraws the preview. The Load handler pushes the stored fields
 * back into the controls in that same order, and callers read the properties and SelectedSymbol
 * once the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using TableTools.Utilities;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Forms
{
    public partial class LegendSettingForm : Form
    {
        private ExternalCommandData cmdData;

        private List<Family> doorFamilies;

        private List<Family> windowFamilies;

        /// <summary>
        /// Starts at 1 in the constructor, which is the second item of cmbViewType once Load
        /// applies it.
        /// </summary>
        private int selectedViewType;

        private bool isDoor;

        /// <summary>
        /// The next two fields stay at 0 unless a caller sets them before the dialog loads; the
        /// combo handlers overwrite them on every selection.
        /// </summary>
        private int selectedFamilyIndex;

        private int selectedSymbolIndex;

        public int SelectedViewType
        {
            get { return this.selectedViewType; }
            set { this.selectedViewType = value; }
        }

        public bool IsDoor
        {
            get { return this.isDoor; }
            set { this.isDoor = value; }
        }

        public int SelectedFamilyIndex
        {
            get { return this.selectedFamilyIndex; }
            set { this.selectedFamilyIndex = value; }
        }

        public int SelectedSymbolIndex
        {
            get { return this.selectedSymbolIndex; }
            set { this.selectedSymbolIndex = value; }
        }

        public double ZoomScale
        {
            get
            {
                // Throws on text that cannot be parsed; txtZoom_Validating only stops focus
                // leaving the box while the text is unparsable or not above zero.
                return double.Parse(this.txtZoom.Text);
            }
        }

        /// <summary>
        /// Reads the combo selections rather than the stored index fields, so it reflects what is
        /// on screen. It returns null when the chosen category has no families, or when the type
        /// index matches no position (for example -1 with nothing selected).
        /// </summary>
        public FamilySymbol SelectedSymbol()
        {
            FamilySymbol symbol = null;
            int familyIndex = this.cmbFamily.SelectedIndex;
            int symbolIndex = this.cmbSymbol.SelectedIndex;
            List<FamilySymbol> symbols = null;
            if (this.rbtnDoor.Checked)
            {
                if (this.doorFamilies.Count < 1)
                {
                    return null;
                }
                symbols = this.doorFamilies[familyIndex].GetSymbols();
            }
            else
            {
                if (this.windowFamilies.Count < 1)
                {
                    return null;
                }
                symbols = this.windowFamilies[familyIndex].GetSymbols();
            }
            int index = 0;
            // Walks the list to the position equal to the type combo's index, which works because
            // FillSymbolList adds names in this same enumeration order.
            foreach (FamilySymbol item in symbols)
            {
                if (index == symbolIndex)
                {
                    symbol = item;
                }
                index++;
            }
            return symbol;
        }

        public LegendSettingForm(ExternalCommandData CmdData)
        {
            this.doorFamilies = new List<Family>();
            this.windowFamilies = new List<Family>();
            this.selectedViewType = 1;
            this.isDoor = true;
            this.cmdData = CmdData;
            this.InitializeComponent();
            this.LoadFamilies();
        }

        /// <summary>
        /// Switching radios raises CheckedChanged on both buttons. The one turning off sets isDoor
        /// to the opposite of its own kind, and the one turning on sets the same value and refills
        /// the lists, so both paths leave isDoor matching the checked button.
        /// </summary>
        private void rbtnDoor_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbtnDoor.Checked)
            {
                this.isDoor = true;
                this.FillFamilyList(true);
                return;
            }
            this.isDoor = false;
        }

        private void rbtnWindow_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbtnWindow.Checked)
            {
                this.isDoor = false;
                this.FillFamilyList(false);
                return;
            }
            this.isDoor = true;
        }

        private void cmbFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.selectedFamilyIndex = this.cmbFamily.SelectedIndex;
            this.FillSymbolList();
        }

        /// <summary>
        /// Makes two passes over every Family element in the active document, one for doors and one
        /// for windows. Any family whose category lookup returns null is skipped.
        /// </summary>
        private void LoadFamilies()
        {
            foreach (Family family in new FilteredElementCollector(this.cmdData.Application.ActiveUIDocument.Document).OfClass(typeof(Family)))
            {
                if (family != null)
                {
                    Category category = Assist.RevitVersionFuncs.GetFamilyCategory(family);
                    if (category != null)
                    {
                        if ((int)BuiltInCategory.OST_Doors == category.Id.IntegerValue)
                        {
                            this.doorFamilies.Add(family);
                        }
                    }
                }
            }
            foreach (Family family in new FilteredElementCollector(this.cmdData.Application.ActiveUIDocument.Document).OfClass(typeof(Family)))
            {
                if (family != null)
                {
                    Category category = Assist.RevitVersionFuncs.GetFamilyCategory(family);
                    if (category != null)
                    {
                        if (BuiltInCategory.OST_Windows == (BuiltInCategory)category.Id.IntegerValue)
                        {
                            this.windowFamilies.Add(family);
                        }
                    }
                }
            }
        }

        private void FillFamilyList(bool door)
        {
            // Setting SelectedIndex to 0 below raises cmbFamily_SelectedIndexChanged, which fills
            // the type combo and then the preview. When the category has no families, nothing is
            // selected and the type combo is not refilled.
            this.cmbFamily.Items.Clear();
            List<Family> families = null;
            if (door)
            {
                families = this.doorFamilies;
            }
            else
            {
                families = this.windowFamilies;
            }
            foreach (Family family in families)
            {
                this.cmbFamily.Items.Add(family.Name);
            }
            if (this.cmbFamily.Items.Count > 0)
            {
                this.cmbFamily.SelectedIndex = 0;
            }
        }

        private void FillSymbolList()
        {
            this.cmbSymbol.Items.Clear();
            int familyIndex = this.cmbFamily.SelectedIndex;
            List<FamilySymbol> symbols = null;
            if (this.rbtnDoor.Checked)
            {
                symbols = this.doorFamilies[familyIndex].GetSymbols();
            }
            else
            {
                symbols = this.windowFamilies[familyIndex].GetSymbols();
            }
            foreach (FamilySymbol symbol in symbols)
            {
                this.cmbSymbol.Items.Add(symbol.Name);
            }
            if (this.cmbSymbol.Items.Count > 0)
            {
                this.cmbSymbol.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The preview box is left unchanged when no type is resolved or when Revit throws while
        /// rendering the preview image.
        /// </summary>
        private void UpdatePreview()
        {
            Size size = new Size(100, 100);
            Bitmap image = new Bitmap(size.Width, size.Height);
            FamilySymbol symbol = this.SelectedSymbol();
            if (symbol == null)
            {
                return;
            }
            try
            {
                image = symbol.GetPreviewImage(size);
            }
            catch (Exception)
            {
                return;
            }
            this.picPreview.Image = image;
        }

        private void cmbSymbol_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.selectedSymbolIndex = this.cmbSymbol.SelectedIndex;
            this.UpdatePreview();
        }

        private void LegendSettingForm_Load(object sender, EventArgs e)
        {
            // The guards keep stored indices past the end of a list from being assigned. Order
            // matters here: each assignment can fill the list that the next check reads.
            if (this.selectedViewType < this.cmbViewType.Items.Count)
            {
                this.cmbViewType.SelectedIndex = this.selectedViewType;
            }
            // When isDoor is true and the door radio was not yet checked, this raises
            // rbtnDoor_CheckedChanged, which fills the family list and the type list before the
            // stored indices below are applied.
            this.rbtnDoor.Checked = this.isDoor;
            if (this.selectedFamilyIndex < this.cmbFamily.Items.Count)
            {
                this.cmbFamily.SelectedIndex = this.selectedFamilyIndex;
            }
            if (this.selectedSymbolIndex < this.cmbSymbol.Items.Count)
            {
                this.cmbSymbol.SelectedIndex = this.selectedSymbolIndex;
            }
            this.txtZoom.Text = "1";
        }

        private void cmbViewType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.selectedViewType = this.cmbViewType.SelectedIndex;
        }

        private void txtZoom_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Any text that cannot be parsed, and any value the geometry helper judges ≤ 0,
                // ends up in the catch. For example "abc", "0" and "-2" are rejected, while "1.5"
                // passes.
                if (Geometry.Lessthan_Or_Equal(double.Parse(this.txtZoom.Text), 0))
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("请输入有效的数字", "提示");
                // Cancelling the event keeps focus in the zoom box until the text is valid.
                e.Cancel = true;
                return;
            }
        }
    }
}
