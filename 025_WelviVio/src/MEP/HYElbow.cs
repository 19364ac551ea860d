/*
 * Models an elbow whose inlet size comes from the previous tube and outlet size from the host
 * tube; either size is kept when its tube is missing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    /// <summary>
    /// 弯头。
    /// </summary>
    public class HYElbow : HYFitting
    {
        public override void UpdateSize()
        {
            var ptube = GetPreviousTube();
            var htube = GetHostTube();
            if (ptube != null) m_Size = ptube.Size;
            if (htube != null) m_Size2 = htube.Size;
        }

        public override void CalCoefficient()
        {
            base.CalCoefficient();
        }
    }
}
