/*
 * Shows a list of opening records in a grid and lets the user pick rows to locate each opening in
 * the Revit document. The constructor restores the saved window position, scales the form to the
 * screen DPI, sizes the columns and fills one row per record, keeping the record in the row's Tag.
 * A toggle button switches between a narrow view and a wide view, and every form resize re-runs
 * the column sizing. On close, the window position is written back to the XML file, Revit's
 * selection is cleared and an Escape keystroke is sent to the Revit window.
 */
using Assist;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Autodesk.Revit.UI;

using WelviVio.LIB.HYControls;
using SeltaZo.Public;
using WelviVio.LIB;
using ZalreNor.WinForm;
using SeltaZo.DbOpening;
using SeltaZo.DataEnum;
using SeltaZo.OpeningProfile;

namespace BraleTec.OpeningCheck
{
  public class OpeningCheckReportForm : ConfigDataBaseForm
  {
    /// <summary>
    /// mWidth1 is the wide form width and mWidth2 the narrow one, both in DPI-scaled pixels;
    /// mHeight is restored whenever the form returns to the narrow view.
    /// </summary>
    private int mWidth1;
    private int mWidth2;
    private int mHeight;
    private UIDocument m_uiDoc;
    /// <summary>
    /// Records shown in the grid, in list order; row i's Tag refers to the i-th record.
    /// </summary>
    private LinkedList<DbOpeningBase> m_lstOpening;
    private double dpiWidth;
    private double dpiHeight;
    private WindowHandle m_hWndRevit;
    // 该属性类似标识符，下面用到这个标识
    public bool m_bFormClose;

    /// <summary>
    /// XML file that keeps the form's top-left position between sessions; it is read by
    /// SetFormLocation and written on close.
    /// </summary>
    private string m_configFilePath;
    private IContainer components;
    private Panel panelBtn;
    private Button btnMaxMin;
    private Button btnClose;
    private Panel panel1;
    private DataGridView dataGridView1;
    private DataGridViewTextBoxColumn Column0;
    private DataGridViewTextBoxColumn Column1;
    private DataGridViewTextBoxColumn Column2;
    private DataGridViewTextBoxColumn Column3;
    private DataGridViewTextBoxColumn Column4;
    private DataGridViewTextBoxColumn Column5;
    private DataGridViewTextBoxColumn Column6;
    private DataGridViewTextBoxColumn Column7;
    private DataGridViewTextBoxColumn Column8;
    private DataGridViewTextBoxColumn Column9;
    private DataGridViewTextBoxColumn Column10;

    /// <summary>
    /// keybd_event places synthetic key presses into the system input stream; the key goes to
    /// whichever window has keyboard focus.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "keybd_event")]
    private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

