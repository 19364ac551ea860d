using Assist;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Xml;

namespace SeltaZo.OpeningProfile
{
	public class OpeningProfileCircle : OpeningProfileBase
	{
		public override string GetCutSize(bool bIsFeet)
		{
			double diameter = m_dCutDiameter;
			if (!bIsFeet)
			{
				diameter = AssistFunc.feetToMM(m_dCutDiameter);
			}
			return diameter.ToString("F");
		}

		public override string GetOpeningSize(bool bIsFeet)
		{
			double diameter = 0.0;
			PageData wallPageData = new PageData();
			if (PublicPageData.selPage == "Wall")
			{
				_ = WallPageData;
			}
			else if (PublicPageData.selPage == "Beam")
			{
				_ = BeamPageData;
			}
			else
			{
				_ = FloorPageData;
			}
			// Any parse or conversion failure is swallowed here, so the method returns whatever
			// diameter held when it failed, which may be 0.00.
			try
			{
				if (m_cutElement != null)
				{
					// A non-zero extend distance means the opening is the cut diameter plus that
					// distance on both sides; otherwise the size stored in m_dPoleSize from an
					// earlier call is reused, its insulation already in it.
					if (m_dExtendDist != 0.0)
					{
						diameter = m_dCutDiameter + m_dExtendDist * 2.0;
					}
					else
					{
						diameter = double.Parse(m_dPoleSize);
					}
					if (!bIsFeet)
					{
						diameter = AssistFunc.feetToMM(diameter);
					}
				}
				else
				{
					// With no cut element the result is already in millimetres: feet times 304.8
					// plus poleAdd on each side, e.g. 0.5 ft with poleAdd 50 gives 152.4 + 100 =
					// 252.4.
					diameter = m_dCutDiameter * 304.8 + double.Parse(PublicPageData.poleAdd) * 2.0;
				}
				if (PublicPageData.checkWarm == 1 && m_dExtendDist != 0.0)
				{
					double insulation = CalcInsulationThickness(m_cutElement);
					diameter += insulation * 304.8;
				}
				if (PublicPageData.checkRound == 1)
				{
					diameter = RoundValue(diameter);
				}
				// m_dPoleSize is kept in feet (diameter / 304.8) so a later call without an extend
				// distance can parse it back.
				m_dPoleSize = (diameter / 304.8).ToString();
			}
			catch (Exception)
			{
			}
			return diameter.ToString("F");
		}

		public override bool Export2XmlNode(XmlElement xmlNode)
		{
			try
			{
				if (!base.Export2XmlNode(xmlNode))
				{
					return false;
				}
				xmlNode.SetAttribute("dCutDiameter", m_dCutDiameter.ToString());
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
				m_dCutDiameter = Convert.ToDouble(xmlNode.Attributes["dCutDiameter"].Value);
				// The opening writes this attribute on the same node; an empty id looks up no cut element.
				m_strCutElementId = xmlNode.Attributes["CutElementId"].Value;
				if (m_strCutElementId != "")
				{
					ElementId elementId = new ElementId(int.Parse(m_strCutElementId));
					m_cutElement = doc.GetElement(elementId);
				}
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

		public override void GetProfileOutLineOnXOY(ref List<XYZ> lstPreviewPt, bool isAddExtend)
		{
			XYZ xyz = new XYZ(0.0, 0.0, 0.0);
			// The preview of a circle is its bounding square, starting at the lower-left corner
			// (-d/2, -d/2).
			XYZ xyz2 = xyz + m_dCutDiameter / 2.0 * XYZ.BasisY.Negate() + XYZ.BasisX.Negate() * m_dCutDiameter / 2.0;
			XYZ xyz3 = xyz2 + XYZ.BasisX * m_dCutDiameter;
			if (isAddExtend)
			{
				// Tolerance and extend distance grow every side by the same amount.
				double margin = m_dTolerance + m_dExtendDist;
				xyz2 += margin * XYZ.BasisY.Negate() + margin * XYZ.BasisX.Negate();
				xyz3 += margin * XYZ.BasisY.Negate() + margin * XYZ.BasisX;
			}
			// The other two corners are the first two reflected through the origin, giving a
			// square centred on the origin.
			XYZ xyz4 = 2.0 * xyz - xyz3;
			XYZ item = 2.0 * xyz - xyz2;
			lstPreviewPt.Add(xyz2);
			lstPreviewPt.Add(xyz3);
			lstPreviewPt.Add(item);
			lstPreviewPt.Add(xyz4);
		}

		public double m_dCutDiameter;

		public Element m_cutElement;

		public string m_strCutElementId;

		public double m_dPoleDiameterEnd;
	}
}
