/*
 * Deletes fittings between MEP curves and removes the tags on the affected curves. Both public
 * entry points run the same sequence. First they gather curves and record their ids in m_curveIds.
 * Next they queue fitting ids in m_fittingIds, and this step can add the curves on the far side of
 * each fitting to m_curveIds. Then they delete tags on every recorded curve, and finally they
 * delete the queued fittings, so tag deletion must come after collection has widened m_curveIds.
 * Execute takes its curves from the form's settings and opens no transaction, while ExecuteByPick
 * picks interactively and wraps its edits in its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ElementType = Autodesk.Revit.DB.ElementType;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    internal class CombinedPipelineOperation
    {
        private Document m_doc;
        private UIDocument m_uiDoc;
        private FrmCommbinedPipline m_form;
        /// <summary>
        /// Integer ids of fittings queued for deletion; an id can appear more than once when one
        /// fitting touches several gathered curves, and the list is never cleared, so a second run
        /// on the same instance keeps earlier ids.
        /// </summary>
        private List<int> m_fittingIds;
        /// <summary>
        /// Integer ids of curves whose tags get deleted; it starts as the gathered curves and may
        /// grow with curves reached through collected fittings.
        /// </summary>
        private List<int> m_curveIds;

        public CombinedPipelineOperation(Document doc, FrmCommbinedPipline form)
        {
            m_fittingIds = new List<int>();
            m_curveIds = new List<int>();
            m_doc = doc;
            m_uiDoc = new UIDocument(doc);
            m_form = form;
        }

        /// <summary>
        /// Leaves m_form null; Execute reads the form, while ExecuteByPick never does.
        /// </summary>
        public CombinedPipelineOperation(Document doc)
        {
            m_fittingIds = new List<int>();
            m_curveIds = new List<int>();
            m_doc = doc;
            m_uiDoc = new UIDocument(m_doc);
        }

        /// <summary>
        /// Deletes elements without starting a transaction, so the caller must already have one
        /// open on m_doc.
        /// </summary>
        public void Execute()
        {
            List<Element> elements = GetCurvesToCombine();
            RecordCurveIds(elements);
            CollectUnionFittings(elements);
            DeleteTags(elements);
            DeleteFittings();
        }

        public void ExecuteByPick(bool byRectangle)
        {
            List<Element> elements = PickCurves(byRectangle);
            // An empty pick returns before any transaction is started.
            if (elements.Count < 1)
                return;

            // Any exception during the edits rolls back every deletion made so far and is not
            // rethrown; exceptions from picking happen before the try and reach the caller.
            Transaction transaction = new Transaction(m_doc, "");
            try
            {
                transaction.Start();
                RecordCurveIds(elements);
                CollectRemovableFittings(elements, byRectangle);
                DeleteTags(elements);
                DeleteFittings();
                transaction.Commit();
            }
            catch (Exception)
            {
                transaction.RollBack();
            }
        }

        private List<Element> GetCurvesToCombine()
        {
            List<Element> elements = null;
            // When CombinedMethod is true, this takes every MEP curve in the active view whose
            // type name matches the form's chosen type; when false, it takes whatever the user
            // drags a rectangle over.
            if (m_form.CombinedMethod)
            {
                FilteredElementCollector collector = new FilteredElementCollector(m_doc, m_doc.ActiveView.Id);
                elements = collector.OfClass(typeof(MEPCurve)).ToList().Where(IsSameTypeAsSelected).ToList();
            }
            else
            {
                elements = m_uiDoc.Selection.PickElementsByRectangle(new DuctPipeCableTrayConduitFilter(), "").ToList();
            }
            return elements;
        }

        private List<Element> PickCurves(bool byRectangle)
        {
            List<Element> elements = new List<Element>();
            if (byRectangle)
            {
                elements = m_uiDoc.Selection.PickElementsByRectangle(new LinePipeFilter(), "").ToList();
            }
            else
            {
                Reference reference = m_uiDoc.Selection.PickObject(ObjectType.Element, new LinePipeFilter(), "");
                if (reference != null)
                {
                    // A pick that is not an MEP curve leaves the list empty, so ExecuteByPick
                    // returns early.
                    MEPCurve curve = m_doc.GetElement(reference) as MEPCurve;
                    if (curve != null)
                        elements = GetBranchCurves(curve).Cast<Element>().ToList();
                }
            }
            return elements;
        }

        /// <summary>
        /// Flattens the tree built by SearchBranch into a list holding the root plus every curve
        /// reachable through its Next chain and its sub-nodes.
        /// </summary>
        private List<MEPCurve> GetBranchCurves(MEPCurve curve)
        {
            List<MEPCurve> curves = new List<MEPCurve>();
            SearchBranch search = new SearchBranch(curve);
            search.DoSearch();
            ElementNode root = search.GetListRoot();
            // The root element is cast directly, so it must be an MEPCurve.
            curves.Add((MEPCurve)root.Element);
            CollectNodeCurves(ref curves, root.Next);
            if (root.SubElementNode != null)
            {
                foreach (ElementNode node in root.SubElementNode)
                    CollectNodeCurves(ref curves, node);
            }
            return curves;
        }

        private void CollectNodeCurves(ref List<MEPCurve> curves, ElementNode node)
        {
            if (node == null)
                return;

            // Any node that is not a family instance is treated as a curve; family-instance nodes
            // are not added themselves, but their sub-branches and successors are still walked,
            // and recursion depth grows with the length of each Next chain.
            if (!(node.Element is FamilyInstance))
            {
                curves.Add((MEPCurve)node.Element);
                CollectNodeCurves(ref curves, node.Next);
                return;
            }

            if (node.SubElementNode != null && node.SubElementNode.Count > 0)
            {
                foreach (ElementNode subNode in node.SubElementNode)
                    CollectNodeCurves(ref curves, subNode);
            }
            CollectNodeCurves(ref curves, node.Next);
        }

        private void RecordCurveIds(List<Element> elements)
        {
            foreach (Element element in elements)
                m_curveIds.Add(element.Id.IntegerValue);
        }

        public void DeleteTags(List<Element> elements)
        {
            FilteredElementCollector collector = new FilteredElementCollector(m_doc);
            foreach (Element element in collector.OfClass(typeof(IndependentTag)).ToList())
            {
                IndependentTag tag = element as IndependentTag;
                // The scan covers tags in the whole document, not just the active view, and acts
                // only on tags whose local tagged element is in m_curveIds.
                ElementId taggedId = tag.TaggedLocalElementId;
                if (m_curveIds.Contains(taggedId.IntegerValue))
                {
                    m_doc.Delete(tag.Id);
                    // After the tag is deleted, the first parameter found under the given name on
                    // the tagged element is set when it is writable.
                    Parameter parameter = m_doc.GetElement(taggedId).GetParameters("").FirstOrDefault();
                    if (parameter != null && !parameter.IsReadOnly)
                        parameter.Set("");
                }
            }
        }

        private void CollectUnionFittings(List<Element> elements)
        {
            foreach (Element element in elements)
            {
                MEPCurve curve = element as MEPCurve;
                if (m_fittingIds.Contains(curve.Id.IntegerValue))
                    continue;

                foreach (Connector connector in curve.ConnectorManager.Connectors)
                {
                    if (!connector.IsConnected)
                        continue;

                    // AllRefs yields every connector joined to this one; only owners that are
                    // family instances with a Union fitting part type are queued.
                    foreach (Connector refConnector in connector.AllRefs)
                    {
                        FamilyInstance fitting = refConnector.Owner as FamilyInstance;
                        if (fitting == null)
                            continue;

                        MechanicalFitting mechanicalFitting = fitting.MEPModel as MechanicalFitting;
                        if (mechanicalFitting != null && mechanicalFitting.PartType == PartType.Union)
                        {
                            // In rectangle mode, the curves on the union's other side also join
                            // m_curveIds, so their tags are deleted too.
                            if (!m_form.CombinedMethod)
                                RecordConnectedCurves(fitting);
                            m_fittingIds.Add(fitting.Id.IntegerValue);
                        }
                    }
                }
            }
        }

        private bool IsStraightCableTrayFitting(MEPCurve curve, FamilyInstance fitting)
        {
            // A fitting counts only for cable trays, and only when it has exactly two connectors
            // whose Z axes are parallel or opposite and whose sizes match.
            if (!(curve is CableTray))
                return false;

            List<Connector> connectors = new List<Connector>();
            foreach (Connector connector in fitting.MEPModel.ConnectorManager.Connectors)
                connectors.Add(connector);

            if (connectors.Count == 2)
            {
                Connector first = connectors.First();
                Connector last = connectors.Last();
                if (!first.CoordinateSystem.BasisZ.IsAlmostEqualTo(last.CoordinateSystem.BasisZ) &&
                    !first.CoordinateSystem.BasisZ.IsAlmostEqualTo(-last.CoordinateSystem.BasisZ))
                    return false;

                // Sizes match within a 1e-05 tolerance; for example, rectangular ends of width 0.5
                // and 0.5 pass, while 0.5 and 0.4 fail, and non-round shapes compare width only,
                // so equal widths with different heights still pass.
                if (first.Shape == last.Shape && last.Shape == ConnectorProfileType.Round &&
                    Math.Abs(first.Radius - last.Radius) < 1e-05)
                    return true;

                if (first.Shape == last.Shape && last.Shape != ConnectorProfileType.Invalid &&
                    Math.Abs(first.Width - last.Width) < 1e-05)
                    return true;
            }
            return false;
        }

        private void CollectRemovableFittings(List<Element> elements, bool byRectangle)
        {
            foreach (Element element in elements)
            {
                MEPCurve curve = element as MEPCurve;
                if (m_fittingIds.Contains(curve.Id.IntegerValue))
                    continue;

                foreach (Connector connector in curve.ConnectorManager.Connectors)
                {
                    if (!connector.IsConnected)
                        continue;

                    foreach (Connector refConnector in connector.AllRefs)
                    {
                        FamilyInstance fitting = refConnector.Owner as FamilyInstance;
                        if (fitting == null)
                            continue;

                        MechanicalFitting mechanicalFitting = fitting.MEPModel as MechanicalFitting;
                        // Uses the same test as CollectUnionFittings and also accepts straight
                        // same-size cable tray fittings; connected curves are added only in
                        // single-pick mode.
                        if ((mechanicalFitting != null && mechanicalFitting.PartType == PartType.Union) ||
                            IsStraightCableTrayFitting(curve, fitting))
                        {
                            if (!byRectangle)
                                RecordConnectedCurves(fitting);
                            m_fittingIds.Add(fitting.Id.IntegerValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds every curve attached to any of the fitting's connectors, including the curve that
        /// led to it, and skips ids already recorded.
        /// </summary>
        private void RecordConnectedCurves(FamilyInstance fitting)
        {
            foreach (Connector fittingConnector in fitting.MEPModel.ConnectorManager.Connectors)
            {
                foreach (Connector refConnector in fittingConnector.AllRefs)
                {
                    MEPCurve connectedCurve = refConnector.Owner as MEPCurve;
                    if (connectedCurve != null && !m_curveIds.Contains(connectedCurve.Id.IntegerValue))
                        m_curveIds.Add(connectedCurve.Id.IntegerValue);
                }
            }
        }

        private void DeleteFittings()
        {
            // Because an id can repeat, the existence check skips elements already deleted earlier
            // in this loop.
            foreach (int id in m_fittingIds)
            {
                ElementId elementId = new ElementId(id);
                if (m_doc.GetElement(elementId) != null)
                    m_doc.Delete(elementId);
            }
        }

        private bool IsSameTypeAsSelected(Element element)
        {
            // Matches by type name only, so types of different curve classes that share a name
            // both match.
            return (m_doc.GetElement(element.GetTypeId()) as ElementType).Name == m_form.ElemType.Name;
        }
    }
}
