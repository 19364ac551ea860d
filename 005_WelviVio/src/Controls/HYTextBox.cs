/*
 * A TextBox that filters input either as a number or as text that must start with a fixed prefix.
 * OnKeyPress refuses some keystrokes. OnTextChanged checks each resulting change against one of
 * six regex patterns, chosen from IsInt and IsPositive, and reverts any change that fails. OnLeave
 * tidies the value when focus goes. The designer properties are coupled: a sign, number type,
 * range or zero-removal setting switches the box to number mode, while a non-blank Prefix switches
 * it to character mode and clears the numeric options.
 */
namespace WelviVio.Controls
{
    using WelviVio.LIB;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class HYTextBox : TextBox
    {
        private string doubleAnySignPattern;
        private string integerAnySignPattern;
        private string positiveDoublePattern;
        private string positiveIntegerPattern;
        private string negativeDoublePattern;
        private string negativeIntegerPattern;
        private string lastValidText;
        /// <summary>
        /// Caret position remembered across a failed change or a damaged prefix, so it can be put
        /// back on the next accepted change.
        /// </summary>
        private int savedSelectionStart;
        private bool lastInputValid;
        /// <summary>
        /// Turned false when the prefix is first found damaged, so only that first break records
        /// the caret.
        /// </summary>
        private bool prefixIntact;
        /// <summary>
        /// Text captured at the last focus gain; OnLeave puts it back into a blank box when
        /// IsRecord is set.
        /// </summary>
        private string oldValue;
        private InputSelection inputSelection;
        private SymbolSelect symbolSelect;
        private NumberType numberType;
        private MostValue mostValue;
        private string prefix;
        private bool isEmpty;
        private bool isRemoveZero;
        private int efficacious;
        private bool keyRejected;
        private bool isRecord;
        private bool isInputPlus;
        private bool isInputMinus;
        private int decimalPlaces;

        /// <summary>
        /// The zero range does not change the mode, and -1 for Efficacious and DecimalPlaces means
        /// no truncation. '-' is allowed, while '+' stays refused because isInputPlus keeps its
        /// default of false.
        /// </summary>
        public HYTextBox()
        {
            this.doubleAnySignPattern = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa80);
            this.integerAnySignPattern = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xac0);
            this.positiveDoublePattern = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xaf2);
            this.positiveIntegerPattern = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xb2c);
            this.negativeDoublePattern = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xb58);
            this.negativeIntegerPattern = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xb7e);
            this.lastValidText = "";
            this.lastInputValid = true;
            this.prefixIntact = true;
            this.oldValue = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0x11a);
            this.MostValue = new MostValue(0.0, 0.0);
            this.IsEmpty = true;
            this.Efficacious = -1;
            this.IsInputMinus = true;
            this.DecimalPlaces = -1;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.oldValue = this.Text;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Set only while this key is processed, so a later text change is still validated.
            this.keyRejected = false;
            // Letters and '.' are only screened in number mode. The '+' and '-' checks below apply
            // in every mode. '.' is refused once Text already contains the string looked up here.
            if (this.IsNumber == InputSelection.number)
            {
                if (StringTools.IsAlphabet(e.KeyChar))
                {
                    this.keyRejected = true;
                    e.Handled = true;
                }
                if ((e.KeyChar == '.') && this.Text.Contains(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa72)))
                {
                    this.keyRejected = true;
                    e.Handled = true;
                }
            }
            // With IsInputPlus false every '+' is refused; when it is allowed, '+' is still
            // refused once Text contains the looked-up string. The '-' branch follows the same
            // rule using IsInputMinus.
            if (!this.IsInputPlus)
            {
                if (e.KeyChar == '+')
                {
                    this.keyRejected = true;
                    e.Handled = true;
                }
            }
            else if ((e.KeyChar == '+') && this.Text.Contains(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa66)))
            {
                this.keyRejected = true;
                e.Handled = true;
            }
            if (!this.IsInputMinus)
            {
                if (e.KeyChar == '-')
                {
                    this.keyRejected = true;
                    e.Handled = true;
                }
            }
            else if ((e.KeyChar == '-') && this.Text.Contains(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa6c)))
            {
                this.keyRejected = true;
                e.Handled = true;
            }
            // If a KeyPress handler changes Text inside this call, OnTextChanged sees keyRejected
            // still set, so it selects the whole text instead of validating it.
            base.OnKeyPress(e);
            this.keyRejected = false;
        }

        protected override void OnLeave(EventArgs e)
        {
            // Without IsRecord, a blank box that may not be empty shows a message and takes focus
            // back. With IsRecord, a blank box silently gets its focus-time text back.
            if (!this.IsRecord)
            {
                if (!this.IsEmpty && (this.Text.Trim() == ""))
                {
                    MessageBox.Show(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa4a), t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa5a), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.Focus();
                }
            }
            else if (this.Text.Trim() == "")
            {
                this.Text = this.oldValue;
            }
            if ((this.IsNumber == InputSelection.number) && (this.Text.Trim() != ""))
            {
                // A lone character equal to one of three looked-up strings is not a value on its
                // own, so it is cleared and focus is kept.
                if (this.Text.Length == 1)
                {
                    if (((this.Text == t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa66)) || (this.Text == t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa6c))) || (this.Text == t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa72)))
                    {
                        this.Text = "";
                        this.Focus();
                    }
                }
                if (this.IsRemoveZero)
                {
                    this.Text = StringTools.RemoveZero(this.Text);
                }
                // Efficacious only applies to doubles; its default of -1 skips this step.
                if ((this.IsInt == NumberType.doubles) && (this.Efficacious >= 0))
                {
                    this.Text = StringTools.CutOffEfficacious(this.Text, this.Efficacious);
                }
            }
            base.OnLeave(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            string text;
            // A change raised while a key is being rejected is neither validated nor reported
            // through TextChanged; selecting the text lets the next keystroke replace it.
            if (this.keyRejected)
            {
                this.keyRejected = false;
                this.SelectAll();
            }
            else
            {
                double enteredValue;
                if ((this.IsNumber == InputSelection.number) && (this.Text != null))
                {
                    try
                    {
                        enteredValue = Convert.ToDouble(this.Text.Trim());
                        // Values beyond plus or minus int.MaxValue stay in the box but are
                        // selected, again without raising TextChanged.
                        if ((enteredValue > 2147483647.0) || (enteredValue < -2147483647.0))
                        {
                            this.SelectAll();
                            return;
                        }
                        // Truncates when more than DecimalPlaces digits follow a '.' that is not
                        // the first character. With DecimalPlaces 2, "3.1415" has '.' at index 1
                        // and 6 - 1 - 1 = 4 digits after it, which is more than 2, so the text
                        // goes to CutOffEfficacious with 2. The assignment re-enters this handler.
                        if ((((this.IsInt == NumberType.doubles) && (this.DecimalPlaces > 0)) && ((text = this.Text.Trim()).IndexOf('.') > 0)) && ((((text.IndexOf('.') < (text.Length - 1)) && ((((text.Length - 1) - text.IndexOf('.')) > this.DecimalPlaces) && (this.DecimalPlaces >= 0))) && (this.DecimalPlaces > 0))))
                        {
                            this.Text = StringTools.CutOffEfficacious(text, this.DecimalPlaces);
                            this.SelectionStart += this.Text.Length;
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
                // Only text that passed the pre-checks raises TextChanged, and subscribers see it
                // before the pattern check may revert it.
                base.OnTextChanged(e);
                if (this.IsNumber == InputSelection.number)
                {
                    if (this.Text != null)
                    {
                        // Assigning lastValidText re-enters this handler with text that matches.
                        // lastInputValid becomes false only after that inner call returns, so the
                        // next accepted change starts from savedSelectionStart.
                        if (!this.CreatePatternRegex().IsMatch(this.Text))
                        {
                            this.Text = this.lastValidText;
                            // Adding the whole length pushes the caret to the end, because TextBox
                            // clamps a start beyond the text to its length.
                            this.SelectionStart += this.Text.Length;
                            this.lastInputValid = false;
                        }
                        else
                        {
                            this.lastValidText = this.Text;
                            if (this.lastInputValid)
                            {
                                this.savedSelectionStart = this.SelectionStart;
                            }
                            else
                            {
                                this.SelectionStart = this.savedSelectionStart;
                            }
                            this.SelectionStart += this.Text.Length;
                            this.lastInputValid = true;
                        }
                        this.UpdateRangeColor();
                    }
                }
                else if (((this.IsNumber == InputSelection.character) && (this.Text != null)) && ((this.Text != null) && (this.Prefix != null)))
                {
                    // Text no longer than the prefix is left alone, so the prefix itself can be
                    // partly erased.
                    if (this.Text.Length <= this.Prefix.Length)
                    {
                        return;
                    }
                    // If the text no longer starts with Prefix, the prefix is put in front again.
                    // With Prefix "AB", deleting the B of "AB12" gives "A12", which becomes
                    // "ABA12", and the caret saved at 1 moves to 1 + 2 = 3. The re-entered handler
                    // finds the prefix intact and resets prefixIntact.
                    if (this.Text.Substring(0, this.Prefix.Length) != this.Prefix)
                    {
                        if (this.prefixIntact)
                        {
                            this.savedSelectionStart = this.SelectionStart;
                            this.prefixIntact = false;
                        }
                        this.Text = this.Prefix + this.Text;
                        this.SelectionStart = this.savedSelectionStart + this.Prefix.Length;
                    }
                    else
                    {
                        this.prefixIntact = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a format from looked-up pieces. A negative DecimalPlaces gives an empty string
        /// and 0 gives the base piece. Otherwise the first place adds one piece and each later
        /// place adds the base piece, so 3 places give base + first + base + base.
        /// </summary>
        private string GetDecimalFormat()
        {
            string str = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0x11a);
            if (this.DecimalPlaces < 0)
            {
                return string.Empty;
            }
            if (this.DecimalPlaces == 0)
            {
                return str;
            }
            for (int i = 0; i < this.DecimalPlaces; i++)
            {
                if (i == 0)
                {
                    str = str + t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xa78);
                }
                else
                {
                    str = str + t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0x11a);
                }
            }
            return str;
        }

        /// <summary>
        /// IsInt none is treated like doubles. A new Regex is built on every call, which means on
        /// every checked text change.
        /// </summary>
        private Regex CreatePatternRegex()
        {
            Regex regex = null;
            if ((this.IsInt == NumberType.doubles) || (this.IsInt == NumberType.none))
            {
                if (this.IsPositive == SymbolSelect.positive)
                {
                    regex = new Regex(this.positiveDoublePattern);
                }
                else if (SymbolSelect.negative == this.IsPositive)
                {
                    regex = new Regex(this.negativeDoublePattern);
                }
                else if (this.IsPositive == SymbolSelect.none)
                {
                    regex = new Regex(this.doubleAnySignPattern);
                }
                return regex;
            }
            if (this.IsInt == NumberType.integer)
            {
                if (this.IsPositive == SymbolSelect.positive)
                {
                    regex = new Regex(this.positiveIntegerPattern);
                }
                else if (SymbolSelect.negative == this.IsPositive)
                {
                    regex = new Regex(this.negativeIntegerPattern);
                }
                else if (this.IsPositive == SymbolSelect.none)
                {
                    regex = new Regex(this.integerAnySignPattern);
                }
            }
            return regex;
        }

        /// <summary>
        /// Colours only when either bound is non-zero: red outside the range and black inside, with
        /// both bounds included. Unparsable text leaves the colour as it was. With a range of 1 to
        /// 10, "10" is black and "10.5" is red.
        /// </summary>
        private void UpdateRangeColor()
        {
            if ((this.MostValue.Maximum != 0.0) || (this.MostValue.Minimal != 0.0))
            {
                try
                {
                    double enteredValue = Convert.ToDouble(this.Text.Trim());
                    if ((enteredValue > this.MostValue.Maximum) || (enteredValue < this.MostValue.Minimal))
                    {
                        this.ForeColor = Color.Red;
                    }
                    else
                    {
                        this.ForeColor = Color.Black;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Read by the truncation in OnTextChanged, which also needs IsInt set to doubles and a
        /// value above 0, and by GetDecimalFormat. Setting it changes no other option.
        /// </summary>
        [Category("明川数据设置"), Description("设置保留小数点位数"), RefreshProperties(RefreshProperties.All)]
        public int DecimalPlaces
        {
            get
            {
                return this.decimalPlaces;
            }
            set
            {
                this.decimalPlaces = value;
            }
        }

        /// <summary>
        /// Any value of 0 or more forces IsInt to doubles, which also forces number mode. Setting
        /// IsInt to anything else drops this back to -1.
        /// </summary>
        [Category("明川数据设置"), Description("设置小数点后的位数，只在设置为double时有效")]
        public int Efficacious
        {
            get
            {
                return this.efficacious;
            }
            set
            {
                this.efficacious = value;
                if ((this.efficacious >= 0) && (this.IsInt != NumberType.doubles))
                {
                    this.IsInt = NumberType.doubles;
                }
            }
        }

        public string OldValue
        {
            get
            {
                return this.oldValue;
            }
        }

        /// <summary>
        /// A non-blank prefix switches to character mode, zeroes the range bounds and replaces the
        /// whole text with the prefix. A null or blank prefix changes nothing else.
        /// </summary>
        [Category("明川数据设置"), RefreshProperties(RefreshProperties.All), Description("设置前缀")]
        public string Prefix
        {
            get
            {
                return this.prefix;
            }
            set
            {
                this.prefix = value;
                if ((this.prefix != null) && (this.prefix.Trim() != ""))
                {
                    this.IsNumber = InputSelection.character;
                    this.MostValue.Maximum = 0.0;
                    this.MostValue.Minimal = 0.0;
                    this.Text = this.prefix;
                }
            }
        }

        [Description("是否可为空"), Category("明川数据设置")]
        public bool IsEmpty
        {
            get
            {
                return this.isEmpty;
            }
            set
            {
                this.isEmpty = value;
            }
        }

        [Category("明川数据设置"), Description("是否可以输入算术符号'-'")]
        public bool IsInputMinus
        {
            get
            {
                return this.isInputMinus;
            }
            set
            {
                this.isInputMinus = value;
            }
        }

        [Category("明川数据设置"), Description("是否可以输入算术符号'+'")]
        public bool IsInputPlus
        {
            get
            {
                return this.isInputPlus;
            }
            set
            {
                this.isInputPlus = value;
            }
        }

        /// <summary>
        /// Central coupled option. Character mode resets the sign, number type, range and zero
        /// removal, and lets the IME run. Number mode disables the IME and clears the prefix field
        /// without touching Text.
        /// </summary>
        [Category("明川数据设置"), Description("是否只输入数字")]
        public InputSelection IsNumber
        {
            get
            {
                return this.inputSelection;
            }
            set
            {
                this.inputSelection = value;
                if (this.inputSelection == InputSelection.character)
                {
                    this.symbolSelect = SymbolSelect.none;
                    this.numberType = NumberType.none;
                    // The bounds are changed on the existing MostValue object, so an instance
                    // shared with another control changes there too.
                    this.MostValue.Maximum = 0.0;
                    this.MostValue.Minimal = 0.0;
                    base.ImeMode = ImeMode.NoControl;
                    this.isRemoveZero = false;
                }
                else
                {
                    base.ImeMode = ImeMode.Disable;
                    this.prefix = "";
                }
            }
        }

        [Description("检查在光标离开后，如果内容为空，是否恢复原来内容"), Category("明川数据设置")]
        public bool IsRecord
        {
            get
            {
                return this.isRecord;
            }
            set
            {
                this.isRecord = value;
            }
        }

        /// <summary>
        /// Turning this on forces number mode; switching to character mode turns it off again
        /// through the field.
        /// </summary>
        [Category("明川数据设置"), Description("是否自动清除多余的0，只在设置为数字时有效")]
        public bool IsRemoveZero
        {
            get
            {
                return this.isRemoveZero;
            }
            set
            {
                this.isRemoveZero = value;
                if (this.isRemoveZero && (this.IsNumber != InputSelection.number))
                {
                    this.IsNumber = InputSelection.number;
                }
            }
        }

        /// <summary>
        /// A non-zero bound clears the prefix and forces number mode. A range of (0, 0) means no
        /// range, and UpdateRangeColor then does nothing. The object is kept by reference.
        /// </summary>
        [Description("设置最小值-最大值"), Category("明川数据设置"), RefreshProperties(RefreshProperties.All)]
        public MostValue MostValue
        {
            get
            {
                return this.mostValue;
            }
            set
            {
                this.mostValue = value;
                if ((this.mostValue.Maximum != 0.0) || (this.mostValue.Minimal != 0.0))
                {
                    this.prefix = "";
                    this.IsNumber = InputSelection.number;
                }
            }
        }

        /// <summary>
        /// Any type other than none forces number mode. Any type other than doubles resets
        /// Efficacious to -1 through its field, so the Efficacious setter's coupling does not run
        /// again.
        /// </summary>
        [Description("是整型还是小数"), Category("明川数据设置"), DefaultValue("none")]
        public NumberType IsInt
        {
            get
            {
                return this.numberType;
            }
            set
            {
                this.numberType = value;
                if (this.numberType != NumberType.none)
                {
                    this.IsNumber = InputSelection.number;
                }
                if (this.numberType != NumberType.doubles)
                {
                    this.efficacious = -1;
                }
            }
        }

        /// <summary>
        /// Any sign other than none forces number mode; together with IsInt, the sign picks the
        /// pattern in CreatePatternRegex.
        /// </summary>
        [Category("明川数据设置"), DefaultValue("none"), Description("是正数还是负数")]
        public SymbolSelect IsPositive
        {
            get
            {
                return this.symbolSelect;
            }
            set
            {
                this.symbolSelect = value;
                if (this.symbolSelect != SymbolSelect.none)
                {
                    this.IsNumber = InputSelection.number;
                }
            }
        }
    }
}
