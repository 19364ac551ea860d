/*
 * Finds the elements enclosed by closed loops drawn as detail curves in a plan view, in the host
 * model and, if asked, in linked models. The selected curve ids are turned into 2D poles, and a
 * loop searcher joins them into closed loops. Each loop is flattened into a point polygon, and
 * elements are tested against it by their location point or by their curve endpoints. For links, a
 * box made from the view outline and the height from the view's level to the next level limits
 * which family instances are read before that test. The constructor looks up or creates a 3D view
 * with a fixed name, which only gates the link step.
 */
using TopologySearch.LoopSearch;
using NorvaDor;
using Assist;
using WelviVio.Revit;
using VelbeNex.ElementSearchUtility.LinkDocumentSuite;
using System;
using System.Collections.Generic;
using System.Linq;
using TopologySearch;

namespace LanviLia
{
    public class CollectSelAreaElement
    {
        private Autodesk.Revit.UI.UIApplication _uiApp;
        Autodesk.Revit.DB.Document _doc;
        /// <summary>
        /// 3D view found or created in the constructor; the collection methods read it only as a
        /// null check before searching links.
        /// </summary>
        Autodesk.Revit.DB.View3D _viewWin;
        public CollectSelAreaElement(Autodesk.Revit.UI.UIApplication uiApp)
        {
            _uiApp = uiApp;
            _doc = uiApp.ActiveUIDocument.Document;
            // Runs at construction, so creating this object can start and commit a transaction in
            // the active document when the named view is missing.
            _viewWin = GetSecondViewWindow3D();
        }

        /// <summary>
        /// 获取第二个视图窗口
        /// </summary>
        private Autodesk.Revit.DB.View3D GetSecondViewWindow3D()
        {
            Autodesk.Revit.DB.FilteredElementCollector coll3D =
                new Autodesk.Revit.DB.FilteredElementCollector(_doc);
            // Both the class and the category filters apply, so only 3D views in the views
            // category are scanned for the name.
            var lstElement3D = coll3D.OfClass(typeof(Autodesk.Revit.DB.View3D)).OfCategory(
                 Autodesk.Revit.DB.BuiltInCategory.OST_Views).ToElements().ToList();


            Autodesk.Revit.DB.View3D view = null;
            if (lstElement3D.Count > 0)
            {
                foreach (var element in lstElement3D)
                {
                    view = element as Autodesk.Revit.DB.View3D;
                    // Returns the first 3D view whose name matches exactly; otherwise the loop
                    // ends and a new view is created.
                    if (RevitVersionFuncs.GetViewName(view) == "面积明细视图")
                    {
                        return view;
                    }
                }
            }

            // The new view is made in its own transaction; on an exception the transaction is
            // rolled back and the current value of view is returned.
            var trans = new Autodesk.Revit.DB.Transaction(_doc, "新建面积明细");
            trans.Start();
            try
            {
                Autodesk.Revit.DB.XYZ vec = new Autodesk.Revit.DB.XYZ(-1, 1, -1);
                view = RevitVersionFuncs.NewView3D(_doc, vec);
                // The name setter takes a View by ref, so the 3D view is widened to View and cast
                // back after renaming.
                Autodesk.Revit.DB.View v = view;
                RevitVersionFuncs.SetViewName(ref v, "面积明细视图");
                view = v as Autodesk.Revit.DB.View3D;
                trans.Commit();
            }
            catch (Exception)
            {
                trans.RollBack();
            }

            return view;
        }


