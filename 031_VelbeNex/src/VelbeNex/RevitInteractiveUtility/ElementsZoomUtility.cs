/*
 * Brings Revit elements into view, either by asking the UI document to show them in the current
 * view or by building a named 3D view cropped around them. The 3D path runs the ZoomElement3d
 * overloads through IntroduceToView3d. In one transaction, that method finds or creates the view
 * and sets its section box from padded bounding boxes made by GetCalculateBox. It then activates
 * the view, zooms the open UI view to that box and can replace the selection. Boxes are measured
 * in a plan view named after the element's level when one exists, otherwise in the active view,
 * and the box floor comes from GetElementLevel or GetLastLevelZ.
 */
#region Namespaces
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using ZalreNor.Math;
using VelbeNex.BoundingBoxUtility;
using System;
using System.Collections.Generic;
using System.Linq;
#endregion // Namespaces

namespace VelbeNex.RevitInteractiveUtility
{
    /// <summary>
    /// Only static helpers; nothing is kept between calls, and the reused 3D view is looked up
    /// again by name each time.
    /// </summary>
    public class ElementsZoomUtility
    {
        /// <summary>
        /// A null id returns before anything changes; highlighting goes through HighLightSelection,
        /// which skips ids that do not resolve and elements from a linked document.
        /// </summary>
        public static void ZoomElement(UIDocument uiDoc, ElementId id, bool bIsHighlight = true)
        {
            if (null == id)
            {
                return;
            }
            uiDoc.ShowElements(id);

            if (bIsHighlight)
            {
                HighLightSelection(uiDoc, id);
            }
        }

        public static void ZoomElements(UIDocument uiDoc, List<ElementId> ids, bool bIsHighlight = true)
        {
            // An empty list returns at once, leaving the view and the selection untouched.
            if (ids.Count == 0)
            {
                return;
            }

            uiDoc.ShowElements(ids);

            if (bIsHighlight)
            {
                // The current selection is cleared first so that only the listed elements end up
                // selected.
                RevitVersionFuncs.ClearSelection(uiDoc.Selection);

                List<Element> elements = new List<Element>();
                foreach (var id in ids)
                {
                    elements.Add(uiDoc.Document.GetElement(id));
                }
                RevitVersionFuncs.SetSelection(uiDoc.Selection, elements);


                // Refreshing makes the new selection highlight show at once.
                uiDoc.RefreshActiveView();
            }
        }

        public static void ZoomElement3d(
            UIDocument uiDoc,
            Element zoomElement,
            bool bIsHighlight = true,
            bool ifUseBoxMinZ = false,
            double? scale = null)
        {
            // The element is passed on as object so that IntroduceToView3d and NewView3dFunc can
            // branch on its runtime type.
            IntroduceToView3d(uiDoc, zoomElement, bIsHighlight, ifUseBoxMinZ, scale);
        }

        public static void ZoomElement3d(
            UIDocument uiDoc,
            List<Element> zoomElements,
            bool bIsHighlight = true,
            bool ifUseBoxMinZ = false,
            double? scale = null)
        {
            // The list takes the same path; NewView3dFunc recognises it as List<Element> and
            // merges the boxes of its members into one.
            IntroduceToView3d(uiDoc, zoomElements, bIsHighlight, ifUseBoxMinZ);
        }

