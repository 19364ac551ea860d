using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.HVAC.Prefab
{
    partial class FrmMachiningDrawing
    {
        #region 组件设计器生成的代码

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 256;
            int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.Close();
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置视图比例下拉框选项
        /// </summary>
        private void SetViewScaleLst(WelviVio.Controls.HYComboBox cmb)
        {
            cmb.AddItem("1:10");
            cmb.AddItem("1:20");
            cmb.AddItem("1:50");
            cmb.AddItem("1:100");
            cmb.AddItem("1:200");
            cmb.AddItem("1:500");
            cmb.Text = "1:200";
        }

        /// <summary>
        /// 设置视图详细程度下拉框选项
        /// </summary>
        private void SetViewDetailLst(WelviVio.Controls.HYComboBox cmb)
        {
            cmb.AddItem("粗略"); //详细程度   细化程度从小到大
            cmb.AddItem("中等");
            cmb.AddItem("精细");
            cmb.Text = "精细";
        }

        /// <summary>
        /// 设置视图样式下拉框选项
        /// </summary>
        private void SetViewStyleLst(WelviVio.Controls.HYComboBox cmb)
        {
            cmb.AddItem("Z线法兰");
            cmb.AddItem("T线法兰");
            cmb.AddItem("投影线法兰");
            cmb.AddItem("投影面法兰");
            cmb.AddItem("边对边");
            cmb.Text = "T线法兰";
        }

        /// <summary>
        /// 设置图纸尺寸下拉框选项
        /// </summary>
        private void SetSheetSizeLst(WelviVio.Controls.HYComboBox cmb)
        {
            cmb.AddItem("A0 1189x841");
            cmb.AddItem("A1 841x594");
            cmb.AddItem("A2 594x420");
            cmb.AddItem("A3 420x297");
            cmb.Text = "A0 1189x841";
        }

        public FrmMachiningDrawing()
        {
            this.assemblyNames = new List<string>();
            this.InitializeComponent();
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            this.userSetting = new WelviVio.DataModel.HVACUserSetting();

            this.cmbSheetSize.ComboBoxCtrl().DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbViewDetail.ComboBoxCtrl().DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbViewStyle.ComboBoxCtrl().DropDownStyle = ComboBoxStyle.DropDownList;

            this.SetViewScaleLst(cmbViewScale);
            this.SetViewDetailLst(cmbViewDetail);
            this.SetViewStyleLst(cmbViewStyle);
            this.SetSheetSizeLst(cmbSheetSize);
        }

        public List<Autodesk.Revit.DB.AssemblyDetailViewOrientation> GetNeedCreateView()
        {
            List<Autodesk.Revit.DB.AssemblyDetailViewOrientation> views = new List<Autodesk.Revit.DB.AssemblyDetailViewOrientation>();
            if (chkTop.Checked)
            {
                views.Add(Autodesk.Revit.DB.AssemblyDetailViewOrientation.ElevationTop);
            }
            if (chkLeft.Checked)
            {
                views.Add(Autodesk.Revit.DB.AssemblyDetailViewOrientation.ElevationLeft);
            }
            if (chkFront.Checked)
            {
                views.Add(Autodesk.Revit.DB.AssemblyDetailViewOrientation.ElevationFront);
            }
            if (chkRight.Checked)
            {
                views.Add(Autodesk.Revit.DB.AssemblyDetailViewOrientation.ElevationRight);
            }
            if (chkBack.Checked)
            {
                views.Add(Autodesk.Revit.DB.AssemblyDetailViewOrientation.ElevationBack);
            }
            return views;
        }

        public bool IsCreateSchedule()
        {
            return false;
        }

        public bool IsCreateSheet()
        {
            return chkSheet.Checked;
        }

        public string GetAssemblyName()
        {
            return this.txtViewName.Text;
        }

        public int GetViewScale()
        {
            int scale = 0;
            string scaleText = this.cmbViewScale.Text;
            int colon = scaleText.LastIndexOf(':');
            int.TryParse(colon >= 0 ? scaleText.Substring(colon + 1) : scaleText, out scale);
            return scale;
        }

        public int GetViewDetail()
        {
            int dtl = 1;
            string detail = this.cmbViewDetail.Text;
            if (detail == "粗略")
            {
                dtl = 1;
            }
            else if (detail == "中等")
            {
                dtl = 2;
            }
            else if (detail == "精细")
            {
                dtl = 3;
            }
            return dtl;
        }

        public int GetViewStyle()
        {
            int style = 1;
            string text = this.cmbViewStyle.Text;
            if (text == "Z线法兰")
            {
                style = 1;
            }
            else if (text == "T线法兰")
            {
                style = 2;
            }
            else if (text == "投影线法兰")
            {
                style = 3;
            }
            else if (text == "投影面法兰")
            {
                style = 4;
            }
            else if (text == "边对边")
            {
                style = 5;
            }
            return style;
        }

        public string GetSheetSize()
        {
            return this.cmbSheetSize.Text;
        }

        /// <summary>
        /// 所有构件名称
        /// </summary>
        public List<string> AssemblyNames
        {
            get { return assemblyNames; }
            set { assemblyNames = value; }
        }

        #endregion

        private void btnSureCreateCode_Click(object sender, EventArgs e)
        {
            if (this.chkLeft.Checked == false &&
                this.chkTop.Checked == false &&
                this.chkFront.Checked == false &&
                this.chkRight.Checked == false &&
                this.chkBack.Checked == false)
            {
                WelviVio.Controls.BelbeTec.Show("请选择至少一个投影方向");
                return;
            }
            if (string.IsNullOrEmpty(this.txtViewName.Text))
            {
                WelviVio.Controls.BelbeTec.Show("请输入视图名称");
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void FormAssemblyDetail_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                InsertValue();
            }
        }

        /// <summary>
        /// 用户设置保存
        /// </summary>
        private void InsertValue()
        {
            this.userSetting.WriteValue(this.Name, this.txtViewName.Name, this.txtViewName.Text);
            this.userSetting.WriteValue(this.Name, this.chkLeft.Name, this.chkLeft.Checked.ToString());
            this.userSetting.WriteValue(this.Name, this.chkBack.Name, this.chkBack.Checked.ToString());
            this.userSetting.WriteValue(this.Name, this.chkRight.Name, this.chkRight.Checked.ToString());
            this.userSetting.WriteValue(this.Name, this.chkFront.Name, this.chkFront.Checked.ToString());
            this.userSetting.WriteValue(this.Name, this.chkTop.Name, this.chkTop.Checked.ToString());
            this.userSetting.WriteValue(this.Name, this.chkSchedule.Name, this.chkSchedule.Checked.ToString());
            this.userSetting.WriteValue(this.Name, this.chkSheet.Name, this.chkSheet.Checked.ToString());

            this.userSetting.WriteValue(this.Name, this.cmbViewScale.Name, this.cmbViewScale.Text);
            this.userSetting.WriteValue(this.Name, this.cmbViewDetail.Name, this.cmbViewDetail.Text);
            this.userSetting.WriteValue(this.Name, this.cmbViewStyle.Name, this.cmbViewStyle.Text);
            this.userSetting.WriteValue(this.Name, this.cmbSheetSize.Name, this.cmbSheetSize.Text);
        }

        /// <summary>
        /// 读取用户设置
        /// </summary>
        private void ReadValue()
        {
            string value = this.userSetting.ReadValue(this.Name, this.txtViewName.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.txtViewName.Text = FixAssemblyName(value);
            }

            value = this.userSetting.ReadValue(this.Name, this.chkLeft.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.chkLeft.Checked = value == true.ToString();
            }

            value = this.userSetting.ReadValue(this.Name, this.chkBack.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.chkBack.Checked = value == true.ToString();
            }

            value = this.userSetting.ReadValue(this.Name, this.chkRight.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.chkRight.Checked = value == true.ToString();
            }

            value = this.userSetting.ReadValue(this.Name, this.chkFront.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.chkFront.Checked = value == true.ToString();
            }

            value = this.userSetting.ReadValue(this.Name, this.chkTop.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.chkTop.Checked = value == true.ToString();
            }

            value = this.userSetting.ReadValue(this.Name, this.chkSchedule.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.chkSchedule.Checked = value == true.ToString();
            }

            value = this.userSetting.ReadValue(this.Name, this.chkSheet.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.chkSheet.Checked = value == true.ToString();
            }

            value = this.userSetting.ReadValue(this.Name, this.cmbViewScale.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.cmbViewScale.Text = value;
            }

            value = this.userSetting.ReadValue(this.Name, this.cmbViewDetail.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.cmbViewDetail.Text = value;
            }

            value = this.userSetting.ReadValue(this.Name, this.cmbViewStyle.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.cmbViewStyle.Text = value;
            }

            value = this.userSetting.ReadValue(this.Name, this.cmbSheetSize.Name);
            if (!string.IsNullOrEmpty(value))
            {
                this.cmbSheetSize.Text = value;
            }
        }

        /// <summary>
        /// 修正视图名称
        /// </summary>
        private string FixAssemblyName(string viewName)
        {
            string result = viewName;
            string text = string.Empty; //数字
            string text2 = string.Empty;//文字
            string text3;
            int index;
            foreach (char c in viewName)
            {
                if (c >= '0' && c <= ':')
                {
                    break;
                }
                text2 += c.ToString();
            }
            text3 = string.Empty;
            foreach (char c in viewName.Reverse())
            {
                if (c < '0' || c > ':')
                {
                    break;
                }
                text3 += c.ToString();
            }
            if (!string.IsNullOrEmpty(text3))
            {
                foreach (var item in text3.Reverse())
                {
                    text += item;
                }
            }
            if (string.IsNullOrEmpty(text2))
            {
                text2 = "零件";
            }
            index = 0;
            if (string.IsNullOrEmpty(text))
            {
                result = text2 + "1#";
            }
            else if (int.TryParse(text, out index))
            {
                index++;
                if (index < 10)
                {
                    result = text2 + "0" + index;
                }
                else if (10 <= index && index < 100)
                {
                    result = text2 + "" + index;
                }
                else
                {
                    result = text2 + index;
                }
            }
            return result;
        }



            /// <summary>
            /// 清理所有正在使用的资源。
            /// </summary>
            /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
            protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.btnSureCreateCode = new System.Windows.Forms.Button();
            this.btnApplyLoadPoint = new System.Windows.Forms.Button();
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cmbSheetSize = new WelviVio.Controls.HYComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cmbViewStyle = new WelviVio.Controls.HYComboBox();
            this.cmbViewDetail = new WelviVio.Controls.HYComboBox();
            this.cmbViewScale = new WelviVio.Controls.HYComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.chkSheet = new System.Windows.Forms.CheckBox();
            this.chkSchedule = new System.Windows.Forms.CheckBox();
            this.chkBack = new System.Windows.Forms.CheckBox();
            this.chkRight = new System.Windows.Forms.CheckBox();
            this.chkFront = new System.Windows.Forms.CheckBox();
            this.chkLeft = new System.Windows.Forms.CheckBox();
            this.chkTop = new System.Windows.Forms.CheckBox();
            this.txtViewName = new WelviVio.Controls.HYTextBox();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(24, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "视图名称";
            // 
            // btnSureCreateCode
            // 
            this.btnSureCreateCode.Location = new System.Drawing.Point(161, 305);
            this.btnSureCreateCode.Name = "btnSureCreateCode";
            this.btnSureCreateCode.Size = new System.Drawing.Size(75, 23);
            this.btnSureCreateCode.TabIndex = 5;
            this.btnSureCreateCode.Text = "确定";
            this.btnSureCreateCode.UseVisualStyleBackColor = true;
            this.btnSureCreateCode.Click += new System.EventHandler(this.btnSureCreateCode_Click);
            // 
            // btnApplyLoadPoint
            // 
            this.btnApplyLoadPoint.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnApplyLoadPoint.Location = new System.Drawing.Point(243, 305);
            this.btnApplyLoadPoint.Name = "btnApplyLoadPoint";
            this.btnApplyLoadPoint.Size = new System.Drawing.Size(75, 23);
            this.btnApplyLoadPoint.TabIndex = 6;
            this.btnApplyLoadPoint.Text = "取消";
            this.btnApplyLoadPoint.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmbSheetSize);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Location = new System.Drawing.Point(118, 220);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(200, 76);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "打印设置";
            // 
            // cmbSheetSize
            // 
            this.cmbSheetSize.AllowEdit = false;
            this.cmbSheetSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cmbSheetSize.DataSource = null;
            this.cmbSheetSize.DisplayMember = "";
            this.cmbSheetSize.DropDownWidth = 88;
            this.cmbSheetSize.IsInt = WelviVio.Controls.NumberType.Default;
            this.cmbSheetSize.IsNumber = WelviVio.Controls.InputSelection.Default;
            this.cmbSheetSize.IsPositive = WelviVio.Controls.SymbolSelect.Default;
            this.cmbSheetSize.Location = new System.Drawing.Point(104, 36);
            this.cmbSheetSize.Name = "cmbSheetSize";
            this.cmbSheetSize.SelectedIndex = -1;
            this.cmbSheetSize.SelectedItem = null;
            this.cmbSheetSize.Size = new System.Drawing.Size(90, 21);
            this.cmbSheetSize.TabIndex = 7;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(14, 40);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(53, 12);
            this.label12.TabIndex = 0;
            this.label12.Text = "打印尺寸";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbViewStyle);
            this.groupBox1.Controls.Add(this.cmbViewDetail);
            this.groupBox1.Controls.Add(this.cmbViewScale);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(118, 53);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 163);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "视图设置";
            // 
            // cmbViewStyle
            // 
            this.cmbViewStyle.AllowEdit = false;
            this.cmbViewStyle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cmbViewStyle.DataSource = null;
            this.cmbViewStyle.DisplayMember = "";
            this.cmbViewStyle.DropDownWidth = 88;
            this.cmbViewStyle.IsInt = WelviVio.Controls.NumberType.Default;
            this.cmbViewStyle.IsNumber = WelviVio.Controls.InputSelection.Default;
            this.cmbViewStyle.IsPositive = WelviVio.Controls.SymbolSelect.Default;
            this.cmbViewStyle.Location = new System.Drawing.Point(104, 129);
            this.cmbViewStyle.Name = "cmbViewStyle";
            this.cmbViewStyle.SelectedIndex = -1;
            this.cmbViewStyle.SelectedItem = null;
            this.cmbViewStyle.Size = new System.Drawing.Size(90, 21);
            this.cmbViewStyle.TabIndex = 6;
            // 
            // cmbViewDetail
            // 
            this.cmbViewDetail.AllowEdit = false;
            this.cmbViewDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cmbViewDetail.DataSource = null;
            this.cmbViewDetail.DisplayMember = "";
            this.cmbViewDetail.DropDownWidth = 88;
            this.cmbViewDetail.IsInt = WelviVio.Controls.NumberType.Default;
            this.cmbViewDetail.IsNumber = WelviVio.Controls.InputSelection.Default;
            this.cmbViewDetail.IsPositive = WelviVio.Controls.SymbolSelect.Default;
            this.cmbViewDetail.Location = new System.Drawing.Point(104, 78);
            this.cmbViewDetail.Name = "cmbViewDetail";
            this.cmbViewDetail.SelectedIndex = -1;
            this.cmbViewDetail.SelectedItem = null;
            this.cmbViewDetail.Size = new System.Drawing.Size(90, 21);
            this.cmbViewDetail.TabIndex = 5;
            // 
            // cmbViewScale
            // 
            this.cmbViewScale.AllowEdit = true;
            this.cmbViewScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cmbViewScale.DataSource = null;
            this.cmbViewScale.DisplayMember = "";
            this.cmbViewScale.DropDownWidth = 88;
            this.cmbViewScale.IsInt = WelviVio.Controls.NumberType.Int;
            this.cmbViewScale.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.cmbViewScale.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.cmbViewScale.Location = new System.Drawing.Point(104, 27);
            this.cmbViewScale.Name = "cmbViewScale";
            this.cmbViewScale.SelectedIndex = -1;
            this.cmbViewScale.SelectedItem = null;
            this.cmbViewScale.Size = new System.Drawing.Size(90, 21);
            this.cmbViewScale.TabIndex = 4;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(14, 133);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 12);
            this.label10.TabIndex = 2;
            this.label10.Text = "预制图样式：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 82);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 12);
            this.label9.TabIndex = 1;
            this.label9.Text = "预制图详细度：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "预制图比例：";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkBack);
            this.groupBox3.Controls.Add(this.chkRight);
            this.groupBox3.Controls.Add(this.chkFront);
            this.groupBox3.Controls.Add(this.chkLeft);
            this.groupBox3.Controls.Add(this.chkTop);
            this.groupBox3.Location = new System.Drawing.Point(13, 53);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(97, 243);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "投影设置";
            // 
            // chkSheet
            // 
            this.chkSheet.AutoSize = true;
            this.chkSheet.Checked = true;
            this.chkSheet.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSheet.Location = new System.Drawing.Point(1, 384);
            this.chkSheet.Name = "chkSheet";
            this.chkSheet.Size = new System.Drawing.Size(48, 16);
            this.chkSheet.TabIndex = 9;
            this.chkSheet.Text = "图纸";
            this.chkSheet.UseVisualStyleBackColor = true;
            this.chkSheet.Visible = false;
            // 
            // chkSchedule
            // 
            this.chkSchedule.AutoSize = true;
            this.chkSchedule.Location = new System.Drawing.Point(1, 355);
            this.chkSchedule.Name = "chkSchedule";
            this.chkSchedule.Size = new System.Drawing.Size(60, 16);
            this.chkSchedule.TabIndex = 8;
            this.chkSchedule.Text = "明细表";
            this.chkSchedule.UseVisualStyleBackColor = true;
            this.chkSchedule.Visible = false;
            // 
            // chkBack
            // 
            this.chkBack.AutoSize = true;
            this.chkBack.Location = new System.Drawing.Point(13, 203);
            this.chkBack.Name = "chkBack";
            this.chkBack.Size = new System.Drawing.Size(60, 16);
            this.chkBack.TabIndex = 7;
            this.chkBack.Text = "后视图";
            this.chkBack.UseVisualStyleBackColor = true;
            // 
            // chkRight
            // 
            this.chkRight.AutoSize = true;
            this.chkRight.Checked = true;
            this.chkRight.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRight.Location = new System.Drawing.Point(13, 160);
            this.chkRight.Name = "chkRight";
            this.chkRight.Size = new System.Drawing.Size(60, 16);
            this.chkRight.TabIndex = 6;
            this.chkRight.Text = "右视图";
            this.chkRight.UseVisualStyleBackColor = true;
            // 
            // chkFront
            // 
            this.chkFront.AutoSize = true;
            this.chkFront.Location = new System.Drawing.Point(13, 117);
            this.chkFront.Name = "chkFront";
            this.chkFront.Size = new System.Drawing.Size(60, 16);
            this.chkFront.TabIndex = 5;
            this.chkFront.Text = "前视图";
            this.chkFront.UseVisualStyleBackColor = true;
            // 
            // chkLeft
            // 
            this.chkLeft.AutoSize = true;
            this.chkLeft.Checked = true;
            this.chkLeft.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLeft.Location = new System.Drawing.Point(13, 74);
            this.chkLeft.Name = "chkLeft";
            this.chkLeft.Size = new System.Drawing.Size(60, 16);
            this.chkLeft.TabIndex = 4;
            this.chkLeft.Text = "左视图";
            this.chkLeft.UseVisualStyleBackColor = true;
            // 
            // chkTop
            // 
            this.chkTop.AutoSize = true;
            this.chkTop.Checked = true;
            this.chkTop.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTop.Location = new System.Drawing.Point(13, 31);
            this.chkTop.Name = "chkTop";
            this.chkTop.Size = new System.Drawing.Size(60, 16);
            this.chkTop.TabIndex = 3;
            this.chkTop.Text = "俯视图";
            this.chkTop.UseVisualStyleBackColor = true;
            // 
            // txtViewName
            // 
            this.txtViewName.DecimalPlaces = -1;
            this.txtViewName.Efficacious = -1;
            this.txtViewName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtViewName.IsEmpty = true;
            this.txtViewName.IsInputMinus = true;
            this.txtViewName.IsInputPlus = false;
            this.txtViewName.IsInt = WelviVio.Controls.NumberType.Default;
            this.txtViewName.IsNumber = WelviVio.Controls.InputSelection.Default;
            this.txtViewName.IsPositive = WelviVio.Controls.SymbolSelect.Default;
            this.txtViewName.IsRecord = false;
            this.txtViewName.IsRemoveZero = false;
            this.txtViewName.Location = new System.Drawing.Point(118, 20);
            this.txtViewName.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.txtViewName.Name = "txtViewName";
            this.txtViewName.Prefix = null;
            this.txtViewName.Size = new System.Drawing.Size(200, 21);
            this.txtViewName.TabIndex = 1;
            this.txtViewName.Text = "";
            // 
            // FrmMachiningDrawing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 333);
            this.Controls.Add(this.chkSheet);
            this.Controls.Add(this.btnApplyLoadPoint);
            this.Controls.Add(this.chkSchedule);
            this.Controls.Add(this.btnSureCreateCode);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.txtViewName);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAssemblyDetail";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "放置目录构件";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormAssemblyDetail_FormClosed);
            this.Load += new System.EventHandler(this.InitUserSetting);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label2;
        private WelviVio.Controls.HYTextBox txtViewName;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox3;
        private System.Windows.Forms.CheckBox chkBack;
        private System.Windows.Forms.CheckBox chkRight;
        private System.Windows.Forms.CheckBox chkFront;
        private System.Windows.Forms.CheckBox chkLeft;
        private System.Windows.Forms.CheckBox chkTop;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label4;
        private WelviVio.Controls.HYComboBox cmbViewScale;
        private WelviVio.Controls.HYComboBox cmbViewDetail;
        private WelviVio.Controls.HYComboBox cmbViewStyle;
        private System.Windows.Forms.Button btnSureCreateCode;
        private System.Windows.Forms.Button btnApplyLoadPoint;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox2;
        private WelviVio.Controls.HYComboBox cmbSheetSize;
        private System.Windows.Forms.CheckBox chkSchedule;
        private System.Windows.Forms.CheckBox chkSheet;
    }
}
