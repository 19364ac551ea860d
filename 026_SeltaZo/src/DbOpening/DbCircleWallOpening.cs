/*
 * Places and describes a circular opening family instance hosted in a wall.
 * CreateOpeningFamilyInstance resolves a family symbol, places it on the host wall at the profile
 * position inside a transaction, sets its diameter and writes opening extended data to it. The
 * preview path instead draws one model-curve circle on a plane to each side of the wall and groups
 * the two. GetDimLabelItem derives centre, top and bottom elevations from the profile's position
 * and pole size, and AddSharedParameters writes those labels into the element's shared parameters.
 * XML import and export defer to the base class.
 */
using Assist;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using SeltaZo.DataEnum;
using SeltaZo.OpeningEX;
using SeltaZo.OpeningProfile;
using SeltaZo.Public;
using AlriNo.Public;
using System;
using System.Collections.Generic;
using System.Xml;

namespace SeltaZo.DbOpening
{
    public class DbCircleWallOpening : DbFamilyOpening
    {
        /// <summary>
        /// Returns false without changing the model when the scene has no 2D opening view or the
        /// symbol cannot be resolved. It also returns false, after rolling back, when any step
        /// inside the transaction throws. elem2D is always left null; on success elem3D is the
        /// placed instance.
        /// </summary>
        public override bool CreateOpeningFamilyInstance(ViewScene ViewScene, out Element elem3D, out Element elem2D, string strFloorLevel)
        {
            elem2D = null;
            elem3D = null;
            View view2d = ViewScene.m_viewOpening2D;
            if (view2d == null)
            {
                elem3D = null;
                return false;
            }
            Document doc = (view2d as Element).Document;

            //套管预留洞数据
            OpeningXData openningXData = new OpeningXData();
            // Base opening data is filled first. The circle-specific fields below then overwrite
            // its profile, thickness, size and Z range before it is written to the instance.
            GetOpeningXDataBase(ref openningXData);

            Transaction trans = new Transaction(doc, "DbCircleWallOpeningCreateOpeningFamilyInstance");
            try
            {
                FamilySymbolOperator familySymbolOperator = new FamilySymbolOperator(doc, this);
                // Symbol resolution runs before trans.Start(), so a failure here returns with no
                // transaction open.
                if (!familySymbolOperator.DoCalculate())
                {
                    return false;
                }
                FamilySymbol familySymbol = familySymbolOperator.GetFamilySymble();
                trans.Start();

                OpeningProfileCircle openningCircle = m_profile as OpeningProfileCircle;
                Wall hostWall = doc.GetElement(m_strHostUniqueId) as Wall;
                // The instance is hosted on the wall and placed on the wall's own level, which is
                // read from its LevelId.
                Level hostLevel = doc.GetElement(hostWall.LevelId) as Level;
                
                UnifiedModified.ActivateFamilySymbol(familySymbol);

                FamilyInstance instance = doc.Create.NewFamilyInstance(openningCircle.m_position, familySymbol, hostWall, hostLevel, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);

                double dHalfWidth = 0;
                // m_dPoleSize is text parsed as a number, so non-numeric text throws into the
                // catch below and rolls back. For example, "1" gives a half width of 0.5 and a
                // diameter of 1.
                dHalfWidth = double.Parse(openningCircle.m_dPoleSize) / 2;
                // The opening's diameter parameter is given the full size.
                instance.GetParameter("洞口直径").Set(2 * dHalfWidth);
                openningXData.m_eOpeningProfile = 0;
                openningXData.m_dPenetrationThickness = 0;
                openningXData.m_dHeight = openningXData.m_dWidth = 2 * dHalfWidth;
                // With a position Z of 10 and a pole size of "1", the stored Z range is 9.5 to
                // 10.5, the pipe's vertical extent around its centre.
                openningXData.m_dMinZ = openningCircle.m_position.Z - dHalfWidth;
                openningXData.m_dMaxZ = openningCircle.m_position.Z + dHalfWidth;
                
                // The data is written while the transaction is still open, so a failure before
                // Commit discards both the instance and its data.
                openningXData.WriteOpeningXData(instance);

                trans.Commit();
                elem3D = instance as Element;
            }
            catch (Exception ex)
            {
                elem3D = null;
                trans.RollBack();
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// The family name has to be set before the base load runs, since the base class uses it to
        /// find the family.
        /// </summary>
        public override bool LoadOpeningFamily(Autodesk.Revit.DB.Document doc, ref Autodesk.Revit.DB.FamilySymbol familySymbol)
        {
            SetFamilyName("圆形通用套管");
            return base.LoadOpeningFamily(doc, ref familySymbol);
        }


        public override bool IsNeedCreateFamily()
        {
            return false;
        }

        /// <summary>
        /// Draws a circle with a radius of half the cut diameter on each side of the wall. The
        /// planes are normal to plus and minus m_directionProfile and lie half the host width plus
        /// the scene offset from the position. For example, a width of 0.8 and an offset of 0.1 put
        /// them 0.5 either way. Both circles are grouped into elemPreview.
        /// </summary>
        public override bool CreateOpeningPreviewInstance(out Element elemPreview, PreViewScene preViewScene)
        {
            OpeningProfileCircle openningCircle = m_profile as OpeningProfileCircle;

            XYZ position = openningCircle.m_position;
            XYZ profileDirection = openningCircle.m_directionProfile;

            // The thickness factor is 1, so dHalfWidth is half of m_dCutDiameter; a cut diameter
            // of 0.6 gives 0.3. Unlike placement, which uses m_dPoleSize, the preview uses the cut
            // diameter.
            double thickness = 1;
            double dHalfWidth = openningCircle.m_dCutDiameter * thickness / 2;

            Transaction trans = new Transaction(preViewScene.m_doc, "CreatePreview");
            try
            {
                XYZ XPosition = position + profileDirection * (m_dHostWidth / 2 + preViewScene.m_offset);
                Plane framingPlane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(profileDirection, XPosition);
                if (framingPlane == null)
                {
                    elemPreview = null;
                    return false;
                }
                                
                // The curve ids from both sides collect in this one list, so a single group holds
                // both circles.
                List<ElementId> lstCreatedLineId = new List<ElementId>();
                if (!CommonInterface.CreateModelCurve(dHalfWidth, preViewScene.m_doc, framingPlane, ref lstCreatedLineId,  preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }
                
                XYZ XNegateOrigin = position + profileDirection.Negate() * (m_dHostWidth / 2 + preViewScene.m_offset);
                framingPlane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(profileDirection.Negate(), XNegateOrigin);
                if (framingPlane == null)
                {
                    elemPreview = null;
                    return false;
                }
                if (!CommonInterface.CreateModelCurve(dHalfWidth, preViewScene.m_doc, framingPlane, ref lstCreatedLineId,  preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }
                // The transaction wraps only the group creation, after both circles exist.
                trans.Start();
                elemPreview = preViewScene.m_doc.Create.NewGroup(lstCreatedLineId);
                trans.Commit();
                return true;
            }
            catch(Exception ex)
            {
                // A throw can happen before Start(), so the rollback runs only when the
                // transaction was actually started.
                if (trans.GetStatus() == TransactionStatus.Started)
                {
                    trans.RollBack();
                }
                elemPreview = null;
                return false;
            }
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
        /// Adds no circle-specific nodes. It returns false when the base export fails or throws.
        /// </summary>
        public override bool Export2XmlNode(XmlElement xmlNode)
        {
            try
            {
                if (!base.Export2XmlNode(xmlNode))
                {
                    return false;
                }
                  
            }
            catch
            {
                xmlNode = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads only what the base class reads. It returns false on base failure or any exception.
        /// </summary>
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

        /// <summary>
        /// Returns null when the profile is not a circle. Otherwise it returns a prefixed label
        /// with the value to three decimals, or an empty string for any other item type. Each value
        /// is converted with AssistFunc.feetToMM and divided by 1000. Top and bottom are the centre
        /// plus or minus the converted half pole size.
        /// </summary>
        public override string GetDimLabelItem(EDimItemType eDimItemTyppe, string strFloorLevel)
        {
            OpeningProfileCircle profileCircle = m_profile as OpeningProfileCircle;
            if (profileCircle == null)
            {
                return null;
            }

            double dHalfWidth = double.Parse(profileCircle.m_dPoleSize) / 2;

            string strText = string.Empty;

            double dCenter = AssistFunc.feetToMM((profileCircle as OpeningProfileBase).m_position.Z) / 1000;
            double dTop = dCenter + AssistFunc.feetToMM((dHalfWidth)) / 1000;
            double dBottom = dCenter - AssistFunc.feetToMM((dHalfWidth)) / 1000;

            // For any strFloorLevel other than the literal "标高", TransformElev2Relative rewrites
            // all three values together. With "标高" they stay as computed above.
            if (strFloorLevel != "标高")
            {
                TransformElev2Relative(ref dCenter, ref dTop, ref dBottom, strFloorLevel);
            }
            switch (eDimItemTyppe)
            {
                case SeltaZo.DataEnum.EDimItemType.eTop:
                    {
                        strText = "顶:" + dTop.ToString("0.000");
                    }
                    break;
                case SeltaZo.DataEnum.EDimItemType.eMid:
                    {
                        strText = "中:" + dCenter.ToString("0.000");
                    }
                    break;
                case SeltaZo.DataEnum.EDimItemType.eBottom:
                    {
                        strText = "底:" + dBottom.ToString("0.000");
                    }
                    break;
                default:
                    break;
            }
            return strText;
        }

        /// <summary>
        /// Runs in its own transaction. Any exception, including one from base.AddSharedParameters,
        /// rolls back every value set here, and the method still returns normally. Each parameter
        /// is set only if the element has it.
        /// </summary>
        public override void AddSharedParameters(Autodesk.Revit.DB.Element elem, string strFloorLevel)
        {
            Transaction trans = new Transaction(elem.Document, "AddSharedParameters");
            try
            {
                trans.Start();
                
                base.AddSharedParameters(elem, strFloorLevel);

                Parameter para = elem.GetParameter(m_strSharedParaOpeningMajor);
                if (para != null)
                {
                    para.Set(m_strSpecialty);
                }

                para = elem.GetParameter(m_strSharedParaOpeningSize);
                if (para != null)
                {
                    string strSize = "Circle" + GetOpeningSize(false);
                    para.Set(strSize);
                }

                // The elevation labels reuse GetDimLabelItem with the same floor-level string, so
                // they match the dimension text. They are null when the profile is not a circle.
                para = elem.GetParameter(m_strSharedParaOpeningElevTop);
                if (para != null)
                {
                    string text = GetDimLabelItem(SeltaZo.DataEnum.EDimItemType.eTop, strFloorLevel);
                    para.Set(text);
                }

                para = elem.GetParameter(m_strSharedParaOpeningElevCenter);
                if (para != null)
                {
                    string text = GetDimLabelItem(SeltaZo.DataEnum.EDimItemType.eMid, strFloorLevel);
                    para.Set(text);
                }

                para = elem.GetParameter(m_strSharedParaOpeningElevBottom);
                if (para != null)
                {
                    string text = GetDimLabelItem(SeltaZo.DataEnum.EDimItemType.eBottom, strFloorLevel);
                    para.Set(text);
                }

                para = elem.GetParameter(m_strSharedParaOpeningElev);
                if (para != null)
                {
                    // The combined elevation parameter is cleared to an empty string, because this
                    // opening reports top, centre and bottom separately.
                    para.Set("");
                }

                trans.Commit();
            }
            catch
            {
                trans.RollBack();
            }
        }

        /// <summary>
        /// Maps the profile's outline, built on the XOY plane, into 3D. A caller-supplied transform
        /// is kept and only gets its origin moved when location is given. When no transform is
        /// given, one is built and handed back through the ref so later calls can reuse it.
        /// </summary>
        public override void GetProfileOutLine3D(ref List<XYZ> lstOutLineView3DPt, ref Transform transform, bool isAddExtend, XYZ location = null)
        {
            //先在2d画线，再变换到3d
            List<XYZ> lstOutLine2DPt = new List<XYZ>();

            m_profile.GetProfileOutLineOnXOY(ref lstOutLine2DPt, isAddExtend);

            if (transform == null)
            {
                // A zero-angle rotation starts from the identity. Its bases are then replaced so
                // that 2D Y maps to world up and 2D Z maps to the profile direction.
                transform = Transform.CreateRotation(XYZ.BasisZ, 0);

                transform.BasisY = XYZ.BasisZ;
                transform.BasisZ = m_profile.m_directionProfile;
                // Y × Z completes the frame. For a direction of (1,0,0), BasisX = (0,0,1) ×
                // (1,0,0) = (0,1,0), which lies horizontal across the wall face.
                transform.BasisX = transform.BasisY.CrossProduct(transform.BasisZ);
                transform.Origin = m_profile.m_position;
            }
            else if (location != null)
            {
                transform.Origin = location;
            }

            // Points are appended, so anything already in lstOutLineView3DPt stays ahead of them.
            foreach (XYZ xyz in lstOutLine2DPt)
            {
                lstOutLineView3DPt.Add(transform.OfPoint(xyz));
            }
        }
    }
}
