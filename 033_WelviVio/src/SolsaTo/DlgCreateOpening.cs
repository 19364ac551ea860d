/*
 * Shows a Revit dialog that lists pending wall, floor and beam openings and lets the user create
 * them. The records come from the project database when `IsServer` is true, or from the XML file
 * at `FileName` otherwise. The constructor keeps records that are not yet `Opened` and whose host
 * element is in the document. `DlgCreateOpening_Load` then filters them by the active workset,
 * tags them, sorts them, and splits them into primary-structure openings (`dataGridView1`) and the
 * rest (`dataGridView2`). `MySetVisible` hides small rows of the second grid and sets each
 * record's `Status` from the row's visibility, and `generate_Click` creates every `Opened` record
 * and writes all rows back to the same store. Closing the form posts a `ClearTag` request and
 * simulates two Escape presses.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using DBService;
using WelviVio.Controls;
using WelviVio.ProgressBar;
using WelviVio.Revit.MEP.Opening;
using RevitOpeningTools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SolsaTo
{
    /// <summary>
    /// Modeless Windows Forms dialog; callers get the shared instance through `GetInstance`, and
    /// all data loading happens in the constructor before any control exists.
    /// </summary>
    public class DlgCreateOpening : System.Windows.Forms.Form
    {
        public ExternalCommandData cmdData;

        /// <summary>
        /// Taken from `uiApp.ActiveUIDocument` at construction; every document read, transaction,
        /// selection and view change in this form goes through it, so the form stays bound to the
        /// document that was active when it was built.
        /// </summary>
        public UIDocument UiDoc;

        public UIApplication UiApp;

        /// <summary>
        /// Chooses the storage for the whole session: true reads the records through `DbProject`
        /// and writes them with `UpdateToDb`, false reads and writes the XML file at `FileName`.
        /// </summary>
        public bool IsServer;

        /// <summary>
        /// XML path used both for reading in the constructor and for `UpdateToXML` in
        /// `generate_Click` and `btnApply_Click`; it is not read when `IsServer` is true.
        /// </summary>
        private string FileName;

        /// <summary>
        /// Set only in the constructor's XML branch and read only by `DlgCreateOpening_Load`, which
        /// closes the form before any workset or grid work is done.
        /// </summary>
        private bool m_bFileMissing;

        /// <summary>
        /// 当前的开洞数据列表
        /// </summary>
        public BindingList<DbOpeningBase> OpiningList;

        /// <summary>
        /// 需要删除的无效开洞
        /// </summary>
        public List<DbOpeningBase> m_lstInvalidOpenings;

        /// <summary>
        /// Backing field for `GetInstance`; it keeps pointing at the last form created until that
        /// form is disposed.
        /// </summary>
        private static DlgCreateOpening m_mf;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnID;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnUp;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnParameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnSection;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnLevel;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnCategory;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnRemark;
        private System.Windows.Forms.Button viewRects;
        private System.Windows.Forms.Button generate;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnStatus;
        private System.Windows.Forms.TextBox txtFilePath;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.ToolStrip generalTopBar;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button btnJump;
        private System.Windows.Forms.Button btnConditionSetting;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel panel1;
        private WelviVio.Controls.HYTextBox textBox1;
        private System.Windows.Forms.CheckBox checkBoxSlected;
        private System.Windows.Forms.DataGridView dataGridView2;
        /// <summary>
        /// This column is added to `dataGridView2` under the Name "columnCheck", not
        /// "columnNumber", and `MySetVisible` writes the 1-based row numbers into it under that
        /// name.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn columnNumber;
        private System.Windows.Forms.Button popLoad;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView dataGridView1;
        /// <summary>
        /// This column is added to `dataGridView1` under the Name "dataGridViewTextBoxColumn10";
        /// `HandleDataGridViewProperty` and `btnConditionSetting_Click` look it up by that string
        /// to write row numbers.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn columnNumber1;

        /// <summary>
        /// SendMessage回发消息，作用远程会话激活Revit
        /// </summary>
        /// <param name="hwnd">要访问的窗口的句柄</param>
        /// <param name="wMsg">每条消息的数字代码。例如，wMsg的值0x0111表示WM_COMMAND。</param>
        /// <param name="wParam">指定附加的消息特定信息。</param>
        /// <param name="lParam">指定附加的消息特定信息。</param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 键盘事件触发模拟键盘输入
        /// </summary>
        /// <param name="bVk"></param>
        /// <param name="bScan"></param>
        /// <param name="dwFlags"></param>
        /// <param name="dwExtraInfo"></param>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);


        /// <summary>
        /// Reuses the live instance, so while one exists the `uiApp`, `service` and `fileName`
        /// arguments are ignored. A different file or mode takes effect only after the earlier form
        /// has been disposed and a new one is built here.
        /// </summary>
        public static DlgCreateOpening GetInstance(UIApplication uiApp, bool service, string fileName)
        {
            if (DlgCreateOpening.m_mf == null || DlgCreateOpening.m_mf.IsDisposed)
            {
                DlgCreateOpening.m_mf = new DlgCreateOpening(uiApp, service, fileName);
            }
            return DlgCreateOpening.m_mf;
        }

        /// <summary>
        /// Builds the record list before `InitializeComponent`, so no control may be touched until
        /// the list is final. Message boxes shown here appear before the form itself is displayed.
        /// </summary>
        public DlgCreateOpening(UIApplication uiApp, bool server, string fileName)
        {
            this.OpiningList = new BindingList<DbOpeningBase>();
            this.m_lstInvalidOpenings = new List<DbOpeningBase>();
            this.IsServer = server;
            this.UiDoc = uiApp.ActiveUIDocument;
            this.UiApp = uiApp;
            this.FileName = fileName;
            // The `Request` instance that `DoRequest` hands `ClearTag` and `AddTag` ids to.
            this.Request = new Request();

            // Collects walls first, then floors, then beams, skipping every record whose `Status`
            // is already `Opened`; `SortReportsByDisplayOrder` in `Load` later replaces this
            // order.
            List<DbOpeningBase> tempOpenings = new List<DbOpeningBase>();
            if (server)
            {
                // When no project matches the current document, a message is shown and the list
                // stays empty. The Load handler then finds no items and closes the form with its
                // workshare message.
                DbProject proj = DbProject.GetProjectByCurrentDoc(this.UiDoc.Document);
                if (proj != null)
                {
                    IList<DbWallToBeOpened> walls = DbWallToBeOpened.GetByProject(proj);

                    foreach (DbWallToBeOpened wall in walls)
                    {
                        if (wall.Status != OpeningStatus.Opened)
                        {
                            tempOpenings.Add(wall);
                        }
                    }

                    IList<DbFloorToBeOpened> floors = DbFloorToBeOpened.GetByProject(proj);

                    foreach (DbFloorToBeOpened floor in floors)
                    {
                        if (floor.Status != OpeningStatus.Opened)
                        {
                            tempOpenings.Add(floor);
                        }
                    }

                    IList<DbBeamToBeOpened> beams = DbBeamToBeOpened.GetByProject(proj);

                    foreach (DbBeamToBeOpened beam in beams)
                    {
                        if (beam.Status != OpeningStatus.Opened)
                        {
                            tempOpenings.Add(beam);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("当前文件还没有创建项目数据，无法读取开洞条目！");
                }
            }
            else
            {
                // If the file is missing, the dialog is marked to close when it loads; the lists
                // and controls are still built.
                System.IO.FileInfo fi = new System.IO.FileInfo(this.FileName);
                // Each of the three `ReadFromXML` calls below opens the same file and returns only
                // its own kind of record.
                if (fi.Exists == true)
                {
                    IList<DbWallToBeOpened> walls = DbWallToBeOpened.ReadFromXML(fi.FullName);

                    foreach (DbWallToBeOpened wall in walls)
                    {
                        if (wall.Status != OpeningStatus.Opened)
                        {
                            tempOpenings.Add(wall);
                        }
                    }

                    IList<DbFloorToBeOpened> floors = DbFloorToBeOpened.ReadFromXML(fi.FullName);

                    foreach (DbFloorToBeOpened floor in floors)
                    {
                        if (floor.Status != OpeningStatus.Opened)
                        {
                            tempOpenings.Add(floor);
                        }
                    }

                    IList<DbBeamToBeOpened> beams = DbBeamToBeOpened.ReadFromXML(fi.FullName);

                    foreach (DbBeamToBeOpened beam in beams)
                    {
                        if (beam.Status != OpeningStatus.Opened)
                        {
                            tempOpenings.Add(beam);
                        }
                    }

                }
                else
                {
                    MessageBox.Show("指定路径的文件不存在！");
                    this.m_bFileMissing = true;
                }
            }

            // The active workset is read here as well as in `Load`. This copy only decides whether
            // any record is kept at all; `Load` repeats the lookup to choose among its three
            // branches.
            Document doc = this.UiDoc.Document;

            //如果当前工作集不可编辑，禁止编辑工作集
            WorksetTable worksetTable = doc.GetWorksetTable();

            Autodesk.Revit.DB.WorksetId currentWorksetid = worksetTable.GetActiveWorksetId();

            Autodesk.Revit.DB.Workset currentWorkset = worksetTable.GetWorkset(currentWorksetid);

            List<DbOpeningBase> items = new List<DbOpeningBase>();

            // If the active workset is not editable, `items` stays empty. `Load` then reaches its
            // "not editable" branch and closes the form before the empty list matters.
            if (currentWorkset.IsEditable)
            {
                for (int i = 0; i < tempOpenings.Count; i++)
                {
                    DbOpeningBase tempOpening = tempOpenings[i];
                    //根据开洞所在id找到开洞对象，判断整体文档中是否包含此开洞对象
                    ElementId eleid = new ElementId(tempOpening.HostId);
                    if (doc.GetElement(eleid) != null)
                    {
                        // This flag alone decides the grid in `Load`: true sends the record to
                        // `dataGridView1`, false to `dataGridView2`.
                        tempOpening.IsPrimaryStructureOpening = RevitOpeningUtils.GetPrimaryStructureOpening(eleid, doc);

                        items.Add(tempOpening);
                    }
                }
            }
            //以绑定列表的方式展示tempOpenings，绑定的每个条目都是开洞结构DbOpeningBase里面的的一员
            this.OpiningList = new BindingList<DbOpeningBase>(items);

            // Must run after data loading and before the radio-button lines, because the designer
            // code sets `radioButton1.Checked` to true and would override the mode chosen below.
            InitializeComponent();
            // The radio buttons and the path box are hidden and disabled by the designer, so these
            // settings only mirror the mode and the user cannot switch it.
            if (server)
            {
                this.radioButton1.Checked = false;
                this.radioButton2.Checked = true;
                this.txtFilePath.Visible = false;
            }
            else
            {
                this.radioButton1.Checked = true;
                this.radioButton2.Checked = false;
                this.txtFilePath.Visible = true;
                this.txtFilePath.Text = fileName;
            }
        }
        /// <summary>
        /// 加载时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DlgCreateOpening_Load(object sender, EventArgs e)
        {
            // The close is done here rather than in the constructor, and the return stops the
            // workset and grid setup below from running on an empty list.
            if (this.m_bFileMissing)
            {
                this.Close();
                return;
            }
            Document document = this.UiDoc.Document;
            //如果当前工作集不可编辑，禁止编辑工作集
            WorksetTable worksetTable = document.GetWorksetTable();
            //找到活动工作集
            Autodesk.Revit.DB.WorksetId currentWorksetid = worksetTable.GetActiveWorksetId();
            //获取活动工作集
            Workset currentWorkset = worksetTable.GetWorkset(currentWorksetid);
            // Everything after this point sits in one try block; any exception, for example from
            // tagging or from reading the config, shows its message and closes the form.
            try
            {
                // Three outcomes follow. A null active workset keeps every record, marking those
                // whose host is missing with `IsCurrentProject` = false. A non-editable workset
                // closes the form. An editable workset keeps only records whose host lies in the
                // active workset, plus records whose host is missing.
                BindingList<DbOpeningBase> items = new BindingList<DbOpeningBase>();
                #region 处理开洞对象不合法的情况
                //若没有找到活动工作及（活动工作集为空）
                if (currentWorkset == null)
                {
                    //对于每一个开洞
                    foreach (DbOpeningBase tempOpening in this.OpiningList)
                    {
                        //如果开洞类型是墙
                        if (tempOpening is DbWallToBeOpened)
                        {
                            ElementId eleid = new ElementId(((DbWallToBeOpened)tempOpening).HostId);
                            //如果文档中有此开洞的主体，则加入items并添加标记
                            if (this.UiDoc.Document.GetElement(eleid) != null) 
                            {
                                items.Add(tempOpening);
                                // `AddOpeningTag` is called only when the host exists; in this
                                // branch a tagging failure is not caught locally and ends the
                                // whole Load through the outer catch.
                                tempOpening.AddOpeningTag(this.UiApp, TagStyle.PositionAndSize);
                            }
                            //如果文档中没有此开洞的主体
                            else
                            {
                                tempOpening.IsCurrentProject = false;
                                items.Add(tempOpening);
                            }
                        }
                        //如果开洞类型是楼板
                        else if (tempOpening is DbFloorToBeOpened)
                        {
                            ElementId eleid = new ElementId(((DbFloorToBeOpened)tempOpening).HostId);
                            if (this.UiDoc.Document.GetElement(eleid) != null)
                            {
                                items.Add(tempOpening);
                                tempOpening.AddOpeningTag(this.UiApp, TagStyle.PositionAndSize);
                            }
                            else
                            {
                                tempOpening.IsCurrentProject = false;
                                items.Add(tempOpening);
                            }
                        }
                        //如果开洞类型是梁
                        else if (tempOpening is DbBeamToBeOpened)
                        {
                            ElementId eleid = new ElementId(((DbBeamToBeOpened)tempOpening).HostId);
                            if (this.UiDoc.Document.GetElement(eleid) != null)
                            {
                                items.Add(tempOpening);
                                tempOpening.AddOpeningTag(this.UiApp, TagStyle.PositionAndSize);
                            }
                            else
                            {
                                tempOpening.IsCurrentProject = false;
                                items.Add(tempOpening);
                            }
                        }
                    }

                }
                else if (currentWorkset.IsEditable == false)
                {
                    // The form closes before any grid is filled, so no tag has been added yet and
                    // the `ClearTag` posted on closing has nothing from this session to remove.
                    MessageBox.Show("当前工作集不可编辑");
                    this.Close();
                    return;
                }
                else
                {
                    // A record whose host exists but belongs to another workset is neither added
                    // nor tagged, so it disappears from both grids for this session.
                    foreach (DbOpeningBase tempOpening in this.OpiningList)
                    {
                        //如果开洞类型为墙
                        if (tempOpening is DbWallToBeOpened)
                        {
                            ElementId eleid = new ElementId(((DbWallToBeOpened)tempOpening).HostId);
                            Element ehost = document.GetElement(eleid);
                            //根据开洞主体Id来获取主体，如果不为空且主体的工作集Id与当前活动工作集Id相同则加入items
                            if (ehost != null)
                            {
                                if (ehost.WorksetId == currentWorksetid)
                                {
                                    tempOpening.IsCurrentProject = true;
                                    items.Add(tempOpening);
                                    try
                                    {
                                        // Tag failures for walls and floors are swallowed here, so
                                        // the record still shows in the grid without a tag.
                                        tempOpening.AddOpeningTag(this.UiApp, TagStyle.PositionAndSize);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                tempOpening.IsCurrentProject = false;
                                items.Add(tempOpening);
                            }
                        }
                        //如果开洞类型是楼板
                        else if (tempOpening is DbFloorToBeOpened)
                        {
                            ElementId eleid = new ElementId(((DbFloorToBeOpened)tempOpening).HostId);
                            Element ehost = document.GetElement(eleid);

                            if (ehost != null)
                            {
                                if (ehost.WorksetId == currentWorksetid)
                                {
                                    tempOpening.IsCurrentProject = true;
                                    items.Add(tempOpening);
                                    try
                                    {
                                        tempOpening.AddOpeningTag(this.UiApp, TagStyle.PositionAndSize);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                tempOpening.IsCurrentProject = false;
                                items.Add(tempOpening);
                            }
                        }
                        //如果开洞类型是梁
                        else if (tempOpening is DbBeamToBeOpened)
                        {
                            ElementId eleid = new ElementId(((DbBeamToBeOpened)tempOpening).HostId);
                            Element ehost = document.GetElement(eleid);

                            if (ehost != null)
                            {
                                // Beams in this branch are added without a call to
                                // `AddOpeningTag`.
                                if (ehost.WorksetId == currentWorksetid)
                                {
                                    tempOpening.IsCurrentProject = true;
                                    items.Add(tempOpening);

                                }
                            }
                            else
                            {
                                tempOpening.IsCurrentProject = false;
                                items.Add(tempOpening);
                            }
                        }
                    }
                }

                #endregion

                // Reached when the constructor found nothing or when every host lies in another
                // workset. For example, three records whose hosts all sit in a workset other than
                // the active one give zero items and close the form.
                if (items.Count <= 0)
                {
                    MessageBox.Show("请先启动工作共享!");
                    this.Close();
                    return;
                }

                ///把符合条件的开洞结构按内部规则排序
                DbOpeningBase.SortReportsByDisplayOrder(ref items);

                ///筛选出主体结构开洞
                BindingList<DbOpeningBase> curProjectOpening = new BindingList<DbOpeningBase>(items.Where(o => o.IsPrimaryStructureOpening == true).ToList());

                ///筛选出其他开洞
                BindingList<DbOpeningBase> otherOpening = new BindingList<DbOpeningBase>(items.ToList().Except(curProjectOpening).ToList());

                // Each grid gets its own `BindingList`. Row `i` of a grid is therefore element `i`
                // of its `DataSource`, which every handler below relies on when it maps a row
                // index back to a record.
                this.dataGridView2.DataSource = otherOpening;
                this.dataGridView1.DataSource = curProjectOpening;

                // Switches the UI to a 3D view before the grids are styled; if that view cannot be
                // created, `SetClosedView` closes the form.
                SetClosedView(document);

                // Order matters here. Checking the box fires `CheckedChanged` while `textBox1` is
                // still empty, so `MySetVisible` first runs with a threshold of 0. Setting the
                // text fires `TextChanged` and reruns it with the configured minimum size.
                ConfigDataOperate.OpenHoleConfigData configData = new ConfigDataOperate.OpenHoleConfigData(ConfigDataOperate.InitOpenHoleDataConfigFile());
                this.checkBoxSlected.Checked = true;
                this.textBox1.Text = configData.ArchOpeningMinSize.ToString();
                // `SetAllStatus` marks every loaded record `Opened`, including rows `MySetVisible`
                // just hid. `HandleDataGridViewProperty` must follow, because it calls
                // `MySetVisible` again and sets hidden rows back to `Unopen`, which keeps them out
                // of `generate_Click`.
                SetAllStatus(true);
                // Index 1 is `tabPage2`, which holds `dataGridView1`; `ClickToJump` and
                // `viewRects_Click` use this same index to choose which grid to act on.
                this.tabControl2.SelectedIndex = 1;
                HandleDataGridViewProperty();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.Close();
            }
        }

        /// <summary>
        /// 设置所有开洞的状态
        /// </summary>
        /// <param name="isOpened"></param>
        private void SetAllStatus(bool isOpened = true)
        {
            // Walks `OpiningList`, not the grids, so records left out of both grids by the workset
            // filter also get the new status.
            foreach (DbOpeningBase opening in this.OpiningList)
            {
                opening.Status = isOpened ? OpeningStatus.Opened : OpeningStatus.Unopen;
            }
            this.Refresh();
        }

        /// <summary>
        /// 设置表格列属性及序号
        /// </summary>
        private void HandleDataGridViewProperty()
        {
            // Gives every column a dark gray background and disables header sorting. Sorting is
            // disabled so that a row's index keeps matching its position in the bound list.
            foreach (DataGridViewColumn column in this.dataGridView1.Columns)
            {
                column.DefaultCellStyle.BackColor = System.Drawing.Color.DarkGray;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

                if (column.Name.Equals("columnStatus") || column.Name.Equals("columnNo"))
                {
                    column.Visible = false;
                }
                if (column.Name.Equals("columnID"))
                {
                    column.ReadOnly = true;
                }
            }

            // Writes 1-based numbers into the column named "dataGridViewTextBoxColumn10"; for
            // example, the third row gets "3". The numbers are cell values only, not record data.
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                int index = row.Index + 1;
                row.Cells["dataGridViewTextBoxColumn10"].Value = index.ToString();
            }

            // Also styles and filters `dataGridView2`, so this single call prepares both grids.
            MySetVisible();
        }

        /// <summary>
        /// 本模块用于修改视图属性
        /// </summary>
        /// <param name="doc"></param>
        private void SetClosedView(Document doc)
        {
            // Only runs when the active view is not already a 3D view; in that case the current
            // view is left as it is.
            if (!(this.UiDoc.ActiveView is View3D))
            {
                View3D view3D = null;
                Transaction promit = new Transaction(doc, "promit");

                try
                {
                    promit.Start();

                    FilteredElementCollector filteredElementCollector = new FilteredElementCollector(doc);
                    filteredElementCollector.OfClass(typeof(View3D));

                    foreach (Element e in filteredElementCollector.ToElements())
                    {
                        // Reuses the first 3D view named exactly "HYClosedView", so repeated runs
                        // share one view instead of creating a new one each time.
                        if (e.Name == "HYClosedView")
                        {
                            view3D = e as View3D;
                            break;
                        }
                    }

                    promit.Commit();
                }
                catch
                {
                    promit.RollBack();
                }

                // A new isometric view is made from the first `ViewFamilyType` whose family is
                // `ThreeDimensional`, named "HYClosedView", set to fine detail and realistic
                // style, and committed before it is activated.
                if (view3D == null)
                {
                    Transaction trans = new Transaction(doc, "TraColName");

                    try
                    {
                        trans.Start();
                        ViewFamilyType viewFamilyType = (from x in new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                                                         where x.ViewFamily == ViewFamily.ThreeDimensional//如果视图族等于三维视图
                                                         select x).FirstOrDefault<ViewFamilyType>();
                        view3D = View3D.CreateIsometric(doc, viewFamilyType.Id);
                        view3D.Name = "HYClosedView";
                        view3D.DetailLevel = ViewDetailLevel.Fine;
                        view3D.DisplayStyle = DisplayStyle.Realistic;
                        trans.Commit();
                    }
                    catch
                    {
                        trans.RollBack();
                        this.Close();
                    }
                }
                // Activating the view happens after every transaction here has ended; Revit does
                // not allow `UIDocument.ActiveView` to be changed while a transaction is open.
                this.UiDoc.ActiveView = view3D;
            }
        }

        /// <summary>
        /// 用于激活Revit
        /// </summary>
        public Request Request { get; private set; }
        /// <summary>
        /// 保存外部窗口发送的请求
        /// </summary>
        /// <param name="requstId"></param>
        private void DoRequest(RequestId requstId)
        {
            // Passes the id on to `Request.Make`. In this form that means `ClearTag` on cancel and
            // on every close, and `AddTag` after combining.
            this.Request.Make(requstId);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // `Close` also raises `FormClosing`, which posts `ClearTag` again, so a cancel posts
            // that request twice.
            DoRequest(RequestId.ClearTag);
            Close();
        }

        private void Event_DataGridview_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            ClickToJump();
        }

        /// <summary>
        /// 批注管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void viewRects_Click(object sender, EventArgs e)
        {
            // Tab index 1 shows `dataGridView1` and any other index shows `dataGridView2`. One
            // selected row opens `DlgRemark` for a single record, several rows open it with the
            // list. The grid is refreshed afterwards to show edits made in the dialog.
            if (tabControl2.SelectedIndex == 1)
            {
                if (this.dataGridView1.SelectedRows.Count > 0)
                {
                    if (this.dataGridView1.SelectedRows.Count == 1)
                    {
                        int index = this.dataGridView1.SelectedRows[0].Index;
                        DlgRemark remarksForm = new DlgRemark(((BindingList<DbOpeningBase>)this.dataGridView1.DataSource)[index]);
                        remarksForm.ShowDialog();
                    }
                    else
                    {
                        List<DbOpeningBase> remarks = new List<DbOpeningBase>();
                        foreach (object row in this.dataGridView1.SelectedRows)
                        {
                            int index = ((DataGridViewRow)row).Index;
                            DbOpeningBase oDbOpeningBase = ((BindingList<DbOpeningBase>)this.dataGridView1.DataSource)[index];
                            remarks.Add(oDbOpeningBase);
                        }
                        DlgRemark remarksForm = new DlgRemark(remarks);
                        remarksForm.ShowDialog();
                    }
                }
                this.dataGridView1.Refresh();

            }
            else
            {
                if (this.dataGridView2.SelectedRows.Count > 0)
                {
                    if (this.dataGridView2.SelectedRows.Count == 1)
                    {
                        int index = this.dataGridView2.SelectedRows[0].Index;
                        DlgRemark remarksForm = new DlgRemark(((BindingList<DbOpeningBase>)this.dataGridView2.DataSource)[index]);
                        remarksForm.ShowDialog();
                    }
                    else
                    {
                        List<DbOpeningBase> remarks = new List<DbOpeningBase>();
                        foreach (object row in this.dataGridView2.SelectedRows)
                        {
                            int index = ((DataGridViewRow)row).Index;
                            DbOpeningBase oDbOpeningBase = ((BindingList<DbOpeningBase>)this.dataGridView2.DataSource)[index];
                            remarks.Add(oDbOpeningBase);
                        }
                        DlgRemark remarksForm = new DlgRemark(remarks);
                        remarksForm.ShowDialog();
                    }
                }
                this.dataGridView2.Refresh();
            }
        }
       /// <summary>
       /// 生成孔洞
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private void generate_Click(object sender, EventArgs e)
        {
            try
            {
                #region 本模块用于复制视图

                try
                {
                    FilteredElementCollector filteredElementCollector = new FilteredElementCollector(this.UiDoc.Document);
                    List<ViewPlan> list = (from e1 in filteredElementCollector.OfClass(typeof(ViewPlan)).Cast<ViewPlan>()
                                           where !e1.IsTemplate
                                           select e1).ToList<ViewPlan>();
                    using (IEnumerator<string> enumerator = (from e1 in this.OpiningList
                                                             select e1.LevelString).Distinct().GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            string str = enumerator.Current;
                            // A copy is skipped only when some non-template plan's generating
                            // level is named the level string plus "_HYClosedView". When no plan's
                            // level matches the plain string, nothing is duplicated.
                            if (list.Find((ViewPlan e1) => e1.GenLevel.Name == (str + "_HYClosedView")) == null)
                            {
                                ViewPlan self = list.Find((ViewPlan e1) => e1.GenLevel.Name == str);
                                if (self != null)
                                {
                                    Transaction trans = new Transaction(this.UiDoc.Document, "TraColName");
                                    try
                                    {
                                        trans.Start();
                                        // A plain duplicate copies the view without its detailing;
                                        // each copy is made and named in its own transaction, so
                                        // one failure rolls back only that level.
                                        ElementId ide = self.Duplicate(ViewDuplicateOption.Duplicate);
                                        Autodesk.Revit.DB.View targetView = this.UiDoc.Document.GetElement(ide) as ViewPlan;
                                        Assist.RevitVersionFuncs.SetViewName(ref targetView, str + "_HYClosedView");
                                        trans.Commit();
                                    }
                                    catch
                                    {
                                        trans.RollBack();
                                    }

                                }
                            }
                        }
                    }
                }
                catch { }
                #endregion

                Document oDoc = this.UiDoc.Application.ActiveUIDocument.Document;

                #region 生成孔洞

                // All deletions of `m_lstInvalidOpenings` entries share one transaction: if any
                // `OpeningID` fails to delete, none of them are deleted, and creation still
                // continues below.
                Transaction t = new Transaction(oDoc, "t");
                try
                {
                    t.Start();
                    foreach (DbOpeningBase report in this.m_lstInvalidOpenings)
                    {
                        oDoc.Delete(report.OpeningID);
                    }
                    t.Commit();
                }
                catch
                {
                    t.RollBack();
                }


                // The total counts every row of both grids, hidden ones included, because
                // `RefreshProgressBar` is called once per row whether or not an opening is made.
                ProgressBarForm progressBarForm = new ProgressBarForm(dataGridView1.Rows.Count + this.dataGridView2.Rows.Count, System.Windows.Forms.ProgressBarStyle.Blocks, bShowCancel: true);
                progressBarForm.Text = "生成";
                progressBarForm.Show();

                #region 创建洞口的过程
                IList<Element> newOpenings1 = new List<Element>();
                //循环遍历dataGridView1中每行
                foreach (DataGridViewRow row in this.dataGridView1.Rows)
                {
                    // The row index doubles as the index into the bound list. A record becomes an
                    // opening only if its `Status` is `Opened`, which `SetAllStatus`,
                    // `MySetVisible` or the status combo box set earlier.
                    DbOpeningBase report = ((BindingList<DbOpeningBase>)this.dataGridView1.DataSource)[row.Index];
                    //如果当前report的状态为开洞
                    if (report.Status == OpeningStatus.Opened)
                    {
                        Element e1 = report.Create(this.UiDoc.Application);

                        newOpenings1.Add(e1);

                        // The tag added in `Load` is removed once its opening exists; records that
                        // are not created keep their tags until the `ClearTag` request on close.
                        report.RemoveOpeningTag(this.UiDoc.Document);
                    }

                    // Every row is written back, created or not, so statuses changed in this form
                    // (such as `Unopen` for hidden rows) are saved as well.
                    if (this.IsServer)
                    {
                        report.UpdateToDb();
                    }
                    else
                    {
                        report.UpdateToXML(this.FileName);
                    }
                    progressBarForm.RefreshProgressBar();
                    //如果进度条停止，则关闭当前窗口
                    if (progressBarForm.m_stopTag)
                    {
                        this.Close();
                        return;
                    }
                }
                #endregion

                #region 创建洞口的过程
                IList<Element> newOpenings2 = new List<Element>();
                // Same per-row process for the second grid; hidden rows are walked too, but their
                // `Unopen` status keeps them from being created.
                foreach (DataGridViewRow row in this.dataGridView2.Rows)
                {
                    DbOpeningBase report = ((BindingList<DbOpeningBase>)this.dataGridView2.DataSource)[row.Index];
                    if (report.Status == OpeningStatus.Opened)
                    {
                        Element e1 = report.Create(this.UiDoc.Application);
                        newOpenings2.Add(e1);
                        report.RemoveOpeningTag(this.UiDoc.Document);
                    }
                    if (this.IsServer)
                    {
                        report.UpdateToDb();
                    }
                    else
                    {
                        report.UpdateToXML(this.FileName);
                    }
                    progressBarForm.RefreshProgressBar();
                    if (progressBarForm.m_stopTag)
                    {
                        this.Close();
                        return;
                    }
                }

                #endregion
                //保存并创建基础配置文件
                new ConfigDataOperate.OpenHoleConfigData(ConfigDataOperate.InitOpenHoleDataConfigFile()){ArchOpeningMinSize = Convert.ToDouble(this.textBox1.Text)}.WriteCfgData2Xml();
                MessageBox.Show("生成孔洞完成");
                #endregion

            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// 窗口关闭时激活Revit主窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DlgCreateOpening_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path: cancel, Escape, the workset checks in `Load`, and
            // progress-bar cancellation.
            DoRequest(RequestId.ClearTag);
        }

        /// <summary>
        /// 鼠标离开窗口时向Revit主窗口发送消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DlgCreateOpening_MouseLeave(object sender, EventArgs e)
        {
            // `MouseLeave` also fires when the pointer moves onto a child control. The bounds test
            // separates that case, which refocuses the form, from truly leaving it, which sends
            // message 7 to the Revit handle stored on `CmdCreateOpening`.
            if (!ClientRectangle.Contains(PointToClient(System.Windows.Forms.Cursor.Position)))
            {
                int wMsg = 7;
                SendMessage(WelviVio.Revit.MEP.Opening.CmdCreateOpening._hWndRevit.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                Focus();
            }
        }

        private void DlgCreateOpening_FormClosed(object sender, FormClosedEventArgs e)
        {
            //模拟按两次Esc键
            byte vkCode = 0x1B; //escape key
            // The down flag is 0 and the up flag is `0x0002`, so the four calls make two full
            // Escape presses sent to whichever window has focus after this form is gone.
            int keybddwFlags = 0x0000;
            int keyupdwFlags = 0x0002;
            keybd_event(vkCode, 0, keybddwFlags, 0);
            keybd_event(vkCode, 0, keyupdwFlags, 0);
            keybd_event(vkCode, 0, keybddwFlags, 0);
            keybd_event(vkCode, 0, keyupdwFlags, 0);
        }

        /// <summary>
        /// 状态列编辑时挂接下拉框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only the column named "columnStatus" gets the combo-box handler; edits in any other
            // column are not watched.
            if (this.dataGridView1.CurrentCell.OwningColumn.Name == "columnStatus")
            {
                ((System.Windows.Forms.ComboBox)e.Control).SelectedIndexChanged += new EventHandler(comboBox1_SelectionChangeCommited);
            }
        }

        /// <summary>
        /// 选择"关闭报告"时将开洞设为无效
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox1_SelectionChangeCommited(object sender, EventArgs e)
        {
            // Uses the grid's current row as the index into the bound list. Picking "关闭报告" sets
            // the record to `Invalid`, which `generate_Click` then skips because it only creates
            // `Opened` records.
            int index = this.dataGridView1.CurrentRow.Index;
            if (index > 0)
            {
                DbOpeningBase report = ((BindingList<DbOpeningBase>)this.dataGridView1.DataSource)[index];
                if (((System.Windows.Forms.ComboBox)sender).Text.Trim() == "关闭报告")
                {
                    report.Status = OpeningStatus.Invalid;
                }
            }
        }

        /// <summary>
        /// 跳转功能
        /// </summary>
        private void ClickToJump()
        {
            // Tab 0 acts on `dataGridView2` and any other tab on `dataGridView1`, always using the
            // first selected row. If `FindTag` returns no tag element, nothing is selected or
            // zoomed.
            if (this.tabControl2.SelectedIndex == 0)
            {
                if (this.dataGridView2.SelectedRows.Count > 0)
                {
                    int index = this.dataGridView2.SelectedRows[0].Index;
                    Element tag = DbOpeningBase.FindTag(((BindingList<DbOpeningBase>)this.dataGridView2.DataSource)[index], this.UiDoc.Document);
                    if (tag != null)
                    {
                        Assist.RevitVersionFuncs.SetSelection(this.UiDoc.Selection, new List<Element>() { tag });

                        // Stays null when the active view is not among the open UI views; the zoom
                        // call below then has no view to act on.
                        UIView curUIView = null;

                        IList<UIView> views = this.UiDoc.GetOpenUIViews();
                        foreach (UIView v in views)
                        {
                            if (v.ViewId.Equals(this.UiDoc.ActiveView.Id))
                            {
                                curUIView = v;
                                break;
                            }
                        }

                        // The bounding box comes from the active view and can be null there; then
                        // nothing is zoomed. Adding ten times the size to the minimum and subtracting it from
                        // the maximum swaps the corners: a box 1 wide gives pmin + 10 and pmax -
                        // 10, a 19-wide rectangle reversed around the tag.
                        BoundingBoxXYZ box = tag.get_BoundingBox(this.UiDoc.ActiveView);
                        if (box == null)
                        {
                            return;
                        }
                        XYZ pmin = box.Min;
                        XYZ pmax = box.Max;

                        XYZ ss = pmax - pmin;

                        ss *= 10;
                        pmin += ss;
                        pmax -= ss;

                        curUIView.ZoomAndCenterRectangle(pmin, pmax);
                    }
                }
            }
            else
            {
                // Same jump for `dataGridView1`: the tag is selected and the open UI view of the
                // active view is zoomed around the tag's bounding box.
                if (dataGridView1.SelectedRows.Count > 0)
                {
                    int index = dataGridView1.SelectedRows[0].Index;
                    Element tag = DbOpeningBase.FindTag(((BindingList<DbOpeningBase>)dataGridView1.DataSource)[index], this.UiDoc.Document);
                    if (tag != null)
                    {
                        Assist.RevitVersionFuncs.SetSelection(this.UiDoc.Selection, new List<Element>() { tag });

                        UIView curUIView = null;

                        IList<UIView> views = this.UiDoc.GetOpenUIViews();
                        foreach (UIView v in views)
                        {
                            if (v.ViewId.Equals(this.UiDoc.ActiveView.Id))
                            {
                                curUIView = v;
                                break;
                            }
                        }

                        BoundingBoxXYZ box = tag.get_BoundingBox(this.UiDoc.ActiveView);
                        if (box == null)
                        {
                            return;
                        }
                        XYZ pmin = box.Min;
                        XYZ pmax = box.Max;

                        // Same corner offset as in the first branch: the size is scaled by 10,
                        // added to the minimum and subtracted from the maximum.
                        XYZ ss = pmax - pmin;

                        ss *= 10;
                        pmin += ss;
                        pmax -= ss;

                        curUIView.ZoomAndCenterRectangle(pmin, pmax);
                    }
                }
            }
        }

        /// <summary>
        /// 跳转到图纸
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ClickToJump();
        }

        /// <summary>
        /// 设置开洞条件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnJump_Click(object sender, EventArgs e)
        {
            // Opens `DlgCondition` modally, owned by this form, and hands it `dataGridView1`
            // itself rather than a copy of its records.
            DlgCondition smf = new DlgCondition(this.dataGridView1);
            smf.ShowDialog(this);
        }

        /// <summary>
        /// 合并功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConditionSetting_Click(object sender, EventArgs e)
        {
            DlgCombineConfig form = new DlgCombineConfig();
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Combines the full `OpiningList`, not only what the grids show, using the size,
                // length and box choices from the dialog. `dataGridView1` is then rebound to the
                // combined result, so its rows no longer match the earlier primary-structure
                // split.
                OpiningList = new BindingList<DbOpeningBase>(DbOpeningBase.Combine(OpiningList.ToList(), UiApp, form.Size, form.Length, form.IsBox));
                this.dataGridView1.DataSource = this.OpiningList;
                // Asks for tags on the new set of openings, then grays the status and number cells
                // and renumbers the rows from 1.
                DoRequest(RequestId.AddTag);
                foreach (DataGridViewRow row in this.dataGridView1.Rows)
                {
                    row.Cells["columnStatus"].Style.BackColor = System.Drawing.Color.Gray;
                    row.Cells["columnStatus"].Style.BackColor = System.Drawing.Color.Gray;
                    row.Cells["columnStatus"].Style.BackColor = System.Drawing.Color.Gray;
                    row.Cells["columnStatus"].Style.BackColor = System.Drawing.Color.Gray;
                    row.Cells["columnStatus"].Style.BackColor = System.Drawing.Color.Gray;
                    row.Cells["columnStatus"].Style.BackColor = System.Drawing.Color.Gray;
                    row.Cells["dataGridViewTextBoxColumn10"].Style.BackColor = System.Drawing.Color.Gray;
                }

                foreach (DataGridViewRow row in this.dataGridView1.Rows)
                {
                    int index = row.Index + 1;
                    row.Cells["dataGridViewTextBoxColumn10"].Value = index.ToString();
                }
            }
        }

        /// <summary>
        /// 保存开洞修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Saves only the records bound to `dataGridView1`; rows of `dataGridView2` are
                // written back only by `generate_Click`.
                foreach (DataGridViewRow row in this.dataGridView1.Rows)
                {
                    DbOpeningBase report = ((BindingList<DbOpeningBase>)this.dataGridView1.DataSource)[row.Index];
                    if (this.IsServer)
                    {
                        report.UpdateToDb();
                    }
                    else
                    {
                        report.UpdateToXML(this.FileName);
                    }
                }
                // In database mode, every MEP engineer of the current project gets a notice naming
                // the project; with no matching project, the save still counts as successful but
                // nobody is notified.
                if (this.IsServer)
                {
                    DbProject proj = DbProject.GetProjectByCurrentDoc(this.UiDoc.Document);
                    if (proj != null)
                    {
                        foreach (DbUser oUser in proj.GetAllMEPEngineer())
                        {
                            DbUser.System.SendMessage(oUser.Name, "用户：<" + proj.Name + ">更新了制定专业到数据库中，请及时查看!");
                        }
                    }
                }
                MessageBox.Show("保存成功！");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// 创建开洞配置窗口打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void popLoad_Click(object sender, EventArgs e)
        {
            // Opens the opening-configuration form modally; the `popLoad` button is hidden by the
            // designer.
            OpenHoleConfigForm ohConfigForm = new OpenHoleConfigForm();
            ohConfigForm.ShowDialog();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            ClickToJump();
        }

        private void checkBoxSlected_CheckedChanged(object sender, EventArgs e)
        {
            // The size box is enabled only while filtering is on. Each toggle reruns the filter,
            // so turning it off makes every row visible and marks each one `Opened`.
            this.textBox1.Enabled = this.checkBoxSlected.Checked;
            MySetVisible();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // Reruns the filter on every keystroke, so each partial number typed becomes the
            // threshold at once.
            MySetVisible();
        }

        /// <summary>
        /// 可视性设置
        /// </summary>
        private void MySetVisible()
        {
            #region 粘贴自_HandleDataGridViewProperty
            // Gives `dataGridView2` the same column styling and numbering rules that
            // `HandleDataGridViewProperty` applies to `dataGridView1`.
            foreach (DataGridViewColumn column in this.dataGridView2.Columns)
            {
                column.DefaultCellStyle.BackColor = System.Drawing.Color.DarkGray;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

                if (column.Name.Equals("columnStatus") || column.Name.Equals("columnNo"))
                {
                    column.Visible = false;
                }
                if (column.Name.Equals("columnID"))
                {
                    column.ReadOnly = true;
                }
            }
            #endregion
            double length = 0.0;
            if (!string.IsNullOrEmpty(textBox1.Text))
            {
                length = System.Convert.ToDouble(textBox1.Text);
            }

            // Binding is suspended because a `DataGridView` refuses to hide the row at the
            // `CurrencyManager`'s current position while binding is active.
            CurrencyManager cm = (CurrencyManager)this.BindingContext[dataGridView2.DataSource];

            //挂起数据绑定，以便修改数据时不会将暂时的、无效的数据送给绑定数据源。
            cm.SuspendBinding();

            int index2 = 0;

            // Rows and records are paired by position through `index2`, which relies on the grid
            // showing the list in its original, unsorted order.
            IList<DbOpeningBase> oOpeningList = cm.List.Cast<DbOpeningBase>().ToList();

            foreach (DataGridViewRow row in dataGridView2.Rows)
            {

                DbOpeningBase report = oOpeningList[index2++];
                //判断开洞尺寸（含外扩）是否不小于设定值
                bool isInvalid = false;
                // Arc sections test only `Parameter1`; other sections must pass on both
                // `Parameter1` and `Parameter2`, each widened by twice the box `Parameter1`. With
                // a threshold of 300, a 250 x 400 section with box 30 gives 310 and 460 and stays
                // visible; with box 20 it gives 290 and is hidden.
                if (report.SectionParameter.SectionType == SectionType.Arc)
                {
                    isInvalid = report.SectionParameter.Parameter1 + report.BoxParameter.Parameter1 * 2 >= length;
                }
                else
                {
                    isInvalid = report.SectionParameter.Parameter1 + report.BoxParameter.Parameter1 * 2 >= length && report.SectionParameter.Parameter2 + report.BoxParameter.Parameter1 * 2 >= length;
                }
                // With filtering off, every row is shown whatever its size.
                row.Visible = this.checkBoxSlected.Checked ? isInvalid : true;
                // Visibility becomes the status that `generate_Click` reads: hidden rows turn
                // `Unopen`, shown rows turn `Opened`, overwriting any earlier choice for that
                // record.
                report.Status = (row.Visible ? OpeningStatus.Opened : OpeningStatus.Unopen);
            }
            //结束挂起数据绑定操作
            cm.ResumeBinding();

            #region 粘贴自_DataGridView_RowPostPaint(DataGridView dataGridView2)
            // Numbers every row from 1, hidden rows included, so the visible numbers can have
            // gaps.
            foreach (DataGridViewRow rowx in this.dataGridView2.Rows)
            {
                int indexx = rowx.Index + 1;
                rowx.Cells["columnCheck"].Value = indexx.ToString();
            }
            #endregion
        }

        private void DlgCreateOpening_KeyDown(object sender, KeyEventArgs e)
        {
            //如果按的键是“退出”
            try
            {
                // `KeyPreview` is on, so the form sees Escape before the focused control does and
                // closes, which also posts `ClearTag` through `FormClosing`.
                var key = e.KeyCode;
                if (key == Keys.Escape)
                {
                    Close();
                }

            }
            catch
            {
            }
        }

        private void dataGridView2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking anywhere in this grid, headers included, jumps to the tag of the
            // first selected row.
            ClickToJump();
        }

        private void dataGridView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ClickToJump();
        }
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container, if any, before the base form disposes its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// 初始化组建
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgCreateOpening));
            this.btnCancel = new System.Windows.Forms.Button();//取消按钮
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox1 = new WelviVio.Controls.HYTextBox();
            this.checkBoxSlected = new System.Windows.Forms.CheckBox();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.columnStatus = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnCheck = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnUp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnParameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnSection = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnRemark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.popLoad = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.columnNumber1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnConditionSetting = new System.Windows.Forms.Button();
            this.btnJump = new System.Windows.Forms.Button();
            this.txtFilePath = new System.Windows.Forms.TextBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.generalTopBar = new System.Windows.Forms.ToolStrip();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.viewRects = new System.Windows.Forms.Button();//查看修改按钮
            this.button3 = new System.Windows.Forms.Button();
            this.generate = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(19, 4);
            this.btnCancel.Name = "RGjVvlvNq";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "hTFYrbHUq";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl2);
            this.splitContainer1.Panel1.Controls.Add(this.btnApply);
            this.splitContainer1.Panel1.Controls.Add(this.btnConditionSetting);
            this.splitContainer1.Panel1.Controls.Add(this.btnJump);
            this.splitContainer1.Panel1.Controls.Add(this.txtFilePath);
            this.splitContainer1.Panel1.Controls.Add(this.radioButton2);
            this.splitContainer1.Panel1.Controls.Add(this.radioButton1);
            this.splitContainer1.Panel1.Controls.Add(this.generalTopBar);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(684, 262);
            this.splitContainer1.SplitterDistance = 226;
            this.splitContainer1.TabIndex = 3;
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPage1);
            this.tabControl2.Controls.Add(this.tabPage2);
            this.tabControl2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tabControl2.Location = new System.Drawing.Point(3, 3);
            this.tabControl2.Name = "hpEMAt7UP";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(539, 85);
            this.tabControl2.TabIndex = 13;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Controls.Add(this.dataGridView2);
            this.tabPage1.Controls.Add(this.popLoad);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tabPage1.Size = new System.Drawing.Size(531, 59);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "遮蔽开启";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.checkBoxSlected);
            this.panel1.Location = new System.Drawing.Point(2, 166);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(672, 33);
            this.panel1.TabIndex = 5;
            // 
            // textBox1
            // 
            this.textBox1.DecimalPlaces = -1;
            this.textBox1.Efficacious = -1;
            this.textBox1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBox1.IsEmpty = false;
            this.textBox1.IsInputMinus = false;
            this.textBox1.IsInputPlus = false;
            this.textBox1.IsInt = WelviVio.Controls.NumberType.integer;
            this.textBox1.IsNumber = WelviVio.Controls.InputSelection.number;
            this.textBox1.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.textBox1.IsRecord = false;
            this.textBox1.IsRemoveZero = false;
            this.textBox1.Location = new System.Drawing.Point(258, 7);
            this.textBox1.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.textBox1.Name = "textBox1";
            this.textBox1.Prefix = "";
            this.textBox1.Size = new System.Drawing.Size(52, 21);
            this.textBox1.TabIndex = 1;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // checkBoxSlected
            // 
            this.checkBoxSlected.AutoSize = true;
            this.checkBoxSlected.Location = new System.Drawing.Point(10, 10);
            this.checkBoxSlected.Name = "checkBoxSlected";
            this.checkBoxSlected.Size = new System.Drawing.Size(246, 16);
            this.checkBoxSlected.TabIndex = 0;
            this.checkBoxSlected.Text = "专业开洞尺寸过滤 (需要大于等于右侧值)";
            this.checkBoxSlected.UseVisualStyleBackColor = true;
            this.checkBoxSlected.CheckedChanged += new System.EventHandler(this.checkBoxSlected_CheckedChanged);
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToOrderColumns = true;
            this.dataGridView2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView2.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnNumber});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView2.Location = new System.Drawing.Point(0, 0);
            this.dataGridView2.Name = "dataGridView2";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView2.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView2.RowTemplate.Height = 23;
            this.dataGridView2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView2.Size = new System.Drawing.Size(673, 164);
            this.dataGridView2.TabIndex = 3;
            this.dataGridView2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dataGridView2_MouseDoubleClick);
            // 
            // columnStatus
            // 
            this.columnStatus.HeaderText = "状态";
            this.columnStatus.Name = "columnStatus";
            this.columnStatus.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.columnStatus.Width = 641;
            // 
            // columnID
            // 
            this.columnID.FillWeight = 101.5228F;
            this.columnID.HeaderText = "编号";
            this.columnID.Name = "columnID";
            this.columnID.ReadOnly = true;
            this.columnID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.columnID.Visible = false;
            this.columnID.Width = 80;
            // 
            // columnCheck
            // 
            this.columnCheck.FillWeight = 101.5228F;
            this.columnCheck.HeaderText = "编号";
            this.columnCheck.Name = "columnCheck";
            this.columnCheck.ReadOnly = true;
            this.columnCheck.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnCheck.Visible = false;
            this.columnCheck.Width = 80;
            // 
            // columnNumber
            // 
            this.columnNumber.FillWeight = 101.5228F;
            this.columnNumber.HeaderText = "编号";
            this.columnNumber.Name = "columnCheck";
            this.columnNumber.ReadOnly = true;
            // 
            // columnUp
            // 
            this.columnUp.HeaderText = "顶高程(m)";
            this.columnUp.Name = "columnUp";
            this.columnUp.ReadOnly = true;
            this.columnUp.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnUp.Visible = false;
            this.columnUp.Width = 80;
            // 
            // columnParameter
            // 
            this.columnParameter.HeaderText = "底高程(参宽)(mm)";
            this.columnParameter.Name = "columnParameter";
            this.columnParameter.ReadOnly = true;
            this.columnParameter.Visible = false;
            this.columnParameter.Width = 81;
            // 
            // columnSection
            // 
            this.columnSection.HeaderText = "剖面参数(尺寸)";
            this.columnSection.Name = "columnSection";
            this.columnSection.Visible = false;
            this.columnSection.Width = 80;
            // 
            // columnLevel
            // 
            this.columnLevel.HeaderText = "层数";
            this.columnLevel.Name = "columnLevel";
            this.columnLevel.ReadOnly = true;
            this.columnLevel.Visible = false;
            this.columnLevel.Width = 80;
            // 
            // columnCategory
            // 
            this.columnCategory.HeaderText = "类别";
            this.columnCategory.Name = "columnCategory";
            this.columnCategory.ReadOnly = true;
            this.columnCategory.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnCategory.Visible = false;
            this.columnCategory.Width = 80;
            // 
            // columnRemark
            // 
            this.columnRemark.HeaderText = "备注";
            this.columnRemark.Name = "columnRemark";
            this.columnRemark.ReadOnly = true;
            this.columnRemark.Visible = false;
            this.columnRemark.Width = 80;
            // 
            // popLoad
            // 
            this.popLoad.Location = new System.Drawing.Point(20, 124);
            this.popLoad.Name = "popLoad";
            this.popLoad.Size = new System.Drawing.Size(75, 23);
            this.popLoad.TabIndex = 0;
            this.popLoad.Text = "自动生成";
            this.popLoad.UseVisualStyleBackColor = true;
            this.popLoad.Visible = false;
            this.popLoad.Click += new System.EventHandler(this.popLoad_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dataGridView1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tabPage2.Size = new System.Drawing.Size(676, 199);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "本专业开洞信息";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnNumber1});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(3, 3);
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(670, 193);
            this.dataGridView1.TabIndex = 3;
            this.dataGridView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseDoubleClick);
            // 
            // columnNumber1
            // 
            this.columnNumber1.FillWeight = 101.5228F;
            this.columnNumber1.HeaderText = "编号";
            this.columnNumber1.Name = "dataGridViewTextBoxColumn10";
            this.columnNumber1.ReadOnly = true;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(229, 146);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 8;
            this.btnApply.Text = "校审会签";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Visible = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnConditionSetting
            // 
            this.btnConditionSetting.Location = new System.Drawing.Point(474, 147);
            this.btnConditionSetting.Name = "btnConditionSetting";
            this.btnConditionSetting.Size = new System.Drawing.Size(75, 23);
            this.btnConditionSetting.TabIndex = 7;
            this.btnConditionSetting.Text = "条件设置";
            this.btnConditionSetting.UseVisualStyleBackColor = true;
            this.btnConditionSetting.Visible = false;
            this.btnConditionSetting.Click += new System.EventHandler(this.btnConditionSetting_Click);
            // 
            // btnJump
            // 
            this.btnJump.Location = new System.Drawing.Point(388, 146);
            this.btnJump.Name = "btnJump";
            this.btnJump.Size = new System.Drawing.Size(79, 23);
            this.btnJump.TabIndex = 6;
            this.btnJump.Text = "数据库浏览";
            this.btnJump.UseVisualStyleBackColor = true;
            this.btnJump.Visible = false;
            this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
            // 
            // txtFilePath
            // 
            this.txtFilePath.Enabled = false;
            this.txtFilePath.Location = new System.Drawing.Point(202, 1);
            this.txtFilePath.Name = "dwhxGSCouo";
            this.txtFilePath.Size = new System.Drawing.Size(335, 21);
            this.txtFilePath.TabIndex = 11;
            this.txtFilePath.Visible = false;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Enabled = false;
            this.radioButton2.Location = new System.Drawing.Point(113, 3);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(83, 16);
            this.radioButton2.TabIndex = 10;
            this.radioButton2.Text = "checkBox2";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.Visible = false;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Enabled = false;
            this.radioButton1.Location = new System.Drawing.Point(12, 3);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(95, 16);
            this.radioButton1.TabIndex = 9;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "本地数据库";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Visible = false;
            // 
            // generalTopBar
            // 
            this.generalTopBar.Location = new System.Drawing.Point(0, 0);
            this.generalTopBar.Name = "generalTopBar";
            this.generalTopBar.Size = new System.Drawing.Size(684, 20);
            this.generalTopBar.TabIndex = 12;
            this.generalTopBar.Text = "generalTopBar";
            this.generalTopBar.Visible = false;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.progressBar);
            this.splitContainer2.Panel1.Controls.Add(this.viewRects);
            this.splitContainer2.Panel1.Controls.Add(this.button3);
            this.splitContainer2.Panel1.Controls.Add(this.generate);
            this.splitContainer2.Panel1MinSize = 400;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.btnCancel);
            this.splitContainer2.Panel2MinSize = 0;
            this.splitContainer2.Size = new System.Drawing.Size(684, 32);
            this.splitContainer2.SplitterDistance = 477;
            this.splitContainer2.TabIndex = 6;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(335, 4);
            this.progressBar.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(241, 22);
            this.progressBar.TabIndex = 4;
            this.progressBar.Visible = false;
            // 
            // viewRects
            // 
            this.viewRects.Location = new System.Drawing.Point(1, 5);
            this.viewRects.Name = "viewRects";
            this.viewRects.Size = new System.Drawing.Size(75, 23);
            this.viewRects.TabIndex = 1;
            this.viewRects.Text = "查看修改";
            this.viewRects.UseVisualStyleBackColor = true;
            this.viewRects.Click += new System.EventHandler(this.viewRects_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(163, 5);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 3;
            this.button3.Text = "手动";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // generate
            // 
            this.generate.Location = new System.Drawing.Point(82, 5);
            this.generate.Name = "generate";
            this.generate.Size = new System.Drawing.Size(75, 23);
            this.generate.TabIndex = 2;
            this.generate.Text = "生成 孔洞";
            this.generate.UseVisualStyleBackColor = true;
            this.generate.Click += new System.EventHandler(this.generate_Click);
            // 
            // DlgCreateOpening
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(684, 262);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(650, 195);
            this.Name = "DlgCreateOpening";
            this.ShowInTaskbar = false;
            this.Text = "生成 孔洞";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgCreateOpening_FormClosing);//窗口关闭时激活Revit主窗口
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgCreateOpening_FormClosed);
            this.Load += new System.EventHandler(this.DlgCreateOpening_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgCreateOpening_KeyDown);
            this.MouseLeave += new System.EventHandler(this.DlgCreateOpening_MouseLeave);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
