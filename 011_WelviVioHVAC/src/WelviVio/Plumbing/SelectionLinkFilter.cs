/*
 * Selection filters for Revit picking. PipeSelectFilter admits pipes, ducts, conduits and cable
 * trays, and SelectVertFilter admits those plus floors, levels and structural framing. Both reject
 * every reference-based pick. SelectionLinkFilter instead works from a category list given by the
 * caller and looks into linked models: a link instance passes as an element, and a reference into
 * a link is resolved to the linked element, whose own category decides.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;

namespace WelviVio.Plumbing
{
    public class PipeSelectFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe)
            {
                return true;
            }
            if (elem is Duct)
            {
                return true;
            }
            if (elem is Conduit)
            {
                return true;
            }
            if (elem is CableTray)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returning false rejects every reference pick, so only whole-element picks accepted by
        /// AllowElement can succeed.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class SelectVertFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe)
            {
                return true;
            }
            if (elem is Duct)
            {
                return true;
            }
            if (elem is Conduit)
            {
                return true;
            }
            if (elem is CableTray)
            {
                return true;
            }
            if (elem is Floor)
            {
                return true;
            }
            if (elem is Level)
            {
                return true;
            }
            // Structural framing is matched by its built-in category id rather than by a class
            // check.
            if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class SelectionLinkFilter : ISelectionFilter
    {
        private List<BuiltInCategory> _lstCategory;
        private Document _doc;

        public SelectionLinkFilter(Document doc, bool IsPickFace, List<BuiltInCategory> lstCategory)
        {
            _doc = doc;
            // The list is kept by reference, so later changes to the caller's list change what
            // passes.
            _lstCategory = lstCategory;
        }

        /// <summary>
        /// 保留允许的类型
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            // Link instances pass whatever the list holds. With an empty list, only link instances
            // pass here.
            if (elem is RevitLinkInstance)
            {
                return true;
            }
            BuiltInCategory elemCategoryId = (BuiltInCategory)elem.Category.Id.IntegerValue;
            return _lstCategory.Contains(elemCategoryId);
        }

        /// <summary>
        /// 保留允许的引用类型
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // Only references of type NONE pass. Face, edge and other sub-element references are
            // rejected before any category check.
            if (reference.ElementReferenceType != ElementReferenceType.REFERENCE_TYPE_NONE)
            {
                return false;
            }
            Element element = _doc.GetElement(reference);
            if (element is RevitLinkInstance)
            {
                // A reference into a link is resolved by its LinkedElementId inside the link's
                // document, so the category tested is that of the linked element, not of the link
                // instance.
                element = (element as RevitLinkInstance).GetLinkDocument().GetElement(reference.LinkedElementId);
            }
            BuiltInCategory elemCategoryId = (BuiltInCategory)element.Category.Id.IntegerValue;
            return _lstCategory.Contains(elemCategoryId);
        }
    }
}
