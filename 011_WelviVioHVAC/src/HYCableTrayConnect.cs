/*
 * Joins the first two cable trays of a list with an elbow fitting. Each tray is wrapped in
 * HYCableTray, and the point returned by IntersectionPoint selects one connector on each tray
 * through GetAppropriateConnector. Document.Create.NewElbowFitting links the two connectors, and
 * the return value tells whether a fitting was made. The document is regenerated whether or not a
 * fitting is created.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using System;
using System.Collections.Generic;
using System.Linq;
namespace WelviVio.HVAC
{
    /// <summary>
    /// 线槽连接
    /// </summary>
    public class HYCableTrayConnect
    {
        /// <summary>
        /// 初始化实例
        /// </summary>
        public HYCableTrayConnect() { }

        /// <summary>
        /// 线槽自动连接件连接
        /// </summary>
        /// <param name="cableTrays">线槽元素</param>
        /// <returns>连接成功与否</returns>
        public bool NewElbowFitting(IList<CableTray> cableTrays)
        {
            bool b = false;
            try
            {
                // Entries after the second are ignored. Fewer than two throw before the document
                // is touched.
                if (cableTrays.Count < 2)
                {
                    throw new ArgumentNullException("线槽对象为空", "threadingCableTray元素数量小于2个！");
                }
                var doc = cableTrays[0].Document;

                HYCableTray threadingCableTray = new HYCableTray(cableTrays[0]);
                HYCableTray connectorCableTray = new HYCableTray(cableTrays[1]);

                XYZ intersectionPoint = threadingCableTray.IntersectionPoint(connectorCableTray.CableTray);
                // A null intersection skips fitting creation, so false is returned, though the
                // regeneration below still runs.
                if (null != intersectionPoint)
                {
                    Connector conn0 = threadingCableTray.GetAppropriateConnector(intersectionPoint);
                    Connector conn1 = connectorCableTray.GetAppropriateConnector(intersectionPoint);

                    // If either connector is missing or already connected, nothing is created and
                    // the result stays false.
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
