/*
 * Shows proposed openings in one grid, lets the user pick which to create, and hands the choice
 * back to the caller. The caller passes four lists to TranslateOpeningDataToForm, then calls
 * SetOpeningData2DataGridView to add one row per opening not yet in eOpen state, with the opening
 * object in the row's Tag. Three checkboxes and a number box decide which rows are ticked. Rows
 * from the first two lists are handled apart from the rest, and an opening-size threshold can
 * untick and lock small openings. BtnOk collects the ticked rows for GetNeedCrate3DOpeningData,
 * BtnEx fills static tables on ExportIntoExcelTool, and closing the form saves the checkbox
 * settings and the window position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Revit.UI;
using Assist;

using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using ZalreNor.WinForm;
using SeltaZo;
using SeltaZo.Public;
using SeltaZo.DataEnum;
using BraleTec.Cmd;
using WelviVio.DataModel;

namespace AlriNo.ConfigForm
{
    public partial class OpeningCreateReportForm : ConfigDataBaseForm
    {
        #region
        /// <summary>
        /// Settings store created in LoadCheckBox; the four checkbox/threshold values are read from
        /// and written to its "CreateExcel" section.
        /// </summary>
        private HVACUserSetting m_LogSettings;
        /// <summary>
        /// Set to true only by BtnOk, and only when at least one row was ticked, just before the
        /// form closes; callers read it to decide whether to use GetNeedCrate3DOpeningData.
        /// </summary>
        public bool m_bIsCreateOpening = false;
        /// <summary>
        /// Becomes true at the end of the FormClosed handler.
        /// </summary>
        public bool m_bFormClose;
        /// <summary>
        /// DPI-scaled sizes from the constructor: m_width is the form width in the wide (APITest)
        /// mode, m_height the width in the compact mode, and formWidthReport the form height.
        /// </summary>
        private uint m_width;
        private uint m_height;
        private uint formWidthReport;
        /// <summary>
        /// Scale factors filled by WinDPIManager.GetWinFormXYDpi; 1.0 means no scaling.
        /// </summary>
        private double m_windowXRatioDPI = 1.0;
        private double m_windowYRatioDPI = 1.0;
        /// <summary>
        /// Threshold compared with each part of a row's opening size; starts at 50, is zeroed on
        /// Load, then taken from grdyRow.
        /// </summary>
        private int size;

        #endregion

        /// <summary>
        /// The four input lists, replaced by TranslateOpeningDataToForm; the counts of the two Bld
        /// lists mark where the first group of grid rows ends.
        /// </summary>
        private LinkedList<SeltaZo.DbOpening.DbOpeningBase> m_lstNoWoringStruOpening;
        private LinkedList<SeltaZo.DbOpening.DbOpeningBase> m_lstNoWoringBldOpening;
        private LinkedList<SeltaZo.DbOpening.DbOpeningBase> m_lstWoringStruOpening;
        private LinkedList<SeltaZo.DbOpening.DbOpeningBase> m_lstWoringBldOpening;
        /// <summary>
        /// Filled by BtnOk with the ticked openings, in grid order; cleared at the start of each
        /// BtnOk.
        /// </summary>
        private LinkedList<SeltaZo.DbOpening.DbOpeningBase> m_lstNeedCreate3DOpeningData;
        private UIDocument m_uiDoc;
        /// <summary>
        /// XML file holding the saved window position; read through SetFormLocation in the
        /// constructor and rewritten in the FormClosed handler.
        /// </summary>
        private string configFileName;
        /// <summary>
        /// Handle of the Revit main window, used by RefreshRevitScreen to give focus back.
        /// </summary>
        private WindowHandle m_hWndRevit;
        /// <summary>
        /// Holds the constructor's openingSpecialty argument, used as the prefix of every opening
        /// number in column 2 and of every opening name set in BtnOk.
        /// </summary>
        private string m_excelPath;
        /// <summary>
        /// Running number appended to the prefix; starts at 1 and keeps counting across all calls
        /// of SetOpeningData2DataGridView, so numbers continue from one list to the next.
        /// </summary>
        private int serialNumber;

        /// <summary>
        /// Win32 import used to synthesise a key press and release.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// Win32 import used to send WM_SETFOCUS to the Revit window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 构造孔洞创建报告窗体
        /// </summary>
        /// <param name="uiDoc">uiDoc文档句柄</param>
        public OpeningCreateReportForm(UIDocument uiDoc, WindowHandle _hWndRevit, string openingSpecialty)
        {
            // Default threshold; also written to grdyRow below before any saved setting is loaded.
            size = 50;
            m_lstNoWoringStruOpening = new LinkedList<SeltaZo.DbOpening.DbOpeningBase>();
            m_lstNoWoringBldOpening = new LinkedList<SeltaZo.DbOpening.DbOpeningBase>();
            m_lstWoringStruOpening = new LinkedList<SeltaZo.DbOpening.DbOpeningBase>();
            m_lstWoringBldOpening = new LinkedList<SeltaZo.DbOpening.DbOpeningBase>();
            m_lstNeedCreate3DOpeningData = new LinkedList<SeltaZo.DbOpening.DbOpeningBase>();

            // 默认缩放系数为1.0
            m_windowXRatioDPI = 1.0;
            m_windowYRatioDPI = 1.0;

            // Settings file path under the product's user data folder; its directory is created on
            // close if it is missing.
            configFileName = Product.UserDataLocation + @"/csvConfig/OpeningCreateReportForm2.xml";
            serialNumber = 1;

            m_uiDoc = uiDoc;
            m_hWndRevit = _hWndRevit;
            // Must run before any control is touched; every grid, panel and button access below
            // relies on the controls it creates.
            InitializeComponent();
            m_excelPath = openingSpecialty;
            // Restores the saved window position from configFileName (a base class method).
            SetFormLocation(configFileName);

            sectionGridView.RowHeadersVisible = false;
            sectionGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The ratios stay 1.0 unless this call changes them, so every size below is the
            // unscaled value times the ratio.
            WinDPIManager.GetWinFormXYDpi(ref m_windowXRatioDPI, ref m_windowYRatioDPI);

            // Example at ratio 1.5 on both axes: m_width = 1350, m_height = 780, formWidthReport =
            // 1080, so the form opens 780 wide and 1080 high.
            m_width = (uint)(Convert.ToInt32(900 * m_windowXRatioDPI));
            m_height = (uint)(Convert.ToInt32(520 * m_windowXRatioDPI));

            formWidthReport = (uint)(Convert.ToInt32(720 * m_windowYRatioDPI));
            // The form opens in the compact mode, whose width is m_height; BtnExtraSetting(sender,
            // e) switches to m_width and back.
            base.Width = (int)m_height;
            base.Height = (int)formWidthReport;

            // Shows the default threshold; ReadSetting replaces it with the stored value, or with
            // "500" when nothing is stored.
            grdyRow.Text = size.ToString();

            // Lays out the panels and the column widths once for the starting size; the Resize
            // handler repeats both later.
            BtnExtraSetting();
            setWinForm();
        }

        /// <summary>
        /// 传入各类孔洞数据
        /// </summary>
        public void TranslateOpeningDataToForm(LinkedList<SeltaZo.DbOpening.DbOpeningBase> lstNoWoringStruOpening, LinkedList<SeltaZo.DbOpening.DbOpeningBase> lstNoWoringBldOpening, LinkedList<SeltaZo.DbOpening.DbOpeningBase> lstWoringStruOpening, LinkedList<SeltaZo.DbOpening.DbOpeningBase> lstWoringBldOpening)
        {
            // The lists are stored as given, not copied; CkbcKey_CheckedChanged and the two
            // SetAllRow handlers read their Count on every call, so they should not change after
            // the rows are built.
            m_lstNoWoringStruOpening = lstNoWoringStruOpening;
            m_lstNoWoringBldOpening = lstNoWoringBldOpening;
            m_lstWoringStruOpening = lstWoringStruOpening;
            m_lstWoringBldOpening = lstWoringBldOpening;
        }

        /// <summary>
        /// 具有其他爱好点击时需要延展的对话框  通过标志位来识别
        /// </summary>
        /// <param name="sender">发送方</param>
        /// <param name="e">事件类型</param>
        private void BtnExtraSetting(object sender, EventArgs e)
        {
            // btnMode.Text is the mode flag that setWinForm also reads: "输出到Excel" means the
            // compact mode, "APITest" the wide mode.
            if (btnMode.Text == "输出到Excel")
            {
                // Switches to wide mode by widening the form only; the width change raises Resize,
                // which reruns the layout and shows all twelve columns.
                btnMode.Text = "APITest";
                base.Width = (int)m_width;


                return;
            }
            // Back to compact mode: restores both width and height, and Resize then hides columns
            // 6, 7, 10 and 11.
            btnMode.Text = "输出到Excel";
            base.Width = (int)this.m_height;
            base.Height = (int)formWidthReport;

        }
        private void BtnExtraSetting()
        {
            //如果设置窗口超出界面 在主界面下面 如果不超出主界面  在按钮左侧
            if (panel4.Left < panel1.Right)
            {
                // panel4 starts left of panel1's right edge, so the two would overlap: panel1 goes
                // one panel4-height plus 10 above btnMode's top and panel4 sits 15 above it, both
                // at panel1's X.
                panel1.Location = new Point(panel1.Location.X, btnMode.Location.Y - panel4.Height - 10);
                panel4.Location = new Point(panel1.Location.X, btnMode.Location.Y - 15);
            }
            else
            {
                // Enough room: panel1 sits level with btnMode and panel4 ends just left of
                // btnMode.
                panel1.Location = new Point(panel1.Location.X, btnMode.Location.Y);
                panel4.Location = new Point(btnMode.Location.X - panel4.Width, btnMode.Location.Y);
            }
           
            // panel2 (threshold checkbox and number box) always follows panel1's row.
            panel2.Location = new Point(panel2.Location.X, panel1.Location.Y);


        }
        /// <summary>
        /// 窗口尺寸大小变换时候将会触发的事件
        /// </summary>
        /// <param name="sender">触发事件的发送方</param>
        /// <param name="e">触发事件对应的事件列表</param>
        private void OpeningCreateReportForm_Resize(object sender, EventArgs e)
        {
            // Layout must be redone on every size change because the panels are placed relative to
            // btnMode, which is anchored bottom-right, and column widths are fractions of the form
            // width.
            BtnExtraSetting();
            setWinForm();
        }
        private void setWinForm()
        {
            // Visibility of columns 6, 7, 10 and 11: hidden in compact mode, shown in wide mode.
            bool isHiden = true;
            double formCenter = base.Width;
            if (btnMode.Text == "输出到Excel")
            {
                isHiden = false;
                // Compact mode splits the form width into eighths; at width 780 a unit is 97.5, so
                // column 5 gets 127 and columns 8 and 9 get 117 each.
                var widthReport = formCenter / 8;
                if (sectionGridView.ColumnCount > 8)
                {
                    sectionGridView.Columns[0].Width = Convert.ToInt32(widthReport * 0.6);
                    sectionGridView.Columns[1].Width = Convert.ToInt32(widthReport * 0.7);
                    sectionGridView.Columns[2].Width = Convert.ToInt32(widthReport * 1);
                    sectionGridView.Columns[3].Width = Convert.ToInt32(widthReport * 0.8);
                    sectionGridView.Columns[4].Width = Convert.ToInt32(widthReport * 0.8);
                    sectionGridView.Columns[5].Width = Convert.ToInt32(widthReport * 1.3);
                    sectionGridView.Columns[8].Width = Convert.ToInt32(widthReport * 1.2);
                    sectionGridView.Columns[9].Width = Convert.ToInt32(widthReport * 1.2);
                }
            }
            else
            {
                // Wide mode splits the width into twentieths; at width 1350 a unit is 67.5, so
                // columns 0, 1, 2 and 4 get 54 and the remark column 11 gets 270.
                var widhtBase = formCenter / 20;
                if (sectionGridView.ColumnCount > 10)
                {
                    sectionGridView.Columns[0].Width = Convert.ToInt32(widhtBase * 0.8);
                    sectionGridView.Columns[1].Width = Convert.ToInt32(widhtBase * 0.8);
                    sectionGridView.Columns[2].Width = Convert.ToInt32(widhtBase * 0.8);
                    sectionGridView.Columns[4].Width = Convert.ToInt32(widhtBase * 0.8);
                    sectionGridView.Columns[5].Width = Convert.ToInt32(widhtBase * 1.4);
                    sectionGridView.Columns[6].Width = Convert.ToInt32(widhtBase * 1.4);
                    sectionGridView.Columns[7].Width = Convert.ToInt32(widhtBase * 1.4);
                    sectionGridView.Columns[8].Width = Convert.ToInt32(widhtBase * 3);
                    sectionGridView.Columns[9].Width = Convert.ToInt32(widhtBase * 3);
                    sectionGridView.Columns[10].Width = Convert.ToInt32(widhtBase * 3);
                    sectionGridView.Columns[11].Width = Convert.ToInt32(widhtBase * 4);

                }
            }
            // Guarded by the column count because indices up to 11 are used; the grid defined for
            // this form has exactly 12 columns.
            if (sectionGridView.ColumnCount > 10)
            {
                sectionGridView.Columns[6].Visible = isHiden;
                sectionGridView.Columns[7].Visible = isHiden;
                sectionGridView.Columns[10].Visible = isHiden;
                sectionGridView.Columns[11].Visible = isHiden;
            }
        }


        public void SetOpeningData2DataGridView()
        {
            // Order matters: the two Bld lists are appended first, so the first
            // m_lstWoringBldOpening.Count + m_lstNoWoringBldOpening.Count rows form the group that
            // ckbSend controls, and the rows after them the group ckbNoSend controls.
            SetOpeningData2DataGridView(m_lstWoringBldOpening, @"设备在上", true);
            SetOpeningData2DataGridView(m_lstNoWoringBldOpening, @"设备在上", false);
            SetOpeningData2DataGridView(m_lstWoringStruOpening, @"管或人在上", true);
            SetOpeningData2DataGridView(m_lstNoWoringStruOpening, @"管或人在上", false);
        }
        /// <summary>
        /// 将孔洞数据转为DataGridview的数据
        /// </summary>
        /// <param name="lstDbOpening">待转换数据</param>
        /// <param name="strTabName">该数据所属表格</param>
        /// <param name="bIsAllowCheck">是否允许自动选择需要生成的图元</param>
        public void SetOpeningData2DataGridView(LinkedList<SeltaZo.DbOpening.DbOpeningBase> lstDbOpening, string strTabName, bool bIsAllowCheck)
        {
            // Row values go into columns in this order: tick, row number, opening number, X axis,
            // Y axis, host object, cut object, floor plan, cut size, opening size, design date,
            // remark.
            DataGridView dataGridViewOpenData = sectionGridView;
            // Turning on the new-row placeholder keeps one empty row at the end, so each added row
            // is at RowCount - 2; it is turned off again after the loop.
            dataGridViewOpenData.AllowUserToAddRows = true;
            foreach (SeltaZo.DbOpening.DbOpeningBase saveCurDbOpening in lstDbOpening)
            {
                // Openings already in eOpen state get no row, do not use a serial number and are
                // not added to the export list.
                if (saveCurDbOpening.m_eOpeningState == EOpeningState.eOpen)//已存在数据跳过
                {
                    continue;
                }
                string strFirAxis = saveCurDbOpening.m_strAxisX;       //X方向轴网标识
                string strSecAxis = saveCurDbOpening.m_strAxisY;       //Y方向轴网标识
                string strFloodPlanName = saveCurDbOpening.m_strFloorPlan;   //平面标记
                string strOwnerId;
                // Host and cut object texts are looked up by the enum's integer value in fixed
                // string tables.
                strOwnerId = StrHostObj.m_strHostObj[(int)saveCurDbOpening.m_eHostObject];

                string strCutOwnerId = StrCutObj.m_strCutObj[(int)saveCurDbOpening.m_eCutObject];
                string strCutSize = String.Empty;
                // For cable tray, duct and multi cuts on a rectangular wall opening the cut size
                // is only the rectangle's cut height, converted from feet to millimetres and
                // written with at most four decimals (0.5 ft gives "152.4"); all other openings
                // use GetCutSize.
                if (saveCurDbOpening.m_eCutObject == ECutObject.eCableTray
                    || saveCurDbOpening.m_eCutObject == ECutObject.eDuct
                    || saveCurDbOpening.m_eCutObject == ECutObject.eMulti)
                {
                    if (saveCurDbOpening is SeltaZo.DbOpening.DbRectWallOpening)
                    {
                        strCutSize = Assist.AssistFunc.feetToMM((saveCurDbOpening.m_profile as SeltaZo.OpeningProfile.OpeningProfileRect).m_cutHeight).ToString("0.####");
                    }
                    else
                    {
                        strCutSize = saveCurDbOpening.GetCutSize(false);
                    }
                }
                else
                {
                    strCutSize = saveCurDbOpening.GetCutSize(false);
                }

                string strOpeningSize = saveCurDbOpening.GetOpeningSize(false);
                string strDesignDate = saveCurDbOpening.m_strDesignDate;
                string strRemark = saveCurDbOpening.m_strRemark;
                // The row number is RowCount read before Add, which counts the placeholder: an
                // empty grid gives 1 for the first row, then 2, and so on.
                dataGridViewOpenData.Rows.Add(new object[]
                {true,dataGridViewOpenData.RowCount
                    ,m_excelPath+serialNumber
                    ,strFirAxis
                    ,strSecAxis
                    ,strOwnerId, strCutOwnerId
                    ,strFloodPlanName, strCutSize,strOpeningSize
                    ,strDesignDate,strRemark});
                // The opening keeps the same number that column 2 shows, for example prefix "A"
                // with serialNumber 3 gives "A3".
                saveCurDbOpening.m_strOpeningNumber = m_excelPath + serialNumber;
                // The Tag link is what BtnOk and the double-click handler use to get from a row
                // back to its opening.
                this.sectionGridView.Rows[dataGridViewOpenData.RowCount - 2].Tag = saveCurDbOpening;
                // "don't" on cell 1 marks rows from the non-working lists;
                // SetCheckBoxDefaultChecked and the bulk tick handlers never tick such rows.
                if (!bIsAllowCheck)
                {
                    this.sectionGridView.Rows[dataGridViewOpenData.RowCount - 2].Cells[1].Tag = "don't";
                }
                // Three cases: working Bld rows are ticked by the size threshold, rows from either
                // non-working list are unticked and locked, and working Stru rows are ticked and
                // left editable.
                if (strTabName == @"设备在上" && bIsAllowCheck)
                {
                    SetCheckBoxDefaultChecked(sectionGridView.Rows[dataGridViewOpenData.RowCount - 2]);
                }
                else if (!bIsAllowCheck)
                {
                    sectionGridView.Rows[dataGridViewOpenData.RowCount - 2].Cells[0].Value = false;
                    sectionGridView.Rows[dataGridViewOpenData.RowCount - 2].Cells[0].ReadOnly = true;
                    sectionGridView.Rows[dataGridViewOpenData.RowCount - 2].Cells[0].Tag = "disable";
                }
                else
                {
                    sectionGridView.Rows[dataGridViewOpenData.RowCount - 2].Cells[0].Value = true;
                    sectionGridView.Rows[dataGridViewOpenData.RowCount - 2].Cells[0].ReadOnly = false;

                }

                // Incremented only for rows that were added, so serial numbers have no gaps for
                // skipped eOpen openings.
                serialNumber++;
                SeltaZo.DbOpening.DbOpeningBase dbOpeningBase;
                dbOpeningBase = saveCurDbOpening;

                // Appends to a static list on ExportIntoExcelTool that this form never clears, so
                // repeated calls add the same openings again.
                ExportIntoExcelTool.lstAllDbOpening.AddLast(dbOpeningBase);
            }
            // Turning the placeholder off removes the empty row, so later loops over Rows see only
            // real openings.
            dataGridViewOpenData.AllowUserToAddRows = false;
        }
        /// <summary>
        /// 构造函数加载时间发生修正数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadCheckBox(object sender, EventArgs e)
        {
            // The settings object is created here, not in the constructor, so ReadSetting and
            // ModifyConfigSetting need Load to have run first.
            if (m_LogSettings == null)
            {
                m_LogSettings = new HVACUserSetting();
            }
            // The number box starts disabled; CkbcKey_CheckedChanged enables it only while ckbcKey
            // is ticked.
            grdyRow.Enabled = false;
            size = 0;
            // Setting the checkboxes inside ReadSetting raises their CheckedChanged handlers, and
            // ReadSetting then calls all three handlers again so the grid matches the restored
            // settings.
            ReadSetting(sender, e);

        }

        /// <summary>
        /// 收集孔洞的数据信息 然后将其带到主程序中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOk(object sender, EventArgs e)
        {
            string strRemind = "备注信息";
            DataGridView dataGridViewOpenData = sectionGridView;
            // Cleared first so pressing the button again after the "0 selected" message does not
            // keep openings from an earlier press.
            m_lstNeedCreate3DOpeningData.Clear();
            int iCount = 1;
            foreach (DataGridViewRow row in dataGridViewOpenData.Rows)
            {
                // Rows without an opening in Tag are skipped.
                SeltaZo.DbOpening.DbOpeningBase dbOpening = row.Tag as SeltaZo.DbOpening.DbOpeningBase;
                if (dbOpening == null)
                {
                    continue;
                }
                // A row whose remark cell is null is skipped entirely, even if ticked; rows with a
                // remark get it copied into the opening whether ticked or not.
                if (row.Cells.Count == 0 || row.Cells[strRemind].Value == null)
                {
                    continue;
                }

                String strRemindWork = row.Cells[strRemind].Value.ToString();
                // The remark is stored before the tick test, so edits in unticked rows are also
                // kept on the opening objects.
                dbOpening.m_strRemark = strRemindWork;
                // A null tick value counts as unticked.
                if (row.Cells[0].Value == null || (bool)row.Cells[0].Value == false)
                {
                    continue;
                }
                // Names are numbered among ticked rows only, so with prefix "A" and ticked rows 2
                // and 5 the names are "A_1" and "A_2", while their opening numbers stay "A2" and
                // "A5".
                dbOpening.m_strOpeningName = this.m_excelPath + "_" + iCount;
                iCount++;

                m_lstNeedCreate3DOpeningData.AddLast(dbOpening);
            }
            // With nothing ticked the user is told and the form stays open; m_bIsCreateOpening
            // stays false.
            if (m_lstNeedCreate3DOpeningData.Count == 0)
            {
                WelviVio.Controls.BelbeTec.Show("您选择了0个孔洞进行生成");
                return;
            }
            // The flag is set before Close, so it is already true when FormClosed runs and when
            // the caller checks it.
            m_bIsCreateOpening = true;
            this.Close();
        }
        /// <summary>
        /// Returns the list BtnOk filled, in grid order; it is empty until BtnOk has accepted at
        /// least one row.
        /// </summary>
        public LinkedList<SeltaZo.DbOpening.DbOpeningBase> GetNeedCrate3DOpeningData()
        {
            return m_lstNeedCreate3DOpeningData;
        }
        /// <summary>
        /// Closing this way leaves m_bIsCreateOpening false; the FormClosed handler still saves the
        /// settings and position.
        /// </summary>
        private void BtnCancel(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Shows the threshold panel and redoes the panel layout.
        /// </summary>
        private void ShowSizePanel(object sender, EventArgs e)
        {
            panel2.Visible = true;


            BtnExtraSetting();

        }
        private void GrdyRow_KeyPress(object sender, KeyPressEventArgs e)
        {
            //允许输入退格键  以及数字
            if (e.KeyChar != 8)
            {
                // Only backspace (char 8) and the digits 0 to 9 are accepted, so typed text is a
                // non-negative integer or empty; YpCountChanged turns empty into "0".
                if (e.KeyChar < '0' || e.KeyChar > '9')
                    e.Handled = true; //如果不允许输入，用这句屏蔽非法字符输入  
            }
        }


        private void DataGridView1_MouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            //参数中含有列和行信息
            if (e.RowIndex < 0)
            {
                return;
            }
            // Header cells give a negative row index and are ignored above; otherwise the row's
            // opening and the document go to CommonInterface.DoubleClick2Location.
            CommonInterface.DoubleClick2Location(sectionGridView.Rows[e.RowIndex].Tag as SeltaZo.DbOpening.DbOpeningBase
            , m_uiDoc);
        }
        private void DataGridView1_MouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            //参数中含有列和行信息
            var index = e.RowIndex;

        }
        private void YpCountChanged(object sender, EventArgs e)
        {
            // Leaving an empty box stores "0", which lets Convert.ToInt32 below and in
            // CkbcKey_CheckedChanged parse it.
            if (grdyRow.Text == "")
            {
                grdyRow.Text = "0";
            }
            // An unchanged value does not re-evaluate the rows, so leaving the box without editing
            // keeps manual ticks.
            if (size.ToString() == grdyRow.Text)
            {
                return;
            }

            // Example: size 50 and text "300" gives size 300, then the threshold rules run again
            // for the groups currently enabled.
            size = Convert.ToInt32(grdyRow.Text);
            CkbcKey_CheckedChanged(sender, e);

            return;
        }
        /// <summary>
        /// Ticks a row only if at least one dimension of its opening size reaches the threshold;
        /// otherwise unticks and locks it.
        /// </summary>
        private void SetCheckBoxDefaultChecked(DataGridViewRow rowVal)
        {
            // Rows from non-working lists are left as SetOpeningData2DataGridView set them.
            if ((String)rowVal.Cells[1].Tag == "don't")
            {
                return;
            }
            // Reads the cell by column name; the value is split on uppercase X only, so "400X200"
            // gives two parts and a value without X gives one.
            string[] arrayVal = rowVal.Cells["洞口尺寸"].Value.ToString().Split('X');
            Boolean iRow = false;
            foreach (var c in arrayVal)
            {
                if (Convert.ToDouble(c) >= size)
                {
                    iRow = true;
                }
            }
            // With size 300, "400X200" is ticked and tagged "able" because 400 >= 300; with size
            // 500 neither part reaches it, so the row is unticked, locked and tagged "disable".
            if (iRow == true)
            {
                rowVal.Cells[0].Value = true;
                rowVal.Cells[0].ReadOnly = false;
                rowVal.Cells[0].Tag = "able";
            }
            else
            {
                // ReadOnly keeps the user from ticking a row that is below the threshold; only a
                // later run of this method with a smaller size unlocks it.
                rowVal.Cells[0].Value = false;
                rowVal.Cells[0].ReadOnly = true;
                rowVal.Cells[0].Tag = "disable";
            }


        }

        /// <summary>
        /// 还原默认点击事件中增加的Revit主界面焦点  因为原生的点击事件回导致Revit在APi预留后 界面的剖面意外消失 使用
        /// </summary>
        private void RefreshRevitScreen()
        {
            // An empty element list clears Revit's current selection before the view is refreshed.
            List<Autodesk.Revit.DB.Element> elelist = new List<Autodesk.Revit.DB.Element>();
            RevitVersionFuncs.SetSelection(m_uiDoc.Selection, elelist);
            m_uiDoc.RefreshActiveView();
            const byte T_KEY = 0x1B;
            const int KEY_DOWN_EVENT = 0x0000; //key down
            const int KEY_EVENT = 0x0002; //key up
            const int WM_SETFOCUS = 0x0007;

            // Gives focus to the Revit main window so the key events below go to it.
            SendMessage(m_hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);

            // A key down followed by a key up of the same key, so Revit receives one whole
            // keystroke.
            keybd_event(T_KEY, 0, KEY_DOWN_EVENT, 0);
            keybd_event(T_KEY, 0, KEY_EVENT, 0);
        }

        private void OpeningCreateReportForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Settings are written before the XML position file; both use the values of the
            // controls as the form closes.
            ModifyConfigSetting();
            XmlDocument xml = new XmlDocument();
            // An existing file keeps its other content; only the root element's LocationX and
            // LocationY attributes are replaced.
            if (File.Exists(configFileName))
            {
                XmlReaderSettings readerSetting = new XmlReaderSettings();
                readerSetting.IgnoreComments = true;
                // Comments in the file are dropped on load, so they are not written back on save.
                XmlReader reader = XmlReader.Create(configFileName, readerSetting);
                xml.Load(reader);
                XmlElement xmlRoot = xml.DocumentElement;
                xmlRoot.SetAttribute("LocationX", this.Location.X.ToString());
                xmlRoot.SetAttribute("LocationY", this.Location.Y.ToString());
                // The reader must be closed before Save below writes to the same file, or the file
                // is still open for reading.
                reader.Close();
            }
            else
            {
                // A missing file is created with an XML declaration and an "OpeningCreatePro" root
                // that carries the position.
                XmlDeclaration xmldecl;
                xmldecl = xml.CreateXmlDeclaration("1.0", null, null);
                xml.AppendChild(xmldecl);
                XmlElement elementRoot = xml.CreateElement("OpeningCreatePro");
                xml.AppendChild(elementRoot);
                elementRoot.SetAttribute("LocationX", this.Location.X.ToString());
                elementRoot.SetAttribute("LocationY", this.Location.Y.ToString());

            }
            // CreateDirectory does nothing when the folder exists, so Save never fails on a
            // missing folder.
            Directory.CreateDirectory(Path.GetDirectoryName(configFileName));
            xml.Save(configFileName);

            // Marked closed before the Revit screen is refreshed, which is the last step of
            // closing.
            m_bFormClose = true;
            RefreshRevitScreen();

        }

        /// <summary>
        /// KeyPreview is on for the form, so this handler gets Escape even when a grid cell or the
        /// number box has focus.
        /// </summary>
        private void OpeningCreateReportForm_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Keys keys = e.KeyCode;
                // Escape closes like Cancel; any exception raised while closing is swallowed.
                if (keys == Keys.Escape)
                    this.Close();
            }
            catch { }
        }

        /// <summary>
        /// 根据设定的预留尺寸更新勾选状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CkbcKey_CheckedChanged(object sender, EventArgs e)
        {
            // N is the number of openings in the two lists appended first; rows 0 to N-1 belong to
            // ckbSend and rows from N on to ckbNoSend.
            int dataGridViewCount = m_lstWoringBldOpening.Count + m_lstNoWoringBldOpening.Count;
            int iCount = 0;
            // Ticked: the threshold decides which rows are ticked inside each enabled group.
            if (ckbcKey.Checked)
            {
                grdyRow.Enabled = true;
                iCount = 0;
                // The threshold is read from the box here as well, so it applies even when the
                // Leave handler has not run.
                size = Convert.ToInt32(grdyRow.Text);
                // Example with N = 3 and 5 rows: both boxes apply the threshold to all 5 rows,
                // ckbSend alone to rows 0 to 2, ckbNoSend alone to rows 3 and 4; the other group
                // keeps its ticks.
                if (ckbSend.Checked && ckbNoSend.Checked)
                {
                    foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                    {
                        SetCheckBoxDefaultChecked(dataGridViewRow);
                    }
                }
                else if (ckbSend.Checked && (!ckbNoSend.Checked))
                {
                    foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                    {
                        iCount++;
                        if (iCount <= dataGridViewCount)
                        {
                            SetCheckBoxDefaultChecked(dataGridViewRow);
                        }
                    }
                }//我们需要需要大于规格的孔洞尺寸的孔洞
                else if (!ckbSend.Checked && ckbNoSend.Checked)
                {
                    foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                    {
                        iCount++;
                        if (iCount > dataGridViewCount)
                        {
                            SetCheckBoxDefaultChecked(dataGridViewRow);
                        }
                    }
                }

                else
                {
                    // Neither group enabled: every row is unticked.
                    foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                    {
                        dataGridViewRow.Cells[0].Value = false;
                    }
                }
            }
            else//大于设定值复选框未选中
            {
                // Unticked: the threshold is ignored and enabled groups are ticked wholesale,
                // skipping rows marked "don't".
                grdyRow.Enabled = false;
                iCount = 0;
                // iCount is 0-based in this branch, so iCount < N picks rows 0 to N-1 exactly as
                // the 1-based iCount <= N does above.
                if (ckbSend.Checked && ckbNoSend.Checked)
                {
                    foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                    {
                        if ((String)dataGridViewRow.Cells[1].Tag != "don't")
                            dataGridViewRow.Cells[0].Value = true;
                    }
                }
                else if (ckbSend.Checked && (!ckbNoSend.Checked))
                {
                    // ckbSend alone: rows 0 to N-1 are ticked; rows from N on keep their state.
                    foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                    {
                        if (iCount < dataGridViewCount && (String)dataGridViewRow.Cells[1].Tag != "don't")
                        {
                            dataGridViewRow.Cells[0].Value = true;
                        }
                        iCount++;
                    }
                }
                else if (!ckbSend.Checked && ckbNoSend.Checked)
                {
                    // ckbNoSend alone: rows from N on are ticked; the first group keeps its state.
                    foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                    {
                        if (iCount >= dataGridViewCount && (String)dataGridViewRow.Cells[1].Tag != "don't")
                        {
                            dataGridViewRow.Cells[0].Value = true;
                        }
                        iCount++;
                    }
                }
                else//如果左右不展开 第一个复选框未选中 全部设置为false
                {
                    // Neither group enabled: every row is unticked, including locked ones.
                    foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                    {
                        dataGridViewRow.Cells[0].Value = false;
                    }
                }
            }

        }
        /// <summary>
        /// Handles ckbSend for the first N rows only; the loop stops at row N. Unticked clears
        /// them, otherwise the threshold or a plain tick applies, depending on ckbcKey.
        /// </summary>
        private void SetAllRowChecked(object sender, EventArgs e)
        {
            int dataGridViewCount = m_lstWoringBldOpening.Count + m_lstNoWoringBldOpening.Count;
            int iCount = 0;
            if (!ckbSend.Checked)
            {
                foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                {
                    iCount++;
                    if (iCount > dataGridViewCount)
                    {
                        break;
                    }
                    dataGridViewRow.Cells[0].Value = false;
                }
            }
            else if (ckbcKey.Checked)
            {
                // With the threshold on, each row in the group goes through
                // SetCheckBoxDefaultChecked, which also locks rows below the threshold.
                foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                {
                    iCount++;
                    if (iCount > dataGridViewCount)
                    {
                        break;
                    }
                    SetCheckBoxDefaultChecked(dataGridViewRow);
                }
            }
            else
            {
                // Without the threshold, every row of the group except those marked "don't" is
                // ticked.
                foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                {
                    iCount++;
                    if (iCount > dataGridViewCount)
                    {
                        break;
                    }
                    if ((String)dataGridViewRow.Cells[1].Tag != "don't")
                        dataGridViewRow.Cells[0].Value = true;
                }
            }


        }

        /// <summary>
        /// Handles ckbNoSend for rows after the first N, with the same three cases as
        /// SetAllRowChecked; it walks all rows and acts only once the count passes N.
        /// </summary>
        private void SetAllRowCheckedTwo(object sender, EventArgs e)
        {
            int dataGridViewCount = m_lstWoringBldOpening.Count + m_lstNoWoringBldOpening.Count;
            int iCount = 0;
            if (!ckbNoSend.Checked)
            {
                foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                {
                    iCount++;
                    if (iCount > dataGridViewCount)
                    {
                        dataGridViewRow.Cells[0].Value = false;
                    }
                }
            }
            else if (ckbcKey.Checked)
            {
                foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                {
                    iCount++;
                    if (iCount > dataGridViewCount)
                    {
                        SetCheckBoxDefaultChecked(dataGridViewRow);
                    }
                }
            }
            else
            {
                foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
                {
                    iCount++;
                    if (iCount > dataGridViewCount && (String)dataGridViewRow.Cells[1].Tag != "don't")
                    {
                        dataGridViewRow.Cells[0].Value = true;
                    }
                }
            }


        }

        /// <summary>
        /// Saves the three checkboxes as "true" or "false" and the threshold text as typed;
        /// ReadSetting reads the same keys back on the next Load.
        /// </summary>
        private void ModifyConfigSetting()

        {


            if (ckbSend.Checked)
            {
                m_LogSettings.WriteValue("CreateExcel", "ckbSend", "true");
            }
            else
            {
                m_LogSettings.WriteValue("CreateExcel", "ckbSend", "false");
            }

            if (ckbNoSend.Checked)
            {
                m_LogSettings.WriteValue("CreateExcel", "ckbNoSend", "true");
            }
            else
            {
                m_LogSettings.WriteValue("CreateExcel", "ckbNoSend", "false");
            }
            if (ckbcKey.Checked)
            {
                m_LogSettings.WriteValue("CreateExcel", "ckbcKey", "true");
            }
            else
            {
                m_LogSettings.WriteValue("CreateExcel", "ckbcKey", "false");
            }

            // Stored as text, so an empty box is saved empty and ReadSetting then falls back to
            // "500".
            m_LogSettings.WriteValue("CreateExcel", "grdyRow", grdyRow.Text);

        }
        /// <summary>
        /// Restores the controls from the "CreateExcel" settings; the checkbox setters raise their
        /// handlers when the state changes.
        /// </summary>
        private void ReadSetting(object sender, EventArgs e)

        {
            string strCkbz = m_LogSettings.ReadValue("CreateExcel", "ckbSend");
            string strCkbqd = m_LogSettings.ReadValue("CreateExcel", "ckbNoSend");
            string strBxz = m_LogSettings.ReadValue("CreateExcel", "ckbcKey");
            string strSizeValue = m_LogSettings.ReadValue("CreateExcel", "grdyRow");

            // Any stored value other than exactly "false", including an empty one, ticks ckbSend;
            // ckbNoSend below follows the same rule, so both start ticked when nothing is saved.
            if (strCkbz.Equals("false"))
            {
                ckbSend.Checked = false;
            }
            else
            {
                ckbSend.Checked = true;
            }

            if (strCkbqd.Equals("false"))
            {
                ckbNoSend.Checked = false;
            }
            else
            {
                ckbNoSend.Checked = true;
            }

            // ckbcKey is the opposite way round: it is ticked only by exactly "true", so it starts
            // unticked when nothing is saved.
            if (strBxz.Equals("true"))
            {
                ckbcKey.Checked = true;
            }
            else
            {
                ckbcKey.Checked = false;
            }

            // An empty stored threshold becomes "500"; any stored text is used as is.
            if (strSizeValue.Length < 1)
            {
                grdyRow.Text = "500";
            }
            else
            {
                grdyRow.Text = strSizeValue;
            }

            // The handlers are called even if no setter raised them, because a setter whose value
            // did not change raises nothing; the threshold handler runs last so its rules win.
            SetAllRowChecked(sender, e);
            SetAllRowCheckedTwo(sender, e);
            CkbcKey_CheckedChanged(sender, e);
        }

        /// <summary>
        /// Fills the static tables that ExportIntoExcelTool reads, one entry per grid row, keyed by
        /// the opening number in column 2.
        /// </summary>
        private void BtnEx(object sender, EventArgs e)
        {
            // New dictionaries on every click, so entries from an earlier export are not carried
            // over.
            ExportIntoExcelTool.dicRowsMark = new Dictionary<string, string>();
            ExportIntoExcelTool.dicPipeMark = new Dictionary<int, string>();
            ExportIntoExcelTool.dicPipeRemark = new Dictionary<string, string>();
          
            int iCount = 1;
            // Every row is exported, ticked or not; the tick state travels as text.
            foreach (DataGridViewRow dataGridViewRow in sectionGridView.Rows)
            {
                // The tick value becomes "True" or "False" through ToString; a null tick value
                // would throw here.
                var strMark = dataGridViewRow.Cells[0].Value.ToString();                
                var strKey = dataGridViewRow.Cells[2].Value.ToString();
                // Dictionary.Add throws on a repeated key, so every row needs a different opening
                // number; dicPipeMark maps the 1-based row position to that number.
                ExportIntoExcelTool.dicRowsMark.Add(strKey, strMark);
                ExportIntoExcelTool.dicPipeMark.Add(iCount, strKey);
                // Only rows with a remark get a dicPipeRemark entry.
                if (dataGridViewRow.Cells[11].Value != null)
                {
                    var strValue = dataGridViewRow.Cells[11].Value.ToString();
                    ExportIntoExcelTool.dicPipeRemark.Add(strKey, strValue);
                }
                iCount++;
            }

            // The export constructor gets sender cast to BackgroundWorker; when this runs from the
            // button's Click the sender is the button, so the cast gives null.
            new ExportIntoExcelTool(sender as System.ComponentModel.BackgroundWorker);
        }
    }
}
