/*
 * Recreates point-based hosted family instances from a source document in the active document. A
 * call first finds the family by name in the target, or exports it from the source to a temporary
 * .rfa file and loads it, and then picks the type with the same name. The source location is moved
 * by the rigid transform, and a matching host is looked up in the active view. Hosts with a
 * location curve match by overlapping or nearest parallel curve, hosts with a location point match
 * by nearest point, and other hosts match by a vertical ray. Hosts found by proximity also shift
 * the insertion point onto them. The instance is created in one transaction. Wall and ceiling
 * hosts use host-based placement followed by a mirror correction; surface hosts are placed on the
 * nearest parallel planar face. The transaction commits only when an instance results. Tolerance,
 * view height and geometry options are fixed at construction from the active view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using WelviVio;
using Transfer.Utils;
using Autodesk.Revit.DB.Structure;
using Transfer.CommonUnit;
using Assist;

namespace Transfer.CrossDocument
{
    /// <summary>
    /// 寄生构件复制器
    /// </summary>
    public class ParasiticEntitiesCopier
    {
        #region Public enumeration
        /// <summary>
        /// 依附构件类型
        /// </summary>
        public enum BaseOnType
        {
            /// <summary>
            /// 依附于墙体的构件
            /// </summary>
            BASEON_WALL,
            /// <summary>
            /// 依附于天花板的构件
            /// </summary>
            BASEON_CEILING,
            /// <summary>
            /// 依附于楼板的构件
            /// </summary>
            BASEON_SURFACE
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// 外部命令参数变量
        /// </summary>
        ExternalCommandData m_cmdData;
        /// <summary>
        /// 源文档变量
        /// </summary>
        Document m_sourceDocument;
        /// <summary>
        /// 目标文档变量
        /// </summary>
        Document m_targetDocument;
        /// <summary>
        /// 视图高度
        /// </summary>
        double m_viewHeight;
        /// <summary>
        /// 误差
        /// </summary>
        double m_tolerance;
        /// <summary>
        /// 刚体转换矩阵
        /// </summary>
        Transform m_transform;
        /// <summary>
        /// 是否镜像
        /// </summary>
        bool m_mirrored;
        /// <summary>
        /// 几何选项
        /// </summary>
        Options m_gOption;
        #endregion

        #region Constructors
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="sourceDoc"></param>
        public ParasiticEntitiesCopier(ExternalCommandData cmdData, Document sourceDoc, Transform transform, bool mirrored ,double tolerance)
        {
            // Set before the lookup below, which then replaces it.
            m_viewHeight = -1;

            m_cmdData = cmdData;
            m_targetDocument = m_cmdData.Application.ActiveUIDocument.Document;
            m_sourceDocument = sourceDoc;

            // View height is later added to the level elevation to bound which candidate hosts
            // count as in range.
            m_viewHeight = Transfer.Utils.Common.GetViewHeight(m_targetDocument, m_cmdData.Application.ActiveUIDocument.ActiveView);
            m_transform = transform;
            m_mirrored = mirrored;

            m_tolerance = tolerance;

            #region  创建几何求交选项
            // ComputeReferences is what gives faces the non-null References that the face-based
            // placement needs. Tying the options to the active view makes the extracted geometry
            // view-specific.
            m_gOption = m_cmdData.Application.Application.Create.NewGeometryOptions();
            m_gOption.IncludeNonVisibleObjects = true;
            m_gOption.ComputeReferences = true;
            m_gOption.View = m_targetDocument.ActiveView;
            #endregion  创建几何求交选项
        }
        #endregion

        #region  Methods
        /// <summary>
        /// 复制依附构件
        /// </summary>
        /// <param name="parEnt">被复制的依附构件</param>
        /// <param name="BaseOnType">被中构件的类型</param>
        public void CopyParasiticEntity(FamilyInstance parEnt, BaseOnType BaseOnType)
        {
            #region 找到样板
            // Both steps return early with nothing created if the family or the same-named type
            // can't be found or loaded.
            Family family = FindFamilyInCurrentModel(parEnt);
            if (family == null)
                return;
            #endregion 找到样板


            #region 找到族类型
            FamilySymbol symbol = FindSymbol(parEnt, family);
            if (symbol == null)
                return;
            #endregion 找到族类型

            CopyParasiticEntity(parEnt, symbol, m_transform, BaseOnType);
        }
        /// <summary>
        /// 在当前项目文档中找到样板
        /// </summary>
        /// <param name="doc">指定文档</param>
        /// <param name="name">样板名</param>
        /// <returns></returns>
        Family FindFamilyInSpecificModelWithName(Document doc, string name)
        {
            // Matches on element name only. The first family with the exact name wins, and the
            // method returns null if none exists.
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            fec.OfClass(typeof(Family));

            if (fec != null)
            {
                foreach (Element elem in fec.ToElements())
                {
                    if (elem.Name == name)
                    {
                        //如果族样板已经在当前文档存在
                        return elem as Family;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 在当前项目文档中找到要载入的族，没有找到则导入
        /// </summary>
        /// <param name="parEnt"></param>
        /// <returns></returns>
        Family FindFamilyInCurrentModel(FamilyInstance parEnt)
        {
            Family loadedFamily = null;
            // The family is matched by name alone, so a same-named family already in the target is
            // reused as is.
            string name = parEnt.Symbol.Family.Name;
            loadedFamily = FindFamilyInSpecificModelWithName(m_targetDocument, name);

            if (loadedFamily != null)
            {
                return loadedFamily;
            }
            // The family is opened from the source, saved over any old temp file of that name, and
            // closed unsaved. Only the exported file is then loaded into the target.
            string fileName = Path.GetTempPath() + name + ".rfa";
            Document familyDoc = m_sourceDocument.EditFamily(parEnt.Symbol.Family);
            SaveAsOptions option = new SaveAsOptions();
            option.OverwriteExistingFile = true;
            familyDoc.SaveAs(fileName, option);
            familyDoc.Close(false);
            //如果族样板并未存在于当前项目中，则仍然找不到
            Transaction tr = null;
            try
            {
                tr = new Transaction(m_targetDocument);
                tr.Start("Load Family");
                // Loading needs an open transaction on the target. On any exception the
                // transaction is rolled back and whatever loadedFamily holds, possibly null, is
                // returned.
                m_targetDocument.LoadFamily(fileName, out loadedFamily);
                tr.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (tr != null && tr.HasStarted() && !tr.HasEnded())
                {
                    tr.RollBack();
                }
                // The temporary .rfa is deleted on both the failure path and the success path.
                File.Delete(fileName);
                return loadedFamily;
            }
            File.Delete(fileName);
            return loadedFamily;
        }
        /// <summary>
        /// 查找族类型
        /// </summary>
        /// <param name="parEnt"></param>
        /// <param name="loadedFamily"></param>
        /// <returns></returns>
        FamilySymbol FindSymbol(FamilyInstance parEnt, Family loadedFamily)
        {
            FamilySymbol familySymbol = null;

            // Returns the first type whose name compares equal to the source instance's type name.
            // Returns null when the loaded family has no such type.
            foreach (FamilySymbol top in loadedFamily.GetSymbols())
            {
                if (parEnt.Symbol.Name.CompareTo(top.Name) == 0)
                {
                    familySymbol = top;
                    break;
                }
            }
            return familySymbol;
        }
        /// <summary>
        /// 复制寄生构件--壁凳
        /// </summary>
        /// <param name="parEnt">寄生构件</param>
        /// <param name="famSymbol">构件类型</param>
        /// <param name="transform">刚体转换矩阵</param>
        /// <param name="BaseOnType">构件依附类型</param>
        void CopyParasiticEntity(FamilyInstance parEnt, FamilySymbol famSymbol, Transform transform, BaseOnType BaseOnType)
        {
            // Assumes a point-based source instance. newPoint starts as the transformed location
            // and may be shifted by GetHost onto the found host. Only its X and Y are then used,
            // while Z keeps the transformed height.
            LocationPoint locPoint = parEnt.Location as LocationPoint;
            //新位置
            XYZ pointTransformed = Transfer.Utils.Geometry.TransformPoint(locPoint.Point, transform);//1.对寄生构件进行刚体变换得到新位置
            XYZ newPoint = new XYZ(pointTransformed.X, pointTransformed.Y, pointTransformed.Z);
            Element host = GetHost(parEnt, transform, BaseOnType, ref newPoint);//2.获取对应的依附构件
            if (host == null)
                return;
            //二次确认高度
            pointTransformed = new XYZ(newPoint.X, newPoint.Y, pointTransformed.Z);
            //复制
            Transaction transNew = new Transaction(m_targetDocument);
            // The transaction is started before the try block, so every exit path below either
            // rolls it back or commits it.
            FamilyInstance newPt = null;
            transNew.Start("Copy Parasitic Element");
            try
            {
                if (BaseOnType == BaseOnType.BASEON_WALL
                    || BaseOnType == BaseOnType.BASEON_CEILING
                    )
                {
                    //计算的是面墙的矢量，可以直接确定方向
                    //让附体先旋转一个角度
                    Geometry.RotateTo(XYZ.BasisY, locPoint.Rotation, XYZ.BasisZ);
                    UnifiedModified.ActivateFamilySymbol(famSymbol);

                    // Host-based placement at the corrected point using the matched wall or
                    // ceiling. The source's parameters are copied next, and the model is updated
                    // before CorrectFamily reads the new instance's rotation and facing.
                    FamilyInstance inst = m_targetDocument.Create.NewFamilyInstance(pointTransformed, famSymbol, host, parEnt.StructuralType);
                    ParameterCopier.CopyParameters(parEnt, ref inst);
                    Common.UpdateModel(m_cmdData.Application.ActiveUIDocument, false);
                    newPt = CorrectFamily(inst, parEnt);

                }
                else
                {
                    // The cross product of hand and facing gives the direction normal to the
                    // source host face. It is rotated by the transform and used to choose a face
                    // with that orientation on the new host.
                    XYZ nroml = parEnt.HandOrientation.CrossProduct(parEnt.FacingOrientation);//寄生构件所依附的构件--面墙的 法向量
                    nroml = Transfer.CommonUnit.Locator.GetNewDirection(nroml, transform);

                    //找到和视图方向垂直且最近的矩形平面的法向
                    Reference refre = FindClosetPlanarRef(host, newPoint, nroml);

                    XYZ normal = Transfer.CommonUnit.Locator.GetNewDirection(parEnt.HandOrientation, transform);
                    UnifiedModified.ActivateFamilySymbol(famSymbol);
                    // Face-based placement on the found reference, with the transformed hand
                    // orientation as reference direction. A failure here is caught and rolled back
                    // like any other.
                    newPt = m_cmdData.Application.ActiveUIDocument.Document.Create.NewFamilyInstance(refre, pointTransformed, normal, famSymbol);
                    ParameterCopier.CopyParameters(parEnt, ref newPt);
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
                if (transNew != null && transNew.HasStarted() && !transNew.HasEnded())
                {
                    transNew.RollBack();
                }
                return;
            }
            // A null instance, for example from the mirror correction, also rolls back, so nothing
            // partial stays in the target.
            if (newPt == null)
            {
                if (transNew != null && transNew.HasStarted() && !transNew.HasEnded())
                {
                    transNew.RollBack();
                }

                return;
            }
            transNew.Commit();
        }

        /// <summary>
        /// 找到和视图方向垂直且最近的矩形平面的法向
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="point"></param>
        /// <param name="nroml"></param>
        /// <returns></returns>
        Reference FindClosetPlanarRef(Element elem, XYZ point, XYZ nroml)
        {
            IEnumerator<GeometryObject> g_o_iter = elem.get_Geometry(m_gOption).GetEnumerator();

            List<GeometryObject> geoms = new List<GeometryObject>();
            while (g_o_iter.MoveNext())
            {
                geoms.Add(g_o_iter.Current);
            }

            // Starting at the tolerance means faces farther than 500 mm are never chosen.
            double closetDist = m_tolerance;
            Reference closetRef = null;

            foreach (GeometryObject g_o in geoms)
            {
                Solid solid = g_o as Solid;
                if (solid == null)
                    continue;
                foreach (Face face in solid.Faces)
                {
                    // Only faces whose exact runtime type is PlanarFace are checked; they must
                    // accept a projection of the point and carry a reference.
                    if (face.GetType() != typeof(PlanarFace))
                        continue;
                    PlanarFace planar = face as PlanarFace;
                    IntersectionResult ir = face.Project(point);
                    if (ir == null)
                        continue;
                    if (face.Reference == null)
                        continue;

                    // The face normal may point either way along the wanted direction. A face at
                    // distance zero is returned at once; otherwise the nearest one is kept, and on
                    // a tie the later face wins. Returns null when none qualifies.
                    if (planar.FaceNormal().IsAlmostEqualTo(nroml) || planar.FaceNormal().IsAlmostEqualTo(-nroml))
                    {
                        if (Geometry.IsEqual(ir.Distance, 0))
                        {
                            return face.Reference;
                        }
                        else
                        {
                            if (Geometry.Lessthan_Or_Equal(ir.Distance, closetDist))
                            {
                                closetDist = ir.Distance;
                                closetRef = face.Reference;
                            }
                        }

                    }


                }
            }


            return closetRef;
        }

        /// <summary>
        /// 纠正镜像的构件
        /// </summary>
        /// <param name="inst">执行镜像的构件</param>
        /// <param name="parEnt">判断依据的构件</param>
        /// <returns></returns>
        FamilyInstance CorrectFamily(FamilyInstance inst, FamilyInstance parEnt)
        {
            LocationPoint ptLoc = parEnt.Location as LocationPoint;
            LocationPoint newptLoc = inst.Location as LocationPoint;

            // Source facing after the transform, which is the direction the copy should face.
            XYZ newFacing = Locator.GetNewDirection(parEnt.FacingOrientation, m_transform).Normalize();

            // oldRotation is what the created instance got, and newRotation is the rotation it
            // should have. The expected rotation is the source rotation plus the angle from the
            // source facing to the target facing. When mirrored, that target facing is first
            // turned by π, and one flip about the facing plane is queued.
            double oldRotation = newptLoc.Rotation;
            double newRotation = ptLoc.Rotation;

            bool mirrorby0 = false;
            bool mirrorby90 = false;

            if (m_mirrored)
            {
                XYZ tVec = Geometry.RotateTo(newFacing, Math.PI, XYZ.BasisZ);

                double newAngle = Geometry.getAngle(XYZ.Zero, tVec);
                double zeroAngle = Geometry.getAngle(XYZ.Zero, parEnt.FacingOrientation);
                double offset = Geometry.BetweenTheAngles(zeroAngle, newAngle, true);

                newRotation = Geometry.formatAngle(newRotation + offset);

                mirrorby0 = !mirrorby0;
            }
            else
            {
                double newAngle = Geometry.getAngle(XYZ.Zero, newFacing);
                double zeroAngle = Geometry.getAngle(XYZ.Zero, parEnt.FacingOrientation);
                double offset = Geometry.BetweenTheAngles(zeroAngle, newAngle, true);

                newRotation = Geometry.formatAngle(newRotation + offset);
            }

            // Rotations within 0.0001 rad mean placement kept the orientation, so only a mirrored
            // source adds a flip about the facing plane. Otherwise a mirrored source needs the
            // perpendicular flip, and an unmirrored one needs both. Example: with an unmirrored
            // transform, equal rotations and an unmirrored source, no flip is made.
            if (Geometry.Lessthan_Or_Equal(Math.Abs(oldRotation - newRotation), 0.0001))
            {
                if (parEnt.Mirrored)
                {
                    mirrorby0 = !mirrorby0;
                }
            }
            else
            {
                if (parEnt.Mirrored)
                {
                    mirrorby90 = !mirrorby90;
                }
                else
                {
                    mirrorby0 = !mirrorby0;
                    mirrorby90 = !mirrorby90;
                }
            }

            FamilyInstance retInst = inst;

            // Two pending flips run in sequence, facing plane first. The second flip acts on the
            // instance the first one returned.
            if (mirrorby0 && mirrorby90)
            {
                FamilyInstance tInst = MirrorByPlane(inst, true);
                retInst = MirrorByPlane(tInst, false);
            }
            else if (mirrorby0)
            {
                retInst = MirrorByPlane(inst, true);
            }
            else if (mirrorby90)
            {
                retInst = MirrorByPlane(inst, false);
            }

            return retInst;
        }

        /// <summary>
        /// Chooses the mirror plane, then mirrors through MirrorOperater, whose returned instance
        /// replaces the input.
        /// </summary>
        FamilyInstance MirrorByPlane(FamilyInstance inst, bool by0)
        {
            Plane plane = null;
            if (by0)
                plane = CreatePlaneMirrByFacing(inst, 0);
            else
                plane = CreatePlaneMirrByFacing(inst, Math.PI / 2);

            return MirrorOperater.MirrorParasiticElement(m_targetDocument, inst, plane, false, true);
        }

        /// <summary>
        /// The plane passes through the instance's location point. Its normal is the facing
        /// direction turned by angle about Z: the facing itself for 0, or the side direction for
        /// π/2. Returns null if the instance has no facing or no point location.
        /// </summary>
        Plane CreatePlaneMirrByFacing(FamilyInstance inst, double angle)
        {
            Plane retPlane = null;

            XYZ facing = inst.FacingOrientation;
            if (facing == null)
                return retPlane;

            LocationPoint ptLoc = inst.Location as LocationPoint;
            if (ptLoc == null)
                return retPlane;

            XYZ oldPickedPoint = ptLoc.Point;

            retPlane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(Geometry.RotateTo(facing, angle, XYZ.BasisZ), oldPickedPoint);

            return retPlane;
        }

        /// <summary>
        /// host is left untouched and false is returned when the element is not a family instance
        /// or has no host.
        /// </summary>
        bool GetParasitioEntityHost(Element parEle, ref Element host)
        {
            Element hostTop = null;
            FamilyInstance fi = parEle as FamilyInstance;
            if (fi != null)
            {
                hostTop = fi.Host;
            }

            if (hostTop == null)
                return false;

            host = hostTop;
            return true;
        }

        /// <summary>
        ///  获取对应的依附构件
        /// </summary>
        /// <param name="parEnt">寄生体</param>
        /// <param name="transform">刚体转换矩阵</param>
        /// <param name="BaseOnType">构件依附类型</param>
        /// <returns></returns>
        Element GetHost(FamilyInstance parEnt, Transform transform, BaseOnType BaseOnType, ref XYZ newSearchPoint)
        {
            // Returns null when the source instance has no host or no equivalent element is found
            // in the target. newSearchPoint may be moved onto the match.
            Element newHost = null;
            Element host = null;
            GetParasitioEntityHost(parEnt, ref host);
            if (host == null)
                return newHost;
            Element retElement = FindEquivalentElement(m_targetDocument, host, parEnt, transform, BaseOnType, ref newSearchPoint);
            if (retElement != null)
            {
                newHost = retElement;
            }
            return newHost;
        }
        /// <summary>
        /// 找到所对应的依附构件
        /// </summary>
        /// <param name="doc">新文档</param>
        /// <param name="host">旧Element</param>
        /// <param name="parentEle">寄生构件</param>
        /// <param name="transform">刚体变换矩阵</param>
        /// <param name="BaseOnType">依附构件类型</param>
        /// <returns></returns>
        Element FindEquivalentElement(Document doc, Element host, Element parentEle, Transform transform, BaseOnType BaseOnType, ref XYZ newSearchPoint)
        {
            Element retElement = null;
            Location location = host.Location;

            // Exact location type decides the search. A curve host is moved as a curve, honouring
            // the mirror flag. A point host is moved as a point. Any other host is probed with a
            // vertical line through the current search point.
            if (location.GetType() == typeof(LocationCurve))
            {
                FindCurveInfo FCInfo = Locator.GetNewPosition((location as LocationCurve).Curve, transform, m_mirrored);
                retElement = doWallGet(doc, host.GetType(), FCInfo, ref newSearchPoint);
            }
            else if (location.GetType() == typeof(LocationPoint))
            {
                XYZ pt = Locator.GetNewPosition((location as LocationPoint).Point, transform);
                retElement = doChuanKong(doc, host.GetType(), pt, ref newSearchPoint);
            }
            else
            {
                Line ray = newSearchPoint.HYGetUnBound(XYZ.BasisZ);
                retElement = doGetFromLine(doc, host.GetType(), ray);
            }
            return retElement;
        }
        /// <summary>
        /// 通过墙体寻找对应的构件
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="t"></param>
        /// <param name="FCInfo"></param>
        /// <returns></returns>
        Element doWallGet(Document doc, Type t, FindCurveInfo FCInfo, ref XYZ newSearchPoint)
        {
            // Candidates are elements of the host's own runtime class that are visible in the
            // target's active view. They are then narrowed to the level's height band.
            IList<Element> list = new FilteredElementCollector(doc, m_cmdData.Application.ActiveUIDocument.ActiveView.Id).OfClass(t).ToElements();
            //!! 过滤掉一些条件外的墙
            List<Element> tarList = new List<Element>();
            FilterInViewRange(list, ref tarList);

            return FindOverlap(tarList, FCInfo, ref newSearchPoint);
        }

        //!! 穿孔
        Element doChuanKong(Document doc, Type t, XYZ ptr, ref XYZ newSearchPoint)
        {
            // Same candidate gathering as for curve hosts, but the matching is by location point.
            IList<Element> list = new FilteredElementCollector(doc, m_cmdData.Application.ActiveUIDocument.ActiveView.Id).OfClass(t).ToElements();
            List<Element> tarList = new List<Element>();
            FilterInViewRange(list, ref tarList);

            return FindOverlap(tarList, ptr, ref newSearchPoint);
        }

        /// <summary>
        /// 过滤掉视图范围以外的构件
        /// </summary>
        /// <param name="list">待过滤的构件</param>
        /// <param name="tarList">视图范围内的构件</param>
        void FilterInViewRange(IList<Element> list, ref List<Element> tarList)
        {
            // Keeps elements whose bounding box reaches above the level and starts below level
            // plus view height. For a level at 10 ft and a view height of 12 ft, kept boxes have
            // Max.Z > 10 and Min.Z < 22. Boxes exactly touching either bound are dropped.
            double genLayerelevation = m_cmdData.Application.ActiveUIDocument.ActiveView.GenLevel.Elevation;
            double rangeElevation = genLayerelevation + m_viewHeight;
            foreach (Element e in list)
            {
                BoundingBoxXYZ bb = e.get_BoundingBox(m_cmdData.Application.ActiveUIDocument.ActiveView);
                if (Geometry.Lessthan_Or_Equal(bb.Max.Z, genLayerelevation))
                    continue;
                if (Geometry.Greaterthan_Or_Equal(bb.Min.Z, rangeElevation))
                    continue;
                tarList.Add(e);
            }
        }

        Element doGetFromLine(Document doc, Type t, Line l)
        {
            // Unlike the other two searches, no view-range filter is applied here.
            IList<Element> list = new FilteredElementCollector(doc, m_cmdData.Application.ActiveUIDocument.ActiveView.Id).OfClass(t).ToElements();
            return FindIntersect(list, l);
        }

        Element FindIntersect(IList<Element> originalList, Line ray)
        {
            foreach (Element elem in originalList)
            {
                // The first candidate with an upward-facing planar face that the line overlaps is
                // returned, in collector order. Returns null if none matches.
                IEnumerator<GeometryObject> g_o_iter = elem.get_Geometry(m_gOption).GetEnumerator();

                List<GeometryObject> geoms = new List<GeometryObject>();
                while (g_o_iter.MoveNext())
                {
                    geoms.Add(g_o_iter.Current);
                }

                foreach (GeometryObject g_o in geoms)
                {
                    Solid solid = g_o as Solid;
                    if (solid == null)
                        continue;
                    foreach (Face face in solid.Faces)
                    {
                        if (face.GetType() != typeof(PlanarFace))
                            continue;
                        PlanarFace planar = face as PlanarFace;

                        // The normal is evaluated at a UV made from the face origin's X and Y.
                        // Only faces whose normal is almost +Z qualify.
                        if (face.ComputeNormal(new UV(planar.Origin.X, planar.Origin.Y)).IsAlmostEqualTo(XYZ.BasisZ))
                        {
                            IntersectionResultArray results;
                            SetComparisonResult ret = face.Intersect(ray, out results);
                            if (ret == SetComparisonResult.Overlap)
                            {
                                return elem;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 在墙体中寻找重叠的墙体
        /// </summary>
        /// <param name="originalList">参照的墙体列表</param>
        /// <param name="baseCurve">带求墙体</param>
        /// <returns></returns>
        Element FindOverlap(IList<Element> originalList, FindCurveInfo baseCurve, ref XYZ newSearchPoint)
        {
            // A candidate whose curve overlaps the transformed host curve is returned at once and
            // leaves the search point unchanged. Otherwise the nearest parallel candidate within
            // 500 mm is kept, and on ties the later one wins.
            double closeDist = m_tolerance;
            Element ret = null;
            FindCurveInfo parallelCurve = null;

            foreach (Element elem in originalList)
            {
                LocationCurve line = elem.Location as LocationCurve;
                if (line == null)
                    continue;
                FindCurveInfo lineInfo = new FindCurveInfo(line.Curve);

                if (lineInfo.IsOverlap(baseCurve, newSearchPoint))
                {
                    return elem;
                }

                double dist = 0;
                if (lineInfo.IsParallel2ndOverlap(baseCurve, newSearchPoint, ref dist))
                {
                    if (Geometry.Lessthan_Or_Equal(dist, closeDist))
                    {
                        closeDist = dist;
                        parallelCurve = lineInfo;
                        ret = elem;
                    }
                }
            }

            if (ret != null)
            {
                // The search point is moved by the offset between the transformed curve and the
                // chosen parallel curve, so the instance lands on the found wall and not in the
                // gap.
                newSearchPoint += (baseCurve.GetOffset(parallelCurve, newSearchPoint));
            }
            return ret;
        }

        /// <summary>
        /// 寻找垂直构件
        /// </summary>
        /// <param name="originalList"></param>
        /// <param name="ptr"></param>
        /// <returns></returns>
        Element FindOverlap(IList<Element> originalList, XYZ ptr, ref XYZ newSearchPoint)
        {
            // An exact point match returns at once and leaves the search point as it is. Otherwise
            // the nearest point within tolerance wins.
            double closeDist = m_tolerance;

            Element ret = null;
            XYZ parallelPoint = null;

            foreach (Element elem in originalList)
            {
                LocationPoint line = elem.Location as LocationPoint;
                if (line == null)
                    continue;

                double dist = line.Point.DistanceTo(ptr);

                if (line.Point.IsAlmostEqualTo(ptr))
                {
                    return elem;
                }

                if (Geometry.Lessthan_Or_Equal(dist, closeDist))
                {
                    closeDist = dist;
                    parallelPoint = line.Point;
                    ret = elem;
                }
            }

            if (ret != null)
            {
                // Example: the target point is (0,0,0) and the nearest host sits at (0.5,0,0) ft,
                // inside the 1.64 ft tolerance. The search point then moves +0.5 ft in X.
                newSearchPoint += (parallelPoint - ptr);
            }

            return ret;
        }

        #endregion

    }
}
