/*
 * Describes a rectangular equipment opening by height, width and thickness, held in feet.
 * GetCutSize and GetOpeningSize format these as "height X width X thickness", converting to
 * millimetres when bIsFeet is false. The XML methods save and load the three dimensions after the
 * base class's own attributes.
 */
using Assist;
using Autodesk.Revit.DB;
using System;
using System.Xml;

namespace SeltaZo.OpeningProfile
{
	public class OpeningProfileEquipRect : OpeningProfileBase
	{
		public override string GetCutSize(bool bIsFeet)
		{
			double width = m_dWidth;
			double height = m_dHeight;
			double thickness = m_dThickness;
			if (!bIsFeet)
			{
				width = AssistFunc.feetToMM(width);
				height = AssistFunc.feetToMM(height);
				thickness = AssistFunc.feetToMM(thickness);
			}
			return height.ToString("F") + "X" + width.ToString("F") + "X" + thickness.ToString("F");
		}

		public override string GetOpeningSize(bool bIsFeet)
		{
			// Height and width grow by the extend distance on both sides, e.g. 1.0 ft width with
			// 0.1 ft extend gives 1.2 ft; thickness comes from m_dPenetrationThickness, not the
			// stored m_dThickness.
			double width = m_dWidth + m_dExtendDist * 2.0;
			double height = m_dHeight + m_dExtendDist * 2.0;
			double thickness = m_dPenetrationThickness;
			if (!bIsFeet)
			{
				width = AssistFunc.feetToMM(width);
				height = AssistFunc.feetToMM(height);
				thickness = AssistFunc.feetToMM(thickness);
			}
			return height.ToString("F") + "X" + width.ToString("F") + "X" + thickness.ToString("F");
		}

		public override bool Export2XmlNode(XmlElement xmlNode)
		{
			try
			{
				// Base attributes are written first; any exception, from the base or from
				// SetAttribute, is reported as false.
				if (!base.Export2XmlNode(xmlNode))
				{
					return false;
				}
				xmlNode.SetAttribute("dHeight", m_dHeight.ToString());
				xmlNode.SetAttribute("dThickness", m_dThickness.ToString());
				xmlNode.SetAttribute("dWidth", m_dWidth.ToString());
			}
			catch
			{
				return false;
			}
			return true;
		}

		public override bool ImportByXmlNode(XmlNode xmlNode, Document doc)
		{
			try
			{
				if (!base.ImportByXmlNode(xmlNode, doc))
				{
					return false;
				}
				// A missing attribute throws on .Value and returns false, but any dimension
				// already assigned keeps its new value.
				m_dHeight = Convert.ToDouble(xmlNode.Attributes["dHeight"].Value);
				m_dThickness = Convert.ToDouble(xmlNode.Attributes["dThickness"].Value);
				m_dWidth = Convert.ToDouble(xmlNode.Attributes["dWidth"].Value);
			}
			catch
			{
				return false;
			}
			return true;
		}

		public override Outline GetSectionOutline3D()
		{
			return base.GetSectionOutline3D();
		}

		public double m_dHeight;

		public double m_dThickness;

		public double m_dWidth;
	}
}
