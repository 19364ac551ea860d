using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using ZalreNor.WinForm;
using SeltaZo.DataEnum;
using SeltaZo.DbOpening;
using SeltaZo.OpeningProfile;
using SeltaZo.Public;
using BraleTec.Cmd;
using BraleTec.Composite;
using NorvaDor;
using OpeningCutting;

namespace BraleTec.ConfigForm
{
	public class OpeningDesignInputReportForm : ConfigDataBaseForm
	{
		public OpeningDesignInputReportForm(LinkedList<DbOpeningBase> lstDbOpening, ExternalCommandData cmdData,
			WindowHandle handle, ESelectModel eSelectModel)
		{
			InitializeComponent();
			SetFormLocation(strDotXmlPath);
			WinDPIManager.GetWinFormXYDpi(ref m_dpiX, ref m_dpiY);
			m_formHight = m_preFormHight = Height;
			m_formWidth = m_preFormWidth = Width;
			m_eSelectModel = eSelectModel;
			pnlGrid.Size = new System.Drawing.Size(pnlGrid.Width, Convert.ToInt32(179*m_dpiY));
			pnlOpening.Location = new System.Drawing.Point(0, Convert.ToInt32(182 * m_dpiY));
			pnlExport.Location = new System.Drawing.Point(0, Convert.ToInt32(209 * m_dpiY));
			btnToggle.Location = new System.Drawing.Point(Convert.ToInt32(282 * m_dpiX), Convert.ToInt32(211 * m_dpiY));
			m_lstDbOpening = lstDbOpening;
			m_uiDoc = cmdData.Application.ActiveUIDocument;
			m_cmdData = cmdData;
			m_fWinHandle = handle;
			Height = Convert.ToInt32(485 * m_dpiY);
			m_biggerWidth = Convert.ToInt32(900 * m_dpiX);
			m_smallerWidth = Convert.ToInt32(330 * m_dpiX);
			dgvOpenings.RowHeadersVisible = false;
			dgvOpenings.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dgvOpenings.MultiSelect = false;
			InitColumnLayout();
			Width = m_smallerWidth;
		}

		private void btnToggle_Click(object sender, EventArgs e)
		{
			if (m_isCollapsed)
			{
				m_isCollapsed = false;
				m_skipColumnResize = false;
				dgvOpenings.Columns[7].AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
				btnToggle.Text = @"...";
				pnlGrid.Height = pnlGrid.Height + pnlOpening.Height;
				pnlOpening.Location = new System.Drawing.Point(pnlOpening.Location.X,
					pnlOpening.Location.Y + pnlOpening.Height);
				int toggleX = Width - btnToggle.Width - Convert.ToInt32(15 * m_dpiX);
				int panelY = pnlExport.Location.Y;
				btnToggle.Location = new System.Drawing.Point(toggleX - 10, panelY);
				int panelX = btnToggle.Left - pnlExport.Width - Convert.ToInt32(3 * m_dpiX);
				pnlExport.Location = new System.Drawing.Point(panelX, panelY);
				InitColumnLayout();
				Width = m_biggerWidth;
			}
			else
			{
				btnToggle.Text = @"<<";
				m_isCollapsed = true;
				m_skipColumnResize = true;
				pnlGrid.Height = pnlGrid.Height - pnlOpening.Height;
				pnlOpening.Location = new System.Drawing.Point(pnlOpening.Location.X,
					pnlOpening.Location.Y - pnlOpening.Height);
				int panelY = pnlOpening.Location.Y + pnlOpening.Height + Convert.ToInt32(3 * m_dpiY);
				pnlExport.Location = new System.Drawing.Point(pnlOpening.Location.X, panelY);
				int toggleX = Convert.ToInt32(pnlOpening.Location.X + pnlOpening.Width + 10);
				btnToggle.Location = new System.Drawing.Point(toggleX,
					pnlExport.Location.Y + btnGenerate.Location.Y);
				InitColumnLayout();
				Width = m_smallerWidth;
			}
		}

