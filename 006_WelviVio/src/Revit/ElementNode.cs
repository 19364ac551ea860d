/*
 * Wraps one Revit MEP element as a node in a chain of connected elements, sorting its connectors
 * into one inlet, at most one outlet and a list of remaining branch connectors. A constructor
 * first classifies the element into an ElementType, which picks the connector source in GetCSI.
 * InitialData then counts the qualifying connectors and hands each of the others to
 * AttachConnector. Whatever AttachConnector does not take as the outlet is kept as a sub
 * connector. The count has to exist before that walk, because AttachConnector chooses its rule by
 * it, and Preview and Next are settable links for chaining nodes in both directions.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace WelviVio.Revit
{
    /// <summary>
    /// The fields are filled by a constructor; afterwards only the inlet, the outlet and the
    /// neighbour links can be changed, through their setters.
    /// </summary>
    public class ElementNode
    {
        Element m_element;
        ElementType m_type = ElementType.Unknown;
        Connector m_d;//elementIn
        Connector m_h;//elementOut
        /// <summary>
        /// Created lazily, together with m_subElementNodes, on the first connector that is not
        /// attached, so both stay null when no connector falls through to the sub list.
        /// </summary>
        IList<Connector> m_subConnectors;//子连接件 
        IList<ElementNode> m_subElementNodes;//子结点
        ElementNode m_preview;//前
        ElementNode m_next;//后
        /// <summary>
        /// Number of End, Curve or Physical connectors in the element's domain; it is set in
        /// InitialData before any connector is attached.
        /// </summary>
        int m_connectorCount = 0;

        
        /// <summary>不包含他结点的构造函数</summary>
        /// <param name="element"></param>
        public ElementNode(Element element)
        {
            m_type = ElementType.Unknown;

            m_element = element;
            m_type = SetElementType(m_element);
            // The inlet is the first connector not yet connected to anything; if all are
            // connected, c stays null and AttachConnector later takes the first End connector as
            // the inlet instead.
            Connector c = null;
            ConnectorSetIterator csi = GetCSI();
            while (csi.MoveNext())
            {
                Connector tempc = csi.Current as Connector;
                if (tempc != null && !tempc.IsConnected)
                {
                    c = tempc;
                    break;
                }
            }
            InitialData(c);
        }

        /// <summary>考虑单条管道构造函数</summary>
        /// <param name="element"></param>
        /// <param name="connector"></param>
        public ElementNode(Element element, Connector connector)
        {
            m_type = ElementType.Unknown;

            m_element = element;
            m_type = SetElementType(m_element);
            // The caller fixes the inlet here, and InitialData skips that connector when sorting
            // the rest.
            InitialData(connector);
        }

        private void InitialData(Connector d)
        {
            // Counted first because AttachConnector branches on m_connectorCount; if it were still
            // zero, every element would take the fewer-than-three path.
            m_connectorCount = CountConnectors();
            m_d = d;
            ConnectorSetIterator csi = GetCSI();
            while (csi.MoveNext())
            {
                Connector tempConnector = csi.Current as Connector;
                // Reference comparison, so only the very inlet object is skipped, not another
                // connector at the same point.
                if (tempConnector != m_d)
                {
                    // Non-wire elements accept only HVAC, piping and cable tray/conduit
                    // connectors, and wires accept only electrical ones, so a mixed-domain element
                    // is sorted on its own network side alone.
                    if (m_type != ElementType.Wire && tempConnector != null && (tempConnector.Domain == Domain.DomainHvac || tempConnector.Domain == Domain.DomainPiping || tempConnector.Domain == Domain.DomainCableTrayConduit))
                    {
                        // A connector that overlaps the inlet, sharing its point, type and a
                        // neighbour's point, is neither taken as the outlet nor listed as a
                        // branch.
                        if ((tempConnector != null && tempConnector.ConnectorType == ConnectorType.End || tempConnector.ConnectorType == ConnectorType.Curve || tempConnector.ConnectorType == ConnectorType.Physical) && (m_d == null || !IsOverlapping(m_d, tempConnector)))
                        {
                            if (!AttachConnector(tempConnector))
                            {
                                if (m_subConnectors == null)
                                {
                                    m_subConnectors = new List<Connector>();
                                    m_subElementNodes = new List<ElementNode>();
                                }
                                m_subConnectors.Add(tempConnector);
                            }
                        }
                    }
                    else if (m_type == ElementType.Wire && tempConnector != null && tempConnector.Domain == Domain.DomainElectrical && (tempConnector != null && tempConnector.ConnectorType == ConnectorType.End || tempConnector.ConnectorType == ConnectorType.Curve || tempConnector.ConnectorType == ConnectorType.Physical) && (m_d == null || !IsOverlapping(m_d, tempConnector)))
                    {
                        if (!AttachConnector(tempConnector))
                        {
                            if (m_subConnectors == null)
                            {
                                m_subConnectors = new List<Connector>();
                                m_subElementNodes = new List<ElementNode>();
                            }
                            m_subConnectors.Add(tempConnector);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Only End connectors are considered; Curve and Physical ones return false. It returns
        /// true only when temp itself is stored in m_h, so taking temp as the inlet or promoting a
        /// parked sub connector leaves temp for the caller to add to the sub list.
        /// </summary>
        private bool AttachConnector(Connector temp)
        {
            bool isAttach = false;
            if (temp.ConnectorType == ConnectorType.End)
            {
                // Linear elements: with fewer than three connectors, any end not at the inlet's
                // point is the outlet.
                if (m_type == ElementType.Duct || m_type == ElementType.Pipe || m_type == ElementType.FlexDuct || m_type == ElementType.FlexPipe || m_type == ElementType.CableTray || m_type == ElementType.Conduit || m_type == ElementType.Wire)
                {
                    if (m_d == null)
                    {
                        m_d = temp;
                    }
                    else if (m_connectorCount < 3)
                    {
                        if (!m_d.Origin.IsAlmostEqualTo(temp.Origin))
                        {
                            m_h = temp;
                            isAttach = true;
                        }
                    }
                    else if (m_connectorCount >= 3)
                    {
                        // With three or more connectors on a linear element, only the first end
                        // that does not overlap the inlet becomes the outlet, and later ones go to
                        // the sub list.
                        if (m_h == null && !IsOverlapping(m_d, temp))
                        {
                            m_h = temp;
                            isAttach = true;
                        }
                    }
                }
                else if (m_type == ElementType.FamilyInstance || m_type == ElementType.Equiment)
                {
                    // Fittings and equipment take the first End connector as the inlet when none
                    // was given.
                    if (m_d == null)
                    {
                        m_d = temp;
                    }
                    else
                    {
                        if (!m_d.Origin.IsAlmostEqualTo(temp.Origin))
                        {
                            // A two-connector instance passes straight to its other end.
                            if (m_connectorCount < 3)
                            {
                                m_h = temp;
                                isAttach = true;
                            }
                            else if (m_connectorCount == 3)
                            {
                                // Three connectors: the first non-inlet end is parked in the sub
                                // list, because the list is still empty. When the next end
                                // arrives, the one with the larger GetAngleTo value against the
                                // inlet becomes the outlet, and the parked one wins a tie. For
                                // example, with 1.57 parked and 3.14 arriving, 1.57 >= 3.14 fails,
                                // so the arriving connector becomes the outlet and is not listed.
                                if (m_subConnectors != null && m_subConnectors.Count > 0)
                                {
                                    if (m_subConnectors.ElementAt(0).GetAngleTo(m_d) >= temp.GetAngleTo(m_d))
                                    {
                                        // The parked connector moves out of the list into m_h, and
                                        // because false is returned the caller then lists temp in
                                        // its place.
                                        m_h = m_subConnectors.ElementAt(0);
                                        m_subConnectors.RemoveAt(0);
                                    }
                                    else if (m_h == null)//下一个添加的这种情况，只是其中一条管线已连接三通情况，不再执行
                                    {
                                        m_h = temp;
                                        isAttach = true;
                                    }
                                }
                            }
                            else if (m_connectorCount == 4 && IsEqual(temp) && m_h == null)//四通的时候，基于两个同方向，一个垂直方向
                            {
                                // Four connectors: the first end whose axis is parallel or
                                // opposite to the inlet's becomes the outlet. With more than four
                                // connectors, no outlet is chosen here.
                                m_h = temp;
                                isAttach = true;
                            }
                        }
                    }
                }
            }

            return isAttach;
        }
        /// <summary>判断两个连接件是否重叠</summary>
        /// <param name="d"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        private bool IsOverlapping(Connector d, Connector h)
        {
            // True only when both connectors share an origin and a connector type, and some
            // connector referenced by d shares an origin with some connector referenced by h.
            bool result = false;
            if (d.Origin.IsAlmostEqualTo(h.Origin)
                && d.ConnectorType == h.ConnectorType
                )
            {
                if ((d.ConnectorType == ConnectorType.End || d.ConnectorType == ConnectorType.Curve || d.ConnectorType == ConnectorType.Physical)
                && (h.ConnectorType == ConnectorType.End || h.ConnectorType == ConnectorType.Curve || h.ConnectorType == ConnectorType.Physical))
                {
                    ConnectorSetIterator dcsi = d.AllRefs.ForwardIterator();
                    ConnectorSetIterator hcsi = h.AllRefs.ForwardIterator();
                    while (dcsi.MoveNext())
                    {
                        Connector refConnectorDNext = dcsi.Current as Connector;
                        // Rewinds the inner iterator for each outer reference; without it, only
                        // the first outer reference would be compared against h's references.
                        hcsi.Reset();
                        while (hcsi.MoveNext())
                        {
                            Connector refConnectorHnext = hcsi.Current as Connector;

                            // Only End, Curve or Physical references count; logical or other
                            // reference types are ignored.
                            if ((refConnectorDNext.ConnectorType == ConnectorType.End || refConnectorDNext.ConnectorType == ConnectorType.Curve || refConnectorDNext.ConnectorType == ConnectorType.Physical)
                                && (refConnectorHnext.ConnectorType == ConnectorType.End || refConnectorHnext.ConnectorType == ConnectorType.Curve || refConnectorHnext.ConnectorType == ConnectorType.Physical))
                            {
                                if (refConnectorDNext.Origin.IsAlmostEqualTo(refConnectorHnext.Origin))
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>基于配管方向确定入出口</summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        private bool IsDirectional(Connector temp)
        {
            bool isDirectional = false;
            if (temp != null && m_element is FamilyInstance)
            {
                // True when the direction from the inlet to the instance's location point matches
                // the direction from that point to temp, meaning temp lies straight through the
                // instance from the inlet. It needs m_d set and a point-based location.
                XYZ d = m_d.Origin;
                XYZ o = (((m_element as FamilyInstance).Location) as LocationPoint).Point;
                XYZ hNormalize = temp.Origin;
                XYZ dNormalize = o - d;
                XYZ hoNormalize = hNormalize - o;
                if (dNormalize.Normalize().IsAlmostEqualTo(hoNormalize.Normalize()))
                {
                    isDirectional = true;
                }
            }
            return isDirectional;
        }
        /// <summary>垂直的方向为 equal</summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        private bool IsEqual(Connector temp)
        {
            bool result = false;
            if (temp != null && m_element is FamilyInstance)
            {
                // Compares the connectors' Z axes, which point out of each connector; parallel or
                // opposite counts as equal, so a collinear opposite end qualifies and a
                // perpendicular branch does not.
                if (temp.CoordinateSystem.BasisZ.IsAlmostEqualTo(m_d.CoordinateSystem.BasisZ) || temp.CoordinateSystem.BasisZ.IsAlmostEqualTo(-m_d.CoordinateSystem.BasisZ))
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>查询Element连接件总数，并继承赋给m_connectorCount</summary>
        /// <returns></returns>
        private int CountConnectors()
        {
            int connections = 0;
            ConnectorSetIterator csi = GetCSI();
            while (csi.MoveNext())
            {
                Connector tempc = csi.Current as Connector;
                // Applies the same type and domain rules as InitialData, so the count covers the
                // connectors that method considers, the inlet included.
                if (tempc != null && tempc.ConnectorType == ConnectorType.End || tempc.ConnectorType == ConnectorType.Curve || tempc.ConnectorType == ConnectorType.Physical)
                {
                    if ((tempc.Domain == Domain.DomainCableTrayConduit || tempc.Domain == Domain.DomainHvac || tempc.Domain == Domain.DomainPiping) && m_type != ElementType.Wire)
                    {
                        connections++;
                    }
                    else if (tempc.Domain == Domain.DomainElectrical && m_type == ElementType.Wire)
                    {
                        connections++;
                    }
                }
            }

            return connections;
        }
        /// <summary>获取ConnectorSetIterator</summary>
        /// <returns></returns>
        public ConnectorSetIterator GetCSI()
        {
            ConnectorSetIterator icsi = null;
            // Curve elements expose ConnectorManager directly, while the four family-instance
            // types reach it through MEPModel; Unknown falls to the default and yields null.
            switch (m_type)
            {
                case ElementType.Duct:
                    icsi = (m_element as Duct).ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.Pipe:
                    icsi = (m_element as Pipe).ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.FamilyInstance:
                    icsi = (m_element as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.FlexDuct:
                    icsi = (m_element as FlexDuct).ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.FlexPipe:
                    icsi = (m_element as FlexPipe).ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.Equiment:
                    icsi = (m_element as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.AirTerminal:
                    icsi = (m_element as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.Sprinklers:
                    icsi = (m_element as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.Wire:
                    icsi = (m_element as Wire).ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.CableTray:
                    icsi = (m_element as CableTray).ConnectorManager.Connectors.ForwardIterator();
                    break;
                case ElementType.Conduit:
                    icsi = (m_element as Conduit).ConnectorManager.Connectors.ForwardIterator();
                    break;
                default:
                    break;
            }
            return icsi;
        }


        public Element Element { get { return m_element; } }

        public ElementType Type { get { return m_type; } }

        /// <summary>
        /// The setters let a caller reassign the inlet or the outlet after construction; nothing
        /// here re-sorts the sub connectors when they change.
        /// </summary>
        public Connector ConnectorIn { get { return m_d; } set { m_d = value; } }

        public Connector ConnectorOut { get { return m_h; } set { m_h = value; } }

        /// <summary>
        /// Null until the first sub connector is added.
        /// </summary>
        public IList<Connector> SubConnectors { get { return m_subConnectors; } }

        /// <summary>
        /// Allocated together with SubConnectors and still empty after construction; it follows the
        /// same null rule.
        /// </summary>
        public IList<ElementNode> SubElementNode { get { return m_subElementNodes; } }

        public ElementNode Preview
        {
            get { return m_preview; }
            set { m_preview = value; }
        }

        public ElementNode Next
        {
            get { return m_next; }
            set { m_next = value; }
        }

        public int ElementConnectorCount { get { return m_connectorCount; } }

        private ElementType SetElementType(Element element)
        {
            // The initial Duct is overwritten by every branch below, and an element matching none
            // of them becomes Unknown.
            ElementType type = ElementType.Duct;
            if (element is Duct)
            {
                type = ElementType.Duct;
            }
            else if (element is FamilyInstance)
            {
                // Family instances are split by category. Only Equiment and FamilyInstance take
                // part in outlet selection in AttachConnector, so Sprinklers and AirTerminal nodes
                // keep just an inlet and sub connectors.
                if (((element.Category.Id.IntegerValue) == (int)BuiltInCategory.OST_MechanicalEquipment)
                    || ((element.Category.Id.IntegerValue) == (int)BuiltInCategory.OST_PlumbingFixtures))
                {
                    type = ElementType.Equiment;
                }
                else if ((element.Category.Id.IntegerValue) == (int)BuiltInCategory.OST_Sprinklers)
                {
                    type = ElementType.Sprinklers;
                }
                else if ((element.Category.Id.IntegerValue) == (int)BuiltInCategory.OST_DuctTerminal)
                {
                    type = ElementType.AirTerminal;
                }
                else
                {
                    type = ElementType.FamilyInstance;
                }
            }
            else if (element is Pipe)
            {
                type = ElementType.Pipe;
            }
            else if (element is FlexDuct)
            {
                type = ElementType.FlexDuct;
            }
            else if (element is FlexPipe)
            {
                type = ElementType.FlexPipe;
            }
            else if (element is Wire)
            {
                type = ElementType.Wire;
            }
            else if (element is Conduit)
            {
                type = ElementType.Conduit;
            }
            else if (element is CableTray)
            {
                type = ElementType.CableTray;
            }
            else
            {
                type = ElementType.Unknown;
            }

            return type;
        }
    }
}
