/*
 * Builds opening detail plans. The user picks floor plans from a dialog, and each pick is
 * duplicated into a renamed detail view. For every detail view, opening data is gathered into a
 * fresh context and per-view wall map. Each context bucket is then passed to a specialised placer,
 * tagger, projector, detailer or annotator, once for the host document and once for each loaded
 * linked document. SelectFloorViews must run before the per-view loop, because it fills the level
 * elevations and the list of detail views that Execute iterates. A curve map is shared across all
 * views of one run.
 */
using OpeningCollection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio;
using WelviVio.LIB;
using WelviVio.Revit;
using NorvaDor.CalculationAnalysis;
using VelbeNex;
using VelbeNex.FormUtility;
using BrideRex;
using DrainOpeningLayout;
using ElementModels;
using OpeningAnnotation;
using OpeningLookups;
using OpeningWallGeometry;
using WallOpening;
using WallOpeningAnalysis;
using WallOpeningDetails;
using WallOpeningTags;
using WallOpeningTools;

namespace WallOpeningExport
{
    /// <summary>
    /// Holds the state of one export run. The active document, the detail views made in this run,
    /// the project level elevations and the document list are shared by every step of Execute.
    /// </summary>
    class OpeningDetailExporter
    {
        /// <summary>
        /// Elevations of all project levels, filled by SelectFloorViews and passed to the analyzer,
        /// the collector and the opening detailer.
        /// </summary>
        List<double> levelElevations = new List<double>();
        List<Level> levelList = new List<Level>();
        /// <summary>
        /// Duplicated views created by CreateDetailViews; Execute iterates this list, so it stays
        /// empty when the dialog is cancelled or no view could be duplicated.
        /// </summary>
        List<ViewPlan> detailViews = new List<ViewPlan>();
        private Document document;
        private UIDocument uiDocument;
        /// <summary>
        /// The active document first, followed by every loaded linked document. It is built once in
        /// the constructor and reused for every view and for the annotators.
        /// </summary>
        public List<Document> LinkedDocuments = new List<Document>();

        /// <summary>
        /// Reads the active UI document from the command data, so the command needs an open project
        /// view to run.
        /// </summary>
        public OpeningDetailExporter(ExternalCommandData commandData)
        {
            levelList = new List<Level>();
            uiDocument = commandData.Application.ActiveUIDocument;
            document = uiDocument.Document;
            // Must come after document is assigned, because GetDocuments puts that document at
            // index 0 and reads its link instances.
            LinkedDocuments = GetDocuments();
           
            
        }

