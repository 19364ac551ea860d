/*
 * Extension methods and helpers that let the system-diagram code reach the current Revit session,
 * read MEP element sizes and systems, and draw labelled detail geometry into drafting views.
 * Everything that reads the session goes through the static CommandData property, so it must be
 * assigned before UIApplication, UIDocument or Document are read. MEP systems are found by runtime
 * type as piping or mechanical systems, and their elements are collected from the current document
 * or from linked documents with a matching system name and type. Text drawing builds or reuses a
 * TextNoteType, places a TextNote relative to a direction vector and rotates it into line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.HVAC;
using Assist;

namespace SystemDiagramNew.Utils
{
    /// <summary>
    /// 存放Revit相关的辅助方法
    /// </summary>
    public static class RevitUtils
    {
        /// <summary>
        /// Text height in millimetres; CreateTextNoteType converts it to feet and CreateTextNote
        /// uses it to estimate label width.
        /// </summary>
        public const double TextHeight = 2.5;
        /// <summary>
        /// Width-to-height ratio, written to TEXT_WIDTH_SCALE and used as the per-character width
        /// factor in CreateTextNote.
        /// </summary>
        public const double TextWidthFactor = 0.7;
        /// <summary>
        /// Font name written to TEXT_FONT and appended to the generated TextNoteType name.
        /// </summary>
        public const string TextName = "宋体";

        #region Revit环境相关方法
        /// <summary>
        /// Revit的命令数据，插件启动时预先初始化
        /// </summary>
        public static ExternalCommandData CommandData { get; set; } = null;
        /// <summary>
        /// Revit的UI应用对象
        /// </summary>
        public static UIApplication UIApplication
        {
            // Each of the three session properties reads through CommandData, so a null
            // CommandData, or no active document for the last two, makes them throw
            // NullReferenceException.
            get { return RevitUtils.CommandData.Application; }
        }

        /// <summary>
        /// Revit的活动文档
        /// </summary>
        public static UIDocument UIDocument
        {
            get { return RevitUtils.UIApplication.ActiveUIDocument; }
        }

        /// <summary>
        /// Revit当前文档对象
        /// </summary>
        public static Document Document
        {
            get { return RevitUtils.UIDocument.Document; }
        }

        /// <summary>
        /// 将元素集合转换为元素枚举集合
        /// </summary>
        /// <param name="elements">元素集合</param>
        /// <returns></returns>
        public static IEnumerable<Element> ToEnumerable(this ElementSet elements)
        {
            // A null set gives an empty sequence instead of throwing, and OfType drops any entry
            // that is not an Element.
            if (elements != null)
            {
                return elements.OfType<Element>();
            }

            return Enumerable.Empty<Element>();
        }

        public static bool IsPressurePiping(this MEPSystem mepSystem)
        {
            // Every system that is not a piping system counts as pressure piping, duct systems
            // included. Among piping systems every type but the gravity Sanitary type counts.
            return !(mepSystem is PipingSystem) || (mepSystem as PipingSystem).SystemType != PipeSystemType.Sanitary;
        }

        /// <summary>
        /// 按名称查找填充图案
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static FillPatternElement FindFillPatternElement(this Document doc, string name)
        {
            // The match is ordinal and case-sensitive on the whole name; null is returned when no
            // pattern has that exact name.
            return doc.GetElements<FillPatternElement>().FirstOrDefault(d => string.CompareOrdinal(d.Name, name) == 0);
        }

        /// <summary>
        /// 设置实体参数的值
        /// </summary>
        /// <param name="element">目标元素</param>
        /// <param name="builtInParameter">目标参数</param>
        /// <returns>成功为true，失败为false</returns>
        public static bool Set(this Element element, BuiltInParameter builtInParameter, string value)
        {
            var param = element.get_Parameter(builtInParameter);
            // False means the element has no such parameter; otherwise the result is whatever
            // Parameter.Set reports for this value. The int, double and ElementId overloads below
            // follow the same rule.
            return param != null && param.Set(value);
        }

        public static bool Set(this Element element, BuiltInParameter builtInParameter, int value)
        {
            var param = element.get_Parameter(builtInParameter);
            return param != null && param.Set(value);
        }

        public static bool Set(this Element element, BuiltInParameter builtInParameter, double value)
        {
            var param = element.get_Parameter(builtInParameter);
            return param != null && param.Set(value);
        }

        public static bool Set(this Element element, BuiltInParameter builtInParameter, ElementId value)
        {
            var param = element.get_Parameter(builtInParameter);
            return param != null && param.Set(value);
        }


        /// <summary>
        /// 获得管道的直径（单位mm）
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public static int GetDiameter(this Pipe pipe)
        {
            var param = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            // A pipe without a diameter parameter reports 0 rather than throwing.
            if (param == null)
            {
                return 0;
            }
            return GetParameterMMValue(param);
        }

        /// <summary>
        /// 获取矩形风管尺寸
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static Size GetSize(this Duct duct)
        {
            var widthParam = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            var heightParam = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            // Size.Width holds the duct width and Size.Height the duct height. A missing
            // parameter gives 0.
            return new Size(RevitUtils.GetParameterMMValue(widthParam), RevitUtils.GetParameterMMValue(heightParam));
        }

        /// <summary>
        /// 获取参数值（单位：mm）
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int GetParameterMMValue(Parameter param)
        {
            if (param == null)
            {
                return 0;
            }

            // A parameter shown in millimetres is read from its display string, so the result
            // matches what the user sees.
            if (param.DisplayUnitType == DisplayUnitType.DUT_MILLIMETERS)
            {
                // TrimEnd takes the characters of "mm" as a set, so every trailing 'm' is removed.
                // For example, "150 mm" becomes "150 " and then "150". A display string with a
                // decimal part, such as "12.5", does not parse as int, and TryParse leaves 0.
                var strValue = param.AsValueString().ToLower().Trim().TrimEnd("mm".ToCharArray()).Trim();
                int value = 0;
                int.TryParse(strValue, out value);
                return value;
            }
            else
            {
                // Other display units fall back to the raw internal value, converted the same way
                // as FeettoMM. Convert.ToInt32 rounds half to even, so 12.5 gives 12 and 13.5
                // gives 14.
                return System.Convert.ToInt32(UnitConvert.LengthToInternal(param.AsDouble()) * 1000);
            }
        }

        /// <summary>
        /// 获得管道的起始点和终点
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        public static bool GetPoints(this MEPCurve curve, out XYZ startPoint, out XYZ endPoint)
        {
            startPoint = null;
            endPoint = null;
            // Point-based elements have no LocationCurve; both points stay null and false tells
            // the caller not to use them.
            if (!(curve.Location is LocationCurve))
            {
                return false;
            }
            startPoint = (curve.Location as LocationCurve).Curve.GetHYEndPoint(0);
            endPoint = (curve.Location as LocationCurve).Curve.GetHYEndPoint(1);
            return true;
        }

        #endregion

        #region 数据转换

        /// <summary>
        /// 毫米转换为英尺
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        public static double MMtoFeet(this double mm)
        {
            // Divides by 1000 to get metres before handing the value to UnitConvert.LengthToStd;
            // FeettoMM does the same steps in reverse order.
            return UnitConvert.LengthToStd(mm / 1000);
        }

        public static double FeettoMM(this double ft)
        {
            return UnitConvert.LengthToInternal(ft) * 1000;
        }

        public static int ToInt(this double value)
        {
            // This adds 0.05 and truncates, so only a fractional part of 0.95 or more rounds up.
            // For example, 12.96 gives (129.6 + 0.5) / 10 = 13.01, so 13, while 12.94 gives 12.99,
            // so 12. Negative values truncate toward zero.
            return (int)((value * 10 + 0.5) / 10);
        }

        #endregion

        #region 文档扩展

        /// <summary>
        /// 获得NewUIApplication对象对应的当前文档对象
        /// </summary>
        /// <param name="uiApp">NewUIApplication对象</param>
        /// <returns>当前文档对象</returns>
        public static Document GetDocument(this UIApplication uiApp)
        {
            // Throws NullReferenceException when no document is active, because ActiveUIDocument
            // is then null.
            return uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// 获得ExternalCommandData对应的当前文档对象
        /// </summary>
        /// <param name="cmdData">ExternalCommandData对象</param>
        /// <returns>当前文档对象</returns>
        public static Document GetDocument(this ExternalCommandData cmdData)
        {
            return GetDocument(cmdData.Application);
        }

        /// <summary>
        /// 判断文档中是否已经存在对应名称的放样视图
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="viewName"></param>
        /// <returns></returns>
        public static bool ContainsViewDrafting(this Document doc, string viewName)
        {
            // The comparison is exact and case-sensitive on the name that
            // RevitVersionFuncs.GetViewName returns.
            return doc.GetElements<ViewDrafting>().Any(d => RevitVersionFuncs.GetViewName(d) == viewName);
        }


        /// <summary>
        /// 获得放样视图浏览器中的视图
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="viewName">视图名称</param>
        /// <param name="viewScale">视图比例</param>
        /// <returns></returns>
        public static ViewDrafting CreateNewViewDrafting(this Document doc, ref string viewName, int viewScale = 100)
        {
            // names is a deferred query, so each Contains in the loop below enumerates the
            // document's drafting views again.
            var names = doc.GetElements<ViewDrafting>().Select(d => RevitVersionFuncs.GetViewName(d));
            // The loop keeps calling Upgrade until the name is unused. The caller sees the final
            // name through the ref parameter, which can differ from the name passed in.
            while (names.Contains(viewName))
            {
                viewName = viewName.Upgrade();
            }

            // The method starts and commits its own transaction, so it must be called while no
            // other transaction is open on doc.
            using (Transaction trans = new Transaction(doc, "新建放样视图"))
            {
                trans.Start();
                View drawView = RevitViewExtension.CreateViewDrafting(doc);
                RevitVersionFuncs.SetViewName(ref drawView, viewName);
                ViewDrafting viewDrafting = drawView as ViewDrafting;
                viewDrafting.Scale = viewScale;
                // The crop box spans 100 by 100 internal units centred on the view origin.
                viewDrafting.CropBox = new BoundingBoxXYZ() { Min = new XYZ(-50, -50, 0), Max = new XYZ(50, 50, 0) };
                trans.Commit();
                return viewDrafting;
            }

        }


        #endregion

        #region 文档视图操作

        /// <summary>
        /// 设置活动视图
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="activeView"></param>
        public static void SetActiveView(this UIDocument uiDoc, View activeView)
        {
            // A null view leaves the current active view unchanged.
            if (activeView == null)
            {
                return;
            }

            uiDoc.ActiveView = activeView;
            uiDoc.RefreshActiveView();
        }

        /// <summary>
        /// 更新模型
        /// </summary>
        /// <param name="uiDoc"></param>
        public static void UpdateModel(this UIDocument uiDoc, bool autoJoin)
        {
            // Regeneration runs before AutoJoinElements so that joining works on updated geometry;
            // the refresh then shows the result. The UIApplication and ExternalCommandData
            // overloads below forward here through ActiveUIDocument.
            uiDoc.Document.Regenerate();
            if (autoJoin)
            {
                uiDoc.Document.AutoJoinElements();
            }
            uiDoc.RefreshActiveView();
        }

        public static void UpdateModel(this UIApplication uiApp, bool autoJoin)
        {
            uiApp.ActiveUIDocument.UpdateModel(autoJoin);
        }

        public static void UpdateModel(this ExternalCommandData cmdData, bool autoJoin)
        {
            cmdData.Application.UpdateModel(autoJoin);
        }

        public static List<Level> GetSortLevels(this Document doc, double bottomRange = double.MinValue, double topRange = double.MaxValue)
        {
            // Both bounds are inclusive and compare Level.Elevation; the defaults let every level
            // through. The filtered list is then ordered by TypeDefinition.LevelComparer.
            List<Level> levels = new FilteredElementCollector(doc).OfClass(typeof(Level)).ToElements().Cast<Level>().Where(l => l.Elevation >= bottomRange && l.Elevation <= topRange).ToList();
            levels.Sort(new TypeDefinition.LevelComparer());
            return levels;
        }

        public static Level GetCurrentLevel(this UIDocument uiDoc)
        {
            // Returns the active view's GenLevel, which is null for views such as drafting views
            // that have no associated level.
            return uiDoc.ActiveView.GenLevel;
        }

        public static Level GetCurrentLevel(this ExternalCommandData cmdData)
        {
            return cmdData.Application.ActiveUIDocument.GetCurrentLevel();
        }

        public static Level GetLevel(this Element element)
        {
            // MEP curves report their ReferenceLevel; any other element goes through GetHYLevel.
            var mepCurve = element as MEPCurve;
            if (mepCurve == null)
            {
                return element.GetHYLevel();
            }
            return mepCurve.ReferenceLevel;
        }
        #endregion

        #region MEP系统

        /// <summary>
        /// 获得MEP系统的显示名称
        /// 例如：机械送风
        /// </summary>
        /// <returns></returns>
        public static string GetShowName(this MEPSystem mepSystem)
        {
            // A null system gives an empty string, so callers can concatenate the result without a
            // null check.
            if (mepSystem == null)
            {
                return "";
            }

            try
            {
                // SYMBOL_ID_PARAM holds the id of the system's type element; resolving it gives
                // the MEPSystemType whose name forms the first part of the label.
                ElementId elementId = mepSystem.GetParameter(BuiltInParameter.SYMBOL_ID_PARAM).AsElementId();
                MEPSystemType mepSystemType = mepSystem.Document.GetElementById(elementId) as MEPSystemType;
                // With a type named "送风" and a system named "SA 1", the result is "送风系统（SA 1）". If
                // the id does not resolve to an MEPSystemType, only the system name is returned.
                return mepSystemType == null ? mepSystem.Name : string.Format("{0}系统（{1}）", mepSystemType.Name, mepSystem.Name);
            }
            catch
            {
                // Any exception while reading the type, such as a missing parameter, falls back to
                // the plain system name.
                return mepSystem.Name;
            }
        }

        /// <summary>
        /// 找出链接模型中所有给出类型的水系统
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="systemName"></param>
        /// <param name="systemType"></param>
        /// <returns></returns>
        public static IEnumerable<Autodesk.Revit.DB.Plumbing.PipingSystem> GetPipingSystems(this Document doc, string systemName, PipeSystemType systemType)
        {

            // Name and SystemType must both match exactly; the result is deferred and filters only
            // when enumerated.
            return doc.GetElements<Autodesk.Revit.DB.Plumbing.PipingSystem>().Where(d => d.Name == systemName && d.SystemType == systemType);
        }

        /// <summary>
        /// 找出链接模型中所有给出类型的风系统
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="systemName"></param>
        /// <param name="systemType"></param>
        /// <returns></returns>
        public static IEnumerable<Autodesk.Revit.DB.Mechanical.MechanicalSystem> GetMechanicalSystems(this Document doc, string systemName, DuctSystemType systemType)
        {
            // Same exact name-and-type filter as GetPipingSystems, applied to duct systems.
            return doc.GetElements<Autodesk.Revit.DB.Mechanical.MechanicalSystem>().Where(d => d.Name == systemName && d.SystemType == systemType);
        }

        /// <summary>
        /// 获得MEP系统的系统类型
        /// </summary>
        /// <param name="mepSystem"></param>
        /// <returns></returns>
        public static MEPSystemClassification GetSystemClass(this MEPSystem mepSystem)
        {
            // The casts rely on the numeric values of PipeSystemType and DuctSystemType lining up
            // with MEPSystemClassification.
            if (mepSystem is Autodesk.Revit.DB.Plumbing.PipingSystem)
            {
                return (MEPSystemClassification)(mepSystem as Autodesk.Revit.DB.Plumbing.PipingSystem).SystemType;
            }

            if (mepSystem is Autodesk.Revit.DB.Mechanical.MechanicalSystem)
            {
                return (MEPSystemClassification)(mepSystem as Autodesk.Revit.DB.Mechanical.MechanicalSystem).SystemType;
            }

            // Electrical and other system kinds are reported as undefined instead of throwing.
            return MEPSystemClassification.UndefinedSystemClassification;
        }

        #endregion

        #region MEP系统相关方法拓展
        public static IEnumerable<Element> GetAllElements(this PipingSystem pipingSystem)
        {
            if (pipingSystem != null)
            {
                // Elements holds the members attached to the system and PipingNetwork holds the
                // pipes and fittings. The result is both sequences joined without removing
                // duplicates.
                return pipingSystem.Elements.OfType<Element>().Concat(pipingSystem.PipingNetwork.OfType<Element>());
            }

            return Enumerable.Empty<Element>();
        }

        public static IEnumerable<Element> GetAllElements(this MechanicalSystem mechanicalSystem)
        {
            if (mechanicalSystem != null)
            {
                return mechanicalSystem.Elements.OfType<Element>().Concat(mechanicalSystem.DuctNetwork.OfType<Element>());
            }

            return Enumerable.Empty<Element>();
        }

        public static IEnumerable<Element> GetAllElements(this MEPSystem mepSystem)
        {
            // Dispatch is on runtime type, so an MEPSystem reference still reaches the piping or
            // duct overload; any other kind yields an empty sequence.
            if (mepSystem is PipingSystem)
            {
                return (mepSystem as PipingSystem).GetAllElements();
            }
            else if (mepSystem is MechanicalSystem)
            {
                return (mepSystem as MechanicalSystem).GetAllElements();
            }

            return Enumerable.Empty<Element>();
        }

        /// <summary>
        /// 找出链接模型中与链接模型中的系统的系统名称和类型相同的系统
        /// </summary>
        /// <param name="mepSystemInCurdocument"></param>
        /// <returns></returns>
        public static IEnumerable<Element> GetAllSystemElementsInLinkDocuments(this MEPSystem mepSystemInCurdocument)
        {
            if (mepSystemInCurdocument == null)
            {
                return Enumerable.Empty<Element>();
            }

            // Dispatches to the typed static overload below, because those overloads are not
            // extension methods.
            if (mepSystemInCurdocument is PipingSystem)
            {
                return GetAllSystemElementsInLinkDocuments(mepSystemInCurdocument as PipingSystem);
            }
            else if (mepSystemInCurdocument is MechanicalSystem)
            {
                return GetAllSystemElementsInLinkDocuments(mepSystemInCurdocument as MechanicalSystem);
            }

            return Enumerable.Empty<Element>();
        }

        /// <summary>
        /// 找出链接模型中与链接模型中的系统的系统名称和类型相同的系统
        /// </summary>
        /// <param name="mepSystemInCurdocument"></param>
        /// <returns></returns>
        public static IEnumerable<Element> GetAllSystemElementsInLinkDocuments(PipingSystem mepSystemInCurdocument)
        {
            IEnumerable<Element> ret = Enumerable.Empty<Element>();
            if (mepSystemInCurdocument == null)
            {
                return ret;
            }

            Document document = mepSystemInCurdocument.Document;
            if (document == null)
            {
                return ret;
            }

            // Only the existence check runs now; the linked documents themselves are searched when
            // the returned sequence is enumerated.
            IEnumerable<LinkedDocument> linkedDocuments = RevitUtility.GetLinkedDocuments(document);
            if ((linkedDocuments == null) || (!linkedDocuments.Any()))
            {
                return ret;
            }

            // For each linked document, finds systems whose name and PipeSystemType equal those of
            // the system in the current document. Several systems in one link, or matches in
            // several links, all contribute.
            var systems = from linkedDocument in linkedDocuments
                          from sys in linkedDocument.Document.GetPipingSystems(mepSystemInCurdocument.Name, mepSystemInCurdocument.SystemType)
                          select new
                          {
                              LinkedDocument = linkedDocument,
                              System = sys
                          };
            // Flattens every matched system into its elements; the document and system are carried
            // along but only the element is returned.
            var pipeSystems = from system in systems
                              from element in system.System.GetAllElements()
                              select new
                              {
                                  LinkedDocument = system.LinkedDocument,
                                  System = system.System,
                                  Element = element
                              };

            // The returned elements belong to the linked documents, so their ids and Document
            // differ from the current model's.
            return from pipeSystem in pipeSystems
                   where pipeSystem.Element != null
                   select pipeSystem.Element;

        }

        /// <summary>
        /// 找出链接模型中与链接模型中的系统的系统名称和类型相同的系统
        /// </summary>
        /// <param name="mepSystemInCurdocument"></param>
        /// <returns></returns>
        public static IEnumerable<Element> GetAllSystemElementsInLinkDocuments(MechanicalSystem mepSystemInCurdocument)
        {
            IEnumerable<Element> ret = Enumerable.Empty<Element>();
            if (mepSystemInCurdocument == null)
            {
                return ret;
            }

            Document document = mepSystemInCurdocument.Document;
            if (document == null)
            {
                return ret;
            }

            // Same deferred lookup as the piping overload, matching linked systems on name and
            // DuctSystemType.
            IEnumerable<LinkedDocument> linkedDocuments = RevitUtility.GetLinkedDocuments(document);
            if ((linkedDocuments == null) || (!linkedDocuments.Any()))
            {
                return ret;
            }

            var systems = from linkedDocument in linkedDocuments
                          from sys in linkedDocument.Document.GetMechanicalSystems(mepSystemInCurdocument.Name, mepSystemInCurdocument.SystemType)
                          select new
                          {
                              LinkedDocument = linkedDocument,
                              System = sys
                          };
            var pipeSystems = from system in systems
                              from element in system.System.GetAllElements()
                              select new
                              {
                                  LinkedDocument = system.LinkedDocument,
                                  System = system.System,
                                  Element = element
                              };

            return from pipeSystem in pipeSystems
                   where pipeSystem.Element != null
                   select pipeSystem.Element;

        }

        #endregion

        #region 文字信息

        /// <summary>
        /// 等效于500 mm的英尺
        /// </summary>
        public static double MinPipeLength { get { return 500.0.MMtoFeet(); } }

        /// <summary>
        /// 创建TextNoteType,2.5高，0.7宽比
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static TextNoteType CreateTextNoteType(this Document document)
        {
            // Uses the class defaults: 2.5 mm height, 0.7 width factor and the TextName font.
            return CreateTextNoteType(document, TextHeight, TextWidthFactor, TextName);
        }

        /// <summary>
        /// 创建TextNoteType
        /// </summary>
        /// <param name="document"></param>
        /// <param name="textHeight"></param>
        /// <param name="widthFactor"></param>
        /// <param name="fontName"></param>
        /// <returns></returns>
        public static TextNoteType CreateTextNoteType(this Document document, double textHeight, double widthFactor, string fontName)
        {
            // Height is converted from millimetres to feet, while the width factor is a ratio and
            // is used unchanged.
            double size = textHeight.MMtoFeet();
            double factor = widthFactor;
            // For a height of 2.5 the name becomes "2.5mm_" followed by the font name; it is used
            // both to look up and to name the type.
            var name = textHeight.ToString() + "mm_" + fontName;
            var allTypes = document.GetElements<TextNoteType>();

            // A document with no text note types at all gives null, because there is nothing to
            // copy from.
            if (!allTypes.Any())
            {
                return null;
            }

            // If no type has the generated name, the first text type becomes the template and is
            // checked against the wanted size.
            var type = allTypes.FirstOrDefault(tt => tt.Name == name) ?? allTypes.First();

            if (type == null)
            {
                return null;
            }

            //判断字体高度
            var textSize = type.get_Parameter(BuiltInParameter.TEXT_SIZE);
            if (textSize == null)
            {
                return type;
            }
            var oldSize = textSize.AsDouble();

            //判断字宽比
            var widthScale = type.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE);
            if (widthScale == null)
            {
                return type;
            }
            var oldFactor = widthScale.AsDouble();

            // Height and width factor must both match within 0.001 for an existing type to be
            // reused as it is; otherwise a copy is made.
            if (TypeDefinition.Geometry.IsEqual(size, oldSize, 0.001) && TypeDefinition.Geometry.IsEqual(factor, oldFactor, 0.001))
            {
                return type;
            }

            //创建新的TextNoteType
            var target = type.Duplicate(name) as TextNoteType;

            // Duplicate and the Set calls below change the document, so the caller must already
            // have a transaction open.
            if (target == null)
            {
                return null;
            }

            //字高
            target.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(size);
            //字宽比
            target.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(factor);
            // Font, line spacing and background are set only on the newly created copy; a reused
            // type keeps its own values.
            target.get_Parameter(BuiltInParameter.TEXT_FONT).Set(fontName);
            //行间距
            target.get_Parameter(BuiltInParameter.LEADER_LINE_HEIGHT).Set(0.0);
            target.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);

            return target;
        }

        /// <summary>
        /// 获取英文字符长度和中文字符长度
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static double GetTextNoteLength(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            if (text.Length == 0)
            {
                return 0;
            }

            // ASCIIEncoding turns every non-ASCII character into '?' (byte 63), so each such
            // character counts as two units and each ASCII character as one. For example, "DN100管"
            // gives 5 + 2 = 7. A literal '?' also counts as two.
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            int length = 0;
            byte[] asciiBytes = asciiEncoding.GetBytes(text);
            foreach (byte code in asciiBytes)
            {
                if (code == 63)
                {
                    length += 2;
                }
                else
                {
                    length += 1;
                }
            }
            return length;
        }

        public static TextNote CreateTextNote(this View drawView, string text, XYZ ptTextCenter)
        {
            // Uses the X axis as the reading direction, giving horizontal text.
            return CreateTextNote(drawView, text, ptTextCenter, XYZ.BasisX);
        }

        public static TextNote CreateTextNote(this View drawView, string text, XYZ ptTextCenter, XYZ drawVec)
        {
            // Empty or null text creates nothing and returns null.
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            double size = MMtoFeet(TextHeight);
            // Width is estimated from the TextHeight and TextWidthFactor constants rather than the
            // user font applied later. For example, "DN100" gives 5 × 0.7 = 3.5 times the text
            // height.
            double width = text.GetTextNoteLength() * size * TextWidthFactor;
            XYZ xdir = TypeDefinition.Geometry.GetXY(drawVec);
            XYZ ydir = TypeDefinition.Geometry.GetPerpendicularVector(xdir);
            XYZ ptTextCenterXY = TypeDefinition.Geometry.GetXY(ptTextCenter);

            #region 不同的Revit版本的字高可能不同,需要根据字高和版本号进行调整对齐

            // The version is detected by substring, so any version string containing "2019" or
            // "2020" selects that branch.
            var versionNumber = drawView.Document.Application.VersionNumber;
            bool isRevit2019 = versionNumber.Contains("2019");
            bool isRevit2020 = versionNumber.Contains("2020");
            //Revit2020字宽较大，为了居中对齐需要调整文字宽度
            if (isRevit2020)
            {
                width *= 1.3;
            }

            // For versions other than 2019 and 2020, the anchor moves up by half the text height
            // times the view scale along the direction perpendicular to the text.
            if (!isRevit2019&&!isRevit2020)
            {
                ptTextCenterXY = TypeDefinition.Geometry.GetXY(ptTextCenter) + 0.5 * size * ydir * drawView.Scale;
            }

            #endregion 不同的Revit版本的字高可能不同

            MarkOperation markOperation = new MarkOperation();
            double leaderDistance = markOperation.GetLeaderDistance(drawView.Document);

            // Adds the leader distance from MarkOperation so the label sits clear of the line it
            // annotates.
            ptTextCenterXY += leaderDistance * ydir;

            // Center-bottom alignment makes ptTextCenterXY the midpoint of the text's bottom edge.
            var alignFlag = TextAlignFlags.TEF_ALIGN_CENTER | TextAlignFlags.TEF_ALIGN_BOTTOM;
            TextNote textNode = drawView.Document.GetTextNode(drawView, ptTextCenterXY, XYZ.BasisX, XYZ.BasisY, width, alignFlag, text);
            if (textNode != null)
            {
                // The note is created with default axes and then given the user-configured type.
                textNode.TextNoteType = WriteMarkTextNoteType(drawView.Document);
                // The angle from BasisX to xdir is measured around Z. Rotating about a vertical
                // line through the anchor turns the note into line with drawVec, with the anchor
                // kept in place.
                double radiant = XYZ.BasisX.AngleOnPlaneTo(xdir, XYZ.BasisZ);
                var axisLine = Line.CreateUnbound(ptTextCenterXY, XYZ.BasisZ);
                ElementTransformUtils.RotateElement(drawView.Document, textNode.Id, axisLine, radiant);
            }
            return textNode;
        }

        private static TextNoteType WriteMarkTextNoteType(Document doc)
        {
            // Font settings are read on every call, so a change in user settings applies to the
            // next label created.
            CommonFont fontParameter = new UserSetting().GetFontSetting();
            TextNoteType textNodeType = CreateTextNoteType(doc, fontParameter.FontHeight, fontParameter.FontGWRotia, fontParameter.Font);
            textNodeType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);
            return textNodeType;
        }

        #endregion

        #region 绘制到视图

        /// <summary>
        /// 根据管道类型返回系统的名称
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static string GetPipeDiameterPrefix(this Element elem)
        {
            // Any class that GetSystemClass returns other than Sanitary gets the "JG" prefix; only
            // Sanitary gets "DN".
            if (elem.GetSystemClass() != MEPSystemClassification.Sanitary)
            {
                return "JG";
            }
            return "DN";
        }

        /// <summary>
        /// 绘制直线到给出的视图
        /// </summary>
        /// <param name="drawView"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static DetailCurve NewDetailLine(this View drawView, XYZ start, XYZ end)
        {
            try
            {
                // Line.CreateBound throws when the points are too close together; the catch turns
                // that, or a failure in NewDetailCurve, into a null result.
                Line line = Autodesk.Revit.DB.Line.CreateBound(start, end);
                return drawView.Document.Create.NewDetailCurve(drawView, line);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 绘制全圆到给出的视图
        /// </summary>
        /// <param name="drawView"></param>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static DetailCurve NewDetailCircle(this View drawView, XYZ center, double radius)
        {
            try
            {
                // The arc lies in the view's XY plane and sweeps from 0 to 2π; any failure returns
                // null instead of throwing.
                Arc arc = Autodesk.Revit.DB.Arc.Create(center, radius, 0, Math.PI * 2, XYZ.BasisX, XYZ.BasisY);
                return drawView.Document.Create.NewDetailCurve(drawView, arc);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 绘制下半圆到给出的视图
        /// </summary>
        /// <param name="drawView"></param>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static DetailCurve NewDetailBottomHalfCircle(this View drawView, XYZ center, double radius)
        {
            try
            {
                // Sweeping from π to 2π gives the half below the centre, on the negative Y side.
                Arc arc = Autodesk.Revit.DB.Arc.Create(center, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
                return drawView.Document.Create.NewDetailCurve(drawView, arc);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 绘制上半圆到给出的视图
        /// </summary>
        /// <param name="drawView"></param>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static DetailCurve NewDetailTopHalfCircle(this View drawView, XYZ center, double radius)
        {
            // Sweeps 0 to π for the half above the centre. Unlike the other draw methods there is
            // no try/catch, so failures reach the caller as exceptions.
            Arc arc = Autodesk.Revit.DB.Arc.Create(center, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
            return drawView.Document.Create.NewDetailCurve(drawView, arc);
        }

        #endregion
    }
}
