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
			double num = m_dWidth;
			double num2 = m_dHeight;
			double num3 = m_dThickness;
			if (!bIsFeet)
			{
				num = AssistFunc.feetToMM(num);
				num2 = AssistFunc.feetToMM(num2);
				num3 = AssistFunc.feetToMM(num3);
			}
			// Cut size reads height X width X thickness, each with two decimals.
			return num2.ToString("F") + "X" + num.ToString("F") + "X" + num3.ToString("F");
		}

		/// <summary>
		/// Width and height grow by the extend distance on both sides; the thickness is the
		/// penetration thickness, not the equipment thickness.
		/// </summary>
		public override string GetOpeningSize(bool bIsFeet)
		{
			double num = m_dWidth + m_dExtendDist * 2.0;
			double num2 = m_dHeight + m_dExtendDist * 2.0;
			double num3 = m_dPenetrationThickness;
			if (!bIsFeet)
			{
				num = AssistFunc.feetToMM(num);
				num2 = AssistFunc.feetToMM(num2);
				num3 = AssistFunc.feetToMM(num3);
			}
			// Same height X width X thickness order as the cut size.
			return num2.ToString("F") + "X" + num.ToString("F") + "X" + num3.ToString("F");
		}

		public override bool Export2XmlNode(XmlElement xmlNode)
		{
			try
			{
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
				// A missing attribute or a value that is not a number makes the import return
				// false.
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