        /// <summary>
        /// Runs the whole export and returns false when view selection or detail view creation
        /// fails. It also returns false when a floor/roof intersection search fails, which abandons
        /// all remaining views; otherwise it returns true.
        /// </summary>
        public bool Execute()
        {
            // When the dialog is cancelled, SelectFloorViews still returns true but detailViews
            // stays empty, so the loop below does nothing and Execute returns true.
            if (!SelectFloorViews(document))
            {
                return false;
            }


            WallOpeningAnalyzer analyzer = new WallOpeningAnalyzer();
            OpeningElementCollector collector = new OpeningElementCollector();
            // Created once outside the view loop, so curves collected for one view stay visible
            // while later views are processed.
            Dictionary<XYZ, List<Curve>> curvesByPoint = new Dictionary<XYZ, List<Curve>>();

            foreach (var viewPlan in detailViews)
            {
                // A new context and wall map per view, so the openings and walls of one level are
                // not mixed with those of another.
                OpeningContext context = new OpeningContext();
                Dictionary<XYZ, DataWall> wallsByPoint = new Dictionary<XYZ, DataWall>();
                // Only views whose opening data could be collected get any openings, tags or
                // annotations; the other views are skipped silently.
                if (analyzer.TryCollectOpeningData(document, viewPlan, levelElevations, ref wallsByPoint, ref curvesByPoint))
                {
                    collector.CollectOpenings(document, viewPlan, ref context, levelElevations);
                    // The host document comes first in LinkedDocuments, so every bucket below is
                    // searched first in the host model and then in each loaded link. An element
                    // can therefore be handled once per document it meets.
                    foreach (var sourceDocument in LinkedDocuments)
                    {
                        if (context.ElementCounts.Count > 0)
                        {
                            // Each key is an opening element and its value is an opening kind from
                            // 0 to 5; PlaceWallOpening treats every other value as a no-op.
                            foreach (var pair in context.ElementCounts)
                            {
                                int openingType = pair.Value;
                                HostElementLink model = pair.Key;
                                Wall hostWall = null;
                                List<XYZ> outlinePoints = new List<XYZ>();
                                // Placement happens only when a host wall is found in this source
                                // document and at least one other wall touches that wall's box in
                                // the view.
                                if (TryFindHostWall(model,
                                    viewPlan,
                                    ref hostWall,
                                    ref outlinePoints, sourceDocument
                                    ))
                                {
                                    PlaceWallOpening(openingType,
                                                 model,
                                                 hostWall,
                                                 outlinePoints,
                                                 viewPlan,
                                                 wallsByPoint,
                                                 curvesByPoint
                                                );
                                }
                            }
                        }

                        // For pending models, intersecting walls and structural framing are
                        // pooled, and each curve intersection with the element's location line
                        // gets its own detail.
                        if (context.PendingModels.Count > 0)
                        {
                            foreach (var model in context.PendingModels)
                            {
                                var gatherer = new
                                {
                                    Elements = new List<Element>()
                                };
                                // Elements that the helper does not report as supported are
                                // skipped without any search.
                                if (Geometry2.GeometryHelper.IsSupportedElement(model.HostElement))
                                {
                                    gatherer.Elements.AddRange(
                                        Geometry2.GeometryHelper.GetIntersectingElements<Element>(model.HostElement, sourceDocument, BuiltInCategory.OST_Walls));
                                    List<Element> framings =
                                        Geometry2.GeometryHelper.GetIntersectingElements<Element>(
                                            model.HostElement, sourceDocument, BuiltInCategory.OST_StructuralFraming);

                                    if (framings != null && framings.Count > 0)
                                    {
                                        framings.ForEach(p =>
                                        {
                                            gatherer.Elements.Add(p);
                                        });
                                    }
                                    // With no intersecting wall or framing, no intersection search
                                    // is made and no detail is created.
                                    if (gatherer.Elements.Count >= 1)
                                    {
                                        Dictionary<XYZ, Element> intersections = new Dictionary<XYZ, Element>();
                                        // A null related-model list is passed here, unlike the
                                        // wall pass for OpeningModels, which passes
                                        // context.HandledModels.
                                        if (TryGetCurveIntersections(gatherer.Elements,
                                            model.HostElement,
                                            ref intersections))
                                        {
                                            CreateOpeningDetails(model, null, viewPlan, wallsByPoint,
                                                curvesByPoint, intersections);
                                        }
                                    }
                                }
                            }
                        }

                        // Selected models gather intersecting floors and roofs and project the
                        // opening at each floor intersection point.
                        if (context.SelectedModels.Count > 0)
                        {
                            foreach (var model in context.SelectedModels)
                            {
                                var linkedGatherer = new
                                {
                                    Elements = new List<Element>()
                                };
                                linkedGatherer.Elements.AddRange(
                                    Geometry2.GeometryHelper.GetIntersectingElements<Element>(model.HostElement,
                                        sourceDocument, BuiltInCategory.OST_Floors));
                                List<Element> roofs = Geometry2.GeometryHelper.GetIntersectingElements<Element>(
                                    model.HostElement, sourceDocument, BuiltInCategory.OST_Roofs);

                                if (roofs != null && roofs.Count > 0)
                                {
                                    roofs.ForEach(p =>
                                    {
                                        linkedGatherer.Elements.Add(p);
                                    });
                                }
                                if (linkedGatherer.Elements.Count >= 1)
                                {
                                    Dictionary<XYZ, Element> intersections = new Dictionary<XYZ, Element>();
                                    // Unlike the other buckets, a failed intersection search here
                                    // ends the whole Execute call with false, not just this model.
                                    if (!TryGetFloorIntersections(linkedGatherer.Elements, model.HostElement,
                                        ref intersections))
                                    {
                                        return false;
                                    }
                                    ProjectOpenings(model, viewPlan, wallsByPoint,
                                        curvesByPoint, intersections);
                                }
                            }
                        }

                        // First pass over OpeningModels: projects the opening where the element's
                        // location line meets floors.
                        if (context.OpeningModels.Count > 0)
                        {
                            foreach (var model in context.OpeningModels)
                            {
                                List<Element> floors = new List<Element>();
                                floors.AddRange(
                                    Geometry2.GeometryHelper.GetIntersectingElements<Element>(model.HostElement,
                                        sourceDocument, BuiltInCategory.OST_Floors));
                                if (floors.Count >= 1)
                                {
                                    Dictionary<XYZ, Element> intersections = new Dictionary<XYZ, Element>();
                                    if (TryGetFloorIntersections(floors, model.HostElement, ref intersections))
                                    {
                                        ProjectOpenings(model, viewPlan, wallsByPoint,
                                            curvesByPoint, intersections);
                                    }
                                }
                            }
                        }
                        // Second pass over the same OpeningModels: creates details where the
                        // location line meets walls. Context.HandledModels is passed so the
                        // detailer can take already handled models into account.
                        if (context.OpeningModels.Count > 0)
                        {
                            foreach (var model in context.OpeningModels)
                            {
                                List<Element> walls = new List<Element>();
                                walls.AddRange(
                                    Geometry2.GeometryHelper.GetIntersectingElements<Element>(model.HostElement,
                                       sourceDocument, BuiltInCategory.OST_Walls));
                                if (walls.Count >= 1)
                                {
                                    Dictionary<XYZ, Element> intersections = new Dictionary<XYZ, Element>();
                                    if (TryGetCurveIntersections(walls, model.HostElement, ref intersections))
                                    {
                                        CreateOpeningDetails(model, context.HandledModels, viewPlan, wallsByPoint,
                                            curvesByPoint, intersections);
                                    }
                                }
                            }
                        }

                    }
                    // Indexed openings are handled once per view, after the document loop, and not
                    // once per document.
                    if (context.ElementIndices.Count > 0)
                    {
                        foreach (var pair in context.ElementIndices)
                        {
                            HostElementLink model = pair.Key;
                            int index = pair.Value;
                            // Index 4 is processed only when the element's Z equals the view's
                            // level elevation under the tolerance of IsEqual. An element at 3000
                            // mm on a level at 0 is skipped in that view.
                            if (index == 4)
                            {
                                if (NorvaDor.Geometry.IsEqual(viewPlan.GenLevel.Elevation, Geometry2.GeometryHelper.GetElementZ(model)))
                                {
                                    ProcessIndexedOpening(index,
                                        model, null, viewPlan, wallsByPoint, curvesByPoint
                                        );
                                }
                            }
                            else
                            {
                                ProcessIndexedOpening(index,
                                       model, null, viewPlan, wallsByPoint, curvesByPoint
                                    );
                            }
                        }
                    }
                    // Both instance maps get the same mode-0 annotation; the cache map is
                    // processed before the live map.
                    if (context.ModelByInstanceCache.Count > 0)
                    {
                        foreach (var pair in context.ModelByInstanceCache)
                        {
                            FamilyInstance instance = pair.Key;
                            HostElementLink model = pair.Value;

                            AnnotateOpening(instance,
                                       model, viewPlan, wallsByPoint, curvesByPoint
                                    );
                        }
                    }
                    if (context.ModelByInstance.Count > 0)
                    {
                        foreach (var pair in context.ModelByInstance)
                        {
                            FamilyInstance instance = pair.Key;
                            HostElementLink model = pair.Value;

                            AnnotateOpening(instance,
                                       model, viewPlan, wallsByPoint, curvesByPoint
                                    );
                        }
                    }



                }
            }

            // Reaching here means every selected view was processed, even when some views produced
            // no openings.
            return true;
        }



