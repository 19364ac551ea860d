/*
 * Collects the settings for laying out a band around a duct or pipe: an angle, band sizes or
 * spacings, and placement directions. It returns them through public fields and query methods once
 * the dialog closes. A constructor stores the size limits and either a label string or a Pipe. The
 * Load handler then fills the controls from UserSetting values under "ParameterPath"; for a pipe
 * it also uses the pipe's type as listed in HVAC.xml. The angle radio buttons route through
 * UpdateAngle, and the two mode radios enable one set of inputs at a time. BtnOkClick validates
 * the input, copies it into fields, writes it back to UserSetting, and sets DialogResult to OK in
 * some paths only, so the form can stay open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.Revit;
using WelviVio.LIB;
using System.Xml;

namespace WelviVio.HVAC
{
	public partial class FormAutoRoungBeam : System.Windows.Forms.Form
	{
		/// <summary>
		/// 是否是垂直角度
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsVertAngle()
		{
			// Only the 90° preset counts; a custom angle of 90 entered through rdbVertAng still
			// returns false.
			if (!this.rdbNinety.Checked)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 是否是整体空间样式
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsTotalSpaceStyle()
		{
			// Chooses which branch BtnOkClick takes: true uses the angle and size check, false
			// uses the spacing values.
			if (!this.rdbWDTDAUP.Checked)
			{
				return false;
			}
			return true;
		}
        /// <summary>
        /// Set only by the Pipe constructor; while null, Load copies the stored width text
        /// unchanged.
        /// </summary>
        private Pipe m_Pipe;
        /// <summary>
        /// In the angle branch offSet is read from txtWidth and width from txtOffSet, both in
        /// millimetres.
        /// </summary>
        public double offSet;
		/// <summary>
		/// Radians; replaced by UpdateAngle whenever an angle radio changes or OK is pressed.
		/// </summary>
		public double angle = Math.PI/3;
		public double width;
		private WelviVio.DataModel.UserSetting userSetting = new WelviVio.DataModel.UserSetting();
		/// <summary>
		/// Both limits are compared against MmToFeet results, so they hold feet; the constructors
		/// store their minWidth and minHeight arguments here.
		/// </summary>
		private double _MaxWidth;
		private double _MaxHeight;
		/// <summary>
		/// Set only by the string constructor; Load preselects 30° when it equals "30°", otherwise
		/// 90°.
		/// </summary>
		private string _dsHVACduct;
		/// <summary>
		/// Filled only in spacing mode: dOppositeVert from txtUpSpacing and dOppositeHori from
		/// txtSideSpacing.
		/// </summary>
		public double dOppositeVert;
		public double dOppositeHori;
		/// <summary>
		/// The direction flags are captured from the radio buttons on OK in spacing mode only;
		/// otherwise they keep their defaults.
		/// </summary>
		private bool _bIsUp;
		public bool bIsUp = true;
		private bool _bIsDown;
		private bool _bIsLeft;
		private bool _bIsRight;
		/// <summary>
		/// IsMatch succeeds when a signed number appears anywhere that is not next to another digit
		/// or dot, so "12", "-3.5" and "a7" all pass. The unescaped dot between the digit groups
		/// matches any character.
		/// </summary>
		private Regex r = new Regex("(?<=(^|[^.0-9]))[+-]?[0-9]+(.[0-9]+)?(?=($|[^.0-9]))");

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FormAutoRoungBeam(double minWidth, double minHeight, string eee)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			new HYProcessTools().ShowInTaskbarChange(this);
			_dsHVACduct = eee;
			_MaxWidth = minWidth;
			_MaxHeight = minHeight;
			Icon = Resource.WelviVioIcon;
		}

        /// <summary>
        /// Leaves _dsHVACduct null, so Load preselects the 90° angle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FormAutoRoungBeam(double minWidth, double minHeight,Pipe pipe)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            _MaxWidth = minWidth;
            _MaxHeight = minHeight;
            m_Pipe = pipe;
            Icon = Resource.WelviVioIcon;
        }

        /// <summary>
        /// Reloads HVAC.xml from Product.DataLocation on every call and scans the children of
        /// HVAC/Record. The first node whose Name equals o decides the result: "Round2" or "Round1"
        /// are returned as is, and any other Type ends the scan. No match, or any other Type, gives
        /// "Normal".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FindPipeType(string o)
        {
            string str = "Normal";
            XmlDocument xmlDocument = new XmlDocument();
            string xmlPath = Path.Combine(Product.DataLocation, "HVAC.xml");
            xmlDocument.Load(xmlPath);
            
            foreach (XmlNode node in xmlDocument.SelectSingleNode("HVAC/Record").ChildNodes)
            {
                if (node.Attributes["Name"].Value == o)
                {
                    if (node.Attributes["Type"].Value == "Round2")
                    {
                        return "Round2";
                    }
                    else if (node.Attributes["Type"].Value == "Round1")
                    {
                        return "Round1";
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void FormAutoRoungBeamLoad(object o, EventArgs s)
		{
			CenterToScreen();
            if (m_Pipe == null)
            {
                txtWidth.Text = userSetting.GetValue("ParameterPath", "HYDuctAutoRoung");
            }
            else
            {
                // AsValueString formats the diameter in the document's display units, and that
                // text is the Name looked up in HVAC.xml.
                Parameter p = m_Pipe.GetParameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
                string v = p.AsValueString();
                string n = FindPipeType(v);
                if (n == "Round2")
                {
                    // Round2 forces the stored width positive and Round1 forces it negative. For
                    // example, a stored "-150" becomes "150" and "-150" respectively. int.Parse
                    // throws if the stored text is empty or has a decimal part.
                    txtWidth.Text = Math.Abs(int.Parse(userSetting.GetValue("ParameterPath", "HYDuctAutoRoung"))).ToString();
                }
                else if(n == "Round1")
                {
                    txtWidth.Text = (-Math.Abs(int.Parse(userSetting.GetValue("ParameterPath", "HYDuctAutoRoung")))).ToString();
                }
                else
                {
                    txtWidth.Text = userSetting.GetValue("ParameterPath", "HYDuctAutoRoung");
                }
            }
            
            txtLowPlainAngle.Text = userSetting.GetValue("ParameterPath", "HYDuctAutoRoungPlainAngle");
            txtOffSet.Text = userSetting.GetValue("ParameterPath", "HYDuctAutoRoungOffSet");
            UpDirection.Image = GetImage("向下");
            WidthPic.Image = GetImage("up");
            txtSideSpacing.Text = userSetting.GetValue("ParameterPath", "HYDuctAutoRoungVert");
            if (string.IsNullOrEmpty(txtSideSpacing.Text))
            {
                txtSideSpacing.Text = "0";
            }
            txtUpSpacing.Text = userSetting.GetValue("ParameterPath", "HYDuctAutoRoungHori");
            if (string.IsNullOrEmpty(txtUpSpacing.Text))
            {
                txtUpSpacing.Text = "0";
            }

            // The mode is restored only when both keys exist; each is compared with
            // true.ToString(), which is "True". Setting Checked fires the mode handlers, which
            // update which inputs are enabled.
            String v1 = userSetting.GetValue("ParameterPath", "rdbWDTDAUP");
            String v2 = userSetting.GetValue("ParameterPath", "rdbFrontChecked");
            if (!string.IsNullOrEmpty(v1) && !string.IsNullOrEmpty(v2))
            {
                rdbWDTDAUP.Checked = v1 == true.ToString();
                rdbPlainAngle.Checked = v2 == true.ToString();
            }
            String v3 = userSetting.GetValue("ParameterPath", "WDXDTOP");
            String v4 = userSetting.GetValue("ParameterPath", "WDXDBottom");
            String v5 = userSetting.GetValue("ParameterPath", "WDXDright");
            String v6 = userSetting.GetValue("ParameterPath", "WDXDLeft");
            // All four direction keys must be present; otherwise the designer defaults stay, with
            // rdbFront checked.
            if (!string.IsNullOrEmpty(v3) && !string.IsNullOrEmpty(v4) &&
                !string.IsNullOrEmpty(v5) && !string.IsNullOrEmpty(v6))
            {
                rdbFront.Checked = v3 == true.ToString();
                rdbRear.Checked = v4 == true.ToString();
                rbRotation.Checked = v5 == true.ToString();
                rbCent.Checked = v6 == true.ToString();
            }
            // Checking a preset fires its handler, so angle is already set before the user presses
            // OK.
            if (_dsHVACduct == "30°")
            {
				rdbThirty.Checked = true;
			}
			else
			{
				rdbNinety.Checked = true;
			}
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Image GetImage(string eee)
		{
			// Expects a PNG named after the key in Product.ResLocation; Image.FromFile throws if
			// the file is missing.
			return Image.FromFile(Path.Combine(Product.ResLocation, eee + ".png"));
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void BtnOkClick(object o, EventArgs s)
        {
            // The patterns are unanchored, so the text passes if it contains any digit, comma or
            // dot. The custom angle box is checked even when a preset angle is chosen, so it must
            // not be empty.
            if (!Regex.IsMatch(txtWidth.Text, "\\-?[,0-9\\.]+"))
            {
                MessageBox.Show("请输入带宽尺寸。", "zenvavio", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtWidth.Focus();
                return;
            }
            if (!Regex.IsMatch(txtLowPlainAngle.Text, "\\-?[,0-9\\.]+"))
            {
                MessageBox.Show("请输入带宽起始角。", "zenvavio", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtLowPlainAngle.Focus();
                return;
            }
            if (!Regex.IsMatch(txtOffSet.Text, "\\-?[,0-9\\.]+"))
            {
                MessageBox.Show("请输入带宽横向偏角。", "zenvavio", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtOffSet.Focus();
                return;
            }
            // Re-reads the angle so a custom value typed after its radio was checked is used.
            UpdateAngle();
            // The mode is saved on every pass through here, even when the dialog then stays open.
            userSetting.WriteValue("ParameterPath", "rdbWDTDAUP", rdbWDTDAUP.Checked.ToString());
            userSetting.WriteValue("ParameterPath", "rdbFrontChecked", rdbPlainAngle.Checked.ToString());
            // Spacing mode has no size check and always closes with OK. It does not save the width
            // or offset settings.
            if (!IsTotalSpaceStyle())
            {
                dOppositeVert = Convert.ToDouble(txtUpSpacing.Text.Trim());
                dOppositeHori = Convert.ToDouble(txtSideSpacing.Text.Trim());
                if (rdbFront.Checked)
                {
                    bIsUp = true;
                }
                else
                {
                    bIsUp = false;
                }
                // bIsUp and _bIsUp carry the same value; the public field defaults to true and the
                // private flag to false.
                _bIsUp = rdbFront.Checked;
                _bIsDown = rdbRear.Checked;
                _bIsLeft = rbRotation.Checked;
                _bIsRight = rbCent.Checked;
                userSetting.WriteValue("ParameterPath", "HYDuctAutoRoungPlainAngle", txtLowPlainAngle.Text);
                userSetting.WriteValue("ParameterPath", "HYDuctAutoRoungHori", txtUpSpacing.Text);
                userSetting.WriteValue("ParameterPath", "HYDuctAutoRoungVert", txtSideSpacing.Text);
                userSetting.WriteValue("ParameterPath", "WDXDTOP", rdbFront.Checked.ToString());
                userSetting.WriteValue("ParameterPath", "WDXDBottom", rdbRear.Checked.ToString());
                userSetting.WriteValue("ParameterPath", "WDXDright", rbRotation.Checked.ToString());
                userSetting.WriteValue("ParameterPath", "WDXDLeft", rbCent.Checked.ToString());
                DialogResult = DialogResult.OK;
            }
            else
            {
                offSet = Convert.ToDouble(txtWidth.Text.Trim());
                width = Convert.ToDouble(txtOffSet.Text.Trim());
                // This scales the height by the sine of the chosen angle, each press from the
                // height the form was given.
                double maxHeight = _MaxHeight * Math.Sin(angle);
                // maxHeight and _MaxWidth are compared in feet, with a 0.01 ft (about 3 mm)
                // tolerance. For example, 2 ft at 30° gives 2 × sin(π/6) = 1 ft, so |offSet| must
                // exceed 0.99 ft, about 301.8 mm.
                if (Math.Abs(MmToFeet(offSet)) > maxHeight - 0.01)
                {
                    // Accepted as is when width exceeds _MaxWidth less 0.01 ft. Otherwise, on OK
                    // in the prompt the width becomes _MaxWidth in millimetres (1 ft gives 304.8);
                    // declining leaves DialogResult unset and the form open.
                    if (MmToFeet(width) > _MaxWidth - 0.01)
                    {
                        userSetting.WriteValue("ParameterPath", "HYDuctAutoRoung", txtWidth.Text);
                        userSetting.WriteValue("ParameterPath", "HYDuctAutoRoungPlainAngle", txtLowPlainAngle.Text);
                        userSetting.WriteValue("ParameterPath", "HYDuctAutoRoungOffSet", txtOffSet.Text);
                        DialogResult = DialogResult.OK;
                    }
                    else if(BelbeTec.Information("带宽大于最大风管宽度，是否将带宽宽度设置成最大风管宽度?")==DialogResult.OK)
                    {
                        // The text box is updated too, so the saved offset setting matches the
                        // width that is returned.
                        txtOffSet.Text = (_MaxWidth * 304.8).ToString();
                        width = _MaxWidth * 304.8;
                        userSetting.WriteValue("ParameterPath", "HYDuctAutoRoung", txtWidth.Text);
                        userSetting.WriteValue("ParameterPath", "HYDuctAutoRoungPlainAngle", txtLowPlainAngle.Text);
                        userSetting.WriteValue("ParameterPath", "HYDuctAutoRoungOffSet", txtOffSet.Text);
                        DialogResult = DialogResult.OK;
                    }
                }
                else if(BelbeTec.Warning("带宽小于最小风管宽度，是否将带宽宽度设置成最小风管宽度?")==DialogResult.OK)
                {
                    // Only corrects the text and leaves the form open without saving; the user
                    // must press OK again. For example, maxHeight 1 ft gives "304.8".
                    txtWidth.Text = (maxHeight * 304.8).ToString();
                }
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static double MmToFeet(double o)
        {
			// 304.8 mm per foot, for example 609.6 gives 2.
			return o / 304.8;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void BtnCancelClick(object o, EventArgs s)
        {
			// btnCancel also carries DialogResult.Cancel, so a modal caller sees Cancel.
			Close();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void TxtWidthValidated(object o, EventArgs s)
        {
			// The first character may be anything but '-' or '.', and the rest must be digits.
			// "150" passes, while "-150" and "1.5" fail. Failure only shows a message and
			// refocuses the box; the value is not reset.
			Regex regex = new Regex("^[^-.][0-9]*$");
			if (!regex.IsMatch(txtWidth.Text))
            {
				BelbeTec.Show("带宽宽度,只能输入正整数。");
				txtWidth.Focus();
				txtWidth.SelectAll();
				return;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void TxtOffSetValidated(object o, EventArgs s)
        {
			// Uses the shared loose pattern, so any text that contains a number passes.
			if (!r.IsMatch(txtOffSet.Text))
            {
				BelbeTec.Show("带宽起始角,只能输入数字。");
				txtOffSet.Focus();
				txtOffSet.SelectAll();
				return;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateAngle()
        {
			// The first checked preset wins and disables the custom angle box. For example, 45°
			// gives π/4, about 0.785 rad.
			if (rdbFifteeen.Checked)
            {
				angle = Math.PI / 12;
				txtLowPlainAngle.Enabled = false;
				return;
			}
			if (rdbThirty.Checked)
            {
				angle = Math.PI / 6;
				txtLowPlainAngle.Enabled = false;
				return;
			}
			if (rdbFortyFive.Checked)
            {
				angle = Math.PI / 4;
				txtLowPlainAngle.Enabled = false;
				return;
			}
			if (rdbSixty.Checked)
            {
				angle = Math.PI / 3;
				txtLowPlainAngle.Enabled = false;
				return;
			}
			if (rdbNinety.Checked)
            {
				angle = Math.PI / 2;
				txtLowPlainAngle.Enabled = false;
				return;
			}
			if (rdbVertAng.Checked)
            {
				txtLowPlainAngle.Enabled = true;
				if (txtLowPlainAngle.Text != "")
                {
					angle = (Convert.ToDouble(txtLowPlainAngle.Text.Trim()) * Math.PI / 180.0);
				}
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RdbFifteeenCheckedChanged(object o, EventArgs s)
        {
			// Each radio handler fires on both check and uncheck, and UpdateAngle depends only on
			// the current checked state.
			UpdateAngle();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RdbThirtyCheckedChanged(object o, EventArgs s)
        {
			UpdateAngle();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RdbFortyFiveCheckedChanged(object o, EventArgs s)
        {
			UpdateAngle();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RdbSixtyCheckedChanged(object o, EventArgs s)
        {
			UpdateAngle();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RdbNinetyCheckedChanged(object o, EventArgs s)
        {
			UpdateAngle();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RdbVertAngCheckedChanged(object o, EventArgs s)
        {
			UpdateAngle();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TxtLowPlainAngleValidated(object o, EventArgs s)
        {
            // Same pattern as r, so the second test always passes once this one does, and the 90°
            // limit is then checked. Negative text such as "-10" passes both checks; "95" is
            // rejected.
            Regex regex = new Regex("(?<=(^|[^.0-9]))[+-]?[0-9]+(.[0-9]+)?(?=($|[^.0-9]))");
            if (!regex.IsMatch(txtLowPlainAngle.Text))
            {
                BelbeTec.Show("横向偏角的角度,只能输入正整数。");
                txtLowPlainAngle.Focus();
                txtLowPlainAngle.SelectAll();
                return;
            }

            if (r.IsMatch(txtLowPlainAngle.Text))
            {
                if (Convert.ToDouble(txtLowPlainAngle.Text.Trim()) > 90)
                {
                    BelbeTec.Show("输入角度不得大于90°");
                    txtLowPlainAngle.Focus();
                    txtLowPlainAngle.SelectAll();
                    return;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RdbWDTDAUPCheckedChanged(object o, EventArgs s)
        {
			// The two mode radios sit in different group boxes, so WinForms does not make them
			// exclusive; each handler clears the other. Clearing it fires that handler, which does
			// nothing when unchecked.
			if (rdbWDTDAUP.Checked)
            {
				txtWidth.Enabled = true;
				txtOffSet.Enabled = true;
				txtUpSpacing.Enabled = false;
				txtSideSpacing.Enabled = false;
				chkNeedBaoWen.Enabled = false;
				// Forces rdbPlainAngle off, because it sits in a different group box and is not
				// cleared automatically.
				rdbPlainAngle.Checked = !rdbWDTDAUP.Checked;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RdbPlainAngleCheckedChanged(object o, EventArgs s)
        {
			if (rdbPlainAngle.Checked)
            {
				txtWidth.Enabled = false;
				txtOffSet.Enabled = false;
				txtUpSpacing.Enabled = true;
				txtSideSpacing.Enabled = true;
				chkNeedBaoWen.Enabled = true;
				// Forces rdbWDTDAUP off, because it sits in a different group box and is not
				// cleared automatically.
				rdbWDTDAUP.Checked = !rdbPlainAngle.Checked;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsUpDirection()
		{
			// Valid only after OK in spacing mode; before that, or after the angle branch, it
			// returns the false default.
			return _bIsUp;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsDownDirection()
		{
			return _bIsDown;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsLeftDirction()
		{
			return _bIsLeft;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsRightDirction()
		{
			return _bIsRight;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsBaoWen()
		{
			// Reads the checkbox live; the designer checks it and disables it until spacing mode
			// is chosen.
			if (!chkNeedBaoWen.Checked)
			{
				return false;
			}
			return true;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RdbFrontCheckedChanged(object o, EventArgs s)
        {
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RdbRearCheckedChanged(object o, EventArgs s)
        {
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void TxtUpSpacingTextChanged(object o, EventArgs s)
        {
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void BtnInitClick(object o, EventArgs s)
        {
		}
	}
}
