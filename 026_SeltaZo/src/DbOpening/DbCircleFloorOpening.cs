/*
 * Places a circular opening family in a floor and builds its preview, parameters and 3D outline.
 * Creation resolves a family symbol through FamilySymbolOperator. Then, inside one transaction, it
 * activates the symbol, places an instance hosted on the floor at the floor's level, sets the
 * diameter and writes opening XData. The preview draws two model-curve circles above and below the
 * slab along world Z and groups them. GetProfileOutLine3D lifts the profile's XOY outline to the
 * profile position through a transform that the caller may supply or receive back. Export and
 * import defer to the base class.
 */
using Assist;
using Autodesk.Revit.Creation;
using WelviVio.Revit;
using SeltaZo.OpeningEX;
using SeltaZo.OpeningProfile;
using System;
using System.Collections.Generic;

namespace SeltaZo.DbOpening
{
    /// <summary>
    /// DbCircleFloorOpening
    /// </summary>
    public class DbCircleFloorOpening
        : DbFamilyOpening
    {
        #region 2D 3D操作
        /// <summary>
        /// 创建3D/2D洞口族实例对象
        /// </summary>
        /// <param name="ViewScene">3DViewScene.</param>
        /// <param name="elem3D">创建后的3D洞口族实例对象.</param>
        /// <param name="elem2D">创建后的2D洞口族实例对象.</param>
        /// <param name="strFloorLevel">视图层，用于计算洞口ValueString</param>
        /// <returns>是否成功</returns>
        public override bool CreateOpeningFamilyInstance(
            Public.ViewScene ViewScene, out Autodesk.Revit.DB.Element elem3D,
            out Autodesk.Revit.DB.Element elem2D, string strFloorLevel)
        {
            // Both out values start null, so every early return below leaves them cleared.
            elem2D = null;
            elem3D = null;
            Autodesk.Revit.DB.View viewOpening3D = ViewScene.m_viewOpening2D;
            if (viewOpening3D == null)
            {
                elem3D = null;
                return false;
            }
            Autodesk.Revit.DB.Document doc = viewOpening3D.Document;
            // 获取所有洞口族XData数据
            OpeningXData dataOpeningXData = new OpeningXData();
            GetOpeningXDataBase(ref dataOpeningXData);

            Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(doc, "CreateOpeningFamilyInstance");
            try
            {
                // The symbol is resolved before the transaction starts; when DoCalculate fails,
                // the method returns false without touching the document.
                AlriNo.Public.FamilySymbolOperator fsOperator = new AlriNo.Public.FamilySymbolOperator(doc, this);
                if(!fsOperator.DoCalculate())
                {
                    return false;
                }
                Autodesk.Revit.DB.FamilySymbol familySymbol = fsOperator.GetFamilySymble();

                // 获取当前洞口参数
                OpeningProfileCircle opProfCircle = m_profile as OpeningProfileCircle;

                transaction.Start();
                Autodesk.Revit.DB.Element elemHost = doc.GetElement(m_strHostUniqueId);
                // The host is treated as a floor, and the floor's own level becomes the placement
                // level of the instance.
                Autodesk.Revit.DB.Floor floor = elemHost as Autodesk.Revit.DB.Floor;
                Autodesk.Revit.DB.Element elemLevel = doc.GetElement(floor.LevelId);
                Autodesk.Revit.DB.Level level = elemLevel as Autodesk.Revit.DB.Level;

                // 激活族
                UnifiedModified.ActivateFamilySymbol(familySymbol);
                // The symbol was activated just above, as Revit needs before an instance of it can
                // be placed; this overload hosts the instance on the floor at the profile position
                // as a non-structural element.
                Autodesk.Revit.DB.FamilyInstance elemOpeningNew = doc.Create.NewFamilyInstance(
                    opProfCircle.m_position, familySymbol, floor, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);

                double dCutDiameter = 0;
                // The pole size string is taken as the full diameter here, so "0.5" gives 0.5 with
                // no halving.
                dCutDiameter = double.Parse(opProfCircle.m_dPoleSize);

                // The diameter goes into the family's Xinc parameter; if that lookup yields null,
                // the Set call throws and the catch rolls everything back.
                elemOpeningNew.GetParameter("Xinc").Set(dCutDiameter);
                dataOpeningXData.m_dHeight = dataOpeningXData.m_dWidth = dCutDiameter;
                dataOpeningXData.m_eOpeningProfile = 0;
                // Min and max Z both take the profile centre's Z, so a floor opening records a
                // single elevation rather than a span.
                dataOpeningXData.m_dMinZ = dataOpeningXData.m_dMaxZ = opProfCircle.m_position.Z;

                dataOpeningXData.WriteOpeningXData(elemOpeningNew);
                transaction.Commit();
                elem3D = elemOpeningNew;
            }
            catch (Exception)
            {
                // Any failure after the symbol lookup, including parse or parameter errors, lands
                // here with elem3D cleared.
                elem3D = null;
                transaction.RollBack();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 加载洞口族
        /// </summary>
        /// <param name="doc">External document</param>
        /// <param name="familySymbol">return the loaded symbol</param>
        /// <returns>是否加载成功</returns>
        public override bool LoadOpeningFamily(Autodesk.Revit.DB.Document doc, ref Autodesk.Revit.DB.FamilySymbol familySymbol)
        {
            // Sets this family's name before handing over to the base loader.
            SetFamilyName("WelviVio_CircleFloorOpening");
            return base.LoadOpeningFamily(doc, ref familySymbol);
        }

        public override bool IsNeedCreateFamily()
        {
            return false;
        }
        #endregion
        #region 预览操作
        /// <summary>
        /// 创建洞口预览实例对象
        /// </summary>
        /// <param name="elemPreview">要创建的预览的洞口族对象.</param>
        /// <param name="preViewScene">方案视图</param>
        /// <returns>是否成功</returns>
        public override bool CreateOpeningPreviewInstance(out Autodesk.Revit.DB.Element elemPreview, Public.PreViewScene preViewScene)
        {
            OpeningProfileCircle opProfCircle = m_profile as OpeningProfileCircle;
            Autodesk.Revit.DB.XYZ vPosition = opProfCircle.m_position;
            // Floor previews always use world Z as the axis, whatever the profile's own direction.
            Autodesk.Revit.DB.XYZ vNormal = Autodesk.Revit.DB.XYZ.BasisZ;

            // With scaleX at 1.0, the preview diameter equals the profile's cut diameter.
            double scaleX = 1.0;

            double dCutDiameter = opProfCircle.m_dCutDiameter * scaleX;
            double dRadius = dCutDiameter / 2;
            Autodesk.Revit.DB.Transaction transAction = new Autodesk.Revit.DB.Transaction(preViewScene.m_doc, "Creat3DPreViewScene");
            try
            {
                // The upper ring sits the scene offset above the profile position.
                Autodesk.Revit.DB.XYZ vOrg = vPosition + vNormal * (preViewScene.m_offset);
                Autodesk.Revit.DB.Plane plane;
                plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(vNormal, vOrg);
                if (plane == null)
                {
                    elemPreview = null;
                    return false;
                }

                List<Autodesk.Revit.DB.ElementId> listModelCurveId = new List<Autodesk.Revit.DB.ElementId>();
                if (!SeltaZo.Public.CommonInterface.CreateModelCurve(dRadius, preViewScene.m_doc, plane, ref listModelCurveId, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }

                // The lower ring drops by the full host width plus the offset, not half of it; for
                // a Z of 3.0, a width of 0.5 and an offset of 0.1, the rings sit at 3.1 and 2.4.
                Autodesk.Revit.DB.XYZ vOrgOpposite = vPosition + vNormal.Negate() * (m_dHostWidth + preViewScene.m_offset);
                plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(vNormal.Negate(), vOrgOpposite);
                if (plane == null)
                {
                    elemPreview = null;
                    return false;
                }

                if (!SeltaZo.Public.CommonInterface.CreateModelCurve(dRadius, preViewScene.m_doc, plane, ref listModelCurveId, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }

                // The transaction covers only the grouping; CreateModelCurve made the curves
                // beforehand and their ids were collected in one list.
                transAction.Start();
                elemPreview = preViewScene.m_doc.Create.NewGroup(listModelCurveId);
                transAction.Commit();
                return true;
            }
            catch (Exception)
            {
                // HasStarted guards the rollback, since failures before grouping happen with the
                // transaction never opened.
                if (transAction.HasStarted())
                {
                    transAction.RollBack();
                }
                elemPreview = null;
                return false;
            }
        }
        #endregion
        #region 公用操作
        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equals and GetHashCode both defer to the base, so the two stay consistent.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 导出洞口到Xml节点
        /// </summary>
        /// <param name="xmlNode">导出Xml节点</param>
        /// <returns>是否导出成功</returns>
        public override bool Export2XmlNode(System.Xml.XmlElement xmlNode)
        {
            // Export adds nothing of its own; the result mirrors the base export, and any
            // exception becomes false.
            try
            {
                //开洞族方案
                if (!base.Export2XmlNode(xmlNode))
                    return false;

                return true;
            }
            catch
            {
                xmlNode = null;
                return false;
            }
        }

        /// <summary>
        /// 根据Xml节点创建洞口
        /// </summary>
        /// <param name="xmlNode">创建依赖的Xml节点</param>
        /// <param name="doc">The document.</param>
        /// <returns></returns>
        public override bool ImportByXmlNode(System.Xml.XmlNode xmlNode, Autodesk.Revit.DB.Document doc)
        {
            // Import relies entirely on the base and returns false on its failure or on any
            // exception.
            try
            {
                //开洞族方案
                if (!base.ImportByXmlNode(xmlNode, doc))
                    return false;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 给族实例对象添加共享参数
        /// </summary>
        /// <param name="elem">族实例对象.</param>
        /// <param name="strFloorLevel">视图层，用于计算洞口ValueString</param>
        public override void AddSharedParameters(Autodesk.Revit.DB.Element elem, string strFloorLevel)
        {
            Autodesk.Revit.DB.Document doc = (Autodesk.Revit.DB.Document)elem.Document;
            // The base parameters and the two set below share this transaction, so an exception
            // rolls all of them back.
            Autodesk.Revit.DB.Transaction t = new Autodesk.Revit.DB.Transaction(doc, "AddSharedParameters");
            try
            {
                t.Start();

                base.AddSharedParameters(elem, strFloorLevel);

                // 获取文件的方法，管线类别，洞口大小
                Autodesk.Revit.DB.Parameter paraFileOwner = elem.GetParameter(m_strSharedParaOpeningMajor);
                // Floor openings set only the specialty and the Φ size; unlike beam openings, they
                // write no elevation parameters.
                if (paraFileOwner != null)
                {
                    paraFileOwner.Set(m_strSpecialty);
                }

                Autodesk.Revit.DB.Parameter paraDimSize = elem.GetParameter(m_strSharedParaOpeningSize);
                if (paraDimSize != null)
                {
                    string strValue = "Φ" + GetOpeningSize(false);
                    paraDimSize.Set(strValue);
                }

                t.Commit();
            }
            catch
            {
                t.RollBack();
            }
        }
        #endregion
        #region MyRegion
        /// <summary>
        /// 从洞口轮廓面点集合中获取洞口轮廓（扩充）
        /// 获取到的轮廓为参考平面为XOY平面的轮廓
        /// </summary>
        /// <param name="lstOutLineView3DPt"></param>
        /// <param name="transform"></param>
        /// <param name="isAddExtend">是否进行扩散</param>
        /// <param name="location">指定位置的洞口</param>
        public override void GetProfileOutLine3D(ref List<Autodesk.Revit.DB.XYZ> lstOutLineView3DPt, ref Autodesk.Revit.DB.Transform transform, bool isAddExtend, Autodesk.Revit.DB.XYZ location = null)
        {
            List<Autodesk.Revit.DB.XYZ> outLine = new List<Autodesk.Revit.DB.XYZ>();
            // The profile supplies its outline in its own XOY frame, extended when isAddExtend is
            // true.
            m_profile.GetProfileOutLineOnXOY(ref outLine, isAddExtend);// 参考平面为XOY平面的OutLine

            // A null transform is replaced by an identity rotation with the world axes set
            // explicitly; the new transform reaches the caller through the ref parameter.
            if (transform == null)
            {
                transform = Autodesk.Revit.DB.Transform.CreateRotation(Autodesk.Revit.DB.XYZ.BasisZ, 0);
                transform.BasisY = Autodesk.Revit.DB.XYZ.BasisY;
                transform.BasisZ = Autodesk.Revit.DB.XYZ.BasisZ;
                transform.BasisX = Autodesk.Revit.DB.XYZ.BasisX;
            }
            // The origin is always moved to the profile position, including on a transform the
            // caller passed in, which the caller then sees changed.
            transform.Origin = m_profile.m_position;

            foreach (Autodesk.Revit.DB.XYZ pt in outLine)
            {
                // Points are appended, so an existing list keeps its earlier contents; with the
                // identity transform, an outline point (0.5, 0, 0) and a position of (10, 20, 3)
                // give (10.5, 20, 3).
                lstOutLineView3DPt.Add(transform.OfPoint(pt));
            }
        }
        #endregion
    }
}
