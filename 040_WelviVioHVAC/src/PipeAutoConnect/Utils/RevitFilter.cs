/*
 * Supplies Revit selection filters and element-collector helpers for picking and gathering model
 * elements. Each nested filter implements ISelectionFilter. Its AllowElement decides whether a
 * hovered element may be picked, and its AllowReference rejects every sub-element reference, so
 * picks return whole elements only. The static helpers build FilteredElementCollector queries over
 * the whole document or one view, narrowed by class, category or both. GetProjectValidRooms builds
 * on the category helper to list rooms that have a location and a boundary. The only state a
 * filter holds is the document some of them receive at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    public partial class RevitFilter
    {

        public partial class SelectionRoomTagFilter : ISelectionFilter
        {
            /// <summary>
            /// Only room tags can be picked.
            /// </summary>
            public bool AllowElement(Element elem)
            {
                // Category is checked for null first because Category can be null for some
                // elements, and reading its Id would then throw.
                return elem.Category != null && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_RoomTags;
            }

            /// <summary>
            /// Returning false rejects faces, edges and points, so only whole room tags can be
            /// picked.
            /// </summary>
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        public class SocketFilter : ISelectionFilter
        {
            /// <summary>
            /// The document resolves the picked instance's type id, so it should be the document
            /// the pick runs in.
            /// </summary>
            private Document m_doc;

            public SocketFilter(Document m_doc)
            {
                this.m_doc = m_doc;
            }

            /// <summary>
            /// Explicit interface implementation, so AllowElement is reachable only through an
            /// ISelectionFilter reference.
            /// </summary>
            bool ISelectionFilter.AllowElement(Element elem)
            {
                FamilyInstance fi = elem as FamilyInstance;
                if (fi == null)
                {
                    return false;
                }
                else if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_ElectricalFixtures)
                {
                    // The part type is read from the Family, reached through the instance's
                    // FamilySymbol, not from the instance itself.
                    FamilySymbol fs = m_doc.GetElement(elem.GetTypeId()) as FamilySymbol;
                    Family family = fs.Family;
                    // Only an electrical-fixture family whose part-type parameter is 0 passes; any
                    // other value falls through to the final false.
                    if ((int)family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE).AsInteger() == 0)
                    {
                        return true;
                    }
                }

                return false;
            }

            bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }

        public class PowerSwitchFilter : ISelectionFilter
        {
            private Document m_doc;

            public PowerSwitchFilter(Document m_doc)
            {
                this.m_doc = m_doc;
            }

            bool ISelectionFilter.AllowElement(Element elem)
            {
                FamilyInstance fi = elem as FamilyInstance;
                if (fi == null)
                {
                    return false;
                }
                else if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_ElectricalFixtures)
                {
                    FamilySymbol fs = m_doc.GetElement(elem.GetTypeId()) as FamilySymbol;
                    Family family = fs.Family;
                    // Same test as SocketFilter except the part type must be 19; the two filters
                    // differ only in this value.
                    if (19 == (int)family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE).AsInteger())
                    {
                        return true;
                    }
                }

                return false;
            }

            bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }

        public class SelectionCableTrayFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is CableTray)
                {
                    return true;
                }
                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        public class SelectionVerticalCableTrayFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is CableTray)
                {
                    // The tray's location curve is taken as a Line, and its direction is built
                    // from endpoint 0 to endpoint 1.
                    Line originLine = ((element as CableTray).Location as LocationCurve).Curve as Line;
                    var lineNormalize = (originLine.GetHYEndPoint(1) - originLine.GetHYEndPoint(0)).Normalize();
                    // Both +Z and -Z are tested because the endpoint order can point either way.
                    // For example, ends (0,0,0) and (0,0,3) normalize to (0,0,1) and pass, while
                    // (0,0,0) to (1,0,3) gives about (0.32,0,0.95) and fails.
                    if (lineNormalize.IsAlmostEqualTo(XYZ.BasisZ) || lineNormalize.IsAlmostEqualTo(-XYZ.BasisZ))
                    {
                        return true;
                    }
                }

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }


        public class SelectionCableTrayConduitFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                // CableTrayConduitBase is the shared base of cable trays and conduits, so both
                // kinds pass.
                if (element is CableTrayConduitBase)
                {
                    return true;
                }
                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        public class OffsetDeviceFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                // Accepts instances of the four listed curve-based classes; fittings and other
                // family instances are rejected.
                if (element is CableTray || element is Duct || element is Pipe || element is Conduit)
                {
                    return true;
                }
                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        public class WireFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is Wire)
                {
                    return true;
                }
                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        public class ConduitFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is Conduit)
                {
                    return true;
                }
                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        public class PanelFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                FamilyInstance fi = element as FamilyInstance;
                if (fi == null)
                {
                    return false;
                }
                string name = fi.Symbol.FamilyName;

                if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_ElectricalEquipment)
                {
                    // Any electrical-equipment instance is accepted except those whose family name
                    // exactly matches one of the two listed names; string.Equals compares
                    // ordinally and case-sensitively.
                    if (name.Equals("配电箱") || name.Equals("配电箱6"))
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        public static FilteredElementCollector GetElementsOfType(Document doc, Type type, BuiltInCategory bic)
        {
            // OfCategory and OfClass narrow the collector in place, so their return values can be
            // ignored. The query runs when the result is enumerated.
            FilteredElementCollector col = new FilteredElementCollector(doc);
            col.OfCategory(bic);
            col.OfClass(type);

            return col;
        }

        /// <summary>
        /// 获取指定视图中，指定族类型的图元
        /// </summary>
        public static FilteredElementCollector GetElementsOfType(Document doc, ElementId viewId, Type type, BuiltInCategory bic)
        {
            // Passing viewId limits the collector to elements visible in that view.
            FilteredElementCollector col = new FilteredElementCollector(doc, viewId);
            col.OfCategory(bic);
            col.OfClass(type);

            return col;
        }

        /// <summary>
        /// 获取所有指定类型的实例，不考虑特定视图图纸
        /// </summary>
        public static FilteredElementCollector GetElementsOfType(Document doc, Type type)
        {
            // With no category filter, every element of the given class in the document matches,
            // regardless of view.
            FilteredElementCollector col = new FilteredElementCollector(doc);
            col.OfClass(type);

            return col;
        }

        /// <summary>
        /// 获取指定视图中，指定族类型的图元
        /// </summary>
        public static FilteredElementCollector GetElementsOfType(Document doc, ElementId viewId, Type type)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc, viewId);
            col.OfClass(type);

            return col;
        }

        public static FilteredElementCollector GetElementByCategory(Document doc, BuiltInCategory builtInCategory)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc);
            col.OfCategory(builtInCategory);

            return col;
        }

        public static FilteredElementCollector GetElementByCategory(Document doc, ElementId viewId, BuiltInCategory builtInCategory)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc, viewId);
            col.OfCategory(builtInCategory);

            return col;
        }

        public static IList<Element> GetProjectValidRooms(Document doc)
        {
            // A room is kept only if it has a Location and at least one boundary loop under
            // default SpatialElementBoundaryOptions; rooms failing either test are dropped.
            return GetElementByCategory(doc, BuiltInCategory.OST_Rooms).Where(o =>
          {
              return ((o as Room).Location != null && (o as Room).GetBoundarySegments(new SpatialElementBoundaryOptions()).Count > 0);
          }).ToList();
        }
    }
}
