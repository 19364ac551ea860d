/*
 * Keeps the air speed readout and the standard-size lists in step with the flow, section type,
 * width and height inputs. On load the stored inputs are copied into the controls and both lists
 * are built. Each later edit recomputes the speed with CalReYuanFeng, rebuilds the list that
 * depends on the changed value with AddRound, and re-highlights the current size with
 * SelectItemBackColor. Setting lblDuctSpeed's text drives its color. m_CalcDuctSpeed is read on
 * load and on a real type change, and is written back and persisted through m_HVACSetting when the
 * form closes. Combo index 1 means a round duct: the width box then holds the diameter, and the
 * height box, the second list and the swap button are hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;

namespace WelviVio.HVAC
{
    public partial class CalcDuctForm : Form
    {
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalcDuctForm_Load(object sender, EventArgs e)
        {
            // The manager is created in the constructor. When the saved form info can't be
            // applied, a fixed position is used instead; StartPosition is Manual, so that Location
            // is taken as given.
            if (m_ControlInfoManagerOfForm != null)
            {
                if (m_ControlInfoManagerOfForm.SetControlInfoToForm() == false)
                {
                    this.Location = new System.Drawing.Point(230, 170);
                }
            }

            #region
            // Flow is assigned first because the assignments below can raise TextChanged and
            // SelectedIndexChanged handlers that parse txtDuctFlow, and those handlers should see
            // the stored flow rather than the designer default.
            this.txtDuctFlow.Text = this.m_CalcDuctSpeed.DuctFlow.ToString();
            // SecType is used directly as the combo index: 0 is the first item (rectangle) and 1
            // is the second (round).
            this.cboDuctType.SelectedIndex = this.m_CalcDuctSpeed.SecType;
            this.txtDuctWidth.Text = this.m_CalcDuctSpeed.DuctWidth.ToString();
            this.txtDuctHeight.Text = this.m_CalcDuctSpeed.DuctHeight.ToString();

            // Whatever the intermediate handlers did, this block rebuilds the lists, the speed and
            // the highlights once more from the final values.
            double DuctFlow = Convert.ToDouble(this.txtDuctFlow.Text);
            int DuctW = Convert.ToInt32(this.txtDuctWidth.Text);

            // Round duct: -1 tells AddRound to compute each row's speed from its diameter alone,
            // and the width value is highlighted as the current diameter.
            if (this.cboDuctType.SelectedIndex == 1)
            {
                this.txtDuctHeight.Visible = false;
                this.lblDuctSpeed.Text = "风速 = " + this.CalReYuanFeng(DuctFlow, DuctW);
                this.AddRound(this.GetRoundStandardList(), this.lsvLengthSide, LanguageResourceHelper.GetString("ControlText35"), -1);//根据直径标准规格, 添加风管直径列表数据
                this.lsvWidthSide.Visible = false;
                this.wScreenButtonWidth.Visible = false;
                this.SelectItemBackColor(this.lsvLengthSide, DuctW);
            }
            else
            {
                this.txtDuctHeight.Visible = true;
                this.txtDuctHeight.Text = this.m_CalcDuctSpeed.DuctHeight.ToString();
                int DuctH = Convert.ToInt32(this.txtDuctHeight.Text);
                // Rectangular duct: the first list varies the width over the standard sizes with
                // the current height fixed, and the second varies the height with the current
                // width fixed. Each list highlights the row that equals its current value.
                this.AddRound(this.GetRectangularLongSideStandardList(), this.lsvLengthSide, LanguageResourceHelper.GetString("ControlText37"), DuctH);//根据长边标准规格, 添加风管中心高度列表数据
                this.AddRound(this.GetRectangularLongSideStandardList(), this.lsvWidthSide, LanguageResourceHelper.GetString("ControlText38"), DuctW);//根据宽度标准规格, 添加风管中心宽度列表数据
                // Example: 1000 m3/h through 500 x 320 mm gives 0.2778 m3/s / 0.16 m2 ≈ 1.74 m/s
                // before CutOffEfficacious is applied.
                this.lblDuctSpeed.Text = "风速 = " + this.CalReYuanFeng(DuctFlow, DuctW, DuctH);
                this.lsvWidthSide.Visible = true;
                this.wScreenButtonWidth.Visible = true;
                this.SelectItemBackColor(this.lsvLengthSide, DuctW);
                this.SelectItemBackColor(this.lsvWidthSide, DuctH);
            }
            #endregion

        }
        /// <summary>
        /// 风管类型改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboDuctType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also called with a null sender from the flow handler, which refreshes everything for
            // the current type after the flow changes.
            double DuctFlow = Convert.ToDouble(this.txtDuctFlow.Text);
            int DuctW = Convert.ToInt32(this.txtDuctWidth.Text);

            #region
            //圆形
            if (this.cboDuctType.SelectedIndex == 1)
            {
                this.txtDuctHeight.Visible = false;
                this.lblDuctSpeed.Text = "风速 = " + this.CalReYuanFeng(DuctFlow, DuctW);

                this.AddRound(this.GetRoundStandardList(), this.lsvLengthSide, LanguageResourceHelper.GetString("ControlText35"), -1);//根据直径标准规格, 添加风管直径列表数据
                this.lsvWidthSide.Visible = false;
                this.wScreenButtonWidth.Visible = false;
                this.SelectItemBackColor(this.lsvLengthSide, DuctW);
            }
            //矩形
            else
            {
                this.txtDuctHeight.Visible = true;
                // Only a real combo change reloads the stored height. A null-sender refresh keeps
                // the height the user typed, so editing the flow doesn't revert it.
                if (sender != null)
                {
                    this.txtDuctHeight.Text = this.m_CalcDuctSpeed.DuctHeight.ToString();
                }
                int DuctH = Convert.ToInt32(this.txtDuctHeight.Text);

                this.AddRound(this.GetRectangularLongSideStandardList(), this.lsvLengthSide, LanguageResourceHelper.GetString("ControlText37"), DuctH);//根据长边标准规格, 添加风管中心高度列表数据
                this.AddRound(this.GetRectangularLongSideStandardList(), this.lsvWidthSide, LanguageResourceHelper.GetString("ControlText38"), DuctW);//根据宽度标准规格, 添加风管中心宽度列表数据
                this.lblDuctSpeed.Text = "风速 = " + this.CalReYuanFeng(DuctFlow, DuctW, DuctH);
                this.lsvWidthSide.Visible = true;
                this.wScreenButtonWidth.Visible = true;
                this.SelectItemBackColor(this.lsvLengthSide, DuctW);
                this.SelectItemBackColor(this.lsvWidthSide, DuctH);
            }
            #endregion
        }

        /// <summary>
        /// 风管宽度改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDuctWidth_TextChanged(object sender, EventArgs e)
        {
            // This fires on every keystroke, so partial or empty input can arrive here.
            double DuctFlow = Convert.ToDouble(this.txtDuctFlow.Text);
            int DuctW;
            // Half-typed or cleared widths return here without recomputing, so the speed and the
            // lists keep their last values.
            if (!int.TryParse(this.txtDuctWidth.Text, out DuctW))
            {
                return;
            }

            // Round mode: the diameter list doesn't depend on the width, so only the speed and the
            // highlight change.
            if (this.cboDuctType.SelectedIndex == 1)
            {
                this.lblDuctSpeed.Text = "风速 = " + this.CalReYuanFeng(DuctFlow, DuctW);
                this.SelectItemBackColor(this.lsvLengthSide, DuctW);
            }
            else
            {
                int DuctH = Convert.ToInt32(this.txtDuctHeight.Text);
                // Only the height list is rebuilt, because its speeds use the current width.
                // Clicking a row in lsvLengthSide writes this box, and that list is not cleared
                // while its own selection handler runs.
                this.AddRound(this.GetRectangularLongSideStandardList(), this.lsvWidthSide, LanguageResourceHelper.GetString("ControlText38"), DuctW);//根据宽度标准规格, 添加风管中心宽度列表数据
                this.lblDuctSpeed.Text = "风速 = " + this.CalReYuanFeng(DuctFlow, DuctW, DuctH);
                // The rebuilt height list loses its colors, so the current height is highlighted
                // again.
                this.SelectItemBackColor(this.lsvWidthSide, DuctH);
            }
        }
        /// <summary>
        /// 风管高度改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDuctHeight_TextChanged(object sender, EventArgs e)
        {
            double DuctFlow = Convert.ToDouble(this.txtDuctFlow.Text);
            int DuctW = Convert.ToInt32(this.txtDuctWidth.Text);
            int DuctH;
            if (!int.TryParse(this.txtDuctHeight.Text, out DuctH))
            {
                return;
            }

            // Mirror of the width handler: a height change rebuilds the width list, whose speeds
            // use the current height, and then re-highlights the current width in it. It also runs
            // when Load sets the height in round mode; the rebuild that follows in Load replaces
            // the result.
            this.AddRound(this.GetRectangularLongSideStandardList(), this.lsvLengthSide, LanguageResourceHelper.GetString("ControlText37"), DuctH);//根据长边标准规格, 添加风管中心高度列表数据
            this.lblDuctSpeed.Text = "风速 = " + this.CalReYuanFeng(DuctFlow, DuctW, DuctH);
            this.SelectItemBackColor(this.lsvLengthSide, DuctW);
        }


        /// <summary>
        /// 风管颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblDuctSpeed_TextChanged(object sender, EventArgs e)
        {
            // Runs every time the readout text is set. The text is expected to be the fixed prefix
            // followed by a number; a bare prefix or empty text leaves the color as it is.
            string text = this.lblDuctSpeed.Text;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            else if (text.Equals("风速 = "))
            {
                return;
            }
            // The prefix is removed, leaving only the number.
            string ss = text.Substring("风速 = ".Length);
            try
            {
                double DuctSpeed = Convert.ToDouble(ss);

                // The bands are open below and closed above: (0.7,1] red, (1,2] the (33,40,48)
                // color, (2,3] green, (3,4] the (127,95,0) color, and anything else, including 0.7
                // or less and above 4, black. Example: 1.74 m/s falls in (1,2].
                if (DuctSpeed > 0.7 && DuctSpeed <= 1)
                {
                    this.lblDuctSpeed.ForeColor = System.Drawing.Color.Red;
                }
                else if (DuctSpeed > 1 && DuctSpeed <= 2)
                {
                    this.lblDuctSpeed.ForeColor = System.Drawing.Color.FromArgb(33, 40, 48);
                }
                else if (DuctSpeed > 2 && DuctSpeed <= 3)
                {
                    this.lblDuctSpeed.ForeColor = System.Drawing.Color.FromArgb(0, 127, 0);//绿色
                }
                else if (DuctSpeed > 3 && DuctSpeed <= 4)
                {
                    this.lblDuctSpeed.ForeColor = System.Drawing.Color.FromArgb(127, 95, 0);
                }
                else
                {
                    this.lblDuctSpeed.ForeColor = System.Drawing.Color.Black;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalcDuctForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The control info is saved before the inputs are read back into the settings object.
            if (m_ControlInfoManagerOfForm != null)
            {
                m_ControlInfoManagerOfForm.GetControlInfoToXml();
            }

            #region
            // The current inputs are copied into the shared m_CalcDuctSpeed, which m_HVACSetting
            // then persists for the next Load.
            this.m_CalcDuctSpeed.DuctFlow = Convert.ToDouble(this.txtDuctFlow.Text);
            this.m_CalcDuctSpeed.SecType = this.cboDuctType.SelectedIndex;
            this.m_CalcDuctSpeed.DuctWidth = Convert.ToInt32(this.txtDuctWidth.Text);
            // Height is stored only for rectangular ducts. For round ducts the previously stored
            // height is kept, so switching back to rectangle later restores it.
            if (this.m_CalcDuctSpeed.SecType == 0)
            {
                this.m_CalcDuctSpeed.DuctHeight = Convert.ToInt32(this.txtDuctHeight.Text);
            }
            m_HVACSetting.WriteCalcDuctSpeed(this.m_CalcDuctSpeed);
            #endregion
        }

        private void CalcDuctForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void CalcDuctForm_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 风管流量改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hYTextBox_ValueValidated(object sender, EventArgs e)
        {
            // Despite its name, this handler is wired to the flow box's TextChanged, so it runs on
            // each edit of the flow.
            HYTextBox hyo = sender as HYTextBox;
            if (hyo == null)
            {
                return;
            }
            double flow;
            // A flow that isn't numeric or is below 1 shows the resource message and leaves the
            // speed and the lists unchanged. Clearing the box to type a new value, for example,
            // shows the message.
            if (!double.TryParse(hyo.Text, out flow) || flow < 1)
            {
                BelbeTec.Information(LanguageResourceHelper.GetString("ControlText42"));
                return;
            }
            else
            {
                // A null sender refreshes the current section type without reloading the stored
                // height.
                this.cboDuctType_SelectedIndexChanged(null, null);
            }
        }
        private void hYTextBox_Validating(object sender, CancelEventArgs e)
        {
            HYTextBox hyo = sender as HYTextBox;
            if (hyo == null)
            {
                return;
            }
            // Setting Cancel keeps focus in the flow box until the value is at least 1.
            if (Convert.ToDouble(hyo.Text) < 1)
            {
                BelbeTec.Information(LanguageResourceHelper.GetString("ControlText42"));
                e.Cancel = true;
            }
        }
        /// <summary>
        /// 宽度、高度校验
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hYTextBoxSize_Validating(object sender, CancelEventArgs e)
        {
            HYTextBox hyo = sender as HYTextBox;
            if (hyo == null)
            {
                return;
            }
            // The same rule applies to the width and height boxes: a size below 1 keeps focus in
            // the box.
            if (Convert.ToDouble(hyo.Text) < 1)
            {
                BelbeTec.Information("风管尺寸不能小于1");
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Esc   关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalcDuctForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the form, which runs CalcDuctForm_FormClosing and so saves the inputs.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                this.Close();
            }   
        }
        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void screenButton_Close_Click(object sender, EventArgs e)
        {
            // Closing goes through CalcDuctForm_FormClosing, so the inputs are persisted.
            this.Close();
        }

        #region
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion
        /// <summary>
        /// 宽度、高度互换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void screenButton_Convert_Click(object sender, EventArgs e)
        {
            // The width is written first, so its TextChanged handler runs while both sides equal
            // the old height. The height assignment then recomputes the speed with the swapped
            // pair.
            int w = Convert.ToInt32(this.txtDuctWidth.Text);
            int h = Convert.ToInt32(this.txtDuctHeight.Text);

            this.txtDuctWidth.Text = h.ToString();
            this.txtDuctHeight.Text = w.ToString();
        }
        /// <summary>
        ///  //圆形, 选择风管直径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lsvLengthSide_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged also fires on deselection, so the handler acts only while a row
            // is selected.
            if (this.lsvLengthSide.SelectedItems.Count > 0)
            {
                // The first column holds the size. Writing it to the width box recalculates the
                // speed through txtDuctWidth_TextChanged.
                string d = this.lsvLengthSide.SelectedItems[0].SubItems[0].Text;
                this.txtDuctWidth.Text = d;

                #region
                // The list is repainted so that only the clicked row carries the LightSkyBlue
                // highlight that SelectItemBackColor also uses.
                Color bkG = this.lsvLengthSide.BackColor;
                Color bkGSelect = Color.LightSkyBlue;
                foreach (ListViewItem item in this.lsvLengthSide.Items)
                {
                    item.BackColor = bkG;
                    if (item.Index == this.lsvLengthSide.SelectedItems[0].Index)
                    {
                        item.BackColor = bkGSelect;
                    }
                }
                #endregion

            }
        }
        #region
        /// <summary>
        /// //矩形, 选择风管中心高度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lsvWidthSide_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lsvWidthSide.SelectedItems.Count > 0)
            {
                // Writing the height box runs txtDuctHeight_TextChanged, which rebuilds
                // lsvLengthSide and leaves this list and its selection in place.
                string h = this.lsvWidthSide.SelectedItems[0].SubItems[0].Text;
                this.txtDuctHeight.Text = h;

                #region
                Color bkG = this.lsvLengthSide.BackColor;
                Color bkGSelect = Color.LightSkyBlue;
                foreach (ListViewItem item in this.lsvWidthSide.Items)
                {
                    item.BackColor = bkG;
                    if (item.Index == this.lsvWidthSide.SelectedItems[0].Index)
                    {
                        item.BackColor = bkGSelect;
                    }
                }
                #endregion
            }
        }
        #endregion

    }
}
