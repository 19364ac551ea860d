/*
 * Lets the user link parametric family entries to legend groups and saves those links as a mapping
 * XML file. On load it reads the saved mappings and the legend file, then builds mFamList: one
 * FamilyData per family from SpaceFamilyDataReader, each carrying its stored legend name. It then
 * fills the family tree and the legend tree and creates four Previewer panels that draw the
 * selected legend's right, top, left and bottom links. Choosing a family shows its picture and
 * current legend; "选择图例" widens the form to show the legend tree, and "映射" records the chosen
 * legend in both mFamList and mMappingDatas. The mapping list is written back to disk only when
 * the form closes.
 */
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SystemDiagramNew.SystemDiagramLegend.DataDefine;
using Autodesk.Revit.UI;
using WelviVio.DataModel;
using Assist;

namespace SystemDiagramNew.SystemDiagramLegend
{

	public class LegendMappingForm : Form
	{
		/// <summary>
		/// The three lists start empty and are filled in LegendMappingForm_Load, not here, so no
		/// tree or lookup has data before the form loads.
		/// </summary>
		public LegendMappingForm(Autodesk.Revit.UI.ExternalCommandData cmdData)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			mFamList = new List<FamilyData>();
			mLegendGroupList = new List<LegendGroup>();
			mMappingDatas = new List<MappingData>();
			this.mCommandData = cmdData;
		}

