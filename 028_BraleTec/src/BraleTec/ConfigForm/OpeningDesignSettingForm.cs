/*
 * A WinForms dialog that edits opening-design settings for three pages (wall, beam and floor) and
 * a set of values shared by all pages, stored as attributes in an XML file under
 * Product.UserDataLocation. The constructor creates three OpeningDesignPage controls and fills
 * their pipe-spec and casing combo boxes from two other XML files. It then applies the static
 * PageData fields on OpeningProfileBase to each page and loads the shared values from the setting
 * file, or defaults when the file is absent. On OK, control values are copied back into those
 * static fields and into PublicPageData. They are then written onto child elements of the setting
 * file's root, and the file is built from scratch if it does not exist.
 */
using WelviVio.Controls;
using WelviVio.LIB;
using SeltaZo.OpeningProfile;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace BraleTec.ConfigForm
{
	/// <summary>
	/// 开洞管理的用户设定窗体。
	/// </summary>
	public class OpeningDesignSettingForm : Form
	{
		#region 全局变量

		/// <summary>
		/// Each path is built in the constructor by appending the file name directly to
		/// Product.UserDataLocation, with no separator inserted.
		/// </summary>
		private string PathUserSettingFile;
		private string PathPipeSpecsFile;
		private string PathCasingFile;

		/// <summary>
		/// Each page is constructed with this form as its argument and is placed on its tab page
		/// only at the end of the constructor, after its values are loaded.
		/// </summary>
		public OpeningDesignPage ODPageWall;
		public OpeningDesignPage ODPageBeam;
		public OpeningDesignPage ODPageFloor;

		private IContainer components;
		private TabPage page_Floor;
		private TabPage page_Beam;
		private TabControl tabControlJudgment;
		private TabPage page_Wall;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide gbRange;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide gbSizeMerge;
		private Label lble;
		private HYTextBox tbCombineTolerance;
		private Label lblSizePi;
		private Label lblSizeMerge;
		private HYTextBox tbPoleaccount;
		private CheckBox chkSizeCaseAccount;
		private CheckBox chkSizeMerge;
		private CheckBox chkSizeRemoveRepeat;
		private Label label7;
		private Label label6;
		private Button btnBirdCancel;
		private Button btnBirdOK;
		public HYComboBox cmbPoleType;
		public HYComboBox cmbRoundValue;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox_LastLevel;
		/// <summary>
		/// These three radio buttons share groupBox_LastLevel, so exactly one stays checked; in
		/// that order they map to the stored level values 0, 1 and anything else.
		/// </summary>
		private RadioButton rbtnBirdNoCase;
		private RadioButton rbtnBirdHaveCase;
		private RadioButton rbtnBirdEveryCase;
		public Assist.HYComboBox cmbOtherLevel;
		#endregion

		#region 构造函数
		public OpeningDesignSettingForm()
		{
			PathUserSettingFile = Product.UserDataLocation + "OpeningDesignSetting.knh";
			PathPipeSpecsFile = Product.UserDataLocation + "PipeSpecs.PipeList";
			PathCasingFile = Product.UserDataLocation + "Casing.Casing";
			// InitializeComponent must run first because it creates every control that the
			// following lines fill or read.
			InitializeComponent();
			Icon = Resource.WelviVioIcon;
			this.ODPageWall = new OpeningDesignPage(this);
			this.ODPageBeam = new OpeningDesignPage(this);
			this.ODPageFloor = new OpeningDesignPage(this);
			// "自动" is also the value written to cmbRoundValue when no setting file exists.
			this.cmbRoundValue.AddItem("自动");
			this.cmbRoundValue.AddItem("10");
			this.cmbRoundValue.AddItem("50");
			this.cmbRoundValue.AddItem("100");

			this.cmbPoleType.AddItem("通用开洞构件");
			this.cmbPoleType.AddItem("圆形开洞构件");
			this.cmbPoleType.AddItem("方形开洞构件");
			this.cmbPoleType.AddItem("矩形开洞构件");

			// The combo boxes are filled before setXMLData runs, because setXMLData can select
			// only items that are already present; a saved rule missing from the lists leaves the
			// selection untouched.
			getsetPipeSpecsData(ODPageWall);
			getsetCasingData(ODPageWall);
			getsetPipeSpecsData(ODPageBeam);
			getsetCasingData(ODPageBeam);
			getsetPipeSpecsData(ODPageFloor);
			getsetCasingData(ODPageFloor);
			setXMLData(ODPageWall, OpeningProfileBase.WallPageData);
			setXMLData(ODPageBeam, OpeningProfileBase.BeamPageData);
			setXMLData(ODPageFloor, OpeningProfileBase.FloorPageData);
			setPublicData();
			page_Wall.Controls.Add(ODPageWall);
			page_Beam.Controls.Add(ODPageBeam);
			page_Floor.Controls.Add(ODPageFloor);
		}
		#endregion

		/// <summary>
		/// Both branches give every shared control a value: the saved values when the setting file
		/// exists, fixed defaults otherwise.
		/// </summary>
		public void setPublicData()
		{
			XmlDocument xmlDoc = new XmlDocument();
			if (File.Exists(PathUserSettingFile))
			{
				XmlReaderSettings settings = new XmlReaderSettings
				{
					IgnoreComments = true
				};
				XmlReader reader = XmlReader.Create(PathUserSettingFile, settings);
				xmlDoc.Load(reader);
				// Expects a PublicData element under the root; if it or any attribute read below
				// is missing, the lookup returns null and the .Value access throws
				// NullReferenceException.
				XmlNode Publicnode = xmlDoc.SelectSingleNode(StringResources.StringTable.Get(1000)).SelectSingleNode("PublicData");

				tabControlJudgment.SelectedIndex = int.Parse(Publicnode.Attributes[StringResources.StringTable.Get(6868)].Value);
				tbCombineTolerance.Text = Publicnode.Attributes[StringResources.StringTable.Get(6886)].Value;//管线剔除开洞的偏差值
				tbPoleaccount.Text = Publicnode.Attributes[StringResources.StringTable.Get(6922)].Value;//杆件之间偏差值

				// 0 selects the first radio button and 1 the second; any other integer, such as 2
				// or 7, falls through to rbtnBirdNoCase. A non-numeric value makes int.Parse throw
				// FormatException.
				if (int.Parse(Publicnode.Attributes[StringResources.StringTable.Get(6940)].Value) == 0)
				{
					rbtnBirdEveryCase.Checked = true;
				}
				else if (int.Parse(Publicnode.Attributes[StringResources.StringTable.Get(6940)].Value) == 1)
				{
					rbtnBirdHaveCase.Checked = true;
				}
				else
				{
					rbtnBirdNoCase.Checked = true;
				}

				// Only the value 1 checks the box; 0 or any other integer clears it.
				if (int.Parse(Publicnode.Attributes[StringResources.StringTable.Get(6964)].Value) == 1)
				{
					chkSizeRemoveRepeat.Checked = true;
				}
				else
				{
					chkSizeRemoveRepeat.Checked = false;
				}

				tbCasingOffset.Text = Publicnode.Attributes[StringResources.StringTable.Get(6988)].Value;

				if (int.Parse(Publicnode.Attributes[StringResources.StringTable.Get(7012)].Value) == 1)
				{
					chkSizeMerge.Checked = true;
				}
				else
				{
					chkSizeMerge.Checked = false;
				}
				// Text is assigned directly, so a saved value outside the four listed items, such
				// as 25, still shows.
				cmbRoundValue.Text = Publicnode.Attributes[StringResources.StringTable.Get(7036)].Value;
				if (int.Parse(Publicnode.Attributes[StringResources.StringTable.Get(7060)].Value) == 1)
				{
					chkSizeCaseAccount.Checked = true;
				}
				else
				{
					chkSizeCaseAccount.Checked = false;
				}
				cmbPoleType.Text = Publicnode.Attributes[StringResources.StringTable.Get(7082)].Value;
				// The reader is closed before Save so the same path can be rewritten; because the
				// document was loaded with IgnoreComments, the rewritten file no longer holds any
				// comments from the original.
				reader.Close();
				xmlDoc.Save(PathUserSettingFile);
			}
			else
			{
				// The two tolerance boxes share the same default string, while tbPoleaccount
				// defaults to 50.
				tabControlJudgment.SelectedIndex = 0;
				rbtnBirdEveryCase.Checked = true;
				tbCombineTolerance.Text = StringResources.StringTable.Get(6440);
				tbPoleaccount.Text = "50";
				chkSizeRemoveRepeat.Checked = false;

				tbCasingOffset.Text = StringResources.StringTable.Get(6440);

				chkSizeMerge.Checked = true;
				cmbRoundValue.Text = "自动";
				chkSizeCaseAccount.Checked = true;

				cmbPoleType.Text = "通用开洞构件";
			}
		}

		/// <summary>
		/// Appends without clearing, so it is called once per page; if the file is absent the combo
		/// box stays empty. If the selected list node is missing, the foreach over null throws.
		/// </summary>
		public void getsetPipeSpecsData(OpeningDesignPage ODPage)
		{
			XmlDocument Pipesxmldoc = new XmlDocument();
			if (File.Exists(PathPipeSpecsFile))
			{
				XmlReaderSettings settings = new XmlReaderSettings
				{
					IgnoreComments = true
				};
				XmlReader linesreader = XmlReader.Create(PathPipeSpecsFile, settings);
				Pipesxmldoc.Load(linesreader);
				// Each child of the list node contributes the value of one named attribute as a
				// rule name, keeping file order.
				foreach (XmlNode tempnode in Pipesxmldoc.SelectSingleNode(StringResources.StringTable.Get(3552)))
				{
					ODPage.cmbPipeRule.Items.Add(tempnode.Attributes[StringResources.StringTable.Get(3596)].Value);
				}
				linesreader.Close();
			}
		}

		/// <summary>
		/// Unlike the pipe list, the rule names here are the element names of the list node's
		/// children, not attribute values.
		/// </summary>
		public void getsetCasingData(OpeningDesignPage ODPage)
		{
			XmlDocument xmlDoc = new XmlDocument();
			if (File.Exists(PathCasingFile))
			{
				XmlReaderSettings settings = new XmlReaderSettings
				{
					IgnoreComments = true
				};
				XmlReader reader = XmlReader.Create(PathCasingFile, settings);
				xmlDoc.Load(reader);
				foreach (XmlNode node in xmlDoc.SelectSingleNode(StringResources.StringTable.Get(3650)))
				{
					ODPage.cmbCasingRule.Items.Add(node.Name);
				}
				reader.Close();
			}
		}

		#region 加载页面数据
		/// <summary>
		/// Copies one PageData into one page's controls; it is the inverse of setbaseData.
		/// </summary>
		public void setXMLData(OpeningDesignPage ODPage, PageData PageData)
		{
			// RuleWay 0 selects the casing rule; any other value selects the pipe rule.
			if (PageData.RuleWay == 0)
			{
				ODPage.radCasingRule.Checked = true;
			}
			else
			{
				ODPage.radPipeRule.Checked = true;
			}

			// The first item whose ToString equals the saved string becomes selected; with no
			// match the current selection is kept.
			foreach (var item in ODPage.cmbPipeRule.Items)
			{
				if (item.ToString() == PageData.strPipeRule)
				{
					ODPage.cmbPipeRule.SelectedItem = item;
					break;
				}
			}

			foreach (var item in ODPage.cmbCasingRule.Items)
			{
				if (item.ToString() == PageData.strCasingRule)
				{
					ODPage.cmbCasingRule.SelectedItem = item;
					break;
				}
			}

			foreach (var item in ODPage.cmbLevel.Items)
			{
				if (item.ToString() == PageData.strLevel)
				{
					ODPage.cmbLevel.SelectedItem = item;
					break;
				}
			}

			// Only CheckPipe 1 checks the box; every other value clears it.
			if (PageData.CheckPipe == 1)
			{
				ODPage.chkCheck.Checked = true;
			}
			else
			{
				ODPage.chkCheck.Checked = false;
			}
			ODPage.tbDiameterValue.Text = PageData.DNValue.ToString();
			ODPage.tbPipeValue.Text = PageData.PipeValue.ToString();
			ODPage.tbDuctValue.Text = PageData.DuctValue.ToString();
			ODPage.tbCableTrayValue.Text = PageData.CableTrayValue.ToString();
		}
		#endregion

		#region 保存XML
		/// <summary>
		/// Static fields are updated before any file I/O, so an exception while saving leaves
		/// OpeningProfileBase holding the new values while the file keeps the old ones.
		/// </summary>
		private void btnBirdOK_Click(object sender, EventArgs e)
		{
			try
			{
				setbaseData(ODPageWall, ref OpeningProfileBase.WallPageData);
				setbaseData(ODPageBeam, ref OpeningProfileBase.BeamPageData);
				setbaseData(ODPageFloor, ref OpeningProfileBase.FloorPageData);
				getFormPublicData(ref OpeningProfileBase.PublicPageData);
				XmlDocument xmlDoc = new XmlDocument();
				if (File.Exists(PathUserSettingFile))
				{
					XmlReaderSettings settings = new XmlReaderSettings
					{
						IgnoreComments = true
					};
					XmlReader reader = XmlReader.Create(PathUserSettingFile, settings);
					xmlDoc.Load(reader);
					XmlElement root = xmlDoc.DocumentElement;
					// For an existing file, each page element must already exist; a missing one
					// yields a null element, SaveBaseXml throws, and the catch below closes the
					// form and rethrows.
					XmlElement WallFaceNode = (XmlElement)root.SelectSingleNode(StringResources.StringTable.Get(7108));
					XmlElement beamFaceNode = (XmlElement)root.SelectSingleNode(StringResources.StringTable.Get(7120));
					XmlElement floorFaceNode = (XmlElement)root.SelectSingleNode(StringResources.StringTable.Get(1336));
					XmlElement publicNote = (XmlElement)root.SelectSingleNode("PublicData");

					SaveBaseXml(WallFaceNode, OpeningProfileBase.WallPageData);
					SaveBaseXml(beamFaceNode, OpeningProfileBase.BeamPageData);
					SaveBaseXml(floorFaceNode, OpeningProfileBase.FloorPageData);
					SavePublicXml(publicNote);


					// The reader must be closed before Save at the end of the try block overwrites
					// the same path.
					reader.Close();
				}
				else
				{
					// A new file gets a declaration, then a root holding the wall, beam, floor and
					// PublicData elements in that order, using the same names that setPublicData
					// looks up when it reads the file.
					XmlDeclaration declaration = xmlDoc.CreateXmlDeclaration(StringResources.StringTable.Get(974), StringResources.StringTable.Get(984), null);
					_ = xmlDoc.AppendChild(declaration);
					XmlElement root = xmlDoc.CreateElement(StringResources.StringTable.Get(1000));
					_ = xmlDoc.AppendChild(root);
					XmlElement wallPageNode = xmlDoc.CreateElement(StringResources.StringTable.Get(7108));
					_ = root.AppendChild(wallPageNode);
					XmlElement beamPageNode = xmlDoc.CreateElement(StringResources.StringTable.Get(7120));
					_ = root.AppendChild(beamPageNode);
					XmlElement floorPageNode = xmlDoc.CreateElement(StringResources.StringTable.Get(1336));
					_ = root.AppendChild(floorPageNode);

					XmlElement publicPageNode = xmlDoc.CreateElement("PublicData");
					_ = root.AppendChild(publicPageNode);
					SaveBaseXml(wallPageNode, OpeningProfileBase.WallPageData);
					SaveBaseXml(beamPageNode, OpeningProfileBase.BeamPageData);
					SaveBaseXml(floorPageNode, OpeningProfileBase.FloorPageData);
					SavePublicXml(publicPageNode);
				}
				xmlDoc.Save(PathUserSettingFile);
				// btnBirdOK carries DialogResult.OK, so closing here reports OK to a caller that
				// used ShowDialog.
				Close();
			}
			catch (Exception)
			{
				// The form closes even on failure, and the rethrow passes the original exception
				// to the caller.
				Close();
				throw;
			}

		}

		#region 保存前准备
		/// <summary>
		/// Writes through ref, so the static fields on OpeningProfileBase passed by the OK handler
		/// are assigned directly.
		/// </summary>
		private void setbaseData(OpeningDesignPage ODPage, ref PageData PageData)
		{
			// Pipe radio checked gives 1 and anything else gives 0, the same mapping setXMLData
			// reads back.
			if (ODPage.radPipeRule.Checked)
			{
				PageData.RuleWay = 1;
			}
			else
			{
				PageData.RuleWay = 0;
			}

			// Combo box Text is used, so an empty selection stores an empty string.
			PageData.strPipeRule = ODPage.cmbPipeRule.Text;
			PageData.strCasingRule = ODPage.cmbCasingRule.Text;
			PageData.strLevel = ODPage.cmbLevel.Text;
			if (ODPage.chkCheck.Checked)
			{
				PageData.CheckPipe = 1;
			}
			else
			{
				PageData.CheckPipe = 0;
			}
			PageData.DNValue = ODPage.tbDiameterValue.Text;
			PageData.PipeValue = ODPage.tbPipeValue.Text;
			PageData.DuctValue = ODPage.tbDuctValue.Text;
			PageData.CableTrayValue = ODPage.tbCableTrayValue.Text;
		}

		/// <summary>
		/// The other level is read from cmbOtherLevel.Text, which is empty when no item is
		/// selected.
		/// </summary>
		public void getFormPublicData(ref PublicPageData publicPageData)
		{
			// The tab index is stored as a string, for example "2" when the floor tab is selected.
			publicPageData.selPage = tabControlJudgment.SelectedIndex.ToString();
			// Same 0/1/2 order that setPublicData uses to choose a radio button.
			if (rbtnBirdEveryCase.Checked)
			{
				publicPageData.checkLevel = 0;
			}
			else if (rbtnBirdHaveCase.Checked)
			{
				publicPageData.checkLevel = 1;
			}
			else
			{
				publicPageData.checkLevel = 2;
			}

			// The flag names differ from the control names: remove-repeat feeds checkTrans, merge
			// feeds checkRound, and case-account feeds checkWarm.
			if (chkSizeRemoveRepeat.Checked)
			{
				publicPageData.checkTrans = 1;
			}
			else
			{
				publicPageData.checkTrans = 0;
			}
			if (chkSizeMerge.Checked)
			{
				publicPageData.checkRound = 1;
			}
			else
			{
				publicPageData.checkRound = 0;
			}
			if (chkSizeCaseAccount.Checked)
			{
				publicPageData.checkWarm = 1;
			}
			else
			{
				publicPageData.checkWarm = 0;
			}

			publicPageData.strSelLevel = cmbOtherLevel.Text;
			publicPageData.combineTolerance = tbCombineTolerance.Text;
			publicPageData.poleAdd = tbPoleaccount.Text;
			publicPageData.transValue = tbCasingOffset.Text;
			publicPageData.roundValue = cmbRoundValue.Text;
			publicPageData.strPoleType = cmbPoleType.Text;
		}
		#endregion

		#region 保存XML前的准备
		/// <summary>
		/// SetAttribute replaces an existing attribute of the same name, so saving over an existing
		/// file updates values rather than adding duplicates.
		/// </summary>
		private void SaveBaseXml(XmlElement OpeningElement, PageData PageData)
		{
			OpeningElement.SetAttribute(StringResources.StringTable.Get(7132), PageData.RuleWay.ToString());
			OpeningElement.SetAttribute(StringResources.StringTable.Get(7150), PageData.strPipeRule);
			OpeningElement.SetAttribute(StringResources.StringTable.Get(7176), PageData.strLevel);
			OpeningElement.SetAttribute(StringResources.StringTable.Get(7196), PageData.strCasingRule);
			OpeningElement.SetAttribute(StringResources.StringTable.Get(7226), PageData.CheckPipe.ToString());
			OpeningElement.SetAttribute(StringResources.StringTable.Get(7248), PageData.DNValue.ToString());
			OpeningElement.SetAttribute(StringResources.StringTable.Get(7266), PageData.PipeValue.ToString());
			OpeningElement.SetAttribute(StringResources.StringTable.Get(7288), PageData.DuctValue.ToString());
			OpeningElement.SetAttribute(StringResources.StringTable.Get(7310), PageData.CableTrayValue.ToString());
		}

		/// <summary>
		/// 保存Xml：所有Page公共属性
		/// </summary>
		private void SavePublicXml(XmlElement root)
		{
			// The keys match those parsed in setPublicData, so a saved file reopens with the same
			// tab and text values.
			root.SetAttribute(StringResources.StringTable.Get(6868), tabControlJudgment.SelectedIndex.ToString());
			root.SetAttribute(StringResources.StringTable.Get(7342), cmbOtherLevel.Text);
			root.SetAttribute(StringResources.StringTable.Get(6886), tbCombineTolerance.Text);
			root.SetAttribute(StringResources.StringTable.Get(6922), tbPoleaccount.Text);
			root.SetAttribute(StringResources.StringTable.Get(6988), tbCasingOffset.Text);
			root.SetAttribute(StringResources.StringTable.Get(7036), cmbRoundValue.Text);
			root.SetAttribute(StringResources.StringTable.Get(7082), cmbPoleType.Text);
			// The level attribute gets one of three string-table values in the order have-case,
			// no-case, otherwise every-case, written under the key that setPublicData parses as an
			// integer.
			if (rbtnBirdHaveCase.Checked)
			{
				root.SetAttribute(StringResources.StringTable.Get(6940), StringResources.StringTable.Get(5456));
			}
			else if (rbtnBirdNoCase.Checked)
			{
				root.SetAttribute(StringResources.StringTable.Get(6940), StringResources.StringTable.Get(7368));
			}
			else
			{
				root.SetAttribute(StringResources.StringTable.Get(6940), StringResources.StringTable.Get(5450));
			}

			// Each check box writes one shared pair of string-table values, one for checked and
			// one for unchecked.
			if (chkSizeRemoveRepeat.Checked)
			{
				root.SetAttribute(StringResources.StringTable.Get(6964), StringResources.StringTable.Get(5456));
			}
			else
			{
				root.SetAttribute(StringResources.StringTable.Get(6964), StringResources.StringTable.Get(5450));
			}
			if (chkSizeMerge.Checked)
			{
				root.SetAttribute(StringResources.StringTable.Get(7012), StringResources.StringTable.Get(5456));
			}
			else
			{
				root.SetAttribute(StringResources.StringTable.Get(7012), StringResources.StringTable.Get(5450));
			}
			if (chkSizeCaseAccount.Checked)
			{
				root.SetAttribute(StringResources.StringTable.Get(7060), StringResources.StringTable.Get(5456));
			}
			else
			{
				root.SetAttribute(StringResources.StringTable.Get(7060), StringResources.StringTable.Get(5450));
			}
		}
		#endregion
		#endregion

		#region 取消方法
		private void tabControlJudgment_SelectedIndexChanged(object sender, EventArgs e)
		{
			_ = this.tabControlJudgment.SelectedTab;
		}

		#region 取消
		/// <summary>
		/// Closes without copying control values anywhere, so the static fields and the setting
		/// file keep their previous contents.
		/// </summary>
		private void btnBirdCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
		#endregion

		#endregion

		#region 偏差值输入处理

		/// <summary>
		/// Assigning Text raises TextChanged again, and the second call sees the replacement text.
		/// </summary>
		private void tbCasingOffset_TextChanged(object sender, EventArgs e)
		{
			if (this.tbCasingOffset.Text.Equals(StringResources.StringTable.Get(5450)))
			{
				this.tbCasingOffset.Text = StringResources.StringTable.Get(5456);
			}
		}

		/// <summary>
		/// Applies the same replacement rule to tbPoleaccount.
		/// </summary>
		private void tbPoleaccount_TextChanged(object sender, EventArgs e)
		{
			if (this.tbPoleaccount.Text.Equals(StringResources.StringTable.Get(5450)))
			{
				this.tbPoleaccount.Text = StringResources.StringTable.Get(5456);
			}
		}
		/// <summary>
		/// Wired to the combo box's own textChanged event rather than the standard TextChanged, and
		/// applies the same replacement rule to cmbRoundValue.
		/// </summary>
		private void cmbRoundValue_TextChanged(object sender, EventArgs e)
		{
			if (this.cmbRoundValue.Text.Equals(StringResources.StringTable.Get(5450)))
			{
				this.cmbRoundValue.Text = StringResources.StringTable.Get(5456);
			}
		}



		#endregion

		#region 窗体键盘相应：按Ese关闭窗口

		#region 窗体关闭事件处理程序
		private void OpeningDesignSettingForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			Close();
		}

		#endregion   

		#region   窗体键盘事件处理程序
		/// <summary>
		/// KeyPreview is set on the form, so Escape reaches this handler even when a child control
		/// has focus; it closes without saving, like Cancel.
		/// </summary>
		private void OpeningDesignSettingForm_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				Keys Key = e.KeyCode;
				if (Key == Keys.Escape)
				{
					Close();
				}
			}
			catch
			{
			}
		}

		#endregion
		#endregion

		#region 代码生成的

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			this.page_Beam = new System.Windows.Forms.TabPage();
			this.page_Wall = new System.Windows.Forms.TabPage();
			this.tabControlJudgment = new System.Windows.Forms.TabControl();
			this.page_Floor = new System.Windows.Forms.TabPage();
			this.btnBirdCancel = new System.Windows.Forms.Button();
			this.btnBirdOK = new System.Windows.Forms.Button();
			this.groupBox_LastLevel = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.cmbOtherLevel = new Assist.HYComboBox();
			this.rbtnBirdNoCase = new System.Windows.Forms.RadioButton();
			this.rbtnBirdHaveCase = new System.Windows.Forms.RadioButton();
			this.rbtnBirdEveryCase = new System.Windows.Forms.RadioButton();
			this.gbSizeMerge = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.cmbPoleType = new WelviVio.Controls.HYComboBox();
			this.cmbRoundValue = new WelviVio.Controls.HYComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.chkSizeCaseAccount = new System.Windows.Forms.CheckBox();
			this.chkSizeMerge = new System.Windows.Forms.CheckBox();
			this.lblSizeMerge = new System.Windows.Forms.Label();
			this.tbCasingOffset = new WelviVio.Controls.HYTextBox();
			this.chkSizeRemoveRepeat = new System.Windows.Forms.CheckBox();
			this.gbRange = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.tbPoleaccount = new WelviVio.Controls.HYTextBox();
			this.lblSizePi = new System.Windows.Forms.Label();
			this.tbCombineTolerance = new WelviVio.Controls.HYTextBox();
			this.lble = new System.Windows.Forms.Label();
			this.tabControlJudgment.SuspendLayout();
			this.groupBox_LastLevel.SuspendLayout();
			this.gbSizeMerge.SuspendLayout();
			this.gbRange.SuspendLayout();
			this.SuspendLayout();
			// 
			// page_Beam
			// 
			this.page_Beam.Location = new System.Drawing.Point(4, 22);
			this.page_Beam.Name = "page_Beam";
			this.page_Beam.Padding = new System.Windows.Forms.Padding(3);
			this.page_Beam.Size = new System.Drawing.Size(465, 222);
			this.page_Beam.TabIndex = 1;
			this.page_Beam.Text = "梁系统族";
			this.page_Beam.UseVisualStyleBackColor = true;
			// 
			// page_Wall
			// 
			this.page_Wall.Location = new System.Drawing.Point(4, 22);
			this.page_Wall.Name = "page_Wall";
			this.page_Wall.Padding = new System.Windows.Forms.Padding(3);
			this.page_Wall.Size = new System.Drawing.Size(465, 222);
			this.page_Wall.TabIndex = 0;
			this.page_Wall.Text = "墙系统族";
			this.page_Wall.UseVisualStyleBackColor = true;
			// 
			// tabControlJudgment
			// 
			this.tabControlJudgment.Controls.Add(this.page_Wall);
			this.tabControlJudgment.Controls.Add(this.page_Beam);
			this.tabControlJudgment.Controls.Add(this.page_Floor);
			this.tabControlJudgment.Location = new System.Drawing.Point(0, 2);
			this.tabControlJudgment.Name = "tabControlJudgment";
			this.tabControlJudgment.SelectedIndex = 0;
			this.tabControlJudgment.Size = new System.Drawing.Size(473, 248);
			this.tabControlJudgment.TabIndex = 0;
			this.tabControlJudgment.SelectedIndexChanged += new System.EventHandler(this.tabControlJudgment_SelectedIndexChanged);
			// 
			// page_Floor
			// 
			this.page_Floor.Location = new System.Drawing.Point(4, 22);
			this.page_Floor.Name = "page_Floor";
			this.page_Floor.Size = new System.Drawing.Size(465, 222);
			this.page_Floor.TabIndex = 2;
			this.page_Floor.Text = "楼板系统族";
			this.page_Floor.UseVisualStyleBackColor = true;
			// 
			// btnBirdCancel
			// 
			this.btnBirdCancel.Location = new System.Drawing.Point(389, 547);
			this.btnBirdCancel.Name = "btnBirdCancel";
			this.btnBirdCancel.Size = new System.Drawing.Size(75, 23);
			this.btnBirdCancel.TabIndex = 11;
			this.btnBirdCancel.Text = "取消";
			this.btnBirdCancel.UseVisualStyleBackColor = true;
			this.btnBirdCancel.Click += new System.EventHandler(this.btnBirdCancel_Click);
			// 
			// btnBirdOK
			// 
			this.btnBirdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnBirdOK.Location = new System.Drawing.Point(308, 547);
			this.btnBirdOK.Name = "btnBirdOK";
			this.btnBirdOK.Size = new System.Drawing.Size(75, 23);
			this.btnBirdOK.TabIndex = 12;
			this.btnBirdOK.Text = "确定";
			this.btnBirdOK.UseVisualStyleBackColor = true;
			this.btnBirdOK.Click += new System.EventHandler(this.btnBirdOK_Click);
			// 
			// groupBox_LastLevel
			// 
			this.groupBox_LastLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox_LastLevel.Controls.Add(this.cmbOtherLevel);
			this.groupBox_LastLevel.Controls.Add(this.rbtnBirdNoCase);
			this.groupBox_LastLevel.Controls.Add(this.rbtnBirdHaveCase);
			this.groupBox_LastLevel.Controls.Add(this.rbtnBirdEveryCase);
			this.groupBox_LastLevel.Location = new System.Drawing.Point(7, 253);
			this.groupBox_LastLevel.Name = "groupBox_LastLevel";
			this.groupBox_LastLevel.Size = new System.Drawing.Size(457, 67);
			this.groupBox_LastLevel.TabIndex = 6;
			this.groupBox_LastLevel.TabStop = false;
			this.groupBox_LastLevel.Text = "得到的带标高或者管径值是";
			// 
			// cmbOtherLevel
			// 
			this.cmbOtherLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOtherLevel.FormattingEnabled = true;
			this.cmbOtherLevel.Location = new System.Drawing.Point(277, 30);
			this.cmbOtherLevel.Name = "cmbOtherLevel";
			this.cmbOtherLevel.Size = new System.Drawing.Size(141, 20);
			this.cmbOtherLevel.TabIndex = 3;
			// 
			// rbtnBirdNoCase
			// 
			this.rbtnBirdNoCase.AutoSize = true;
			this.rbtnBirdNoCase.Location = new System.Drawing.Point(200, 30);
			this.rbtnBirdNoCase.Name = "rbtnBirdNoCase";
			this.rbtnBirdNoCase.Size = new System.Drawing.Size(71, 16);
			this.rbtnBirdNoCase.TabIndex = 2;
			this.rbtnBirdNoCase.TabStop = true;
			this.rbtnBirdNoCase.Text = "其他选项";
			this.rbtnBirdNoCase.UseVisualStyleBackColor = true;
			// 
			// rbtnBirdHaveCase
			// 
			this.rbtnBirdHaveCase.AutoSize = true;
			this.rbtnBirdHaveCase.Location = new System.Drawing.Point(125, 30);
			this.rbtnBirdHaveCase.Name = "rbtnBirdHaveCase";
			this.rbtnBirdHaveCase.Size = new System.Drawing.Size(59, 16);
			this.rbtnBirdHaveCase.TabIndex = 1;
			this.rbtnBirdHaveCase.TabStop = true;
			this.rbtnBirdHaveCase.Text = "套管";
			this.rbtnBirdHaveCase.UseVisualStyleBackColor = true;
			// 
			// rbtnBirdEveryCase
			// 
			this.rbtnBirdEveryCase.AutoSize = true;
			this.rbtnBirdEveryCase.Location = new System.Drawing.Point(14, 30);
			this.rbtnBirdEveryCase.Name = "rbtnBirdEveryCase";
			this.rbtnBirdEveryCase.Size = new System.Drawing.Size(95, 16);
			this.rbtnBirdEveryCase.TabIndex = 0;
			this.rbtnBirdEveryCase.TabStop = true;
			this.rbtnBirdEveryCase.Text = "管径等于套管";
			this.rbtnBirdEveryCase.UseVisualStyleBackColor = true;
			// 
			// gbSizeMerge
			// 
			this.gbSizeMerge.Controls.Add(this.cmbPoleType);
			this.gbSizeMerge.Controls.Add(this.cmbRoundValue);
			this.gbSizeMerge.Controls.Add(this.label6);
			this.gbSizeMerge.Controls.Add(this.label7);
			this.gbSizeMerge.Controls.Add(this.chkSizeCaseAccount);
			this.gbSizeMerge.Controls.Add(this.chkSizeMerge);
			this.gbSizeMerge.Controls.Add(this.lblSizeMerge);
			this.gbSizeMerge.Controls.Add(this.tbCasingOffset);
			this.gbSizeMerge.Controls.Add(this.chkSizeRemoveRepeat);
			this.gbSizeMerge.Location = new System.Drawing.Point(7, 402);
			this.gbSizeMerge.Name = "gbSizeMerge";
			this.gbSizeMerge.Size = new System.Drawing.Size(457, 139);
			this.gbSizeMerge.TabIndex = 2;
			this.gbSizeMerge.TabStop = false;
			this.gbSizeMerge.Text = "是否要处理";
			// 
			// cmbPoleType
			// 
			this.cmbPoleType.AllowEdit = true;
			this.cmbPoleType.DataSource = null;
			this.cmbPoleType.DisplayMember = "";
			this.cmbPoleType.DropDownWidth = 66;
			this.cmbPoleType.IsInt = WelviVio.Controls.NumberType.Ignore;
			this.cmbPoleType.IsNumber = WelviVio.Controls.InputSelection.Ignore;
			this.cmbPoleType.IsPositive = WelviVio.Controls.SymbolSelect.none;
			this.cmbPoleType.Location = new System.Drawing.Point(127, 102);
			this.cmbPoleType.Name = "cmbPoleType";
			this.cmbPoleType.SelectedIndex = -1;
			this.cmbPoleType.SelectedItem = null;
			this.cmbPoleType.Size = new System.Drawing.Size(68, 20);
			this.cmbPoleType.TabIndex = 17;
			// 
			// cmbRoundValue
			// 
			this.cmbRoundValue.AllowEdit = true;
			this.cmbRoundValue.DataSource = null;
			this.cmbRoundValue.DisplayMember = "";
			this.cmbRoundValue.DropDownWidth = 67;
			this.cmbRoundValue.IsInt = WelviVio.Controls.NumberType.integer;
			this.cmbRoundValue.IsNumber = WelviVio.Controls.InputSelection.number;
			this.cmbRoundValue.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.cmbRoundValue.Location = new System.Drawing.Point(315, 49);
			this.cmbRoundValue.Name = "cmbRoundValue";
			this.cmbRoundValue.SelectedIndex = -1;
			this.cmbRoundValue.SelectedItem = null;
			this.cmbRoundValue.Size = new System.Drawing.Size(69, 20);
			this.cmbRoundValue.TabIndex = 16;
			this.cmbRoundValue.textChanged += new WelviVio.Controls.SelectedIndexChanged(this.cmbRoundValue_TextChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(11, 105);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(53, 12);
			this.label6.TabIndex = 14;
			this.label6.Text = "套管开什么构件";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(232, 53);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(77, 12);
			this.label7.TabIndex = 6;
			this.label7.Text = "位置距离最低面";
			// 
			// chkSizeCaseAccount
			// 
			this.chkSizeCaseAccount.AutoSize = true;
			this.chkSizeCaseAccount.Checked = true;
			this.chkSizeCaseAccount.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSizeCaseAccount.Location = new System.Drawing.Point(12, 76);
			this.chkSizeCaseAccount.Name = "chkSizeCaseAccount";
			this.chkSizeCaseAccount.Size = new System.Drawing.Size(228, 16);
			this.chkSizeCaseAccount.TabIndex = 12;
			this.chkSizeCaseAccount.Text = "添加完套管后继续添加标高和套管偏差值";
			this.chkSizeCaseAccount.UseVisualStyleBackColor = true;
			// 
			// chkSizeMerge
			// 
			this.chkSizeMerge.AutoSize = true;
			this.chkSizeMerge.Checked = true;
			this.chkSizeMerge.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSizeMerge.Location = new System.Drawing.Point(12, 49);
			this.chkSizeMerge.Name = "chkSizeMerge";
			this.chkSizeMerge.Size = new System.Drawing.Size(120, 16);
			this.chkSizeMerge.TabIndex = 11;
			this.chkSizeMerge.Text = "将偏差值四舍五入到";
			this.chkSizeMerge.UseVisualStyleBackColor = true;
			// 
			// lblSizeMerge
			// 
			this.lblSizeMerge.AutoSize = true;
			this.lblSizeMerge.Location = new System.Drawing.Point(232, 26);
			this.lblSizeMerge.Name = "lblSizeMerge";
			this.lblSizeMerge.Size = new System.Drawing.Size(113, 12);
			this.lblSizeMerge.TabIndex = 8;
			this.lblSizeMerge.Text = "将套管放到管道几倍径";
			// 
			// tbCasingOffset
			// 
			this.tbCasingOffset.DecimalPlaces = -1;
			this.tbCasingOffset.Efficacious = -1;
			this.tbCasingOffset.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbCasingOffset.IsEmpty = false;
			this.tbCasingOffset.IsInputMinus = false;
			this.tbCasingOffset.IsInputPlus = false;
			this.tbCasingOffset.IsInt = WelviVio.Controls.NumberType.integer;
			this.tbCasingOffset.IsNumber = WelviVio.Controls.InputSelection.number;
			this.tbCasingOffset.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbCasingOffset.IsRecord = false;
			this.tbCasingOffset.IsRemoveZero = false;
			this.tbCasingOffset.Location = new System.Drawing.Point(127, 22);
			this.tbCasingOffset.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
			this.tbCasingOffset.Name = "tbCasingOffset";
			this.tbCasingOffset.Prefix = "";
			this.tbCasingOffset.Size = new System.Drawing.Size(68, 21);
			this.tbCasingOffset.TabIndex = 9;
			this.tbCasingOffset.TextChanged += new System.EventHandler(this.tbCasingOffset_TextChanged);
			// 
			// chkSizeRemoveRepeat
			// 
			this.chkSizeRemoveRepeat.AutoSize = true;
			this.chkSizeRemoveRepeat.Location = new System.Drawing.Point(12, 22);
			this.chkSizeRemoveRepeat.Name = "chkSizeRemoveRepeat";
			this.chkSizeRemoveRepeat.Size = new System.Drawing.Size(84, 16);
			this.chkSizeRemoveRepeat.TabIndex = 10;
			this.chkSizeRemoveRepeat.Text = "试图开洞和已有开洞交叠处或距离较近，导致开洞无法生成。";
			this.chkSizeRemoveRepeat.UseVisualStyleBackColor = true;
			// 
			// gbRange
			// 
			this.gbRange.Controls.Add(this.tbPoleaccount);
			this.gbRange.Controls.Add(this.lblSizePi);
			this.gbRange.Controls.Add(this.tbCombineTolerance);
			this.gbRange.Controls.Add(this.lble);
			this.gbRange.Location = new System.Drawing.Point(7, 329);
			this.gbRange.Name = "gbRange";
			this.gbRange.Size = new System.Drawing.Size(457, 67);
			this.gbRange.TabIndex = 1;
			this.gbRange.TabStop = false;
			this.gbRange.Text = "批量设计开洞";
			// 
			// tbPoleaccount
			// 
			this.tbPoleaccount.DecimalPlaces = -1;
			this.tbPoleaccount.Efficacious = -1;
			this.tbPoleaccount.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbPoleaccount.IsEmpty = false;
			this.tbPoleaccount.IsInputMinus = false;
			this.tbPoleaccount.IsInputPlus = false;
			this.tbPoleaccount.IsInt = WelviVio.Controls.NumberType.integer;
			this.tbPoleaccount.IsNumber = WelviVio.Controls.InputSelection.number;
			this.tbPoleaccount.IsPositive = WelviVio.Controls.SymbolSelect.positive;
			this.tbPoleaccount.IsRecord = false;
			this.tbPoleaccount.IsRemoveZero = false;
			this.tbPoleaccount.Location = new System.Drawing.Point(315, 30);
			this.tbPoleaccount.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
			this.tbPoleaccount.Name = "tbPoleaccount";
			this.tbPoleaccount.Prefix = "";
			this.tbPoleaccount.Size = new System.Drawing.Size(69, 21);
			this.tbPoleaccount.TabIndex = 5;
			this.tbPoleaccount.TextChanged += new System.EventHandler(this.tbPoleaccount_TextChanged);
			// 
			// lblSizePi
			// 
			this.lblSizePi.AutoSize = true;
			this.lblSizePi.Location = new System.Drawing.Point(232, 33);
			this.lblSizePi.Name = "lblSizePi";
			this.lblSizePi.Size = new System.Drawing.Size(77, 12);
			this.lblSizePi.TabIndex = 4;
			this.lblSizePi.Text = "批量和首页面一致";
			// 
			// tbCombineTolerance
			// 
			this.tbCombineTolerance.DecimalPlaces = -1;
			this.tbCombineTolerance.Efficacious = -1;
			this.tbCombineTolerance.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tbCombineTolerance.IsEmpty = false;
			this.tbCombineTolerance.IsInputMinus = false;
			this.tbCombineTolerance.IsInputPlus = false;
			this.tbCombineTolerance.IsInt = WelviVio.Controls.NumberType.integer;
			this.tbCombineTolerance.IsNumber = WelviVio.Controls.InputSelection.number;
			this.tbCombineTolerance.IsPositive = WelviVio.Controls.SymbolSelect.none;
			this.tbCombineTolerance.IsRecord = false;
			this.tbCombineTolerance.IsRemoveZero = false;
			this.tbCombineTolerance.Location = new System.Drawing.Point(126, 30);
			this.tbCombineTolerance.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
			this.tbCombineTolerance.Name = "tbCombineTolerance";
			this.tbCombineTolerance.Prefix = "";
			this.tbCombineTolerance.Size = new System.Drawing.Size(69, 21);
			this.tbCombineTolerance.TabIndex = 3;
			// 
			// lble
			// 
			this.lble.AutoSize = true;
			this.lble.Location = new System.Drawing.Point(12, 33);
			this.lble.Name = "lble";
			this.lble.Size = new System.Drawing.Size(77, 12);
			this.lble.TabIndex = 2;
			this.lble.Text = "洞与洞的相距几倍公差";
			// 
			// OpeningDesignSettingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(473, 578);
			this.Controls.Add(this.groupBox_LastLevel);
			this.Controls.Add(this.btnBirdOK);
			this.Controls.Add(this.btnBirdCancel);
			this.Controls.Add(this.gbSizeMerge);
			this.Controls.Add(this.gbRange);
			this.Controls.Add(this.tabControlJudgment);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpeningDesignSettingForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "设置";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OpeningDesignSettingForm_FormClosed);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OpeningDesignSettingForm_KeyDown);
			this.tabControlJudgment.ResumeLayout(false);
			this.groupBox_LastLevel.ResumeLayout(false);
			this.groupBox_LastLevel.PerformLayout();
			this.gbSizeMerge.ResumeLayout(false);
			this.gbSizeMerge.PerformLayout();
			this.gbRange.ResumeLayout(false);
			this.gbRange.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		/// <summary>
		/// Created in InitializeComponent like the other controls; it is read and written by
		/// setPublicData, getFormPublicData and SavePublicXml.
		/// </summary>
		private HYTextBox tbCasingOffset;
	}
}
