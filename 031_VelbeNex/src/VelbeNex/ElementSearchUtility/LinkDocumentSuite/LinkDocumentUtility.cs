/*
 * Collects elements from a Revit document and from the documents of its loaded links, pairing each
 * element with the link instance it came from. From their geometry it derives extreme points and a
 * centre, then uses those to choose a fitting level or plan view. GetAllElement walks links one
 * level deep; CollectLinkedResultsRecursive walks as far as IsLinkInstanceBanRecurseSearch and its
 * flag allow, handing each level a growing chain of outer links. TryGetGeometryPacker chooses
 * between a triangulated-solid path (GetSolidPointCollecion then GetGeometryLimitValue) and a
 * bounding-box path, with doors routed to the latter through listUsedForQuickGetCategoryId.
 * QuickGetDocumetDoorBean chains collection and the quick packer, while the level and view helpers
 * look up Level and ViewPlan elements by elevation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace VelbeNex.ElementSearchUtility.LinkDocumentSuite
{
    public static class LinkDocumentUtility
    {

        /// <summary>
        /// 用于快捷方式获取的元素类型
        /// </summary>
        static List<int> listUsedForQuickGetCategoryId = new List<int>() { (int)BuiltInCategory.OST_Doors };

        /// <summary>
        /// 递归获取视图内所有指定类型元素
        /// </summary>
        /// <typeparam name="X"></typeparam>
        /// <param name="inputDocument"></param>
        /// <param name="inputCategory"></param>
        /// <param name="useLinkInstance"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<KeyValuePair<X, RevitLinkInstance>> GetAllElement<X>(
            Document inputDocument,
            BuiltInCategory inputCategory,
            RevitLinkInstance useLinkInstance = null)
            where X : Element
        {
            List<KeyValuePair<X, RevitLinkInstance>> listResult = new List<KeyValuePair<X, RevitLinkInstance>>();

            FilteredElementCollector fle = new FilteredElementCollector(inputDocument);
            // Only instances, not element types, of the category are taken, and the as-cast below
            // drops any that are not X, so the category and X must agree for results to appear.
            IEnumerable<Element> listFindElement = fle.OfCategory(inputCategory).WhereElementIsNotElementType();
            foreach (Element curEle in listFindElement)
            {
                X curXitem = curEle as X;
                if (null != curXitem)
                {
                    // The pair value is null for host elements and is the link instance for
                    // elements found inside a link.
                    listResult.Add(new KeyValuePair<X, RevitLinkInstance>(curXitem, useLinkInstance));
                }
            }

            //如果文档本身输入参数是连接文件实例,则递归也不应该执行
            if (null == useLinkInstance)
            {
                // Each loaded link is searched with itself as useLinkInstance, so that call skips
                // this block and links nested inside links are not visited. Links without a loaded
                // document (GetLinkDocument null) are skipped.
                FilteredElementCollector fleLink = new FilteredElementCollector(inputDocument);
                IEnumerable<Element> listFindLinkElement = fleLink.OfClass(typeof(RevitLinkInstance));
                foreach (RevitLinkInstance curRevitLinkInstance in listFindLinkElement)
                {
                    if (null != curRevitLinkInstance && null != curRevitLinkInstance.GetLinkDocument())
                    {
                        listResult.AddRange(GetAllElement<X>(curRevitLinkInstance.GetLinkDocument(), inputCategory, curRevitLinkInstance));
                    }
                }
            }

            return listResult;
        }

        /// <summary>
        /// 递归获取视图内所有有效元素
        /// </summary>
        /// <param name="inputDocument"></param>
        /// <param name="inputValidator"></param>
        /// <param name="packTransform"></param>
        /// <param name="bIfSearchLinkContainLink"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static List<BaseLinkDocumentResultBean> CollectLinkedResults(Autodesk.Revit.DB.Document inputDocument, object inputValidator, CollectElementsCallback packTransform, bool bIfSearchLinkContainLink = false)
        {
            // Starts the walk at the host with no link instance and an empty chain of outer links,
            // so host results carry a null link.
            return CollectLinkedResultsRecursive(inputDocument, null, new List<RevitLinkInstance>(), inputValidator, packTransform, bIfSearchLinkContainLink);
        }

        /// <summary>
        /// 递归获取视图内所有有效元素
        /// </summary>
        /// <param name="inputDocument">基础文档</param>
        /// <param name="useLinkInstance">外参实例</param>
        /// <param name="laterLinkInstance">后续连接文件实例</param>
        /// <param name="inputValidator">验证器</param>
        /// <param name="packTransform"></param>
        /// <param name="bIfSearchLinkContainLink"></param>
        /// <returns>单个文件内的Bean列表</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static List<BaseLinkDocumentResultBean> CollectLinkedResultsRecursive(Autodesk.Revit.DB.Document inputDocument, Autodesk.Revit.DB.RevitLinkInstance useLinkInstance, List<Autodesk.Revit.DB.RevitLinkInstance> laterLinkInstance, object inputValidator, CollectElementsCallback packTransform, bool bIfSearchLinkContainLink = false)
        {
            TransformedFilters.TransformedFilterScope singleFilter = null;

            List<BaseLinkDocumentResultBean> listResult = new List<BaseLinkDocumentResultBean>();
            // packTransform does the actual search: it receives this document and the validator
            // (possibly already adjusted for this link) and returns the elements to wrap.
            var findElements = packTransform.Invoke(inputDocument, inputValidator);
            foreach (Element item in findElements)
            {
                // Each result records its link and the chain of outer links, nearest first. For
                // example, host → A → B → C gives host items (null, []), A items (A, []), B items
                // (B, [A]) and C items (C, [B, A]).
                listResult.Add(new BaseLinkDocumentResultBean(item, useLinkInstance, laterLinkInstance));
            }

            Transform tmpTransForm;

            // When the validator is a TransformedFilterScope, each link below receives an adjusted
            // copy instead of the validator itself; any other validator is passed down unchanged.
            if (inputValidator is TransformedFilters.TransformedFilterScope)
            {
                singleFilter = inputValidator as TransformedFilters.TransformedFilterScope;
            }

            tmpTransForm = null;
            //根据连接类型及是否搜索嵌套连接决定是否继续递归
            if (IsLinkInstanceBanRecurseSearch(useLinkInstance) || !bIfSearchLinkContainLink)
            {
                // Links of this document are searched when it is the host, since
                // IsLinkInstanceBanRecurseSearch returns true for null, or when
                // bIfSearchLinkContainLink is false. Inside a link with the flag true, the link
                // type's reference-type parameter decides.
                FilteredElementCollector fle = new FilteredElementCollector(inputDocument).OfClass(typeof(RevitLinkInstance));
                // The chain handed to each child is this call's link followed by the chain this
                // call received, so it grows by one per level. The same list object is shared by
                // all children of this document and stored in their results.
                List<RevitLinkInstance> listTmpLinkInstancePack = new List<RevitLinkInstance>();

                if (null != useLinkInstance)
                {
                    listTmpLinkInstancePack.Add(useLinkInstance);
                }

                if (null != laterLinkInstance)
                {
                    listTmpLinkInstancePack.AddRange(laterLinkInstance);
                }

                foreach (RevitLinkInstance curRevitLinkInstance in fle.ToElements())
                {
                    if (null != curRevitLinkInstance && null != curRevitLinkInstance.GetLinkDocument())
                    {
                        //这裡必须考虑getDocument的调用是耗费大量性能的
                        if (null == singleFilter)
                        {
                            listResult.AddRange(CollectLinkedResultsRecursive(curRevitLinkInstance.GetLinkDocument(), curRevitLinkInstance, listTmpLinkInstancePack, inputValidator, packTransform, bIfSearchLinkContainLink));
                        }
                        else
                        {
                            // The inverse of the link's total transform goes to
                            // WithInverseTransform, and a null total transform is passed on as
                            // null. At deeper levels the scope being adjusted is the one this call
                            // already received, not the caller's original validator.
                            tmpTransForm = curRevitLinkInstance.GetTotalTransform();
                            if (null != tmpTransForm)
                            {
                                tmpTransForm = tmpTransForm.Inverse;
                            }

                            listResult.AddRange(CollectLinkedResultsRecursive(curRevitLinkInstance.GetLinkDocument(), curRevitLinkInstance, listTmpLinkInstancePack, singleFilter.WithInverseTransform(tmpTransForm), packTransform, bIfSearchLinkContainLink));
                        }
                    }
                }
            }

            return listResult;
        }

        /// <summary>
        /// 一个连接文件是否需要被反复搜索
        /// </summary>
        /// <param name="useLinkInstance"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsLinkInstanceBanRecurseSearch(Autodesk.Revit.DB.RevitLinkInstance useLinkInstance)
        {
            // Returning true for the host lets the top level of CollectLinkedResultsRecursive
            // always look into its links.
            if (null == useLinkInstance)
            {
                return true;
            }

            // The link type is looked up in the document that owns the instance. A missing type or
            // a missing parameter yields false, so such a link's own links are searched only when
            // the flag is false.
            var tmpLinkInsType = useLinkInstance.Document.GetElement(useLinkInstance.GetTypeId()) as Autodesk.Revit.DB.RevitLinkType;

            if (null == tmpLinkInsType)
            {
                return false;
            }

            var findAttachPara = tmpLinkInsType.get_Parameter(BuiltInParameter.RVT_LINK_REFERENCE_TYPE);

            if (null == findAttachPara)
            {
                return false;
            }

            // 仅当参照类型值为2时才继续递归搜索
            if (2 != findAttachPara.AsInteger())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据窗户并返回其在指定层之上应该用的层
        /// </summary>
        /// <param name="inpuvalue"></param>
        /// <param name="useLevels"></param>
        /// <param name="ifUseCenter"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Level FindFitLevel(ElementGeometryPacker inpuvalue, List<Level> useLevels, bool ifUseCenter)
        {
            // The search runs in two passes: first a level whose band up to the next list item
            // holds the element's whole Z range, otherwise the level inside that range nearest the
            // element.
            Level resultLevel = null;
            List<Level> listLevelIsInThisElement = new List<Level>();

            // Adjacent items are read as lower and upper bounds, so the list is taken in ascending
            // elevation, and fewer than two levels skips this pass. For example, levels 0, 3, 6
            // and an element with MinZ 0.5 and MaxZ 2.5 give level 0.
            for (int i = 0; i < useLevels.Count - 1; i++)
            {
                if (ZalreNor.Math.MathUtility.Lessthan_Or_Equal(useLevels[i].Elevation, inpuvalue.MinZ) && ZalreNor.Math.MathUtility.Lessthan_Or_Equal(inpuvalue.MaxZ, useLevels[i + 1].Elevation))
                {
                    resultLevel = useLevels[i];
                    break;
                }
            }

            if (null == resultLevel)
            {
                Double miniElevation = Double.MaxValue;
                // Only levels lying within [MinZ, MaxZ] are candidates. For example, with levels
                // 0, 3, 6, an element spanning 2 to 4 has no holding band, so level 3 is the only
                // candidate. If no level lies in the span, including an empty list, the result
                // stays null.
                foreach (var item in useLevels)
                {
                    if (!ZalreNor.Math.MathUtility.LessThan(inpuvalue.MaxZ, item.Elevation) && !ZalreNor.Math.MathUtility.LessThan(item.Elevation, inpuvalue.MinZ))
                    {
                        Double curEle;
                        // With ifUseCenter the distance is measured from CenterPoint.Z, otherwise
                        // from MinZPoint.Z; on ties under MathUtility's LessThan the earlier level
                        // is kept.
                        if (ifUseCenter)
                        {
                            curEle = System.Math.Abs(inpuvalue.CenterPoint.Z - item.Elevation);
                        }
                        else
                        {
                            curEle = System.Math.Abs(inpuvalue.MinZPoint.Z - item.Elevation);
                        }

                        if (ZalreNor.Math.MathUtility.LessThan(curEle, miniElevation))
                        {
                            miniElevation = curEle;
                            resultLevel = item;
                        }
                    }
                }
            }
            return resultLevel;
        }

        #region 几何计算体

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ElementGeometryPacker TryGetGeometryPacker(out bool bIfSucess, FamilyInstance inputInstance, RevitLinkInstance useLinkInstance)
        {
            // The link instance is unwrapped to its total transform, which stays null for host
            // elements, before deferring to the Transform overload.
            Transform tmpTransform = null;

            if (null != useLinkInstance)
            {
                tmpTransform = useLinkInstance.GetTotalTransform();
            }

            return TryGetGeometryPacker(out bIfSucess, inputInstance, tmpTransform);
        }

        /// <summary>
        /// 获取元素最大最小边界
        /// </summary>
        /// <param name="bIfSucess"></param>
        /// <param name="inputInstance"></param>
        /// <param name="useTransform"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ElementGeometryPacker TryGetGeometryPacker(out bool bIfSucess, FamilyInstance inputInstance, Transform useTransform = null)
        {
            // Doors take the bounding-box path, which sets bIfSucess itself.
            if (listUsedForQuickGetCategoryId.Contains(inputInstance.Category.Id.IntegerValue))
            {
                return TryQuickGetQuickGetElementGeometryPacker(out bIfSucess, inputInstance, useTransform);
            }

            // On this path bIfSucess is true even when no solid points are found. The empty case
            // shows only in the packer, which is then built with false as its last argument.
            bIfSucess = true;
            GeometryElement geo = inputInstance.get_Geometry(new Options());
            // The geometry is already in document coordinates. The optional link transform is
            // applied to it.
            return GetGeometryLimitValue(geo, useTransform);
        }
        /// <summary>
        /// 获取元素边界
        /// </summary>
        /// <param name="inputValue"></param>
        /// <param name="useTransform"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ElementGeometryPacker GetGeometryLimitValue(GeometryElement inputValue, Transform useTransform = null)
        {
            // Solid face triangulations are flattened to points after the optional transform, then
            // reduced to extremes and a mean.
            var listPoint = GetSolidPointCollecion(inputValue, useTransform);
            return GetGeometryLimitValue(ref listPoint);
        }

        /// <summary>
        /// 获取Solid的MaxMin,按z值/y值/x值方向取极值点
        /// </summary>
        /// <param name="inputSolid"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ElementGeometryPacker GetGeometryLimitValue(Solid inputSolid)
        {
            if (null == inputSolid)
            {
                throw new ArgumentNullException();
            }

            // Vertices come from the coarsest triangulation (level of detail 0) of each face. No
            // transform is applied, so points stay in the solid's own coordinates.
            List<XYZ> allPoints = new List<XYZ>();

            var faces = inputSolid.Faces;
            foreach (Face face in faces)
            {
                allPoints.AddRange(face.Triangulate(0).Vertices);
            }

            return GetGeometryLimitValue(ref allPoints);
        }

        /// <summary>
        /// 获取点集的MaxMin,按z值/y值/x值方向取极值点
        /// </summary>
        /// <param name="allPoints"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ElementGeometryPacker GetGeometryLimitValue(ref List<XYZ> allPoints)
        {
            var resultListPoints = new List<XYZ>();

            int iAllPointNum;

            // A null or empty list yields an all-zero packer with false as its last argument,
            // returned before any indexing.
            if (null == allPoints)
            {
                iAllPointNum = 0;
            }
            else
            {
                iAllPointNum = allPoints.Count;
            }

            if (iAllPointNum == 0)
            {
                return new ElementGeometryPacker(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, false);
            }

            // Each descending sort puts the largest coordinate at index 0 and the smallest at the
            // end, giving six points in order: highest Z, lowest Z, highest Y, lowest Y, highest
            // X, lowest X. Stable OrderBy keeps ties in their earlier order. Because allPoints is
            // by ref, the caller's list ends up replaced by the copy sorted by descending X.
            allPoints = allPoints.OrderBy(p => -p.Z).ToList();

            resultListPoints.Add(allPoints[0]);
            resultListPoints.Add(allPoints[iAllPointNum - 1]);

            allPoints = allPoints.OrderBy(p => -p.Y).ToList();

            resultListPoints.Add(allPoints[0]);
            resultListPoints.Add(allPoints[iAllPointNum - 1]);

            allPoints = allPoints.OrderBy(p => -p.X).ToList();

            resultListPoints.Add(allPoints[0]);
            resultListPoints.Add(allPoints[iAllPointNum - 1]);

            //以所有点的平均值作为重心
            XYZ refPt = XYZ.Zero;
            int i = 0;
            XYZ centerPoint = XYZ.Zero;
            // The centre is the plain mean of the collected vertices, so a vertex shared by
            // several faces counts once per face. For example, points (0,0,0), (1,2,3), (2,1,1)
            // give top (1,2,3), bottom (0,0,0) and centre (1, 1, 4/3).
            foreach (var item in allPoints)
            {
                refPt = refPt.Add(item);
                i++;
            }

            if (i != 0)
            {
                centerPoint = refPt.Divide(i);
            }

            return new ElementGeometryPacker(resultListPoints[0], resultListPoints[1], resultListPoints[2], resultListPoints[3], resultListPoints[4], resultListPoints[5], centerPoint, true);
        }

        #endregion 几何计算体

        /// <summary>
        /// 快速获取ElementGeometryPacker
        /// </summary>
        /// <param name="bifSucess"></param>
        /// <param name="input"></param>
        /// <param name="useLinkInstance"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ElementGeometryPacker TryQuickGetQuickGetElementGeometryPacker(out bool bifSucess, Element input, RevitLinkInstance useLinkInstance = null)
        {
            // The link instance becomes its total transform, which stays null for host elements.
            Transform useTransForm = null;
            if (useLinkInstance != null)
            {
                useTransForm = useLinkInstance.GetTotalTransform();
            }
            return TryQuickGetQuickGetElementGeometryPacker(out bifSucess, input, useTransForm);
        }

        /// <summary>
        /// 快速获取MaxMin(显得没这么准确),无需考虑方向
        /// </summary>
        /// <param name="bifSucess"></param>
        /// <param name="input"></param>
        /// <param name="useTransForm"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ElementGeometryPacker TryQuickGetQuickGetElementGeometryPacker(out bool bifSucess, Element input, Transform useTransForm = null)
        {
            // bifSucess starts false and turns true only after both a bounding box and a point or
            // curve location are found.
            bifSucess = false;
            //自动应用transform
            var tmpBoxXyz = input.get_BoundingBox(null);
            // get_BoundingBox(null) asks for the element's model box rather than a view-specific
            // one; elements without a box fail here.
            if (null == tmpBoxXyz)
            {
                return new ElementGeometryPacker(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, false);
            }

            XYZ centerPoint = null;
            XYZ maxPoint = tmpBoxXyz.Max;
            XYZ minPoint = tmpBoxXyz.Min;

            // The centre is the location point, or the midpoint of the location curve at
            // normalized parameter 0.5. Elements with any other location, or none, fail even when
            // they have a box.
            if ((null != input.Location) && (input.Location is LocationPoint))
            {
                centerPoint = (input.Location as LocationPoint).Point;
            }
            else if ((null != input.Location) && (input.Location is LocationCurve))
            {
                centerPoint = (input.Location as LocationCurve).Curve.Evaluate(0.5, true);
            }

            if (null == centerPoint)
            {
                return new ElementGeometryPacker(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, false);
            }

            // Centre, Max and Min are each passed through TransformPoint with the link transform,
            // corner by corner.
            if (null != useTransForm)
            {
                centerPoint = VelbeNex.TransformUtility.TransformUtilityMethod.TransformPoint(centerPoint, useTransForm);
                maxPoint = VelbeNex.TransformUtility.TransformUtilityMethod.TransformPoint(maxPoint, useTransForm);
                minPoint = VelbeNex.TransformUtility.TransformUtilityMethod.TransformPoint(minPoint, useTransForm);
            }
            bifSucess = true;
            // The box's Max and Min are repeated for the Z, Y and X slots, so all three pairs
            // share the same two corners rather than per-axis extreme points.
            return new ElementGeometryPacker(maxPoint, minPoint, maxPoint, minPoint, maxPoint, minPoint, centerPoint, true);
        }

        /// <summary>
        /// 获取当前文档门的快捷方式
        /// </summary>
        /// <param name="inpuDocument"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<ResultBeanWithGeometryPacker> QuickGetDocumetDoorBean(Document inpuDocument)
        {
            List<ResultBeanWithGeometryPacker> resultBean = new List<ResultBeanWithGeometryPacker>();

            // Both calls also search each loaded link one level deep, keeping the link instance as
            // the pair value.
            var tmpResult = GetAllElement<FamilyInstance>(inpuDocument, BuiltInCategory.OST_Doors);
            var tmpResult1 = GetAllElement<FamilyInstance>(inpuDocument, BuiltInCategory.OST_SpecialityEquipment);

            foreach (var item in tmpResult1)
            {
                // Specialty equipment joins the door list only when it has a host.
                if (null != item.Key.Host)
                {
                    tmpResult.Add(item);
                }
            }

            bool bIfQuickGetSucess = false;
            ElementGeometryPacker geoInfo = null;
            foreach (KeyValuePair<FamilyInstance, RevitLinkInstance> item in tmpResult)
            {
                // Elements whose quick packer fails, having no box or no point or curve location,
                // are left out.
                geoInfo = TryQuickGetQuickGetElementGeometryPacker(out bIfQuickGetSucess, item.Key, item.Value);
                if (bIfQuickGetSucess)
                {
                    // Results from this path get a fresh empty chain of outer links.
                    resultBean.Add(new ResultBeanWithGeometryPacker(item.Key, geoInfo, item.Value, new List<RevitLinkInstance>()));
                }
            }
            return resultBean;
        }

        /// <summary>
        /// 把所有点都提取出来
        /// </summary>
        /// <param name="inputGeometry"></param>
        /// <param name="useTransform"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<XYZ> GetSolidPointCollecion(GeometryElement inputGeometry, Transform useTransform = null)
        {
            GeometryElement tmpGeometry = inputGeometry;
            // The optional transform is applied once to the whole geometry before any points are
            // read.
            if (null != useTransform)
            {
                tmpGeometry = tmpGeometry.GetTransformed(useTransform);
            }

            List<XYZ> listResult = new List<XYZ>();
            foreach (GeometryObject item in tmpGeometry)
            {
                // Only Solid and GeometryInstance objects contribute points; curves, points and
                // other geometry are ignored.
                if (item is Solid)
                {
                    var tmpSolid = item as Solid;

                    if (null == tmpSolid)
                    {
                        continue;
                    }

                    var faces = tmpSolid.Faces;
                    foreach (Face face in faces)
                    {
                        listResult.AddRange(face.Triangulate(0).Vertices);
                    }
                }
                else if (item is GeometryInstance)
                {
                    var tmpSolidInstance = item as GeometryInstance;

                    if (null == tmpSolidInstance)
                    {
                        continue;
                    }

                    // Nested instances are expanded with their own Transform and searched
                    // recursively without passing useTransform again.
                    listResult.AddRange(GetSolidPointCollecion(tmpSolidInstance.GetInstanceGeometry(tmpSolidInstance.Transform)));
                }
            }

            return listResult;
        }

        /// <summary>
        /// 计算位移效应
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double CalculateTransformEffectOnZ(Transform input)
        {
            // The result is how far the transform moves the origin along Z; a null transform gives
            // 0. For example, a link placed 5 higher than the host returns 5.
            double totalTransFromEffect_Z = 0;
            if (null != input)
            {
                XYZ orgin = XYZ.Zero;
                XYZ newOrgin = VelbeNex.TransformUtility.TransformUtilityMethod.TransformPoint(orgin, input);
                totalTransFromEffect_Z = newOrgin.Z - orgin.Z;
            }

            return totalTransFromEffect_Z;
        }

        #region 基于垂直标高近似查找

        /// <summary>
        /// 查找指定标高附近的楼层
        /// </summary>
        /// <param name="useDoc"></param>
        /// <param name="inputElvation"></param>
        /// <param name="findedLevel"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool TryGetLevelNearElvation(Document useDoc, double inputElvation, out Level findedLevel, double tolerance = 0.0)
        {
            // A null document throws an ArgumentNullException with no parameter name.
            if (null == useDoc)
            {
                throw new ArgumentNullException();
            }

            var curSearchLevelResult = false;

            findedLevel = null;
            FilteredElementCollector tmpIsCorrectedFilter = new FilteredElementCollector(useDoc);
            tmpIsCorrectedFilter.OfClass(typeof(Level));

            // The first Level within tolerance under MathUtility.IsEqual, in collector order, is
            // taken, so only one of several matching levels is returned. findedLevel stays null
            // when none matches.
            foreach (var item in tmpIsCorrectedFilter.ToElements())
            {
                if (null != item && item is Level && ZalreNor.Math.MathUtility.IsEqual((item as Level).Elevation, inputElvation, tolerance))
                {
                    curSearchLevelResult = true;
                    findedLevel = item as Level;
                    break;
                }
            }

            return curSearchLevelResult;
        }

        /// <summary>
        /// 从指定质检寻找视图
        /// </summary>
        /// <param name="useDoc"></param>
        /// <param name="inputElvation"></param>
        /// <param name="findedViewPlan"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool TryGetViewPlanNearElvation(Document useDoc, double inputElvation, out List<ViewPlan> findedViewPlan, double tolerance = 0.0)
        {
            // findedViewPlan stays null, not empty, when no level or no plan view matches, so
            // callers should check the return value first.
            findedViewPlan = null;
            Level tmpFindedLevel;

            var result = TryGetLevelNearElvation(useDoc, inputElvation, out tmpFindedLevel, tolerance);

            if (!result)
            {
                return result;
            }

            FilteredElementCollector tmpIsCorrectedFilter = new FilteredElementCollector(useDoc);
            tmpIsCorrectedFilter.OfClass(typeof(ViewPlan)).WhereElementIsNotElementType();

            result = false;
            foreach (var item in tmpIsCorrectedFilter.ToElements())
            {
                // Views are matched by the integer value of GenLevel's id against the single level
                // found. Views without a GenLevel are skipped, and every plan view of that level
                // is collected.
                if (null != item && item is ViewPlan && null != (item as ViewPlan).GenLevel && (item as ViewPlan).GenLevel.Id.IntegerValue == tmpFindedLevel.Id.IntegerValue)
                {
                    if (null == findedViewPlan)
                    {
                        findedViewPlan = new List<ViewPlan>();
                    }

                    findedViewPlan.Add(item as ViewPlan);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 根据参照标高搜索一个包括的区域
        /// </summary>
        /// <param name="viewPlan"></param>
        /// <param name="m_lstLevelValue"></param>
        /// <param name="filterIntersect"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GetViewBox(ViewPlan viewPlan, List<double> m_lstLevelValue, ref BoundingBoxIntersectsFilter filterIntersect)
        {
            // The box runs from the view's own level elevation up to the next listed elevation
            // found by GetNearTopElevation.
            double wdc = viewPlan.GenLevel.Elevation;
            double dTop = GetNearTopElevation(wdc, m_lstLevelValue);

            {
                BoundingBoxUV boundBox = viewPlan.Outline;
                // The view Outline is multiplied by the view Scale, and its U and V extents become
                // the X and Y of the box.
                UV min = boundBox.Min * viewPlan.Scale;
                UV max = boundBox.Max * viewPlan.Scale;
                Outline newOutLine = new Outline(new XYZ(min.U, min.V, wdc), new XYZ(max.U, max.V, dTop));
                // The ref argument is overwritten with a new filter; its previous value is never
                // read.
                filterIntersect = new BoundingBoxIntersectsFilter(newOutLine);
            }
        }

        /// <summary>
        /// 返回楼层间的高度
        /// </summary>
        /// <param name="dCurElevation"></param>
        /// <param name="m_lstLevelValue"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetNearTopElevation(double dCurElevation, List<double> m_lstLevelValue)
        {
            double wdc = 0;
            double dTop = 0;

            // Adjacent items act as lower and upper bounds, so the list is read in ascending
            // order. The first pair enclosing dCurElevation under MathUtility's LessThan and
            // GreaterThan returns its upper value; for example, 4 in [0, 3, 6] gives 6.
            for (int i = 0; i < m_lstLevelValue.Count - 1; i++)
            {
                wdc = m_lstLevelValue[i];
                dTop = m_lstLevelValue[i + 1];
                if (ZalreNor.Math.MathUtility.LessThan(dCurElevation, dTop) && ZalreNor.Math.MathUtility.GreaterThan(dCurElevation, wdc))
                {
                    return dTop;
                }
            }

            // With no enclosing pair, including an empty or one-item list, the result is
            // dCurElevation + 3.0; for example, 10 gives 13.
            return dCurElevation + 3.0;
        }
        #endregion 基于垂直标高近似查找
    }
}
