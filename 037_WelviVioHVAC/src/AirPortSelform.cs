/*
 * Dialog that helps choose an air terminal family type for a given total airflow in a Revit
 * document. The constructor fills the category combo from HVACDataReader, restores the last inputs
 * from UserSetting, then puts the passed airflow into the total box. TextChanged handlers keep
 * total airflow, terminal count and per-terminal airflow consistent, and the form's MouseDown
 * picks whether the count or the per-terminal airflow is the editable input. Search lists family
 * types whose airflow parameter lies strictly within 20% of the per-terminal share, and selecting
 * one shows its image and parameters. OK exposes the chosen category, family and type through
 * public fields; Pick exposes only the category.
 */
namespace WelviVio.HVAC
{
    using WelviVio.Controls;
    using WelviVio.DataModel;
    using WelviVio.LIB;
    using WelviVio.LIB.HYControls;
    using WeldeRex;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Convert = System.Convert;

    public class AirPortSelForm : Form
    {
        private GroupBox groupBoxResults;
        private ComboBox comboAirPortType;
        private HYTextBox txtCount;
        private HYTextBox txtAirVolume;
        private Label labelCount;
        private Label labelAirVolume;
        private Label labelType;
        private Label labelSingleVolume;
        private HYTextBox txtSingleVolume;
        private PropertyGrid propertyGrid;
        private PictureBox pictureBox;
        private HYTextBox txtSingleVolumeSpare;
        private Button btnSearch;
        private IContainer components;
        private Button btnCancel;
        private Button btnPick;
        private ListBox listFamilies;
        private Button btnOk;
        private HVACDataReader dataReader;
        /// <summary>
        /// Last values parsed from the text boxes by the handlers and the search; they are
        /// re-parsed from the boxes on every use.
        /// </summary>
        private double totalAirVolume;
        private int airPortCount;
        private double singleAirVolume;
        /// <summary>
        /// Families from the latest search, which ShowFamilyInfo searches by name. It starts empty,
        /// so ShowFamilyInfo returns false before any search.
        /// </summary>
        private List<DbFamily> families;
        /// <summary>
        /// OK and Pick both set the category. Only OK sets family and type, and sets them empty
        /// when nothing is selected.
        /// </summary>
        public string strAirPortType;
        public string strFamilyName;
        public string strFamilyType;
        /// <summary>
        /// Rebuilt by ShowFamilyInfo on each selection and then bound to propertyGrid.
        /// </summary>
        private HYPropertys properties;
        private ToolTip toolTip;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AirPortSelForm(Autodesk.Revit.DB.Document docArgu, double airVolumeArgu)
        {
            MIvPKmfamYOr69gkAT.pLgIDRd3SOTrwHbk3r.UqFq30hz3iv0h();
            this.families = new List<DbFamily>();
            this.InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            base.MouseDown += new MouseEventHandler(this.AirPortSelForm_MouseDown);
            // The reader is bound to the document passed in and supplies the categories, families
            // and symbol parameters used throughout the dialog.
            this.dataReader = new HVACDataReader(docArgu);
            // Categories are loaded before LoadSettings so that the saved category can match an
            // entry when it is selected by value.
            this.LoadAirPortTypes();
            this.LoadSettings();
            // This runs after LoadSettings, so the caller's airflow replaces the saved one. The
            // assignment fires txtAirVolume_TextChanged, which recomputes the per-terminal airflow
            // from the restored count.
            this.txtAirVolume.Text = Convert.ToString(airVolumeArgu);
            this.toolTip.ShowAlways = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadAirPortTypes()
        {
            foreach (string str in this.dataReader.GetFamilySort(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(942)))
            {
                this.comboAirPortType.Items.Add(str);
            }
            // Selecting the first category keeps SelectedItem non-null for search and save. With
            // no categories, setting index 0 throws.
            this.comboAirPortType.SelectedIndex = 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnPick_Click(object sender, EventArgs e)
        {
            this.SaveSettings();
            this.strAirPortType = this.comboAirPortType.SelectedItem.ToString();
            // Yes rather than OK lets the caller tell Pick apart from OK. The family and type
            // fields keep their previous values.
            base.DialogResult = DialogResult.Yes;
            base.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Results are cleared first, so a failed parse below leaves an empty list rather than
            // stale entries.
            this.listFamilies.Items.Clear();
            this.totalAirVolume = Convert.ToDouble(this.txtAirVolume.Text);
            // Convert.ToInt16 caps the count at 32767. A count of 0 makes the share infinite, so
            // no symbol matches.
            this.airPortCount = Convert.ToInt16(this.txtCount.Text);
            double volumePerTerminal = this.totalAirVolume / ((double) this.airPortCount);
            this.families = this.dataReader.GetFamilyAllInfoList(this.comboAirPortType.SelectedItem.ToString());
            if (this.families != null)
            {
                foreach (DbFamily family in this.families)
                {
                    List<string> symbols = family.Symbols;
                    // Orders each family's symbols with ListSortByNumber so the results appear in
                    // that order.
                    symbols.Sort(new ListSortByNumber());
                    foreach (string symbolName in symbols)
                    {
                        foreach (DbParameter parameter in this.dataReader.GetSymbolParameter(family, symbolName))
                        {
                            // Parameters with no definition or a blank value are skipped;
                            // ShowFamilyInfo applies the same filter.
                            if (((parameter.ParamDefinition != null) && (parameter.Value != null)) && ("" != parameter.Value.ToString().Trim()))
                            {
                                if (parameter.ParamDefinition.Name == I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(950))
                                {
                                    double symbolVolume = Convert.ToDouble(parameter.Value);
                                    // Both bounds are strict. With total 1200 and count 4 the
                                    // share is 300, so symbols rated 240 or 360 are rejected and
                                    // anything in between is accepted.
                                    if ((volumePerTerminal * 0.8) < symbolVolume)
                                    {
                                        if (symbolVolume < (volumePerTerminal * 1.2))
                                        {
                                            // Each entry is the family name, a separator string
                                            // and the symbol name. The selection handlers recover
                                            // the parts by splitting at the last backslash.
                                            this.listFamilies.Items.Add(family.Name + I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(958) + symbolName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (this.listFamilies.Items.Count != 0)
                {
                    // Selecting the first hit fires listFamilies_SelectedIndexChanged, so its
                    // image and parameters appear at once.
                    this.listFamilies.SelectedItem = this.listFamilies.Items[0];
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Inputs are saved even when nothing is selected, and SaveSettings fills any blank
            // boxes with defaults.
            this.SaveSettings();
            this.strAirPortType = this.comboAirPortType.SelectedItem.ToString();
            // With no selection, family and type become empty. The button's DialogResult of OK
            // still closes the dialog with OK.
            if (this.listFamilies.SelectedItem == null)
            {
                this.strFamilyName = "";
                this.strFamilyType = "";
                base.Close();
            }
            else
            {
                string str = this.listFamilies.SelectedItem.ToString();
                // Earlier backslashes stay in the family name: "A\B\C" gives family "A\B" and type
                // "C".
                int index = str.LastIndexOf('\\');
                this.strFamilyName = str.Remove(index);
                this.strFamilyType = str.Remove(0, index + 1);
                base.Close();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void listFamilies_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((this.listFamilies.SelectedItem != null) && (this.listFamilies.SelectedItem.ToString() != ""))
            {
                string str = this.listFamilies.SelectedItem.ToString();
                int index = str.LastIndexOf('\\');
                string name = str.Remove(index);
                string symbolType = str.Remove(0, index + 1);
                // The grid is rebound only when ShowFamilyInfo finds the family; otherwise it
                // keeps showing the previous properties.
                if (this.ShowFamilyInfo(name, symbolType))
                {
                    this.propertyGrid.SelectedObject = this.properties;
                }
            }
            else
            {
                // A change to no selection, or to blank text, shows an information message instead
                // of updating the preview.
                MessageBox.Show(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(964), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(980), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ShowFamilyInfo(string familyName, string symbolType)
        {
            // Returns false when the last search returned no families, leaving the image and grid
            // untouched.
            if (this.families.Count == 0)
            {
                return false;
            }
            DbFamily family = null;
            // The first family whose name matches exactly is used.
            foreach (DbFamily family2 in this.families)
            {
                if (family2.Name == familyName)
                {
                    family = family2;
                    break;
                }
            }
            if (family == null)
            {
                return false;
            }
            if (this.listFamilies.SelectedItem != null)
            {
                Image image = family.Image;
                this.pictureBox.Image = image;
                List<DbParameter> parameters = this.dataReader.GetSymbolParameter(family, symbolType);
                this.properties = new HYPropertys();
                // The array is sized for all parameters, but the index advances only for kept
                // ones. Only filled slots are added to properties.
                HYProperty[] propertyArray = new HYProperty[parameters.Count];
                int index = 0;
                foreach (DbParameter parameter in parameters)
                {
                    propertyArray[index] = new HYProperty();
                    if (((parameter.ParamDefinition != null) && (parameter.Value != null)) && ("" != parameter.Value.ToString().Trim()))
                    {
                        propertyArray[index].Name = parameter.ParamDefinition.Name;
                        propertyArray[index].Description = parameter.ParamDefinition.Name;
                        // Value and unit are joined with a looked-up separator into a single
                        // display string, so the grid shows text rather than numbers.
                        propertyArray[index].Value = parameter.Value + I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(992) + parameter.ParamDefinition.Unit;
                        propertyArray[index].Category = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(998);
                        this.properties.Add(propertyArray[index]);
                        index++;
                    }
                }
            }
            // Returns true once the family is found, even if no properties were built because the
            // selection was null.
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtSingleVolume_TextChanged(object sender, EventArgs e)
        {
            // Acts only while this box is the input. When txtCount is the input, its handler
            // writes this box, and this guard stops the change from echoing back.
            if (this.txtSingleVolume.Enabled)
            {
                if (string.IsNullOrEmpty(this.txtAirVolume.Text) || string.IsNullOrEmpty(this.txtSingleVolume.Text))
                {
                    return;
                }
                this.totalAirVolume = Convert.ToDouble(this.txtAirVolume.Text);
                this.singleAirVolume = Convert.ToDouble(this.txtSingleVolume.Text);
                // The count is the ceiling of total over per-terminal airflow: 1000 / 300 gives 3
                // with remainder 100, so 4. Writing txtCount then does nothing there while
                // txtCount is disabled.
                this.airPortCount = (int) (this.totalAirVolume / this.singleAirVolume);
                if ((this.totalAirVolume % this.singleAirVolume) != 0.0)
                {
                    this.airPortCount++;
                }
                this.txtCount.Text = Convert.ToString(this.airPortCount);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtCount_TextChanged(object sender, EventArgs e)
        {
            // Mirror of txtSingleVolume_TextChanged: only the enabled box drives the other, so the
            // two never rewrite each other.
            if (this.txtCount.Enabled)
            {
                if (string.IsNullOrEmpty(this.txtAirVolume.Text) || string.IsNullOrEmpty(this.txtCount.Text))
                {
                    return;
                }
                this.totalAirVolume = Convert.ToDouble(this.txtAirVolume.Text);
                this.airPortCount = Convert.ToInt16(this.txtCount.Text);
                // The share is not rounded: 1000 over 3 writes the full double text 333.33….
                this.singleAirVolume = this.totalAirVolume / ((double) this.airPortCount);
                this.txtSingleVolume.Text = Convert.ToString(this.singleAirVolume);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtAirVolume_TextChanged(object sender, EventArgs e)
        {
            // Whichever box is the input, a new total keeps the count and recomputes the share;
            // for example, 1200 with count 4 writes 300.
            if (string.IsNullOrEmpty(this.txtAirVolume.Text) || string.IsNullOrEmpty(this.txtCount.Text))
            {
                return;
            }
            if (this.txtCount.Enabled)
            {
                this.totalAirVolume = Convert.ToDouble(this.txtAirVolume.Text);
                this.airPortCount = Convert.ToInt16(this.txtCount.Text);
                this.singleAirVolume = this.totalAirVolume / ((double) this.airPortCount);
                this.txtSingleVolume.Text = Convert.ToString(this.singleAirVolume);
            }
            else
            {
                this.totalAirVolume = Convert.ToDouble(this.txtAirVolume.Text);
                this.airPortCount = Convert.ToInt16(this.txtCount.Text);
                this.singleAirVolume = this.totalAirVolume / ((double) this.airPortCount);
                this.txtSingleVolume.Text = Convert.ToString(this.singleAirVolume);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveSettings()
        {
            // Everything is stored under one section key, the same looked-up string used as the
            // form's Name. There is one entry per input plus two Enabled flags recording which box
            // is the input.
            DataModel.UserSetting setting = new DataModel.UserSetting();
            setting.WriteValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1116), this.comboAirPortType.SelectedItem.ToString());
            // Blank boxes are filled with the defaults that LoadSettings uses, so no saved value
            // is empty. These assignments also fire the TextChanged handlers.
            if (string.IsNullOrEmpty(this.txtAirVolume.Text))
            {
                this.txtAirVolume.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1142);
            }
            setting.WriteValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1154), this.txtAirVolume.Text);
            if (string.IsNullOrEmpty(this.txtCount.Text))
            {
                this.txtCount.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1172);
            }
            setting.WriteValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1178), this.txtCount.Text);
            if (string.IsNullOrEmpty(this.txtSingleVolume.Text))
            {
                this.txtSingleVolume.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1194);
            }
            setting.WriteValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1204), this.txtSingleVolume.Text);
            // The flags are saved as Boolean text so LoadSettings can read them back with
            // Convert.ToBoolean.
            setting.WriteValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1222), this.txtCount.Enabled.ToString());
            setting.WriteValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1250), this.txtSingleVolume.Enabled.ToString());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadSettings()
        {
            DataModel.UserSetting setting = new DataModel.UserSetting();
            // The text assignments below run under the designer's Enabled states: count editable,
            // per-terminal not. So restoring the count recomputes the per-terminal box before the
            // saved per-terminal value overwrites it.
            this.comboAirPortType.SelectedItem = setting.GetValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1116));
            this.txtAirVolume.Text = setting.GetValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1154));
            if (string.IsNullOrEmpty(this.txtAirVolume.Text))
            {
                this.txtAirVolume.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1142);
            }
            this.txtCount.Text = setting.GetValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1178));
            if (string.IsNullOrEmpty(this.txtCount.Text))
            {
                this.txtCount.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1172);
            }
            this.txtSingleVolume.Text = setting.GetValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1204));
            if (string.IsNullOrEmpty(this.txtSingleVolume.Text))
            {
                this.txtSingleVolume.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1194);
            }
            // Input mode is restored last so the assignments above use the designer's handler
            // guards. Convert.ToBoolean gives false for null and throws on other non-Boolean text.
            this.txtCount.Enabled = Convert.ToBoolean(setting.GetValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1222)));
            this.txtSingleVolume.Enabled = Convert.ToBoolean(setting.GetValue(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1250)));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AirPortSelForm_MouseDown(object sender, MouseEventArgs e)
        {
            // The form hit-tests each box's rectangle itself, with inclusive edges, because a
            // disabled box raises no mouse events of its own. Clicking over a box makes it the
            // input and disables the other.
            if ((e.Button == MouseButtons.Left) && (e.Clicks >= 1))
            {
                if (((e.X >= this.txtCount.Location.X) && (e.X <= (this.txtCount.Location.X + this.txtCount.Size.Width))) && ((e.Y >= this.txtCount.Location.Y) && (e.Y <= (this.txtCount.Location.Y + this.txtCount.Size.Height))))
                {
                    this.txtCount.Enabled = true;
                    this.txtSingleVolume.Enabled = false;
                }
                if (((e.X >= this.txtSingleVolume.Location.X) && (e.X <= (this.txtSingleVolume.Location.X + this.txtSingleVolume.Size.Width))) && ((e.Y >= this.txtSingleVolume.Location.Y) && (e.Y <= (this.txtSingleVolume.Location.Y + this.txtSingleVolume.Size.Height))))
                {
                    this.txtCount.Enabled = false;
                    this.txtSingleVolume.Enabled = true;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-owned components, including the tooltip created in components.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout that wires every button and text handler. btnOk and btnCancel carry OK
        /// and Cancel results and are the Accept and Cancel buttons, so Enter and Esc close the
        /// dialog with those results.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AirPortSelForm));
            this.btnSearch = new Button();
            this.btnCancel = new Button();
            this.btnPick = new Button();
            this.listFamilies = new ListBox();
            this.btnOk = new Button();
            this.groupBoxResults = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.comboAirPortType = new Assist.HYComboBox();
            this.txtCount = new WelviVio.Controls.HYTextBox();
            this.txtAirVolume = new WelviVio.Controls.HYTextBox();
            this.labelCount = new Label();
            this.labelAirVolume = new Label();
            this.labelType = new Label();
            this.labelSingleVolume = new Label();
            this.txtSingleVolume = new WelviVio.Controls.HYTextBox();
            this.propertyGrid = new PropertyGrid();
            this.pictureBox = new PictureBox();
            this.txtSingleVolumeSpare = new WelviVio.Controls.HYTextBox();
            this.toolTip = new ToolTip(this.components);
            this.groupBoxResults.SuspendLayout();
            ((ISupportInitialize) this.pictureBox).BeginInit();
            base.SuspendLayout();
            this.btnSearch.Location = new Point(11, 130);
            this.btnSearch.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1280);
            this.btnSearch.Size = new Size(0xc2, 0x17);
            this.btnSearch.TabIndex = 0x11;
            this.btnSearch.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1296);
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0x10c, 0x1a9);
            this.btnCancel.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1304);
            this.btnCancel.Size = new Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1324);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnPick.Location = new Point(0xb0, 0x22);
            this.btnPick.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1332);
            this.btnPick.Size = new Size(0x1b, 0x17);
            this.btnPick.TabIndex = 15;
            this.btnPick.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1352);
            this.toolTip.SetToolTip(this.btnPick, I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1362));
            this.btnPick.UseVisualStyleBackColor = true;
            this.btnPick.Click += new EventHandler(this.btnPick_Click);
            this.listFamilies.FormattingEnabled = true;
            this.listFamilies.ItemHeight = 12;
            this.listFamilies.Location = new Point(6, 0x13);
            this.listFamilies.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1382);
            this.listFamilies.Size = new Size(200, 232);
            this.listFamilies.TabIndex = 3;
            this.listFamilies.SelectedIndexChanged += new EventHandler(this.listFamilies_SelectedIndexChanged);
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(0x36, 0x1a9);
            this.btnOk.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(628);
            this.btnOk.Size = new Size(0x4b, 0x17);
            this.btnOk.TabIndex = 0x10;
            this.btnOk.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(300);
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.groupBoxResults.Controls.Add(this.listFamilies);
            this.groupBoxResults.Location = new Point(3, 0x9e);
            this.groupBoxResults.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(730);
            this.groupBoxResults.Size = new Size(0xd4, 259);
            this.groupBoxResults.TabIndex = 13;
            this.groupBoxResults.TabStop = false;
            this.groupBoxResults.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1416);
            this.comboAirPortType.BackgroundImageLayout = ImageLayout.None;
            this.comboAirPortType.DropDownWidth = 0x62;
            this.comboAirPortType.Location = new Point(0x63, 6);
            this.comboAirPortType.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1428);
            this.comboAirPortType.Size = new Size(100, 20);
            this.comboAirPortType.TabIndex = 12;
            this.txtCount.Efficacious = -1;
            this.txtCount.ImeMode = ImeMode.Disable;
            this.txtCount.IsEmpty = true;
            this.txtCount.IsInputMinus = true;
            this.txtCount.IsInputPlus = false;
            this.txtCount.IsInt = NumberType.integer;
            this.txtCount.IsNumber = InputSelection.number;
            this.txtCount.IsPositive = SymbolSelect.none;
            this.txtCount.IsRecord = false;
            this.txtCount.IsRemoveZero = false;
            this.txtCount.Location = new Point(0x63, 0x43);
            this.txtCount.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1446);
            this.txtCount.Prefix = "";
            this.txtCount.Size = new Size(100, 0x15);
            this.txtCount.TabIndex = 10;
            this.txtCount.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1468);
            this.txtCount.TextChanged += new EventHandler(this.txtCount_TextChanged);
            this.txtAirVolume.Efficacious = -1;
            this.txtAirVolume.ImeMode = ImeMode.Disable;
            this.txtAirVolume.IsEmpty = true;
            this.txtAirVolume.IsInputMinus = true;
            this.txtAirVolume.IsInputPlus = false;
            this.txtAirVolume.IsInt = NumberType.doubles;
            this.txtAirVolume.IsNumber = InputSelection.number;
            this.txtAirVolume.IsPositive = SymbolSelect.none;
            this.txtAirVolume.IsRecord = false;
            this.txtAirVolume.IsRemoveZero = false;
            this.txtAirVolume.Location = new Point(0x63, 0x24);
            this.txtAirVolume.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1474);
            this.txtAirVolume.Prefix = "";
            this.txtAirVolume.Size = new Size(0x4b, 0x15);
            this.txtAirVolume.TabIndex = 0xb;
            this.txtAirVolume.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1142);
            this.txtAirVolume.TextChanged += new EventHandler(this.txtAirVolume_TextChanged);
            this.labelCount.AutoSize = true;
            this.labelCount.Location = new Point(0x2d, 70);
            this.labelCount.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1498);
            this.labelCount.Size = new Size(0x41, 12);
            this.labelCount.TabIndex = 7;
            this.labelCount.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1526);
            this.labelAirVolume.AutoSize = true;
            this.labelAirVolume.Location = new Point(0x21, 0x27);
            this.labelAirVolume.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1540);
            this.labelAirVolume.Size = new Size(0x4d, 12);
            this.labelAirVolume.TabIndex = 8;
            this.labelAirVolume.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1556);
            this.labelType.AutoSize = true;
            this.labelType.Location = new Point(0x2d, 15);
            this.labelType.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(702);
            this.labelType.Size = new Size(0x41, 12);
            this.labelType.TabIndex = 9;
            this.labelType.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1578);
            this.labelSingleVolume.AutoSize = true;
            this.labelSingleVolume.Location = new Point(9, 0x61);
            this.labelSingleVolume.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1592);
            this.labelSingleVolume.Size = new Size(0x65, 12);
            this.labelSingleVolume.TabIndex = 7;
            this.labelSingleVolume.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1622);
            this.txtSingleVolume.Efficacious = -1;
            this.txtSingleVolume.Enabled = false;
            this.txtSingleVolume.ImeMode = ImeMode.Disable;
            this.txtSingleVolume.IsEmpty = true;
            this.txtSingleVolume.IsInputMinus = true;
            this.txtSingleVolume.IsInputPlus = false;
            this.txtSingleVolume.IsInt = NumberType.doubles;
            this.txtSingleVolume.IsNumber = InputSelection.number;
            this.txtSingleVolume.IsPositive = SymbolSelect.none;
            this.txtSingleVolume.IsRecord = false;
            this.txtSingleVolume.IsRemoveZero = false;
            this.txtSingleVolume.Location = new Point(0x63, 0x5e);
            this.txtSingleVolume.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1648);
            this.txtSingleVolume.Prefix = "";
            this.txtSingleVolume.Size = new Size(100, 0x15);
            this.txtSingleVolume.TabIndex = 10;
            this.txtSingleVolume.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1194);
            this.txtSingleVolume.TextChanged += new EventHandler(this.txtSingleVolume_TextChanged);
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.LineColor = SystemColors.Control;
            this.propertyGrid.Location = new Point(220, 0x9f);
            this.propertyGrid.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1674);
            this.propertyGrid.Size = new Size(0xcb, 0xfb);
            this.propertyGrid.TabIndex = 0x12;
            this.propertyGrid.ToolbarVisible = false;
            this.pictureBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBox.BackColor = Color.White;
            this.pictureBox.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox.Location = new Point(220, 7);
            this.pictureBox.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1716);
            this.pictureBox.Size = new Size(0xcb, 0x92);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 0x13;
            this.pictureBox.TabStop = false;
            this.txtSingleVolumeSpare.Efficacious = -1;
            this.txtSingleVolumeSpare.ImeMode = ImeMode.Disable;
            this.txtSingleVolumeSpare.IsEmpty = true;
            this.txtSingleVolumeSpare.IsInputMinus = true;
            this.txtSingleVolumeSpare.IsInputPlus = false;
            this.txtSingleVolumeSpare.IsInt = NumberType.doubles;
            this.txtSingleVolumeSpare.IsNumber = InputSelection.number;
            this.txtSingleVolumeSpare.IsPositive = SymbolSelect.none;
            this.txtSingleVolumeSpare.IsRecord = false;
            this.txtSingleVolumeSpare.IsRemoveZero = false;
            this.txtSingleVolumeSpare.Location = new Point(0x63, 0x5e);
            this.txtSingleVolumeSpare.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1748);
            this.txtSingleVolumeSpare.Prefix = "";
            this.txtSingleVolumeSpare.Size = new Size(100, 0x15);
            this.txtSingleVolumeSpare.TabIndex = 10;
            this.txtSingleVolumeSpare.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1194);
            this.txtSingleVolumeSpare.TextChanged += new EventHandler(this.txtSingleVolume_TextChanged);
            base.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(0x1ba, 0x1c6);
            base.Controls.Add(this.pictureBox);
            base.Controls.Add(this.propertyGrid);
            base.Controls.Add(this.btnSearch);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnPick);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.groupBoxResults);
            base.Controls.Add(this.comboAirPortType);
            base.Controls.Add(this.txtSingleVolume);
            base.Controls.Add(this.txtCount);
            base.Controls.Add(this.labelSingleVolume);
            base.Controls.Add(this.txtAirVolume);
            base.Controls.Add(this.labelCount);
            base.Controls.Add(this.labelAirVolume);
            base.Controls.Add(this.labelType);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon)resources.GetObject(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1772));
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1084);
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1796);
            this.groupBoxResults.ResumeLayout(false);
            ((ISupportInitialize) this.pictureBox).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