        /// <summary>
        /// Returns elements visible in view whose locations fall inside any loop formed by the
        /// selected detail curves. When bLink is true, it also returns family instances from each
        /// linked model inside those loops. Returns null rather than an empty list when no curve
        /// ids are given. An element inside more than one loop is added once per loop.
        /// </summary>
        public List<Autodesk.Revit.DB.Element> CollectAllElementInArea(bool bLink, Autodesk.Revit.DB.View view
            , List<Autodesk.Revit.DB.ElementId> lstSelDetailCurveId)
        {
            if (lstSelDetailCurveId.Count <= 0) return null;
            List<Autodesk.Revit.DB.Element> lstElement = new List<Autodesk.Revit.DB.Element>();
            List<LinkCurve> lstLinkCurve = GetAreaLinkCurve(lstSelDetailCurveId);

            foreach (var wallLoopCurves in lstLinkCurve)
            {
                List<Autodesk.Revit.DB.XYZ> lstPoint = GetDetailCurvePoints(wallLoopCurves);
                // The collector is limited to elements visible in the given view.
                Autodesk.Revit.DB.FilteredElementCollector colls = new Autodesk.Revit.DB.FilteredElementCollector(_doc, view.Id);
                CollectorElementInSelArea(lstPoint, colls, lstSelDetailCurveId, ref lstElement);
            }

            if (bLink)
            {
                // If no 3D view could be found or made, link searching is skipped and only host
                // elements are returned.
                if (this._viewWin == null) return lstElement;

                // The link step reads the level elevation and outline of a plan view.
                Autodesk.Revit.DB.ViewPlan planView = view as Autodesk.Revit.DB.ViewPlan;
                double height = planView.GenLevel.Elevation;
                // The vertical range runs from the view's level elevation up to the next level, as
                // chosen by GetHeight.
                double height2 = GetHeight(height);

                var outline = planView.Outline;
                // The outline's UV extents are multiplied by the view scale and used as the box's
                // X and Y; for example a scale of 100 turns a U of 0.5 into 50.
                var outlineMin = outline.Min * planView.Scale;
                var outlineMax = outline.Max * planView.Scale;

                // This box is given to each link collector, so only elements whose boxes meet this
                // region are read.
                Autodesk.Revit.DB.BoundingBoxIntersectsFilter bbFilter = new Autodesk.Revit.DB.BoundingBoxIntersectsFilter(new Autodesk.Revit.DB.Outline(new Autodesk.Revit.DB.XYZ(outlineMin.U, outlineMin.V, height), new Autodesk.Revit.DB.XYZ(outlineMax.U, outlineMax.V, height2)));

                var lstRevitLinkInstance = GetRevitLinkInstance();
                foreach (var rvtLinkIns in lstRevitLinkInstance)
                {
                    FilteredElementCollectorLinkDocument linkfc = new FilteredElementCollectorLinkDocument(rvtLinkIns.GetLinkDocument());
                    linkfc.AddViewLimit(bbFilter);
                    List<BaseLinkDocumentResultBean> lstBean = null;
                    // Only family instances are gathered from links, so linked walls and other
                    // system elements are not considered.
                    lstBean = linkfc.OfCalss(typeof(Autodesk.Revit.DB.FamilyInstance)).ToBeans();
                    foreach (var wallLoopCurves in lstLinkCurve)
                    {
                        List<Autodesk.Revit.DB.XYZ> lstPoint = GetDetailCurvePoints(wallLoopCurves);
                        // Each loop is tested separately against the same link results, and the
                        // loop points are rebuilt for each link instance.
                        CollectorLinkElementInSelArea(rvtLinkIns, lstPoint, lstBean, lstSelDetailCurveId, ref lstElement);
                    }
                }
            }

            return lstElement;
        }

