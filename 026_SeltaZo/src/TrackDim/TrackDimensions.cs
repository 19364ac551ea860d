/*
 * Finds a snap point for a dimension marker that runs from a start point to an end point, measured
 * from a separate origin point. It chooses between the nearest grid line and the nearest planar
 * face of elements in the host document or in loaded Revit links. The constructor stores the
 * points, the marker direction, the host element's UniqueId and the vector flag, and it collects
 * the link instances once. GetRecentPt is the entry point. Geometry from a link is worked in that
 * link's own coordinates through the inverse of its total transform, and each result is mapped
 * back into host coordinates before distances to the origin are compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using SeltaZo.Public;
using NorvaDor;

namespace TrackDim
{
    public class TrackDimensions
    {
        private Document m_doc;
        private XYZ m_ptOrigin;
        private XYZ m_ptStart;
        private XYZ m_ptEnd;
        /// <summary>
        /// Unit direction from m_ptStart to m_ptEnd. It is used both to filter faces by their
        /// normal and to filter grids by perpendicularity.
        /// </summary>
        private XYZ m_vector;
        /// <summary>
        /// Link instances collected once by the constructor and reused by the grid search and the
        /// element search.
        /// </summary>
        private List<RevitLinkInstance> m_links;
        /// <summary>
        /// UniqueId of the host element. It is resolved with Document.GetElement(string), and it
        /// excludes that element from the element search in the host and in every link.
        /// </summary>
        private string m_strHostGUID;
        /// <summary>
        /// When true, only faces parallel to the marker and grids perpendicular to it are
        /// considered, and candidate elements must be crossed by the extended marker. When false,
        /// every planar face and every line grid qualifies.
        /// </summary>
        private bool m_isHavingVector;

        public TrackDimensions(Document doc, XYZ ptOri, XYZ ptStart, XYZ ptEnd, string strHostGUID, bool isHavingVector)
        {
            m_doc = doc;
            m_ptOrigin = ptOri;
            m_ptStart = ptStart;
            m_ptEnd = ptEnd;
            m_vector = (ptEnd - ptStart).Normalize();
            m_strHostGUID = strHostGUID;
            m_isHavingVector = isHavingVector;

            // Links are gathered here so that both searches see the same set of instances.
            m_links = GetLinks(doc);
        }

        /// <summary>
        /// ptMin and ptMax bound the box that elements must intersect. The result is whichever
        /// candidate lies nearer to the origin, the grid point or the element point. It is null
        /// only when neither search finds anything.
        /// </summary>
        public XYZ GetRecentPt(XYZ ptMin, XYZ ptMax, double dOffset, List<BuiltInCategory> lstCategory)
        {
            var ptGrid = GetClosestGrid();
            var ptElement = GetRecentPtElement(ptMin, ptMax, dOffset, lstCategory);
            return ComparePt(ptGrid, ptElement);
        }

        /// <summary>
        /// A null candidate yields the other one. On equal distances the first argument wins, for
        /// example 3.0 against 3.0 returns ptGrid, so in GetRecentPt a tie goes to the grid.
        /// </summary>
        private XYZ ComparePt(XYZ ptGrid, XYZ ptElement)
        {
            if (null == ptGrid) return ptElement;
            if (null == ptElement) return ptGrid;
            var dGrid = m_ptOrigin.DistanceTo(ptGrid);
            var dElement = m_ptOrigin.DistanceTo(ptElement);
            if (Geometry.Lessthan_Or_Equal(dGrid, dElement))
            {
                return ptGrid;
            }
            return ptElement;
        }

        /// <summary>
        /// Returns the point on the chosen grid line closest to the origin, in host coordinates.
        /// GetClosestGrid(list) skips grids whose curve is not a Line, so the cast here always gets
        /// a line.
        /// </summary>
        private XYZ GetClosestGrid()
        {
            Transform transform = null;
            Grid grid = GetClosest(out transform);
            if (null == grid)
            {
                return null;
            }
            Line line = grid.Curve as Line;
            if (null != transform)
            {
                line = line.CreateTransformed(transform) as Line;
            }

            return line.Project(m_ptOrigin).XYZPoint;
        }

        /// <summary>
        /// Searches the host elements and the link elements separately and keeps the nearer of the
        /// two results. A missing side simply defers to the other.
        /// </summary>
        private XYZ GetRecentPtElement(XYZ ptMin, XYZ ptMax, double dOffset, List<BuiltInCategory> lstCategory)
        {
            var elements = GetElementsWithTransform(ptMin, ptMax, lstCategory, false);
            var elementslinks = GetElementsWithTransform(ptMin, ptMax, lstCategory, true);
            var ptEle = GetRecentPtElement(elements, dOffset);
            var ptLinks = GetRecentPtElement(elementslinks, dOffset);
            return ComparePt(ptEle, ptLinks);
        }

        /// <summary>
        /// Keeps the candidate point nearest to the origin over all elements. Because the
        /// comparison is strict, the first element found wins a tie. Columns are handled through
        /// GetRecentPt(faces, transform). Every other element must pass IsIntersectWithVector and
        /// is then resolved by GetPointWithoutVector.
        /// </summary>
        private XYZ GetRecentPtElement(Dictionary<Element, Transform> elements, double dOffset)
        {
            List<Face> lstface = new List<Face>();

            //遍历要找的构件
            XYZ recentpt = null;

            double mindis = double.MaxValue;

            foreach (var element in elements)
            {
                Element key = element.Key;
                Transform transform = element.Value;

                if (null == key)
                {
                    continue;
                }

                XYZ vFamily = m_vector;
                if (null != transform)
                {
                    // Face normals of a linked element are in link coordinates, so the marker
                    // direction is rotated into that space. OfVector ignores translation.
                    vFamily = transform.Inverse.OfVector(m_vector);
                }
                // A column family instance takes the branch that also checks overlap with a host
                // wall, and it projects face origins onto the marker segment.
                if (key is FamilyInstance && key.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Columns)
                {
                    lstface = GetFacesWithoutVector(key, vFamily);
                    XYZ ptSugMin = GetRecentPt(lstface, transform);
                    if (null == ptSugMin)
                    {
                        continue;
                    }
                    var d = m_ptOrigin.DistanceTo(ptSugMin);
                    if (Geometry.LessThan(d, mindis))
                    {
                        recentpt = ptSugMin;
                        mindis = d;
                    }
                    continue;
                }


                lstface = GetFacesWithoutVector(key, vFamily);

                // Only applies when m_isHavingVector is set. Otherwise the check always passes.
                bool isIntersect = IsIntersectWithVector(m_ptEnd, dOffset, lstface, transform);
                if (!isIntersect)
                {
                    continue;
                }

                // m_ptEnd serves as the far end of the marker line used for the foot-point
                // calculation.
                XYZ ptHostAxis = GetPointWithoutVector(m_ptEnd, lstface, transform);

                if (null == ptHostAxis)
                {
                    continue;
                }

                double d1 = m_ptOrigin.DistanceTo(ptHostAxis);
                if (Geometry.LessThan(d1, mindis))
                {
                    recentpt = ptHostAxis;
                    mindis = d1;
                }
            }
            return recentpt;
        }

        /// <summary>
        /// Returns null when the host is a wall and none of these faces crosses the wall's side
        /// edges. Otherwise it projects each face origin onto the bounded marker segment, keeps the
        /// projection nearest to the origin, and maps it back to host space.
        /// </summary>
        private XYZ GetRecentPt(List<Face> lstface, Transform transform)
        {
            if (!HaveIntersect(lstface))
            {
                return null;
            }
            XYZ ptMarkerStart = null;
            XYZ ptMarkerEnd = null;
            XYZ ptOrigin = null;
            if (null != transform)
            {
                // The marker points and the origin are moved into the link's coordinates so that
                // they match the face geometry.
                ptMarkerStart = transform.Inverse.OfPoint(m_ptStart);
                ptMarkerEnd = transform.Inverse.OfPoint(m_ptEnd);
                ptOrigin = transform.Inverse.OfPoint(m_ptOrigin);
            }
            else
            {
                ptMarkerStart = m_ptStart;
                ptMarkerEnd = m_ptEnd;
                ptOrigin = m_ptOrigin;
            }

            Line curve = Line.CreateBound(ptMarkerStart, ptMarkerEnd);
            var mindis = double.MaxValue;
            XYZ XYZ = null;
            foreach (var face in lstface)
            {
                PlanarFace f = face as PlanarFace;
                // Because the line is bound, a face origin lying beyond an end of the marker
                // projects onto that end point.
                XYZ tempXYZ = curve.Project(f.Origin).XYZPoint;
                if (null == tempXYZ)
                {
                    continue;
                }

                var d = tempXYZ.DistanceTo(ptOrigin);

                if (Geometry.LessThan(d, mindis))
                {
                    mindis = d;
                    XYZ = tempXYZ;
                }
            }
            if (null == XYZ)
            {
                return null;
            }
            if (null != transform)
            {
                return transform.OfPoint(XYZ);
            }
            return XYZ;
        }

        /// <summary>
        /// Only a wall host restricts the result. Any other host, or no host found, returns true.
        /// For a wall, the faces taken are those whose normal runs along the horizontal
        /// perpendicular of the wall's location line. The vector flag still applies, so with the
        /// flag off all planar wall faces are used. The method returns true as soon as any
        /// candidate face intersects any straight edge of those faces.
        /// </summary>
        private bool HaveIntersect(List<Face> lstface)
        {
            Element host = m_doc.GetElement(m_strHostGUID);
            if (host is Wall)
            {
                Wall wall = host as Wall;
                Line curve1 = ((host as Wall).Location as LocationCurve).Curve as Line;

                if (curve1 == null)
                {
                    return false;
                }

                XYZ direction = curve1.Direction;
                // The direction crossed with BasisZ gives a horizontal vector perpendicular to the
                // wall line. For a wall running along X, the result is along -Y.
                XYZ vector = direction.CrossProduct(XYZ.BasisZ);

                List<Face> lstWall = GetFacesWithoutVector(wall, vector);
                List<Line> lstLines = GetFacesLine(lstWall);

                IntersectionResultArray xYZs = new IntersectionResultArray();

                foreach (var face in lstface)
                {
                    PlanarFace f = face as PlanarFace;
                    if (f == null)
                    {
                        continue;
                    }

                    foreach (var line in lstLines)
                    {
                        f.Intersect(line, out xYZs);
                        if (xYZs != null && !xYZs.IsEmpty)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Collects the straight edges of every edge loop on the given faces. Curved edges fail the
        /// Line cast and are left out.
        /// </summary>
        private List<Line> GetFacesLine(List<Face> lstface)
        {
            List<Line> lstline = new List<Line>();

            foreach (var face in lstface)
            {
                foreach (EdgeArray edgeArr in face.EdgeLoops)
                {
                    foreach (Edge oEdge in edgeArr)
                    {
                        Line line = oEdge.AsCurve() as Line;
                        if (line != null)
                        {
                            lstline.Add(line);
                        }
                    }
                }
            }

            return lstline;
        }

        /// <summary>
        /// transform stays null when the grids come from the host. It is set to the link's total
        /// transform only when the grids come from a link.
        /// </summary>
        private Grid GetClosest(out Transform transform)
        {
            List<Grid> grids = new List<Grid>();
            transform = null;
            GetGridsdoc(ref grids, ref transform);

            return GetClosestGrid(grids, transform, m_vector);
        }

        /// <summary>
        /// The distance is from the origin to its projection on each grid line. The strict
        /// comparison keeps the first grid found on ties. Returns null when no line grid qualifies.
        /// </summary>
        private Grid GetClosestGrid(List<Grid> grids, Transform transform, XYZ vector)
        {
            var mindis = double.MaxValue;

            Grid grid = null;

            foreach (var item in grids)
            {
                if (null == item)
                {
                    continue;
                }
                Line tempLine = item.Curve as Line;
                if (null == tempLine)
                {
                    continue;
                }

                if (transform != null)
                {
                    tempLine = tempLine.CreateTransformed(transform) as Line;
                }

                XYZ normalizeVector = vector.Normalize();

                if (m_isHavingVector)
                {
                    // A grid is kept only when its direction meets the marker at a right angle,
                    // tested against both the vector and its negation.
                    if (!Geometry.IsEqual(Math.Abs(tempLine.Direction.AngleTo(normalizeVector)), Math.PI * 0.5) && !Geometry.IsEqual(Math.Abs(tempLine.Direction.AngleTo(normalizeVector.Negate())), Math.PI * 0.5))
                    {
                        continue;
                    }
                }


                var d = tempLine.Project(m_ptOrigin).XYZPoint.DistanceTo(m_ptOrigin);

                if (d < mindis)
                {
                    mindis = d;
                    grid = item;
                }
            }

            return grid;
        }

        /// <summary>
        /// Grids in the host take priority. Links are searched only when the host has none, and
        /// only the first link that has grids is used. Grids from different documents are therefore
        /// never mixed, and a single transform covers all of them.
        /// </summary>
        private void GetGridsdoc(ref List<Grid> lstGrid, ref Transform transform)
        {

            if (!GetGrids(ref lstGrid, m_doc))
            {
                foreach (var link in m_links)
                {
                    var doc = link.GetLinkDocument();
                    if (null == doc)
                    {
                        continue;
                    }

                    if (!GetGrids(ref lstGrid, doc))
                    {
                        continue;
                    }

                    transform = link.GetTotalTransform();
                    break;
                }
            }
        }

        /// <summary>
        /// Assigns a fresh list to lstGrid instead of appending to it. Each call discards the
        /// previous contents, so after a failed attempt the list is empty.
        /// </summary>
        private bool GetGrids(ref List<Grid> lstGrid, Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            lstGrid = collector.OfCategory(BuiltInCategory.OST_Grids).WhereElementIsNotElementType().Cast<Grid>().ToList();
            if (lstGrid.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Host elements are stored with a null transform, and link elements with their link's
        /// total transform. The same outline is applied to each link document as given.
        /// Dictionary.Add throws on a repeated key, so lstCategory must not name the same category
        /// twice.
        /// </summary>
        private Dictionary<Element, Transform> GetElementsWithTransform(XYZ ptMin, XYZ ptMax, List<BuiltInCategory> lstCategory, bool isLinks)
        {
            BoundingBoxIntersectsFilter BIF = new BoundingBoxIntersectsFilter(new Outline(ptMin, ptMax));

            Dictionary<Element, Transform> dicElements = new Dictionary<Element, Transform>();
            if (!isLinks)
            {
                foreach (var element in GetElements(m_doc, lstCategory, BIF))
                {
                    dicElements.Add(element, null);
                }
            }
            else
            {
                foreach (var link in this.m_links)
                {
                    var doc = link.GetLinkDocument();
                    if (null == doc)
                    {
                        continue;
                    }
                    var transform = link.GetTotalTransform();
                    foreach (var item in GetElements(doc, lstCategory, BIF))
                    {
                        dicElements.Add(item, transform);
                    }
                }
            }

            return dicElements;
        }

        /// <summary>
        /// Gathers the elements of each listed category that pass the bounding-box filter, skipping
        /// the host element by UniqueId. Walls are kept only when CommonInterface.GetSubjectObj
        /// returns a non-zero value.
        /// </summary>
        private List<Element> GetElements(Document doc, List<BuiltInCategory> lstCategory, BoundingBoxIntersectsFilter BIF)
        {
            List<Element> lstMEP = new List<Element>();

            foreach (var category in lstCategory)
            {
                foreach (var item in new FilteredElementCollector(doc).OfCategory(category).WherePasses(BIF).ToList())
                {
                    if (item.UniqueId == m_strHostGUID)
                    {
                        continue;
                    }

                    if (item is Wall)
                    {
                        if (CommonInterface.GetSubjectObj(item) == 0)
                        {
                            continue;
                        }
                    }
                    lstMEP.Add(item);
                }
            }
            return lstMEP;
        }

        /// <summary>
        /// Builds a segment from m_ptStart pushed back by dOffset to the given point pushed forward
        /// by dOffset. For example, start (0,0,0), end (10,0,0) and dOffset 1 give the segment
        /// (-1,0,0) to (11,0,0). The segment is moved into element space, and the method reports
        /// whether any face intersects it.
        /// </summary>
        private bool IsIntersectWithVector(XYZ XYZ, double dOffset, List<Face> lstface, Transform transform)
        {
            if (!m_isHavingVector)
            {
                return true;
            }
            XYZ markerPtMin = m_ptStart + m_vector.Negate().Normalize() * dOffset;
            XYZ markerPtMax = XYZ + m_vector.Normalize() * dOffset;

            Curve curve = Line.CreateBound(markerPtMin, markerPtMax);
            if (null != transform)
            {
                curve = curve.CreateTransformed(transform.Inverse) as Line;
            }
            IntersectionResultArray xYZs = null;
            foreach (var item in lstface)
            {
                item.Intersect(curve, out xYZs);
                if (null == xYZs || xYZs.IsEmpty || null == xYZs[0].XYZPoint)
                {
                    continue;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With the vector flag set, each face origin is dropped as a foot point onto the marker
        /// line. Without it, the origin is projected onto the face, and faces that return no
        /// projection are skipped. The nearest result is mapped back to host coordinates.
        /// </summary>
        private XYZ GetPointWithoutVector(XYZ XYZ, List<Face> lstface, Transform transform)
        {

            XYZ pt = null;
            var mindis = double.MaxValue;

            XYZ ptMarkerStart = null;
            XYZ ptMarkerMax = null;
            XYZ ptOrigin = null;
            if (null != transform)
            {
                ptMarkerStart = transform.Inverse.OfPoint(m_ptStart);
                ptMarkerMax = transform.Inverse.OfPoint(XYZ);
                ptOrigin = transform.Inverse.OfPoint(m_ptOrigin);
            }
            else
            {
                ptMarkerStart = m_ptStart;
                ptMarkerMax = XYZ;
                ptOrigin = m_ptOrigin;
            }

            foreach (var face in lstface)
            {
                PlanarFace f = face as PlanarFace;
                if (null == f)
                {
                    continue;
                }
                XYZ XYZ0 = null;
                if (m_isHavingVector)
                {
                    XYZ0 = Geometry.CalculateFootPoint(ptMarkerStart, ptMarkerMax, f.Origin);
                }
                else
                {
                    IntersectionResult ir = f.Project(ptOrigin);

                    if (null == ir)
                    {
                        continue;
                    }
                    XYZ0 = ir.XYZPoint;
                }


                if (null != XYZ0)
                {
                    double d = ptOrigin.DistanceTo(XYZ0);

                    // Distances of 1e-9 or less are rejected, so a point lying on the origin
                    // itself is never chosen.
                    if (d > 0.000000001 && d < mindis)
                    {
                        pt = XYZ0;
                        mindis = d;
                    }
                }
            }

            if (null == pt)
            {
                return null;
            }
            if (null != transform)
            {
                return transform.OfPoint(pt);
            }
            return pt;
        }

        /// <summary>
        /// With the vector flag set, keeps only planar faces whose unit normal equals the vector or
        /// its negation. With the flag off, keeps every planar face. Faces are read from top-level
        /// planar faces, from solids, and from the symbol geometry of instances. Any exception, or
        /// a failed AddFace, returns null and discards faces already collected.
        /// </summary>
        private List<Face> GetFacesWithoutVector(Element ele, XYZ vector)
        {
            try
            {
                Options options = new Options();

                options.ComputeReferences = false;
                // Non-visible geometry is included, so hidden solids can also contribute faces.
                options.IncludeNonVisibleObjects = true;

                var gen = ele.get_Geometry(options).GetEnumerator();

                List<Face> lstRst = new List<Face>();
                while (gen.MoveNext())
                {
                    GeometryObject g = gen.Current;

                    if (g is PlanarFace)
                    {
                        XYZ n = (g as PlanarFace).FaceNormal();
                        if (!m_isHavingVector)
                        {
                            lstRst.Add(g as PlanarFace);
                            continue;
                        }
                        if (n.Normalize().IsAlmostEqualTo(vector) || n.Normalize().IsAlmostEqualTo(vector.Negate()))
                        {
                            lstRst.Add(g as PlanarFace);
                        }

                        continue;
                    }

                    if (g is Solid)
                    {
                        if (AddFace(g as Solid, ref lstRst, vector))
                        {
                            continue;
                        }
                        return null;
                    }

                    if (g is GeometryInstance)
                    {
                        // Items that are not solids cast to null, and AddFace treats null as
                        // success that adds nothing.
                        foreach (var item in (g as GeometryInstance).SymbolGeometry)
                        {
                            var solid = item as Solid;

                            if (!AddFace(solid, ref lstRst, vector))
                            {
                                return null;
                            }
                        }
                    }



                }
                return lstRst;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Only faces whose runtime type is exactly PlanarFace are considered. The method returns
        /// false only when an exception occurs, and a null solid returns true.
        /// </summary>
        private bool AddFace(Solid s, ref List<Face> lst, XYZ vector)
        {
            try
            {
                if (s != null)
                {
                    foreach (Face face in s.Faces)
                    {
                        if (face.GetType() == typeof(PlanarFace))
                        {
                            XYZ n = (face as PlanarFace).FaceNormal();
                            if (!m_isHavingVector)
                            {
                                lst.Add(face);
                                continue;
                            }
                            if (n.Normalize().IsAlmostEqualTo(vector) || n.Normalize().IsAlmostEqualTo(vector.Negate()))
                            {
                                lst.Add(face);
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
        /// Returns every link instance in the document, or null if the collector throws.
        /// </summary>
        private static List<RevitLinkInstance> GetLinks(Document doc)
        {
            try
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                var linkinstanse = collector.OfClass(typeof(RevitLinkInstance)).WhereElementIsNotElementType().Cast<RevitLinkInstance>().ToList();

                return linkinstanse;
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
}
