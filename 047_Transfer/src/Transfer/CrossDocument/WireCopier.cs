/*
 * Recreates a wire from a source document in the active document, placing it through a Transform
 * and a mirror flag. CopyWire turns the source curve into a flattened FindCurveInfo through
 * Locator and rebuilds a Revit curve from it. It then finds a wire type with the same name in the
 * active document. Finally it creates the wire and copies conductor counts and parameters inside
 * one transaction. A missing type or position ends the call before the transaction starts.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

using Transfer.CommonUnit;
using WelviVio.Revit.Electric;
using WelviVio.Revit;
using Transfer.Utils;

namespace Transfer.CrossDocument
{
    public class WireCopier
    {
        /// <summary>
        /// The target is always the active UI document; sourceDoc is read only to look up the
        /// original wire's type.
        /// </summary>
        public WireCopier(ExternalCommandData cmdData, Document sourceDoc, Transform transform, bool mirrored, double tolerance)
        {
            m_cmdData = cmdData;
            m_doc = m_cmdData.Application.ActiveUIDocument.Document;
            m_sourceDoc = sourceDoc;

            m_transform=transform;
            m_bMirrored=mirrored;
            m_tolerance = tolerance;
        }

        /// <summary>
        /// parEnt must be a Wire with a curve location, and its type is matched into the active
        /// document by name, not by id.
        /// </summary>
        public void CopyWire(Element parEnt)
        {
            Wire ent=parEnt as Wire;
            FindCurveInfo fci = Locator.GetNewPosition((ent.Location as LocationCurve).Curve, m_transform, m_bMirrored);

            if (null == fci)
            {
                return;
            }

            Curve newloc = CreateCurve(fci);

            ElementId id = ent.GetTypeId();
            WireType type = m_sourceDoc.GetElement(id) as WireType;

            if (null == type)
            {
                return;
            }

            WireType newType = GetWireType(m_doc, type.Name);

            if (null == newType)
            {
                return;
            }

            Transaction t = new Transaction(m_doc);
            // The transaction name comes from the resource string table.
            t.Start(StringTable.ResourceStrings.EevjAlsVwh(0xee6));
            Wire newWire=null;
            try
            {
                List<XYZ> pts = new List<XYZ>();
                XYZ startPoint = newloc.GetHYEndPoint(0);
                XYZ endPoints = newloc.GetHYEndPoint(1);

                // Arc wires get their start point, the arc's midpoint and their end point; line
                // wires get only their two ends.
                if (newloc is Arc)
                {
                    Arc arc = newloc as Arc;
                    pts.Add(startPoint);
                    XYZ midpoint = arc.CalculatMidPoint();
                    pts.Add(midpoint);
                    pts.Add(endPoints);
                }
                else
                {
                    pts.Add(startPoint);
                    pts.Add(endPoints);
                }
                newWire = HyRevitUtils.CreateWire(m_doc, newType, m_doc.ActiveView, ent.WiringType, pts, null, null);
                // Conductor counts and parameters are set inside the transaction opened here.
                if (null != newWire)
                {
                    newWire.GroundConductorNum = ent.GroundConductorNum;
                    newWire.HotConductorNum = ent.HotConductorNum;
                    newWire.NeutralConductorNum = ent.NeutralConductorNum;

                    ParameterCopier.CopyParameters(ent, ref newWire);
                }
            }
            catch (Exception e)
            {
                // Any exception rolls back the transaction, so the commit below runs only while
                // the transaction is still in the Started state.
                e.ToString();
                t.RollBack();
            }
            if (t.GetStatus() == TransactionStatus.Started)
            {
                t.Commit();
            }
            if (null == newWire)
            {
                return;
            }

        }

        /// <summary>
        /// Arcs are rebuilt through three points: the two ends plus a point on the arc computed
        /// from the bulge. Lines are built from their two ends.
        /// </summary>
        Curve CreateCurve(FindCurveInfo fci)
        {
            Curve newCurve = null;
            XYZ startPoint = fci.StartPoint;
            XYZ endPoint = fci.EndPoint;
            if (fci.IsArc)
            {
                XYZ center = fci.Center;
                double radius = 0;
                Geometry.GetRadiusWithBulge(startPoint, endPoint, fci.Bulge, ref radius);
                XYZ midpoint = Geometry.CalculatMidPoint(startPoint, endPoint);
                // This point lies on the arc, offset from the chord midpoint by the sagitta given by
                // the bulge. For example, with ends (1,0) and (0,1) and radius 1, the chord
                // midpoint (0.5,0.5) becomes (0.707,0.707).
                XYZ chord = endPoint - startPoint;
                XYZ normal = chord.CrossProduct(XYZ.BasisZ).Normalize() * (fci.Bulge * chord.GetLength() / 2);
                midpoint = midpoint + normal;
                newCurve = m_cmdData.Application.ActiveUIDocument.Document.CreatHYArc(startPoint, endPoint, midpoint);
            }
            else
            {
                newCurve= WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(startPoint, endPoint);
            }
            return newCurve;
         }

        /// <summary>
        /// Scans the wire types in doc and returns the first whose name equals name exactly, or
        /// null when none match.
        /// </summary>
        WireType GetWireType(Document doc, string name)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(WireType));
            if (null != collector)
            {
                foreach (Element ele in collector.ToElements())
                {
                    if ((ele as WireType).Name == name)
                    {
                        return ele as WireType;
                    }
                }
            }
            return null;
        }

        ExternalCommandData m_cmdData=null;
        Document m_doc = null;
        Document m_sourceDoc=null;
        Transform m_transform = null;
        Boolean m_bMirrored = false;
        double m_tolerance = 0;
    }
}
