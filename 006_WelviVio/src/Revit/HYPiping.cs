using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// Wraps one pipe, duct, cable tray or conduit run and reads its two End connectors as start and
    /// end, in the order the connector set gives them.
    /// </summary>
    public partial class HYPiping<T> where T : MEPCurve
    {
        private T m_piping;
        private HYPipingConnector m_ConnectorStart;
        private HYPipingConnector m_ConnectorEnd;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="piping"></param>
        public HYPiping(T piping)
        {
            m_piping = piping;
            this.Init(piping);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="piping"></param>
        private void Init(T piping)
        {
            IList<HYPipingConnector> connectors = new List<HYPipingConnector>();
            ConnectorSetIterator connectorSetIterator = piping.ConnectorManager.Connectors.ForwardIterator();
            while (connectorSetIterator.MoveNext())
            {
                Connector connector = connectorSetIterator.Current as Connector;
                if (connector.ConnectorType == ConnectorType.End)
                {
                    connectors.Add(new HYPipingConnector(connector));
                }
            }
            // Needs two End connectors, or ElementAt throws.
            m_ConnectorStart = connectors.ElementAt(0);
            m_ConnectorEnd = connectors.ElementAt(1);
        }

        public T Piping
        {
            get { return m_piping; }
        }

        public HYPipingConnector StartConnector
        {
            get { return m_ConnectorStart; }
        }

        public HYPipingConnector EndConnector
        {
            get { return m_ConnectorEnd; }
        }

        /// <summary>
        /// 获取定位线
        /// </summary>
        /// <returns></returns>
        public Curve GetLocationCurve()
        {
            return (this.m_piping.Location as LocationCurve).Curve;
        }

        /// <summary>
        /// 获取距离哪个最近的Connector
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public Connector GetCloseConnector(XYZ xyz)
        {
            // A tie in distance goes to the end connector.
            if (xyz.DistanceTo(m_ConnectorStart.Origin) < xyz.DistanceTo(m_ConnectorEnd.Origin))
            {
                return m_ConnectorStart.Connector;
            }
            else
            {
                return m_ConnectorEnd.Connector;
            }
        }

        /// <summary>
        /// 返回距离较远的Connector
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public Connector GetDistanceConnector(XYZ xyz)
        {
            // A tie goes to the end connector.
            if (m_ConnectorStart.Origin.DistanceTo(xyz) > m_ConnectorEnd.Origin.DistanceTo(xyz))
            {
                return m_ConnectorStart.Connector;
            }
            else
            {
                return m_ConnectorEnd.Connector;
            }
        }

        /// <summary>
        /// 获取向量
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public XYZ GetXYVector(T otherPiping)
        {
            HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);
            ObmeMex obmeMex1 = new ObmeMex(this.StartConnector.Origin, this.EndConnector.Origin);
            ObmeMex obmeMex2 = new ObmeMex(hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin);
            return obmeMex1.GetXYVector(obmeMex2.Line);
        }

        /// <summary>
        /// 得到XY之间的长度
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public double GetXYDistance(T otherPiping)
        {
            HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);
            ObmeMex obmeMex1 = new ObmeMex(this.StartConnector.Origin, this.EndConnector.Origin);
            ObmeMex obmeMex2 = new ObmeMex(hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin);
            return obmeMex1.GetXYDistance(obmeMex2.Line);
        }
    }

    /// <summary>
    /// One end of an HYPiping run: the Revit connector and its position.
    /// </summary>
    public partial class HYPipingConnector
    {
        private Connector m_connector;

        public HYPipingConnector(Connector connector)
        {
            m_connector = connector;
        }

        public Connector Connector
        {
            get { return m_connector; }
        }

        public XYZ Origin
        {
            get { return m_connector.Origin; }
        }
    }
}
