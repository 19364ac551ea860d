/*
 * Cuts a circular opening through a beam and builds its preview, elevation labels and shared
 * parameters. The 3D path reads the host beam and the circular profile. It builds a full-circle
 * arc from the profile centre and pole size, using the beam direction and world Z as its axes, and
 * passes it to Revit's NewOpening on the beam. Opening XData and top, centre and bottom elevation
 * XData are then written inside the same transaction. GetDimLabelItem turns the profile centre and
 * radius into elevation strings in metres, and both AddBeamXDataParameters and AddSharedParameters
 * reuse it, so labels and parameters come from one computation. The preview draws two model-curve
 * circles, one on each side of the host along the profile direction, and groups them.
 */
using Assist;
using Autodesk.Revit.Creation;
using WelviVio.Revit;
using SeltaZo.DataEnum;
using SeltaZo.OpeningEX;
using SeltaZo.OpeningProfile;
using System;
using System.Collections.Generic;


namespace SeltaZo.DbOpening
{
    /// <summary>
    /// DbCircleBeamOpening
    /// </summary>
    public class DbCircleBeamOpening
        : DbFamilyOpening
    {
        /// <summary>
        /// 获取梁的方向
        /// </summary>
        /// <param name="fi">梁族实例对象</param>
        /// <returns></returns>
        private static Autodesk.Revit.DB.XYZ GetBeamDirection(Autodesk.Revit.DB.FamilyInstance fi)
        {
            // 获取梁的曲线
            Autodesk.Revit.DB.LocationCurve locationCurve = fi.Location as Autodesk.Revit.DB.LocationCurve;
            // Only a straight location curve yields a direction; an arc or other curved beam fails
            // this cast and leads to the null return below.
            Autodesk.Revit.DB.Line line = locationCurve.Curve as Autodesk.Revit.DB.Line;
            if (line == null)
            {
                return null;
            }
            // 获取梁的方向
            Autodesk.Revit.DB.XYZ vector = line.GetHYEndPoint(1) - line.GetHYEndPoint(0);
            // Normalizing keeps the result a unit vector, so a beam from (0,0,0) to (10,0,0) gives
            // (1,0,0) whatever its length.
            vector = vector.Normalize();

            return vector;
        }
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
            Public.ViewScene ViewScene, out Autodesk.Revit.DB.Element elem3D, out Autodesk.Revit.DB.Element elem2D, string strFloorLevel)
        {
            elem2D = null;
            // Only the document of the scene's m_viewOpening2D view is used; a missing view ends
            // the call with false before any transaction or model change.
            Autodesk.Revit.DB.View viewOpening3D = ViewScene.m_viewOpening2D;
            if (viewOpening3D == null)
            {
                elem3D = null;
                return false;
            }
            Autodesk.Revit.DB.Document doc = viewOpening3D.Document;
            // 获取所有洞口族XData数据
            OpeningXData dataOpeningXData = new OpeningXData();
            // The base fills the common XData fields first; the circle-specific size, profile kind
            // and Z range are overwritten below before the data is written.
            GetOpeningXDataBase(ref dataOpeningXData);

            Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(doc, "CreateOpeningFamilyInstance");
            try
            {
                // Every model change below, including the elevation XData written by
                // AddBeamXDataParameters, falls inside this one transaction, so a throw anywhere
                // also rolls back the cut.
                transaction.Start();
                // 获取当前洞口参数
                Autodesk.Revit.DB.Element elemHost = doc.GetElement(m_strHostUniqueId);
                Autodesk.Revit.DB.FamilyInstance fiHost = elemHost as Autodesk.Revit.DB.FamilyInstance;
                OpeningProfileCircle opProfCircle = m_profile as OpeningProfileCircle;

                // 创建开洞外部轮廓线
                double dHalfDiameter = double.Parse(opProfCircle.m_dPoleSize) / 2;
                // The arc spans 0 to 2π, a closed circle around the profile centre whose radius is
                // half the pole size, with the beam direction and world Z passed as its two axes;
                // a pole size of "0.5" gives a radius of 0.25.
                Autodesk.Revit.DB.Arc geoCircle = doc.CreatHYArc(
                    opProfCircle.m_position, dHalfDiameter, 0, 2 * Math.PI, DbCircleBeamOpening.GetBeamDirection(fiHost), Autodesk.Revit.DB.XYZ.BasisZ.Normalize());
                Autodesk.Revit.DB.CurveArray curveArray = new Autodesk.Revit.DB.CurveArray();
                curveArray.Append(geoCircle);

                // Revit's NewOpening cuts the single closed profile through the host element,
                // measured from its left reference face.
                Autodesk.Revit.DB.Opening elemOpeningNew = doc.Create.NewOpening(
                    elemHost, curveArray, Autodesk.Revit.Creation.eRefFace.Left);

                // Width and height both record the full diameter, which is twice the radius used
                // for the arc.
                dataOpeningXData.m_dHeight = dataOpeningXData.m_dWidth = dHalfDiameter * 2;
                dataOpeningXData.m_eOpeningProfile = 0;
                // The stored Z range is centre ± radius: for a 200 diameter, Z±100.
                dataOpeningXData.m_dMaxZ = opProfCircle.m_position.Z + dHalfDiameter;
                dataOpeningXData.m_dMinZ = opProfCircle.m_position.Z - dHalfDiameter;

                dataOpeningXData.WriteOpeningXData(elemOpeningNew);
                // Runs while the transaction is still open; AddBeamXDataParameters swallows its
                // own exceptions, so a failure there leaves the opening committed without the
                // elevation labels.
                AddBeamXDataParameters(elemOpeningNew, strFloorLevel);

                transaction.Commit();
                elem3D = elemOpeningNew;
            }
            catch (Exception)
            {
                // A pole size that fails to parse, a null profile or host, or a failed cut all
                // arrive here; the out value is cleared and the document reverts.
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
            // Sets the family name before handing over to the base loader, which receives no name
            // argument of its own.
            SetFamilyName("WelviVio_CircleBeamOpening");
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
            elemPreview = null;
            // With scaleX fixed at 1.0, the preview circle has exactly the profile's cut diameter.
            double scaleX = 1.0;

            OpeningProfileCircle opProfCircle = m_profile as OpeningProfileCircle;
            Autodesk.Revit.DB.XYZ vPosition = opProfCircle.m_position;
            Autodesk.Revit.DB.XYZ vNormal = opProfCircle.m_directionProfile;
            double dCutDiameter = opProfCircle.m_dCutDiameter * scaleX;
            double dRadius = dCutDiameter / 2;
            Autodesk.Revit.DB.Transaction transAction = new Autodesk.Revit.DB.Transaction(preViewScene.m_doc, "Creat3DPreViewScene");
            try
            {
                // The first ring sits in front of the host along the profile direction, half the
                // host width plus the scene offset from the centre; with a width of 0.8 and an
                // offset of 0.1 it is 0.5 away.
                Autodesk.Revit.DB.XYZ vOrg = vPosition + vNormal * ((m_dHostWidth / 2) + preViewScene.m_offset);

                Autodesk.Revit.DB.Plane plane;
                // The plane's normal is the profile direction, so the ring faces along the opening
                // axis; a null plane stops the preview before anything is grouped.
                plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(vNormal, vOrg);
                if (plane == null)
                {
                    elemPreview = null;
                    return false;
                }

                // Ids from both CreateModelCurve calls collect in this one list, which becomes the
                // group below.
                List<Autodesk.Revit.DB.ElementId> listModelCurveId = new List<Autodesk.Revit.DB.ElementId>();
                if (!SeltaZo.Public.CommonInterface.CreateModelCurve(dRadius, preViewScene.m_doc, plane, ref listModelCurveId, preViewScene.m_modelLineElemId))
                {
                    elemPreview = null;
                    return false;
                }

                // Mirrors the first ring at the same distance on the opposite side, with the
                // normal reversed, so the pair brackets the host's thickness.
                Autodesk.Revit.DB.XYZ vOrgOpposite = vPosition + vNormal.Negate() * ((m_dHostWidth / 2) + preViewScene.m_offset);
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

                // The transaction opens only around NewGroup, which is why the catch checks
                // HasStarted before rolling back.
                transAction.Start();
                elemPreview = preViewScene.m_doc.Create.NewGroup(listModelCurveId);
                transAction.Commit();
            }
            catch (Exception)
            {
                if (transAction.HasStarted())
                {
                    transAction.RollBack();
                }
                return false;
            }

            return true;
        }
        #endregion
        #region 公用操作
        /// <summary>
        /// 给族实例对象添加共享参数
        /// </summary>
        /// <param name="elem">族实例对象.</param>
        /// <param name="strFloorLevel">视图层，用于计算洞口ValueString</param>
        public void AddBeamXDataParameters(Autodesk.Revit.DB.Element elem, string strFloorLevel)
        {
            Autodesk.Revit.DB.Document doc = (Autodesk.Revit.DB.Document)elem.Document;

            try
            {
                // 设置梁洞口XData属性，top、center、bottom
                OpeningEX.BeamOpeningXData dataBeamOpeningXData = new OpeningEX.BeamOpeningXData();
                // Each label comes from GetDimLabelItem with the same floor level, so this XData
                // matches the elevation parameters set in AddSharedParameters.
                string strText = GetDimLabelItem(EDimItemType.eTop, strFloorLevel);
                dataBeamOpeningXData.m_strTopLevel = strText;
                strText = GetDimLabelItem(EDimItemType.eMid, strFloorLevel);
                dataBeamOpeningXData.m_strCenterLevel = strText;
                strText = GetDimLabelItem(EDimItemType.eBottom, strFloorLevel);
                dataBeamOpeningXData.m_strBottomLevel = strText;
                dataBeamOpeningXData.WriteOpeningXData(elem);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equals and GetHashCode both defer to the base, which keeps equality and hashing
            // consistent for this type.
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
            // Nothing beam-specific is exported; the result depends only on the base export, and
            // any exception becomes false.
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
            // Import also relies entirely on the base and returns false on its failure or on any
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
        #endregion
        #region MyRegion
        /// <summary>
        /// 根据洞口对象、类型和主视图层获取ValueString
        /// </summary>
        /// <param name="eDimItemTyppe">.top，mid，bottum</param>
        /// <param name="strFloorLevel">strFloorLevel</param>
        /// <returns>.</returns>
        public override string GetDimLabelItem(EDimItemType eDimItemTyppe, string strFloorLevel)
        {
            // A profile that is not circular gets a null label rather than an elevation.
            OpeningProfileCircle circle = m_profile as OpeningProfileCircle;
            if (circle == null)
                return null;

            double dRadius = double.Parse(circle.m_dPoleSize) / 2;
            string strValue = string.Empty;
            // Elevations are converted from feet to millimetres and divided by 1000, giving
            // metres; a centre Z of 10 feet becomes 3.048.
            double dElevCenter = AssistFunc.feetToMM(circle.m_position.Z) / 1000;
            // The radius comes from the pole size and goes through the same feet conversion; with
            // a pole size of "0.5" the offset is 0.0762, so the top is 3.1242 and the bottom is
            // 2.9718.
            double dElevTop = dElevCenter + AssistFunc.feetToMM(dRadius) / 1000;
            double dElevBottom = dElevCenter - AssistFunc.feetToMM(dRadius) / 1000;

            // 验证 strFloorLevel 参数
            // 视图层为 标高1 则不进行转换
            if (strFloorLevel != SeltaZo.Public.CommonInterface.GetLevel1Name())
            {
                // For any view level other than the name returned by GetLevel1Name, the base
                // shifts all three elevations relative to that level; otherwise they stay
                // absolute.
                TransformElev2Relative(ref dElevCenter, ref dElevTop, ref dElevBottom, strFloorLevel);
            }

            // Values are formatted to three decimals, so the example above gives "Top: 3.124",
            // "Mid: 3.048" and "Bottom: 2.972".
            switch (eDimItemTyppe)
            {
                case EDimItemType.eTop:
                    strValue = "Top: " + dElevTop.ToString("0.000");
                    break;
                case EDimItemType.eMid:
                    strValue = "Mid: " + dElevCenter.ToString("0.000");
                    break;
                case EDimItemType.eBottom:
                    strValue = "Bottom: " + dElevBottom.ToString("0.000");
                    break;
                // eElev, and any enum value not listed here, leaves the empty string.
                case EDimItemType.eElev:
                    break;
            }

            return strValue;
        }
        #endregion

        /// <summary>
        /// 给族实例对象添加共享参数
        /// </summary>
        /// <param name="elem">族实例对象.</param>
        /// <param name="strFloorLevel">视图层，用于计算洞口ValueString</param>
        public override void AddSharedParameters(Autodesk.Revit.DB.Element elem, string strFloorLevel)
        {
            Autodesk.Revit.DB.Document doc = (Autodesk.Revit.DB.Document)elem.Document;

            // The base parameters and the values below share this one transaction, so an exception
            // in any step rolls them all back together.
            Autodesk.Revit.DB.Transaction t = new Autodesk.Revit.DB.Transaction(doc, "AddSharedParameters");
            try
            {
                t.Start();
                base.AddSharedParameters(elem, strFloorLevel);
                // 获取文件的方法，管线类别，洞口大小，洞口高程
                Autodesk.Revit.DB.Parameter paraFileOwner = elem.GetParameter(m_strSharedParaOpeningMajor);
                // Each parameter is written only when the element has it, so missing ones are
                // skipped silently.
                if (paraFileOwner != null)
                {
                    paraFileOwner.Set(m_strSpecialty);
                }

                Autodesk.Revit.DB.Parameter paraDimSize = elem.GetParameter(m_strSharedParaOpeningSize);
                if (paraDimSize != null)
                {
                    // The size text is the Φ symbol followed by GetOpeningSize(false).
                    string strValue = "Φ" + GetOpeningSize(false);
                    paraDimSize.Set(strValue);
                }

                Autodesk.Revit.DB.Parameter paraElevTop = elem.GetParameter(m_strSharedParaOpeningElevTop);//获取顶高程
                if (paraElevTop != null)
                {
                    string strValue = GetDimLabelItem(EDimItemType.eTop, strFloorLevel);
                    paraElevTop.Set(strValue);
                }

                Autodesk.Revit.DB.Parameter paraElevMid = elem.GetParameter(m_strSharedParaOpeningElevCenter);//获取中高程
                if (paraElevMid != null)
                {
                    string strValue = GetDimLabelItem(EDimItemType.eMid, strFloorLevel);
                    paraElevMid.Set(strValue);
                }

                Autodesk.Revit.DB.Parameter paraElevBottom = elem.GetParameter(m_strSharedParaOpeningElevBottom);//获取底高程
                if (paraElevBottom != null)
                {
                    string strValue = GetDimLabelItem(EDimItemType.eBottom, strFloorLevel);
                    paraElevBottom.Set(strValue);
                }
                //更新洞口高程ValueString
                Autodesk.Revit.DB.Parameter paraElev = elem.GetParameter(m_strSharedParaOpeningElev);
                if (paraElev != null)
                {
                    // The single elevation parameter is cleared to an empty string for beam
                    // openings, whose elevations live in the three parameters above.
                    paraElev.Set("");
                }

                t.Commit();
            }
            catch
            {
                t.RollBack();
            }
        }
    }
}
