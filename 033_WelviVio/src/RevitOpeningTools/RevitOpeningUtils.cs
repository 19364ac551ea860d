using System;
using System.Collections.Generic;
using System.Linq;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using DBService;
using WeldeRex;
using WelviVio.Revit;
using WelviVio.Revit.MEP.Opening;

namespace RevitOpeningTools
{
    /// <summary>
    /// Geometry and element lookups of the opening commands (033): which walls, floors and beams a pipe,
    /// duct or cable tray crosses, where, at what angle, and the links kept between an opening and its
    /// plan mark. Walls are measured from their location line, type width and height, so their face is
    /// the plane of their location line; floors and beams are measured from their own geometry.
    /// </summary>
    public static class RevitOpeningUtils
    {
        private const double Tolerance = 1e-6;

        #region elements of the document

        public static List<Pipe> GetPipes(Document doc) { return new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Cast<Pipe>().ToList(); }

        public static List<Duct> GetDucts(Document doc) { return new FilteredElementCollector(doc).OfClass(typeof(Duct)).Cast<Duct>().ToList(); }

        public static List<CableTray> GetCableTrays(Document doc) { return new FilteredElementCollector(doc).OfClass(typeof(CableTray)).Cast<CableTray>().ToList(); }

        /// <summary>Structural columns and framing (beams).</summary>
        public static List<FamilyInstance> GetStructuralFamilyInstances(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(fi => fi.Category != null && (fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralColumns || fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)).ToList();
        }

        private static List<FamilyInstance> GetBeams(Document doc)
        {
            return GetStructuralFamilyInstances(doc).Where(fi => fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming).ToList();
        }

        /// <summary>Deletes duct fittings whose connectors all sit at one point (elbows of no length).</summary>
        public static void RemoveZeroLengthDuctElbows(Document doc)
        {
            List<ElementId> ids = new List<ElementId>();
            foreach (FamilyInstance fi in new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>())
            {
                if (fi.Category == null || fi.Category.Id.IntegerValue != (int)BuiltInCategory.OST_DuctFitting || fi.MEPModel?.ConnectorManager == null)
                    continue;
                List<XYZ> points = fi.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Select(c => c.Origin).ToList();
                if (points.Count > 1 && points.All(p => p.IsAlmostEqualTo(points[0])))
                    ids.Add(fi.Id);
            }
            if (ids.Count == 0)
                return;
            using (Transaction t = new Transaction(doc, "RemoveZeroLengthDuctElbows"))
            {
                t.Start();
                doc.Delete(ids);
                t.Commit();
            }
        }

        public static bool IsStructuralWall(ElementId id, Document doc)
        {
            Parameter p = (doc.GetElement(id) as Wall)?.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);
            return p != null && p.AsInteger() != 0;
        }

        public static bool IsElementInGroup(ElementId id, Document doc)
        {
            Element elem = doc.GetElement(id);
            return elem != null && elem.GroupId != null && elem.GroupId != ElementId.InvalidElementId;
        }

        /// <summary>True when the host is primary structure: a structural wall, a floor, a beam or column.</summary>
        public static bool GetPrimaryStructureOpening(ElementId id, Document doc)
        {
            Element elem = doc.GetElement(id);
            if (elem is Wall)
                return IsStructuralWall(id, doc);
            return elem is Floor || elem is FamilyInstance;
        }

        #endregion

        #region lines and sizes

        public static Line GetLineByMEPCurve(MEPCurve curve) { return (curve?.Location as LocationCurve)?.Curve as Line; }

        public static Line GetPipeLine(Pipe pipe) { return GetLineByMEPCurve(pipe); }

        public static Line GetDuctLine(Duct duct) { return GetLineByMEPCurve(duct); }

        public static Line GetCableTrayLine(CableTray tray) { return GetLineByMEPCurve(tray); }

        /// <summary>Radius of the pipe's outer diameter, in mm (the unit of the opening sections).</summary>
        public static double GetPipeRadius(Pipe pipe)
        {
            Parameter outer = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
            double diameter = outer != null && outer.AsDouble() > 0 ? outer.AsDouble() : pipe.Diameter;
            return Math.Round(AssistFunc.feetToMM(diameter) / 2.0, 2);
        }

        public static double GetDuctDiameter(Duct duct) { return Math.Round(AssistFunc.feetToMM(duct.Diameter), 2); }

