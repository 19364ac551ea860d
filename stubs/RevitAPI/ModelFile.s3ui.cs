// Stands in for Revit (the stand-in's model file reader): a model given as XML text, as the example host passes
// "<model/>" when it runs a command without a model file.
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
	public static partial class ModelFile
	{
		public static Document Parse(string xml) => Load(XDocument.Parse(xml).Root);
	}
}
