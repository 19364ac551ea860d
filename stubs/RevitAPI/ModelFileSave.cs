// Stands in for Revit's RevitAPI.dll (saving a model): Revit writes .rvt files; this stand-in writes the document
// as a model file (the format ModelFile.Load reads; lengths in feet) at the path Save or SaveAs names.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
	public static partial class ModelFile
	{
		public static void Save(Document document, string path) => Write(document, path).Save(path);

		private static XElement Write(Document document, string path)
		{
			XElement root = new XElement("model", new XAttribute("title", document.Title ?? string.Empty), new XAttribute("path", path));
			// Families first: a family type read finds its family by name. A system standing for its system type is made
			// again when asked for.
			foreach (Element element in document.AllElements().Where(e => (e as MEPSystem)?.byType != true).OrderBy(e => !(e is Family)))
			{
				XElement item = new XElement("element", new XAttribute("id", element.Id.IntegerValue), new XAttribute("class", element.GetType().Name),
					new XAttribute("name", element.Name ?? string.Empty), new XAttribute("uniqueId", element.UniqueId));
				if (element.Category != null && element.Category.BuiltInCategory != BuiltInCategory.INVALID) item.Add(new XAttribute("category", element.Category.BuiltInCategory));
				if (element is Level level) item.Add(new XAttribute("elevation", level.Elevation));
				if (element is ElementType elementType && !string.IsNullOrEmpty(elementType.FamilyName)) item.Add(new XAttribute("family", elementType.FamilyName));
				if (element is MEPCurveType curveType) item.Add(new XAttribute("shape", curveType.Shape));
				if (element is MEPSystemType systemType) item.Add(new XAttribute("classification", systemType.SystemClassification));
				if (element is ViewFamilyType viewFamilyType) item.Add(new XAttribute("viewFamily", viewFamilyType.ViewFamily));
				if (element is View view) item.Add(new XAttribute("viewType", view.ViewType), new XAttribute("scale", view.Scale));
				if (element is TextNote note) item.Add(new XAttribute("text", note.Text ?? string.Empty), new XAttribute("width", note.Width));
				if (element is FamilyInstance instance && instance.Host != null) item.Add(new XAttribute("host", instance.Host.Id.IntegerValue));
				if (element is Floor floor) item.Add(new XAttribute("thickness", floor.thickness), floor.outline == null ? null : Loop(floor.outline));
				if (element is FilledRegion region) item.Add(region.boundaries.Select(Loop));
				if (element is SpatialElement spatial)
					item.Add(spatial.boundary.Select(loop => new XElement("loop", loop.Select(s => new XElement("pt", Point(s.GetCurve().GetEndPoint(0), ""), new XAttribute("element", s.ElementId.IntegerValue))))));
				// The linked document is written inline inside the link's element, while Revit
				// keeps a linked model in a file of its own.
				if (element is RevitLinkInstance link && link.linkDocument != null) item.Add(Write(link.linkDocument, link.linkDocument.PathName));
				if (element is MEPCurveType routed)
					foreach (var group in routed.RoutingPreferenceManager.rules)
						item.Add(group.Value.Select(rule => new XElement("rule", new XAttribute("group", group.Key), new XAttribute("part", rule.MEPPartId.IntegerValue))));
				foreach (ExtensibleStorage.Entity entity in element.entities.Values)
					foreach (var field in entity.values.Where(v => v.Value is string))
						item.Add(new XElement("entity", new XAttribute("schema", entity.SchemaGUID), new XAttribute("field", field.Key), new XAttribute("value", field.Value)));
				// An instance's own connectors (a fitting's are those it was made with), a curve's beyond its ends (taps).
				foreach (Connector connector in Connectors(element).Skip(element is MEPCurve ? 2 : 0))
					item.Add(ConnectorItem(connector.Domain, connector.Shape, connector.Origin, connector.CoordinateSystem.BasisZ, connector.Radius, connector.Width, connector.Height, connector.Direction, connector.familySystem));
				foreach (var (name, id) in new[] { ("type", element.GetTypeId()), ("level", element.LevelId), ("view", element.OwnerViewId), ("system", (element as MEPCurve)?.systemTypeId) })
					if (id != null && id != ElementId.InvalidElementId) item.Add(new XAttribute(name, id.IntegerValue));
				if (element.Location is LocationCurve curve && curve.Curve != null)
				{
					XElement line = new XElement("curve", Point(curve.Curve.GetEndPoint(0), "1"), Point(curve.Curve.GetEndPoint(1), "2"));
					if (curve.Curve is Arc) line.Add(Point(curve.Curve.Evaluate(0.5, true), "m"));
					item.Add(line);
				}
				else if (element.Location is LocationPoint point && point.Point != null)
					item.Add(new XElement("point", Point(point.Point, ""), new XAttribute("rotation", point.Rotation)));
				if (element is FamilySymbol symbol)
				{
					if (symbol.box != null) item.Add(new XElement("box", Point(symbol.box[0], "1"), Point(symbol.box[1], "2")));
					foreach (ConnectorTemplate template in symbol.connectorTemplates)
						item.Add(ConnectorItem(template.Domain, template.Shape, template.Offset, template.Direction, template.Radius, template.Width, template.Height, template.Flow, template.System));
					foreach (var parameter in symbol.instanceParameters)
						item.Add(new XElement("instanceParam", new XAttribute("name", parameter.Key), new XAttribute("storage", parameter.Value)));
				}
				foreach (Parameter parameter in element.Parameters)
				{
					if (!parameter.HasValue && parameter.BuiltIn != BuiltInParameter.INVALID) continue; // (made when asked for; a named one is there, unset)
					string value = !parameter.HasValue ? null : parameter.StorageType == StorageType.Double ? parameter.AsDouble().ToString("R", CultureInfo.InvariantCulture)
						: parameter.StorageType == StorageType.Integer ? parameter.AsInteger().ToString(CultureInfo.InvariantCulture)
						: parameter.StorageType == StorageType.ElementId ? parameter.AsElementId().IntegerValue.ToString(CultureInfo.InvariantCulture)
						: parameter.AsString();
					item.Add(new XElement("param", new XAttribute("name", parameter.Definition.Name), value == null ? null : new XAttribute("value", value), new XAttribute("storage", parameter.StorageType),
						parameter.IsReadOnly ? new XAttribute("readOnly", "true") : null));
				}
				root.Add(item);
			}
			// Joins, each once.
			foreach (Connector connector in document.AllElements().SelectMany(Connectors))
				foreach (Connector link in connector.links.Where(l => Connectors(l.Owner).Contains(l) && string.CompareOrdinal(End(connector), End(l)) < 0))
					root.Add(new XElement("connect", new XAttribute("from", End(connector)), new XAttribute("to", End(link))));
			root.Add(new XElement("activeView", new XAttribute("id", document.activeViewId.IntegerValue)), new XElement("selection", new XAttribute("ids", string.Join(" ", document.SelectedIds.Select(id => id.IntegerValue)))));
			return root;
		}

		private static IEnumerable<Connector> Connectors(Element element)
		{
			return (element as MEPCurve)?.ConnectorManager.connectors ?? (element as FamilyInstance)?.MEPModel.ConnectorManager.connectors ?? Enumerable.Empty<Connector>();
		}

		private static string End(Connector connector) => connector.Owner.Id.IntegerValue + ":" + connector.Id;

		private static XElement ConnectorItem(Domain domain, ConnectorProfileType shape, XYZ offset, XYZ direction, double radius, double width, double height, FlowDirectionType flow, Plumbing.PipeSystemType system)
		{
			return new XElement("connector", new XAttribute("domain", domain), new XAttribute("shape", shape), Point(offset, ""),
				new XAttribute("dx", direction.X), new XAttribute("dy", direction.Y), new XAttribute("dz", direction.Z),
				new XAttribute("radius", radius), new XAttribute("width", width), new XAttribute("height", height), new XAttribute("flow", flow), new XAttribute("system", system));
		}

		private static XElement Loop(CurveLoop loop) => new XElement("loop", loop.Select(curve => new XElement("pt", Point(curve.GetEndPoint(0), ""))));

		private static object[] Point(XYZ point, string suffix)
		{
			return new object[] { new XAttribute("x" + suffix, point.X), new XAttribute("y" + suffix, point.Y), new XAttribute("z" + suffix, point.Z) };
		}
	}
}