		private void OpeningDesignInputReportForm_Resize(object sender, EventArgs e)
		{
			if (Width < m_preFormWidth || Height < m_preFormHight)
			{
				Width = m_preFormWidth;
				Height = m_preFormHight;
				return;
			}

			InitColumnLayout();
			int widthDelta = 0;
			if (!m_isCollapsed)
			{
				widthDelta = Width - m_biggerWidth;
			}
			else
			{
				widthDelta = Width - m_smallerWidth;
			}

			int heightDelta = Height - m_formHight;
			pnlGrid.Height += heightDelta;
			int openingPanelY = pnlOpening.Location.Y + heightDelta;
			pnlOpening.Location = new System.Drawing.Point(pnlOpening.Location.X, openingPanelY);
			int exportPanelY = pnlExport.Location.Y + heightDelta;
			int toggleY = btnToggle.Location.Y + heightDelta;
			if (m_isCollapsed)
			{
				pnlExport.Location = new System.Drawing.Point(pnlExport.Location.X, exportPanelY);
				btnToggle.Location = new System.Drawing.Point(btnToggle.Location.X, toggleY);
			}
			else
			{
				int widthChange = Width - m_formWidth;
				int exportPanelX = pnlExport.Location.X + widthChange;
				int toggleX = btnToggle.Location.X + widthChange;
				pnlExport.Location = new System.Drawing.Point(exportPanelX, exportPanelY);
				btnToggle.Location = new System.Drawing.Point(toggleX, toggleY);
			}

			if (!m_isResizeInitialized)
			{
				m_formWidth = Width;
				m_formHight = Height;
				m_isResizeInitialized = true;
			}
			else
			{
				if (!m_skipColumnResize)
				{
					AdjustColumnWidths(widthDelta);
				}
				else
				{
					m_skipColumnResize = false;
				}

				m_formWidth = Width;
				m_formHight = Height;
			}
		}

		private void AdjustColumnWidths(int width)
		{
			int step = 0;
			if (m_isCollapsed)
			{
				step = width / 4;
			}
			else
			{
				step = width / 9;
			}

			bool isFirst = true;
			for (int col = 9; col >= 1; col--)
			{
				if (dgvOpenings.Columns[col].Visible)
				{
					if (isFirst && !m_isCollapsed)
					{
						dgvOpenings.Columns[col].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
						isFirst = false;
					}
					else
					{
						dgvOpenings.Columns[col].Width += step;
					}
				}
			}
		}

		private void InitColumnLayout()
		{
			dgvOpenings.Columns[0].Width = Convert.ToInt32(25 * m_dpiX);
			dgvOpenings.Columns[1].Width = Convert.ToInt32(35 * m_dpiX);
			dgvOpenings.Columns[2].Width = Convert.ToInt32(35 * m_dpiX);
			dgvOpenings.Columns[6].Width = Convert.ToInt32(120 * m_dpiX);
			dgvOpenings.Columns[7].Width = Convert.ToInt32(120 * m_dpiX);
			dgvOpenings.Columns[3].Width = Convert.ToInt32(80 * m_dpiX);
			dgvOpenings.Columns[4].Width = Convert.ToInt32(80 * m_dpiX);
			dgvOpenings.Columns[5].Width = Convert.ToInt32(80 * m_dpiX);
			dgvOpenings.Columns[8].Width = Convert.ToInt32(120 * m_dpiX);
			dgvOpenings.Columns[9].Width = Convert.ToInt32(100 * m_dpiX);
			if (m_isCollapsed)
			{
				dgvOpenings.Columns[3].Visible = false;
				dgvOpenings.Columns[4].Visible = false;
				dgvOpenings.Columns[5].Visible = false;
				dgvOpenings.Columns[8].Visible = false;
				dgvOpenings.Columns[9].Visible = false;
				dgvOpenings.Columns[7].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				m_preFormWidth = Convert.ToInt32(330 * m_dpiX);
			}
			else
			{
				dgvOpenings.Columns[3].Visible = true;
				dgvOpenings.Columns[4].Visible = true;
				dgvOpenings.Columns[5].Visible = true;
				dgvOpenings.Columns[8].Visible = true;
				dgvOpenings.Columns[9].Visible = true;
				dgvOpenings.Columns[7].AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
				dgvOpenings.Columns[9].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				m_preFormWidth = Convert.ToInt32(900 * m_dpiX);
			}
		}