        public static double GetDuctWidth(Duct duct, Document doc) { return Math.Round(AssistFunc.feetToMM(duct.Width), 2); }

        public static double GetDuctHeight(Duct duct, Document doc) { return Math.Round(AssistFunc.feetToMM(duct.Height), 2); }

        /// <summary>Section of a pipe, duct or tray in feet: the diameter (height 0) when round, else width and height.</summary>
        public static bool GetElementSize(MEPCurve curve, ref double diameter, ref double height)
        {
            try
            {
                if (curve is Pipe pipe)
                {
                    diameter = pipe.Diameter;
                    height = 0.0;
                    return true;
                }
                if (curve is Duct duct && duct.DuctType != null && duct.DuctType.Shape == ConnectorProfileType.Round)
                {
                    diameter = duct.Diameter;
                    height = 0.0;
                    return true;
                }
                diameter = curve.Width;
                height = curve.Height;
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region walls

        private static double WallBottom(Wall wall)
        {
            Level level = wall.Document.GetElement(wall.LevelId) as Level;
            Parameter offset = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET);
            return (level?.Elevation ?? 0.0) + (offset?.AsDouble() ?? 0.0);
        }

        private static double WallHeight(Wall wall)
        {
            return wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.AsDouble() ?? 0.0;
        }

        public static XYZ GetWallDirection(Wall wall)
        {
            Line line = (wall.Location as LocationCurve)?.Curve as Line;
            return line?.Direction ?? XYZ.BasisX;
        }

        /// <summary>
        /// The wall's face at its location line (its full length and height), where the openings and casings
        /// are centred; one face, so a crossing is found once.
        /// </summary>
        public static List<Face> GetWallFaces(Wall wall)
        {
            List<Face> faces = new List<Face>();
            Line line = (wall.Location as LocationCurve)?.Curve as Line;
            double height = WallHeight(wall);
            if (line == null || height <= Tolerance)
                return faces;
            XYZ normal = XYZ.BasisZ.CrossProduct(line.Direction).Normalize();
            XYZ lift = new XYZ(0, 0, WallBottom(wall) - line.GetEndPoint(0).Z);
            XYZ p0 = line.GetEndPoint(0) + lift, p1 = line.GetEndPoint(1) + lift;
            XYZ up = new XYZ(0, 0, height);
            CurveLoop loop = CurveLoop.Create(new List<Curve> { Line.CreateBound(p0, p1), Line.CreateBound(p1, p1 + up), Line.CreateBound(p1 + up, p0 + up), Line.CreateBound(p0 + up, p0) });
            Solid sheet = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, normal, 0.01);
            Face face = sheet.Faces.Cast<Face>().OfType<PlanarFace>().FirstOrDefault(f => f.FaceNormal.IsAlmostEqualTo(normal.Negate()));
            if (face != null)
                faces.Add(face);
            return faces;
        }

        /// <summary>Where the line crosses the wall's location plane within the wall's length and height.</summary>
        public static List<XYZ> GetWallIntersections(Line line, Wall wall)
        {
            List<XYZ> points = new List<XYZ>();
            Line wallLine = (wall.Location as LocationCurve)?.Curve as Line;
            if (line == null || wallLine == null)
                return points;
            XYZ normal = XYZ.BasisZ.CrossProduct(wallLine.Direction).Normalize();
            XYZ a = line.GetEndPoint(0), d = line.GetEndPoint(1) - a;
            double denominator = d.DotProduct(normal);
            if (Math.Abs(denominator) < Tolerance)
                return points;
            double t = (wallLine.GetEndPoint(0) - a).DotProduct(normal) / denominator;
            if (t < -Tolerance || t > 1 + Tolerance)
                return points;
            XYZ point = a + d.Multiply(t);
            XYZ along = point - wallLine.GetEndPoint(0);
            double s = along.DotProduct(wallLine.Direction);
            double bottom = WallBottom(wall);
            if (s < -Tolerance || s > wallLine.Length + Tolerance || point.Z < bottom - Tolerance || point.Z > bottom + WallHeight(wall) + Tolerance)
                return points;
            points.Add(point);
            return points;
        }

        /// <summary>Where the line crosses the wall's face (GetWallFaces).</summary>
        public static List<XYZ> CalculateWallPoints(Line line, Wall wall)
        {
            List<XYZ> points = new List<XYZ>();
            foreach (Face face in GetWallFaces(wall))
                points.AddRange(GetFaceIntersections(face, line));
            return points;
        }

