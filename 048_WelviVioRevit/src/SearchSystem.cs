/*
 * Traces a Revit MEP network that starts from a picked curve element, a picked point or a
 * connector, and keeps the visited SearchNode objects in Nodes. Run records the start system's
 * class and name in SystemInfo, builds a root SearchNode, adds it to Nodes and asks it to search
 * onward. ConvertToSearchBranchSystem then copies the SearchNode tree (next, branch, second branch
 * and side branches) into an ElementNode tree. Save writes the system info, the filter and the
 * root node's XML to a file. The constructor must run first, because it sets the static current
 * document and linked documents in RevitUtility that the rest of the code shares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using ConnectorData = System.Collections.Generic.KeyValuePair<WelviVio.Revit.SearchNode, Autodesk.Revit.DB.Connector>;
using System.Windows.Forms;
using System.Xml.Linq;
using WelviVio.LIB;

namespace WelviVio.Revit
{
	/// <summary>
	/// Class and name of the system where tracing starts, read from either an element or a
	/// connector.
	/// </summary>
	public struct SystemInfo
	{
		public MEPSystemClassification SystemClass { get; set; }
		public string Name { get; set; }

		public SystemInfo(Element elem)
		{ 
			SystemClass = elem.GetSystemClass();
			Name = elem.GetSystemName();
		}
		public SystemInfo(Connector connector)
		{

			SystemClass = connector.GetSystemClass();
			Name = connector.GetSystemName();
		}

		/// <summary>
		/// Writes the two values as RootName and RootClass attributes on the given element,
		/// replacing any existing ones.
		/// </summary>
		public void Save(XElement xe)
		{
			xe.SetAttributeValue("RootName", this.Name);
			xe.SetAttributeValue("RootClass", this.SystemClass);
		}
	}

	public class SearchSystem
	{
		/// <summary>
		/// 设置调试日志记录状态。
		/// </summary>
		public static bool LogEnabled
		{
			// Static and backed by Log, so switching it affects every SearchSystem instance.
			get { return Log.Enabled; }
			set { Log.Enabled = value; }
		}


		public SearchSystemFilter Filter { get; set; } = SearchSystemFilter.ByName;
		public string ErrorMessage { get; protected set; }

		/// <summary>
		/// 当前Revit文档。为Revit自动追踪程序初始化时自动赋值。
		/// </summary>
		public UIDocument UIDocument { get; private set; }


		/// <summary>
		/// Replaced by each Run overload that reaches SearchNext, before the root node is built.
		/// </summary>
		public SystemInfo SystemInfo { get; set; }

		/// <summary>
		/// 根节点。
		/// </summary>
		public SearchNode RootNode { get; protected set; }


		/// <summary>
		/// 当前节点。
		/// </summary>
		public List<SearchNode> Nodes { get; set; } = null;

		/// <summary>
		/// Overwrites the static RevitUtility.CurrentUIDocument and LinkedDocuments, so a second
		/// instance for another document changes them for all instances.
		/// </summary>
		public SearchSystem(UIDocument uiDoc, SearchSystemFilter filter = SearchSystemFilter.ByName)
		{
			
			RevitUtility.CurrentUIDocument = uiDoc;
			this.UIDocument = uiDoc;
			this.Filter = filter;

			RevitUtility.LinkedDocuments = RevitUtility.GetLinkedDocuments(this.UIDocument.Document);
		}

		protected SelectedElement PickFirstElement(string prompt)
		{
			// A null or empty prompt falls back to the default picking prompt.
			string tele = string.IsNullOrEmpty(prompt) ? "单击要追踪的元件" : prompt;
			return RevitUtility.PickMEPCurve(this.UIDocument, tele);

		}

		public bool Run(string prompt = "")
		{
			this.ErrorMessage = string.Empty;

			return Run(this.PickFirstElement(prompt));
		}
		/// <summary>
		/// Traces once from each end point of the element's location curve. Because &amp;&amp;
		/// short-circuits, the second end is only traced if the first run succeeds. Nodes is not
		/// cleared between the runs, and RootNode and SystemInfo end up holding the second run's
		/// values. An element without a LocationCurve raises an exception inside the try, so false
		/// is returned.
		/// </summary>
		public bool RunAll(SelectedElement selEnt)
		{
			this.ErrorMessage = string.Empty;

			try
			{
				var pipe = selEnt.Element;
				var locationCurve = pipe.Location as LocationCurve;
				var line = locationCurve.Curve;
				var sss = new SelectedElement
				{
					Element = selEnt.Element,
					SelectedPoint = line.GetEndPoint(0)
				};
				var www = new SelectedElement
				{
					Element = selEnt.Element,
					SelectedPoint = line.GetEndPoint(1)
				};

				if (Run(sss) && Run(www))
				{ 
					return true;
				}
                else
				{
					return false;
				}
           
			}
			catch
			{ }
			return false;
		}
		public bool Run(SelectedElement selectedElement)
		{
			this.ErrorMessage = string.Empty;
			// A cancelled or empty pick returns false without setting ErrorMessage.
			if (selectedElement == null)
			{
				return false;
			}
			return Run(selectedElement.Element, selectedElement.SelectedPoint);
		}

		public bool Run(Element pickedElement, XYZ pickedPoint)
		{
			SystemInfo = new SystemInfo(pickedElement);
			RootNode = new SearchNode(this, pickedElement, pickedPoint);
			return SearchNext();
		}
		public bool Run(Connector connector)
		{
			this.ErrorMessage = string.Empty;

			if (connector == null)
			{
				return false;
			}
			this.SystemInfo = new SystemInfo(connector);

			this.RootNode = new SearchNode(this, connector);
			return this.SearchNext();
		}

		/// <summary>
		/// 查找下一个
		/// </summary>
		/// <returns></returns>
		private bool SearchNext()
		{
			Log.Info($"开始跟踪系统 {SystemInfo.Name}");
			Log.Info($"类型 {(int)SystemInfo.SystemClass}");
			if (RootNode == null)
			{
				ErrorMessage = "无法获取节点信息";
				return false;
			}
			
			// The result of Add is ignored, so a root whose Id is already in Nodes is still
			// searched.
			Add(RootNode);

			this.RootNode.System = this;
			try
			{
				RootNode.SearchNext();
				return true;
			}
			catch (Exception ex)
			{
				ErrorMessage = "管道查询出错：" + ex.Message;
				Log.Error(ErrorMessage);
				return false;
			}
		}

		/// <summary>
		/// Returns the first node, in Nodes order, that lacks either a previous or a next node and
		/// is a conduit, cable tray, pipe or duct. For example, for [elbow without next, pipe
		/// without previous] it returns the pipe. It returns null if no node matches, and it needs
		/// Nodes to be non-null.
		/// </summary>
		public SearchNode GetListRoot()
		{
			SearchNode listRoot = null;
			foreach (var item in Nodes)
			{
				var con = item;
				if (con.PreviousNode==null||con.NextNode==null )
				{
					var element = con.Element;
					if (element is Conduit || element is CableTray || element is Pipe || element is Duct)
					{
						listRoot = con;
						
						break;
					}
				}
				
			}

			return listRoot;
		}

		/// <summary>
		/// Needs a RootNode, so it is only valid after a Run that got past the null-root check.
		/// </summary>
		public ElementNode ConvertToSearchBranchSystem()
		{
			var elementNode = new ElementNode(RootNode.Element, RootNode.In);
			InitElementNode(elementNode, RootNode);

			// 加入 Next 集合。
			AddNextElementNode(RootNode, ref elementNode);

			// 加入 SubNode 集合。
			AddSubElementNodes(RootNode, ref elementNode);

			return elementNode;
		}

		/// <summary>
		/// 把本地的 <see cref="SearchNode.NextNode"/> 加入到目标节点的 <see cref="ElementNode.NextNode"/> 中。
		/// 在加入之前，需要过滤——无效的分支（包括弯管）、重复路径、跨管件路径。
		/// </summary>
		/// <returns></returns>
		protected bool AddNextElementNode(SearchNode previousOld, ref ElementNode previousNew)
		{
			// Links the copied node both ways through Next and Preview. Returns false when there
			// is no next node.
			var result = false;

			SearchNode nextOld = null;
			ElementNode nextNew = null;

			if (previousOld != null)
			{
				nextOld = previousOld.NextNode;

				if (nextOld != null)
				{
					nextNew = new ElementNode(nextOld.Element, nextOld.In);
					this.InitElementNode(nextNew, nextOld);
					previousNew.Next = nextNew;
					nextNew.Preview = previousNew;

					// A loop node is copied but not descended into, which stops the recursion from
					// cycling forever around a closed loop.
					if (!nextOld.IsLoop)
					{
						this.AddNextElementNode(nextOld, ref nextNew);
						this.AddSubElementNodes(nextOld, ref nextNew);
					}
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// 把本地的 <see cref="SearchNode.BranchNode"/> 和 <see cref="SearchNode.BranchSideNode"/> 加入到目标节点的 <see cref="ElementNode.SubElementNode"/> 中
		/// </summary>
		/// <remarks>
		/// 请参考 <see cref="SearchNode.AddBranchNode(SearchNode)"/>
		/// </remarks>
		protected bool AddSubElementNodes(SearchNode previousOld, ref ElementNode previousNew)
		{
			// Children are appended in a fixed order: BranchNode, then Branch2Node, then each
			// BranchSideNode. Returns true whenever previousOld is non-null, even if it has no
			// branches. BranchSideNode must not be null.
			var result = false;

			SearchNode branchOld = null;
			SearchNode branch2Old = null;
			ElementNode subNew = null;

			if (previousOld != null)
			{
				branchOld = previousOld.BranchNode;

				if (branchOld != null)
				{
					subNew = new ElementNode(branchOld.Element, branchOld.In);
					this.InitElementNode(subNew, branchOld);
					previousNew.SubElementNode.Add(subNew);

					if (!branchOld.IsLoop)
					{
						this.AddNextElementNode(branchOld, ref subNew);
						this.AddSubElementNodes(branchOld, ref subNew);
					}
				}

				branch2Old = previousOld.Branch2Node;

				if (branch2Old != null)
				{
					subNew = new ElementNode(branch2Old.Element, branch2Old.In);
					this.InitElementNode(subNew, branch2Old);
					previousNew.SubElementNode.Add(subNew);

					if (!branch2Old.IsLoop)
					{
						this.AddNextElementNode(branch2Old, ref subNew);
						this.AddSubElementNodes(branch2Old, ref subNew);
					}
				}

				if (previousOld.BranchSideNode.Count > 0)
				{
					foreach (var side in previousOld.BranchSideNode)
					{
						subNew = new ElementNode(side.Element, side.In);
						this.InitElementNode(subNew, side);
						previousNew.SubElementNode.Add(subNew);

						if (!side.IsLoop)
						{
							this.AddNextElementNode(side, ref subNew);
							this.AddSubElementNodes(side, ref subNew);
						}
					}
				}

				result = true;
			}

			return result;
		}

		/// <summary>
		/// Rebuilds SubConnectors in the order Side, Side2, then SideOther, and only when the list
		/// already exists. SideOther must not be null.
		/// </summary>
		protected void InitElementNode(ElementNode nodeNew, SearchNode nodeOld)
		{
			nodeNew.ConnectorIn = nodeOld.In;
			nodeNew.ConnectorOut = nodeOld.Out;

			if (nodeNew.SubConnectors != null)
			{
				nodeNew.SubConnectors.Clear();

				if (nodeOld.Side != null)
				{
					nodeNew.SubConnectors.Add(nodeOld.Side);
				}

				if (nodeOld.Side2 != null)
				{
					nodeNew.SubConnectors.Add(nodeOld.Side2);
				}

				if (nodeOld.SideOther.Count > 0)
				{
					foreach (var connector in nodeOld.SideOther)
					{
						nodeNew.SubConnectors.Add(connector);
					}
				}
			}
		}

		/// <summary>
		/// The first node creates the list. A node whose Id is already present is logged as a
		/// warning and rejected.
		/// </summary>
		public bool Add(SearchNode node)
		{
			if (node == null)
			{
				return false;
			}

			if (Nodes == null)
			{
				Nodes = new List<SearchNode>() { node };
				return true;
			}

			if (Contains(node))
			{
				Log.Warning($"重复的位置 {node.Id.IntegerValue}");
				return false;
			}

			Nodes.Add(node);
			return true;
		}

		public bool Contains(SearchNode node)
		{
			// Matches on SearchNode.Id, while GetNode matches on Element.Id.
			return Nodes != null && Nodes.Any(o => o.Id == node.Id);
		}

		public SearchNode GetNode(Element element)
		{
			return GetNode(element.Id);
		}
		public SearchNode GetNode(ElementId elementId)
		{
			// Returns the first match, or null when Nodes is null or nothing matches.
			return Nodes?.Find(o => o.Element.Id == elementId);
		}

		public bool IsLoop()
		{
			if (Nodes != null)
			{
				return Nodes.Any(o => o.IsLoop);
			}
			return false;
		}
		public IEnumerable<SearchNode> GetLoopNodes()
		{
			if (Nodes != null)
			{
				// Deferred query, so it reflects Nodes as they stand when it is enumerated.
				return Nodes.Where(o => o.IsLoop);
			}
			return Enumerable.Empty<SearchNode>();
		}
		public IEnumerable<Element> GetLoopElements()
		{
			return GetLoopNodes().Select(o => o.Element);
		}

		public bool Save()
		{
			// Falls back to the user's Documents\Revit folder when no working location is set.
			var dir = Product.WorkingLocation;

			if (string.IsNullOrEmpty(dir))
			{
				dir = Environment.ExpandEnvironmentVariables(@"%userprofile%\Documents\Revit");
			}

			// The name has the form <assembly name>.yyyyMMdd.HHmmss.xml, so two saves within the
			// same second write to the same file.
			var fileName = Path.Combine(dir, $"{Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location)}.{DateTime.Now.ToString("yyyyMMdd.HHmmss")}.xml");
			return this.Save(fileName);
		}

		public bool Save(string fileName)
		{
			// Creates the folder if it is missing. RootNode must be set; any failure is thrown
			// rather than returned as false.
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));

			var xe = new XElement("SearchBranchSystem");
			this.SystemInfo.Save(xe);
			xe.SetAttributeValue("Filter", this.Filter);
			xe.Add(this.RootNode.ToXElement());
			xe.Save(fileName);
			return true;
		}
	}

}
