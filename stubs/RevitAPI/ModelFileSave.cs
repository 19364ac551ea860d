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
			foreach (Element element in document.AllElements())
			{
				XElement item = new XElement("element", new XAttribute("id", element.Id.IntegerValue), new XAttribute("class", element.GetType().Name),
					new XAttribute("name", element.Name ?? string.Empty));
				if (element.Category != null && element.Category.BuiltInCategory != BuiltInCategory.INVALID) item.Add(new XAttribute("category", element.Category.BuiltInCategory));
				if (element is Level level) item.Add(new XAttribute("elevation", level.Elevation));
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
			root.Save(path);
		}

		private static object[] Point(XYZ point, string suffix)
		{
			return new object[] { new XAttribute("x" + suffix, point.X), new XAttribute("y" + suffix, point.Y), new XAttribute("z" + suffix, point.Z) };
		}
	}
}