		/// <summary>
		/// The order matters: mappings must be read before AllLoadSymbol copies legend names into
		/// FamilyData, legends before InitPreviewer builds the legend tree from mLegendGroupList,
		/// and mFamList must be complete before LoadComplete looks each tree node up in it.
		/// </summary>
		private void LegendMappingForm_Load(object sender, EventArgs e)
		{
			InitLegendMappingData();
			AllLoadLegend();
			AllLoadSymbol();
			InitPreviewer();
			LoadComplete();
		}
		/// <summary>
		/// Runs on every close, whether by the close button or the Cancel key, so any mapping
		/// confirmed during the session is saved.
		/// </summary>
		private void LegendMappingForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			UpdateLegendMappingXMLFile();
		}

		/// <summary>
		/// One entry per family file name, built once at load; its LegendName is what decides the
		/// tree icon and the legend shown for a family.
		/// </summary>
		private readonly List<FamilyData> mFamList;
		/// <summary>
		/// Set when a family with a known legend is selected in DrawSelectedItem.
		/// </summary>
		private LegendGroup mCurrentLegendGroup;
		private List<LegendGroup> mLegendGroupList;
		/// <summary>
		/// Each of the four previewers draws one link of the selected legend; its index (1 to 4) is
		/// the WParam that DefWndProc uses to tell them apart.
		/// </summary>
		private Previewer mHoriDownLinkPreviewer;
		private Previewer mVertSendLinkPreviewer;
		private Previewer mVertTurnLinkPreviewer;
		private Previewer mHoriUpLinkPreviewer;
		/// <summary>
		/// Family-name to legend-name pairs, read from and written back to the mapping XML file; it
		/// is the persisted form of the LegendName values in mFamList.
		/// </summary>
		private List<MappingData> mMappingDatas;
		private Autodesk.Revit.UI.ExternalCommandData mCommandData;
		
		private System.ComponentModel.IContainer components;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpFamily;
		private System.Windows.Forms.Label lblLegendCaption;
		private System.Windows.Forms.PictureBox picPreview;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpLegend;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnConfirm;
		private System.Windows.Forms.ImageList imageListTree;
		private System.Windows.Forms.Panel pnlRightLink;
		private System.Windows.Forms.TreeView treeLegend;
		private System.Windows.Forms.TreeView treeFamily;
		private System.Windows.Forms.Label lblLegendName;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.TextBox txtFind;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpLegendPreview;
		private System.Windows.Forms.Label lblBottomLink;
		private System.Windows.Forms.Label lblLeftLink;
		private System.Windows.Forms.Label lblTopLink;
		private System.Windows.Forms.Label lblRightLink;
		private System.Windows.Forms.Panel pnlBottomLink;
		private System.Windows.Forms.Panel pnlLeftLink;
		private System.Windows.Forms.Panel pnlTopLink;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpPreview;
		private System.Windows.Forms.Button btnSelectLegend;
		private System.Windows.Forms.Button btnCancelSelect;
		private System.Windows.Forms.TextBox txtFamilyName;
		
		
		/// <summary>
		/// 加载参数化构件
		/// </summary>
		private void AllLoadSymbol()
		{
			// Categories are read in the same order LoadComplete later uses for the tree groups,
			// though lookups between the two go by name, not position.
			LoadMoveLegendSymbol(SpaceFamilyDataReader.TNT_HOT);
			LoadMoveLegendSymbol(SpaceFamilyDataReader.TNT_COLD);
			// The TNT_TEXT category holds water tanks, which the reader returns as
			// ListItemWaterTank records, so it needs its own loader.
			LoadMoveWaterTank(SpaceFamilyDataReader.TNT_TEXT);
			LoadMoveLegendSymbol(SpaceFamilyDataReader.TNT_VALVE);
			LoadMoveLegendSymbol(SpaceFamilyDataReader.TNT_SANITARY);
			LoadMoveLegendSymbol(SpaceFamilyDataReader.TNT_SPRINKLER);
		}
		private void LoadMoveLegendSymbol(string symbolType)
		{
			SpaceFamilyDataReader spr = new SpaceFamilyDataReader();
			// Each summary item carries a numeric id in Tag; int.Parse throws if a Tag is not an
			// integer, which aborts the whole load.
			foreach (WelviVio.LIB.ListItem item in spr.GetAllNameAndImage(symbolType))
			{
				string name = "";
				Image preview = null;
				// The detail list is scanned for two fields: FD_IMAGE gives a picture path and
				// FD_NAME a family file path; other fields are ignored.
				foreach (WelviVio.LIB.ListItem listItem in spr.GetInfoById(symbolType, int.Parse(item.Tag.ToString())))
				{
					if (listItem.Name == SpaceFamilyDataReader.FD_IMAGE)
					{
						if (File.Exists(listItem.Value))
							preview = new Bitmap(listItem.Value);
					}
					else if (listItem.Name == SpaceFamilyDataReader.FD_NAME)
					{
						name = FullFilePathToFileName(listItem.Value);
					}
				}
				// The first mapping whose FamilyName equals the shortened name supplies the
				// legend; with no match the legend name stays "", which the rest of the form
				// treats as unmapped.
				int mappingDataIndex = mMappingDatas.FindIndex(x => x.FamilyName.CompareTo(name) == 0);
				string legName = "";
				if (mappingDataIndex != -1)
					legName = mMappingDatas[mappingDataIndex].LegendName;
				FamilyData fd = new FamilyData(name, preview, legName);
				this.mFamList.Add(fd);
			}
		}
		private void LoadMoveWaterTank(string symbolType)
		{
			SpaceFamilyDataReader spr = new SpaceFamilyDataReader();
			foreach (WelviVio.LIB.ListItemWaterTank item in spr.GetAllWaterTank(symbolType))
			{
				string name;
				Image preview = null;
				// As in LoadMoveLegendSymbol, a missing image file leaves the preview empty.
				if (File.Exists(item.image))
					preview = new Bitmap(item.image);
				// Shortened the same way as in LoadMoveLegendSymbol, so tank names match both
				// mapping entries and tree node texts.
				name = FullFilePathToFileName(item.name);
				int mappingDataIndex = mMappingDatas.FindIndex(x => x.FamilyName.CompareTo(name) == 0);
				string legName = "";
				if (mappingDataIndex != -1)
					legName = mMappingDatas[mappingDataIndex].LegendName;
				FamilyData fd = new FamilyData(name, preview, legName);
				this.mFamList.Add(fd);
			}
		}
		/// <summary>
		/// 加载图例
		/// </summary>
		private void AllLoadLegend()
		{
			// Replaces the whole legend list with what the legend data file holds.
			string path = LegendInfoFilePathKit.LegendDataFilePath();

			mLegendGroupList = XMLKit.ReadLegendXMLFile(path);
		}
		private void InitLegendMappingData()
		{
			string path = LegendInfoFilePathKit.LegendMappingInfoFilePath();
			// Must run before AllLoadSymbol, whose lookups read this list.
			mMappingDatas = XMLKit.ReadMappingFile(path);
		}
		/// <summary>
		/// 更新映射表
		/// </summary>
		private void UpdateLegendMappingXMLFile()
		{
			string path = LegendInfoFilePathKit.LegendMappingInfoFilePath();
			// When no mapping file exists yet, a template is copied into place first; if that copy
			// fails, TryCopy ignores the error and WriteMappingFile is still called.
			if (!File.Exists(path))
			{
				String sourcePath = AssistFunc.GetAppRootPath() + @"\Template\FamilyParamInfo.xml";
				TryCopy(sourcePath, path);
			}
			XMLKit.WriteMappingFile(path, mMappingDatas);
		}

		/// <summary>
		/// Any exception from File.Copy is swallowed, including when the source template is missing
		/// or the destination already exists.
		/// </summary>
		private void TryCopy(String sourcePath, String destPath)
		{
			try
			{
				File.Copy(sourcePath, destPath);
			}
			catch (Exception) { }
		}
		/// <summary>
		/// 加载树
		/// </summary>
		private void LoadComplete()
		{
			// Image index 2 is folder.png in imageListTree; 0 is family.png and 1 is mapped.png,
			// so group nodes show a folder and leaf nodes show whether a family has a legend.
			treeFamily.ImageList = imageListTree;
			TreeNode root = new TreeNode("参数化预览");
			root.ImageIndex = 2;
			root.SelectedImageIndex = 2;
			LoadTheSymbol(root, SpaceFamilyDataReader.TNT_HOT, "热水设施/Hot Water Fixtures");
			LoadTheSymbol(root, SpaceFamilyDataReader.TNT_COLD, "冷水设施/Cold Water Fixtures");
			//加个水箱的族图例浏览
			LoadTheSymbolWaterTank(root, SpaceFamilyDataReader.TNT_TEXT, "水箱/WaterTank");
			LoadTheSymbol(root, SpaceFamilyDataReader.TNT_VALVE, "室内消火栓");
			LoadTheSymbol(root, SpaceFamilyDataReader.TNT_SANITARY, "阀件");
			LoadTheSymbol(root, SpaceFamilyDataReader.TNT_SPRINKLER, "喷头");
			treeFamily.Nodes.Add(root);
			root.Expand();
		}
		/// <summary>
		/// 加载族参数
		/// </summary>
		private void LoadTheSymbol(TreeNode root, string symbolType, string name)
		{
			TreeNode group = new TreeNode(name);
			group.ImageIndex = 2;
			group.SelectedImageIndex = 2;
			root.Nodes.Add(group);
			SpaceFamilyDataReader spr = new SpaceFamilyDataReader();
			// Each summary item becomes one leaf under the group node via LoadTheNode; an
			// exception from any item is rethrown and stops the tree load.
			foreach (WelviVio.LIB.ListItem item in spr.GetAllNameAndImage(symbolType))
			{
				try
				{
					LoadTheNode(group, spr, symbolType, item);
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
		}
		/// <summary>
		/// 加载水箱
		/// </summary>
		private void LoadTheSymbolWaterTank(TreeNode root, string symbolType, string name)
		{
			TreeNode group = new TreeNode(name);
			group.ImageIndex = 2;
			group.SelectedImageIndex = 2;
			root.Nodes.Add(group);
			SpaceFamilyDataReader spr = new SpaceFamilyDataReader();
			foreach (WelviVio.LIB.ListItemWaterTank item in spr.GetAllWaterTank(symbolType))
			{
				string name2;
				Image preview = null;
				if (File.Exists(item.image))
					preview = new Bitmap(item.image);
				name2 = FullFilePathToFileName(item.name);
				// Node text is the shortened name, and GetFamListIndexBySelected later finds the
				// family again by this exact text.
				int famListIndex = mFamList.FindIndex(x => x.Name.CompareTo(name2) == 0);
				// A tank whose name is not in mFamList ends the method, so no nodes are added for
				// tanks that come after it in the list.
				if (famListIndex == -1)
					return;
				int imageIndex = 0;
				// An empty LegendName keeps icon 0 (family.png); any other value uses icon 1
				// (mapped.png).
				if (mFamList[famListIndex].LegendName.CompareTo("") != 0)
					imageIndex = 1;
				TreeNode node = new TreeNode(name2);
				node.ImageIndex = imageIndex;
				node.SelectedImageIndex = imageIndex;
				group.Nodes.Add(node);
			}
		}
		/// <summary>
		/// 加载普通族
		/// </summary>
		private void LoadTheNode(TreeNode root, SpaceFamilyDataReader spr, string symbolType
		                         , WelviVio.LIB.ListItem item)
		{
			string name = "";
			Image preview = null;
			// Same field scan as LoadMoveLegendSymbol, so the name it yields matches the one
			// stored in mFamList.
			foreach (WelviVio.LIB.ListItem listItem in spr.GetInfoById(symbolType, int.Parse(item.Tag.ToString())))
			{
				if (listItem.Name == SpaceFamilyDataReader.FD_IMAGE)
				{
					if (File.Exists(listItem.Value))
						preview = new Bitmap(listItem.Value);
				}
				else if (listItem.Name == SpaceFamilyDataReader.FD_NAME)
				{
					name = FullFilePathToFileName(listItem.Value);
				}
			}
			// Families not found in mFamList get no node at all.
			int famListIndex = mFamList.FindIndex(x => x.Name.CompareTo(name) == 0);
			if (famListIndex == -1)
				return;
			int imageIndex = 0;
			if (mFamList[famListIndex].LegendName.CompareTo("") != 0)
				imageIndex = 1;
			TreeNode node = new TreeNode(name);
			node.ImageIndex = imageIndex;
			node.SelectedImageIndex = imageIndex;
			root.Nodes.Add(node);
		}
		private string FullFilePathToFileName(string oldName)
		{
			// Removes the folder and the last four characters: for "C:\fam\Tap.rfa" (length 14)
			// the last backslash is at 6, so the substring starts at 7 with length 14 - 6 - 5 = 3,
			// giving "Tap".
			int lastNamePos = oldName.LastIndexOf(@"\");
			// A value with no backslash is returned whole, extension included.
			if (lastNamePos == -1)
				return oldName;
			return oldName.Substring(lastNamePos + 1, oldName.Length - lastNamePos - 5);
		}
		/// <summary>
		/// 初始化图形预览
		/// </summary>
		private void InitPreviewer()
		{
			// Each previewer is placed over its panel's rectangle on the form: right panel gets
			// index 1, top 2, left 3 and bottom 4.
			mHoriDownLinkPreviewer = new Previewer(this, this.pnlRightLink.Left, pnlRightLink.Top
			                                       , pnlRightLink.Width, pnlRightLink.Height, 1);
			// All four previewers receive every mouse wheel event on the form.
			this.MouseWheel += new MouseEventHandler(mHoriDownLinkPreviewer.MouseWheel);

			
			mHoriUpLinkPreviewer = new Previewer(this, pnlTopLink.Left, pnlTopLink.Top
			                                     , pnlTopLink.Width, pnlTopLink.Height, 2);
			this.MouseWheel += new MouseEventHandler(mHoriUpLinkPreviewer.MouseWheel);
			mVertSendLinkPreviewer = new Previewer(this, pnlLeftLink.Left, pnlLeftLink.Top
			                                       , pnlLeftLink.Width, pnlLeftLink.Height, 3);
			this.MouseWheel += new MouseEventHandler(mVertSendLinkPreviewer.MouseWheel);
			mVertTurnLinkPreviewer = new Previewer(this, pnlBottomLink.Left, pnlBottomLink.Top
			                                       , pnlBottomLink.Width, pnlBottomLink.Height, 4);
			this.MouseWheel += new MouseEventHandler(mVertTurnLinkPreviewer.MouseWheel);
			
			DrawLegendType();
		}
		/// <summary>
		/// 绘制图例
		/// </summary>
		private void DrawLegendType()
		{
			// Groups legends by TheLegendKind in order of first appearance: kinds A, B, A give
			// [[A1, A2], [B1]], so each kind becomes one tree root.
			List<List<LegendGroup>> legends = new List<List<LegendGroup>>();
			foreach (LegendGroup item in mLegendGroupList)
			{
				bool isFound = false;
				for (int i = 0; i < legends.Count; i++)
				{
					List<LegendGroup> list = legends[i];
					if (list.Count == 0)
					{
						continue;
					}
					if (list[0].TheLegendKind == item.TheLegendKind)
					{
						legends[i].Add(item);
						isFound = true;
						break;
					}
				}
				if (isFound == false)
				{
					List<LegendGroup> temList = new List<LegendGroup>();
					temList.Add(item);
					legends.Add(temList);
				}
				
			}
			// Every inner list holds at least one item, so legendKinds[0] is always present; it
			// supplies the root caption.
			foreach (List<LegendGroup> legendKinds in legends)
			{
				LegendGroup legend = legendKinds[0];
				string name = GetLegendName(legend);
				TreeNode root = new TreeNode(name);
				treeLegend.Nodes.Add(root);
				foreach (LegendGroup item in legendKinds)
				{
					// Leaf text is the legend's TheName, which later selection and search match
					// against mLegendGroupList by exact name.
					TreeNode subRoot = new TreeNode(item.TheName);
					root.Nodes.Add(subRoot);
				}
			}
		}
		private string GetLegendName(LegendGroup legend)
		{
			string name = "";
			// Kinds not listed here get an empty caption.
			switch (legend.TheLegendKind)
			{
				case LegendKind.LK_Water:
					name = "水";
					break;
				case LegendKind.LK_ColdWater:
					name = "冷水";
					break;
				case LegendKind.LK_HotWater:
					name = "热水";
					break;
				case LegendKind.LK_Drain:
					name = "排出";
					break;
				case LegendKind.LK_Valves:
					name = "阀件";
					break;
				case LegendKind.LK_ApplianceText:
					name = "器具/文字";
					break;
				case LegendKind.LK_ArchSymbols:
					name = "建筑符号";
					break;
				case LegendKind.LK_SanitaryWare:
					name = "卫生器/设施";
					break;
				case LegendKind.LK_Hydrant:
					name = "室内消火栓";
					break;
				case LegendKind.LK_SprinklerHead:
					name = "喷头";
					break;
					
			}
			return name;
		}
		/// <summary>
		/// 族节点选择更改
		/// </summary>
		private void treeFamily_AfterSelect(object sender, TreeViewEventArgs e)
		{
			DrawSelectedItem();
		}
		/// <summary>
		/// 更改当前选择的图例
		/// </summary>
		private void DrawSelectedItem()
		{
			// Only a leaf node counts as a family; group nodes or no selection leave the preview
			// panels unchanged.
			TreeNode treeNode = this.treeFamily.SelectedNode;
			if (!IsTheFamilyCanSelect())
			{
				return;
			}
			// The highlight is painted by hand; treeFamily_BeforeSelect resets it when the
			// selection moves.
			treeNode.BackColor = Color.DodgerBlue;
			treeNode.ForeColor = Color.White;
			int famListIndex = GetFamListIndexBySelected();
			if (famListIndex == -1)
			{
				return;
			}
			FamilyData fd = mFamList[famListIndex];
			System.Drawing.Image preView = fd.Preview;
			txtFamilyName.Text = fd.Name;
			picPreview.Image = (Image)AssistFunc.ResizeImage((Bitmap)preView, picPreview.Width, picPreview.Height);
			// "" marks an unmapped family: the legend label is cleared and the legend tree has no
			// selection.
			if (fd.LegendName.CompareTo("") == 0)
			{
				lblLegendName.Text = "";
				treeLegend.SelectedNode = null;
				
				
			}
			else
			{
				int legendIndex = 0;
				// A stored legend name that no longer exists in the legend file is shown as
				// unmapped.
				legendIndex = mLegendGroupList
					.FindIndex(x => x.TheName.CompareTo(fd.LegendName) == 0);
				if (legendIndex == -1)
				{
					lblLegendName.Text = "";
					treeLegend.SelectedNode = null;
				}
				else
				{
					mCurrentLegendGroup = mLegendGroupList[legendIndex];
					lblLegendName.Text = mCurrentLegendGroup.TheName;
					// Selecting the matching legend node also fires treeLegend_AfterSelect, which
					// repaints the previews.
					treeLegend.SelectedNode = Find(mCurrentLegendGroup.TheName);
				}
			}
			this.Refresh();
			
		}

		private void treeLegend_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Repaints after the legend selection changes; DefWndProc reads the current legend
			// selection when it fills the previewers.
			this.Refresh();
			
		}
		/// <summary>
		/// Handles message 0x465 by giving one previewer the curves, text notes and fill regions of
		/// the selected legend; WParam 1 to 4 picks right, top, left or bottom link, matching the
		/// indices passed in InitPreviewer. Every other message goes to the base handler.
		/// </summary>
		protected override void DefWndProc(ref Message m)
		{
			
			
			const int PREVIEW1 = 0x465;
			switch (m.Msg)
			{
				case PREVIEW1:
					List<CurveInfo> curveInfoList = new List<CurveInfo>();
					List<TextNoteInfo> textNoteInfoList = new List<TextNoteInfo>();
					List<FillRegion> fillRegionInfoList = new List<FillRegion>();
					// -1 when no legend leaf is selected or its text matches no legend.
					int itemIndex = GetLegendGroupIndexBySelected();
					if (m.WParam.ToInt32() == 1)
					{
						if (itemIndex < 0)
						{
							// With no valid legend the previewer gets empty lists, so it has
							// nothing to draw.
							this.mHoriDownLinkPreviewer.Curves = curveInfoList;
							this.mHoriDownLinkPreviewer.TextNotes = textNoteInfoList;
							this.mHoriDownLinkPreviewer.FillRegions = fillRegionInfoList;
						}
						else
						{
							LegendGroup lMT = mLegendGroupList[itemIndex];
							
							this.mHoriDownLinkPreviewer.Curves = lMT.RightLink.CurveInfoList;
							this.mHoriDownLinkPreviewer.TextNotes = lMT.RightLink.TextNoteInfoList;
							this.mHoriDownLinkPreviewer.FillRegions = lMT.RightLink.FillRegionList;
							this.mHoriDownLinkPreviewer.DrawReferenceBox = true;
						}
					}
					else if (m.WParam.ToInt32() == 2)
					{
						if (itemIndex < 0)
						{
							this.mHoriUpLinkPreviewer.Curves = curveInfoList;
							this.mHoriUpLinkPreviewer.TextNotes = textNoteInfoList;
							this.mHoriUpLinkPreviewer.FillRegions = fillRegionInfoList;
						}
						else
						{
							LegendGroup lMT = mLegendGroupList[itemIndex];
							this.mHoriUpLinkPreviewer.Curves = lMT.TopLink.CurveInfoList;
							this.mHoriUpLinkPreviewer.TextNotes = lMT.TopLink.TextNoteInfoList;
							this.mHoriUpLinkPreviewer.FillRegions = lMT.TopLink.FillRegionList;
							this.mHoriUpLinkPreviewer.DrawReferenceBox = true;
						}
					}
					else if (m.WParam.ToInt32() == 3)
					{
						if (itemIndex < 0)
						{
							this.mVertSendLinkPreviewer.Curves = curveInfoList;
							this.mVertSendLinkPreviewer.TextNotes = textNoteInfoList;
							this.mVertSendLinkPreviewer.FillRegions = fillRegionInfoList;
						}
						else
						{

							
							LegendGroup lMT = mLegendGroupList[itemIndex];
							this.mVertSendLinkPreviewer.Curves = lMT.LeftLink.CurveInfoList;
							this.mVertSendLinkPreviewer.TextNotes = lMT.LeftLink.TextNoteInfoList;
							this.mVertSendLinkPreviewer.FillRegions = lMT.LeftLink.FillRegionList;
							this.mVertSendLinkPreviewer.DrawReferenceBox = true;
						}
					}
					else if (m.WParam.ToInt32() == 4)
					{
						if (itemIndex < 0)
						{
							this.mVertTurnLinkPreviewer.Curves = curveInfoList;
							this.mVertTurnLinkPreviewer.TextNotes = textNoteInfoList;
							this.mVertTurnLinkPreviewer.FillRegions = fillRegionInfoList;
						}
						else
						{
							
							LegendGroup lMT = mLegendGroupList[itemIndex];
							this.mVertTurnLinkPreviewer.Curves = lMT.BottomLink.CurveInfoList;
							this.mVertTurnLinkPreviewer.TextNotes = lMT.BottomLink.TextNoteInfoList;
							this.mVertTurnLinkPreviewer.FillRegions = lMT.BottomLink.FillRegionList;
							this.mVertTurnLinkPreviewer.DrawReferenceBox = true;
						}
					}
					
					break;
				default:
					base.DefWndProc(ref m);
					break;
			}
		}
		/// <summary>
		/// True only for a selected node with no children, i.e. a legend leaf rather than a kind
		/// root.
		/// </summary>
		private bool IsTheLegendGroupCanSelect()
		{
			TreeNode node = this.treeLegend.SelectedNode;
			if (node == null)
			{
				return false;
			}
			if (node.FirstNode != null)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Maps the selected leaf back to mLegendGroupList by exact name; duplicate names resolve
		/// to the first entry.
		/// </summary>
		private int GetLegendGroupIndexBySelected()
		{
			if (!IsTheLegendGroupCanSelect())
			{
				return -1;
			}
			string keyStr = treeLegend.SelectedNode.Text;
			return mLegendGroupList
				.FindIndex(x => x.TheName.CompareTo(keyStr) == 0);
			
		}
		/// <summary>
		/// Searches each root depth-first, root before children, and returns the first node whose
		/// text equals name, which may be a kind root if its caption is the same.
		/// </summary>
		private TreeNode Find(string name)
		{
			foreach (TreeNode node in treeLegend.Nodes)
			{
				TreeNode rs = FindTreeNode(node, name);
				if (rs != null)
				{
					return rs;
				}
			}
			return null;
		}
		private TreeNode FindTreeNode(TreeNode treeNode, string name)
		{
			if (treeNode == null)
			{
				return null;
			}
			if (treeNode.Text == name)
			{
				return treeNode;
			}
			TreeNode result = null;
			foreach (TreeNode subNote in treeNode.Nodes)
			{
				result = FindTreeNode(subNote, name);
				if (result != null)
				{
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Same leaf-only rule as the legend tree; an empty group with no children would also pass.
		/// </summary>
		private bool IsTheFamilyCanSelect()
		{
			TreeNode node = this.treeFamily.SelectedNode;
			if (node == null)
			{
				return false;
			}
			if (node.FirstNode != null)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Finds the family by exact node text; duplicates resolve to the first mFamList entry.
		/// </summary>
		private int GetFamListIndexBySelected()
		{
			
			if (!IsTheFamilyCanSelect())
			{
				return -1;
			}
			string keyStr = this.treeFamily.SelectedNode.Text;
			return mFamList
				.FindIndex(x => x.Name.CompareTo(keyStr) == 0);
		}

		private void btnParamFind_Click(object sender, EventArgs e)
		{
			


			// Searches roots and leaves of the legend tree for nodes whose text contains the
			// entered string; an empty string is found in every node, so every node matches.
			string str = txtFind.Text;
			List<TreeNode> treeNodes = new List<TreeNode>();
			foreach (TreeNode node in treeLegend.Nodes)
			{
				
				FindInTree(node, str, ref treeNodes);
			}
			// No match shows a message, one match is selected directly, and several open a list
			// dialog; cancelling that dialog leaves the selection as it was.
			if (treeNodes.Count == 0)
			{
				MessageBox.Show("找不到任何数据", "启动查找");
			}
			else if (treeNodes.Count == 1)
			{
				treeLegend.SelectedNode = treeNodes[0];
			}
			else
			{
				ListSearchLegendForm listForm = new ListSearchLegendForm(treeNodes);
				if (listForm.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				treeLegend.SelectedNode = listForm.SelectNode;
			}
		}
		
		

		private void FindInTree(TreeNode treeNode, string name, ref List<TreeNode> treeNodes)
		{
			if (treeNode == null)
			{
				return;
			}
			// IndexOf is case-sensitive.
			int pos = treeNode.Text.IndexOf(name);
			if (pos != -1)
			{
				treeNodes.Add(treeNode);
			}
			foreach (TreeNode subNote in treeNode.Nodes)
			{
				FindInTree(subNote, name, ref treeNodes);
			}
		}

		private void btnSelectLegend_Click(object sender, EventArgs e)
		{
			// The legend group sits at x = 434, just past the normal client width of 435, so
			// widening to 650 is what brings it into view; the family tree is disabled so the
			// chosen family cannot change while a legend is picked.
			this.Size = new Size(650, 573);
			btnClose.Location = new Point(545, 508);
			btnSelectLegend.Visible = false;
			grpFamily.Enabled = false;
		}
		
		private void btnCancelSelect_Click(object sender, EventArgs e)
		{
			// Reselects the stored legend for the current family, dropping any legend picked but
			// not confirmed, before shrinking the form back.
			DrawSelectedItem();
			this.Size = new Size(450, 573);
			
			btnClose.Location = new Point(352, 508);
			btnSelectLegend.Visible = true;
			grpFamily.Enabled = true;
		}
		private void treeFamily_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			// Clears the manual highlight from the node being left, so only the new selection is
			// painted by DrawSelectedItem.
			if (this.treeFamily.SelectedNode != null)
			{
				this.treeFamily.SelectedNode.BackColor = Color.White;
				this.treeFamily.SelectedNode.ForeColor = Color.Black;
			}
		}

		private void btnConfirm_Click(object sender, EventArgs e)
		{
			// Works only when a family leaf and a legend leaf are both selected; otherwise the
			// click does nothing.
			if (IsTheFamilyCanSelect() && IsTheLegendGroupCanSelect())
			{
				int groupIndex = GetLegendGroupIndexBySelected();
				LegendGroup mCurrentLegendGroup = mLegendGroupList[groupIndex];
				lblLegendName.Text = mCurrentLegendGroup.TheName;
				//修改族参数表
				int famListIndex = GetFamListIndexBySelected();
				if (famListIndex == -1)
				{
					return;
				}
				// The in-memory FamilyData is updated first, then the node icon, then the mapping
				// list that gets saved on close.
				mFamList[famListIndex].LegendName = mCurrentLegendGroup.TheName;
				FamilyData fd = mFamList[famListIndex];
				//重绘左边
				treeFamily.SelectedNode.ImageIndex = 1;
				treeFamily.SelectedNode.SelectedImageIndex = 1;
				//修改映射表
				int mappingListIndex = mMappingDatas.FindIndex(x => x.FamilyName.CompareTo(fd.Name) == 0);
				if (mappingListIndex == -1)
				{
					MappingData md = new MappingData(fd.Name, mCurrentLegendGroup.TheName);
					mMappingDatas.Add(md);
				}
				else
				{
					mMappingDatas[mappingListIndex].LegendName = mCurrentLegendGroup.TheName;
				}
				
				// Restores the narrow layout, matching btnCancelSelect_Click but without resetting
				// the legend selection.
				treeFamily.Select();
				this.Size = new Size(450, 573);
				
				btnClose.Location = new Point(352, 508);
				btnSelectLegend.Visible = true;
				grpFamily.Enabled = true;
			}
			
		}

		private void treeLegend_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LegendMappingForm));
			this.grpFamily = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.treeFamily = new System.Windows.Forms.TreeView();
			this.imageListTree = new System.Windows.Forms.ImageList(this.components);
			this.lblLegendName = new System.Windows.Forms.Label();
			this.btnConfirm = new System.Windows.Forms.Button();
			this.lblLegendCaption = new System.Windows.Forms.Label();
			this.picPreview = new System.Windows.Forms.PictureBox();
			this.grpLegend = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.treeLegend = new System.Windows.Forms.TreeView();
			this.btnCancelSelect = new System.Windows.Forms.Button();
			this.txtFind = new System.Windows.Forms.TextBox();
			this.btnFind = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.pnlRightLink = new System.Windows.Forms.Panel();
			this.lblRightLink = new System.Windows.Forms.Label();
			this.grpLegendPreview = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.lblBottomLink = new System.Windows.Forms.Label();
			this.lblLeftLink = new System.Windows.Forms.Label();
			this.lblTopLink = new System.Windows.Forms.Label();
			this.btnSelectLegend = new System.Windows.Forms.Button();
			this.pnlBottomLink = new System.Windows.Forms.Panel();
			this.pnlLeftLink = new System.Windows.Forms.Panel();
			this.pnlTopLink = new System.Windows.Forms.Panel();
			this.grpPreview = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.txtFamilyName = new System.Windows.Forms.TextBox();
			this.grpFamily.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
			this.grpLegend.SuspendLayout();
			this.grpLegendPreview.SuspendLayout();
			this.grpPreview.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpFamily
			// 
			this.grpFamily.Controls.Add(this.treeFamily);
			this.grpFamily.Location = new System.Drawing.Point(6, 5);
			this.grpFamily.Name = "grpFamily";
			this.grpFamily.Size = new System.Drawing.Size(249, 497);
			this.grpFamily.TabIndex = 2;
			this.grpFamily.TabStop = false;
			this.grpFamily.Text = "参数化族";
			// 
			// treeFamily
			// 
			this.treeFamily.HideSelection = false;
			this.treeFamily.ImageIndex = 0;
			this.treeFamily.ImageList = this.imageListTree;
			this.treeFamily.Location = new System.Drawing.Point(6, 15);
			this.treeFamily.Name = "treeFamily";
			this.treeFamily.SelectedImageIndex = 0;
			this.treeFamily.Size = new System.Drawing.Size(237, 476);
			this.treeFamily.TabIndex = 32;
			this.treeFamily.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeFamily_BeforeSelect);
			this.treeFamily.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeFamily_AfterSelect);
			// 
			// imageListTree
			// 
			this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
			this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTree.Images.SetKeyName(0, "family.png");
			this.imageListTree.Images.SetKeyName(1, "mapped.png");
			this.imageListTree.Images.SetKeyName(2, "folder.png");
			// 
			// lblLegendName
			// 
			this.lblLegendName.AutoSize = true;
			this.lblLegendName.Location = new System.Drawing.Point(74, 26);
			this.lblLegendName.Name = "lblLegendName";
			this.lblLegendName.Size = new System.Drawing.Size(65, 12);
			this.lblLegendName.TabIndex = 33;
			this.lblLegendName.Text = "未设置";
			// 
			// btnConfirm
			// 
			this.btnConfirm.Location = new System.Drawing.Point(24, 464);
			this.btnConfirm.Name = "btnConfirm";
			this.btnConfirm.Size = new System.Drawing.Size(69, 23);
			this.btnConfirm.TabIndex = 11;
			this.btnConfirm.Text = "映射";
			this.btnConfirm.UseVisualStyleBackColor = true;
			this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
			// 
			// lblLegendCaption
			// 
			this.lblLegendCaption.AutoSize = true;
			this.lblLegendCaption.Location = new System.Drawing.Point(9, 26);
			this.lblLegendCaption.Name = "lblLegendCaption";
			this.lblLegendCaption.Size = new System.Drawing.Size(59, 12);
			this.lblLegendCaption.TabIndex = 10;
			this.lblLegendCaption.Text = "图例名称：";
			// 
			// picPreview
			// 
			this.picPreview.BackColor = System.Drawing.Color.White;
			this.picPreview.Location = new System.Drawing.Point(9, 20);
			this.picPreview.Name = "picPreview";
			this.picPreview.Size = new System.Drawing.Size(150, 150);
			this.picPreview.TabIndex = 7;
			this.picPreview.TabStop = false;
			// 
			// grpLegend
			// 
			this.grpLegend.Controls.Add(this.txtFind);
			this.grpLegend.Controls.Add(this.btnCancelSelect);
			this.grpLegend.Controls.Add(this.treeLegend);
			this.grpLegend.Controls.Add(this.btnFind);
			this.grpLegend.Controls.Add(this.btnConfirm);
			this.grpLegend.Location = new System.Drawing.Point(434, 5);
			this.grpLegend.Name = "grpLegend";
			this.grpLegend.Size = new System.Drawing.Size(189, 497);
			this.grpLegend.TabIndex = 3;
			this.grpLegend.TabStop = false;
			this.grpLegend.Text = "图例";
			// 
			// treeLegend
			// 
			this.treeLegend.HideSelection = false;
			this.treeLegend.Location = new System.Drawing.Point(6, 15);
			this.treeLegend.Name = "treeLegend";
			this.treeLegend.Size = new System.Drawing.Size(176, 417);
			this.treeLegend.TabIndex = 31;
			this.treeLegend.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeLegend_BeforeSelect);
			this.treeLegend.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeLegend_AfterSelect);
			// 
			// btnCancelSelect
			// 
			this.btnCancelSelect.Location = new System.Drawing.Point(99, 464);
			this.btnCancelSelect.Name = "btnCancelSelect";
			this.btnCancelSelect.Size = new System.Drawing.Size(59, 23);
			this.btnCancelSelect.TabIndex = 34;
			this.btnCancelSelect.Text = "取消";
			this.btnCancelSelect.UseVisualStyleBackColor = true;
			this.btnCancelSelect.Click += new System.EventHandler(this.btnCancelSelect_Click);
			// 
			// txtFind
			// 
			this.txtFind.ImeMode = System.Windows.Forms.ImeMode.On;
			this.txtFind.Location = new System.Drawing.Point(47, 437);
			this.txtFind.Name = "txtFind";
			this.txtFind.Size = new System.Drawing.Size(89, 21);
			this.txtFind.TabIndex = 33;
			// 
			// btnFind
			// 
			this.btnFind.Location = new System.Drawing.Point(143, 435);
			this.btnFind.Name = "btnFind";
			this.btnFind.Size = new System.Drawing.Size(39, 23);
			this.btnFind.TabIndex = 32;
			this.btnFind.Text = "查找";
			this.btnFind.UseVisualStyleBackColor = true;
			this.btnFind.Click += new System.EventHandler(this.btnParamFind_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(352, 508);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(69, 23);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "关闭";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// pnlRightLink
			// 
			this.pnlRightLink.BackColor = System.Drawing.Color.White;
			this.pnlRightLink.Location = new System.Drawing.Point(267, 255);
			this.pnlRightLink.Name = "pnlRightLink";
			this.pnlRightLink.Size = new System.Drawing.Size(75, 75);
			this.pnlRightLink.TabIndex = 12;
			// 
			// lblRightLink
			// 
			this.lblRightLink.AutoSize = true;
			this.lblRightLink.Location = new System.Drawing.Point(45, 131);
			this.lblRightLink.Name = "lblRightLink";
			this.lblRightLink.Size = new System.Drawing.Size(23, 12);
			this.lblRightLink.TabIndex = 16;
			this.lblRightLink.Text = "右";
			// 
			// grpLegendPreview
			// 
			this.grpLegendPreview.Controls.Add(this.lblBottomLink);
			this.grpLegendPreview.Controls.Add(this.lblLegendCaption);
			this.grpLegendPreview.Controls.Add(this.lblLeftLink);
			this.grpLegendPreview.Controls.Add(this.lblLegendName);
			this.grpLegendPreview.Controls.Add(this.lblTopLink);
			this.grpLegendPreview.Controls.Add(this.btnSelectLegend);
			this.grpLegendPreview.Controls.Add(this.lblRightLink);
			this.grpLegendPreview.Location = new System.Drawing.Point(261, 205);
			this.grpLegendPreview.Name = "grpLegendPreview";
			this.grpLegendPreview.Size = new System.Drawing.Size(167, 297);
			this.grpLegendPreview.TabIndex = 34;
			this.grpLegendPreview.TabStop = false;
			this.grpLegendPreview.Text = "图例预览";
			// 
			// lblBottomLink
			// 
			this.lblBottomLink.AutoSize = true;
			this.lblBottomLink.Location = new System.Drawing.Point(115, 233);
			this.lblBottomLink.Name = "lblBottomLink";
			this.lblBottomLink.Size = new System.Drawing.Size(35, 12);
			this.lblBottomLink.TabIndex = 19;
			this.lblBottomLink.Text = "下";
			// 
			// lblLeftLink
			// 
			this.lblLeftLink.AutoSize = true;
			this.lblLeftLink.Location = new System.Drawing.Point(35, 233);
			this.lblLeftLink.Name = "lblLeftLink";
			this.lblLeftLink.Size = new System.Drawing.Size(35, 12);
			this.lblLeftLink.TabIndex = 18;
			this.lblLeftLink.Text = "左";
			// 
			// lblTopLink
			// 
			this.lblTopLink.AutoSize = true;
			this.lblTopLink.Location = new System.Drawing.Point(121, 129);
			this.lblTopLink.Name = "lblTopLink";
			this.lblTopLink.Size = new System.Drawing.Size(29, 12);
			this.lblTopLink.TabIndex = 17;
			this.lblTopLink.Text = "上";
			// 
			// btnSelectLegend
			// 
			this.btnSelectLegend.Location = new System.Drawing.Point(47, 264);
			this.btnSelectLegend.Name = "btnSelectLegend";
			this.btnSelectLegend.Size = new System.Drawing.Size(73, 23);
			this.btnSelectLegend.TabIndex = 36;
			this.btnSelectLegend.Text = "选择图例";
			this.btnSelectLegend.UseVisualStyleBackColor = true;
			this.btnSelectLegend.Click += new System.EventHandler(this.btnSelectLegend_Click);
			// 
			// pnlBottomLink
			// 
			this.pnlBottomLink.BackColor = System.Drawing.Color.White;
			this.pnlBottomLink.Location = new System.Drawing.Point(347, 350);
			this.pnlBottomLink.Name = "pnlBottomLink";
			this.pnlBottomLink.Size = new System.Drawing.Size(75, 75);
			this.pnlBottomLink.TabIndex = 15;
			// 
			// pnlLeftLink
			// 
			this.pnlLeftLink.BackColor = System.Drawing.Color.White;
			this.pnlLeftLink.Location = new System.Drawing.Point(268, 350);
			this.pnlLeftLink.Name = "pnlLeftLink";
			this.pnlLeftLink.Size = new System.Drawing.Size(75, 75);
			this.pnlLeftLink.TabIndex = 14;
			// 
			// pnlTopLink
			// 
			this.pnlTopLink.BackColor = System.Drawing.Color.White;
			this.pnlTopLink.Location = new System.Drawing.Point(346, 255);
			this.pnlTopLink.Name = "pnlTopLink";
			this.pnlTopLink.Size = new System.Drawing.Size(75, 75);
			this.pnlTopLink.TabIndex = 13;
			// 
			// grpPreview
			// 
			this.grpPreview.Controls.Add(this.txtFamilyName);
			this.grpPreview.Controls.Add(this.picPreview);
			this.grpPreview.Location = new System.Drawing.Point(261, 5);
			this.grpPreview.Name = "grpPreview";
			this.grpPreview.Size = new System.Drawing.Size(167, 193);
			this.grpPreview.TabIndex = 35;
			this.grpPreview.TabStop = false;
			this.grpPreview.Text = "族预览";
			// 
			// txtFamilyName
			// 
			this.txtFamilyName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtFamilyName.Location = new System.Drawing.Point(9, 174);
			this.txtFamilyName.Name = "txtFamilyName";
			this.txtFamilyName.ReadOnly = true;
			this.txtFamilyName.Size = new System.Drawing.Size(150, 14);
			this.txtFamilyName.TabIndex = 8;
			this.txtFamilyName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// LegendMappingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(435, 535);
			this.Controls.Add(this.pnlBottomLink);
			this.Controls.Add(this.pnlLeftLink);
			this.Controls.Add(this.grpPreview);
			this.Controls.Add(this.pnlTopLink);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.pnlRightLink);
			this.Controls.Add(this.grpLegend);
			this.Controls.Add(this.grpFamily);
			this.Controls.Add(this.grpLegendPreview);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LegendMappingForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "图例映射";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LegendMappingForm_FormClosing);
			this.Load += new System.EventHandler(this.LegendMappingForm_Load);
			this.grpFamily.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
			this.grpLegend.ResumeLayout(false);
			this.grpLegend.PerformLayout();
			this.grpLegendPreview.ResumeLayout(false);
			this.grpLegendPreview.PerformLayout();
			this.grpPreview.ResumeLayout(false);
			this.grpPreview.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// 族数据
		/// </summary>
		public class FamilyData
		{
			/// <summary>
			/// Copies the three values; Preview is a reference type, so both objects share one
			/// Image.
			/// </summary>
			public FamilyData(FamilyData orig)
			{
				Name = orig.Name;
				Preview = orig.Preview;
				LegendName = orig.LegendName;
			}
			/// <summary>
			/// Name and Preview are fixed after construction; only LegendName changes later, and ""
			/// means no legend.
			/// </summary>
			public FamilyData(String name, Image preview, string legendName)
			{
				Name = name;
				Preview = preview;
				LegendName = legendName;
			}
			/// <summary>
			/// 族文件名称
			/// </summary>
			public string Name { get; private set; }
			/// <summary>
			/// 族文件预览
			/// </summary>
			public Image Preview { get; private set; }
			/// <summary>
			/// 关联的图例名称
			/// </summary>
			public string LegendName { get; set; }
		}
	}
}
