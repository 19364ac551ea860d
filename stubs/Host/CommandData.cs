// The example host's part in running a command: the document and the pick answers come from the
// model file; afterwards the document's elements are listed, and each element the command added or
// changed with its key geometry or value, so what the command did shows.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class CommandDataFactory
    {
        public static ExternalCommandData Create(string model)
        {
            var document = string.IsNullOrEmpty(model) ? new Document() : ModelFile.Load(model);
            return new ExternalCommandData(new UIApplication(document));
        }

        /// <summary>Each element of the document as the host prints it, its type and the parameters it has, by id.</summary>
        public static Dictionary<int, (string Text, ElementId Type, HashSet<string> Had)> Snapshot(ExternalCommandData commandData)
        {
            var document = commandData.Application.ActiveUIDocument?.Document;
            if (document == null) return new Dictionary<int, (string, ElementId, HashSet<string>)>();
            return new FilteredElementCollector(document).ToElements().ToDictionary(e => e.Id.IntegerValue,
                e => (Describe(e), e.GetTypeId(), new HashSet<string>(e.Parameters.Cast<Parameter>().Select(p => p.Definition.Name))));
        }

        public static void PrintDocument(ExternalCommandData commandData, Dictionary<int, (string Text, ElementId Type, HashSet<string> Had)> before, TextWriter output)
        {
            var document = commandData.Application.ActiveUIDocument?.Document;
            if (document == null) return;
            var elements = new FilteredElementCollector(document).ToList();
            output.WriteLine("document \"" + document.Title + "\": " + elements.Count + " elements");
            foreach (var group in elements.GroupBy(e => e.GetType().Name).OrderBy(g => g.Key))
                output.WriteLine("  " + group.Key + ": " + group.Count());
            foreach (var element in elements)
            {
                string now = Describe(element);
                // Reads are no change: a system the stand-in makes when first asked for, holding elements that were there
                // (Revit had it all along), and a parameter a read derives (a curve's length, its system's name) that the element lacked.
                if (!before.TryGetValue(element.Id.IntegerValue, out var was))
                {
                    if (!(element is MEPSystem system && system.Elements.Cast<Element>().Any(e => before.ContainsKey(e.Id.IntegerValue)))) output.WriteLine("added " + now);
                }
                else if (was.Text != Describe(element, p => !was.Had.Contains(p.Definition.Name) && element.Derives(p)) || !Equals(was.Type, element.GetTypeId()))
                    output.WriteLine("changed " + now);
            }
            foreach (var id in before.Keys.Where(id => document.GetElement(new ElementId(id)) == null))
                output.WriteLine("deleted " + before[id].Text);
        }

        /// <summary>An element's class, id, name, key geometry or value (curve ends, place, text, dimension) and parameter values.</summary>
        public static string Describe(Element element, System.Func<Parameter, bool> leaveOut = null)
        {
            var text = new System.Text.StringBuilder(element.GetType().Name + " " + element.Id.IntegerValue);
            if (!string.IsNullOrEmpty(element.Name)) text.Append(" \"" + element.Name + "\"");
            if (element.Location is LocationCurve curve && curve.Curve != null)
                text.Append(" " + Point(curve.Curve.GetEndPoint(0)) + " - " + Point(curve.Curve.GetEndPoint(1)));
            else if (element.Location is LocationPoint point && point.Point != null)
                text.Append(" at " + Point(point.Point));
            if (element is TextElement note) text.Append(" text \"" + note.Text + "\"");
            if (element is Dimension dimension && dimension.Value.HasValue) text.Append(" value " + dimension.ValueString);
            foreach (Parameter parameter in element.Parameters)
                if (parameter.HasValue && leaveOut?.Invoke(parameter) != true) text.Append(" " + parameter.Definition.Name + "=" + parameter.AsValueString());
            return text.ToString();
        }

        private static string Point(XYZ point) => string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})", point.X * 304.8, point.Y * 304.8, point.Z * 304.8);
    }
}