    [DllImport("user32.dll", EntryPoint = "SendMessageA")]
    public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public OpeningCheckReportForm(UIDocument uiDoc, LinkedList<DbOpeningBase> lstOpening, WindowHandle hWndRevit)
    {
      InitializeComponent();
      // Start at a factor of 1.0 so the sizes below stay unscaled if GetWinFormXYDpi leaves the
      // values unchanged.
      this.dpiWidth = 1.0;
      this.dpiHeight = 1.0;
      this.m_configFilePath = Product.UserDataLocation + "OpeningCheckReportFormConfig.xml";
      this.SetFormLocation(this.m_configFilePath);
      this.m_uiDoc = uiDoc;
      this.m_hWndRevit = hWndRevit;
      this.m_lstOpening = lstOpening;
      this.dataGridView1.RowHeadersVisible = false;
      this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      WinDPIManager.GetWinFormXYDpi(ref this.dpiWidth, ref this.dpiHeight);
      // Example at a DPI factor of 1.25: wide 900 becomes 1125, narrow 340 becomes 425, and height
      // 475 becomes 594 (Convert.ToInt32 rounds 593.75).
      this.mWidth1 = Convert.ToInt32(900.0 * this.dpiWidth);
      this.mWidth2 = Convert.ToInt32(340.0 * this.dpiWidth);
      this.mHeight = Convert.ToInt32(475.0 * this.dpiHeight);
      // Setting Width raises the form's Resize event, which already calls setTableWidth; the
      // explicit call below also covers the case where the width did not change.
      this.Width = this.mWidth2;
      this.Height = this.mHeight;
      this.setTableWidth();
      this.setContent();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void setTableWidth()
    {
      // The button text holds the view mode: "▶" means narrow. In the narrow view only columns 0–4
      // and 8 stay visible, and they share the panel width in units of one eighth. Example: a
      // panel 800 wide gives columns 80, 80, 80, 80, 140 and 360.
      bool visible = true;
      double num = this.panel1.Width;
      if (this.btnMaxMin.Text == "▶")
      {
        visible = false;
        double c = num / 8.0;
        if (this.dataGridView1.ColumnCount > 5)
        {
          this.dataGridView1.Columns[0].Width = Convert.ToInt32(c * 0.8);
          this.dataGridView1.Columns[1].Width = Convert.ToInt32(c * 0.8);
          this.dataGridView1.Columns[2].Width = Convert.ToInt32(c * 0.8);
          this.dataGridView1.Columns[3].Width = Convert.ToInt32(c * 0.8);
          this.dataGridView1.Columns[4].Width = Convert.ToInt32(c * 1.4);
          this.dataGridView1.Columns[8].Width = Convert.ToInt32(c * 3.6);
        }
      }
      else
      {
        // In the wide view the width is split into twentieths. The factors add up to 20.4, so the
        // columns total slightly more than the panel width.
        double c = num / 20.0;
        if (this.dataGridView1.ColumnCount > 10)
        {
          this.dataGridView1.Columns[0].Width = Convert.ToInt32(c * 0.8);
          this.dataGridView1.Columns[1].Width = Convert.ToInt32(c * 0.8);
          this.dataGridView1.Columns[2].Width = Convert.ToInt32(c * 0.8);
          this.dataGridView1.Columns[3].Width = Convert.ToInt32(c * 0.8);
          this.dataGridView1.Columns[4].Width = Convert.ToInt32(c * 1.4);
          this.dataGridView1.Columns[5].Width = Convert.ToInt32(c * 1.4);
          this.dataGridView1.Columns[6].Width = Convert.ToInt32(c * 1.4);
          this.dataGridView1.Columns[7].Width = Convert.ToInt32(c * 3.0);
          this.dataGridView1.Columns[8].Width = Convert.ToInt32(c * 3.0);
          this.dataGridView1.Columns[9].Width = Convert.ToInt32(c * 3.0);
          this.dataGridView1.Columns[10].Width = Convert.ToInt32(c * 4.0);
        }
      }
      // The visibility loop indexes up to column 10, so it is skipped when the grid has fewer than
      // 11 columns.
      if (this.dataGridView1.ColumnCount <= 10)
        return;
      this.dataGridView1.Columns[5].Visible = visible;
      this.dataGridView1.Columns[6].Visible = visible;
      this.dataGridView1.Columns[7].Visible = visible;
      this.dataGridView1.Columns[9].Visible = visible;
      this.dataGridView1.Columns[10].Visible = visible;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void setContent()
    {
      // While adding rows is allowed, the grid keeps a blank new-row placeholder at the end. This
      // makes RowCount one higher than the number of filled rows, which drives the numbering and
      // the Tag index below.
      this.dataGridView1.AllowUserToAddRows = true;
      foreach (DbOpeningBase dbOpeningBase in this.m_lstOpening)
      {
        string mStrAxisX = dbOpeningBase.m_strAxisX;
        string mStrAxisY = dbOpeningBase.m_strAxisY;
        string mStrFloorPlan = dbOpeningBase.m_strFloorPlan;
        int index1 = (int) dbOpeningBase.m_eHostObject;
        string str6 = StrHostObj.m_strHostObj[index1];
        int index2 = (int) dbOpeningBase.m_eCutObject;
        // A composite opening gets a fixed label instead of a lookup in the cut-object name table.
        string str7 = !(dbOpeningBase is DbCompositeOpening) ? StrCutObj.m_strCutObj[index2] : "组合开洞";

        string str8 = string.Empty;
        // For a rectangular wall opening cut by a cable tray, duct or multiple objects, the design
        // size is the profile's cut height converted from feet to millimetres with no decimals;
        // every other opening uses GetCutSize.
        if ((dbOpeningBase.m_eCutObject == ECutObject.eCableTray || dbOpeningBase.m_eCutObject == ECutObject.eDuct || dbOpeningBase.m_eCutObject == ECutObject.eMulti) && dbOpeningBase is DbRectWallOpening)
          str8 = AssistFunc.feetToMM((dbOpeningBase.m_profile as OpeningProfileRect).m_cutHeight).ToString("0");
        else
          str8 = dbOpeningBase.GetCutSize(false);
        string openingSize = dbOpeningBase.GetOpeningSize(false);
        string designDate = dbOpeningBase.m_strDesignDate;
        string strRemark = dbOpeningBase.m_strRemark;
        // The first column shows "√", or "BIM" when the opening's state is eOpen.
        string str9 = "√";
        if (dbOpeningBase.m_eOpeningState == EOpeningState.eOpen)
          str9 = "BIM";
        // RowCount is read before the new row exists and includes the placeholder. The first
        // record is therefore numbered 1, the second 2, and so on.
        this.dataGridView1.Rows.Add(str9, (object) this.dataGridView1.RowCount, (object) mStrAxisX, (object) mStrAxisY, (object) str6, (object) str7, (object) mStrFloorPlan, (object) str8, (object) openingSize, (object) designDate, (object) strRemark);
        // The row just added sits directly above the placeholder, at RowCount - 2.
        this.dataGridView1.Rows[this.dataGridView1.RowCount - 2].Tag = (object) dbOpeningBase;
      }
      // Turning adding off removes the placeholder, so the indexes the grid shows match the record
      // list.
      this.dataGridView1.AllowUserToAddRows = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void btnMaxMin_Click(object sender, EventArgs e)
    {
      // The text changes before Width does, so the Resize that Width raises makes setTableWidth
      // read the new mode.
      if (this.btnMaxMin.Text == "▶")
      {
        this.btnMaxMin.Text = "◀";
        this.Width = this.mWidth1;
      }
      else
      {
        this.btnMaxMin.Text = "▶";
        this.Width = this.mWidth2;
        this.Height = this.mHeight;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void dataGridView1_CellMouseDoubleClick(
      object sender,
      DataGridViewCellMouseEventArgs e)
    {
      // RowIndex is -1 when the column header is double-clicked, and the header has no record to
      // locate.
      if (e.RowIndex == -1)
        return;
      // 开洞信息表双击行跳转功能
      CommonInterface.DoubleClick2Location(this.dataGridView1.Rows[e.RowIndex].Tag as DbOpeningBase, this.m_uiDoc);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void dataGridView1_SelectionChanged(object sender, EventArgs e)
    {
      if (this.dataGridView1.SelectedRows.Count <= 0)
        return;
      CommonInterface.DoubleClick2Location(this.dataGridView1.Rows[this.dataGridView1.SelectedRows[0].Index].Tag as DbOpeningBase, this.m_uiDoc);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void btnClose_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void panel1_Resize(object sender, EventArgs e) => this.setTableWidth();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OpeningPropertyForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      XmlDocument xmlDocument = new XmlDocument();
      // An existing file keeps its other content; only the two position attributes on the root
      // element are replaced.
      if (File.Exists(this.m_configFilePath))
      {
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreComments = true;
        XmlReader reader = XmlReader.Create(this.m_configFilePath, settings);
        xmlDocument.Load(reader);
        XmlElement documentElement = xmlDocument.DocumentElement;
        documentElement.SetAttribute("TopLeft.X", this.Location.X.ToString());
        documentElement.SetAttribute("TopLeft.Y", this.Location.Y.ToString());
        // The reader is closed before Save so the file is not still open for reading when it is
        // overwritten.
        reader.Close();
      }
      else
      {
        // With no file yet, a new document is built with a "View" root element that holds the
        // position.
        XmlDeclaration newChild = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", (string) null);
        xmlDocument.AppendChild((XmlNode) newChild);
        XmlElement element = xmlDocument.CreateElement("View");
        xmlDocument.AppendChild((XmlNode) element);
        element.SetAttribute("TopLeft.X", this.Location.X.ToString());
        element.SetAttribute("TopLeft.Y", this.Location.Y.ToString());
      }
      xmlDocument.Save(this.m_configFilePath);
      this.m_bFormClose = true;
      this.SendMessage2AutoCAD();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SendMessage2AutoCAD()
    {
      // Passing an empty list clears Revit's current selection, and the active view is refreshed
      // so the change shows.
      List<Autodesk.Revit.DB.Element> m_SelectedElements = new List<Autodesk.Revit.DB.Element>();
      // clear current selection
      Autodesk.Revit.UI.Selection.Selection sel = m_uiDoc.Selection;
      Assist.RevitVersionFuncs.SetSelection(sel, m_SelectedElements);
      m_uiDoc.RefreshActiveView();
      const int VK_ESCAPE = 0x1B;  // Escape的key code
      const int KEYEVENTF_KEYUP = 0x0002;
      const int WM_SETFOCUS = 0x0007;
      // The Revit window is given focus first so the Escape press and release that follow go to
      // it; the KEYEVENTF_KEYUP flag marks the release.
      SendMessage(m_hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
      keybd_event(VK_ESCAPE, 0, 0, 0);
      keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OpeningPropertyForm_KeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        // KeyPreview is set, so the form receives key presses before the grid does and Escape
        // closes the form from any control.
        Keys keyCode = e.KeyCode;
        if (keyCode != Keys.Escape)
          return;
        this.Close();
      }
      catch
      {
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Columns are added in the order 0 to 10. setTableWidth and setContent address them by index,
    /// so changing this order changes what each value lands in. The form's own Resize event is
    /// wired to the column-sizing handler, and the panel is anchored on all sides so its width
    /// follows the form's width.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeComponent()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (OpeningCheckReportForm));
      this.panelBtn = new Panel();
      this.btnMaxMin = new Button();
      this.btnClose = new Button();
      this.panel1 = new Panel();
      this.dataGridView1 = new DataGridView();
      this.Column0 = new DataGridViewTextBoxColumn();
      this.Column1 = new DataGridViewTextBoxColumn();
      this.Column2 = new DataGridViewTextBoxColumn();
      this.Column3 = new DataGridViewTextBoxColumn();
      this.Column4 = new DataGridViewTextBoxColumn();
      this.Column5 = new DataGridViewTextBoxColumn();
      this.Column6 = new DataGridViewTextBoxColumn();
      this.Column7 = new DataGridViewTextBoxColumn();
      this.Column8 = new DataGridViewTextBoxColumn();
      this.Column9 = new DataGridViewTextBoxColumn();
      this.Column10 = new DataGridViewTextBoxColumn();
      this.panelBtn.SuspendLayout();
      this.panel1.SuspendLayout();
      ((ISupportInitialize) this.dataGridView1).BeginInit();
      this.SuspendLayout();
      this.panelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.panelBtn.Controls.Add((Control) this.btnMaxMin);
      this.panelBtn.Controls.Add((Control) this.btnClose);
      this.panelBtn.Location = new Point(893, 331);
      this.panelBtn.Margin = new Padding(4);
      this.panelBtn.Name = "panelBtn";
      this.panelBtn.Size = new Size(255, 39);
      this.panelBtn.TabIndex = 7;
      this.btnMaxMin.Location = new Point(187, 2);
      this.btnMaxMin.Margin = new Padding(4);
      this.btnMaxMin.Name = "btnMaxMin";
      this.btnMaxMin.Size = new Size(45, 32);
      this.btnMaxMin.TabIndex = 3;
      this.btnMaxMin.Text = "▶";
      this.btnMaxMin.UseVisualStyleBackColor = true;
      this.btnMaxMin.Click += new EventHandler(this.btnMaxMin_Click);
      this.btnClose.DialogResult = DialogResult.Cancel;
      this.btnClose.Location = new Point(80, 2);
      this.btnClose.Margin = new Padding(4);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new Size(75, 32);
      this.btnClose.TabIndex = 1;
      this.btnClose.Text = "关闭";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new EventHandler(this.btnClose_Click);
      this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.panel1.Controls.Add((Control) this.dataGridView1);
      this.panel1.Location = new Point(-1, 1);
      this.panel1.Margin = new Padding(4);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(1149, 322);
      this.panel1.TabIndex = 8;
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.Columns.AddRange((DataGridViewColumn) this.Column0, (DataGridViewColumn) this.Column1, (DataGridViewColumn) this.Column2, (DataGridViewColumn) this.Column3, (DataGridViewColumn) this.Column4, (DataGridViewColumn) this.Column5, (DataGridViewColumn) this.Column6, (DataGridViewColumn) this.Column7, (DataGridViewColumn) this.Column8, (DataGridViewColumn) this.Column9, (DataGridViewColumn) this.Column10);
      this.dataGridView1.Location = new Point(0, 0);
      this.dataGridView1.Margin = new Padding(4);
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.dataGridView1.ScrollBars = ScrollBars.Vertical;
      this.dataGridView1.Size = new Size(1149, 319);
      this.dataGridView1.TabIndex = 4;
      this.dataGridView1.TabStop = false;
      this.dataGridView1.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDoubleClick);
      
      this.Column0.HeaderText = "";
      this.Column0.Name = "Column0";
      this.Column0.ReadOnly = true;
      this.Column0.Width = 30;
      this.Column1.HeaderText = "";
      this.Column1.Name = "Column1";
      this.Column1.Resizable = DataGridViewTriState.True;
      this.Column1.Width = 30;
      this.Column2.HeaderText = "轴网X轴";
      this.Column2.Name = "Column2";
      this.Column2.ReadOnly = true;
      this.Column2.Width = 35;
      this.Column3.HeaderText = "轴网Y轴";
      this.Column3.Name = "Column3";
      this.Column3.ReadOnly = true;
      this.Column3.Width = 35;
      this.Column4.HeaderText = "开洞对象";
      this.Column4.Name = "Column4";
      this.Column4.ReadOnly = true;
      this.Column4.Width = 80;
      this.Column5.HeaderText = "切割对象";
      this.Column5.Name = "Column5";
      this.Column5.ReadOnly = true;
      this.Column5.Width = 80;
      this.Column6.HeaderText = "标高";
      this.Column6.Name = "Column6";
      this.Column6.ReadOnly = true;
      this.Column6.Width = 120;
      this.Column7.HeaderText = "设计尺寸";
      this.Column7.Name = "Column7";
      this.Column7.ReadOnly = true;
      this.Column8.HeaderText = "预留洞口尺寸";
      this.Column8.Name = "Colum8";
      this.Column8.ReadOnly = true;
      this.Column9.HeaderText = "设计日期";
      this.Column9.Name = "Colum9";
      this.Column9.ReadOnly = true;
      this.Column10.HeaderText = "备注";
      this.Column10.Name = "Colum10";
      this.Column10.ReadOnly = true;
      this.AutoScaleDimensions = new SizeF(8f, 15f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.ClientSize = new Size(1152, 371);
      this.Controls.Add((Control) this.panel1);
      this.Controls.Add((Control) this.panelBtn);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Icon = (Icon) componentResourceManager.GetObject("$this.Icon");
      this.KeyPreview = true;
      this.Margin = new Padding(5);
      this.Name = nameof (OpeningCheckReportForm);
      this.Text = "开洞统计表";
      this.FormClosed += new FormClosedEventHandler(this.OpeningPropertyForm_FormClosed);
      this.KeyDown += new KeyEventHandler(this.OpeningPropertyForm_KeyDown);
      this.Resize += new EventHandler(this.panel1_Resize);
      this.panelBtn.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      ((ISupportInitialize) this.dataGridView1).EndInit();
      this.ResumeLayout(false);
    }
  }
}
