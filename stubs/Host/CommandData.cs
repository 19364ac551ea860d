// The example host's part in running a command: the document and the pick answers come from the
// model file; afterwards the document's elements are listed, so what the command made shows.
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

        public static void PrintDocument(ExternalCommandData commandData, TextWriter output)
        {
            var document = commandData.Application.ActiveUIDocument?.Document;
            if (document == null) return;
            var elements = new FilteredElementCollector(document).ToList();
            output.WriteLine("document \"" + document.Title + "\": " + elements.Count + " elements");
            foreach (var group in elements.GroupBy(e => e.GetType().Name).OrderBy(g => g.Key))
                output.WriteLine("  " + group.Key + ": " + group.Count());
        }
    }
}
