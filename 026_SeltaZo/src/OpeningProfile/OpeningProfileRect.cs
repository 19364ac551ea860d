/*
 * Describes a rectangular opening of m_cutWidth by m_cutHeight in feet, optionally rotated by
 * m_angle about Z. GetOpeningSize either widens the cut by the extend distance or reparses the
 * "width X height" string that an earlier call cached in m_dPoleSize. That makes call order matter
 * when the extend distance is zero. It also reads the shared checkWarm and checkRound flags.
 * GetProfileOutLineOnXOY builds the four preview corners, and the XML methods persist the angle,
 * size and cut element id.
 */
using Assist;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Xml;

namespace SeltaZo.OpeningProfile
{
	public class OpeningProfileRect : OpeningProfileBase
	{
		public override string GetCutSize(bool bIsFeet)
		{
			double width = m_cutWidth;
			double height = m_cutHeight;
			if (!bIsFeet)
			{
				width = AssistFunc.feetToMM(width);
				height = AssistFunc.feetToMM(height);
			}
			// Width comes first here, unlike the equipment profile's "height X width" order.
			return width.ToString("F") + "X" + height.ToString("F");
		}

		public override string GetOpeningSize(bool bIsFeet)
		{
			double width = 0.0;
			double height = 0.0;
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
			// For a 2.0 by 1.0 ft cut with 0.25 ft extend, this gives 2.5 by 1.5 ft.
			if (m_dExtendDist != 0.0)
			{
				width = m_cutWidth + m_dExtendDist * 2.0;
				height = m_cutHeight + m_dExtendDist * 2.0;
			}
			else
			{
				// No try block surrounds this, so an unset or malformed cached size throws out of
				// the method.
				width = double.Parse(m_dPoleSize.Split('X')[0]);
				height = double.Parse(m_dPoleSize.Split('X')[1]);
			}
			// Insulation is added once to each dimension, before the millimetre conversion, so it
			// is taken to be in feet here; a size read back from m_dPoleSize has it already.
			if (PublicPageData.checkWarm == 1 && m_dExtendDist != 0.0)
			{
				double insulation = CalcInsulationThickness(m_cutElement);
				width += insulation;
				height += insulation;
			}
			if (!bIsFeet)
			{
				width = AssistFunc.feetToMM(width);
				height = AssistFunc.feetToMM(height);
			}
			// Rounding runs after conversion, so it acts on whichever unit is returned.
			if (PublicPageData.checkRound == 1)
			{
				width = RoundValue(width);
				height = RoundValue(height);
			}
			// Stored as width X height in feet, whichever unit was passed in.
			m_dPoleSize = bIsFeet ? (width.ToString() + "X" + height.ToString()) : ((width / 304.8).ToString() + "X" + (height / 304.8).ToString());
			return width.ToString("F") + "X" + height.ToString("F");
		}

		public override bool Export2XmlNode(XmlElement xmlNode)
		{
			try
			{
				if (!base.Export2XmlNode(xmlNode))
				{
					return false;
				}
				xmlNode.SetAttribute("dAngle", m_angle.ToString());
				xmlNode.SetAttribute("dHeight", m_cutHeight.ToString());
				xmlNode.SetAttribute("dWidth", m_cutWidth.ToString());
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
				// A missing CutElementId or a non-integer id throws and returns false; an empty id
				// leaves m_cutElement as it was.
				m_angle = Convert.ToDouble(xmlNode.Attributes["dAngle"].Value);
				m_cutHeight = Convert.ToDouble(xmlNode.Attributes["dHeight"].Value);
				m_cutWidth = Convert.ToDouble(xmlNode.Attributes["dWidth"].Value);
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
			// Corners are centred on the origin: bottom-left, then bottom-right, with the extend
			// margin pushing both outward.
			XYZ xyz2 = xyz + m_cutWidth / 2.0 * XYZ.BasisX.Negate() + XYZ.BasisY.Negate() * m_cutHeight / 2.0;
			XYZ xyz3 = xyz2 + XYZ.BasisX * m_cutWidth;
			if (isAddExtend)
			{
				double margin = m_dTolerance + m_dExtendDist;
				xyz2 += margin * XYZ.BasisY.Negate() + margin * XYZ.BasisX.Negate();
				xyz3 += margin * XYZ.BasisY.Negate() + margin * XYZ.BasisX;
			}
			// The top corners are the bottom ones reflected through the origin, giving the order
			// bottom-left, bottom-right, top-right, top-left. For 2 by 1 with no margin, the
			// corners are (-1,-0.5), (1,-0.5), (1,0.5), (-1,0.5).
			XYZ xyz4 = 2.0 * xyz - xyz3;
			XYZ item = 2.0 * xyz - xyz2;
			lstPreviewPt.Add(xyz2);
			lstPreviewPt.Add(xyz3);
			lstPreviewPt.Add(item);
			lstPreviewPt.Add(xyz4);
			// The Revit rotation takes the angle in radians and is applied to every point in the
			// list, including any the caller added before this call.
			if (m_angle != 0.0)
			{
				Transform transform = Transform.CreateRotation(XYZ.BasisZ, m_angle);
				for (int i = 0; i < lstPreviewPt.Count; i++)
				{
					lstPreviewPt[i] = transform.OfPoint(lstPreviewPt[i]);
				}
			}
		}

		public double m_angle;

		public double m_cutHeight;

		public double m_cutWidth;

		public Element m_cutElement;

		public string m_strCutElementId;

		public double m_dTwoSideExtendDist;
	}
}
