/*
 * Three Revit selection filters. OutLineFilter accepts detail lines and arcs whose line style name
 * contains SelectAreaManager.m_StrLineNamePrefix. RefCurveFilter accepts the same two classes when
 * the name lacks it, so the two split those curves into disjoint sets. Both refuse every
 * reference, so they serve element picks only. EdgeFilter accepts walls and elements in a fixed
 * list of category ids, and at reference level accepts non-horizontal faces, cut edges and linear
 * references.
 */
using System;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using System.Runtime;

using System.Windows.Controls;
using System.Windows;
using WelviVio.Revit;
using LanviLia;
namespace AlnoVia.ControlUtility
{
    /// <summary>
    /// 过滤选择外轮廓线
    /// </summary>
    public class OutLineFilter : ISelectionFilter
    {
        private bool m_includeTempLine;
        public OutLineFilter(bool includeTempLine = false)
        {
            m_includeTempLine = includeTempLine;
        }
        public bool AllowElement(Element elem)
        {
            // Exact type comparison: subclasses and other kinds of detail curve are rejected
            // before the cast.
            if (typeof(DetailLine) != elem.GetType() && typeof(DetailArc) != elem.GetType())
            {
                return false;
            }
            DetailCurve curve = elem as DetailCurve;
            if (curve == null)
            {
                return false;
            }
            // A match anywhere in the style name counts, not only at its start.
            if (curve.LineStyle.Name.IndexOf(SelectAreaManager.m_StrLineNamePrefix) == -1)
            {
                return false;
            }
            return true;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    /// <summary>
    /// 过滤参照线
    /// </summary>
    public class RefCurveFilter : ISelectionFilter
    {
        public RefCurveFilter()
        {

        }
        public bool AllowElement(Element elem)
        {
            if (typeof(DetailLine) != elem.GetType() && typeof(DetailArc) != elem.GetType())
            {
                return false;
            }
            DetailCurve curve = elem as DetailCurve;
            if (curve == null)
            {
                return false;
            }

            // The reverse of OutLineFilter's test: a style name containing the prefix is rejected.
            if (curve.LineStyle.Name.IndexOf(SelectAreaManager.m_StrLineNamePrefix) != -1)
            {
                return false;
            }
            return true;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class EdgeFilter : ISelectionFilter
    {
        /// <summary>
        /// Needed only to resolve a reference back to its element and geometry in AllowReference.
        /// </summary>
        private Document m_doc = null;
        public EdgeFilter(Document doc)
        {
            m_doc = doc;
        }
        public bool AllowElement(Element elem)
        {
            // Walls pass whatever their category; any other element passes only if its category id
            // equals one of the listed values.
            if (elem is Wall)
            {
                return true;
            }
            if (elem.Category.Id.IntegerValue == -2000586)
            {
                return true;
            }
            if (elem.Category.Id.IntegerValue == -2000581)
            {
                return true;
            }
            if (elem.Category.Id.IntegerValue == -2000582)
            {
                return true;
            }
            if (elem.Category.Id.IntegerValue == -2000035)
            {
                return true;
            }
            if (elem.Category.Id.IntegerValue == -2000100)
            {
                return true;
            }
            if (elem.Category.Id.IntegerValue == -2001330)
            {
                return true;
            }
            if (elem.Category.Id.IntegerValue == -2000032)
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference refer, XYZ pos)
        {
            // Surface references pass unless they resolve to a planar face whose normal points
            // straight up or down, so top and bottom faces cannot be picked while side and curved
            // faces can.
            if (refer.ElementReferenceType == ElementReferenceType.REFERENCE_TYPE_SURFACE)
            {
                Face face = m_doc.GetElement(refer).GetGeometryObjectFromReference(refer) as Face;
                if (null == face)
                {
                    return false;
                }
                // Exact type test: only a PlanarFace is checked for a vertical normal; every other
                // face type passes.
                if (face.GetType() == typeof(PlanarFace))
                {
                    PlanarFace planarFace = face as PlanarFace;
                    if (planarFace.FaceNormal().IsAlmostEqualTo(XYZ.BasisZ) ||
                        planarFace.FaceNormal().IsAlmostEqualTo(-XYZ.BasisZ))
                    {
                        //如果选择到了顶面或者底面
                        return false;
                    }
                }
                return true;
            }
            else if (refer.ElementReferenceType == ElementReferenceType.REFERENCE_TYPE_CUT_EDGE)
            {
                return true;
            }
            else if (refer.ElementReferenceType == ElementReferenceType.REFERENCE_TYPE_LINEAR)
            {
                return true;
            }
            // Other reference types, including REFERENCE_TYPE_NONE, are refused.
            return false;
        }
    }
}