        /// <summary>
        /// Same steps as CollectAllElementInArea, except the top of the link search box is lowered
        /// slightly below the next level.
        /// </summary>
        public List<Autodesk.Revit.DB.Element> CollectAllElementInAreaDoorAndWin(bool bLink, Autodesk.Revit.DB.View view
           , List<Autodesk.Revit.DB.ElementId> lstSelDetailCurveId)
        {
            if (lstSelDetailCurveId.Count <= 0) return null;
            List<Autodesk.Revit.DB.Element> lstElement = new List<Autodesk.Revit.DB.Element>();
            List<LinkCurve> lstLinkCurve = GetAreaLinkCurve(lstSelDetailCurveId);

            foreach (var wallLoopCurves in lstLinkCurve)
            {
                List<Autodesk.Revit.DB.XYZ> lstPoint = GetDetailCurvePoints(wallLoopCurves);
                Autodesk.Revit.DB.FilteredElementCollector colls = new Autodesk.Revit.DB.FilteredElementCollector(_doc, view.Id);
                CollectorElementInSelArea(lstPoint, colls, lstSelDetailCurveId, ref lstElement);
            }

            if (bLink)
            {
                if (this._viewWin == null) return lstElement;

                Autodesk.Revit.DB.ViewPlan planView = view as Autodesk.Revit.DB.ViewPlan;
                double height = planView.GenLevel.Elevation;
                double height2 = GetHeight(height);
                // Lowering the top by 0.1 internal units keeps elements that sit at the next level
                // out of the box; with levels at 0 and 12 the box spans 0 to 11.9.
                height2 -= 0.1;

                var outline = planView.Outline;
                var outlineMin = outline.Min * planView.Scale;
                var outlineMax = outline.Max * planView.Scale;

                Autodesk.Revit.DB.BoundingBoxIntersectsFilter bbFilter = new Autodesk.Revit.DB.BoundingBoxIntersectsFilter(new Autodesk.Revit.DB.Outline(new Autodesk.Revit.DB.XYZ(outlineMin.U, outlineMin.V, height), new Autodesk.Revit.DB.XYZ(outlineMax.U, outlineMax.V, height2)));

                var lstRevitLinkInstance = GetRevitLinkInstance();
                foreach (var rvtLinkIns in lstRevitLinkInstance)
                {
                    FilteredElementCollectorLinkDocument linkfc = new FilteredElementCollectorLinkDocument(rvtLinkIns.GetLinkDocument());
                    linkfc.AddViewLimit(bbFilter);
                    List<BaseLinkDocumentResultBean> lstBean = null;
                    lstBean = linkfc.OfCalss(typeof(Autodesk.Revit.DB.FamilyInstance)).ToBeans();
                    foreach (var wallLoopCurves in lstLinkCurve)
                    {
                        List<Autodesk.Revit.DB.XYZ> lstPoint = GetDetailCurvePoints(wallLoopCurves);
                        CollectorLinkElementInSelArea(rvtLinkIns, lstPoint, lstBean, lstSelDetailCurveId, ref lstElement);
                    }
                }
            }

            return lstElement;
        }

        private List<Autodesk.Revit.DB.RevitLinkInstance> GetRevitLinkInstance()
        {
            // Collects every link instance in the document, regardless of view.
            var lstElementId = new Autodesk.Revit.DB.FilteredElementCollector(_doc).OfClass(
                typeof(Autodesk.Revit.DB.RevitLinkInstance)).ToElementIds();
            List<Autodesk.Revit.DB.RevitLinkInstance> lstLinkInstance = new List<Autodesk.Revit.DB.RevitLinkInstance>();
            foreach (var id in lstElementId)
            {
                var ele = _doc.GetElement(id);
                // The exact type comparison leaves out any subclass of RevitLinkInstance.
                if (ele.GetType() == typeof(Autodesk.Revit.DB.RevitLinkInstance))
                {
                    var link = ele as Autodesk.Revit.DB.RevitLinkInstance;
                    if (link != null)
                    {
                        lstLinkInstance.Add(link);
                    }
                }
            }

            return lstLinkInstance;
        }

        /// <summary>
        /// Returns the elevation of the level above the given height. Levels are paired in
        /// elevation order as (i, i+1), and the first pair whose range [lower, upper) contains the
        /// height wins. For example, with levels at 0 and 12 ft, a height of 0 returns 12.
        /// </summary>
        double GetHeight(double height)
        {
            // Levels are sorted by elevation so that consecutive pairs bracket a height.
            var lstLevel = new Autodesk.Revit.DB.FilteredElementCollector(_doc).OfClass(typeof(Autodesk.Revit.DB.Level)).ToElements().OrderBy(e => (e as Autodesk.Revit.DB.Level).Elevation).ToList();
            double upLevelHeight = 0;
            double levelElevation = 0;
            for (int i = 0; i < lstLevel.Count; i++)
            {
                // The last level has no level above it, so the loop stops there; with fewer than
                // two levels no pair is checked at all.
                if (i == lstLevel.Count - 1) break;
                levelElevation = (lstLevel[i] as Autodesk.Revit.DB.Level).Elevation;
                upLevelHeight = (lstLevel[i + 1] as Autodesk.Revit.DB.Level).Elevation;
                if (Geometry.LessThan(height, upLevelHeight) && Geometry.Greaterthan_Or_Equal(height, levelElevation))
                {
                    return upLevelHeight;
                }
            }

            // Fallback when no pair brackets the height, for example at or above the top level:
            // with levels at 0 and 12 and a height of 12, the result is 12 plus 3000 mm in feet.
            return height + Common.MMToFeet(3000);
        }


