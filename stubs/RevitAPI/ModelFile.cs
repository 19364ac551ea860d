// Stands in for Revit's RevitAPI.dll (opening a model): Revit reads .rvt files; this stand-in reads a small XML
// model into an in-memory Document instead (ModelFile.Load(path)).
//
// Format (lengths in feet, Revit's internal unit, unless <model units="mm">; angles in radians):
// <model title="Sample" path="C:\Projects\Sample.rvt" units="mm">
//   <element id="11" class="Level" name="Level 1" elevation="0"/>         (ModelFileSave writes it so too)
//   <element id="21" class="PipeType" name="Standard"/>                    (DuctType may have shape="Rectangular|Oval")
//     (a pipe/duct/tray/conduit type may hold <rule group="Elbows|Junctions|Crosses|Transitions" part="31"/>: its
//      routing preference, the fitting symbol new fittings of that group get)
//   <element id="22" class="PipingSystemType" name="Cold Water" classification="DomesticColdWater" abbreviation="J"/>
//   <element id="25" class="WallType" name="Generic 200" width="200"/>
//   <element id="28" class="ViewFamilyType" name="Drafting View" viewFamily="Drafting"/>
//   <element id="31" class="FamilySymbol" category="OST_PlumbingFixtures" family="Sink" name="Sink 600">
//     <connector domain="DomainPiping" shape="Round" x="0" y="300" z="0" dx="0" dy="1" dz="0" radius="10"/>
//     <box x1="-450" y1="-60" z1="0" x2="450" y2="60" z2="2100"/>   (the type's shape: a box, two corners; also its
//                                                                     instances' bounding box, else a foot cube)
//     <instanceParam name="Width" storage="Double"/>  (a parameter the family gives each instance placed)
//   </element>                                    (connector offsets/directions are in the family's own frame;
//                                                  width/height instead of radius for rectangular connectors;
//                                                  flow="In|Out" and system="<PipeSystemType>": the family's flow
//                                                  direction and system classification)
//   <element id="30" class="Family" name="Tap"><param name="FAMILY_CONTENT_PART_TYPE" storage="Integer" value="7"/></element>
//                                                 (before its types: a family carrying its part type, PartType's number,
//                                                  which its fittings answer, as Revit's families do)
//   <element id="101" class="Pipe" type="21" system="22" level="11" diameter="50">     (Duct: width/height, or diameter
//                                                    if its type is round; a duct has no parameter of the other shape;
//                                                    the size gives a straight run its solid, get_Geometry's answer)
//     <curve x1="0" y1="0" z1="3000" x2="5000" y2="0" z2="3000"/>          (add xm/ym/zm, a point on it, for an arc)
//     <param name="RBS_PIPE_COMMENTS_PARAM" value="riser"/>               (a BuiltInParameter name, or the number code
//                                                    casts, e.g. name="-1114394" storage="ElementId", or any user name;
//   </element>                                       storage="String|Double|Integer|ElementId", length="true" scales a
//                                                    Double by the model's units, readOnly="true")
//   <element id="201" class="FamilyInstance" type="31" level="11"><point x="0" y="0" z="0" rotation="0"/></element>
//                                                   (INSTANCE_ELEVATION_PARAM: the point's height above the level, unless
//                                                    a <param> gives it; <connector .../>s in it, in the model's frame, are
//                                                    its own, not its type's, as a fitting's; in a curve, taps after its ends)
//   <element class="Wall" type="25" level="11" height="3000"><curve .../></element>
//   <element class="Room" level="11" name="Kitchen" number="101">               (also Space)
//     <loop><pt x="0" y="0" element="121"/><pt .../>...</loop>        (element: what bounds the side from this point;
//                                                                     z: else the level's elevation)
//   </element>
//   <element class="FilledRegion" type=".." view=".."><loop><pt x="0" y="0"/>...</loop></element>   (first loop outer, others holes)
//   <element class="Floor" type=".." level="11" thickness="200"><loop><pt x="0" y="0"/>...</loop></element>  (top at the level)
//   <element class="RevitLinkInstance" name="Linked"><model ...>...</model></element>          (the linked model inline; a <point x y z rotation/> in it places it)
//   <element class="ViewPlan" viewType="FloorPlan" level="11" scale="100" name="Level 1"/>  (without type: the model's first
//                                                   ViewFamilyType of its family, else the document's default one)
//   <element class="TextNote" view="301" text="Hello"><point .../></element>   (width="..": the text box's width on paper)
//   <element class="DetailLine" view="301"><curve .../></element>
//   <connect from="101:1" to="201:0"/>                       (element id : connector index; a curve's ends are 0 and 1)
//   <activeView id="301"/>                                   (else the first view)
//   <selection ids="101 201"/>
//   <picks>                        (answered in order by Selection; with none left, or at <pick cancel="true"/>, a pick
//                                   throws Autodesk.Revit.Exceptions.OperationCanceledException as when Esc is pressed)
//     <pick ids="101" x=".." y=".." z=".."/>                  PickObject (the point is optional)
//     <pick ids="101 102"/>                                   PickObjects, PickElementsByRectangle
//     <pick x=".." y=".." z=".."/>                            PickPoint
//     <pick x1=".." y1=".." z1=".." x2=".." y2=".." z2=".."/>  PickBox
//   </picks>
// </model>
// An element may hold <entity schema="guid" field="Name" value=".."/>: a string field stored on it (extensible storage;
// one such per field), and a <param name=".."/> without value (there, unset);
// a FamilyInstance host="id" (its host, given before it in the file).
// Attributes on any element: id, class, name, category (BuiltInCategory name; instances default to their type's),
// type (type element id), level, view (owner view id), uniqueId. The class is the Revit API class name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.DB
{
	public static partial class ModelFile
	{
		public static Document Load(string path)
		{
			Document document = Load(XDocument.Load(path).Root);
			if (string.IsNullOrEmpty(document.PathName)) document.PathName = path;
			return document;
		}

		public static Document Parse(string xml) => Load(XDocument.Parse(xml).Root);

		private static Document Load(XElement root)
		{
			double scale = (string)root.Attribute("units") == "mm" ? 1.0 / 304.8 : 1.0;
			Document document = new Document
			{
				Title = (string)root.Attribute("title") ?? "Project1",
				PathName = (string)root.Attribute("path") ?? string.Empty
			};
			Reader reader = new Reader(document, scale);
			// Types first so instances find them, then the rest in file order.
			List<XElement> elements = root.Elements("element").ToList();
			foreach (XElement item in elements.Where(e => reader.IsType(e))) reader.Element(item);
			foreach (XElement item in elements.Where(e => !reader.IsType(e))) reader.Element(item);
			foreach (XElement item in root.Elements("connect")) reader.Connect(item);
			XElement activeView = root.Element("activeView");
			if (activeView != null) document.activeViewId = new ElementId((int)activeView.Attribute("id"));
			else document.ActiveView = document.AllElements().OfType<View>().FirstOrDefault();
			XElement selection = root.Element("selection");
			if (selection != null) document.SelectedIds.AddRange(Ids((string)selection.Attribute("ids")).Select(i => new ElementId(i)));
			XElement picks = root.Element("picks");
			if (picks != null)
			{
				foreach (XElement pick in picks.Elements("pick")) document.Picks.Enqueue(reader.Pick(pick));
			}
			document.IsModified = false;
			return document;
		}

		private static List<int> Ids(string text)
		{
			return (text ?? string.Empty).Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToList();
		}

		private class Reader
		{
			private readonly Document document;
			private readonly double scale;

			public Reader(Document document, double scale)
			{
				this.document = document;
				this.scale = scale;
			}

			private static Type ClassOf(string name)
			{
				return typeof(Element).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Element).IsAssignableFrom(t) && !t.IsAbstract);
			}

			public bool IsType(XElement item)
			{
				Type type = ClassOf((string)item.Attribute("class") ?? string.Empty);
				return type != null && (typeof(ElementType).IsAssignableFrom(type) || type == typeof(Level) || type == typeof(Family));
			}

			private double Length(XElement item, string name, double fallback = 0.0)
			{
				string text = (string)item.Attribute(name);
				return text == null ? fallback : double.Parse(text, CultureInfo.InvariantCulture) * scale;
			}

			private static double Number(XElement item, string name, double fallback = 0.0)
			{
				string text = (string)item.Attribute(name);
				return text == null ? fallback : double.Parse(text, CultureInfo.InvariantCulture);
			}

			private static ElementId Id(XElement item, string name)
			{
				string text = (string)item.Attribute(name);
				return text == null ? ElementId.InvalidElementId : new ElementId(int.Parse(text, CultureInfo.InvariantCulture));
			}

			private XYZ Point(XElement item, string suffix = "")
			{
				if (item.Attribute("x" + suffix) == null) return null;
				return new XYZ(Length(item, "x" + suffix), Length(item, "y" + suffix), Length(item, "z" + suffix));
			}

			private Curve CurveOf(XElement curve)
			{
				XYZ start = Point(curve, "1"), end = Point(curve, "2");
				XYZ middle = Point(curve, "m");
				return middle != null ? (Curve)Arc.Create(start, end, middle) : Line.CreateBound(start, end);
			}

			public void Element(XElement item)
			{
				string className = (string)item.Attribute("class");
				Type type = ClassOf(className ?? string.Empty);
				if (type == null) throw new FormatException("Unknown element class in model file: " + className);
				Element element = (Element)Activator.CreateInstance(type, true);
				element.Id = Id(item, "id");
				element.Name = (string)item.Attribute("name") ?? string.Empty;
				string category = (string)item.Attribute("category");
				if (category != null) element.Category = Category.Of((BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), category));
				else element.Category = DefaultCategory(element);
				element.typeId = Id(item, "type");
				element.LevelId = Id(item, "level");
				if (element is MEPCurve) element.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM).SetValue(element.LevelId); // a run's reference level, as every run's in Revit
				element.OwnerViewId = Id(item, "view");
				if ((string)item.Attribute("uniqueId") != null) element.UniqueId = (string)item.Attribute("uniqueId");

				XElement point = item.Element("point");
				XElement curve = item.Element("curve");
				if (curve != null) element.Location = new LocationCurve(CurveOf(curve));
				else if (point != null) element.Location = new LocationPoint(Point(point)) { Rotation = Number(point, "rotation") };

				Specific(element, item);
				document.AddElement(element);
				if (element.Category == null && !(element is ElementType)) element.Category = document.GetElement(element.typeId)?.Category;
				if (element is FamilyInstance instance)
				{
					if (!item.Elements("connector").Any()) instance.BuildConnectors();
					foreach (XElement connector in item.Elements("connector")) Template(connector).AddTo(instance.MEPModel.ConnectorManager, Transform.Identity);
				}
				if (element is MEPCurve mepCurve)
				{
					mepCurve.SyncConnectors();
					foreach (XElement tap in item.Elements("connector")) Template(tap).AddTo(mepCurve.ConnectorManager, Transform.Identity).ConnectorType = ConnectorType.Curve;
					if (item.Attribute("system") != null) mepCurve.SetSystemType(Id(item, "system"));
					if (item.Attribute("diameter") != null) mepCurve.Diameter = Length(item, "diameter");
					if (item.Attribute("width") != null) mepCurve.Width = Length(item, "width");
					if (item.Attribute("height") != null) mepCurve.Height = Length(item, "height");
				}
				foreach (XElement parameter in item.Elements("param")) Parameter(element, parameter);
				foreach (XElement stored in item.Elements("entity")) Entity(element, stored);
				if (element is MEPCurveType routed)
				{
					foreach (XElement rule in item.Elements("rule"))
						routed.RoutingPreferenceManager.AddRule((RoutingPreferenceRuleGroupType)Enum.Parse(typeof(RoutingPreferenceRuleGroupType), (string)rule.Attribute("group")), new RoutingPreferenceRule(Id(rule, "part"), string.Empty));
				}
			}

			private static Category DefaultCategory(Element element)
			{
				switch (element)
				{
					case Autodesk.Revit.DB.Plumbing.Pipe _: return Category.Of(BuiltInCategory.OST_PipeCurves);
					case Duct _: return Category.Of(BuiltInCategory.OST_DuctCurves);
					case Autodesk.Revit.DB.Electrical.CableTray _: return Category.Of(BuiltInCategory.OST_CableTray);
					case Autodesk.Revit.DB.Electrical.Conduit _: return Category.Of(BuiltInCategory.OST_Conduit);
					case Autodesk.Revit.DB.Electrical.Wire _: return Category.Of(BuiltInCategory.OST_Wire);
					case Wall _: return Category.Of(BuiltInCategory.OST_Walls);
					case Floor _: return Category.Of(BuiltInCategory.OST_Floors);
					case Level _: return Category.Of(BuiltInCategory.OST_Levels);
					case Grid _: return Category.Of(BuiltInCategory.OST_Grids);
					case Room _: return Category.Of(BuiltInCategory.OST_Rooms);
					case Space _: return Category.Of(BuiltInCategory.OST_MEPSpaces);
					case TextNote _: return Category.Of(BuiltInCategory.OST_TextNotes);
					case CurveElement _: return Category.Of(BuiltInCategory.OST_Lines);
					case View _: return Category.Of(BuiltInCategory.OST_Views);
					case Material _: return Category.Of(BuiltInCategory.OST_Materials);
					default: return null;
				}
			}

			private void Specific(Element element, XElement item)
			{
				switch (element)
				{
					case Level level:
						level.Elevation = Length(item, "elevation");
						break;
					case FamilySymbol symbol:
						symbol.FamilyName = (string)item.Attribute("family") ?? symbol.Name;
						symbol.familyId = FamilyFor(symbol);
						XElement box = item.Element("box");
						if (box != null) symbol.box = new[] { Point(box, "1"), Point(box, "2") };
						foreach (XElement parameter in item.Elements("instanceParam"))
							symbol.instanceParameters.Add((string)parameter.Attribute("name"), (StorageType)Enum.Parse(typeof(StorageType), (string)parameter.Attribute("storage") ?? "Double"));
						symbol.connectorTemplates.AddRange(item.Elements("connector").Select(Template));
						break;
					case ElementType elementType when item.Attribute("family") != null:
						elementType.FamilyName = (string)item.Attribute("family");
						break;
				}
				switch (element)
				{
					case MEPSystemType systemType:
						if (item.Attribute("classification") != null)
							systemType.SystemClassification = (MEPSystemClassification)Enum.Parse(typeof(MEPSystemClassification), (string)item.Attribute("classification"));
						systemType.Abbreviation = (string)item.Attribute("abbreviation") ?? string.Empty;
						break;
					case MEPCurveType curveType when item.Attribute("shape") != null:
						curveType.Shape = (ConnectorProfileType)Enum.Parse(typeof(ConnectorProfileType), (string)item.Attribute("shape"));
						break;
					case ViewFamilyType viewFamilyType when item.Attribute("viewFamily") != null:
						viewFamilyType.ViewFamily = (ViewFamily)Enum.Parse(typeof(ViewFamily), (string)item.Attribute("viewFamily"));
						break;
					case FamilyInstance instance when item.Attribute("host") != null:
						instance.Host = document.GetElement(Id(item, "host"));
						break;
					case WallType wallType when item.Attribute("width") != null:
						wallType.Width = Length(item, "width");
						break;
					case ViewFamilyType viewFamilyType when item.Attribute("viewFamily") != null:
						viewFamilyType.ViewFamily = (ViewFamily)Enum.Parse(typeof(ViewFamily), (string)item.Attribute("viewFamily"));
						break;
					case View view:
						if (item.Attribute("viewType") != null) view.ViewType = (ViewType)Enum.Parse(typeof(ViewType), (string)item.Attribute("viewType"));
						if (item.Attribute("type") == null) view.typeId = document.ViewTypeFor(view.ViewType);
						view.Scale = (int)Number(item, "scale", 100);
						break;
					case TextNote note:
						note.Text = (string)item.Attribute("text") ?? string.Empty;
						note.Width = Length(item, "width", 0.0);
						break;
					case Wall wall:
						wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).SetValue(Length(item, "height", 10.0));
						wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).SetValue(wall.LevelId);
						break;
					case SpatialElement spatial:
						if (item.Attribute("number") != null) spatial.get_Parameter(BuiltInParameter.ROOM_NUMBER).SetValue((string)item.Attribute("number"));
						foreach (XElement loop in item.Elements("loop"))
						{
							List<XElement> corners = loop.Elements("pt").ToList();
							List<XYZ> points = corners.Select(p => new XYZ(Length(p, "x"), Length(p, "y"), Length(p, "z", (document.GetElement(spatial.LevelId) as Level)?.Elevation ?? 0.0))).ToList();
							List<BoundarySegment> segments = new List<BoundarySegment>();
							for (int i = 0; i < points.Count; i++)
							{
								segments.Add(new BoundarySegment(Line.CreateBound(points[i], points[(i + 1) % points.Count]), Id(corners[i], "element")));
							}
							spatial.boundary.Add(segments);
						}
						break;
					case RevitLinkInstance link when item.Element("model") != null:
						link.linkDocument = Load(item.Element("model"));
						break;
					case Floor floor:
						XElement outline = item.Element("loop");
						if (outline != null)
						{
							List<XYZ> corners = outline.Elements("pt").Select(p => new XYZ(Length(p, "x"), Length(p, "y"), 0.0)).ToList();
							floor.outline = CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % corners.Count])).ToList());
						}
						floor.thickness = Length(item, "thickness", 0.0);
						break;
					case FilledRegion region:
						foreach (XElement loop in item.Elements("loop"))
						{
							List<XYZ> points = loop.Elements("pt").Select(p => new XYZ(Length(p, "x"), Length(p, "y"), Length(p, "z"))).ToList();
							region.boundaries.Add(CurveLoop.Create(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Count])).ToList()));
						}
						break;
				}
			}

			private ConnectorTemplate Template(XElement connector)
			{
				return new ConnectorTemplate
				{
					Offset = Point(connector) ?? XYZ.Zero,
					Direction = new XYZ(Number(connector, "dx"), Number(connector, "dy"), Number(connector, "dz", 1.0)),
					Domain = (Domain)Enum.Parse(typeof(Domain), (string)connector.Attribute("domain") ?? "DomainPiping"),
					Shape = (ConnectorProfileType)Enum.Parse(typeof(ConnectorProfileType), (string)connector.Attribute("shape") ?? "Round"),
					Radius = Length(connector, "radius"),
					Width = Length(connector, "width"),
					Height = Length(connector, "height"),
					Flow = (FlowDirectionType)Enum.Parse(typeof(FlowDirectionType), (string)connector.Attribute("flow") ?? "Bidirectional"),
					System = (Autodesk.Revit.DB.Plumbing.PipeSystemType)Enum.Parse(typeof(Autodesk.Revit.DB.Plumbing.PipeSystemType), (string)connector.Attribute("system") ?? "UndefinedSystemType")
				};
			}

			private ElementId FamilyFor(FamilySymbol symbol)
			{
				Family family = document.AllElements().OfType<Family>().FirstOrDefault(f => f.Name == symbol.FamilyName);
				if (family == null)
				{
					family = new Family { Name = symbol.FamilyName, Category = symbol.Category };
					document.AddElement(family);
				}
				return family.Id;
			}

			private static void Entity(Element element, XElement item)
			{
				Guid guid = new Guid((string)item.Attribute("schema"));
				string field = (string)item.Attribute("field");
				// The schema holds each field stored in it, and the element one entity of it with all its fields.
				ExtensibleStorage.Schema schema = ExtensibleStorage.Schema.Lookup(guid) ?? new ExtensibleStorage.SchemaBuilder(guid).Finish();
				if (schema.GetField(field) == null) schema.fields.Add(new ExtensibleStorage.Field(field, typeof(string)));
				ExtensibleStorage.Entity entity = element.entities.TryGetValue(guid, out ExtensibleStorage.Entity stored) ? stored : new ExtensibleStorage.Entity(schema);
				entity.Set<string>(field, (string)item.Attribute("value"));
				element.SetEntity(entity);
			}

			private void Parameter(Element element, XElement item)
			{
				string name = (string)item.Attribute("name");
				StorageType storage = (StorageType)Enum.Parse(typeof(StorageType), (string)item.Attribute("storage") ?? "String");
				Parameter parameter = element.EnsureParameter(name, storage);
				if ((string)item.Attribute("storage") != null) parameter.StorageType = storage;
				string value = (string)item.Attribute("value");
				switch (parameter.StorageType)
				{
					case StorageType.Double when value != null:
						parameter.SetValue(double.Parse(value, CultureInfo.InvariantCulture) * ((string)item.Attribute("length") == "true" ? scale : 1.0));
						break;
					case StorageType.Integer when value != null:
						parameter.SetValue(int.Parse(value, CultureInfo.InvariantCulture));
						break;
					case StorageType.ElementId when value != null:
						parameter.SetValue(new ElementId(int.Parse(value, CultureInfo.InvariantCulture)));
						break;
					default:
						parameter.SetValue(value);
						break;
				}
				if ((string)item.Attribute("readOnly") == "true") parameter.IsReadOnly = true;
			}

			public void Connect(XElement item)
			{
				Connector from = ConnectorOf((string)item.Attribute("from"));
				Connector to = ConnectorOf((string)item.Attribute("to"));
				from.ConnectTo(to);
			}

			private Connector ConnectorOf(string text)
			{
				string[] parts = text.Split(':');
				Element element = document.GetElement(new ElementId(int.Parse(parts[0], CultureInfo.InvariantCulture)));
				int index = int.Parse(parts[1], CultureInfo.InvariantCulture);
				ConnectorManager manager = (element as MEPCurve)?.ConnectorManager ?? (element as FamilyInstance)?.MEPModel.ConnectorManager;
				if (manager == null) throw new FormatException("Element " + parts[0] + " has no connectors.");
				return manager.Lookup(index);
			}

			public PickAnswer Pick(XElement item)
			{
				return new PickAnswer
				{
					Cancel = (string)item.Attribute("cancel") == "true",
					ElementIds = Ids((string)item.Attribute("ids")),
					Point = Point(item) ?? Point(item, "1"),
					SecondPoint = Point(item, "2")
				};
			}
		}
	}

	internal enum PickKind
	{
		Object,
		Objects,
		Point,
		Rectangle,
		Box
	}

	/// <summary>One queued user pick: element ids and/or points.</summary>
	internal class PickAnswer
	{
		public bool Cancel;
		public List<int> ElementIds = new List<int>();
		public XYZ Point;
		public XYZ SecondPoint;
	}

	internal class PickQueue
	{
		private readonly Queue<PickAnswer> answers = new Queue<PickAnswer>();

		public void Enqueue(PickAnswer answer) => answers.Enqueue(answer);

		public int Count => answers.Count;

		/// <summary>The next pick; none left (or a cancel entry) is the user pressing Esc.</summary>
		public PickAnswer Next(PickKind kind)
		{
			if (answers.Count == 0) throw new Autodesk.Revit.Exceptions.OperationCanceledException();
			PickAnswer answer = answers.Dequeue();
			if (answer.Cancel) throw new Autodesk.Revit.Exceptions.OperationCanceledException();
			if ((kind == PickKind.Point && answer.Point == null) || (kind == PickKind.Box && (answer.Point == null || answer.SecondPoint == null))
				|| ((kind == PickKind.Object || kind == PickKind.Objects || kind == PickKind.Rectangle) && answer.ElementIds.Count == 0 && kind != PickKind.Objects))
			{
				throw new Autodesk.Revit.Exceptions.OperationCanceledException();
			}
			return answer;
		}
	}

	public partial class Document
	{
		internal readonly List<ElementId> SelectedIds = new List<ElementId>();
		internal readonly PickQueue Picks = new PickQueue();
	}
}
