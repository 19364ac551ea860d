/*
 * Joins the first two conduits of a list with an elbow fitting, following the same steps as the
 * cable tray join. Each conduit is wrapped in HYConduit, and the point returned by
 * IntersectionPoint selects one connector on each. Document.Create.NewElbowFitting then links
 * them, and the result tells whether a fitting was created. The document is regenerated whether or
 * not a fitting was made.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 穿线管
    /// </summary>
    public class HYConduitConnect
    {
        /// <summary>
        /// 初始化实例
        /// </summary>
        public HYConduitConnect() { }

        /// <summary>
        /// 线管自动连接件连接
        /// </summary>
        /// <param name="cableTrays">线管元素</param>
        /// <returns>连接成功与否</returns>
        public bool NewElbowFitting(IList<Conduit> cableTrays)
        {
            bool b = false;
            try
            {
                // Only the first two conduits are used. Fewer than two throw before the document
                // is touched.
                if (cableTrays.Count < 2)
                {
                    throw new ArgumentNullException("线槽对象为空", "threadingCableTray元素数量小于2个！");
                }
                var doc = cableTrays[0].Document;

                HYConduit threadingCableTray = new HYConduit(cableTrays[0]);
                HYConduit connectorCableTray = new HYConduit(cableTrays[1]);

                XYZ intersectionPoint = threadingCableTray.IntersectionPoint(connectorCableTray.CableTray);
                // A null intersection means no fitting is created and false is returned after
                // regeneration.
                if (null != intersectionPoint)
                {
                    Connector conn0 = threadingCableTray.GetAppropriateConnector(intersectionPoint);
                    Connector conn1 = connectorCableTray.GetAppropriateConnector(intersectionPoint);

                    // A missing or already connected connector leaves the conduits unjoined and
                    // the result false.
                    if (null != conn0 && null != conn1 && !conn0.IsConnected && !conn1.IsConnected)
                    {
                        doc.Create.NewElbowFitting(conn0, conn1);
                        b = true;
                    }
                }
                doc.Regenerate();
                return b;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }

}
