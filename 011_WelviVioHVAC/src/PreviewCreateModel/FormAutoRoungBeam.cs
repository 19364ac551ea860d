/*
 * Shows a dialog that gathers a bend angle, one of two spacing modes (offset plus width, or
 * vertical plus horizontal clearance), a direction and an insulation flag, then publishes them
 * through public fields and query methods. Load fills the inputs from a UserSetting section; when
 * a pipe was passed in, it reads an XML data file to fix the sign of the offset. OK validates the
 * active mode, converts the text to numbers, snapshots the direction buttons and sets
 * DialogResult. Preview fills the same fields and calls the manager's MakePreviewModel with this
 * form. The angle buttons and custom box drive angle through UpdateAngle, and closing the form
 * writes every setting back.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.HVAC.PreviewCreateModel
{
    //{{AFX_HTML <font size="4">
    /// <summary>
    /// 自动绕梁对话框.
    /// </summary>
    //}}AFX_HTML_END
    public partial class FormAutoRoungBeam : Form
    {
        #region 常量
        private const string NumberPattern = "";
        private const string PositivePattern = "";
        private const string OffsetPattern = "";
        private const string DirectionNone = "";
        private const string DirectionUp = "";
        private const string DirectionDown = "";
        private const string SystemDirectionFile = "";
        private const string SystemDirectionXPath = "";
        private const string AttrName = "";
        private const string AttrDirection = "";
        private const string SettingSection = "";
        private const string KeyOffset = "";
        private const string KeyAngle = "";
        private const string KeyWidth = "";
        private const string KeyHori = "";
        private const string KeyVert = "";
        private const string KeyInsulation = "";
        private const string KeyTotalSpace = "";
        private const string KeyOpposite = "";
        private const string KeyUp = "";
        private const string KeyDown = "";
        private const string KeyLeft = "";
        private const string KeyRight = "";
        private const string KeyAngleStyle = "";
        private const string DefaultOffset = "";
        private const string DefaultWidth = "";
        private const string DefaultOpposite = "";
        private const string MinValueText = "";
        private const string ImageTotal = "";
        private const string ImageOpposite = "";
        private const string ImageExtension = "";
        private const string Angle15 = "";
        private const string Angle30 = "";
        private const string Angle45 = "";
        private const string Angle60 = "";
        private const string Angle90 = "";
        private const string AngleCustom = "";
        private const string InvalidPrefix = "";
        private const string MsgEmpty = "";
        private const string MsgOffset = "";
        private const string MsgAngle = "";
        private const string MsgWidth = "";
        private const string MsgCaption = "";
        private const string MsgOffsetFormat = "";
        private const string MsgWidthFormat = "";
        private const string MsgAngleFormat = "";
        private const string MsgAngleRange = "";
        #endregion

        #region 字段
        /// <summary>
        /// Filled from the offset box by OK in the offset mode and by Preview in either mode.
        /// </summary>
        public double offSet;
        /// <summary>
        /// Bend angle in radians; starts at 60 degrees (pi/3) until UpdateAngle replaces it from
        /// the checked radio button or the custom box.
        /// </summary>
        public double angle = Math.PI / 3;
        public double width;
        private Autodesk.Revit.DB.Plumbing.Pipe m_Pipe;
        /// <summary>
        /// Backing store for the SettingSection keys; Load reads from it, and OK, SaveAngleSetting
        /// and SaveSettings write to it.
        /// </summary>
        private UserSetting m_UserSetting = new UserSetting();
        private double m_MinWidth;
        /// <summary>
        /// In the offset mode OK scales this by sin(angle); e.g. 200 at 30 degrees becomes 100, and
        /// at 90 degrees it is unchanged.
        /// </summary>
        private double m_MinHeight;
        private string m_Description;
        /// <summary>
        /// Clearances read from the vertical and horizontal boxes by OK in the clearance mode and
        /// by Preview in either mode.
        /// </summary>
        public double dOppositeVert;
        public double dOppositeHori;
        /// <summary>
        /// Set by OK in the clearance mode only: true when rbUp is checked, false for down, left or
        /// right.
        /// </summary>
        public bool bIsUp = true;
        /// <summary>
        /// Snapshots of the four direction buttons taken by OK and Preview. The Is...Direction
        /// queries return these rather than the live buttons, so they stay false until one of those
        /// two runs.
        /// </summary>
        private bool m_IsUp;
        private bool m_IsDown;
        private bool m_IsLeft;
        private bool m_IsRight;
        /// <summary>
        /// Used only by Preview. It stays null with the pipe constructor, so Preview then computes
        /// the values but builds no model.
        /// </summary>
        private AutoRoungBeamManager m_AutoMgr;
        private bool m_Inter;
        /// <summary>
        /// Passed to MakePreviewModel together with m_Inter and m_CommandData.
        /// </summary>
        private Autodesk.Revit.DB.Transaction m_Transaction;
        private Autodesk.Revit.UI.ExternalCommandData m_CommandData;
        /// <summary>
        /// Rules applied at the end of Load: m_IsHToH turns a left or right choice into up, and
        /// m_IsVert turns an up or down choice into left and disables up and down.
        /// </summary>
        private bool m_IsHToH;
        private bool m_IsVert;
        /// <summary>
        /// Same pattern as NumberPattern; the width and angle validation both use it.
        /// </summary>
        private Regex m_NumberRegex = new Regex(NumberPattern);
        #endregion

        #region 构造函数
        //{{AFX_HTML <font size="4">
        /// <summary>
        /// 构造函数.
        /// </summary>
        //}}AFX_HTML_END
        public FormAutoRoungBeam(double minWidth, double minHeight, string eee, bool bIsHToH, bool bIsVert, AutoRoungBeamManager autoMgr, bool bInter, Autodesk.Revit.DB.Transaction trans, Autodesk.Revit.UI.ExternalCommandData commandData)
        {
            // Preview constructor: stores the manager, transaction and command data that
            // btnPreview_Click hands to MakePreviewModel. m_Pipe stays null, so Load takes the
            // stored offset unchanged.
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            m_MinHeight = minHeight;
            m_Description = eee;
            m_MinWidth = minWidth;
            Icon = Resource.WelviVioIcon;
            m_AutoMgr = autoMgr;
            m_Inter = bInter;
            m_Transaction = trans;
            m_CommandData = commandData;
            m_IsHToH = bIsHToH;
            m_IsVert = bIsVert;
        }
        //{{AFX_HTML <font size="4">
        /// <summary>
        /// 构造函数.
        /// </summary>
        //}}AFX_HTML_END
        public FormAutoRoungBeam(double minWidth, double minHeight, Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            // Pipe constructor: Load looks up the pipe's system type to fix the offset's sign.
            // m_AutoMgr stays null, so Preview builds nothing.
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            m_MinHeight = minHeight;
            m_MinWidth = minWidth;
            m_Pipe = pipe;
            Icon = Resource.WelviVioIcon;
        }
        #endregion

        #region 内部方法
        //{{AFX_HTML <font size="4">
        /// <summary>
        /// 根据系统类型读取方向.
        /// </summary>
        //}}AFX_HTML_END
        private string GetSystemDirection(string systemType)
        {
            // Stays DirectionNone when no node matches, or when the match carries any other
            // direction value.
            string direction = DirectionNone;
            XmlDocument doc = new XmlDocument();
            string filePath = System.IO.Path.Combine(Product.DataLocation, SystemDirectionFile);
            doc.Load(filePath);
            // Walks the children of the node selected by SystemDirectionXPath and stops at the
            // first whose name attribute equals systemType, so later entries with the same name
            // are ignored.
            foreach (XmlNode node in doc.SelectSingleNode(SystemDirectionXPath).ChildNodes)
            {
                if (node.Attributes[AttrName].Value == systemType)
                {
                    // Both branches end the loop, so only the first match decides between up, down
                    // and none.
                    if (node.Attributes[AttrDirection].Value == DirectionUp)
                    {
                        direction = DirectionUp;
                        break;
                    }
                    if (node.Attributes[AttrDirection].Value == DirectionDown)
                    {
                        direction = DirectionDown;
                    }
                    break;
                }
            }
            return direction;
        }

        private void FormAutoRoungBeam_Load(object sender, EventArgs e)
        {
            CenterToScreen();
            // With no pipe, the stored offset is used as it is.
            if (m_Pipe == null)
            {
                hyTextBoxOffset.Text = m_UserSetting.GetValue(SettingSection, KeyOffset);
            }
            else
            {
                // The display string of the pipe's system type picks the entry in the direction
                // file.
                string systemType = m_Pipe.GetParameter(Autodesk.Revit.DB.BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).AsValueString();
                string direction = GetSystemDirection(systemType);
                int offsetValue;
                // An up system forces the stored offset positive and a down system forces it
                // negative; e.g. a stored -300 becomes 300 for up and stays -300 for down. If the
                // stored text is not an int, the box is left as it was and the default below
                // applies when it is empty.
                if (direction == DirectionUp)
                {
                    if (int.TryParse(m_UserSetting.GetValue(SettingSection, KeyOffset), out offsetValue))
                    {
                        hyTextBoxOffset.Text = Math.Abs(offsetValue).ToString();
                    }
                }
                else if (direction == DirectionDown)
                {
                    if (int.TryParse(m_UserSetting.GetValue(SettingSection, KeyOffset), out offsetValue))
                    {
                        hyTextBoxOffset.Text = (-Math.Abs(offsetValue)).ToString();
                    }
                }
                else
                {
                    hyTextBoxOffset.Text = m_UserSetting.GetValue(SettingSection, KeyOffset);
                }
            }
            // Each Text assignment in Load runs that box's TextChanged handler, which may replace
            // a value below 1 with MinValueText before the empty checks below run. The angle box
            // has no such handler.
            hyTextBoxAngle.Text = m_UserSetting.GetValue(SettingSection, KeyAngle);
            hyTextBoxWidth.Text = m_UserSetting.GetValue(SettingSection, KeyWidth);
            if (string.IsNullOrEmpty(hyTextBoxOffset.Text))
            {
                hyTextBoxOffset.Text = DefaultOffset;
            }
            if (string.IsNullOrEmpty(hyTextBoxWidth.Text))
            {
                hyTextBoxWidth.Text = DefaultWidth;
            }
            pictureBoxTotal.Image = LoadImage(ImageTotal);
            pictureBoxOpposite.Image = LoadImage(ImageOpposite);
            hyTextBoxHori.Text = m_UserSetting.GetValue(SettingSection, KeyHori);
            if (string.IsNullOrEmpty(hyTextBoxHori.Text))
            {
                hyTextBoxHori.Text = DefaultOpposite;
            }
            hyTextBoxVert.Text = m_UserSetting.GetValue(SettingSection, KeyVert);
            if (string.IsNullOrEmpty(hyTextBoxVert.Text))
            {
                hyTextBoxVert.Text = DefaultOpposite;
            }
            string insulation = m_UserSetting.GetValue(SettingSection, KeyInsulation);
            if (!string.IsNullOrEmpty(insulation))
            {
                // Only a stored value equal to true.ToString() checks the box. Any other non-empty
                // value unchecks it, and a missing value keeps the designer default of checked.
                chkInsulation.Checked = insulation == true.ToString();
            }
            string totalSpace = m_UserSetting.GetValue(SettingSection, KeyTotalSpace);
            string opposite = m_UserSetting.GetValue(SettingSection, KeyOpposite);
            // The mode pair is applied only when both keys exist, so a first run keeps rbOpposite
            // checked. Checking either button fires its handler, which enables the matching inputs
            // and unchecks the other button.
            if (!string.IsNullOrEmpty(totalSpace) && !string.IsNullOrEmpty(opposite))
            {
                rbTotalSpace.Checked = totalSpace == true.ToString();
                rbOpposite.Checked = opposite == true.ToString();
            }
            string up = m_UserSetting.GetValue(SettingSection, KeyUp);
            string down = m_UserSetting.GetValue(SettingSection, KeyDown);
            string left = m_UserSetting.GetValue(SettingSection, KeyLeft);
            string right = m_UserSetting.GetValue(SettingSection, KeyRight);
            // All four keys must exist. The buttons share groupBoxDirection, so checking one
            // clears the others; if several stored values are true, the last one assigned wins.
            if (!string.IsNullOrEmpty(up) && !string.IsNullOrEmpty(down) && !string.IsNullOrEmpty(left) && !string.IsNullOrEmpty(right))
            {
                rbUp.Checked = up == true.ToString();
                rbDown.Checked = down == true.ToString();
                rbLeft.Checked = left == true.ToString();
                rbRight.Checked = right == true.ToString();
            }
            LoadAngleSetting();
            // Horizontal-to-horizontal case: a left or right choice becomes up, and Load returns
            // without applying the vertical rule.
            if (m_IsHToH)
            {
                if (rbLeft.Checked || rbRight.Checked)
                {
                    rbUp.Checked = true;
                    return;
                }
            }
            // Vertical case: the choice moves to left before up and down are disabled, leaving
            // only left and right selectable.
            if (m_IsVert)
            {
                if (rbUp.Checked || rbDown.Checked)
                {
                    rbLeft.Checked = true;
                }
                rbUp.Enabled = false;
                rbDown.Enabled = false;
            }
        }

        private void LoadAngleSetting()
        {
            // Maps the stored style back to a button. A missing style selects 90, a known preset
            // selects its own button, and any other value selects custom. Each change of Checked
            // runs UpdateAngle, so angle follows.
            string angleStyle = m_UserSetting.GetValue(SettingSection, KeyAngleStyle);
            if (string.IsNullOrEmpty(angleStyle))
            {
                rb90.Checked = true;
                return;
            }
            if (angleStyle == Angle15)
            {
                rb15.Checked = true;
                return;
            }
            if (angleStyle == Angle30)
            {
                rb30.Checked = true;
                return;
            }
            if (angleStyle == Angle45)
            {
                rb45.Checked = true;
                return;
            }
            if (angleStyle == Angle60)
            {
                rb60.Checked = true;
                return;
            }
            if (angleStyle == Angle90)
            {
                rb90.Checked = true;
                return;
            }
            rbCustom.Checked = true;
        }

        private void SaveSettings()
        {
            // Called from FormClosed, so it stores what the controls show whether the dialog ended
            // with OK, Cancel or the close box.
            SaveAngleSetting();
            m_UserSetting.WriteValue(SettingSection, KeyInsulation, chkInsulation.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyTotalSpace, rbTotalSpace.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyOpposite, rbOpposite.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyUp, rbUp.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyDown, rbDown.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyLeft, rbLeft.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyRight, rbRight.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyAngle, hyTextBoxAngle.Text);
            m_UserSetting.WriteValue(SettingSection, KeyHori, hyTextBoxHori.Text);
            m_UserSetting.WriteValue(SettingSection, KeyVert, hyTextBoxVert.Text);
            m_UserSetting.WriteValue(SettingSection, KeyOffset, hyTextBoxOffset.Text);
            m_UserSetting.WriteValue(SettingSection, KeyWidth, hyTextBoxWidth.Text);
        }

        private void SaveAngleSetting()
        {
            // Starts as AngleCustom and is replaced by the first checked preset, tested from 90
            // down to 15. This is the inverse of LoadAngleSetting.
            string angleStyle = AngleCustom;
            if (rb90.Checked)
            {
                angleStyle = Angle90;
            }
            else if (rb60.Checked)
            {
                angleStyle = Angle60;
            }
            else if (rb45.Checked)
            {
                angleStyle = Angle45;
            }
            else if (rb30.Checked)
            {
                angleStyle = Angle30;
            }
            else if (rb15.Checked)
            {
                angleStyle = Angle15;
            }
            m_UserSetting.WriteValue(SettingSection, KeyAngleStyle, angleStyle);
        }

        private Image LoadImage(string name)
        {
            // The path is Product.ResLocation combined with name plus ImageExtension.
            // Image.FromFile throws if the file is missing.
            return Image.FromFile(System.IO.Path.Combine(Product.ResLocation, name + ImageExtension));
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The emptiness checks cover only the active mode's two boxes: vertical and horizontal
            // in the clearance mode, offset and width in the offset mode.
            if (!IsTotalSpaceStyle())
            {
                // Text starting with InvalidPrefix is rejected like empty text, and focus moves to
                // the box at fault.
                if (hyTextBoxVert.Text.Trim().StartsWith(InvalidPrefix) || string.IsNullOrEmpty(hyTextBoxVert.Text.Trim()))
                {
                    BelbeTec.Show(MsgEmpty);
                    hyTextBoxVert.Focus();
                    return;
                }
                if (hyTextBoxHori.Text.Trim().StartsWith(InvalidPrefix) || string.IsNullOrEmpty(hyTextBoxHori.Text.Trim()))
                {
                    BelbeTec.Show(MsgEmpty);
                    hyTextBoxHori.Focus();
                    return;
                }
            }
            else
            {
                if (hyTextBoxOffset.Text.Trim().StartsWith(InvalidPrefix) || string.IsNullOrEmpty(hyTextBoxOffset.Text.Trim()))
                {
                    BelbeTec.Show(MsgEmpty);
                    hyTextBoxOffset.Focus();
                    return;
                }
                if (hyTextBoxWidth.Text.Trim().StartsWith(InvalidPrefix) || string.IsNullOrEmpty(hyTextBoxWidth.Text.Trim()))
                {
                    BelbeTec.Show(MsgEmpty);
                    hyTextBoxWidth.Focus();
                    return;
                }
            }
            // Unlike the checks above, offset and width are matched against PositivePattern in
            // both modes. The custom angle is checked only when rbCustom is selected.
            if (!Regex.IsMatch(hyTextBoxOffset.Text, PositivePattern))
            {
                MessageBox.Show(MsgOffset, MsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                hyTextBoxOffset.Focus();
                return;
            }
            if (rbCustom.Checked && !Regex.IsMatch(hyTextBoxAngle.Text, PositivePattern))
            {
                MessageBox.Show(MsgAngle, MsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                hyTextBoxAngle.Focus();
                return;
            }
            if (!Regex.IsMatch(hyTextBoxWidth.Text, PositivePattern))
            {
                MessageBox.Show(MsgWidth, MsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                hyTextBoxWidth.Focus();
                return;
            }
            // Recomputes angle from the current buttons before any result is published.
            UpdateAngle();
            SaveAngleSetting();
            // Direction snapshots for the Is...Direction queries.
            m_IsUp = rbUp.Checked;
            m_IsDown = rbDown.Checked;
            m_IsLeft = rbLeft.Checked;
            m_IsRight = rbRight.Checked;
            m_UserSetting.WriteValue(SettingSection, KeyInsulation, chkInsulation.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyTotalSpace, rbTotalSpace.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyOpposite, rbOpposite.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyUp, rbUp.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyDown, rbDown.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyLeft, rbLeft.Checked.ToString());
            m_UserSetting.WriteValue(SettingSection, KeyRight, rbRight.Checked.ToString());
            // Clearance mode: stores the two clearances and bIsUp, saves their text and ends the
            // dialog with OK, leaving offSet, width and m_MinHeight untouched.
            if (!IsTotalSpaceStyle())
            {
                dOppositeVert = Convert.ToDouble(hyTextBoxVert.Text.Trim());
                dOppositeHori = Convert.ToDouble(hyTextBoxHori.Text.Trim());
                if (rbUp.Checked)
                {
                    bIsUp = true;
                }
                else
                {
                    bIsUp = false;
                }
                m_UserSetting.WriteValue(SettingSection, KeyAngle, hyTextBoxAngle.Text);
                m_UserSetting.WriteValue(SettingSection, KeyHori, hyTextBoxHori.Text);
                m_UserSetting.WriteValue(SettingSection, KeyVert, hyTextBoxVert.Text);
                DialogResult = DialogResult.OK;
                return;
            }
            offSet = Convert.ToDouble(hyTextBoxOffset.Text.Trim());
            width = Convert.ToDouble(hyTextBoxWidth.Text.Trim());
            // Reduces m_MinHeight to its vertical share at the chosen angle; e.g. 200 with angle
            // pi/6 gives 200 × 0.5 = 100.
            m_MinHeight *= Math.Sin(angle);
            m_UserSetting.WriteValue(SettingSection, KeyOffset, hyTextBoxOffset.Text);
            m_UserSetting.WriteValue(SettingSection, KeyAngle, hyTextBoxAngle.Text);
            m_UserSetting.WriteValue(SettingSection, KeyWidth, hyTextBoxWidth.Text);
            DialogResult = DialogResult.OK;
        }

        private static double MmToFeet(double value)
        {
            // Revit's internal length unit is the foot, and 1 ft = 304.8 mm; e.g. 609.6 gives 2.0.
            return value / 304.8;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel also carries DialogResult.Cancel, so the caller sees Cancel. FormClosed
            // still saves the settings.
            Close();
        }

        private void hyTextBoxOffset_Validated(object sender, EventArgs e)
        {
            // Validated fires after focus has already left. On a mismatch this shows the message
            // and pulls focus back with the text selected, rather than blocking the move.
            Regex regex = new Regex(OffsetPattern);
            if (!regex.IsMatch(hyTextBoxOffset.Text))
            {
                BelbeTec.Show(MsgOffsetFormat);
                hyTextBoxOffset.Focus();
                hyTextBoxOffset.SelectAll();
                return;
            }
        }

        private void hyTextBoxWidth_Validated(object sender, EventArgs e)
        {
            // Same recovery as the offset check, using the shared number pattern.
            if (!m_NumberRegex.IsMatch(hyTextBoxWidth.Text))
            {
                BelbeTec.Show(MsgWidthFormat);
                hyTextBoxWidth.Focus();
                hyTextBoxWidth.SelectAll();
                return;
            }
        }

        private void UpdateAngle()
        {
            // The presets convert degrees to radians (15 to pi/12, 30 to pi/6, 45 to pi/4, 60 to
            // pi/3, 90 to pi/2) and disable the custom box.
            if (rb15.Checked)
            {
                angle = Math.PI / 12;
                hyTextBoxAngle.Enabled = false;
                return;
            }
            if (rb30.Checked)
            {
                angle = Math.PI / 6;
                hyTextBoxAngle.Enabled = false;
                return;
            }
            if (rb45.Checked)
            {
                angle = Math.PI / 4;
                hyTextBoxAngle.Enabled = false;
                return;
            }
            if (rb60.Checked)
            {
                angle = Math.PI / 3;
                hyTextBoxAngle.Enabled = false;
                return;
            }
            if (rb90.Checked)
            {
                angle = Math.PI / 2;
                hyTextBoxAngle.Enabled = false;
                return;
            }
            // Custom enables the box and converts its text from degrees; e.g. 75 gives 75 × pi /
            // 180 ≈ 1.309. Empty or unparsable text leaves angle at its previous value.
            if (rbCustom.Checked)
            {
                hyTextBoxAngle.Enabled = true;
                if (hyTextBoxAngle.Text != "")
                {
                    double customAngle;
                    if (double.TryParse(hyTextBoxAngle.Text.Trim(), out customAngle))
                    {
                        angle = customAngle * Math.PI / 180d;
                    }
                }
            }
        }

        /// <summary>
        /// Each handler fires on both check and uncheck, so one switch runs UpdateAngle twice. Both
        /// calls read the same button states and produce the same angle.
        /// </summary>
        private void rb15_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAngle();
        }

        private void rb30_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAngle();
        }

        private void rb45_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAngle();
        }

        private void rb60_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAngle();
        }

        private void rb90_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAngle();
        }

        private void rbCustom_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAngle();
        }

        private void hyTextBoxAngle_Validated(object sender, EventArgs e)
        {
            // Format check first, then a range check that parses only matching text. Values above
            // 90 are rejected, e.g. 95, while 90 itself passes.
            Regex regex = new Regex(NumberPattern);
            if (!regex.IsMatch(hyTextBoxAngle.Text))
            {
                BelbeTec.Show(MsgAngleFormat);
                hyTextBoxAngle.Focus();
                hyTextBoxAngle.SelectAll();
                return;
            }
            if (m_NumberRegex.IsMatch(hyTextBoxAngle.Text) && Convert.ToDouble(hyTextBoxAngle.Text.Trim()) > 90d)
            {
                BelbeTec.Show(MsgAngleRange);
                hyTextBoxAngle.Focus();
                hyTextBoxAngle.SelectAll();
                return;
            }
        }

        private void rbTotalSpace_CheckedChanged(object sender, EventArgs e)
        {
            // The two mode buttons sit in different group boxes, so they do not clear each other.
            // Each handler unchecks the other button, which fires that handler with Checked false,
            // and that call does nothing.
            if (rbTotalSpace.Checked)
            {
                // The offset mode enables the offset and width boxes and disables the clearance
                // boxes and the insulation box.
                hyTextBoxOffset.Enabled = true;
                hyTextBoxWidth.Enabled = true;
                hyTextBoxVert.Enabled = false;
                hyTextBoxHori.Enabled = false;
                chkInsulation.Enabled = false;
                rbOpposite.Checked = !rbTotalSpace.Checked;
            }
        }

        private void rbOpposite_CheckedChanged(object sender, EventArgs e)
        {
            // The clearance mode is the mirror image: the offset and width boxes are disabled, and
            // the clearance boxes and insulation are enabled.
            if (rbOpposite.Checked)
            {
                hyTextBoxOffset.Enabled = false;
                hyTextBoxWidth.Enabled = false;
                hyTextBoxVert.Enabled = true;
                hyTextBoxHori.Enabled = true;
                chkInsulation.Enabled = true;
                rbTotalSpace.Checked = !rbOpposite.Checked;
            }
        }
        #endregion

        #region 外部方法
        public bool IsTotalSpaceStyle()
        {
            // Reads the live button, unlike the direction queries, so it reflects the state at
            // call time.
            if (!rbTotalSpace.Checked)
            {
                return false;
            }
            return true;
        }

        public bool IsVertAngle()
        {
            // True only for the 90-degree preset; a custom angle of 90 returns false.
            if (!rb90.Checked)
            {
                return false;
            }
            return true;
        }

        public bool IsUpDirection()
        {
            // Returns the snapshot from the last OK or Preview, and false before either has run.
            return m_IsUp;
        }

        public bool IsDownDirection()
        {
            return m_IsDown;
        }

        public bool IsLeftDirction()
        {
            return m_IsLeft;
        }

        public bool IsRightDirction()
        {
            return m_IsRight;
        }

        public bool IsBaoWen()
        {
            // Reads the live checkbox, even in the offset mode, where the box is disabled but
            // keeps its last state.
            if (!chkInsulation.Checked)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 事件处理函数
        private void rbUp_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rbDown_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void hyTextBoxVert_TextChanged(object sender, EventArgs e)
        {
            // TryParse sets value to 0 on failure, so the -1 seed never survives. Unparsable text
            // or anything below 1 is replaced with MinValueText; e.g. 0.5 and abc are replaced,
            // while 1 is kept.
            double value = -1d;
            double.TryParse(hyTextBoxVert.Text, out value);
            if (value < 1d)
            {
                hyTextBoxVert.Text = MinValueText;
            }
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // Same emptiness checks as OK, without the pattern checks.
            if (!IsTotalSpaceStyle())
            {
                if (hyTextBoxVert.Text.Trim().StartsWith(InvalidPrefix) || string.IsNullOrEmpty(hyTextBoxVert.Text.Trim()))
                {
                    BelbeTec.Show(MsgEmpty);
                    hyTextBoxVert.Focus();
                    return;
                }
                if (hyTextBoxHori.Text.Trim().StartsWith(InvalidPrefix) || string.IsNullOrEmpty(hyTextBoxHori.Text.Trim()))
                {
                    BelbeTec.Show(MsgEmpty);
                    hyTextBoxHori.Focus();
                    return;
                }
            }
            else
            {
                if (hyTextBoxOffset.Text.Trim().StartsWith(InvalidPrefix) || string.IsNullOrEmpty(hyTextBoxOffset.Text.Trim()))
                {
                    BelbeTec.Show(MsgEmpty);
                    hyTextBoxOffset.Focus();
                    return;
                }
                if (hyTextBoxWidth.Text.Trim().StartsWith(InvalidPrefix) || string.IsNullOrEmpty(hyTextBoxWidth.Text.Trim()))
                {
                    BelbeTec.Show(MsgEmpty);
                    hyTextBoxWidth.Focus();
                    return;
                }
            }
            UpdateAngle();
            offSet = Convert.ToDouble(hyTextBoxOffset.Text.Trim());
            width = Convert.ToDouble(hyTextBoxWidth.Text.Trim());
            dOppositeVert = Convert.ToDouble(hyTextBoxVert.Text.Trim());
            dOppositeHori = Convert.ToDouble(hyTextBoxHori.Text.Trim());
            m_IsUp = rbUp.Checked;
            m_IsDown = rbDown.Checked;
            m_IsLeft = rbLeft.Checked;
            m_IsRight = rbRight.Checked;
            // The form passes itself so the manager can read the fields and direction snapshots
            // just set. Nothing is built when the pipe constructor was used.
            if (m_AutoMgr != null)
            {
                m_AutoMgr.MakePreviewModel(this, m_Inter, m_Transaction, m_CommandData, false);
            }
        }

        private void hyTextBoxHori_TextChanged(object sender, EventArgs e)
        {
            // Same floor as the vertical box: text that is unparsable or below 1 becomes
            // MinValueText.
            double value = -1d;
            double.TryParse(hyTextBoxHori.Text, out value);
            if (value < 1d)
            {
                hyTextBoxHori.Text = MinValueText;
            }
        }

        private void hyTextBoxOffset_TextChanged(object sender, EventArgs e)
        {
            // Compares the absolute value because Load may make the offset negative for down
            // systems; e.g. -300 is kept and -0.5 is replaced.
            double value = -1d;
            double.TryParse(hyTextBoxOffset.Text, out value);
            if (Math.Abs(value) < 1d)
            {
                hyTextBoxOffset.Text = MinValueText;
            }
        }

        private void hyTextBoxWidth_TextChanged(object sender, EventArgs e)
        {
            // Same floor as the clearance boxes, applied to width.
            double value = -1d;
            double.TryParse(hyTextBoxWidth.Text, out value);
            if (value < 1d)
            {
                hyTextBoxWidth.Text = MinValueText;
            }
        }

        private void FormAutoRoungBeam_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs however the form closes and after OK's own writes, so what is kept is the last
            // state of the controls.
            SaveSettings();
        }
        #endregion
    }
}