        /// <summary>
        /// Turns the selected ids into closed loops. Ids that are not detail curves are ignored,
        /// and each loop from the searcher is wrapped as a LinkCurve.
        /// </summary>
        private List<LinkCurve> GetAreaLinkCurve(List<Autodesk.Revit.DB.ElementId> lstSelDetailCurveId)
        {
            List<LinkCurve> lstLinkCurve = new List<LinkCurve>();
            List<Pole2D> lstSourcePole = new List<Pole2D>();
            foreach (var eleId in lstSelDetailCurveId)
            {
                var detailCurve = _doc.GetElement(eleId) as Autodesk.Revit.DB.DetailCurve;
                if (detailCurve != null)
                {
                    Pole2D sourcePole = Pole2D.TransformWallToStructure2DPole(detailCurve.GeometryCurve,
                        Autodesk.Revit.DB.ElementId.InvalidElementId, 0, 0);
                    lstSourcePole.Add(sourcePole);
                }
            }

            StructureLoopSearcher searcher = new StructureLoopSearcher(_doc);

            // Loops are traced at the center edge location of the poles.
            var res = searcher.GetFullFloorEdgeLoops(lstSourcePole,
                    StructureLoopSearcher.SearchEdgeLocation.SEL_Center);
            foreach (var wallLoopCurves in res)
            {
                LinkCurve linkCurve = new LinkCurve(wallLoopCurves);
                lstLinkCurve.Add(linkCurve);
            }

            return lstLinkCurve;
        }

        /// <summary>
        /// Flattens a loop into the vertex list used by the inside tests. Lines add both endpoints,
        /// so a vertex shared by two adjacent lines appears twice in a row. Arcs add their
        /// tessellation points, and other curve types add nothing.
        /// </summary>
        private List<Autodesk.Revit.DB.XYZ> GetDetailCurvePoints(LinkCurve newLinkCurve)
        {
            List<Autodesk.Revit.DB.XYZ> totalPoints = new List<Autodesk.Revit.DB.XYZ>();
            foreach (var curve in newLinkCurve.CurveList)
            {
                if (curve is Autodesk.Revit.DB.Line)
                {
                    var pStart = RevitDocumentExtension.GetHYEndPoint(curve, 0);
                    var pEnd = RevitDocumentExtension.GetHYEndPoint(curve, 1);
                    totalPoints.Add(pStart);
                    totalPoints.Add(pEnd);
                }
                else if (curve is Autodesk.Revit.DB.Arc)
                {
                    IList<Autodesk.Revit.DB.XYZ> points = curve.Tessellate();
                    totalPoints.AddRange(points);
                }
            }

            return totalPoints;
        }

