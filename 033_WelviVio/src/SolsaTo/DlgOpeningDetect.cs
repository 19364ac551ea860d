/*
 * Shows a dialog inside Revit that lists opening records in a bound grid and lets the user adjust,
 * merge, locate, edit and finally submit them. Each grid row's index is also its index in
 * OpiningList, so handlers turn a selected row into the record behind it. Changes that must reach
 * the Revit model are not made here: the form sets DelOpening or OpeningToChange and passes a
 * RequestId to Request.Make, and whatever consumes that request does the model work. Submission
 * writes each record either to the server database or to the XML file named at construction,
 * chosen once by the server flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using WelviVio.Revit.MEP.Opening;
using WelviVio.Controls.HeaderGridView;
using static WelviVio.Revit.MEP.Opening.ConfigDataOperate;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using DBService;

namespace SolsaTo
{
	/// <summary>
	/// One live instance is kept through GetInstance; after that instance is disposed, the next
	/// call builds a fresh one.
	/// </summary>
	public class DlgOpeningDetect : System.Windows.Forms.Form
	{
		public UIDocument UiDoc;
		public UIApplication UiApp;
		/// <summary>
		/// Set once in the constructor: true sends submissions to the database and false sends them
		/// to the XML file in m_fileName.
		/// </summary>
		private bool m_server;
		/// <summary>
		/// Path of the local XML file, used for every XML write on submission.
		/// </summary>
		private string m_fileName;
		private bool m_linkModel;
		
        /// <summary>
        /// Grid data source, where row N shows OpiningList[N]; the load handler makes every column
        /// NotSortable so that this mapping holds.
        /// </summary>
        public BindingList<DbOpeningBase> OpiningList = new BindingList<DbOpeningBase>();
        
        /// <summary>
        /// Records that submission writes to the XML file with IsValid set to false.
        /// </summary>
        public List<DbOpeningBase> m_lstInvalidOpenings = new List<DbOpeningBase>();
        /// <summary>
        /// Shared instance handed out by GetInstance.
        /// </summary>
        static DlgOpeningDetect dlgList;
        
        Request request;

		private System.ComponentModel.IContainer components;
		public WelviVio.Controls.HeaderGridView.DataGridViewEx dgvOpeningList;
		private System.Windows.Forms.Button btnPlayOpeningPlan;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnDeleteSelected;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.DataGridViewTextBoxColumn column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn column3;
		private System.Windows.Forms.DataGridViewTextBoxColumn column4;
		private System.Windows.Forms.DataGridViewTextBoxColumn column5;
		private System.Windows.Forms.DataGridViewTextBoxColumn column6;
		private System.Windows.Forms.DataGridViewTextBoxColumn column7;
		private System.Windows.Forms.DataGridViewTextBoxColumn column8;
		private System.Windows.Forms.Button btnEditOpening;
		private System.Windows.Forms.Button btnSetDist;
		private System.Windows.Forms.DataGridViewCheckBoxColumn colSelect;
		private System.Windows.Forms.TextBox tbFilePath;
		private System.Windows.Forms.RadioButton rbServer;
		private System.Windows.Forms.RadioButton rbLocal;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.Button btnAutoMerge;
		private System.Windows.Forms.Button btnExcelOutput;
		private System.Windows.Forms.Button btnSearchOpening;
		private System.Windows.Forms.DataGridViewTextBoxColumn colInsertSN;

		/// <summary>
		/// Returns the existing dialog while it is still alive and builds a new one otherwise; when
		/// an instance is reused, the arguments are ignored, so it keeps its first list,
		/// application and storage mode.
		/// </summary>
		public static DlgOpeningDetect GetInstance(List<DbOpeningBase> ol, UIApplication app, bool server,bool linkModel,string fileName)
		{
			if (dlgList == null || dlgList.IsDisposed)
			{
				dlgList = new DlgOpeningDetect(ol,app,server,linkModel,fileName);
			}
			return dlgList;
		}

		public Request Request {
			get { return request; }
			private set { request = value; }
		}

		/// <summary>
		/// Callers set DelOpening or OpeningToChange before calling, so the consumer of the request
		/// can find the record it should act on.
		/// </summary>
		private void TakeOverEvent(RequestId e)
		{
			this.Request.Make(e);
		}
		
		/// <summary>
		/// Record whose marker should be removed; set just before a DelTag request.
		/// </summary>
		public DbOpeningBase DelOpening;
		public DbOpeningBase NewTag;
		/// <summary>
		/// Record just edited; set just before a ChangeOpeningStyle request.
		/// </summary>
		public DbOpeningBase OpeningToChange;
		
		/// <summary>
		/// The radio buttons and path box only reflect the mode passed in; they are disabled in the
		/// designer, so the user cannot switch storage mode here.
		/// </summary>
		public DlgOpeningDetect(List<DbOpeningBase>ol, UIApplication app, bool server,bool linkModel,string fileName)
		{
			InitializeComponent();
			m_server = server;
			m_linkModel = linkModel;
			UiDoc = app.ActiveUIDocument;
            UiApp = app;
			m_fileName = fileName;
			OpiningList = new BindingList<DbOpeningBase>(ol);
			
			Request = new Request();
			if (server)
			{
				this.rbLocal.Checked = false;
				this.rbServer.Checked = true;
				this.tbFilePath.Visible = false;
			}
			else
			{
				this.rbLocal.Checked = true;
				this.rbServer.Checked = false;
				this.tbFilePath.Visible = true;
				this.tbFilePath.Text = fileName;
			}
		}

		/// <summary>
		/// Makes sure the active view is 3D. It first looks for an existing 3D view with the fixed
		/// name; if none exists, it creates an isometric one with that name, fine detail and
		/// realistic style, then activates it. If creation throws, the transaction is rolled back
		/// and the dialog closes.
		/// </summary>
		private void CreateTmp3DView(UIDocument e)
		{
			if(!(e.ActiveView is View3D))
			{
				View3D v3d = null;
				// The lookup only reads, but it runs inside a transaction; if it throws, v3d stays
				// null and creation is attempted next.
				Transaction ts = new Transaction(e.Document, "test");
				try
				{
					ts.Start();
					FilteredElementCollector collector = new FilteredElementCollector(e.Document);
					collector.OfClass(typeof(View3D));
					foreach (Element ele in collector.ToElements())
					{
						if (ele.Name == "洞口检测3D视图")
						{
							v3d = ele as View3D;
							break;
						}
					}
					ts.Commit();
				}
				catch
				{
					ts.RollBack();
				}

				if (v3d == null)
				{
					Transaction ts1 = new Transaction(e.Document, "test1");
					try
					{
						ts1.Start();
						FilteredElementCollector colletorElements = new FilteredElementCollector(e.Document);
						colletorElements.WhereElementIsNotElementType();
						var fec1 = colletorElements.ToElements();

						FilteredElementCollector collector1 = new FilteredElementCollector(e.Document);
						// The new view takes the first view family type whose family is
						// ThreeDimensional.
						Element v_3D = collector1.OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault(x => x.ViewFamily == ViewFamily.ThreeDimensional);
						v3d = View3D.CreateIsometric(e.Document, v_3D.Id);
						v3d.Name = "洞口检测3D视图";
						v3d.DetailLevel = ViewDetailLevel.Fine;
						v3d.DisplayStyle = DisplayStyle.Realistic;
						List<ElementId> lstid = new List<ElementId>();
						ts1.Commit();
					}
					catch
					{
						ts1.RollBack();
						Close();
                    }
				}
				// This runs after both transactions have ended.
				e.ActiveView = v3d as Autodesk.Revit.DB.View;
            }
		}
		
		/// <summary>
		/// Binds the grid before anything reads its rows, then requests AddTag at the end so that
		/// markers are placed for every listed record.
		/// </summary>
		void DlgOpeningDetect_Load(object sender, EventArgs e)
		{
			CreateTmp3DView(UiDoc);

			this.dgvOpeningList.DataSource = OpiningList;
			DataGridViewComboBoxColumn dgvcbShapeStyle = new DataGridViewComboBoxColumn();
			dgvcbShapeStyle.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			dgvcbShapeStyle.DisplayIndex = 7;
			dgvcbShapeStyle.DataSource = ConfigDataOperate.GetDrivePipeTypeName();
			dgvcbShapeStyle.Name = "dgvcbDrivePipeType";
			dgvcbShapeStyle.HeaderText = "穿越管线类型";
			this.dgvOpeningList.Columns.Add(dgvcbShapeStyle);
			// The column is hidden, but its cells still hold values, and
			// HandleDrivePipeTypeChanged copies edits back to the record.
			dgvcbShapeStyle.Visible = false;
			// Combo cells are not bound, so each one is filled from the record at the same index;
			// the No. column gets 1-based numbers, so the third row shows "3".
			foreach (DataGridViewRow dgvrw in this.dgvOpeningList.Rows)
			{
				(dgvrw.Cells["dgvcbDrivePipeType"] as DataGridViewComboBoxCell).Value = OpiningList[dgvrw.Index].DrivePipeTypeName;
                dgvrw.Cells["TB_InsertSN"].Value = (dgvrw.Index + 1).ToString();
			}

			foreach (DataGridViewColumn dgvc in this.dgvOpeningList.Columns)
			{
				dgvc.DefaultCellStyle.BackColor = System.Drawing.Color.DarkGray;
				dgvc.SortMode = DataGridViewColumnSortMode.NotSortable;
				string ColumnName = dgvc.Name;
				if(ColumnName.Equals("TB_PIPE_TYPE") || ColumnName.Equals("TB_AXIS_XY") || ColumnName.Equals("TB_WALL_THICK"))
				{
					dgvc.Visible = false;
                }
			}
			this.TakeOverEvent(RequestId.AddTag);
		}

		/// <summary>
		/// Only rows whose status cell holds the fixed in-progress text can be removed; every other
		/// selected row produces a message instead. The button is hidden in the designer.
		/// </summary>
		private void BtnDeleteSelectedClick(object sender, EventArgs e)
		{
			foreach (DataGridViewRow dgvrw in this.dgvOpeningList.SelectedRows)
			{
				if(dgvrw.Cells["ora_Status"].Value.ToString() == "正在绘制开洞方案")
				{
					// DelTag is sent while the record is still in the list; it is then removed and
					// the No. column is renumbered so the numbers stay 1..Count.
					DelOpening = OpiningList[dgvrw.Index];
					this.TakeOverEvent(RequestId.DelTag);
					OpiningList.RemoveAt(dgvrw.Index);
                    
                    foreach (DataGridViewRow row in this.dgvOpeningList.Rows)
                    {
                        row.Cells["TB_InsertSN"].Value = (row.Index + 1).ToString();
                    }
                    continue;
				}
				MessageBox.Show("您只能删除开洞方案为未确定的条目!");
			}
		}
		
		/// <summary>
		/// 设置安全间距
		/// </summary>
		private void BtnSetDistClick(object sender, EventArgs e)
		{
			// After the settings dialog is accepted and the user confirms, the saved distances are
			// reloaded from the config file and applied to every record with a Rect or Arc
			// section; records of any other section type are left unchanged.
			OfferDataConfigForm dlg = new OfferDataConfigForm();
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				if (WelviVio.Controls.BelbeTec.Show("是否将本次安全间距数据赋予本次开洞的所有条目?",  MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					OfferConfigData ofData = new OfferConfigData(ConfigDataOperate.InitConfigDataFile());
					foreach (var v in OpiningList)
					{
						switch (v.SectionParameter.SectionType)
						{
							case DBService.SectionType.Rect:
								// The chained assignment gives all four box parameters one value:
								// a distance of 50 sets Parameter1, Parameter4, Parameter2 and
								// Parameter3 to 50.
								double valueSet = v.BoxParameter.Parameter4 = v.BoxParameter.Parameter1 = ofData.RectOpeningDist2Pipe;
								v.BoxParameter.Parameter2 = v.BoxParameter.Parameter3 = valueSet;
								break;
							case DBService.SectionType.Arc:
								valueSet = v.BoxParameter.Parameter4 = v.BoxParameter.Parameter1 = ofData.CircelOpeningDist2Pipe;
								v.BoxParameter.Parameter2 = v.BoxParameter.Parameter3 = valueSet;	
								break;
							default:
								break;
						}
					}
					// Records are edited directly, so the grid is repainted to show the new
					// values.
					this.dgvOpeningList.Refresh();
				}
			}
		}
		
		/// <summary>
		/// Asks for the markers to be cleared before closing; FormClosing sends ClearTag as well.
		/// </summary>
		private void BtnCancelClick(object sender, EventArgs e)
		{
			//将添加的标识删除掉
			this.TakeOverEvent(RequestId.ClearTag);
			Close();
		}

		/// <summary>
		/// Edits the first selected row's record in a modal dialog; once that dialog closes, the
		/// grid is refreshed and ChangeOpeningStyle is requested so the model can follow the edit.
		/// The hidden Edit button is wired here too.
		/// </summary>
		private void DgvOpeningListDoubleClick(object sender, EventArgs e)
		{
			if (this.dgvOpeningList.SelectedRows.Count > 0)
			{
				int idx = this.dgvOpeningList.SelectedRows[0].Index;
				var dataSource = this.dgvOpeningList.DataSource as BindingList<DbOpeningBase>;
				OpeningToChange = dataSource[idx];
				DlgEdit dlgEditOpening = new DlgEdit(OpeningToChange);
				dlgEditOpening.ShowDialog(this);
				this.dgvOpeningList.Update();
				this.dgvOpeningList.Refresh();
				this.TakeOverEvent(RequestId.ChangeOpeningStyle);
			}
		}
		
		/// <summary>
		/// In local mode, the XML file is deleted and recreated, each record is appended, and the
		/// auto-casing and casing-type settings are stored. In server mode, the project's records
		/// are cleared from the database, each record is added, and every architecture engineer of
		/// the project is messaged. Any exception is shown in a message box, and steps already done
		/// are not rolled back here.
		/// </summary>
		void BtnPlayOpeningPlanClick(object sender, EventArgs e)
		{
			var dataSource = this.dgvOpeningList.DataSource as BindingList<DbOpeningBase>;
			try
			{
				if(!m_server)
				{
					new FileInfo(m_fileName).Delete();
					WelviVio.Revit.MEP.Opening.XmlUtils.CreateDataFile(m_fileName, UiDoc.Document);
				}
				else
				{
					DbOpeningBase.ClearFromDbByProject(DbProject.GetProjectByCurrentDoc(UiDoc.Document));
				}
				
				foreach(DbOpeningBase dbu in dataSource)
				{
					if(m_server)
					{
						dbu.AddToDb(BimServerDB.Default);
					}
					else
					{
						dbu.WirteToXML(m_fileName);
					}
				}
				
				// Invalid records go to the XML file in both modes.
				foreach(DbOpeningBase dbu in m_lstInvalidOpenings)
				{
					dbu.IsValid = false;
					dbu.WirteToXML(m_fileName);
				}


				if (m_server)
				{
					DbProject oProject = DbProject.GetProjectByCurrentDoc(UiDoc.Document);
					if (oProject != null)
					{
						foreach (DbUser user in oProject.GetAllArchEngineer())
						{
							DbUser.System.SendMessage(user.Name, "您提交到项目：" + oProject.Name + "的定位马牙洞口配置方案产生了变化，请您及时确认并签收。");
						}
					}
				}
				else
				{
					WelviVio.Revit.MEP.Opening.XmlUtils.SetAutoCasing(m_fileName, WelviVio.Revit.MEP.Opening.XmlUtils.AutoCreateCasing());
					WelviVio.Revit.MEP.Opening.XmlUtils.SetCasingType(m_fileName, WelviVio.Revit.MEP.Opening.XmlUtils.GetCastingType());
				}
				MessageBox.Show("开洞方案已提交!");
			}
			catch(Exception ec)
			{
				MessageBox.Show(ec.Message);
			}

		}

		void DgvOpeningListCellContentClick(object sender, DataGridViewCellEventArgs e)
		{
		}

        void Rb_checkChanged(object sender, EventArgs e)
        {
        }

        void Rb_ClickChanged(object sender, EventArgs e)
        {
		}

        void TbFilePathTextChanged(object sender, EventArgs e)
        {
        }

        void DgvOpeningListMouseClick(object sender, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Double-clicking a row does the same as the Locate button.
        /// </summary>
        void DgvOpeningListMouseDoubleClick(object sender, MouseEventArgs e)
        {
            TurnToSelectedRow();
        }

        /// <summary>
        /// Any close of the form, including Escape, requests ClearTag so the markers are removed.
        /// </summary>
        void Frm_opening_form_closing(object sender, FormClosingEventArgs e)
        {
			this.TakeOverEvent(RequestId.ClearTag);
        }

        /// <summary>
        /// Beam records are set aside unchanged. All other records are grouped by HostId, and each
        /// group of two or more is combined using the configured merge distance for both distance
        /// arguments. For example, three records on host 101 and one on host 102 send the three to
        /// Combine and keep the single one as it is. The result is rebound to the grid and markers
        /// are requested again.
        /// </summary>
        void BtnAutoMergeClick(object sender, EventArgs e)
        {
			OfferConfigData ofData = new OfferConfigData(ConfigDataOperate.InitConfigDataFile());
            double maxDist = ofData.MergeOpeningMaxDist;
			List<DbOpeningBase> lstDbBeams = new List<DbOpeningBase>();
			Dictionary<int, List<DbOpeningBase>> dicDbsByHostId = new Dictionary<int, List<DbOpeningBase>>();

			// Iterates over a snapshot, so the bound list is not walked while the groups are
			// built.
			foreach (DbOpeningBase db in OpiningList.ToList())
			{
				if (db is DbBeamToBeOpened)
				{
					lstDbBeams.Add(db);
					continue;
				}
				if (!dicDbsByHostId.ContainsKey(db.HostId))
				{
					List<DbOpeningBase> lstDbByHost = new List<DbOpeningBase>();
					lstDbByHost.Add(db);
					dicDbsByHostId.Add(db.HostId, lstDbByHost);
				}
				else
				{
					dicDbsByHostId[db.HostId].Add(db);
				}
			}
			List<DbOpeningBase> lstDbMerge = new List<DbOpeningBase>();
            foreach (List<DbOpeningBase> db in dicDbsByHostId.Values)
            {
                if(db.Count == 1)
                {
                    lstDbMerge.Add(db[0]);
                }
                else
                {
                    lstDbMerge.AddRange(DbOpeningBase.Combine(db, UiApp, maxDist, maxDist, true));
                }
			}
			lstDbMerge.AddRange(lstDbBeams);
			CmdOpeningToDb.UpdateOpeningAxisXYData(lstDbMerge, UiDoc.Document);
			// Replacing the list also replaces the data source; later handlers read DataSource, so
			// they see the merged records.
			OpiningList = new BindingList<DbOpeningBase>(lstDbMerge);
			this.dgvOpeningList.DataSource = OpiningList;
			TakeOverEvent(RequestId.AddTag);
			
			
			
			// The No. column is unbound, so it has to be refilled after rebinding.
			foreach (DataGridViewRow dgvrw in this.dgvOpeningList.Rows)
			{
                dgvrw.Cells["TB_InsertSN"].Value = (dgvrw.Index + 1).ToString();
			}
			
			WelviVio.Controls.BelbeTec.Show("合并条目操作成功!");
        }
		
		/// <summary>
		/// Exports the grid through the custom grid control; the button is hidden in the designer.
		/// </summary>
		private void BtnExcelOutputClick(object sender, EventArgs e)
		{
			this.dgvOpeningList.ExportExcel();
		}

        void BtnSearchOpeningClick(object sender, EventArgs e)
        {
			TurnToSelectedRow();
        }

		/// <summary>
		/// Selects the marker of the first selected wall or floor record and zooms the active view
		/// to a square 6 feet wide (Revit internal units) centred on the record's location. Other
		/// record types are ignored, and nothing happens when FindTag returns null.
		/// </summary>
		private void TurnToSelectedRow()
		{
			if (this.dgvOpeningList.SelectedRows.Count > 0)
			{
				int idx = this.dgvOpeningList.SelectedRows[0].Index;
				var dataSource = this.dgvOpeningList.DataSource as BindingList<DbOpeningBase>;
				DbOpeningBase db = dataSource[idx];
				if (db is DbWallToBeOpened dbWall)
				{
					ElementId eiWall = new ElementId(dbWall.HostId);
					Element ei = DbOpeningBase.FindTag(db, UiDoc.Document);
					if (ei != null)
					{
						List<Element> ltEle = new List<Element>();
						ltEle.Add(ei);

						Assist.RevitVersionFuncs.SetSelection(UiDoc.Selection, ltEle);
						UIView uiView = null;
						// Zooming works on a UIView, so the open view whose id matches the active
						// view is looked up.
						foreach (var item in UiDoc.GetOpenUIViews())
						{
							if (item.ViewId.Equals(UiDoc.ActiveView.Id))
							{
								uiView = item;
								break;
							}
						}
						XYZ pt0 = dbWall.Location;
						XYZ pt1;
						// For a location of (10,20,5), the corners become (7,17,5) and (13,23,5).
						pt1 = pt0 + new XYZ(-3, -3, 0);
						pt0 = pt0 + new XYZ(3, 3, 0);
						uiView.ZoomAndCenterRectangle(pt1, pt0);
					}

				}
				else if(db is DbFloorToBeOpened dbFloor)
				{
					ElementId floorId = new ElementId(dbFloor.HostId);
					Assist.RevitVersionFuncs.GetElement(UiDoc.Document, floorId);
					Element ei = DbOpeningBase.FindTag(db, UiDoc.Document);
					if(ei != null)
					{
						List<Element> ltEle = new List<Element>();
						ltEle.Add(ei);
						
						Assist.RevitVersionFuncs.SetSelection(UiDoc.Selection, ltEle);
						UIView uiView = null;
						foreach (var item in UiDoc.GetOpenUIViews())
						{
							if (item.ViewId.Equals(UiDoc.ActiveView.Id))
							{
								uiView = item;
								break;
							}
						}
						XYZ pt0 = dbFloor.Location;
						XYZ pt1 = dbFloor.Location;
                        pt1 = pt1 + new XYZ(-3, -3, 0);
                        pt0 = pt0 + new XYZ(3, 3, 0);
						uiView.ZoomAndCenterRectangle(pt1, pt0);
					}
				}
			}
		}

        /// <summary>
        /// The handler is attached only for the pipe-type column; it is removed before being added
        /// so that a reused editing control never runs it twice.
        /// </summary>
        void DgvOpeningListEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (this.dgvOpeningList.CurrentCell.OwningColumn.Name == "dgvcbDrivePipeType")
            {
                (e.Control as System.Windows.Forms.ComboBox).SelectedIndexChanged -= new EventHandler(HandleDrivePipeTypeChanged);
                (e.Control as System.Windows.Forms.ComboBox).SelectedIndexChanged += new EventHandler(HandleDrivePipeTypeChanged);
            }
            
        }
        
        /// <summary>
        /// Writes the selected pipe type name to the record at the current row, which is the same
        /// index as the list entry.
        /// </summary>
        private void HandleDrivePipeTypeChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox cbx = sender as System.Windows.Forms.ComboBox;
            if (cbx == null || cbx.SelectedItem == null)
            {
                return;
            }

            int rowIndex = this.dgvOpeningList.CurrentCell.RowIndex;
            //当前改变的列头
            string ColumnName = this.dgvOpeningList.CurrentCell.OwningColumn.Name;
            string valueStr = cbx.SelectedItem.ToString();
            if(ColumnName == "dgvcbDrivePipeType")
            {
                OpiningList[rowIndex].DrivePipeTypeName = valueStr; 
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so the form sees Escape before its controls do and
        /// closes; exceptions here are caught and ignored.
        /// </summary>
        private void DlgOpeningDetect_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Keys kt = e.KeyCode;
                switch (kt)
                {
                    case Keys.Escape: //cancel operation
                        this.Close();
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }
        }

		/// <summary>
		/// Disposes the designer's component container before the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the grid fills the top panel and the buttons sit in a split panel below
		/// it. Several controls are hidden, OK is the AcceptButton and Cancel is the CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgOpeningDetect));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.btnPlayOpeningPlan = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnDeleteSelected = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.btnEditOpening = new System.Windows.Forms.Button();
			this.dgvOpeningList = new WelviVio.Controls.HeaderGridView.DataGridViewEx(this.components);
			this.colInsertSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnExcelOutput = new System.Windows.Forms.Button();
			this.tbFilePath = new System.Windows.Forms.TextBox();
			this.rbServer = new System.Windows.Forms.RadioButton();
			this.rbLocal = new System.Windows.Forms.RadioButton();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.btnSearchOpening = new System.Windows.Forms.Button();
			this.btnAutoMerge = new System.Windows.Forms.Button();
			this.btnSetDist = new System.Windows.Forms.Button();
			this.colSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvOpeningList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnPlayOpeningPlan
			// 
			this.btnPlayOpeningPlan.Location = new System.Drawing.Point(104, 1);
			this.btnPlayOpeningPlan.Margin = new System.Windows.Forms.Padding(4);
			this.btnPlayOpeningPlan.Name = "btnPlayOpeningPlan";
			this.btnPlayOpeningPlan.Size = new System.Drawing.Size(100, 29);
			this.btnPlayOpeningPlan.TabIndex = 0;
			this.btnPlayOpeningPlan.Text = "OK";
			this.btnPlayOpeningPlan.UseVisualStyleBackColor = true;
			this.btnPlayOpeningPlan.Click += new System.EventHandler(this.BtnPlayOpeningPlanClick);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(212, 1);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 29);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
			// 
			// btnDeleteSelected
			// 
			this.btnDeleteSelected.Location = new System.Drawing.Point(133, 181);
			this.btnDeleteSelected.Margin = new System.Windows.Forms.Padding(4);
			this.btnDeleteSelected.Name = "btnDeleteSelected";
			this.btnDeleteSelected.Size = new System.Drawing.Size(71, 29);
			this.btnDeleteSelected.TabIndex = 1;
			this.btnDeleteSelected.Text = "Delete";
			this.btnDeleteSelected.UseVisualStyleBackColor = true;
			this.btnDeleteSelected.Visible = false;
			this.btnDeleteSelected.Click += new System.EventHandler(this.BtnDeleteSelectedClick);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.btnEditOpening);
			this.splitContainer1.Panel1.Controls.Add(this.dgvOpeningList);
			this.splitContainer1.Panel1.Controls.Add(this.btnExcelOutput);
			this.splitContainer1.Panel1.Controls.Add(this.tbFilePath);
			this.splitContainer1.Panel1.Controls.Add(this.rbServer);
			this.splitContainer1.Panel1.Controls.Add(this.rbLocal);
			this.splitContainer1.Panel1.Controls.Add(this.btnDeleteSelected);
			this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(912, 328);
			this.splitContainer1.SplitterDistance = 295;
			this.splitContainer1.SplitterWidth = 5;
			this.splitContainer1.TabIndex = 3;
			// 
			// btnEditOpening
			// 
			this.btnEditOpening.Location = new System.Drawing.Point(166, 144);
			this.btnEditOpening.Margin = new System.Windows.Forms.Padding(4);
			this.btnEditOpening.Name = "btnEditOpening";
			this.btnEditOpening.Size = new System.Drawing.Size(71, 29);
			this.btnEditOpening.TabIndex = 2;
			this.btnEditOpening.Text = "Edit";
			this.btnEditOpening.UseVisualStyleBackColor = true;
			this.btnEditOpening.Visible = false;
			this.btnEditOpening.Click += new System.EventHandler(this.DgvOpeningListDoubleClick);
			// 
			// dgvOpeningList
			// 
			this.dgvOpeningList.AllowUserToAddRows = false;
			this.dgvOpeningList.AllowUserToOrderColumns = true;
			this.dgvOpeningList.AutoFit = true;
			this.dgvOpeningList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvOpeningList.ColumnDeep = 1;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvOpeningList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvOpeningList.ColumnHeadersHeight = 22;
			this.dgvOpeningList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvOpeningList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colInsertSN});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvOpeningList.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgvOpeningList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvOpeningList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
			this.dgvOpeningList.Footer = ((System.Collections.Generic.List<string>)(resources.GetObject("dgvOpeningList.Footer")));
			this.dgvOpeningList.Header = ((System.Collections.Generic.List<string>)(resources.GetObject("dgvOpeningList.Header")));
			this.dgvOpeningList.Location = new System.Drawing.Point(0, 0);
			this.dgvOpeningList.Margin = new System.Windows.Forms.Padding(4);
			this.dgvOpeningList.MergeColumnNames = ((System.Collections.Generic.List<string>)(resources.GetObject("dgvOpeningList.MergeColumnNames")));
			this.dgvOpeningList.MergeRowColumn = ((System.Collections.Generic.List<string>)(resources.GetObject("dgvOpeningList.MergeRowColumn")));
			this.dgvOpeningList.Name = "dgvOpeningList";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvOpeningList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvOpeningList.RowHeadersWidth = 30;
			this.dgvOpeningList.RowTemplate.Height = 23;
			this.dgvOpeningList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvOpeningList.ShowRowNumber = false;
			this.dgvOpeningList.Size = new System.Drawing.Size(912, 295);
			this.dgvOpeningList.TabIndex = 0;
			this.dgvOpeningList.Title = null;
			this.dgvOpeningList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvOpeningListCellContentClick);
			this.dgvOpeningList.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.DgvOpeningListEditingControlShowing);
			this.dgvOpeningList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DgvOpeningListMouseClick);
			this.dgvOpeningList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DgvOpeningListMouseDoubleClick);
			// 
			// colInsertSN
			// 
			this.colInsertSN.HeaderText = "No.";
			this.colInsertSN.Name = "TB_InsertSN";
			this.colInsertSN.ReadOnly = true;
			// 
			// btnExcelOutput
			// 
			this.btnExcelOutput.Location = new System.Drawing.Point(616, 181);
			this.btnExcelOutput.Margin = new System.Windows.Forms.Padding(4);
			this.btnExcelOutput.Name = "btnExcelOutput";
			this.btnExcelOutput.Size = new System.Drawing.Size(100, 29);
			this.btnExcelOutput.TabIndex = 2;
			this.btnExcelOutput.Text = "Export Excel";
			this.btnExcelOutput.UseVisualStyleBackColor = true;
			this.btnExcelOutput.Visible = false;
			this.btnExcelOutput.Click += new System.EventHandler(this.BtnExcelOutputClick);
			// 
			// tbFilePath
			// 
			this.tbFilePath.Enabled = false;
			this.tbFilePath.Location = new System.Drawing.Point(269, 80);
			this.tbFilePath.Margin = new System.Windows.Forms.Padding(4);
			this.tbFilePath.Name = "tbFilePath";
			this.tbFilePath.Size = new System.Drawing.Size(445, 25);
			this.tbFilePath.TabIndex = 2;
			this.tbFilePath.Visible = false;
			this.tbFilePath.TextChanged += new System.EventHandler(this.TbFilePathTextChanged);
			// 
			// rbServer
			// 
			this.rbServer.AutoSize = true;
			this.rbServer.Enabled = false;
			this.rbServer.Location = new System.Drawing.Point(151, 82);
			this.rbServer.Margin = new System.Windows.Forms.Padding(4);
			this.rbServer.Name = "rbServer";
			this.rbServer.Size = new System.Drawing.Size(103, 19);
			this.rbServer.TabIndex = 1;
			this.rbServer.Text = "Server";
			this.rbServer.UseVisualStyleBackColor = true;
			this.rbServer.Visible = false;
			this.rbServer.CheckedChanged += new System.EventHandler(this.Rb_ClickChanged);
			// 
			// rbLocal
			// 
			this.rbLocal.AutoSize = true;
			this.rbLocal.Checked = true;
			this.rbLocal.Enabled = false;
			this.rbLocal.Location = new System.Drawing.Point(16, 82);
			this.rbLocal.Margin = new System.Windows.Forms.Padding(4);
			this.rbLocal.Name = "rbLocal";
			this.rbLocal.Size = new System.Drawing.Size(118, 19);
			this.rbLocal.TabIndex = 0;
			this.rbLocal.TabStop = true;
			this.rbLocal.Text = "Local file";
			this.rbLocal.UseVisualStyleBackColor = true;
			this.rbLocal.Visible = false;
			this.rbLocal.CheckedChanged += new System.EventHandler(this.Rb_checkChanged);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(912, 31);
			this.toolStrip1.TabIndex = 9;
			this.toolStrip1.Text = "toolStrip1";
			this.toolStrip1.Visible = false;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Margin = new System.Windows.Forms.Padding(4);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.btnSearchOpening);
			this.splitContainer2.Panel1.Controls.Add(this.btnAutoMerge);
			this.splitContainer2.Panel1.Controls.Add(this.btnSetDist);
			this.splitContainer2.Panel1MinSize = 400;
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.btnPlayOpeningPlan);
			this.splitContainer2.Panel2.Controls.Add(this.btnCancel);
			this.splitContainer2.Panel2MinSize = 0;
			this.splitContainer2.Size = new System.Drawing.Size(912, 28);
			this.splitContainer2.SplitterDistance = 667;
			this.splitContainer2.SplitterWidth = 5;
			this.splitContainer2.TabIndex = 5;
			// 
			// btnSearchOpening
			// 
			this.btnSearchOpening.Location = new System.Drawing.Point(87, 1);
			this.btnSearchOpening.Margin = new System.Windows.Forms.Padding(4);
			this.btnSearchOpening.Name = "btnSearchOpening";
			this.btnSearchOpening.Size = new System.Drawing.Size(71, 29);
			this.btnSearchOpening.TabIndex = 3;
			this.btnSearchOpening.Text = "Locate";
			this.btnSearchOpening.UseVisualStyleBackColor = true;
			this.btnSearchOpening.Click += new System.EventHandler(this.BtnSearchOpeningClick);
			// 
			// btnAutoMerge
			// 
			this.btnAutoMerge.Location = new System.Drawing.Point(166, 1);
			this.btnAutoMerge.Margin = new System.Windows.Forms.Padding(4);
			this.btnAutoMerge.Name = "btnAutoMerge";
			this.btnAutoMerge.Size = new System.Drawing.Size(87, 29);
			this.btnAutoMerge.TabIndex = 4;
			this.btnAutoMerge.Text = "Merge";
			this.btnAutoMerge.UseVisualStyleBackColor = true;
			this.btnAutoMerge.Click += new System.EventHandler(this.BtnAutoMergeClick);
			// 
			// btnSetDist
			// 
			this.btnSetDist.Location = new System.Drawing.Point(8, 1);
			this.btnSetDist.Margin = new System.Windows.Forms.Padding(4);
			this.btnSetDist.Name = "btnSetDist";
			this.btnSetDist.Size = new System.Drawing.Size(71, 29);
			this.btnSetDist.TabIndex = 0;
			this.btnSetDist.Text = "Spacing";
			this.btnSetDist.UseVisualStyleBackColor = true;
			this.btnSetDist.Click += new System.EventHandler(this.BtnSetDistClick);
			// 
			// colSelect
			// 
			this.colSelect.HeaderText = "Select";
			this.colSelect.Name = "colSelect";
			this.colSelect.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colSelect.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.colSelect.Visible = false;
			// 
			// column1
			// 
			this.column1.HeaderText = "Column1";
			this.column1.Name = "column1";
			this.column1.ReadOnly = true;
			this.column1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.column1.Visible = false;
			this.column1.Width = 80;
			// 
			// column2
			// 
			this.column2.HeaderText = "Column2";
			this.column2.Name = "column2";
			this.column2.ReadOnly = true;
			this.column2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.column2.Visible = false;
			this.column2.Width = 80;
			// 
			// column3
			// 
			this.column3.HeaderText = "Column3";
			this.column3.Name = "column3";
			this.column3.ReadOnly = true;
			this.column3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.column3.Visible = false;
			this.column3.Width = 80;
			// 
			// column4
			// 
			this.column4.HeaderText = "Column4";
			this.column4.Name = "column4";
			this.column4.ReadOnly = true;
			this.column4.Visible = false;
			this.column4.Width = 81;
			// 
			// column5
			// 
			this.column5.HeaderText = "Column5";
			this.column5.Name = "column5";
			this.column5.Visible = false;
			this.column5.Width = 80;
			// 
			// column6
			// 
			this.column6.HeaderText = "Column6";
			this.column6.Name = "column6";
			this.column6.ReadOnly = true;
			this.column6.Visible = false;
			this.column6.Width = 80;
			// 
			// column7
			// 
			this.column7.HeaderText = "Column7";
			this.column7.Name = "column7";
			this.column7.ReadOnly = true;
			this.column7.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.column7.Visible = false;
			this.column7.Width = 80;
			// 
			// column8
			// 
			this.column8.HeaderText = "Column8";
			this.column8.Name = "column8";
			this.column8.ReadOnly = true;
			this.column8.Visible = false;
			this.column8.Width = 80;
			// 
			// DlgOpeningDetect
			// 
			this.AcceptButton = this.btnPlayOpeningPlan;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(912, 328);
			this.Controls.Add(this.splitContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MinimumSize = new System.Drawing.Size(927, 239);
			this.Name = "DlgOpeningDetect";
			this.ShowInTaskbar = false;
			this.Text = "OK";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_opening_form_closing);
			this.Load += new System.EventHandler(this.DlgOpeningDetect_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgOpeningDetect_KeyDown);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvOpeningList)).EndInit();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
    }
}
