/*
 * Collects the geometry, size and identity data needed to place openings where ducts, cable trays,
 * pipes or equipment pass through walls, floors and beams in a Revit model, and can turn one
 * opening shape into another. BuildCutContext and BuildEquipmentCutContext fill one
 * OpeningParameters record in a fixed order: host data, then cut-object data, then direction and
 * position, then the nearest grid names. CopyToOpening and CopyToProfile then move that record's
 * fields into a DbOpeningBase and its OpeningProfileBase. Several OpeningParameters fields carry
 * values unrelated to their names, such as the cut element's unique id in Description and a fresh
 * GUID in LevelName, so the two copy methods define what each field means. Global settings are
 * read from the static OpeningProfileBase.PublicPageData, and the face, point and loop helpers
 * serve FindHostWall, which looks for the single wall crossing a family instance's plan footprint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using SeltaZo;
using SeltaZo.DataEnum;
using SeltaZo.DbOpening;
using SeltaZo.Public;
using BraleTec;
using BraleTec.Public;
using NorvaDor;
using NorvaDor.CalculationAnalysis;
using WelviVio.LIB;
using WelviVio.Revit;
using Assist;
using System.IO;
using System.Xml;
using SeltaZo.OpeningProfile;
using OpeningModel;

namespace OpeningCutting
{
    /// <summary>
    /// Holds no fields of its own; shared settings come from static members of OpeningProfileBase
    /// and Product, so results follow those settings as they stand at each call.
    /// </summary>
    class OpeningCutHelper
    {
        /// <summary>The placed elements of a category in doc whose geometry meets element.</summary>
        public static List<TElement> GetIntersectingElements<TElement>(Element element, Document doc, BuiltInCategory category) where TElement : Element
        {
            // Only placed instances are kept, since element types carry no geometry; the
            // intersection filter then compares each candidate's solid geometry with that of
            // element.
            FilteredElementCollector f = new FilteredElementCollector(doc);
            f.OfCategory(category).WhereElementIsNotElementType();
            f.WherePasses(new ElementIntersectsElementFilter(element));
            // Cast throws InvalidCastException if any matching element is not a TElement, so
            // TElement must fit every instance of the chosen category.
            return f.Cast<TElement>().ToList();
        }

        /// <summary>
        /// Builds a path under Product.UserDataLocation from a string-table entry and checks it
        /// with File.Exists, returning true once that is done; any exception from the path lookup
        /// is rethrown to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckUserDataFile(ref Dictionary<string, int> values)
        {
            try
            {
                string filePath = Product.UserDataLocation + StringResources.StringTable.X0qFLcVKvb(484);
                XmlDocument document = new XmlDocument();
                bool exists = File.Exists(filePath);
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes the profile's m_dExtendDist and m_dTolerance, each passed through
        /// AssistFunc.mmToFeet. With a document and a non-empty m_strCutElementId, the extension
        /// depends on the cut element and on which opening class the record is (wall, beam or
        /// floor); otherwise the global poleAdd setting is used. opening.m_profile must already be
        /// set, because both branches write into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetOpeningDistances(ref DbOpeningBase opening, Document doc)
        {
            Element cutElement = null;
            double extendDist = 0;
            // A null m_strCutElementId also passes this test; the lookup itself uses
            // m_strCutUniqueId, not the element id.
            if (doc != null && opening.m_strCutElementId != "")
            {
                // The host document is searched first, then each linked document in the order
                // RevitUtility.GetLinkedDocuments gives them; the first document holding the
                // unique id wins.
                cutElement = doc.GetElement(opening.m_strCutUniqueId);
                if (cutElement == null)
                {
                    foreach (LinkedDocument linkedDoc in RevitUtility.GetLinkedDocuments(doc))
                    {
                        cutElement = linkedDoc.Document.GetElement(opening.m_strCutUniqueId);
                        if (cutElement != null)
                        {
                            break;
                        }
                    }
                }
                // If the cut element is found nowhere, the method returns before the tolerance
                // line as well, leaving both profile values as they were.
                if (cutElement == null)
                {
                    return;
                }
                // Opening classes outside these three groups keep extendDist at 0, so the
                // profile's extension becomes mmToFeet(0).
                if (opening is DbCircleWallOpening || opening is DbCompositeRectWallOpening || opening is DbEquipRectWallOpening || opening is DbRectWallOpening)
                {
                    extendDist = GetElementPageWidth(cutElement, OpeningProfileBase.WallPageData);
                }
                else if (opening is DbCircleBeamOpening || opening is DbRectBeamOpening)
                {
                    extendDist = GetElementPageWidth(cutElement, OpeningProfileBase.BeamPageData);
                }
                else if (opening is DbCircleFloorOpening || opening is DbCompositeRectFloorOpening || opening is DbDrainageDitchFloorOpening || opening is DbEquipRectFloorOpening || opening is DbRectFloorOpening)
                {
                    extendDist = GetElementPageWidth(cutElement, OpeningProfileBase.FloorPageData);
                }
                opening.m_profile.m_dExtendDist = AssistFunc.mmToFeet(extendDist);
            }
            else
            {
                // int.Parse rejects decimal text such as 12.5 with a FormatException, so poleAdd
                // and combineTolerance must hold whole numbers.
                opening.m_profile.m_dExtendDist = AssistFunc.mmToFeet(int.Parse(OpeningProfileBase.PublicPageData.poleAdd));
            }
            // The tolerance comes from the global setting on both paths that reach this line,
            // whatever the cut element is.
            opening.m_profile.m_dTolerance = AssistFunc.mmToFeet(int.Parse(OpeningProfileBase.PublicPageData.combineTolerance));
        }

        /// <summary>
        /// Picks a per-category value from one settings page. Ducts and cable trays use fixed
        /// values parsed from the page; anything else is treated as a pipe, and its parameter value
        /// is passed with the page to OpeningProfileBase.GetExtendDist. SetOpeningDistances sends
        /// the result to mmToFeet, so it is in the page's units, not feet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetElementPageWidth(Element element, PageData pageData)
        {
            double width = 0;
            if (element is Autodesk.Revit.DB.Mechanical.Duct)
            {
                // double.Parse uses the current culture, so the page text must use the local
                // decimal separator.
                width = double.Parse(pageData.DuctValue);
            }
            else if (element is Autodesk.Revit.DB.Electrical.CableTray)
            {
                width = double.Parse(pageData.CableTrayValue);
            }
            else
            {
                // For an element that is not a Pipe, the as-cast yields null and get_Parameter
                // throws NullReferenceException, so callers must pass a duct, cable tray or pipe.
                width = OpeningProfileBase.GetExtendDist((element as Autodesk.Revit.DB.Plumbing.Pipe).get_Parameter((BuiltInParameter)(-1140225)).AsDouble(), pageData);
            }
            return width;
        }

        /// <summary>
        /// Measures a beam's cross-section width from its geometry. It finds an end face, meaning a
        /// planar face whose normal runs along the location line, and takes that face's longest
        /// horizontal edge. Returns false for curved or non-curve locations and when face
        /// collection fails; returns true with width unchanged when no end face qualifies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetBeamSectionWidth(FamilyInstance beam, ref double width)
        {
            try
            {
                // A beam located on an arc gives null here. A non-curve Location makes .Curve
                // throw, which the catch turns into false.
                Line locationLine = (beam.Location as LocationCurve).Curve as Line;
                if (null == locationLine)
                {
                    return false;
                }
                XYZ startPoint = locationLine.GetHYEndPoint(0);
                XYZ endPoint = locationLine.GetHYEndPoint(1);
                XYZ direction = (endPoint - startPoint).Normalize();
                List<Face> faces = new List<Face>();
                // Geometry is taken with the active view's settings, so the faces found depend on
                // that view.
                if (!GetFacesFacing(beam, ref faces, direction, beam.Document.ActiveView))
                {
                    return false;
                }
                foreach (Face face in faces)
                {
                    PlanarFace planarFace = face as PlanarFace;
                    if (null == planarFace)
                    {
                        continue;
                    }
                    XYZ normal = planarFace.FaceNormal.Normalize();
                    // Both normal signs are accepted because either end face works; side, top and
                    // bottom faces are skipped.
                    if (!(direction.IsAlmostEqualTo(normal) || direction.IsAlmostEqualTo(normal.Negate())))
                    {
                        continue;
                    }
                    EdgeArrayArray edgeLoops = planarFace.EdgeLoops;
                    // Only a plain quadrilateral end face, with one loop of four edges, is
                    // measured; notched or round sections are passed over.
                    if (edgeLoops.Size != 1)
                    {
                        continue;
                    }
                    EdgeArray edges = edgeLoops.get_Item(0);
                    if (edges.Size != 4)
                    {
                        continue;
                    }
                    foreach (object edge in edges)
                    {
                        Line edgeLine = ((Edge)edge).AsCurve() as Line;
                        if (null == edgeLine)
                        {
                            continue;
                        }
                        startPoint = edgeLine.GetHYEndPoint(0);
                        endPoint = edgeLine.GetHYEndPoint(1);
                        double length = startPoint.DistanceTo(endPoint);
                        // Edges whose ends differ in Z by under 0.0001 ft count as horizontal.
                        // With width starting at 0, a section 0.8 ft wide and 2 ft deep gives
                        // width 0.8 from its top and bottom edges.
                        if (Math.Abs(startPoint.Z - endPoint.Z) < 0.0001)
                        {
                            width = Math.Max(width, length);
                        }
                    }
                    // Stops at the first qualifying face, even if none of its edges turned out
                    // horizontal.
                    break;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds every layer width of the wall or floor type's compound structure to thickness, so
        /// the caller must start it at 0; layers of 0.05, 0.5 and 0.05 give 0.6. Hosts that are
        /// neither Wall nor Floor, and types with no compound structure, set thickness to -0.1 and
        /// return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetCompoundThickness(Element host, ref double thickness)
        {
            CompoundStructure structure = null;
            if (host is Wall)
            {
                structure = (host as Wall).WallType.GetCompoundStructure();
            }
            else if (host is Floor)
            {
                structure = (host as Floor).FloorType.GetCompoundStructure();
            }
            if (structure == null)
            {
                thickness = -0.1;
                return false;
            }
            IList<CompoundStructureLayer> layers = structure.GetLayers();
            foreach (CompoundStructureLayer layer in layers)
            {
                thickness += layer.Width;
            }
            return true;
        }

        /// <summary>
        /// Gives the angle in radians, from 0 to π, between the first connector's local X axis and
        /// the global X axis, for ducts and cable trays only. AngleTo carries no sign, so a local X
        /// of +Y or of -Y both give π/2. Pipes and other elements, or an empty connector set,
        /// return false; exceptions propagate to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetConnectorAngle(Element element, ref double angle)
        {
            try
            {
                ConnectorManager manager = null;
                if (element is Autodesk.Revit.DB.Mechanical.Duct)
                {
                    manager = (element as Autodesk.Revit.DB.Mechanical.Duct).ConnectorManager;
                }
                else if (element is Autodesk.Revit.DB.Electrical.CableTray)
                {
                    manager = (element as Autodesk.Revit.DB.Electrical.CableTray).ConnectorManager;
                }
                if (manager == null)
                {
                    return false;
                }
                ConnectorSet connectors = manager.Connectors;
                if (connectors.Size == 0)
                {
                    return false;
                }
                Connector firstConnector = null;
                // ConnectorSet has no indexer, so the first item is taken by enumerating once and
                // breaking.
                foreach (object connector in connectors)
                {
                    firstConnector = (Connector)connector;
                    break;
                }
                if (null == firstConnector)
                {
                    return false;
                }
                XYZ basisX = firstConnector.CoordinateSystem.BasisX;
                angle = basisX.AngleTo(XYZ.BasisX);
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Writes the host's through-direction into cutData.Direction: a straight wall's
        /// Orientation, the curve direction at cutData.EndPoint for an arc wall, +Z for a floor,
        /// and FacingOrientation for a structural framing instance. cutData.EndPoint must be set
        /// first for the arc case, which is why SetCutPosition assigns it before calling here.
        /// Other host types, and wall curves that are neither line nor arc, return true with
        /// Direction unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SetHostDirection(Element host, ref OpeningParameters cutData, Document doc)
        {
            try
            {
                if (host is Wall)
                {
                    Wall wall = host as Wall;
                    // For a wall from a linked document, GetElementCurve returns a straight chord,
                    // so the arc branch below applies only to walls in doc itself.
                    Curve wallCurve = GetElementCurve(host, doc);
                    if (null == wallCurve)
                    {
                        return false;
                    }
                    Line wallLine = wallCurve as Line;
                    if (wallLine != null)
                    {
                        cutData.Direction = wall.Orientation.Normalize();
                        return true;
                    }
                    Arc wallArc = wallCurve as Arc;
                    if (wallArc != null)
                    {
                        if (!CommonInterface.GetCurveOritation(cutData.EndPoint, wallArc, ref cutData.Direction))
                        {
                            return false;
                        }
                        return true;
                    }
                }
                else if (host is Floor)
                {
                    cutData.Direction = XYZ.BasisZ;
                }
                else if (host is FamilyInstance && host.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                {
                    // Only structural framing instances reach here; other family instances leave
                    // Direction as it was.
                    FamilyInstance beam = host as FamilyInstance;
                    cutData.Direction = beam.FacingOrientation.Normalize();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the cut point, derives the host direction from it, then writes a new GUID into
        /// cutData.LevelName, which CopyToOpening later stores as the opening's m_strGuid, so each
        /// call yields a different id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SetCutPosition(Element host, ref OpeningParameters cutData, XYZ position, Document doc)
        {
            try
            {
                cutData.EndPoint = position;
                if (!SetHostDirection(host, ref cutData, doc))
                {
                    return false;
                }
                cutData.LevelName = Guid.NewGuid().ToString();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a name for the element's level: for a family instance whose LevelId is -1, the
        /// name of its host element; otherwise the name of the level element. Every path returns
        /// true, and any exception, such as a null host or a non-instance without a level, leaves
        /// rvtLevelName empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetElementLevelName(Element element, ref string rvtLevelName)
        {
            try
            {
                ElementId levelId = element.LevelId;
                if (levelId.IntegerValue == -1)
                {
                    if (element is FamilyInstance)
                    {
                        FamilyInstance instance = element as FamilyInstance;
                        rvtLevelName = instance.Host.Name;
                        return true;
                    }
                }
                Element level = element.Document.GetElement(levelId);
                rvtLevelName = level.Name;
                return true;
            }
            catch (Exception)
            {
                rvtLevelName = "";
                return true;
            }
        }

        /// <summary>
        /// Fills the host half of cutData. The thickness goes into Tolerance (layer sum for walls
        /// and floors, section width for family instances), the host kind into HostObjectType, the
        /// host's UniqueId into ViewName and a level label into Comments. CopyToOpening later maps
        /// these to m_dHostWidth, m_eHostObject, m_strHostUniqueId and m_strFloorPlan. Hosts of
        /// other types keep thickness 0 and leave HostObjectType unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FillHostData(Element host, ref OpeningParameters cutData)
        {
            try
            {
                double thickness = 0;
                if (host is Wall)
                {
                    if (!GetCompoundThickness(host, ref thickness))
                    {
                        return false;
                    }
                    // Walls have their kind chosen by CommonInterface.GetSubjectObj, while floors
                    // are fixed to eStruFloor below.
                    cutData.HostObjectType = CommonInterface.GetSubjectObj(host);
                }
                // A Wall matches neither of the following tests, so the thickness and kind set
                // above stand for walls.
                if (host is Floor)
                {
                    if (!GetCompoundThickness(host, ref thickness))
                    {
                        return false;
                    }
                    cutData.HostObjectType = EHostObject.eStruFloor;
                }
                else if (host is FamilyInstance)
                {
                    if (!GetBeamSectionWidth(host as FamilyInstance, ref thickness))
                    {
                        return false;
                    }
                    cutData.HostObjectType = EHostObject.eBeam;
                }
                cutData.Tolerance = thickness;
                cutData.ViewName = host.UniqueId;
                string levelName = string.Empty;
                // checkLevel picks the label source: 0 uses the host's own level, 1 uses a fixed
                // string-table entry, and any other value uses the user-selected name strSelLevel.
                if (OpeningProfileBase.PublicPageData.checkLevel == 0)
                {
                    // GetElementLevelName returns true on every path, so a failed lookup here
                    // gives an empty label rather than a false result.
                    if (!GetElementLevelName(host, ref levelName))
                    {
                        return false;
                    }
                }
                else if (OpeningProfileBase.PublicPageData.checkLevel == 1)
                {
                    levelName = StringResources.StringTable.X0qFLcVKvb(556);
                }
                else
                {
                    levelName = OpeningProfileBase.PublicPageData.strSelLevel;
                }
                cutData.Comments = levelName;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the cut-object half of cutData from a duct, cable tray or pipe. It writes the
        /// sizes into Depth, Clearance and Radius, sets the object kind and speciality, puts the
        /// normalized start-to-end direction into BasePoint, the UniqueId into Description and the
        /// integer id text into SizeText. Other element types keep all three sizes at 0 and leave
        /// kind and speciality unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FillCutData(Element element, ref OpeningParameters cutData, PageData pageData, Document doc)
        {
            double radius = 0;
            double clearance = 0;
            double depth = 0;
            try
            {
                if (element is Autodesk.Revit.DB.Mechanical.Duct)
                {
                    Autodesk.Revit.DB.Mechanical.Duct duct = element as Autodesk.Revit.DB.Mechanical.Duct;
                    // For a rectangular duct, GetMepSizes puts its first parameter into radius and
                    // its second into clearance; for a round duct, its single parameter goes to
                    // depth and clearance becomes -1.
                    if (!GetMepSizes(duct, ref radius, ref clearance, ref depth, pageData))
                    {
                        return false;
                    }
                    string ductShape = duct.get_Parameter((BuiltInParameter)(-1002051)).AsValueString();
                    // The same string-table entry selects the round branch inside GetMepSizes, so
                    // this test and the size layout agree.
                    if (ductShape != StringResources.StringTable.X0qFLcVKvb(566))
                    {
                        cutData.CutObjectType = ECutObject.eDuct;
                    }
                    else
                    {
                        cutData.CutObjectType = ECutObject.eRoundDuct;
                    }
                    cutData.Speciality = ESpeciality.eHvac;
                }
                else if (element is Autodesk.Revit.DB.Electrical.CableTray)
                {
                    if (!GetMepSizes(element as Autodesk.Revit.DB.Electrical.CableTray, ref radius, ref clearance, ref depth, pageData))
                    {
                        return false;
                    }
                    cutData.CutObjectType = ECutObject.eCableTray;
                    cutData.Speciality = ESpeciality.eElec;
                }
                else if (element is Autodesk.Revit.DB.Plumbing.Pipe)
                {
                    // The pipe call passes depth first and radius last, so the pipe's parameter
                    // value lands in depth, clearance becomes -1 and radius stays 0.
                    if (!GetMepSizes(element as Autodesk.Revit.DB.Plumbing.Pipe, ref depth, ref clearance, ref radius, pageData))
                    {
                        return false;
                    }
                    // Discipline values 2 and 4 both mark a water pipe, but with different
                    // specialities; any other value marks both kind and speciality unknown.
                    switch (Product.GetDisciplineValue())
                    {
                        case 2:
                            cutData.CutObjectType = ECutObject.eWaterPipe;
                            cutData.Speciality = ESpeciality.ePipe;
                            break;
                        case 4:
                            cutData.CutObjectType = ECutObject.eWaterPipe;
                            cutData.Speciality = ESpeciality.eHvac;
                            break;
                        default:
                            cutData.CutObjectType = ECutObject.eUnKnow;
                            cutData.Speciality = ESpeciality.eUnknown;
                            break;
                    }
                }
                cutData.Depth = depth;
                cutData.Clearance = clearance;
                cutData.Radius = radius;
                XYZ startPoint = XYZ.Zero;
                XYZ endPoint = XYZ.Zero;
                if (!GetElementEndPoints(element, ref startPoint, ref endPoint, doc))
                {
                    return false;
                }
                // The endpoints come through GetElementCurve, so a linked element's direction is
                // in host coordinates.
                XYZ direction = endPoint - startPoint;
                cutData.BasePoint = direction.Normalize();
                string uniqueId = element.UniqueId;
                cutData.Description = uniqueId;
                // Description and SizeText become m_strCutUniqueId and m_strCutElementId in
                // CopyToOpening, which SetOpeningDistances later uses to find the element again.
                cutData.SizeText = element.Id.ToString();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the MEP-curve steps in a set order and stops at the first failure, returning false
        /// with cutData and opening.m_strSpecialty already partly written. Host data comes first,
        /// cut data second, the connector angle third (floors only), the position fourth and the
        /// grid names last. An empty or null grid list is not an error: the names stay as they were
        /// and the result is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BuildCutContext(ref DbOpeningBase opening, ref OpeningParameters cutData, XYZ position, Element host, Element cutElement, List<PointSort> gridPoints, PageData pageData, Document doc)
        {
            opening.m_strSpecialty = OpeningProfileBase.PublicPageData.strPoleType;
            if (!FillHostData(host, ref cutData))
            {
                return false;
            }
            if (!FillCutData(cutElement, ref cutData, pageData, doc))
            {
                return false;
            }
            // Pipes are skipped here because GetConnectorAngle returns false for anything but
            // ducts and cable trays, which would otherwise abort every pipe through a floor.
            if ((host is Floor) && !(cutElement is Autodesk.Revit.DB.Plumbing.Pipe))
            {
                double angle = 0;
                if (!GetConnectorAngle(cutElement, ref angle))
                {
                    return false;
                }
                cutData.Angle = angle;
            }
            if (!SetCutPosition(host, ref cutData, position, doc))
            {
                return false;
            }
            if (gridPoints == null || gridPoints.Count == 0)
            {
                return true;
            }
            // OpeningName and HostName receive the first and last grid names of the nearest grid
            // point; CopyToOpening maps them to m_strAxisX and m_strAxisY.
            if (!GetNearestGridNames(cutData.EndPoint, gridPoints, ref cutData.OpeningName, ref cutData.HostName))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the grid point nearest to position in plan and returns the first and last names in
        /// its m_lstGridName. Both outputs are reset to empty first, so the early returns for an
        /// empty list or a null position give empty names with true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetNearestGridNames(XYZ position, List<PointSort> gridPoints, ref string firstGridName, ref string lastGridName)
        {
            firstGridName = "";
            lastGridName = "";
            int count = gridPoints.Count;
            if (count < 1)
            {
                return true;
            }
            if (position == null)
            {
                return true;
            }
            try
            {
                // Only position is flattened; each m_pt is used as stored, so grid points are
                // expected at Z 0 for a true plan distance.
                XYZ flatPosition = new XYZ(position.X, position.Y, 0);
                for (int index = 0; index < count; index++)
                {
                    PointSort psort = gridPoints[index];
                    // The distance is written into each caller-owned PointSort, and the caller's
                    // list is then sorted in place, so gridPoints comes back ordered nearest
                    // first.
                    psort.m_dParam = flatPosition.DistanceTo(psort.m_pt);
                }
                gridPoints.Sort(new PointSortComparer());
                // With names A and 3 on the nearest point this gives A and 3, and a single name
                // fills both outputs; an empty name list makes First throw, which the catch below
                // turns into false.
                firstGridName = gridPoints[0].m_lstGridName.First();
                lastGridName = gridPoints[0].m_lstGridName.Last();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Places an equipment opening on its host's location curve. EndPoint is the equipment
        /// point projected onto the curve and moved to elevation, and Direction points from that
        /// projection toward the equipment. Height comes from the plan offset d between the two
        /// points, half the host thickness t/2 held in Tolerance, and half of Radius, which must be
        /// filled before this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SetEquipmentPosition(Element host, FamilyInstance equipment, XYZ equipmentPoint, ref OpeningParameters cutData, double elevation, EEquipType equipType, Document doc)
        {
            try
            {
                Curve hostCurve = GetElementCurve(host, doc);
                XYZ point = equipmentPoint;
                // The host must have a location curve; a null curve throws here, and the catch
                // rethrows it to BuildEquipmentCutContext, which returns false.
                XYZ projectedPoint = hostCurve.Project(point).XYZPoint;
                cutData.Direction = (point - projectedPoint).Normalize();
                if (equipType == EEquipType.eMechanicalEquipment)
                {
                    cutData.Speciality = ESpeciality.eHvac;
                }
                else if (equipType == EEquipType.eElectricalEquipment)
                {
                    cutData.Speciality = ESpeciality.eElec;
                }
                else if (equipType == EEquipType.eWaterCollectorEquipment)
                {
                    cutData.Speciality = ESpeciality.ePipe;
                }
                // A fresh GUID per call, stored later as the opening's m_strGuid.
                cutData.LevelName = Guid.NewGuid().ToString();
                cutData.EndPoint = new XYZ(projectedPoint.X, projectedPoint.Y, elevation);
                double distance = projectedPoint.DistanceTo(point);
                // With t 0.6 and Radius 0.4: at d 0.5 the equipment lies beyond the
                // half-thickness, so Height is |0.2 - 0.2| = 0; at d 0.2 it lies within it, so
                // Height is 0.3 + 0.2 - 0.2 = 0.3.
                if (Geometry.LessThan(cutData.Tolerance / 2, distance))
                {
                    cutData.Height = Math.Abs((cutData.Radius / 2) - (distance - (cutData.Tolerance / 2)));
                }
                else
                {
                    cutData.Height = (cutData.Tolerance / 2) + (cutData.Radius / 2) - distance;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Sets the equipment's facing direction as BasePoint, picks the cut-object kind from
        /// equipType, and records the equipment's UniqueId and integer id text in the same fields
        /// as for MEP curves. Equipment types other than the three listed leave CutObjectType
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillEquipmentCutData(FamilyInstance equipment, ref OpeningParameters cutData, EEquipType equipType)
        {
            cutData.BasePoint = equipment.FacingOrientation.Normalize();
            if (equipType == EEquipType.eMechanicalEquipment)
            {
                cutData.CutObjectType = ECutObject.eHydrant;
            }
            else if (equipType == EEquipType.eElectricalEquipment)
            {
                cutData.CutObjectType = ECutObject.eDistributionBox;
            }
            else if (equipType == EEquipType.eWaterCollectorEquipment)
            {
                cutData.CutObjectType = ECutObject.eWaterCollector;
            }
            cutData.Description = (equipment as Element).UniqueId;
            cutData.SizeText = (equipment as Element).Id.ToString();
        }

        /// <summary>
        /// Equipment counterpart of BuildCutContext. FillHostData must run before
        /// SetEquipmentPosition, because the height calculation reads the host thickness stored in
        /// Tolerance. Exceptions from any step, including those SetEquipmentPosition rethrows, end
        /// as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BuildEquipmentCutContext(ref DbOpeningBase opening, ref OpeningParameters cutData, Element host, FamilyInstance equipment, XYZ equipmentPoint, double elevation, EEquipType equipType, List<PointSort> gridPoints, Document doc)
        {
            try
            {
                if (!FillHostData(host, ref cutData))
                {
                    return false;
                }
                FillEquipmentCutData(equipment, ref cutData, equipType);
                if (!SetEquipmentPosition(host, equipment, equipmentPoint, ref cutData, elevation, equipType, doc))
                {
                    return false;
                }
                if (gridPoints == null || gridPoints.Count == 0)
                {
                    return true;
                }
                if (!GetNearestGridNames(cutData.EndPoint, gridPoints, ref cutData.OpeningName, ref cutData.HostName))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the reused OpeningParameters fields onto the opening record: Description and
        /// SizeText to the cut element's unique id and id, LevelName (a GUID) to m_strGuid,
        /// ViewName to the host unique id, OpeningName and HostName to the two axis names,
        /// Tolerance (host thickness) to m_dHostWidth and Comments (level label) to m_strFloorPlan.
        /// The same profile object passed in is assigned to the opening.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyToOpening(OpeningParameters cutData, ref DbOpeningBase opening, OpeningProfileBase profile)
        {
            opening.m_eHostObject = cutData.HostObjectType;
            opening.m_eCutObject = cutData.CutObjectType;
            opening.m_eSpeciality = cutData.Speciality;
            opening.m_profile = profile;
            opening.m_strCutUniqueId = cutData.Description;
            opening.m_strCutElementId = cutData.SizeText;
            opening.m_strGuid = cutData.LevelName;
            opening.m_strHostUniqueId = cutData.ViewName;
            opening.m_strAxisX = cutData.OpeningName;
            opening.m_strAxisY = cutData.HostName;
            opening.m_dHostWidth = cutData.Tolerance;
            opening.m_strFloorPlan = cutData.Comments;
        }

        /// <summary>
        /// Copies the placement values: BasePoint as the cut-object direction, Direction as the
        /// profile direction, EndPoint as position, Height as penetration thickness, and LeftOffset
        /// and Width as extension and tolerance. SetOpeningDistances writes the same extension and
        /// tolerance fields, so whichever of the two runs later decides them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyToProfile(ref OpeningProfileBase profile, OpeningParameters cutData)
        {
            profile.m_directionCutObj = cutData.BasePoint;
            profile.m_directionProfile = cutData.Direction;
            profile.m_dExtendDist = cutData.LeftOffset;
            profile.m_dPenetrationThickness = cutData.Height;
            profile.m_position = cutData.EndPoint;
            profile.m_dTolerance = cutData.Width;
        }

        /// <summary>
        /// Returns the straight line between the element's location endpoints, mapped into host
        /// coordinates through the linked document when the element lives in a link, so arcs become
        /// their chord. Returns null for elements without a location curve.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Line GetElementLine(Element element, Document doc)
        {
            LocationCurve locationCurve = element.Location as LocationCurve;
            if (locationCurve == null)
            {
                return null;
            }
            if (element.Document.IsLinked)
            {
                LinkedDocument linkedDoc = RevitUtility.GetLinkedDocument(doc, element.Id);
                XYZ startPoint = linkedDoc.GetPointInLinkDocument(locationCurve.Curve.GetEndPoint(0));
                XYZ endPoint = linkedDoc.GetPointInLinkDocument(locationCurve.Curve.GetEndPoint(1));
                return Line.CreateBound(startPoint, endPoint);
            }
            // Endpoints closer than Revit's short-curve tolerance make Line.CreateBound throw.
            return Line.CreateBound(locationCurve.Curve.GetEndPoint(0), locationCurve.Curve.GetEndPoint(1));
        }

        /// <summary>
        /// When this returns false the outputs are left untouched, so the callers' XYZ.Zero
        /// starting values remain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetElementEndPoints(Element element, ref XYZ startPoint, ref XYZ endPoint, Document doc)
        {
            if (element == null)
            {
                return false;
            }
            Curve curve = GetElementCurve(element, doc);
            if (curve != null)
            {
                startPoint = curve.GetEndPoint(0);
                endPoint = curve.GetEndPoint(1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds where element's location curve crosses curve in plan and returns those points on
        /// curve itself. The chord of curve is dropped to the elevation of element's start point
        /// and intersected with element's curve, and each hit is carried back onto curve along a
        /// vertical line. For curve (0,0,3)-(10,0,3) and a pipe from (5,-5,1) to (5,5,1), the hit
        /// (5,0,1) maps back to (5,0,3). Any exception returns the points found so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<XYZ> GetCurveIntersections(Curve curve, Element element, Document doc)
        {
            List<XYZ> intersectPoints = new List<XYZ>();
            try
            {
                XYZ ptOnCurve1 = curve.GetEndPoint(0);
                XYZ ptOnCurve2 = curve.GetEndPoint(1);
                XYZ elementStartPt = XYZ.Zero;
                XYZ elementEndPt = XYZ.Zero;
                if (GetElementEndPoints(element, ref elementStartPt, ref elementEndPt, doc))
                {
                    // Both lines must share a plane to meet, so curve's endpoints are moved to the
                    // element's start elevation.
                    double elevation = elementStartPt.Z;
                    XYZ pt1 = new XYZ(ptOnCurve1.X, ptOnCurve1.Y, elevation);
                    XYZ pt2 = new XYZ(ptOnCurve2.X, ptOnCurve2.Y, elevation);
                    Line unboundLine = Line.CreateBound(pt1, pt2);
                    IntersectionResultArray ira = null;
                    Curve refedCurve = GetElementCurve(element, doc);
                    if (unboundLine.Intersect(refedCurve, out ira) == SetComparisonResult.Overlap)
                    {
                        for (int i = 0; i < ira.Size; i++)
                        {
                            XYZ tempResultPoint = ira.get_Item(i).XYZPoint;
                            Line verticalLine = Line.CreateUnbound(tempResultPoint, XYZ.BasisZ);
                            IntersectionResultArray resultArray2 = null;
                            if (verticalLine.Intersect(curve, out resultArray2) == SetComparisonResult.Overlap)
                            {
                                if (resultArray2.Size > 0)
                                {
                                    // Only the first hit of each vertical line is kept.
                                    tempResultPoint = resultArray2.get_Item(0).XYZPoint;
                                    intersectPoints.Add(tempResultPoint);
                                }
                            }
                        }
                    }
                }
                return intersectPoints;
            }
            catch (Exception)
            {
                return intersectPoints;
            }
        }

        /// <summary>
        /// For a linked element, returns a new bound line between the endpoints mapped through the
        /// linked document, so curved elements become chords; for an element in doc, returns the
        /// location curve itself. Returns null for a null element, and for a non-curve location in
        /// doc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Curve GetElementCurve(Element element, Document doc)
        {
            if (element == null)
            {
                return null;
            }
            LocationCurve locationCurve = element.Location as LocationCurve;
            if (element.Document.IsLinked)
            {
                LinkedDocument linkedDoc = RevitUtility.GetLinkedDocument(doc, element.Id);
                XYZ startPoint = linkedDoc.GetPointInLinkDocument(locationCurve.Curve.GetEndPoint(0));
                XYZ endPoint = linkedDoc.GetPointInLinkDocument(locationCurve.Curve.GetEndPoint(1));
                return Line.CreateBound(startPoint, endPoint);
            }
            if (locationCurve != null)
            {
                return locationCurve.Curve;
            }
            return null;
        }

        /// <summary>
        /// Reads cross-section parameters into three ref slots whose meaning depends on type. A
        /// rectangular duct or a cable tray fills size1 and size2; a round duct fills size3 and
        /// sets size2 to -1; a pipe fills size1 and sets size2 to -1. Slots not written keep the
        /// caller's values, and AsDouble gives Revit's internal units. Other MEPCurve types, or a
        /// missing parameter, give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetMepSizes(MEPCurve mepCurve, ref double size1, ref double size2, ref double size3, PageData pageData)
        {
            try
            {
                if (mepCurve is Autodesk.Revit.DB.Mechanical.Duct)
                {
                    Autodesk.Revit.DB.Mechanical.Duct duct = mepCurve as Autodesk.Revit.DB.Mechanical.Duct;
                    string ductShape = duct.get_Parameter((BuiltInParameter)(-1002051)).AsValueString();
                    if (ductShape == StringResources.StringTable.X0qFLcVKvb(566))
                    {
                        Parameter diameterParam = duct.get_Parameter((BuiltInParameter)(-1114103));
                        size3 = diameterParam.AsDouble();
                        size2 = -1;
                    }
                    else
                    {
                        Parameter firstParam = duct.get_Parameter((BuiltInParameter)(-1114101));
                        size1 = firstParam.AsDouble();
                        Parameter secondParam = duct.get_Parameter((BuiltInParameter)(-1114102));
                        size2 = secondParam.AsDouble();
                    }
                }
                else if (mepCurve is Autodesk.Revit.DB.Electrical.CableTray)
                {
                    Autodesk.Revit.DB.Electrical.CableTray cableTray = mepCurve as Autodesk.Revit.DB.Electrical.CableTray;
                    Parameter firstParam = cableTray.get_Parameter((BuiltInParameter)(-1140122));
                    size1 = firstParam.AsDouble();
                    Parameter secondParam = cableTray.get_Parameter((BuiltInParameter)(-1140121));
                    size2 = secondParam.AsDouble();
                }
                else if (mepCurve is Autodesk.Revit.DB.Plumbing.Pipe)
                {
                    Autodesk.Revit.DB.Plumbing.Pipe pipe = mepCurve as Autodesk.Revit.DB.Plumbing.Pipe;
                    Parameter diameterParam = pipe.get_Parameter((BuiltInParameter)(-1140225));
                    size1 = diameterParam.AsDouble();
                    size2 = -1;
                }
                else
                {
                    throw new Exception(StringResources.StringTable.X0qFLcVKvb(578));
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends to faces the faces of element's geometry that lie across direction, searching
        /// top-level solids and the symbol geometry of geometry instances. Symbol geometry is in
        /// the family's own coordinates, which is why FindHostWall applies the instance transform
        /// to the vertices it reads. Any failing step returns false, and faces may then hold part
        /// of the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetFacesFacing(Element element, ref List<Face> faces, XYZ direction, Autodesk.Revit.DB.View view = null)
        {
            try
            {
                Options options = new Options();
                options.ComputeReferences = false;
                options.IncludeNonVisibleObjects = true;
                // A view and an explicit detail level are used one or the other: with a view its
                // own settings apply, otherwise Fine detail is requested.
                if (view != null)
                {
                    options.View = view;
                }
                else
                {
                    options.DetailLevel = ViewDetailLevel.Fine;
                }
                GeometryElement geometry = element.get_Geometry(options);
                foreach (GeometryObject geometryObject in geometry)
                {
                    if (geometryObject is PlanarFace)
                    {
                        PlanarFace planarFace = geometryObject as PlanarFace;
                        if (!(planarFace.Origin.IsAlmostEqualTo(direction) || planarFace.Origin.IsAlmostEqualTo(direction.Negate())))
                        {
                            continue;
                        }
                        faces.Add(geometryObject as PlanarFace);
                    }
                    else if (geometryObject is Solid)
                    {
                        if (GetSolidFacesFacing(geometryObject as Solid, ref faces, direction))
                        {
                            continue;
                        }
                        return false;
                    }
                    else if (geometryObject is GeometryInstance)
                    {
                        foreach (GeometryObject symbolObject in (geometryObject as GeometryInstance).SymbolGeometry)
                        {
                            // Symbol objects that are not solids become null through the as-cast,
                            // and GetSolidFacesFacing treats null as having no faces and returns
                            // true.
                            if (GetSolidFacesFacing(symbolObject as Solid, ref faces, direction))
                            {
                                continue;
                            }
                            return false;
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
        /// Adds planar faces whose normal is parallel to direction in either sign, and every
        /// cylindrical face regardless of direction; the exact type checks skip all other face
        /// kinds. A null solid adds nothing and still returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetSolidFacesFacing(Solid solid, ref List<Face> faces, XYZ direction)
        {
            try
            {
                if (null != solid)
                {
                    foreach (Face face in solid.Faces)
                    {
                        if (face.GetType() == typeof(PlanarFace))
                        {
                            XYZ norm = RevitElementExtension.FaceNormal(face as PlanarFace);
                            if ((norm.Normalize().IsAlmostEqualTo(direction)) || (norm.Normalize().IsAlmostEqualTo(direction.Negate())))
                            {
                                faces.Add(face);
                            }
                        }
                        else if (face.GetType() == typeof(CylindricalFace))
                        {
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ TransformPoint(XYZ point, Transform transform)
        {
            return transform.OfPoint(point);
        }

        /// <summary>
        /// Adds point with Z set to 0 unless a point within IsAlmostEqualTo's tolerance is already
        /// present, so (1,2,0) and (1,2,5) collapse to one entry. Returns true both when the point
        /// is added and when it is skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool AddDistinctFlatPoint(XYZ point, ref List<XYZ> points)
        {
            try
            {
                XYZ flatPoint = new XYZ(point.X, point.Y, 0);
                foreach (XYZ existing in points)
                {
                    if (existing.IsAlmostEqualTo(flatPoint))
                    {
                        return true;
                    }
                }
                points.Add(flatPoint);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the first occurrence of each plan position, in source order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool AddDistinctFlatPoints(List<XYZ> source, ref List<XYZ> points)
        {
            try
            {
                foreach (XYZ point in source)
                {
                    AddDistinctFlatPoint(point, ref points);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exchange sort in ascending Z, quadratic in the point count; Geometry.LessThan leaves
        /// nearly equal values in place. Afterwards the first item is the lowest and the last the
        /// highest point, which FindHostWall reads as bottom and top.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SortByZ(ref List<XYZ> points)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                for (int j = i + 1; j < points.Count; j++)
                {
                    if (Geometry.LessThan(points[j].Z, points[i].Z))
                    {
                        XYZ point = points[j];
                        points[j] = points[i];
                        points[i] = point;
                    }
                }
            }
        }

        /// <summary>
        /// Triangulates each face and appends its mesh vertices transformed by transform. Vertices
        /// shared by neighboring faces appear several times, and AddDistinctFlatPoints later
        /// removes the repeats in plan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetFaceVertices(Transform transform, List<Face> faces, ref List<XYZ> points)
        {
            try
            {
                foreach (Face face in faces)
                {
                    Mesh mesh = face.Triangulate();
                    foreach (XYZ vertex in mesh.Vertices)
                    {
                        XYZ transformed = transform.OfPoint(vertex);
                        points.Add(transformed);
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
        /// Writes the smaller value to smaller and the larger to larger, and values within 0.000001
        /// keep their given order; OrderPair(5, 3, ...) gives 3 and 5. The inputs are copied before
        /// the outputs are written, so passing the same variables as inputs and outputs, as
        /// FindHostWall does, still gives the right pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OrderPair(double first, double second, ref double smaller, ref double larger)
        {
            if (first - second <= 0.000001)
            {
                smaller = first;
                larger = second;
            }
            else
            {
                smaller = second;
                larger = first;
            }
        }

        /// <summary>
        /// Finds the one wall in searchDoc that a family instance's plan footprint crosses, and
        /// sizes an opening from that footprint. The instance's horizontal faces are triangulated
        /// into model points, sorted by Z, flattened and wrapped in a minimum-area rectangle, whose
        /// corners are moved by the link instance's transform when one is bound. Walls whose
        /// bounding boxes meet the rectangle's box are then tested edge by edge against it. An
        /// empty box, no wall, or more than one crossing wall returns true with wall and the other
        /// outputs unchanged, so the caller must check wall itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FindHostWall(KeyValuePair<FamilyInstance, StructFiBindingData> binding, ref Wall wall, Document doc, Document searchDoc, ref OpeningParameters cutData, ref XYZ position, ref double elevation)
        {
            try
            {
                FamilyInstance instance = binding.Key;
                RevitLinkInstance linkInstance = binding.Value.RevitLinkIns;
                List<Face> faces = new List<Face>();
                if (!GetFacesFacing(instance, ref faces, XYZ.BasisZ))
                {
                    return false;
                }
                List<XYZ> vertices = new List<XYZ>();
                if (!GetFaceVertices(instance.GetTransform(), faces, ref vertices) || vertices.Count == 0)
                {
                    return false;
                }
                SortByZ(ref vertices);
                List<XYZ> flatPoints = new List<XYZ>();
                if (!AddDistinctFlatPoints(vertices, ref flatPoints))
                {
                    return false;
                }
                List<XYZ> rectPoints = new List<XYZ>();
                double maxSide = 0;
                double minSide = 0;
                // minSide and maxSide come back from MinAreaRect, and the next call orders them so
                // that minSide is the shorter side.
                if (!MinAreaBoundingBoxCalculator.MinAreaRect(flatPoints, ref rectPoints, ref minSide, ref maxSide))
                {
                    return false;
                }
                OrderPair(maxSide, minSide, ref minSide, ref maxSide);
                if (linkInstance != null)
                {
                    Transform linkTransform = linkInstance.GetTotalTransform();
                    for (int index = 0; index < rectPoints.Count(); index++)
                    {
                        XYZ rectPoint = rectPoints[index];
                        rectPoint = linkTransform.OfPoint(rectPoint);
                        rectPoints[index] = rectPoint;
                    }
                }
                double minX = 0;
                double maxX = 0;
                // Corners 0 and 2 are taken as opposite corners for the box's X and Y extents; Z
                // spans the lowest to the highest vertex.
                OrderPair(rectPoints[2].X, rectPoints[0].X, ref minX, ref maxX);
                double minY = 0;
                double maxY = 0;
                OrderPair(rectPoints[2].Y, rectPoints[0].Y, ref minY, ref maxY);
                XYZ minPoint = new XYZ(minX, minY, vertices[0].Z);
                XYZ maxPoint = new XYZ(maxX, maxY, vertices[vertices.Count - 1].Z);
                Outline outline = null;
                // The Outline is built between Start and Commit of a transaction on doc; a failure
                // rolls back and rethrows into the outer catch, which returns false.
                Transaction transaction = new Transaction(doc, StringResources.StringTable.X0qFLcVKvb(596));
                try
                {
                    transaction.Start();
                    outline = new Outline(minPoint, maxPoint);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.RollBack();
                    throw;
                }

                // An empty outline skips the wall search and leaves all outputs unchanged.
                if (outline.IsEmpty)
                {
                    return true;
                }

                FilteredElementCollector filterCollector = new FilteredElementCollector(searchDoc);
                BoundingBoxIntersectsFilter clipFilter = new BoundingBoxIntersectsFilter(outline);
                List<Wall> lstIntersectWall = filterCollector.OfClass(typeof(Wall)).WherePasses(clipFilter).Cast<Wall>().ToList();
                if (lstIntersectWall.Count == 0)
                {
                    return true;
                }
                // That call rewrites the corner list in place to each tested wall's bottom
                // elevation.
                List<Wall> lstIntersectCircleWall = GetWallsIntersectingRect(rectPoints, lstIntersectWall);

                if (lstIntersectCircleWall.Count != 1)
                {
                    return true;
                }
                elevation = vertices[0].Z;
                wall = lstIntersectCircleWall[0];
                // For a 0.5 by 1.2 ft footprint spanning Z 0 to 2, this gives Radius 0.5,
                // Elevation 1.2 and Clearance 2; Radius is the field SetEquipmentPosition reads
                // for the height.
                cutData.Radius = minSide;
                cutData.Elevation = maxSide;
                cutData.Clearance = vertices[vertices.Count - 1].Z - vertices[0].Z;
                Curve WallLocationCurve = GetElementCurve(wall, searchDoc);
                XYZ pt = WallLocationCurve.GetEndPoint(0);
                XYZ midpoint = (minPoint + maxPoint) / 2;
                // The centre of the box, at the Z of the wall location curve's start point.
                position = new XYZ(midpoint.X, midpoint.Y, pt.Z);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the walls whose bottom-face edges cross a side of the four-corner rectangle, and
        /// an empty list when rectPoints does not hold exactly four corners. Only edge crossings
        /// count, so a rectangle lying wholly inside a wall footprint, with no side meeting an
        /// edge, does not select that wall.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<Wall> GetWallsIntersectingRect(List<XYZ> rectPoints, List<Wall> walls)
        {
            List<Curve> wallCurves = new List<Curve>();
            List<Wall> result = new List<Wall>();
            if (rectPoints.Count != 4)
            {
                return result;
            }
            List<Curve> rectCurves = null;
            foreach (Wall wall in walls)
            {
                wallCurves.Clear();
                GetWallBottomEdges(wall, ref wallCurves);
                if (wallCurves.Count > 0)
                {
                    // The rectangle is moved to the wall's bottom elevation so that its sides and
                    // the wall edges lie in one plane and can meet.
                    double zVal = wallCurves[0].GetEndPoint(0).Z;
                    for (int i = 0; i < rectPoints.Count; i++)
                    {
                        rectPoints[i] = new XYZ(rectPoints[i].X, rectPoints[i].Y, zVal);
                    }
                    rectCurves = CreateClosedLoop(rectPoints);
                }

                // A wall with no bottom edges leaves an empty list, so CurvesIntersect returns
                // false without reading rectCurves.
                if (CurvesIntersect(wallCurves, rectCurves))
                {
                    result.Add(wall);
                }
            }
            return result;
        }

        /// <summary>
        /// Appends the edge curves of the wall's first downward-facing planar face. Walls with no
        /// such face, or whose bottom face has more than one edge loop, add nothing; exceptions
        /// propagate to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetWallBottomEdges(Wall wall, ref List<Curve> curves)
        {
            try
            {
                List<Face> faces = new List<Face>();
                if (!GetFacesFacing(wall, ref faces, XYZ.BasisZ) || faces.Count == 0)
                {
                    return;
                }
                PlanarFace bottomFace = null;
                foreach (Face faceItem in faces)
                {
                    PlanarFace pf = faceItem as PlanarFace;
                    if (pf == null)
                    {
                        continue;
                    }
                    XYZ norm = RevitElementExtension.FaceNormal(pf);
                    if ((norm).Normalize().IsAlmostEqualTo(-XYZ.BasisZ))
                    {
                        bottomFace = pf;
                        break;
                    }
                }
                if (bottomFace == null)
                {
                    return;
                }
                EdgeArrayArray edgeLoops = bottomFace.EdgeLoops;
                if (edgeLoops.Size != 1)
                {
                    return;
                }
                foreach (object edge in edgeLoops.get_Item(0))
                {
                    Curve edgeCurve = (edge as Edge).AsCurve();
                    if (edgeCurve != null)
                    {
                        curves.Add(edgeCurve);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Treats each point list as a closed polygon and reports whether any side of one crosses
        /// any side of the other. Containment without a crossing gives false, and both loops must
        /// share a plane for their sides to meet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LoopsIntersect(List<XYZ> firstPoints, List<XYZ> secondPoints)
        {
            List<Curve> firstCurves = CreateClosedLoop(firstPoints);
            List<Curve> secondCurves = CreateClosedLoop(secondPoints);
            if (CurvesIntersect(firstCurves, secondCurves))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any non-empty intersection result counts as a hit, whatever comparison value Intersect
        /// returns; empty lists give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CurvesIntersect(List<Curve> firstCurves, List<Curve> secondCurves)
        {
            IntersectionResultArray results = null;
            foreach (Curve firstCurve in firstCurves)
            {
                foreach (Curve secondCurve in secondCurves)
                {
                    firstCurve.Intersect(secondCurve, out results);
                    if (results != null && !results.IsEmpty && results.get_Item(0).XYZPoint != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Joins consecutive points with lines and closes back to the first, so n points give n
        /// sides: four corners give a quadrilateral, and an empty list gives no sides. Consecutive
        /// points closer than Revit's short-curve tolerance make Line.CreateBound throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<Curve> CreateClosedLoop(List<XYZ> points)
        {
            List<Curve> curves = new List<Curve>();
            for (int i = 0; i < points.Count; i++)
            {
                Line line = null;
                if (i == points.Count - 1)
                {
                    line = Line.CreateBound(points[i], points[0]);
                    curves.Add(line);
                    return curves;
                }
                line = Line.CreateBound(points[i], points[i + 1]);
                if (line != null)
                {
                    curves.Add(line);
                }
            }
            return curves;
        }

        /// <summary>
        /// Deletes a model group instance and its group type inside one transaction. A missing id
        /// or a non-group element rolls back without change, and any exception rolls back and is
        /// swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteModelGroup(Document doc, ElementId modelGroupId)
        {
            Transaction transaction = new Transaction(doc, StringResources.StringTable.X0qFLcVKvb(614));
            try
            {
                transaction.Start();
                Element element = doc.GetElement(modelGroupId);
                if (element == null)
                {
                    transaction.RollBack();
                    return;
                }
                Group group = element as Group;
                if (group == null)
                {
                    transaction.RollBack();
                    return;
                }
                // The type is read before the instance is deleted, since a deleted element can no
                // longer be queried.
                GroupType groupType = group.GroupType;
                RevitDocumentExtension.DeleteElement(doc, group);
                RevitDocumentExtension.DeleteElement(doc, groupType);
                transaction.Commit();
            }
            catch (Exception)
            {
                transaction.RollBack();
                return;
            }
        }

        /// <summary>
        /// Replaces a circular opening with a rectangular one for the same host kind when the
        /// global transValue setting, after mmToFeet, is at most the circle profile's pole size.
        /// The rectangle takes the circle's cut diameter as both width and height, gets fresh
        /// extension and tolerance from SetOpeningDistances, and inherits direction, position,
        /// penetration thickness and the record fields of source, with a new GUID. Non-circle
        /// sources, a pole size below the setting and unknown hosts return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ConvertOpeningShape(DbOpeningBase source, ref DbOpeningBase target, Document doc)
        {
            OpeningProfileBase sourceProfile = source.m_profile;
            OpeningProfileBase targetProfile = null;
            double transValue = AssistFunc.mmToFeet(double.Parse(OpeningProfileBase.PublicPageData.transValue));
            bool convertAgain = true;
            if (source.m_profile is OpeningProfileCircle)
            {
                convertAgain = false;
                OpeningProfileCircle circleProfile = source.m_profile as OpeningProfileCircle;
                // The cut element is looked up in doc only, so it is null when it lives in a
                // linked document; this also writes into source's own circle profile.
                circleProfile.m_cutElement = doc.GetElement(source.m_strCutUniqueId);
                if (Geometry.Lessthan_Or_Equal(transValue, double.Parse(circleProfile.m_dPoleSize)))
                {
                    if (source.m_eHostObject == EHostObject.eArchFloor || source.m_eHostObject == EHostObject.eStruFloor)
                    {
                        target = new DbRectFloorOpening();
                    }
                    else if (source.m_eHostObject == EHostObject.eBeam)
                    {
                        target = new DbRectBeamOpening();
                    }
                    else if (source.m_eHostObject == EHostObject.eArchWall || source.m_eHostObject == EHostObject.eStruWall)
                    {
                        target = new DbRectWallOpening();
                    }
                    else
                    {
                        return false;
                    }
                    targetProfile = new OpeningProfileRect();
                    (targetProfile as OpeningProfileRect).m_cutHeight = (targetProfile as OpeningProfileRect).m_cutWidth = circleProfile.m_dCutDiameter;

                    OpeningProfileRect rectProfile = targetProfile as OpeningProfileRect;
                    rectProfile.m_cutElement = doc.GetElement(source.m_strCutUniqueId);

                    target.m_profile = targetProfile;
                    target.m_strCutElementId = source.m_strCutElementId;
                    target.m_strCutUniqueId = source.m_strCutUniqueId;
                    // target.m_profile and both cut ids are set just above because
                    // SetOpeningDistances reads them.
                    SetOpeningDistances(ref target, doc);
                }
                else
                {
                    return false;
                }
            }
            // Every non-circle source arrives here with no target profile and ends as false.
            if (targetProfile == null)
            {
                return false;
            }
            targetProfile.m_directionCutObj = sourceProfile.m_directionCutObj;
            targetProfile.m_directionProfile = sourceProfile.m_directionProfile;
            targetProfile.m_dPenetrationThickness = sourceProfile.m_dPenetrationThickness;
            targetProfile.m_position = sourceProfile.m_position;
            target.m_dHostWidth = source.m_dHostWidth;
            target.m_eCutObject = source.m_eCutObject;
            target.m_eHostObject = source.m_eHostObject;
            target.m_eSpeciality = source.m_eSpeciality;
            target.m_strAxisX = source.m_strAxisX;
            target.m_strAxisY = source.m_strAxisY;
            target.m_strCreateOpeningDate = source.m_strCreateOpeningDate;
            target.m_strCutElementId = source.m_strCutElementId;
            target.m_strCutUniqueId = source.m_strCutUniqueId;
            target.m_strDesignDate = source.m_strDesignDate;
            target.m_strDesignUser = source.m_strDesignUser;
            target.m_strFloorPlan = source.m_strFloorPlan;
            target.m_strGuid = Guid.NewGuid().ToString();
            target.m_strHostUniqueId = source.m_strHostUniqueId;
            target.m_strRemark = source.m_strRemark;
            if (convertAgain)
            {
                ConvertOpeningShape(target, ref target, doc);
            }
            return true;
        }

        /// <summary>
        /// Fills dataGridView with the rules stored under the tree node the user selected: pipe
        /// rules as three columns (strDN, strD, strT) or casing rules as two (strDN, strD), chosen
        /// by comparing ruleType with two string-table entries. The grid needs at least that many
        /// columns. With no selection, or with a node whose text equals that same entry, the method
        /// returns before clearing, so earlier rows stay; a ruleType matching neither entry changes
        /// nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowRuleRows(string ruleType, TreeView treeView, DataGridView dataGridView, Dictionary<string, List<PipeRuleData>> pipeRules, Dictionary<string, List<CasingRuleData>> casingRules)
        {
            if (ruleType == StringResources.StringTable.X0qFLcVKvb(650))
            {
                TreeNode selectedNode = treeView.SelectedNode;
                if (selectedNode == null || selectedNode.Text == StringResources.StringTable.X0qFLcVKvb(650))
                {
                    return;
                }
                dataGridView.Rows.Clear();
                foreach (KeyValuePair<string, List<PipeRuleData>> pipeRule in pipeRules)
                {
                    // Dictionary keys are unique, so at most one entry matches the node text.
                    if (pipeRule.Key == selectedNode.Text)
                    {
                        foreach (PipeRuleData ruleData in pipeRule.Value)
                        {
                            DataGridViewRow row = new DataGridViewRow();
                            DataGridViewTextBoxCell cell0 = new DataGridViewTextBoxCell();
                            DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
                            DataGridViewTextBoxCell cell2 = new DataGridViewTextBoxCell();
                            cell0.Value = ruleData.strDN;
                            cell1.Value = ruleData.strD;
                            cell2.Value = ruleData.strT;
                            row.Cells.Add(cell0);
                            row.Cells.Add(cell1);
                            row.Cells.Add(cell2);
                            dataGridView.Rows.Add(row);
                        }
                    }
                }
            }
            else if (ruleType == StringResources.StringTable.X0qFLcVKvb(660))
            {
                TreeNode selectedNode = treeView.SelectedNode;
                if (selectedNode == null || selectedNode.Text == StringResources.StringTable.X0qFLcVKvb(660))
                {
                    return;
                }
                dataGridView.Rows.Clear();
                foreach (KeyValuePair<string, List<CasingRuleData>> casingRule in casingRules)
                {
                    if (casingRule.Key == selectedNode.Text)
                    {
                        foreach (CasingRuleData ruleData in casingRule.Value)
                        {
                            DataGridViewRow row = new DataGridViewRow();
                            DataGridViewTextBoxCell cell0 = new DataGridViewTextBoxCell();
                            DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
                            cell0.Value = ruleData.strDN;
                            cell1.Value = ruleData.strD;
                            row.Cells.Add(cell0);
                            row.Cells.Add(cell1);
                            dataGridView.Rows.Add(row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders PointSort items by m_dParam ascending, treating values equal under
        /// Geometry.IsEqual as ties; GetNearestGridNames uses it to put the nearest grid point
        /// first. List.Sort is unstable, so among tied points any one may come first.
        /// </summary>
        public class PointSortComparer : IComparer<PointSort>
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            int IComparer<PointSort>.Compare(PointSort first, PointSort second)
            {
                if (Geometry.IsEqual(first.m_dParam, second.m_dParam))
                {
                    return 0;
                }
                if (!(first.m_dParam > second.m_dParam))
                {
                    return -1;
                }
                return 1;
            }
        }
    }
}
