/*
 * Models a composite rectangular opening through a wall host and turns it into Revit elements,
 * with all geometry kept on an OpeningProfileRect. GetCompositeOpeningData fits the profile's
 * centre, facing direction and cut size to a set of points. The preview outline, 3D outline and
 * elevation labels then read those profile fields, and the instance size comes from the profile's
 * width-by-height string split on 'X'. CreateOpeningFamilyInstance places a wall-hosted family
 * instance and stamps opening extended data on it, while AddSharedParameters fills shared
 * parameters on an element in its own transaction. XML export writes the base data followed by one
 * child element per contained sub-opening.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using SeltaZo.DataEnum;
using SeltaZo.OpeningEX;
using SeltaZo.OpeningProfile;
using SeltaZo.Public;
using AlriNo.Public;
using Assist;

namespace SeltaZo.DbOpening
{
    /// <summary>
    /// 直墙上复合洞口
    /// </summary>
    public class DbCompositeRectWallOpening : DbCompositeOpening
    {
        /// <summary>
        /// Only a 3D element is produced; elem2D stays null on every path, and a missing 2D opening
        /// view fails before any document access.
        /// </summary>
        public override bool CreateOpeningFamilyInstance(ViewScene ViewScene, out Element elem3D, out Element elem2D, string strFloorLevel)
        {
            elem2D = null;
            elem3D = null;
            View view = ViewScene.m_viewOpening2D;
            if (null == view)
            {
                elem3D = null;
                return false;
            }
            Document doc = view.Document;
            OpeningXData openingXData = new OpeningXData();
            // The base fills the common extended data first; the size, profile kind and Z range
            // are added below before it is written onto the new instance.
            base.GetOpeningXDataBase(ref openingXData);
            Transaction tran = new Transaction(doc, "创建族实例");
            try
            {
                FamilySymbolOperator familySymbolOperator = new FamilySymbolOperator(doc, this);
                // The family symbol is resolved before the transaction starts, so a failure here
                // returns false without opening a transaction.
                if (!familySymbolOperator.DoCalculate())
                {
                    return false;
                }
                FamilySymbol familySymbol = familySymbolOperator.GetFamilySymble();

                //准备列特征数据
                tran.Start();
                OpeningProfileRect profile = this.m_profile as OpeningProfileRect;
                Wall wall = doc.GetElement(this.m_strHostUniqueId) as Wall;
                Level level = doc.GetElement(wall.LevelId) as Level;
                UnifiedModified.ActivateFamilySymbol(familySymbol);
                // The instance is hosted on the wall at the profile position and placed on the
                // wall's own level.
                FamilyInstance poleInstance = doc.Create.NewFamilyInstance(profile.m_position, familySymbol, wall, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                double dHeight = 0;
                double dWidth = 0;
                // The size string is "width X height": for "2X1.5", dWidth is 2 and dHeight is
                // 1.5, and a centre Z of 10 then gives m_dMaxZ 10.75 and m_dMinZ 9.25. A string
                // without 'X' throws and ends in the rollback below.
                dHeight = double.Parse(profile.m_dPoleSize.Split('X')[1]);
                dWidth = double.Parse(profile.m_dPoleSize.Split('X')[0]);
                poleInstance.GetParameter("高度").Set(dHeight);
                poleInstance.GetParameter("宽度").Set(dWidth);
                openingXData.m_dHeight = dHeight;
                openingXData.m_dWidth = dWidth;
                openingXData.m_eOpeningProfile = 1;
                openingXData.m_dMaxZ = profile.m_position.Z + dHeight / 2;
                openingXData.m_dMinZ = profile.m_position.Z - dHeight / 2;
                openingXData.WriteOpeningXData(poleInstance);
                tran.Commit();
                elem3D = poleInstance;
                return true;
            }
            catch (Exception)
            {
                elem3D = null;
                tran.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Draws two closed rectangles of model lines, one on each face of the host, offset from
        /// the centre by half the host width plus the scene offset, and groups all their lines into
        /// one preview element.
        /// </summary>
        public override bool CreateOpeningPreviewInstance(out Element elemPreview, PreViewScene preViewScene)
        {
            OpeningProfileRect profile = this.m_profile as OpeningProfileRect;
            XYZ pointCenter = profile.m_position;
            XYZ pointNrmlProfile = profile.m_directionProfile;
            bool bTran = false;
            Transaction trans = new Transaction(preViewScene.m_doc,"创建线模组");
            try
            {
                // Horizontal direction lying in the wall face, perpendicular to the profile
                // normal; with vertical Z it gives the rectangle's left-right axis.
                XYZ vecRight = XYZ.BasisZ.CrossProduct(pointNrmlProfile);
                XYZ preCenter;
                XYZ point1;
                XYZ point2;
                XYZ point3;
                XYZ point4;
                // With an extend distance the rectangle grows by that distance on every side of
                // the cut size. For cutWidth 2, cutHeight 1 and extend 0.5, preCenter sits 1 below
                // the centre, point1 and point2 lie 1.5 to either side, and point3 and point4 are
                // 2 above them.
                if (profile.m_dExtendDist != 0)
                {
                    preCenter = pointCenter + pointNrmlProfile * (this.m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (profile.m_cutHeight / 2 + profile.m_dExtendDist);
                    point1 = preCenter + (profile.m_dExtendDist + profile.m_cutWidth / 2) * vecRight;
                    point2 = preCenter + (profile.m_dExtendDist + profile.m_cutWidth / 2) * vecRight.Negate();
                    point3 = point2 + (profile.m_dExtendDist * 2 + profile.m_cutHeight) * XYZ.BasisZ;
                    point4 = point1 + (profile.m_dExtendDist * 2 + profile.m_cutHeight) * XYZ.BasisZ;
                }
                else
                {
                    // Without an extend distance the pole size string sets the rectangle: half its
                    // height below the centre and half its width to each side.
                    preCenter = pointCenter + pointNrmlProfile * (this.m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (double.Parse(profile.m_dPoleSize.Split('X')[1]) / 2);
                    point1 = preCenter + double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2 * vecRight;
                    point2 = preCenter + double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2 * vecRight.Negate();
                    point3 = point2 + double.Parse(profile.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                    point4 = point1 + double.Parse(profile.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                }

                // Points go in the order bottom-right, bottom-left, top-left, top-right, so the
                // model lines follow the rectangle's outline.
                List<ElementId> lstLines = new List<ElementId>();
                List<XYZ> lstPoint = new List<XYZ>();
                lstPoint.Add(point1);
                lstPoint.Add(point2);
                lstPoint.Add(point3);
                lstPoint.Add(point4);
                SketchPlane sketchPlane = null;
                // The sketch plane is built from the profile normal through point1, so it lies in
                // the same plane as the four points.
                if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, profile.m_directionProfile, point1, ref sketchPlane)|| sketchPlane == null)
                {
                    elemPreview = null;
                    return false;
                }
                if (!CommonInterface.CreateModelLine(lstPoint, preViewScene.m_doc, sketchPlane, ref lstLines, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }

                // The second rectangle repeats the first with the normal reversed, placing it on
                // the opposite face of the host.
                XYZ preCenter2;
                XYZ point5;
                XYZ point6;
                XYZ point7;
                XYZ point8;
                if (profile.m_dExtendDist != 0)
                {
                     preCenter2 = pointCenter + pointNrmlProfile.Negate() * (this.m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (profile.m_cutHeight / 2 + profile.m_dExtendDist);
                    point5 = preCenter2 + (profile.m_dExtendDist + profile.m_cutWidth / 2) * vecRight;
                    point6 = preCenter2 + (profile.m_dExtendDist + profile.m_cutWidth / 2) * vecRight.Negate();
                    point7 = point6 + (profile.m_dExtendDist * 2 + profile.m_cutHeight) * XYZ.BasisZ;
                    point8 = point5 + (profile.m_dExtendDist * 2 + profile.m_cutHeight) * XYZ.BasisZ;
                }
                else
                {
                    preCenter2 = pointCenter + pointNrmlProfile.Negate() * (this.m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (double.Parse(profile.m_dPoleSize.Split('X')[1]) / 2);
                    point5 = preCenter2 + double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2 * vecRight;
                    point6 = preCenter2 + double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2 * vecRight.Negate();
                    point7 = point6 + double.Parse(profile.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                    point8 = point5 + double.Parse(profile.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                }
                lstPoint.Clear();
                lstPoint.Add(point5);
                lstPoint.Add(point6);
                lstPoint.Add(point7);
                lstPoint.Add(point8);
                sketchPlane = null;
                if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, profile.m_directionProfile, point5, ref sketchPlane))
                {
                    elemPreview = null;
                    return false;
                }
                // lstLines is not cleared between the two calls, so it collects the lines of both
                // rectangles for the single group below.
                if (!CommonInterface.CreateModelLine(lstPoint, preViewScene.m_doc, sketchPlane, ref lstLines, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }
                // Only the grouping runs inside this transaction; bTran records whether it
                // started, so the catch rolls back only a started transaction.
                trans.Start();
                bTran = true;

                elemPreview = preViewScene.m_doc.Create.NewGroup(lstLines);
                trans.Commit();
                return true;
            }
            catch (Exception)
            {
                if(bTran)
                {
                    trans.RollBack();
                }
                elemPreview = null;
                return false;
            }
        }
        
        public override bool IsNeedCreateFamily()
        {
            return false;
        }
        
        /// <summary>
        /// Each shared parameter is written only when the element has it. All writes share one
        /// transaction, so any exception rolls back every value set here, including those from the
        /// base call.
        /// </summary>
        public override void AddSharedParameters(Element elem, string strFloorLevel)
        {
            Transaction tran = new Transaction(elem.Document, "添加共享参数");
            try
            {
                tran.Start();
                base.AddSharedParameters(elem, strFloorLevel);
                Parameter para = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningMajor);
                if (null != para)
                {
                    para.Set(this.m_strSpecialty);
                }
                para = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningSize);
                if (null != para)
                {
                    string strSize = this.GetOpeningSize(false);
                    para.Set(strSize);
                }
                para = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningElevTop);
                if (null != para)
                {
                    // The top, centre and bottom labels come from GetDimLabelItem below, so they
                    // use the same reference chosen by strFloorLevel.
                    string strElev = base.GetDimLabelItem(EDimItemType.eTop, strFloorLevel);
                    para.Set(strElev);
                }
                para = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningElevCenter);
                if (null != para)
                {
                    string strElev = base.GetDimLabelItem(EDimItemType.eMid, strFloorLevel);
                    para.Set(strElev);
                }
                para = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningElevBottom);
                if (null != para)
                {
                    string strElev = base.GetDimLabelItem(EDimItemType.eBottom, strFloorLevel);
                    para.Set(strElev);
                }
                para = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningElev);
                if (null != para)
                {
                    // The general elevation parameter is cleared, because this opening reports
                    // top, centre and bottom elevations separately.
                    para.Set("");
                }
                tran.Commit();
            }
            catch
            {
                tran.RollBack();
            }
        }
        
        public override bool LoadOpeningFamily(Document doc, ref FamilySymbol familySymbol)
        {
            // The family name must be set before the base load, which uses it to find or load the
            // family.
            SetFamilyName("洞口_复合墙_矩形墙开口");
            return base.LoadOpeningFamily(doc, ref familySymbol);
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
        /// Builds one elevation label from the profile centre Z and half the height parsed from the
        /// pole size string. Z is converted from feet to millimetres and divided by 1000. Unless
        /// strFloorLevel is the absolute-elevation option, the three values are made relative to
        /// that level. Values print with up to two decimals, and an item type other than top,
        /// middle or bottom yields an empty string.
        /// </summary>
        public override string GetDimLabelItem(EDimItemType eDimItemTyppe, string strFloorLevel)
        {
            OpeningProfileRect profile = this.m_profile as OpeningProfileRect;
            if(null == profile)
            {
                return null;
            }
            double dSize = double.Parse(profile.m_dPoleSize.Split('X')[1]) / 2;
            string strRet = string.Empty;
            double dLowZ = AssistFunc.feetToMM(profile.m_position.Z) / 1000;
            double dTopZ = dLowZ + AssistFunc.feetToMM(dSize / 1000);
            double dBottomZ = dLowZ - AssistFunc.feetToMM(dSize / 1000);
            if (strFloorLevel != "绝对标高")
            {
                this.TransformElev2Relative(ref dLowZ, ref dTopZ, ref dBottomZ, strFloorLevel);
            }

            switch (eDimItemTyppe)
            {
                case EDimItemType.eTop:
                    strRet = "顶: " + dTopZ.ToString(".##");
                    break;
                case EDimItemType.eMid:
                    strRet = "中: " + dLowZ.ToString(".##");
                    break;
                case EDimItemType.eBottom:
                    strRet = "底: " + dBottomZ.ToString(".##");
                    break;
                default:
                    break;
            }

            return strRet;
        }
        
        public override bool Export2XmlNode(System.Xml.XmlElement xmlNode)
        {
            try
            {
                // The base writes this opening's own data first, and a failure there stops the
                // export before any children are added.
                if (!base.Export2XmlNode(xmlNode))
                {
                    return false;
                }

                System.Xml.XmlDocument xp = xmlNode.OwnerDocument;
                // 子洞口
                foreach (DbOpeningBase db in this.m_lstDbFamilyOpening)
                {
                    System.Xml.XmlElement childNode = xp.CreateElement(DbOpeningBase.m_xmlDbFamilyOpeningNode);
                    // A sub-opening whose export fails is left out, but the export as a whole
                    // still reports success.
                    if (db.Export2XmlNode(childNode))
                    {
                        xmlNode.AppendChild(childNode);
                    }
                }

                return true;
            }
            catch
            {
                xmlNode = null;
                return false;
            }
        }
        
        /// <summary>
        /// Reading is left entirely to the base; any exception it throws is turned into a false
        /// result.
        /// </summary>
        public override bool ImportByXmlNode(System.Xml.XmlNode xmlNode, Document doc)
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
        
        public override void GetCompositeOpeningData(List<XYZ> lstPt,Document doc)
        {
            XYZ ptLow = null;
            XYZ ptHigh = null;
            // The centre is the midpoint of the two points returned from the input list.
            CommonInterface.GetMinMaxVal(lstPt, ref ptLow, ref ptHigh);
            XYZ ptCenter = (ptLow + ptHigh)/2;
            Curve curve = null;
            XYZ directionProfile = XYZ.Zero;
            OpeningProfileRect profile;
            // Result 0 takes the host's direction as it is and the centre unchanged. Result 1
            // projects the centre onto the host curve, keeps its Z, and takes the curve's
            // direction at that point. Any other result, or a failed direction lookup, returns
            // with the cut size untouched.
            if (CommonInterface.GetArcWallCurve(doc, this.m_strHostUniqueId, ref curve, ref directionProfile) == 0)
            {
                this.m_profile.m_position = ptCenter;
                this.m_profile.m_directionProfile = directionProfile;
            }
            else if (CommonInterface.GetArcWallCurve(doc, this.m_strHostUniqueId, ref curve, ref directionProfile) == 1)
            {
                XYZ point = curve.Project(ptCenter).XYZPoint;
                this.m_profile.m_position = new XYZ(point.X, point.Y, ptCenter.Z);
                XYZ orition = XYZ.Zero;
                if(!CommonInterface.GetCurveOritation(this.m_profile.m_position, curve, ref orition))
                {
                    return;
                }
                this.m_profile.m_directionProfile = orition;
            }
            else
            {
                return;
            }
            profile = this.m_profile as OpeningProfileRect;
            // The two points are treated as ends of a diagonal: the height is their Z difference
            // and the width is the horizontal part from Pythagoras. For (0,0,0) and (3,4,2), the
            // height is 2 and the width is sqrt(29 − 4) = 5.
            profile.m_cutHeight = ptHigh.Z - ptLow.Z;
            profile.m_cutWidth = Math.Sqrt(ptHigh.DistanceTo(ptLow) * ptHigh.DistanceTo(ptLow) - profile.m_cutHeight * profile.m_cutHeight);
        }
        
        /// <summary>
        /// Maps the profile's flat XOY outline into 3D. When no transform is passed, one is built
        /// with 2D Y mapped to world up, Z along the profile normal, X = Y × Z along the face, and
        /// origin at the profile position. It is returned through ref so later calls can reuse it,
        /// and when a transform is supplied, only its origin moves to location, if one is given.
        /// </summary>
        public override void GetProfileOutLine3D(ref List<XYZ> lstOutLineView3DPt, ref Transform transform, bool isAddExtend, XYZ location = null)
        {
            List<XYZ> lstOutLine2D = new List<XYZ>();
            this.m_profile.GetProfileOutLineOnXOY(ref lstOutLine2D, isAddExtend);
            if (transform == null)
            {
                transform = Transform.CreateRotation(XYZ.BasisZ, 0);
                transform.BasisY = XYZ.BasisZ;
                transform.BasisZ = this.m_profile.m_directionProfile.Normalize();
                transform.BasisX = transform.BasisY.CrossProduct(transform.BasisZ).Normalize();
                transform.Origin = this.m_profile.m_position;
            }
            else if (location != null)
            {
                transform.Origin = location;
            }
            foreach (XYZ pt in lstOutLine2D)
            {
                lstOutLineView3DPt.Add(transform.OfPoint(pt));
            }
        }
    }
}
