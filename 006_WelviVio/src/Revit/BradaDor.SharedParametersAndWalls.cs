/*
 * Static helpers for a Revit document: editing the structure layers of wall types, binding shared
 * parameters to categories, finding elements by name or type, deleting detail groups whose ids are
 * recorded in element parameters, and small geometry and view queries. Wall thicknesses arrive in
 * millimetres and are divided by 304.8 to get the document's internal feet. ChangeThickness and
 * AddWallThickness run their own transaction, while SetWallLayerThick and the shared-parameter
 * binders change the document without opening one, so the caller must have one open. The
 * shared-parameter helpers all follow one path: point the application at a shared parameter file,
 * get or create a group, get or create Text definitions, then insert or reinsert them in the
 * document's ParameterBindings; OpenShareParamFile, GetBDCategorySet and CreatElemBinding supply
 * the file and binding that SetShareParameter consumes. Several helpers read the active UI
 * document or active view rather than a document passed in.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Autodesk.Revit.DB.SpatialElementGeometryCalculator;
using Autodesk.Revit.DB.Architecture;

namespace WelviVio.Revit
{

    public partial class BradaDor
    {
        /// <summary>
        /// 调整墙体厚度
        /// </summary>
        /// <param name="wallType"></param>
        /// <param name="dWidth"></param>
        /// <param name="doc"></param>
        public static void ChangeThickness(Document doc, WallType wallType, double dWidth)
        {
            // Opens its own transaction, so it cannot be called while another transaction is
            // already open on the document; any exception rolls back every layer change before
            // being rethrown.
            Transaction t = new Transaction(doc, "change Wall thickness");
            try
            {
                t.Start();

                // dWidth is taken in millimetres; anything under 5 is raised to 5, so the
                // resulting structure layer is never thinner than 5 mm.
                if (dWidth < 5)
                {
                    dWidth = 5;
                }

                CompoundStructure compoundStructure = wallType.GetCompoundStructure();

                IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
                bool isExistSructLayer = false;
                foreach (CompoundStructureLayer layer in layers)
                {
                    //寻找结构层
                    if (layer.Function == MaterialFunctionAssignment.Structure)
                    {
                        isExistSructLayer = true;
                        // Dividing by 304.8 turns millimetres into feet, the document's internal
                        // length unit, so 240 mm becomes about 0.787 ft. Every structure layer
                        // gets this same width, not only the first one found.
                        layer.Width = dWidth / 304.8;
                    }
                }

                // With no structure layer at all, a new one of the requested width is added at
                // index 0 of the layer list instead.
                if (!isExistSructLayer)
                {
                    CompoundStructureLayer newLayer = new CompoundStructureLayer();
                    newLayer.Function = MaterialFunctionAssignment.Structure;
                    FilteredElementCollector materialFEC = new FilteredElementCollector(doc);
                    materialFEC.OfClass(typeof(Material));
                    var materialFEI = materialFEC.GetElementIterator();
                    materialFEI.Reset();
                    // The first material whose name contains "晕" becomes the new layer's material;
                    // if none matches, the loop ends without setting MaterialId.
                    while (materialFEI.MoveNext())
                    {
                        Material material = materialFEI.Current as Material;
                        if (material.Name.Contains("晕"))
                        {
                            newLayer.MaterialId = material.Id;
                            break;
                        }
                    }
                    newLayer.Width = dWidth / 304.8;
                    layers.Insert(0, newLayer);
                }
                // The edited layer list only takes effect on the wall type once it is written back
                // into the compound structure and that structure is set on the type, in this
                // order.
                compoundStructure.SetLayers(layers);
                wallType.SetCompoundStructure(compoundStructure);

                t.Commit();
            }
            catch (Exception e)
            {
                t.RollBack();
                throw e;
            }
        }

        /// <summary>
        /// 获取同名称的元素
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Element GetSameNameElement(ICollection<Element> collection, string name)
        {
            // Returns the first element whose Name equals name exactly, case-sensitive; null
            // entries are skipped, and null comes back when nothing matches or the collection is
            // empty.
            Element element = null; ;
            foreach (var wire in collection)
            {
                if (wire != null && wire.Name == name)
                {
                    element = wire;
                    break;
                }
            }
            return element;
        }

        /// <summary>
        /// 获取类型名称包含指定字符串的元素
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Element GetContainNameElement(ICollection<Element> collection, string name)
        {
            Element element = null; ;
            foreach (var elem in collection)
            {
                // Reads the element's type parameter as display text and tests it with an ordinal,
                // case-sensitive Contains, so the first element whose type name holds name
                // anywhere is returned.
                if (elem != null && elem.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString().Contains(name))
                {
                    element = elem;
                    break;
                }
            }
            return element;
        }

        /// <summary>
        /// 获取截面同名称的风管
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="connectorSharp"></param>
        /// <returns></returns>
        public static List<Duct> GetDuctBySection(Document doc, ConnectorProfileType connectorSharp)
        {
            // Keeps the Duct elements from HYElementFilter whose start connector, read through the
            // HYPiping wrapper, has the requested profile shape; an empty list means none matched.
            List<Duct> ductList = new List<Duct>();
            foreach (var duct in HYElementFilter.GetElementByClass(typeof(Duct), doc))
            {
                if (duct != null && duct is Duct)
                {
                    var hyDuct = new HYPiping<Duct>(duct as Duct);
                    if (hyDuct.StartConnector.Connector.Shape == connectorSharp)
                    {
                        ductList.Add(duct as Duct);
                    }
                }
            }
            return ductList;
        }

        /// <summary>
        /// 获得名称相同的FamilySymbol
        /// </summary>
        /// <param name="document"></param>
        /// <param name="familySymbolName"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        public static FamilySymbol GetFamilySymbol(Document document, string familySymbolName, BuiltInCategory builtInCategory)
        {
            // Narrows to FamilySymbol elements of the given category, then takes the first with an
            // exactly equal name; the result stays null when no symbol matches.
            Element element = BradaDor.GetSameNameElement(HYElementFilter.GetElementsOfType(document, typeof(FamilySymbol), builtInCategory).ToList(), familySymbolName);
            FamilySymbol familySymbol = null;
            if (element != null)
            {
                familySymbol = element as FamilySymbol;
            }
            return familySymbol;
        }

        /// <summary>
        /// 添加实例共享参数
        /// </summary>
        /// <returns></returns>
        public static bool SetInstanceParameter(UIApplication uiApp, string pathName, string gropeName, List<string> listStr,
            BuiltInCategory builtInCategory, bool visible, BuiltInParameterGroup paramGroup = BuiltInParameterGroup.INVALID)
        {
            // Stays false when listStr is empty, so an empty name list reports failure.
            bool isSucceed = false;

            // The binding covers only the one category looked up in the active UI document's
            // settings, not in any document passed elsewhere.
            CategorySet catSet = uiApp.Application.Create.NewCategorySet();
            Category category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(builtInCategory);
            catSet.Insert(category);
            InstanceBinding instanceBinding = null;
            instanceBinding = uiApp.Application.Create.NewInstanceBinding(catSet);
            // Setting SharedParametersFilename switches the application-wide shared parameter
            // file, and the new path stays in effect after this method returns until something
            // sets it again.
            uiApp.Application.SharedParametersFilename = pathName;
            DefinitionFile definitionFile = uiApp.Application.OpenSharedParameterFile();

            DefinitionGroup defineGroup = null;
            defineGroup = definitionFile.Groups.get_Item(gropeName);
            // A missing group is created in the shared parameter file rather than treated as an
            // error.
            if (defineGroup == null)
            {
                defineGroup = definitionFile.Groups.Create(gropeName);
            }
            Definition defFire = null;
            BindingMap bindingMap = uiApp.ActiveUIDocument.Document.ParameterBindings;
            foreach (string str in listStr)
            {
                defFire = defineGroup.Definitions.get_Item(str);
                if (defFire == null)
                {
                    // Names not yet defined in the group are created as Text parameters through
                    // UnifiedModified.GetDefinition, with the caller's visible flag.
                    defFire = UnifiedModified.GetDefinition(defineGroup, str, ParameterType.Text, visible, true);
                }

                // Insert is used for definitions not yet bound and ReInsert for bound ones, which
                // replaces their binding with this category set; INVALID selects the overloads
                // that take no parameter group. Editing ParameterBindings changes the document, so
                // the caller needs an open transaction.
                if (false == bindingMap.Contains(defFire))
                {
                    if (paramGroup == BuiltInParameterGroup.INVALID)
                    {
                        isSucceed = bindingMap.Insert(defFire, instanceBinding);
                    }
                    else
                    {
                        isSucceed = bindingMap.Insert(defFire, instanceBinding, paramGroup);
                    }
                }
                else if (paramGroup == BuiltInParameterGroup.INVALID)
                {
                    isSucceed = bindingMap.ReInsert(defFire, instanceBinding);
                }
                else
                {
                    isSucceed = bindingMap.ReInsert(defFire, instanceBinding, paramGroup);
                }

                // Processing stops at the first failed binding, so the returned value is true only
                // when every name was bound; names after a failure are left untouched.
                if (!isSucceed)
                {
                    break;
                }
            }
            return isSucceed;
        }

        /// <summary>
        /// 添加实例共享参数
        /// </summary>
        /// <returns></returns>
        public static bool SetInstanceParameter(UIApplication uiApp, string pathName, string gropeName, List<string> listStr, CategorySet categories,
            bool visible, BuiltInParameterGroup paramGroup = BuiltInParameterGroup.INVALID)
        {
            // Same flow as the overload above, but the binding covers whatever categories the
            // caller put in categories, so one call can bind the names to several categories at
            // once.
            bool isSucceed = false;

            InstanceBinding instanceBinding = null;
            instanceBinding = uiApp.Application.Create.NewInstanceBinding(categories);
            // As above, this switches the application's shared parameter file to pathName until it
            // is set again.
            uiApp.Application.SharedParametersFilename = pathName;
            DefinitionFile definitionFile = uiApp.Application.OpenSharedParameterFile();

            DefinitionGroup defineGroup = null;
            defineGroup = definitionFile.Groups.get_Item(gropeName);
            if (defineGroup == null)
            {
                defineGroup = definitionFile.Groups.Create(gropeName);
            }
            Definition defFire = null;
            BindingMap bindingMap = uiApp.ActiveUIDocument.Document.ParameterBindings;
            foreach (string str in listStr)
            {
                defFire = defineGroup.Definitions.get_Item(str);
                if (defFire == null)
                {
                    defFire = UnifiedModified.GetDefinition(defineGroup, str, ParameterType.Text, visible, true);
                }

                if (false == bindingMap.Contains(defFire))
                {
                    if (paramGroup == BuiltInParameterGroup.INVALID)
                    {
                        isSucceed = bindingMap.Insert(defFire, instanceBinding);
                    }
                    else
                    {
                        isSucceed = bindingMap.Insert(defFire, instanceBinding, paramGroup);
                    }
                }
                else if (paramGroup == BuiltInParameterGroup.INVALID)
                {
                    isSucceed = bindingMap.ReInsert(defFire, instanceBinding);
                }
                else
                {
                    isSucceed = bindingMap.ReInsert(defFire, instanceBinding, paramGroup);
                }

                if (!isSucceed)
                {
                    break;
                }
            }
            return isSucceed;
        }

        /// <summary>
        /// 添加实例共享参数
        /// </summary>
        /// <returns></returns>
        public static bool SetInstanceParameter(UIApplication uiApp, string pathName, string gropeName, string paraName, BuiltInCategory builtInCategory, bool visible)
        {
            // Single-name form of the overloads above: one Text definition is created if missing
            // and bound to one category with the default parameter group, and that one binding's
            // result is returned.
            bool isSucceed = false;

            CategorySet catSet = uiApp.Application.Create.NewCategorySet();
            Category category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(builtInCategory);
            catSet.Insert(category);
            InstanceBinding instance = null;
            instance = uiApp.Application.Create.NewInstanceBinding(catSet);
            uiApp.Application.SharedParametersFilename = pathName;
            DefinitionFile DefinitionFile = uiApp.Application.OpenSharedParameterFile();

            DefinitionGroup defineGroup = null;
            defineGroup = DefinitionFile.Groups.get_Item(gropeName);
            if (defineGroup == null)
            {
                defineGroup = DefinitionFile.Groups.Create(gropeName);
            }
            Definition defFire = null;
            defFire = defineGroup.Definitions.get_Item(paraName);
            if (defFire == null)
            {
                defFire = UnifiedModified.GetDefinition(defineGroup, paraName, ParameterType.Text, visible, true);
            }

            BindingMap bindMap = uiApp.ActiveUIDocument.Document.ParameterBindings;
            // ReInsert on an already bound definition replaces its existing binding with this
            // single-category one.
            if (false == bindMap.Contains(defFire))
            {
                isSucceed = bindMap.Insert(defFire, instance);
            }
            else
            {
                isSucceed = bindMap.ReInsert(defFire, instance);
            }
            return isSucceed;
        }

        /// <summary>
        /// 以内置类别建立类别集合
        /// </summary>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        public static CategorySet GetBDCategorySet(UIApplication uiApp, BuiltInCategory builtInCategory)
        {
            // Builds a one-member category set from the active UI document; the result suits
            // CreatElemBinding or the category-set overload of SetInstanceParameter.
            CategorySet catSet = uiApp.Application.Create.NewCategorySet();
            Category category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(builtInCategory);
            catSet.Insert(category);
            return catSet;
        }

        /// <summary>
        /// ElementBinding
        /// </summary>
        /// <param name="categorySet"></param>
        /// <param name="bindType"></param>
        /// <returns></returns>
        public static ElementBinding CreatElemBinding(UIApplication uiApp, CategorySet categorySet, string bindType)
        {
            ElementBinding elemBinding = null;
            // A null set yields a null binding; a bindType equal to neither TypeOrInstance.类型 nor
            // TypeOrInstance.实例 also returns null, so callers must check the result.
            if (null == categorySet)
            {
                return null;
            }
            if (bindType == TypeOrInstance.类型)
            {
                elemBinding = uiApp.Application.Create.NewTypeBinding(categorySet);
            }
            else if (bindType == TypeOrInstance.实例)
            {
                elemBinding = uiApp.Application.Create.NewInstanceBinding(categorySet);
            }
            return elemBinding;
        }

        /// <summary>
        /// 打开共享参数文件
        /// </summary>
        /// <param name="shareFilePath"></param>
        /// <returns></returns>
        public static DefinitionFile OpenShareParamFile(UIApplication uiApp, string shareFilePath)
        {
            DefinitionFile defineFile = null;
            // Returns null when the path is empty or the file does not exist; otherwise the
            // application's shared parameter file is switched to this path before opening, which
            // also affects later OpenSharedParameterFile calls elsewhere.
            if (File.Exists(shareFilePath) && shareFilePath.Length > 0)
            {
                uiApp.Application.SharedParametersFilename = shareFilePath;
                defineFile = uiApp.Application.OpenSharedParameterFile();
            }

            return defineFile;
        }

        /// <summary>
        /// 添加共享参数类型
        /// </summary>
        /// <param name="defineFile"></param>
        /// <param name="groupName"></param>
        /// <param name="listParamName"></param>
        /// <param name="elemBinding"></param>
        /// <param name="bgp"></param>
        /// <returns></returns>
        public static bool SetShareParameter(UIApplication uiApp, DefinitionFile defineFile,
            string groupName, List<string> listParamName, ElementBinding elemBinding, BuiltInParameterGroup bgp)
        {
            // Expects a file from OpenShareParamFile and a binding from CreatElemBinding; stays
            // false for an empty name list.
            bool isInsertParam = false;
            DefinitionGroup defGroup = null;
            defGroup = defineFile.Groups.get_Item(groupName);
            if (defGroup == null)
            {
                defGroup = defineFile.Groups.Create(groupName);
            }

            Definition pd = null;
            foreach (var item in listParamName)
            {
                pd = defGroup.Definitions.get_Item(item);
                if (pd == null)
                {
                    // Missing definitions are created as visible Text parameters, whatever kind of
                    // binding is supplied.
                    pd = UnifiedModified.GetDefinition(defGroup, item, ParameterType.Text, true, true);
                }
                // Unlike SetInstanceParameter, this always calls Insert with the given group and
                // never ReInsert; the loop stops at the first false, and the method returns the
                // last result.
                isInsertParam = uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(pd, elemBinding, bgp);
                if (!isInsertParam)
                {
                    break;
                }
            }
            return isInsertParam;
        }

        /// <summary>
        /// 判断体量的边界是否与房间匹配
        /// </summary>
        /// <param name="space"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsEqualBoundary(Space space, Room room)
        {
            // A null space or room returns false before any geometry is read.
            bool isEqualBoundary = false;
            if (space == null || room == null)
            {
                return isEqualBoundary;
            }

            IList<IList<Autodesk.Revit.DB.BoundarySegment>> roomBoundary = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            IList<IList<BoundarySegment>> spaceBoundary = space.GetBoundarySegments(new SpatialElementBoundaryOptions());
            Curve roomCurve = null;
            Curve spaceCurve = null;
            // Each pair of loops keeps only the curve of the last segment visited: roomCurve is
            // filled from the space's boundary and spaceCurve from the room's. Only those two
            // curves are compared below.
            foreach (IList<BoundarySegment> bounds in spaceBoundary)
            {
                foreach (BoundarySegment bound in bounds)
                {
                    roomCurve = UnifiedModified.GetBoundarySegmentCurve(bound);
                }
            }

            foreach (IList<BoundarySegment> bounds in roomBoundary)
            {
                foreach (BoundarySegment bound in bounds)
                {
                    spaceCurve = UnifiedModified.GetBoundarySegmentCurve(bound);
                }
            }
            isEqualBoundary = false;
            // The curves match when their endpoints coincide within tolerance in the same order or
            // in reversed order; a segment from (0,0,0) to (5,0,0) matches one from (5,0,0) to
            // (0,0,0).
            if (roomCurve.GetHYEndPoint(0).IsAlmostEqualTo(spaceCurve.GetHYEndPoint(0)))
            {
                if (roomCurve.GetHYEndPoint(1).IsAlmostEqualTo(spaceCurve.GetHYEndPoint(1)))
                {
                    isEqualBoundary = true;
                }
            }
            else if (roomCurve.GetHYEndPoint(0).IsAlmostEqualTo(spaceCurve.GetHYEndPoint(1))
                  && roomCurve.GetHYEndPoint(1).IsAlmostEqualTo(spaceCurve.GetHYEndPoint(0)))
            {
                isEqualBoundary = true;
            }
            return isEqualBoundary;
        }

        /// <summary>
        /// 删除组
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <param name="paraName"></param>
        public static void DeleteDLGroups(Document doc, Element elem, string paraName, bool isPipe)
        {
            // The detail groups are collected before the parameter is checked, and nothing is
            // deleted when the parameter is missing or has no value.
            var para = elem.GetParameter(paraName);
            List<Element> elemList = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);
            if (para != null && para.HasValue)
            {
                // The parameter holds group element ids joined by '|', as 009's writers join them.
                // For example, "1203|1207" lists two groups to delete.
                var grs = para.AsString().Split('|').ToList();
                // Ids are compared as ElementId.ToString text, so a piece must equal the group's
                // integer id exactly; pieces matching no detail group are ignored.
                foreach (var item in elemList)
                {
                    if (grs.Contains(item.Id.ToString()))
                    {
                        doc.DeleteElement(item);
                    }
                }
            }
        }

        /// <summary>
        /// 删除组
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <param name="paraName"></param>
        /// <param name="groupPara"></param>
        public static void DeleteDLGroups(Document doc, Element elem, string paraName, string groupPara)
        {
            // Deletion here needs a two-way link: the element's parameter lists the group's id,
            // and the group's own groupPara parameter lists the element's id, both separated by
            // '*'.
            var para = elem.GetParameter(paraName);
            List<Element> elemList = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);
            if (para != null && para.HasValue)
            {
                var grs = para.AsString().Split('*').ToList();
                foreach (var item in elemList)
                {
                    if (grs.Contains(item.Id.ToString()))
                    {
                        // For element 501 holding "1203*1207", group 1203 whose groupPara is
                        // "501*502" is deleted, while group 1207 whose groupPara is "600" is kept.
                        var gs = item.GetParameter(groupPara).AsString().Split('*').ToList();
                        if (gs.Contains(elem.Id.ToString()))
                        {
                            doc.DeleteElement(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 删除组
        /// </summary>
        /// <param name="doc"></param>
        public static void DeleteDLGroups(Document doc, Element elem, string paraName)
        {
            // Unlike the overloads above, no value check guards this loop; the parameter text is
            // read once per group, and a null string skips every group.
            var para = elem.GetParameter(paraName);
            List<Element> elemList = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);

            foreach (var item in elemList)
            {
                var paraString = para.AsString();
                // The match is a substring test on the whole parameter text rather than a split
                // into separate ids.
                if (paraString != null && paraString.Contains(item.Id.ToString()))
                {
                    doc.DeleteElement(item);
                }
            }
        }

        /// <summary>
        /// 获取当前链接文件的路径名称集合
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<string> GetLinkFilePaths(Document doc)
        {
            // Walks every external file reference in the document and keeps only those of type
            // RevitLink, returning each link's absolute path converted to its user-visible form.
            HYDocument document = new HYDocument(doc);
            List<string> loadedModelName = new List<string>();
            foreach (ElementId id in ExternalFileUtils.GetAllExternalFileReferences(doc))
            {
                if (document.GetElement(id).IsExternalFileReference())
                {
                    ExternalFileReference reference = document.GetElement(id).GetExternalFileReference();
                    if (ExternalFileReferenceType.RevitLink == reference.ExternalFileReferenceType)
                    {
                        loadedModelName.Add(ModelPathUtils.ConvertModelPathToUserVisiblePath(reference.GetAbsolutePath()));
                    }
                }
            }

            return loadedModelName;
        }

        #region 修改原有墙厚度
        /// <summary>
        /// 修改原有墙厚度
        /// </summary>
        /// <param name="wallType"></param>
        /// <param name="dWidth"></param>
        /// <param name="doc"></param>
        public static void AddWallThickness(Document doc, WallType wallType, double dWidth)
        {
            // Same transaction, clamping and fallback layer as ChangeThickness, except that dWidth
            // is added to each structure layer instead of replacing its width.
            Transaction t = new Transaction(doc, "change Wall thickness");
            try
            {
                t.Start();

                // The 5 mm floor also applies to zero or negative input, so this method can only
                // thicken the wall type.
                if (dWidth < 5)
                {
                    dWidth = 5;
                }

                CompoundStructure compoundStructure = wallType.GetCompoundStructure();

                IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
                bool isExistSructLayer = false;
                foreach (CompoundStructureLayer layer in layers)
                {
                    //寻找结构层
                    if (layer.Function == MaterialFunctionAssignment.Structure)
                    {
                        isExistSructLayer = true;
                        // For a 200 mm structure layer (about 0.656 ft) and dWidth 50, the new
                        // width is 0.656 + 0.164, about 0.820 ft, that is 250 mm.
                        layer.Width = layer.Width + dWidth / 304.8;
                    }
                }

                if (!isExistSructLayer)
                {
                    CompoundStructureLayer newLayer = new CompoundStructureLayer();
                    newLayer.Function = MaterialFunctionAssignment.Structure;
                    FilteredElementCollector materialFEC = new FilteredElementCollector(doc);
                    materialFEC.OfClass(typeof(Material));
                    var materialFEI = materialFEC.GetElementIterator();
                    materialFEI.Reset();
                    while (materialFEI.MoveNext())
                    {
                        Material material = materialFEI.Current as Material;
                        if (material.Name.Contains("晕"))
                        {
                            newLayer.MaterialId = material.Id;
                            break;
                        }
                    }
                    newLayer.Width = dWidth / 304.8;
                    layers.Insert(0, newLayer);
                }
                compoundStructure.SetLayers(layers);
                wallType.SetCompoundStructure(compoundStructure);

                t.Commit();
            }
            catch (Exception e)
            {
                t.RollBack();
                throw e;
            }
        }
        #endregion

        /// <summary>
        /// 在指定墙类型中添加新的墙胖度层
        /// </summary>
        /// <param name="wallType">要改变的墙类型</param>
        /// <param name="layerThick">要增加的厚度</param>
        /// <param name="materialFEI">所有材质迭代器</param>
        public static void SetWallLayerThick(WallType wallType, double layerThick, FilteredElementIterator materialFEI)
        {
            // Works like AddWallThickness but opens no transaction, so the caller must already
            // have one open on the wall type's document; the 5 mm floor is applied before any
            // structure is read.
            if (layerThick < 5)
            {
                layerThick = 5;
            }
            try
            {
                //获取墙类型的复合结构
                CompoundStructure compoundStructure = wallType.GetCompoundStructure();

                IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
                bool isExistSructLayer = false;
                foreach (CompoundStructureLayer layer in layers)
                {
                    //寻找结构层
                    if (layer.Function == MaterialFunctionAssignment.Structure)
                    {
                        isExistSructLayer = true;
                        layer.Width = layer.Width + layerThick / 304.8;
                    }
                }

                if (!isExistSructLayer)
                {
                    CompoundStructureLayer newLayer = new CompoundStructureLayer();
                    newLayer.Function = MaterialFunctionAssignment.Structure;
                    // Reset rewinds the caller's iterator, so one iterator from GetAllMaterial can
                    // serve many wall types; the first material whose name contains "混凝土" is
                    // chosen, and none leaves MaterialId unset.
                    materialFEI.Reset();
                    while (materialFEI.MoveNext())
                    {
                        Material material = materialFEI.Current as Material;
                        if (material.Name.Contains("混凝土"))
                        {
                            newLayer.MaterialId = material.Id;
                            break;
                        }
                    }
                    newLayer.Width = layerThick / 304.8;
                    layers.Insert(0, newLayer);
                }
                compoundStructure.SetLayers(layers);
                wallType.SetCompoundStructure(compoundStructure);
            }
            catch (Exception)
            {
                // The bare throw keeps the original stack trace; no rollback happens here because
                // the transaction belongs to the caller.
                throw;
            }
        }

        /// <summary>
        /// 获取文档中的所有材质
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static FilteredElementIterator GetAllMaterial(Document doc)
        {
            // Collects every Material in the document into an iterator meant for
            // SetWallLayerThick, which rewinds it before each search.
            FilteredElementCollector materialFEC = new FilteredElementCollector(doc);
            materialFEC.OfClass(typeof(Material));
            return materialFEC.GetElementIterator();
        }

        /// <summary>
        /// 获取墙族类型的厚度
        /// </summary>
        /// <param name="wType"></param>
        /// <returns></returns>
        public static List<double> GetWTLayerThick(WallType wType)
        {
            List<double> wallLayerW = new List<double>();
            CompoundStructure compoundStructure = wType.GetCompoundStructure();
            IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
            foreach (CompoundStructureLayer layer in layers)
            {
                // Widths come back in millimetres, in the compound structure's layer order; a
                // layer of 0.5 ft reads as 152.4.
                wallLayerW.Add(layer.Width * 304.8);
            }
            return wallLayerW;
        }

        /// <summary>
        /// 获取风口连接件的形状
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static string GetConnectorSharpName(Connector conn)
        {
            string connectorSharpName = "";
            // Each branch accepts either a ConnectorProfileType value or a ConnectorSharp value; a
            // shape matching no branch leaves an empty string, which differs from "Error".
            if (conn.Shape == ConnectorProfileType.Rectangular || conn.Shape == ConnectorSharp.Rect)
            {
                connectorSharpName = "FL_Rect";
            }
            else if (conn.Shape == ConnectorProfileType.Round || conn.Shape == ConnectorSharp.Round)
            {
                connectorSharpName = "FL_Circul";
            }

            else if (conn.Shape == ConnectorProfileType.Oval || conn.Shape == ConnectorSharp.Oval)
            {
                connectorSharpName = "FL_Oval";
            }
            else if (conn.Shape == ConnectorProfileType.Invalid || conn.Shape == ConnectorSharp.Invalid)
            {
                connectorSharpName = "Error";
            }
            return connectorSharpName;
        }

        /// <summary>
        /// 返回当前视图的缩放比例
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static int GetViewPlanScale(Document doc)
        {
            // Returns -1 unless the active view is a plan or 3D view; otherwise VIEW_SCALE gives
            // the scale denominator, for example 100 for a 1:100 view.
            int scale = -1;
            if (doc.ActiveView is ViewPlan)
            {
                scale = (doc.ActiveView as ViewPlan).get_Parameter(BuiltInParameter.VIEW_SCALE).AsInteger();
            }
            else if (doc.ActiveView is View3D)
            {
                scale = (doc.ActiveView as View3D).get_Parameter(BuiltInParameter.VIEW_SCALE).AsInteger();
            }
            return scale;
        }

        /// <summary>
        /// 检查名称为name的参照平面在项目中是否存在
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool CheckReferencePlaneName(Document doc, string name)
        {
            // Searches the OST_CLines category and returns on the first ReferencePlane whose name
            // is exactly equal; other elements in that category are skipped.
            foreach (var item in HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_CLines))
            {
                if (item is ReferencePlane && (item as ReferencePlane).Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取布线的交叉口中点
        /// </summary>
        /// <param name="elemList"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        public static List<XYZ> GetLayGridXYZList(IList<Element> elemList, double offSet)
        {
            // Intersects every curve-based element with every other one, so each crossing is found
            // twice, once from each side; elements without a LocationCurve are skipped both as
            // outer and inner element.
            List<XYZ> lisXYZ = new List<XYZ>();
            foreach (var elem in elemList)
            {
                if (elem.Location is LocationCurve)
                {
                    var line = new HYCurve((elem.Location as LocationCurve).Curve);
                    foreach (var elem1 in elemList)
                    {
                        if (elem.Id.IntegerValue != elem1.Id.IntegerValue && elem1.Location is LocationCurve)
                        {
                            var loc = elem1.Location as LocationCurve;
                            // IntersectionPoint from the HYCurve wrapper yields null when the two
                            // curves do not meet, and that pair is skipped.
                            var p = line.IntersectionPoint(loc.Curve);
                            if (p != null)
                            {
                                // Z is replaced by offSet, so crossings at the same plan position
                                // but different heights collapse to one point; two lines crossing
                                // at (10, 5, 0) with offSet 3 give (10, 5, 3).
                                var p1 = new XYZ(p.X, p.Y, offSet);
                                if (lisXYZ.Count < 1)
                                {
                                    lisXYZ.Add(p1);
                                }
                                else
                                {
                                    // A point is added only if no stored point is almost equal to
                                    // it, which drops the second hit of each pair and any other
                                    // repeats within tolerance.
                                    bool isExist = false;
                                    foreach (var item in lisXYZ)
                                    {
                                        if (p1.IsAlmostEqualTo(item))
                                        {
                                            isExist = true;
                                            break;
                                        }
                                    }
                                    if (!isExist)
                                    {
                                        lisXYZ.Add(p1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return lisXYZ;
        }
    }
}
