/*
 * Finds structural framing that intersects cable trays across several Revit documents, using a
 * category collector narrowed by an element-intersection filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using Autodesk.Revit.DB;

namespace OpeningClashDetection
{
    class OpeningClashCollector
    {
        private List<FamilyInstance> m_familyInstances;
        private List<Autodesk.Revit.DB.Electrical.CableTray> m_cableTrays;
        private List<Autodesk.Revit.DB.Mechanical.Duct> m_ducts;
        private List<FamilyInstance> m_otherFamilyInstances;
        private List<Autodesk.Revit.DB.Floor> m_floors;
        private List<Autodesk.Revit.DB.Plumbing.Pipe> m_pipes;
        private LinkedList<SeltaZo.DbOpening.DbOpeningBase> m_openings;
        private List<Autodesk.Revit.DB.Wall> m_walls;
        private List<Autodesk.Revit.DB.Plumbing.Pipe> m_otherPipes;
        private List<Document> m_documents;

        public OpeningClashCollector(List<Autodesk.Revit.DB.Document> documents, LinkedList<SeltaZo.DbOpening.DbOpeningBase> openings)
        {
        }

        /// <summary>
        /// Returns the non-type elements of the category in doc that intersect element; Cast throws
        /// InvalidCastException if any result is not a TElement.
        /// </summary>
        private List<TElement> GetIntersectingElements<TElement>(Element element, Document doc, BuiltInCategory category) where TElement : Element
        {
            FilteredElementCollector f = new
                                       FilteredElementCollector(doc);

            f.OfCategory(category).WhereElementIsNotElementType();
            ElementIntersectsElementFilter inf = new
                                               ElementIntersectsElementFilter(element);

            f.WherePasses(inf);

            return f.Cast<TElement>().ToList();
        }

        public void ResetDuctList<T>(ref List<Autodesk.Revit.DB.Mechanical.Duct> ducts)
        {
            new List<FamilyInstance>();
        }

        /// <summary>
        /// For every document and every cable tray, appends the intersecting structural framing to
        /// elements, so a framing member touching two trays is added twice. Any exception returns
        /// false and leaves the elements already appended in the list.
        /// </summary>
        private bool CollectFramingByCableTrays<T>(ref List<Element> elements, T source, int index)
        {
            try
            {
                foreach (var item3 in m_documents)
                {
                    foreach (var item2 in m_cableTrays)
                    {
                        elements.AddRange(GetIntersectingElements<FamilyInstance>(item2, item3, BuiltInCategory.OST_StructuralFraming));
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