        private static List<Wall> WallsCrossed(Document doc, Line line)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().Where(w => GetWallIntersections(line, w).Count > 0).ToList();
        }

        private static Line Shifted(MEPCurve curve, XYZ relativePoint)
        {
            Line line = GetLineByMEPCurve(curve);
            if (line == null)
                return null;
            XYZ shift = relativePoint ?? XYZ.Zero;
            return Line.CreateBound(line.GetEndPoint(0) - shift, line.GetEndPoint(1) - shift);
        }

        public static List<Wall> GetWallsByPipe(Document doc, Pipe pipe, XYZ relativePoint) { return WallsCrossed(doc, Shifted(pipe, relativePoint)); }

        public static List<Wall> GetWallsByDuct(Duct duct, Document doc, XYZ relativePoint) { return WallsCrossed(doc, Shifted(duct, relativePoint)); }

        public static List<Wall> GetWallsByCableTray(Document doc, CableTray tray, XYZ relativePoint) { return WallsCrossed(doc, Shifted(tray, relativePoint)); }

        public static List<Wall> GetWallIntersectPipeInCurrentDoc(Pipe pipe, Document doc) { return WallsCrossed(doc, GetPipeLine(pipe)); }

        /// <summary>Walls the beam's location line crosses.</summary>
        public static List<Wall> GetWallsByBeam(FamilyInstance beam, Document doc)
        {
            Line line = (beam.Location as LocationCurve)?.Curve as Line;
            return line == null ? new List<Wall>() : WallsCrossed(doc, line);
        }

        /// <summary>
        /// The opening a beam needs in a wall it crosses: a rectangle of the beam's section at the crossing
        /// (centred half its depth below its location line, the beam's top), or null when the beam does not cross the wall.
        /// </summary>
        public static DbOpeningBase CreateBeamWallOpening(Wall wall, FamilyInstance beam)
        {
            Line line = (beam.Location as LocationCurve)?.Curve as Line;
            List<XYZ> points = GetWallIntersections(line, wall);
            if (points.Count == 0)
                return null;
            double width = beam.Symbol?.LookupParameter("b")?.AsDouble() ?? 0.0;
            double height = beam.Symbol?.LookupParameter("h")?.AsDouble() ?? 0.0;
            SectionParameter section = new SectionParameter(AssistFunc.feetToMM(height), AssistFunc.feetToMM(width));
            HostType hostType = IsStructuralWall(wall.Id, wall.Document) ? HostType.eStruWall : HostType.eArchWall;
            Level level = wall.Document.GetElement(wall.LevelId) as Level;
            return new DbWallToBeOpened(0, points[0] - XYZ.BasisZ * (height / 2.0), wall.Id.IntegerValue, beam.Id.IntegerValue, section, new BoxParameter(0.0), CutType.eOther, hostType, level?.Name ?? "")
            {
                dWallWidth = wall.Width,
                vtWallOrient = wall.Orientation,
                PipeStartPoint = line.GetEndPoint(0),
                PipeEndPoint = line.GetEndPoint(1)
            };
        }

        #endregion

        #region floors and beams

        private static List<Face> SolidFaces(Element elem)
        {
            List<Face> faces = new List<Face>();
            GeometryElement geometry = elem.get_Geometry(new Options());
            if (geometry == null)
                return faces;
            foreach (GeometryObject obj in geometry)
            {
                if (obj is Solid solid)
                    faces.AddRange(solid.Faces.Cast<Face>());
                else if (obj is GeometryInstance instance)
                    foreach (GeometryObject inner in instance.GetInstanceGeometry())
                        if (inner is Solid innerSolid)
                            faces.AddRange(innerSolid.Faces.Cast<Face>());
            }
            return faces;
        }

        /// <summary>The floor's top face, or null where its geometry holds none.</summary>
        public static Face GetFloorFace(Floor floor)
        {
            return SolidFaces(floor).OfType<PlanarFace>().FirstOrDefault(f => f.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ));
        }

        /// <summary>The beam's faces, its long sides (upright, along its line) first: the detection meets the first, as a pipe, duct or tray through the beam's web crosses it.</summary>
        public static List<Face> GetBeamFaces(FamilyInstance beam)
        {
            XYZ axis = ((beam.Location as LocationCurve)?.Curve as Line)?.Direction ?? XYZ.BasisZ;
            return SolidFaces(beam).OrderBy(f => f is PlanarFace p && Math.Abs(p.FaceNormal.Z) < Tolerance && Math.Abs(p.FaceNormal.DotProduct(axis)) < Tolerance ? 0 : 1).ToList();
        }

        private static List<Floor> FloorsCrossed(Document doc, Line line)
        {
            if (line == null)
                return new List<Floor>();
            return new FilteredElementCollector(doc).OfClass(typeof(Floor)).Cast<Floor>().Where(f =>
            {
                Face face = GetFloorFace(f);
                return face != null && GetFaceIntersections(face, line).Count > 0;
            }).ToList();
        }

        public static List<Floor> GetFloorsByPipe(Document doc, Pipe pipe, XYZ relativePoint) { return FloorsCrossed(doc, Shifted(pipe, relativePoint)); }

        public static List<Floor> GetFloorsByDuct(Duct duct, Document doc, XYZ relativePoint) { return FloorsCrossed(doc, Shifted(duct, relativePoint)); }

        public static List<Floor> GetFloorsByCableTray(Document doc, CableTray tray, XYZ relativePoint) { return FloorsCrossed(doc, Shifted(tray, relativePoint)); }

        /// <summary>Beams one of whose faces the curve's line crosses.</summary>
        public static List<FamilyInstance> GetBeamsByCurve(MEPCurve curve, Document doc, XYZ relativePoint)
        {
            Line line = Shifted(curve, relativePoint);
            if (line == null)
                return new List<FamilyInstance>();
            return GetBeams(doc).Where(b => GetBeamFaces(b).Any(f => GetFaceIntersections(f, line).Count > 0)).ToList();
        }

        /// <summary>Angle (radians, as the floor opening's outlines turn by it) of the curve's section axis on the floor plane: the plan angle of its width direction.</summary>
        public static double GetSectionAxisAngle(MEPCurve curve, Floor floor)
        {
            Connector connector = curve.ConnectorManager?.Connectors.Cast<Connector>().FirstOrDefault();
            XYZ axis = connector?.CoordinateSystem?.BasisX ?? XYZ.BasisX;
            return Math.Atan2(axis.Y, axis.X);
        }

        #endregion

        #region faces and planes

        public static List<XYZ> GetFaceIntersections(Face face, Line line)
        {
            List<XYZ> points = new List<XYZ>();
            if (face == null || line == null)
                return points;
            IntersectionResultArray results;
            if (face.Intersect(line, out results) == SetComparisonResult.Overlap && results != null)
                foreach (IntersectionResult result in results)
                    points.Add(result.XYZPoint);
            return points;
        }

        /// <summary>The first point where the line crosses the face, or null.</summary>
        public static XYZ GetFaceIntersection(Face face, Line line) { return GetFaceIntersections(face, line).FirstOrDefault(); }

        public static XYZ ProjectPointToPlane(XYZ point, Plane plane)
        {
            double distance = (point - plane.Origin).DotProduct(plane.Normal);
            return point - plane.Normal.Multiply(distance);
        }

        public static XYZ ProjectOntoPlane(XYZ point, Plane plane) { return ProjectPointToPlane(point, plane); }

        #endregion

        #region angles

        /// <summary>Plan angle (degrees) between the pipe and the wall's normal; 0 when the pipe crosses square.</summary>
        public static double GetHorizontalAngle(XYZ start, XYZ end, Wall wall, XYZ location)
        {
            XYZ dir = new XYZ(end.X - start.X, end.Y - start.Y, 0);
            if (dir.GetLength() < Tolerance)
                return 0.0;
            XYZ normal = wall.Orientation;
            double angle = Math.Atan2(dir.Normalize().CrossProduct(normal).Z, dir.Normalize().DotProduct(normal)) * 180.0 / Math.PI;
            if (angle > 90.0) angle -= 180.0;
            if (angle < -90.0) angle += 180.0;
            return angle;
        }

        /// <summary>Slope angle (degrees) of the pipe against the plan.</summary>
        public static double GetVerticalAngle(XYZ start, XYZ end, Wall wall, XYZ location)
        {
            XYZ dir = end - start;
            double plan = Math.Sqrt(dir.X * dir.X + dir.Y * dir.Y);
            if (dir.GetLength() < Tolerance)
                return 0.0;
            return Math.Atan2(Math.Abs(dir.Z), plan) * 180.0 / Math.PI;
        }

        /// <summary>Angles to a whole tenth of a degree, so nearly equal angles share one opening type.</summary>
        public static double RoundAngle(double angle) { return Math.Round(angle, 1); }

        /// <summary>An angle (radians) in degrees into [0, 180), a whole tenth, as the opening type names carry it.</summary>
        public static double ConvertAngle(double angle)
        {
            double a = angle * 180.0 / Math.PI % 180.0;
            if (a < 0) a += 180.0;
            return RoundAngle(a);
        }

        #endregion

        #region opening families and marks

        /// <summary>A new type of the opening family under the given name (or the existing one of that name).</summary>
        public static FamilySymbol FirstSymbol(Family family, string name, DbOpeningBase opening)
        {
            FamilySymbol first = family.GetSymbols().FirstOrDefault();
            if (first == null)
                return null;
            FamilySymbol named = family.GetSymbols().FirstOrDefault(s => s.Name == name);
            return named ?? first.Duplicate(name) as FamilySymbol;
        }

        /// <summary>A type of the opening family for these pipe angles, under the key name.</summary>
        public static FamilySymbol CreateOpeningSymbol(Family family, string key, double horizontalAngle, double verticalAngle, DbOpeningBase opening)
        {
            FamilySymbol symbol = FirstSymbol(family, key, opening);
            symbol?.LookupParameter("水平角度")?.Set(horizontalAngle * Math.PI / 180.0);
            symbol?.LookupParameter("垂直角度")?.Set(verticalAngle * Math.PI / 180.0);
            return symbol;
        }

        private const string LinkField = "OpeningId";

        /// <summary>Records on the plan mark (filled region) the id of the opening it marks.</summary>
        public static void LinkOpeningRegion(Element region, Guid guid, int openingId)
        {
            if (region == null)
                return;
            EntityUtils.CreateSchema(guid, "OpeningRegionLink", new List<SchemaData> { new SchemaData(LinkField, typeof(string)) });
            EntityUtils.SetValueString(region, guid, LinkField, openingId.ToString());
        }

        public static void SetMaskExtrusionIds(Element region, Guid guid, int openingId) { LinkOpeningRegion(region, guid, openingId); }

        /// <summary>The opening id recorded on the mark, 0 when none.</summary>
        public static int GetInteger(Element region, Guid guid)
        {
            int value;
            return int.TryParse(EntityUtils.GetValueString(region, guid, LinkField), out value) ? value : 0;
        }

        /// <summary>Opened when an opening instance of the document's opening families already stands at the point.</summary>
        public static OpeningStatus GetOpeningStatus(UIApplication app, MEPCurve curve, Document doc, XYZ relativePoint, XYZ point)
        {
            bool opened = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Any(fi =>
                fi.Symbol?.Family != null && (fi.Symbol.Family.Name.StartsWith(DbOpeningBase.m_strOpeningRectNameByMEP) || fi.Symbol.Family.Name.StartsWith(DbOpeningBase.m_strOpeningCircleNameByMEP))
                && fi.Location is LocationPoint lp && lp.Point.DistanceTo(point) < AssistFunc.mmToFeet(10.0));
            return opened ? OpeningStatus.Opened : OpeningStatus.Unopen;
        }

        #endregion

        #region plan mark styles

        private const string OpeningLineStyleName = "开洞二维线";

        /// <summary>The line style the plan marks are drawn with, made once under the Lines category.</summary>
        public static GraphicsStyle GetLineStyleOpening2D(Document doc)
        {
            Category lines = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            Category sub = lines.SubCategories.Cast<Category>().FirstOrDefault(c => c.Name == OpeningLineStyleName)
                ?? doc.Settings.Categories.NewSubcategory(lines, OpeningLineStyleName);
            return sub.GetGraphicsStyle(GraphicsStyleType.Projection);
        }

        /// <summary>The document's first line pattern, or null (solid).</summary>
        public static LinePatternElement GetLinePattern(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(LinePatternElement)).Cast<LinePatternElement>().FirstOrDefault();
        }

        /// <summary>The document's first filled region type, or null.</summary>
        public static FilledRegionType GetFilledRegionType(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().FirstOrDefault();
        }

        #endregion
    }
}
