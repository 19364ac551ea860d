/*
 * Cuts rectangular openings through Revit beams, records their size and elevation labels, and
 * draws a preview of the cut on both faces of the beam. CreateOpeningFamilyInstance reads the
 * "WxH" size string of the rectangular profile and maps a centred rectangle into a frame that runs
 * along the beam. It then creates a native Opening in its own transaction and calls
 * AddBeamXDataParameters, which formats top, centre and bottom elevations through GetDimLabelItem.
 * AddSharedParameters reuses the same labels in a separate transaction. Revit allows that only
 * when no other transaction is open on the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Xml;
using SeltaZo.Public;
using SeltaZo.OpeningProfile;
using SeltaZo.OpeningEX;
using SeltaZo.DataEnum;
using WelviVio.Revit;
using Assist;
using WelviVio.Revit.RevitExtension;
using Autodesk.Revit.UI;

namespace SeltaZo.DbOpening
{
    /// <summary>
    /// 矩形梁开洞
    /// </summary>
    public class DbRectBeamOpening : DbNativeOpening
    {
        /// <summary>
        /// Builds a frame at origin whose X axis runs from the beam's start point to its end point,
        /// Y is world up, and Z = X × Y is horizontal across the beam. For a beam along world +X,
        /// BasisZ = (1,0,0) × (0,0,1) = (0,-1,0), so local (x, y, 0) means x along the beam and y
        /// upward.
        /// </summary>
        private static Transform GetJoinedGeometryTransform(XYZ origin, FamilyInstance host)
        {
            //创建变换
            Transform transform = Transform.Identity;
            // Only a straight location line produces the beam frame; an arc or other curve leaves
            // the identity transform.
            Line line = (host.Location as LocationCurve).Curve as Line;
            if (line == null)
            {
                // The identity transform has a zero origin, so the caller's corner offsets are
                // then taken as model coordinates.
                return transform;
            }

            transform.Origin = origin;
            transform.BasisX = (line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();
            transform.BasisY = XYZ.BasisZ.Normalize();
            transform.BasisZ = transform.BasisX.CrossProduct(transform.BasisY);
            return transform;
        }
        /// <summary>
        /// 创建开洞实例族
        /// </summary>
        /// <param name="ViewScene">开洞视图场景</param>
        /// <param name="elem3D">返回的3D视图中开洞实例族</param>
        /// <param name="elem2D">返回的2D视图中开洞实例族</param>
        /// <param name="strFloorLevel">楼层楼层平面</param>
        /// <returns></returns>
        public override Boolean CreateOpeningFamilyInstance(ViewScene ViewScene,
            out Element elem3D, out Element elem2D, string strFloorLevel)
        {
            // This class creates only the 3D opening, so the 2D element is always null.
            elem2D = null;
            View viewOpening = ViewScene.m_viewOpening2D;


            // The document comes from the 2D view, so without that view nothing can be created.
            if (viewOpening == null)
            {
                elem3D = null;
                return false;
            }

            Document doc = viewOpening.Document;
            OpeningXData openingXdata = new OpeningXData();
            // Base opening data is copied first; the size and profile fields written below
            // overwrite their share of it.
            GetOpeningXDataBase(ref openingXdata);

            // 放置开洞实例族之前要开启事务
            Transaction transCreateInstance = new Transaction(doc, "创建开洞实例族");
            try
            {
                transCreateInstance.Start();
                // 创建开洞实例族
                Element element = doc.GetElement(m_strHostUniqueId as string);
                FamilyInstance testElement = element as FamilyInstance;
                OpeningProfileRect profile = m_profile as OpeningProfileRect;
                // m_dPoleSize is parsed as "width X height" with an uppercase X, and each value is
                // used directly as a length. For "0.8X0.4", half_x = 0.4 and half_y = 0.2. A
                // missing part or an unparsable number throws, and the catch below rolls
                // everything back.
                var half_x = (double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2);
                var half_x1 = (double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2);
                var half_y = (double.Parse(profile.m_dPoleSize.Split('X')[1]) / 2);
                var half_y1 = (double.Parse(profile.m_dPoleSize.Split('X')[1]) / 2);
                Transform joinGeomTransform = GetJoinedGeometryTransform(profile.m_position, testElement);
                // Corners go (+x,+y), (+x,-y), (-x,-y), (-x,+y), so the rectangle lies in the
                // vertical plane through the beam axis, centred on the profile position.
                XYZ p1 = joinGeomTransform.OfPoint(new XYZ(half_x1, half_y1, 0));
                XYZ p2 = joinGeomTransform.OfPoint(new XYZ(half_x1, -half_y, 0));
                XYZ p3 = joinGeomTransform.OfPoint(new XYZ(-half_x, -half_y, 0));
                XYZ p4 = joinGeomTransform.OfPoint(new XYZ(-half_x, half_y1, 0));
                // Consecutive corners form the edges, so the four lines close the loop
                // p1→p2→p3→p4→p1 that NewOpening needs.
                Line line1 = ObmeMexEx.HYGetBound(p1, p2);
                Line line2 = ObmeMexEx.HYGetBound(p2, p3);
                Line line3 = ObmeMexEx.HYGetBound(p3, p4);
                Line line4 = ObmeMexEx.HYGetBound(p4, p1);
                CurveArray curveArray = new CurveArray();
                curveArray.Append(line1);
                curveArray.Append(line2);
                curveArray.Append(line3);
                curveArray.Append(line4);
                // The Revit API cuts this profile through the beam, measured from the beam's
                // centre Y reference face.
                Opening opening = doc.Create.NewOpening(element, curveArray, Autodesk.Revit.Creation.eRefFace.CenterY);

                // Height is the vertical edge p1–p2 = 2 × half_y and width is the along-beam edge
                // p1–p4 = 2 × half_x; for "0.8X0.4" that is 0.4 and 0.8.
                openingXdata.m_dHeight = p1.DistanceTo(p2);
                openingXdata.m_dWidth = p1.DistanceTo(p4);
                openingXdata.m_eOpeningProfile = 1;
                openingXdata.WriteOpeningXData(opening);

                // 添加梁开洞标高数据
                AddBeamXDataParameters(opening, strFloorLevel);

                transCreateInstance.Commit();
                elem3D = opening;
            }
            catch (Exception)
            {
                // Any failure, including a bad size string or a missing host, discards the partly
                // created opening and reports false.
                elem3D = null;
                transCreateInstance.RollBack();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores the top, centre and bottom elevation labels on the element as BeamOpeningXData.
        /// Called from CreateOpeningFamilyInstance while its transaction is open; exceptions are
        /// ignored, so the opening survives without this data.
        /// </summary>
        public void AddBeamXDataParameters(Element elem, string strFloorLevel)
        {
            Document doc = elem.Document;
            try
            {
                BeamOpeningXData beamOpeningXData = new BeamOpeningXData();
                String tempStr = GetDimLabelItem(EDimItemType.eTop, strFloorLevel);
                beamOpeningXData.m_strTopLevel = tempStr;

                tempStr = GetDimLabelItem(EDimItemType.eMid, strFloorLevel);
                beamOpeningXData.m_strCenterLevel = tempStr;

                tempStr = GetDimLabelItem(EDimItemType.eBottom, strFloorLevel);
                beamOpeningXData.m_strBottomLevel = tempStr;

                beamOpeningXData.WriteOpeningXData(elem);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 获取高度按照不同类型的进行显示
        /// </summary>
        /// <param name="eDimItemTyppe">标注项类型</param>
        /// <param name="strFloorLevel">楼层</param>
        /// <returns></returns>
        public override String GetDimLabelItem(EDimItemType eDimItemTyppe, String strFloorLevel)
        {
            // Only rectangular profiles carry the size string, so any other profile yields null.
            var profile = this.m_profile as OpeningProfileRect;
            if (profile == null)
            {
                return null;
            }
            // Half of the second size component, the opening height, gives the distance from the
            // centre to the top and bottom.
            double maxSmallSide = double.Parse(profile.m_dPoleSize.Split('X')[1]) / 2;
            String strRet = string.Empty;

            //文档平面的Z向高度
            double cenZ = AssistFunc.feetToMM(profile.m_position.Z) / 1000;
            double topZ = cenZ + AssistFunc.feetToMM(maxSmallSide / 1000);
            double bottomZ = cenZ - AssistFunc.feetToMM(maxSmallSide / 1000);
            //计算转换之后的相对高度
            if (strFloorLevel != "平面")
            {
                TransformElev2Relative(ref cenZ, ref topZ, ref bottomZ, strFloorLevel);
            }

            switch (eDimItemTyppe)
            {
                case EDimItemType.eTop:
                    // Values use three decimals after the label prefix; a topZ of 3.25 gives
                    // "顶(3.250". Any other item type returns an empty string.
                    strRet = "顶(" + topZ.ToString("F3");
                    break;
                case EDimItemType.eMid:
                    strRet = "中(" + cenZ.ToString("F3");
                    break;
                case EDimItemType.eBottom:
                    strRet = "底(" + bottomZ.ToString("F3");
                    break;
                default:
                    break;
            }
            return strRet;
        }

        /// <summary>
        /// 创建开洞预览
        /// </summary>
        /// <param name="elemPreview">预览矩形梁， 定位线组成的组</param>
        /// <param name="preViewScene">预览场景</param>
        /// <returns></returns>
        public override bool CreateOpeningPreviewInstance(out Element elemPreview, PreViewScene preViewScene)
        {
            OpeningProfileRect profile = (m_profile as OpeningProfileRect);
            // 开始点
            XYZ startPoint = profile.m_position;
            XYZ localToStart = profile.m_directionProfile;
            // outDir is horizontal and perpendicular to the profile direction; for direction
            // (1,0,0) it is (1,0,0) × (0,0,1) = (0,-1,0).
            XYZ outDir = localToStart.CrossProduct(XYZ.BasisZ);

            Transaction trans = new Transaction(preViewScene.m_doc, "添加开洞预览");
            try
            {
                // 绘制截面所在面  左边的
                XYZ pLeftStart = startPoint + localToStart * (m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (profile.m_cutHeight / 2 + profile.m_dExtendDist);
                XYZ pLeftBound1;
                XYZ pLeftBound2;
                XYZ pLeftBound3;
                XYZ pLeftBound4;
                // With an extend distance e, the rectangle is the cut size grown by e on every
                // side. For cutWidth 0.6, cutHeight 0.3 and e 0.05, it is 0.7 wide and 0.4 tall,
                // from 0.2 below the position. Without e, the width and height come from the size
                // string.
                if (profile.m_dExtendDist != 0)
                {
                    pLeftBound1 = pLeftStart + (profile.m_dExtendDist + profile.m_cutWidth / 2) * outDir;
                    pLeftBound2 = pLeftStart + (profile.m_dExtendDist + profile.m_cutWidth / 2) * outDir.Negate();
                    pLeftBound3 = pLeftBound2 + (profile.m_dExtendDist * 2 + profile.m_cutHeight) * XYZ.BasisZ;
                    pLeftBound4 = pLeftBound1 + (profile.m_dExtendDist * 2 + profile.m_cutHeight) * XYZ.BasisZ;
                }
                else
                {
                    pLeftBound1 = pLeftStart + double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2 * outDir;
                    pLeftBound2 = pLeftStart + double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2 * outDir.Negate();
                    pLeftBound3 = pLeftBound2 + double.Parse(profile.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                    pLeftBound4 = pLeftBound1 + double.Parse(profile.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                }

                // Collects the model line ids from both rectangles so they end up in one group.
                List<ElementId> modelLineElemId = new List<ElementId>();
                List<XYZ> ptsBoxLeft = new List<XYZ>();
                ptsBoxLeft.Add(pLeftBound1);
                ptsBoxLeft.Add(pLeftBound2);
                ptsBoxLeft.Add(pLeftBound3);
                ptsBoxLeft.Add(pLeftBound4);
                SketchPlane spLeft = null;

                // The sketch plane takes the profile direction as its normal and passes through a
                // corner, so the rectangle lies in the beam face plane.
                if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, profile.m_directionProfile, pLeftBound1, ref spLeft))
                {
                    elemPreview = null;
                    return false;
                }
                if (!CommonInterface.CreateModelLine(ptsBoxLeft, preViewScene.m_doc, spLeft, ref modelLineElemId, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }
                // 绘制截面所在面  右边的
                XYZ pRightStart = startPoint + localToStart.Negate() * (m_dHostWidth / 2 + preViewScene.m_offset) + XYZ.BasisZ.Negate() * (profile.m_cutHeight / 2 + profile.m_dExtendDist);
                XYZ pRightBound1;
                XYZ pRightBound2;
                XYZ pRightBound3;
                XYZ pRightBound4;
                if (profile.m_dExtendDist != 0)
                {
                    pRightBound1 = pRightStart + (profile.m_dExtendDist + profile.m_cutWidth / 2) * outDir;
                    pRightBound2 = pRightStart + (profile.m_dExtendDist + profile.m_cutWidth / 2) * outDir.Negate();
                    pRightBound3 = pRightBound2 + (profile.m_dExtendDist * 2 + profile.m_cutHeight) * XYZ.BasisZ;
                    pRightBound4 = pRightBound1 + (profile.m_dExtendDist * 2 + profile.m_cutHeight) * XYZ.BasisZ;
                }
                else
                {
                    pRightBound1 = pRightStart + double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2 * outDir;
                    pRightBound2 = pRightStart + double.Parse(profile.m_dPoleSize.Split('X')[0]) / 2 * outDir.Negate();
                    pRightBound3 = pRightBound2 + double.Parse(profile.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                    pRightBound4 = pRightBound1 + double.Parse(profile.m_dPoleSize.Split('X')[1]) * XYZ.BasisZ;
                }

                // The same list is reused for the right rectangle; earlier ids are already kept in
                // modelLineElemId.
                ptsBoxLeft.Clear();
                ptsBoxLeft.Add(pRightBound1);
                ptsBoxLeft.Add(pRightBound2);
                ptsBoxLeft.Add(pRightBound3);
                ptsBoxLeft.Add(pRightBound4);
                spLeft = null;
                if (!CommonInterface.CreateSketchPlane(preViewScene.m_doc, profile.m_directionProfile, pRightBound1, ref spLeft))
                {
                    elemPreview = null;
                    return false;
                }
                if (!CommonInterface.CreateModelLine(ptsBoxLeft, preViewScene.m_doc, spLeft, ref modelLineElemId, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }
                // 事务提交
                trans.Start();
                elemPreview = preViewScene.m_doc.Create.NewGroup(modelLineElemId);
                trans.Commit();
            }
            catch (Exception)
            {
                // Rollback is attempted only if Start ran, because a failure can occur before the
                // transaction begins.
                if (trans.HasStarted())
                {
                    trans.RollBack();
                }
                elemPreview = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Openings here are native Revit openings made by NewOpening, so no opening family has to
        /// be loaded.
        /// </summary>
        public override Boolean IsNeedCreateFamily()
        {
            return false;
        }


        #region 重写Equals函数
        /// <summary>
        /// Equality and hashing both defer to the base class, so they stay consistent with each
        /// other.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
        /// <summary>
        /// Opens its own transaction and fills the base parameters, then specialty, size, and the
        /// three elevation labels. Parameters missing on the element are skipped. Any exception
        /// rolls back all of these changes, including those made by the base call.
        /// </summary>
        public override void AddSharedParameters(Element elem, string strFloorLevel)
        {
            Transaction transAddSharedParameters = new Transaction(elem.Document, "添加共享参数");
            try
            {
                transAddSharedParameters.Start();

                base.AddSharedParameters(elem, strFloorLevel);

                // 专业
                Parameter elemParameter = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningMajor);
                if (elemParameter != null)
                {
                    elemParameter.Set(m_strSpecialty);
                }

                // 尺寸
                elemParameter = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningSize);
                if (elemParameter != null)
                {
                    String strOpeningSize = GetOpeningSize(false);
                    elemParameter.Set(strOpeningSize);
                }

                // 顶标高
                elemParameter = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningElevTop);
                if (elemParameter != null)
                {
                    String strOpeningSize = GetDimLabelItem(EDimItemType.eTop, strFloorLevel);
                    elemParameter.Set(strOpeningSize);
                }

                // 中标高
                elemParameter = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningElevCenter);
                if (elemParameter != null)
                {
                    String strOpeningSize = GetDimLabelItem(EDimItemType.eMid, strFloorLevel);
                    elemParameter.Set(strOpeningSize);
                }

                // 底标高
                elemParameter = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningElevBottom);
                if (elemParameter != null)
                {
                    String strOpeningSize = GetDimLabelItem(EDimItemType.eBottom, strFloorLevel);
                    elemParameter.Set(strOpeningSize);
                }

                //标高
                elemParameter = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningElev);
                if (elemParameter != null)
                {
                    // Beam openings report top, centre and bottom elevations instead, so the
                    // single elevation parameter is blanked.
                    elemParameter.Set("");
                }
            
                transAddSharedParameters.Commit();
            }
            catch
            {
                transAddSharedParameters.RollBack();
            }
        }

        /// <summary>
        /// Adds nothing to the base export; an exception becomes false, and setting xmlNode to null
        /// changes only the local parameter.
        /// </summary>
        public override Boolean Export2XmlNode(XmlElement xmlNode)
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

        /// <summary>
        /// Import relies entirely on the base class; an exception or a base failure returns false.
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
    }
}
