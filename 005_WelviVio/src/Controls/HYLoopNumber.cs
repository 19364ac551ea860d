/*
 * A loop-code input made of a text box and a narrow spinner, where the spinner steps the number at
 * the end of the code up or down. Only the direction of the spinner's change matters: it is
 * compared with _preValue, which is seeded on Load, and GetLoopNum rewrites the text. Key presses
 * are limited to letters, digits and a few symbols. If the box is emptied, it is reset to "1", and
 * each text change raises UserControlTextValueChanged. CheckLoopNumber separately checks that a
 * code is a non-digit prefix followed by an integer.
 */
using System;
using System.Windows.Forms;

using WelviVio.LIB;

namespace WelviVio.Controls
{
    public partial class HYLoopNumber : UserControl
    {
        /// <summary>
        /// Spinner value at the previous step. The designer limits the spinner to -10000..10000, so
        /// at either bound ValueChanged stops firing and stepping in that direction stops.
        /// </summary>
        private Decimal _preValue;

        public HYLoopNumber()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 循环编号变化时触发的事件
        /// </summary>
        public event TextValueChanged UserControlTextValueChanged;

        /// <summary>
        /// 循环编号变化时触发的事件委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void TextValueChanged(object sender, EventArgs e);

        public string StrCode
        {
            get
            {
                return this.textboxLoopNumber.Text;
            }
            set
            {
                this.textboxLoopNumber.Text = value;
            }
        }

        public bool IsEnable
        {
            get
            {
                return this.textboxLoopNumber.Enabled;
            }
            set
            {
                this.textboxLoopNumber.Enabled = value;
                this.numericUpDown.Enabled = value;
            }
        }

        /// <summary>
        /// 增加或者调减刻度触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The step has to be computed before anything else, because GetStepValue overwrites
            // _preValue with the current spinner value.
            int iStepValue = GetStepValue();
            // Assigning Text raises TextChanged, so listeners are told about each step.
            this.textboxLoopNumber.Text = GetLoopNum(this.textboxLoopNumber.Text, iStepValue);
        }

        /// <summary>
        /// 获取刻度变化值
        /// </summary>
        /// <returns>得到刻度变化值</returns>
        private int GetStepValue()
        {
            int iReturnStepValue = 0;
            if (numericUpDown.Value > _preValue)
                iReturnStepValue = 1;
            else
                iReturnStepValue = -1;
            _preValue = numericUpDown.Value;

            return iReturnStepValue;
        }

        /// <summary>
        /// 获取下一个编号
        /// </summary>
        /// <param name="strLoop">编号</param>
        /// <param name="iStepValue">变化值</param>
        /// <returns>下一个编号</returns>
        public string GetLoopNum(string strLoop, int iStepValue)
        {

            // An empty code always becomes "1", whatever the step.
            if (strLoop.Length == 0)
                return "1";
            string strNumber = "";
            int iTry;
            int i = -1;
            // Walks backwards, collecting the trailing digits into strNumber. i ends at the last
            // non-digit, or stays -1 if every character is a digit.
            for (int ii = strLoop.Length - 1; ii > -1; ii--)
            {
                string strValue = strLoop.Substring(ii, 1);
                if (Int32.TryParse(strValue, out iTry))
                {
                    strNumber = strValue + strNumber;
                }
                else
                {
                    i = ii;
                    break;
                }
            }

            // If the code ends in a non-digit, "1" is appended whatever the step; for example "AB"
            // becomes "AB1".
            if (i == strLoop.Length - 1)
            {
                strLoop = strLoop + "1";
            }
            else
            {
                // A trailing number of exactly "1" does not step down; for example "A1" with step
                // -1 stays "A1".
                if (strNumber == "1" && iStepValue == -1)
                    return strLoop;

                if (-1 != i)
                {
                    // The prefix is kept and the number is re-rendered without leading zeros; for
                    // example "L09" with +1 gives "L"+"10" = "L10". If the trailing digits are too
                    // long for Int32, the code is returned unchanged.
                    if (Int32.TryParse(strNumber, out iTry))
                    {
                        strLoop = strLoop.Substring(0, i + 1) + (iTry + iStepValue).ToString();
                    }
                }
                else
                {
                    if (Int32.TryParse(strNumber, out iTry))
                    {
                        // An all-digit code is stepped as a whole; for example "12" with -1 gives
                        // "11".
                        strLoop = (iTry + iStepValue).ToString();
                    }
                }

            }


            return strLoop;
        }

        /// <summary>
        /// 初始值获取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HYLoopNumber_Load(object sender, EventArgs e)
        {
            _preValue = this.numericUpDown.Value;
        }

        /// <summary>
        /// 检测值是否为数字和字母的组合
        /// </summary>
        /// <param name="ctl">控件类型</param>
        /// <param name="e">按键</param>
        public void CheckTextValue(Control ctl, KeyPressEventArgs e)
        {
            // The only characters let through are ASCII digits, letters, backspace (8), Enter
            // (13), '-', ':' and '_'. Any other key is marked Handled, so it is not inserted.
            if (ctl is TextBox)
            {
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    if (e.KeyChar < 'A' || e.KeyChar > 'Z')
                    {
                        if (e.KeyChar < 'a' || e.KeyChar > 'z')
                        {
                            if (e.KeyChar != 8 && e.KeyChar != 13 && e.KeyChar != '-' &&
                                e.KeyChar != ':' && e.KeyChar != '_')
                            {
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HYLoopNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            CheckTextValue((TextBox)sender, e);
        }

        /// <summary>
        /// 编号变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextboxLoopNumber_TextChanged(object sender, EventArgs e)
        {
            // Setting Text to "1" re-enters this handler, which raises the event for "1". The
            // outer call then raises it again, so listeners get two notifications.
            if (string.IsNullOrEmpty(this.textboxLoopNumber.Text))
            {
                BelbeTec.Information("请输入有效值");
                this.textboxLoopNumber.Text = "1";
                this.textboxLoopNumber.Focus();
            }

            if (this.UserControlTextValueChanged != null)
                this.UserControlTextValueChanged(sender, new EventArgs());
        }

        /// <summary>
        ///  检查循环编号是否合法
        /// </summary>
        /// <param name="strCode">编号</param>
        /// <returns>检查结果</returns>
        public static bool CheckLoopNumber(string strCode)
        {
            int iTry;

            bool bReturnValue = true;

            // Counts the non-digit prefix up to the first digit.
            int iSub = 0;
            foreach (char chr in strCode)
            {
                if (Int32.TryParse(chr.ToString(), out iTry))
                    break;
                iSub++;
            }

            // A code with no prefix fails, including an empty code or one that starts with a
            // digit; for example "12" gives false.
            if (0 == iSub)
                return false;
            // The rest must parse as an Int32: "AB12" gives true, while "AB" (empty rest) and
            // "A1B" ("1B") give false.
            if (Int32.TryParse(strCode.Substring(iSub), out iTry))
                bReturnValue = true;
            else
                bReturnValue = false;

            return bReturnValue;
        }

    }
}