        /// <summary>
        /// Creates or reuses the default-named 3D view without setting a section box, then zooms to
        /// the element's padded box instead; a null document or element does nothing.
        /// </summary>
        public static void ZoomElement3dNoSection(
            UIDocument uiDoc,
            Element zoomElement,
            bool bIsHighlight = true,
            double? scale = null)
        {
            if ((null == uiDoc) || (null == zoomElement))
            {
                return;
            }

            View3D view3D = null;
            // The view is created inside a transaction; any exception rolls it back, and if
            // creation itself threw, view3D stays null and the later steps are skipped.
            Transaction trans = new Transaction(uiDoc.Document);
            trans.Start("生成3D视图");
            try
            {
                view3D = NewView3dFunc(uiDoc, zoomElement, Constants.ViewName3dDefault, false);
                trans.Commit();
            }
            catch
            {
                trans.RollBack();
            }

            if (null != view3D)
            {
                // The active view is switched only after the transaction has ended, because Revit
                // does not allow changing the active view while a transaction is open.
                uiDoc.ActiveView = view3D;
                uiDoc.RefreshActiveView();
                UIView uiView = GetCurrentView(uiDoc);
                if (null != uiView)
                {
                    // With no section box to read back, the zoom rectangle is recomputed by
                    // GetCalculateBox; when the level has no matching plan view, it is measured
                    // against the now active 3D view.
                    BoundingBoxXYZ box = GetCalculateBox(uiDoc, zoomElement, false, scale);
                    uiView.ZoomAndCenterRectangle(box.Min, box.Max);
                }

                if (bIsHighlight)
                {
                    HighLightSelection(uiDoc, zoomElement.Id);
                }
            }
        }

        // 由于部分Element不一定有BoundingBox,
        // 所以类型最好用 object而不是Element
        private static void IntroduceToView3d(UIDocument uiDoc,
                                              object input,
                                              bool bIsHighlight = true,
                                              bool ifUseBoxMinZ = false,    // 管道类构件需要
                                              double? scale = null)         // 管道类构件需要
        {
            // input is either one Element or a List<Element>. The section box set during the
            // transaction is later read back as the zoom rectangle, so the crop and the zoom cover
            // the same region.
            if ((null == uiDoc) || (null == input))
            {
                return;
            }

            View3D view3D = null;
            Transaction trans = new Transaction(uiDoc.Document);
            trans.Start("生成3D视图");
            try
            {
                view3D = NewView3dFunc(
                    uiDoc, input, Constants.ViewName3dDefault, true, ifUseBoxMinZ, scale);
                trans.Commit();
            }
            catch
            {
                trans.RollBack();
            }

            if (null != view3D)
            {
                uiDoc.ActiveView = view3D;
                uiDoc.RefreshActiveView();
                UIView uiView = GetCurrentView(uiDoc);
                if (null != uiView)
                {                   
                    // Reads back the box that GeneralViewFromBox has just applied instead of
                    // computing it again.
                    BoundingBoxXYZ box = view3D.GetSectionBox();
                    uiView.ZoomAndCenterRectangle(box.Min, box.Max);
                }

                if (bIsHighlight)
                {
                    // SelectElementInput picks the selection path by input type; null and linked
                    // elements are left out there.
                    SelectElementInput(uiDoc, input);
                }
            }
        }

        // 构件到包围盒函数，坐标对应
        private static BoundingBoxXYZ GetCalculateBox(UIDocument uiDoc,
                                                      Element el,
                                                      bool ifUseBoxMinZ = false,
                                                      double? scale = null)
        {
            // Pads the element's box by 300 mm on each X and Y side and above the top. The floor
            // comes from GetLastLevelZ, and any X or Y span under 5000 mm is widened by a further
            // 2500 mm each way. Returns null when the element has no box in the chosen view.
            BoundingBoxXYZ sheetBox = null;
            ViewPlan planView = GetViewPlanByLevel(uiDoc, el);
            if (null != planView)
            {
                sheetBox = el.get_BoundingBox(planView);
            }
            else
            {
                sheetBox = el.get_BoundingBox(uiDoc.ActiveView);
            }
 
            if (null == sheetBox)
            {
                return null;
            }

            // Example: for an element box from X 0 to 2 ft, extr is about 0.984 ft, giving -0.984
            // to 2.984. That 3.97 ft span is under defaultxy (about 16.4 ft), so it widens to
            // about -9.19 to 11.19 ft.
            double extr = UnitUtility.MMToFeet(300.0); // 300mm
            double minz = GetLastLevelZ(uiDoc, el, extr);
            double maxz = sheetBox.Max.Z + extr;
            // ifUseBoxMinZ keeps the element's own Z extent with no padding and no level lookup,
            // replacing both values computed above.
            if (ifUseBoxMinZ)
            {
                minz = sheetBox.Min.Z;
                maxz = sheetBox.Max.Z;
            }

            double defaultxy = UnitUtility.MMToFeet(5000.0);      // 5000mm
            double minx = sheetBox.Min.X - extr;
            double maxx = sheetBox.Max.X + extr;
            if (maxx - minx < defaultxy)
            {
                minx -= 0.5 * defaultxy;
                maxx += 0.5 * defaultxy;
            }
            double miny = sheetBox.Min.Y - extr;
            double maxy = sheetBox.Max.Y + extr;
            if (maxy - miny < defaultxy)
            {
                miny -= 0.5 * defaultxy;
                maxy += 0.5 * defaultxy;
            }
            sheetBox.Min = new XYZ(minx, miny, minz);
            sheetBox.Max = new XYZ(maxx, maxy, maxz);

            // Scaling comes last and applies to the already padded box.
            if (scale != null)
            {
                sheetBox = BoundingBoxUtilityMethod.BoundingBox_Scale(sheetBox, (double)scale);
            }

            return sheetBox;
        }