		public void SetOpeningData2DataGridView(Document doc)
		{
			IEnumerator enumerator = m_lstDbOpening.GetEnumerator();
			dgvOpenings.AllowUserToAddRows = true;
			LinkedList<DbOpeningBase> lstDbOpening = new LinkedList<DbOpeningBase>();
			ExportIntoExcelTool.dicRowsMark = new Dictionary<string, string>();
			while (enumerator.MoveNext())
			{
				DbOpeningBase DbOpeningBase = enumerator.Current as DbOpeningBase;
				int iHostObject = (int)DbOpeningBase.m_eHostObject;
				string strHostObjName = StrHostObj.m_strHostObj[iHostObject];
				int iCutObject = (int)DbOpeningBase.m_eCutObject;
				string strCutObjName = StrCutObj.m_strCutObj[iCutObject];
				OpeningCutHelper.SetOpeningDistances(ref DbOpeningBase, doc);
				string strAxisx = DbOpeningBase.m_strAxisX;
				string strAxisy = DbOpeningBase.m_strAxisY;
				string strFloorPlan = DbOpeningBase.m_strFloorPlan;
				string strSize2 = string.Empty;
				if ((DbOpeningBase.m_eCutObject == ECutObject.eCableTray) || (DbOpeningBase.m_eCutObject == ECutObject.eDuct)
				                                                    || (DbOpeningBase.m_eCutObject == ECutObject.eMulti) ||
				                                                    (DbOpeningBase.m_eCutObject ==
				                                                     ECutObject.ePipeMulti))
				{
					if (DbOpeningBase is DbRectWallOpening)
					{
						DbRectWallOpening wallOpening = DbOpeningBase as DbRectWallOpening;
						strSize2 = AssistFunc.feetToMM((wallOpening.m_profile as OpeningProfileRect).m_cutHeight).ToString(@"0.##");
					}
					else
					{
						strSize2 = DbOpeningBase.GetCutSize(false);
					}
				}
				else
				{
					strSize2 = DbOpeningBase.GetCutSize(false);
				}

				string strSize1 = DbOpeningBase.GetOpeningSize(false);

				string dateTime = DateTime.Now.ToString();
				ExportIntoExcelTool.strProjectTime = dateTime;

				string strPoleType = OpeningProfileBase.PublicPageData.strPoleType + dgvOpenings.RowCount;
				dgvOpenings.Rows.Add(dgvOpenings.RowCount, strPoleType, strAxisx, strAxisy, strHostObjName, strCutObjName,
					strFloorPlan, strSize2, strSize1, dateTime);
				dgvOpenings.Rows[dgvOpenings.RowCount - 2].Tag = DbOpeningBase;
				ExportIntoExcelTool.dicRowsMark.Add(strPoleType, "");
				lstDbOpening.AddLast(DbOpeningBase);
			}

			ExportIntoExcelTool.lstAllDbOpening = lstDbOpening;
			ExportIntoExcelTool.strProjectName = doc.Title;
			dgvOpenings.AllowUserToAddRows = false;
		}

		private void dgvOpenings_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex == -1)
			{
				return;
			}

