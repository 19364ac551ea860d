/*
 * Creates and describes a rectangular opening family instance hosted in a wall. The rectangle's
 * size comes from the profile's m_dPoleSize string, split on 'X' into a width (first part) and a
 * height (second part); that same split feeds instance creation, the preview outline and the
 * elevation labels. CreateOpeningFamilyInstance places the family on the host wall inside one
 * transaction and records the height, width and Z range as extra data. AddSharedParameters then
 * fills the label parameters through GetDimLabelItem, while GetProfileOutLine3D maps the flat
 * profile into the wall's plane.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using Assist;
using SeltaZo.DataEnum;
using SeltaZo.OpeningEX;
using SeltaZo.Public;
using SeltaZo.OpeningProfile;
using AlriNo.Public;

namespace SeltaZo.DbOpening
{
    public class DbRectWallOpening : DbFamilyOpening
    {
        /// <summary>
        /// Returns false without changing the document when the scene has no view or the family
        /// symbol can't be resolved. elem2D is always left null.
        /// </summary>
        public override bool CreateOpeningFamilyInstance(ViewScene ViewScene, out Element elem3D, out Element elem2D, string strFloorLevel)
        {
            elem2D = null;
            elem3D = null;

            View view3D = ViewScene.m_viewOpening2D;

            if (view3D == null)
            {
                elem3D = null;
                return false;
            }

            Document doc = view3D.Document;

            OpeningXData openingXData = new OpeningXData();
            GetOpeningXDataBase(ref openingXData);

            Transaction tran = new Transaction(doc, "Create WallOpening");
            try
            {
                // The symbol is resolved before the transaction starts, so a failed lookup leaves
                // nothing to undo.
                FamilySymbolOperator fso = new FamilySymbolOperator(doc, this);
                if (!fso.DoCalculate())
                {
                    return false;
                }
                FamilySymbol familySymbol = fso.GetFamilySymble();

                tran.Start();

                OpeningProfileRect opening = m_profile as OpeningProfileRect;
                // The host is looked up by unique id and must be a Wall, and the instance is
                // placed on that wall's own level.
                Wall wall = doc.GetElement(m_strHostUniqueId) as Wall;
                Level level = doc.GetElement(wall.LevelId) as Level;

                UnifiedModified.ActivateFamilySymbol(familySymbol);
                FamilyInstance doorEleActive = doc.Create.NewFamilyInstance(opening.m_position, familySymbol, wall, level, StructuralType.NonStructural);

                double dHeight = 0, dWidth = 0;
                // The size text is width X height: "2X1" gives a width of 2 and a height of 1.
                // Both values are set on the instance without unit conversion.
                dHeight = double.Parse(opening.m_dPoleSize.Split('X')[1]);
                dWidth = double.Parse(opening.m_dPoleSize.Split('X')[0]);

                doorEleActive.GetParameter("Height").Set(dHeight);
                doorEleActive.GetParameter("Width").Set(dWidth);

                openingXData.m_eOpeningProfile = 1;
                openingXData.m_dHeight = dHeight;
                openingXData.m_dWidth = dWidth;
                // The Z range is the centre plus or minus half the height, so a centre at Z 10
                // with height 2 stores 11 and 9.
                openingXData.m_dMaxZ = opening.m_position.Z + dHeight / 2;
                openingXData.m_dMinZ = opening.m_position.Z - dHeight / 2;

                openingXData.WriteOpeningXData(doorEleActive);

                tran.Commit();
                elem3D = doorEleActive;
            }
            catch (System.Exception)
            {
                // Any failure here undoes the transaction and reports false, including a malformed
                // size string or a host that isn't a Wall.
                elem3D = null;
                tran.RollBack();
                return false;
            }

            return true;
        }
        /// <summary>
        /// Draws the opening rectangle on each wall face as model lines and groups them into one
        /// element. Only the group creation runs inside this method's transaction.
        /// </summary>
        public override bool CreateOpeningPreviewInstance(out Element elemPreview, PreViewScene preViewScene)
        {
            OpeningProfileRect opening = m_profile as OpeningProfileRect;
            XYZ xyzPosition = opening.m_position;
            XYZ xyzDirection = opening.m_directionProfile;

            Transaction tran = new Transaction(preViewScene.m_doc, "Create Preview");
            try
            {
                // vDir is the horizontal axis lying in the wall face, perpendicular to the profile
                // direction.
                XYZ vDir = XYZ.BasisZ.CrossProduct(xyzDirection);
                XYZ pos1, pos2, pos3, pos4, pos5;
                // With an extension distance, the rectangle is the cut size grown by that distance
                // on every side; otherwise it is the pole size. For a cut 1 wide and 0.5 high with
                // extension 0.1, pos1 sits 0.35 below the centre, pos2 and pos3 lie 0.6 to each
                // side, and pos4 and pos5 are 0.7 above them.
                if (opening.m_dExtendDist != 0)
                {
                    // pos1 is the bottom midpoint, pushed out past the face by half the host width
                    // plus the scene's preview offset.
                    pos1 = xyzPosition + xyzDirection * (m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (opening.m_cutHeight / 2 + opening.m_dExtendDist);
                    pos2 = pos1 + (opening.m_dExtendDist + opening.m_cutWidth / 2) * vDir;
                    pos3 = pos1 + (opening.m_dExtendDist + opening.m_cutWidth / 2) * vDir.Negate();
                    pos4 = pos3 + (opening.m_dExtendDist * 2 + opening.m_cutHeight) * XYZ.BasisZ;
                    pos5 = pos2 + (opening.m_dExtendDist * 2 + opening.m_cutHeight) * XYZ.BasisZ;
                }
                else
                {
                    pos1 = xyzPosition + xyzDirection * (m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (double.Parse(opening.m_dPoleSize.Split('X')[1]) / 2);
                    pos2 = pos1 + double.Parse(opening.m_dPoleSize.Split('X')[0]) / 2 * vDir;
                    pos3 = pos1 + double.Parse(opening.m_dPoleSize.Split('X')[0]) / 2 * vDir.Negate();
                    pos4 = pos3 + double.Parse(opening.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                    pos5 = pos2 + double.Parse(opening.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                }

                List<ElementId> lstModelLineId1 = new List<ElementId>();
                List<XYZ> pts = new List<XYZ>();
                // The corners go in bottom-right, bottom-left, top-left, top-right order, so they
                // run around the rectangle in sequence.
                pts.Add(pos2);
                pts.Add(pos3);
                pts.Add(pos4);
                pts.Add(pos5);

                SketchPlane sketch = null;
                // The sketch plane's normal is the profile direction, so the lines lie in a plane
                // parallel to the wall face.
                if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, opening.m_directionProfile, pos2, ref sketch))
                {
                    elemPreview = null;
                    return false;
                }
                if (sketch == null)
                {
                    elemPreview = null;
                    return false;
                }
                if (!CommonInterface.CreateModelLine(pts, preViewScene.m_doc, sketch, ref lstModelLineId1, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }

                // This is the same rectangle mirrored onto the opposite face by negating the
                // profile direction.
                XYZ pos6, pos7, pos8, pos9, pos10;
                if (opening.m_dExtendDist != 0)
                {
                    pos6 = xyzPosition + xyzDirection.Negate() * (m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (opening.m_cutHeight / 2 + opening.m_dExtendDist);
                    pos7 = pos6 + (opening.m_dExtendDist + opening.m_cutWidth / 2) * vDir;
                    pos8 = pos6 + (opening.m_dExtendDist + opening.m_cutWidth / 2) * vDir.Negate();
                    pos9 = pos8 + (opening.m_dExtendDist * 2 + opening.m_cutHeight) * XYZ.BasisZ;
                    pos10 = pos7 + (opening.m_dExtendDist * 2 + opening.m_cutHeight) * XYZ.BasisZ;
                }
                else
                {
                    pos6 = xyzPosition + xyzDirection.Negate() * (m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (double.Parse(opening.m_dPoleSize.Split('X')[1]) / 2);
                    pos7 = pos6 + double.Parse(opening.m_dPoleSize.Split('X')[0]) / 2 * vDir;
                    pos8 = pos6 + double.Parse(opening.m_dPoleSize.Split('X')[0]) / 2 * vDir.Negate();
                    pos9 = pos8 + double.Parse(opening.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                    pos10 = pos7 + double.Parse(opening.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                }

                pts.Clear();
                pts.Add(pos7);
                pts.Add(pos8);
                pts.Add(pos9);
                pts.Add(pos10);

                sketch = null;
                if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, opening.m_directionProfile, pos7, ref sketch))
                {
                    elemPreview = null;
                    return false;
                }
                // The line ids from both faces accumulate in one list, so the group created below
                // holds all of them.
                if (!CommonInterface.CreateModelLine(pts, preViewScene.m_doc, sketch, ref lstModelLineId1, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }

                tran.Start();
                elemPreview = preViewScene.m_doc.Create.NewGroup(lstModelLineId1);
                tran.Commit();
                return true;
            }
            catch (System.Exception)
            {
                // Rolls back only when the failure came after the group transaction had started.
                if (tran.GetStatus() == TransactionStatus.Started)
                {
                    tran.RollBack();
                }
                elemPreview = null;
                return false;
            }
        }
        public override bool LoadOpeningFamily(Document doc, ref FamilySymbol familySymbol)
        {
            SetFamilyName("rectwallopening");
            return base.LoadOpeningFamily(doc, ref familySymbol);
        }
        public override bool IsNeedCreateFamily()
        {
            return false;
        }
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Writes the base parameters, then the specialty, size and top, centre and bottom
        /// elevation labels, all in one transaction. Parameters the element lacks are skipped. Any
        /// exception rolls everything back and is not reported to the caller.
        /// </summary>
        public override void AddSharedParameters(Element elem, string strFloorLevel)
        {
            Transaction tran = new Transaction(elem.Document, "Add Param");
            try
            {
                tran.Start();

                base.AddSharedParameters(elem, strFloorLevel);

                Parameter para = elem.GetParameter(m_strSharedParaOpeningMajor);
                if (para != null)
                {
                    para.Set(m_strSpecialty);
                }

                para = elem.GetParameter(m_strSharedParaOpeningSize);
                if (para != null)
                {
                    string strOpeningSize = GetOpeningSize(false);
                    para.Set(strOpeningSize);
                }

                para = elem.GetParameter(m_strSharedParaOpeningElevTop);
                if (para != null)
                {
                    string strElev = GetDimLabelItem(EDimItemType.eTop, strFloorLevel);
                    para.Set(strElev);
                }

                para = elem.GetParameter(m_strSharedParaOpeningElevCenter);
                if (para != null)
                {
                    string strElev = GetDimLabelItem(EDimItemType.eMid, strFloorLevel);
                    para.Set(strElev);
                }

                para = elem.GetParameter(m_strSharedParaOpeningElevBottom);
                if (para != null)
                {
                    string strElev = GetDimLabelItem(EDimItemType.eBottom, strFloorLevel);
                    para.Set(strElev);
                }

                para = elem.GetParameter(m_strSharedParaOpeningElev);
                if (para != null)
                {
                    para.Set(""); //默认为空，界面上提示用户输入
                }

                tran.Commit();
            }
            catch
            {
                tran.RollBack();
            }
        }

        #region DbInterface
        /// <summary>
        /// Adds nothing to the base XML export. A base failure or an exception yields false.
        /// </summary>
        public override bool Export2XmlNode(XmlElement xmlNode)
        {
            try
            {
                if (!base.Export2XmlNode(xmlNode))
                {
                    return false;
                }
                return true;
            }
            catch
            {
                xmlNode = null;
                return false;
            }
        }
        public override bool ImportByXmlNode(XmlNode xmlNode, Document doc)
        {
            try
            {
                if (!base.ImportByXmlNode(xmlNode, doc))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        #region DbOpeningBase
        /// <summary>
        /// Returns null for a non-rectangular profile and an empty string for item types other than
        /// top, middle and bottom.
        /// </summary>
        public override string GetDimLabelItem(EDimItemType eDimItemTyppe, string strFloorLevel)
        {
            OpeningProfileRect openprofile = m_profile as OpeningProfileRect;
            if (openprofile == null)
            {
                return null;
            }

            double dhalfLonger = double.Parse(openprofile.m_dPoleSize.Split('X')[1]) / 2;
            string strElev = string.Empty;
            // The centre elevation is Z converted from feet to millimetres, then divided into
            // metres: Z of 10 ft gives 3048 mm, shown as 3.048.
            double dZElev = AssistFunc.feetToMM(openprofile.m_position.Z) / 1000;
            double dZTop = dZElev + AssistFunc.feetToMM(dhalfLonger / 1000);
            double dZBottom = dZElev - AssistFunc.feetToMM(dhalfLonger / 1000);
            // Any floor-level text other than the literal checked here shifts all three values
            // through TransformElev2Relative before formatting.
            if (strFloorLevel != "相对标高")
            {
                TransformElev2Relative(ref dZElev, ref dZTop, ref dZBottom, strFloorLevel);
            }

            switch (eDimItemTyppe)
            {
                case EDimItemType.eTop:
                    // Values are printed with three decimals after the item's prefix.
                    strElev = "顶：" + dZTop.ToString("0.000");
                    break;
                case EDimItemType.eMid:
                    strElev = "中：" + dZElev.ToString("0.000");
                    break;
                case EDimItemType.eBottom:
                    strElev = "底：" + dZBottom.ToString("0.000");
                    break;
            }

            return strElev;
        }
        /// <summary>
        /// Appends the profile's XOY outline, mapped into 3D, without clearing the list, so points
        /// already in it are kept.
        /// </summary>
        public override void GetProfileOutLine3D(ref List<XYZ> lstOutLineView3DPt, ref Transform transform, bool isExtend, XYZ location = null)
        {
            List<XYZ> profilePoint = new List<XYZ>();
            m_profile.GetProfileOutLineOnXOY(ref profilePoint, isExtend);

            // With no transform given, builds a frame whose Y is world up, whose Z is the
            // normalised profile direction and whose X is Y cross Z, centred at the profile
            // position. This stands the flat outline upright in the wall plane.
            if (transform == null)
            {
                // The zero rotation is only an identity to start from; every basis and the origin
                // are overwritten below.
                transform = Transform.CreateRotation(XYZ.BasisZ, 0);
                transform.BasisY = XYZ.BasisZ;
                transform.BasisZ = m_profile.m_directionProfile.Normalize();
                transform.BasisX = transform.BasisY.CrossProduct(transform.BasisZ).Normalize();
                transform.Origin = m_profile.m_position;
            }
            else if (location != null)
            {
                // A supplied transform keeps its axes and only its origin moves, and the caller
                // sees that change.
                transform.Origin = location;
            }

            foreach (var pt in profilePoint)
            {
                lstOutLineView3DPt.Add(transform.OfPoint(pt));
            }
        }
        #endregion DbOpeningBase
    }
}
