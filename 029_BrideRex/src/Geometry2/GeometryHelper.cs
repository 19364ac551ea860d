/*
 * Static Revit geometry helpers for measuring where host elements sit vertically, collecting and
 * flattening faces, and finding where curves cross walls or floors. Most collectors take a
 * caller-owned list or dictionary by ref, append to it, and return false when the Revit API
 * throws, so a failed call can leave partial results behind. Vertical measurements go through
 * HostElementLink, where a non-null LinkInstance means the element's coordinates must be shifted
 * by the link's transform. Level elevations from GetLevelsInRange and GetElevations feed
 * FindNextLevelElevation, which SetViewRangeFilter uses to bound a plan view's level band. The
 * class is partial, and its private instance fields are set only by the private constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using ElementModels;

namespace Geometry2
{
    partial class GeometryHelper
    {
        /// <summary>
        /// Caches the command data, the active UI document and its Document so instance members
        /// share one document.
        /// </summary>
        private GeometryHelper(ExternalCommandData data)
        {
            commandData = data;
            uiDocument = commandData.Application.ActiveUIDocument;
            document = uiDocument.Document;
        }
        /// <summary>
        /// Returns false with bottomZ 0 when the host element has no model bounding box; otherwise
        /// bottomZ is the box's minimum Z.
        /// </summary>
        public static bool GetBottomZ(ElementModels.HostElementLink link, out double bottomZ)
        {
            bottomZ = 0.0;
            BoundingBoxXYZ box= link.HostElement.get_BoundingBox(null);
            if (box==null)
            {
                return false;
            }
            bottomZ = box.Min.Z;
            // For a linked element, the box is in the link's coordinates, so the Z contribution of
            // the link's total transform is added to express the bottom in host coordinates.
            if (link.LinkInstance != null)
            {
                bottomZ += VelbeNex.ElementSearchUtility.LinkDocumentSuite.LinkDocumentUtility.CalculateTransformEffectOnZ(link.LinkInstance.GetTotalTransform());
            }
            return true;
        }
        /// <summary>
        /// Measures the element's bottom relative to the nearest level strictly below it, e.g.
        /// levels 0, 10, 20 with bottom 14 give 14 − 10 = 4.
        /// </summary>
        public static bool GetOffsetFromLevelBelow(ElementModels.HostElementLink link, out double offset)
        {
            offset = 0.0;
            double bottomZ;
            if (!GetBottomZ( link,out bottomZ))
            {
                return false;
            }
            // For a linked element, levels are read from the document that owns the link instance,
            // matching the transformed bottom Z from GetBottomZ.
            Document doc = link.HostElement.Document;
            if (link.LinkInstance != null)
            {
                doc = link.LinkInstance.Document;
            }
            FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Level));
            List<double> elevations = new List<double>();
            foreach (Element element in collector)
            {
                if (element != null && (element as Level)!=null)
                {
                    if (NorvaDor.Geometry.LessThan((element as Level).Elevation, bottomZ))
                    {
                        elevations.Add((element as Level).Elevation);
                    }
                }
            }
            // With no level below, the offset is the bottom Z itself, measured from elevation
            // zero.
            if (elevations.Count == 0)
            {
                offset = bottomZ;
            }
            else
            {
                // Sorting by the negated value puts the highest level below the bottom first.
                elevations = elevations.OrderBy(value => -value).ToList<double>();
                offset = bottomZ - elevations[0];
            }
            return true;
        }
        /// <summary>
        /// Builds a bounding-box filter spanning the view's outline horizontally and, vertically,
        /// from the view's level up to the next elevation in the list.
        /// </summary>
        public static void SetViewRangeFilter(ViewPlan view, List<double> elevations, ref BoundingBoxIntersectsFilter filter, bool includeBounds)
        {
            double bottom = view.GenLevel.Elevation;
            // FindNextLevelElevation appends an entry to elevations, so the caller's list grows by
            // one on each call.
            double top = FindNextLevelElevation(bottom, elevations);
            BoundingBoxUV outline = view.Outline;
            // The outline is multiplied by the view scale before being used as model X/Y extents.
            UV min = outline.Min * (double)view.Scale;
            UV max = outline.Max * (double)view.Scale;
            double tolerance = WelviVio.LIB.NumbericTools.mmToFeet( 1);
            Outline box = null;
            if (includeBounds)
            {
                box = new Outline(new XYZ(min.U, min.V, bottom ), new XYZ(max.U, max.V, top));
            }
            else
            {
                // Without bounds, the box is pulled in by the mmToFeet(1) tolerance at top and
                // bottom, so elements that only touch the level planes are excluded.
                box = new Outline(new XYZ(min.U, min.V, bottom + tolerance), new XYZ(max.U, max.V, top - tolerance));
            }
            filter = new BoundingBoxIntersectsFilter(box);
        }
        /// <summary>
        /// Returns every element whose runtime type is exactly RevitLinkInstance, in collector
        /// order.
        /// </summary>
        public static List<RevitLinkInstance> GetRevitLinkInstances(Document doc)
        {
            ICollection<ElementId> ids = new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).ToElementIds();
            List<RevitLinkInstance> links = new List<RevitLinkInstance>();
            foreach (ElementId id in ids)
            {
                Element element = doc.GetElement(id);
                if (element.GetType() == typeof(RevitLinkInstance))
                {
                    RevitLinkInstance link=element as RevitLinkInstance;
                    if (link != null)
                    {
                        links.Add(link);

                    }
                }
            }
            return links;


        }
        /// <summary>
        /// Appends planar faces whose normal matches the given normal or its opposite, so both top
        /// and bottom faces match BasisZ.
        /// </summary>
        public static bool CollectFacesByNormal(Element element, ref List<Face> faces, XYZ normal, View view = null)
        {
            try
            {
                Options options = new Options();
                options.ComputeReferences = false;
                options.IncludeNonVisibleObjects = true;
                if (view != null)
                {
                    options.View = view;
                }
                else
                {
                    options.DetailLevel = ViewDetailLevel.Fine;//如果没有指定视图，则使用最详细的几何信息
                }
                // Top-level objects are handled three ways: bare planar faces are tested here,
                // solids are delegated, and instance symbol geometry is scanned without applying
                // the instance transform.
                IEnumerator<GeometryObject> enumerator = element.get_Geometry(options).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    GeometryObject geometry = enumerator.Current;
                    if (geometry is PlanarFace)
                    {
                        PlanarFace planarFace = geometry as PlanarFace;
                        if (planarFace.FaceNormal.IsAlmostEqualTo(normal) || planarFace.FaceNormal.IsAlmostEqualTo(normal.Negate()))
                        {
                            faces.Add(geometry as PlanarFace);
                        }
                    }
                    else
                    {
                        if (geometry is Solid)
                        {
                            if (CollectSolidFacesByNormal(geometry as Solid, ref faces, normal))
                            {
                                continue;
                            }
                            // The first solid that fails aborts with false, and faces already
                            // appended stay in the list.
                            return false;
                        }
                        else if (geometry is GeometryInstance)
                        {
                            foreach (GeometryObject symbolObject in (geometry as GeometryInstance).SymbolGeometry)
                            {
                                // Symbol objects that are not solids cast to null, which
                                // CollectSolidFacesByNormal accepts as success with nothing added.
                                if (!CollectSolidFacesByNormal(symbolObject as Solid, ref faces, normal))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// A null solid returns true and adds nothing.
        /// </summary>
        public static bool CollectSolidFacesByNormal(Solid solid, ref List<Face> faces, XYZ normal)
        {
            try
            {
                if (solid != null)
                {
                    foreach (Face face in solid.Faces)
                    {
                        if (face.GetType() == typeof(PlanarFace))
                        {
                            PlanarFace planarFace = face as PlanarFace;
                            // Normals are normalized before comparing, and opposite-facing faces
                            // also match.
                            if (planarFace.FaceNormal.Normalize().IsAlmostEqualTo(normal) || planarFace.FaceNormal.Normalize().IsAlmostEqualTo(normal.Negate()))
                            {
                                faces.Add(face);
                            }
                        }
                        else if (face.GetType() == typeof(CylindricalFace))
                        {
                            // Cylindrical faces are added whatever the requested normal is.
                            faces.Add(face);
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Triangulates each face and appends every mesh vertex mapped through transform; shared
        /// vertices appear once per triangulation, not once overall.
        /// </summary>
        public static bool TriangulateFaceVertices(Transform transform, List<Face> faces, ref List<XYZ> points)
        {
            try
            {
                foreach (Face face in faces)
                {
                    foreach (XYZ vertex in face.Triangulate().Vertices)
                    {
                        XYZ point = transform.OfPoint(vertex);
                        points.Add(point);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Drops Z from each point and keeps only points not already present within IsAlmostEqualTo
        /// tolerance, e.g. (1,2,5) and (1,2,9) both become one (1,2,0).
        /// </summary>
        public static bool FlattenPoints(List<XYZ> points, ref List<XYZ> flatPoints)
        {
            try
            {
                foreach (XYZ point in points)
                {
                    // The return value of AddFlattenedPoint is ignored; its own exceptions are
                    // caught there and never reach this try block.
                    AddFlattenedPoint(point, ref flatPoints);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        private static bool AddFlattenedPoint(XYZ point, ref List<XYZ> flatPoints)
        {
            try
            {
                // Each new point is compared against every kept point, so the cost grows
                // quadratically with the number of points.
                XYZ flat = new XYZ(point.X, point.Y, 0);
                foreach (XYZ existing in flatPoints)
                {
                    if (existing.IsAlmostEqualTo(flat))
                    {
                        return true;
                    }
                }
                flatPoints.Add(flat);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Writes the two values into lower and upper in ascending order, treating values within
        /// 1e-06 as already ordered, e.g. (5, 3) gives lower 3 and upper 5.
        /// </summary>
        public static void OrderValues(double first, double second, ref double lower, ref double upper)
        {
            if (first - second <= 1e-06)
            {
                lower = first;
                upper = second;
                return;
            }
            lower = second;
            upper = first;
            return;
        }
        /// <summary>
        /// Returns the upper end of the band [elevations[i], elevations[i+1]) containing the
        /// elevation; the loop assumes ascending order and an empty list throws on the first index.
        /// </summary>
        public static double FindNextLevelElevation(double elevation, List<double> elevations)
        {
            double lower = 0.0;
            double upper = 0.0;
            double extra = 50;
            // A sentinel 50 above the last entry is appended to the caller's list so an elevation
            // above the highest level still gets a band, e.g. [0, 10, 20] becomes [0, 10, 20, 70].
            double last = elevations[elevations.Count - 1] + extra;
            elevations.Add(last);
            for (int i = 0; i < elevations.Count - 1; i++)
            {
                lower = elevations[i];
                upper = elevations[i + 1];
                // With [0, 10, 20, 70], an elevation of 12 returns 20 and 25 returns 70.
                if (Transfer.Utils.Geometry.LessThan(elevation, upper) && Transfer.Utils.Geometry.Greaterthan_Or_Equal(elevation, lower))
                {
                    return upper;
                }
            }
            // An elevation below the first entry matches no band and gets itself plus 3, e.g. −5
            // gives −2.
            return elevation + 3;
        }
        /// <summary>
        /// Both bounds are inclusive, and results are ordered by BrideRex.LevelComparer.
        /// </summary>
        public static List<Level> GetLevelsInRange(Document doc, double minElevation, double maxElevation)
        {
            List<Level> levels = new List<Level>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            foreach (Element element in collector.OfClass(typeof(Level)).ToElements())
            {
                Level level = element as Level;
                double elevation = level.Elevation;
                if (elevation >= minElevation && elevation <= maxElevation)
                {
                    levels.Add(level);
                }
            }
            levels.Sort(new BrideRex.LevelComparer());
            return levels;
        }

        public static List<double> GetElevations(List<Level> levels)
        {
            List<double> elevations = new List<double>();
            foreach (Level level in levels)
            {
                double elevation = level.Elevation;
                elevations.Add(elevation);
            }
            return elevations;
        }

        /// <summary>
        /// Reads the width parameter from the wall's type, so instance-level differences are not
        /// seen.
        /// </summary>
        public static double GetWallThickness(Wall wall)
        {
            return wall.WallType.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
        }
        /// <summary>
        /// True when the line's direction is at right angles to the face normal, meaning the line
        /// runs parallel to the face's plane; a non-planar face gives a null cast and throws.
        /// </summary>
        public static bool IsLinePerpendicularToFace(Line line, Face face)
        {
            XYZ direction = line.Direction.Normalize();
            XYZ normal = (face as PlanarFace).FaceNormal.Normalize();
            if (Transfer.Utils.Geometry.IsEqual(direction.AngleTo(normal), Math.PI / 2))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rebuilds a straight line between the location curve's endpoints, so an arc location
        /// becomes its chord; returns null for elements without a location curve.
        /// </summary>
        public static Line GetLocationLine(Element element)
        {
            LocationCurve locationCurve = element.Location as LocationCurve;
            if (locationCurve == null)
            {
                return null;
            }
            return Line.CreateBound(locationCurve.Curve.GetEndPoint(0), locationCurve.Curve.GetEndPoint(1));
        }
        /// <summary>
        /// Finds where curve crosses the element's location curve in plan and records each crossing
        /// as a point on curve mapped to the element.
        /// </summary>
        public static bool CollectCurveIntersections(Curve curve, Element element, ref Dictionary<XYZ, Element> intersections)
        {
            try
            {
                XYZ start = curve.GetEndPoint(0);
                XYZ end = curve.GetEndPoint(1);
                XYZ elementStart = XYZ.Zero;
                XYZ elementEnd = XYZ.Zero;
                if (GetCurveEndPoints(element, ref elementStart, ref elementEnd))
                {
                    // Curve is flattened to the element's start Z so both curves lie in one
                    // horizontal plane for the 2D intersection.
                    double z = elementStart.Z;
                    XYZ flatStart = new XYZ(start.X, start.Y, z);
                    XYZ flatEnd = new XYZ(end.X, end.Y, z);
                    Line flatLine = Line.CreateBound(flatStart, flatEnd);
                    IntersectionResultArray results = null;
                    Curve elementCurve = GetLocationCurve(element);
                    if (flatLine.Intersect(elementCurve, out results) == SetComparisonResult.Overlap)
                    {
                        for (int i = 0; i < results.Size; i++)
                        {
                            XYZ point = results.get_Item(i).XYZPoint;
                            // A vertical line through each plan crossing is intersected with the
                            // original curve to lift the point back to the curve's own height.
                            Line vertical = Line.CreateUnbound(point, XYZ.BasisZ);
                            IntersectionResultArray verticalResults = null;
                            if (vertical.Intersect(curve, out verticalResults) == SetComparisonResult.Overlap && verticalResults.Size > 0)
                            {
                                point = verticalResults.get_Item(0).XYZPoint;
                                // A point that is already a key is kept with its first element, so
                                // earlier callers win.
                                if (!intersections.Keys.Contains(point))
                                {
                                    intersections.Add(point, element);
                                }
                            }
                        }
                    }
                }
                // True is returned even when nothing intersects; false only means the API threw.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// For a floor and a straight curve, records in intersections where the line meets the
        /// floor's upward-facing faces; non-floor elements fall through to the points list.
        /// </summary>
        public static List<XYZ> GetFloorIntersectionPoints(Curve curve, Element element, ref Dictionary<XYZ, Element> intersections)
        {
            List<XYZ> points = new List<XYZ>();
            try
            {
                if (element is Floor)
                {
                    Floor floor = element as Floor;
                    List<Face> faces = new List<Face>();
                    // Returns null when no qualifying face exists or collection fails.
                    if (!CollectFloorFacesIntersecting(floor, ref faces, curve) || faces.Count == 0)
                    {
                        return null;
                    }
                    Line line = curve as Line;
                    if (line == null)
                    {

                        return null;
                    }
                    foreach (Face face in faces)
                    {
                        // Any face whose intersection throws stops the loop with null, keeping
                        // entries already added to the dictionary.
                        if (!CollectFaceIntersections(face, line, element, ref intersections))
                        {
                            return null;
                        }
                    }
                    if (points.Count == 0)
                    {
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return points;
        }
        /// <summary>
        /// Keeps faces the curve hits whose normal at the first hit lies within 90° of +Z, i.e.
        /// faces pointing upward.
        /// </summary>
        private static bool CollectFloorFacesIntersecting(Floor floor, ref List<Face> faces, Curve curve)
        {
            try
            {
                Options options = new Options();
                options.ComputeReferences = true;
                options.DetailLevel = ViewDetailLevel.Fine;
                IEnumerator<GeometryObject> enumerator = floor.get_Geometry(options).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    GeometryObject geometry = enumerator.Current;
                    if (geometry is Solid)
                    {
                        foreach (Face face in (geometry as Solid).Faces)
                        {
                            IntersectionResultArray results = null;
                            if (face.Intersect(curve, out results) == SetComparisonResult.Overlap)
                            {
                                UV uv = results.get_Item(0).UVPoint;
                                XYZ normal = face.ComputeNormal(uv);
                                if (Transfer.Utils.Geometry.LessThan(XYZ.BasisZ.AngleTo(normal.Normalize()), Math.PI / 2))
                                {
                                    faces.Add(face);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Any result other than Disjoint is accepted, and each point becomes a key mapped to the
        /// element unless already present.
        /// </summary>
        private static bool CollectFaceIntersections(Face face, Line line, Element element, ref Dictionary<XYZ, Element> intersections)
        {
            try
            {
                IntersectionResultArray results = new IntersectionResultArray();
                SetComparisonResult comparison = face.Intersect(line, out results);
                if (SetComparisonResult.Disjoint != comparison)
                {
                    if (results != null && !results.IsEmpty)
                    {
                        for (int i = 0; i < results.Size; i++)
                        {
                            XYZ point = results.get_Item(i).XYZPoint;
                            if (!intersections.Keys.Contains(point))
                            {
                                intersections.Add(point, element);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Copies the location curve's endpoints into start and end; they are left unchanged when
        /// false is returned.
        /// </summary>
        private static bool GetCurveEndPoints(Element element, ref XYZ start, ref XYZ end)
        {
            if (element == null)
            {
                return false;
            }
            Curve curve = GetLocationCurve(element);
            if (curve != null)
            {
                start = curve.GetEndPoint(0);
                end = curve.GetEndPoint(1);
                return true;
            }
            return false;
        }
        public static Curve GetLocationCurve(Element element)
        {
            if (element == null)
            {
                return null;
            }
            LocationCurve locationCurve = element.Location as LocationCurve;
            if (locationCurve != null)
            {
                return locationCurve.Curve;
            }
            return null;
            
        }
        /// <summary>
        /// Replaces each curve with a straight line between its endpoints at the given point's Z,
        /// so arcs become chords and a vertical curve collapses to coincident endpoints, which
        /// Line.CreateBound rejects.
        /// </summary>
        public static List<Curve> ProjectCurvesToElevation(List<Curve> curves, XYZ elevationPoint)
        {
            List<Curve> projected = new List<Curve>();
            foreach (Curve curve in curves)
            {
                XYZ start = new XYZ(curve.GetEndPoint(0).X, curve.GetEndPoint(0).Y, elevationPoint.Z);
                XYZ end = new XYZ(curve.GetEndPoint(1).X, curve.GetEndPoint(1).Y, elevationPoint.Z);
                Line line = Line.CreateBound(start, end);
                projected.Add(line);
            }
            return projected;
        }
        /// <summary>
        /// Checks for the resource string with id 1910 inside text; null text throws.
        /// </summary>
        public static bool ContainsKeyword(string text)
        {
            if (text.Contains(ResourceStrings.StringLookup.GetString(1910)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Collects the instance's horizontal faces (up and down), takes the one with the largest
        /// area, and reports whether any of its edges is an arc.
        /// </summary>
        public static bool HasArcOnTopFace(FamilyInstance instance)
        {
            List<Face> faces = new List<Face>();
            // The success flag is ignored; only whether any faces were gathered matters.
            CollectFacesByNormal(instance, ref faces, XYZ.BasisZ);
            if (faces.Count < 1)
            {
                return false;
            }
            faces = faces.OrderByDescending(face => face.Area).ToList<Face>();
            foreach (EdgeArray loop in faces[0].EdgeLoops)
            {
                foreach (Edge edge in loop)
                {
                    Curve edgeCurve = edge.AsCurve();
                    if (edgeCurve == null)
                    {
                        continue;
                    }
                    if (edgeCurve is Arc)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Shifts both endpoints by half the distance along direction, e.g. a unit direction with
        /// distance 2 moves the curve by 1, and always returns a straight line.
        /// </summary>
        public static Curve OffsetCurve(Curve curve, XYZ direction, double distance)
        {
            XYZ start = curve.GetEndPoint(0).Add(direction * 0.5 * distance);
            XYZ end = curve.GetEndPoint(1).Add(direction * 0.5 * distance);
            return Line.CreateBound(start, end);
        }
        /// <summary>
        /// Returns the first text note type whose name matches exactly and case-sensitively, or
        /// null when none does.
        /// </summary>
        public static TextNoteType FindTextNoteTypeByName(string name, Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(TextNoteType));
            TextNoteType result = null;
            foreach (TextNoteType type in collector)
            {
                if (type.Name == name)
                {
                    result = type;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the Z of a point-based element, mapped through the link transform when linked;
        /// elements without a LocationPoint cause a null dereference.
        /// </summary>
        public static double GetElementZ(ElementModels.HostElementLink link)
        {
            XYZ point = null;
            if (link.LinkInstance != null)
            {
                point = (link.HostElement.Location as LocationPoint).Point;
                // This uses GetTransform, whereas GetBottomZ uses GetTotalTransform.
                point = link.LinkInstance.GetTransform().OfPoint(point);
            }
            else
            {
                point = (link.HostElement.Location as LocationPoint).Point;
            }
            return point.Z;
        }
        /// <summary>
        /// These fields are written only by the private constructor.
        /// </summary>
        private ExternalCommandData commandData;
        private UIDocument uiDocument;
        private Document document;
    }
}