			CommonInterface.DoubleClick2Location(dgvOpenings.Rows[e.RowIndex].Tag as DbOpeningBase,
				m_uiDoc);
		}

		private void btnGenerate_Click(object sender, EventArgs e)
		{
			OpeningDesignSettingForm frmOpeningDesignSettingForm = new OpeningDesignSettingForm();
			List<Level> lstLevels =
				new FilteredElementCollector(m_uiDoc.Document).OfClass(typeof(Level)).Cast<Level>().ToList();
			lstLevels.Sort(new LevelComparer());
			foreach (Level level in lstLevels)
			{
				frmOpeningDesignSettingForm.cmbOtherLevel.Items.Add(level.Name);
			}

			frmOpeningDesignSettingForm.cmbOtherLevel.SelectedIndex = 0;
			if (frmOpeningDesignSettingForm.ShowDialog() == DialogResult.OK)
			{
				GraphicsStyle style = null;
				CommonInterface.GetPreViewStyle(ref style, m_uiDoc.Document);
				PreViewScene scene = null;

				if (style != null)
				{
					scene = new PreViewScene(m_uiDoc.Document, style.Id, 0.32808398950131235);
				}

				for (int i = 0; i < dgvOpenings.RowCount; i++)
				{
					DbOpeningBase pDbOpeningBase = dgvOpenings.Rows[i].Tag as DbOpeningBase;
					OpeningCutHelper.SetOpeningDistances(ref pDbOpeningBase, m_uiDoc.Document);
					DbOpeningBase newOpening = null;
					if (OpeningProfileBase.PublicPageData.checkTrans == 1)
					{
						bool isTransSuccess = OpeningCutHelper.ConvertOpeningShape(pDbOpeningBase,
							ref newOpening, m_uiDoc.Document);
						if (isTransSuccess && newOpening != null)
						{
							dgvOpenings.Rows[i].Tag = newOpening;
							m_lstDbOpening.Remove(pDbOpeningBase);
							m_lstDbOpening.AddLast(newOpening);
							newOpening.m_strSpecialty = OpeningProfileBase.PublicPageData.strPoleType;
							Element previewElement = null;
							OpeningCutHelper.DeleteModelGroup(m_uiDoc.Document,
								pDbOpeningBase.m_idModelGroup);
							newOpening.CreateOpeningPreviewInstance(out previewElement, scene);
							if (previewElement != null)
							{
								newOpening.m_idModelGroup = previewElement.Id;
							}

							pDbOpeningBase = newOpening;
						}
					}

					try
					{
						pDbOpeningBase.m_strSpecialty = OpeningProfileBase.PublicPageData.strPoleType;
						pDbOpeningBase.m_eSpeciality = GetSpeciality(pDbOpeningBase.m_strSpecialty);
					}
					catch
					{
					}

					string strSize1 = string.Empty;
					strSize1 = pDbOpeningBase.GetOpeningSize(false);
					dgvOpenings.Rows[i]
						.Cells["openingSizeColumn"].Value = strSize1;
					dgvOpenings.Rows[i]
						.Cells["numberColumn"].Value = OpeningProfileBase.PublicPageData.strPoleType + "-" + (i + 1);
					if (OpeningProfileBase.PublicPageData.checkLevel == 0)
					{
						Element element = m_uiDoc.Document.GetElement(pDbOpeningBase.m_strHostUniqueId);
						string name = string.Empty;
						OpeningCutHelper.GetElementLevelName(element, ref name);
						dgvOpenings.Rows[i].Cells["floorColumn"].Value = name;
					}
					else if (OpeningProfileBase.PublicPageData.checkLevel == 1)
					{
						dgvOpenings.Rows[i].Cells["floorColumn"].Value = @"Top";
					}
					else
					{
						dgvOpenings.Rows[i].Cells["floorColumn"].Value = OpeningProfileBase.PublicPageData.strSelLevel;
					}

					pDbOpeningBase.m_strFloorPlan = dgvOpenings.Rows[i].Cells["floorColumn"].Value.ToString();
				}
			}
		}

		private ESpeciality GetSpeciality(string strSpecialty)
		{
			if (@"PP" == strSpecialty)
			{
				return ESpeciality.ePipe;
			}

			if (@"HVAC" == strSpecialty)
			{
				return ESpeciality.eHvac;
			}

			if (@"EEI" == strSpecialty)
			{
				return ESpeciality.eElec;
			}

			if (@"FA" == strSpecialty)
			{
				return ESpeciality.eElec;
			}

			return ESpeciality.eUnknown;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void OpeningDesignInputReportForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			Document doc = m_uiDoc.Document;
			View3D v3 = doc.ActiveView as View3D;
			if (v3 != null)
			{
				if (v3.IsSectionBoxActive)
				{
					Transaction ts1 = new Transaction(doc, @"OpeningDesignInputReportForm_FormClosed");
					ts1.Start();
					v3.IsSectionBoxActive = false;
					ts1.Commit();
				}
			}

			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				if (File.Exists(strDotXmlPath))
				{
					XmlReaderSettings readDotXmlSettings = new XmlReaderSettings();
					readDotXmlSettings.IgnoreComments = true;
					XmlReader rdrDotXml = XmlReader.Create(strDotXmlPath, readDotXmlSettings);
					xmlDoc.Load(rdrDotXml);

					XmlElement root = xmlDoc.DocumentElement;
					root.SetAttribute(@"x", Location.X.ToString());
					root.SetAttribute(@"y", Location.Y.ToString());
					rdrDotXml.Close();
				}
				else
				{
					XmlDeclaration xmlDeclaration = xmlDoc.CreateXmlDeclaration(@"1.0", @"UTF-8",
						null);
					xmlDoc.AppendChild(xmlDeclaration);
					XmlElement node = xmlDoc.CreateElement(@"conf");
					xmlDoc.AppendChild(node);
					node.SetAttribute(@"x", Location.X.ToString());
					node.SetAttribute(@"y", Location.Y.ToString());
				}

				xmlDoc.Save(strDotXmlPath);
			}
			catch (Exception)
			{
				throw;
			}

			CommonInterface.KeyEsc(m_fWinHandle.Handle);
			CommonInterface.KeyEsc(m_fWinHandle.Handle);
		}

		private void btnUpdate_Click(object sender, EventArgs e)
		{
			bool isComposited = false;
			CompositeHandle mCompositeHandle = new CompositeHandle(m_uiDoc);
			mCompositeHandle.CompositeDbOpening(ref m_lstDbOpening, ref isComposited);
			if (isComposited)
			{
				dgvOpenings.Rows.Clear();
				SetOpeningData2DataGridView(m_uiDoc.Document);
				BelbeTec.Show(@"配洞已更新。");
			}
			else
			{
				BelbeTec.Show(@"配洞已是最新，无需更新。");
			}
		}

		private void btnExport_Click(object sender, EventArgs e)
		{
			SelecteXmlPathForm frmSelecteXmlPathForm = new SelecteXmlPathForm(ESelecteXmlPathForm.eDesignInput);
			if (frmSelecteXmlPathForm.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			DbOpeningImpExpManager mDbOpeningImpExpManager =
				new DbOpeningImpExpManager(frmSelecteXmlPathForm.XmlPathName);
			mDbOpeningImpExpManager.SetDesignUser(m_cmdData.Application.Application.Username);
			if (!mDbOpeningImpExpManager.ExportOpening2Xml(m_lstDbOpening, m_eSelectModel))
			{
				return;
			}

			SaveLastExportPath(frmSelecteXmlPathForm.XmlPathName);
			BelbeTec.Show(@"导出成功。");
		}

		private bool SaveLastExportPath(string strPath)
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				string strConfigPath = Product.UserDataLocation + @"\\Configure.xml";
				if (File.Exists(strConfigPath))
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.IgnoreComments = true;
					XmlReader reader = XmlReader.Create(strConfigPath, settings);
					xmlDoc.Load(reader);

					XmlNode pathNode = xmlDoc.SelectSingleNode(@"LastSavePath");
					pathNode.InnerText = strPath;
					reader.Close();
				}
				else
				{
					XmlDeclaration declaration = xmlDoc.CreateXmlDeclaration(@"1.0", @"UTF-8",
						null);
					xmlDoc.AppendChild(declaration);
					XmlNode newNode = xmlDoc.CreateElement(@"LastSavePath");
					newNode.InnerText = strPath;
					xmlDoc.AppendChild(newNode);
				}

				xmlDoc.Save(strConfigPath);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		private void dgvOpenings_CellValueChanged(object sender,
			DataGridViewCellEventArgs e)
		{
			if (dgvOpenings.Columns[e.ColumnIndex].Name != @"remarkColumn")
			{
				return;
			}

			int rowIndex = e.RowIndex;
			string remark = dgvOpenings.Rows[rowIndex].Cells[@"remarkColumn"].Value as string;
			(dgvOpenings.Rows[rowIndex].Tag as DbOpeningBase).m_strRemark = remark;
		}

		private void OpeningDesignInputReportForm_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				Keys key = e.KeyCode;
				if (key == Keys.Escape)
				{
					Close();
				}
			}
			catch
			{
			}
		}

		private void btnExcel_Click(object sender, EventArgs e)
		{
			ExportIntoExcelTool.dicPipeRemark = new Dictionary<string, string>();
			foreach (DataGridViewRow dataGridViewRow in dgvOpenings.Rows)
			{
				if (dataGridViewRow.Cells[10].Value != null)
				{
					string cell10 = dataGridViewRow.Cells[10].Value.ToString();
					string cell1 = dataGridViewRow.Cells[1].Value.ToString();
					ExportIntoExcelTool.dicPipeRemark.Add(cell1, cell10);
				}
			}

			new ExportIntoExcelTool(sender as BackgroundWorker);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(OpeningDesignInputReportForm));
			btnToggle = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			btnExport = new System.Windows.Forms.Button();
			pnlExport = new System.Windows.Forms.Panel();
			btnGenerate = new System.Windows.Forms.Button();
			btnUpdate = new System.Windows.Forms.Button();
			pnlOpening = new System.Windows.Forms.Panel();
			btnExcel = new System.Windows.Forms.Button();
			dgvOpenings = new System.Windows.Forms.DataGridView();
			pnlGrid = new System.Windows.Forms.Panel();
			spareIndexColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			spareSpecialtyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			spareAxisXColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			spareAxisYColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			spareReserveTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			spareCutTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			spareLevelColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			spareCutSizeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			spareOpeningSizeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			spareRemarkColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			indexColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			numberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			axisXColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			axisYColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			hostObjectColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			cutObjectColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			floorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			cutSizeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			openingSizeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			timeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			remarkColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			pnlExport.SuspendLayout();
			pnlOpening.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dgvOpenings)).BeginInit();
			pnlGrid.SuspendLayout();
			SuspendLayout();
			// 
			// btnToggle
			// 
			btnToggle.Location = new System.Drawing.Point(282, 211);
			btnToggle.Name = "btnToggle";
			btnToggle.Size = new System.Drawing.Size(32, 22);
			btnToggle.TabIndex = 4;
			btnToggle.Text = @"<<";
			btnToggle.UseVisualStyleBackColor = true;
			btnToggle.Click += new System.EventHandler(btnToggle_Click);
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(85, 1);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(63, 22);
			btnCancel.TabIndex = 3;
			btnCancel.Text = @"取消";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// btnExport
			// 
			btnExport.Location = new System.Drawing.Point(15, 1);
			btnExport.Name = "btnExport";
			btnExport.Size = new System.Drawing.Size(63, 22);
			btnExport.TabIndex = 2;
			btnExport.Text = @"导出数据";
			btnExport.UseVisualStyleBackColor = true;
			btnExport.Click += new System.EventHandler(btnExport_Click);
			// 
			// pnlExport
			// 
			pnlExport.Controls.Add(btnCancel);
			pnlExport.Controls.Add(btnExport);
			pnlExport.Location = new System.Drawing.Point(0, 209);
			pnlExport.Name = "pnlExport";
			pnlExport.Size = new System.Drawing.Size(170, 24);
			pnlExport.TabIndex = 6;
			// 
			// btnGenerate
			// 
			btnGenerate.Location = new System.Drawing.Point(15, 1);
			btnGenerate.Name = "btnGenerate";
			btnGenerate.Size = new System.Drawing.Size(63, 22);
			btnGenerate.TabIndex = 1;
			btnGenerate.Text = @"生成配洞";
			btnGenerate.UseVisualStyleBackColor = true;
			btnGenerate.Click += new System.EventHandler(btnGenerate_Click);
			// 
			// btnUpdate
			// 
			btnUpdate.Location = new System.Drawing.Point(85, 1);
			btnUpdate.Name = "btnUpdate";
			btnUpdate.Size = new System.Drawing.Size(63, 22);
			btnUpdate.TabIndex = 0;
			btnUpdate.Text = @"更新配洞";
			btnUpdate.UseVisualStyleBackColor = true;
			btnUpdate.Click += new System.EventHandler(btnUpdate_Click);
			// 
			// pnlOpening
			// 
			pnlOpening.Controls.Add(btnExcel);
			pnlOpening.Controls.Add(btnGenerate);
			pnlOpening.Controls.Add(btnUpdate);
			pnlOpening.Location = new System.Drawing.Point(0, 182);
			pnlOpening.Name = "pnlOpening";
			pnlOpening.Size = new System.Drawing.Size(252, 24);
			pnlOpening.TabIndex = 5;
			// 
			// btnExcel
			// 
			btnExcel.Location = new System.Drawing.Point(155, 1);
			btnExcel.Name = "btnExcel";
			btnExcel.Size = new System.Drawing.Size(84, 22);
			btnExcel.TabIndex = 2;
			btnExcel.Text = @"生成隔气卷";
			btnExcel.UseVisualStyleBackColor = true;
			btnExcel.Click += new System.EventHandler(btnExcel_Click);
			// 
			// dgvOpenings
			// 
			dgvOpenings.AllowUserToAddRows = false;
			dgvOpenings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgvOpenings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]
			{
				indexColumn, numberColumn, axisXColumn,
				axisYColumn, hostObjectColumn, cutObjectColumn, floorColumn, cutSizeColumn, openingSizeColumn, timeColumn, remarkColumn
			});
			dgvOpenings.Dock = System.Windows.Forms.DockStyle.Fill;
			dgvOpenings.Location = new System.Drawing.Point(0, 0);
			dgvOpenings.Name = "dgvOpenings";
			dgvOpenings.Size = new System.Drawing.Size(884, 179);
			dgvOpenings.TabIndex = 0;
			dgvOpenings.CellMouseDoubleClick +=
				new System.Windows.Forms.DataGridViewCellMouseEventHandler(dgvOpenings_CellMouseDoubleClick);
			dgvOpenings.CellValueChanged +=
				new System.Windows.Forms.DataGridViewCellEventHandler(dgvOpenings_CellValueChanged);
			// 
			// pnlGrid
			// 
			pnlGrid.Controls.Add(dgvOpenings);
			pnlGrid.Dock = System.Windows.Forms.DockStyle.Top;
			pnlGrid.Location = new System.Drawing.Point(0, 0);
			pnlGrid.Name = "pnlGrid";
			pnlGrid.Size = new System.Drawing.Size(884, 179);
			pnlGrid.TabIndex = 4;
			// 
			// spareIndexColumn
			// 
			spareIndexColumn.HeaderText = "";
			spareIndexColumn.Name = "spareIndexColumn";
			spareIndexColumn.Width = 25;
			// 
			// spareSpecialtyColumn
			// 
			spareSpecialtyColumn.HeaderText = @"专业";
			spareSpecialtyColumn.Name = "spareSpecialtyColumn";
			spareSpecialtyColumn.ReadOnly = true;
			spareSpecialtyColumn.Width = 35;
			// 
			// spareAxisXColumn
			// 
			spareAxisXColumn.HeaderText = @"轴X";
			spareAxisXColumn.Name = "spareAxisXColumn";
			spareAxisXColumn.ReadOnly = true;
			spareAxisXColumn.Width = 35;
			// 
			// spareAxisYColumn
			// 
			spareAxisYColumn.HeaderText = @"轴Y";
			spareAxisYColumn.Name = "spareAxisYColumn";
			spareAxisYColumn.ReadOnly = true;
			spareAxisYColumn.Width = 70;
			// 
			// spareReserveTypeColumn
			// 
			spareReserveTypeColumn.HeaderText = @"预留类型";
			spareReserveTypeColumn.Name = "spareReserveTypeColumn";
			spareReserveTypeColumn.ReadOnly = true;
			spareReserveTypeColumn.Width = 70;
			// 
			// spareCutTypeColumn
			// 
			spareCutTypeColumn.HeaderText = @"剪切类型";
			spareCutTypeColumn.Name = "spareCutTypeColumn";
			spareCutTypeColumn.ReadOnly = true;
			spareCutTypeColumn.Width = 120;
			// 
			// spareLevelColumn
			// 
			spareLevelColumn.HeaderText = @"所在层";
			spareLevelColumn.Name = "spareLevelColumn";
			spareLevelColumn.ReadOnly = true;
			// 
			// spareCutSizeColumn
			// 
			spareCutSizeColumn.HeaderText = @"剪切尺寸";
			spareCutSizeColumn.Name = "spareCutSizeColumn";
			spareCutSizeColumn.ReadOnly = true;
			// 
			// spareOpeningSizeColumn
			// 
			spareOpeningSizeColumn.HeaderText = @"开洞尺寸";
			spareOpeningSizeColumn.Name = "spareOpeningSizeColumn";
			spareOpeningSizeColumn.ReadOnly = true;
			// 
			// spareRemarkColumn
			// 
			spareRemarkColumn.HeaderText = @"备注";
			spareRemarkColumn.Name = "spareRemarkColumn";
			// 
			// indexColumn
			// 
			indexColumn.HeaderText = @"";
			indexColumn.Name = "indexColumn";
			indexColumn.ReadOnly = true;
			indexColumn.Width = 25;
			// 
			// numberColumn
			// 
			numberColumn.HeaderText = @"格洞编号";
			numberColumn.Name = "numberColumn";
			numberColumn.Width = 80;
			// 
			// axisXColumn
			// 
			axisXColumn.HeaderText = @"轴X";
			axisXColumn.Name = "axisXColumn";
			axisXColumn.ReadOnly = true;
			axisXColumn.Width = 35;
			// 
			// axisYColumn
			// 
			axisYColumn.HeaderText = @"轴Y";
			axisYColumn.Name = "axisYColumn";
			axisYColumn.ReadOnly = true;
			axisYColumn.Width = 35;
			// 
			// hostObjectColumn
			// 
			hostObjectColumn.HeaderText = @"预留类型";
			hostObjectColumn.Name = "hostObjectColumn";
			hostObjectColumn.ReadOnly = true;
			hostObjectColumn.Width = 80;
			// 
			// cutObjectColumn
			// 
			cutObjectColumn.HeaderText = @"剪切类型";
			cutObjectColumn.Name = "cutObjectColumn";
			cutObjectColumn.ReadOnly = true;
			cutObjectColumn.Width = 80;
			// 
			// floorColumn
			// 
			floorColumn.HeaderText = @"所在层";
			floorColumn.Name = "floorColumn";
			floorColumn.ReadOnly = true;
			floorColumn.Width = 80;
			// 
			// cutSizeColumn
			// 
			cutSizeColumn.HeaderText = @"剪切尺寸";
			cutSizeColumn.Name = "cutSizeColumn";
			cutSizeColumn.ReadOnly = true;
			cutSizeColumn.Width = 120;
			// 
			// openingSizeColumn
			// 
			openingSizeColumn.HeaderText = @"开洞尺寸";
			openingSizeColumn.Name = "openingSizeColumn";
			openingSizeColumn.ReadOnly = true;
			openingSizeColumn.Width = 120;
			// 
			// timeColumn
			// 
			timeColumn.HeaderText = @"设计日期";
			timeColumn.Name = "timeColumn";
			timeColumn.ReadOnly = true;
			timeColumn.Width = 120;
			// 
			// remarkColumn
			// 
			remarkColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			remarkColumn.HeaderText = @"备注";
			remarkColumn.Name = "remarkColumn";
			// 
			// OpeningDesignInputReportForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(884, 235);
			Controls.Add(btnToggle);
			Controls.Add(pnlExport);
			Controls.Add(pnlOpening);
			Controls.Add(pnlGrid);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			KeyPreview = true;
			Name = "OpeningDesignInputReportForm";
			Text = @"导出数据";
			FormClosed +=
				new System.Windows.Forms.FormClosedEventHandler(OpeningDesignInputReportForm_FormClosed);
			KeyDown += new System.Windows.Forms.KeyEventHandler(OpeningDesignInputReportForm_KeyDown);
			Resize += new System.EventHandler(OpeningDesignInputReportForm_Resize);
			pnlExport.ResumeLayout(false);
			pnlOpening.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(dgvOpenings)).EndInit();
			pnlGrid.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		private int m_formHight;

		private int m_preFormHight;

		private int m_formWidth;

		private int m_preFormWidth;

		private bool m_isCollapsed = true;

		private bool m_isResizeInitialized;

		private bool m_skipColumnResize;

		private int m_biggerWidth;

		private int m_smallerWidth;

		private LinkedList<DbOpeningBase> m_lstDbOpening;

		private UIDocument m_uiDoc;

		private ExternalCommandData m_cmdData;

		private WindowHandle m_fWinHandle;

		// 1 (96 dpi) until the constructor reads the screen's: a form scaled to its font raises Resize inside
		// InitializeComponent, whose column widths are this times their base.
		private double m_dpiX = 1;

		private double m_dpiY = 1;

		private ESelectModel m_eSelectModel;

		private string strDotXmlPath = Product.UserDataLocation + @"\OpeningDesignInputReportForm.xml";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnToggle;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Panel pnlExport;
		private System.Windows.Forms.Button btnGenerate;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.Panel pnlOpening;
		private System.Windows.Forms.DataGridView dgvOpenings;
		private System.Windows.Forms.Panel pnlGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareIndexColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareSpecialtyColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareAxisXColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareAxisYColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareReserveTypeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareCutTypeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareLevelColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareCutSizeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareOpeningSizeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn spareRemarkColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn indexColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn numberColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn axisXColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn axisYColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn hostObjectColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn cutObjectColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn floorColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn cutSizeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn openingSizeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn timeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn remarkColumn;
		private System.Windows.Forms.Button btnExcel;
	}
}