        // 最底层构件判定件标高
        private static double GetLastLevelZ(UIDocument uiDoc, Element el, double bufferDist)
        {
            // Prefers the elevation of the element's level. Otherwise it takes the highest level
            // strictly below the element's bottom, and if there is none, the bottom minus
            // bufferDist.
            Level levelInput = GetElementLevel(uiDoc, el);
            if (null != levelInput)
            {
                return levelInput.Elevation;
            }

            // 高度缓冲
            BoundingBoxXYZ sheetBox = null;
            ViewPlan planView = GetViewPlanByLevel(uiDoc, el);
            if (null != planView)
            {
                sheetBox = el.get_BoundingBox(planView);
            }
            else
            {
                sheetBox = el.get_BoundingBox(uiDoc.ActiveView);
            }
            var heightZ = sheetBox.Min.Z;

            List<Level> allLevels = GetAllSortedLevels(uiDoc.Document);
            // Levels arrive sorted from highest to lowest, so the first one below heightZ is the
            // nearest level under the element. Example: with levels at 20, 10 and 0 ft and heightZ
            // 12, the result is 10.
            foreach (var level in allLevels)
            {
                if (heightZ > level.Elevation)
                {
                    return level.Elevation;
                }
            }

            // 找不到额外的Level，给个约定标高
            return heightZ - bufferDist;
        }

        // 最底层构件判定件标高 - 获取Level排序
        private static List<Level> GetAllSortedLevels(Document doc)
        {
            // Both level fallbacks depend on the descending order produced here to stop at the
            // nearest lower level.
            var levels = new List<Level>();

            FilteredElementCollector col
              = new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_Levels);

            foreach (Element e in col.ToElements())
            {
                Level lvl = e as Level;
                if (null != lvl)
                {
                    levels.Add(lvl);
                }
            }

            // Sort by decreasing elevation,
            // so the ground floor is the last

            levels.Sort((a, b) => b.Elevation.CompareTo(a.Elevation));
            return levels;
        }

        /// <summary>
        /// Dispatches on runtime type: a List&lt;Element&gt; goes to the merging overload, and
        /// anything else is cast with as, so an input that is not an Element arrives there as null.
        /// </summary>
        private static View3D NewView3dFunc(UIDocument uiDoc,
                                            object input,
                                            string viewName,
                                            bool createSectionBox,
                                            bool ifUseBoxMinZ = false,  // 管道类构件需要
                                            double? scale = null)       // 管道类构件需要
        {
            if (input is List<Element>)
            {
                return GeneralViewFrom(uiDoc,
                                       (List<Element>)input,
                                       viewName,
                                       createSectionBox,
                                       ifUseBoxMinZ,
                                       scale);
            }
            else
            {
                return GeneralViewFrom(uiDoc,
                                       input as Element,
                                       viewName,
                                       createSectionBox,
                                       ifUseBoxMinZ,
                                       scale);
            }
        }