        /// <summary>
        /// Duplicates each chosen plan into a renamed detail view, first deleting any view that
        /// already has the target name. Returns true only if at least one duplicate ended up in
        /// detailViews.
        /// </summary>
        private bool CreateDetailViews(List<ViewPlan> viewPlanS)
        {
            // An empty list returns false at once; a non-empty list continues into the loop.
            if (viewPlanS != null && viewPlanS.Count() < 1)
            {
                return false;
            }
            Transaction transaction =
                new Transaction(document, ResourceStrings.StringLookup.GetString(1042));
            string FamilyName = "";
            ViewPlan duplicatedView = null;
            try
            {
                // Reset here so that a second call replaces, rather than appends to, the views of
                // an earlier call.
                detailViews = new List<ViewPlan>();

                foreach (var viewPlanN in viewPlanS)
                {
                    FamilyName = viewPlanN.Name;
                    // Names containing the 1096 resource token get tokens replaced. Any other name
                    // is wrapped with the 1134 prefix and the 1122 suffix, so the duplicate name
                    // always differs from the source name.
                    if (FamilyName.Contains(ResourceStrings.StringLookup.GetString(1096)))
                    {
                        FamilyName = FamilyName.Replace(ResourceStrings.StringLookup.GetString(1096),
                            ResourceStrings.StringLookup.GetString(1104));
                        FamilyName = FamilyName.Replace(ResourceStrings.StringLookup.GetString(1112),
                            ResourceStrings.StringLookup.GetString(1122));
                    }
                    else
                    {
                        // The 1122 suffix is the same text the replace branch substitutes for
                        // 1112, so both branches end with a consistent marker.
                        FamilyName = ResourceStrings.StringLookup.GetString(1134) + FamilyName +
                                     ResourceStrings.StringLookup.GetString(1122);
                    }
                    // All existing plan views are scanned so that a rerun overwrites its previous
                    // detail view instead of failing on a duplicate name.
                    FilteredElementCollector getFamilyCollector = new FilteredElementCollector(document);
                    IList<Element> viewPlanCollector =
                        getFamilyCollector.OfClass(typeof(ViewPlan)).OfCategory(BuiltInCategory.OST_Views).ToElements();

                    foreach (Element element in viewPlanCollector)
                    {
                        var currentViewPlan = element as ViewPlan;
                        if (FamilyName.Equals(currentViewPlan.Name))
                        {
                            // Revit cannot delete the active view, so the source plan is activated
                            // before a detail view with that name is removed.
                            if (uiDocument.ActiveView.Name.Equals(FamilyName))
                            {
                                uiDocument.ActiveView = viewPlanN;
                            }
                            transaction.Start();
                            document.Delete(currentViewPlan.Id);
                            transaction.Commit();
                        }
                    }


                    // ViewDuplicateOption.Duplicate copies the view without its annotations and
                    // detailing, so the new view starts empty for the generated content.
                    if (viewPlanN.CanViewBeDuplicated(ViewDuplicateOption.Duplicate))
                    {
                        transaction.Start();
                        ElementId duplicatedViewId = viewPlanN.Duplicate(ViewDuplicateOption.Duplicate);
                        duplicatedView = document.GetElement(duplicatedViewId) as ViewPlan;

                        // The rename and the duplicate share one transaction; the commit happens
                        // only inside this branch, after the name is set.
                        Parameter nameParameter = duplicatedView.GetParameter(BuiltInParameter.VIEW_NAME);
                        if (nameParameter != null && !nameParameter.IsReadOnly)
                        {
                            nameParameter.Set(FamilyName);
                            transaction.Commit();
                            if (duplicatedView != null)
                            {
                                // The new view is made active so the user sees the result; this
                                // happens only when the active view does not already carry the
                                // target name.
                                detailViews.Add(duplicatedView);
                            }
                            if (!uiDocument.ActiveView.Name.Equals(FamilyName))
                            {
                                uiDocument.ActiveView = duplicatedView;
                            }
                        }
                    }




                }
            }
            catch (Exception)
            {
                // Any exception rolls back the open transaction and stops the loop. Views
                // duplicated before the failure stay committed and remain in detailViews.
                if (transaction.GetStatus() == TransactionStatus.Started)
                {
                    transaction.RollBack();
                }
            }

            // When every duplication fails or is skipped, the list stays empty and the caller
            // treats the run as failed.
            if (detailViews.Count < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lets the user choose floor and engineering plans, remembers the choice per project file,
        /// and builds detail views from the chosen ones. Also fills the levelElevations field that
        /// Execute depends on.
        /// </summary>
        public bool SelectFloorViews(Document doc)
        {

            // The full double range collects every level in the project.
            List<Level> projectLevels = Geometry2.GeometryHelper.GetLevelsInRange(
                doc, double.MinValue, double.MaxValue);
            levelElevations = Geometry2.GeometryHelper.GetElevations(projectLevels);

            List<ViewPlan> planViews = new List<ViewPlan>();
            List<double> elevations = new List<double>();

            foreach (var element in
                new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)))
            {
                var plan = element as ViewPlan;
                if (plan == null) continue;
                // Only floor plans and engineering plans with an associated level are offered, and
                // names containing the 1144 resource token are excluded.
                if (plan.ViewType != ViewType.FloorPlan && plan.ViewType != ViewType.EngineeringPlan)
                {
                    continue;
                }
                if (plan.GenLevel == null) continue;
                // Excluding that token keeps plans matching it, such as detail views from a
                // previous run, out of the list offered to the user.
                if (plan.Name.Contains(ResourceStrings.StringLookup.GetString(1144)))
                {
                    continue;
                }

                elevations.Add(plan.GenLevel.Elevation);
                planViews.Add(plan);
            }

            var dublicatedNameViewPlans = new List<ViewPlan>();
            // Plans are ordered by level; a plan is added once for every level whose elevation
            // equals its own. Two levels at the same height therefore list that plan twice.
            foreach (var level in projectLevels)
            {
                foreach (var planView in planViews)
                {
                    if (NorvaDor.Geometry.IsEqual(level.Elevation, planView.GenLevel.Elevation))
                    {
                        dublicatedNameViewPlans.Add(planView);
                    }
                }
            }


            var selection =  new
            {
                SelectForm = new OpeningViewFloorSelectForm()
            };

            // Checklist item positions match list positions, which lets SelectedViewIndexs map
            // ticked items back to plans by index.
            dublicatedNameViewPlans.ForEach(p => { selection.SelectForm.ChklSelViews.Items.Add(p.Name); });

            string pathName = doc.PathName;
            string activeViewName = null;
            var activePlan = doc.ActiveView as ViewPlan;
            if (activePlan != null)
            {
                activeViewName = activePlan.Name;
            }

            List<ViewPlan> selectedViews = new List<ViewPlan>();

            // Restores the ticks saved for this project path under the 1154 key, before the active
            // view is preselected.
            SelectFloorUtility.ReadSelectFloorsForm(ResourceStrings.StringLookup.GetString(1154), pathName,
                selection.SelectForm.ChklSelViews);

            // The active plan is preselected by name, so a plan listed twice is matched by the
            // form and not by this code.
            if (activeViewName != null)
            {
                selection.SelectForm.SelectCurView(activeViewName);
            }

            // Ticks are saved only on OK, so cancelling keeps the previous selection on file for
            // the next run.
            if (selection.SelectForm.ShowDialog() == DialogResult.OK)
            {
                SelectFloorUtility.WriteSelectFloorsToFile(ResourceStrings.StringLookup.GetString(1154),
                    pathName,
                    selection.SelectForm.ChklSelViews);
                // Each returned index points into dublicatedNameViewPlans, in the order built
                // above.
                foreach (var index in selection.SelectForm.SelectedViewIndexs())
                {
                    selectedViews.Add(dublicatedNameViewPlans[index]);
                }

                if (!CreateDetailViews(selectedViews))
                {
                    return false;
                }
            }
            // Reached both on success and on cancel; Execute then tells them apart only by whether
            // detailViews has entries.
            return true;
        }

