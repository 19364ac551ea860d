/*
 * Runs the neighbour computation for one group of planar-face packers, either on the calling
 * thread or asynchronously through a delegate. In asynchronous mode Start must come before
 * IsFinished, because IsFinished reads the IAsyncResult that Start stores.
 */
using System.Collections.Generic;

namespace Runners
{
    internal class PlanarFaceRunner
    {
        List<VelbeNex.FaceCalculateUtility.PlanarFacePacker> m_lstPlanarFacePacker;

        WorkerDelegate m_asynchronousCaller;
        System.IAsyncResult iar_ap;

        bool m_AsynchronousRun;

        internal PlanarFaceRunner(List<VelbeNex.FaceCalculateUtility.PlanarFacePacker> lstPlanarFacePacker,bool asynchronousRun)
        {
            m_lstPlanarFacePacker = new List<VelbeNex.FaceCalculateUtility.PlanarFacePacker>();
            // The caller's list is stored by reference, so the runner works on the same list
            // object it was given.
            m_lstPlanarFacePacker = lstPlanarFacePacker;
            m_asynchronousCaller = new WorkerDelegate(actionProcessData);
            m_AsynchronousRun = asynchronousRun;
        }

        internal void Start()
        {
            if (m_AsynchronousRun)
            {
                iar_ap = m_asynchronousCaller.BeginInvoke(null, null);
            }
            else
            {
                m_asynchronousCaller.Invoke();
            }
        }

        internal bool IsFinished()
        {
            return (!m_AsynchronousRun)||iar_ap.IsCompleted;
        }

        /// <summary>
        /// Every unordered pair is visited once, with AddNeighbour called on the earlier packer of
        /// the pair; all pairs are linked before any SubtractNeighbourPolygons call, so each
        /// subtraction sees the full neighbour set.
        /// </summary>
        private void actionProcessData()
        {
            for (int i = 0; i < m_lstPlanarFacePacker.Count; i++)
            {
                for (int j = i+1; j < m_lstPlanarFacePacker.Count; j++)
                {
                    m_lstPlanarFacePacker[i].AddNeighbour(m_lstPlanarFacePacker[j]);
                }
            }
            foreach (var item in m_lstPlanarFacePacker)
            {
                item.SubtractNeighbourPolygons();
            }
        }
    }
}