        /// <summary>
        /// A null box means there is nothing to frame, so no view is created and IntroduceToView3d
        /// skips activation and zooming.
        /// </summary>
        private static View3D GeneralViewFrom(UIDocument uiDoc,
                                              Element input,
                                              string viewName,
                                              bool createSectionBox,
                                              bool ifUseBoxMinZ = false,
                                              double? scale = null)
        {
            BoundingBoxXYZ box = GetCalculateBox(uiDoc, input, ifUseBoxMinZ, scale);
            if (null == box)
            {
                return null;
            }
 
            return GeneralViewFromBox(uiDoc, viewName, createSectionBox, box);
        }

        private static View3D GeneralViewFrom(UIDocument uiDoc,
                                              List<Element> inputs,
                                              string viewName,
                                              bool createSectionBox,
                                              bool ifUseBoxMinZ = false,
                                              double? scale = null)
        {
            // Elements without a box are left out before merging; a null merge result stops view
            // creation.
            List<BoundingBoxXYZ> boxes = new List<BoundingBoxXYZ>();
            foreach (var el in inputs)
            {
                var box = GetCalculateBox(uiDoc, el, ifUseBoxMinZ, scale);

                if (null != box)
                {
                    boxes.Add(box);
                }
            }

            var box3 = BoundingBoxUtilityMethod.BoundingBoxesMerge(boxes);
            if (null == box3)
            {
                return null;
            }

            return GeneralViewFromBox(uiDoc, viewName, createSectionBox, box3);
        }

        private static View3D GeneralViewFromBox(UIDocument uiDoc,
                                                 string viewName,
                                                 bool createSectionBox,
                                                 BoundingBoxXYZ box)
        {
            // Reusing an existing non-template 3D view with this name keeps repeated zooms on one
            // view. Only a newly made view gets the fixed orientation, fine detail level and
            // shaded style.
            View3D view3D = Find3DView(uiDoc, viewName);
            if (null == view3D)
            {
                XYZ viewOrientation3D = new XYZ(-1, 1, -1);
                view3D = RevitVersionFuncs.NewView3D(uiDoc.Document, viewOrientation3D);
                view3D.Name = viewName;
                view3D.DetailLevel = ViewDetailLevel.Fine;
                view3D.DisplayStyle = DisplayStyle.Shading;
            }

            // When requested, the section box is replaced on every call, so a reused view always
            // crops to the latest input.
            if (createSectionBox)
            {
                view3D.SetHYSectionBox(box);
            }

            return view3D;
        }