        /// <summary>
        /// Collects floor intersection points of the host's location line with each element into
        /// the shared dictionary. Returns false when the host has no location line or any helper
        /// call throws.
        /// </summary>
        private bool TryGetFloorIntersections(List<Element> elements, Element host,
            ref Dictionary<XYZ, Element> intersections)
        {
            try
            {
                Line locationLine =
                    Geometry2.GeometryHelper.GetLocationLine(host);
                if (locationLine == null)
                {
                    return false;
                }

                foreach (var element in elements)
                {
                    // Every element adds into the same dictionary, keyed by point, so one call can
                    // hold intersections from several floors and roofs.
                    Geometry2.GeometryHelper.GetFloorIntersectionPoints(locationLine, element,
                        ref intersections);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same flow as TryGetFloorIntersections, but uses the curve intersection helper for walls
        /// and framing.
        /// </summary>
        private bool TryGetCurveIntersections(List<Element> elements, Element host,
            ref Dictionary<XYZ, Element> intersections)
        {
            try
            {
                Line locationLine =
                    Geometry2.GeometryHelper.GetLocationLine(host);
                if (locationLine == null)
                {
                    return false;
                }

                foreach (var element in elements)
                {
                    Geometry2.GeometryHelper.CollectCurveIntersections(locationLine, element,
                        ref intersections);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the document list from the host document and the loaded linked documents.
        /// </summary>
        private List<Document> GetDocuments()
        {
            List<Document> documents = new List<Document>();
            // The host document always comes first, so it is searched before any link.
            documents.Add(document);
            var linkInstances = Geometry2.GeometryHelper.GetRevitLinkInstances(document);
            if (linkInstances == null || linkInstances.Count < 1)
            {
                return documents;
            }

            foreach (var linkInstance in linkInstances)
            {
                // GetLinkDocument returns null for unloaded links, so those are left out of the
                // list.
                Document linkDocument = linkInstance.GetLinkDocument();
                if (linkDocument != null)
                {
                    documents.Add(linkDocument);
                }
            }

            return documents;
        }

        /// <summary>
        /// Finds a wall for an opening instance and returns the opening's rectangle through
        /// outlinePoints. Succeeds only when a wall in doc overlaps the opening's 3D box and at
        /// least one other wall overlaps that wall's box in the view. Any exception gives false.
        /// </summary>
        public bool TryFindHostWall(HostElementLink model,
            ViewPlan floorPlaneN, ref Wall wallPlane, ref List<XYZ> outlinePoints, Document doc)
        {
            try
            {
                var instance = model.HostElement as FamilyInstance;
                if (instance == null)
                {
                    return false;
                }
                var faces = new List<Face>();
                // Faces are filtered with XYZ.BasisZ, and their triangulated vertices are taken
                // through the instance transform.
                if (!Geometry2.GeometryHelper.CollectFacesByNormal(instance, ref faces,
                    XYZ.BasisZ, null))
                {
                    return false;
                }

                var points = new List<XYZ>();
                // The points come out in the instance's own document coordinates, because the
                // instance transform is applied.
                if (!Geometry2.GeometryHelper.TriangulateFaceVertices(instance.GetTransform(),
                    faces, ref points))
                {
                    return false;
                }
                if (points.Count == 0)
                {
                    return false;
                }

                // Sorting by Z makes points[0] the lowest and the last point the highest. These
                // give the bottom and top of the search box.
                points = points.OrderBy(p => p.Z).ToList();
                var flatPoints = new List<XYZ>();
                if (!Geometry2.GeometryHelper.FlattenPoints(points, ref flatPoints))
                {
                    return false;
                }


                var rectangle = new List<XYZ>();
                double length = 0;
                double width = 0;
                // Fits the minimum-area rectangle around the flattened points; rectangle[0] and
                // rectangle[2] are used below as opposite corners.
                if (!MinAreaBoundingBoxCalculator.MinAreaRect(flatPoints, ref rectangle, ref width, ref length))
                {
                    return false;
                }

                // Width and length are not used after this call in this method.
                Geometry2.GeometryHelper.OrderValues(length, width, ref width,
                    ref length);

                double minX = 0;
                double maxX = 0;
                Geometry2.GeometryHelper.OrderValues(rectangle[2].X, rectangle[0].X, ref minX,
                    ref maxX);

                double minY = 0;
                double maxY = 0;
                Geometry2.GeometryHelper.OrderValues(rectangle[2].Y, rectangle[0].Y, ref minY,
                    ref maxY);

                // The box spans the rectangle's X/Y extent and the full Z range of the points.
                // Corners (1,5) and (3,2) with Z from 0 to 10 give a box from (1,2,0) to (3,5,10).
                XYZ bottom = new XYZ(minX, minY, points[0].Z);
                XYZ top = new XYZ(maxX, maxY, points[points.Count - 1].Z);

                // Only the returned outline is moved into host coordinates; the search box below
                // stays in the opening's own coordinates.
                if (model.LinkInstance != null)
                {
                    var transform = model.LinkInstance.GetTransform();
                    foreach (var point in rectangle)
                    {
                        outlinePoints.Add(transform.OfPoint(point));
                    }
                }
                else
                {
                    // Without a link, the caller's list reference is replaced by the rectangle
                    // rather than filled.
                    outlinePoints = rectangle;
                }

                Outline searchOutline = null;
                try
                {
                    searchOutline = new Outline(bottom, top);
                }
                catch (Exception)
                {
                    return false;
                }
                if (searchOutline.IsEmpty)
                {
                    return false;
                }

                // Searches doc, the source document passed by Execute, for walls whose bounding
                // boxes meet the opening box.
                var collector = new FilteredElementCollector(doc);
                var filter = new BoundingBoxIntersectsFilter(searchOutline);
                var walls = collector.OfClass(typeof(Wall)).WherePasses(filter).Cast<Wall>().ToList();
                if (walls == null || walls.Count < 1)
                {
                    return false;
                }

                // The first match is taken; collector order decides which wall is used when
                // several overlap the opening.
                wallPlane = walls[0];

                Outline wallOutline = null;
                var box = wallPlane.get_BoundingBox(floorPlaneN);
                // Shrinking the box by 1 mm at top and bottom keeps walls that only touch it at
                // those faces from counting as adjacent.
                var min = new XYZ(box.Min.X, box.Min.Y, box.Min.Z + NumbericTools.mmToFeet(1));
                var max = new XYZ(box.Max.X, box.Max.Y, box.Max.Z - NumbericTools.mmToFeet(1));
                try
                {
                    wallOutline = new Outline(min, max);
                }
                catch (Exception)
                {
                    return false;
                }
                if (wallOutline.IsEmpty)
                {
                    return false;
                }

                var wallCollector = new FilteredElementCollector(doc);

                var wallFilter = new BoundingBoxIntersectsFilter(wallOutline);
                var adjacentWalls =
                   wallCollector.OfClass(typeof(Wall)).WherePasses(wallFilter).Cast<Wall>().ToList();
                // The host wall meets its own box, so a count of 2 or more means at least one
                // other wall overlaps it.
                if (adjacentWalls == null || adjacentWalls.Count < 2)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Computes the opening's minimum-area rectangle as TryFindHostWall does, without the wall
        /// search. The rectangle is returned in current-document coordinates when the model has a
        /// link instance.
        /// </summary>
        public bool TryGetOpeningOutline(HostElementLink model,
            ref List<XYZ> outlinePoints)
        {
            try
            {
                var instance = model.HostElement as FamilyInstance;
                if (instance == null)
                {
                    return false;
                }
                var faces = new List<Face>();
                if (!Geometry2.GeometryHelper.CollectFacesByNormal(instance, ref faces,
                    XYZ.BasisZ, null))
                {
                    return false;
                }

                var points = new List<XYZ>();
                if (!Geometry2.GeometryHelper.TriangulateFaceVertices(instance.GetTransform(),
                    faces, ref points))
                {
                    return false;
                }
                if (points.Count == 0)
                {
                    return false;
                }


                points = points.OrderBy(p => p.Z).ToList();
                var flatPoints = new List<XYZ>();
                if (!Geometry2.GeometryHelper.FlattenPoints(points, ref flatPoints))
                {
                    return false;
                }

                var rectangle = new List<XYZ>();

                double length = 0;
                double width = 0;
                if (!MinAreaBoundingBoxCalculator.MinAreaRect(flatPoints, ref rectangle, ref width, ref length))
                {
                    return false;
                }

                //转换到当前文档坐标系
                if (model.LinkInstance != null)
                {
                    // Each corner is transformed and appended, so a caller must pass an empty list
                    // to get exactly the rectangle's corners.
                    var transform = model.LinkInstance.GetTransform();
                    foreach (var point in rectangle)
                    {
                        outlinePoints.Add(transform.OfPoint(point));
                    }
                }
                else
                {
                    // Without a link the ref parameter is pointed at the rectangle list itself.
                    outlinePoints = rectangle;
                }


                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Passes the opening kind through to the placer unchanged. Kinds 0 to 5 take the same
        /// call, and any other value creates nothing.
        /// </summary>
        private void PlaceWallOpening(int openingType, HostElementLink model, Wall hostWall,
            List<XYZ> outlinePoints, ViewPlan viewPlan, Dictionary<XYZ, DataWall> wallsByPoint,
            Dictionary<XYZ, List<Curve>> curvesByPoint)
        {
            var placer = new WallOpeningPlacer();
            // All six cases are identical; the kind travels as the last argument to
            // CreateWallOpening.
            switch (openingType)
            {
                case 0:
                    placer.CreateWallOpening(model,
                        hostWall,
                        outlinePoints,
                        viewPlan,
                        wallsByPoint,
                        curvesByPoint, document, openingType);
                    break;
                case 1:
                    placer.CreateWallOpening(model,
                        hostWall,
                        outlinePoints,
                        viewPlan,
                        wallsByPoint,
                        curvesByPoint, document, openingType);
                    break;
                case 2:
                    placer.CreateWallOpening(model,
                 hostWall,
                 outlinePoints,
                 viewPlan,
                 wallsByPoint,
                 curvesByPoint, document, openingType);
                    break;
                case 3:
                    placer.CreateWallOpening(model,
                  hostWall,
                  outlinePoints,
                  viewPlan,
                  wallsByPoint,
                  curvesByPoint, document, openingType);
                    break;
                case 4:
                    placer.CreateWallOpening(model,
                 hostWall,
                 outlinePoints,
                 viewPlan,
                 wallsByPoint,
                 curvesByPoint, document, openingType);
                    break;
                case 5:
                    placer.CreateWallOpening(model,
                    hostWall,
                    outlinePoints,
                    viewPlan,
                    wallsByPoint,
                    curvesByPoint, document, openingType);
                    break;
            }
        }

        /// <summary>
        /// Dispatches an indexed opening to a layout builder, tag placer, annotator or opening
        /// creator. Indices 1, 2 and anything above 5 do nothing, and the method returns true in
        /// every case.
        /// </summary>
        private bool ProcessIndexedOpening(
            int index,
            HostElementLink model,
            FamilyInstance instance,
            ViewPlan viewPlan,
            Dictionary<XYZ, DataWall> wallsByPoint,
            Dictionary<XYZ, List<Curve>> curvesByPoint)
        {
            // Execute has already filtered index 4 to elements at the view's level elevation.
            switch (index)
            {
                case 0:
                    OpeningLayoutBuilder layoutBuilder = new OpeningLayoutBuilder();
                    layoutBuilder.GenerateOpenings(model,
                        viewPlan,
                        wallsByPoint,
                        curvesByPoint,
                        document);

                    break;
                case 3:
                    OpeningTagPlacer tagPlacer = new OpeningTagPlacer();
                    tagPlacer.PlaceTags(model,
                        viewPlan,
                        wallsByPoint,
                        curvesByPoint,
                        document,
                        index);
                    break;
                case 4:
                    // Instances with an arc on the top face are tagged like index 3. Other
                    // instances get a mode-4 annotation built from their outline.
                    if (Geometry2.GeometryHelper.HasArcOnTopFace(model.HostElement as FamilyInstance))
                    {
                        OpeningTagPlacer arcTagPlacer = new OpeningTagPlacer();
                        arcTagPlacer.PlaceTags(model,
                            viewPlan,
                            wallsByPoint,
                            curvesByPoint,
                            document,
                            index);
                    }
                    else
                    {
                        // The outline result is ignored; on failure the list stays empty and is
                        // still passed to the annotator.
                        List<XYZ> outlinePoints = new List<XYZ>();
                        TryGetOpeningOutline(model, ref outlinePoints);

                        OpeningAnnotator annotator = new OpeningAnnotator();
                        annotator.CreateOpeningAnnotation(model,
                            null,
                            outlinePoints,
                            viewPlan,
                            wallsByPoint,
                            curvesByPoint, LinkedDocuments, 4);
                    }


                    break;
                case 5:
                    WallOpeningCreator openingCreator = new WallOpeningCreator();
                    openingCreator.CreateOpening(model,
                        viewPlan,
                        null,
                        null,
                        document,
                        index);

                    break;
                // Indices not listed fall through here without any action.
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Creates one detail per intersection point, passing the host element and the element met
        /// at that point. Uses levelElevations, so SelectFloorViews must have run first.
        /// </summary>
        private void CreateOpeningDetails(HostElementLink model, List<HostElementLink> relatedModels, ViewPlan viewPlan, Dictionary<XYZ, DataWall> wallsByPoint, Dictionary<XYZ, List<Curve>> curvesByPoint, Dictionary<XYZ, Element> intersections)
        {
            WallOpeningDetailer detailer = new WallOpeningDetailer();
            // An empty dictionary creates nothing, and each key is a distinct point.
            foreach (var intersection in intersections)
            {
                detailer.CreateOpeningDetail(model,
                    relatedModels,
                    viewPlan,
                    wallsByPoint,
                    levelElevations,
                    curvesByPoint,
                    intersection.Key, intersection.Value, document);
            }
        }

        /// <summary>
        /// Calls the projector once per floor or roof intersection point, passing the element hit
        /// at that point.
        /// </summary>
        private void ProjectOpenings(HostElementLink model, ViewPlan viewPlan, Dictionary<XYZ, DataWall> wallsByPoint, Dictionary<XYZ, List<Curve>> curvesByPoint, Dictionary<XYZ, Element> intersections)
        {
            OpeningProjector projector = new OpeningProjector();
            foreach (var intersection in intersections)
            {
                projector.ProjectOpening(model,
                    viewPlan,
                    wallsByPoint,
                    curvesByPoint,
                    document,
                    intersection.Key, intersection.Value);
            }
        }

        /// <summary>
        /// Annotates an opening instance in mode 0, with the outline computed from its model.
        /// </summary>
        private void AnnotateOpening(FamilyInstance instance, HostElementLink model,
                    ViewPlan viewPlan, Dictionary<XYZ, DataWall> wallsByPoint, Dictionary<XYZ, List<Curve>> curvesByPoint)
        {
            List<XYZ> outlinePoints = new List<XYZ>();
            // The boolean result is not checked, so a failed outline leads to an annotation call
            // with an empty point list.
            TryGetOpeningOutline(model, ref outlinePoints);

            OpeningAnnotator annotator = new OpeningAnnotator();
            annotator.CreateOpeningAnnotation(model,
                instance,
                outlinePoints,
                viewPlan,
                wallsByPoint,
                curvesByPoint, LinkedDocuments, 0);
        }
    }
}
