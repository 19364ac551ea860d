// Stands in for Revit's RevitAPI.dll (opening a model; added back by s3mep because the host's CommandData calls it):
// a model given as XML text instead of a file. At merge keep one copy.
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
	public static partial class ModelFile
	{
		public static Document Parse(string xml) => Load(XDocument.Parse(xml).Root);
	}
}
