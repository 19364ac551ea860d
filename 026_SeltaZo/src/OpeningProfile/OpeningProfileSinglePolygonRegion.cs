using Assist;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Xml;

namespace SeltaZo.OpeningProfile
{
	/// <summary>
	/// Polygon-region opening whose XML export and import are the base class's alone; m_depth,
	/// m_height, m_width and m_lstPolygon are neither written nor read.
	/// </summary>
	public class OpeningProfileSinglePolygonRegion : OpeningProfileBase
	{
		public override bool Export2XmlNode(XmlElement xmlNode)
		{
			return base.Export2XmlNode(xmlNode);
		}

		public override bool ImportByXmlNode(XmlNode xmlNode, Document doc)
		{
			return base.ImportByXmlNode(xmlNode, doc);
		}

		public double m_depth;

		public double m_height;

		public List<Curve> m_lstPolygon;

		public double m_width;
	}
}
