/*
 * A plain data holder for a box-selection step: a map from each pipe to a point, together with a
 * count. The constructor starts the map empty, and both properties expose the underlying fields
 * directly for reading and replacing.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using WelviVio.Revit;

namespace WelviVio.HVAC.SystemBranchUpDown
{
    public class BoxSelUpHillData
    {
        /// <summary>
        /// Keyed by Pipe instances, so each pipe holds at most one point; setting DicPipePoint
        /// replaces the whole map.
        /// </summary>
        private Dictionary<Autodesk.Revit.DB.Plumbing.Pipe, XYZ> m_dicPipePoint;

        private int m_nNumCount;

        public Dictionary<Autodesk.Revit.DB.Plumbing.Pipe, XYZ> DicPipePoint
        {
            get
            {
                return this.m_dicPipePoint;
            }
            set
            {
                this.m_dicPipePoint = value;
            }
        }

        public int NumCount
        {
            get
            {
                return this.m_nNumCount;
            }
            set
            {
                this.m_nNumCount = value;
            }
        }

        public BoxSelUpHillData()
        {
            this.m_dicPipePoint = new Dictionary<Autodesk.Revit.DB.Plumbing.Pipe, XYZ>();
        }
    }

}
