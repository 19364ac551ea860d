/*
 * Shows a small dialog for choosing a spot dimension type, whether to dimension the top and the
 * bottom, and which face to select. Callers read these choices through the public properties.
 * GetInstance reuses one shared form until it is disposed. The constructor lists spot dimension
 * types whose type name equals one of two fixed names. It then restores the last position and
 * choices from a file in the temp folder, which FormClosing rewrites. Several handlers hand
 * keyboard focus back to the Revit window through Win32 calls, using the handle held in
 * CmdTopBottomDim._hWndRevit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;

namespace WelviVio.Revit.MEP.Opening
{
    public class DlgTopBottomDim : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared form returned by GetInstance. It is rebuilt only when it is null or IsDisposed is
        /// true.
        /// </summary>
        private static DlgTopBottomDim _instance;
        private Document _doc;
        private bool _ok;
        private bool _clickModeBtn;
        private SpotDimensionType _spotDimensionType;

        #region 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Used by OnCallFocus to synthesize an Escape press and release.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);


        /// <summary>
        /// Bound to the ANSI SendMessage export. It is used here only to send WM_SETFOCUS (7) to
        /// the Revit window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd,
            int wMsg,
            IntPtr wParam,
            IntPtr lParam);

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// cmdData is used only when a new form is created. A later call with other command data
        /// gets the existing form, still bound to its first document.
        /// </summary>
        public static DlgTopBottomDim GetInstance(ExternalCommandData cmdData)
        {
            if (_instance == null || _instance.IsDisposed)
            {
                _instance = new DlgTopBottomDim(cmdData);
            }
            return _instance;
        }

        private void InitSpotDimensionType()
        {
            // Clearing first keeps repeated calls from adding the same types twice.
            this.SpotDimensionType_cbb.Items.Clear();

            FilteredElementCollector collector = new FilteredElementCollector(this._doc);
            collector.OfClass(typeof(SpotDimensionType));
            if (collector != null)
            {
                IList<Element> levels = collector.ToElements();

                foreach (var el in levels)
                {
                    // SYMBOL_NAME_PARAM holds the type name. Only types whose name exactly equals
                    // one of the two strings are listed.
                    Parameter para = el.get_Parameter(BuiltInParameter.SYMBOL_NAME_PARAM);
                    if (para.AsString() == "标高标记-常规" || para.AsString() == "高程点-常规")
                    {
                        this.SpotDimensionType_cbb.Items.Add(new ShowType(el as SpotDimensionType));
                    }
                }
            }
            if (this.SpotDimensionType_cbb.Items.Count > 0)
            {
                this.SpotDimensionType_cbb.SelectedIndex = 0;
                // Setting SelectedIndex also raises SelectedIndexChanged, which assigns this same
                // type.
                this.SpotDimensionType = (this.SpotDimensionType_cbb.SelectedItem as ShowType).Type;
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgTopBottomDim));
            this.checkBox_Top = new System.Windows.Forms.CheckBox();
            this.checkBox_Bottom = new System.Windows.Forms.CheckBox();
            this.SelectTopFace = new System.Windows.Forms.RadioButton();
            this.SelectBottomFace = new System.Windows.Forms.RadioButton();
            this.SpotDimensionType_cbb = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkBox_Top
            // 
            this.checkBox_Top.AutoSize = true;
            this.checkBox_Top.Checked = true;
            this.checkBox_Top.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Top.Location = new System.Drawing.Point(12, 43);
            this.checkBox_Top.Name = "checkBox_Top";
            this.checkBox_Top.Size = new System.Drawing.Size(60, 16);
            this.checkBox_Top.TabIndex = 0;
            this.checkBox_Top.Text = "";
            this.checkBox_Top.UseVisualStyleBackColor = true;
            // 
            // checkBox_Bottom
            // 
            this.checkBox_Bottom.AutoSize = true;
            this.checkBox_Bottom.Checked = true;
            this.checkBox_Bottom.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Bottom.Location = new System.Drawing.Point(122, 44);
            this.checkBox_Bottom.Name = "checkBox_Bottom";
            this.checkBox_Bottom.Size = new System.Drawing.Size(60, 16);
            this.checkBox_Bottom.TabIndex = 1;
            this.checkBox_Bottom.Text = "";
            this.checkBox_Bottom.UseVisualStyleBackColor = true;
            // 
            // SelectTopFace
            // 
            this.SelectTopFace.AutoSize = true;
            this.SelectTopFace.Checked = true;
            this.SelectTopFace.Location = new System.Drawing.Point(11, 70);
            this.SelectTopFace.Name = "SelectTopFace";
            this.SelectTopFace.Size = new System.Drawing.Size(47, 16);
            this.SelectTopFace.TabIndex = 2;
            this.SelectTopFace.TabStop = true;
            this.SelectTopFace.Text = "";
            this.SelectTopFace.UseVisualStyleBackColor = true;
            this.SelectTopFace.CheckedChanged += new System.EventHandler(this.rbSolidFace_CheckedChanged);
            // 
            // SelectBottomFace
            // 
            this.SelectBottomFace.AutoSize = true;
            this.SelectBottomFace.Location = new System.Drawing.Point(121, 70);
            this.SelectBottomFace.Name = "SelectBottomFace";
            this.SelectBottomFace.Size = new System.Drawing.Size(47, 16);
            this.SelectBottomFace.TabIndex = 3;
            this.SelectBottomFace.Text = "";
            this.SelectBottomFace.UseVisualStyleBackColor = true;
            this.SelectBottomFace.CheckedChanged += new System.EventHandler(this.rbSwitchSurface_CheckedChanged);
            // 
            // SpotDimensionType_cbb
            // 
            this.SpotDimensionType_cbb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SpotDimensionType_cbb.FormattingEnabled = true;
            this.SpotDimensionType_cbb.Location = new System.Drawing.Point(66, 12);
            this.SpotDimensionType_cbb.Name = "SpotDimensionType_cbb";
            this.SpotDimensionType_cbb.Size = new System.Drawing.Size(121, 20);
            this.SpotDimensionType_cbb.TabIndex = 6;
            this.SpotDimensionType_cbb.SelectedIndexChanged += new System.EventHandler(this.cboSpotDimType_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "";
            // 
            // DlgTopBottomDim
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(193, 101);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SpotDimensionType_cbb);
            this.Controls.Add(this.SelectBottomFace);
            this.Controls.Add(this.SelectTopFace);
            this.Controls.Add(this.checkBox_Bottom);
            this.Controls.Add(this.checkBox_Top);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgTopBottomDim";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgTopBottomDim_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgTopBottomDim_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgTopBottomDim_KeyDown);
            this.MouseLeave += new System.EventHandler(this.DlgTopBottomDim_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region 窗体设计器生成的控件
        private System.Windows.Forms.CheckBox checkBox_Top;
        private System.Windows.Forms.CheckBox checkBox_Bottom;
        private System.Windows.Forms.RadioButton SelectTopFace;
        private System.Windows.Forms.RadioButton SelectBottomFace;
        private System.Windows.Forms.ComboBox SpotDimensionType_cbb;
        private System.Windows.Forms.Label label1;
        #endregion
        #region 公共属性

        public bool TopDim
        {
            get
            {
                return this.checkBox_Top.Checked;
            }
        }

        public bool BottomDim
        {
            get
            {
                return this.checkBox_Bottom.Checked;
            }
        }

        public bool OK
        {
            set { _ok = value; }
            get { return _ok; }
        }

        /// <summary>
        /// Returns 1 for the top face and 2 otherwise. Write saves this number and Load reads it
        /// back.
        /// </summary>
        public int SelectMode
        {
            get
            {
                if (this.SelectTopFace.Checked)
                    return 1;
                else
                    return 2;
            }
        }

        public bool ClickModeBtn
        {
            set { _clickModeBtn = value; }
            get { return _clickModeBtn; }
        }


        #endregion
        #region 构造函数
        /// <summary>
        /// Sets up the controls, places the form at Revit's top-left point and fills the type list.
        /// It then restores the saved settings. If that fails, it falls back to the first listed
        /// type.
        /// </summary>
        public DlgTopBottomDim(ExternalCommandData cmdData)
        {
            InitializeComponent();
            // Manual start position is required for the Location assigned next to take effect.
            // Load may then overwrite it with the saved point.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = Assist.RevitVersionFuncs.GetRevitTopLeftPoint(cmdData);
            _doc = cmdData.Application.ActiveUIDocument.Document;
            FilteredElementCollector collector = new FilteredElementCollector(this._doc);
            collector.OfClass(typeof(SpotDimensionType));
            if (collector != null)
            {
                IList<Element> levels = collector.ToElements();
                foreach (var el in levels)
                {
                    Parameter para = el.get_Parameter(BuiltInParameter.SYMBOL_NAME_PARAM);
                    if (para.AsString() == "标高标记-常规" || para.AsString() == "高程点-常规")
                    {
                        this.SpotDimensionType_cbb.Items.Add(new ShowType(el as SpotDimensionType));
                    }
                }
            }
            // Load returns false when the file is absent or any line fails to parse. Values it
            // applied before a failing line stay in place.
            if (!Load())
            {
                if (this.SpotDimensionType_cbb.Items.Count > 0)
                {
                    this.SpotDimensionType_cbb.SelectedIndex = 0;
                    this.SpotDimensionType = (this.SpotDimensionType_cbb.SelectedItem as ShowType).Type;
                }
            }
        }

        #endregion

        public SpotDimensionType SpotDimensionType
        {
            get { return _spotDimensionType; }
            set { _spotDimensionType = value; }
        }

        /// <summary>
        /// Keeps SpotDimensionType in step with the combo. Load relies on this when it sets the
        /// combo's Text.
        /// </summary>
        private void cboSpotDimType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SpotDimensionType = (this.SpotDimensionType_cbb.SelectedItem as ShowType).Type;
        }

        /// <summary>
        /// Both radios share one container, so choosing the bottom face unchecks the top one and
        /// this handler runs too. The flag is therefore set on any change of face choice.
        /// </summary>
        private void rbSolidFace_CheckedChanged(object sender, EventArgs e)
        {
            this.ClickModeBtn = true;
            this.OnCallFocus();
        }

        private void rbSwitchSurface_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 调用激活
        /// </summary>
        private void OnCallFocus()
        {
            // WM_SETFOCUS is sent first so that the Escape press and release which follow reach
            // Revit rather than this dialog.
            int _VK_ESCAPE = 0x1B, _KEYEVENTF_KEYDOWN = 0, _KEYEVENTF_KEYUP = 2, _WM_SETFOCUS = 7;
            SendMessage(CmdTopBottomDim._hWndRevit.Handle, _WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            keybd_event((byte)_VK_ESCAPE, 0, _KEYEVENTF_KEYDOWN, 0);
            keybd_event((byte)_VK_ESCAPE, 0, _KEYEVENTF_KEYUP, 0);
        }



        /// <summary>
        /// MouseLeave also fires when the cursor moves onto a child control. The cursor position
        /// check separates that case, where the dialog keeps focus, from truly leaving the form,
        /// where Revit gets focus.
        /// </summary>
        private void DlgTopBottomDim_Leave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                int _WM_SETFOCUS = 7;
                SendMessage(CmdTopBottomDim._hWndRevit.Handle, _WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                this.Focus();
            }
        }

        private void DlgTopBottomDim_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Escape pressed while a child control has focus also reaches
            // this check.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void DlgTopBottomDim_FormClosed(object sender, FormClosedEventArgs e)
        {
            //调用激活
            OnCallFocus();
        }

        private void DlgTopBottomDim_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the settings before the form closes, so the next construction restores them.
            this.Write();
        }


        //存储数据
        private void Write()
        {
            // Writes six lines in a fixed order: X, Y, type name, top checked, bottom checked and
            // select mode. Load reads them back in the same order. FileMode.Create truncates an
            // existing file.
            FileStream fs = new FileStream(Path.GetTempPath() + "TopBottomDim.Dat", System.IO.FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);

            sw.WriteLine(this.Location.X);
            sw.WriteLine(this.Location.Y);
            // The combo Text is the selected ShowType's ToString, which is the type's Name.
            sw.WriteLine(this.SpotDimensionType_cbb.Text);
            sw.WriteLine(this.checkBox_Top.Checked);
            sw.WriteLine(this.checkBox_Bottom.Checked);
            sw.WriteLine(this.SelectMode);
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        //加载数据
        private bool Load()
        {
            // A fixed file in the user's temp folder, shared by every instance of this dialog.
            string path = Path.GetTempPath() + "TopBottomDim.Dat";
            if (!File.Exists(path))
            {
                return false;
            }
            FileStream fs = new FileStream(path, FileMode.Open);
            StreamReader sr = new StreamReader(fs);

            //记录读取的位置  
            sr.BaseStream.Seek(0, SeekOrigin.Begin);
            try
            {
                // A missing line reads as null, which Convert.ToInt32(string) turns into 0 rather
                // than throwing.
                int x = Convert.ToInt32(sr.ReadLine());
                int y = Convert.ToInt32(sr.ReadLine());
                this.Location = new System.Drawing.Point(x, y);

                // Setting Text on a DropDownList selects the item whose display name matches. That
                // raises SelectedIndexChanged, which sets SpotDimensionType. If no name matches,
                // the selection does not change, so the first listed type is selected below.
                this.SpotDimensionType_cbb.Text = sr.ReadLine();
                if (this.SpotDimensionType_cbb.SelectedIndex < 0 && this.SpotDimensionType_cbb.Items.Count > 0)
                {
                    this.SpotDimensionType_cbb.SelectedIndex = 0;
                }
                string topChecked = sr.ReadLine();
                // Boolean.Parse accepts the "True" or "False" that WriteLine(bool) produced. A
                // missing line throws and ends the restore with false.
                this.checkBox_Top.Checked = Boolean.Parse(topChecked);
                string bottomChecked = sr.ReadLine();
                this.checkBox_Bottom.Checked = Boolean.Parse(bottomChecked);
                int selectMode = Int32.Parse(sr.ReadLine());
                // Any value other than 1 selects the bottom face. That unchecks the top radio and
                // runs rbSolidFace_CheckedChanged even during construction.
                if (1 == selectMode)
                {
                    this.SelectTopFace.Checked = true;
                }
                else
                {
                    this.SelectBottomFace.Checked = true;
                }
            }
            catch
            {
                // Any read or parse error ends up here, so a damaged file is treated like a
                // missing one.
                return false;
            }
            finally
            {
                // Closes both the reader and the stream whether or not restoring succeeded.
                sr.Close();
                fs.Close();
            }

            return true;
        }

    }

    /// <summary>
    /// 标记类型(高程点-常规,标高标记-常规)
    /// </summary>
    public class ShowType
    {
        public SpotDimensionType Type;
        public ShowType(SpotDimensionType type)
        {
            Type = type;
        }

        /// <summary>
        /// The list shows this Name and Write saves it, so Load finds the type by name. Two types
        /// with the same name cannot be told apart.
        /// </summary>
        public override string ToString()
        {
            return Type.Name;
        }
    }
}
