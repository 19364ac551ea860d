/*
 * Shows a dialog in a Revit floor or ceiling plan for choosing the plane to work on: an existing
 * level or horizontal reference plane, the current plane, or a new plane given by name and offset.
 * On load, LoadPlanes fills the list from the active view's level, the nearest level above it, and
 * the horizontal reference planes between them. OK packs the choice into planeParam and sets
 * DialogResult, which the caller reads after the dialog closes. levelElevation is set by
 * LoadPlanes and reused by OK when building a new plane.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
	public class SelectPlaneForm : Form
	{
		private IContainer components;

		private RadioButton rbCurrentPlane;

		private RadioButton rbExistingPlane;

		private ListBox lbPlanes;

		private RadioButton rbNewPlane;

		private System.Windows.Forms.GroupBox grpNewPlane;

		private System.Windows.Forms.Label lblPlaneName;

		private System.Windows.Forms.Label lblOffset;

		private WelviVio.Controls.HYTextBox txtPlaneName;

		private WelviVio.Controls.HYTextBox txtOffset;

		private Button btnOk;

		private Button btnCancel;

		private System.Windows.Forms.Label lblElevation;

		private TextBox txtElevation;

		/// <summary>
		/// When nonzero, the current-plane option is disabled on load.
		/// </summary>
		private int layType;

		private Document doc;

		public WelviVio.LIB.ListItemPlane planeParam;

		/// <summary>
		/// Stays 0 if LoadPlanes exits early for a non-plan view, but OK refuses such views before
		/// reading it.
		/// </summary>
		private double levelElevation;

		public SelectPlaneForm()
		{
			MIvPKmfamYOr69gkAT.pLgIDRd3SOTrwHbk3r.UqFq30hz3iv0h();
			InitializeComponent();
			new HYProcessTools().ShowInTaskbarChange(this);
		}

		public SelectPlaneForm(int layType, string offSet, Document doc)
		{
			MIvPKmfamYOr69gkAT.pLgIDRd3SOTrwHbk3r.UqFq30hz3iv0h();
			InitializeComponent();
			new HYProcessTools().ShowInTaskbarChange(this);
			this.layType = layType;
			txtOffset.Text = offSet;
			this.doc = doc;
		}

		public SelectPlaneForm(string offSet, Document doc)
		{
			MIvPKmfamYOr69gkAT.pLgIDRd3SOTrwHbk3r.UqFq30hz3iv0h();
			InitializeComponent();
			layType = 0;
			txtOffset.Text = offSet;
			this.doc = doc;
		}

		private void SelectPlaneForm_Load(object e, EventArgs o)
		{
			if (doc != null)
			{
				LoadPlanes();
				if (lbPlanes.Items.Count > 0)
				{
					lbPlanes.SelectedItem = lbPlanes.Items[0];
				}
			}
			// The version check below runs after this step and can re-enable the current-plane
			// option.
			if (layType != 0)
			{
				rbCurrentPlane.Enabled = false;
			}
			txtPlaneName.Enabled = false;
			txtOffset.Enabled = false;
			// When the running Revit version string differs from this fixed value, only the
			// current-plane option stays usable, and it is selected.
			if (WelviVio.Revit.RevitVersion.Version != I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(3354))
			{
				rbCurrentPlane.Checked = true;
				rbExistingPlane.Enabled = false;
				rbNewPlane.Enabled = false;
				rbCurrentPlane.Enabled = true;
			}
		}

		/// <summary>
		/// Keeps its results only for floor and ceiling plans; other views leave the list empty.
		/// </summary>
		private void LoadPlanes()
		{
			if (ViewType.CeilingPlan != doc.ActiveView.ViewType && ViewType.FloorPlan != doc.ActiveView.ViewType)
			{
				return;
			}
			ElementId genLevel = doc.ActiveView.GenLevel.Id;
			IList<Element> elementByCategory = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_CLines);
			double upperElevation = levelElevation;
			if (genLevel != null)
			{
				levelElevation = (WelviVio.Revit.RevitDocumentExtension.GetElementById(doc, genLevel) as Level).Elevation;
				upperElevation = levelElevation;
			}
			List<Element> elementByCategory2 = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Levels);
			double elevation = levelElevation;
			// Only levels less than 100 internal units (feet) above the view's level count; the
			// closest one becomes upperElevation.
			double nearestGap = 100.0;
			foreach (Element item in elementByCategory2)
			{
				if (item is Level)
				{
					elevation = (item as Level).Elevation;
					// The 0.0001 tolerance keeps the view's own level and levels at the same
					// height from counting as the level above.
					if (elevation - levelElevation > 0.0001 && elevation - levelElevation < nearestGap)
					{
						nearestGap = elevation - levelElevation;
						upperElevation = elevation;
					}
				}
			}
			lbPlanes.ValueMember = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19426);
			lbPlanes.DisplayMember = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19444);
			WelviVio.LIB.ListItemPlane currentLevelItem = new WelviVio.LIB.ListItemPlane(0, I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19466), 0);
			currentLevelItem.OffSet = levelElevation;
			lbPlanes.Items.Add(currentLevelItem);
			// The upper-level entry is added only when a level above was found.
			if (Math.Abs(upperElevation - levelElevation) > 0.0001)
			{
				WelviVio.LIB.ListItemPlane upperLevelItem = new WelviVio.LIB.ListItemPlane(0, I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19478), 1);
				upperLevelItem.OffSet = upperElevation;
				lbPlanes.Items.Add(upperLevelItem);
			}
			foreach (Element element in elementByCategory)
			{
				if (!(element is ReferencePlane))
				{
					continue;
				}
				// Only horizontal planes, with a normal along +Z or -Z, are listed.
				if ((element as ReferencePlane).Normal.IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0)) || (element as ReferencePlane).Normal.IsAlmostEqualTo(new XYZ(0.0, 0.0, -1.0)))
				{
					double z = (element as ReferencePlane).GetPlane().Origin.Z;
					// For example, with the level at 0 and the level above at 10, a plane at z=4
					// is listed with offset 4, while one at z=12 is skipped.
					if (z > levelElevation - 0.0001 && z < upperElevation + 0.0001)
					{
						WelviVio.LIB.ListItemPlane planeItem = new WelviVio.LIB.ListItemPlane(element.Id.IntegerValue, element.Name.Trim(), 2);
						planeItem.OffSet = z - levelElevation;
						lbPlanes.Items.Add(planeItem);
					}
					else if (Math.Abs(levelElevation - upperElevation) < 0.0001 && z > levelElevation - 0.0001)
					{
						WelviVio.LIB.ListItemPlane planeItem = new WelviVio.LIB.ListItemPlane(element.Id.IntegerValue, element.Name.Trim(), 2);
						planeItem.OffSet = z - levelElevation;
						lbPlanes.Items.Add(planeItem);
					}
				}
			}
		}

		private void btnCancel_Click(object e, EventArgs o)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		private void btnOk_Click(object e, EventArgs o)
		{
			if (ViewType.CeilingPlan != doc.ActiveView.ViewType && ViewType.FloorPlan != doc.ActiveView.ViewType)
			{
				MessageBox.Show(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19492), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(980), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			// Plane type codes set here: 3 is a new plane, 4 is the current plane; list items
			// carry 0, 1 or 2.
			planeParam = new WelviVio.LIB.ListItemPlane();
			if (rbExistingPlane.Checked)
			{
				planeParam = lbPlanes.SelectedItem as WelviVio.LIB.ListItemPlane;
			}
			else if (rbCurrentPlane.Checked)
			{
				planeParam.PlaneType = 4;
			}
			else
			{
				// Rejects a new plane whose trimmed name matches an existing reference plane,
				// keeping the dialog open.
				foreach (Element item in WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_CLines))
				{
					if (item is ReferencePlane && (item as ReferencePlane).Name == txtPlaneName.Text.Trim())
					{
						MessageBox.Show(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19518), I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(980), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						txtPlaneName.Focus();
						return;
					}
				}
				planeParam.PlaneName = txtPlaneName.Text.Trim();
				planeParam.PlaneType = 3;
				// The offset box is read in metres: "3" becomes 3000 mm, about 9.84 ft internally,
				// added to the level elevation to give an absolute height.
				planeParam.OffSet = levelElevation + WelviVio.Revit.UnitConvert.CovertToAPI(Convert.ToDouble(txtOffset.Text) * 1000.0, DisplayUnitType.DUT_MILLIMETERS);
			}
			base.DialogResult = DialogResult.OK;
		}

		private void rbExistingPlane_CheckedChanged(object e, EventArgs o)
		{
			if (rbExistingPlane.Checked)
			{
				lbPlanes.Enabled = true;
			}
			else
			{
				lbPlanes.Enabled = false;
			}
		}

		private void rbNewPlane_CheckedChanged(object e, EventArgs o)
		{
			if (rbNewPlane.Checked)
			{
				txtPlaneName.Enabled = true;
				txtOffset.Enabled = true;
			}
			else
			{
				txtPlaneName.Enabled = false;
				txtOffset.Enabled = false;
			}
		}

		private void lbPlanes_SelectedIndexChanged(object e, EventArgs o)
		{
			if (lbPlanes.SelectedItem != null)
			{
				// Converts the stored feet value to metres for display: 9.8425 ft gives 3000 mm,
				// which shows as 3.
				txtElevation.Text = WelviVio.LIB.StringTools.CutOffEfficacious((WelviVio.LIB.NumbericTools.feetTomm((lbPlanes.SelectedItem as WelviVio.LIB.ListItemPlane).OffSet) / 1000.0).ToString(), 2);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The existing-plane radio starts checked, so the list is enabled first; the current-plane
		/// radio has no handler of its own, and selecting it disables the list through
		/// rbExistingPlane_CheckedChanged.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectPlaneForm));
			rbExistingPlane = new RadioButton();
			rbCurrentPlane = new RadioButton();
			lbPlanes = new ListBox();
			rbNewPlane = new RadioButton();
			grpNewPlane = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			txtOffset = new WelviVio.Controls.HYTextBox();
			txtPlaneName = new WelviVio.Controls.HYTextBox();
			lblOffset = new System.Windows.Forms.Label();
			lblPlaneName = new System.Windows.Forms.Label();
			btnOk = new Button();
			btnCancel = new Button();
			lblElevation = new System.Windows.Forms.Label();
			txtElevation = new TextBox();
			grpNewPlane.SuspendLayout();
			SuspendLayout();
			rbExistingPlane.AutoSize = true;
			rbExistingPlane.Checked = true;
			rbExistingPlane.Location = new System.Drawing.Point(13, 12);
			rbExistingPlane.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19534);
			rbExistingPlane.Size = new System.Drawing.Size(59, 16);
			rbExistingPlane.TabIndex = 0;
			rbExistingPlane.TabStop = true;
			rbExistingPlane.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19554);
			rbExistingPlane.UseVisualStyleBackColor = true;
			rbExistingPlane.CheckedChanged += rbExistingPlane_CheckedChanged;
			rbCurrentPlane.AutoSize = true;
			rbCurrentPlane.Location = new System.Drawing.Point(78, 12);
			rbCurrentPlane.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19564);
			rbCurrentPlane.Size = new System.Drawing.Size(59, 16);
			rbCurrentPlane.TabIndex = 0;
			rbCurrentPlane.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19590);
			rbCurrentPlane.UseVisualStyleBackColor = true;
			lbPlanes.FormattingEnabled = true;
			lbPlanes.HorizontalScrollbar = true;
			lbPlanes.ItemHeight = 12;
			lbPlanes.Location = new System.Drawing.Point(12, 34);
			lbPlanes.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19600);
			lbPlanes.Size = new System.Drawing.Size(120, 112);
			lbPlanes.TabIndex = 1;
			lbPlanes.SelectedIndexChanged += lbPlanes_SelectedIndexChanged;
			rbNewPlane.AutoSize = true;
			rbNewPlane.Location = new System.Drawing.Point(149, 12);
			rbNewPlane.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19620);
			rbNewPlane.Size = new System.Drawing.Size(59, 16);
			rbNewPlane.TabIndex = 0;
			rbNewPlane.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19642);
			rbNewPlane.UseVisualStyleBackColor = true;
			rbNewPlane.CheckedChanged += rbNewPlane_CheckedChanged;
			grpNewPlane.Controls.Add(txtOffset);
			grpNewPlane.Controls.Add(txtPlaneName);
			grpNewPlane.Controls.Add(lblOffset);
			grpNewPlane.Controls.Add(lblPlaneName);
			grpNewPlane.Location = new System.Drawing.Point(143, 12);
			grpNewPlane.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(730);
			grpNewPlane.Size = new System.Drawing.Size(135, 161);
			grpNewPlane.TabIndex = 2;
			grpNewPlane.TabStop = false;
			grpNewPlane.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(730);
			txtOffset.Efficacious = 2;
			txtOffset.ImeMode = System.Windows.Forms.ImeMode.Disable;
			txtOffset.IsEmpty = false;
			txtOffset.IsInt = WelviVio.Controls.NumberType.doubles;
			txtOffset.IsNumber = WelviVio.Controls.InputSelection.number;
			txtOffset.IsPositive = WelviVio.Controls.SymbolSelect.none;
			txtOffset.IsRemoveZero = true;
			txtOffset.Location = new System.Drawing.Point(7, 119);
			txtOffset.MostValue = new WelviVio.Controls.MostValue(0.0, 0.0);
			txtOffset.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19652);
			txtOffset.Prefix = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1077);
			txtOffset.Size = new System.Drawing.Size(118, 21);
			txtOffset.TabIndex = 2;
			txtPlaneName.Efficacious = -1;
			txtPlaneName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			txtPlaneName.IsEmpty = false;
			txtPlaneName.IsInt = WelviVio.Controls.NumberType.none;
			txtPlaneName.IsNumber = WelviVio.Controls.InputSelection.character;
			txtPlaneName.IsPositive = WelviVio.Controls.SymbolSelect.none;
			txtPlaneName.IsRemoveZero = false;
			txtPlaneName.Location = new System.Drawing.Point(8, 56);
			txtPlaneName.MostValue = new WelviVio.Controls.MostValue(0.0, 0.0);
			txtPlaneName.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19686);
			txtPlaneName.Prefix = null;
			txtPlaneName.Size = new System.Drawing.Size(118, 21);
			txtPlaneName.TabIndex = 1;
			txtPlaneName.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19716);
			lblOffset.AutoSize = true;
			lblOffset.Location = new System.Drawing.Point(6, 97);
			lblOffset.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1540);
			lblOffset.Size = new System.Drawing.Size(107, 12);
			lblOffset.TabIndex = 0;
			lblOffset.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19726);
			lblPlaneName.AutoSize = true;
			lblPlaneName.Location = new System.Drawing.Point(6, 32);
			lblPlaneName.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(702);
			lblPlaneName.Size = new System.Drawing.Size(89, 12);
			lblPlaneName.TabIndex = 0;
			lblPlaneName.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19750);
			btnOk.Location = new System.Drawing.Point(112, 185);
			btnOk.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(2542);
			btnOk.Size = new System.Drawing.Size(75, 23);
			btnOk.TabIndex = 3;
			btnOk.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(300);
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += btnOk_Click;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(193, 185);
			btnCancel.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(650);
			btnCancel.Size = new System.Drawing.Size(75, 23);
			btnCancel.TabIndex = 4;
			btnCancel.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(672);
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += btnCancel_Click;
			lblElevation.AutoSize = true;
			lblElevation.Location = new System.Drawing.Point(10, 156);
			lblElevation.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(4920);
			lblElevation.Size = new System.Drawing.Size(65, 12);
			lblElevation.TabIndex = 5;
			lblElevation.Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19768);
			txtElevation.Enabled = false;
			txtElevation.Location = new System.Drawing.Point(67, 152);
			txtElevation.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19782);
			txtElevation.Size = new System.Drawing.Size(64, 21);
			txtElevation.TabIndex = 6;
			AcceptButton = btnOk;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = btnCancel;
			base.ClientSize = new System.Drawing.Size(290, 223);
			base.Controls.Add(txtElevation);
			base.Controls.Add(lblElevation);
			base.Controls.Add(btnCancel);
			base.Controls.Add(btnOk);
			base.Controls.Add(rbNewPlane);
			base.Controls.Add(grpNewPlane);
			base.Controls.Add(lbPlanes);
			base.Controls.Add(rbCurrentPlane);
			base.Controls.Add(rbExistingPlane);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (System.Drawing.Icon)resources.GetObject(I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(1772));
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19812);
			base.StartPosition = FormStartPosition.CenterParent;
			Text = I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19846);
			base.Load += SelectPlaneForm_Load;
			grpNewPlane.ResumeLayout(false);
			grpNewPlane.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