        // 辅助功能
        private static View3D Find3DView(UIDocument uiDoc, string viewName)
        {
            // Walks all views and returns the first non-template View3D whose name matches
            // exactly, or null when none does.
            var fc = new FilteredElementCollector(uiDoc.Document);
            var irt = fc.OfClass(typeof(View)).GetElementIterator();
            irt.Reset();
            while (irt.MoveNext())
            {
                View cView = irt.Current as View;
                if (null != cView && !cView.IsTemplate)
                {
                    if (cView is View3D)
                    {
                        if (cView.Name == viewName)
                        {
                            return cView as View3D;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// ZoomAndCenterRectangle is available only on a UIView, so the open UI view whose id
        /// matches the active view's is looked up; returns null when no open view matches.
        /// </summary>
        private static UIView GetCurrentView(UIDocument uiDoc)
        {
            var uiViews = uiDoc.GetOpenUIViews();
            foreach (var uiView in uiViews)
            {
                if (uiView.ViewId.Equals(uiDoc.ActiveView.Id))
                {
                    return uiView;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first plan view whose name equals the element's level name, which assumes
        /// plan views are named after their levels. Returns null when no level is found or no name
        /// matches.
        /// </summary>
        private static ViewPlan GetViewPlanByLevel(UIDocument uiDoc, Element input)
        {
            Level inputLevel = GetElementLevel(uiDoc, input);
            if (null != inputLevel)
            {
                FilteredElementCollector planCollector
                   = new FilteredElementCollector(uiDoc.Document);
                var planViews = planCollector.OfClass(typeof(ViewPlan)).ToElements().ToList();
                foreach (var planv in planViews)
                {
                    ViewPlan pView = planv as ViewPlan;
                    if (pView.Name == inputLevel.Name)
                    {
                        return pView;
                    }
                }
            }
            return null;
        }

        // 辅助功能
        private static Level GetElementLevel(UIDocument uiDoc, Element input)
        {
            // Tries three sources in turn: the element's LevelId, then the start level parameter
            // carried by MEP curves, then the highest level strictly below the bottom of its box
            // in the active view. Returns null when the element has no box there or lies below
            // every level.
            if (input.LevelId.IntegerValue != ElementId.InvalidElementId.IntegerValue)
            {
                Element levelElement = uiDoc.GetElementById(input.LevelId);
                if (levelElement != null)
                {
                    return levelElement as Level;
                }
            }

            Parameter levelParam = input.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM);
            if (levelParam != null)
            {
                ElementId levelId = levelParam.AsElementId();
                if (levelId.IntegerValue != ElementId.InvalidElementId.IntegerValue)
                {
                    Element levelElement = uiDoc.GetElementById(levelId);
                    if (levelElement != null)
                    {
                        return levelElement as Level;
                    }
                }
            }

            // 判定高度再给标高
            BoundingBoxXYZ inputBox = input.get_BoundingBox(uiDoc.ActiveView);
            if (null == inputBox)
            {
                return null;
            }
            var heightZ = inputBox.Min.Z;
            List<Level> allLevels = GetAllSortedLevels(uiDoc.Document);
            foreach (var level in allLevels)
            {
                if (heightZ > level.Elevation)
                {
                    return level;
                }
            }
            return null;
        }

        private static void HighLightSelection(UIDocument uiDoc, ElementId input)
        {
            // The id is resolved against the active document; if it resolves to nothing, the
            // selection is left unchanged.
            Element element = uiDoc.Document.GetElement(input);
            if (null == element)
            {
                return;
            }

            if (element.Document.IsLinked)
            {
                return; // 关联模型无法影响选中性，会报错
            }

            List<Element> elements = new List<Element>();
            elements.Add(element);
            HighlightElements(uiDoc, elements);
        }

        private static void SelectElement(UIDocument uiDoc, Element input)
        {
            Element element = input;
            if (null == element)
            {
                return;
            }

            if (element.Document.IsLinked)
            {
                return; // 关联模型无法影响选中性，会报错
            }

            List<Element> elements = new List<Element>();
            elements.Add(element);
            HighlightElements(uiDoc, elements);
        }

        /// <summary>
        /// Picks the selection path by runtime type; any input that is neither a list nor an
        /// Element is treated as an ElementId through as.
        /// </summary>
        private static void SelectElementInput(UIDocument uiDoc, object input)
        {
            if (input is List<Element>)
            {
                SelectElements(uiDoc, input as List<Element>);
            }
            else if(input is Element)
            {
                SelectElement(uiDoc, input as Element);
            }
            else
            {
                HighLightSelection(uiDoc, input as ElementId);
            }
        }

        private static void SelectElements(UIDocument uiDoc, List<Element> input)
        {
            // Null and linked entries are dropped; if nothing remains, the previous selection is
            // kept rather than cleared.
            if (null == input || input.Count == 0)
            {
                return;
            }

            List<Element> elements = new List<Element>();
            foreach (var e in input)
            {
                if ((null != e) && (!e.Document.IsLinked))
                {
                    elements.Add(e);
                }
            }

            if (elements.Count == 0)
            {
                return;
            }

            HighlightElements(uiDoc, elements);
        }

        private static void HighlightElements(UIDocument uiDoc, List<Element> input)
        {
            // Clearing before setting makes the given elements replace the current selection
            // instead of adding to it.
            RevitVersionFuncs.ClearSelection(uiDoc.Selection);

            RevitVersionFuncs.SetSelection(uiDoc.Selection, input);
            uiDoc.RefreshActiveView();
        }
    }
}
