// Stands in for Revit's RevitAPI.dll (saving a model): Revit writes .rvt files; this stand-in writes the document
// as a model file (the format ModelFile.Load reads; lengths in feet) at the path Save or SaveAs names.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
	public static partial class ModelFile
	{
		public static void Save(Document document, string path)
		{
			XElement root = new XElement("model", new XAttribute("title", document.Title ?? string.Empty), new XAttribute("path", path));
			// Families first: a family type read finds its family by name.
			foreach (Element element in document.AllElements().OrderBy(e => !(e is Family)))
			{
				XElement item = new XElement("element", new XAttribute("id", element.Id.IntegerValue), new XAttribute("class", element.GetType().Name),
					new XAttribute("name", element.Name ?? string.Empty));
				if (element.Category != null && element.Category.BuiltInCategory != BuiltInCategory.INVALID) item.Add(new XAttribute("category", element.Category.BuiltInCategory));
				if (element is Level level) item.Add(new XAttribute("elevation", level.Elevation));
				if (element is ElementType elementType && !string.IsNullOrEmpty(elementType.FamilyName)) item.Add(new XAttribute("family", elementType.FamilyName));
				if (element is MEPCurveType curveType) item.Add(new XAttribute("shape", curveType.Shape));
				if (element is MEPSystemType systemType) item.Add(new XAttribute("classification", systemType.SystemClassification));
				if (element is ViewFamilyType viewFamilyType) item.Add(new XAttribute("viewFamily", viewFamilyType.ViewFamily));
				if (element is View view) item.Add(new XAttribute("viewType", view.ViewType), new XAttribute("scale", view.Scale));
				if (element is TextNote note) item.Add(new XAttribute("text", note.Text ?? string.Empty));
				if (element is FamilyInstance instance && instance.Host != null) item.Add(new XAttribute("host", instance.Host.Id.IntegerValue));
				foreach (var (name, id) in new[] { ("type", element.GetTypeId()), ("level", element.LevelId), ("view", element.OwnerViewId) })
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
						item.Add(new XElement("connector", new XAttribute("domain", template.Domain), new XAttribute("shape", template.Shape), Point(template.Offset, ""),
							new XAttribute("dx", template.Direction.X), new XAttribute("dy", template.Direction.Y), new XAttribute("dz", template.Direction.Z),
							new XAttribute("radius", template.Radius), new XAttribute("width", template.Width), new XAttribute("height", template.Height),
							new XAttribute("flow", template.Flow), new XAttribute("system", template.System)));
					foreach (var parameter in symbol.instanceParameters)
						item.Add(new XElement("instanceParam", new XAttribute("name", parameter.Key), new XAttribute("storage", parameter.Value)));
				}
				foreach (Parameter parameter in element.Parameters)
				{
					if (!parameter.HasValue) continue;
					string value = parameter.StorageType == StorageType.Double ? parameter.AsDouble().ToString("R", CultureInfo.InvariantCulture)
						: parameter.StorageType == StorageType.Integer ? parameter.AsInteger().ToString(CultureInfo.InvariantCulture)
						: parameter.StorageType == StorageType.ElementId ? parameter.AsElementId().IntegerValue.ToString(CultureInfo.InvariantCulture)
						: parameter.AsString();
					item.Add(new XElement("param", new XAttribute("name", parameter.Definition.Name), new XAttribute("value", value ?? string.Empty), new XAttribute("storage", parameter.StorageType)));
				}
				root.Add(item);
			}
			// Joins the reader makes again (a curve's two ends, the connectors an instance gets from its type), each once.
			foreach (Connector connector in document.AllElements().SelectMany(e => (e as MEPCurve)?.ConnectorManager.connectors ?? (e as FamilyInstance)?.MEPModel.ConnectorManager.connectors ?? Enumerable.Empty<Connector>()).Where(Rebuilt))
				foreach (Connector link in connector.links.Where(l => Rebuilt(l) && string.CompareOrdinal(End(connector), End(l)) < 0))
					root.Add(new XElement("connect", new XAttribute("from", End(connector)), new XAttribute("to", End(link))));
			root.Save(path);
		}

		private static bool Rebuilt(Connector connector)
		{
			return connector.Id < (connector.Owner is MEPCurve ? 2 : (connector.Owner as FamilyInstance)?.Symbol?.connectorTemplates.Count ?? 0);
		}

		private static string End(Connector connector) => connector.Owner.Id.IntegerValue + ":" + connector.Id;

		private static object[] Point(XYZ point, string suffix)
		{
			return new object[] { new XAttribute("x" + suffix, point.X), new XAttribute("y" + suffix, point.Y), new XAttribute("z" + suffix, point.Z) };
		}
	}
}