        /// <summary>
        /// Adds each element from the collector whose location lies inside the polygon, skipping
        /// the selected curves themselves.
        /// </summary>
        private void CollectorElementInSelArea(List<Autodesk.Revit.DB.XYZ> lstPoint
            , Autodesk.Revit.DB.FilteredElementCollector colls
            , List<Autodesk.Revit.DB.ElementId> lstSelDetailCurveId
            , ref List<Autodesk.Revit.DB.Element> lstElement)
        {
            var lstElementId = colls.ToElementIds();
            foreach (var id in lstElementId)
            {
                if (lstSelDetailCurveId.Contains(id)) continue;
                Autodesk.Revit.DB.Element ele = _doc.GetElement(id);
                // A result of -1 from the polygon test is treated as outside; any other result
                // counts as inside.
                if (ele.Location is Autodesk.Revit.DB.LocationPoint)
                {
                    Autodesk.Revit.DB.XYZ location =
                        (ele.Location as Autodesk.Revit.DB.LocationPoint).Point;
                    if (Geometry.PointInPloygon(lstPoint, location) != -1)
                    {
                        lstElement.Add(ele);
                    }
                }
                else if (ele.Location is Autodesk.Revit.DB.LocationCurve)
                {
                    var locationCurve = ele.Location as Autodesk.Revit.DB.LocationCurve;
                    // Unbound curves have no endpoints and are skipped. A bound curve counts only
                    // when both endpoints are inside, so a wall with one end outside the loop is
                    // left out.
                    if (locationCurve.Curve.IsBound)
                    {
                        Autodesk.Revit.DB.XYZ startPoint = locationCurve.Curve.GetEndPoint(0);
                        Autodesk.Revit.DB.XYZ endPoint = locationCurve.Curve.GetEndPoint(1);
                        if (Geometry.PointInPloygon(lstPoint, startPoint) != -1
                            && Geometry.PointInPloygon(lstPoint, endPoint) != -1)
                        {
                            lstElement.Add(ele);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Link counterpart of CollectorElementInSelArea. Locations are in link coordinates, so the
        /// instance transform maps them into host coordinates before the polygon test. The elements
        /// added belong to the linked document.
        /// </summary>
        private void CollectorLinkElementInSelArea(Autodesk.Revit.DB.RevitLinkInstance linkInstance, List<Autodesk.Revit.DB.XYZ> lstPoint,
            List<BaseLinkDocumentResultBean> lstBean, List<Autodesk.Revit.DB.ElementId> lstSelDetailCurveId
            , ref List<Autodesk.Revit.DB.Element> lstElement)
        {
            var trans = linkInstance.GetTransform();
            var linkDoc = linkInstance.GetLinkDocument();
            foreach (var bean in lstBean)
            {
                var ele = bean.UseElement;
                if (lstSelDetailCurveId.Contains(ele.Id)) continue;
                if (ele.Location is Autodesk.Revit.DB.LocationPoint)
                {
                    Autodesk.Revit.DB.XYZ location =
                        (ele.Location as Autodesk.Revit.DB.LocationPoint).Point;
                    // Without this mapping, a link placed with an offset or rotation would be
                    // tested in the wrong place.
                    location = trans.OfPoint(location);
                    if (Geometry.PointInPloygon(lstPoint, location) != -1)
                    {
                        lstElement.Add(ele);
                    }
                }
                else if (ele.Location is Autodesk.Revit.DB.LocationCurve)
                {
                    var locationCurve = ele.Location as Autodesk.Revit.DB.LocationCurve;
                    // Both transformed endpoints must land inside the polygon for a curve-located
                    // element to be added.
                    Autodesk.Revit.DB.XYZ startPoint = locationCurve.Curve.GetEndPoint(0);
                    startPoint = trans.OfPoint(startPoint);
                    Autodesk.Revit.DB.XYZ endPoint = locationCurve.Curve.GetEndPoint(1);
                    endPoint = trans.OfPoint(endPoint);
                    if (Geometry.PointInPloygon(lstPoint, startPoint) != -1
                        && Geometry.PointInPloygon(lstPoint, endPoint) != -1)
                    {
                        lstElement.Add(ele);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the vertex list of each loop formed by the given detail curves instead of the
        /// elements they enclose.
        /// </summary>
        public List<List<Autodesk.Revit.DB.XYZ>> GetAreaPointArr(List<Autodesk.Revit.DB.ElementId> lstDrawDetailCurve)
        {
            var lstAreaDataPextPoint = new List<List<Autodesk.Revit.DB.XYZ>>();
            List<LinkCurve> lstLinkCurve = GetAreaLinkCurve(lstDrawDetailCurve);
            foreach (var linkCurve in lstLinkCurve)
            {
                var lstAreaEpt = GetDetailCurvePoints(linkCurve);
                // Loops that yield two or fewer points are dropped, since they cannot bound an
                // area.
                if (lstAreaEpt.Count > 2) lstAreaDataPextPoint.Add(lstAreaEpt);
            }

            return lstAreaDataPextPoint;
        }
    }
    
}
