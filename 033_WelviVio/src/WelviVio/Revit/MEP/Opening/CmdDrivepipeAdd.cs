/*
 * Places wall-sleeve family instances where the selected pipes cross walls in the active model and
 * in its linked files. Execute requires a usable 3D view, loads the offer settings and the XML
 * size table, and shows a modeless dialog. It then repeats picks until a pick fails and the
 * dialog's selection mode has not changed. For each batch, DealSelectedPipes loads the chosen
 * family and resolves a size code per pipe. AddDrivepipe then removes that pipe's old sleeves and
 * places one instance per wall point on each qualifying wall. Each sleeve stores its pipe's id in
 * extensible storage, and m_drivepipeList caches the tagged sleeves so a rerun can find and
 * replace them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Assist;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using ZalreNor.WinForm;
using BraleZa;
using RevitOpeningTools;

namespace WelviVio.Revit.MEP.Opening;

[Transaction(TransactionMode.Manual)]
[Regeneration(RegenerationOption.Manual)]
public class CmdDrivepipeAdd : IExternalCommand
{
	/// <summary>
	/// Size table loaded in Execute; QueryDnclFromConfig looks up an Item by its 型号 attribute under
	/// the element named after the family.
	/// </summary>
	private XmlDocument m_xmlDoc;

	/// <summary>
	/// Set by DealSelectedPipes for the current batch and used by every PlaceDrivepipe call in that
	/// batch.
	/// </summary>
	private FamilySymbol m_familySymbol;

	/// <summary>
	/// Cache of sleeves that carry a pipe id: built by GetAllDrivepipe, added to by PlaceDrivepipe,
	/// removed from by DeleteExistDrivepipeOfPipe.
	/// </summary>
	private List<FamilyInstance> m_drivepipeList;

	/// <summary>
	/// Its dimension-type settings choose the Flex column that QueryDncl reads.
	/// </summary>
	private ConfigDataOperate.OfferConfigData m_offerData;

	/// <summary>
	/// Schema GUID string shared by ReadPipeIdFromXData and WritePipeIdToXData, and set in the
	/// static constructor.
	/// </summary>
	private static string s_key;

	[DllImport("user32.dll", EntryPoint = "SendMessageA")]
	public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
	{
		try
		{
			CmdViewType cmdViewType = CmdViewType.ThreeD;
			// If no usable 3D view can be set, the command stops with Failed before it loads any
			// file.
			if (SwitchView.SetUsableView(cmdViewType, cmdData) != Result.Succeeded)
			{
				return Result.Failed;
			}
			string configFilePath = ConfigDataOperate.InitConfigDataFile();
			m_offerData = new ConfigDataOperate.OfferConfigData(configFilePath);
			m_xmlDoc = new XmlDocument();
			m_xmlDoc.Load(Product.DataLocation + ContentTextLib.DrivepipeTypePath);
			WindowHandle owner = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
			DlgAddDrivepipe dlgAddDrivepipe = new DlgAddDrivepipe(owner);
			// Show rather than ShowDialog keeps the dialog open while the picks below run; Revit's
			// main window owns it when that window's handle is non-zero.
			if (owner.Handle != IntPtr.Zero) dlgAddDrivepipe.Show(owner); else dlgAddDrivepipe.Show();
			int wMsg = 7;
			SendMessage(owner.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
			UIDocument activeUIDocument = cmdData.Application.ActiveUIDocument;
			// Must run before the pick loop so that sleeves tagged in earlier sessions are already
			// in the cache for deletion.
			GetAllDrivepipe(activeUIDocument.Document);
			List<Pipe> allShuDovePipe = new List<Pipe>();
			// Each pass reads the dialog's current mode and type, so a change made in the dialog
			// applies from the next pick. A failed pick ends the loop unless the dialog raised
			// SelPipeTypeChange; in that case the flag is cleared and picking restarts in the new
			// mode.
			while (true)
			{
				if (SelectPipe(activeUIDocument, dlgAddDrivepipe.SelPipeType, allShuDovePipe))
				{
					DealSelectedPipes(cmdData.Application, dlgAddDrivepipe.DrivepipeType, allShuDovePipe);
				}
				else
				{
					if (!dlgAddDrivepipe.SelPipeTypeChange)
					{
						break;
					}
					dlgAddDrivepipe.SelPipeTypeChange = false;
				}
			}
			dlgAddDrivepipe.Close();
		}
		catch (Exception ex)
		{
			BelbeTec.Show(ex.Message);
			return Result.Failed;
		}
		return Result.Succeeded;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void GetAllDrivepipe(Document doc)
	{
		// The cache is rebuilt from scratch, keeping only the instances for which a pipe id can be
		// read.
		m_drivepipeList = new List<FamilyInstance>();
		List<Element> elementByClass = HYElementFilter.GetElementByClass(typeof(FamilyInstance), doc);
		foreach (Element item in elementByClass)
		{
			FamilyInstance familyInstance = item as FamilyInstance;
			if (ReadPipeIdFromXData(familyInstance) != null)
			{
				m_drivepipeList.Add(familyInstance);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool SelectPipe(UIDocument uiDoc, int nSelType, List<Pipe> allPipe)
	{
		try
		{
			// Cleared first so that pipes from the previous pass never carry over into this one.
			allPipe.Clear();
			PipeFilter pipeFilter = new PipeFilter();
			// A mode of 0 picks a single pipe; any other value uses rectangle selection, which can
			// return no pipes and so leave an empty batch.
			if (nSelType == 0)
			{
				Reference reference = uiDoc.Selection.PickObject(ObjectType.Element, pipeFilter, ContentTextLib.DrivepipePickmentDialog);
				Element element = uiDoc.Document.GetElement(reference);
				allPipe.Add(element as Pipe);
			}
			else
			{
				ICollection<Element> collection = uiDoc.Selection.PickElementsByRectangle(pipeFilter, ContentTextLib.DrivepipeRangePickmentDialog);
				foreach (Element item in collection)
				{
					allPipe.Add(item as Pipe);
				}
			}
		}
		catch
		{
			// Cancelling a pick throws, and any exception here becomes false, which Execute treats
			// as the signal to stop or switch mode.
			return false;
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void DealSelectedPipes(UIApplication uiApp, int nTypeIndex, List<Pipe> allPipe)
	{
		string familyName = Drivepipename(nTypeIndex);
		m_familySymbol = LoadFamily(uiApp, familyName);
		if (m_familySymbol == null)
		{
			return;
		}
		// Counted only in multi-pipe batches; a single pipe with no size entry is reported at once
		// with its DN name.
		int missingCount = 0;
		List<LinkFile> linkFiles = LinkFile.GetLinkFiles(uiApp.ActiveUIDocument.Document);
		foreach (Pipe item in allPipe)
		{
			Line l = RevitOpeningUtils.GetLineByMEPCurve(item);
			RevitDocumentExtension.GetHYEndPoint(l, 0);
			RevitDocumentExtension.GetHYEndPoint(l, 1);
			// The diameter is truncated to whole millimetres: 0.3281 ft gives 100.005 mm, which
			// becomes 100 and so DN100.
			int diameterMm = (int)AssistFunc.feetToMM(item.Diameter);
			string dncl = QueryDncl(familyName, diameterMm);
			if (dncl == null)
			{
				if (allPipe.Count == 1)
				{
					string sizeName = $"DN{diameterMm}";
					BelbeTec.Show(familyName + " 尺寸号\n" + sizeName + "\n缺少配置");
				}
				else
				{
					missingCount++;
				}
			}
			else
			{
				AddDrivepipe(uiApp, item, linkFiles, dncl);
			}
		}
		if (missingCount > 0)
		{
			BelbeTec.Show($"共{missingCount}个水管未添加穿引管。\n未添加原因：未找到对应尺寸的配置文件。");
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AddDrivepipe(UIApplication uiApp, Pipe pipe, List<LinkFile> arrLinkFile, string sDncl)
	{
		Document document = uiApp.ActiveUIDocument.Document;
		// The pipe's existing sleeves are deleted first, so rerunning on the same pipe replaces
		// its sleeves instead of adding more.
		DeleteExistDrivepipeOfPipe(document, pipe.Id);
		List<Wall> walls = RevitOpeningUtils.GetWallIntersectPipeInCurrentDoc(pipe, document);
		foreach (LinkFile linkFile in arrLinkFile)
		{
			// Each linked file is opened by its file name, and its walls are added to the same
			// list as the host's walls.
			Document linkDocument = uiApp.Application.OpenDocumentFile(linkFile.FileName);
			if (linkDocument != null)
			{
				walls.AddRange(RevitOpeningUtils.GetWallIntersectPipeInCurrentDoc(pipe, linkDocument));
			}
		}
		Line lineByMEPCurve = RevitOpeningUtils.GetLineByMEPCurve(pipe);
		XYZ direction = lineByMEPCurve.Direction;
		// The angle from the X axis to the pipe direction, measured about Z; a pipe running along
		// +Y gives π/2. It is used to rotate each sleeve about a vertical line.
		double angle = XYZ.BasisX.AngleOnPlaneTo(direction, XYZ.BasisZ);
		foreach (Wall wall in walls)
		{
			// Skips curtain walls, stacked walls, arc walls and any wall whose direction is more
			// than 0.0001 rad away from perpendicular to the pipe.
			if (wall.WallType.Kind != WallKind.Curtain && wall.WallType.Kind != WallKind.Stacked && (wall.Location as LocationCurve).Curve.GetType() != typeof(Arc) && !(Math.Abs(RevitOpeningUtils.GetWallDirection(wall).AngleTo(direction) - Math.PI / 2.0) > 0.0001))
			{
				// The sleeve height is fixed at 100 mm, converted to feet; the width is the wall
				// type's thickness.
				double height = AssistFunc.mmToFeet(100.0);
				double width = wall.WallType.Width;
				List<XYZ> wallPoints = RevitOpeningUtils.CalculateWallPoints(lineByMEPCurve, wall);
				foreach (XYZ point in wallPoints)
				{
					ElementId elementId = PlaceDrivepipe(document, point, height, width, angle, sDncl);
					// PlaceDrivepipe returns null after a rollback, so only sleeves that were
					// actually placed get tagged with the pipe id.
					if (elementId != null)
					{
						Element elem = document.GetElement(elementId);
						WritePipeIdToXData(elem, pipe.Id);
					}
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private FamilySymbol LoadFamily(UIApplication uiApp, string strFamilyName)
	{
		Document doc = uiApp.ActiveUIDocument.Document;
		return DbOpeningBase.LoadOpeningFamily(doc, strFamilyName);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private ElementId PlaceDrivepipe(Document doc, XYZ loc, double height, double width, double angle, string sDncl)
	{
		Document document = doc;
		// Each sleeve gets its own transaction, so one failure rolls back only that instance.
		Transaction transaction = new Transaction(document, "放置穿引管");
		transaction.Start();
		try
		{
			UnifiedModified.ActivateFamilySymbol(m_familySymbol);
			FamilyInstance drivepipe = document.Create.NewFamilyInstance(loc, m_familySymbol, document.ActiveView);
			document.Regenerate();
			drivepipe.GetParameter("宽度").Set(width);
			drivepipe.GetParameter("宽度1").Set(height);
			// Height is set 0.5 ft above the other value, so 100 mm (0.3281 ft) gives 0.8281 ft.
			drivepipe.GetParameter("Height").Set(height + 0.5);
			Line line = ObmeMexEx.HYGetUnBound(loc, XYZ.BasisZ);
			ElementTransformUtils.RotateElement(document, drivepipe.Id, line, angle);
			// The elevation is passed in metres: Z = 10 ft gives 3048 mm, which gives 3.048.
			AddDrivepipeFamilyShareParameter(document, drivepipe, AssistFunc.feetToMM(loc.Z) / 1000.0, sDncl);
			// Adding the sleeve to the cache lets a later rerun on the same pipe in this session
			// delete it.
			m_drivepipeList.Add(drivepipe);
			transaction.Commit();
			return drivepipe.Id;
		}
		catch
		{
			// A missing parameter or failed rotation rolls back this sleeve alone.
			transaction.RollBack();
		}
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void DeleteExistDrivepipeOfPipe(Document doc, ElementId pipeId)
	{
		// The deletion transaction is committed even when no sleeve matches.
		Transaction transaction = new Transaction(doc, "删除穿引管");
		transaction.Start();
		for (int i = 0; i < m_drivepipeList.Count; i++)
		{
			FamilyInstance drivepipe = m_drivepipeList[i];
			if (ReadPipeIdFromXData(drivepipe) == pipeId)
			{
				doc.Delete(drivepipe.Id);
				m_drivepipeList.Remove(drivepipe);
				// The index is stepped back after a removal so that the element shifted into slot
				// i is still checked.
				i--;
			}
		}
		transaction.Commit();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AddDrivepipeFamilyShareParameter(Document doc, FamilyInstance inst, double height, string sDncl)
	{
		try
		{
			// The instance's category id is used as the category that the shared parameters are
			// inserted for.
			BuiltInCategory nCategory = (BuiltInCategory)inst.Category.Id.IntegerValue;
			Dictionary<string, ParameterType> dictionary = new Dictionary<string, ParameterType>();
			// Only the parameters the instance lacks are queued, and the insert runs only when at
			// least one is missing.
			if (inst.GetParameter("预留孔标高") == null)
			{
				dictionary.Add("预留孔标高", ParameterType.Text);
			}
			if (inst.GetParameter("ConfigFileDimType") == null)
			{
				dictionary.Add("ConfigFileDimType", ParameterType.Text);
			}
			if (dictionary.Count > 0)
			{
				SharedParameter.InsertSharedParameter(doc, nCategory, "开洞数据属性, 设置IfcBuild", dictionary, false, true);
			}
			// The elevation is stored as text with four decimals, e.g. "3.0480".
			inst.GetParameter("预留孔标高").Set(height.ToString("0.0000"));
			inst.GetParameter("ConfigFileDimType").Set(sDncl);
			doc.Regenerate();
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private string Drivepipename(int nTypeIndex)
	{
		// Maps the dialog's type index to a family name; any index outside 0–7 falls back to
		// DFS穿引管.
		return nTypeIndex switch
		{
			0 => "DFS穿引管", 
			1 => "2DFS穿引管", 
			2 => "3DFS穿引管", 
			3 => "穿引管", 
			4 => "2穿引管", 
			5 => "3穿引管", 
			6 => "GLF穿引管", 
			7 => "3穿引管", 
			_ => "DFS穿引管", 
		};
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private string BordTypeFromConfig(string sDrivepipeName)
	{
		// Names containing DFS穿引管, including 2DFS and 3DFS, map to DFS穿引管; 2穿引管 and 3穿引管 map to
		// themselves. Every other name, such as 穿引管 or GLF穿引管, falls back to DFS穿引管.
		if (sDrivepipeName.Contains("DFS穿引管"))
		{
			return "DFS穿引管";
		}
		if (sDrivepipeName.Contains("2穿引管"))
		{
			return "2穿引管";
		}
		if (sDrivepipeName.Contains("3穿引管"))
		{
			return "3穿引管";
		}
		return "DFS穿引管";
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private string QueryDncl(string sDrivepipeName, int nSize)
	{
		// The Standard column applies to the names matched by none of the tests below, such as 穿引管
		// and 2穿引管.
		string dnclType = "Standard";
		// "2DFS穿引管" is tested before "DFS穿引管", which it also contains; "Flex" column number
		// is the settings enum plus one.
		if (sDrivepipeName.Contains("2DFS穿引管"))
		{
			dnclType = $"Flex{(int)m_offerData.InFlexWPDrivePipeDimType + 1}";
		}
		else if (sDrivepipeName.Contains("DFS穿引管"))
		{
			dnclType = $"Flex{(int)m_offerData.FlexWPDrivePipeDimType + 1}";
		}
		else if (sDrivepipeName.Contains("GLF穿引管"))
		{
			dnclType = $"Flex{(int)m_offerData.FlexSealDrivePipeDimType + 1}";
		}
		else if (sDrivepipeName.Contains("3穿引管"))
		{
			dnclType = $"Flex{(int)m_offerData.InFlexSealDrivePipeDimType + 1}";
		}
		string result = QueryDnclFromConfig(sDrivepipeName, nSize, dnclType);
		if (result == null)
		{
			return null;
		}
		// Plain DFS穿引管 gets a fixed prefix. Every other family gets bord__column__cell; for
		// example, 3穿引管 with the enum at 0 gives 3穿引管__Flex1__ followed by the cell.
		if (sDrivepipeName == "DFS穿引管")
		{
			return "DFS非柔性防水穿墙管" + result;
		}
		string bordType = BordTypeFromConfig(sDrivepipeName);
		return bordType + "__" + dnclType + "__" + result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private string QueryDnclFromConfig(string sDrivepipeName, int ndn, string sDnclType)
	{
		try
		{
			string sizeName = $"DN{ndn}";
			// The XPath has the form //family//Item[@型号='DN100'], and the attribute read is named
			// by the column; a missing node or attribute throws, which yields null.
			return m_xmlDoc.SelectSingleNode("//" + sDrivepipeName + "//Item[@型号='" + sizeName + "']").Attributes[sDnclType].Value;
		}
		catch
		{
			return null;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ElementId ReadPipeIdFromXData(Element elem)
	{
		ElementId result = null;
		Guid schemaGuid = new Guid(s_key);
		Schema schema = Schema.Lookup(schemaGuid);
		if (schema != null)
		{
			Entity entity = elem.GetEntity(schema);
			// The GUID comparison screens out an element that holds no entity for this schema.
			if (entity != null && entity.SchemaGUID == schemaGuid)
			{
				Field field = schema.GetField("PipeId");
				result = new ElementId(entity.Get<int>(field));
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void WritePipeIdToXData(Element elem, ElementId pipeId)
	{
		// Runs in its own transaction, opened after PlaceDrivepipe's transaction has committed.
		Transaction transaction = new Transaction(elem.Document);
		transaction.Start("记录水管ID");
		Guid guid = new Guid(s_key);
		Schema schema = Schema.Lookup(guid);
		// The schema is built with a single int field PipeId on the first write when it is not yet
		// registered.
		if (schema == null)
		{
			SchemaBuilder schemaBuilder = new SchemaBuilder(guid);
			schemaBuilder.SetSchemaName("PipeDrip");
			schemaBuilder.AddSimpleField("PipeId", typeof(int));
			schema = schemaBuilder.Finish();
		}
		Entity entity = new Entity(schema);
		Field field = schema.GetField("PipeId");
		// The id is stored as its integer value, which ReadPipeIdFromXData turns back into an
		// ElementId.
		entity.Set<int>(field, pipeId.IntegerValue);
		elem.SetEntity(entity);
		transaction.Commit();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	static CmdDrivepipeAdd()
	{
		s_key = "9c740052-ed6f-4285-8af0-f32292faf0c0";
	}
}
