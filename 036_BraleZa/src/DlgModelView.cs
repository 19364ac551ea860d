/*
 * Shows two checkbox trees of the active Revit document's model elements: one grouped by category,
 * then level, then element, and the other by level, then category, then element. ShowByCategory
 * and ShowByLevel each clear their tree and run a fixed list of collector searches. These fill one
 * shared two-level dictionary through GroupByCategory or GroupByLevel, and the tree is then built
 * from it with each element node checked when the element is visible in the active view.
 * Double-clicking an element node selects and shows it. setNodeElementVisible puts element ids in
 * es and a flag in vis before calling MakeRequest, so whatever handles the SetVisible request
 * reads those two public fields. The window position is saved to a temp file on closing and
 * restored on load, and GetInstance hands out one live form at a time.
 */
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace BraleZa
{
	public class DlgModelView : Form
	{
		/// <summary>
		/// Read only by GetHostLevel, which resolves the ElementId it holds to a Level name.
		/// </summary>
		private const BuiltInParameter HostBaseLevelParam = (BuiltInParameter)(-1007200);

		/// <summary>
		/// Read only by the grouping methods, and only for elements whose category id is -2001320.
		/// </summary>
		private const BuiltInParameter ScheduleOnlyLevelParam = (BuiltInParameter)(-1001383);

		/// <summary>
		/// Looked up on every element that has no GetHYLevel result; when present, the name it
		/// yields overrides any name found by the category checks before it.
		/// </summary>
		private const BuiltInParameter ScheduleLevelParam = (BuiltInParameter)(-1114000);

		/// <summary>
		/// Element ids gathered by setNodeElementVisible for a SetVisible request; this class only
		/// adds to the list.
		/// </summary>
		public System.Collections.Generic.List<ElementId> es;

		/// <summary>
		/// True when the node handed to setNodeElementVisible was checked, false when unchecked;
		/// set just before each SetVisible request.
		/// </summary>
		public bool vis;

		/// <summary>
		/// The one shared form; GetInstance replaces it only once it is null or disposed.
		/// </summary>
		private static DlgModelView m_instance;

		private UIApplication m_uiApp;

		private Document m_doc;

		/// <summary>
		/// Backing field for Request; created once in the constructor and never replaced, since the
		/// setter is private.
		/// </summary>
		private Request m_request;

		private IContainer components;

		public HcTriStateTreeView tvByCategory;

		private TabControl tc1;

		private TabPage tabPage1;

		private TabPage tabPage2;

		public HcTriStateTreeView tvByLevel;

		public Request Request
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_request;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				m_request = value;
			}
		}

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
		public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

		/// <summary>
		/// Used by the MouseLeave handler to post message 7 to the window whose handle
		/// ShowDlgApp._hWndRevit holds.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static DlgModelView GetInstance(UIApplication app)
		{
			if (m_instance == null || m_instance.IsDisposed)
			{
				m_instance = new DlgModelView(app);
			}
			return m_instance;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DlgModelView(UIApplication uiApp)
		{
			// Created before InitializeComponent so the list exists before any handler can run.
			es = new System.Collections.Generic.List<ElementId>();
			this.m_uiApp = uiApp;
			// Set here and refreshed by ShowByLevel before it reads this field, while
			// ShowByCategory and the double-click handlers reread the active document on each call.
			this.m_doc = uiApp.ActiveUIDocument.Document;
			InitializeComponent();
			Request = new Request();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DlgModelView_Load(object sender, EventArgs e)
		{
			// Must run in Load, before the form first appears, so that StartPosition and Location
			// take effect. Only the category tab (index 0, selected by default) is filled here;
			// the level tree stays empty until tc1 switches to it.
			LoadPosition();
			ShowByCategory();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetChildCheck(TreeNode selNode, bool chk)
		{
			System.Windows.Forms.TreeNodeCollection nodes = selNode.Nodes;
			if (nodes.Count <= 0)
			{
				return;
			}
			foreach (TreeNode item in nodes)
			{
				item.Checked = chk;
				SetChildCheck(item, chk);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetParentCheck(TreeNode e, bool chk)
		{
			e.Parent.Checked = chk;
			if (e.Parent.Parent != null)
			{
				SetParentCheck(e.Parent, chk);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DlgModelView_MouseLeave(object sender, EventArgs e)
		{
			// A form's MouseLeave also fires when the cursor moves onto a child control such as a
			// tree view. This test tells that case, where the form keeps focus, apart from the
			// cursor truly leaving the client area.
			if (!base.ClientRectangle.Contains(base.PointToClient(System.Windows.Forms.Cursor.Position)))
			{
				SendMessage(ShowDlgApp._hWndRevit.Handle, 7, System.IntPtr.Zero, System.IntPtr.Zero);
			}
			else
			{
				Focus();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void tvByLevel_AfterSelect(object sender, TreeViewEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void tvByCategory_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Only leaf nodes carry an Element tag; group nodes hold strings, so double-clicking
			// them does nothing. Elements hidden in the current active view are ignored; otherwise
			// the selection is replaced by this single element and the view is moved to show it.
			if (e.Node?.Tag is Element)
			{
				Element element = (Element)e.Node.Tag;
				View activeView = this.m_uiApp.ActiveUIDocument.Document.ActiveView;
				if (!element.IsHidden(activeView))
				{
					RevitVersionFuncs.ClearSelection(this.m_uiApp.ActiveUIDocument.Selection);
					RevitVersionFuncs.AddToSelection(this.m_uiApp.ActiveUIDocument.Selection, element);
					this.m_uiApp.ActiveUIDocument.ShowElements(element);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void tvByLevel_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Same behaviour as the category tree's double-click handler.
			if (e.Node?.Tag is Element)
			{
				Element element = (Element)e.Node.Tag;
				View activeView = this.m_uiApp.ActiveUIDocument.Document.ActiveView;
				if (!element.IsHidden(activeView))
				{
					RevitVersionFuncs.ClearSelection(this.m_uiApp.ActiveUIDocument.Selection);
					RevitVersionFuncs.AddToSelection(this.m_uiApp.ActiveUIDocument.Selection, element);
					this.m_uiApp.ActiveUIDocument.ShowElements(element);
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MakeRequest(RequestId request)
		{
			Request.Make(request);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void setNodeElementVisible(TreeNode tn)
		{
			if (!tn.Checked)
			{
				if (tn.Tag is Element)
				{
					es.Add(((Element)tn.Tag).Id);
					vis = false;
					MakeRequest(RequestId.SetVisible);
					return;
				}
				bool hasElementChild = false;
				foreach (TreeNode node in tn.Nodes)
				{
					if (node.Tag is Element)
					{
						es.Add(((Element)node.Tag).Id);
						hasElementChild = true;
					}
					else
					{
						setNodeElementVisible(node);
					}
				}
				if (!hasElementChild)
				{
					return;
				}
				vis = false;
				MakeRequest(RequestId.SetVisible);
			}
			else
			{
				if (tn.Tag is Element)
				{
					es.Add(((Element)tn.Tag).Id);
					vis = true;
					MakeRequest(RequestId.SetVisible);
					return;
				}
				bool hasElementChild = false;
				foreach (TreeNode node in tn.Nodes)
				{
					if (node.Tag is Element)
					{
						hasElementChild = true;
						es.Add(((Element)node.Tag).Id);
					}
					else
					{
						setNodeElementVisible(node);
					}
				}
				if (hasElementChild)
				{
					vis = true;
					MakeRequest(RequestId.SetVisible);
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tvByCategory_AfterSelect(object sender, TreeViewEventArgs e)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tvByLevel_AfterCheck(object sender, TreeViewEventArgs e)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ShowByCategory()
		{
			// Reads the active document on every call, so switching documents and rebuilding shows
			// the new one.
			Document document = this.m_uiApp.ActiveUIDocument.Document;
			tvByCategory.Nodes.Clear();
			// Maps category name to level name to elements; filled in place by every search below.
			System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> dictionary = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>>();
			// Each search appends to the same map, so an element matched by more than one search
			// appears more than once in the tree.
			SearchDocumentByCategory(dictionary, document, typeof(FamilyInstance));
			SearchDocumentByCategory(dictionary, document, typeof(AnalyticalModelSurface));
			SearchDocumentByCategory(dictionary, document, typeof(AnalyticalModel));
			SearchDocumentByCategory(dictionary, document, typeof(Wall));
			SearchDocumentByCategory(dictionary, document, typeof(Truss));
			SearchDocumentByCategory(dictionary, document, typeof(Floor));
			SearchDocumentByCategory(dictionary, document, typeof(Opening));
			SearchDocumentByCategory(dictionary, document, typeof(AreaLoad));
			SearchDocumentByCategory(dictionary, document, typeof(LineLoad));
			SearchDocumentByCategory(dictionary, document, typeof(Autodesk.Revit.DB.Electrical.CableTray));
			SearchDocumentByCategory(dictionary, document, typeof(Autodesk.Revit.DB.Mechanical.Duct));
			SearchDocumentByCategory(dictionary, document, typeof(FootPrintRoof));
			SearchDocumentByCategory(dictionary, document, typeof(Autodesk.Revit.DB.Plumbing.Pipe));
			SearchDocumentByCategory(dictionary, document, typeof(Autodesk.Revit.DB.Electrical.Conduit));
			SearchDocumentByCategory(dictionary, document, typeof(Autodesk.Revit.DB.Architecture.Railing));
			SearchDocumentByCategory(dictionary, document, typeof(CeilingAndFloor));
			// These two Type arguments come from RevitVersionFuncs rather than from a typeof
			// literal.
			SearchDocumentByCategory(dictionary, document, RevitVersionFuncs.GetWallFoundation());
			SearchDocumentByCategory(dictionary, document, typeof(Ceiling));
			SearchDocumentByCategory(dictionary, document, typeof(BeamSystem));
			// Stairs are collected by category instead of by class; this overload has no exception
			// handling.
			SearchDocumentByCategory(dictionary, document, BuiltInCategory.OST_Stairs);
			SearchDocumentByCategory(dictionary, document, RevitVersionFuncs.GetBoundaryConditionsType());
			SearchDocumentByCategory(dictionary, document, typeof(ImportInstance));
			SearchDocumentByCategory(dictionary, document, typeof(RevitLinkInstance));
			// The root is tagged with the title string, not an Element, so it never counts as an
			// element node.
			System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode();
			treeNode.Text = document.Title;
			treeNode.Tag = document.Title;
			treeNode.Checked = true;
			tvByCategory.Nodes.Add(treeNode);
			foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> item in dictionary)
			{
				string key = item.Key;
				System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode();
				treeNode2.Text = key;
				treeNode2.Tag = key;
				treeNode2.Checked = true;
				treeNode.Nodes.Add(treeNode2);
				foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<Element>> keyValuePair in item.Value)
				{
					string key2 = keyValuePair.Key;
					System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode();
					treeNode3.Text = key2;
					treeNode3.Tag = key2;
					treeNode3.Checked = true;
					treeNode2.Nodes.Add(treeNode3);
					foreach (Element element in keyValuePair.Value)
					{
						System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode();
						treeNode4.Text = $"名称: {element.Name} ID: {element.Id}";
						treeNode4.Tag = element;
						// The active view is read again for every element, and an element node is
						// checked only if the element is not hidden there.
						View activeView = this.m_uiApp.ActiveUIDocument.Document.ActiveView;
						treeNode4.Checked = !element.IsHidden(activeView);
						// Group nodes start checked and can only be unchecked, so a group stays
						// checked only when every element below it is visible. Example: a category
						// with wall A visible and wall B hidden ends with its level node, the
						// category and the root all unchecked.
						if (!treeNode4.Checked)
						{
							treeNode2.Checked = false;
							treeNode3.Checked = false;
							treeNode.Checked = false;
						}
						treeNode3.Nodes.Add(treeNode4);
					}
				}
			}
			// Expands everything, then collapses the root's direct children. The tree opens
			// showing only the top-level groups, and their inner groups are already expanded when
			// opened. Nodes[0] exists because the root is added even when the map is empty.
			tvByCategory.ExpandAll();
			foreach (System.Windows.Forms.TreeNode node in tvByCategory.Nodes[0].Nodes)
			{
				node.Collapse();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ShowByLevel()
		{
			this.m_doc = this.m_uiApp.ActiveUIDocument.Document;
			tvByLevel.Nodes.Clear();
			System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> dictionary = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>>();
			// This list leaves out Pipe and Conduit, which ShowByCategory includes, so those
			// elements appear only in the category tree.
			SearchDocumentByLevel(dictionary, m_doc, typeof(FamilyInstance));
			SearchDocumentByLevel(dictionary, m_doc, typeof(AnalyticalModelSurface));
			SearchDocumentByLevel(dictionary, m_doc, typeof(AnalyticalModel));
			SearchDocumentByLevel(dictionary, m_doc, typeof(Wall));
			SearchDocumentByLevel(dictionary, m_doc, typeof(Truss));
			SearchDocumentByLevel(dictionary, m_doc, typeof(Floor));
			SearchDocumentByLevel(dictionary, m_doc, typeof(Opening));
			SearchDocumentByLevel(dictionary, m_doc, typeof(AreaLoad));
			SearchDocumentByLevel(dictionary, m_doc, typeof(LineLoad));
			SearchDocumentByLevel(dictionary, m_doc, typeof(Autodesk.Revit.DB.Electrical.CableTray));
			SearchDocumentByLevel(dictionary, m_doc, typeof(Autodesk.Revit.DB.Mechanical.Duct));
			SearchDocumentByLevel(dictionary, m_doc, typeof(FootPrintRoof));
			SearchDocumentByLevel(dictionary, m_doc, typeof(Autodesk.Revit.DB.Architecture.Railing));
			SearchDocumentByLevel(dictionary, m_doc, typeof(CeilingAndFloor));
			SearchDocumentByLevel(dictionary, m_doc, RevitVersionFuncs.GetWallFoundation());
			SearchDocumentByLevel(dictionary, m_doc, typeof(Ceiling));
			SearchDocumentByLevel(dictionary, m_doc, typeof(BeamSystem));
			SearchDocumentByLevel(dictionary, m_doc, RevitVersionFuncs.GetBoundaryConditionsType());
			// This category search goes through the overload that catches and discards exceptions;
			// anything grouped before a failure stays in the map.
			SearchDocumentByLevel(dictionary, m_doc, BuiltInCategory.OST_Stairs);
			SearchDocumentByLevel(dictionary, m_doc, typeof(ImportInstance));
			SearchDocumentByLevel(dictionary, m_doc, typeof(RevitLinkInstance));
			System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode();
			treeNode.Text = m_doc.Title;
			treeNode.Tag = m_doc.Title;
			treeNode.Checked = true;
			tvByLevel.Nodes.Add(treeNode);
			// Level names are sorted in descending string order by the default culture-aware
			// comparer, not by elevation. For example, "Level 1", "Level 2" and "Level 10" come
			// out as "Level 2", "Level 10", "Level 1". Categories inside a level keep the order in
			// which they were first added.
			foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> item in (from n in dictionary
				orderby n.Key descending
				select n).ToList())
			{
				string key = item.Key;
				System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode();
				treeNode2.Text = key;
				treeNode2.Tag = key;
				treeNode2.Checked = true;
				treeNode.Nodes.Add(treeNode2);
				foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<Element>> keyValuePair in item.Value)
				{
					string key2 = keyValuePair.Key;
					System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode();
					treeNode3.Text = key2;
					treeNode3.Tag = key2;
					treeNode3.Checked = true;
					treeNode2.Nodes.Add(treeNode3);
					foreach (Element element in keyValuePair.Value)
					{
						System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode();
						treeNode4.Text = $"名称: {element.Name} ID: {element.Id}";
						treeNode4.Tag = element;
						View activeView = this.m_uiApp.ActiveUIDocument.Document.ActiveView;
						treeNode4.Checked = !element.IsHidden(activeView);
						// Same rule as the category tree: one hidden element unchecks its category
						// node, its level node and the root.
						if (!treeNode4.Checked)
						{
							treeNode3.Checked = false;
							treeNode2.Checked = false;
							treeNode.Checked = false;
						}
						treeNode3.Nodes.Add(treeNode4);
					}
				}
			}
			tvByLevel.ExpandAll();
			foreach (System.Windows.Forms.TreeNode node in tvByLevel.Nodes[0].Nodes)
			{
				node.Collapse();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SearchDocumentByCategory(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> mapCatToFam, Document myDoc, Type type)
		{
			System.Collections.Generic.IEnumerable<Element> elements = new FilteredElementCollector(myDoc).OfClass(type).WhereElementIsNotElementType();
			GroupByCategory(mapCatToFam, elements);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SearchDocumentByCategory(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> mapCatToFam, Document myDoc, BuiltInCategory category)
		{
			System.Collections.Generic.IEnumerable<Element> elements = new FilteredElementCollector(myDoc).OfCategory(category).WhereElementIsNotElementType();
			GroupByCategory(mapCatToFam, elements);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SearchDocumentByLevel(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> mapCatToFam, Document myDoc, Type type)
		{
			System.Collections.Generic.IEnumerable<Element> elements = new FilteredElementCollector(myDoc).OfClass(type).WhereElementIsNotElementType();
			GroupByLevel(mapCatToFam, elements);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SearchDocumentByLevel(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> mapCatToFam, Document myDoc, BuiltInCategory category)
		{
			try
			{
				System.Collections.Generic.IEnumerable<Element> elements = new FilteredElementCollector(myDoc).OfCategory(category).WhereElementIsNotElementType();
				GroupByLevel(mapCatToFam, elements);
			}
			catch
			{
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void GroupByLevel(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> mapCatToFam, System.Collections.Generic.IEnumerable<Element> fecs)
		{
			foreach (Element fec in fecs)
			{
				if (fec.Category == null)
				{
					continue;
				}
				string categoryName = fec.Category.Name;
				if (fec is ImportInstance)
				{
					categoryName = "CAD图纸";
				}
				else if (fec is RevitLinkInstance)
				{
					categoryName = "Revit模型";
				}
				else
				{
					categoryName = fec.Category.Name;
				}
				string levelName = "无标高";
				if (fec.GetHYLevel() != null)
				{
					levelName = ((Element)fec.GetHYLevel()).Name;
				}
				else
				{
					try
					{
						if (fec.Category.Id.IntegerValue == -2000120)
						{
							levelName = GetHostLevel(fec);
						}
						if (fec.Category.Id.IntegerValue == -2001320)
						{
							try
							{
								ElementId asElementId = fec.GetParameter(ScheduleOnlyLevelParam).AsElementId();
								// A non-Level target makes the as-cast yield null, and reading
								// Name then throws. The inner catch leaves levelName unchanged and
								// lets the ScheduleLevelParam check still run.
								levelName = ((Element)(fec.Document.GetElement(asElementId) as global::Autodesk.Revit.DB.Level)).Name;
							}
							catch
							{
							}
						}
						global::Autodesk.Revit.DB.Parameter parameter = fec.get_Parameter(ScheduleLevelParam);
						if (parameter != null)
						{
							// Resolves the id against the active document; both Show methods
							// collect from that same document.
							levelName = ((Element)((global::Autodesk.Revit.DB.Level)this.m_uiApp.ActiveUIDocument.Document.GetElement(parameter.AsElementId()))).Name;
						}
					}
					catch
					{
					}
				}
				// Nests level first, then category: adds to an existing list, creates the inner
				// list, or creates the whole inner dictionary, as needed.
				if (mapCatToFam.ContainsKey(levelName))
				{
					if (mapCatToFam[levelName].ContainsKey(categoryName))
					{
						mapCatToFam[levelName][categoryName].Add(fec);
						continue;
					}
					mapCatToFam[levelName].Add(categoryName, new System.Collections.Generic.List<Element> { fec });
				}
				else
				{
					System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>> dictionary = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>();
					dictionary.Add(categoryName, new System.Collections.Generic.List<Element> { fec });
					mapCatToFam.Add(levelName, dictionary);
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void GroupByCategory(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>> mapCatToFam, System.Collections.Generic.IEnumerable<Element> fecs)
		{
			foreach (Element fec in fecs)
			{
				if (fec.Category == null)
				{
					continue;
				}
				string categoryName = fec.Category.Name;
				if (fec is ImportInstance)
				{
					categoryName = "CAD图纸";
				}
				else if (fec is RevitLinkInstance)
				{
					categoryName = "Revit模型";
				}
				else
				{
					categoryName = fec.Category.Name;
				}
				string levelName = "无标高";
				if (fec.GetHYLevel() != null)
				{
					levelName = ((Element)fec.GetHYLevel()).Name;
				}
				else
				{
					try
					{
						if (fec.Category.Id.IntegerValue == -2000120)
						{
							levelName = GetHostLevel(fec);
						}
						if (fec.Category.Id.IntegerValue == -2001320)
						{
							try
							{
								ElementId asElementId = fec.GetParameter(ScheduleOnlyLevelParam).AsElementId();
								levelName = ((Element)(fec.Document.GetElement(asElementId) as global::Autodesk.Revit.DB.Level)).Name;
							}
							catch
							{
							}
						}
						global::Autodesk.Revit.DB.Parameter parameter = fec.get_Parameter(ScheduleLevelParam);
						if (parameter != null)
						{
							levelName = ((Element)((global::Autodesk.Revit.DB.Level)this.m_uiApp.ActiveUIDocument.Document.GetElement(parameter.AsElementId()))).Name;
						}
					}
					catch
					{
					}
				}
				if (mapCatToFam.ContainsKey(categoryName))
				{
					if (mapCatToFam[categoryName].ContainsKey(levelName))
					{
						mapCatToFam[categoryName][levelName].Add(fec);
						continue;
					}
					mapCatToFam[categoryName].Add(levelName, new System.Collections.Generic.List<Element> { fec });
				}
				else
				{
					System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>> dictionary = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Element>>();
					dictionary.Add(levelName, new System.Collections.Generic.List<Element> { fec });
					mapCatToFam.Add(categoryName, dictionary);
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private string GetHostLevel(Element el)
		{
			try
			{
				global::Autodesk.Revit.DB.ElementId asElementId = el.GetParameter(HostBaseLevelParam).AsElementId();
				if (null != asElementId)
				{
					return ((Element)(el.Document.GetElement(asElementId) as global::Autodesk.Revit.DB.Level)).Name;
				}
			}
			catch
			{
			}
			return "<未编辑>";
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tc1_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (tc1.SelectedIndex)
			{
			case 0:
				ShowByCategory();
				break;
			case 1:
				ShowByLevel();
				break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePosition()
		{
			string path = "";
			path += "\\tempPos";
			FileStream fileStream = new FileStream(System.IO.Path.GetTempPath() + path, System.IO.FileMode.Create);
			System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(fileStream);
			streamWriter.WriteLine(Location.X);
			streamWriter.WriteLine(Location.Y);
			streamWriter.Flush();
			streamWriter.Close();
			fileStream.Close();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool LoadPosition()
		{
			string path = "";
			path += "\\tempPos";
			string path2 = System.IO.Path.GetTempPath() + path;
			if (!System.IO.File.Exists(path2))
			{
				base.StartPosition = FormStartPosition.CenterScreen;
				return true;
			}
			base.StartPosition = FormStartPosition.Manual;
			FileStream fileStream = new FileStream(path2, System.IO.FileMode.Open);
			System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStream);
			streamReader.BaseStream.Seek(0L, System.IO.SeekOrigin.Begin);
			int x = Convert.ToInt32(streamReader.ReadLine());
			int y = Convert.ToInt32(streamReader.ReadLine());
			Location = new System.Drawing.Point(x, y);
			streamReader.Close();
			fileStream.Close();
			return true;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DlgModelView_FormClosing(object sender, FormClosingEventArgs e)
		{
			SavePosition();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void tabPage2_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\u001b')
			{
				Close();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tabPage1_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\u001b')
			{
				Close();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a docked TabControl holding the category tab at index 0 and the level tab at
		/// index 1, each with one docked checkbox HcTriStateTreeView. The event hookups here are
		/// what connect the handlers above: tab switching rebuilds trees, double-clicks select
		/// elements, Load and FormClosing restore and save the position, and MouseLeave manages
		/// focus.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(BraleZa.DlgModelView));
			this.tc1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tvByCategory = new HcTriStateTreeView();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tvByLevel = new HcTriStateTreeView();
			this.tc1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			base.SuspendLayout();
			this.tc1.Controls.Add(this.tabPage1);
			this.tc1.Controls.Add(this.tabPage2);
			this.tc1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tc1.Location = new System.Drawing.Point(0, 0);
			this.tc1.Name = "tc1";
			this.tc1.SelectedIndex = 0;
			this.tc1.Size = new System.Drawing.Size(224, 496);
			this.tc1.TabIndex = 1;
			this.tc1.SelectedIndexChanged += tc1_SelectedIndexChanged;
			this.tc1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(tabPage1_KeyPress);
			this.tabPage1.Controls.Add(this.tvByCategory);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(216, 470);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "按类别";
			this.tabPage1.UseVisualStyleBackColor = true;
			this.tvByCategory.CheckBoxes = true;
			this.tvByCategory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvByCategory.Location = new System.Drawing.Point(3, 3);
			this.tvByCategory.Name = "tvByCategory";
			this.tvByCategory.Size = new System.Drawing.Size(210, 464);
			this.tvByCategory.TabIndex = 0;
			this.tvByCategory.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(tvByCategory_AfterSelect);
			this.tvByCategory.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(tvByCategory_AfterSelect);
			this.tvByCategory.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(tvByCategory_NodeMouseDoubleClick);
			this.tabPage2.Controls.Add(this.tvByLevel);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(216, 470);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "按标高";
			this.tabPage2.UseVisualStyleBackColor = true;
			this.tvByLevel.CheckBoxes = true;
			this.tvByLevel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvByLevel.Location = new System.Drawing.Point(3, 3);
			this.tvByLevel.Name = "tvByLevel";
			this.tvByLevel.Size = new System.Drawing.Size(210, 464);
			this.tvByLevel.TabIndex = 1;
			this.tvByLevel.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(tvByLevel_AfterCheck);
			this.tvByLevel.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(tvByLevel_AfterSelect);
			this.tvByLevel.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(tvByLevel_NodeMouseDoubleClick);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(224, 496);
			base.Controls.Add(this.tc1);
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DlgModelView";
			base.ShowInTaskbar = false;
			this.Text = "模型视图";
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(DlgModelView_FormClosing);
			base.Load += new System.EventHandler(DlgModelView_Load);
			base.KeyPress += new System.Windows.Forms.KeyPressEventHandler(tabPage2_KeyPress);
			base.MouseLeave += new System.EventHandler(DlgModelView_MouseLeave);
			this.tc1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
